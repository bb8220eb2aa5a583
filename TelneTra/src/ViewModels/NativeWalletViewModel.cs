/*
 * Backs a wallet screen that lists the customer's saved payment methods and opens the add and edit
 * screens. The constructor sets IsBusy, starts GetPaymentMethods without awaiting it, and
 * subscribes to two messenger messages. A refresh message reloads the list through the same
 * GetPaymentMethods path, and an alert message copies its text into AlertText and sets ShowAlert.
 * Add and edit both check the payment restriction type first and send cash-only accounts to a
 * separate screen instead of the editor.
 */
using System.Windows.Input;
using System.Collections.ObjectModel;
using TelneTra.Models;
using System.Threading.Tasks;
using TelneTra.Services;
using Xamarin.Forms;
using TelneTra.Helpers;
using Plugin.GoogleAnalytics;
using System;

namespace TelneTra.ViewModels
{
    public class NativeWalletViewModel : BaseViewModel
    {
        /// <summary>
        /// Set to true only by ShowPaymentAlert in this class; nothing here sets it back to false.
        /// </summary>
        bool _showAlert;
        public bool ShowAlert
        {
            get { return _showAlert; }
            set
            {
                _showAlert = value;
                RaisePropertyChanged(() => ShowAlert);
            }
        }

        string _alertText;
        public string AlertText
        {
            get { return _alertText; }
            set
            {
                _alertText = value;
                RaisePropertyChanged(() => AlertText);
            }
        }

        /// <summary>
        /// Replaced as a whole on each load, so the view picks up new data from this property's
        /// change notification rather than from collection change events.
        /// </summary>
        ObservableCollection<PaymentListViewItem> _paymentMethods;
        public ObservableCollection<PaymentListViewItem> PaymentMethods
        {
            get { return _paymentMethods; }
            set
            {
                _paymentMethods = value;
                RaisePropertyChanged(() => PaymentMethods);
            }
        }

        IPaymentService _paymentService;
        ICustomerAccountService _customerAccountService;
        public NativeWalletViewModel(IPaymentService paymentService, ICustomerAccountService customerAccountService)
        {
            // Set before the load starts so the view shows as busy until GetPaymentMethods clears
            // it, whether the load succeeds or fails.
            IsBusy = true;
            _paymentService = paymentService;
            _customerAccountService = customerAccountService;
            // Not awaited: the constructor returns while the load runs, and the result arrives
            // later through PaymentMethods and HasPaymentMethods.
            GetPaymentMethods();

            // Both handlers are registered against this instance, so refresh and alert messages
            // published by other screens reach this view model.
            LanlavikMessenger.Subscribe<RefreshPaymentMethodListMessage>(this, RefreshPaymentMethodList);
            LanlavikMessenger.Subscribe<ShowPaymentAlertMessage>(this, ShowPaymentAlert);
        }

        /// <summary>
        /// Runs for the first load and again for every refresh message. Every step is inside the
        /// try, so any failure becomes the dialog in the catch.
        /// </summary>
        public async void GetPaymentMethods()
        {
            try
            {
                // An empty collection is assigned first, so bindings show an empty list while
                // GetPaymentProfiles is awaited; it is then replaced by the returned collection.
                PaymentMethods = new ObservableCollection<PaymentListViewItem>();
                PaymentMethods = await GetPaymentProfiles();

                // If GetPaymentProfiles returns null, reading Count throws and control goes to the
                // catch, which clears IsBusy and shows the alert.
                if (PaymentMethods.Count > 0)
                {
                    HasPaymentMethods = true;
                }
                else
                {
                    HasPaymentMethods = false;
                }

                IsBusy = false;
            }
            catch(Exception e)
            {
                IsBusy = false;
                await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
            }
        }

        /// <summary>
        /// No navigation data is used because loading starts in the constructor, so this returns a
        /// completed task.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Each read of these properties creates a new Command; the edit command receives the
        /// tapped item as its parameter.
        /// </summary>
        public ICommand AddPaymentMethodCommand => new Xamarin.Forms.Command(() => AddPaymentMethod());
        public ICommand EditPaymentMethodCommand => new Xamarin.Forms.Command<PaymentListViewItem>((x) => EditPaymentMethod(x));

        void RefreshPaymentMethodList(object sender, RefreshPaymentMethodListMessage message)
        {
            GetPaymentMethods();
        }

        void ShowPaymentAlert(object sender, ShowPaymentAlertMessage message)
        {
            AlertText = message.Message;
            ShowAlert = true;
        }

        /// <summary>
        /// Cash-only accounts go to PaymentDoNotAcceptViewModel. An analytics event is sent only on
        /// the other path, just before the add screen opens.
        /// </summary>
        async void AddPaymentMethod()
        {
            if (GetPaymentRestrictionType() == PaymentRestrictionType.OnlyCash)
            {
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
            }
            else
            {
                GoogleAnalytics.Current.Tracker.SendEvent("Payment Wallet", "Add payment method");
                await navigationService.NavigateToAsync<NativePaymentAddPaymentMethodViewModel>();
            }
        }

        /// <summary>
        /// Applies the same restriction check as AddPaymentMethod and passes the chosen item as
        /// navigation data to the edit screen.
        /// </summary>
        async void EditPaymentMethod(PaymentListViewItem selectedPaymentMethod)
        {

            if (GetPaymentRestrictionType() == PaymentRestrictionType.OnlyCash)
            {
                await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
            }
            else
            {
                GoogleAnalytics.Current.Tracker.SendEvent("Payment Wallet", "Edit payment method");
                await navigationService.NavigateToAsync<NativePaymentEditPaymentMethodViewModel>(selectedPaymentMethod);
            }
        }

        /// <summary>
        /// Derived from PaymentMethods.Count in GetPaymentMethods: 0 items gives false, and 3 items
        /// give true.
        /// </summary>
        bool _hasPaymentMethods;
        public bool HasPaymentMethods
        {
            get { return _hasPaymentMethods; }
            set
            {
                _hasPaymentMethods = value;
                RaisePropertyChanged(() => HasPaymentMethods);
            }
        }

        bool _isBusy;
        /// <summary>
        /// True from construction until the first load in GetPaymentMethods ends.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
    }
}
