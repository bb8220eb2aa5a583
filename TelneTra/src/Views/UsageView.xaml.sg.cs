/*
 * Builds in code the view tree for one item of a data template: three stacked rows, each a grid
 * with columns weighted 1:6:3 and bound by property name to the item's binding context. The first
 * row shows a type image, type text and usage text. The credit and net rows appear only while
 * HasPVInfo is true. Styles are looked up through FindResource, which checks the parent providers
 * first and application resources last, so a nearer key hides an application key of the same name.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelneTra.Views
{
	public partial class UsageView : ContentPage
	{
		private sealed partial class cz
		{
			/// <summary>
			/// Each call creates new controls, so every templated item gets its own views. The
			/// RateChartIcon lookup throws KeyNotFoundException if no source defines that key.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var usageImage = new Image();
				Grid.SetColumn(usageImage, 0);
				usageImage.SetBinding(Image.SourceProperty, "TypeImage");
				usageImage.Style = (Style)FindResource("RateChartIcon");
				usageImage.Margin = new Thickness(0, 5, 0, 0);

				var usageTypeLabel = new Label();
				Grid.SetColumn(usageTypeLabel, 1);
				usageTypeLabel.SetBinding(Label.TextProperty, "UsageTypeText");

				var usageLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
				Grid.SetColumn(usageLabel, 2);
				usageLabel.SetBinding(Label.TextProperty, "UsageText");

				// Star widths 1, 6 and 3 split the row into tenths: a 300-unit row gives columns
				// of 30, 180 and 90. All three grids use the same ratios, so their columns line
				// up.
				var usageGrid = new Grid
				{
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
					}
				};
				usageGrid.Children.Add(usageImage);
				usageGrid.Children.Add(usageTypeLabel);
				usageGrid.Children.Add(usageLabel);

				var usageLayout = new StackLayout();
				usageLayout.Children.Add(usageGrid);

				var sentImage = new Image();
				Grid.SetColumn(sentImage, 0);
				sentImage.SetBinding(Image.SourceProperty, "SentImage");
				sentImage.Style = (Style)FindResource("RateChartIcon");
				sentImage.Margin = new Thickness(0, 5, 0, 0);

				var creditTypeLabel = new Label();
				Grid.SetColumn(creditTypeLabel, 1);
				creditTypeLabel.SetBinding(Label.TextProperty, "UsageCreditTypeText");

				var creditLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
				Grid.SetColumn(creditLabel, 2);
				creditLabel.SetBinding(Label.TextProperty, "UsageCreditText");

				var creditGrid = new Grid
				{
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
					}
				};
				creditGrid.Children.Add(sentImage);
				creditGrid.Children.Add(creditTypeLabel);
				creditGrid.Children.Add(creditLabel);

				var creditLayout = new StackLayout();
				// Binding visibility on the wrapping StackLayout hides the whole credit row, not
				// only its grid.
				creditLayout.SetBinding(VisualElement.IsVisibleProperty, "HasPVInfo");
				creditLayout.Children.Add(creditGrid);

				var netLabel = new Label();
				Grid.SetColumn(netLabel, 1);
				netLabel.SetBinding(Label.TextProperty, "NetText");

				var netUsageLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
				Grid.SetColumn(netUsageLabel, 2);
				netUsageLabel.SetBinding(Label.TextProperty, "NetUsageText");

				// Column 0 stays empty here, so the net text lines up under the type and credit
				// text above.
				var netGrid = new Grid
				{
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
					}
				};
				netGrid.Children.Add(netLabel);
				netGrid.Children.Add(netUsageLabel);

				var netLayout = new StackLayout();
				netLayout.SetBinding(VisualElement.IsVisibleProperty, "HasPVInfo");
				netLayout.Children.Add(netGrid);

				var rootLayout = new StackLayout();
				rootLayout.Children.Add(usageLayout);
				rootLayout.Children.Add(creditLayout);
				rootLayout.Children.Add(netLayout);
				return rootLayout;
			}

			private object FindResource(string key)
			{
				// Parents are searched in enumeration order and the first match wins. Providers
				// with IsResourcesCreated false are skipped before their Resources is read.
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is IResourcesProvider provider && provider.IsResourcesCreated
							&& provider.Resources.TryGetValue(key, out var value))
						{
							return value;
						}
					}
				}

				if (Application.Current != null && Application.Current.Resources != null
					&& Application.Current.Resources.TryGetValue(key, out var applicationValue))
				{
					return applicationValue;
				}

				// There is no null fallback, so a key missing from every source stops template
				// creation.
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
