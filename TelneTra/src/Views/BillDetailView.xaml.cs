/*
 * Code-behind for a compiled XAML page that builds its layout, then sets a fixed title.
 */
using TelneTra.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillDetailView : ContentPage
    {
        public BillDetailView()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so it overrides any Title set in the XAML.
            Title = "Bill details";
        }
    }
}
