/*
 * Xamarin.Forms page with build-time compiled XAML and a fixed title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillManagePaperlessView : ContentPage
    {
        public BillManagePaperlessView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it replaces any title the XAML assigns.
            Title = "Paperless Billing";
        }
    }
}
