/*
 * Builds the view tree for one solar-generation item as three stacked rows, each a one-row grid
 * with an icon column, a title column and a value column, where every image source and label text
 * is bound by path to the item's binding context. The first row is always shown. The second and
 * third rows sit in wrappers whose visibility binds to HasPVGenInfo, so a false value hides both.
 * The outer StackLayout is returned as an object to whatever builds the template.
 */
using Xamarin.Forms;

namespace TelneTra.Views
{
    public partial class UsageView : ContentPage
    {
        private sealed partial class SolarGenerationItemTemplate
        {
            /// <summary>
            /// Method to create parent layout with inner layouts, 
            /// If user PV system not available, the corresponding usages layout will not show.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Rows are stacked in the order they are added below: the Lanlavik row, then home,
                // then total.
                var loadInnerLayout = new StackLayout();

                // Wrapper for the first row; unlike the wrappers below, it has no visibility
                // binding, so this row always shows.
                var innerLayoutPVgenerated = new StackLayout();
                var innerLayoutUsages = new Grid();
                innerLayoutUsages.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // Star widths 0.5, 6 and 3.5 sum to 10, giving the columns 5%, 60% and 35% of the
                // width. The other two grids repeat these values so their icons, titles and values
                // line up.
                innerLayoutUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                innerLayoutUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                innerLayoutUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) });

                var lanlavikUsageImage = new Image();
                // Only the column is set; the row stays at its default of 0, the grid's single
                // row.
                Grid.SetColumn(lanlavikUsageImage, 0);
                // The path is looked up on the binding context that each templated item gets, not
                // on the page.
                lanlavikUsageImage.SetBinding(Image.SourceProperty, "LanlavikImage");
                // A dynamic resource, unlike a static one, re-applies the style if the
                // RateChartIcon resource is replaced later.
                lanlavikUsageImage.SetDynamicResource(VisualElement.StyleProperty, "RateChartIcon");
                // The 5-unit top margin pushes the icon down beside the title text.
                lanlavikUsageImage.Margin = new Thickness(0, 5, 0, 0);
                innerLayoutUsages.Children.Add(lanlavikUsageImage);

                var loadInnerLayoutTitle = new Label();
                Grid.SetColumn(loadInnerLayoutTitle, 1);
                loadInnerLayoutTitle.SetBinding(Label.TextProperty, "LanlavikText");
                innerLayoutUsages.Children.Add(loadInnerLayoutTitle);

                var loadInnerLayoutText = new Label();
                Grid.SetColumn(loadInnerLayoutText, 2);
                loadInnerLayoutText.SetBinding(Label.TextProperty, "LanlavikUsageText");
                innerLayoutUsages.Children.Add(loadInnerLayoutText);

                // The grid goes into its wrapper and then into the outer layout, which sets this
                // row's place at the top.
                innerLayoutPVgenerated.Children.Add(innerLayoutUsages);
                loadInnerLayout.Children.Add(innerLayoutPVgenerated);

                var innerLayoutAllUsages = new StackLayout();
                // Hides this wrapper and the home grid inside it when HasPVGenInfo is false.
                innerLayoutAllUsages.SetBinding(VisualElement.IsVisibleProperty, "HasPVGenInfo");
                var innerLayoutHomeUsages = new Grid();
                innerLayoutHomeUsages.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                innerLayoutHomeUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                innerLayoutHomeUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                innerLayoutHomeUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) });

                var homeUsageImage = new Image();
                Grid.SetColumn(homeUsageImage, 0);
                homeUsageImage.SetBinding(Image.SourceProperty, "HomeImage");
                homeUsageImage.SetDynamicResource(VisualElement.StyleProperty, "RateChartIcon");
                homeUsageImage.Margin = new Thickness(0, 5, 0, 0);
                innerLayoutHomeUsages.Children.Add(homeUsageImage);

                var homeTitle = new Label();
                Grid.SetColumn(homeTitle, 1);
                homeTitle.SetBinding(Label.TextProperty, "HomeText");
                innerLayoutHomeUsages.Children.Add(homeTitle);

                var homeText = new Label();
                Grid.SetColumn(homeText, 2);
                homeText.SetBinding(Label.TextProperty, "HomeUsageText");
                innerLayoutHomeUsages.Children.Add(homeText);

                innerLayoutAllUsages.Children.Add(innerLayoutHomeUsages);
                // Added second, so it sits between the Lanlavik row and the total row.
                loadInnerLayout.Children.Add(innerLayoutAllUsages);

                var innerLayoutTotal = new StackLayout();
                // Bound to the same flag as the home row, so the home and total rows show or hide
                // together.
                innerLayoutTotal.SetBinding(VisualElement.IsVisibleProperty, "HasPVGenInfo");
                var innerLayoutTotalUsages = new Grid();
                innerLayoutTotalUsages.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                innerLayoutTotalUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                innerLayoutTotalUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                innerLayoutTotalUsages.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) });

                // The total row has no image, but column 0 still takes its 5% share, which keeps
                // this title and value under the rows above.
                var totalTitle = new Label();
                Grid.SetColumn(totalTitle, 1);
                totalTitle.SetBinding(Label.TextProperty, "TotalText");
                innerLayoutTotalUsages.Children.Add(totalTitle);

                var totalText = new Label();
                Grid.SetColumn(totalText, 2);
                totalText.SetBinding(Label.TextProperty, "TotalValText");
                innerLayoutTotalUsages.Children.Add(totalText);

                innerLayoutTotal.Children.Add(innerLayoutTotalUsages);
                loadInnerLayout.Children.Add(innerLayoutTotal);

                // Returned as an object.
                return loadInnerLayout;
            }
        }
    }
}
