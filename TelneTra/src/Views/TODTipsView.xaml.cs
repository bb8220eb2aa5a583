/*
 * Builds the page from its compiled XAML, sets its heading, and records one Google Analytics page
 * view on each construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.GoogleAnalytics;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TODTipsView
    {
        public TODTipsView()
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so it overrides any title set in the XAML.
            Title = "Savings tips";

            GoogleAnalytics.Current.Tracker.SendView("TOD tips");
        }
    }
}
