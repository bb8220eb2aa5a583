/*
 * Lists the user's saved payment profiles so one can be picked for a payment, an autopay setup or
 * autopay edit, or a scheduled-payment edit. InitializeAsync reads the navigation data to set the
 * mode flags. GetPaymentMethods uses EditingScheduledPayment and AccountType to narrow the list to
 * one account type. Picking a row checks the account's payment restriction, then sends one of
 * three messenger messages with the chosen item and pops the page. Messenger subscriptions let
 * other parts of the app trigger a list reload or show an alert banner here.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

using System.Windows.Input;

using Xamarin.Forms;

using TelneTra.Models;

using System.Threading.Tasks;
using TelneTra.Helpers;
using TelneTra.Views;
using TelneTra.Services;

namespace TelneTra.ViewModels
{
    public class NativePaymentSelectPaymentMethodsViewModel : BaseViewModel
    {
        bool _showAlert = false;
        public bool ShowAlert
        {
            get => _showAlert;
            set
            {
                _showAlert = value;
                RaisePropertyChanged(() => ShowAlert);
            }
        }

        string _alertText;
        public string AlertText
        {
            get => _alertText;
            set
            {
                _alertText = value;
                RaisePropertyChanged(() => AlertText);
            }
        }

        ObservableCollection<PaymentListViewItem> _paymentMethods;
        public ObservableCollection<PaymentListViewItem> PaymentMethods
        {
            get => _paymentMethods;
            set
            {
                _paymentMethods = value;
                RaisePropertyChanged(() => PaymentMethods);
            }
        }

        bool _editingScheduledPayment;
        public bool EditingScheduledPayment
        {
            get => _editingScheduledPayment;
            set
            {
                _editingScheduledPayment = value;
                RaisePropertyChanged(() => EditingScheduledPayment);
            }
        }

        string _accountType;
        public string AccountType
        {
            get => _accountType;
            set
            {
                _accountType = value;
                RaisePropertyChanged(() => AccountType);
            }
        }

        string _cardType;
        public string CardType
        {
            get => _cardType;
            set
            {
                _cardType = value;
                RaisePropertyChanged(() => CardType);
            }
        }

        bool _hasPaymentMethods;
        public bool HasPaymentMethods
        {
            get => _hasPaymentMethods;
            set
            {
                _hasPaymentMethods = value;
                RaisePropertyChanged(() => HasPaymentMethods);
            }
        }

        bool _setupAutoPay;
        public bool SetupAutoPay
        {
            get => _setupAutoPay;
            set
            {
                _setupAutoPay = value;
                RaisePropertyChanged(() => SetupAutoPay);
            }
        }

        bool _editAutoPay;
        public bool EditAutoPay
        {
            get => _editAutoPay;
            set
            {
                _editAutoPay = value;
                RaisePropertyChanged(() => EditAutoPay);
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

        public ICommand ListViewItemSelected
        {
            get
            {
                return new Command<PaymentListViewItem>(async (x) =>
                {
                    await SelectedListItemClick(x);
                });
            }
        }

        public ICommand AddPaymentMethodCommand
        {
            get
            {
                return new Command(() =>
                {
                    AddPaymentMethod();
                });
            }
        }

        public ICommand EditPaymentMethodCommand
        {
            get
            {
                return new Command<PaymentListViewItem>((x) =>
                {
                    EditPaymentMethod(x);
                });
            }
        }

        /// <summary>
        /// Starts the first load without awaiting it, then subscribes to messages that reload the
        /// list or show an alert.
        /// </summary>
        public NativePaymentSelectPaymentMethodsViewModel()
        {
            GetPaymentMethods();

            LanlavikMessenger.Subscribe<RefreshPaymentMethodListMessage>(this, RefreshPaymentMethodList);
            LanlavikMessenger.Subscribe<ShowPaymentAlertMessage>(this, ShowPaymentAlert);
        }

        /// <summary>
        /// Rebuilds PaymentMethods from GetPaymentProfiles. The list is reset to an empty
        /// collection first, so it is never left holding stale rows.
        /// </summary>
        public async Task GetPaymentMethods()
        {
            IsBusy = true;
            PaymentMethods = new ObservableCollection<PaymentListViewItem>();
            try
            {
                var paymentProfiles = await GetPaymentProfiles();

                // HasPaymentMethods reflects all profiles, even when the list shown below is
                // narrowed to one account type.
                if (paymentProfiles.Count > 0)
                {
                    HasPaymentMethods = true;
                }
                else
                {
                    HasPaymentMethods = false;
                }

                // When editing a scheduled payment, only profiles of the payment's own type are
                // offered. If AccountType is neither "CC" nor "ACH", the list stays empty.
                if (EditingScheduledPayment)
                {
                    ObservableCollection<PaymentListViewItem> paymentProfileItems;
                    if (AccountType == "CC")
                    {
                        paymentProfileItems = new ObservableCollection<PaymentListViewItem>(paymentProfiles.Where(x => x.AccountType == "CC").ToList()); ;
                        PaymentMethods = paymentProfileItems;

                    }
                    else if (AccountType == "ACH")
                    {
                        ObservableCollection<PaymentListViewItem> achPaymentProfileItems = new ObservableCollection<PaymentListViewItem>(paymentProfiles.Where(x => x.AccountType == "ACH").ToList()); ;
                        PaymentMethods = achPaymentProfileItems;
                    }
                }
                else
                {
                    PaymentMethods = paymentProfiles;
                }
            }
            catch (Exception ex)
            {
                // A failed load leaves the empty collection set above in place and shows this
                // alert.
                await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
            }

            IsBusy = false;
        }

        /// <summary>
        /// Sets the mode flags from the navigation data. NativePaymentDetails selects
        /// scheduled-payment editing and leaves EditAutoPay untouched. AutoPaymentDetails selects
        /// autopay setup or edit and clears scheduled editing. Any other data changes nothing.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is NativePaymentDetails)
            {
                NativePaymentDetails paymentDetails = new NativePaymentDetails();
                paymentDetails = ((NativePaymentDetails)navigationData);

                SetupAutoPay = false;
                AccountType = paymentDetails.AccountType;
                EditingScheduledPayment = paymentDetails.EditingScheduledPayment;

            }
            else if (navigationData is AutoPaymentDetails)
            {
                AutoPaymentDetails autoPaymentDetails = new AutoPaymentDetails();
                autoPaymentDetails = ((AutoPaymentDetails)navigationData);

                EditAutoPay = autoPaymentDetails.EditAutoPay;
                SetupAutoPay = autoPaymentDetails.SetupAutoPay;

                EditingScheduledPayment = false;
            }

            return Task.FromResult(0);
        }

        /// <summary>
        /// Cash-only accounts go to the do-not-accept page instead of the add-method page. The same
        /// check guards editing.
        /// </summary>
        private async void AddPaymentMethod()
        {
            if (GetPaymentRestrictionType() == PaymentRestrictionType.OnlyCash)
            {
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
            }
            else
            {
                await navigationService.NavigateToAsync<NativePaymentAddPaymentMethodViewModel>();
            }
        }

        private async void EditPaymentMethod(PaymentListViewItem selectedPaymentMethod)
        {
            if (GetPaymentRestrictionType() == PaymentRestrictionType.OnlyCash)
            {
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
            }
            else
            {
                await navigationService.NavigateToAsync<NativePaymentEditPaymentMethodViewModel>(selectedPaymentMethod);
            }
        }

        /// <summary>
        /// Routes the chosen profile by restriction type. With no restriction, any profile is
        /// accepted. CannotUseCreditCard rejects "CC" rows with an alert, and CannotUseACH rejects
        /// "ACH" rows. Other restriction values do nothing. When a row is accepted, SetupAutoPay
        /// takes precedence over EditAutoPay. With neither set, a ChangePaymentMethod message is
        /// sent. The page then pops.
        /// </summary>
        public async Task SelectedListItemClick(PaymentListViewItem selectedItem)
        {
            PaymentRestrictionType restrictionType = GetPaymentRestrictionType();

            if (restrictionType == PaymentRestrictionType.None)
            {
                if (SetupAutoPay || EditAutoPay)
                {
                    if (SetupAutoPay)
                    {
                        LanlavikMessenger.Send(new UpdateAutopaySetupPaymentMethod(selectedItem));
                    }
                    else if (EditAutoPay)
                    {
                        LanlavikMessenger.Send(new UpdateAutopayManagePaymentMethod(selectedItem));
                    }
                }
                else
                {
                    LanlavikMessenger.Send(new ChangePaymentMethod(selectedItem));
                }

                // The page only pops after a message has been sent. A rejected row leaves the user
                // on the list.
                await navigationService.PopAsync();
            }
            else if (restrictionType == PaymentRestrictionType.CannotUseCreditCard)
            {
                if (selectedItem.AccountType == "CC")
                {
                    await dialogService.ShowAlertAsync("We're sorry", "Making a payment with a credit or debit card isn't available for your account. Please use a bank account.", "Close");
                }
                else
                {
                    if (SetupAutoPay || EditAutoPay)
                    {
                        if (SetupAutoPay)
                        {
                            LanlavikMessenger.Send(new UpdateAutopaySetupPaymentMethod(selectedItem));
                        }
                        else if (EditAutoPay)
                        {
                            LanlavikMessenger.Send(new UpdateAutopayManagePaymentMethod(selectedItem));
                        }
                    }
                    else
                    {
                        LanlavikMessenger.Send(new ChangePaymentMethod(selectedItem));
                    }

                    await navigationService.PopAsync();
                }
            }
            else if (restrictionType == PaymentRestrictionType.CannotUseACH)
            {
                if (selectedItem.AccountType == "ACH")
                {
                    await dialogService.ShowAlertAsync("We're sorry", "Making a payment with a bank account isn't available for your account. Please use a credit or debit card.", "Close");
                }
                else
                {
                    if (SetupAutoPay || EditAutoPay)
                    {
                        if (SetupAutoPay)
                        {
                            LanlavikMessenger.Send(new UpdateAutopaySetupPaymentMethod(selectedItem));
                        }
                        else if (EditAutoPay)
                        {
                            LanlavikMessenger.Send(new UpdateAutopayManagePaymentMethod(selectedItem));
                        }
                    }
                    else
                    {
                        LanlavikMessenger.Send(new ChangePaymentMethod(selectedItem));
                    }

                    await navigationService.PopAsync();
                }
            }
        }

        /// <summary>
        /// Runs on each RefreshPaymentMethodListMessage and fully reloads the list, including the
        /// IsBusy toggle.
        /// </summary>
        private async void RefreshPaymentMethodList(object sender, RefreshPaymentMethodListMessage message)
        {
            await GetPaymentMethods();
        }

        /// <summary>
        /// Copies the message text into AlertText before raising ShowAlert, so the banner has its
        /// text when it appears.
        /// </summary>
        private void ShowPaymentAlert(object sender, ShowPaymentAlertMessage message)
        {
            AlertText = message.Message;
            ShowAlert = true;
        }
    }

    /// <summary>
    /// Plain holder for a list row. IsChecked is a string, and each row carries its own Command.
    /// </summary>
    public class NativePaymentListViewItem
    {
        public ImageSource ImageUri { get; set; }
        public string IsChecked { get; set; }
        public string Description { get; set; }
        public string PaymentId { get; set; }
        public ICommand Command { get; set; }
    }
}
