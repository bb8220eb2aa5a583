using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillEnrollPaperlessView : ContentPage
    {
        /// <summary>
        /// Binding context is supplied by the XAML AutoWireViewModel attached property, not set
        /// here.
        /// </summary>
        public BillEnrollPaperlessView()
        {
            InitializeComponent();
            Title = "Paperless Billing";
        }
    }
}
