/*
 * Reusable content view whose layout comes from its compiled XAML markup, with no code-behind
 * logic.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardUnauthBillView : ContentView
    {
        public DashboardUnauthBillView()
        {
            // Builds the XAML-defined children; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
