/*
 * Builds the optional-programs page, titles it, and reports one Google Analytics page view per
 * construction.
 */
using TelneTra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionalProgramsView : ContentPage
    {
        public OptionalProgramsView()
        {
            InitializeComponent();
            Title = "Optional programs";

            // This runs once per instance, not each time the page reappears.
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendView("Optional Programs");
        }
    }
}
