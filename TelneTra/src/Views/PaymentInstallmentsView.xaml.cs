/*
 * Code-behind for a Xamarin.Forms page titled "Installments", built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentInstallmentsView : ContentPage
    {
        public PaymentInstallmentsView()
        {
            Title = "Installments";
            // Runs after the title is set, so a Title given in the XAML would win.
            InitializeComponent();
        }
    }
}
