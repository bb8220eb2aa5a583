/*
 * A Xamarin.Forms page whose layout comes entirely from its paired, compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentEditConfirmationView : ContentPage
    {
        public NativePaymentEditConfirmationView()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
