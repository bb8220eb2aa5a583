/*
 * Runs the change-password screen. As the user types, live hints show which of five rules the new
 * password meets. Save validates the password, asks for confirmation, sends the update and then
 * signs in again with the new password before moving on to the confirmation page. Two checks run
 * side by side: the PasswordRule added in AddValidations decides whether Save goes ahead and
 * whether the entry turns red, while the regex hints in SetPasswordHints only change icons. The
 * red style appears only after a failed Save and is rechecked on each change after that.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using TelneTra.Validations;
using TelneTra.Models;
using TelneTra.Services;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TelneTra.Helpers;

namespace TelneTra.ViewModels
{
    public class ProfileUpdateViewModel : BaseViewModel
    {
        #region fields

        IProfileService _profileService;
        IIdentityService _identityService;
        ValidatableObject<string> _password;

        bool _isErrorVisible;
        string _errorMessage = string.Empty;

        bool _isBusy;
        /// <summary>
        /// Set after every validation run; it drives PasswordEntryStyle and decides whether text
        /// changes trigger revalidation.
        /// </summary>
        private bool _invalidPasswordFound;
        #endregion

        #region properties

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
        /// Has no backing field or setter, so ValidatePassword raises its change notification by
        /// hand after updating _invalidPasswordFound.
        /// </summary>
        public Style PasswordEntryStyle
        {
            get
            {
                return _invalidPasswordFound ? (Style)Application.Current.Resources["entryInvalid"] :
                    (Style)Application.Current.Resources["entryBase"];
            }
        }

        public bool IsErrorVisible
        {
            get { return _isErrorVisible; }
            set
            {
                _isErrorVisible = value;
                RaisePropertyChanged(() => IsErrorVisible);
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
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


        /// <summary>
        /// One hint row. IsValid is three-state, where null means "not checked yet".
        /// </summary>
        public class ValidationCriteria : INotifyPropertyChanged
        {
            private bool? _isValid;

            public string ImageSource
            {
                get
                {
                    // Picks the icon from app resources: gray outline when IsValid is null, green
                    // when it is true, red when it is false.
                    var imageSource = Application.Current.Resources["SuccessGrayOutline"].ToString();
                    if (IsValid.HasValue)
                    {
                        if (IsValid.Value)
                        {
                            imageSource = Application.Current.Resources["SuccessGreenOutline"].ToString();
                        }
                    }

                    if (IsValid.HasValue)
                    {
                        if (!IsValid.Value)
                        {
                            imageSource = Application.Current.Resources["FailureRedOutline"].ToString();
                        }
                    }

                    return imageSource;
                }
            }
            
            public string CriteriaText { get; set; }
            public bool? IsValid { get => _isValid;
                set {
                    _isValid = value;
                    NotifyPropertyChanged();
                    // ImageSource is computed from IsValid, so both names must be raised for the
                    // icon to refresh.
                    NotifyPropertyChanged(nameof(ImageSource));
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;

            private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region commands

        public Command SaveCommand
        {
            get
            {
                return new Command(async () => await SaveButtonClick());
            }
        }

        public ICommand HandlePasswordChangeCommand
        {
            get
            {
                // Each run rechecks the red entry state if one is showing, then recomputes all
                // five hints.
                return new Command(() => HandlePasswordChange());
            }
        }
        #endregion


        /// <summary>
        /// The order of these rows is fixed by index: SetPasswordHints writes rows 0 to 4 by
        /// position, so inserting or reordering rows would show results against the wrong text.
        /// </summary>
        ObservableCollection<ValidationCriteria> _passwordValidationCriteria =
            new ObservableCollection<ValidationCriteria>
            {
                new ValidationCriteria { CriteriaText = "1 lowercase letter" },
                new ValidationCriteria { CriteriaText = "1 uppercase letter" },
                new ValidationCriteria { CriteriaText = "1 number" },
                new ValidationCriteria { CriteriaText = "1 special character (not +, *, %, or '')" },
                new ValidationCriteria { CriteriaText = "8-32 characters" },
            };

        public ProfileUpdateViewModel(IProfileService profileService, IIdentityService identityService)
        {
            _profileService = profileService;
            _identityService = identityService;
            _password = new ValidatableObject<string>();

            AddValidations();
        }

        async Task SaveButtonClick()
        {
            // Uses the attached PasswordRule, not the hint regexes, so a password can show all
            // green hints and still be rejected here, or the reverse.
            if (ValidatePassword())
            {
                bool confirm = await dialogService.ShowAlertAsync("", "Are you sure you want to reset your password?", "Yes", "No");
                if (confirm)
                {

                    IsBusy = true;

                    try
                    {
                        await _profileService.UpdatePassword(Username, Password.Value);

                        // After the password change, the code builds a fresh session token, then
                        // an authorization code, then an access token from the new credentials, in
                        // that order.
                        var identityTokenVariables = await _identityService.CreateSessionToken(Username, Password.Value);
                        var returnUrl = OpenIDHelper.GetAuthorizationCode(identityTokenVariables.SessionToken);
                        OpenIDHelper.GetAccessToken(returnUrl);

                        await navigationService.NavigateToAsync<ProfileUpdateConfirmationViewModel>();

                    }
                    catch
                    {
                        // Shown for a failure at any step, including when UpdatePassword succeeded
                        // and only the sign-in that follows threw.
                        IsErrorVisible = true;
                        ErrorMessage = "Sorry, your request could not be processed. Please try again later.";
                        await SignInIfTokenExpired();
                    }

                    // Reached on success as well, after navigation to the confirmation page has
                    // completed.
                    IsBusy = false;
                }
            }
        }

        private bool ValidatePassword()
        {
            var isValid = this._password.Validate();
            // A failed check sets the flag that turns the entry red and turns on revalidation as
            // the user types.
            _invalidPasswordFound = !isValid;
            RaisePropertyChanged(()=>PasswordEntryStyle);
            return isValid;
        }

        /// <summary>
        /// Does nothing until a Save has failed once, so the entry is not marked red while the user
        /// is still typing a first attempt.
        /// </summary>
        private void RevalidatePassword()
        {
            if(_invalidPasswordFound)
            {
                _invalidPasswordFound = !ValidatePassword();
            }
        }

        void AddValidations()
        {
            _password.Validations.Add(new PasswordRule<string>() { ValidationMessage = "Enter valid password" });
        }

        private void HandlePasswordChange()
        {
            RevalidatePassword();
            SetPasswordHints();
        }

        /// <summary>
        /// Example: "abc def" gives lowercase true, uppercase false and number false. The
        /// special-character row is false because the space matches \W but also matches the
        /// whitespace check. The length row is false because the text has 7 characters. "Abc12345!"
        /// sets all five rows true.
        /// </summary>
        void SetPasswordHints()
        {
            string passwordText = _password.Value;
            Regex lowercaseRegex = new Regex("[a-z]");
            PasswordValidationCriteria[0].IsValid = lowercaseRegex.IsMatch(passwordText);
            
            Regex uppercaseRegex = new Regex("[A-Z]");
            PasswordValidationCriteria[1].IsValid = uppercaseRegex.IsMatch(passwordText);

            Regex numberRegex = new Regex("[0-9]");
            PasswordValidationCriteria[2].IsValid = numberRegex.IsMatch(passwordText);

            // A special character is any non-word character or underscore. The password fails this
            // row if it contains whitespace or any of + * % or a double quote (the verbatim ""
            // inside the pattern is one quote).
            Regex specialRegex = new Regex(@"[\W_]");
            Regex whitespaceRegex = new Regex(@"\s");
            Regex invalidSpecialsRegex = new Regex(@"[+*%""]");

            PasswordValidationCriteria[3].IsValid = specialRegex.IsMatch(passwordText) 
                && !whitespaceRegex.IsMatch(passwordText) 
                && !invalidSpecialsRegex.IsMatch(passwordText) ? true : false;

            // The length is valid from 8 to 32 characters inclusive.
            PasswordValidationCriteria[4].IsValid = passwordText.Length < 8 || passwordText.Length > 32 ? false : true;
        }

        /// <summary>
        /// Sets every row back to null, which shows the gray icon.
        /// </summary>
        void ResetPasswordHints()
        {
            foreach (var criteria in PasswordValidationCriteria)
            {
                criteria.IsValid = null;
            }
        }
    }
}
