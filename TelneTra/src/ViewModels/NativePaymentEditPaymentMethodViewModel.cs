/*
 * Hosts a web form for editing or removing a saved payment method and turns the form's redirect
 * URLs into app messages. Construction starts EditPaymentMethod, which checks availability, opens
 * an authenticated payment session and builds HTML through PaymentHelper; PaymentMethod chooses
 * between the card and bank-account page types. InitializeAsync fills PaymentIdEncrypted and
 * PaymentMethod from a PaymentListViewItem. WebViewNavigating watches the URLs the web view moves
 * to. A back marker refreshes details and pops the page, while a cancel or change marker parses
 * the query string into Message, broadcasts refresh and alert messages through LanlavikMessenger,
 * and then pops.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelneTra.Services;
using TelneTra.Helpers;
using TelneTra.Models;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using System.Web;

namespace TelneTra.ViewModels
{
    public class NativePaymentEditPaymentMethodViewModel : BaseViewModel
    {
        /// <summary>
        /// Both services come from the constructor, and only EditPaymentMethod uses them.
        /// </summary>
        private IPaymentService _paymentService;
        private IAvailabilityService _availabilityService;
        public HtmlWebViewSource WebViewSource
        {
            get { return _webViewSource; }
            set
            {
                _webViewSource = value;
                RaisePropertyChanged(() => WebViewSource);
            }
        }
        public string PaymentIdEncrypted
        {
            get { return _paymentIdEncrypted; }
            set
            {
                _paymentIdEncrypted = value;
                RaisePropertyChanged(() => PaymentIdEncrypted);
            }
        }
        public string PaymentMethod
        {
            get { return _paymentMethod; }
            set
            {
                _paymentMethod = value;
                RaisePropertyChanged(() => PaymentMethod);
            }
        }
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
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
        public ICommand WebViewNavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>((x) =>
                {
                    WebViewNavigating(x);
                });
            }
        }
        private HtmlWebViewSource _webViewSource;
        private string _paymentIdEncrypted;
        private string _paymentMethod;
        private string _message;
        /// <summary>
        /// Starts true; no code in this class clears it.
        /// </summary>
        private bool _isBusy= true;
        public NativePaymentEditPaymentMethodViewModel(IPaymentService paymentService, IAvailabilityService availabilityService)
        {
            _paymentService = paymentService;
            _availabilityService = availabilityService;
            // The returned task is discarded, so the constructor does not wait for it; the catch
            // inside EditPaymentMethod handles its failures.
            _ = EditPaymentMethod();
        }
        public override Task InitializeAsync(object navigationData)
        {
            // Null navigation data gives a null data and a NullReferenceException on the next
            // line; any other type makes the cast throw InvalidCastException.
            var data = (PaymentListViewItem)navigationData;
            PaymentIdEncrypted = data.PaymentIdEncrypted;
            // AccountType becomes PaymentMethod, which EditPaymentMethod compares with "CC" to
            // pick the card form.
            PaymentMethod = data.AccountType;
            return Task.FromResult(0);
        }
        /// <summary>
        /// Matching runs on the lowercased URL, so each marker is found in any letter case and
        /// anywhere in the URL, path or query.
        /// </summary>
        public async void WebViewNavigating(WebNavigatingEventArgs e)
        {
            if(e.Url.ToLower().Contains("editpaymentmethodback"))
            {
                //cancel back button
                LanlavikMessenger.Send(new RefreshPaymentMethodDetails());
                await navigationService.PopAsync();
            }
            if (e.Url.ToLower().Contains("cancelpaymentmethod") || e.Url.ToLower().Contains("changepaymentmethod"))
            {
                // Message must be set here, before the ShowPaymentAlertMessage below is built,
                // because that message carries the text.
                ParsePaymentMethodUri(e.Url);
                LanlavikMessenger.Send(new RefreshPaymentMethodDetails());
                LanlavikMessenger.Send(new ShowPaymentAlertMessage(Message));
                LanlavikMessenger.Send(new RefreshPaymentMethodListMessage());
                await navigationService.PopAsync();

            }
           
        }
        public async Task EditPaymentMethod()
        {
            try
            {
                await _availabilityService.CheckJalsariaAvailability();
                var sessionResponse = await _paymentService.CreateAuthSession(Username, AuthenticationProvider);
                var html = new HtmlWebViewSource();
                // Only the exact, case-sensitive value "CC" selects the card page type; anything
                // else, null included, gets the bank-account page type.
                if(PaymentMethod == "CC")
                {
                    html.Html = PaymentHelper.GenerateEditPaymentForm(sessionResponse.EBPPToken, sessionResponse.SessionGuid, PaymentIdEncrypted, SelectedAccount.AccountInformation.ContractAccount, JalsariaPageType.EditPayCCM_NPE);
                }
                else
                {
                    html.Html = PaymentHelper.GenerateEditPaymentForm(sessionResponse.EBPPToken, sessionResponse.SessionGuid, PaymentIdEncrypted, SelectedAccount.AccountInformation.ContractAccount, JalsariaPageType.EditPayACHM_NPE);
                }
             
                WebViewSource = html;
            }
            catch (Exception e)
            {
                // On any failure the error goes to App Center, an expired sign-in is handled, the
                // user sees a generic alert, and the page is popped.
                Crashes.TrackError(e);
                await SignInIfTokenExpired();
                await Application.Current.MainPage.DisplayAlert("", "There's a problem with payment processing. Please try again later.", "Ok");
                await navigationService.PopAsync();
            }
         }
        private void ParsePaymentMethodUri(string uri)
        {
            // Everything after the first '?' is parsed. If there is no '?', IndexOf gives -1, the
            // start index becomes 0, and the whole URL is parsed as the query.
            var queryparams = HttpUtility.ParseQueryString(uri.Substring(uri.IndexOf('?') + 1));
            // Any PaymentMethod other than "CC" is reported as a bank account, and any action
            // other than "Delete" is reported as an update.
            if (queryparams["PaymentMethod"] == "CC")
            {

                if (queryparams["PaymentMethodAction"] == "Delete")
                {
                    // Takes the last four characters of PaymentAccountMasked. A missing value
                    // throws NullReferenceException, and a value shorter than four characters
                    // throws ArgumentOutOfRangeException. Example: PaymentType=Visa,
                    // PaymentAccountMasked=xxxx1234 and PaymentMethodAction=Delete give "Visa
                    // ending in 1234 was removed."
                    Message = queryparams["PaymentType"] + " ending in " + queryparams["PaymentAccountMasked"].Substring(queryparams["PaymentAccountMasked"].Length - 4) + " was removed.";
                }
                else
                {
                    Message = queryparams["PaymentType"] + " ending in " + queryparams["PaymentAccountMasked"].Substring(queryparams["PaymentAccountMasked"].Length - 4) + " was updated.";
                }
            }
            else
            {
                if (queryparams["PaymentMethodAction"] == "Delete")
                {
                    Message = "Bank account ending in " + queryparams["PaymentAccountMasked"].Substring(queryparams["PaymentAccountMasked"].Length - 4) + " was removed.";
                }
                else
                {
                    Message = "Bank account ending in " + queryparams["PaymentAccountMasked"].Substring(queryparams["PaymentAccountMasked"].Length - 4) + " was updated.";
                }

            }

        }
    }
}
