/*
 * Shows an outage map web page in a custom web view and runs the view's InitializerCall script on
 * it. The first Navigated event decides the page's state: a failed first load shows the view
 * model's banner, and any other load runs the script. Later changes to the InitializerCall
 * property rerun the script, but only after that first navigation. After each script run, IsBusy
 * stays on for two more seconds. Links to two listed hosts open in the system browser.
 */
using Newtonsoft.Json;
using TelneTra.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutageMapView : ContentPage
    {
        /// <summary>
        /// Set at the end of every Navigated event. Until the first one has fired, property changes
        /// are ignored.
        /// </summary>
        private bool initialLoadComplete = false;
        private OutageMapViewModel viewModel;

        public OutageMapView()
        {
            InitializeComponent();
            this.Title = "Outage";
            // The view model comes from the binding context set in XAML, and the cast throws if
            // that context is another type.
            viewModel = (OutageMapViewModel)BindingContext;

            OutageMap.Source = new UrlWebViewSource { Url = Models.Constants.OutageMapUrl };

            // Clicking a link that leads to another LANLAVIK page should open it in the browser and back out of this inner navigation
            OutageMap.Navigating += (s, e) =>
            {
                if (e.Url.StartsWith("https://www.utility.example/") || e.Url.StartsWith("https://www.google.com/"))
                {
                    try
                    {
                        Launcher.OpenAsync(new Uri(e.Url));
                    }
                    catch
                    {
                    }
                    var webView = s as WebView;
                    // Stepping back keeps the map page in the web view after the link has been
                    // handed to the browser.
                    webView.GoBack();
                }
            };

            OutageMap.Navigated += (o, s) =>
            {
                // Only a failure on the very first navigation shows the banner. Failed loads after
                // that still rerun the script.
                if (s.Result != WebNavigationResult.Success && !initialLoadComplete)
                {
                    viewModel.ShowBanner = true;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoadOutageMap();
                    });
                }

                initialLoadComplete = true;
            };
            OutageMap.PropertyChanged += RefreshOutageMap;
        }

        private void RefreshOutageMap(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (initialLoadComplete && e.PropertyName == "InitializerCall")
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoadOutageMap();
                });
            }
        }

        private async Task LoadOutageMap()
        {
            await OutageMap.EvaluateJavaScriptAsync(OutageMap.InitializerCall);
            // Busy stays on 2 seconds after the script call returns, and the flag is cleared on
            // the UI thread.
            await Task.Run(async () =>
            {
                await Task.Delay(2000);
                Device.BeginInvokeOnMainThread(() => viewModel.IsBusy = false);
            });
        }

        protected override bool OnBackButtonPressed()
        {
            viewModel.ToDashboard();
            // Returning true marks the back press as handled, so the page is not popped and the
            // view model navigates instead.
            return true;
        }
    }
}
