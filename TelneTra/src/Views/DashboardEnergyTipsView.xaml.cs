/*
 * Xamarin.Forms view with no logic of its own; its content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardEnergyTipsView : ContentView
    {
        public DashboardEnergyTipsView()
        {
            // Builds the XAML-declared content; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
