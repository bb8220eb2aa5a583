using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileUpdateConfirmationView : ContentPage
    {
        public ProfileUpdateConfirmationView()
        {
            Title = "Change password";

            InitializeComponent();
        }

        /// <summary>
        /// Hardware back runs the same command as the OK button, so both exits take the same route
        /// to settings instead of popping back to the password form.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // We use this override to intercept and cleanly nav 
            // back to the settings screen.
            var viewModel = (ViewModels.ProfileUpdateConfirmationViewModel)
                this.BindingContext;

            // The cast assumes AutoWireViewModel has set a ProfileUpdateConfirmationViewModel as
            // BindingContext; any other type throws here.
            viewModel.ReturnToSettingsCommand.Execute(null);

            // Disable the standard nav back.
            return true;
        }
    }
}
