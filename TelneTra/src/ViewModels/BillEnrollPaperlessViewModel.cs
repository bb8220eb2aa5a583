/*
 * Asks the user to enroll in paperless billing before going on to a payment screen.
 * InitializeAsync records which payment view to continue to. Enrolling and skipping both record
 * accepted terms through the customer account service and store a timestamp in EbppAcceptTerms.
 * Both then reset the master detail page to Billing Summary and push the chosen payment view
 * through PaymentSelection. Enrolling also sets the selected account's dispatch control to "ZE00"
 * on the server and copies that change into the local account list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.GoogleAnalytics;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class BillEnrollPaperlessViewModel : BaseViewModel
    {
        private ICustomerAccountService _customerAccountService;
        private IDigitalBillService _digitalBillService;
        private ViewName _navigateToView;

        /// <summary>
        /// Built from the local clock on every read: a four-digit year, then month, day, 24-hour
        /// hour, minute and second with two digits each, followed by a literal Z. Each read takes
        /// the clock again, so two reads in one method can differ.
        /// </summary>
        public string TimeStamp
        {
            get
            {
                return DateTime.Now.ToString("yyyyMMddHHmmssZ");
            }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                _isBusy = value;
                this.RaisePropertyChanged(() => IsBusy); ;
            }
        }

        /// <summary>
        /// Opens the email address page of the web account site, outside the app.
        /// </summary>
        public Command ChangeEmailCommand => new Command(() => ChangeEmail());

        public Command EnrollPaperlessCommand => new Command(async () => await EnrollPaperless());

        public Command SkipPaperlessCommand => new Command(async () => await SkipPaperless());

        public BillEnrollPaperlessViewModel(ICustomerAccountService customerAccountService, IDigitalBillService digitalBillService)
        {
            _customerAccountService = customerAccountService;
            _digitalBillService = digitalBillService;
        }

        public override Task InitializeAsync(object navigationData)
        {
            // The payment screen to continue to once the prompt is answered.
            if (navigationData is ViewName viewName)
            {
                _navigateToView = viewName;
            }
            return Task.FromResult(0);
        }

        private void ChangeEmail()
        {
            Device.OpenUri(new Uri(Constants.MyAccountUrl + "manage/user/emailaddresses/"));
        }

        private async Task EnrollPaperless()
        {
            IsBusy = true;
            try
            {
                // Enrollment runs only while no terms timestamp is stored; otherwise the command
                // only sets and clears IsBusy.
                if (string.IsNullOrEmpty(EbppAcceptTerms))
                {
                    // The server update is skipped when the account already holds "ZE00", but the
                    // terms are still recorded below.
                    if (SelectedAccount.BillingInformation.DispatchControl != "ZE00")
                    {
                        // The account number is captured before the call so the matching account
                        // can be found again after it.
                        var updateCASAccountNumber = SelectedAccount.AccountInformation.ContractAccount;
                        await _digitalBillService.UpdatePaperless("ZE00", SelectedAccount.AccountInformation.ContractAccount);
                        GoogleAnalytics.Current.Tracker.SendEvent("Paperless Billing", "User enrolled in paperless billing.");
                        // The account is changed inside a copied list, then CustomerAccounts and
                        // SelectedAccount are reassigned. Their setters run, so bound views see
                        // the new billing values before RefreshMenu.
                        var accounts = CustomerAccounts.ToList();
                        var userInfo = accounts.FirstOrDefault(x => x.AccountInformation.ContractAccount == updateCASAccountNumber);
                        userInfo.BillingInformation.DispatchControl = "ZE00";
                        userInfo.BillingInformation.EBillEnrolled = "true";
                        CustomerAccounts = new System.Collections.ObjectModel.ObservableCollection<UserInfo>(accounts);
                        SelectedAccount = userInfo;
                        RefreshMenu();
                    }

                    await _customerAccountService.UpdateAcceptTerms(TimeStamp);
                    EbppAcceptTerms = TimeStamp;

                    await dialogService.ShowAlertAsync("Thanks for enrolling in Paperless Billing.", "If you want to make changes, go to Billing Summary and select Paperless Billing.", "Continue");
                    // Billing Summary becomes the detail root first, so the payment view opened
                    // next sits on top of it.
                    await navigationService.SetMasterDetailAsync(ViewName.BillSummaryView);
                    await PaymentSelection(_navigateToView);
                }
            }
            catch (Exception)
            {
                // When the dialog result is true, the flow moves on as it would on success;
                // otherwise the user stays on this screen and can run the command again.
                bool option = await dialogService.ShowAlertAsync("Whoops! Something went wrong.", "You can try to enroll again or continue on to make a payment.", "Continue", "Retry");
                if (option)
                {
                    await navigationService.SetMasterDetailAsync(ViewName.BillSummaryView);
                    await PaymentSelection(_navigateToView);
                }
            }

            IsBusy = false;
        }

        private async Task SkipPaperless()
        {
            IsBusy = true;
            try
            {
                // If UpdateAcceptTerms fails, EbppAcceptTerms and the dialog are skipped, but the
                // navigation below still runs.
                await _customerAccountService.UpdateAcceptTerms(TimeStamp);
                EbppAcceptTerms = TimeStamp;
                await dialogService.ShowAlertAsync(string.Empty, "If you want to enroll later, go to Billing Summary and select Paperless Billing ", "Continue");
            }
            catch
            {
                //Continue
            }

            await navigationService.SetMasterDetailAsync(ViewName.BillSummaryView);
            await PaymentSelection(_navigateToView);
            IsBusy = false;
        }

        private async Task PaymentSelection(ViewName viewName)
        {
            // Both autopay views lead to the autopay screen; any value not listed falls back to
            // Billing Summary.
            switch (viewName)
            {
                case ViewName.PaymentAutopayView:
                case ViewName.PaymentAutopayScheduledView:
                    await navigationService.NavigateToAsync<PaymentAutopayViewModel>();
                    break;
                case ViewName.PaymentScheduledView:
                    await navigationService.NavigateToAsync<PaymentScheduledViewModel>();
                    break;
                case ViewName.PaymentWalletView:
                    await navigationService.NavigateToAsync<PaymentWalletViewModel>();
                    break;
                case ViewName.PaymentAuthenticatedView:
                    await navigationService.NavigateToAsync<PaymentAuthenticatedWebViewModel>();
                    break;
                default:
                    await navigationService.NavigateToAsync<BillSummaryViewModel>();
                    break;
            }
        }
    }
}
