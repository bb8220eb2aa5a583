/*
 * Sign-in page that moves focus from username to password, reports a view hit, shows a modal error
 * page when offline on appearing, and hands hardware back presses to the view model.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.GoogleAnalytics;
using TelneTra.ViewModels;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInView : ContentPage
    {
        public SignInView()
		{
            InitializeComponent();
            Title = "Sign in";

            UsernameEntryField.Completed += (sender, e) => PasswordEntryField.Focus();

            GoogleAnalytics.Current.Tracker.SendView("Sign in");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (Connectivity.NetworkAccess == NetworkAccess.None)
                await Navigation.PushModalAsync(new NavigationPage(new ErrorView()));
        }

        protected override bool OnBackButtonPressed()
        {
            ((SignInViewModel)BindingContext).GoBackCommand.Execute(null);
            // True marks the press as handled, so the page is not popped by default;
            // BindingContext must be a SignInViewModel or the cast throws.
            return true;
        }
    }
}
