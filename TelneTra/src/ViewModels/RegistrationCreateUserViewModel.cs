/*
 * Drives the registration screen where a customer enters an email and password for an account that
 * has already been looked up. InitializeAsync takes the account record passed in by navigation and
 * turns it into display strings. The create command then validates both fields, asks the profile
 * service whether the email is free, sends a RegistrationRequest to the registration service, and
 * navigates to the confirmation screen with the email. Private invalid flags, set by the validate
 * methods, pick the entry styles, and the nested criteria list shows a live hint for each password
 * rule as the password changes. IsBusy disables the create command while an attempt is running.
 */
using System;
using System.Windows.Input;
using TelneTra.Services;
using TelneTra.Views;
using TelneTra.Models;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelneTra.Validations;

namespace TelneTra.ViewModels
{
    public class RegistrationCreateUserViewModel : BaseViewModel
    {
        #region "Variables"
        IProfileService _profileService;
        IRegistrationService _registrationService;
        /// <summary>
        /// Both wrappers are created in the constructor before AddValidations attaches their rules,
        /// so they exist before any validate call reads them.
        /// </summary>
        ValidatableObject<string> _email;
        ValidatableObject<string> _password;
        /// <summary>
        /// Set only by InitializeAsync. CreateUserIDButtonClick reads the account number, access
        /// code, names and legitimation code from it to build the request.
        /// </summary>
        ContractAccountInfo _contractAccountDetails;
        string _fullname = null;
        string _accountNumber = null;
        string _address = null;
        string _csz = null;
        bool _isBusy = false;
        bool _isEnabled = true;
        bool _isVisible;

        /// <summary>
        /// Starts empty and is filled only on a failed attempt, together with IsVisible = true so
        /// the view can show it.
        /// </summary>
        string _errorMessage = string.Empty;

        /// <summary>
        /// True after the last check of that field failed. The entry style getters read these
        /// flags, and the revalidate methods use them to re-check only a field that has already
        /// failed.
        /// </summary>
        bool _invalidEmailFound = false;
        bool _invalidPasswordFound = false;
        #endregion

        #region "Properties"
        public string Fullname
        {
            get
            {
                return _fullname;
            }
            set
            {
                _fullname = value;
                RaisePropertyChanged(() => Fullname);
            }
        }

        public string AccountNumber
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

        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        public string CSZ
        {
            get
            {
                return _csz;
            }
            set
            {
                _csz = value;
                RaisePropertyChanged(() => CSZ);
            }
        }

        public ValidatableObject<string> Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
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

        /// <summary>
        /// Recomputed on every get from the private flag. This is why ValidateEmail raises a change
        /// for this property by hand after it updates the flag.
        /// </summary>
        public Style EmailAddressEntryStyle
        {
            get
            {
                if (!_invalidEmailFound)
                {
                    return (Style)Application.Current.Resources["entryBase"];
                }
                else
                {
                    return (Style)Application.Current.Resources["entryInvalid"];
                }
            }
        }

        public Style PasswordEntryStyle
        {
            get
            {
                if (!_invalidPasswordFound)
                {
                    return (Style)Application.Current.Resources["entryBase"];
                }
                else
                {
                    return (Style)Application.Current.Resources["entryInvalid"];
                }
            }
        }

