/*
 * Verifies a guest's account number and ID number before an unauthenticated payment. Each field is
 * a ValidatableObject whose non-empty and digits-only rules are added in the constructor. A failed
 * check sets a flag that switches that entry to the invalid style, and the revalidate commands
 * clear the flag as the user corrects the input. VerifyAccount then matches the first ID character
 * against a check digit computed from the account number and asks the payment service for an
 * unauthenticated session. The returned account type and payment restrictions decide whether to
 * navigate onward or show an error banner.
 */
using System;
using System.Windows.Input;
using Newtonsoft.Json;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using Xamarin.Forms;
using ViewName = TelneTra.Models.ViewName;

namespace TelneTra.ViewModels
{
    public class PaymentUnauthenticatedVerifyViewModel : BaseViewModel
    {
        IPaymentService _paymentService;
        private ValidatableObject<string> _accountNumber;
        private ValidatableObject<string> _idNumber;
        private bool _isLoading;
        private bool _showBanner;
        private string _errorMessage = " ";
        private string _helperImageSource = string.Empty;
 

        /// <summary>
        /// Set by the validate methods and read by the entry style getters and the revalidate
        /// methods; true means the last check of that field failed.
        /// </summary>
        private bool _invalidAccountNumFound;
        private bool _invalidIdNumFound;

        private const long LOAN_MIN_ACCOUNT = 9000000000L;
        private const long LOAN_MAX_ACCOUNT = 9999999999L;

        const string ERROR_ACCOUNT_NUMBER = "-99999";
        private bool _showNumberHelper;




        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }

        public ValidatableObject<string> AccountNumber
        {
            get => _accountNumber;

            set
            {
                _accountNumber = value;
                RaisePropertyChanged(() => AccountNumber);
            }
        }

        public ValidatableObject<string> IdNumber
        {
            get => _idNumber;
            set
            {
                _idNumber = value;
                RaisePropertyChanged(() => IdNumber);
            }
        }

        public bool ShowNumberHelper
        {
            get => _showNumberHelper;
            set
            {
                _showNumberHelper = value;
                RaisePropertyChanged(() => ShowNumberHelper);
            }
        }

        public string HelperImageSource
        {
            get => _helperImageSource;
            set
            {
                _helperImageSource = value;
                RaisePropertyChanged(() => HelperImageSource);
            }
        }

            /// <summary>
            /// Recomputed from the app resources on each read. ValidateAccountNumber raises a
            /// change for this property so the entry picks up the new style.
            /// </summary>
            public Style AccountNumberEntryStyle
        {
            get
            {
                if (!_invalidAccountNumFound)
                    return (Style)Application.Current.Resources["entryBase"];
                else
                    return (Style)Application.Current.Resources["entryInvalid"];
            }
        }

        /// <summary>
        /// Works like AccountNumberEntryStyle but is driven by the ID number flag and raised by
        /// ValidateIdNumber.
        /// </summary>
        public Style IdNumberEntryStyle
        {
            get
            {
                if (!_invalidIdNumFound)
                    return (Style)Application.Current.Resources["entryBase"];
                else
                    return (Style)Application.Current.Resources["entryInvalid"];
            }
        }

        public string SupportPhoneNumber { get; } = Constants.SupportPhoneNumber;


