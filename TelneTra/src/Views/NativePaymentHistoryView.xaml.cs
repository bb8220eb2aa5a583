/*
 * A Xamarin.Forms page whose constructor sets its title and then builds its XAML layout, compiled
 * at build time.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativePaymentHistoryView : ContentPage
    {
        public NativePaymentHistoryView()
        {
            Title = "Payment history";
            // A Title set in the page's XAML would replace the one assigned just above.
            InitializeComponent();
        }
    }
}
