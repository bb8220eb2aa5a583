/*
 * Builds the contact page from compiled XAML, titles it, reports a page view to Google Analytics
 * and sends hardware back presses to the bound view model.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactView : ContentPage
    {
        public ContactView()
         {
            InitializeComponent();
            Title = "Contact";
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendView("Contact");
        }
        
        protected override bool OnBackButtonPressed()
        {
            // BindingContext must already be a ContactViewModel, or this cast throws.
            var viewModel = (ViewModels.ContactViewModel)BindingContext;
            viewModel.ToDashboard();
            // Returning true marks the press as handled, so the default back navigation is skipped
            // and ToDashboard decides where to go.
            return true;
        }
    }
}
