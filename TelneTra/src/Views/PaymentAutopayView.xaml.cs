/*
 * Hosts the auto bill pay screen, clearing the view model's busy flag when the web view finishes
 * navigating or after a timeout. Back presses are replaced by a confirmation that returns to the
 * navigation root.
 */
using TelneTra.ViewModels;
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentAutopayView : ContentPage
    {
        public PaymentAutopayView()
        {
            InitializeComponent();
            Title = "Auto bill pay";
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Fallback so the busy state clears after six seconds even if navigation never
                // completes.
                await Task.Delay(6000);
                ((PaymentAutopayViewModel)BindingContext).IsBusy = false;
            });
        }

        /// <summary>
        /// Requires the binding context to be a PaymentAutopayViewModel, or the cast throws.
        /// </summary>
        private void JalsariaWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ((PaymentAutopayViewModel)BindingContext).IsBusy = false;
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await DisplayAlert("", "Do you want to go back to your bill summary?", "Yes", "No"))
                {
                    await Navigation.PopToRootAsync();
                }
            });

            // Returning true stops the default back navigation, leaving the dialog as the only way
            // out.
            return true;
        }
    }
}
