/*
 * Confirmation page built from compiled XAML that ignores the device back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopayEditConfirmationView : ContentPage
    {
        public NativeAutopayEditConfirmationView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page stays open.
            return true;
        }
    }
}
