using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentUnauthenticatedVerifyView
    {
        public PaymentUnauthenticatedVerifyView()
        {
            InitializeComponent();
            // Set page title
            Title = "Payment";
            // Move focus to the ID number entry when the account number is completed
            AccountNumberEntry.Completed += (sender, e) => IdNumberEntry.Focus();
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the default pop never runs;
        /// navigation is left entirely to the view model's ToDashboard.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Direct cast throws if BindingContext is not this view model.
            ViewModels.PaymentUnauthenticatedVerifyViewModel vm = (ViewModels.PaymentUnauthenticatedVerifyViewModel)BindingContext;
            vm.ToDashboard();
            return true;
        }
    }
}
