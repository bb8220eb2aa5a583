/*
 * Xamarin.Forms page code-behind whose constructor loads the compiled XAML layout, then sets the
 * page title.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentUnauthenticatedConfirmationView : ContentPage
    {
        public PaymentUnauthenticatedConfirmationView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it overrides any title the XAML sets.
            Title = "Payment";
        }
    }
}
