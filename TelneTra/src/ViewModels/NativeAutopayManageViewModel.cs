/*
 * Backs a screen that shows and edits an existing autopay enrollment. The constructor subscribes
 * to four messenger messages and starts LoadViewModel, which reads the recurring profiles from the
 * payment service and fills the bound properties from the last one. InitializeAsync can instead
 * fill the same properties from AutoPaymentDetails navigation data, and it clears LoadModel so
 * that a load whose response returns afterwards leaves them alone. The change commands hand a
 * snapshot from GetAutoPaymentDetails to a sub-screen, whose result comes back as a message
 * handled here. AutopayUpdate sends the current state as an edit request, and CancelAutopay asks
 * the user before sending a cancel request.
 */
namespace TelneTra.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Plugin.GoogleAnalytics;
    using TelneTra.Helpers;
    using TelneTra.Models;
    using TelneTra.Services;
    using Xamarin.Forms;

    /// <summary>
    ///  Class that represents autopay manage view model.
    /// </summary>
    public class NativeAutopayManageViewModel : BaseViewModel
    {
        private string _paymentAmount;
        private string _paymentDate;
        private string _accountType;
        private string _cardType;
        private string _paymentProfileId;
        private string _recurringPaymentId;
        private string _paymentMethodDescription;
        private string _paymentStartDate;
        private string _formattedPaymentMethodDescription;
        private string _previousPaymentProfileId;
        private ImageSource _paymentIcon;
        /// <summary>
        /// Raw budget cap with no currency sign, such as "50.00". It is empty when no cap is set,
        /// and it is sent as MaxPaymentAmount on update.
        /// </summary>
        private string _autoPayBudgetAmount;
        private string _autoPayBudgetAmountText;
        /// <summary>
        /// True only while a budget cap is set. UpdateAutoPayBudget sets it to false when the cap
        /// is cleared.
        /// </summary>
        private bool _hasAutoPayBudgetAmountText;
        /// <summary>
        /// Raw schedule and day count, kept together because GetAutoPayScheduleText always takes
        /// both to build AutoPayScheduleText.
        /// </summary>
        private string _autoPaySchedule;
        private string _autoPayScheduleText;
        private string _autoPaySetDays;
        private bool _isBusy;
        private bool _editAutoPay;
        private bool _setupAutoPay;
        /// <summary>
        /// Starts true so that server data from LoadViewModel applies unless navigation data has
        /// arrived first.
        /// </summary>
        private bool _loadModel = true;
        private IPaymentService _paymentService;
        /// <summary>
        /// These four are filled only by LoadViewModel from the server profile. AutopayUpdate sends
        /// them back unchanged because no message handler here changes them.
        /// </summary>
        private string _autoPayPaymentOption;
        private string _autoPayPaymentPeriodSetting;
        private string _autoPayNumberOfPayments;
        private string _autoPayEndDate;

        public string AutoPayPaymentOption
        {
            get => _autoPayPaymentOption;
            set
            {
                _autoPayPaymentOption = value;
                RaisePropertyChanged(() => AutoPayPaymentOption);
            }
        }

        public string AutoPayEndDate
        {
            get => _autoPayEndDate;
            set
            {
                _autoPayEndDate = value;
                RaisePropertyChanged(() => AutoPayEndDate);
            }
        }

        public string AutoPayPaymentPeriodSetting
        {
            get => _autoPayPaymentPeriodSetting;
            set
            {
                _autoPayPaymentPeriodSetting = value;
                RaisePropertyChanged(() => AutoPayPaymentPeriodSetting);
            }
        }

        public string AutoPayNumberOfPayments
        {
            get => _autoPayNumberOfPayments;
            set
            {
                _autoPayNumberOfPayments = value;
                RaisePropertyChanged(() => AutoPayNumberOfPayments);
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

        public string RecurringPaymentId
        {
            get => _recurringPaymentId;
            set
            {
                _recurringPaymentId = value;
                RaisePropertyChanged(() => RecurringPaymentId);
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

        public string PaymentDate
        {
            get => _paymentDate;
            set
            {
                _paymentDate = value;
                RaisePropertyChanged(() => PaymentDate);
            }
        }

        public string PaymentStartDate
        {
            get => _paymentStartDate;
            set
            {
                _paymentStartDate = value;
                RaisePropertyChanged(() => PaymentStartDate);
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

        public string AutoPayBudgetAmount
        {
            get => _autoPayBudgetAmount;
            set
            {
                _autoPayBudgetAmount = value;
                RaisePropertyChanged(() => AutoPayBudgetAmount);
            }
        }

        /// <summary>
        /// Display form of the budget, either "$" plus the raw amount or a prompt when no budget is
        /// set.
        /// </summary>
        public string AutoPayBudgetAmountText
        {
            get => _autoPayBudgetAmountText;
            set
            {
                _autoPayBudgetAmountText = value;
                RaisePropertyChanged(() => AutoPayBudgetAmountText);
            }
        }

        public bool HasAutoPayBudgetAmountText
        {
            get => _hasAutoPayBudgetAmountText;
            set
            {
                _hasAutoPayBudgetAmountText = value;
                RaisePropertyChanged(() => HasAutoPayBudgetAmountText);
            }
        }

        public string AutoPaySchedule
        {
            get => _autoPaySchedule;
            set
            {
                _autoPaySchedule = value;
                RaisePropertyChanged(() => AutoPaySchedule);
            }
        }

        public string AutoPayScheduleText
        {
            get => _autoPayScheduleText;
            set
            {
                _autoPayScheduleText = value;
                RaisePropertyChanged(() => AutoPayScheduleText);
            }
        }

        public string AutoPaySetDays
        {
            get => _autoPaySetDays;
            set
            {
                _autoPaySetDays = value;
                RaisePropertyChanged(() => AutoPaySetDays);
            }
        }

        /// <summary>
        /// Set for the length of the load, update and cancel flows. Each of those paths resets it
        /// before it returns.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Copied from navigation data. GetAutoPaymentDetails never reads these and always sends
        /// EditAutoPay true and SetupAutoPay false.
        /// </summary>
        public bool SetupAutoPay
        {
            get => _setupAutoPay;
            set
            {
                _setupAutoPay = value;
                RaisePropertyChanged(() => SetupAutoPay);
            }
        }

        public bool EditAutoPay
        {
            get => _editAutoPay;
            set
            {
                _editAutoPay = value;
                RaisePropertyChanged(() => EditAutoPay);
            }
        }

        /// <summary>
        /// Read by LoadViewModel only after its service call returns, so InitializeAsync can turn
        /// it off while that request is still running.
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
        /// Each read of these properties builds a new Command around the matching method. The
        /// methods are async void, so the command returns before their work finishes.
        /// </summary>
        public ICommand ChangePaymentMethodCommand => new Command(() =>
        {
            ChangePaymentMethod();
        });

        public ICommand ChangeAutoPayScheduleCommand => new Command(() =>
        {
            ChangeAutoPaySchedule();
        });

        public ICommand ChangeAutopayAmountCommand => new Command(() =>
        {
            ChangeAutopayAmount();
        });

        public ICommand AutopayUpdateCommand => new Command(() =>
        {
            AutopayUpdate();
        });

        public ICommand CancelAutopayCommand => new Command(() =>
        {
            CancelAutopay();
        });

        /// <summary>
        /// Subscriptions are made before the load starts, so messages from sub-screens reach this
        /// instance for as long as it is subscribed.
        /// </summary>
        public NativeAutopayManageViewModel(IPaymentService paymentService)
        {
            _paymentService = paymentService;

            LanlavikMessenger.Subscribe<ChangeAutoPayManageBudget>(this, UpdateAutoPayBudget);
            LanlavikMessenger.Subscribe<ChangeAutoPayManageSchedule>(this, UpdateAutoPaySchedule);
            LanlavikMessenger.Subscribe<UpdateAutopayManagePaymentMethod>(this, UpdatePaymentMethodDisplay);
            LanlavikMessenger.Subscribe<RefreshPaymentMethodDetails>(this, UpdatePaymentMethodDetails);

            // The returned task is not awaited. The constructor returns while the request is in
            // flight, and LoadViewModel catches its own exceptions.
            LoadViewModel();
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Acts only when navigationData is AutoPaymentDetails. Null or any other type leaves
            // the properties as LoadViewModel sets them.
            if (navigationData is AutoPaymentDetails)
            {
                var autoPayData = new AutoPaymentDetails();
                autoPayData = ((AutoPaymentDetails)navigationData);

                AutoPaySchedule = autoPayData.AutoPaySchedule;
                AutoPaySetDays = autoPayData.AutoPaySetDays;
                AutoPayBudgetAmount = autoPayData.AutoPayBudgetAmount;
                // The budget is prefixed for display; for example, "50.00" becomes "$50.00".
                // HasAutoPayBudgetAmountText is not changed here.
                AutoPayBudgetAmountText = "$" + AutoPayBudgetAmount;
                PaymentProfileId = autoPayData.PaymentProfileId;
                RecurringPaymentId = autoPayData.RecurringPaymentId;
                AccountType = autoPayData.AccountType;
                CardType = autoPayData.CardType;
                PaymentMethodDescription = autoPayData.PaymentMethodDescription;
                FormattedPaymentMethodDescription = autoPayData.FormattedPaymentMethodDescription;
                PaymentIcon = autoPayData.PaymentIcon;
                PaymentStartDate = autoPayData.PaymentStartDate;
                EditAutoPay = autoPayData.EditAutoPay;
                SetupAutoPay = autoPayData.SetupAutoPay;

                // Rebuilt from the copied schedule and day count, so the text matches the values
                // passed in.
                AutoPayScheduleText = GetAutoPayScheduleText(AutoPaySchedule, AutoPaySetDays);

                // Stops a LoadViewModel response that arrives later from overwriting the values
                // just copied.
                LoadModel = false;
            }

            // All the work above is synchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }

        /// <summary>
        /// Handles the method chosen on the payment method screen. RecurringPaymentId is kept, so a
        /// later update still targets the same enrollment with the new profile.
        /// </summary>
        private void UpdatePaymentMethodDisplay(object sender, UpdateAutopayManagePaymentMethod item)
        {
            PaymentProfileId = item.PaymentMethod.PaymentProfileId;
            AccountType = item.PaymentMethod.AccountType;
            CardType = item.PaymentMethod.CardType;
            PaymentIcon = item.PaymentMethod.PaymentIcon;
            // The plain description takes the method's FormattedDescription, and the formatted one
            // takes FormattedPaymentMethodDescription.
            PaymentMethodDescription = item.PaymentMethod.FormattedDescription;
            FormattedPaymentMethodDescription = item.PaymentMethod.FormattedPaymentMethodDescription;
        }

        private async void UpdatePaymentMethodDetails(object sender, RefreshPaymentMethodDetails message)
        {
            // Fetches the payment profiles again when a refresh message arrives, and shows the
            // first one or clears the fields if there are none.
            ObservableCollection<PaymentListViewItem> paymentData = await GetPaymentProfiles();

            if (paymentData != null && paymentData.Count > 0)
            {
                // Takes whichever entry GetPaymentProfiles puts first. The count check above means
                // it is never null here.
                PaymentListViewItem latest = paymentData.FirstOrDefault();

                PaymentProfileId = latest.PaymentProfileId;
                AccountType = latest.AccountType;
                CardType = latest.CardType;
                PaymentIcon = latest.PaymentIcon;
                PaymentMethodDescription = latest.FormattedDescription;
                FormattedPaymentMethodDescription = latest.FormattedPaymentMethodDescription;
            }
            else
            {
                // When no profiles come back, every payment method field is blanked. The icon's
                // empty string goes through the implicit string-to-ImageSource conversion.
                PaymentProfileId = string.Empty;
                AccountType = string.Empty;
                CardType = string.Empty;
                PaymentIcon = string.Empty;
                PaymentMethodDescription = string.Empty;
                FormattedPaymentMethodDescription = string.Empty;
            }
        }

        private async Task LoadViewModel()
        {
            // The busy flag stays on for the whole load. The catch does not rethrow, so the reset
            // at the end always runs.
            IsBusy = true;

            try
            {
                AutoPayAllResponse autoPayRecurEntriesResponse = await _paymentService.GetAutoPayAllResponses();

                // All four conditions must hold: a response, a list, at least one entry, and
                // LoadModel still true after the await.
                if (autoPayRecurEntriesResponse != null && autoPayRecurEntriesResponse.RecurringProfileList != null && autoPayRecurEntriesResponse.RecurringProfileList.Count > 0 && LoadModel)
                {
                    // With several recurring profiles, only the last one in the list is shown.
                    // With one, that one is used.
                    AutoPayGetResponse autoPayProfile = autoPayRecurEntriesResponse.RecurringProfileList.LastOrDefault();
                    PaymentStartDate = autoPayProfile.PaymentStartDate;
                    AutoPayPaymentOption = autoPayProfile.PaymentOption;
                    AutoPayPaymentPeriodSetting = autoPayProfile.PaymentPeriodSetting;
                    AutoPayEndDate = autoPayProfile.PaymentEndDate;
                    AutoPayNumberOfPayments = autoPayProfile.NumberOfPayments;

                    // Links the enrollment to a saved profile by matching PaymentProfileId against
                    // the enrollment's PaymentId. If there is no match, result is null and the
                    // payment method fields keep their earlier values.
                    PaymentListViewItem result = (await GetPaymentProfiles()).Where(x => x.PaymentProfileId == autoPayProfile.PaymentId).FirstOrDefault();
                    RecurringPaymentId = autoPayProfile.RecurringPaymentId;

                    if (result != null)
                    {
                        FormattedPaymentMethodDescription = result.FormattedPaymentMethodDescription;
                        PaymentIcon = result.PaymentIcon;
                        PaymentProfileId = result.PaymentProfileId;
                        AccountType = result.AccountType;
                        CardType = result.CardType;
                    }

                    // With no MaxPaymentAmount, the budget fields keep their defaults: null
                    // amount, null text and HasAutoPayBudgetAmountText false.
                    if (!string.IsNullOrEmpty(autoPayProfile.MaxPaymentAmount))
                    {
                        HasAutoPayBudgetAmountText = true;
                        AutoPayBudgetAmount = autoPayProfile.MaxPaymentAmount;

                        // AutoPayBudgetAmountText is used for display purposes only.
                        AutoPayBudgetAmountText = "$" + AutoPayBudgetAmount;
                    }

                    // Trimming and upper-casing lets " automatic " match "AUTOMATIC". A null
                    // PaymentOption throws here and ends up in the catch below.
                    var paymentOptionEnum = autoPayProfile.PaymentOption.Trim().ToUpper();

                    switch (paymentOptionEnum)
                    {
                        case "AUTOMATIC":
                            // Only the AUTOMATIC option fills the schedule fields. Any other
                            // option leaves them and their display text unset.
                            AutoPaySchedule = autoPayProfile.AutoPaySchedule;
                            AutoPaySetDays = autoPayProfile.AutoNumberOfDays;

                            // AutoPayScheduleText is used for display purposes only.
                            AutoPayScheduleText = GetAutoPayScheduleText(AutoPaySchedule, AutoPaySetDays);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the load, from the service or from the profile mapping, shows
                // this generic alert.
                await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
            }

            IsBusy = false;
        }

        /// <summary>
        /// Runs in order: analytics event, payment-type restriction checks, request built from the
        /// current state, edit call, then navigation to confirmation.
        /// </summary>
        public async void AutopayUpdate()
        {
            IsBusy = true;

            GoogleAnalytics.Current.Tracker.SendEvent(
                 "Autopay edit",
                 "User clicked on update autopay.");

            bool hasPaymentTypesRestrictionForUser = false;
            // Each DoNotAccept flag is a string parsed by Convert.ToBoolean, which accepts "true"
            // or "false" in any case. Null or empty counts as false, meaning that payment type is
            // accepted.
            bool ccPaymentNotAccepted = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCC) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCC) : false;
            bool ACHPaymentNotAccepted = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptACH) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptACH) : false;
            bool checkPaymentNotAccepted = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCheck) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCheck) : false;

            // Cards refused together with bank accounts or checks counts as a full restriction.
            // For example, CC "true" and Check "true" block the user even if ACH is allowed, while
            // ACH refused alone falls through to the per-type checks.
            if (ccPaymentNotAccepted && (ACHPaymentNotAccepted || checkPaymentNotAccepted))
            {
                hasPaymentTypesRestrictionForUser = true;
            }

            if (hasPaymentTypesRestrictionForUser)
            {
                // With a full restriction, the user is sent to the not-accepted screen and no
                // request is built.
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
                IsBusy = false;

                return;
            }
            else if (ccPaymentNotAccepted && AccountType == "CC")
            {
                // Cards are refused and the enrollment pays by card. AccountType must equal "CC"
                // exactly for this branch.
                await dialogService.ShowAlertAsync("We’re sorry", "Making a payment with credit or debit card isn't available for your account. Please use a bank account.", "Close");
                IsBusy = false;

                return;
            }
            else if (ACHPaymentNotAccepted && AccountType == "ACH")
            {
                // Bank accounts are refused and the enrollment pays by ACH. As with the card
                // branch, the match on AccountType is exact, so other values skip both checks.
                await dialogService.ShowAlertAsync("We’re sorry", "Making a payment with a bank account isn't available for your account. Please use a credit or debit card.", "Close");
                IsBusy = false;

                return;
            }

            var autopayDetails = new AutoPaymentDetails();
            // The snapshot reflects every message handled so far, so the profile, budget and
            // schedule sent are the user's latest choices.
            autopayDetails = GetAutoPaymentDetails();

            var req = new AutoPayEnrollRequest();

            req.PaymentProfileId = autopayDetails.PaymentProfileId;
            // The account number comes from the selected account, not from the loaded enrollment.
            req.AccountNumber = SelectedAccount.AccountInformation.ContractAccount;
            req.RecurringPaymentId = RecurringPaymentId;
            req.PaymentStartDate = autopayDetails.PaymentStartDate;
            req.PaymentEndDate = AutoPayEndDate;
            // Period setting and payment option are sent in upper case. Opened with navigation data,
            // the screen never loads them, so they go as null like the end date and count.
            req.PaymentPeriodSetting = AutoPayPaymentPeriodSetting?.ToUpper();
            req.NumberOfPayments = AutoPayNumberOfPayments;
            req.PaymentOption = AutoPayPaymentOption?.ToUpper();
            // An empty AutoPayBudgetAmount, left by clearing the budget, is sent as the empty cap.
            req.MaxPaymentAmount = autopayDetails.AutoPayBudgetAmount;
            req.AutoPaySchedule = autopayDetails.AutoPaySchedule;
            req.AutoNumberOfDays = autopayDetails.AutoPaySetDays;

            try
            {
                // The confirmation data is built and shown only if this call completes without
                // throwing.
                await _paymentService.EditAutoPay(req);

                var result = new AutoPayResult();
                result.AutoPayScheduleText = AutoPayScheduleText;
                result.PaymentMethod = PaymentHelper.GetPaymentMethodText(AccountType, CardType, FormattedPaymentMethodDescription);
                // Example: an empty amount shows "Not set", and "25.00" shows "$25.00".
                result.AutoPayBudget = string.IsNullOrEmpty(AutoPayBudgetAmount) ? "Not set" : AutoPayBudgetAmountText;
                result.AutoPayStartDate = PaymentStartDate;

                await navigationService.NavigateToAsync<NativeAutopayEditConfirmationViewModel>(result);
            }
            catch (Exception ex)
            {
                await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
            }

            IsBusy = false;
        }

        public async void CancelAutopay()
        {
            IsBusy = true;

            GoogleAnalytics.Current.Tracker.SendEvent(
                 "Autopay cancel",
                 "User clicked on autopay cancel.");

            // Nothing is sent unless the dialog returns true. Otherwise the method only resets
            // IsBusy.
            var okToCancel = await dialogService.ShowAlertAsync(
                "Are you sure?",
                "Canceling will delete all scheduled automatic payments and you'll need to make manual payments.",
                "Yes, cancel",
                "Go back");

            if (okToCancel)
            {
                var req = new AutoPayCancelRequest();

                // The account number and the recurring payment id are all the cancel request
                // carries to name the enrollment.
                req.AccountNumber = SelectedAccount.AccountInformation.ContractAccount;
                req.RecurringPaymentId = RecurringPaymentId;

                try
                {
                    await _paymentService.CancelAutoPay(req);
                    // Navigation to the cancel screen follows only a cancel call that did not
                    // throw. A failure shows the alert and leaves the user here.
                    await navigationService.NavigateToAsync<NativeAutopayCancelViewModel>();
                }
                catch (Exception ex)
                {
                    await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// This and the next two methods pass a snapshot of the current state to a sub-screen. They
        /// do not set IsBusy, and the sub-screen's result returns through a messenger message.
        /// </summary>
        public async void ChangePaymentMethod()
        {
            GoogleAnalytics.Current.Tracker.SendEvent(
                "Autopay edit",
                "User clicked change payment method.");

            var autoPayItems = new AutoPaymentDetails();
            autoPayItems = GetAutoPaymentDetails();
            await navigationService.NavigateToAsync<NativePaymentSelectPaymentMethodsViewModel>(autoPayItems);
        }

        public async void ChangeAutopayAmount()
        {
            GoogleAnalytics.Current.Tracker.SendEvent(
                "Autopay edit",
                "User clicked change payment amount.");

            var autoPayItems = new AutoPaymentDetails();
            autoPayItems = GetAutoPaymentDetails();
            // The amount screen's result arrives as ChangeAutoPayManageBudget and is handled by
            // UpdateAutoPayBudget.
            await navigationService.NavigateToAsync<NativeAutopaySetAmountViewModel>(autoPayItems);
        }

        public async void ChangeAutoPaySchedule()
        {
            GoogleAnalytics.Current.Tracker.SendEvent(
                "Autopay edit",
                "User clicked change payment schedule.");

            var autoPayItems = new AutoPaymentDetails();
            autoPayItems = GetAutoPaymentDetails();
            // The schedule screen's result arrives as ChangeAutoPayManageSchedule and is handled
            // by UpdateAutoPaySchedule.
            await navigationService.NavigateToAsync<NativeAutopayScheduleViewModel>(autoPayItems);
        }

        /// <summary>
        /// Builds a new details object from the current properties on each call. The mode flags are
        /// fixed to edit, and ConvenientBillPaySelected is always false.
        /// </summary>
        private AutoPaymentDetails GetAutoPaymentDetails()
        {
            var autoPayItems = new AutoPaymentDetails()
            {
                AutoPaySchedule = AutoPaySchedule,
                AutoPaySetDays = AutoPaySetDays,
                ConvenientBillPaySelected = false,
                AutoPayBudgetAmount = AutoPayBudgetAmount,
                PaymentProfileId = PaymentProfileId,
                RecurringPaymentId = RecurringPaymentId,
                AccountType = AccountType,
                CardType = CardType,
                PaymentMethodDescription = PaymentMethodDescription,
                FormattedPaymentMethodDescription = FormattedPaymentMethodDescription,
                PreviousPaymentProfileId = PreviousPaymentProfileId,
                PaymentIcon = PaymentIcon,
                PaymentStartDate = PaymentStartDate,
                EditAutoPay = true,
                SetupAutoPay = false,
            };

            return autoPayItems;
        }

        private void UpdateAutoPayBudget(object sender, ChangeAutoPayManageBudget data)
        {
            // An empty amount or exactly "0.00" means no budget. The comparison is on the string,
            // so "0" or "0.0" would be stored as a budget.
            if (string.IsNullOrEmpty(data.AutoPayBudgetAmount) || data.AutoPayBudgetAmount == "0.00")
            {
                // The cap is cleared too, so the update sends no budget.
                AutoPayBudgetAmount = string.Empty;
                HasAutoPayBudgetAmountText = false;
                // The display text turns into a prompt, so a cleared budget is shown as something
                // to set rather than as a dollar amount.
                AutoPayBudgetAmountText = "Set a budget amount";

                return;
            }

            HasAutoPayBudgetAmountText = true;
            AutoPayBudgetAmount = data.AutoPayBudgetAmount;
            // Example: "25.00" stores the raw amount and displays "$25.00".
            AutoPayBudgetAmountText = "$" + AutoPayBudgetAmount;
        }

        private void UpdateAutoPaySchedule(object sender, ChangeAutoPayManageSchedule data)
        {
            // Takes the schedule from the message's AutopaySchedule and the day count from
            // AutoPaySetDays, then rebuilds the display text from both.
            AutoPaySchedule = data.AutoPayData.AutopaySchedule;
            AutoPaySetDays = data.AutoPayData.AutoPaySetDays;
            AutoPayScheduleText = GetAutoPayScheduleText(AutoPaySchedule, AutoPaySetDays);
        }
    }
}
