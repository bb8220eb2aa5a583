/*
 * Code-behind for a ContentView whose visual content is defined entirely in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardUnauthOutageView : ContentView
    {
        public DashboardUnauthOutageView()
        {
            // Instantiates the view's XAML-declared children.
            InitializeComponent();
        }
    }
}
