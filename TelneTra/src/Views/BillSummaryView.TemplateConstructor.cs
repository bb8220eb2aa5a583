/*
 * Defines the bill summary page's list rows in code, with each row a grid split 9:1 between a
 * bound description label and a chevron image.
 */
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Utility;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	public partial class BillSummaryView : ContentPage
	{
		public BillSummaryView ()
		{
			InitializeComponent();

			// The factory runs for each cell the list creates, so every row gets its own grid and
			// repeats its resource lookups.
			BillingList.ItemTemplate = new DataTemplate(() =>
			{
				var grid = new Grid();
				grid.SetBinding(Element.AutomationIdProperty, "AutomationId");
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var name = new Label(){Style = (Style)FindResource("LanlavikListItemDescription")};
				name.SetBinding(Label.TextProperty, "Description");
				grid.Children.Add(name);
				var detailImage = new Image{Source = (ImageSource)FindResource("ChevronBrownRight")}; 
				detailImage.SetValue(Grid.ColumnProperty, 1);
				detailImage.Style = (Style)FindResource("LanlavikListItemIcon");
				grid.Children.Add(detailImage);
				return new ViewCell{View = grid};
			});

		}

		/// <summary>
		/// Looks in the page's resources first, then the application's, so a page entry overrides
		/// an app entry with the same key; a missing key returns null.
		/// </summary>
		private object FindResource(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
		}
}
