/*
 * Code-behind for a ContentView whose layout is declared in XAML and compiled at build time.
 */
using TelneTra.ViewModels;
using TelneTra.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TelneTra.Controls.TileViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TileActionView : ContentView
    {

        public TileActionView()
        {
            // Loads the XAML-declared child elements into this view.
            InitializeComponent();
        }
    }
}
