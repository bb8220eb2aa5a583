using TelneTra.ViewModels;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    /// <summary>
    /// The page which allows the user to enter their confidentiality code for the given account username.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInLegitCodeView : ContentPage
    {
        public SignInLegitCodeView ()
        {
			// Builds the XAML-declared controls; the view model is attached by
			// ViewModelLocator.AutoWireViewModel, which the back-button handler casts and relies
			// on.
			InitializeComponent ();
            Title = "Sign in";
        }

        /// <summary>
        /// Perform the cancel confidentiality code command when the back button is pressed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as SignInLegitCodeViewModel).CancelConfidentialityCodeCommand.Execute(null);
            // Returning true stops the platform's own back navigation, so leaving the page relies
            // on the cancel command; the toolbar back button is hidden in the XAML as well.
            return true;
        }
    }
}
