/*
 * List cell that shows an icon beside two stacked labels bound to the item's Title and SubTitle
 * properties.
 */
using Xamarin.Forms;

namespace TelneTra.Controls
{
    public class PayBillCell : ViewCell
    {
        public PayBillCell()
        {
            var payNavIcon = new Image();

            var paymentDueDateLabel = new Label();
            paymentDueDateLabel.SetBinding(Label.TextProperty, "Title");

            var accountBalanceLabel = new Label();
            accountBalanceLabel.SetBinding(Label.TextProperty, "SubTitle");

            // The columns split the width 1:4, so the icon column gets a fifth; both rows size to
            // their content.
            var grid = new Grid
            {
                Padding = new Thickness(10),
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                    }
            };
            grid.Children.Add(payNavIcon, 0, 0);
            // The icon spans both rows so that it sits beside both labels instead of only the
            // first.
            Grid.SetRowSpan(payNavIcon, 2);

            grid.Children.Add(paymentDueDateLabel, 1, 0);
            grid.Children.Add(accountBalanceLabel, 1, 1);
            // Setting View makes the grid the cell content; the label bindings resolve against the
            // cell's BindingContext.
            View = grid;
        }
    }
}
