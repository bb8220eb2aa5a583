/*
 * Code-behind for a Xamarin.Forms page built from compiled XAML, with its title set in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalBillView : ContentPage
    {
        public DigitalBillView()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so it replaces any Title the XAML sets.
            Title = "Bill details";
        }
    }
}
