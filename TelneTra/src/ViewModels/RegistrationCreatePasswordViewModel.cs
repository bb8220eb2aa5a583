/*
 * Runs the registration step where the user chooses a password. InitializeAsync takes the
 * ContractAccountInfo handed along from earlier steps and builds display strings for the name,
 * account and service address. Each password change rechecks the field if it was flagged and
 * recomputes five criteria, each shown as a gray, green or red icon. The create command validates
 * the password, sends the registration service a RegistrationRequest built from the account
 * details and the password, and records an analytics event for paperless enrollment. It then moves
 * to the confirmation page with the email.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using Plugin.GoogleAnalytics;
using Plugin.GoogleAnalytics.Abstractions;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// RegistrationCreatePasswordViewModel (Viewmodel) - annotation
    /// </summary>
    /// 
    public class RegistrationCreatePasswordViewModel : BaseViewModel
    {
        #region Services
            private IProfileService _profileService;
            /// <summary>
            /// Injected through the constructor. Only the registration service is called in this
            /// class.
            /// </summary>
            private IRegistrationService _registrationService;
        #endregion

        #region Properties
            private ValidatableObject<string> _email;
            private ValidatableObject<string> _password;
            private ContractAccountInfo _contractAccountDetails;
            /// <summary>
            /// These flags select the invalid entry style. Only the password flag is set, by
            /// ValidatePassword.
            /// </summary>
            private bool _invalidEmailFound;
            private bool _invalidPasswordFound;

            /// <summary>
            /// One row in the password hint list. Its three-state IsValid picks the icon: null
            /// gives the neutral gray icon before any input, true gives green, and false gives red.
            /// </summary>
            public class ValidationCriteria : INotifyPropertyChanged
            {
                private bool? _isValid;

                public string ImageSource
                {
                    get
                    {
                        // Starts from the gray resource and switches only for a definite true or
                        // false. It reads the resource through ToString on each access.
                        var imageSrc = Xamarin.Forms.Application.Current.Resources["SuccessGrayOutline"].ToString();

                        if (IsValid == true)
                        {
                            imageSrc = Xamarin.Forms.Application.Current.Resources["SuccessGreenOutline"].ToString();
                        }
                        else if (IsValid == false)
                        {
                            imageSrc = Xamarin.Forms.Application.Current.Resources["FailureRedOutline"].ToString();
                        }

                        return imageSrc;
                    }
                }

                public string CriteriaText { get; set; }

                public bool? IsValid
                {
                    get { return _isValid; }
                    set
                    {
                        _isValid = value;
                        this.NotifyPropertyChanged();
                        // ImageSource is computed from IsValid, so its change is raised
                        // explicitly. The call above gets "IsValid" through CallerMemberName.
                        this.NotifyPropertyChanged("ImageSource");
                    }
                }

                public event PropertyChangedEventHandler PropertyChanged;

                private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private string _fullname;
            public string Fullname
            {
                get { return _fullname; }
                set
                {
                    _fullname = value;
                    RaisePropertyChanged(() => Fullname);
                }
            }

            private string _accountNumber;
            public string AccountNumber
            {
                get { return _accountNumber; }
                set
                {
                    _accountNumber = value;
                    RaisePropertyChanged(() => AccountNumber);
                }
            }

            private string _address;
            public string Address
            {
                get { return _address; }
                set
                {
                    _address = value;
                    RaisePropertyChanged(() => Address);
                }
            }

            private string _csz;
            public string CSZ
            {
                get { return _csz; }
                set
                {
                    _csz = value;
                    RaisePropertyChanged(() => CSZ);
                }
            }

            public ValidatableObject<string> Password
            {
                get
                {
                    return _password;
                }

                set
                {
                    _password = value;
                    RaisePropertyChanged(() => Password);
                }
            }

            public Style EmailAddressEntryStyle
            {
            get
            {
                if (_invalidEmailFound)
                    return (Style)Application.Current.Resources["entryInvalid"];
                else
                    return (Style)Application.Current.Resources["entryBase"];
            }
            }

            public Style PasswordEntryStyle
            {
            get
            {
                if (_invalidPasswordFound)
                    return (Style)Application.Current.Resources["entryInvalid"];
                else
                    return (Style)Application.Current.Resources["entryBase"];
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
                    // Refreshes the create button, whose CanExecute is !IsBusy. Reading the
                    // property creates the cached command on first use.
                    CreateUserIDCommand.ChangeCanExecute();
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

            public ContractAccountInfo ContractAccountDetails
            {
                get 
                { 
                    return _contractAccountDetails;
                }
                set
                {
                    _contractAccountDetails = value;
                    RaisePropertyChanged(() => ContractAccountDetails);
                }
            }

            /// <summary>
            /// The order of these rows matters: SetPasswordHints writes results by index, with 0
            /// for lowercase through 4 for length. Reordering this list requires changing those
            /// indices.
            /// </summary>
            private ObservableCollection<ValidationCriteria> _passwordValidationCriteria = new ObservableCollection<ValidationCriteria>()
            {
                new ValidationCriteria() { CriteriaText = "1 lowercase letter" },
                new ValidationCriteria() { CriteriaText = "1 uppercase letter" },
                new ValidationCriteria() { CriteriaText = "1 number" },
                new ValidationCriteria() { CriteriaText = "1 special character (not +, *, %, or '')" },
                new ValidationCriteria() { CriteriaText = "8-32 characters" }
            };

            public ObservableCollection<ValidationCriteria> PasswordValidationCriteria
            {
                get
                {
                    return _passwordValidationCriteria;
                }
                set
                {
                    _passwordValidationCriteria = value;
                    RaisePropertyChanged(() => PasswordValidationCriteria);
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
            public ICommand HandlePasswordChangeCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        HandlePasswordChange();
                    });
                }
            }

            public Command BackCommand
            {
                get
                {
                    return new Command(async () =>
                    {
                        await BackButtonClick();
                    });
                }
            }

            private Command _createUserIDCommand;
            public Command CreateUserIDCommand
            {
                get
                {
                    // Cached so the IsBusy setter refreshes the same instance. It is disabled
                    // while busy, which prevents a second registration request.
                    return _createUserIDCommand ?? (_createUserIDCommand = new Command(async () =>
                    {
                        await CreateUserIDButtonClick();
                    }, () => !IsBusy));
                }
            }
        #endregion

        /// <summary>
        /// RegistrationCreatePasswordViewModel (Constructor)
        /// </summary>
        public RegistrationCreatePasswordViewModel(IProfileService profileService, IRegistrationService registrationService)
        {
            this._profileService = profileService;
            this._registrationService = registrationService;
            
            _email = new ValidatableObject<string>();
            _password = new ValidatableObject<string>();
            
            AddValidations();
        }

        #region Methods
            public override Task InitializeAsync(object navigationData)
            {
                if (navigationData is ContractAccountInfo)
                {
                    // Every display string below is built from this object. For data of another
                    // type, the strings keep their previous values.
                    ContractAccountDetails = (ContractAccountInfo)navigationData;
                    Fullname = ContractAccountDetails.BPFirstName + " " + ContractAccountDetails.BPLastName;
                    AccountNumber = "Account " + ContractAccountDetails.ContractAccount;
                    // Parts are joined with single spaces even when some are empty. For example,
                    // House H, Street S and an empty Building and Apt give "H S" followed by two
                    // spaces.
                    Address = ContractAccountDetails.ServiceAddress.House + " " + ContractAccountDetails.ServiceAddress.Street + " " + ContractAccountDetails.ServiceAddress.Building + " " + ContractAccountDetails.ServiceAddress.Apt;
                    // Produces "City, State Zip".
                    CSZ = ContractAccountDetails.ServiceAddress.City + ", " + ContractAccountDetails.ServiceAddress.State + " " + ContractAccountDetails.ServiceAddress.Zip;
                }

                return Task.FromResult(0);
            }
                
            private async Task BackButtonClick()
            {
                // Goes to the account-number step, not back to the previous page.
                await navigationService.NavigateToAsync<RegistrationAccountViewModel>();
            }

            private async Task CreateUserIDButtonClick()
            {
                // The busy flag is raised before validation. It is cleared early on a request
                // failure and otherwise by the last line, which covers both a failed Validate and
                // a completed navigation.
                IsBusy = true;

                if (Validate()) {
                    // Username and Email both come from the account details received as navigation
                    // data. EnrollPaperless is the bool's text, "True" or "False", and an empty or
                    // missing LegitCode is sent as null.
                    RegistrationRequest registrationRequest = new RegistrationRequest()
                    {
                        AccountNumber = ContractAccountDetails.ContractAccount,
                        AccessCode = ContractAccountDetails.AccessCode,
                        Username = ContractAccountDetails.Email,
                        Email = ContractAccountDetails.Email,
                        FirstName = ContractAccountDetails.BPFirstName,
                        LastName = ContractAccountDetails.BPLastName,
                        UserPassword = Password.Value,
                        IsSpanish = false,
                        EnrollPaperless = ContractAccountDetails.EBillEnrolled.ToString(),
                        LegitimationCode = !string.IsNullOrEmpty(ContractAccountDetails.LegitCode) ? ContractAccountDetails.LegitCode : null
                    };

                    try
                    {
                        await _registrationService.RegisterCustomer(registrationRequest);

                        // Send event to Google analytics if user is enrolled in paperless
                        if (ContractAccountDetails.EBillEnrolled)
                        {
                            // Sent only after RegisterCustomer completes without throwing, and
                            // only for paperless enrollment.
                            GoogleAnalytics.Current.Tracker.SendEvent("Paperless Billing-Registration", "User enrolled in paperless billing.");
                        }

                        // Passes the email as a string, which the confirmation step puts into its
                        // message.
                        await navigationService.NavigateToAsync<RegistrationConfirmationViewModel>(ContractAccountDetails.Email);
                    }
                    catch (Exception)
                    {
                        // Exceptions from registration, the analytics call or navigation all show
                        // this message, and the user stays on this page.
                        IsVisible = true;
                        ErrorMessage = "Sorry, your request could not be processed. Please try again later.";
                        IsBusy = false;
                        return;
                    }
                }

                IsBusy = false;
            }

            private bool Validate()
            {
                // Only the password is checked, because the other request fields come from the
                // account details.
                return ValidatePassword();
            }

            private bool ValidatePassword()
            {
                // Also updates the flag and raises PasswordEntryStyle, so the entry's look follows
                // each call.
                bool isValid = _password.Validate();
                _invalidPasswordFound = !isValid;
                RaisePropertyChanged(() => PasswordEntryStyle);
                return isValid;
            }

            private void RevalidatePassword()
            {
                // Rechecks only after a failed Validate has flagged the field, so typing before
                // the first submit does not mark it invalid.
                if (_invalidPasswordFound) _invalidPasswordFound = !ValidatePassword();
            }

            private void AddValidations()
            {
                // This rule decides whether the request is sent. The five hint rows are computed
                // separately in SetPasswordHints and only drive the icons.
                _password.Validations.Add(new PasswordRule<string> { ValidationMessage = "Enter valid password" });
            }

            private void HandlePasswordChange()
            {
                // Revalidation runs first, then the hints are recomputed from the same current
                // value on every change.
                RevalidatePassword();
                SetPasswordHints();
            }

            private void SetPasswordHints()
            {
                string password = _password.Value;
                bool checkForLowerCase = new Regex(@"[a-z]").IsMatch(password);
                bool checkForUpperCase = new Regex(@"[A-Z]").IsMatch(password);
                bool checkForNumber = new Regex(@"[0-9]").IsMatch(password);
                // A special character is any non-word character or an underscore, and the password
                // must also contain no whitespace and none of + * % or a double quote. For
                // example, "Abc_1234" passes, "Abc+1234" fails because of +, and "Ab c1234!" fails
                // because of the space.
                bool checkForSpecialChar = new Regex(@"[\W_]").IsMatch(password)
                    && !new Regex(@"\s").IsMatch(password)
                    && !new Regex(@"[+*%""]").IsMatch(password);
                // Inclusive bounds: 8 and 32 characters pass, while 7 or 33 fail.
                bool checkForCharCount = password.Length >= 8
                    && password.Length <= 32;


                // Each assignment sets the row's IsValid to true or false, which raises change
                // events for that row's icon.
                PasswordValidationCriteria[0].IsValid = checkForLowerCase;
                PasswordValidationCriteria[1].IsValid = checkForUpperCase;
                PasswordValidationCriteria[2].IsValid = checkForNumber;
                PasswordValidationCriteria[3].IsValid = checkForSpecialChar;
                PasswordValidationCriteria[4].IsValid = checkForCharCount;
            }

            private void ResetPasswordHints()
            {
                // Setting every row to null returns all icons to the gray state.
                foreach (var criteria in PasswordValidationCriteria)
                {
                    criteria.IsValid = null;
                }
            }
        #endregion
    }
}
