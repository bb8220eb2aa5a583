/*
 * Shows the updated autopay settings after an edit and sends the user back to the dashboard.
 * InitializeAsync fills the payment method, schedule, budget and start date from an AutoPayResult
 * passed as navigation data. ReturnToOverviewCommand resets the master-detail page to the
 * dashboard and then navigates its detail there.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Syncfusion.ListView.XForms;
using TelneTra.Models;
using Xamarin.Forms;
using TelneTra.Services;

namespace TelneTra.ViewModels
{
    public class NativeAutopayEditConfirmationViewModel : BaseViewModel
    {
        private string _paymentMethod;
        private string _autopayScheduleText;
        private string _autopayBudget;
        private string _autopayStartDate;
        public string PaymentMethod
        {
            get => _paymentMethod;
            set
            {
                _paymentMethod = value;
                RaisePropertyChanged(() => PaymentMethod);
            }
        }
        public string AutopayScheduleText
        {
            get => _autopayScheduleText;
            set
            {
                _autopayScheduleText = value;
                RaisePropertyChanged(() => AutopayScheduleText);
            }
        }

        public string AutopayBudget
        {
            get => _autopayBudget;
            set
            {
                _autopayBudget = value;
                RaisePropertyChanged(() => AutopayBudget);
            }
        }

        public string AutopayStartDate
        {
            get => _autopayStartDate;
            set
            {
                _autopayStartDate = value;
                RaisePropertyChanged(() => AutopayStartDate);
            }
        }
        /// <summary>
        /// A new Command is built on each read.
        /// </summary>
        public ICommand ReturnToOverviewCommand => new Command(() => ReturnToOverview());
 

        /// <summary>
        /// Only an AutoPayResult is read, and only four of its fields; other navigation data leaves
        /// every property null. The task is already complete when returned.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {

            if (navigationData is AutoPayResult)
            {
                AutoPayResult result = new AutoPayResult();
                result = (AutoPayResult)navigationData;
                PaymentMethod = result.PaymentMethod;
                AutopayScheduleText = result.AutoPayScheduleText;
                AutopayBudget = result.AutoPayBudget;
                AutopayStartDate = result.AutoPayStartDate;       
            }

            return Task.FromResult(0);
        }

        public NativeAutopayEditConfirmationViewModel()
        {
        }

        /// <summary>
        /// Sets the dashboard as the master-detail page before navigating the detail, with each
        /// step awaited in turn.
        /// </summary>
        private async void ReturnToOverview()
        {
            await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
            await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
        }
    }
}
