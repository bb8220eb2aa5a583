/*
 * Shared base for the app's view models: it keeps the signed-in user's profile and account data in
 * secure storage, and it holds the common navigation, payment, bill and intercept logic. When
 * App.IsUserLoggedIn is set, the user properties read and deserialize storage on every access, and
 * their setters write storage and raise change notifications; when it is not set, they return
 * empty values. Signout clears those keys and the flag, so every later read falls back to the
 * logged-out defaults. The payment helpers all read SelectedAccount and its AccountInformation. An
 * account must therefore be stored before they are called.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Plugin.GoogleAnalytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using TelneTra.Models;
using TelneTra.Validations;
using TelneTra.Services;
using TelneTra.Helpers;
using System.Globalization;
using System.Windows.Input;
using System.Linq;
using Newtonsoft.Json;

namespace TelneTra.ViewModels
{
    public class BaseViewModel : ExtendedBindableObject
    {
        /// <summary>
        /// Setters assign these backing fields, but the storage-backed getters read secure storage
        /// rather than the fields, so each field holds only the last value set through this
        /// instance.
        /// </summary>
        private bool _showActivityIndicator;

        private bool _hasMultipleAccounts;

        private string _customerName;

        private string _customerNameDashboard;

        private string _username;

        private string _oid;

        private string _ebppAcceptTerms;

        private string _emailAddress;

        private string _authProvider;

        private UserInfo _selectedAccount;

        private ObservableCollection<UserInfo> _customerAccounts;


        #region Service References
        /// <summary>
        /// These are resolved once in the constructor and shared by every derived view model.
        /// </summary>
        protected readonly INavigationService navigationService;

        protected readonly IDialogService dialogService;

        protected readonly IPaymentService paymentService;

        protected readonly IDigitalBillService digitalBillService;

        protected readonly ICustomerAccountService customerAccountService;

        #endregion

        #region View Operations Properties
        /// <summary>
        /// Bound to a busy spinner; the setter raises the notification on every assignment, even
        /// when the value has not changed.
        /// </summary>
        public bool ShowActivityIndicator
        {
            get
            {
                return _showActivityIndicator;
            }

            set
            {
                _showActivityIndicator = value;
                RaisePropertyChanged(() => ShowActivityIndicator);
            }
        }
        #endregion

        #region User Operation Properties
        public bool HasMultipleAccounts
        {
            get
            {
                // This is recomputed from the stored accounts on every read, so storage decides
                // the result: two or more stored accounts give true, and one or none give false.
                _hasMultipleAccounts = CustomerAccounts != null && CustomerAccounts.Count > 1 ? true : false;
                return _hasMultipleAccounts;
            }

            set
            {
                _hasMultipleAccounts = value;
                RaisePropertyChanged(() => HasMultipleAccounts);
            }
        }


        public string CustomerName
        {
            get
            {
               // Each read blocks on the storage task's Result; logged-out reads never touch
               // storage.
               if(App.IsUserLoggedIn)
               {
                    return SecureStorageHelper.GetKey(StorageKey.CustomerName).Result;
                }
                else
                {
                    return string.Empty;
                }
                
            }

            set
            {
                _customerName = value;
                // The field and storage are both written before the notification, so a bound view
                // that re-reads in response gets the new value from storage.
                SecureStorageHelper.SetKey(StorageKey.CustomerName, _customerName);
                RaisePropertyChanged(() => CustomerName);
            }
        }

        public string CustomerNameDashboard
        {
            get
            {
               if(App.IsUserLoggedIn)
               {
                    return SecureStorageHelper.GetKey(StorageKey.CustomerNameDashboard).Result;
                }
                else
                {
                    return string.Empty;
                }
                
            }

            set
            {
                _customerNameDashboard = value;
                SecureStorageHelper.SetKey(StorageKey.CustomerNameDashboard, _customerNameDashboard);
                RaisePropertyChanged(() => CustomerNameDashboard);
            }
        }

        public string Username
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    return SecureStorageHelper.GetKey(StorageKey.Username).Result;
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                _username = value;
                SecureStorageHelper.SetKey(StorageKey.Username, _username);
                RaisePropertyChanged(() => Username);
            }
        }

        public string EmailAddress
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    return SecureStorageHelper.GetKey(StorageKey.EmailAddress).Result;
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                _emailAddress = value;
                SecureStorageHelper.SetKey(StorageKey.EmailAddress, _emailAddress);
                RaisePropertyChanged(() => EmailAddress);
            }
        }

        /// <summary>
        /// An empty result means terms acceptance has not been recorded; BasePayNow relies on this
        /// to decide whether to call SetEbppAcceptTerms.
        /// </summary>
        public string EbppAcceptTerms
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    // The key's presence is checked first, so a missing key yields an empty string
                    // rather than whatever GetKey returns for an absent key.
                    if (SecureStorageHelper.HasKey(StorageKey.EbppAcceptTerms).Result)
                    {
                        return SecureStorageHelper.GetKey(StorageKey.EbppAcceptTerms).Result;
                    }
                    else
                    {
                        return string.Empty;
                    }                   
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                _ebppAcceptTerms = value;
                SecureStorageHelper.SetKey(StorageKey.EbppAcceptTerms, _ebppAcceptTerms);
                RaisePropertyChanged(() => EbppAcceptTerms);
            }
        }


        public string OID
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    return SecureStorageHelper.GetKey(StorageKey.OID).Result;
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                _oid = value;
                SecureStorageHelper.SetKey(StorageKey.OID, _oid);
                RaisePropertyChanged(() => OID);
            }
        }

        public string AuthenticationProvider
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    return SecureStorageHelper.GetKey(StorageKey.AuthProvider).Result;
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                _authProvider = value;
                SecureStorageHelper.SetKey(StorageKey.AuthProvider, _authProvider);
                RaisePropertyChanged(() => AuthenticationProvider);
            }
        }

        /// <summary>
        /// When logged out this returns a fresh empty UserInfo rather than null, while the
        /// logged-in read can return null when nothing is stored.
        /// </summary>
        public UserInfo SelectedAccount
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    // Deserialized from storage on every read, so each read returns a new object
                    // and edits to it are lost unless assigned back; null when none is stored.
                    return JsonConvert.DeserializeObject<UserInfo>(SecureStorageHelper.GetKey(StorageKey.SelectedAccount).Result ?? string.Empty);
                }
                else
                {
                    return new UserInfo();
                }
            }

            set
            {
                _selectedAccount = value;
                // The account is stored as JSON; the getter deserializes it again, so the stored
                // copy is the only shared state.
                SecureStorageHelper.SetKey(StorageKey.SelectedAccount, JsonConvert.SerializeObject(_selectedAccount));

                RaisePropertyChanged(() => SelectedAccount);
                // These three properties derive from SelectedAccount and have no setters of their
                // own, so the notifications must be raised here for bound views to refresh.
                RaisePropertyChanged(() => FormattedSelectedCustomerAddress);
                RaisePropertyChanged(() => FormattedSelectedContractAccount);
                RaisePropertyChanged(() => DispatchControl);
            }
        }

        public string FormattedSelectedCustomerAddress
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    // This depends on a stored selected account; a null deserialized value makes
                    // the property access throw.
                    return SelectedAccount.FormattedCustomerAddress;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string FormattedSelectedContractAccount
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    // Each SelectedAccount access deserializes storage again, so this check alone
                    // can parse the stored JSON up to three times.
                    if (SelectedAccount != null && !string.IsNullOrEmpty(SelectedAccount.FormattedContractAccount) && !string.IsNullOrWhiteSpace(SelectedAccount.FormattedContractAccount))
                    {
                        return SelectedAccount.FormattedContractAccount;
                    }
                    else
                    {
                        // No exception is thrown here; a NullReferenceException is only created so
                        // App Center can record the missing value, together with the user's name,
                        // username, email and raw stored account JSON.
                        NullReferenceException ex = new NullReferenceException();
                        var selectedAccountJson = SecureStorageHelper.GetKey(StorageKey.SelectedAccount).Result;
                        var properties = new Dictionary<string, string> { { "CustomerName", CustomerName }, { "UserName", Username }, { "EmailAddress", EmailAddress },{ "SelectedAccount", selectedAccountJson } };
                        Crashes.TrackError(ex, properties);

                        // Because this getter runs on every binding read, each read that finds no
                        // contract account reports another tracked error.
                        return string.Empty;


                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public ObservableCollection<UserInfo> CustomerAccounts
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    // Every read returns a new deserialized collection, so adding to or removing
                    // from it does not change storage unless the collection is assigned back
                    // through the setter.
                    var json = SecureStorageHelper.GetKey(StorageKey.Accounts).Result;

                    if (!string.IsNullOrEmpty(json))
                    {
                        return JsonConvert.DeserializeObject<ObservableCollection<UserInfo>>(json);
                    }
                    else
                    {
                        // Missing or empty stored JSON gives an empty collection, never null.
                        return new ObservableCollection<UserInfo>();
                    }
                }
                else
                {
                    return new ObservableCollection<UserInfo>();
                }
            }

            set
            {
                _customerAccounts = value;
                // The whole collection is serialized into a single storage key, replacing the
                // previous list.
                SecureStorageHelper.SetKey(StorageKey.Accounts, JsonConvert.SerializeObject(_customerAccounts));
                RaisePropertyChanged(() => CustomerAccounts);
            }
        }

        public string DispatchControl
        {
            get
            {
                if (App.IsUserLoggedIn)
                {
                    // This needs both a stored account and its BillingInformation; either being
                    // null makes the getter throw.
                    return SelectedAccount.BillingInformation.DispatchControl;
                    
                }
                else
                {
                    return string.Empty;
                }
            }
        }


        #endregion

        #region Operation Commands

        public Command SignoutCommand { get; set; }




        #endregion



        // Services
        public BaseViewModel()
        {
            navigationService = ViewModelLocator.Resolve<INavigationService>();
            dialogService = ViewModelLocator.Resolve<IDialogService>();
            paymentService = ViewModelLocator.Resolve<IPaymentService>();
            digitalBillService = ViewModelLocator.Resolve<IDigitalBillService>();
            customerAccountService = ViewModelLocator.Resolve<ICustomerAccountService>();
        }

        /// <summary>
        /// Derived view models override this to use the object passed when they are navigated to;
        /// the base version just returns an already completed task.
        /// </summary>
        public virtual Task InitializeAsync(object navigationData)
        {
            return Task.FromResult(false);
        }

        public Task Signout()
        {
            // All stored session keys are removed together with the token information; afterwards
            // App.IsUserLoggedIn is false, so every user property returns its logged-out default.
            SecureStorageHelper.DeleteKey(StorageKey.PKCE);
            SecureStorageHelper.DeleteKey(StorageKey.AuthorizationCode);
            SecureStorageHelper.DeleteKey(StorageKey.CustomerName);
            SecureStorageHelper.DeleteKey(StorageKey.CustomerNameDashboard);
            SecureStorageHelper.DeleteKey(StorageKey.Username);
            SecureStorageHelper.DeleteKey(StorageKey.OID);
            SecureStorageHelper.DeleteKey(StorageKey.EmailAddress);
            SecureStorageHelper.DeleteKey(StorageKey.AuthProvider);
            SecureStorageHelper.DeleteKey(StorageKey.SelectedAccount);
            SecureStorageHelper.DeleteKey(StorageKey.Accounts);
            SecureStorageHelper.DeleteKey(StorageKey.LegitCodeEntered);
            SecureStorageHelper.DeleteKey(StorageKey.LastOpenedOn);
            SecureStorageHelper.DeleteKey(StorageKey.EbppAcceptTerms);
            SecureStorageHelper.DeleteKey(StorageKey.OktaPremiseIdCallMade);
            OpenIDHelper.DeleteTokenInformation();
            App.IsUserLoggedIn = false;

            // The work is synchronous, so an already completed task is returned to keep an
            // awaitable signature.
            return Task.FromResult(0);
        }

        public async Task SignInIfTokenExpired()
        {
            // A missing or empty access token is treated as an expired session; a token that is
            // present is not inspected further.
            if (string.IsNullOrEmpty(await SecureStorageHelper.GetKey(StorageKey.AccessToken)))
            {
                // Signing out first clears the logged-in flag, so the unauthenticated dashboard
                // and the menu refresh see the logged-out state.
                await Signout();
                await navigationService.SetMasterDetailAsync(ViewName.DashboardUnauthView);
                await navigationService.NavigateToDetailAsync(ViewName.DashboardUnauthView);
                RefreshMenu();
            }
        }

        /// <summary>
        /// This broadcasts a message with no payload; any subscriber to RefreshMenuMessage rebuilds
        /// its menu.
        /// </summary>
        public void RefreshMenu()
        {
            LanlavikMessenger.Send(new RefreshMenuMessage());
        }

        /// <summary>
        /// This works like RefreshMenu, but it signals that bill summary views should rebind.
        /// </summary>
        public void BindBillSummary()
        {
            LanlavikMessenger.Send(new RefreshBillSummaryMessage());
        }

        /// <summary>
        /// The fetched account list is persisted through the CustomerAccounts setter. The selected
        /// account is then re-read from storage and assigned back, which raises notifications for
        /// it and its derived properties. The selected account stays the stored copy; it is not
        /// replaced with the matching entry from the fetched list.
        /// </summary>
        public async Task RefreshAccountSummary()
        {
            var accountInfo = await ViewModelLocator.Resolve<ICustomerAccountService>().GetUserInformation();

            CustomerAccounts = new ObservableCollection<UserInfo>(accountInfo.UserInfoList);

            var tempUserInfo = JsonConvert.DeserializeObject<UserInfo>(await SecureStorageHelper.GetKey(StorageKey.SelectedAccount));

            SelectedAccount = tempUserInfo;
        }

        /// <summary>
        /// The dashboard variant follows the login flag. The navigation calls are not awaited, so
        /// RefreshMenu sends its message while navigation may still be in progress.
        /// </summary>
        public void ToDashboard()
        {
            if (App.IsUserLoggedIn)
            {
                navigationService.SetMasterDetailAsync(ViewName.DashboardView);
                navigationService.NavigateToDetailAsync(ViewName.DashboardView);
            }
            else
            {
                navigationService.SetMasterDetailAsync(ViewName.DashboardUnauthView);
                navigationService.NavigateToDetailAsync(ViewName.DashboardUnauthView);
            }



            RefreshMenu();
        }

        /// <summary>
        /// This is async void, so callers cannot await it, and an exception thrown during
        /// navigation does not reach the caller.
        /// </summary>
        public async void ToFeedback()
        {
            await navigationService.NavigateToAsync<FeedbackViewModel>();
        }

        public async void ToPaperless()
        {
            await navigationService.NavigateToAsync<PaperlessEnrollViewModel>();
        }

        /// <summary>
        /// The store link is chosen by runtime platform. On any other platform url stays empty, and
        /// constructing the Uri throws UriFormatException.
        /// </summary>
        public void ToAppStore()
        {
            var url = string.Empty;
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    url = "https://play.google.com/store/apps/details?id=com.example.mobile.android";
                    break;
                case Device.iOS:
                    url = "https://itunes.apple.com/us/app/example-mobile/id0000000000?ls=1&mt=8";
                    break;
            }
            Device.OpenUri(new Uri(url));
        }

        public async Task InterceptPaymentFeedback()
        {
            // Nothing happens unless the stored intercept flag says the prompt is still visible.
            if (await InterceptHelper.GetPaymentFeedbackInterceptVisibility())
            {
                int paymentCount = 0;
                if (App.IsUserLoggedIn)
                {
                    // A logged-in user without a contract account counts as zero payments, so the
                    // prompt cannot appear for them.
                    if (SelectedAccount != null && SelectedAccount.AccountInformation != null && !string.IsNullOrEmpty(SelectedAccount.AccountInformation.ContractAccount))
                    {
                        paymentCount = await InterceptHelper.GetAuthOneTimePaymentCount(SelectedAccount.AccountInformation.ContractAccount);
                    }
                    else
                    {
                        paymentCount = 0;
                    }
                }
                else
                {
                    paymentCount = await InterceptHelper.GetGuestOneTimePaymentCount();
                }
                // The prompt fires only at exactly two one-time payments: a count of 1 or 3 shows
                // nothing.
                if (paymentCount == 2)
                {
                    var positiveExperience = await dialogService.ShowAlertAsync("Tell us what you think!", "Do you like this app?", "Yes", "No");

                    var shareYourThoughsMessage = positiveExperience ? "Would you like to rate this app?" : "Will you share your thoughts on how we can improve?";

                    var showLeaveFeedback = await dialogService.ShowAlertAsync(string.Empty, shareYourThoughsMessage, "Yes", "No");
                    // The first answer chooses the follow-up wording, and the second decides the
                    // route: Yes then Yes opens the app store, No then Yes opens feedback, and a
                    // No to the follow-up only dismisses.
                    if (showLeaveFeedback && positiveExperience)
                    {
                        GoogleAnalytics.Current.Tracker.SendEvent("FeedbackIntercept", "To App Store");
                        ToAppStore();
                    }
                    else if (showLeaveFeedback && !positiveExperience)
                    {
                        GoogleAnalytics.Current.Tracker.SendEvent("FeedbackIntercept", "To feedback");
                        ToFeedback();
                    }
                    // The flag is removed whatever the user answered, so once it has been shown,
                    // the prompt does not return unless the flag is set again.
                    InterceptHelper.RemovePaymentFeedbackInterceptVisibility();
                }
            }
        }


        public async Task InterceptGoPaperlessSuggestion()
        {
            if (App.IsUserLoggedIn)
            {
                // The suggestion needs a contract account and a non-empty dispatch control that
                // differs from "ZE00"; guests and accounts missing billing information are
                // skipped.
                if (SelectedAccount != null
                && SelectedAccount.AccountInformation != null
                && SelectedAccount.BillingInformation != null
                && !string.IsNullOrEmpty(SelectedAccount.AccountInformation.ContractAccount)
                && !string.IsNullOrEmpty(SelectedAccount.BillingInformation.DispatchControl)
                && SelectedAccount.BillingInformation.DispatchControl != "ZE00")
                {
                    if (await InterceptHelper.GetAuthPaymentPaperlessInterceptVisibility(SelectedAccount.AccountInformation.ContractAccount))
                    {
                        var paymentCount = await InterceptHelper.GetAuthOneTimePaymentCount(SelectedAccount.AccountInformation.ContractAccount);
                        // The suggestion triggers only at exactly four one-time payments on this
                        // contract account.
                        if (paymentCount == 4)
                        {
                            GoogleAnalytics.Current.Tracker.SendEvent("PaperlessIntercept", "User going to Paperless Intercept page");
                            ToPaperless();
                            // The flag is cleared per contract account, so other accounts can
                            // still see the suggestion. ToPaperless is not awaited, so the removal
                            // runs without waiting for navigation.
                            InterceptHelper.RemoveAuthPaymentPaperlessInterceptVisibility(SelectedAccount.AccountInformation.ContractAccount);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The digital bill link is hidden when IsPV is exactly the string "true", or when the
        /// invoice covers more than one bill period. Null bill details or periods leave it shown.
        /// </summary>
        public bool ShowViewDigitalBill(InvoiceItem invoiceItem, Invoice invoice)
        {
            if (invoiceItem.IsPV == "true" || (invoice.InvoiceBillDetails != null && invoice.InvoiceBillDetails.BillPeriods != null && invoice.InvoiceBillDetails.BillPeriods.Count > 1))
            {
                return false;
            }
            return true;
        }

        public async Task DownloadPDF(InvoiceItem invoiceItem)
        {
            try
            {
                // The issue date is parsed with the invariant culture and sent as both start and end
                // of a single-day range.
                var date = DateTime.Parse(invoiceItem.IssueDate, CultureInfo.InvariantCulture).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
                // This needs a stored selected account with AccountInformation; otherwise the
                // property access throws and control passes to the catch below.
                BillPdfResponse response = await digitalBillService.GetBillPdfUrl(SelectedAccount.AccountInformation.ContractAccount, invoiceItem.InvoiceNumber, date, date);
                // When the service returns no URL, nothing happens and the user gets no feedback.
                if (response != null && !string.IsNullOrEmpty(response.URL))
                {
                    Device.OpenUri(new Uri(response.URL));
                }
            }
            catch
            {
                // Every failure is routed here, including date parse errors and service errors.
                // The user is signed out only if the access token is empty; otherwise the
                // exception is dropped silently.
                await SignInIfTokenExpired();
            }
        }


        public void SetToolTipProperties(List<ChargeItem> items, ICommand toolTipHelpCommand)
        {
            foreach (var item in items)
            {
                // Items with an empty ToolTipType are left untouched, so any tooltip values they
                // already had remain.
                if (!String.IsNullOrEmpty(item.ToolTipType))
                {
                    item.HasToolTip = true;
                    // The tooltip text is the ToolTipType value itself; no lookup is made.
                    item.ToolTipText = item.ToolTipType;
                    item.CommandType = toolTipHelpCommand;
                }
            }

        }

        /// <summary>
        /// Cash-only accounts go to the page that refuses payment; other logged-in users record
        /// terms acceptance if none is stored, then open payment details; guests go to the
        /// unauthenticated verification flow.
        /// </summary>
        public async void BasePayNow()
        {
            if (App.IsUserLoggedIn)
            {
                if (IsCashOnlyCustomer() == true)
                {
                    await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
                }
                else
                {
                    // SetEbppAcceptTerms is awaited before navigating, so the stored acceptance
                    // value is set, or reset after a failure, before the payment page opens.
                    if (string.IsNullOrEmpty(EbppAcceptTerms))
                    {
                        await SetEbppAcceptTerms();
                    }
                    await navigationService.NavigateToAsync<NativePaymentDetailsViewModel>();
                }

            }
            else
            {
                await navigationService.NavigateToAsync<PaymentUnauthenticatedVerifyViewModel>();
            }


        }

        public async Task SetEbppAcceptTerms()
        {
            try
            {
                // The timestamp is stored through the property setter before the service call, so
                // the local value exists even while the update is pending.
                EbppAcceptTerms = DateTime.Now.ToString("yyyyMMddHHmmssZ");
                await customerAccountService.UpdateAcceptTerms(EbppAcceptTerms);
            }
            catch (Exception ex)
            {
                // Resetting to empty on failure means the next BasePayNow tries the acceptance
                // update again.
                EbppAcceptTerms = string.Empty;
                Crashes.TrackError(ex);
            }
        }

        public bool IsCashOnlyCustomer()
        {
            bool isCashOnlyCustomer = false;

            // Each flag is text converted with Convert.ToBoolean. Empty text means the method is
            // accepted; text other than true or false, in any casing, throws FormatException.
            var doNotAcceptCC = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCC) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCC) : false;
            var doNotAcceptACH = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptACH) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptACH) : false;
            var doNotAcceptCheck = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCheck) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCheck) : false;

            // An account is cash-only when cards are refused and at least one of bank transfer or
            // check is also refused. For example, CC "true", ACH "false" and Check "true" gives
            // true, while CC "false" with both others "true" gives false.
            if ((doNotAcceptCC == true && (doNotAcceptACH || doNotAcceptCheck)))
            {
                isCashOnlyCustomer = true;
            }

            return isCashOnlyCustomer;

        }

        public PaymentRestrictionType GetPaymentRestrictionType()
        {
            PaymentRestrictionType paymentRestrictionType;

            var doNotAcceptCC = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCC) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCC) : false;
            var doNotAcceptACH = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptACH) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptACH) : false;
            var doNotAcceptCheck = !string.IsNullOrEmpty(SelectedAccount.AccountInformation.DoNotAcceptCheck) ? Convert.ToBoolean(SelectedAccount.AccountInformation.DoNotAcceptCheck) : false;

            // The first test matches IsCashOnlyCustomer. After that, only the first refused method
            // in the order card, ACH, check is reported: ACH and check both refused with cards
            // allowed gives CannotUseACH.
            if ((doNotAcceptCC == true && (doNotAcceptACH || doNotAcceptCheck)))
            {
                paymentRestrictionType = PaymentRestrictionType.OnlyCash;
            }
            else if (doNotAcceptCC == true)
            {
                paymentRestrictionType = PaymentRestrictionType.CannotUseCreditCard;
            }
            else if (doNotAcceptACH == true)
            {
                paymentRestrictionType = PaymentRestrictionType.CannotUseACH;
            }
            else if (doNotAcceptCheck == true)
            {
                paymentRestrictionType = PaymentRestrictionType.CannotUseCheck;
            }
            else
            {
                paymentRestrictionType = PaymentRestrictionType.NoRestrictions;
            }

            return paymentRestrictionType;
        }



        public async Task<bool> AreAnyPaymentsPending()
        {
            bool isPendingPaymentsScheduled = false;

            var pendingPaymentsResponse = await paymentService.GetPendingPayments(SelectedAccount.AccountInformation.ContractAccount);

            // The count arrives as text. Empty means no pending payments, and non-numeric text
            // makes Convert.ToInt32 throw.
            if (!string.IsNullOrEmpty(pendingPaymentsResponse.PendingPaymentsCount) && Convert.ToInt32(pendingPaymentsResponse.PendingPaymentsCount) > 0)
            {
                isPendingPaymentsScheduled = true;
            }

            return isPendingPaymentsScheduled;
        }


        public async Task<ScheduledPendingPayments> GetScheduledPendingPayments()
        {
            // The raw response is returned along with the flags, so callers can still show the
            // full pending list when both flags are false.
            ScheduledPendingPayments scheduledPendingPayments = new ScheduledPendingPayments();

            var pendingPaymentsResponse = await paymentService.GetPendingPayments(SelectedAccount.AccountInformation.ContractAccount);
            scheduledPendingPayments.PendingPaymentsResponse = pendingPaymentsResponse;

            if (!string.IsNullOrEmpty(pendingPaymentsResponse.PendingPaymentsCount) && Convert.ToInt32(pendingPaymentsResponse.PendingPaymentsCount) > 0)
            {
                // Statuses are lowercased and compared with four constants; payments with any
                // other status are ignored, and the remainder are ordered by PaymentDate.
                var paymentHistories = pendingPaymentsResponse.PaymentHistory.PendingPayments.Where(x => x.PaymentStatus.ToLower() == Constants.PendingPaymentScheduled ||
                                                                          x.PaymentStatus.ToLower() == Constants.PendingPaymentAuthorized ||
                                                                          x.PaymentStatus.ToLower() == Constants.PendingPaymentApproved ||
                                                                          x.PaymentStatus.ToLower() == Constants.PendingPayment).OrderBy(x => x.PaymentDate).ToList();

                // Payment dates are matched as text against today's date formatted as
                // month/day/year. Every non-matching date, including a past one, lands in
                // futurePayments.
                var todaysPayments = paymentHistories.Where(x => x.PaymentDate == DateTime.Now.ToString("MM/dd/yyyy")).ToList();
                var futurePayments = paymentHistories.Where(x => x.PaymentDate != DateTime.Now.ToString("MM/dd/yyyy")).ToList();

                if (todaysPayments.Count > 0)
                {
                    scheduledPendingPayments.CurrentDatePaymentsExist = true;
                }

                if (futurePayments.Count > 0)
                {
                    // Future payments count only if at least one amount is not the exact text
                    // "0.00". For example, one payment today plus one future payment of "0.00"
                    // sets only CurrentDatePaymentsExist.
                    if (futurePayments.Where(x => x.PaymentAmount != "0.00").ToList().Count > 0)
                    {
                        scheduledPendingPayments.FutureDatedPaymentsExist = true;
                    }
                }
            }
            return scheduledPendingPayments;
        }

        public string GetAutoPayScheduleText(string autoPaySchedule, string autoNumberOfDays)
        {
            string autoPayText = string.Empty;

            if (!string.IsNullOrEmpty(autoPaySchedule))
            {
                // Input is normalised before matching, so " onDueDate " becomes "ONDUEDATE" and
                // yields "on my billing due date.".
                autoPaySchedule = autoPaySchedule.Trim().ToUpper();

                if (autoPaySchedule == "BILLARRIVES")
                {
                    autoPayText = "on the issue date.";

                }
                else if (autoPaySchedule == "ONDUEDATE")
                {
                    autoPayText = "on my billing due date.";
                }
                else if (autoPaySchedule == "BEFOREDUEDATE")
                {
                    if (!string.IsNullOrEmpty(autoNumberOfDays) && !string.IsNullOrEmpty(autoNumberOfDays))
                    {
                        // Only the exact text "1" takes the singular form; "3" gives "3 days
                        // before the due date.". A missing day count, or an unrecognised schedule,
                        // returns an empty string.
                        if (autoNumberOfDays == "1")
                        {
                            autoPayText = autoNumberOfDays + " day before the due date.";
                        }
                        else
                        {
                            autoPayText = autoNumberOfDays + " days before the due date.";
                        }

                    }
                }

            }

            return autoPayText;

        }

        public async Task<ObservableCollection<PaymentListViewItem>> GetPaymentProfiles()
        {
            ObservableCollection<PaymentListViewItem> paymentMethods = new ObservableCollection<PaymentListViewItem>();

            // Profiles are fetched for the stored username. A null response or an empty list
            // yields an empty collection.
            var paymentProfile = await paymentService.GetPaymentProfiles(Username);

            if (paymentProfile != null && paymentProfile.PayProfileList != null && paymentProfile.PayProfileList.Count > 0)
            {

                foreach (var payment in paymentProfile.PayProfileList)
                {
                    var paymentDetails = new PaymentListViewItem();

                    var maskedPayAccountNumber = payment.MaskedPayAccountNumber;

                    paymentDetails.PaymentProfileId = payment.PaymentProfileId;
                    paymentDetails.PaymentIdEncrypted = payment.PaymentIdEncrypted;
                    paymentDetails.ProfileName = payment.ProfileName;
                    paymentDetails.AccountType = payment.AccountType;
                    paymentDetails.CardType = payment.CardType;
                    paymentDetails.MaskedPayAccountNumber = maskedPayAccountNumber;
                    paymentDetails.DateAdded = payment.DateAdded;

                    if (!string.IsNullOrEmpty(payment.ExpirationDate))
                    {
                        // The expiration is expected as four characters in month-year form, so
                        // "0825" displays as "Exp" on one line and "08/25" on the next. A value
                        // shorter than two characters makes Remove throw.
                        paymentDetails.ExpirationDate = "Exp\n" + payment.ExpirationDate.Remove(2) + "/" + payment.ExpirationDate.Substring(2);

                        var expirationDate = DateTime.ParseExact(payment.ExpirationDate, "MMyy", CultureInfo.InvariantCulture);
                        // The comparison point is midnight at the start of the card's last
                        // month-day, and the warning window opens one month earlier: for "0825",
                        // that means the 31st of August and the 31st of July.
                        var expirationDayEnd = new DateTime(expirationDate.Year, expirationDate.Month, DateTime.DaysInMonth(expirationDate.Year, expirationDate.Month));
                        var warningDate = expirationDayEnd.AddMonths(-1);

                        if (DateTime.Now > expirationDayEnd)
                        {
                            paymentDetails.ShowExpirationError = true;
                            paymentDetails.ExpirationDateStyle = (Color)Application.Current.Resources["colorError"];
                        }
                        else if (DateTime.Now > warningDate)
                        {
                            // The warning state sets only the flag and leaves ExpirationDateStyle
                            // unchanged, unlike the error and normal branches, which both assign a
                            // color resource.
                            paymentDetails.ShowExpirationWarning = true;
                        }
                        else
                        {
                            paymentDetails.ExpirationDateStyle = (Color)Application.Current.Resources["colorLanlavikBrown"];
                        }
                    }

                    // The last four characters of the masked number form the suffix; a masked
                    // number shorter than four characters makes Substring throw.
                    var descriptionSuffix = maskedPayAccountNumber.Substring((maskedPayAccountNumber.Length - 4));

                    paymentDetails.FormattedDescription = $"Ending in {descriptionSuffix}";

                    // Names longer than 16 characters are cut to their first 16 and get "..."
                    // added, so a 20-character name shows 16 characters, then the ellipsis, then
                    // the "Ending in" line.
                    if (payment.ProfileName.Length > 16)
                    {
                        paymentDetails.FormattedPaymentMethodDescription = $"{payment.ProfileName.Substring(0, 16)}...\nEnding in {descriptionSuffix}";
                    }
                    else
                    {
                        paymentDetails.FormattedPaymentMethodDescription = $"{payment.ProfileName}\nEnding in {descriptionSuffix}";
                    }

                    // Icons come from app resources by name; a card type other than Visa,
                    // Mastercard or Discover, or any account type other than CC or ACH, leaves
                    // PaymentIcon unset.
                    if (payment.AccountType.Trim().ToUpper() == "CC")
                    {
                        if (payment.CardType.Trim().ToUpper() == "VISA")
                        {
                            paymentDetails.PaymentIcon = (Application.Current.Resources["Visa"]).ToString();
                        }
                        else if (payment.CardType.Trim().ToUpper() == "MASTERCARD")
                        {
                            paymentDetails.PaymentIcon = (Application.Current.Resources["Mastercard"]).ToString();
                        }
                        else if (payment.CardType.Trim().ToUpper() == "DISCOVER")
                        {
                            paymentDetails.PaymentIcon = (Application.Current.Resources["Discover"]).ToString();
                        }
                    }
                    else if (payment.AccountType.Trim().ToUpper() == "ACH")
                    {
                        paymentDetails.PaymentIcon = (Application.Current.Resources["Bank"]).ToString();
                    }
                    paymentMethods.Add(paymentDetails);
                }
            }

            // The result is sorted newest DateAdded first, with ties broken by AccountType
            // descending, so "CC" entries come before "ACH".
            return
                new ObservableCollection<PaymentListViewItem>(
                    paymentMethods.OrderByDescending(x => x.DateAdded).ThenByDescending(x => x.AccountType).ToList());
        }

    }
}
