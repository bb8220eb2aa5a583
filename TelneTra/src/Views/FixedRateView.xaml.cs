/*
 * A Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FixedRateView : ContentPage
	{
		public FixedRateView()
		{
			InitializeComponent();
            // Set after InitializeComponent, so it replaces any title the XAML assigns.
            Title = "Rate information";
        }
    }
}
