/*
 * Error page after a failed paperless enrollment: Cancel goes to the bill summary and Retry
 * returns to the enrollment page. Neither navigation is awaited, so both methods return before it
 * finishes.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaperlessErrorViewModel : BaseViewModel
    {
        public ICommand CancelCommand
        {
            get { return new Command(() => Cancel()); }
        }

        public ICommand RetryCommand
        {
            get { return new Command(() => Retry()); }
        }

        public void Cancel()
        {
            navigationService.NavigateToAsync<BillSummaryViewModel>();
        }

        public void Retry()
        {
            navigationService.NavigateToAsync<PaperlessEnrollViewModel>();
        }
    }
}
