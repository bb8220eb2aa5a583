/*
 * Shows usage charts in a web view and hides the view model's busy flag once the page's script
 * reports the widget is running. Each time the web view finishes navigating, the handler runs the
 * initializer script and then polls the widget state. A refresh-usage message reloads the widget
 * source and rewires that handler. The Android back button goes to the dashboard.
 */
using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable

namespace TelneTra.Views
{
    /// <summary>
    /// Class to represent OpowerChartsView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpowerChartsView : ContentPage
    {
        private OpowerChartsViewModel viewModel;
        /// <summary>
        /// Initializes a new instance of the <see cref="OpowerChartsView"/> class.
        /// </summary>
        public OpowerChartsView()
        {
            InitializeComponent();

            Title = "Usage details";
            LanlavikMessenger.Subscribe<RefreshUsageSummaryMessage>(this, RefreshOpowerCharts);
            // Read after InitializeComponent, which builds the page from its markup and so
            // supplies the binding context this cast expects.
            viewModel = (OpowerChartsViewModel)BindingContext;

            OpowerWebView.Source = Constants.OpowerWidgetSource;
            OpowerWebView.Navigated += OnOpowerWebViewNavigated;
        }

        private void OnOpowerWebViewNavigated(object o, WebNavigatedEventArgs s)
        {
            // load until Widget === "RUNNING";
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoadOpowerWidget();
            });
        }

        private async Task LoadOpowerWidget()
        {
            OpowerWebView.Eval(OpowerWebView.InitializerCall);

            bool continueDisplayingLoader = true;

            while (continueDisplayingLoader)
            {
                // A result that cannot be parsed, such as null, yields false, so the loop keeps
                // polling.
                bool.TryParse(await OpowerWebView.EvaluateJavaScriptAsync("IsWidgetRunning()"), out bool widgetIsRunning);
                if (widgetIsRunning)
                {
                    viewModel.IsBusy = false;
                    continueDisplayingLoader = false;
                }
            }
        }

        private void RefreshOpowerCharts(object sender, RefreshUsageSummaryMessage message)
        {
            viewModel.FormFunctionCall();
            OpowerWebView.Source = Constants.OpowerWidgetSource;
            // Removing before adding keeps a single subscription, so one navigation starts only
            // one polling loop.
            OpowerWebView.Navigated -= OnOpowerWebViewNavigated;
            OpowerWebView.Navigated += OnOpowerWebViewNavigated;
        }

        /// <summary>
        /// Handler for android back button.
        /// </summary>
        /// <returns>True if back button should be disabled else false.</returns>
        protected override bool OnBackButtonPressed()
        {
            // override back button behavior to go back to dashboard
            viewModel.ToDashboard();
            // Returning true consumes the press, so the default back navigation does not also run.
            return true;
        }
    }
}
