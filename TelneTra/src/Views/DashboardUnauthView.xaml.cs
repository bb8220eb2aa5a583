/*
 * Shows a page whose view model comes from the binding context set in XAML; each time the page
 * appears it has the view model handle payment feedback on the main thread, and the back button
 * never navigates.
 */
using TelneTra.Services;
using TelneTra.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardUnauthView : ContentPage
    {
        private readonly DashboardUnauthViewModel viewModel;
        public DashboardUnauthView()
        {   
            InitializeComponent();

            // The XAML must set a DashboardUnauthViewModel as binding context, since this cast
            // yields null otherwise.
            viewModel = BindingContext as DashboardUnauthViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.BeginInvokeOnMainThread(async () =>
            {
                await viewModel.InterceptPaymentFeedback();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            if(Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<ICloseApplicationService>().CloseApplication();
            }

            // Returning true marks the press as handled, so no platform pops the page.
            return true;
        }

    }
}
