/*
 * Offers paperless billing for the selected account. EnrollPaperless skips the service call when
 * the account's dispatch control is already "ZE00". Otherwise it updates the account through the
 * digital bill service, records an analytics event, and updates that account in a fresh copy of
 * CustomerAccounts. It then reassigns the collection and SelectedAccount and refreshes the menu.
 * Both cases then go to the confirmation page, and any exception leads to the paperless error
 * page.
 */
using TelneTra.Models;
using TelneTra.Services;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaperlessEnrollViewModel : BaseViewModel
    {
        private ICustomerAccountService _customerAccountService;
        private IDigitalBillService _digitalBillService;
        private ViewName _navigateToView;
        private bool _isBusy;

        public string TimeStamp
        {
            // Uses local time on every read. "Z" is not a custom format specifier, so it is
            // appended literally after the seconds.
            get { return System.DateTime.Now.ToString("yyyyMMddHHmmssZ"); }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public Command ChangeEmailCommand
        {
            get { return new Command(() => ChangeEmail()); }
        }

        public Command EnrollPaperlessCommand
        {
            get { return new Command(async () => await EnrollPaperless()); }
        }

        public Command SkipPaperlessCommand
        {
            get { return new Command(async () => await SkipPaperless()); }
        }

        public PaperlessEnrollViewModel(ICustomerAccountService customerAccountService, IDigitalBillService digitalBillService)
        {
            _customerAccountService = customerAccountService;
            _digitalBillService = digitalBillService;
        }

        private void ChangeEmail()
        {
            Device.OpenUri(new System.Uri(Constants.MyAccountUrl + "manage/user/emailaddresses/"));
        }

        private async Task EnrollPaperless()
        {
            IsBusy = true;

            try
            {
                // An account already at "ZE00" goes straight to the confirmation page without
                // calling the service.
                if (SelectedAccount.BillingInformation.DispatchControl != "ZE00")
                {
                    string ContractAccount = SelectedAccount.AccountInformation.ContractAccount;
                    await _digitalBillService.UpdatePaperless("ZE00", SelectedAccount.AccountInformation.ContractAccount);
                    Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("Paperless Billing-Splash Page", "User enrolled in paperless billing.");
                    // The list is rebuilt into a new ObservableCollection and assigned to
                    // CustomerAccounts, so the collection property itself changes rather than
                    // being edited in place.
                    var customerAccountsCopy = CustomerAccounts.ToList<UserInfo>();
                    // Found by the contract account captured before the service call, the same one
                    // that was sent to UpdatePaperless.
                    var customerAccountToUpdate = customerAccountsCopy.FirstOrDefault(x => x.AccountInformation.ContractAccount == ContractAccount);
                    customerAccountToUpdate.BillingInformation.DispatchControl = "ZE00";
                    customerAccountToUpdate.BillingInformation.EBillEnrolled = "true";
                    CustomerAccounts = new System.Collections.ObjectModel.ObservableCollection<UserInfo>(customerAccountsCopy);
                    SelectedAccount = customerAccountToUpdate;
                    RefreshMenu();
                }
                await navigationService.NavigateToAsync<PaperlessConfirmationViewModel>();
            }
            catch (System.Exception)
            {
                await navigationService.NavigateToAsync<PaperlessErrorViewModel>();
            }

            // Runs after either navigation, success or error.
            IsBusy = false;
        }

        private async Task SkipPaperless()
        {
            await navigationService.NavigateToAsync<BillSummaryViewModel>();
        }

    }
}
