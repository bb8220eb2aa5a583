/*
 * Drives the first registration step, where the user enters an account number and an access code.
 * The Next command marks the screen busy and checks that both fields pass their rules. It then
 * asks the account service to validate the pair, rejects non-residential accounts, and asks the
 * profile service whether a profile already exists for the returned business partner. The
 * filled-in ContractAccountInfo goes to the confidentiality-code step or the username step,
 * depending on whether the account carries such a code. Failed checks set ErrorMessage and
 * IsVisible, and an invalid field switches to the "entryInvalid" style until it is revalidated.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace TelneTra.ViewModels
{
    /// <summary>
    /// RegistrationAccountViewModel (Viewmodel) - annotation
    /// </summary>
    public class RegistrationAccountViewModel : BaseViewModel
    {
        #region Services
            /// <summary>
            /// Both services arrive through the constructor and are used only by NextButtonClick:
            /// the account service checks the number and code pair, and the profile service checks
            /// for an existing profile.
            /// </summary>
            private ICustomerAccountService _accountService;
            private IProfileService _profileService;
        #endregion

        #region Properties
            /// <summary>
            /// Holds the typed value together with its validation rules. The constructor creates
            /// it, so Validate and AddValidations never see a null wrapper.
            /// </summary>
            private ValidatableObject<string> _accountNumber;
            public ValidatableObject<string> AccountNumber
            {
                get
                {
                    return _accountNumber;
                }

                set
                {
                    _accountNumber = value;
                    RaisePropertyChanged(() => AccountNumber);
                }
            }

            private ValidatableObject<string> _accessCode;
            public ValidatableObject<string> AccessCode
            {
                get 
                { 
                    return _accessCode; 
                }
                set 
                { 
                    _accessCode = value;
                    RaisePropertyChanged(() => AccessCode);
                }
            }

            /// <summary>
            /// Set by ValidateAccountNumber. While it is true, the getter below returns the invalid
            /// style, and RevalidateAccountNumber rechecks the field only while it is true.
            /// </summary>
            private bool _invalidAccountNumberFound;
            /// <summary>
            /// Computed from application resources on every read. It raises no change event of its
            /// own, so ValidateAccountNumber raises one for AccountNumberEntryStyle after it
            /// updates the flag.
            /// </summary>
            public Style AccountNumberEntryStyle
            {
            get
            {
                if (_invalidAccountNumberFound)
                    return (Style)Application.Current.Resources["entryInvalid"];
                else
                    return (Style)Application.Current.Resources["entryBase"];
            }
            }

            private bool _invalidAccessCodeFound;
            public Style AccessCodeEntryStyle
            {
            get
            {
                if (_invalidAccessCodeFound)
                    return (Style)Application.Current.Resources["entryInvalid"];
                else
                    return (Style)Application.Current.Resources["entryBase"];
            }
            }

            /// <summary>
            /// Picks the navigation text style by runtime platform. Any platform other than iOS
            /// gets the Android style.
            /// </summary>
            public Style FauxNavBarTextStyle
            {
                get
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        return (Style)Application.Current.Resources["IOSNavigationText"];
                    }
                    else
                    {
                        return (Style)Application.Current.Resources["AndroidNavigationText"];
                    }
                }
            }

            /// <summary>
            /// Same platform choice as FauxNavBarTextStyle, applied to the navigation icon
            /// resources.
            /// </summary>
            public Style FauxNavBarIconStyle
            {
                get
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        return (Style)Application.Current.Resources["IOSNavigationIcon"];
                    }
                    else
                    {
                        return (Style)Application.Current.Resources["AndroidNavigationIcon"];
                    }
                }
            }

            private bool _isBusy;
            public bool IsBusy
            {
                get
                {
                    return _isBusy;
                }

                set
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                    // Refreshes the Next button, whose CanExecute is !IsBusy. Reading NextCommand
                    // here creates the cached command if it does not exist yet.
                    NextCommand.ChangeCanExecute();
                }
            }

            private bool _isEnabled = true;
            public bool IsEnabled
            {
                get
                {
                    return _isEnabled;
                }
                set
                {
                    _isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }

            private bool _isVisible;
            public bool IsVisible
            {
                get
                {
                    return _isVisible;
                }
                set
                {
                    _isVisible = value;
                    RaisePropertyChanged(() => IsVisible);
                }
            }

            private string _errorMessage = string.Empty;
            public string ErrorMessage
            {
                get
                {
                    return _errorMessage;
                }
                set
                {
                    _errorMessage = value;
                    RaisePropertyChanged(() => ErrorMessage);
                }
            }
        #endregion

        #region Commands
            /// <summary>
            /// Returns a new Command on every read. Only NextCommand is cached, because it alone
            /// has a CanExecute that must be refreshed on the same instance.
            /// </summary>
            public Command SignInCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        SignInButtonClick();
                    });
                }
            }

            public Command BackCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        NavigateBack();
                    });
                }
            }

            private Command _nextCommand;

            public Command NextCommand
            {
                get
                {
                    // Created once and kept, so ChangeCanExecute in the IsBusy setter reaches the
                    // instance already in use. It is disabled while IsBusy is true, which blocks a
                    // second tap during the service calls.
                    return _nextCommand ?? (_nextCommand = new Command( async() =>
                    {
                        await NextButtonClick();
                    }, () => !IsBusy));
                }
            }

            /// <summary>
            /// Has an effect only after a failed Validate has marked the account number invalid.
            /// </summary>
            public ICommand RevalidateAccountNumberCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        RevalidateAccountNumber();
                    });
                }
            }

            public ICommand RevalidateAccessCodeCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        RevalidateAccessCode();
                    });
                }
            }

            public ICommand AccountNumberCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        AccountNumberClick();
                    });
                }
            }

            public ICommand AccessCodeCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        AccessCodeClick();
                    });
                }
            }
        #endregion

        /// <summary>
        /// RegistrationAccountViewModel (Constructor)
        /// </summary>
        public RegistrationAccountViewModel(ICustomerAccountService accountService, IProfileService profileService)
        {
            this._accountService = accountService;
            this._profileService = profileService;

            // The wrappers must exist before AddValidations runs, because it adds rules to their
            // Validations collections.
            _accountNumber = new ValidatableObject<string>();
            _accessCode = new ValidatableObject<string>();

            AddValidations();
        }

        #region Methods
            /// <summary>
            /// Shows help text for the account-number field. The alert task is not awaited, so the
            /// command returns at once.
            /// </summary>
            private void AccountNumberClick()
            {
                dialogService.ShowAlertAsync("Account number", "The account number can be found on the upper right corner of your invoice/bill.", "Close");
            }

            private void AccessCodeClick()
            {
                dialogService.ShowAlertAsync("SSN or access code", "You can enter either the last 4 digits of your Social Security Number or an access code you receive from a LANLAVIK customer service representative.", "Close");
            }
            
            private async void SignInButtonClick()
            {
                // Set before the sign-in page opens, so a later NavigateBack from this page takes
                // the pop-to-root branch.
                App.ArrivedByDashboard = true;
                await navigationService.PushModalAsync(new Views.SignInView());
                // After the sign-in page is shown modally, the stack beneath it is popped to its
                // root, which removes the registration pages under the modal.
                await navigationService.PopToRootAsync();
            }

            private void NavigateBack()
            {
                // When the user came from the dashboard, back only pops to root. Otherwise it
                // takes the sign-in route, which also sets the flag.
                if (App.ArrivedByDashboard) { 
                    navigationService.PopToRootAsync();
                }
                else
                {
                    SignInButtonClick();
                }
            }

            /// <summary>
            /// Runs in order: busy flag, local validation, account check, residential check,
            /// uniqueness check, navigation. Each failure branch shows the banner with its own
            /// message and clears IsBusy. The final IsBusy = false also covers a failed Validate
            /// and a completed navigation.
            /// </summary>
            private async Task NextButtonClick()
            {
                IsBusy = true;

                if (Validate()) 
                {
                    // Replaced by the service result. The empty instance only gives the variable a
                    // value before the try.
                    ContractAccountInfo contractAcctInfo = new ContractAccountInfo();

                    try
                    {
                        // Any exception in this block is reported as "No account found". That
                        // includes a null result, which makes the next line throw.
                        contractAcctInfo = await _accountService.ValidateContractAccount(AccountNumber.Value, AccessCode.Value);
                        // The entered number and code are copied onto the result. The password
                        // step later reads ContractAccount and AccessCode from this object to
                        // build the registration request.
                        contractAcctInfo.ContractAccount = AccountNumber.Value;
                        contractAcctInfo.AccessCode = AccessCode.Value;

                        // The comparison ignores case and treats a null type as empty. For
                        // example, "Residential" passes, while "Commercial" or a missing type
                        // shows the commercial-account message and stops.
                        if (!(contractAcctInfo.AccountType?.ToLower() ?? string.Empty).Equals("residential"))
                        {
                            IsVisible = true;
                            ErrorMessage = "We're sorry. Registration for commercial accounts isn't currently available on the app.";
                            IsBusy = false;
                            return;
                        }   
                    }
                    catch
                    {
                        IsVisible = true;
                        ErrorMessage = "No account found. Please try again.";
                        IsBusy = false;
                        return;
                    }
                    
                    BPProfile profile = new BPProfile();
                    try
                    {
                        // Uniqueness is checked by the business partner from the account result,
                        // not by the entered account number.
                        BPProfile uniqueness = await _profileService.CheckUnqiuenessByBp(contractAcctInfo.BusinessPartner);

                        if (Convert.ToBoolean(uniqueness.IsUnique))
                        {
                            // Accounts with a confidentiality code must confirm it before moving on to the next step
                            if (Convert.ToBoolean(contractAcctInfo.HasLegitCode))
                            {
                                await navigationService.NavigateToAsync<RegistrationConfidentialityCodeViewModel>(contractAcctInfo);
                            }
                            else
                            {
                                await navigationService.NavigateToAsync<RegistrationCreateUsernameViewModel>(contractAcctInfo);
                            }
                        }
                        else
                        {
                            // A non-unique result means a profile already exists for this business
                            // partner, so the user is sent to sign in instead.
                            IsVisible = true;
                            ErrorMessage = "You've already created a profile for this account. Please sign in.";
                            IsBusy = false;
                        }
                    }
                    catch
                    {
                        // Exceptions from the uniqueness call or from either navigation end up
                        // here and get a generic retry message.
                        IsVisible = true;
                        ErrorMessage = "Sorry, your request couldn't be completed. Please try again later.";
                        IsBusy = false;
                    }
                }

                IsBusy = false;
            }

            private bool Validate()
            {
                // Both validators run before their results are combined, so each field's style
                // updates even when the first one fails. For example, two empty fields both turn
                // invalid, not only the account number.
                var isValidName = ValidateAccountNumber();
                var isValidCode = ValidateAccessCode();

                return isValidName && isValidCode;
            }

            private bool ValidateAccountNumber()
            {
                bool isValid = _accountNumber.Validate();
                _invalidAccountNumberFound = !isValid;
                RaisePropertyChanged(() => AccountNumberEntryStyle);
                return isValid;
            }

            private void RevalidateAccountNumber()
            {
                // While the field is flagged, this reruns validation so the style clears as soon
                // as the field passes. An unflagged field is left alone, so it does not turn red
                // while the user types before the first Next.
                if (_invalidAccountNumberFound) _invalidAccountNumberFound = !ValidateAccountNumber();
            }

            private bool ValidateAccessCode()
            {
                bool isValid = _accessCode.Validate();
                _invalidAccessCodeFound = !isValid;
                RaisePropertyChanged(() => AccessCodeEntryStyle);
                return isValid;
            }

            private void RevalidateAccessCode()
            {
                if (_invalidAccessCodeFound) _invalidAccessCodeFound = !ValidateAccessCode();
            }

            /// <summary>
            /// Called once, from the constructor. A second call would append a duplicate rule to
            /// each field's Validations collection.
            /// </summary>
            private void AddValidations()
            {
                _accountNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Enter account number" });
                _accessCode.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Enter last 4 digits of SSN or access code" });
            }
        #endregion
    }
}
