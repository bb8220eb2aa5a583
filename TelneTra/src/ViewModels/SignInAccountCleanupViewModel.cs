/*
 * Backs the account cleanup screen shown during sign-in. InitializeAsync fills in the cleanup
 * message, one command opens the account web page in the device browser, and the other signs the
 * user out before popping the page off the navigation stack.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class SignInAccountCleanupViewModel : BaseViewModel
    {
        private string _cleanUpMessage = string.Empty;
        public string CleanUpMessage
        {
            get { return _cleanUpMessage; }
            set
            {
                _cleanUpMessage = value;
                RaisePropertyChanged(() => CleanUpMessage);
            }
        }

        public ICommand MyAccountCommand => new Command(() => MyAccountButtonClicked());
        public ICommand GoBackCommand => new Command(() => GoBackButtonClicked());

        public SignInAccountCleanupViewModel()
        {

        }



        private void MyAccountButtonClicked()
        {
            Device.OpenUri(new Uri(Constants.MyAccountUrl));
        }

        private async void GoBackButtonClicked()
        {
            // Sign-out finishes before the pop, so the previous page appears with the session
            // already ended.
            await Signout();
            await navigationService.PopAsync();
        }

        public override Task InitializeAsync(object navigationData)
        {

            CleanUpMessage = "We're in the process of cleaning up My Account. Before moving forward, we need your help:";

            // No asynchronous work happens here, so an already completed task is returned.
            return Task.FromResult(0);
        } // End of Initialization Async


    } // End of class
}
