/*
 * Drives the dashboard's current-bill tile for a signed-in user. The constructor loads the summary
 * once and subscribes to RefreshDashboardBillSummaryMessage, so each later message reloads it.
 * GetBillSummary fills the pending, autopay, amount and past-due state from the payment service,
 * then derives the tile's text and icon from them. A failed load sets RequireRefresh, so the next
 * tap reloads instead of opening the bill summary view. Setters raise change events for dependent
 * properties so bound labels follow the data.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class DashboardBillSummaryViewModel : DashboardViewModel
    {
        // Private
		private string _totalAmountDue = string.Empty;
		private string _paymentSummaryText = string.Empty;
        private string _pastDueAmount = string.Empty;
        private string _bankPayScheduledText = string.Empty;
        private bool _isAutoBillPayScheduled = false;
        private bool _isPendingPaymentsScheduled = false;
        private IPaymentService _paymentService;
        private IDigitalBillService _digitalBillService;
        private Style _tileStyleSettings;
        private string _tileIcon;
        private bool _isPastDue;

       public bool IsPastDue
        {
            get => _isPastDue;
            set
            {
                _isPastDue = value;
                RaisePropertyChanged(() => IsPastDue);
            }
        }


        public Style TileStyleSettings
        {
            get => _tileStyleSettings;
            set
            {
                _tileStyleSettings = value;
                RaisePropertyChanged(() => TileStyleSettings);
            }
        }

        public string PaymentSummaryText
		{
			get => _paymentSummaryText;
			set
			{
                _paymentSummaryText = value;
                RaisePropertyChanged(() => PaymentSummaryText);			
			}
		}

        public string FormattedSelectedTotalAmountDue
        {
            get => _totalAmountDue;
            set
            {
                // Besides the amount, this announces the summary text, the bank-pay flag and the
                // icon, since a load recalculates all of them together.
                _totalAmountDue = value;
                RaisePropertyChanged(() => FormattedSelectedTotalAmountDue);
                RaisePropertyChanged(() => PaymentSummaryText);
                RaisePropertyChanged(() => IsBankPayScheduled);
                RaisePropertyChanged(() => TileIcon);
            }
        }

        public bool IsAutoBillPayScheduled
        {
            get => _isAutoBillPayScheduled;
            set
            {
                _isAutoBillPayScheduled = value;
                RaisePropertyChanged(() => IsAutoBillPayScheduled);
                RaisePropertyChanged(() => PaymentSummaryText);
            }
        }


		public bool IsBankPayScheduled
		{
			// Computed from the selected account rather than stored, so bindings see a change only
			// when another setter raises its event, as the amount setter does. The empty check
			// matters because Convert.ToBoolean turns a null string into false but throws on an
			// empty one. Any text other than "True" or "False" (case-insensitive) also throws.
			get
			{
				bool isBankPayScheduled = false;
				if (IsAuthenticated && 
				    !string.IsNullOrEmpty(SelectedAccount.AccountInformation.HasEFT) &&
				    Convert.ToBoolean(SelectedAccount.AccountInformation.HasEFT))
				{
					isBankPayScheduled = true;
				}
				return isBankPayScheduled;				
			}
		}

        public bool IsPendingPaymentsScheduled
        {
            get => _isPendingPaymentsScheduled;
            set
            {
                _isPendingPaymentsScheduled = value;
                RaisePropertyChanged(() => IsPendingPaymentsScheduled);
                RaisePropertyChanged(() => PaymentSummaryText);
            }
        }

        public string TileIcon
        {
            get => _tileIcon;
            set
            {
                _tileIcon = value;
                RaisePropertyChanged(() => TileIcon);
            }
        }




        public ICommand BillSummaryCommand
		{
			// The command parameter is passed through as the analytics label of the tap event.
			get { return new Command<string>(async (sender) => await BillSummary(sender)); }
		}

        public ICommand PayNowCommand
        {
            get { return new Command(() => PayNow()); }
        }

        public ICommand AutopayCommand
        {
            get { return new Command(() => Autopay()); }
        }

        public DashboardBillSummaryViewModel(IPaymentService paymentService, IDigitalBillService digitalBillService)
		{
            _paymentService = paymentService;
            _digitalBillService = digitalBillService;

            // Reading resources here needs Application.Current and its resource dictionary to
            // exist before this view model is built.
            TileStyleSettings = (Style)Application.Current.Resources["tileBase"];

			// Loading and subscribing happen only for a signed-in user who is not already loading;
			// otherwise the tile stays empty and ignores refresh messages.
			if (App.IsUserLoggedIn && !IsLoading)
	        {
                // Not awaited, so the constructor returns while the load runs, with IsLoading set
                // until it ends.
                GetBillSummary();

                LanlavikMessenger.Subscribe<RefreshDashboardBillSummaryMessage>(this, RefreshDashboardBillSummary);
	        }
		}

        private void RefreshDashboardBillSummary(object sender, RefreshDashboardBillSummaryMessage message)
        {
            GetBillSummary();
        }

        private async void BillSummary()
        {

            TileStyleSettings = (Style)Application.Current.Resources["tileTap"];

            if (!RequireRefresh)
            {
                await navigationService.SetMasterDetailAsync(ViewName.BillSummaryView);
                await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
                RefreshMenu();
            }
            else
            {
                GetBillSummary();
                TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
            }
        }

        private async Task GetBillSummary()
        {
            IsLoading = true;
            // Cleared up front so that only a failure in this run leaves it set.
            RequireRefresh = false;

            // Blanked so the previous amount is not shown while the new account loads.
            FormattedSelectedTotalAmountDue = String.Empty;

            string currentCA = SelectedAccount.AccountInformation.ContractAccount;

            // Default icon; the past-due and pending-payment branches below replace it.
            TileIcon = Application.Current.Resources["DashboardBilling"] as string;

            try
            {
                // Check to see if any payments are in process
                IsPendingPaymentsScheduled = await AreAnyPaymentsPending();
            }
            catch
            {
                // A failed pending check does not stop the rest of the load; the tile treats it as
                // nothing pending.
                RequireRefresh = true;
                IsPendingPaymentsScheduled = false;

                await SignInIfTokenExpired();
            }

            try
            {
                // Check for autobill status
                PaymentStatusResponse paymentStatus = await _paymentService.GetPaymentStatus(Username, currentCA, AuthenticationProvider);

                // Convert.ToBoolean throws on text other than true or false, which sends control
                // to the catch below.
                IsAutoBillPayScheduled = Convert.ToBoolean(paymentStatus.HasRecurringPayment);

				// Set up the summary text
                PaymentInfoResponse paymentInfo = await _paymentService.GetPaymentInfo(currentCA);

				// With no payment info the amount stays blank and the summary text keeps its
				// previous value.
				if (paymentInfo != null && paymentInfo.PaymentInfo != null)
                {
                    FormattedSelectedTotalAmountDue = ConversionHelpers.ConvertStringToCurrency(paymentInfo.PaymentInfo.CurrentBalance, "");

                    // A value that fails to parse becomes 0, so unparseable text counts as nothing
                    // due and nothing past due.
                    Double.TryParse(paymentInfo.PaymentInfo.CurrentBalance, out var currentAmountDue);
                    Double.TryParse(paymentInfo.PaymentInfo.PastDueAmount, out var pastDueAmount);

                    IsPastDue = pastDueAmount > 0;

					// The branch order decides which status wins: past due, then autopay, then
					// nothing due, then pending payment, then EFT, else the due date. For example,
					// balance "80.00", past due "15.00" and autopay on gives "Bill past due" with
					// the alert icon. The same account with past due "0" gives "Auto pay".
					if (IsPastDue)
					{
					    PaymentSummaryText = "Bill past due";
                        TileIcon = Application.Current.Resources["BillAlert"] as string;
					}
					else if (IsAutoBillPayScheduled)
                    {
						PaymentSummaryText = "Auto pay";
					}
					else if (currentAmountDue <= 0)
                    {
                        PaymentSummaryText = "No payment due";
                    }
					else if (IsPendingPaymentsScheduled)
					{
						PaymentSummaryText = "Scheduled";
                        TileIcon = Application.Current.Resources["BillPayScheduled"] as string;
					}

					else if (IsBankPayScheduled || IsAutoBillPayScheduled)
					{
						if (IsBankPayScheduled && !IsAutoBillPayScheduled)
						{
							// One-time bank pay (EFT) is sent for processing, no payment date returned
                            PaymentSummaryText = "Scheduled";
						}
						else if (!IsBankPayScheduled && IsAutoBillPayScheduled)
						{
                            PaymentSummaryText = "Auto bill pay";
						}
						else
						{
                            PaymentSummaryText = "Scheduled";

						}
					}
					else
					{
                        // Due date - information only
						PaymentSummaryText = "Due " + SelectedAccount.BillingInformation.CurrentDueDate;
					}
                }
            }
            catch(Exception ex)
			{
                // Makes the next tile tap reload the summary instead of navigating.
                RequireRefresh = true;
				IsAutoBillPayScheduled = false;

                await SignInIfTokenExpired();
			}

            // Reached after a successful load or after either handled failure.
            IsLoading = false;			
		}

		private async Task BillSummary(string sender)
		{
			// On the navigation path the tap style stays after navigating; on the reload path it
			// is set back to base straight away.
			TileStyleSettings = (Style)Application.Current.Resources["tileTap"];

			GoogleAnalytics.Current.Tracker.SendEvent("Dashboard current bill", sender);

			if (!RequireRefresh)
			{
				await navigationService.SetMasterDetailAsync(ViewName.BillSummaryView);
				await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
                RefreshMenu();
			}
			else
			{
				// Not awaited, so the base style returns before the reload finishes.
				GetBillSummary();
				TileStyleSettings = (Style)Application.Current.Resources["tileBase"];
			}
		}

        private async void PayNow()
        {
			GoogleAnalytics.Current.Tracker.SendEvent("Dashboard current bill", "User clicked on pay my bill");

			// The payment flow itself is inherited from the base view model.
			this.BasePayNow();
        }

        private async void Autopay()
        {
			GoogleAnalytics.Current.Tracker.SendEvent("Dashboard Autopay", "User clicked on manage autopay");

			await navigationService.NavigateToAsync<NativeAutopayManageViewModel>();
		}
    }
}
