/*
 * Drives the payment details screen, where a customer reviews the amount, date and payment method,
 * then submits, edits or cancels a payment and can opt into automatic payments. The constructor
 * subscribes to messages from the amount, date and method picker screens and starts LoadViewModel,
 * which fills the screen from the first saved payment profile and the account's current balances.
 * InitializeAsync can instead restore a snapshot passed in by navigation and clears LoadModel,
 * which LoadViewModel reads again after each await so that the restored values are not replaced.
 * Submit, edit and cancel each build a request from the bound properties, call IPaymentService,
 * and navigate to a confirmation or failure screen with a NativePayResult built from the same
 * state.
 */
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// Almost every bound property is a string already formatted for display: amounts keep their
    /// currency sign and dates use the month-name form. The values are converted back into service
    /// formats only at the moment a request is built, so any new field should follow the same rule.
    /// </summary>
    public class NativePaymentDetailsViewModel : BaseViewModel
    {
        #region properties
        private string _paymentId;
        private string _paymentProfileId;
        private string _previousPaymentProfileId;
        private ImageSource _paymentIcon;
        private string _paymentMethodDescription;
        private string _formattedPaymentMethodDescription;
        private string _totalAmountDue;
        private string _currentCharges;
        private string _pastDueBalance;
        private string _paymentAmount;
        private string _dueDate;
        private string _accountType;
        private string _cardType;
        private string _paymentDate;

        private bool _autoPaySelected;
        private bool _autoPayEnrolled;
        /// <summary>
        /// Starts as true so the busy state is already on before LoadViewModel runs.
        /// </summary>
        private bool _isBusy = true;
        /// <summary>
        /// Stays true until InitializeAsync restores a navigation snapshot. LoadViewModel checks it
        /// after each await and skips the default fill once it is false.
        /// </summary>
        private bool _loadModel = true;
        private bool _isBannerVisible;
        private bool _hasAutoBillPay;
        private bool _isBankPayScheduled;
        private bool _hasPaymentMethods;
        private bool _editingScheduledPayment;
        /// <summary>
        /// Backs IsEnabled, which ManageButtonDisableState recomputes whenever the amount or the
        /// payment method list changes.
        /// </summary>
        private bool _isEnabled;
        private bool _isEFTSetup;


        private string _autoPayText;
        /// <summary>
        /// Set only in SetAutoPayText, so it depends on AccountType and PaymentMethodDescription
        /// both being filled.
        /// </summary>
        private bool _enablePaymentDateChange;
        private bool _showFutureDateBankAccountMessage;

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

        /// <summary>
        /// A formatted currency string such as "$45.00". ManageButtonDisableState compares it to
        /// "$0.00", and PostBillPay and PostEditPay strip the dollar sign before sending it.
        /// </summary>
        public string PaymentAmount
        {
            get => _paymentAmount;
            set
            {
                _paymentAmount = value;
                RaisePropertyChanged(() => PaymentAmount);
            }
        }

        public string AutoPayText
        {
            get => _autoPayText;
            set
            {
                _autoPayText = value;
                RaisePropertyChanged(() => AutoPayText);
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

        public string PreviousPaymentProfileId
        {
            get => _previousPaymentProfileId;
            set
            {
                _previousPaymentProfileId = value;
                RaisePropertyChanged(() => PreviousPaymentProfileId);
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

        /// <summary>
        /// Held in the month-name display format produced by
        /// ConvertDateFormatFrom_MMDDYY_To_MMM_DD_YYYY. PostBillPay and PostEditPay convert it back
        /// with ChangeDateFormatFrom_MMM_DD_YYYY_To_YYYY_MM_DD, so both helpers must agree on the
        /// same format.
        /// </summary>
        public string PaymentDate
        {
            get => _paymentDate;
            set
            {
                _paymentDate = value;
                RaisePropertyChanged(() => PaymentDate);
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

        public bool AutoPayEnrolled
        {
            get => _autoPayEnrolled;
            set
            {
                _autoPayEnrolled = value;
                RaisePropertyChanged(() => AutoPayEnrolled);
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
        public bool IsBankPayScheduled
        {
            get => _isBankPayScheduled;
            set
            {
                _isBankPayScheduled = value;
                RaisePropertyChanged(() => IsBankPayScheduled);
            }
        }
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        public bool IsBannerVisible
        {
            get => _isBannerVisible;
            set
            {
                _isBannerVisible = value;
                RaisePropertyChanged(() => IsBannerVisible);
            }
        }
        public bool IsEFTSetup
        {
            get => _isEFTSetup;
            set
            {
                _isEFTSetup = value;
                RaisePropertyChanged(() => IsEFTSetup);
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

        public bool EditingScheduledPayment
        {
            get => _editingScheduledPayment;
            set
            {
                _editingScheduledPayment = value;
                RaisePropertyChanged(() => EditingScheduledPayment);
            }
        }
        /// <summary>
        /// Public so that state set through navigation can be read by bindings, but only
        /// InitializeAsync sets it to false.
        /// </summary>
        public bool LoadModel
        {
            get => _loadModel;
            set
            {
                _loadModel = value;
                RaisePropertyChanged(() => LoadModel);
            }
        }

        /// <summary>
        /// Bound to the enabled state of the submit button and never set directly by the view.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public bool EnablePaymentDateChange
        {
            get => _enablePaymentDateChange;
            set
            {
                _enablePaymentDateChange = value;
                RaisePropertyChanged(() => EnablePaymentDateChange);
            }
        }
        public bool ShowFutureDateBankAccountMessage
        {
            get => _showFutureDateBankAccountMessage;
            set
            {
                _showFutureDateBankAccountMessage = value;
                RaisePropertyChanged(() => ShowFutureDateBankAccountMessage);
            }
        }


        /// <summary>
        /// Each getter builds a new Command every time it is read, so the bindings hold whichever
        /// instance they read first. All of the commands forward to the public methods below.
        /// </summary>
        public ICommand SubmitPaymentCommand { get => new Command(() => SubmitPayment()); }
        public ICommand AutoBillPayHelpCommand { get => new Command(() => AutoBillPayHelp()); }
        public ICommand CheckboxCheckChangedCommand { get => new Command<CheckedChangedEventArgs>(x => AutoBillPayCheckChanged(x)); }
        public ICommand ChangePaymentMethodCommand { get => new Command(() => ChangePaymentMethod()); }
        public ICommand ChangePaymentDateCommand { get => new Command(() => ChangePaymentDate()); }
        public ICommand AddPaymentMethodCommand { get => new Command(() => AddNewPaymentMethod()); }
        public ICommand ChangePaymentAmountCommand { get => new Command(() => ChangePaymentAmount()); }
        public ICommand EditPaymentCommand { get => new Command(() => EditPayment()); }
        public ICommand CancelPaymentCommand { get => new Command(() => CancelPayment()); }
        #endregion
        #region services
        /// <summary>
        /// Assigned once in the constructor and used for every profile, balance, status, post, edit
        /// and cancel call.
        /// </summary>
        private IPaymentService _paymentService;
        #endregion


        public NativePaymentDetailsViewModel(IPaymentService paymentService) 
        {
            _paymentService = paymentService;
            // The picker screens send these messages back to this instance when the user returns.
            // The handlers overwrite only the fields that the message carries.
            LanlavikMessenger.Subscribe<ChangePaymentMethod>(this, UpdatePaymentMethodDisplay);
            LanlavikMessenger.Subscribe<RefreshPaymentMethodDetails>(this, UpdatePaymentMethodDetails);
            LanlavikMessenger.Subscribe<ChangePaymentDate>(this, UpdatePaymentDate);
            LanlavikMessenger.Subscribe<ChangePaymentAmount>(this, UpdatePaymentAmount);

            // Not awaited, so construction returns while profiles and balances are still loading.
            // LoadModel is read again after each await, which lets an InitializeAsync call
            // that runs in the meantime stop the default fill.
            LoadViewModel();
        }

        /// <summary>
        /// Restores the screen from a NativePaymentDetails snapshot, normally the one built by
        /// GetPaymentDetails before navigating to a picker screen, or one built by a caller that is
        /// editing a scheduled payment. Any other navigationData leaves the screen to
        /// LoadViewModel.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is NativePaymentDetails)
            {
                var data = (NativePaymentDetails)navigationData;
                PaymentId = data.PaymentId;
                PaymentProfileId = data.PaymentProfileId;
                IsBankPayScheduled = data.IsBankPayScheduled;
                PaymentAmount = data.PaymentAmount;
                PaymentDate = data.PaymentDate;
                DueDate = data.DueDateText;
                AutoPayEnrolled = data.AutoPayEnrolled;
                AccountType = data.AccountType;
                CardType = data.CardType;
                AutoPaySelected = data.AutoPaySelected;
                PaymentIcon = data.PaymentIcon;
                    PaymentMethodDescription = data.PaymentMethodDescription;
                FormattedPaymentMethodDescription = data.FormattedPaymentMethodDescription;
                EditingScheduledPayment = data.EditingScheduledPayment;
                CurrentCharges = data.CurrentCharges;
                TotalAmountDue = data.TotalAmountDue;
                PastDueBalance = data.PastDueBalance;
                // Stops LoadViewModel from replacing the restored values with the first profile
                // and fresh balances.
                LoadModel = false;
                // A restored profile id means a method is already chosen. Without this check the
                // submit button would stay disabled until LoadViewModel ran.
                if (!String.IsNullOrEmpty(PaymentProfileId)) HasPaymentMethods = true;
                // Card payments always use today's date, so any date in the snapshot is replaced.
                // The date is written as "MM/dd/yy" with the invariant culture, so the slashes and
                // the two-digit year do not change with the device locale before the helper
                // converts it.
                if (AccountType != "ACH") PaymentDate = ConversionHelpers.ConvertDateFormatFrom_MMDDYY_To_MMM_DD_YYYY(DateTime.Now.ToString("MM/dd/yy", CultureInfo.InvariantCulture));
                SetAutoPayText();
                ManageButtonDisableState();
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Disables submit only when PaymentAmount is the exact string "$0.00" or no method is
        /// chosen. Any other text, including "$0" or an empty string, leaves the button enabled.
        /// </summary>
        private void ManageButtonDisableState()
        {
            if(PaymentAmount == "$0.00" || !HasPaymentMethods) IsEnabled = false;
            else IsEnabled = true;
        }

        /// <summary>
        /// Handles the date picker's message and takes the date already in display format.
        /// </summary>
        private void UpdatePaymentDate(object sender, ChangePaymentDate data)
        {
            PaymentDate = data.PaymentDate;
        }
        /// <summary>
        /// Handles the amount picker's message. The button state is recomputed here because the new
        /// amount may be "$0.00".
        /// </summary>
        private void UpdatePaymentAmount(object sender, ChangePaymentAmount data)
        {
            PaymentAmount = data.PaymentAmount;
            ManageButtonDisableState();
        }
        /// <summary>
        /// Handles a method chosen on the select screen. The description, the date rule and the
        /// auto pay text all follow the new AccountType.
        /// </summary>
        private void UpdatePaymentMethodDisplay(object sender, ChangePaymentMethod item)
        {
                PaymentProfileId = item.PaymentMethod.PaymentProfileId;
                AccountType = item.PaymentMethod.AccountType;
                CardType = item.PaymentMethod.CardType;
                PaymentIcon = item.PaymentMethod.PaymentIcon;
                PaymentMethodDescription = item.PaymentMethod.FormattedDescription;
                FormattedPaymentMethodDescription = item.PaymentMethod.FormattedPaymentMethodDescription;
                HasPaymentMethods = true;
            // Choosing a card resets the date to today, the same rule InitializeAsync applies.
            // Choosing a bank account keeps the date already picked.
            if (AccountType != "ACH") PaymentDate = ConversionHelpers.ConvertDateFormatFrom_MMDDYY_To_MMM_DD_YYYY(DateTime.Now.ToString("MM/dd/yy", CultureInfo.InvariantCulture));
            SetAutoPayText();
        }
        /// <summary>
        /// Runs after a method is added or removed elsewhere. It reloads the profiles and always
        /// selects the first one, so a method picked earlier is replaced.
        /// </summary>
        private async void UpdatePaymentMethodDetails(object sender, RefreshPaymentMethodDetails message)
        {
            var result = await GetPaymentProfiles();

            if(result != null && result.Count > 0)
            {
                var item = result.FirstOrDefault();

                PaymentProfileId = item.PaymentProfileId;
                AccountType = item.AccountType;
                CardType = item.CardType;
                PaymentIcon = item.PaymentIcon;
                PaymentMethodDescription = item.FormattedDescription;
                FormattedPaymentMethodDescription = item.FormattedPaymentMethodDescription;
                SetAutoPayText();
                HasPaymentMethods = true;
            }
            else
            {
                PaymentProfileId = string.Empty;
                AccountType = string.Empty;
                CardType = string.Empty;
                PaymentIcon = string.Empty;
                PaymentMethodDescription = string.Empty;
                FormattedPaymentMethodDescription = string.Empty;
                HasPaymentMethods = false;
            }
            ManageButtonDisableState();
        }

        /// <summary>
        /// The default fill, in this order: EFT flag, payment profiles, due date, balances and
        /// payment amount, today's date, then auto pay status. Any exception inside the try block
        /// replaces the rest of the fill with the unavailable alert, and IsBusy is turned off
        /// either way.
        /// </summary>
        private async Task LoadViewModel()
        {
            IsBusy = true;
            IsBannerVisible = false;
            // HasEFT is a string flag. Convert.ToBoolean accepts "true" or "false" in any letter
            // case.
            if (!string.IsNullOrEmpty(SelectedAccount.AccountInformation.HasEFT) && Convert.ToBoolean(SelectedAccount.AccountInformation.HasEFT))
            {
                 IsEFTSetup = true;
            }
            else
            {
                IsEFTSetup = false;
            }
            var paymentProfiles = new System.Collections.ObjectModel.ObservableCollection<PaymentListViewItem>();
            try
            {
                // The initial empty collection is replaced here, so a null result from
                // GetPaymentProfiles falls through to HasPaymentMethods = false below.
                paymentProfiles = await GetPaymentProfiles();

                // If InitializeAsync ran while the profiles were loading, the whole fill is
                // skipped and the restored snapshot stays as it is.
                if (LoadModel)
                {
                    if (paymentProfiles != null && paymentProfiles.Count > 0)
                    {
                        var item = paymentProfiles.FirstOrDefault();

                        PaymentProfileId = item.PaymentProfileId;
                        AccountType = item.AccountType;
                        CardType = item.CardType;
                        PaymentIcon = item.PaymentIcon;
                        PaymentMethodDescription = item.FormattedDescription;
                        FormattedPaymentMethodDescription = item.FormattedPaymentMethodDescription;
                        SetAutoPayText();
                        HasPaymentMethods = true;
                    }
                    else
                    {
                        HasPaymentMethods = false;
                    }

                    // Taken from the cached account data without a service call. An empty or null
                    // due date becomes an empty string.
                    DueDate = !string.IsNullOrEmpty(SelectedAccount.BillingInformation.CurrentDueDate) ? SelectedAccount.BillingInformation.CurrentDueDate : string.Empty;

                    var contractAccount = SelectedAccount.AccountInformation.ContractAccount;

                    var paymentInfo = await _paymentService.GetPaymentInfo(contractAccount);

                    // LoadModel is checked again because InitializeAsync may have run during the
                    // GetPaymentInfo await.
                    if(LoadModel && paymentInfo != null && paymentInfo.PaymentInfo != null)
                    {
                        decimal currentBalance = 0, pastDueAmount = 0;
                        TotalAmountDue = ConversionHelpers.ConvertStringToCurrency(paymentInfo.PaymentInfo.CurrentBalance, "");
                        PastDueBalance = ConversionHelpers.ConvertStringToCurrency(paymentInfo.PaymentInfo.PastDueAmount, "");

                        // Both balances must parse before CurrentCharges is set, and a failure
                        // leaves the previous value. For example, CurrentBalance "120.50" and
                        // PastDueAmount "20.50" give 100.00, which ConvertStringToCurrency then
                        // formats.
                        bool currentBalanceParsed = decimal.TryParse(paymentInfo.PaymentInfo.CurrentBalance, out currentBalance);
                        bool pastDueParsed = decimal.TryParse(paymentInfo.PaymentInfo.PastDueAmount, out pastDueAmount);
                        if(currentBalanceParsed && pastDueParsed)
                        {
                            CurrentCharges = ConversionHelpers.ConvertStringToCurrency((currentBalance - pastDueAmount).ToString(), "");
                        }

                        // A formatted total with a minus sign is a credit, so the suggested amount
                        // becomes "$0.00", and the ManageButtonDisableState call below then
                        // disables submit. Otherwise the whole total due is suggested.
                        if (TotalAmountDue.Contains("-"))
                        {
                            PaymentAmount = "$0.00";
                        }
                        else
                        {
                            PaymentAmount = TotalAmountDue;
                        }
                        ManageButtonDisableState();
                    }
                    // New payments start at today's date and are not treated as edits of a
                    // scheduled payment.
                    if (LoadModel)
                    {
                        PaymentDate = ConversionHelpers.ConvertDateFormatFrom_MMDDYY_To_MMM_DD_YYYY(DateTime.Now.ToString("MM/dd/yy", CultureInfo.InvariantCulture));
                        AutoPayEnrolled = false;
                        EditingScheduledPayment = false;
                    }

                    // Runs even when LoadModel became false, so a profile id restored by
                    // InitializeAsync still marks methods as present.
                    if (!string.IsNullOrEmpty(PaymentProfileId)) HasPaymentMethods = true;

                    // The recurring payment status is fetched last. Its result is applied only if
                    // no snapshot was restored in the meantime.
                    var autoPayResponse = await _paymentService.GetPaymentStatus(Username, SelectedAccount.AccountInformation.ContractAccount, AuthenticationProvider);

                    if (LoadModel) AutoPayEnrolled = Convert.ToBoolean(autoPayResponse.HasRecurringPayment) ? true : false;
                }
            }
            catch(Exception)
            {
                // The same alert covers a failure from any service call above, and fields already
                // filled keep their values.
                await dialogService.ShowAlertAsync(
                      message: "We’re sorry. Our system isn't available right now. Please try again later.",
                      title: "System unavailable",
                      buttonLabel: "Close");
            }
            IsBusy = false;
        }

        /// <summary>
        /// Checks the account's blocked payment types, builds a NativePayResult from the current
        /// state, posts the payment, and enrolls in auto pay only when AutoPaySelected is set. It
        /// then navigates to a confirmation or failure screen, or shows an alert when the error is
        /// not a PaymentProcessingException.
        /// </summary>
        public async void SubmitPayment()
        {
            IsBusy = true;
            GoogleAnalytics.Current.Tracker.SendEvent("Payment details", "User clicked on submit payment");

            bool editingPaymentOnDoNotAcceptAccount = false;
            // Each flag is a string. When the string is empty or null, that payment type counts as
            // accepted.
            bool isDoNotAcceptCC = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCC) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCC) : false;
            bool isDoNotAcceptACH = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptACH) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptACH) : false;
            bool isDoNotAcceptCheck = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCheck) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCheck) : false;
            // The separate blocked page is used only when cards are blocked together with bank
            // accounts or checks. With bank accounts and checks blocked but cards allowed, the
            // code falls through to the per-method checks below.
            if ((isDoNotAcceptCC && isDoNotAcceptACH) || (isDoNotAcceptCC && isDoNotAcceptCheck))
            {
                editingPaymentOnDoNotAcceptAccount = true;
            }

            if (editingPaymentOnDoNotAcceptAccount)
            {
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
                IsBusy = false;
                return;
            }
            else if (isDoNotAcceptCC && AccountType == "CC")
            {
                // The user stays on this screen and can pick a bank account instead. Nothing is
                // posted.
                await dialogService.ShowAlertAsync(
                     "We’re sorry",
                     "Making a payment with credit or debit card isn't available for your account. Please use a bank account. If you have trouble please contact us.",
                     "Close");
                IsBusy = false;
                return;
            }
            else if (isDoNotAcceptACH && AccountType == "ACH")
            {
                // The reverse case: blocked bank accounts with a bank account selected. Card
                // payments still go through.
                await dialogService.ShowAlertAsync(
                   "We’re sorry",
                   "Making a payment with bank account isn't available for your account. Please use a credit or debit card. If you have trouble please contact us.",
                   "Close");
                IsBusy = false;
                return;
            }

            // Starts from a full copy of the screen state. The payment method text is built by
            // PaymentHelper from the type, the card brand and the formatted description.
            NativePayResult nativePayResult = new NativePayResult();
            nativePayResult = LoadNativePayResult(nativePayResult);
            nativePayResult.IsAutoPaySelected = AutoPaySelected;
            nativePayResult.PaymentMethod = PaymentHelper.GetPaymentMethodText(AccountType, CardType, FormattedPaymentMethodDescription);


            // The payment is always posted first, so a failed payment never leads to an auto pay
            // enrollment.
            if (AutoPaySelected)
            {
                var post = 0;
                Exception exception = null;
                try
                {

                    // From here on the payment has posted and the result carries its confirmation
                    // number. AutoPayEnrolled is false until enrollment succeeds.
                    nativePayResult = await PostBillPay(nativePayResult);
                    nativePayResult.AutoPayEnrolled = false;

                    try
                    {
                        // Enrollment runs in its own try block. If it fails, the user goes to the
                        // failure screen with a result that still holds the posted payment's
                        // confirmation number and AutoPayEnrolled false.
                        nativePayResult = await PostAutoPay(nativePayResult);
                        nativePayResult.AutoPayEnrolled = true;
                        await navigationService.NavigateToAsync<NativePaymentConfirmationViewModel>(nativePayResult);
                    }
                    catch(Exception)
                    {
                        await navigationService.NavigateToAsync<NativePaymentFailureViewModel>(nativePayResult);
                    }
                }
                catch(Exception e)
                {
                    // Only a failure of PostBillPay, or of navigation from the inner block,
                    // reaches this point. The exception is kept and handled after the try block
                    // through the post flag.
                    exception = e;
                    post = 1;
                }
                if (post == 1)
                {
                    if(exception is PaymentProcessingException)
                    {
                        var payException =  exception as PaymentProcessingException;
                        // The processor's own description is the fallback. When an error code is
                        // present, PaymentHelper builds the message from the code, the account
                        // type and that description.
                        nativePayResult.PaymentFailureReason = payException.ProcessorErrorDescription;
                        if (!string.IsNullOrEmpty(payException.ProcessorErrorCode))
                        {
                            nativePayResult.PaymentFailureReason = PaymentHelper.GetPaymentProcessingErrorMessage(payException.ProcessorErrorCode, AccountType, payException.ProcessorErrorDescription);
                        }
                        await navigationService.NavigateToAsync<NativePaymentFailureViewModel>(nativePayResult);
                    }
                    else
                    {
                        // Errors that are not processing errors keep the user on this screen with
                        // every field unchanged.
                        await dialogService.ShowAlertAsync(
                            message: "We’re sorry. Our system isn't available right now. Please try again later.",
                            title: "System unavailable",
                            buttonLabel: "Close");
                    }
                }

            }
            else
            {
                var post = 0;
                Exception exception = null;
                try
                {
                    // The path without auto pay. The only difference is how AutoPayEnrolled is
                    // filled in for the confirmation screen.
                    nativePayResult = await PostBillPay(nativePayResult);
                    // After a plain payment, the auto pay status is read again from the service so
                    // the confirmation shows the account's actual enrollment. If this call fails
                    // after the payment posted, the screen's last known status is used and the
                    // confirmation screen is still shown.
                    try
                    {
                        var autoPayResponse = await _paymentService.GetPaymentStatus(Username, SelectedAccount.AccountInformation.ContractAccount, AuthenticationProvider);

                        var hasRecurringPayment = Convert.ToBoolean(autoPayResponse.HasRecurringPayment) ? true : false;

                        nativePayResult.AutoPayEnrolled = hasRecurringPayment;
                    }
                    catch (Exception)
                    {
                        nativePayResult.AutoPayEnrolled = AutoPayEnrolled;
                    }

                    await navigationService.NavigateToAsync<NativePaymentConfirmationViewModel>(nativePayResult);
                }
                catch(Exception e)
                {
                    exception = e;
                    post = 1;
                }
                // Handled the same way as the auto pay branch: processing errors go to the failure
                // screen, and any other error shows the alert.
                if (post == 1)
                {
                    if (exception is PaymentProcessingException)
                    {
                        var payException = exception as PaymentProcessingException;
                        nativePayResult.PaymentFailureReason =payException.ProcessorErrorDescription;
                        if (!string.IsNullOrEmpty(payException.ProcessorErrorCode))
                        {
                            nativePayResult.PaymentFailureReason = PaymentHelper.GetPaymentProcessingErrorMessage(payException.ProcessorErrorCode, AccountType, payException.ProcessorErrorDescription);
                        }
                        await navigationService.NavigateToAsync<NativePaymentFailureViewModel>(nativePayResult);
                    }
                    else
                    {
                        await dialogService.ShowAlertAsync(
                              message: "We’re sorry. Our system isn't available right now. Please try again later.",
                              title: "System unavailable",
                              buttonLabel: "Close");
                    }
                }
            }


            IsBusy = false;
        }

        /// <summary>
        /// The current state is passed as a snapshot, and the chosen method comes back through the
        /// ChangePaymentMethod message.
        /// </summary>
        public async void ChangePaymentMethod()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment details", "User clicked on change payment method");
            var navigationModel = GetPaymentDetails();
            await navigationService.NavigateToAsync<NativePaymentSelectPaymentMethodsViewModel>(navigationModel);

        }
        
        /// <summary>
        /// Builds the auto pay prompt from the method description in lower case and sets the date
        /// rules. Bank accounts allow a date change. Cards do not, and they show the future-date
        /// notice only for new payments, not when editing a scheduled one.
        /// </summary>
        private void SetAutoPayText()
        {
            AutoPayText = string.Empty;
            // With no type or description, the text is cleared but EnablePaymentDateChange and
            // ShowFutureDateBankAccountMessage keep their earlier values.
            if (!string.IsNullOrEmpty(AccountType) && !string.IsNullOrEmpty(PaymentMethodDescription))
            {
                if(AccountType == "ACH")
                {
                    AutoPayText = "Turn on automatic payments using account "+ PaymentMethodDescription.ToLower();
                    EnablePaymentDateChange = true;
                    ShowFutureDateBankAccountMessage = false;
                }
                else
                {
                    AutoPayText = "Turn on automatic payments using card "+ PaymentMethodDescription.ToLower();
                    if (EditingScheduledPayment == true)
                    {
                        EnablePaymentDateChange = false;
                        ShowFutureDateBankAccountMessage = false;
                    }
                    else
                    {
                        EnablePaymentDateChange = false;
                        ShowFutureDateBankAccountMessage = true;
                    }
                }
            }
        }

        /// <summary>
        /// The amount picker returns its value through the ChangePaymentAmount message, and
        /// UpdatePaymentAmount handles it.
        /// </summary>
        public async void ChangePaymentAmount()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment details", "User clicked on change payment amount");
            var navigationModel = GetPaymentDetails();
            await navigationService.NavigateToAsync<NativePaymentAmountViewModel>(navigationModel);
        }

        /// <summary>
        /// The date picker returns its value through the ChangePaymentDate message, and
        /// UpdatePaymentDate handles it.
        /// </summary>
        public async void ChangePaymentDate()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment details", "User clicked on change payment date");
            var navigationModel = GetPaymentDetails();
            await navigationService.NavigateToAsync<NativePaymentDateViewModel>(navigationModel);
        }

        /// <summary>
        /// Shows information only. It changes no state.
        /// </summary>
        public async void AutoBillPayHelp()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment details page", "User clicked on setup autopay informational icon");
            await dialogService.ShowAlertAsync(
                string.Empty,
                "Turning automatic payments on will automatically charge your total amount due on your billing due date.",
                "Close");
        }

        /// <summary>
        /// Updates an existing scheduled payment identified by PaymentId through PostEditPay. Auto
        /// pay is never enrolled from this path, even though IsAutoPaySelected is copied into the
        /// result.
        /// </summary>
        public async void EditPayment()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment details edit", "User clicked on update payment");
            IsBusy = true;

            NativePayResult nativePayResult = new NativePayResult();
            nativePayResult = LoadNativePayResult(nativePayResult);
            // Marks the result as an edit for the screens that receive it, whatever
            // EditingScheduledPayment holds.
            nativePayResult.EditingSchedulePayment = true;
            nativePayResult.IsAutoPaySelected = AutoPaySelected;
            nativePayResult.PaymentMethod = PaymentHelper.GetPaymentMethodText(AccountType, CardType, FormattedPaymentMethodDescription);
            try
            {
                nativePayResult = await PostEditPay(nativePayResult);
                await navigationService.NavigateToAsync<NativePaymentEditConfirmationViewModel>(nativePayResult);
            }
            catch(Exception e)
            {
                // Failures are handled the same way as in SubmitPayment: the failure screen shows
                // the processor's reason, and other errors show the unavailable alert.
                if (e is PaymentProcessingException)
                {
                    var payException = e as PaymentProcessingException;
                    nativePayResult.PaymentFailureReason = payException.ProcessorErrorDescription;
                    if (!string.IsNullOrEmpty(payException.ProcessorErrorCode))
                    {
                        nativePayResult.PaymentFailureReason = PaymentHelper.GetPaymentProcessingErrorMessage(payException.ProcessorErrorCode, AccountType, payException.ProcessorErrorDescription);
                    }
                    await navigationService.NavigateToAsync<NativePaymentFailureViewModel>(nativePayResult);
                }
                else
                {
                    await dialogService.ShowAlertAsync(
                         message: "We’re sorry. Our system isn't available right now. Please try again later.",
                         title: "System unavailable",
                         buttonLabel: "Close");
                }
            }
           

            IsBusy = false;
        }

        /// <summary>
        /// Asks the user to confirm first. Choosing "Go back" returns false, and then no request is
        /// sent and IsBusy is not touched.
        /// </summary>
        public async void CancelPayment()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment details cancel", "User clicked on cancel payment.");
            var confirmation = await dialogService.ShowAlertAsync(
                "",
                 "Are you sure you want to cancel this payment?",
                 "Yes, I'm sure",
                 "Go back");

            if (confirmation)
            {
                IsBusy = true;
                try
                {
                    PaymentCancelRequest paymentRequest = new PaymentCancelRequest();
                    // The scheduled payment is identified by PaymentId. AccountType is sent as the
                    // payment type, so the restored method fields must belong to that payment.
                    paymentRequest.PaymentId = PaymentId;
                    paymentRequest.ContractAccount = SelectedAccount.AccountInformation.ContractAccount;
                    paymentRequest.PaymentType = AccountType;
              

                    var data = await _paymentService.CancelPayment(paymentRequest);
                    NativePayResult nativePayResult = new NativePayResult();
                    nativePayResult.PaymentAmount = PaymentAmount;
                    nativePayResult.PaymentDate = PaymentDate;
                    // The cancel confirmation screen shows the code returned by the cancel call,
                    // not the one from the original payment.
                    nativePayResult.ConfirmationNumber = data.ConfirmationCode;
                    nativePayResult.PaymentMethod = PaymentHelper.GetPaymentMethodText(AccountType, CardType, FormattedPaymentMethodDescription);


                    await navigationService.NavigateToAsync<NativePaymentCancelConfirmationViewModel>(nativePayResult);
                    
                }
                catch(Exception)
                {
                    await dialogService.ShowAlertAsync(
                   message: "We’re sorry. Our system isn't available right now. Please try again later.",
                   title: "System unavailable",
                   buttonLabel: "Close");
                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// e.Value is a bool, so its text upper-cased is either "TRUE" or "FALSE". The banner is
        /// shown only while the box is checked. AutoPaySelected is not set here.
        /// </summary>
        public async void AutoBillPayCheckChanged(CheckedChangedEventArgs e)
        {

            if(e.Value.ToString().ToUpper() == "TRUE")
            {
                IsBannerVisible = true;
            }
            else
            {
                IsBannerVisible = false;
            }
        }

        /// <summary>
        /// No snapshot is passed. The new method returns through RefreshPaymentMethodDetails, and
        /// UpdatePaymentMethodDetails then selects the first profile.
        /// </summary>
        public async void AddNewPaymentMethod()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment details", "User clicked on add payment method.");
            await navigationService.NavigateToAsync<NativePaymentAddPaymentMethodViewModel>();
        }

        /// <summary>
        /// The reverse of InitializeAsync's mapping: every field restored there is captured here. A
        /// field added to one side must be added to the other, or it will be lost after a trip to a
        /// picker screen.
        /// </summary>
        public NativePaymentDetails GetPaymentDetails()
        {
            return new NativePaymentDetails() {
                PaymentId = PaymentId,
                PaymentProfileId = PaymentProfileId,
                PaymentAmount = PaymentAmount,
                AutoPaySelected = AutoPaySelected,
                AutoPayEnrolled = AutoPayEnrolled,
                IsBankPayScheduled = IsBankPayScheduled,
                PaymentDate = PaymentDate,
                DueDateText = DueDate,
                PaymentIcon = PaymentIcon,
                PaymentMethodDescription = PaymentMethodDescription,
                AccountType = AccountType,
                CardType = CardType,
                FormattedPaymentMethodDescription = FormattedPaymentMethodDescription,
                EditingScheduledPayment = EditingScheduledPayment,
                CurrentCharges = CurrentCharges,
                TotalAmountDue = TotalAmountDue,
                PastDueBalance = PastDueBalance
            };
        }
        /// <summary>
        /// Posts a new payment with the selected profile and stores the returned confirmation code
        /// in the result. Service errors are not caught here and propagate to SubmitPayment.
        /// </summary>
        private async Task<NativePayResult> PostBillPay(NativePayResult nativePayResult)
        {
            var paymentRequest = new PaymentRequest();
            paymentRequest.PaymentProfileId = PaymentProfileId;
            paymentRequest.PaymentType = AccountType;
            paymentRequest.ContractAccount = SelectedAccount.AccountInformation.ContractAccount;
            // Only the dollar sign is removed. For example, "$1,234.56" is sent as "1,234.56" with
            // the comma kept.
            paymentRequest.PaymentAmount = PaymentAmount.Replace("$", "");

            // Converts the display date back into the format the service request uses.
            paymentRequest.PaymentDate = ConversionHelpers.ChangeDateFormatFrom_MMM_DD_YYYY_To_YYYY_MM_DD(PaymentDate);

            var data = await _paymentService.PostPayment(paymentRequest);
            nativePayResult.ConfirmationNumber = data.ConfirmationCode;

            return nativePayResult;
        }
        /// <summary>
        /// Copies the display state into the result object and returns the same instance, so
        /// callers can keep adding fields to it.
        /// </summary>
        private NativePayResult LoadNativePayResult(NativePayResult nativePayResult)
        {
            nativePayResult.PaymentAmount = PaymentAmount;
            nativePayResult.PaymentDate = PaymentDate;
            nativePayResult.CurrentCharges = CurrentCharges;
            nativePayResult.TotalAmountDue = TotalAmountDue;
            nativePayResult.PastDueBalance = PastDueBalance;
            nativePayResult.IsAutoPaySelected = AutoPaySelected;
            nativePayResult.PaymentProfileId = PaymentProfileId;
            nativePayResult.AccountType = AccountType;
            nativePayResult.CardType = CardType;
            nativePayResult.DueDate = DueDate;
            nativePayResult.PaymentIcon = PaymentIcon;
            nativePayResult.FormattedPaymentMethodDescription = FormattedPaymentMethodDescription;
            nativePayResult.PaymentMethodDescription = PaymentMethodDescription;
            nativePayResult.EditingSchedulePayment = EditingScheduledPayment;
            return nativePayResult;
        }
        /// <summary>
        /// Enrolls the selected profile in recurring payments of the full amount due on each due
        /// date, starting on the next billing date, with no end date, cap or fixed schedule. Every
        /// optional field is sent as an empty string.
        /// </summary>
        private async Task<NativePayResult> PostAutoPay(NativePayResult nativePayResult)
        {
            // NextBillingDate is expected in the same month-name format as PaymentDate, because
            // the same helper converts it.
            string paymentStartDate = SelectedAccount.BillingInformation.NextBillingDate;

            var autoPayRequest = new AutoPayEnrollRequest();
            autoPayRequest.AccountNumber = SelectedAccount.AccountInformation.ContractAccount;
            autoPayRequest.PaymentProfileId = PaymentProfileId;
            autoPayRequest.PaymentStartDate = ConversionHelpers.ChangeDateFormatFrom_MMM_DD_YYYY_To_YYYY_MM_DD(paymentStartDate);
            // These fixed values describe the only schedule this screen offers: automatic payment,
            // on the due date, until further notice.
            autoPayRequest.PaymentPeriodSetting = "FURTHERNOTICE";
            autoPayRequest.PaymentOption = "AUTOMATIC";
            autoPayRequest.MaxPaymentAmount = string.Empty;
            autoPayRequest.AutoPaySchedule = "onduedate";
            autoPayRequest.PaymentAmount = string.Empty;

            autoPayRequest.AutoNumberOfDays = string.Empty;
            autoPayRequest.FixedMonthlyDay = string.Empty;
            autoPayRequest.FixedPaySchedule = string.Empty;
            autoPayRequest.FixedWeeklyDay = string.Empty;
            autoPayRequest.RecurringPaymentId = string.Empty;

            autoPayRequest.PaymentEndDate = string.Empty;
            autoPayRequest.NumberOfPayments = string.Empty;

            await _paymentService.PostAutoPay(autoPayRequest);
            // These display values match the fixed request above so the confirmation screen can
            // describe the new enrollment.
            nativePayResult.AutoPayBudget = "Not set";
            nativePayResult.AutoPayStartDate = paymentStartDate;
            nativePayResult.AutoPayScheduleText = "On the due date";
            nativePayResult.CurrentCharges = CurrentCharges;
            nativePayResult.TotalAmountDue = TotalAmountDue;
            nativePayResult.PastDueBalance = PastDueBalance;
            return nativePayResult;

        }

        /// <summary>
        /// Sends the edited amount, date and profile for the scheduled payment in PaymentId, and
        /// stores the returned confirmation code in the result.
        /// </summary>
        private async Task<NativePayResult> PostEditPay(NativePayResult nativePayResult)
        {
            var paymentRequest = new EditPaymentRequest();
            paymentRequest.PaymentID = PaymentId;
            paymentRequest.ContractAccount = SelectedAccount.AccountInformation.ContractAccount;
            paymentRequest.PaymentAmount = PaymentAmount.Replace("$", "");
            // Uses the same dollar-sign stripping and date conversion as PostBillPay.
            paymentRequest.PaymentDate = ConversionHelpers.ChangeDateFormatFrom_MMM_DD_YYYY_To_YYYY_MM_DD(PaymentDate);
            paymentRequest.PaymentProfileId = PaymentProfileId;


            var data = await _paymentService.EditPayment(paymentRequest);
            nativePayResult.ConfirmationNumber = data.ConfirmationCode;

            return nativePayResult;
        }
    }
}
