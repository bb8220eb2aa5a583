/*
 * Loads the selected account's posted payments, newest first, and routes the scheduled-payments
 * button. The constructor starts GetPaymentHistory. It sets either HasPaymentHistory with a sorted
 * Payments list or HasNoPaymentHistory with a message, and on any error it falls back to an empty
 * list and a token check. SchedulePayments first records EBPP terms acceptance when none is
 * stored, then reads the account's three do-not-accept flags to choose between the do-not-accept
 * page and the scheduled payments page. PaymentList holds the page's ListView and is used only to
 * clear taps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaymentHistoryViewModel : BaseViewModel
    {
        private IPaymentService _paymentService;
        private ICustomerAccountService _customerAccountService;

        /// <summary>
        /// Date format passed to the service for payment dates: abbreviated month, unpadded day,
        /// four-digit year. The sort below re-parses these strings with DateTime.Parse, so the
        /// format must stay parseable in the device culture.
        /// </summary>
        private string BILL_DATE_FORMAT = "MMM d, yyyy";

        public ListView PaymentList { get; set; }

        private ObservableCollection<PaymentHistoryItem> _payments;
        public ObservableCollection<PaymentHistoryItem> Payments
        {
            get { return _payments; }
            set
            {
                _payments = value;
                RaisePropertyChanged(() => Payments);
            }
        }

        private string _noPaymentHistoryMessage = "";
        public string NoPaymentHistoryMessage
        {
            get
            {
                return _noPaymentHistoryMessage;
            }
            set
            {
                _noPaymentHistoryMessage = value;
                RaisePropertyChanged(() => NoPaymentHistoryMessage);
            }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// HasPaymentHistory and HasNoPaymentHistory are separate flags. Each is only ever set to
        /// true here, and an error sets neither.
        /// </summary>
        private bool _hasPaymentHistory;
        public bool HasPaymentHistory
        {
            get { return _hasPaymentHistory; }
            set
            {
                _hasPaymentHistory = value;
                RaisePropertyChanged(() => HasPaymentHistory);
            }
        }

        private bool _hasNoPaymentHistory;
        public bool HasNoPaymentHistory
        {
            get { return _hasNoPaymentHistory; }
            set
            {
                _hasNoPaymentHistory = value;
                RaisePropertyChanged(() => HasNoPaymentHistory);
            }
        }

        public ICommand ScheduledPaymentsCommand => new Command(async () => await SchedulePayments());

        public ICommand ListViewItemSelected => new Command(() => PaymentItemTapped());

        public PaymentHistoryViewModel(IPaymentService paymentService,
                                       ICustomerAccountService customerAccountService)
        {
            _paymentService = paymentService;
            _customerAccountService = customerAccountService;

            GetPaymentHistory();
        }

        private async Task GetPaymentHistory()
        {
            IsBusy = true;
            try
            {
                PaymentHistoryList paymentHistoryList;
                paymentHistoryList = await _paymentService.GetPaymentHistory(SelectedAccount.AccountInformation.ContractAccount, BILL_DATE_FORMAT);

                // A non-null but empty list still takes this branch, so HasPaymentHistory becomes
                // true with no rows.
                if (paymentHistoryList.Payments != null)
                {
                    List<PaymentHistoryItem> sortedList = paymentHistoryList.Payments;
                    // Sorts newest first by parsed payment date. A string that DateTime.Parse
                    // cannot read throws and lands in the catch, which leaves an empty list.
                    sortedList = (sortedList.OrderByDescending(x => DateTime.Parse(x.DateOfPayment))).ToList();
                    Payments = new ObservableCollection<PaymentHistoryItem>(sortedList);
                    HasPaymentHistory = true;
                }
                else
                {
                    NoPaymentHistoryMessage = "No payments have posted to your account. Check scheduled payments to view pending or future payments.";
                    HasNoPaymentHistory = true;
                }
            }
            catch
            {
                Payments = new ObservableCollection<PaymentHistoryItem>();

                await SignInIfTokenExpired();
            }

            IsBusy = false;
        }

        private async Task SchedulePayments()
        {
            // Each flag is false when its string is null or empty. Otherwise Convert.ToBoolean
            // needs "true" or "false" in any case, and any other text throws.
            bool dnaCC = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCC) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCC) : false;
            bool dnaACH = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptACH) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptACH) : false;
            bool dnaCheck = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCheck) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCheck) : false;

            // Acceptance is sent only while no value is stored. Navigation below goes ahead
            // whether or not the update succeeds.
            if (string.IsNullOrEmpty(EbppAcceptTerms))
            {
                try
                {
                    // send EBPP acceptTerms
                    EbppAcceptTerms = DateTime.Now.ToString("yyyyMMddHHmmssZ");
                    await _customerAccountService.UpdateAcceptTerms(EbppAcceptTerms); // send
                }
                catch (Exception e)
                {
                    EbppAcceptTerms = string.Empty; // unset so we can try again
                    Crashes.TrackError(e);
                }
            }

            // Because | binds tighter than &&, this reads as dnaCC && (dnaACH | dnaCheck). The
            // do-not-accept page opens only when cards are refused and at least one of ACH or
            // check is refused too; for example, CC and check refused with ACH allowed still goes
            // there.
            if (dnaCC && dnaACH | dnaCheck)
            {
                //Go to page message saying an account representative can help you make other payment arrangements
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
            }
            else
            {
                await navigationService.NavigateToAsync<PaymentScheduledViewModel>();
            }
        }

        private void PaymentItemTapped()
        {
            // Clears the selection so the same row can be tapped again; the page must have
            // assigned PaymentList before any tap.
            PaymentList.SelectedItem = null;
        }
    }
}
