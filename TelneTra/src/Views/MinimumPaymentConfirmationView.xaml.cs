/*
 * Builds a compiled XAML page and gives it the fixed title "Minimum payment".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MinimumPaymentConfirmationView : ContentPage
    {
        public MinimumPaymentConfirmationView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this title replaces any Title the XAML markup
            // assigns.
            Title = "Minimum payment";
        }
    }
}
