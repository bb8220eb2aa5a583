/*
 * Xamarin.Forms page that sets its title, then loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentArrangementsView : ContentPage
	{
		public PaymentArrangementsView()
		{
			// Set before InitializeComponent, so a Title given in the XAML would replace this one.
			Title = "Payment arrangements";
			InitializeComponent();
		}
	}
}
