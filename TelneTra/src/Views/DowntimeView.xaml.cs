/*
 * Page bound to a downtime view model that intercepts the back button to ask whether to close the
 * app, closing it through a platform service only on Android.
 */
using System;
using TelneTra.Services;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DowntimeView : ContentPage
    {
        public DowntimeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DowntimeView" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public DowntimeView(DowntimeViewModel model)
        {
            InitializeComponent();
            BindingContext = model;
        }

        protected override bool OnBackButtonPressed()
        {
            // The override must return synchronously, so the alert runs asynchronously on the main
            // thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var okToClose = await DisplayAlert("", "Do you want to close the LANLAVIK app?", "Yes", "No");
                // On other platforms a Yes answer does nothing.
                if (okToClose && Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<ICloseApplicationService>().CloseApplication();
                }
            });
        
            
            // True always cancels the default back navigation, whatever the answer.
            return true;
        }
    }
}