        /// <summary>
        /// Besides notifying, the setter calls ChangeCanExecute, so the create button is disabled
        /// as soon as an attempt starts and re-enabled when IsBusy returns to false.
        /// </summary>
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
                this.CreateUserIDCommand.ChangeCanExecute();
            }
        }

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

        /// <summary>
        /// One password rule shown in the hint list. The text is fixed at construction, and IsValid
        /// moves between null (not yet checked), true and false.
        /// </summary>
        public class ValidationCriteria : System.ComponentModel.INotifyPropertyChanged
        {
            #region "Variables"
            bool? _isValid;
            #endregion

            #region "Properties"
            /// <summary>
            /// Resolved from application resources on each get. Null IsValid gives the gray
            /// outline, true gives green and false gives red, so a fresh entry looks neutral rather
            /// than failed.
            /// </summary>
            public string ImageSource
            {
                get
                {
                    string imageSource = Application.Current.Resources["SuccessGrayOutline"].ToString();
                    if (IsValid != null)
                    {
                        if ((bool)IsValid)
                        {
                            imageSource = Application.Current.Resources["SuccessGreenOutline"].ToString();
                        }
                        else
                        {
                            imageSource = Application.Current.Resources["FailureRedOutline"].ToString();
                        }
                    }
                    return imageSource;
                }
            }

            public string CriteriaText
            {
                get;
                set;
            }

            public bool? IsValid
            {
                get
                {
                    return _isValid;
                }
                set
                {
                    // ImageSource has no setter and is derived from IsValid, so both names are
                    // raised here. Without the second notification the icon would not refresh.
                    _isValid = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged("ImageSource");
                }
            }
            #endregion

            #region "Events"
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            #endregion

            /// <summary>
            /// CallerMemberName fills in "IsValid" when this is called with no argument from that
            /// setter.
            /// </summary>
            private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each view model instance gets its own list. SetPasswordHints addresses entries by
        /// position (0 lowercase, 1 uppercase, 2 number, 3 special, 4 length), so reordering or
        /// removing items would attach results to the wrong text.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<ValidationCriteria> _passwordValidationCriteria = new System.Collections.ObjectModel.ObservableCollection<ValidationCriteria>()
        {
            new ValidationCriteria()
            {
                CriteriaText = "1 lowercase letter"
            },
            new ValidationCriteria()
            {
                CriteriaText = "1 uppercase letter"
            },
            new ValidationCriteria()
            {
                CriteriaText = "1 number"
            },
            new ValidationCriteria()
            {
                CriteriaText = "1 special character (not +, *, %, or '')"
            },
            new ValidationCriteria()
            {
                CriteriaText = "8-32 characters"
            }
        };

        public System.Collections.ObjectModel.ObservableCollection<ValidationCriteria> PasswordValidationCriteria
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

        /// <summary>
        /// A new Command is built on each get, which is fine because it has no CanExecute state to
        /// refresh.
        /// </summary>
        public ICommand RevalidateEmailCommand
        {
            get
            {
                return new Command(() =>
                {
                    this.RevalidateEmail();
                });
            }
        }

        /// <summary>
        /// Bound to password edits. It re-checks the field's invalid style and then recomputes
        /// every hint.
        /// </summary>
        public ICommand HandlePasswordChangeCommand
        {
            get
            {
                return new Command(() =>
                {
                    this.HandlePasswordChange();
                });
            }
        }

        public Command BackCommand => new Command(async () => await BackButtonClick());
        Command _createUserIDCommand;
        /// <summary>
        /// Built once and cached, so the ChangeCanExecute call in the IsBusy setter acts on the
        /// same instance the button is bound to.
        /// </summary>
        public Command CreateUserIDCommand => _createUserIDCommand ?? (_createUserIDCommand = new Command(async () => await CreateUserIDButtonClick(),
            () => {
                return !IsBusy;
            }));
        #endregion

        public RegistrationCreateUserViewModel(IProfileService profileService, IRegistrationService registrationService)
        {
            _profileService = profileService;
            _registrationService = registrationService;

            this._email = new ValidatableObject<string>();
            this._password = new ValidatableObject<string>();

            AddValidations();
        }

        /// <summary>
        /// Fills the display strings only when the data is a ContractAccountInfo. For any other
        /// value nothing is set, and ContractAccountDetails stays as it was.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is ContractAccountInfo)
            {
                ContractAccountDetails = ((ContractAccountInfo)navigationData);

                Fullname = ContractAccountDetails.BPFirstName + " " + ContractAccountDetails.BPLastName;

                AccountNumber = "Account " + ContractAccountDetails.ContractAccount;
                // Joins the four address parts with single spaces. For example, House "12", Street
                // "Main St", an empty Building and Apt "4" give "12 Main St  4", with the empty
                // part leaving a double space.
                Address = ContractAccountDetails.ServiceAddress.House + " " + ContractAccountDetails.ServiceAddress.Street + " " + ContractAccountDetails.ServiceAddress.Building + " " + ContractAccountDetails.ServiceAddress.Apt;
                // For example, City "Austin", State "TX" and Zip "78701" give "Austin, TX 78701".
                CSZ = ContractAccountDetails.ServiceAddress.City + ", " + ContractAccountDetails.ServiceAddress.State + " " + ContractAccountDetails.ServiceAddress.Zip;
            }

            // Nothing here awaits, so an already completed task is returned.
            return Task.FromResult(0);
        }

        async Task BackButtonClick()
        {
            await navigationService.NavigateToAsync<RegistrationAccountViewModel>();
        }

        /// <summary>
        /// Each exit path sets IsBusy back to false: the early returns on an ineligible email or a
        /// failed call do it themselves, and failed validation or success falls through to the last
        /// line.
        /// </summary>
        async Task CreateUserIDButtonClick()
        {
            IsBusy = true;

            if (Validate())
            {
                try
                {
                    // Asks the profile service whether the email is already in use before anything
                    // is registered, so a taken address never reaches RegisterCustomer.
                    var checkUnqiuenessByEmailResult = await _profileService.CheckUnqiuenessByEmail(Email.Value);
                    // The eligibility value goes through Convert.ToBoolean. Whenever that yields
                    // false, the user is told to sign in instead and the attempt stops.
                    if (!Convert.ToBoolean(checkUnqiuenessByEmailResult.IsEmailEligible))
                    {
                        IsVisible = true;
                        ErrorMessage = "Email already associated with an account. Please sign in.";
                        IsBusy = false;
                        return;
                    }
                }
                catch
                {
                    // Any exception from the uniqueness check ends the attempt with a generic
                    // retry message.
                    IsVisible = true;
                    ErrorMessage = "Sorry, your request could not be processed. Please try again later.";
                    IsBusy = false;
                    return;
                }

                // The email serves as both username and email address, IsSpanish is always false,
                // and an empty or null legitimation code is sent as null.
                RegistrationRequest registration = new RegistrationRequest()
                {
                    AccountNumber = ContractAccountDetails.ContractAccount,
                    AccessCode = ContractAccountDetails.AccessCode,
                    Username = Email.Value,
                    Email = Email.Value,
                    FirstName = ContractAccountDetails.BPFirstName,
                    LastName = ContractAccountDetails.BPLastName,
                    UserPassword = Password.Value,
                    IsSpanish = false,
                    LegitimationCode = !string.IsNullOrEmpty(ContractAccountDetails.LegitCode) ? ContractAccountDetails.LegitCode : null
                };

                try
                {
                    // Navigation to the confirmation screen, which receives the email, happens
                    // only if registration does not throw. A failure in either call lands in the
                    // catch below.
                    await _registrationService.RegisterCustomer(registration);
                    await navigationService.NavigateToAsync<RegistrationConfirmationViewModel>(Email.Value);
                }
                catch
                {
                    IsVisible = true;
                    ErrorMessage = "Sorry, your request could not be processed. Please try again later.";
                    IsBusy = false;
                    return;
                }
            }

            IsBusy = false;
        }

        // Validate content entry fields
        bool Validate()
        {
            // Both checks run before their results are combined, so the email and password fields
            // both get their invalid styles updated even when the email has already failed.
            var isValidEmail = ValidateEmail();
            var isValidPassword = ValidatePassword();

            return isValidEmail && isValidPassword;
        }

        bool ValidateEmail()
        {
            // The returned result also sets the flag behind EmailAddressEntryStyle, and the style
            // change is raised so the entry redraws.
            var isValidEmail = _email.Validate();
            _invalidEmailFound = !isValidEmail;
            RaisePropertyChanged(() => EmailAddressEntryStyle);

            return isValidEmail;
        }

        /// <summary>
        /// Does nothing until a check has failed. Typing in a fresh field therefore never turns it
        /// red, but once it is red every edit re-checks it, and it clears as soon as the value
        /// passes.
        /// </summary>
        void RevalidateEmail()
        {
            if (_invalidEmailFound)
            {
                _invalidEmailFound = !ValidateEmail();
            }
        }

        bool ValidatePassword()
        {
            // Works like ValidateEmail, but for the password flag and PasswordEntryStyle.
            var isPasswordValid = _password.Validate();
            _invalidPasswordFound = !isPasswordValid;
            RaisePropertyChanged(() => PasswordEntryStyle);

            return isPasswordValid;
        }

        void RevalidatePassword()
        {
            if (_invalidPasswordFound)
            {
                _invalidPasswordFound = !ValidatePassword();
            }
        }

        /// <summary>
        /// The rule messages live inside the validatable objects, and this runs once from the
        /// constructor.
        /// </summary>
        void AddValidations()
        {
            _email.Validations.Add(new EmailRule<string> { ValidationMessage = "Enter valid email" });
            _password.Validations.Add(new PasswordRule<string> { ValidationMessage = "Enter valid password" });
        }

        void HandlePasswordChange()
        {
            RevalidatePassword();
            SetPasswordHints();
        }

        void SetPasswordHints()
        {
            // The value must be a non-null string here, because Regex.IsMatch and Length are used
            // on it directly. Length counts as valid from 8 through 32 inclusive, so 7 fails and
            // 32 passes.
            var input = _password.Value;

            // has lower
            var hasLowerPattern = new System.Text.RegularExpressions.Regex(@"[a-z]");
            PasswordValidationCriteria[0].IsValid = hasLowerPattern.IsMatch(input) ? true : false;

            // has Upper
            var hasUpperPattern = new System.Text.RegularExpressions.Regex("[A-Z]");
            PasswordValidationCriteria[1].IsValid = hasUpperPattern.IsMatch(input) ? true : false;

            // has Number
            var hasNumberPattern = new System.Text.RegularExpressions.Regex(@"[0-9]");
            PasswordValidationCriteria[2].IsValid = hasNumberPattern.IsMatch(input) ? true : false;

            // has Special
            var hasSpecialPattern = new System.Text.RegularExpressions.Regex(@"[\W_]");
            System.Text.RegularExpressions.Regex whiteSpacePattern = new System.Text.RegularExpressions.Regex(@"\s");
            System.Text.RegularExpressions.Regex forbiddenCharacterPattern = new System.Text.RegularExpressions.Regex("[+*%\"]");
            // This entry needs at least one non-word character or underscore, no whitespace and
            // none of + * % ". For example, "Abc12345" fails because it has no special character,
            // "Abc 1234!" fails because of the space, and "Abc_1234" passes.
            PasswordValidationCriteria[3].IsValid = hasSpecialPattern.IsMatch(input) && !whiteSpacePattern.IsMatch(input) && !forbiddenCharacterPattern.IsMatch(input) ? true : false;

            // has length
            PasswordValidationCriteria[4].IsValid = input.Length < 8 || input.Length > 32 ? false : true;
        }

        /// <summary>
        /// Sets every hint back to null, which shows the gray icon for all rules.
        /// </summary>
        void ResetPasswordHints()
        {
            foreach (var passwordValidationCriteria in PasswordValidationCriteria)
            {
                passwordValidationCriteria.IsValid = null;
            }
        }
    }
}
