/*
 * Code-behind for a Xamarin.Forms view; its constructor only loads the view's compiled XAML
 * layout.
 */
namespace TelneTra.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardUnbilledUsageCostView : ContentView
    {
        public DashboardUnbilledUsageCostView()
        {
            // Builds the controls declared in the paired XAML; without this call the view stays
            // empty.
            this.InitializeComponent();
        }
    }
}
