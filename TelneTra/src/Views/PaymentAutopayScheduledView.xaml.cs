/*
 * Shows the auto bill pay page with a busy flag that is cleared by the web view's Navigated event
 * or by a six-second timer. After a confirmed back press it returns the user to the navigation
 * root.
 */
using Syncfusion.SfRotator.XForms;
using TelneTra.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentAutopayScheduledView : ContentPage
    {
        public PaymentAutopayScheduledView()
        {
            InitializeComponent();
            Title = "Auto bill pay";
            Device.BeginInvokeOnMainThread(async() => 
            {
                await System.Threading.Tasks.Task.Delay(6000);
                ((PaymentAutopayScheduledViewModel)BindingContext).IsBusy = false;
            });
        }

        private void JalsariaWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ((PaymentAutopayScheduledViewModel)BindingContext).IsBusy = false;
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await DisplayAlert("", "Do you want to go back to your bill summary?", "Yes", "No");
                if (result)
                {
                    // This pops the whole navigation stack down to its root page, not just this
                    // page.
                    await Navigation.PopToRootAsync();             
                }
            });

            // Returning true stops the default back navigation whatever the user answers.
            return true;
        }
    }
}
