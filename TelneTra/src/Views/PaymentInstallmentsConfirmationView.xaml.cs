/*
 * Code-behind for a compiled XAML content page, adding no behaviour beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lottie.Forms;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentInstallmentsConfirmationView : ContentPage
    {
        public PaymentInstallmentsConfirmationView()
        {
            // Creates the elements declared in the page's XAML.
            InitializeComponent();
        }
    }
}
