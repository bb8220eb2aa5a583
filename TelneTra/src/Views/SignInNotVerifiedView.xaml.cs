/*
 * Sign-in page that sends an analytics page view when created and routes the hardware back button
 * to the bound view model's go-back command.
 */
using Plugin.GoogleAnalytics;

using TelneTra.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInNotVerifiedView : ContentPage
    {
        public SignInNotVerifiedView()
        {
            InitializeComponent();
            Title = "Sign in";
            GoogleAnalytics.Current.Tracker.SendView("Verify email - hard stop");
        }

        protected override bool OnBackButtonPressed()
        {
            var vm = (SignInNotVerifiedViewModel)BindingContext;
            vm.GoBackCommand.Execute(null);
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }
    }
}
