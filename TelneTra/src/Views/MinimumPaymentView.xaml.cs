/*
 * Code-behind for a compiled XAML page that sets its title, then builds its layout from markup.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MinimumPaymentView : ContentPage
    {
        public MinimumPaymentView()
        {
            // Assigned before InitializeComponent, so a Title set in the XAML would replace it.
            Title = "Minimum payment";
            InitializeComponent();
        }
    }
}
