/*
 * Code-behind for a content page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentPage
    {
        public MenuView()
        {
            // Builds the XAML-defined controls; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
