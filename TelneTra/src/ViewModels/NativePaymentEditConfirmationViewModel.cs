/*
 * Shows the confirmation screen after a scheduled payment is edited. InitializeAsync copies the
 * due date, balances, payment method, date, amount and confirmation number from a NativePayResult
 * into bindable properties, and each setter raises a change notification for the view. It also
 * turns EditingScheduledPayment on and SetupAutoPay off. Two commands leave the screen through the
 * inherited navigationService: one returns to the dashboard, the other moves on to autopay setup.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelneTra.Services;
using TelneTra.Helpers;
using TelneTra.Models;
using Newtonsoft.Json;
using System.Web;
using Syncfusion.ListView.XForms;

namespace TelneTra.ViewModels
{
    public class NativePaymentEditConfirmationViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for PaymentMethod; the other backing fields are declared after the
        /// commands.
        /// </summary>
        private string _paymentMethod;
        public string DueDate
        {
            get { return _dueDate; }
            set
            {
                _dueDate = value;
                RaisePropertyChanged(() => DueDate);
            }
        }
        public string TotalAmountDue
        {
            get { return _totalAmountDue; }
            set
            {
                _totalAmountDue = value;
                RaisePropertyChanged(() => TotalAmountDue);
            }
        }
        public string CurrentCharges
        {
            get { return _currentCharges; }
            set
            {
                _currentCharges = value;
                RaisePropertyChanged(() => CurrentCharges);
            }
        }
        public string PastDueBalance
        {
            get { return _pastDueBalance; }
            set
            {
                _pastDueBalance = value;
                RaisePropertyChanged(() => PastDueBalance);
            }
        }

        /// <summary>
        /// Same notify-on-set pattern as the other properties, written with an expression-bodied
        /// getter.
        /// </summary>
        public string PaymentMethod { get => _paymentMethod; set
            {
                _paymentMethod = value;
                RaisePropertyChanged(() => PaymentMethod);
            } }

        public string PaymentDate
        {
            get { return _paymentDate; }
            set
            {
                _paymentDate = value;
                RaisePropertyChanged(() => PaymentDate);
            }
        }
        public string ConfirmationNumber
        {
            get { return _confirmationNumber; }
            set
            {
                _confirmationNumber = value;
                RaisePropertyChanged(() => ConfirmationNumber);
            }
        }
        public string PaymentAmount
        {
            get { return _paymentAmount; }
            set
            {
                _paymentAmount = value;
                RaisePropertyChanged(() => PaymentAmount);
            }
        }
        /// <summary>
        /// False after InitializeAsync receives a NativePayResult; nothing else in this class sets
        /// it.
        /// </summary>
        public bool SetupAutoPay
        {
            get { return _setupAutopay; }
            set
            {
                _setupAutopay = value;
                RaisePropertyChanged(() => SetupAutoPay);
            }
        }
        /// <summary>
        /// True after InitializeAsync receives a NativePayResult, and left false for any other
        /// navigation data.
        /// </summary>
        public bool EditingScheduledPayment
        {
            get { return _editingScheduledPayment;}
            set
            {
                _editingScheduledPayment = value;
                RaisePropertyChanged(() => EditingScheduledPayment);
            }
        }
        /// <summary>
        /// Each read of this property builds a new Command. Its action calls ReturnToOverview,
        /// which is async void, so the command returns before navigation finishes.
        /// </summary>
        public ICommand ReturnToOverviewCommand
        {
            get
            {
                return new Command(() =>
                {
                    ReturnToOverview();
                });
            }
        }
        public ICommand ReturnToAutopaySetupCommand
        {
            get
            {
                return new Command(() =>
                {
                    ReturnToAutopaySetup();
                });
            }
        }
        private string _paymentDate;
        private string _confirmationNumber;
        private string _paymentAmount;
        private string _totalAmountDue;
        private string _currentCharges;
        private string _pastDueBalance;
        private string _dueDate;
        private bool _editingScheduledPayment;
        private bool _setupAutopay;
        /// <summary>
        /// Any other navigation data, including null, leaves every property at its default (null
        /// strings, false flags), and the method still completes normally.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {

            if (navigationData is NativePayResult)
            {
                // The cast on the next line replaces this new instance at once, so only the passed
                // object is read.
                NativePayResult data = new NativePayResult();
                data = (NativePayResult)navigationData;

                EditingScheduledPayment = true;
                SetupAutoPay = false;
                DueDate = data.DueDate;
                TotalAmountDue = data.TotalAmountDue;
                CurrentCharges = data.CurrentCharges;
                PastDueBalance = data.PastDueBalance;
                PaymentMethod = data.PaymentMethod;
                PaymentDate = data.PaymentDate;
                PaymentAmount = data.PaymentAmount;
                ConfirmationNumber = data.ConfirmationNumber;
            }

            // Returns an already-completed task, since all the work above is synchronous.
            return Task.FromResult(0);
        }
        public NativePaymentEditConfirmationViewModel()
        {
        }
        /// <summary>
        /// Resets the master-detail root to the dashboard first, then navigates the detail pane to
        /// the dashboard, awaiting each step before the next.
        /// </summary>
        private async void ReturnToOverview()
        {
            await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
            await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
        }
        /// <summary>
        /// Pushes the autopay setup screen with no navigation data.
        /// </summary>
        private async void ReturnToAutopaySetup()
        {
            await navigationService.NavigateToAsync<NativeAutopaySetupViewModel>();
        }

    }
}
