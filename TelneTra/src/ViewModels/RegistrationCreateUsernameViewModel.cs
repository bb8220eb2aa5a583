/*
 * Drives the registration step where a customer picks an email as their username for an account
 * already looked up, before moving on to a password screen. InitializeAsync turns the navigated
 * account record into display strings. The create command validates the email, asks the profile
 * service whether it is free, writes the email and the e-bill choice onto the same account record,
 * and passes that record to the password step. The private email flag drives the entry style and
 * whether edits re-check the field. IsBusy disables the create command while an attempt is
 * running.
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
    public class RegistrationCreateUsernameViewModel : BaseViewModel
    {
        #region "Variables"
        IProfileService _profileService;
        IDigitalBillService _digitalBillService;
        IRegistrationService _registrationService;
        ValidatableObject<string> _email;
        ValidatableObject<string> _password;
        /// <summary>
        /// Received in InitializeAsync and changed in place before it is handed to the password
        /// step, so the next screen sees the email and EBillEnrolled written here.
        /// </summary>
        ContractAccountInfo _contractAccountDetails;
        string _fullname = null;
        string _accountNumber = null;
        string _address = null;
        string _csz = null;
        bool _isBusy = false;
        bool _isEnabled = true;
        bool _isVisible;

        string _errorMessage = string.Empty;

        /// <summary>
        /// True after the last email check failed. EmailAddressEntryStyle reads it to pick the
        /// invalid style, and RevalidateEmail uses it to decide whether to re-check.
        /// </summary>
        bool _invalidEmailFound = false;
        bool _invalidPasswordFound = false;

        /// <summary>
        /// False from the constructor onward and copied onto the account record on a successful
        /// check.
        /// </summary>
        bool _eBillEnrolled;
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
        /// Recomputed on every get from the private flag. ValidateEmail raises this property's
        /// change itself because the flag has no notification of its own.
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
        /// The setter also calls ChangeCanExecute, so the create button turns off as soon as an
        /// attempt starts and comes back when IsBusy returns to false.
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

        /// <summary>
        /// The setter raises no change, so a binding only reads it when it reads the property for
        /// some other reason.
        /// </summary>
        public bool EBillEnrolled
        {
            get
            {
                return _eBillEnrolled;
            }
            set
            {
                _eBillEnrolled = value;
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
        /// One password rule for a hint list. IsValid moves between null, true and false, and
        /// ImageSource maps those to the gray, green and red outline resources.
        /// </summary>
        public class ValidationCriteria : System.ComponentModel.INotifyPropertyChanged
        {
            #region "Variables"
            bool? _isValid;
            #endregion

            #region "Properties"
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
                    // ImageSource is derived from IsValid, so both are notified together or the
                    // icon would not update.
                    _isValid = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged("ImageSource");
                }
            }
            #endregion

            #region "Events"
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            #endregion

            private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each instance gets its own list. The five items are in a fixed order, with the text set
        /// at construction and IsValid left null.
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
        /// Returns a new Command on each get. It calls RevalidateEmail, which acts only after a
        /// failed check.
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

        public Command BackCommand => new Command(async () => await BackButtonClick());
        Command _createUserIDCommand;
        /// <summary>
        /// Built once on first get, so ChangeCanExecute in IsBusy acts on the same instance the
        /// button holds.
        /// </summary>
        public Command CreateUserIDCommand => _createUserIDCommand ?? (_createUserIDCommand = new Command(async () => await CreateUserIDButtonClick(),
            () => {
                return !IsBusy;
            }));
        #endregion

        /// <summary>
        /// Only the email wrapper is created here, and AddValidations attaches its rule, so the
        /// email must exist before validation runs.
        /// </summary>
        public RegistrationCreateUsernameViewModel(IProfileService profileService, IDigitalBillService digitalBillService, IRegistrationService registrationService)
        {
            _profileService = profileService;
            _digitalBillService = digitalBillService;
            _registrationService = registrationService;

            this._email = new ValidatableObject<string>();

            EBillEnrolled = false;

            AddValidations();
        }

        /// <summary>
        /// Builds the name, account, street and city lines only when the data is a
        /// ContractAccountInfo. The address parts are joined with single spaces, so an empty
        /// Building or Apt leaves a double space.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is ContractAccountInfo)
            {
                ContractAccountDetails = ((ContractAccountInfo)navigationData);

                Fullname = ContractAccountDetails.BPFirstName + " " + ContractAccountDetails.BPLastName;
                AccountNumber = "Account " + ContractAccountDetails.ContractAccount;
                Address = ContractAccountDetails.ServiceAddress.House + " " + ContractAccountDetails.ServiceAddress.Street + " " + ContractAccountDetails.ServiceAddress.Building + " " + ContractAccountDetails.ServiceAddress.Apt;
                CSZ = ContractAccountDetails.ServiceAddress.City + ", " + ContractAccountDetails.ServiceAddress.State + " " + ContractAccountDetails.ServiceAddress.Zip;
            }

            // No asynchronous work happens here, so a completed task is returned.
            return Task.FromResult(0);
        }

        async Task BackButtonClick()
        {
            await navigationService.NavigateToAsync<RegistrationAccountViewModel>();
        }

        /// <summary>
        /// Every path ends with IsBusy set to false, either in the early returns after the
        /// uniqueness check or on the last line, including after a navigation failure.
        /// </summary>
        async Task CreateUserIDButtonClick()
        {
            IsBusy = true;

            if (Validate())
            {
                try
                {
                    // The email is checked for uniqueness before it is stored on the account
                    // record, so a taken address never reaches the password step.
                    var checkUnqiuenessByEmailResult = await _profileService.CheckUnqiuenessByEmail(Email.Value);
                    // When Convert.ToBoolean yields false for the eligibility value, the user is
                    // told to sign in and the attempt stops.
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
                    // Any exception from the uniqueness check shows a retry message and ends the
                    // attempt without changing the account record.
                    IsVisible = true;
                    ErrorMessage = "Unable to verify your email right now. Please try again.";
                    IsBusy = false;
                    return;
                }

                // These writes change the same object received in InitializeAsync. That object is
                // what carries the email and e-bill choice forward.
                ContractAccountDetails.Email = Email.Value;
                ContractAccountDetails.EBillEnrolled = EBillEnrolled;

                try
                {
                    // The password screen receives the updated account record as its navigation
                    // data.
                    await navigationService.NavigateToAsync<RegistrationCreatePasswordViewModel>(ContractAccountDetails);
                }
                catch (Exception)
                {
                    // A navigation failure only sets the message text and then falls through to
                    // reset IsBusy.
                    ErrorMessage = "There is a problem with your email. Please call lanlavik.";
                }
            }

            IsBusy = false;
        }

        // Validate content entry fields
        bool Validate()
        {
            // This step checks only the email, so the result is simply that field's rule.
            return ValidateEmail();
        }

        bool ValidateEmail()
        {
            // Updates the invalid flag from the result and raises the style change so the entry
            // redraws right away.
            var isValidEmail = _email.Validate();
            _invalidEmailFound = !isValidEmail;
            RaisePropertyChanged(() => EmailAddressEntryStyle);

            return isValidEmail;
        }

        void RevalidateEmail()
        {
            if (_invalidEmailFound)
            {
                // Re-checks on each edit only once the field has failed, so the red style clears
                // as soon as the value passes.
                _invalidEmailFound = !ValidateEmail();
            }
        }

        void AddValidations()
        {
            // Runs once from the constructor and gives the email its only rule and message.
            _email.Validations.Add(new EmailRule<string> { ValidationMessage = "Enter valid email" });
        }
    }
}
