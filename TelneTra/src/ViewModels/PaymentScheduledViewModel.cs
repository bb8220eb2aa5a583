/*
 * Shows a payment page inside a web view for the selected account and returns to the bill summary
 * when that page navigates away. Construction starts ViewPaymentHistory. That method checks
 * service availability, opens an authenticated session and turns the session's token and GUID into
 * an HTML form. The form reaches the web view through WebViewSource, which raises a change on each
 * set. Navigation events from the web view come back through WebViewNavigatingCommand.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaymentScheduledViewModel : BaseViewModel
    {
        IPaymentService _paymentService;
        IAvailabilityService _availabilityService;
        private HtmlWebViewSource _webViewSource;

        public HtmlWebViewSource WebViewSource
        {
            get => _webViewSource;
            set { _webViewSource = value; RaisePropertyChanged(() => WebViewSource); }
        }

        private bool _isBusy = true;

        public bool IsBusy
        {
            get => _isBusy;
            set { _isBusy = value; RaisePropertyChanged(() => IsBusy); }
        }

        public PaymentScheduledViewModel(IPaymentService paymentService, IAvailabilityService availabilityService)
        {
            _paymentService = paymentService;
            _availabilityService = availabilityService;

            ViewPaymentHistory();
        }

        /// <summary>
        /// Each read of this property builds a new Command that forwards the navigating event args
        /// to WebViewNavigating.
        /// </summary>
        public ICommand WebViewNavigatingCommand => new Xamarin.Forms.Command<WebNavigatingEventArgs>((x) => { WebViewNavigating(x); });

        public async void WebViewNavigating(WebNavigatingEventArgs e)
        {
            // Matching is case-insensitive and looks anywhere in the URL, so either marker in the
            // path or the query string ends the embedded flow.
            if (e.Url.ToLower().Contains("bill-summary") || e.Url.ToLower().Contains("cancel"))
            {
               BindBillSummary();
                await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
            }
        }

        public async Task ViewPaymentHistory()
        {
            try
            {
                await _availabilityService.CheckJalsariaAvailability();

                // Username and AuthenticationProvider come from the base view model; the session
                // response supplies the token and GUID that the form needs.
                CreateSSOLoginSessionResponse response = await _paymentService.CreateAuthSession(Username, AuthenticationProvider);

                HtmlWebViewSource webViewSource = new HtmlWebViewSource();

                webViewSource.Html = PaymentHelper.GenerateForm(response.EBPPToken, response.SessionGuid, SelectedAccount.AccountInformation.ContractAccount, JalsariaPageType.PayHist);
                WebViewSource = webViewSource;
            }
            catch (Exception e)
            {
                // A failure in any step above, including the availability check, is logged. The
                // sign-in is then refreshed if the token expired, the user is alerted and the page
                // is popped.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                await SignInIfTokenExpired();
                await Application.Current.MainPage.DisplayAlert("", "There's a problem with editing your payments. Please try again later.", "Ok");
                await navigationService.PopAsync();
            }
        }
    }
}
