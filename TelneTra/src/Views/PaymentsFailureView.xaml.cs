/*
 * A static page that sets its title and then builds its XAML layout, with no further behavior.
 */
using TelneTra.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentsFailureView : ContentPage
    {
        public PaymentsFailureView()
        {
            Title = "Payments offline";
            InitializeComponent();
        }
    }
}
