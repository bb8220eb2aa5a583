/*
 * Holds the state of a screen for editing a payment amount and checks the new amount before
 * handing it back. InitializeAsync copies a NativePaymentDetails into bindable properties. It also
 * hides the past-due balance when that reads exactly "$0.00" and parses the "$"-prefixed
 * PaymentAmount into PaymentAmountDouble. ChangePaymentAmount checks PaymentAmountDouble against a
 * $1 floor, upper limits chosen by AccountType, and the total due. It then broadcasts a
 * ChangePaymentAmount message with the formatted amount and pops the page. Cancel pops without
 * broadcasting.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;

namespace TelneTra.ViewModels
{
    public class NativePaymentAmountViewModel : BaseViewModel
    {
        /// <summary>
        /// Text form of the amount as received in navigation data, such as "$45.10". Validation and
        /// the outgoing message use PaymentAmountDouble instead.
        /// </summary>
        private string _paymentAmount;
        /// <summary>
        /// The numeric amount that ChangePaymentAmount checks and formats. It is 0 on a new
        /// instance until InitializeAsync parses a non-empty PaymentAmount or the setter assigns
        /// it.
        /// </summary>
        private double _paymentAmountDouble;
        private string _paymentType;
        private string _pastDueBalance;
        private string _currentCharges;
        /// <summary>
        /// Currency text such as "$120.50". ChangePaymentAmount parses it with en-US currency rules
        /// to decide whether to ask for confirmation.
        /// </summary>
        private string _totalAmountDue;
        /// <summary>
        /// Starts true from the constructor, and only InitializeAsync clears it, on a zero past-due
        /// balance.
        /// </summary>
        private bool _showPastDueBalance;
        private string _paymentId;
        private string _paymentProfileId;
        private bool _editingScheduledPayment;
        private string _paymentDate;
        /// <summary>
        /// ChangePaymentAmount compares this with "CC" and "ACH" to pick the upper limit, and any
        /// other value gets no upper limit at all.
        /// </summary>
        private string _accountType;
        private string _cardType;
        private bool _hasPaymentMethods;
        private string _previousPaymentProfileId;
        private ImageSource _paymentIcon;
        private string _paymentMethodDescription;
        private string _formattedPaymentMethodDescription;
        private string _dueDate;
        private bool _setupAutopay;
        private bool _hasAutoBillPay;
        private bool _isBankPayScheduled;
        private bool _autoPaySelected;
        private bool _autoPayEnrolled;

        public bool ShowPastDueBalance
        {
            get => _showPastDueBalance;
            set
            {
                _showPastDueBalance = value;
                RaisePropertyChanged(() => ShowPastDueBalance);
            }
        }

        public string PaymentDate
        {
            get => _paymentDate;
            set
            {
                _paymentDate = value;
                RaisePropertyChanged(() => PaymentDate);
            }
        }

        public string PaymentProfileId
        {
            get => _paymentProfileId;
            set
            {
                _paymentProfileId = value;
                RaisePropertyChanged(() => PaymentProfileId);
            }
        }

        public string PaymentId
        {
            get => _paymentId;
            set
            {
                _paymentId = value;
                RaisePropertyChanged(() => PaymentId);
            }
        }

        public bool EditingScheduledPayment
        {
            get => _editingScheduledPayment;
            set
            {
                _editingScheduledPayment = value;
                RaisePropertyChanged(() => EditingScheduledPayment);
            }
        }

        public string AccountType
        {
            get => _accountType;
            set
            {
                _accountType = value;
                RaisePropertyChanged(() => AccountType);
            }
        }

        public string CardType
        {
            get => _cardType;
            set
            {
                _cardType = value;
                RaisePropertyChanged(() => CardType);
            }
        }

        public string PreviousPaymentProfileId
        {
            get => _previousPaymentProfileId;
            set
            {
                _previousPaymentProfileId = value;
                RaisePropertyChanged(() => PreviousPaymentProfileId);
            }
        }

        public ImageSource PaymentIcon
        {
            get => _paymentIcon;
            set
            {
                _paymentIcon = value;
                RaisePropertyChanged(() => PaymentIcon);
            }
        }

        public string PaymentMethodDescription
        {
            get => _paymentMethodDescription;
            set
            {
                _paymentMethodDescription = value;
                RaisePropertyChanged(() => PaymentMethodDescription);
            }
        }

        public string FormattedPaymentMethodDescription
        {
            get => _formattedPaymentMethodDescription;
            set
            {
                _formattedPaymentMethodDescription = value;
                RaisePropertyChanged(() => FormattedPaymentMethodDescription);
            }
        }

        public string TotalAmountDue
        {
            get => _totalAmountDue;
            set
            {
                _totalAmountDue = value;
                RaisePropertyChanged(() => TotalAmountDue);
            }
        }

        public string CurrentCharges
        {
            get => _currentCharges;
            set
            {
                _currentCharges = value;
                RaisePropertyChanged(() => CurrentCharges);
            }
        }

        public string PastDueBalance
        {
            get => _pastDueBalance;
            set
            {
                _pastDueBalance = value;
                RaisePropertyChanged(() => PastDueBalance);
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

        public double PaymentAmountDouble
        {
            get => _paymentAmountDouble;
            set
            {
                _paymentAmountDouble = value;
                RaisePropertyChanged(() => PaymentAmountDouble);
            }
        }

        public string DueDate
        {
            get => _dueDate;
            set
            {
                _dueDate = value;
                RaisePropertyChanged(() => DueDate);
            }
        }

        public bool SetupAutoPay
        {
            get => _setupAutopay;
            set
            {
                _setupAutopay = value;
                RaisePropertyChanged(() => SetupAutoPay);
            }
        }

        public bool AutoPaySelected
        {
            get => _autoPaySelected;
            set
            {
                _autoPaySelected = value;
                RaisePropertyChanged(() => AutoPaySelected);
            }
        }

        public bool AutoPayEnrolled
        {
            get => _autoPayEnrolled;
            set
            {
                _autoPayEnrolled = value;
                RaisePropertyChanged(() => AutoPayEnrolled);
            }
        }

        public bool IsBankPayScheduled
        {
            get => _isBankPayScheduled;
            set
            {
                _isBankPayScheduled = value;
                RaisePropertyChanged(() => IsBankPayScheduled);
            }
        }

        public bool HasAutoBillPay
        {
            get => _hasAutoBillPay;
            set
            {
                _hasAutoBillPay = value;
                RaisePropertyChanged(() => HasAutoBillPay);
            }
        }

        public bool HasPaymentMethods
        {
            get => _hasPaymentMethods;
            set
            {
                _hasPaymentMethods = value;
                RaisePropertyChanged(() => HasPaymentMethods);
            }
        }

        /// <summary>
        /// Each read of these properties builds a new Command wrapping the matching private
        /// handler.
        /// </summary>
        public ICommand ChangePaymentAmountCommand => new Command(() => ChangePaymentAmount());
        public ICommand CancelCommand => new Command(() => Cancel());

        public NativePaymentAmountViewModel()
        {
            // InitializeAsync can turn this off but never turns it back on, so once cleared it
            // stays false for this instance.
            ShowPastDueBalance = true;
        }

        /// <summary>
        /// Does nothing unless navigationData is a NativePaymentDetails, and returns an
        /// already-completed task because no step awaits.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is NativePaymentDetails)
            {
                NativePaymentDetails paymentinfo = (NativePaymentDetails)navigationData;
                IsBankPayScheduled = paymentinfo.IsBankPayScheduled;
                PaymentAmount = paymentinfo.PaymentAmount;
                PaymentDate = paymentinfo.PaymentDate;
                DueDate = paymentinfo.DueDateText;
                // SetupAutoPay is reset to false on every initialization rather than taken from
                // the details.
                SetupAutoPay = false;
                PaymentId = paymentinfo.PaymentId;
                PaymentProfileId = paymentinfo.PaymentProfileId;
                AutoPaySelected = paymentinfo.AutoPaySelected;
                AutoPayEnrolled = paymentinfo.AutoPayEnrolled;
                PaymentIcon = paymentinfo.PaymentIcon;
                PaymentMethodDescription = paymentinfo.PaymentMethodDescription;
                FormattedPaymentMethodDescription = paymentinfo.FormattedPaymentMethodDescription;
                EditingScheduledPayment = paymentinfo.EditingScheduledPayment;
                AccountType = paymentinfo.AccountType;
                CardType = paymentinfo.CardType;
                CurrentCharges = paymentinfo.CurrentCharges;
                TotalAmountDue = paymentinfo.TotalAmountDue;
                PastDueBalance = paymentinfo.PastDueBalance;
                // This is an exact string match, so "$0.00" clears ShowPastDueBalance, while "$0"
                // or "0.00" leaves it true.
                if (PastDueBalance == "$0.00")
                {
                    ShowPastDueBalance = false;
                }
                // Example: "$45.10" loses its "$" and parses to 45.1. The parse uses the current
                // culture with thousands separators allowed, and text it cannot parse yields 0. A
                // null or empty amount leaves PaymentAmountDouble unchanged.
                if (!string.IsNullOrEmpty(paymentinfo.PaymentAmount))
                {
                    string currency = paymentinfo.PaymentAmount.Replace("$", "");
                    double.TryParse(currency, out var doublePaymentAmount);
                    PaymentAmountDouble = doublePaymentAmount;
                }
            }
            return Task.FromResult(0);
        }

        private async void ChangePaymentAmount()
        {
            // The analytics event is sent before any check, so it is recorded even when the amount
            // is then rejected.
            GoogleAnalytics.Current.Tracker.SendEvent("Payment Amount", "User changed payment amount");
            var amount = PaymentAmountDouble;
            // Gives 0 if TotalAmountDue is null or not a dollar currency string, so any amount
            // then asks for confirmation.
            double.TryParse(TotalAmountDue, NumberStyles.Currency, new CultureInfo("en-US"), out var totalAmountDue);
            // Checks run in order and the first match wins. For example, 1.00 fails the floor
            // because the test is <= 1, and a CC payment of 25000 or an ACH payment of 100000 is
            // too large. With TotalAmountDue "$120.50", 150 asks for confirmation while 100 goes
            // straight through.
            if (amount <= 1)
            {
                await dialogService.ShowAlertAsync("Minimum amount not met", "Please enter an amount greater than $1.00", "Close");
            }
            else if (AccountType == "CC" && amount >= 25000){
                await dialogService.ShowAlertAsync("Amount too large", "Please enter an amount less than $25,000", "Close");
            }
            else if (AccountType == "ACH" && amount >= 100000){
                await dialogService.ShowAlertAsync("Amount too large", "Please enter an amount less than $100,000", "Close");
            }
            else if (amount > totalAmountDue)
            {
                var answer = await dialogService.ShowAlertAsync("Please review", "You've entered a payment amount greater than the total amount due. Do you want to continue?",
                                "Yes, continue",
                                "Cancel");
                // When the answer is true, the amount is broadcast and the page popped. Otherwise
                // nothing is sent and the page stays open for another try.
                if (answer)
                {
                    // The "F" format uses the current culture's default decimal count, two in
                    // en-US, so 150 is sent as "$150.00".
                    LanlavikMessenger.Send(new ChangePaymentAmount("$" + PaymentAmountDouble.ToString("F")));
                    await navigationService.PopAsync();
                };
            }
            else
            {
                LanlavikMessenger.Send(new ChangePaymentAmount("$" + PaymentAmountDouble.ToString("F")));
                await navigationService.PopAsync();
            }
        }

        /// <summary>
        /// Pops without sending ChangePaymentAmount, so no new amount is broadcast.
        /// </summary>
        private async void Cancel()
        {
            await navigationService.PopAsync();
        }
    }
}
