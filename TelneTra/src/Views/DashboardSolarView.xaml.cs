/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardSolarView : ContentView
    {
        public DashboardSolarView()
        {
            // Loads the elements declared in the XAML; they are unset until this runs.
            InitializeComponent();
        }
    }
}
