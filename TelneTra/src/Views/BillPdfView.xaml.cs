/*
 * Code-behind for a XAML-compiled Xamarin.Forms page whose constructor loads its markup, then sets
 * its title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillPdfView : ContentPage
    {
        public BillPdfView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this replaces any Title given in the XAML.
            Title = "Bill";
        }
    }
}
