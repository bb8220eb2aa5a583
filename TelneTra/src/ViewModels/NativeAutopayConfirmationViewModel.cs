/*
 * Shows the outcome of an autopay enrollment and sends the user back to the dashboard.
 * InitializeAsync copies the fields of an AutoPayResult passed as navigation data into bindable
 * properties: schedule and budget text, payment method, start date, amount, confirmation number
 * and the convenient bill pay flag. ReturnToOverviewCommand resets the master-detail page to the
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
    public class NativeAutopayConfirmationViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only from the AutoPayResult; nothing here changes it after InitializeAsync.
        /// </summary>
        private bool _convenientBillPaySelected;
        private string _paymentMethod;
        private string _autopayScheduleText;
        private string _autopayBudget;
        private string _autopayStartDateText;
        private string _confirmationNumber;
        private string _paymentAmount;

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

        public string AutopayStartDateText
        {
            get => _autopayStartDateText;
            set
            {
                _autopayStartDateText = value;
                RaisePropertyChanged(() => AutopayStartDateText);
            }
        }

        public bool ConvenientBillPaySelected
        {
            get => _convenientBillPaySelected;
            set
            {
                _convenientBillPaySelected = value;
                 RaisePropertyChanged(() => ConvenientBillPaySelected);
            }
        }
        public string ConfirmationNumber
        {
            get => _confirmationNumber;
            set
            {
                _confirmationNumber = value;
                RaisePropertyChanged(() => ConfirmationNumber);
            }
        }

        public string PaymentAmount
        {
            get => _paymentAmount;
            set
            {
                _paymentAmount = value;
                RaisePropertyChanged(() => PaymentAmount);
            }
        }


        /// <summary>
        /// Builds a fresh Command on every read of the property.
        /// </summary>
        public ICommand ReturnToOverviewCommand => new Command(() => ReturnToOverview());
     
        /// <summary>
        /// Any navigation data other than an AutoPayResult is ignored, leaving the strings null and
        /// the flag false. The task is returned already completed.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is AutoPayResult)
            {
                AutoPayResult result = (AutoPayResult)navigationData;
                AutopayScheduleText = result.AutoPayScheduleText;
                AutopayBudget = result.AutoPayBudget;
                PaymentMethod = result.PaymentMethod;
                AutopayStartDateText = result.AutoPayStartDate;
                ConvenientBillPaySelected = result.ConvenientBillPaySelected;
                PaymentAmount = result.PaymentAmount;
                ConfirmationNumber = result.ConfirmationNumber;
            }

            return Task.FromResult(0);
        }
        public NativeAutopayConfirmationViewModel()
        {
        }
        /// <summary>
        /// The two awaits run in order, so the master-detail page is set to the dashboard before
        /// its detail navigates there. Because the method is async void, the command that calls it
        /// cannot await it.
        /// </summary>
        private async void ReturnToOverview()
        {
            await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
            await  navigationService.NavigateToDetailAsync(ViewName.DashboardView);
        }
    }
}
