/*
 * Sets up the bill summary page from its XAML, hands the page's two list controls to the view
 * model, logs a "Billing" analytics view, and passes appearance and back-button events to the view
 * model.
 */
using System;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillSummaryView : ContentPage
    {
        BillSummaryViewModel viewModel;

        public BillSummaryView()
        {
            InitializeComponent();
            Title = "Bill";
            // InitializeComponent must run first, because the XAML supplies the BindingContext and
            // the named list elements.
            viewModel = this.BindingContext as BillSummaryViewModel;
            viewModel.BillingList = BillingList;
            viewModel.JalsariaList = JalsariaList;

            GoogleAnalytics.Current.Tracker.SendView("Billing");
        }

        //This is to redirect users to payment feedback page after completing payment.
        //This is done on OnAppearing so that it doesn't interfere with OnBackButtonPressed method.
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(async () =>
            {
                await viewModel.InterceptPaymentFeedback();
            });

            // Each check is posted separately, so this one may start once the first awaits rather
            // than after it finishes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await viewModel.InterceptGoPaperlessSuggestion();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            viewModel.ToDashboard();
            // Returning true consumes the back press, so the default pop does not run.
            return true;
        }
    }
}
