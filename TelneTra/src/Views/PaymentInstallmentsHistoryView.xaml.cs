/*
 * Shows a Xamarin.Forms page with its layout compiled from XAML and a fixed title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentInstallmentsHistoryView : ContentPage
    {
        public PaymentInstallmentsHistoryView()
        {
            Title = "Installment History";

            // This runs after the title is set, so any Title given in the XAML replaces it.
            InitializeComponent();
        }
    }
}
