/*
 * Constructs the usage page, reporting a page-load analytics event before building its XAML
 * layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;

using Syncfusion.SfChart.XForms;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsageView : ContentPage
    {
        private readonly string AnalyticsTag = "UsageView";

        public UsageView()
        {
            // Runs before InitializeComponent, so this call is made even if building the layout
            // throws.
            AnalyticsLogger.TELog(AnalyticsTag, UBETag.LanlavikAppPageLoad.ToString());
            InitializeComponent();
        }
    }
}
