/*
 * Compiled XAML page that sets its own title and sends hardware back presses to its view model's
 * sign-in command.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable once CheckNamespace
namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordRecoveryConfirmationView : ContentPage
    {
        public PasswordRecoveryConfirmationView()
        {
            InitializeComponent();

            Title = "Password Recovery";
        }

        /// <summary>
        /// BindingContext must be a PasswordRecoveryConfirmationViewModel, or the cast throws.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((PasswordRecoveryConfirmationViewModel) BindingContext).SignInCommand.Execute(null);
            // Returning true stops the default back navigation.
            return true;
        }
    }
}
