/*
 * Xamarin.Forms page titled "Payment" whose layout comes from its compiled XAML via
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDoNotAcceptView : ContentPage
    {
        public PaymentDoNotAcceptView()
        {
            // Set before InitializeComponent, so a Title given in the XAML would replace it.
            Title = "Payment";
            InitializeComponent();
        }
    }
}
