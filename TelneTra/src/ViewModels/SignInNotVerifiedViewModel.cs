/*
 * Backs the screen shown when sign-in is refused because the email is not verified. It holds two
 * fixed explanatory texts and the address the email went to. InitializeAsync takes that address
 * from the navigation data, and the commands either open the account web page in the browser or
 * sign out and pop back.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class SignInNotVerifiedViewModel : BaseViewModel
    {

        private string _verifyMessage = "You need to verify your email before you can sign in. We've sent an email to: ";
        public string VerifyMessage
        {
            get { return _verifyMessage; }
            set
            {
                _verifyMessage = value;
                RaisePropertyChanged(() => VerifyMessage);
            }
        }

        private string _verifyMessage2 = "Please check your inbox for a verification email from LANLAVIK. If you don't see it, check your spam or junk folder.";
        public string VerifyMessage2
        {
            get { return _verifyMessage2; }
            set
            {
                _verifyMessage2 = value;
                RaisePropertyChanged(() => VerifyMessage2);
            }
        }


        private string _emailAddress = string.Empty;
        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }



        public ICommand MyAccountCommand => new Command(() => MyAccountButtonClicked());
        public ICommand GoBackCommand => new Command(() => GoBackButtonClicked());



        public SignInNotVerifiedViewModel() : base()
        {

        }


        private void MyAccountButtonClicked()
        {
            Device.OpenUri(new System.Uri(Constants.MyAccountUrl));
        }

        private async void GoBackButtonClicked()
        {
            // Sign-out completes before the page is popped.
            await Signout();
            await navigationService.PopAsync();
        }

        public async override Task InitializeAsync(object navigationData)
        {
            // The body runs on a thread-pool thread. When navigationData is a string, every "\r\n"
            // pair is removed, so "x@y\r\n" becomes "x@y", while a lone \r or \n stays; anything
            // else, including null, gives the fixed fallback address.
            await Task.Run(() =>
            {
                if (navigationData is string)
                    EmailAddress = ((string)navigationData).Replace("\r\n", "");
                else
                    EmailAddress = "user@mail.example";
            });
        }
    }

}
