/*
 * Drives a web view that hosts an embedded form for adding a payment method. Construction starts
 * AddPaymentMethod at once. That call checks availability, opens an auth session, and turns the
 * session's token and id into an HTML form assigned to WebViewSource. As the page navigates,
 * WebViewNavigating reads each URL. The back, success and failure links each end by popping this
 * page, and success first builds a saved-method message from the URL query and broadcasts refresh
 * and alert messages.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using TelneTra.Models;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using TelneTra.Services;
using TelneTra.Helpers;
using System.Collections.Specialized;
using System.Web;

namespace TelneTra.ViewModels
{
    public class NativePaymentAddPaymentMethodViewModel : BaseViewModel
    {
        private IPaymentService _paymentService;
        private IAvailabilityService _availabilityService;
        HtmlWebViewSource _webViewSource;
        string _message;
        public HtmlWebViewSource WebViewSource
        {
            get => _webViewSource;
            set
            {
                _webViewSource = value;
                RaisePropertyChanged(() => WebViewSource);
            }
        }

        public string Message{
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// Starts true, and InitializeAsync clears it only when handed a View as navigation data.
        /// </summary>
        bool _isBusy = true;

        public bool IsBusy
        {
            get => _isBusy;
            set{
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }


        public ICommand WebViewNavigatingCommand => new Command<WebNavigatingEventArgs>(x => WebViewNavigating(x));

        public NativePaymentAddPaymentMethodViewModel(IPaymentService paymentService, IAvailabilityService availabilityService)
        {
            _paymentService = paymentService;
            _availabilityService = availabilityService;
            AddPaymentMethod();
        }

        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is View)
            {
                View response = (View)navigationData;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each branch is a case-insensitive substring match on the whole URL, so a marker anywhere
        /// in the path or query triggers it.
        /// </summary>
        public async void WebViewNavigating(WebNavigatingEventArgs e)
        {
            if (e.Url.ToLower().Contains("addpaymentmethodback")) //cancel back to view account details
            {
                LanlavikMessenger.Send(new RefreshPaymentMethodDetails());
                await navigationService.PopAsync();
            }
            if (e.Url.ToLower().Contains("success"))
            {
                // This must run before ShowPaymentAlertMessage is sent, because it sets the
                // Message that the alert carries.
                ParsePaymentMethodUri(e.Url);
                LanlavikMessenger.Send(new RefreshPaymentMethodDetails());
                LanlavikMessenger.Send(new ShowPaymentAlertMessage(Message));
                LanlavikMessenger.Send(new RefreshPaymentMethodListMessage());
                await navigationService.PopAsync();
            }
            if (e.Url.ToLower().Contains("failure"))
            {
                await navigationService.PopAsync();
            }
        }

        void ParsePaymentMethodUri(string uri)
        {
            // Only the part after "?" is parsed, so the first key comes back under its own name.
            NameValueCollection queryparams = HttpUtility.ParseQueryString(uri.Substring(uri.IndexOf('?') + 1));
            // Example: the query PaymentType=Checking&PaymentAccountMasked=XXXXXX4321 gives
            // "Checking ending in 4321 was saved.", keeping only the last four characters of the
            // masked account. If the URL has no '?', IndexOf returns -1 and the whole URL is
            // parsed.
            Message = queryparams["PaymentType"] + " ending in " + queryparams["PaymentAccountMasked"].Substring(queryparams["PaymentAccountMasked"].Length - 4) +" was saved.";
        }

        public async Task AddPaymentMethod(){
            try
            {
                await _availabilityService.CheckJalsariaAvailability();
                CreateSSOLoginSessionResponse result = await _paymentService.CreateAuthSession(Username, AuthenticationProvider);
                // The form is built from the new session's token and guid, the selected account's
                // contract account and page type PayACHCC_NPE. Assigning WebViewSource then raises
                // PropertyChanged for it.
                HtmlWebViewSource webViewSource = new HtmlWebViewSource
                {
                    Html = PaymentHelper.GenerateForm(result.EBPPToken, result.SessionGuid, SelectedAccount.AccountInformation.ContractAccount, JalsariaPageType.PayACHCC_NPE)
                };
                WebViewSource = webViewSource;
            }
            catch (Exception e)
            {
                // A failure in the availability check, the session call or the form build ends
                // here: the error is tracked, an expired sign-in is handled, the user is alerted,
                // and the page is popped.
                Crashes.TrackError(e);
                await SignInIfTokenExpired();
                await Application.Current.MainPage.DisplayAlert("", "There's a problem with payment processing. Please try again later.", "Ok");
                await navigationService.PopAsync();
            }
        }
    }
}
