/*
 * Xamarin.Forms page code-behind that loads its compiled XAML layout, then sets a fixed title.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class TODRatesView : ContentPage
    {
        public TODRatesView()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so it replaces any Title set in the XAML.
            Title = "Rate information";
        }
    }
}
