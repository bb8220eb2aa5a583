/*
 * Code-behind for a compiled XAML page that adds nothing beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentAmountView : ContentPage
    {
        public NativePaymentAmountView()
        {
            InitializeComponent();
        }
    }
}
