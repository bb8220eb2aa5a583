/*
 * Hosts the guest payment form in a web view and routes the user by the URLs that the form
 * navigates to. InitializeAsync chooses the form by the navigation data. Coming from the
 * confirmation page, it builds a new one-time payment form; coming back from the failure page, it
 * builds a retry form that also carries the email and amount. WebViewNavigating pops the page on
 * cancel. On the guest payment callback, it parses the query string and shows the confirmation or
 * failure page, and the failure page can send the user back here to retry.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaymentUnauthenticatedViewModel : BaseViewModel
    {
        IPaymentService _paymentService;
        private IAvailabilityService _availabilityService;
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

        public PaymentUnauthenticatedViewModel(IPaymentService paymentService, IAvailabilityService availabilityService)
        {
            _paymentService = paymentService;
            _availabilityService = availabilityService;
        }

        public ICommand WebViewNavigatingCommand => new Xamarin.Forms.Command<WebNavigatingEventArgs>((x) => { WebViewNavigating(x); });

        public async void WebViewNavigating(WebNavigatingEventArgs e)
        {
            // Matching is case-insensitive and looks anywhere in the URL. The two checks are
            // independent, so each URL is tested against both.
            if (e.Url.ToLower().Contains("cancel"))
            {
                // User canceled this transaction and dismissed the Jalsaria iframe

                await navigationService.PopAsync();
            }

            if (e.Url.ToLower().Contains("guestpay"))
            {
                // The analytics event and the intercept record are sent for every guest payment
                // callback, before the result is parsed.
                GoogleAnalytics.Current.Tracker.SendEvent("Unauthenticated payment", "Payment successful"); 

                InterceptHelper.RecordGuestOneTimePayment();

                // The callback carries its results in the query string; the part from the "?"
                // onward is handed to the parser.
                PaymentJalsariaCallbackResponse results = PaymentHelper.ParsePaymentUri(e.Url.Substring(e.Url.IndexOf("?")));

                // A missing or empty processor error description means success; any text there
                // sends the user to the failure page with the parsed results.
                if(results.ProcessorErrorDescription == null || results.ProcessorErrorDescription == string.Empty)
                {
                    await navigationService.NavigateToAsync<NativePaymentGuestConfirmationViewModel>(results);
                }
                else
                {
                    await navigationService.NavigateToAsync<NativePaymentGuestFailureViewModel>(results);
                }
            }
        }

        public override Task InitializeAsync(object navigationData)
        {
            // The two type checks choose the flow, and other navigation data leaves WebViewSource
            // unset. Neither payment method is awaited, so this returns before the form is ready.
            if (navigationData is PaymentUnauthenticatedConfirmationViewModel confirmationViewModel)
            {
                MakeOTPPayment(confirmationViewModel.Token2, confirmationViewModel.ContractAccount);
            }

            // Failure pathway, they return to the jalsaria iframe after an error occurs
            if (navigationData is NativePaymentGuestFailureViewModel guestFailureViewModel)
            {
                // The dollar sign is removed from the amount before it goes into the retry form.
                RetryOTPPayment(guestFailureViewModel.Token2, guestFailureViewModel.EmailAddress, ConversionHelpers.RemoveDollarSign(guestFailureViewModel.PaymentAmount), guestFailureViewModel.ContractAccount);
            }

            return Task.FromResult(0);
        }

        /// <summary>
        /// Checks availability, then loads the one-time payment form into the web view by setting
        /// WebViewSource. If the check or the form generation fails, the error is logged, the user
        /// is alerted and this page is popped.
        /// </summary>
        private async Task MakeOTPPayment(string token2, string contractAccount)
        {
            try
            {
                GoogleAnalytics.Current.Tracker.SendEvent("ok", "User clicked on Payment - going to jalsaria");

                await _availabilityService.CheckJalsariaOTPAvailability();

                HtmlWebViewSource webViewSource = new HtmlWebViewSource();

                webViewSource.Html = PaymentHelper.GenerateFormOTP(token2, contractAccount);

                WebViewSource = webViewSource;
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                await Application.Current.MainPage.DisplayAlert("", "There's a problem with payment processing. Please try again later.", "Ok");
                await navigationService.PopAsync();
            }
        }

        /// <summary>
        /// Follows the same flow as MakeOTPPayment but builds the retry form, which also carries
        /// the amount and email from the failed attempt.
        /// </summary>
        private async Task RetryOTPPayment(string token2, string emailAddress, string paymentAmount, string contractAccount)
        {
            try
            {
                GoogleAnalytics.Current.Tracker.SendEvent("Retry unauthenticated payment", "User retrying payment - going to jalsaria");

                await _availabilityService.CheckJalsariaOTPAvailability();

                HtmlWebViewSource webViewSource = new HtmlWebViewSource();

                webViewSource.Html = PaymentHelper.GenerateRetryFormOTP(token2, paymentAmount, emailAddress, contractAccount);

                WebViewSource = webViewSource;
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                await Application.Current.MainPage.DisplayAlert("", "There's a problem with payment processing. Please try again later.", "Ok");
                await navigationService.PopAsync();
            }
        }
    }
}
