/*
 * Builds, in code, the per-item layout of a usage summary: a cost row, then credit and net rows
 * whose visibility is bound to the item's HasPVInfo flag. CreateUsageSummaryTemplate stacks rows
 * made by CreateSummaryGrid, which lays out an optional bound icon, a bound type label and a bound
 * value label. FindStyle supplies the icon style.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelneTra.ViewModels;

namespace TelneTra.Views
{
    public partial class UsageView : ContentPage
    {
        private DataTemplate CreateUsageSummaryTemplate()
        {
            // The factory runs for each templated item, so each item gets its own views, and the
            // binding paths resolve against that item's binding context.
            return new DataTemplate(() =>
            {
                var root = new StackLayout();

                var costSection = new StackLayout();
                costSection.Children.Add(CreateSummaryGrid("TypeImage", "CostTypeText", "CostText"));
                root.Children.Add(costSection);

                var creditSection = new StackLayout();
                // The credit and net rows share the HasPVInfo binding, so they show or hide
                // together; the cost row has no such binding and stays visible.
                creditSection.SetBinding(IsVisibleProperty, "HasPVInfo");
                creditSection.Children.Add(CreateSummaryGrid("SentImage", "CreditTypeText", "CreditText"));
                root.Children.Add(creditSection);

                var netSection = new StackLayout();
                netSection.SetBinding(IsVisibleProperty, "HasPVInfo");
                // Null skips the icon, but column 0 keeps its star share, so the net text stays
                // aligned under the other rows.
                netSection.Children.Add(CreateSummaryGrid(null, "NetText", "NetCostText"));
                root.Children.Add(netSection);

                return root;
            });
        }

        private Grid CreateSummaryGrid(string imagePath, string typeTextPath, string valueTextPath)
        {
            var grid = new Grid();
            // Star widths split the row 1:6:3, so a width of 300 gives columns of 30, 180 and 90.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            if (imagePath != null)
            {
                var image = new Image
                {
                    Style = FindStyle("RateChartIcon"),
                    Margin = new Thickness(0, 5, 0, 0)
                };
                image.SetBinding(Image.SourceProperty, imagePath);
                Grid.SetColumn(image, 0);
                grid.Children.Add(image);
            }

            var typeLabel = new Label();
            typeLabel.SetBinding(Label.TextProperty, typeTextPath);
            Grid.SetColumn(typeLabel, 1);
            grid.Children.Add(typeLabel);

            var valueLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
            valueLabel.SetBinding(Label.TextProperty, valueTextPath);
            Grid.SetColumn(valueLabel, 2);
            grid.Children.Add(valueLabel);

            return grid;
        }

        private Style FindStyle(string key)
        {
            // A page-level entry takes precedence over an application entry with the same key; the
            // cast throws if the entry is not a Style.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
