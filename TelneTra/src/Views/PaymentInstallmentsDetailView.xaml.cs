/*
 * Code-behind for a XAML page that sets its title, then builds its layout from compiled markup.
 */
using TelneTra.ViewModels;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentInstallmentsDetailView
    {
        public PaymentInstallmentsDetailView()
        {
            Title = "Installments";
            // Builds the page's elements from the XAML compiled at build time.
            InitializeComponent();
        }
    }
}
