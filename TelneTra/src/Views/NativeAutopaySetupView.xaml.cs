/*
 * Xamarin.Forms page code-behind whose constructor sets the page title, then loads its compiled
 * XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTra.ViewModels;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopaySetupView : ContentPage
    {
        public NativeAutopaySetupView()
        {
            // This runs before InitializeComponent, so any Title set in the XAML would replace
            // this one.
            Title = "Auto pay setup";

            InitializeComponent();
        }
    }
}
