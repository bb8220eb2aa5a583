/*
 * Xamarin.Forms page that loads its compiled XAML layout under a fixed title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaperlessEnrollView : ContentPage
    {
        public PaperlessEnrollView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it overrides any Title the XAML assigns.
            Title = "Paperless Billing";
        }
	}
}
