/*
 * Page whose back button asks whether to close the app and closes it through a platform service on
 * Android only.
 */
using TelneTra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EndOfLifeView : ContentPage
    {
        public EndOfLifeView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // The alert is awaited on the main thread after this method has returned, because the
            // override must answer synchronously.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var answer = await DisplayAlert(
                    string.Empty,
                    "Do you want to close the LANLAVIK app?",
                    "Yes",
                    "No");

                if(answer && Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<ICloseApplicationService>().CloseApplication();
                }
            });

            // Returning true consumes the back press, so the page stays open unless the app is
            // closed.
            return true;
        }
    }
}
