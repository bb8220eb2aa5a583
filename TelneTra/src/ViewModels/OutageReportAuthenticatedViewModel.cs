/*
 * Lets a signed-in customer choose one of their accounts and report an outage for it, with a
 * callback phone number. The constructor preselects the account whose contract account matches the
 * base class's SelectedAccount. ReportOutage first validates the phone, then copies the chosen
 * account's contract account and address, sends an OutageRequest and passes the address on to the
 * confirmation view model. On any failure it shows the error banner and calls
 * SignInIfTokenExpired. The _invalidPhoneEntryFound flag is shared by validation, the entry style
 * and live re-validation.
 */
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class OutageReportAuthenticatedViewModel : BaseViewModel
    {
        private IOutageService _outageService;
        private UserInfo _selectedOutageAccount;
        private string _contractAccount;
        private string _customerAddress;
        private ValidatableObject<string> _callbackPhone;
        private int _addressPickerStartingIndex;
        private bool _showBanner;
        private bool _isBusy;
        /// <summary>
        /// Set only by ValidateCallbackPhone. It picks PhoneEntryStyle and decides whether
        /// RevalidateCallbackPhone re-checks the entry.
        /// </summary>
        private bool _invalidPhoneEntryFound;

        public ObservableCollection<string> ValidationOptions { get; set; }
        public UserInfo SelectedOutageAccount
        {
            get { return _selectedOutageAccount; }
            set
            {
                _selectedOutageAccount = value;
                RaisePropertyChanged(() => SelectedOutageAccount);
                // SelectedOutageAddress has no backing field and reads through this account, so it
                // must be raised here or the address label keeps showing the old account.
                RaisePropertyChanged(() => SelectedOutageAddress);
            }
        }
        public string SelectedOutageAddress { get { return _selectedOutageAccount.FormattedCustomerAddress; } }
        public int AddressPickerStartingIndex
        {
            get { return _addressPickerStartingIndex; }
            set
            {
                _addressPickerStartingIndex = value;
                RaisePropertyChanged(() => AddressPickerStartingIndex);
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

        public Style PhoneEntryStyle
        {
            get
            {
                // The style resource is looked up again on every read, so it follows the flag as
                // soon as PhoneEntryStyle is raised.
                return _invalidPhoneEntryFound ? (Style)Application.Current.Resources["entryInvalid"] : (Style)Application.Current.Resources["entryBase"];
            }
        }

        public bool ShowBanner
        {
            get { return _showBanner; }
            set
            {
                _showBanner = value;
                RaisePropertyChanged(() => ShowBanner);
            }
        }

        public string ErrorMessage { get { return "Outage report failed. Please try again, or call our outage line at 1-800-555-0100."; } }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
                ReportOutageCommand.ChangeCanExecute();
            }
        }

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
        public Command RevalidateCallbackPhoneCommand
        {
            get { return new Command(() => RevalidateCallbackPhone()); }
        }

        public OutageReportAuthenticatedViewModel(IOutageService outageService)
        {
            _outageService = outageService;

            // Every account is scanned, and a later match overwrites an earlier one. Example:
            // accounts A, B, C with SelectedAccount B gives SelectedOutageAccount B and picker
            // index 1. With no match, SelectedOutageAccount stays null and the index stays 0.
            for (int i = 0; i < CustomerAccounts.Count; i++)
            {
                if (CustomerAccounts[i].AccountInformation.ContractAccount == SelectedAccount.AccountInformation.ContractAccount)
                {
                    UserInfo defaultAccount = CustomerAccounts[i];
                    SelectedOutageAccount = defaultAccount;
                    AddressPickerStartingIndex = i;
                }
            }
            IsBusy = false;
            // Assigned through the field, so no change is raised. It must exist before
            // AddValidations, which adds its rules to it.
            _callbackPhone = new ValidatableObject<string>();
            AddValidations();
        }

        private async Task ReportOutage()
        {
            // Validation runs before anything else so the entry style updates even when no report
            // is sent. With invalid input the method only toggles IsBusy on and off.
            var isValid = ValidateCallbackPhone();
            IsBusy = true;

            // If no account is selected, the fields keep whatever the previous call stored, which
            // is null on the first call.
            if (SelectedOutageAccount != null)
            {
                _contractAccount = SelectedOutageAccount.AccountInformation.ContractAccount;
                _customerAddress = SelectedOutageAccount.FormattedCustomerAddress;
            }

            if (isValid)
            {
                var outageRequest = new OutageRequest(_contractAccount, CallbackPhone.Value);

                try
                {
                    await _outageService.ReportOutage(outageRequest);
                    Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Authenticated outage", "Outage reported");
                    // The address string becomes navigation data, which
                    // OutageReportConfirmationViewModel.InitializeAsync shows.
                    await navigationService.NavigateToAsync<OutageReportConfirmationViewModel>(_customerAddress);
                }
                catch
                {
                    // Any exception from the service call, analytics or navigation lands here. The
                    // banner is shown first, and then SignInIfTokenExpired from the base class
                    // runs.
                    ShowBanner = true;
                    await SignInIfTokenExpired();
                }
            }
            // Reached on every path: invalid input, success and failure.
            IsBusy = false;
        }

        private void ContactNumberHelp()
        {
            dialogService.ShowAlertAsync(string.Empty, "Please enter a phone number where we can reach you during this outage. The number can be different from the one associated with your LANLAVIK account.", "Close");
        }

        private void CallSupport()
        {
            Device.OpenUri(new System.Uri(Constants.OutageReportPhoneNumber));
        }

        private bool ValidateCallbackPhone()
        {
            var phoneValid = _callbackPhone.Validate();
            // The flag is stored before the property is raised so the PhoneEntryStyle getter reads
            // the new state.
            _invalidPhoneEntryFound = !phoneValid;
            RaisePropertyChanged(() => PhoneEntryStyle);
            return phoneValid;
        }

        private void RevalidateCallbackPhone()
        {
            // The entry is only re-checked after a failed validation, so typing into an entry that
            // has never failed does not mark it red while it is half-typed.
            if (_invalidPhoneEntryFound)
            {
                _invalidPhoneEntryFound = ValidateCallbackPhone() ? false : true;
            }
        }

        private void AddValidations()
        {
            _callbackPhone.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "A contact number is required" });
            _callbackPhone.Validations.Add(new PhoneNumberRule<string> { ValidationMessage = "Please enter a valid phone number" });
        }
    }
}
