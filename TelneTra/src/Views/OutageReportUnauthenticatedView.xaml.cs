/*
 * Builds the outage report page shown to users who are not signed in, setting its title and
 * recording a Google Analytics page view.
 */
using Plugin.GoogleAnalytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutageReportUnauthenticatedView : ContentPage
    {
        public OutageReportUnauthenticatedView()
        {
            InitializeComponent();
            Title = "Report outage";
            // Each construction sends one view hit, so every new instance of this page is counted
            // again.
            GoogleAnalytics.Current.Tracker.SendView("Unauthenticated outage");
        }
    }
}
