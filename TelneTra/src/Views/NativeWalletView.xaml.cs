using TelneTra.ViewModels;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeWalletView
    {
        public NativeWalletView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this replaces any title the XAML markup assigns.
            Title = "Payment methods";
        }
    }
}
