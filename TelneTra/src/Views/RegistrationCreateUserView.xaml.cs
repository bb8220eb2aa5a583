/*
 * A Xamarin.Forms registration page that moves focus from the email field to the password field
 * and hands the hardware back button to its view model's back command.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationCreateUserView : ContentPage
    {
        public RegistrationCreateUserView()
        {
            Title = "Registration";
            InitializeComponent();
            EmailEntry.Completed += (s, e) =>
            {
                PasswordEntry.Focus();
            };
        }

        /// <summary>
        /// BindingContext must be a RegistrationCreateUserViewModel, or the cast throws.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((RegistrationCreateUserViewModel)BindingContext).BackCommand.Execute(null);
            // Returning true marks the press as handled, so the page does not pop itself and
            // navigation is left to BackCommand.
            return true;
        }
    }
}
