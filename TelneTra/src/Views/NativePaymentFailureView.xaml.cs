/*
 * Code-behind for a XAML content page that builds its compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentFailureView : ContentPage
	{
		public NativePaymentFailureView()
		{
			// Creates the XAML-defined controls; without this call the page stays empty.
			InitializeComponent();
		}
	}
}
