/*
 * Builds the payment history page, gives its list control to the page's view model and reports the
 * page view to analytics.
 */
using Plugin.GoogleAnalytics;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentHistoryView : ContentPage
    {
        public PaymentHistoryView()
        {
            // Must run before the assignment below, because PaymentListView is only set once the
            // XAML is loaded here.
            InitializeComponent();

            Title = "Payment history";

            // Set the ListView control of the content page to the ViewModel.
            (BindingContext as PaymentHistoryViewModel).PaymentList = PaymentListView;

            GoogleAnalytics.Current.Tracker.SendView("Payment History");
        }
    }
}
