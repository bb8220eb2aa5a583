/*
 * A Xamarin.Forms page that sets its title, then loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopayView : ContentPage {
        public NativeAutopayView()
        {
            // This is set before InitializeComponent, so any Title given in the XAML replaces it.
            Title = "Auto pay setup";
            InitializeComponent();
        }
    }
}
