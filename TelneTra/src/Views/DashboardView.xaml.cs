/*
 * Dashboard page that hides the toolbar back button, shows a "coming soon" alert for any event
 * wired to FeatureDisabledAlert, and on Android makes the hardware back button close the app.
 */
using TelneTra.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardView : ContentPage
    {
        public DashboardView()
        {
            InitializeComponent();

            // Without this, the navigation bar would offer a way back to earlier pages.
            NavigationPage.SetHasBackButton(this, false);
        }

        void FeatureDisabledAlert(object sender, EventArgs e)
        {
            // DisplayAlert must run on the UI thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await DisplayAlert("", "We’re still working on this feature. Please check back soon.", "Ok");
            });
        }

        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<ICloseApplicationService>().CloseApplication();
            }
            // Returning true consumes the press on every platform, so this page is never popped.
            return true;
        }
    }
}
