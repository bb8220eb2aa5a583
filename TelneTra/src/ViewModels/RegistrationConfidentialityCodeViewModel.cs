/*
 * Handles the registration step for accounts that carry a confidentiality code. InitializeAsync
 * stores the ContractAccountInfo passed from the account step. Next checks that the field is
 * filled, then sends the account number and the trimmed, upper-cased code to the account service.
 * On a valid result it stores the code on the same object and passes that object to the username
 * step. A rejected code and any failure show the same banner message, and the entry keeps the
 * invalid style until RevalidateConfidentialityCodeCommand clears it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// RegistrationConfidentialityCodeViewModel (Viewmodel) - annotation
    /// </summary>
    public class RegistrationConfidentialityCodeViewModel : BaseViewModel
    {
        #region Services
            /// <summary>
            /// Injected through the constructor and used only to check the entered code against the
            /// stored account number.
            /// </summary>
            private ICustomerAccountService _accountService;
        #endregion

        #region Properties
            private ValidatableObject<string> _confidentialityCode;
            public ValidatableObject<string> ConfidentialityCode
            {
                get
                {
                    return _confidentialityCode;
                }

                set
                {
                    _confidentialityCode = value;
                    RaisePropertyChanged(() => ConfidentialityCode);
                }
            }

            /// <summary>
            /// Set by ValidateConfidentialityCode. It chooses the invalid entry style and gates
            /// RevalidateConfidentialityCode.
            /// </summary>
            private bool _invalidCodeFound;
            /// <summary>
            /// Computed on each read. ValidateConfidentialityCode raises its change event after
            /// updating the flag.
            /// </summary>
            public Style CodeEntryStyle
            {
            get
            {
                if (_invalidCodeFound)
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
                    // NextCommand is created once, so this ChangeCanExecute updates the command
                    // the view already holds.
                    NextCommand.ChangeCanExecute();
                }
            }

            /// <summary>
            /// Set by InitializeAsync from the navigation data. NextButtonClick reads its
            /// ContractAccount, writes LegitCode onto it, and forwards the same object.
            /// </summary>
            private ContractAccountInfo _contractAccountDetails;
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

            /// <summary>
            /// Shows the error banner. It is set only on failure and never cleared back to false in
            /// this class.
            /// </summary>
            private bool _showBanner;
            public bool ShowBanner
            {
                get
                {
                    return _showBanner;
                }
                set
                {
                    _showBanner = value;
                    RaisePropertyChanged(() => ShowBanner);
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
            /// Returns a new Command on every read. No CanExecute is attached, so back stays
            /// available while busy.
            /// </summary>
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

            private Command _nextCommand;
            public Command NextCommand
            {
                get
                {
                    // Disabled while IsBusy is true, so repeated taps cannot start overlapping
                    // code checks.
                    return _nextCommand ?? (_nextCommand = new Command(async () =>
                    {
                        await NextButtonClick();
                    }, () => !IsBusy));
                }
            }

            public ICommand RevalidateConfidentialityCodeCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        RevalidateConfidentialityCode();
                    });
                }
            }

            public ICommand ForgotConfidentialityCodeCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        ForgotConfidentialityCodeClicked();
                    });
                }
            }
        #endregion

        /// <summary>
        /// RegistrationConfidentialityCodeViewModel (Constructor)
        /// </summary>
        public RegistrationConfidentialityCodeViewModel(ICustomerAccountService accountService)
        {
            this._accountService = accountService;

            _confidentialityCode = new ValidatableObject<string>();

            AddValidations();
        }

        #region Methods
            /// <summary>
            /// Data of any other type is ignored, and ContractAccountDetails keeps its previous
            /// value.
            /// </summary>
            public override Task InitializeAsync(object navigationData)
            {
                if (navigationData is ContractAccountInfo)
                {
                    ContractAccountDetails = (ContractAccountInfo)navigationData;
                }

                return Task.FromResult(0);
            }

            private void ForgotConfidentialityCodeClicked()
            {
                dialogService.ShowAlertAsync("Confidentiality code recovery", "If you've forgotten your code, please visit LANLAVIK in person with a picture ID.", "Close");
            }

            /// <summary>
            /// Goes to the account-number step rather than popping back to it.
            /// </summary>
            private async Task BackButtonClick()
            {
                await navigationService.NavigateToAsync<RegistrationAccountViewModel>();
            }

            /// <summary>
            /// The busy flag is raised first and cleared on every path. Branches that fail clear it
            /// early, and the final line covers a failed Validate and a completed navigation.
            /// </summary>
            private async Task NextButtonClick()
            {
                IsBusy = true;

                if (Validate())
                {
                    try
                    {
                        // The code is trimmed and upper-cased only for this check. For example, "
                        // ab12 " is sent as "AB12".
                        LegitCodeInfo codeResponse = await _accountService.ValidateLegitCode(ContractAccountDetails.ContractAccount, ConfidentialityCode.Value.Trim().ToUpper());

                        if (Convert.ToBoolean(codeResponse.IsValid))
                        {
                            // The code is stored exactly as typed, without the trim and
                            // upper-casing used for the check. Later steps read it from LegitCode.
                            ContractAccountDetails.LegitCode = ConfidentialityCode.Value;
                            await navigationService.NavigateToAsync<RegistrationCreateUsernameViewModel>(ContractAccountDetails);
                        }
                        else
                        {
                            ShowBanner = true;
                            ErrorMessage = "The code you entered is incorrect";
                            IsBusy = false;
                        }
                    }
                    catch
                    {
                        // Any exception, whether from the service call or from navigation, shows
                        // the same text as a rejected code.
                        ShowBanner = true;
                        ErrorMessage = "The code you entered is incorrect";
                        IsBusy = false;
                    } 
                }

                IsBusy=false;
            }

            private bool Validate()
            {
                // This step has one field, so its result is the whole validation result.
                return ValidateConfidentialityCode();
            }

            private bool ValidateConfidentialityCode()
            {
                bool isValid = _confidentialityCode.Validate();
                _invalidCodeFound = !isValid;
                RaisePropertyChanged(() => CodeEntryStyle);
                return isValid;
            }

            private void RevalidateConfidentialityCode()
            {
                // Reruns validation only when the field is flagged, so the style clears once the
                // code passes and does not turn red before the first Next.
                if (_invalidCodeFound) _invalidCodeFound = !ValidateConfidentialityCode();
            }

            private void AddValidations()
            {
                // Runs once from the constructor. A second call would add a duplicate rule.
                _confidentialityCode.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Enter confidentiality code" });
            }
        #endregion
    }
}
