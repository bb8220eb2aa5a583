/*
 * Loads the selected account's completed and pending payments and exposes them as bindable
 * collections and visibility flags for the payment history page. The constructor starts
 * GetPaymentHistory without awaiting it. GetPaymentHistory fetches completed payments, then
 * scheduled ones, each in its own try block, so a failure in one still lets the other fill in. The
 * two Has* flags it sets decide at the end whether the "no payments" message is shown. The
 * ScheduledPaymentsCommand and ListViewItemSelected commands lead on to scheduling a new payment
 * or editing a pending one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;

using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Helpers;
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;
using TelneTra.Views;

namespace TelneTra.ViewModels
{
    public class NativePaymentHistoryViewModel : BaseViewModel
    {
        IPaymentService _paymentService;
        ICustomerAccountService _customerAccountService;
        /// <summary>
        /// Passed to the payment service with the history request. It differs from the "MMM dd,
        /// yyyy" pattern ChangeDateFormatForView applies to pending payments.
        /// </summary>
        private string BILL_DATE_FORMAT = "MMM d, yyyy";
        public NativePaymentHistoryViewModel(IPaymentService paymentService, ICustomerAccountService customerAccountService)
        {
            _paymentService = paymentService;
            _customerAccountService = customerAccountService;

            // The returned task is not awaited, so the view model is handed back while loading is
            // still running. IsBusy is what tells the page a load is in progress.
            GetPaymentHistory();
        }

        public ListView PaymentList { get; set; }

        ObservableCollection<PaymentHistoryItem> _completedPayments;
        public ObservableCollection<PaymentHistoryItem> CompletedPayments
        {
            get => _completedPayments;
            set
            {
                _completedPayments = value;
                RaisePropertyChanged(() => CompletedPayments);
            }
        }

        ObservableCollection<PendingPayment> _pendingPayments;
        public ObservableCollection<PendingPayment> PendingPayments
        {
            get => _pendingPayments;
            set
            {
                _pendingPayments = value;
                RaisePropertyChanged(() => PendingPayments);
            }
        }

        String _noPaymentHistoryMessage = "";
        public String NoPaymentHistoryMessage
        {
            get => _noPaymentHistoryMessage;
            set
            {
                _noPaymentHistoryMessage = value;
                RaisePropertyChanged(() => NoPaymentHistoryMessage);
            }
        }

        bool _isBusy = false;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        bool _hasPendingPayments = false;
        public bool HasPendingPayments
        {
            get => _hasPendingPayments;
            set
            {
                _hasPendingPayments = value;
                RaisePropertyChanged(() => HasPendingPayments);
            }
        }

        bool _hasPaymentHistory = false;
        public bool HasPaymentHistory
        {
            get => _hasPaymentHistory;
            set
            {
                _hasPaymentHistory = value;
                RaisePropertyChanged(() => HasPaymentHistory);
            }
        }

        bool _hasNoPaymentHistory = false;
        public bool HasNoPaymentHistory
        {
            get => _hasNoPaymentHistory;
            set
            {
                _hasNoPaymentHistory = value;
                RaisePropertyChanged(() => HasNoPaymentHistory);
            }
        }

        /// <summary>
        /// Each read of the property builds a new Command around SchedulePayments.
        /// </summary>
        public ICommand ScheduledPaymentsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await SchedulePayments();
                });
            }
        }

        public ICommand ListViewItemSelected
        {
            get
            {
                return new Command<PendingPayment>(async (x) =>
                {
                    await SelectedListItemClick(x);
                });
            }
        }

        /// <summary>
        /// Fills CompletedPayments and PendingPayments and sets HasPaymentHistory,
        /// HasPendingPayments and, when both are false, HasNoPaymentHistory. The flags are only
        /// ever set to true here, never back to false. Any error leaves its own collection empty
        /// and its flag at false.
        /// </summary>
        private async Task GetPaymentHistory()
        {   
            IsBusy = true;
            try
            {
                PaymentHistoryList getPaymentHistoryResult = await _paymentService.GetPaymentHistory(SelectedAccount.AccountInformation.ContractAccount, BILL_DATE_FORMAT);

                // When Payments is null, CompletedPayments keeps its previous value and
                // HasPaymentHistory stays false.
                if (getPaymentHistoryResult.Payments != null)
                {
                    List<PaymentHistoryItem> sortedPayments = getPaymentHistoryResult.Payments;

                    // DateTime.Parse uses the current culture. A DateOfPayment it cannot read
                    // throws and lands in the catch below, which empties the list.
                    sortedPayments = sortedPayments.OrderByDescending(x => DateTime.Parse(x.DateOfPayment)).ToList();

                    CompletedPayments = new ObservableCollection<PaymentHistoryItem>(sortedPayments);

                    HasPaymentHistory = true;
                }
            }
            catch (Exception ex)
            {
                // A failed load shows an empty list rather than null. SignInIfTokenExpired is then
                // given the chance to handle an expired session.
                CompletedPayments = new ObservableCollection<PaymentHistoryItem>();
                await SignInIfTokenExpired();            
            }

            try
            {
                ScheduledPendingPayments scheduledPendingPayments = new ScheduledPendingPayments();
                PendingPaymentsResponse getPendingPaymentsResult = await paymentService.GetPendingPayments(SelectedAccount.AccountInformation.ContractAccount);

                scheduledPendingPayments.PendingPaymentsResponse = getPendingPaymentsResult;

                // The count arrives as a string. "3" passes, while "0", null or "" skips all
                // pending processing. Non-numeric text makes Convert.ToInt32 throw into the catch.
                if (!String.IsNullOrEmpty(getPendingPaymentsResult.PendingPaymentsCount) && Convert.ToInt32(getPendingPaymentsResult.PendingPaymentsCount) > 0)
                {
                    List<PendingPayment> bankPayments;
                    List<PendingPayment> cardPayments;

                    var startDate = DateTime.Today;
                    // Today rendered with the invariant culture in the same MM/dd/yyyy form as
                    // PaymentDate. The filters compare the two as exact strings to drop payments
                    // dated today.
                    var currentDate = startDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                    // Keeps ACH payments not dated today whose lower-cased status equals one of
                    // the four Constants values, newest first. A PaymentDate that is not exactly
                    // MM/dd/yyyy throws during sorting and sends the whole pending load to the
                    // catch.
                    bankPayments = getPendingPaymentsResult.PaymentHistory.PendingPayments.Where(x => x.PaymentMode == "ACH" && x.PaymentDate != currentDate && (x.PaymentStatus.ToLower() == Constants.PendingPaymentScheduled || x.PaymentStatus.ToLower() == Constants.PendingPaymentAuthorized || x.PaymentStatus.ToLower() == Constants.PendingPaymentApproved || x.PaymentStatus.ToLower() == Constants.PendingPayment)).OrderByDescending(x => DateTime.ParseExact(x.PaymentDate, "MM/dd/yyyy", CultureInfo.InvariantCulture)).ToList();

                    foreach (PendingPayment p in bankPayments)
                    {
                        // Takes the last four characters of the account, so "XXXX1234" gives
                        // "1234". An account shorter than four characters makes Substring throw
                        // into the catch.
                        String lastFourDigits = p.PaymentAccount.Substring(p.PaymentAccount.Length - 4);
                        p.FormattedPaymentDate = ChangeDateFormatForView(p.PaymentDate);
                        p.FormattedPaymentMethod = "Bank account ending in " + lastFourDigits;
                    }

                    // Same filter and ordering as the bank list, but for card payments with mode
                    // "CC".
                    cardPayments = getPendingPaymentsResult.PaymentHistory.PendingPayments.Where(x => x.PaymentMode == "CC" && x.PaymentDate != currentDate && (x.PaymentStatus.ToLower() == Constants.PendingPaymentScheduled || x.PaymentStatus.ToLower() == Constants.PendingPaymentAuthorized || x.PaymentStatus.ToLower() == Constants.PendingPaymentApproved || x.PaymentStatus.ToLower() == Constants.PendingPayment)).OrderByDescending(x => DateTime.ParseExact(x.PaymentDate, "MM/dd/yyyy", CultureInfo.InvariantCulture)).ToList();

                    foreach (PendingPayment p in cardPayments)
                    {
                        String lastFourDigits = p.PaymentAccount.Substring(p.PaymentAccount.Length - 4);
                        p.FormattedPaymentDate = ChangeDateFormatForView(p.PaymentDate);
                        p.FormattedPaymentMethod = "Card ending in " + lastFourDigits;
                    }

                    // Bank payments come first, and card payments are appended after them. The
                    // result is two blocks, each newest first, not one list merged by date.
                    PendingPayments = new ObservableCollection<PendingPayment>(bankPayments);

                    if (cardPayments != null && cardPayments.Count > 0)
                    {
                        if (PendingPayments != null && PendingPayments.Count > 0)
                        {
                            foreach (PendingPayment payment in cardPayments)
                            {
                                PendingPayments.Add(payment);
                            }
                        }
                        else
                        {
                            // Only reached when there are no bank payments, so the card list
                            // becomes the whole collection.
                            PendingPayments = new ObservableCollection<PendingPayment>(cardPayments);
                        }
                    }

                    if (PendingPayments != null && PendingPayments.Count > 0)
                    {
                        HasPendingPayments = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // As with completed payments, a failure leaves an empty collection and gives
                // SignInIfTokenExpired a chance to run.
                PendingPayments = new ObservableCollection<PendingPayment>();
                await SignInIfTokenExpired();               
            }

            // Both flags are still false if each load either found nothing or failed. Either way
            // the same message is shown.
            if (!HasPendingPayments && !HasPaymentHistory)
            {
                NoPaymentHistoryMessage = "No payments have been posted to your account.";
                HasNoPaymentHistory = true;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Records the terms-acceptance stamp if none is set yet, then picks the next page from the
        /// account's do-not-accept flags.
        /// </summary>
        private async Task SchedulePayments()
        {
            // Each flag counts as false when null or empty. Any other text goes through
            // Convert.ToBoolean, which accepts "true" or "false" in any case.
            bool dnaCC = !String.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCC) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCC) : false;
            bool dnaACH = !String.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptACH) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptACH) : false;
            bool dnaCheck = !String.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCheck) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCheck) : false;

            // The stamp is only written once. Later calls skip the service update while
            // EbppAcceptTerms is non-empty.
            if (String.IsNullOrEmpty(EbppAcceptTerms))
            {
                try
                {
                    EbppAcceptTerms = DateTime.Now.ToString("yyyyMMddHHmmssZ");
                    await _customerAccountService.UpdateAcceptTerms(EbppAcceptTerms);
                }
                catch (Exception ex)
                {
                    // Clearing the stamp after a failed update means the next call tries again.
                    // The error is reported to App Center Crashes and scheduling still goes on.
                    EbppAcceptTerms = String.Empty;
                    Crashes.TrackError(ex);
                }
            }

            // | binds tighter than &&, so this reads dnaCC && (dnaACH | dnaCheck), the rule of IsCashOnlyCustomer.
            if (dnaCC && dnaACH | dnaCheck)
            {
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
            }
            else
            {
                await navigationService.NavigateToAsync<PaymentScheduledViewModel>();
            }
        }

        /// <summary>
        /// Builds a NativePaymentDetails for the tapped pending payment and opens the details page
        /// in edit mode. Any exception along the way shows the "System unavailable" alert instead
        /// of navigating.
        /// </summary>
        private async Task SelectedListItemClick(PendingPayment listItem)
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Scheduled payment", "User clicked on a scheduled payment to edit.");

            NativePaymentDetails paymentDetails = new NativePaymentDetails();

            try
            {
                var paymentProfiles = await GetPaymentProfiles();
                // Matches the saved profile whose masked number equals the pending payment's
                // account string. When none matches, the method, amount and date fields stay unset
                // but navigation still happens.
                var paymentProfile = paymentProfiles.Where(x => x.MaskedPayAccountNumber == listItem.PaymentAccount).FirstOrDefault();

                if (paymentProfile != null)
                {
                    paymentDetails.EditingScheduledPayment = true;
                    paymentDetails.HasPaymentMethods = true;
                    paymentDetails.PaymentId = listItem.PaymentID;
                    paymentDetails.PaymentProfileId = paymentProfile.PaymentProfileId;
                    paymentDetails.PaymentIcon = paymentProfile.PaymentIcon;
                    paymentDetails.FormattedPaymentMethodDescription = paymentProfile.FormattedPaymentMethodDescription;
                    paymentDetails.PaymentMethodDescription = paymentProfile.FormattedDescription;
                    paymentDetails.PaymentAmount = listItem.FormattedAmount;
                    // Marks this as a one-off edit rather than a bank-scheduled or autopay setup.
                    // AccountType is upper-cased so later comparisons against "CC" and "ACH"
                    // match.
                    paymentDetails.IsBankPayScheduled = false;
                    paymentDetails.AutoPaySelected = false;
                    paymentDetails.CardType = listItem.CardType;
                    paymentDetails.AccountType = listItem.PaymentMode.ToUpper();
                    paymentDetails.PaymentDate = ConversionHelpers.ConvertDateFormatFrom_MMDDYYYY_To_MMM_DD_YYYY(listItem.PaymentDate);                   
                }

                // A null or empty due date becomes String.Empty.
                String dueDateText = !String.IsNullOrEmpty(SelectedAccount.BillingInformation.CurrentDueDate) ? SelectedAccount.BillingInformation.CurrentDueDate : String.Empty;
                paymentDetails.DueDateText = dueDateText;

                String contractAccountNumber = SelectedAccount.AccountInformation.ContractAccount;

                PaymentInfoResponse paymentInfoResponse = await _paymentService.GetPaymentInfo(contractAccountNumber);

                if (paymentInfoResponse != null && paymentInfoResponse.PaymentInfo != null)
                {
                    // These start values are always overwritten by the TryParse calls below. They
                    // are only used when both parses succeed.
                    decimal totalBalance = decimal.MinValue;
                    decimal pastDue = decimal.MinValue;

                    paymentDetails.TotalAmountDue = ConversionHelpers.ConvertStringToCurrency(paymentInfoResponse.PaymentInfo.CurrentBalance, "");
                    paymentDetails.PastDueBalance = ConversionHelpers.ConvertStringToCurrency(paymentInfoResponse.PaymentInfo.PastDueAmount, "");

                    bool canConvertTotalBalance = decimal.TryParse(paymentInfoResponse.PaymentInfo.CurrentBalance, out totalBalance);
                    bool canConvertPastDueBalance = decimal.TryParse(paymentInfoResponse.PaymentInfo.PastDueAmount, out pastDue);

                    // Current charges are total balance minus past due. For example, "120.50" and
                    // "20.00" give 100.50, which is then formatted as currency. If either string
                    // fails to parse, CurrentCharges is left unset.
                    if (canConvertTotalBalance && canConvertPastDueBalance)
                    {
                        paymentDetails.CurrentCharges = ConversionHelpers.ConvertStringToCurrency((totalBalance - pastDue).ToString(), "");
                    }
                }

                await navigationService.NavigateToAsync<NativePaymentDetailsViewModel>(paymentDetails);
            }
            catch (Exception ex)
            {

                await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
            }
        }

        /// <summary>
        /// Converts an invariant MM/dd/yyyy string to a "MMM dd, yyyy" display form, with the month
        /// name taken from the current culture. Text in any other form throws FormatException to
        /// the caller.
        /// </summary>
        private String ChangeDateFormatForView(String dateString)
        {
            var culture = CultureInfo.InvariantCulture;
            var dateTime = DateTime.ParseExact(dateString, "MM/dd/yyyy", culture);


            return dateTime.ToString("MMM dd, yyyy");
        }
    }
}
