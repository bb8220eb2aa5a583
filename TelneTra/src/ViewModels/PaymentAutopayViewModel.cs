/*
 * Hosts management of recurring payments inside a web view. The constructor starts
 * ManageRecurringPayments without awaiting it. ManageRecurringPayments checks availability, opens
 * an auth session for the current user and sets WebViewSource to an HTML form for the Recurring
 * page of the selected account. A failure while preparing the form is logged and followed by a
 * token check, an alert and a pop of the page.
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
    public class PaymentAutopayViewModel : BaseViewModel
    {
        IPaymentService _paymentService;
        IAvailabilityService _availabilityService;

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

        public PaymentAutopayViewModel(IPaymentService paymentService, IAvailabilityService availabilityService)
        {
            _paymentService = paymentService;
            _availabilityService = availabilityService;
            ManageRecurringPayments();
        }

        /// <summary>
        /// A URL containing bill-summary or cancel, in any letter case, rebinds the bill summary
        /// and shows it.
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
                // Awaited before the session is created, so an exception here skips the session
                // and the form.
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

                await Application.Current.MainPage.DisplayAlert("", "There's a problem with auto bill pay scheduling. Please try again later.", "Ok");
                await navigationService.PopAsync();
            }
        }
    }
}
