using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationConfidentialityCodeView : ContentPage
    {
        public RegistrationConfidentialityCodeView()
        {
            // Title is set before InitializeComponent.
            Title = "Registration";
            InitializeComponent();
        }

        /// <summary>
        /// Hardware back is routed to the view model's BackCommand; returning true stops the
        /// platform from popping the page itself, so navigation stays with the view model.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((RegistrationConfidentialityCodeViewModel) BindingContext).BackCommand.Execute(null);
            return true;
        }
    }
}
