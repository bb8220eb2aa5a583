/*
 * Confirmation page that titles itself, builds its XAML layout, logs a Google Analytics view, and
 * maps the back button to the view model's sign-in command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;

using TelneTra.ViewModels;
using Plugin.GoogleAnalytics;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegistrationConfirmationView : ContentPage
	{
		public RegistrationConfirmationView ()
		{
            Title = "Registration";

            InitializeComponent();

            GoogleAnalytics.Current.Tracker.SendView("Registration confirmation");
        }

        protected override bool OnBackButtonPressed()
        {
            var vm = (RegistrationConfirmationViewModel)BindingContext;
            vm.SignInCommand.Execute(null);
            // Returning true consumes the back press, so the page is not popped unless the command
            // navigates away.
            return true;
        }
    }
}
