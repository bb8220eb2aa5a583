/*
 * Shows a page built from compiled XAML that cannot be left with the device back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentConfirmationView : ContentPage
    {
        public NativePaymentConfirmationView()
        {	
            InitializeComponent();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so navigation does not pop this page.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
