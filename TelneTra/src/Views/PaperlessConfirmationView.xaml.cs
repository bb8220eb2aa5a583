/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML layout, then sets a fixed page
 * title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views {
    
    
    /// <summary>
    /// PaperlessConfirmationView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaperlessConfirmationView : ContentPage {
        
        public PaperlessConfirmationView() {
            this.InitializeComponent();
            // Set after InitializeComponent, so it replaces any title the XAML markup assigns.
            Title = "Paperless Billing";
        }
    }
}
