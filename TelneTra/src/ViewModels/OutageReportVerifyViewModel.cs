/*
 * Verifies a customer who is not signed in from a house number and a phone number before an outage
 * report. VerifyAccount validates both entries, sends an OutageVerificationRequest with contract
 * account and meter number left null, and hands the response to the unauthenticated report view
 * model. An exception whose message is exactly "410" leads to the end-of-life screen, and any
 * other exception shows the banner. Each entry has its own invalid flag, which picks its style and
 * allows live re-validation after a failure.
 */
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Validations;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class OutageReportVerifyViewModel : BaseViewModel
    {
        IOutageService _outageService;
        private ValidatableObject<string> _houseNumber;
        private ValidatableObject<string> _telephoneNumber;

        private bool _isBusy;
        private bool _showBanner;
        /// <summary>
        /// Each flag is set only by its Validate method. It selects the matching entry style and
        /// gates the matching Revalidate method.
        /// </summary>
        private bool _invalidHouseNumberEntryFound;
        private bool _invalidPhoneEntryFound;

        public ValidatableObject<string> HouseNumber
        {
            get { return _houseNumber; }
            set
            {
                _houseNumber = value;
                RaisePropertyChanged(() => HouseNumber);
            }
        }
        public ValidatableObject<string> TelephoneNumber
        {
            get { return _telephoneNumber; }
            set
            {
                _telephoneNumber = value;
                RaisePropertyChanged(() => TelephoneNumber);
            }
        }

        public Style PhoneEntryStyle
        {
            get
            {
                return _invalidPhoneEntryFound ? (Style)Application.Current.Resources["entryInvalid"] : (Style)Application.Current.Resources["entryBase"];
            }
        }

        public Style HouseNumberEntryStyle
        {
            get
            {
                return _invalidHouseNumberEntryFound ? (Style)Application.Current.Resources["entryInvalid"] : (Style)Application.Current.Resources["entryBase"];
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
            }
        }

        public Command VerifyAccountCommand
        {
            get { return new Command(async () => await VerifyAccount()); }
        }
        public Command CallSupportCommand
        {
            get { return new Command(CallSupport); }
        }
        public Command RevalidateHouseNumberCommand
        {
            get { return new Command(() => RevalidateHouseNumber()); }
        }
        public Command RevalidateTelephoneNumberCommand
        {
            get { return new Command(() => RevalidateTelephoneNumber()); }
        }
        public Command CancelCommand
        {
            get { return new Command(() => Cancel()); }
        }

        public OutageReportVerifyViewModel(IOutageService outageService)
        {
            _outageService = outageService;
            IsBusy = false;
            _houseNumber = new ValidatableObject<string>();
            _telephoneNumber = new ValidatableObject<string>();
            AddValidations();
        }

        private async Task VerifyAccount()
        {
            // Runs before IsBusy is set so both entry styles update even when nothing is sent.
            var isValid = Validate();
            IsBusy = true;
            if (isValid)
            {
                var request = new OutageVerificationRequest()
                {
                    HouseNumber = HouseNumber.Value,
                    ContractAccount = null,
                    MeterNumber = null,
                    TelephoneNumber = TelephoneNumber.Value.Replace("-", string.Empty)
                };
                try
                {
                    OutageVerificationResponse resultVerification = await _outageService.VerifyOutage(request);
                    // The response is the navigation data that
                    // OutageReportUnauthenticatedViewModel.InitializeAsync checks by type and uses
                    // to pre-fill its form.
                    await navigationService.NavigateToAsync<OutageReportUnauthenticatedViewModel>(resultVerification);
                }
                catch (Exception ex)
                {
                    // Compares the exception's message text, not its type, so only a message of
                    // exactly "410" takes this path.
                    if (ex.Message == "410")
                    {
                        // Navigates through a navigation service resolved from ViewModelLocator,
                        // not the inherited navigationService field.
                        await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<EndOfLifeViewModel>();
                    }
                    else
                    {
                        ShowBanner = true;
                    }
                }
            }
            // Reached on every path, including after navigating away.
            IsBusy = false;
        }

        private void CallSupport()
        {
            Device.OpenUri(new System.Uri(Constants.OutageReportPhoneNumber));
        }

        private async void Cancel()
        {
            // Cancelling leaves the verify screen for the outage map in the detail pane.
            await navigationService.NavigateToDetailAsync(ViewName.OutageMapView);
        }

        private bool Validate()
        {
            // Both results are stored before combining them, so both validators always run and
            // both entry styles update. Example: empty house number and valid phone marks only the
            // house number entry and returns false.
            var houseNumberIsValid = ValidateHouseNumber();
            var phoneIsValid = ValidateTelephoneNumber();
            return houseNumberIsValid && phoneIsValid;
        }

        private bool ValidateHouseNumber()
        {
            var houseNumberIsValid = _houseNumber.Validate();
            _invalidHouseNumberEntryFound = !houseNumberIsValid;
            RaisePropertyChanged(() => HouseNumberEntryStyle);
            return houseNumberIsValid;
        }

        private bool ValidateTelephoneNumber()
        {
            var phoneIsValid = _telephoneNumber.Validate();
            _invalidPhoneEntryFound = !phoneIsValid;
            RaisePropertyChanged(() => PhoneEntryStyle);
            return phoneIsValid;
        }

        private void RevalidateHouseNumber()
        {
            if (_invalidHouseNumberEntryFound)
            {
                // Re-checks only after a failed validation, so an entry is not flagged while first
                // being typed.
                _invalidHouseNumberEntryFound = ValidateHouseNumber() ? false : true;
            }
        }

        private void RevalidateTelephoneNumber()
        {
            if (_invalidPhoneEntryFound)
            {
                _invalidPhoneEntryFound = ValidateTelephoneNumber() ? false : true;
            }
        }

        private void AddValidations()
        {
            _houseNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter your house number" });
            _telephoneNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "A contact number is required" });
            _telephoneNumber.Validations.Add(new PhoneNumberRule<string> { ValidationMessage = "Please enter a valid phone number" });
        }
    }
}
