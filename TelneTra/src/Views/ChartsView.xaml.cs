/*
 * Content page whose compiled XAML layout binds to its own new ChartsViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartsView : ContentPage
    {
        public ChartsView()
        {
            // Set before InitializeComponent, so child elements created from XAML inherit this
            // context.
            BindingContext = new ViewModels.ChartsViewModel();
            InitializeComponent();
        }
    }
}
