/*
 * Second step of the unauthenticated outage report. InitializeAsync takes the
 * OutageVerificationResponse from the verify step and pre-fills the address, contract account and
 * callback phone. ReportOutage validates the phone, disables the form while busy, sends an
 * OutageRequest and passes the address to the confirmation view model. A failure only shows the
 * banner, because this flow has no sign-in session to renew. Like the other report screen, it uses
 * an invalid-phone flag that drives the entry style and live re-validation.
 */
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class OutageReportUnauthenticatedViewModel : BaseViewModel
    {
        private IOutageService _outageService;
        private string _contractAccount;
        private string _customerAddress;
        private ValidatableObject<string> _callbackPhone;
        private bool _isEnabled;
        private bool _showBanner;
        private bool _isBusy;
        private bool _invalidPhoneEntryFound;

        /// <summary>
        /// Holds the verification result received as navigation data. Only InitializeAsync reads
        /// it.
        /// </summary>
        private OutageVerificationResponse CustomerAccount { get; set; }

        public string ContractAccount
        {
            get { return _contractAccount; }
            set
            {
                _contractAccount = value;
                RaisePropertyChanged(() => ContractAccount);
            }
        }
        public string CustomerAddress
        {
            get { return _customerAddress; }
            set
            {
                _customerAddress = value;
                RaisePropertyChanged(() => CustomerAddress);
            }
        }
        public ValidatableObject<string> CallbackPhone
        {
            get { return _callbackPhone; }
            set
            {
                _callbackPhone = value;
                RaisePropertyChanged(() => CallbackPhone);
            }
        }

        public string ErrorMessage { get { return "Outage report failed. Please try again, or call our outage line at 1-800-555-0100."; } }

        public bool ShowBanner
        {
            get { return _showBanner; }
            set
            {
                _showBanner = value;
                RaisePropertyChanged(() => ShowBanner);
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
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

        public Style PhoneEntryStyle
        {
            get
            {
                return _invalidPhoneEntryFound ? (Style)Application.Current.Resources["entryInvalid"] : (Style)Application.Current.Resources["entryBase"];
            }
        }

        // Commands

        public Command ReportOutageCommand
        {
            get { return new Command(async () => await ReportOutage()); }
        }
        public Command ContactNumberHelpCommand
        {
            get { return new Command(ContactNumberHelp); }
        }
        public Command CallSupportCommand
        {
            get { return new Command(CallSupport); }
        }
        public Command NavigateToOutageFaqsCommand
        {
            get { return new Command(NavigateToOutageFaqs); }
        }

        public Command RevalidateCallbackPhoneCommand
        {
            get { return new Command(() => RevalidateCallbackPhone()); }
        }

        public OutageReportUnauthenticatedViewModel(IOutageService outageService)
        {
            _outageService = outageService;
            // The form starts enabled. ReportOutage turns it off only while a report is in flight.
            IsEnabled = true;
            IsBusy = false;
            _callbackPhone = new ValidatableObject<string>();
            AddValidations();
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Any other kind of navigation data leaves the address and contract account null and
            // the phone empty.
            if (navigationData is OutageVerificationResponse)
            {
                CustomerAccount = (OutageVerificationResponse)navigationData;
                // Built as house number, a space, then street. Example: "12" and "Elm St" give "12
                // Elm St".
                CustomerAddress = CustomerAccount.ServiceHouseNumber + " " + CustomerAccount.ServiceStreet;
                ContractAccount = CustomerAccount.ContractAcct;
                // Sets Value on the existing object, so the rules added in the constructor stay
                // attached. Nothing is validated here, so the entry keeps the base style until the
                // first report attempt.
                CallbackPhone.Value = CustomerAccount.PrimaryTelNum;
            }
            return Task.FromResult(0);
        }

        private async Task ReportOutage()
        {
            var isValid = ValidateCallbackPhone();
            // Disabling comes after validation, so invalid input only flickers the form off and
            // back on.
            IsEnabled = false;
            IsBusy = true;

            if (isValid)
            {
                // Uses the contract account taken from the verification response.
                var outageRequest = new OutageRequest(ContractAccount, CallbackPhone.Value);

                try
                {
                    await _outageService.ReportOutage(outageRequest);
                    Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Unauthenticated outage", "Outage reported");
                    await navigationService.NavigateToAsync<OutageReportConfirmationViewModel>(CustomerAddress);
                }
                catch
                {
                    ShowBanner = true;
                }
            }
            // Reached on every path, so the form is usable again after a failure or an invalid
            // entry.
            IsEnabled = true;
            IsBusy = false;
        }

        private void CallSupport()
        {
            Device.OpenUri(new System.Uri(Constants.OutageReportPhoneNumber));
        }

        private void NavigateToOutageFaqs()
        {
            Device.OpenUri(new System.Uri(Constants.OutageFAQsUrl));
        }

        private bool ValidateCallbackPhone()
        {
            var phoneValid = _callbackPhone.Validate();
            _invalidPhoneEntryFound = !phoneValid;
            RaisePropertyChanged(() => PhoneEntryStyle);
            return phoneValid;
        }

        private void RevalidateCallbackPhone()
        {
            if (_invalidPhoneEntryFound)
            {
                // Re-checks only after a failed validation, so the pre-filled phone is not flagged
                // while the user edits it.
                _invalidPhoneEntryFound = ValidateCallbackPhone() ? false : true;
            }
        }

        private void ContactNumberHelp()
        {
            dialogService.ShowAlertAsync(string.Empty, "Please enter a phone number where we can reach you during this outage. The number can be different from the one associated with your LANLAVIK account.", "Close");
        }
        private void AddValidations()
        {
            _callbackPhone.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "A contact number is required" });
            _callbackPhone.Validations.Add(new PhoneNumberRule<string> { ValidationMessage = "Please enter a valid phone number" });
        }
    }
}
