/*
 * Backs the digital bill screen. InitializeAsync receives a DigitalBillDetail, and SetProperties
 * copies its invoice, invoice item and bill history into bindable properties, asks the payment
 * service whether a recurring payment exists, and rebuilds ListItems with one row per charge
 * group. Each row carries the command that opens its detail page. LoadAlerts then joins the bill's
 * notices into AlertMessage. The navigation methods read the properties that SetProperties filled
 * and pack them into item objects for the next view model, while PayNow routes by login state and
 * refused payment methods, and LateFees shows either the invoice's late-charge text or an
 * estimate.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace TelneTra.ViewModels
{
    public class DigitalBillViewModel : BaseViewModel
    {
        #region Members
        /// <summary>
        /// Rows of the charge summary. The constructor creates this one instance and SetProperties
        /// clears and refills it, so a bound view keeps observing the same collection.
        /// </summary>
        ObservableCollection<DigitalBillListItem> _listItems;
        /// <summary>
        /// Set once by the constructor. The payment service supplies the recurring-payment flag,
        /// and the customer account service records accepted payment terms.
        /// </summary>
        IPaymentService _paymentService;
        IDigitalBillService _digitalBillService;
        ICustomerAccountService _customerAccountService;

        /// <summary>
        /// These hold display strings that SetProperties has already formatted as currency or
        /// dates; several are forwarded unchanged to the detail pages.
        /// </summary>
        string _currentBill;
        string _chargesDescription;
        string _dueDate;
        string _budgetBillingAmount;
        string _electricityChargesText;
        string _optionalProgramsText;
        string _otherChargesAndCreditsText;
        string _recentActivityText;
        string _budgetBilling;
        string _totalAmountDue;
        string _billingPeriod;
        string _meterNumber;

        bool _showOptionalPrograms;
        bool _showOtherChargesAndCredits;
        bool _showActivitySinceLastStatement;
        /// <summary>
        /// Comes from the payment status call and falls back to false whenever that call fails.
        /// </summary>
        bool _isAutoBillPayScheduled;
        /// <summary>
        /// Mirrors InvoiceItem.IsLatest and chooses between the "Current charges" and "Charges"
        /// labels.
        /// </summary>
        bool _isLatest;
        bool _isBusy;
        private string BILL_DATE_FORMAT = "MMM d, yyyy";

        /// <summary>
        /// Source objects taken from the DigitalBillDetail. Most of the code below reads nested
        /// invoice header data through them, so they must be set before any navigation or alert
        /// method runs.
        /// </summary>
        Invoice _invoice;
        InvoiceItem _invoiceItem;
        ElectricityCharges _electricityCharges;
        List<OptionalProgram> _optionalPrograms;
        string _bankPayScheduledText;
        string _lateMessageText;
        string _alertMessage;
        bool _hasAlert;
        /// <summary>
        /// True only when the bill history holds a bill whose DocumentNumber matches this invoice's
        /// number.
        /// </summary>
        bool _showDownload;
        /// <summary>
        /// Bill history passed in with the detail. Here it only decides whether the download option
        /// shows.
        /// </summary>
        private JalsariaBillHistoryList _jalsariaBillHistoryList;
        #endregion

        #region properties
        /// <summary>
        /// Electricity charge data of the first bill period. It is handed to the electricity
        /// charges page, and its energy charge subtotal goes to the budget billing page and the
        /// late fee estimate.
        /// </summary>
        ElectricityCharges ElectricityCharges
        {
            get { return _electricityCharges; }
            set
            {
                _electricityCharges = value;
                RaisePropertyChanged(() => ElectricityCharges);
            }
        }
        /// <summary>
        /// Filled only when the optional programs row is added, and then forwarded to the optional
        /// programs page.
        /// </summary>
        List<OptionalProgram> OptionalPrograms
        {
            get { return _optionalPrograms; }
            set
            {
                _optionalPrograms = value;
                RaisePropertyChanged(() => OptionalPrograms);
            }
        }
        /// <summary>
        /// Taken as given from the detail and forwarded to the electricity, other charges and
        /// recent activity pages.
        /// </summary>
        public string BankPayScheduledText
        {
            get { return _bankPayScheduledText; }
            set
            {
                _bankPayScheduledText = value;
                RaisePropertyChanged(() => BankPayScheduledText);
            }
        }
        /// <summary>
        /// Starts as the invoice's late-charge message. LateFees may append the assistance program
        /// sentence to it and store the result back here.
        /// </summary>
        public string LateMessageText
        {
            get { return _lateMessageText; }
            set
            {
                _lateMessageText = value;
                RaisePropertyChanged(() => LateMessageText);
            }
        }
        bool ShowOptionalPrograms
        {
            get { return _showOptionalPrograms; }
            set
            {
                _showOptionalPrograms = value;
                RaisePropertyChanged(() => ShowOptionalPrograms);
            }
        }
        bool ShowOtherChargesAndCredits
        {
            get { return _showOtherChargesAndCredits; }
            set
            {
                _showOtherChargesAndCredits = value;
                RaisePropertyChanged(() => ShowOtherChargesAndCredits);
            }
        }
        bool ShowActivitySinceLastStatement
        {
            get { return _showActivitySinceLastStatement; }
            set
            {
                _showActivitySinceLastStatement = value;
                RaisePropertyChanged(() => ShowActivitySinceLastStatement);
            }
        }

        public InvoiceItem InvoiceItem
        {
            get { return _invoiceItem; }
            set
            {
                _invoiceItem = value;
                RaisePropertyChanged(() => InvoiceItem);
            }
        }
        public Invoice Invoice
        {
            get { return _invoice; }
            set
            {
                _invoice = value;
                RaisePropertyChanged(() => Invoice);
            }
        }
        public bool IsLatest
        {
            get { return _isLatest; }
            set
            {
                _isLatest = value;
                RaisePropertyChanged(() => IsLatest);
            }
        }
        public bool ShowDownload
        {
            get { return _showDownload; }
            set
            {
                _showDownload = value;
                RaisePropertyChanged(() => ShowDownload);
            }
        }
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        public string CurrentBill
        {
            get { return _currentBill; }
            set
            {
                _currentBill = value;
                RaisePropertyChanged(() => CurrentBill);
            }
        }
        /// <summary>
        /// The getter prefixes "Due " to the stored value, so a binding shows a ready label while
        /// the setter takes the bare date. Before any set, it yields just "Due ".
        /// </summary>
        public string DueDate
        {
            get { return "Due " + _dueDate; }
            set
            {
                _dueDate = value;
                RaisePropertyChanged(() => DueDate);
            }
        }
        public string ChargesDescription
        {
            get { return _chargesDescription; }
            set
            {
                _chargesDescription = value;
                RaisePropertyChanged(() => ChargesDescription);
            }
        }
        /// <summary>
        /// Set for every bill that has a bill period, but it appears as a row only when the invoice
        /// is on budget billing.
        /// </summary>
        public string BudgetBillingAmount
        {
            get { return _budgetBillingAmount; }
            set
            {
                _budgetBillingAmount = value;
                RaisePropertyChanged(() => BudgetBillingAmount);
            }
        }

        /// <summary>
        /// Emptied when budget billing is on, so the electricity row then shows no amount.
        /// </summary>
        public string ElectricityChargesText
        {
            get { return _electricityChargesText; }
            set
            {
                _electricityChargesText = value;
                RaisePropertyChanged(() => ElectricityChargesText);
            }
        }
        public string OptionalProgramsText
        {
            get { return _optionalProgramsText; }
            set
            {
                _optionalProgramsText = value;
                RaisePropertyChanged(() => OptionalProgramsText);
            }
        }
        public string OtherChargesAndCreditsText
        {
            get { return _otherChargesAndCreditsText; }
            set
            {
                _otherChargesAndCreditsText = value;
                RaisePropertyChanged(() => OtherChargesAndCreditsText);
            }
        }
        public string RecentActivityText
        {
            get { return _recentActivityText; }
            set
            {
                _recentActivityText = value;
                RaisePropertyChanged(() => RecentActivityText);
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
        /// <summary>
        /// Text of the form "from - to (n days)", reused as the heading text on every detail page.
        /// </summary>
        public string BillingPeriod
        {
            get { return _billingPeriod; }
            set
            {
                _billingPeriod = value;
                RaisePropertyChanged(() => BillingPeriod);
            }
        }
        public string MeterNumber
        {
            get { return _meterNumber; }
            set
            {
                _meterNumber = value;
                RaisePropertyChanged(() => MeterNumber);
            }
        }
        public string AlertMessage
        {
            get { return _alertMessage; }
            set
            {
                _alertMessage = value;
                RaisePropertyChanged(() => AlertMessage);
            }
        }
        /// <summary>
        /// Only LoadAlerts sets this to true. It starts false in the constructor, and nothing in
        /// this class sets it back.
        /// </summary>
        public bool HasAlert
        {
            get { return _hasAlert; }
            set
            {
                _hasAlert = value;
                RaisePropertyChanged(() => HasAlert);
            }
        }

        public bool IsAutoBillPayScheduled
        {
            get { return _isAutoBillPayScheduled; }
            set
            {
                _isAutoBillPayScheduled = value;
                RaisePropertyChanged(() => IsAutoBillPayScheduled);
            }
        }
        public ObservableCollection<DigitalBillListItem> ListItems
        {
            get { return _listItems; }
            set
            {
                _listItems = value;
                RaisePropertyChanged(() => ListItems);
            }
        }

        public JalsariaBillHistoryList JalsariaBillHistoryList
        {
            get { return _jalsariaBillHistoryList; }
            set
            {
                _jalsariaBillHistoryList = value;
                RaisePropertyChanged(() => JalsariaBillHistoryList);
            }
        }
        #endregion
        #region commands
        /// <summary>
        /// Each getter returns a new Command wrapping its method. The list rows keep whichever
        /// instance was read when they were built.
        /// </summary>
        public ICommand PayNowCommand { get { return new Command(() => PayNow()); } }
        public ICommand ElectricityChargesCommand { get { return new Command(async () => await ElectricityChargesNavigation()); } }
        public ICommand BudgetBillingCommand { get { return new Command(async () => await BudgetBillingNavigation()); } }
        public ICommand OptionalProgramsCommand { get { return new Command(async () => await OptionalProgramsNavigation()); } }
        public ICommand OtherChargesCommand { get { return new Command(async () => await OtherChargesNavigation()); } }
        public ICommand RecentActivityCommand { get { return new Command(async () => await RecentActivityNavigation()); } }
        public ICommand DownloadPDFCommand { get { return new Command(async () => await DownloadPDF()); } }
        public ICommand BillHistoryCommand { get { return new Command(async () => await BillHistory()); } }
        public ICommand LegalInfoCommand { get { return new Command(() => LegalInfo()); } }
        public ICommand PaymentFAQCommand { get { return new Command(() => PaymentFAQ()); } }
        public ICommand LateFeesCommand { get { return new Command(async () => await LateFees()); } }
        #endregion
        /// <summary>
        /// Starts busy, with an empty list and the download option shown. InitializeAsync clears
        /// IsBusy once a bill has been loaded.
        /// </summary>
        public DigitalBillViewModel(IPaymentService paymentService, IDigitalBillService digitalBillService, ICustomerAccountService customerAccountService)
        {
            _paymentService = paymentService;
            _digitalBillService = digitalBillService;
            _customerAccountService = customerAccountService;
            HasAlert = false;
            AlertMessage = string.Empty;
            IsBusy = true;
            ShowDownload = true;
            ListItems = new ObservableCollection<DigitalBillListItem>();
        }
        /// <summary>
        /// Navigation data that is not a DigitalBillDetail is ignored. In that case nothing is
        /// loaded and IsBusy stays true.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is DigitalBillDetail)
            {
                var digitalBillDetail = (DigitalBillDetail)navigationData;
                await SetProperties(digitalBillDetail);
                IsBusy = false;
            }
        }
        private async Task SetProperties(DigitalBillDetail digitalBillDetail)
        {
            // Invoice and InvoiceItem must be assigned first because every later step reads
            // through them. Invoice.InvoiceHeader.GeneralItems is dereferenced right away for the
            // late message.
            Invoice = digitalBillDetail.Invoice;
            InvoiceItem = digitalBillDetail.InvoiceItem;
            JalsariaBillHistoryList = digitalBillDetail.JalsariaBillHistoryList;
            LateMessageText = Invoice.InvoiceHeader.GeneralItems.LateChargeMessage;

            // Download is offered only when the history contains this invoice. For example, an
            // InvoiceNumber equal to one bill's DocumentNumber shows it, while no match, a null
            // history or an empty list hides it.
            if (JalsariaBillHistoryList != null && JalsariaBillHistoryList.Bills != null && JalsariaBillHistoryList.Bills.Count > 0 &&
                JalsariaBillHistoryList.Bills.Any(x => x.DocumentNumber == InvoiceItem.InvoiceNumber))
            {
                ShowDownload = true;
            }
            else
            {
                ShowDownload = false;
            }


            // Only the first bill period is used. With none, the whole block below is skipped,
            // which leaves the list empty, the amounts unset and no alerts.
            var billPeriod = digitalBillDetail.Invoice.InvoiceBillDetails.BillPeriods.FirstOrDefault();

            BankPayScheduledText = digitalBillDetail.BankPayScheduledText;
            // Cleared so that loading again does not stack rows on top of the earlier bill's rows.
            ListItems.Clear();
            IsLatest = InvoiceItem.IsLatest;
            if (IsLatest)
            {
                ChargesDescription = "Current charges";
            }
            else
            {
                ChargesDescription = "Charges";
            }
            // Any failure of the status call, including a null response, is treated as no
            // automatic payment. The token is then checked in case the session expired, and the
            // rest of the bill still loads.
            try
            {
                PaymentStatusResponse paymentStatus = await _paymentService.GetPaymentStatus(Username, SelectedAccount.AccountInformation.ContractAccount, AuthenticationProvider);
                IsAutoBillPayScheduled = Convert.ToBoolean(paymentStatus.HasRecurringPayment);
            }
            catch
            {
                IsAutoBillPayScheduled = false;
                await SignInIfTokenExpired();
            }
            if (billPeriod != null)
            {
                // Computed for every bill with a period, even though it is listed only under
                // budget billing.
                BudgetBillingAmount = Helpers.ConversionHelpers.ConvertStringToCurrency(Invoice.InvoiceHeader.BudgetBillingCharges.AmountThisMonth);
                ElectricityCharges = billPeriod.ElectricityCharges;

                CurrentBill = InvoiceItem.FormattedTotalAmountDue;
                DueDate = InvoiceItem.DueDate;

                ElectricityChargesText = billPeriod.ElectricityCharges.Subtotals.EnergyCharge.ConvertStringToCurrency();
                // This is an exact string comparison, so only the lowercase "true" adds the budget
                // billing row; "True" would not match. When the row is added, it replaces the
                // electricity amount, which is blanked.
                if (InvoiceItem.IsBudgetBilling == "true")
                {
                    ListItems.Add(new DigitalBillListItem() { Description = "Budget billing", Amount = BudgetBillingAmount, AutomationId = "BudgetBillingListItem", CommandType = BudgetBillingCommand });
                    ElectricityChargesText = string.Empty;
                }
                // The electricity row is always added when there is a bill period. The order of
                // the adds is the display order: budget billing, electricity, optional programs,
                // other charges, then recent activity.
                ListItems.Add(new DigitalBillListItem() { Description = "Electricity charges", Amount = ElectricityChargesText, AutomationId = "ElectricityChargesListItem", CommandType = ElectricityChargesCommand });

                // The row appears only when ShowThis accepts the subtotal, so a subtotal of "0.00"
                // hides it and leaves OptionalPrograms unset.
                if (ShowThis(Invoice.InvoiceHeader.Totals.OptionalProgramsSubtotal))
                {
                    OptionalProgramsText = Invoice.InvoiceHeader.Totals.OptionalProgramsSubtotal.ConvertStringToCurrency();
                    ListItems.Add(new DigitalBillListItem() { Description = "Optional programs", Amount = OptionalProgramsText, AutomationId = "OptionalProgramsListItem", CommandType = OptionalProgramsCommand });
                    OptionalPrograms = Invoice.InvoiceHeader.OptionalPrograms;
                }
                // The row shows only when the detail list has entries, but its amount comes from
                // the invoice totals rather than from summing that list.
                if (Invoice.InvoiceHeader.OtherChargesAndCredits != null && Invoice.InvoiceHeader.OtherChargesAndCredits.Count > 0)
                {
                    OtherChargesAndCreditsText = Invoice.InvoiceHeader.Totals.TotalOtherCharges.ConvertStringToCurrency();//Other charges and credits
                    ListItems.Add(new DigitalBillListItem() { Description = "Other charges & credits", Amount = OtherChargesAndCreditsText, AutomationId = "OtherChargesListItem", CommandType = OtherChargesCommand });

                }
                // This uses the same rule as other charges: a non-empty activity list adds the
                // row, and the amount is TotalActivityCharges from the totals.
                if (Invoice.InvoiceHeader.ActivitiesSinceLastStatement != null && Invoice.InvoiceHeader.ActivitiesSinceLastStatement.Count > 0)
                {
                    RecentActivityText = Invoice.InvoiceHeader.Totals.TotalActivityCharges.ConvertStringToCurrency();
                    ListItems.Add(new DigitalBillListItem() { Description = "Recent activity", Amount = RecentActivityText, AutomationId = "RecentActivityListItem", CommandType = RecentActivityCommand });                
                }

                TotalAmountDue = Invoice.InvoiceHeader.Totals.TotalInvoiceAmount.ConvertStringToCurrency();
                // Both ends are converted from the month-day-year form by ConversionHelpers, and
                // the day count is appended as given, for example "(30 days)".
                BillingPeriod = ConversionHelpers.ConvertDateFormatFrom_MMDDYY_To_MMM_DD_YYYY(billPeriod.CompareBills.CurrentBillPeriodFromDate) + " - " + ConversionHelpers.ConvertDateFormatFrom_MMDDYY_To_MMM_DD_YYYY(billPeriod.CompareBills.CurrentBillPeriodToDate) + " (" + billPeriod.CompareBills.CurrentBillPeriodDays + " days)";
                // FirstOrDefault with the null-conditional gives null instead of throwing when
                // there are no meter reads.
                MeterNumber = billPeriod.ElectricityCharges.MeterReads.FirstOrDefault()?.MeterNumber;
                // Runs last so that the alerts read the fully assigned Invoice and bill period.
                LoadAlerts(billPeriod);
            }
        }
        /// <summary>
        /// Builds AlertMessage from scratch, because the first piece is assigned and not appended.
        /// Pieces are added in a fixed order: final bill, prorated, corrected invoice, one
        /// estimated-read message, customer message, then the new budget billing charge. Each
        /// non-empty piece gets ". " added and empty pieces add nothing, so a final-bill message
        /// "A" and a customer message "B" give "A. B. ".
        /// </summary>
        private void LoadAlerts(BillPeriod billPeriod)
        {
            string alertMessage = billPeriod.ElectricityCharges.FinalBillMessage;
            alertMessage = string.Concat(alertMessage, string.IsNullOrEmpty(alertMessage) ? "" : ". ");
            AlertMessage = alertMessage;
            string proratedMessage = billPeriod.ElectricityCharges.ProratedBillMessage;
            proratedMessage = string.Concat(proratedMessage, string.IsNullOrEmpty(proratedMessage) ? "" : ". ");
            if (!string.IsNullOrEmpty(proratedMessage))
            {
                AlertMessage += proratedMessage;
            }
            string correctInvoiceMessage = Invoice.InvoiceHeader.GeneralItems.CorrectedInvoiceMessage;
            correctInvoiceMessage = string.Concat(correctInvoiceMessage, string.IsNullOrEmpty(correctInvoiceMessage) ? "" : ". ");
            if (!string.IsNullOrEmpty(correctInvoiceMessage))
            {
                AlertMessage += correctInvoiceMessage;
            }
            // DistinctBy removes repeated messages, but FirstOrDefault then keeps only the first
            // non-empty one. For example, reads with messages "", "X" and "X" give "X. ".
            string estimatedMessages = billPeriod.ElectricityCharges.MeterReads.DistinctBy(x => x.EstimatedMeterReadMessage).Where(m => !string.IsNullOrEmpty(m.EstimatedMeterReadMessage)).Select(m => m.EstimatedMeterReadMessage).FirstOrDefault();
            estimatedMessages = string.Concat(estimatedMessages, string.IsNullOrEmpty(estimatedMessages) ? "" : ". ");
            if (!string.IsNullOrEmpty(estimatedMessages))
            {
                AlertMessage += estimatedMessages;
            }
            string customerMessage = Invoice.InvoiceHeader.CeBillMessage;
            customerMessage = string.Concat(customerMessage, string.IsNullOrEmpty(customerMessage) ? "" : ". ");
            if (!string.IsNullOrEmpty(customerMessage))
            {
                AlertMessage += customerMessage;
            }
            // The label and amount are joined with " $", so this piece is never empty and always
            // gets the ". " suffix. For example, label L and charge 85.00 give "L $85.00. ".
            if (!string.IsNullOrEmpty(Invoice.InvoiceHeader.BudgetBilling.NewBudgetBillingCharge))
            {
                string budget = Invoice.InvoiceHeader.Labels.NewBudgetBillingChargeLabel + " $" + Invoice.InvoiceHeader.BudgetBilling.NewBudgetBillingCharge;
                budget = string.Concat(budget, string.IsNullOrEmpty(budget) ? "" : ". ");
                AlertMessage += budget;
            }
            // HasAlert turns on only when at least one piece above contributed text.
            if (!string.IsNullOrEmpty(AlertMessage))
            {
                HasAlert = true;
            }

        }
        /// <summary>
        /// Returns false for null, empty or whitespace-only values, and for "0.00" after trimming.
        /// Anything else returns true, so " 0.00 " hides a row while "0" or "0.0" shows it.
        /// </summary>
        private bool ShowThis(string propertyValue)
        {
            if (!string.IsNullOrEmpty(propertyValue) && !string.IsNullOrWhiteSpace(propertyValue) && propertyValue.Trim() != "0.00")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Parameterless wrapper for the command. It passes the current InvoiceItem to the
        /// DownloadPDF overload that takes an invoice item.
        /// </summary>
        private async Task DownloadPDF()
        {
            await DownloadPDF(InvoiceItem);
        }
        /// <summary>
        /// Logged-in users go to the refusal page when IsDoNotAccept holds, and otherwise to the
        /// authenticated payment page. Users who are not logged in go to the unauthenticated
        /// verification page.
        /// </summary>
        private async void PayNow()
        {
            if (App.IsUserLoggedIn)
            {
                if (IsDoNotAccept())
                {
                    await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
                }
                else
                {
                    // Terms are recorded on the first payment attempt. Navigation proceeds even if
                    // saving them failed.
                    if (string.IsNullOrEmpty(EbppAcceptTerms))
                    {
                        await SetEbppAcceptTerms();
                    }
                    await navigationService.NavigateToAsync<PaymentAuthenticatedWebViewModel>();

                }
            }
            else
            {
                await navigationService.NavigateToAsync<PaymentUnauthenticatedVerifyViewModel>();
            }

        }
        /// <summary>
        /// Stores a current local timestamp in EbppAcceptTerms before calling the service. If the
        /// call throws, the value is reset to empty and the error is reported to App Center, so the
        /// next PayNow tries again.
        /// </summary>
        private async Task SetEbppAcceptTerms()
        {
            try
            {
                EbppAcceptTerms = DateTime.Now.ToString("yyyyMMddHHmmssZ");
                await _customerAccountService.UpdateAcceptTerms(EbppAcceptTerms);
            }
            catch (Exception ex)
            {
                EbppAcceptTerms = string.Empty;
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// True only when card payments are refused and ACH or check is refused as well. For
        /// example, CC "true", ACH "false" and Check "true" give true, while CC "false" gives false
        /// whatever the others are. Empty flags count as false, and non-empty ones go through
        /// Convert.ToBoolean.
        /// </summary>
        private bool IsDoNotAccept()
        {
            bool isDoNotAccept = false;
            bool isDoNotAcceptCC = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCC) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCC) : false;
            bool isDoNotAcceptACH = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptACH) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptACH) : false;
            bool isDoNotAcceptCheck = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCheck) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCheck) : false;
            if (isDoNotAcceptCC && (isDoNotAcceptACH || isDoNotAcceptCheck))
            {
                isDoNotAccept = true;
            }
            return isDoNotAccept;
        }
        private async Task BillHistory()
        {
            await navigationService.NavigateToAsync<BillHistoryViewModel>();
        }
        /// <summary>
        /// Logs the tap, then packs the loaded charges, billing period text, scheduled text and
        /// budget billing flag into an item for the electricity charges page.
        /// </summary>
        public async Task ElectricityChargesNavigation()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on electricity charges");
            var electricityChargesItem = new ElectricityChargesItem();
            electricityChargesItem.ElectricityCharges = ElectricityCharges;
            electricityChargesItem.BillingPeriodText = BillingPeriod;
            electricityChargesItem.BankPayScheduledText = BankPayScheduledText;
            electricityChargesItem.IsBudgetBilling = InvoiceItem.IsBudgetBilling;
            await navigationService.NavigateToAsync<ElectricityChargesViewModel>(electricityChargesItem);
        }
        /// <summary>
        /// Passes the raw other charges list together with the already formatted total, so the
        /// detail page does not recompute the sum.
        /// </summary>
        public async Task OtherChargesNavigation()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on other charges and credits");
            var otherChargesItem = new OtherChargesItem();
            otherChargesItem.OtherCharges = Invoice.InvoiceHeader.OtherChargesAndCredits;
            otherChargesItem.BillingPeriodText = BillingPeriod;
            otherChargesItem.BankPayScheduledText = BankPayScheduledText;
            otherChargesItem.Total = OtherChargesAndCreditsText;
            await navigationService.NavigateToAsync<OtherChargesViewModel>(otherChargesItem);
        }
        /// <summary>
        /// Mirrors OtherChargesNavigation: the activity list and the formatted total from
        /// SetProperties.
        /// </summary>
        public async Task RecentActivityNavigation()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on activities since last statement");
            var recentActivityItem = new RecentActivityItem();
            recentActivityItem.RecentActivityItems = Invoice.InvoiceHeader.ActivitiesSinceLastStatement;
            recentActivityItem.BillingPeriodText = BillingPeriod;
            recentActivityItem.BankPayScheduledText = BankPayScheduledText;
            recentActivityItem.Total = RecentActivityText;
            await navigationService.NavigateToAsync<RecentActivityViewModel>(recentActivityItem);
        }
        /// <summary>
        /// Reads ElectricityCharges.Subtotals, so it relies on a loaded bill period. It is reached
        /// only from the budget billing row, which SetProperties adds only in that case.
        /// </summary>
        public async Task BudgetBillingNavigation()
        {
            BudgetBillingItem budgetBillingItem = new BudgetBillingItem();
            budgetBillingItem.BudgetBillingItems = Invoice.InvoiceHeader.BudgetBilling;
            budgetBillingItem.IsBudgetBilling = InvoiceItem.IsBudgetBilling;
            budgetBillingItem.BudgetBillingCharges = Invoice.InvoiceHeader.BudgetBillingCharges;
            budgetBillingItem.ElectricityCharges = ElectricityCharges.Subtotals.EnergyCharge;
            GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on budget billing");
            await navigationService.NavigateToAsync<BudgetBillingViewModel>(budgetBillingItem);
        }

        /// <summary>
        /// OptionalPrograms is set only when the optional programs row was added, so it has data
        /// whenever this is reached from that row.
        /// </summary>
        public async Task OptionalProgramsNavigation()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on optional programs");
            OptionalProgramsItem optionalProgramsItem = new OptionalProgramsItem()
            {
                OptionalPrograms = OptionalPrograms,
                BillingPeriodText = BillingPeriod,
                OptionalProgramsText = OptionalProgramsText
            };
            await navigationService.NavigateToAsync<OptionalProgramsViewModel>(optionalProgramsItem);
        }
        /// <summary>
        /// Logs the tap, then opens a fixed web page outside the app through Device.OpenUri.
        /// </summary>
        private void LegalInfo()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on legal info link");
            Device.OpenUri(new Uri("https://www.utility.example/BackOfBill"));
        }
        /// <summary>
        /// Logs the tap, then opens a fixed web page outside the app through Device.OpenUri, the
        /// same way as LegalInfo.
        /// </summary>
        private void PaymentFAQ()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on payment FAQs link");
            Device.OpenUri(new Uri("https://www.utility.example/en/Customer-Support/Billing-FAQs"));
        }
        /// <summary>
        /// Shows the invoice's own late message when there is one, and otherwise an estimate
        /// computed from the energy charge.
        /// </summary>
        private async Task LateFees()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on avoid late fees link");
            if (!string.IsNullOrEmpty(LateMessageText))
            {
                // The Contains check stops the assistance sentence from being appended twice on
                // repeated taps, because the result is stored back into LateMessageText.
                if (!LateMessageText.Contains("EAPR"))
                {
                    LateMessageText = LateMessageText + ". Energy Assistance Program Rate (EAPR) customers are not charged a late fee.";
                }
                await dialogService.ShowAlertAsync("Avoid late fees", LateMessageText, "Ok");
            }
            else
            {
                double energyChargeTotal = 0;
                Double.TryParse(ElectricityCharges.Subtotals.EnergyCharge, out energyChargeTotal);
                // The late fee estimate is Constants.AvoidLateFeePercentage times the energy
                // charge. If the energy charge fails to parse, energyChargeTotal stays 0 and the fee shown
                // is $0.
                double lateFee = Double.Parse(Constants.AvoidLateFeePercentage) * energyChargeTotal;
                // Converts the double through its string form into a decimal, then rounds to two
                // places with Decimal.Round's default to-even midpoint rule. For example, 2.345
                // becomes 2.34 and 2.355 becomes 2.36.
                decimal lateFeeRounded = Decimal.Round(Decimal.Parse(lateFee.ToString()), 2);
                await dialogService.ShowAlertAsync("Avoid late fees", "Please pay all current charges by the due date to avoid a one-time late fee of up to $" + lateFeeRounded.ToString() + " (1.5% of current charges). Energy Assistance Program Rate (EAPR) customers are not charged a late fee.", "Ok");
            }
        }
    }
}
