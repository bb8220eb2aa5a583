/*
 * Xamarin.Forms page whose XAML is compiled at build time; the constructor sets its title, then
 * loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDeferralsConfirmationView : ContentPage
    {
        public PaymentDeferralsConfirmationView()
        {
            // Assigned before InitializeComponent, so any Title set in the XAML would replace it.
            Title = "Payment extension";
            InitializeComponent();
        }
    }
}
