/*
 * Builds the visual tree for one usage entry as up to three stacked rows: a usage row that is
 * always shown, then a sent row and a net row that both depend on HasPVInfo. Every control takes
 * its text or image through bindings to the item's binding context, so the tree holds no data of
 * its own. Each row is a one-row Grid with the same 1:6:3 star columns, which keeps icons,
 * captions and right-aligned amounts lined up from row to row.
 */
#pragma warning disable 1591

using Xamarin.Forms;

namespace TelneTra.Views {

    public partial class UsageView {

        private sealed partial class UsageItemTemplate {

            /// <summary>
            /// Each call creates a new, unshared set of controls, so every displayed item gets its
            /// own instances. The returned value is the outer vertical StackLayout.
            /// </summary>
            internal object LoadDataTemplate() {
                var usageGrid = new Grid();
                // Star units share out the width by ratio: a 300-unit-wide row gives 30 to the
                // icon, 180 to the caption and 90 to the amount. The sent and net grids repeat
                // these ratios so their columns line up with this one.
                usageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                usageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                usageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                usageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

                var typeImage = new Image();
                Grid.SetColumn(typeImage, 0);
                typeImage.SetBinding(Image.SourceProperty, "TypeImage");
                // The style is looked up by the RateChartIcon key in the resources at runtime, and
                // the icon takes on any later change to that resource.
                typeImage.SetDynamicResource(VisualElement.StyleProperty, "RateChartIcon");
                typeImage.Margin = new Thickness(0, 5, 0, 0);
                usageGrid.Children.Add(typeImage);

                var usageTypeLabel = new Label();
                Grid.SetColumn(usageTypeLabel, 1);
                usageTypeLabel.SetBinding(Label.TextProperty, "UsageTypeText");
                usageGrid.Children.Add(usageTypeLabel);

                var usageLabel = new Label();
                Grid.SetColumn(usageLabel, 2);
                usageLabel.SetBinding(Label.TextProperty, "UsageText");
                // End alignment right-aligns the amount inside the widest remaining column, so
                // amounts in all rows share a right edge.
                usageLabel.HorizontalTextAlignment = TextAlignment.End;
                usageGrid.Children.Add(usageLabel);

                var usageLayout = new StackLayout();
                usageLayout.Children.Add(usageGrid);

                var root = new StackLayout();
                root.Children.Add(usageLayout);

                var sentLayout = new StackLayout();
                // Hiding the outer StackLayout also hides the grid and labels inside it. The net
                // row binds the same HasPVInfo property, so the sent and net rows are always shown
                // or hidden together.
                sentLayout.SetBinding(VisualElement.IsVisibleProperty, "HasPVInfo");

                var sentGrid = new Grid();
                sentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                sentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                sentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                sentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

                var sentImage = new Image();
                Grid.SetColumn(sentImage, 0);
                sentImage.SetBinding(Image.SourceProperty, "SentImage");
                sentImage.SetDynamicResource(VisualElement.StyleProperty, "RateChartIcon");
                sentImage.Margin = new Thickness(0, 5, 0, 0);
                sentGrid.Children.Add(sentImage);

                var creditTypeLabel = new Label();
                Grid.SetColumn(creditTypeLabel, 1);
                creditTypeLabel.SetBinding(Label.TextProperty, "UsageCreditTypeText");
                sentGrid.Children.Add(creditTypeLabel);

                var creditLabel = new Label();
                Grid.SetColumn(creditLabel, 2);
                creditLabel.SetBinding(Label.TextProperty, "UsageCreditText");
                creditLabel.HorizontalTextAlignment = TextAlignment.End;
                sentGrid.Children.Add(creditLabel);

                sentLayout.Children.Add(sentGrid);
                root.Children.Add(sentLayout);

                var netLayout = new StackLayout();
                netLayout.SetBinding(VisualElement.IsVisibleProperty, "HasPVInfo");

                var netGrid = new Grid();
                netGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                netGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                netGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                netGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

                // This row has no image, but column 0 still takes its 1/10 share of the width.
                // That keeps the net caption and amount aligned under the columns of the rows
                // above.
                var netLabel = new Label();
                Grid.SetColumn(netLabel, 1);
                netLabel.SetBinding(Label.TextProperty, "NetText");
                netGrid.Children.Add(netLabel);

                var netUsageLabel = new Label();
                Grid.SetColumn(netUsageLabel, 2);
                netUsageLabel.SetBinding(Label.TextProperty, "NetUsageText");
                netUsageLabel.HorizontalTextAlignment = TextAlignment.End;
                netGrid.Children.Add(netUsageLabel);

                netLayout.Children.Add(netGrid);
                root.Children.Add(netLayout);

                // Children were appended in usage, sent, net order, and the vertical stack shows
                // them in that order.
                return root;
            }
        }
    }
}

#pragma warning restore 1591
