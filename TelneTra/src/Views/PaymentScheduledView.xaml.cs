/*
 * Clears the view model's busy flag when the web view finishes navigating, or after a six-second
 * fallback, whichever comes first. It also intercepts the back button and returns to the root page
 * only after the user confirms. Both paths cast BindingContext to PaymentScheduledViewModel.
 */
using TelneTra.ViewModels;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentScheduledView : ContentPage
    {
        public PaymentScheduledView()
        {
            InitializeComponent();
            Title = "Edit payments";

            Device.BeginInvokeOnMainThread(async () => { 
                
                // This fallback clears the busy indicator even if the Navigated event never fires,
                // for example when loading stalls.
                await System.Threading.Tasks.Task.Delay(6000);
                ((PaymentScheduledViewModel)BindingContext).IsBusy = false;
            });
        }
        private void JalsariaWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ((PaymentScheduledViewModel)BindingContext).IsBusy = false;
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(
           async () =>
           {
               var result = await this.DisplayAlert("", "Do you want to go back to your bill summary?", "Yes", "No");
               if (result)
                {
                   await Navigation.PopToRootAsync();
               }
           });
            // Returning true consumes the back press, so the page is popped only by the confirmed
            // PopToRootAsync call.
            return true;
        }
    }
}
