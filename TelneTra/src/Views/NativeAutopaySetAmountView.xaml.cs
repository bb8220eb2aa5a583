/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopaySetAmountView : ContentPage
    {
        public NativeAutopaySetAmountView()
        {
            // Builds the controls from XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
