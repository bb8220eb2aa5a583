/*
 * Confirmation screen after a payment deferral with two exits: the dashboard command resets the
 * shell to the dashboard, navigates the detail page there and refreshes the menu, and the history
 * command pushes the payment history screen.
 */
using System;
using Xamarin.Forms;

using System.Windows.Input;
using TelneTra.Models;

namespace TelneTra.ViewModels
{
    public class PaymentDeferralsConfirmationViewModel : BaseViewModel
    {
        public ICommand DashboardCommand => new Xamarin.Forms.Command(() => GoToDashboard());
        public ICommand PaymentHistoryCommand => new Xamarin.Forms.Command(() => GoToPaymentHistory());

        async void GoToDashboard()
        {
            // The master-detail shell is reset first, then the detail page is set and the menu
            // refreshed, in that order.
            await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
            await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
            RefreshMenu();
        }

        async void GoToPaymentHistory()
        {
            await navigationService.NavigateToAsync<PaymentHistoryViewModel>();
        }
    }
}
