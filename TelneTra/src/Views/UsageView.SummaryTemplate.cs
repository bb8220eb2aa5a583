/*
 * Builds, in code, a data template that shows a usage summary as rows of icon, caption and value,
 * each bound to properties of the item's binding context. The first row always shows, and the home
 * and total rows show only while HasPVGenInfo is true. One helper lays out every row as the same
 * three-column grid, and icon styles are looked up on the page before the application.
 */
using Xamarin.Forms;

namespace TelneTra.Views
{
    public partial class UsageView : ContentPage
    {
        private DataTemplate CreateUsageSummaryTemplate()
        {
            // The lambda runs each time the template is realized, so every item gets its own new
            // layout tree.
            return new DataTemplate(() =>
            {
                StackLayout layout = new StackLayout();

                StackLayout utilityLayout = new StackLayout();
                utilityLayout.Children.Add(CreateUsageSummaryRow("LanlavikImage", "LanlavikText", "LanlavikUsageText"));
                layout.Children.Add(utilityLayout);

                StackLayout homeLayout = new StackLayout();
                homeLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasPVGenInfo"));
                homeLayout.Children.Add(CreateUsageSummaryRow("HomeImage", "HomeText", "HomeUsageText"));
                layout.Children.Add(homeLayout);

                StackLayout totalLayout = new StackLayout();
                totalLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasPVGenInfo"));
                // A null image path leaves column 0 empty, so the total row has no icon but its
                // text still lines up with the rows above.
                totalLayout.Children.Add(CreateUsageSummaryRow(null, "TotalText", "TotalValText"));
                layout.Children.Add(totalLayout);

                return layout;
            });
        }

        private Grid CreateUsageSummaryRow(string imagePath, string textPath, string valuePath)
        {
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Star widths 0.5, 6 and 3.5 sum to 10, so the columns take 5%, 60% and 35% of the row
            // width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) });

            if (imagePath != null)
            {
                Image image = new Image();
                image.SetBinding(Image.SourceProperty, new Binding(imagePath));
                image.Style = (Style)FindUsageResource("RateChartIcon");
                image.Margin = new Thickness(0, 5, 0, 0);
                Grid.SetColumn(image, 0);
                grid.Children.Add(image);
            }

            Label label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(textPath));
            Grid.SetColumn(label, 1);
            grid.Children.Add(label);

            Label valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
            Grid.SetColumn(valueLabel, 2);
            grid.Children.Add(valueLabel);

            return grid;
        }

        private object FindUsageResource(string key)
        {
            // Page resources take precedence. If the key is in neither dictionary, the application
            // indexer throws.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
