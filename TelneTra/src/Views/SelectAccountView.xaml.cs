/*
 * Code-behind for a Xamarin.Forms page that builds its XAML layout, then sets its title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectAccountView : ContentPage
    {
        public SelectAccountView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this overrides any title the XAML sets.
            Title = "Select Account";
        }
    }
}
