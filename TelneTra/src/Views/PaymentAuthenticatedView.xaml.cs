/*
 * Hosts a payment control whose registered callback closes the page, and puts a confirmation
 * prompt in front of the hardware back button.
 */
using Syncfusion.SfRotator.XForms;
using TelneTra.Controls;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using TelneTra.Helpers;
using Microsoft.AppCenter.Crashes;
using System.Threading.Tasks;
using TelneTra.Models;
using Microsoft.AppCenter.Analytics;
using Plugin.GoogleAnalytics;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfGauge.XForms;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentAuthenticatedView : ContentPage
    {
        public PaymentAuthenticatedView()
        {
           Title = "Payment"; 
            InitializeComponent();
            // The callback is registered after InitializeComponent because the control is created
            // from the XAML. Any string the control passes in is ignored.
            AuthenticatedPayWebViewCtrl.RegisterAction((data)=> {
                this.RedirectView(data);     
            });
        }
        public void RedirectView(string data)
        {
            // The pop is queued onto the main thread, so navigation runs on the UI thread whatever
            // thread invoked the callback.
            Task.Run(() => {
                Device.BeginInvokeOnMainThread(() => {
                    Navigation.PopAsync();
                });
            });
        }
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () => {
                var result = await DisplayAlert("", "Do you want to go back to your bill summary?", "Yes", "No");
                if (result)
                {
                    await Navigation.PopAsync();
                }
            });

            // Returning true cancels the default back navigation. The page is popped only if the
            // user answers Yes.
            return true;
        }
    }
}
