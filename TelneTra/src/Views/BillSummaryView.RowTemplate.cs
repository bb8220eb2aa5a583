/*
 * Builds the row template for the bill summary list, where each row shows an item's bound
 * description beside a chevron image taken from the app's shared resources.
 */
using Autofac;
using TelneTra.ViewModels;
using Xamarin.Forms;

namespace TelneTra.Views
{
    public partial class BillSummaryView : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once for each cell the list creates, so every row gets its own
        /// grid, label and image.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // Create the DataTemplate.

            DataTemplate itemCell = new DataTemplate(() =>
            {
                Grid gridCell = new Grid();
                // These paths resolve against the row's item, so each item controls its own
                // automation id and visibility.
                gridCell.SetBinding(Element.AutomationIdProperty, "AutomationId");
                gridCell.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
                gridCell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The first column takes all width left after the fixed 20-unit column.
                gridCell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

                // No column is set, so the label sits in column 0.
                Label descriptionLabel = new Label();
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                // Resource keys are looked up when each cell is built, so a missing key throws at
                // that point.
                descriptionLabel.Style = (Style)Application.Current.Resources["LanlavikListItemDescription"];
                gridCell.Children.Add(descriptionLabel);

                Image imageLabel = new Image();
                imageLabel.Source = (ImageSource)Application.Current.Resources["ChevronBrownRight"];
                imageLabel.SetValue(Grid.ColumnProperty, 1);
                imageLabel.Style = (Style)Application.Current.Resources["LanlavikListItemIcon"];
                gridCell.Children.Add(imageLabel);


                // The list takes cells rather than views, so the grid is wrapped in a ViewCell.
                ViewCell cell = new ViewCell
                {
                    View = gridCell,
                };
                return cell;
            });

            return itemCell;
        }
    }
}
