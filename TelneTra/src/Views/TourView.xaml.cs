using TelneTra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourView : ContentPage
    {
        /// <summary>
        /// The view model is attached by ViewModelLocator.AutoWireViewModel in the XAML, not here.
        /// </summary>
        public TourView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // do not allow back on the android device, close out the app
            if (Device.RuntimePlatform == Device.Android)
            {
                Xamarin.Forms.DependencyService.Get<ICloseApplicationService>().CloseApplication();
            }
            // Returning true marks the back press as handled, so on every platform the tour page
            // is never popped back to a prior page.
            return true;
        }
    }
}
