using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelneTra.ViewModels;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutageReportConfirmationView : ContentPage
    {
        public OutageReportConfirmationView()
        {
            InitializeComponent();
            Title = "Report outage";
        }

        /// <summary>
        /// Back press runs the same command as the Outage map button; returning true marks it
        /// handled, so Android never pops or closes from this confirmation page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // execute the navigation action
            ((OutageReportConfirmationViewModel)BindingContext).NavigateToOutageMapCommand.Execute(null);

            // will always return true as we don't want the app to close on android
            return true;
        }
    }
}
