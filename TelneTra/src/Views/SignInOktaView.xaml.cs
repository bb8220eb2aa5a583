using TelneTra.Helpers;
using TelneTra.Services;
using TelneTra.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.DependencyService;

namespace TelneTra.Views
{
    /// <summary>
    /// This class is for Okta Sign-In view XAML.
    /// </summary>
    public partial class SignInOktaView : ContentPage
    {
        /// <summary>
        /// This is the constructor for the Okta Sign-In view.
        /// </summary>
        public SignInOktaView()
        {
            InitializeComponent();
            // The BindingContext is expected to be set by the XAML in InitializeComponent, so this
            // cast must come after it; any other binding context would make viewModel null and the next
            // line throw.
            SignInOktaViewModel viewModel = BindingContext as SignInOktaViewModel;
            viewModel.SignInBehavior = SignInBehavior.SignIn;
            Get<ITelemetryService>(DependencyFetchTarget.GlobalInstance).TrackPageView("Sign in");
        }

        /// <summary>
        /// This method hides the page error when the device is connected.
        /// </summary>
        protected override void OnAppearing()
        {
            SignInOktaViewModel viewModel = BindingContext as SignInOktaViewModel;
            // The page error is only cleared here and never set, so an error stays visible when
            // the page reappears without connectivity.
            if (Get<IConnectivityService>(DependencyFetchTarget.GlobalInstance).IsConnected())
            {
                viewModel.PageErrorVisible = false;
            }
            base.OnAppearing();
        }

		/// <summary>
		/// This method toggles the password visibility.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="e"></param>
		private void PasswordIconButton_Clicked(object s, EventArgs e)
        {
            // The icon is picked before IsPassword is flipped, so it shows the state the entry is
            // about to enter: a masked entry gets the "visibilityOn" image as it becomes readable.
            if (PasswordEntry.IsPassword)
            {
                PasswordIconImage.Source = ImageSource.FromFile("visibilityOn.png");
            }
            else
            {
                PasswordIconImage.Source = ImageSource.FromFile("visibilityOff.png");
            }

            PasswordEntry.IsPassword = !PasswordEntry.IsPassword;
        }
	}
}
