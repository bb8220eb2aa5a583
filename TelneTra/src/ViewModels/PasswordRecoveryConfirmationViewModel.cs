/*
 * Confirms a password recovery request and lets the user resend the email or go back to sign-in.
 * The email arrives as navigation data and is reused for each resend.
 */
using TelneTra.Services;
using TelneTra.Views;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PasswordRecoveryConfirmationViewModel : BaseViewModel
    {
        private IProfileService _profileService;
        private bool _resendEmailSent;
        private string _email = string.Empty;

        public bool ResendEmailSent
        {
            get { return _resendEmailSent; }
            set
            {
                _resendEmailSent = value;
                RaisePropertyChanged(() => ResendEmailSent);
            }
        }

        public Command ResendEmailCommand
        {
            get { return new Command(async () => await ResendEmailButtonClick()); }
        }

        public Command SignInCommand
        {
            get { return new Command(async () => await SignInButtonClick()); }
        }

        public PasswordRecoveryConfirmationViewModel(IProfileService profileService)
        {
            _profileService = profileService;
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Other kinds of navigation data leave _email as an empty string, and that is what a
            // resend would send.
            if (navigationData is string)
            {
                _email = (string)navigationData;
            }
            return Task.FromResult(0);
        }

        private async Task ResendEmailButtonClick()
        {
            // The flag is set before the call and never cleared. Because every exception is
            // swallowed below, the view shows the sent state even if sending failed.
            ResendEmailSent = true;

            try
            {
                await _profileService.SendPasswordRecoveryEmail(_email);
            }
            catch
            {

            }
        }

        private async Task SignInButtonClick()
        {
            // The sign-in page is pushed modally first, and the navigation stack is then popped to
            // its root underneath it.
            await navigationService.PushModalAsync(new SignInView());
            await navigationService.PopToRootAsync();
        }
    }
}
