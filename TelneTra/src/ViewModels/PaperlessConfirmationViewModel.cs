/*
 * Leaves the paperless confirmation screen by resetting the master-detail root to the bill summary
 * and then navigating its detail pane there, one after the other.
 */
using TelneTra.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaperlessConfirmationViewModel : BaseViewModel
    {
        public ICommand FinishCommand
        {
            get { return new Command(() => Finish()); }
        }

        private async void Finish()
        {
            await navigationService.SetMasterDetailAsync(ViewName.BillSummaryView);
            await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
        }
    }
}
