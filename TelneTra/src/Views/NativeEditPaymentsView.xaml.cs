/*
 * Code-behind for a Xamarin.Forms page that builds its XAML-compiled layout, then sets a fixed
 * title.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NativeEditPaymentsView : ContentPage
	{
		public NativeEditPaymentsView()
		{
			InitializeComponent();

			Title = "Edit payments";
		}
	}
}
