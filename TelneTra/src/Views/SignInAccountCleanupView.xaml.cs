/*
 * Code-behind for a sign-in page that titles itself, reports a page view to Google Analytics, and
 * sends the back button through the bound view model's command.
 */
using Plugin.GoogleAnalytics;
using TelneTra.ViewModels;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInAccountCleanupView
    {
        public SignInAccountCleanupView()
        {
            InitializeComponent();
            Title = "Sign in";
            GoogleAnalytics.Current.Tracker.SendView("Account clean up - hard stop");
        }

        protected override bool OnBackButtonPressed()
        {
            // The cast throws if BindingContext is not a SignInAccountCleanupViewModel.
            var viewModel = (SignInAccountCleanupViewModel)BindingContext;
            viewModel.GoBackCommand.Execute(null);
            // Returning true marks the press handled, so Xamarin.Forms skips its default page pop
            // and the command alone decides navigation.
            return true;
        }
    }
}
