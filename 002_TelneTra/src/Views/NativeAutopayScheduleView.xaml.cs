using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NativeAutopayScheduleView : ContentPage
    {
        public NativeAutopayScheduleView()
        {
            // Set here because the XAML does not set the page title.
            Title = "Auto pay date";

            InitializeComponent();
        }
    }
}
