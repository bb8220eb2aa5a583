using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentDetailsView : ContentPage
    {
        public NativePaymentDetailsView()
        {
            Title = "Payment details";
            // InitializeComponent builds the XAML page, which auto-wires its
            // NativePaymentDetailsViewModel as binding context.
            InitializeComponent();
        }
    }
}
