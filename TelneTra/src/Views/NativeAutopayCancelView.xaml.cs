/*
 * Xamarin.Forms page that builds its compiled XAML layout on construction and ignores the hardware
 * back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopayCancelView : ContentPage
    {
        public NativeAutopayCancelView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so the page is not popped.
            return true;
        }
    }
}
