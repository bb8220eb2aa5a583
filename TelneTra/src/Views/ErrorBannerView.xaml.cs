/*
 * Code-behind for a compiled-XAML content view whose constructor only builds its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTra.ViewModels;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorBannerView : ContentView
    {
        public ErrorBannerView()
        {
            InitializeComponent();
        }
    }
}