        public bool ShowBanner
        {
            get => _showBanner;
            set
            {
                _showBanner = value;
                RaisePropertyChanged(() => ShowBanner);
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        public ICommand VerifyAccountCommand => new Xamarin.Forms.Command(() => { VerifyAccount(); });
        public ICommand CancelCommand => new Xamarin.Forms.Command(() => { Cancel(); });
        public ICommand RevalidateAccountNumberCommand => new Xamarin.Forms.Command(() => { RevalidateAccountNumber(); });
        public ICommand RevalidateIdNumberCommand => new Xamarin.Forms.Command(() => { RevalidateIdNumber(); });
        public ICommand RegisterCommand => new Xamarin.Forms.Command(() => { Register(); });
        public ICommand ShowAccountHelperCommand => new Xamarin.Forms.Command(() => { ShowAccountHelper(); });
        public ICommand ShowIdHelperCommand => new Xamarin.Forms.Command(() => { ShowIdHelper(); });

        public PaymentUnauthenticatedVerifyViewModel(IPaymentService paymentService)
        {
            _paymentService = paymentService;
            _accountNumber = new ValidatableObject<string>();
            _idNumber = new ValidatableObject<string>();

            ShowBanner = false;
            // AddValidations attaches the rules that VerifyAccount and the revalidate commands
            // later check.
            AddValidations();
        }

        private async void VerifyAccount()
        {
            // Validate runs both field checks even when the first one fails, so both entries get
            // their invalid style at once.
            var isValid = Validate();

            // The loading flag is set only after the local validation. Every path clears it again,
            // either just before navigating to the do-not-accept page or at the end of the method.
            IsLoading = true;

            if (isValid)
            {
                // A local check-digit test runs before any network call; on a mismatch the banner
                // says the information is incorrect.
                if (ValidateBillId(AccountNumber.Value, IdNumber.Value))
                {
                    try
                    {
                        UnauthBPEnrollResponse bpInfo = await _paymentService.CreateUnauthSession(AccountNumber.Value);

                        // Only residential accounts may continue; any other type shows the banner
                        // and the user stays on this page.
                        if (bpInfo.AccountType == "residential")
                        {
                            // An account that refuses cards and also refuses either bank transfers
                            // or checks has no online option, so the user is sent to the
                            // do-not-accept page. The flags are compared with the string "true",
                            // so any other value counts as accepted.
                            if (bpInfo.DoNotAcceptCC == "true")
                            {
                                if (bpInfo.DoNotAcceptACH == "true" || bpInfo.DoNotAcceptCheck == "true")
                                {
                                    ErrorMessage = "Online payment options are not available for this account. Please contact LANLAVIK for more information at 1-800-555-0100.";
                                    IsLoading = false;
                                    await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
                                    return;
                                }
                            }

                            ShowBanner = false;
                            IsLoading = false;
                            // The session response becomes the navigation data that the
                            // confirmation view model reads in InitializeAsync.
                            await navigationService.NavigateToAsync<PaymentUnauthenticatedConfirmationViewModel>(bpInfo);
                        }
                        else
                        {
                            ErrorMessage = "Sorry, payments are only available for residential accounts";
                            ShowBanner = true;
                        }
                    }
                    catch (Exception e)
                    {
                        // See if it's EOL Redirect
                        if (e.Message == "410")
                        {
                            // Only an exception whose message is exactly "410" leads to the
                            // end-of-life page, through a navigation service resolved from the
                            // locator. Any other failure shows the generic banner.
                            await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<EndOfLifeViewModel>();
                        }
                        else
                        {
                            ErrorMessage = "Sorry, there was a problem with your request";
                            ShowBanner = true;
                        }
                    }
                }
                else
                {
                    ErrorMessage = "Sorry, the information you entered is incorrect";
                    ShowBanner = true;
                }
            }
            IsLoading = false;
        }

        void Cancel()
        {
            navigationService.SetMasterDetailAsync(ViewName.DashboardUnauthView);
        }

        /// <summary>
        /// Compares the computed check digit with only the first character of the ID; the rest of
        /// the ID is not checked. The ID must be non-empty, and VerifyAccount calls this only after
        /// the non-empty rule has passed.
        /// </summary>
        private bool ValidateBillId(string contractAccount, string billId)
        {
            if(CalculateVerifyDigit(contractAccount) == billId.Substring(0, 1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Computes a single check digit from the account number. It pads the number with leading
        /// zeros, weights the digits 3, 7, 1 repeating from the left, sums the products and takes
        /// the distance from that sum up to the next multiple of ten. For example, "1234567890"
        /// gives 3+14+3+12+35+6+21+56+9+0 = 159, remainder 9, check digit 1.
        /// </summary>
        private string CalculateVerifyDigit(string inputValue)
        {
            // PadLeft leaves longer input unchanged, so more than ten digits keeps all of them and
            // the weight pattern simply continues.
            inputValue = inputValue.PadLeft(10, '0');

            string weight = "371";
            
            int currPos = 0;

            int sum = 0;

           
            for (int i = 0; i < inputValue.Length; i++)
            {
                // Each character must be a digit, or Convert.ToInt32 throws a FormatException.
                int currDigit = Convert.ToInt32(inputValue.Substring(i, 1));

                // Positions 0, 3, 6 and 9 reset to weight index 0 (weight 3), and the two
                // positions after each step to index 1 (weight 7) and index 2 (weight 1).
                if (i % 3 == 0)
                {
                    currPos = 0;
                }
                else
                {
                    currPos = currPos + 1;
                }

                sum = (Convert.ToInt32(weight.Substring(currPos, 1)) * currDigit) + sum;
            }

            var remainder = sum % 10;

            var checkDigit = 10 - remainder;

            // When sum % 10 is 0, checkDigit is 10, and this maps it to 0 so the result is always a
            // single digit.
            checkDigit = (checkDigit == 10) || (checkDigit > 10) ? 0 : checkDigit;

            return checkDigit.ToString();
        }

        private bool IsLoan(string contractAccount)
        {
            bool ret = false;
            try
            {
                if (contractAccount.Length == 10 && 
                    Convert.ToInt64(contractAccount) >= LOAN_MIN_ACCOUNT && 
                    Convert.ToInt64(contractAccount) <= LOAN_MAX_ACCOUNT)
                {
                    ret = true;
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Both helper commands share one image slot and one visibility flag, so showing one helper
        /// replaces the other.
        /// </summary>
        private void ShowAccountHelper()
        {
            HelperImageSource = "numaccounthelper.png";
            ShowNumberHelper = true;
        }

        private void ShowIdHelper()
        {
            HelperImageSource = "idaccounthelper.png";
            ShowNumberHelper = true;
        }

        private void Register()
        {
            navigationService.NavigateToAsync<RegistrationAccountViewModel>();
        }

        private bool Validate()
        {
            bool isAccNumValid = ValidateAccountNumber();
            bool isIdNumValid = ValidateIdNumber();
            return isAccNumValid && isIdNumValid;
        }

        /// <summary>
        /// Stores the result for the style getter and RevalidateAccountNumber, then raises the
        /// style change so the entry redraws.
        /// </summary>
        private bool ValidateAccountNumber()
        {
            var isAccNumValid = _accountNumber.Validate();
            _invalidAccountNumFound = !isAccNumValid;
            RaisePropertyChanged(() => AccountNumberEntryStyle);
            return isAccNumValid;
        }

        /// <summary>
        /// Revalidates only while the field is marked invalid. The style clears as soon as the
        /// input becomes valid, but a field never turns invalid while it is first being typed.
        /// </summary>
        private void RevalidateAccountNumber()
        {
            if (_invalidAccountNumFound)
            {
                _invalidAccountNumFound = !ValidateAccountNumber();
            }
        }

        private bool ValidateIdNumber()
        {
            var isIdNumValid = _idNumber.Validate();
            _invalidIdNumFound = !isIdNumValid;
            RaisePropertyChanged(() => IdNumberEntryStyle);
            return isIdNumValid;
        }


        /// <summary>
        /// Mirrors RevalidateAccountNumber for the ID field.
        /// </summary>
        private void RevalidateIdNumber()
        {
            if (_invalidIdNumFound)
            {
                _invalidIdNumFound = !ValidateIdNumber();
            }
        }

        /// <summary>
        /// Validate checks these rules. CalculateVerifyDigit and ValidateBillId rely on them having
        /// passed, since they parse digits and read the first ID character.
        /// </summary>
        private void AddValidations()
        {
            _accountNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Enter account number"
            });
            _accountNumber.Validations.Add(new DigitsOnlyRule<string>
            {
                ValidationMessage = "Please enter a valid account number"
            });

            _idNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Enter ID number"
            });
            _idNumber.Validations.Add(new DigitsOnlyRule<string>
            {
                ValidationMessage = "Please enter a valid ID number"
            });
        }
    }
}
