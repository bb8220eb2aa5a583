/*
 * Hosts recurring-payment scheduling inside a web view. The constructor starts
 * ManageRecurringPayments without awaiting it. ManageRecurringPayments checks availability,
 * creates an auth session for the current user and loads into WebViewSource an HTML form for the
 * Recurring page of the selected account. A failure while preparing the form is logged and
 * followed by a token check, an alert and a pop of the page.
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
    public class PaymentAutopayScheduledViewModel : BaseViewModel
    {
        IPaymentService _paymentService;
        IAvailabilityService _availabilityService;

        /// <summary>
        /// Starts true, and no code in this class changes it.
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

        public PaymentAutopayScheduledViewModel(IPaymentService paymentService, IAvailabilityService availabilityService)
        {
            _paymentService = paymentService;
            _availabilityService = availabilityService;
            ManageRecurringPayments();
        }

        /// <summary>
        /// Both bill-summary and cancel rebind the bill summary and return to it, with no check of
        /// the current detail page.
        /// </summary>
        public async void WebViewNavigating(WebNavigatingEventArgs e)
        {
            if (e.Url.ToLower().Contains("bill-summary") || e.Url.ToLower().Contains("cancel"))
            {
                BindBillSummary();
                await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
            }
        }

        public async Task ManageRecurringPayments()
        {
            try
            {
                // An exception from either awaited call skips building the form and goes to the
                // catch.
                await _availabilityService.CheckJalsariaAvailability();
                var session = await _paymentService.CreateAuthSession(Username, AuthenticationProvider);
                WebViewSource = new HtmlWebViewSource
                {
                    Html = PaymentHelper.GenerateForm(session.EBPPToken, session.SessionGuid, SelectedAccount.AccountInformation.ContractAccount, JalsariaPageType.Recurring)
                };
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                await SignInIfTokenExpired();

                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "There's a problem with auto bill pay scheduling. Please try again later.", "Ok");
                await navigationService.PopAsync();
            }
        }
    }
}
