/*
 * Code-behind for a ContentView whose whole layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardUnauthLoadSheddingView : ContentView
    {
        public DashboardUnauthLoadSheddingView()
        {
            // Creates the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
