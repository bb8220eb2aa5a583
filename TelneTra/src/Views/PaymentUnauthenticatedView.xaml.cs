/*
 * Payment page that clears the view model's busy flag on a web view navigation or after a
 * six-second timer, and asks before a back press leaves.
 */
using TelneTra.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentUnauthenticatedView : ContentPage
	{
		public PaymentUnauthenticatedView()
		{
			InitializeComponent();
			Title = "Payment";
			Device.BeginInvokeOnMainThread(async () =>
			{
				// If no Navigated event arrives within 6000 ms, this fallback still clears the
				// busy flag.
				await Task.Delay(6000);
				((PaymentUnauthenticatedViewModel)BindingContext).IsBusy = false;
			});
		}

		private void JalsariaWebView_Navigated(object sender, WebNavigatedEventArgs e)
		{
			{
				((PaymentUnauthenticatedViewModel)BindingContext).IsBusy = false;
			}
		}

		protected override bool OnBackButtonPressed()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				var startNewPayment = await DisplayAlert("",
					"Do you want to start a new payment?",
					"Yes", "No");
				if (startNewPayment) await Navigation.PopAsync();
			});
			// Returning true cancels the default back action, so the page is left only after Yes,
			// through PopAsync.
			return true;
		}
	}
}
