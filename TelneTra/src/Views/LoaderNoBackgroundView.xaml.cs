/*
 * Code-behind for a loader view that builds its compiled XAML, then moves its container toward
 * mid-screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class LoaderNoBackgroundView : ContentView
    {
        public LoaderNoBackgroundView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates LoaderContainer; a screen height of
            // 800 gives a top margin of 280.
            LoaderContainer.Margin = new Thickness(0, App.DisplayScreenHeight / 2 - 120, 0, 0);
        }
    }
}
