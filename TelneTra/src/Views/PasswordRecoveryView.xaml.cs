/*
 * Xamarin.Forms page code-behind that sets the page title and hands the back button to the bound
 * PasswordRecoveryViewModel's cancel command.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordRecoveryView
    {
        public PasswordRecoveryView()
        {
            InitializeComponent();
            Title = "Password recovery";
        }

        protected override bool OnBackButtonPressed()
        {
            ((PasswordRecoveryViewModel)BindingContext).CancelCommand.Execute(null);
            // Returning true marks the press handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}
