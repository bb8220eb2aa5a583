using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Templates
{
    /// <summary>
    /// Account header: shows the selected account of the page's view model, whose binding context
    /// it inherits.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanlavikAccountInfo : ContentView
    {
        public LanlavikAccountInfo()
        {
            InitializeComponent();
        }
    }
}
