/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in compiled XAML.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutageContactView : ContentView
    {
        public OutageContactView()
        {
            // Builds the XAML-declared controls; they are not usable until this call runs.
            InitializeComponent();
        }
    }
}
