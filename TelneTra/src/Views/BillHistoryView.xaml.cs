/*
 * Code-behind for a bill history page that loads its XAML, passes its InvoiceList to the
 * BillHistoryViewModel binding context, sets the page title and reports a page view to Google
 * Analytics.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTra.ViewModels;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillHistoryView : ContentPage
    {
        public BillHistoryView()
        {
            // Loads the XAML before the next line reads BindingContext; if that context is not a
            // BillHistoryViewModel, the cast yields null and the assignment throws.
            InitializeComponent();

            (BindingContext as BillHistoryViewModel).InvoiceList = InvoiceList;
            
            Title = "Bill history";
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendView("Billing History");
        }
    }
}
