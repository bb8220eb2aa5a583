/*
 * Code-behind for a content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessBannerView : ContentView
    {
        public SuccessBannerView()
        {
            // Builds the XAML-declared elements, which exist only after this call.
            InitializeComponent();
        }
    }
}
