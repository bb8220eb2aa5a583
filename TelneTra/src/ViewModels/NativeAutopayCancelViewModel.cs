/*
 * Provides one command that leaves the autopay cancel screen by setting the bill summary as the
 * master-detail page and then navigating its detail there.
 */
using System;
using System.Windows.Input;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class NativeAutopayCancelViewModel : BaseViewModel
    {
        public ICommand BillCommand => new Command(() => GoToBillSummary());
        private async void GoToBillSummary()
        {
            await navigationService.SetMasterDetailAsync(ViewName.BillSummaryView);
            await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
        }

        public NativeAutopayCancelViewModel()
        {
        }
    }
}
