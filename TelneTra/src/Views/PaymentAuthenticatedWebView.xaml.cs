/*
 * Shows a payment web page behind a busy flag held in its view model. The flag is cleared when the
 * web view finishes a navigation, or after a six-second fallback, whichever comes first. On a back
 * press the page asks for confirmation. It then rebinds the bill summary when that is the detail
 * page's root, and pops. If that fails, it records the error and sends a dashboard navigation
 * message before popping.
 */
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.ViewModels;
using System;
using Syncfusion.SfRotator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentAuthenticatedWebView : ContentPage
    {
        public PaymentAuthenticatedWebView()
        {
            InitializeComponent();
            Title = "Payment";
            // This is the fallback that clears the busy flag after 6000 ms even if no Navigated
            // event arrives. The cast throws if BindingContext is not a
            // PaymentAuthenticatedWebViewModel.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await System.Threading.Tasks.Task.Delay(6000);
                ((PaymentAuthenticatedWebViewModel)BindingContext).IsBusy = false;
            });
        }

        /// <summary>
        /// Hides the loader once the web view finishes a navigation.
        /// </summary>
        private void JalsariaWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ((PaymentAuthenticatedWebViewModel)BindingContext).IsBusy = false;
        }
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await DisplayAlert("", "Do you want to go back to the previous page?", "Yes", "No");
                if (result)
                {
                    try
                    {
                        // The bill summary is rebound before popping, and only when the detail
                        // page's root type name contains BillSummaryView.
                        if (NavigationHelper.WhatIsDetailPage().RootPage.ToString().Contains(nameof(BillSummaryView)))
                        {
                            ((PaymentAuthenticatedWebViewModel)BindingContext).BindBillSummary();
                        }
                        await Navigation.PopAsync();
                    }
                    catch (Exception s)
                    {
                        Crashes.TrackError(s,null);
                        //If unexpected error occurs like while navigating from autopay schedule to bill summary
                        //navigate to dashboard and then pop it.
                        LanlavikMessenger.Send(new NavigateToDetailMessage("Dashboard"));
                        await Navigation.PopAsync();
                    }                   
                }
            });

            // True suppresses the default back action, so navigation happens only through the
            // prompt above.
            return true;
        }
    }




}
