/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in XAML and compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTra.ViewModels;
using Xamarin.Essentials;
using TelneTra.Helpers;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardOutageView : ContentView
    {
        public DashboardOutageView()
        {
            // Builds the XAML layout; named elements from the markup stay null until this returns.
            InitializeComponent();
        }

    }
}
