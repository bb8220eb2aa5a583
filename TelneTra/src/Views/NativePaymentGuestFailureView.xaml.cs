/*
 * Xamarin.Forms page that builds its layout from compiled XAML and ignores the hardware back
 * button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentGuestFailureView : ContentPage
    {
        public NativePaymentGuestFailureView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page stays on screen.
            return true;
        }
    }
}
