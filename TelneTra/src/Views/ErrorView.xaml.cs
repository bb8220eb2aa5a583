/*
 * Shows an error page whose back button asks the user to confirm closing the app, and closes it
 * only on Android through a platform service.
 */
using TelneTra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorView : ContentPage
    {
        public ErrorView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // The override must return synchronously, so the awaited alert is queued on the main
            // thread and runs after this method has already returned.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await this.DisplayAlert(StringResources.LanlavikInfo, "Do you want to close the LANLAVIK app?", "Yes", "No"))
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        DependencyService.Get<ICloseApplicationService>().CloseApplication();
                    }
                }
                return;
            });
            // Returning true marks the back press as handled, so the page stays open whatever the
            // user answers.
            return true;
        }
    }
}
