/*
 * Code-behind for a page that sets its title in code, then builds its layout from compiled XAML.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentSelectPaymentMethodsView : ContentPage
    {
        public NativePaymentSelectPaymentMethodsView()
        {
            // Set before InitializeComponent, so a Title in the XAML would replace this one.
            Title = "Payment methods";

            InitializeComponent();
        }
    }
}
