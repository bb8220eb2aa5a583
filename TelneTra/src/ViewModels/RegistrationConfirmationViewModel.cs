/*
 * Shows the final registration message and offers a way to sign in. InitializeAsync builds the
 * message from the email passed as navigation data, and the sign-in command opens the sign-in page
 * modally, then pops the stack beneath it to its root.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// RegistrationConfirmationViewModel (Viewmodel) - annotation
    /// </summary>
    public class RegistrationConfirmationViewModel : BaseViewModel
    {
        #region Services
        #endregion

        #region Properties
            private string _confirmationMessage = string.Empty;
            public string ConfirmationMessage
            {
                get { return _confirmationMessage; }
                set 
                {
                    _confirmationMessage = value;
                    RaisePropertyChanged(() => ConfirmationMessage);
                }
            }
        #endregion

        #region Commands
            public Command SignInCommand
            {
                get
                {
                    // Returns a new Command on every read.
                    return new Command(() =>
                    {
                        SignInButtonClick();
                    });
                }
            }
        #endregion

        /// <summary>
        /// RegistrationConfirmationViewModel (Constructor)
        /// </summary>
        public RegistrationConfirmationViewModel()
        {
        }

        #region Methods
            public override Task InitializeAsync(object navigationData)
            {
                var email = string.Empty;

                // Non-string data leaves the email empty, so the message ends in "to .". A passed
                // string x gives "...verification email to x.".
                if (navigationData is string)
                {
                    email = (string)navigationData;
                }

                ConfirmationMessage = "Your account has been created. We've sent a verification email to " + email + ".";

                return Task.FromResult(0);
            }
                
            /// <summary>
            /// Unlike the sign-in path on the account step, this does not set
            /// App.ArrivedByDashboard.
            /// </summary>
            private async void SignInButtonClick()
            {
                await navigationService.PushModalAsync(new Views.SignInView());
                await navigationService.PopToRootAsync();
            }
        #endregion
    }
}
