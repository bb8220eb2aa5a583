/*
 * Payment-methods page whose view model busy flag is cleared by a web view navigation or after six
 * seconds; a confirmed back press pops to the navigation root.
 */
using TelneTra.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentWalletView : ContentPage
	{
		public PaymentWalletView()
		{
			InitializeComponent();
			Title = "Payment methods";
			Device.BeginInvokeOnMainThread(async () =>
			{
				await Task.Delay(6000);
				((PaymentWalletViewModel)BindingContext).IsBusy = false;
			});
		}

		/// <summary>
		/// Casts BindingContext, so the page must be bound to a PaymentWalletViewModel or this
		/// throws.
		/// </summary>
		private void JalsariaWebView_Navigated(object sender, WebNavigatedEventArgs e)
		{
			((PaymentWalletViewModel)BindingContext).IsBusy = false;

		}

		protected override bool OnBackButtonPressed()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				var GotoBillScreen = await DisplayAlert("",
					"Do you want to go back to your bill summary?",
					"Yes", "No");
				if (GotoBillScreen) await Navigation.PopToRootAsync();
			});
			// Returning true blocks default back navigation while the dialog waits for the choice.
			return true;
		}
	}
}
