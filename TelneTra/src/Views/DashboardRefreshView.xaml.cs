/*
 * Code-behind for a Xamarin.Forms content view whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardRefreshView : ContentView
    {
        public DashboardRefreshView()
        {
            // Builds the child elements defined in XAML, so named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
