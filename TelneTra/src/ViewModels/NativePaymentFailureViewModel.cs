/*
 * Backs the screen shown when a payment fails, holding the payment, balance, autopay and
 * payment-instrument details as bindable properties. InitializeAsync copies them one for one from
 * a NativePayResult, and any other navigation data leaves them at their defaults. From there the
 * user can open the payment details screen or go to autopay setup with no data. The details screen
 * receives a NativePaymentDetails that GetPaymentDetails assembles from the current property
 * values. Every setter raises a change notification, so values set after initialization also reach
 * the view.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class NativePaymentFailureViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for PaymentId, declared apart from the other backing fields, which sit
        /// below the commands.
        /// </summary>
        private string _paymentId;
        public string AccountType
        {
            get { return _accountType; }
            set
            {
                _accountType = value;
                RaisePropertyChanged(() => AccountType);
            }
        }
        public string CardType
        {
            get { return _cardType; }
            set
            {
                _cardType = value;
                RaisePropertyChanged(()=>CardType);
            }
        }
        public string PaymentProfileId
        {
            get { return _paymentProfileId; }
            set
            {
                _paymentProfileId = value;
                RaisePropertyChanged(()=>PaymentProfileId);
            }
        }
        /// <summary>
        /// Holds the ImageSource as passed in the NativePayResult; GetPaymentDetails hands it on
        /// unchanged.
        /// </summary>
        public ImageSource PaymentIcon
        {
            get { return _paymentIcon; }
            set
            {
                _paymentIcon = value;
                RaisePropertyChanged(()=>PaymentIcon);
            }
        }
        public string PaymentMethodDescription
        {
            get { return _paymentMethodDescription; }
            set
            {
                _paymentMethodDescription = value;
                RaisePropertyChanged(()=>PaymentMethodDescription);
            }
        }
        /// <summary>
        /// Set from the navigation data as given; this class does no formatting of its own.
        /// </summary>
        public string FormattedPaymentMethodDescription 
        {
            get { return _formattedPaymentMethodDescription; }
            set
            {
                _formattedPaymentMethodDescription = value;
                RaisePropertyChanged(() => FormattedPaymentMethodDescription);
            }
        }
        public string DueDate
        {
            get { return _dueDate; }
            set
            {
                _dueDate = value;
                RaisePropertyChanged(() => DueDate);
            }
        }
        public string PaymentDate
        {
            get { return _paymentDate; }
            set
            {
                _paymentDate = value;
                RaisePropertyChanged(() => PaymentDate);
            }
        }
        public string PaymentId
        {
            get { return _paymentId; }
            set
            {
                _paymentId = value;
                RaisePropertyChanged(() => PaymentId);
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
        /// Defaults to false; nothing in this class changes it.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        public bool AutoPaySelected
        {
            get { return _autoPaySelected; }
            set
            {
                _autoPaySelected = value;
                RaisePropertyChanged(() => AutoPaySelected);
            }
        }
        public bool AutoPayEnrolled
        {
            get { return _autoPayEnrolled; }
            set
            {
                _autoPayEnrolled = value;
                RaisePropertyChanged(() => AutoPayEnrolled);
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
        /// Shown on this screen but not carried into NativePaymentDetails by GetPaymentDetails.
        /// </summary>
        public string PaymentMethod
        {
            get { return _paymentMethod; }
            set
            {
                _paymentMethod = value;
                RaisePropertyChanged(() => PaymentMethod);
            }
        }
        /// <summary>
        /// Set only from the navigation data and not passed on to the details screen.
        /// </summary>
        public string PaymentFailureReason
        {
            get { return _paymentFailureReason; }
            set
            {
                _paymentFailureReason = value;
                RaisePropertyChanged(() => PaymentFailureReason);
            }
        }
        public bool EditingScheduledPayment
        {
            get { return _editingScheduledPayment; }
            set
            {
                _editingScheduledPayment = value;
                RaisePropertyChanged(() => EditingScheduledPayment);
            }
        }
        /// <summary>
        /// A new Command is built on each read. Its action calls GotoPaymentDetails, which is async
        /// void, so the command returns as soon as navigation starts.
        /// </summary>
        public ICommand PaymentDetailsCommand
        {
            get
            {
                return new Command(() =>
                {
                    GotoPaymentDetails();
                });
            }
        }
        /// <summary>
        /// Same pattern as PaymentDetailsCommand, but the action runs GotoAutopaySetup.
        /// </summary>
        public ICommand AutopaySetupCommand
        {
            get
            {
                return new Command(() =>
                {
                    GotoAutopaySetup();
                });
            }
        }
        private string _paymentAmount;
        private string _paymentMethod;
        private string _paymentFailureReason;
        private string _totalAmountDue;
        private string _currentCharges;
        private string _pastDueBalance;
        private string _paymentDate;
        private string _paymentProfileId;
        private string _accountType;
        private string _cardType;
        private ImageSource _paymentIcon;
        private string _paymentMethodDescription;
        private string _formattedPaymentMethodDescription;
        private bool _editingScheduledPayment;
        private string _dueDate;
        private bool _autoPaySelected;
        private bool _autoPayEnrolled;
        private bool _isBusy;
        public override Task InitializeAsync(object navigationData)
        {

            // The is-check lets null or any other type skip the copy, and the task still
            // completes.
            if(navigationData is NativePayResult)
            {
                NativePayResult data = (NativePayResult)navigationData;
                PaymentId = data.PaymentId;
                PaymentMethod = data.PaymentMethod;
                PaymentAmount = data.PaymentAmount;
                PaymentDate = data.PaymentDate;
                DueDate = data.DueDate;
                // The source property is named EditingSchedulePayment; its value is copied as is
                // into EditingScheduledPayment.
                EditingScheduledPayment = data.EditingSchedulePayment;
                PaymentFailureReason = data.PaymentFailureReason;
                CurrentCharges = data.CurrentCharges;
                TotalAmountDue = data.TotalAmountDue;
                PastDueBalance = data.PastDueBalance;
                // IsAutoPaySelected on the result maps to AutoPaySelected here.
                AutoPaySelected = data.IsAutoPaySelected;
                AutoPayEnrolled = data.AutoPayEnrolled;
                PaymentProfileId = data.PaymentProfileId;
                AccountType = data.AccountType;
                CardType = data.CardType;
                PaymentIcon = data.PaymentIcon;
                PaymentMethodDescription = data.PaymentMethodDescription;
                FormattedPaymentMethodDescription = data.FormattedPaymentMethodDescription;
                
            }
            // Completed task; all the work above is synchronous.
            return Task.FromResult(0);
        }
        public NativePaymentFailureViewModel()
        {
        }
        /// <summary>
        /// Builds the details snapshot when the command runs, so it reflects any property changes
        /// made after initialization, then pushes NativePaymentDetailsViewModel with it.
        /// </summary>
        public async void GotoPaymentDetails()
        {
            var data = GetPaymentDetails();
            await navigationService.NavigateToAsync<NativePaymentDetailsViewModel>(data);
         }
        /// <summary>
        /// Opens autopay setup with no navigation data.
        /// </summary>
        public async void GotoAutopaySetup()
        {
            await navigationService.NavigateToAsync<NativeAutopaySetupViewModel>();
        }

        /// <summary>
        /// Copies sixteen properties into a new NativePaymentDetails, with DueDate going to
        /// DueDateText. PaymentMethod, PaymentFailureReason and IsBusy are not copied.
        /// </summary>
        public NativePaymentDetails GetPaymentDetails()
        {
            NativePaymentDetails data = new NativePaymentDetails()
            {
                PaymentId = PaymentId,
                PaymentAmount = PaymentAmount,
                PaymentDate = PaymentDate,
                DueDateText = DueDate,
                EditingScheduledPayment = EditingScheduledPayment,
                CurrentCharges = CurrentCharges,
                TotalAmountDue = TotalAmountDue,
                PastDueBalance = PastDueBalance,
                AutoPaySelected = AutoPaySelected,
                AutoPayEnrolled = AutoPayEnrolled,
                PaymentProfileId = PaymentProfileId,
                PaymentIcon = PaymentIcon,
                AccountType = AccountType,
                CardType = CardType,
                FormattedPaymentMethodDescription = FormattedPaymentMethodDescription,
                PaymentMethodDescription = PaymentMethodDescription
            };
            return data;
        }
    }
}
