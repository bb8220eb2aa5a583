/*
 * Collects an email address, checks it against an email rule, and asks the profile service to send
 * a password recovery email before moving to the confirmation screen with that address. IsBusy
 * gates SendEmailCommand, so the send button is disabled while a request runs. A failed check
 * switches the entry to an invalid style, and RevalidateEmailAddressCommand restores the normal
 * style once the text passes. CancelCommand goes back to sign-in.
 */
using System;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Services;
using TelneTra.Validations;
using TelneTra.Views;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PasswordRecoveryViewModel : BaseViewModel
    {
        private IProfileService _profileService;
        private ValidatableObject<string> _emailAddress;
        private bool _isBusy = false;

        private string _errorMessage = string.Empty;
        private bool _invalidEmailAddressFound = false;

        public ValidatableObject<string> EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }

        /// <summary>
        /// The view re-reads this when ValidateEmailAddress raises its change, and the flag picks
        /// the invalid or base entry style.
        /// </summary>
        public Style EmailAddressEntryStyle => _invalidEmailAddressFound
            ? (Style)Xamarin.Forms.Application.Current.Resources["entryInvalid"]
            : (Style)Xamarin.Forms.Application.Current.Resources["entryBase"];

        public Style FauxNavBarTextStyle => Device.RuntimePlatform == Device.iOS
            ? (Style)Xamarin.Forms.Application.Current.Resources["IOSNavigationText"]
            : (Style)Xamarin.Forms.Application.Current.Resources["AndroidNavigationText"];

        public Style FauxNavBarIconStyle => Device.RuntimePlatform == Device.iOS
            ? (Style)Xamarin.Forms.Application.Current.Resources["IOSNavigationIcon"]
            : (Style)Xamarin.Forms.Application.Current.Resources["AndroidNavigationIcon"];

        /// <summary>
        /// ChangeCanExecute makes the bound button re-query !IsBusy, so each change enables or
        /// disables sending.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
                SendEmailCommand.ChangeCanExecute();
            }
        }
        private Command _sendEmailCommand;

        /// <summary>
        /// The Command is built once and reused, so ChangeCanExecute reaches the instance the
        /// view took when it bound.
        /// </summary>
        public Command SendEmailCommand => _sendEmailCommand ?? (_sendEmailCommand = new Command(
            async () => await SendEmailButtonClick(),
            () => !IsBusy));

        public ICommand CancelCommand => new Command(() => CancelButtonClick());

        public ICommand RevalidateEmailAddressCommand => new Command(() => RevalidateEmailAddress());

        public PasswordRecoveryViewModel(IProfileService profileService)
        {
            _profileService = profileService;
            _emailAddress = new ValidatableObject<string>();
            AddValidations();
        }

        /// <summary>
        /// IsBusy is set first so a second tap cannot start another send. An invalid address skips
        /// the service call and just clears IsBusy; after a successful send, IsBusy is cleared only
        /// once navigation completes.
        /// </summary>
        private async System.Threading.Tasks.Task SendEmailButtonClick()
        {
            IsBusy = true;
            if (ValidateEmailAddress())
            {
                try
                {
                    await _profileService.SendPasswordRecoveryEmail(EmailAddress.Value);
                }
                catch
                {
                    // Any failure of the send shows this alert and clears IsBusy before returning,
                    // so the button is enabled again and no navigation happens.
                    await Application.Current.MainPage.DisplayAlert("", "We are unable to complete your request at this time. Please check your internet connection and try again later.", "OK");
                    IsBusy = false;
                    return;
                }

                await navigationService.NavigateToAsync<PasswordRecoveryConfirmationViewModel>(EmailAddress.Value);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Sets the app-wide ArrivedByDashboard flag, shows SignInView modally, then pops the
        /// navigation stack to its root.
        /// </summary>
        private async void CancelButtonClick()
        {
            App.ArrivedByDashboard = true;
            await navigationService.PushModalAsync(new SignInView());
            await navigationService.PopToRootAsync();
        }
        private bool ValidateEmailAddress()
        {
            var emailAddressIsValid = _emailAddress.Validate();
            _invalidEmailAddressFound = !emailAddressIsValid;
            RaisePropertyChanged(() => EmailAddressEntryStyle);

            return emailAddressIsValid;
        }
        /// <summary>
        /// Checks only after an earlier check has flagged the field, so typing before the first
        /// send never shows the invalid style.
        /// </summary>
        private void RevalidateEmailAddress()
        {
            if (_invalidEmailAddressFound)
            {
                _invalidEmailAddressFound = !ValidateEmailAddress();
            }
        }
        private void AddValidations()
        {
            _emailAddress.Validations.Add(new EmailRule<string> { ValidationMessage = "Enter valid email" });
        }
    }
}
