/*
 * Code-behind for a Xamarin.Forms page that sets its title and loads its compiled XAML layout.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDeferralsView : ContentPage
    {
        public PaymentDeferralsView()
        {
            Title = "Payment extension";
            // Runs after the title is set, so a Title set in the XAML would replace it.
            InitializeComponent();
        }
    }
}
