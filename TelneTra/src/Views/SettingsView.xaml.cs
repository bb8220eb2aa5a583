/*
 * Code-behind for the settings page: once the XAML loads, it hands the page's SettingsList element
 * to the SettingsViewModel bound to the page and sends the native back button to that view model's
 * dashboard navigation. Two helpers push the privacy policy and terms pages.
 */
using TelneTra.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentPage
    {
        public SettingsView()
        {
            // This must run first, because it creates SettingsList, and by the next line
            // BindingContext must be a SettingsViewModel or the cast yields null and the
            // assignment throws.
            InitializeComponent();

            // Link view to view model
            (BindingContext as SettingsViewModel).SettingsList = SettingsList;

            // Set title
            Title = "Settings";

        }

        /**
        * Native back button press.
        */
        protected override bool OnBackButtonPressed()
        {
            // Return to dashbaord
            ((SettingsViewModel)BindingContext).ToDashboard();
            // True marks the press as handled, so the platform does not also pop this page.
            return true;
        }

        private async void PrivacyPolicyModal()
        {
            var modal = new PrivacyPolicyView();
            // The page is pushed onto the navigation stack rather than shown modally.
            await Navigation.PushAsync(modal);
        }

        private async void TermsConditionsModal()
        {
            var modal = new TermsConditionsView();
            await Navigation.PushAsync(modal);
        }
    }
}
