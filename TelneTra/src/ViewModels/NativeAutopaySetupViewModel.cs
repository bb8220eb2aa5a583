/*
 * Drives the autopay setup screen: it finds the newest stored payment method, the account's due
 * date and current balance, lets the user change the method, budget cap and schedule, and then
 * enrolls the account in automatic payments, optionally paying the current balance first. State
 * lives in bindable properties whose setters raise change notifications. The constructor starts
 * the first load, InitializeAsync can overwrite that state from an AutoPaymentDetails snapshot,
 * and four messenger subscriptions update it when a changed budget, schedule or payment method is
 * reported. Navigations to child screens pass a snapshot built by GetAutoPaymentDetails.
 * AutopayEnroll posts the one-time payment, when selected, before the enrollment, and goes to a
 * confirmation, failure or refusal screen depending on which step fails.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Services;
using System.Windows.Input;
using Xamarin.Forms;
using TelneTra.Models;
using TelneTra.Helpers;
using System.Linq;
using System.Globalization;

namespace TelneTra.ViewModels
{
    public class NativeAutopaySetupViewModel : BaseViewModel
    {
        private string _totalAmountDue;
        private string _dueDate;
        private string _accountType;
        private string _cardType;
        private bool _isBannerVisible;
        private string _paymentStartDate;
        private string _paymentStartDateText;
        private bool _setupAutoPay;
        private bool _hasAutoBillPay;
        private bool _hasPaymentMethods;
        private ImageSource _paymentIcon;
        private string _paymentMethodDescription;
        private string _formattedPaymentMethodDescription;
        private bool _convenientBillPaySelected;
        /// <summary>
        /// Budget cap sent as MaxPaymentAmount; empty means no cap. The display text puts "$" in
        /// front of this value.
        /// </summary>
        private string _autoPayBudgetAmount;
        private bool _hasAutoPayBudgetAmountText;
        private string _autoPayBudgetAmountText;
        /// <summary>
        /// Schedule code sent to the service as AutoPaySchedule; LoadViewModel defaults it to
        /// "ONDUEDATE", and the schedule message or InitializeAsync replaces it.
        /// </summary>
        private string _autoPaySchedule;
        private string _autoPayScheduleText;
        /// <summary>
        /// Day count that goes with the schedule code; it is sent as AutoNumberOfDays and passed to
        /// GetAutoPayScheduleText. It stays null until a schedule message or InitializeAsync
        /// supplies it.
        /// </summary>
        private string _autoPaySetDays;
        private string _paymentProfileId;
        private string _convenientBillPayText;
        private string _nextBillingDate;
        private bool _showConvenientBillPay;
        private IPaymentService _paymentService;
        /// <summary>
        /// Current balance as currency text. PostBillPay removes "$" and parses the rest as a
        /// decimal, so the value must stay numeric once the sign is stripped; LoadViewModel also
        /// compares it with "$0.00" and checks it for "-".
        /// </summary>
        public string TotalAmountDue
        {
            get { return _totalAmountDue; }
            set
            {
                _totalAmountDue = value;
                RaisePropertyChanged(() => TotalAmountDue);
            }
        }
        public string PaymentProfileId
        {
            get { return _paymentProfileId; }
            set
            {
                _paymentProfileId = value;
                RaisePropertyChanged(() => PaymentProfileId);
            }
        }

        public bool IsBannerVisible
        {
            get { return _isBannerVisible; }
            set
            {
                _isBannerVisible = value;
                RaisePropertyChanged(() => IsBannerVisible);
            }
        }
        public string NextBillingDate
        {
            get { return _nextBillingDate; }
            set
            {
                _nextBillingDate = value;
                RaisePropertyChanged(() => NextBillingDate);
            }
        }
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
                RaisePropertyChanged(() => CardType);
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

        /// <summary>
        /// Display form of the first autopay date, taken from the account's next billing date.
        /// PostAutoPay converts it with a ConversionHelpers date method before sending, so it must
        /// stay in the form that helper reads.
        /// </summary>
        public string PaymentStartDate
        {
            get { return _paymentStartDate; }
            set 
            { 
                _paymentStartDate = value; 
                RaisePropertyChanged(() => PaymentStartDate);
            }
        }
        public string PaymentStartDateText
        {
            get { return _paymentStartDateText; }
            set
            {
                _paymentStartDateText = value;
                RaisePropertyChanged(() => PaymentStartDateText);
            }
        }
        public ImageSource PaymentIcon
        {
            get { return _paymentIcon; }
            set
            {
                _paymentIcon = value;
                RaisePropertyChanged(() => PaymentIcon);
            }
        }
        public string FormattedPaymentMethodDescription
        {
            get { return _formattedPaymentMethodDescription; }
            set
            {
                _formattedPaymentMethodDescription = value;
                RaisePropertyChanged(() => FormattedPaymentMethodDescription);
            }
        }
        public string PaymentMethodDescription
        {
            get { return _paymentMethodDescription; }
            set
            {
                _paymentMethodDescription = value;
                RaisePropertyChanged(() => PaymentMethodDescription);
            }
        }
        public bool SetupAutoPay
        {
            get { return _setupAutoPay; }
            set
            {
                _setupAutoPay = value;
                RaisePropertyChanged(() => SetupAutoPay);
            }
        }
        /// <summary>
        /// Whether the pay-balance-now option is offered; it stays false unless LoadViewModel finds
        /// a positive balance or InitializeAsync restores it.
        /// </summary>
        public bool ShowConvenientBillPay
        {
            get { return _showConvenientBillPay; }
            set
            {
                _showConvenientBillPay = value;
                RaisePropertyChanged(() => ShowConvenientBillPay);
            }
        }
        /// <summary>
        /// Starts true so the screen shows as busy from construction until LoadViewModel or
        /// InitializeAsync clears it.
        /// </summary>
        private bool _isBusy = true;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        public bool HasAutoBillPay
        {
            get { return _hasAutoBillPay; }
            set
            {
                _hasAutoBillPay = value;
                RaisePropertyChanged(() => HasAutoBillPay);
            }
        }
        public bool HasPaymentMethods
        {
            get { return _hasPaymentMethods; }
            set
            {
                _hasPaymentMethods = value;
                RaisePropertyChanged(() => HasPaymentMethods);
            }
        }
        /// <summary>
        /// When true, AutopayEnroll posts a one-time payment of TotalAmountDue before enrolling;
        /// ConvenientBillPayCheckChanged toggles it.
        /// </summary>
        public bool ConvenientBillPaySelected
        {
            get { return _convenientBillPaySelected; }
            set
            {
                _convenientBillPaySelected = value;
                RaisePropertyChanged(() => ConvenientBillPaySelected);
            }
        }
        public string ConvenientBillPayText
        {
            get { return _convenientBillPayText; }
            set
            {
                _convenientBillPayText = value;
                RaisePropertyChanged(() => ConvenientBillPayText);
            }
        }
        public string AutoPayBudgetAmount
        {
            get { return _autoPayBudgetAmount; }
            set
            {
                _autoPayBudgetAmount = value;
                RaisePropertyChanged(() => AutoPayBudgetAmount);
            }
        }
        /// <summary>
        /// False makes the budget label show its placeholder; only UpdateAutoPayBudget sets it.
        /// </summary>
        public bool HasAutoPayBudgetAmountText
        {
            get { return _hasAutoPayBudgetAmountText; }
            set 
            { 
                _hasAutoPayBudgetAmountText = value;
                RaisePropertyChanged(() => HasAutoPayBudgetAmountText);
            }
        }
        public string AutoPayBudgetAmountText
        {
            get { return _autoPayBudgetAmountText; }
            set
            {
                _autoPayBudgetAmountText = value;
                RaisePropertyChanged(() => AutoPayBudgetAmountText);
            }
        }
        public string AutoPaySchedule
        {
            get { return _autoPaySchedule; }
            set
            {
                _autoPaySchedule = value;
                RaisePropertyChanged(() => AutoPaySchedule);
            }
        }
        public string AutoPayScheduleText
        {
            get { return _autoPayScheduleText; }
            set
            {
                _autoPayScheduleText = value;
                RaisePropertyChanged(() => AutoPayScheduleText);
            }
        }
        public string AutoPaySetDays
        {
            get { return _autoPaySetDays; }
            set
            {
                _autoPaySetDays = value;
                RaisePropertyChanged(() => AutoPaySetDays);
            }
        }
        /// <summary>
        /// Each of these getters builds a new Command on every read, so a binding gets a fresh
        /// instance each time it reads the property.
        /// </summary>
        public ICommand AutopayEnrollCommand => new Command(() => AutopayEnroll());
        public ICommand ConvenientBillPayHelpCommand => new Command(() => ConvenientBillPayHelp());
        /// <summary>
        /// Receives the checkbox event args so the handler can read the new checked state.
        /// </summary>
        public ICommand CheckboxCheckChangedCommand => new Command<CheckedChangedEventArgs>((x) => ConvenientBillPayCheckChanged(x));
        public ICommand ChangePaymentMethodCommand => new Command(() => ChangePaymentMethod());
        public ICommand ChangeAutoPayScheduleCommand => new Command(() => ChangeAutoPaySchedule());
        public ICommand AddPaymentMethodCommand => new Command(() => AddNewPaymentMethod());
        public ICommand ChangeAutopayAmountCommand => new Command(() => ChangeAutopayAmount());        
        /// <summary>
        /// Subscribes to all four messages before the load starts, so a message sent while the load
        /// is running is already handled.
        /// </summary>
        public NativeAutopaySetupViewModel(IPaymentService paymentService)
        {
            _paymentService = paymentService;
            LanlavikMessenger.Subscribe<ChangeAutoPaySetupBudget>(this, UpdateAutoPayBudget);
            LanlavikMessenger.Subscribe<ChangeAutoPaySetupSchedule>(this, UpdateAutoPaySchedule);
            LanlavikMessenger.Subscribe<UpdateAutopaySetupPaymentMethod>(this, UpdatePaymentMethodDisplay);
            LanlavikMessenger.Subscribe<RefreshPaymentMethodDetails>(this, UpdatePaymentMethodDetails);
            // Not awaited: the constructor returns while the load is still running, and the load
            // clears IsBusy itself when it ends.
            LoadViewModel();
        }
        /// <summary>
        /// Replaces the shown payment method with the one in the message and rebuilds the
        /// pay-balance sentence, because that sentence quotes the method description.
        /// </summary>
        private void UpdatePaymentMethodDisplay(object sender, UpdateAutopaySetupPaymentMethod item)
        {
            PaymentProfileId = item.PaymentMethod.PaymentProfileId;
            AccountType = item.PaymentMethod.AccountType;
            CardType = item.PaymentMethod.CardType;
            PaymentIcon = item.PaymentMethod.PaymentIcon;
            PaymentMethodDescription = item.PaymentMethod.FormattedDescription;
            FormattedPaymentMethodDescription = item.PaymentMethod.FormattedPaymentMethodDescription;
            HasPaymentMethods = true;
            ConvenientBillPayText = GetConvenientBillPayText(AccountType, TotalAmountDue, DueDate, PaymentMethodDescription);
        }
        /// <summary>
        /// Builds the pay-balance sentence for card ("CC") or bank ("ACH") methods and returns an
        /// empty string for any other type, including empty or null. For example, "ACH", "$45.10"
        /// and "Checking 1234" give "Pay $45.10 due {dueDate} using account checking 1234".
        /// </summary>
        private string GetConvenientBillPayText(string accountType, string totalAmountDue, string dueDate, string paymentMethodDescription)
        {
            var text = string.Empty;
            if (accountType == "CC")
            {
                // paymentMethodDescription must not be null on either branch, because ToLower is
                // called on it.
                text = $"Pay {totalAmountDue} due {dueDate} using card {paymentMethodDescription.ToLower()}";
            }
            else if (accountType == "ACH")
            {
                text = $"Pay {totalAmountDue} due {dueDate} using account {paymentMethodDescription.ToLower()}";
            }
            return text;
        }
        /// <summary>
        /// Re-reads the stored payment profiles and shows the first one, or clears every method
        /// field when none are returned. It is async void, so the messenger does not wait for it.
        /// </summary>
        private async void UpdatePaymentMethodDetails(object sender, RefreshPaymentMethodDetails message)
        {
            var payments = await GetPaymentProfiles();
            if (payments != null && payments.Count > 0)
            {
                // Takes the first profile as returned, not the newest by DateAdded as
                // LoadViewModel does.
                var item = payments.FirstOrDefault();
                PaymentProfileId = item.PaymentProfileId;
                AccountType = item.AccountType;
                CardType = item.CardType;
                PaymentIcon = item.PaymentIcon;
                PaymentMethodDescription = item.FormattedDescription;
                FormattedPaymentMethodDescription = item.FormattedPaymentMethodDescription;
                HasPaymentMethods = true;
                ConvenientBillPayText = GetConvenientBillPayText(AccountType, TotalAmountDue, DueDate, PaymentMethodDescription);
            }
            else
            {
                // This empty branch leaves ConvenientBillPayText as it was.
                PaymentProfileId = string.Empty;
                AccountType = string.Empty;
                CardType = string.Empty;
                PaymentIcon = string.Empty;
                PaymentMethodDescription = string.Empty;
                FormattedPaymentMethodDescription = string.Empty;
                HasPaymentMethods = false;
            }
        }
        /// <summary>
        /// Fills the screen after construction with the newest payment profile, the due date, the
        /// current balance from the payment service and the default schedule text. Any exception in
        /// these steps, including one from the service or from missing account data, ends in one
        /// generic alert, and IsBusy is cleared after either outcome.
        /// </summary>
        private async Task LoadViewModel()
        {
            IsBusy = true;
            IsBannerVisible = false;
            try
            {
                var paymentProfiles = await GetPaymentProfiles();
                if (paymentProfiles != null && paymentProfiles.Count > 0)
                {
                    // Newest profile by DateAdded; the list is known to be non-empty here.
                    var item = paymentProfiles.OrderByDescending(x => x.DateAdded).FirstOrDefault();
                    PaymentProfileId = item.PaymentProfileId;
                    AccountType = item.AccountType;
                    CardType = item.CardType;
                    PaymentIcon = item.PaymentIcon;
                    PaymentMethodDescription = item.FormattedDescription;
                    FormattedPaymentMethodDescription = item.FormattedPaymentMethodDescription;
                    HasPaymentMethods = true;
                }
                else
                {
                    HasPaymentMethods = false;
                }
                // Depends on SelectedAccount from the base class being set; a null there throws
                // and lands in the catch.
                DueDate = !string.IsNullOrEmpty(SelectedAccount.BillingInformation.CurrentDueDate) ? SelectedAccount.BillingInformation.CurrentDueDate : string.Empty;
                var contractAccount = SelectedAccount.AccountInformation.ContractAccount;
                var paymentInfo = await _paymentService.GetPaymentInfo(contractAccount);
                if (paymentInfo != null && paymentInfo.PaymentInfo != null)
                {
                    // Shows the pay-balance option only for a positive balance: "$45.10" has no
                    // "-" and is not "$0.00", so it is shown; "$0.00" is first set true, then back
                    // to false; a negative amount skips both checks and keeps the earlier value.
                    TotalAmountDue = ConversionHelpers.ConvertStringToCurrency(paymentInfo.PaymentInfo.CurrentBalance, "");
                    if (!TotalAmountDue.Contains("-"))
                    {
                        ShowConvenientBillPay = true;
                    }
                    if (TotalAmountDue == "$0.00")
                    {
                        ShowConvenientBillPay = false;
                    }
                }
                // Built after TotalAmountDue and DueDate so the sentence quotes the loaded values;
                // it is empty when no payment method was found, because AccountType is then unset.
                ConvenientBillPayText = GetConvenientBillPayText(AccountType, TotalAmountDue, DueDate, PaymentMethodDescription);
                PaymentStartDate = SelectedAccount.BillingInformation.NextBillingDate;
                // Default schedule for a new enrollment; AutoPaySetDays is still null at this
                // point unless a message or InitializeAsync has already set it.
                AutoPaySchedule = "ONDUEDATE";
                AutoPayScheduleText = GetAutoPayScheduleText(AutoPaySchedule, AutoPaySetDays);
                SetupAutoPay = true;
                PaymentStartDateText = $"Auto pay will be active on {PaymentStartDate}";
                // Also covers a PaymentProfileId set by a message handler or by InitializeAsync
                // while this load was awaiting.
                if (!string.IsNullOrEmpty(PaymentProfileId))
                {
                    HasPaymentMethods = true;
                }
            }
            catch (Exception)
            {
                // The screen stays open with whatever fields were set before the failure.
                await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
            }
            // Reached after a successful load and after the alert alike.
            IsBusy = false;
        }
        /// <summary>
        /// Restores screen state from an AutoPaymentDetails snapshot carrying the same fields
        /// GetAutoPaymentDetails packs, with DueDateText mapping back to DueDate. Any other
        /// navigation data is ignored, and the result is a completed task.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is AutoPaymentDetails)
            {
                IsBusy = true;
                var item = (AutoPaymentDetails)navigationData;
                PaymentStartDate = item.PaymentStartDate;
                PaymentIcon = item.PaymentIcon;
                PaymentProfileId = item.PaymentProfileId;
                PaymentMethodDescription = item.PaymentMethodDescription;
                FormattedPaymentMethodDescription = item.FormattedPaymentMethodDescription;
                AccountType = item.AccountType;
                CardType = item.CardType;
                AutoPaySchedule = item.AutoPaySchedule;
                AutoPaySetDays = item.AutoPaySetDays;
                ShowConvenientBillPay = item.ShowConvenientBillPay;
                AutoPayBudgetAmount = item.AutoPayBudgetAmount;
                // The budget text is rebuilt only when a budget is present, and
                // HasAutoPayBudgetAmountText is left as it is; for example "25.00" shows as
                // "$25.00".
                if (!string.IsNullOrEmpty(AutoPayBudgetAmount))
                {
                    AutoPayBudgetAmountText = $"${AutoPayBudgetAmount}";
                }
                ConvenientBillPaySelected = item.ConvenientBillPaySelected;
                SetupAutoPay = true;
                TotalAmountDue = item.TotalAmountDue;
                DueDate = item.DueDateText;
                IsBusy = false;
                PaymentStartDateText = $"Auto pay will be active on {PaymentStartDate}";
                if (!string.IsNullOrEmpty(PaymentProfileId))
                {
                    HasPaymentMethods = true;
                }
                else
                {
                    HasPaymentMethods = false;
                }
                // Both derived texts are rebuilt last, after every field they read has been
                // restored.
                ConvenientBillPayText = GetConvenientBillPayText(AccountType, TotalAmountDue, DueDate, PaymentMethodDescription);
                AutoPayScheduleText = GetAutoPayScheduleText(AutoPaySchedule, AutoPaySetDays);
                IsBusy = false;
            }
            // Returns an already completed task, since all work here is synchronous.
            return Task.FromResult(0);
        }
        /// <summary>
        /// Runs the enrollment. It first refuses payment methods the account does not accept, then
        /// posts a one-time payment of the balance if the user selected it, then enrolls in autopay
        /// and goes to a confirmation or failure screen. AutoPayResult collects the fields each
        /// post step adds and is passed to the confirmation screen.
        /// </summary>
        public async void AutopayEnroll()
        {
            IsBusy = true;
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Autopay", "User clicked on enroll in autopay.");
            bool doNotProcessPayment = false;
            // Each flag is false when the account field is empty; a non-empty value must read as a
            // Boolean such as "true" or "False", or Convert.ToBoolean throws a FormatException.
            var doNotAcceptCC = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCC) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCC) : false;
            var doNotAcceptACH = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptACH) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptACH) : false;
            var doNotAcceptCheck = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCheck) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCheck) : false;
            // Because | binds tighter than &&, this is true when card is refused and either bank
            // or check is refused; for example, card and check refused with bank allowed still
            // goes to the refusal screen.
            if (doNotAcceptCC && doNotAcceptACH | doNotAcceptCheck)
            {
                doNotProcessPayment = true;
            }
            if (doNotProcessPayment)
            {
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
                IsBusy = false;
                return;
            }
            else if (doNotAcceptCC && AccountType == "CC")
            {
                // A refused card alone blocks only a card method; a bank method goes on to
                // enrollment.
                await dialogService.ShowAlertAsync("We’re sorry", "Making a payment with credit or debit card isn't available for your account. Please use a bank account.", "Close");
                IsBusy = false;
                return;
            }
            else if (doNotAcceptACH && AccountType == "ACH")
            {
                await dialogService.ShowAlertAsync("We’re sorry", "Making a payment with a bank account isn't available for your account. Please use a credit or debit card.", "Close");
                IsBusy = false;
                return;
            }

            // Starts the result shown on the confirmation screen; PostBillPay and PostAutoPay each
            // add their fields to this same object.
            AutoPayResult autoPayResult = new AutoPayResult();
            autoPayResult.ConvenientBillPaySelected = ConvenientBillPaySelected;
            autoPayResult.PaymentMethod = PaymentHelper.GetPaymentMethodText(AccountType, CardType, FormattedPaymentMethodDescription);
            if (ConvenientBillPaySelected)
            {
                var webExceptionOccurred = false;
                Exception webEx = null;
                try
                {
                    // The one-time payment must return before enrollment is tried. A failure in
                    // PostBillPay goes to the outer catch, while a failure in PostAutoPay or in
                    // the confirmation navigation goes to the inner catch.
                    autoPayResult = await PostBillPay(autoPayResult);
                    try
                    {
                        autoPayResult = await PostAutoPay(autoPayResult);
                        await navigationService.NavigateToAsync<NativeAutopayConfirmationViewModel>(autoPayResult);
                    }
                    catch (Exception)
                    {
                        // PostBillPay returned without error here, so only the enrollment is
                        // marked as failed.
                        var autoPayFailureData = GetAutoPaymentDetails();
                        autoPayFailureData.ConvenientBillPayFailed = false;
                        autoPayFailureData.AutoPayEnrollFailed = true;
                        await navigationService.NavigateToAsync<NativeAutopayFailureViewModel>(autoPayFailureData);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is kept and handled below, outside the catch; this catch also
                    // receives exceptions thrown by the inner catch's navigation.
                    webEx = ex;
                    webExceptionOccurred = true;
                }
                if (webExceptionOccurred)
                {
                    // A processor rejection marks both steps failed, since enrollment is not
                    // attempted after a failed payment, and adds a reason only when the processor
                    // supplied an error code.
                    if (webEx is PaymentProcessingException)
                    {
                        var ex = webEx as PaymentProcessingException;
                        var autoPayFailureData = GetAutoPaymentDetails();
                        autoPayFailureData.PaymentMethod = PaymentHelper.GetPaymentMethodText(AccountType, CardType, FormattedPaymentMethodDescription);
                        autoPayFailureData.ConvenientBillPayFailed = true;
                        autoPayFailureData.AutoPayEnrollFailed = true;
                        if (!string.IsNullOrEmpty(ex.ProcessorErrorCode))
                        {
                            autoPayFailureData.PaymentFailureReason = PaymentHelper.GetPaymentProcessingErrorMessage(ex.ProcessorErrorCode, AccountType, ex.ProcessorErrorDescription);
                        }
                        await navigationService.NavigateToAsync<NativeAutopayFailureViewModel>(autoPayFailureData);
                    }
                    else
                    {
                        // Any other exception type gets the generic alert and no failure screen.
                        await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
                    }
                }
            }
            else
            {
                var webExceptionOccurred = false;
                Exception webEx = null;
                try
                {
                    // Without the one-time payment only the enrollment runs; any failure,
                    // including in the confirmation navigation, leads to the failure screen with
                    // only AutoPayEnrollFailed set.
                    autoPayResult = await PostAutoPay(autoPayResult);
                    await navigationService.NavigateToAsync<NativeAutopayConfirmationViewModel>(autoPayResult);
                }
                catch (Exception ex)
                {
                    webEx = ex;
                    webExceptionOccurred = true;
                }
                if (webExceptionOccurred)
                {
                    var autoPayFailureData = GetAutoPaymentDetails();
                    autoPayFailureData.ConvenientBillPayFailed = false;
                    autoPayFailureData.AutoPayEnrollFailed = true;
                    await navigationService.NavigateToAsync<NativeAutopayFailureViewModel>(autoPayFailureData);
                }
            }
            // Cleared on every path that reaches the end; the refusal branches above clear it
            // themselves before returning.
            IsBusy = false;
        }
        /// <summary>
        /// Posts a one-time payment of the full current balance, dated today, with the selected
        /// profile, then writes the amount, date and confirmation code into the result.
        /// </summary>
        private async Task<AutoPayResult> PostBillPay(AutoPayResult autoPayResult)
        {
            var request = new PaymentRequest();
            // Today's date is formatted with the invariant culture so the separators and digits do
            // not depend on the device culture before ConversionHelpers reformats it.
            string paymentDate = ConversionHelpers.ConvertDateFormatFrom_MMDDYYYY_To_YYYY_MM_DD(DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            request.PaymentProfileId = PaymentProfileId;
            request.PaymentType = AccountType;
            request.ContractAccount = SelectedAccount.AccountInformation.ContractAccount;
            request.PaymentAmount = TotalAmountDue.Replace("$", "");
            request.PaymentDate = paymentDate;
            var paymentResponse = await _paymentService.PostPayment(request);
            // For example, "$45.10" becomes 45.10 and is shown as "$45.10", and an empty
            // TotalAmountDue shows as "$0.00"; the request above sends the same text without "$".
            decimal paymentAmount = string.IsNullOrEmpty(TotalAmountDue) ? decimal.Zero : decimal.Parse(TotalAmountDue.Replace("$", ""));
            autoPayResult.PaymentAmount = "$" + paymentAmount.ToString("0.00");
            autoPayResult.PaymentDate = ConversionHelpers.ConvertDateFormatFrom_MMDDYYYY_To_MMM_DD_YYYY(DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            // Reads ConfirmationCode from the service response, so paymentResponse must not be
            // null.
            autoPayResult.ConfirmationNumber = paymentResponse.ConfirmationCode;
            return autoPayResult;
        }
        /// <summary>
        /// Enrolls the account in automatic payments with the selected profile, start date,
        /// schedule and optional budget cap, then records the budget, start date and schedule text
        /// in the result.
        /// </summary>
        private async Task<AutoPayResult> PostAutoPay(AutoPayResult autoPayResult)
        {
            var autoPayRequest = new AutoPayEnrollRequest();
            autoPayRequest.AccountNumber = SelectedAccount.AccountInformation.ContractAccount;
            autoPayRequest.PaymentProfileId = PaymentProfileId;
            autoPayRequest.PaymentStartDate = ConversionHelpers.ChangeDateFormatFrom_MMM_DD_YYYY_To_YYYY_MM_DD(PaymentStartDate);
            // Fixed values: enrollment runs until further notice and pays automatically; the
            // fixed-amount and fixed-day fields below are sent blank.
            autoPayRequest.PaymentPeriodSetting = "FURTHERNOTICE";
            autoPayRequest.PaymentOption = "AUTOMATIC";
            autoPayRequest.MaxPaymentAmount = AutoPayBudgetAmount;
            autoPayRequest.AutoPaySchedule = AutoPaySchedule;
            autoPayRequest.PaymentAmount = string.Empty;
            autoPayRequest.AutoNumberOfDays = AutoPaySetDays;
            autoPayRequest.FixedMonthlyDay = string.Empty;
            autoPayRequest.FixedPaySchedule = string.Empty;
            autoPayRequest.FixedWeeklyDay = string.Empty;
            autoPayRequest.RecurringPaymentId = string.Empty;
            autoPayRequest.PaymentEndDate = string.Empty;
            autoPayRequest.NumberOfPayments = string.Empty;
            await _paymentService.PostAutoPay(autoPayRequest);
            // With no budget the result shows "Not set"; with a budget of "25.00" it shows the
            // budget text "$25.00".
            autoPayResult.AutoPayBudget = string.IsNullOrEmpty(AutoPayBudgetAmount) ? "Not set" : AutoPayBudgetAmountText;
            autoPayResult.AutoPayStartDate = PaymentStartDate;
            autoPayResult.AutoPayScheduleText = AutoPayScheduleText;
            return autoPayResult;
        }
        /// <summary>
        /// Each change action sends a snapshot of the current state to the next screen.
        /// </summary>
        public async void ChangePaymentMethod()
        {
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Autopay", "User clicked on change payment method.");
            var autoPayData = GetAutoPaymentDetails();
            await navigationService.NavigateToAsync<NativePaymentSelectPaymentMethodsViewModel>(autoPayData);
        }
        public async void ChangeAutopayAmount()
        {
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Autopay", "User clicked on change payment amount.");
            var autoPayData = GetAutoPaymentDetails();
            await navigationService.NavigateToAsync<NativeAutopaySetAmountViewModel>(autoPayData);
        }

        public async void ChangeAutoPaySchedule()
        {
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Autopay", "User clicked on change payment schedule.");
            var autoPayData = GetAutoPaymentDetails();
            await navigationService.NavigateToAsync<NativeAutopayScheduleViewModel>(autoPayData);
        }
        /// <summary>
        /// Shows the help text for the pay-balance option in an alert with an empty title.
        /// </summary>
        public async void ConvenientBillPayHelp()
        {
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Autopay", "User clicked on convenient bill pay help icon.");
            await dialogService.ShowAlertAsync("", "Conveniently pay your current balance and setup automatic payments all at once.", "Close");
        }
        /// <summary>
        /// e.Value is a bool, so its text is "True" or "False", and upper-casing makes it match
        /// "TRUE". The banner is shown exactly while the option is selected.
        /// </summary>
        public async void ConvenientBillPayCheckChanged(CheckedChangedEventArgs e)
        {
            if (e.Value.ToString().ToUpper() == "TRUE")
            {
                Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Autopay", "User checked convenient bill pay.");
                ConvenientBillPaySelected = true;
                IsBannerVisible = true;
            }
            else
            {
                Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Autopay", "User unchecked convenient bill pay.");
                ConvenientBillPaySelected = false;
                IsBannerVisible = false;
            }
        }
        /// <summary>
        /// Opens the add-method screen with no snapshot; UpdatePaymentMethodDetails re-reads
        /// profiles whenever a RefreshPaymentMethodDetails message arrives.
        /// </summary>
        public async void AddNewPaymentMethod()
        {
            await navigationService.NavigateToAsync<NativePaymentAddPaymentMethodViewModel>();
        }
        private AutoPaymentDetails GetAutoPaymentDetails()
        {
            // Copies the current state into a new AutoPaymentDetails that InitializeAsync can read
            // back, with DueDate stored as DueDateText, EditAutoPay fixed to false and
            // SetupAutoPay to true.
            var autoPayData = new AutoPaymentDetails()
            {
                AutoPaySchedule = AutoPaySchedule,
                AutoPaySetDays = AutoPaySetDays,
                ShowConvenientBillPay = ShowConvenientBillPay,
                ConvenientBillPaySelected = ConvenientBillPaySelected,
                AutoPayBudgetAmount = AutoPayBudgetAmount,
                PaymentProfileId = PaymentProfileId,
                CardType = CardType,
                AccountType = AccountType,
                PaymentMethodDescription = PaymentMethodDescription,
                FormattedPaymentMethodDescription = FormattedPaymentMethodDescription,
                PaymentIcon = PaymentIcon,
                PaymentStartDate = PaymentStartDate,
                EditAutoPay = false,
                SetupAutoPay = true,
                DueDateText = DueDate,
                TotalAmountDue = TotalAmountDue
            };
            return autoPayData;
        }
        
        /// <summary>
        /// Applies a budget from a message. For example, "25.00" sets the cap to "25.00" and the
        /// label to "$25.00", while "0.00" shows "Set a budget amount".
        /// </summary>
        private void UpdateAutoPayBudget(object sender, ChangeAutoPaySetupBudget data)
        {
            // Empty or "0.00" clears the label and the cap, so no budget is sent.
            if (string.IsNullOrEmpty(data.AutoPayBudgetAmount) || data.AutoPayBudgetAmount == "0.00")
            {
                AutoPayBudgetAmount = string.Empty;
                HasAutoPayBudgetAmountText = false;
                AutoPayBudgetAmountText = "Set a budget amount";
            }
            else
            {
                HasAutoPayBudgetAmountText = true;
                AutoPayBudgetAmount = data.AutoPayBudgetAmount;
                AutoPayBudgetAmountText = $"${AutoPayBudgetAmount}";
            }            
        }
        /// <summary>
        /// Takes the schedule code and day count from the message and rebuilds the schedule text
        /// from both.
        /// </summary>
        private void UpdateAutoPaySchedule(object sender, ChangeAutoPaySetupSchedule data)
        {
            AutoPaySchedule = data.AutoPayData.AutopaySchedule;
            AutoPaySetDays = data.AutoPayData.AutoPaySetDays;
            AutoPayScheduleText = GetAutoPayScheduleText(AutoPaySchedule, AutoPaySetDays);
        }
    }
}
