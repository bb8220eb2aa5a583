/*
 * Shows a page built from compiled XAML that ignores the hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopayConfirmationView : ContentPage
    {
        public NativeAutopayConfirmationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the page stays open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
