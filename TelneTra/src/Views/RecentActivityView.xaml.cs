/*
 * Code-behind for a Xamarin.Forms page that sets its title and loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentActivityView : ContentPage
    {
        public RecentActivityView()
        {
            // Set before InitializeComponent, so a Title set in the XAML would replace this one.
            Title = "Recent activity";
            InitializeComponent();
        }
    }
}
