/*
 * A Xamarin.Forms page built from compiled XAML, with its title set in code.
 */
using TelneTra.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ElectricityChargesView : ContentPage
    {
        public ElectricityChargesView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it replaces any title given in the XAML.
            Title = "Electricity charges";
        }
    }
}
