using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsageView : ContentPage
    {
        public UsageView()
        {
            Title = "Usage overview";
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            ((ViewModels.UsageViewModel)BindingContext).ToDashboard();
            // Returning true marks the back press handled, so the default pop is skipped and only
            // ToDashboard navigates.
            return true;
        }
    }

}
