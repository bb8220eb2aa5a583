/*
 * Lets the user turn paperless billing on or off for the selected account and shows its mailing
 * address. The constructor starts loading the address without awaiting it. It also sets the toggle
 * from the account's current dispatch control and subscribes to RefreshPaperlessBillingMessage to
 * set it again. ToggleSwitch sends the toggle's current state to the digital bill service and
 * copies it into the local account list. On failure it restores the state last read by
 * BindPaperlessBillingStatus.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class BillManagePaperlessViewModel : BaseViewModel
    {
        IDigitalBillService _digitalBillService;
        ICustomerAccountService _customerAccountService;

        private string _serviceAddress;
        public string ServiceAddress
        {
            get
            {
                return _serviceAddress;
            }
            set
            {
                _serviceAddress = value;
                this.RaisePropertyChanged(() => ServiceAddress);
            }
        }

        private bool _paperlessBillingEnabled;
        public bool PaperlessBillingEnabled
        {
            get
            {
                return _paperlessBillingEnabled;
            }
            set
            {
                _paperlessBillingEnabled = value;
                this.RaisePropertyChanged(() => PaperlessBillingEnabled);
                // The toggle label is derived from PaperlessBillingEnabled, so it is raised along
                // with it.
                this.RaisePropertyChanged(() => PaperlessBillingToggleText);
            }
        }

        /// <summary>
        /// The state the toggle returns to when an update fails. Only BindPaperlessBillingStatus
        /// sets it, so after a successful toggle it keeps the earlier state until the next refresh
        /// message.
        /// </summary>
        private bool originalPaperlessBillingStatus;

        public string PaperlessBillingToggleText
        {
            get
            {
                if (PaperlessBillingEnabled)
                {
                    return "Enrolled in Paperless Billing";
                }
                else
                {
                    return "Enroll in Paperless Billing";
                }
            }
        }

        public string MailingAddress
        {
            get
            {
                // Read from SelectedAccount on each get; this class raises no change notice for
                // it.
                return SelectedAccount.FormattedFullCustomerAddress;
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
                OnPropertyChanged("IsBusy");
                ToggleSwitchCommand.ChangeCanExecute();
            }
        }


        public Command ToggleSwitchCommand => new Command(async () => await ToggleSwitch());

        public Command ChangeEmailCommand => new Command(() => PaperlessWebPage());

        public Command ChangeMailingAddressCommand => new Command(() => MailingAddressWebPage());

        public BillManagePaperlessViewModel(IDigitalBillService digitalBillService, ICustomerAccountService customerAccountService)
        {
            _digitalBillService = digitalBillService;
            _customerAccountService = customerAccountService;
            GetCustomerAddress();
            BindPaperlessBillingStatus();
            LanlavikMessenger.Subscribe<RefreshPaperlessBillingMessage>(this, RefreshPaperlessBilling);
        }

        public async Task GetCustomerAddress()
        {
            try
            {
                // Any failure, including a null result, leaves ServiceAddress as it was.
                var addressServiceResult = await _customerAccountService.GetAddress(SelectedAccount.AccountInformation.ContractAccount);
                ServiceAddress = AddressHelper.FormatFullAddressWithLineBreak(addressServiceResult.MailingAddress);
            }
            catch (Exception)
            {
                // If API call fails gracefully fail 
            }
        }

        private void RefreshPaperlessBilling(object sender, RefreshPaperlessBillingMessage message)
        {
            BindPaperlessBillingStatus();
        }

        private void BindPaperlessBillingStatus()
        {
            // ToggleSwitch writes "ZE00" (paperless) or empty to DispatchControl.
            PaperlessBillingEnabled = DispatchControl == "ZE00";
            // Captured right after the status is read, so a failed toggle can restore it.
            originalPaperlessBillingStatus = PaperlessBillingEnabled;
        }

        private async Task ToggleSwitch()
        {
            IsBusy = true;
            // The values sent follow the current PaperlessBillingEnabled: "ZE00" and "true" when
            // it is on, an empty string and "false" when it is off.
            string dispatchControl = PaperlessBillingEnabled ? "ZE00" : string.Empty;
            string eBillStatus = PaperlessBillingEnabled ? "true" : "false";

            try
            {
                string updateCASAccountNumber = SelectedAccount.AccountInformation.ContractAccount;

                await _digitalBillService.UpdatePaperless(dispatchControl, updateCASAccountNumber);
                // The matching account is changed inside a copied list. CustomerAccounts and
                // SelectedAccount are then reassigned so their setters notify bound views before
                // RefreshMenu.
                var accounts = CustomerAccounts.ToList();
                var userInfo = accounts.FirstOrDefault(x => x.AccountInformation.ContractAccount == updateCASAccountNumber);
                userInfo.BillingInformation.DispatchControl = dispatchControl;
                userInfo.BillingInformation.EBillEnrolled = eBillStatus;
                CustomerAccounts = new System.Collections.ObjectModel.ObservableCollection<UserInfo>(accounts);
                SelectedAccount = userInfo;
                RefreshMenu();
                IsBusy = false;
            }
            catch (Exception)
            {
                // revert toggle
                PaperlessBillingEnabled = originalPaperlessBillingStatus;
                // Both the success and failure paths clear IsBusy, and the failure path clears it
                // before the awaited sign-in check.
                IsBusy = false;
                await SignInIfTokenExpired();
            }
        }

        private void PaperlessWebPage()
        {
            // Opens the email address page of the web account site, outside the app.
            Device.OpenUri(new Uri(Constants.MyAccountUrl + "manage/user/emailaddresses/"));
        }

        private void MailingAddressWebPage()
        {
            // Opens the account page of the same site, where the mailing address is changed.
            Device.OpenUri(new Uri(Constants.MyAccountUrl + "manage/user/account/"));
        }
    }
}
