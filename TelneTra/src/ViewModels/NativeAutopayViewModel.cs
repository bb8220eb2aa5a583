/*
 * Backs the autopay prompt: the setup action opens the autopay setup screen, whose view model
 * starts its own data load on construction, and the later action returns to the bill summary.
 */
using System;
using TelneTra.Services;
using System.Windows.Input;
using Xamarin.Forms;
using TelneTra.Models;
using TelneTra.Helpers;

namespace TelneTra.ViewModels
{
    public class NativeAutopayViewModel : BaseViewModel
    {
        private string _selectedDays;
        public string SelectedDays
        {
            get { return _selectedDays; }
            set
            {
                _selectedDays = value;
                RaisePropertyChanged(() => SelectedDays);
            }
        }
        public ICommand AutopaySetupCommand => new Command(() => AutopaySetup());
        public ICommand AutopayMaybeLaterCommand => new Command(() => Cancel());
        public NativeAutopayViewModel()
        {
        }
        private async void AutopaySetup()
        {
            await navigationService.NavigateToAsync<NativeAutopaySetupViewModel>();
        }
        /// <summary>
        /// The master-detail root is set to the bill summary before the detail navigates to it.
        /// </summary>
        private async void Cancel()
        {
            await navigationService.SetMasterDetailAsync(ViewName.BillSummaryView);
            await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
        }
    }
}
