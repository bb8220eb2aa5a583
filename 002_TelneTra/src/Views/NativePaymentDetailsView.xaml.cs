using TelneTra.PageModels;
using TelneTra.Resources.Strings;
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
            // InitializeComponent builds the XAML page, which creates its own
            // NativePaymentDetailsViewModel as binding context.
            InitializeComponent();
        }
    }
}
