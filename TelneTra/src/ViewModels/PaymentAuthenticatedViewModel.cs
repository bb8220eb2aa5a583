/*
 * Hosts a one-time payment inside a web view; PaymentAuthenticatedViewModel is an empty view
 * model. The web view model's constructor starts MakeAPayment without awaiting it. MakeAPayment
 * checks availability, creates an auth session for the current user and fills WebViewSource with
 * an HTML form that PaymentHelper builds for the PayNow page of the selected account.
 * WebViewNavigating checks each URL the web view requests: bill-summary records a successful
 * payment, and either bill-summary or cancel leaves the web view.
 */
using TelneTra.Helpers;
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;
using TelneTra.Models;
using TelneTra.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

using Command = Xamarin.Forms.Command;

namespace TelneTra.ViewModels
{
    public class PaymentAuthenticatedViewModel : BaseViewModel
    {
        public PaymentAuthenticatedViewModel()
        {
        }
    }
    public class PaymentAuthenticatedWebViewModel : BaseViewModel
    {
        IPaymentService _paymentService;
        IAvailabilityService _availabilityService;

        /// <summary>
        /// Starts true; it is cleared only in InitializeAsync, when a View is passed as navigation
        /// data.
        /// </summary>
        bool _isBusy = true;

        HtmlWebViewSource _webViewSource;
        public HtmlWebViewSource WebViewSource
        {
            get { return _webViewSource; }
            set
            {
                _webViewSource = value;
                RaisePropertyChanged(() => WebViewSource);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public ICommand WebViewNavigatingCommand => new Command<WebNavigatingEventArgs>((x) => WebViewNavigating(x));

        public PaymentAuthenticatedWebViewModel(IPaymentService paymentService, IAvailabilityService availabilityService)
        {
            _paymentService = paymentService;
            _availabilityService = availabilityService;
            MakeAPayment();
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on the whole URL, so any URL containing
        /// these words triggers it.
        /// </summary>
        public async void WebViewNavigating(WebNavigatingEventArgs e)
        {
            // Only bill-summary counts as success; cancel leaves the web view without the
            // analytics event or the intercept record.
            if (e.Url.ToLower().Contains("bill-summary"))
            {
                GoogleAnalytics.Current.Tracker.SendEvent("Authenticated payment", "Payment successful");
                InterceptHelper.RecordAuthenticatedOneTimePayment(SelectedAccount.AccountInformation.ContractAccount);
            }
            if (e.Url.ToLower().Contains("bill-summary") || e.Url.ToLower().Contains("cancel"))
            {
                // Goes back to the bill summary, rebinding it first, only when the current detail
                // page's root is BillSummaryView; otherwise it goes to the dashboard.
                if (NavigationHelper.WhatIsDetailPage().RootPage.ToString().Contains("BillSummaryView"))
                {
                    BindBillSummary();
                    await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
                }
                else
                {
                    await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
                }
            }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // The view object itself is not used; its arrival only ends the busy state.
            if (navigationData is View)
            {
                var walletPage = navigationData as View;
                IsBusy = false;
            }
        }

        public async Task MakeAPayment()
        {
            try
            {
                // Awaited before session creation, so an exception here skips the session and the
                // form and goes straight to the catch.
                await _availabilityService.CheckJalsariaAvailability();
                var session = await _paymentService.CreateAuthSession(Username, AuthenticationProvider);
                WebViewSource = new HtmlWebViewSource
                {
                    Html = PaymentHelper.GenerateForm(session.EBPPToken, session.SessionGuid, SelectedAccount.AccountInformation.ContractAccount, JalsariaPageType.PayNow)
                };
            }
            catch (Exception e)
            {
                // The error is logged and the token checked before the user sees the alert; the
                // page is then popped, closing the payment screen.
                Crashes.TrackError(e);
                await SignInIfTokenExpired();
                
                await Application.Current.MainPage.DisplayAlert("", "There's a problem with payment processing. Please try again later.", "Ok");
                await navigationService.PopAsync();
            }
        }
    }
}
