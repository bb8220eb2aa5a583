/*
 * Drives the confidentiality code step of sign-in. The entered code is first checked locally for
 * being non-empty, then sent to the customer account service with the selected account's contract
 * account. A valid code is recorded in secure storage and leads to the main page; an invalid one
 * shows a banner and clears the entry. Cancel signs out and pops the page, and a revalidate
 * command re-runs the check only while the entry is marked invalid, so the invalid style clears
 * once the input passes.
 */
using System;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class SignInLegitCodeViewModel : BaseViewModel
    {
        private string _errorMessage = string.Empty;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        private ICustomerAccountService _accountService;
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


        private bool _showBanner;
        public bool ShowBanner
        {
            get { return _showBanner; }
            set
            {
                _showBanner = value;
                RaisePropertyChanged(() => ShowBanner);
            }
        }


        private bool _invalidCodeFound;
        /// <summary>
        /// Computed from _invalidCodeFound and has no setter, so whatever changes that flag must
        /// raise the change for this property; both style keys must exist in the application's
        /// resources.
        /// </summary>
        public Style CodeEntryStyle
        {
            get
            {
                if (!_invalidCodeFound)
                    return (Style)Application.Current.Resources["entryBase"];
                else
                    return (Style)Application.Current.Resources["entryInvalid"];
            }
        }

        public ICommand SubmitConfidentialityCodeCommand => new Command(() => SubmitConfidentialityCodeClicked());
        public ICommand CancelConfidentialityCodeCommand => new Command(() => CancelConfidentialityCodeClicked());
        public ICommand ForgotConfidentialityCodeCommand => new Command(() => ForgotConfidentialityCodeClicked());
        public ICommand RevalidateConfidentialityCodeCommand => new Command(() => RevalidateConfidentialityCode());




        public SignInLegitCodeViewModel(ICustomerAccountService accountService) : base()
        {
            _accountService = accountService;

            _confidentialityCode = new ValidatableObject<string>();
            AddValidations();
        }


        private async void SubmitConfidentialityCodeClicked()
        {
            if (ValidateConfidentialityCode())
            {
                // The code is trimmed and upper-cased before sending, so " ab12 " is sent as
                // "AB12".
                LegitCodeInfo legitCodeValidation = await _accountService.ValidateLegitCode(SelectedAccount.AccountInformation.ContractAccount, ConfidentialityCode.Value.Trim().ToUpper());

                // IsValid is a string, so only the exact text "true" counts as valid; "True" or
                // null falls to the error branch.
                if (legitCodeValidation.IsValid == "true")
                {
                    // Records in secure storage that a code was accepted, before leaving for the
                    // main page.
                    SecureStorageHelper.SetKey(StorageKey.LegitCodeEntered, "true");
                    await navigationService.NavigateToAsync<MainPageViewModel>();
                }
                else
                {
                    ShowBanner = true;
                    ErrorMessage = "Incorrect code";
                    // The entry is emptied and its validation errors cleared, ready for a fresh
                    // attempt.
                    ConfidentialityCode.Value = string.Empty;
                    ConfidentialityCode.Errors.Clear();
                }
            }
        }

        private void ForgotConfidentialityCodeClicked()
        {
            dialogService.ShowAlertAsync("Confidentiality code recovery", "If you've forgotten your code, please visit LANLAVIK at 100 Example Street in person with a picture ID.", "Close");
        }

        private async void CancelConfidentialityCodeClicked()
        {
            await Signout();
            await navigationService.PopAsync();
        }



        private bool ValidateConfidentialityCode()
        {
            // Runs the rules added in AddValidations, stores the inverse as the invalid flag, then
            // raises the change for CodeEntryStyle so the entry restyles.
            bool validationResults = _confidentialityCode.Validate();

            _invalidCodeFound = !validationResults;
            RaisePropertyChanged(() => CodeEntryStyle);
            return validationResults;
        }

        private void RevalidateConfidentialityCode()
        {
            // Only re-checks after a failed validation, so an entry that has not yet failed is
            // never marked invalid by this command.
            if (_invalidCodeFound)
                _invalidCodeFound = !ValidateConfidentialityCode();
        }


        private void AddValidations()
        {
            // The only rule: a null or empty code fails with this message.
            _confidentialityCode.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Enter confidentiality code" });
        }

    }
}
