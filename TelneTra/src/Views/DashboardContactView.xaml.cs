/*
 * Code-behind for a content view whose constructor only loads the markup compiled at build time.
 */
using TelneTra.Behaviors;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardContactView : ContentView
    {
        public DashboardContactView()
        {
            // Builds the element tree from the paired XAML; without this call the view shows
            // nothing.
            InitializeComponent();
        }
    }
}
