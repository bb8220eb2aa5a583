/*
 * Page that takes its view model from the XAML-set BindingContext, hands it the page's Rating, and
 * sends hardware back presses to the dashboard.
 */
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackView : ContentPage
    {
		FeedbackViewModel viewModel;

		public FeedbackView()
        {
            InitializeComponent();
			Title = "Feedback";
			//recommends view has to be loaded before binding view model
			viewModel = (FeedbackViewModel)BindingContext;
			viewModel.Rating = Rating;
        }
		protected override bool OnBackButtonPressed()
		{
			viewModel.ToDashboard();
			// Returning true marks the press as handled, so Xamarin.Forms skips its default pop.
			return true;
		}
    }
}
