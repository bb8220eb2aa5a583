/*
 * Drives the bill summary screen. It loads an account's balance, past-due amount, scheduled
 * payments, auto-pay status, payment-arrangement eligibility and latest invoice from the payment
 * and digital-bill services, and exposes them as bindable text and visibility flags.
 * GetBillSummary runs on construction and on each RefreshBillSummaryMessage. It clears the
 * amounts, then fills them in separate guarded stages, so a failing call does not stop the later
 * stages. Setters raise notifications for the computed flags that depend on them. AlertHeader and
 * AlertText, set while loading, become the confirmation dialog that PayNow shows.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Globalization;
using System.Collections.ObjectModel;
using TelneTra.Models;
using TelneTra.Services;
using TelneTra.Helpers;
using System.Linq;
using Plugin.GoogleAnalytics;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Plugin.Geolocator;

namespace TelneTra.ViewModels
{
	public class BillSummaryViewModel : BaseViewModel
	{
		/// <summary>
		/// Row model for both menu lists. Description is the visible label and also the key
		/// LoadPaymentArrangements searches for. Command is executed when SelectedListItemClick
		/// receives the tapped row.
		/// </summary>
		public class ListViewItem
		{
			public string Description { get; set; }
			public string AutomationId { get; set; } = "";
			public ICommand Command { get; set; }
		}

		public ListView BillingList { get; set; }
		public ListView JalsariaList { get; set; }

		private ObservableCollection<ListViewItem> _listItems;
		public ObservableCollection<ListViewItem> ListItems
		{
			get
			{
				return _listItems;
			}
			set
			{
				_listItems = value;
				RaisePropertyChanged(() => ListItems);
			}
		}

		private ObservableCollection<ListViewItem> _jalsariaListItems;
		public ObservableCollection<ListViewItem> JalsariaListItems
		{
			get
			{
				return _jalsariaListItems;
			}
			set
			{
				_jalsariaListItems = value;
				RaisePropertyChanged(() => JalsariaListItems);
			}
		}

		private bool _showPopUp;
		private string _totalAmountDue = string.Empty;
		private string _currentCharges;
		private string _pastDueAmount;
		private string _amountDueText;
		private bool _isAutoBillPayScheduled;
		private bool _isBankPayScheduled;
		private bool _isPendingPaymentsVisible;
		private bool _isCurrentChargesVisible;
		private bool _isPastDueAmountVisible;
		private bool _isTotalAmountDueVisible;
		private bool _areInvoicesAvailable;
		private bool _isPaymentHistoryVisible;
		private bool _isPastDueDividerVisible;
		private string _pendingPaymentCharges;
		private IPaymentService _paymentService;
		private IDigitalBillService _digitalBillService;
		private bool _isBusy;
		private string _payText;
		private bool _isDownloadPDFVisible;
		private InvoiceItem _latestInvoice;
		private bool _isBillOptionsVisible;
		private bool _isPaymentOptionsVisible;
		private bool _isEligibleForMinimumPayment;
		private bool _isEligibleForInstallmentPlan;
		private bool _isEligibleForDeferral;
		private bool _areActiveInstallmentsAvailable;
		private bool _isPendingPaymentsScheduled;
		private bool _showDigitalBill;
		private bool _showBankPayScheduledText;
		private Invoice _invoice;
		private JalsariaBillHistoryList _jalsariaBillHistoryList;
		public string AmountDueText
		{
			get
			{
				return _amountDueText;
			}
			set
			{
				_amountDueText = value;
				RaisePropertyChanged(() => AmountDueText);
			}
		}

		/// <summary>
		/// True only when the account's TotalAmountDue text is present and converts, in the current
		/// culture, to a value above zero: "0.00" hides the date and "15.20" shows it. It reads
		/// SelectedAccount rather than the figures GetBillSummary fetches, so the notification
		/// raised from FormattedSelectedTotalAmountDue only prompts a re-read.
		/// </summary>
		public bool IsAsOfDateVisible
		{
			get
			{
				var show = false;
				if (!string.IsNullOrEmpty(SelectedAccount.BillingInformation?.TotalAmountDue))
				{
					if (Convert.ToDouble(SelectedAccount.BillingInformation.TotalAmountDue) > 0)
					{
						show = true;
					}

				}
				return show;
			}
		}

		private string _bankPayScheduledText = string.Empty;
		private string _pendingPaymentScheduledText = string.Empty;
		private string _alertHeader = string.Empty;
		private string _alertText = string.Empty;

		/// <summary>
		/// Returns the stored amount text with " CR" appended when it contains a minus sign, so
		/// "-12.50" shows as "-12.50 CR" and "12.50" is unchanged. The setter stores the raw text
		/// and notifies every binding shown alongside the total.
		/// </summary>
		public string FormattedSelectedTotalAmountDue
		{
			get
			{
				var amountDue = _totalAmountDue;
				if (amountDue.Contains("-"))
				{
					amountDue = amountDue + " CR";
				}
				return amountDue;
			}
			set
			{
				_totalAmountDue = value;
				RaisePropertyChanged(() => FormattedSelectedTotalAmountDue);
				RaisePropertyChanged(() => AmountDueText);
				RaisePropertyChanged(() => IsAsOfDateVisible);
				RaisePropertyChanged(() => IsPayNowButtonVisible);
				RaisePropertyChanged(() => IsBankPayScheduled);
			}
		}

		public bool IsAutoBillPayScheduled
		{
			get
			{
				return _isAutoBillPayScheduled;
			}
			set
			{
				_isAutoBillPayScheduled = value;
				RaisePropertyChanged(() => IsAutoBillPayScheduled);
			}
		}

		public bool IsPendingPaymentsScheduled
		{
			get
			{
				return _isPendingPaymentsScheduled;
			}
			set
			{
				_isPendingPaymentsScheduled = value;
				RaisePropertyChanged(() => IsPendingPaymentsScheduled);
			}
		}

		public bool IsEligibleForMinimumPayment
		{
			get
			{
				return _isEligibleForMinimumPayment;
			}
			set
			{
				_isEligibleForMinimumPayment = value;
				RaisePropertyChanged(() => IsEligibleForMinimumPayment);
			}
		}

		public bool IsEligibleForDeferral
		{
			get
			{
				return _isEligibleForDeferral;
			}
			set
			{
				_isEligibleForDeferral = value;
				RaisePropertyChanged(() => IsEligibleForDeferral);
			}
		}

		public bool ShowPopUp
		{
			get
			{
				return _showPopUp;
			}
			set
			{
				_showPopUp = value;
				RaisePropertyChanged(() => ShowPopUp);
			}
		}

		public bool IsEligibleForInstallmentPlan
		{
			get
			{
				return _isEligibleForInstallmentPlan;
			}
			set
			{
				_isEligibleForInstallmentPlan = value;
				RaisePropertyChanged(() => IsEligibleForInstallmentPlan);
			}
		}

		public bool AreActiveInstallmentsAvailable
		{
			get
			{
				return _areActiveInstallmentsAvailable;
			}
			set
			{
				_areActiveInstallmentsAvailable = value;
				RaisePropertyChanged(() => AreActiveInstallmentsAvailable);
			}
		}

		/// <summary>
		/// Whenever the account's HasEFT text converts to true, the getter sets the backing field
		/// to true before returning it, so an EFT account reads true even after the setter stores
		/// false. Otherwise it returns the stored value. Convert.ToBoolean accepts only true or
		/// false in any letter case and throws FormatException on other text.
		/// </summary>
		public bool IsBankPayScheduled
		{
			get
			{
				if (!string.IsNullOrEmpty(SelectedAccount.AccountInformation?.HasEFT))
				{
					if (Convert.ToBoolean(SelectedAccount.AccountInformation.HasEFT))
					{
						_isBankPayScheduled = true;
					}
				}
				return _isBankPayScheduled;
			}
			set
			{
				_isBankPayScheduled = value;
				RaisePropertyChanged(() => IsBankPayScheduled);
			}
		}
		public string BankPayScheduledText
		{
			get
			{
				return _bankPayScheduledText;
			}
			set
			{
				_bankPayScheduledText = value;
				RaisePropertyChanged(() => BankPayScheduledText);
			}
		}

		public bool ShowBankPayScheduledText
		{
			get
			{
				return _showBankPayScheduledText;
			}
			set
			{
				_showBankPayScheduledText = value;
				RaisePropertyChanged(() => ShowBankPayScheduledText);
			}
		}
		public string PendingPaymentScheduledText
		{
			get
			{
				return _pendingPaymentScheduledText;
			}
			set
			{
				_pendingPaymentScheduledText = value;
				RaisePropertyChanged(() => PendingPaymentScheduledText);
			}
		}

		/// <summary>
		/// Uses the same test as IsAsOfDateVisible: the button shows only for a positive
		/// TotalAmountDue on the selected account. Null billing information or an empty amount
		/// hides it.
		/// </summary>
		public bool IsPayNowButtonVisible
		{
			get
			{
				var show = false;
				if (!string.IsNullOrEmpty(SelectedAccount.BillingInformation?.TotalAmountDue))
				{
					if (Convert.ToDouble(SelectedAccount.BillingInformation.TotalAmountDue) > 0)
					{
						show = true;
					}
				}
				return show;
			}
		}

		/// <summary>
		/// Every read starts from the make-a-payment label and switches to the pay-now label under
		/// the same positive-amount test. The result therefore never depends on an earlier read,
		/// even though it is kept in _payText.
		/// </summary>
		public string PayButtonText
		{
			get
			{
				_payText = "Make a payment";

				if (!string.IsNullOrEmpty(SelectedAccount.BillingInformation?.TotalAmountDue))
				{
					if (Convert.ToDouble(SelectedAccount.BillingInformation.TotalAmountDue) > 0)
					{
						_payText = "Pay now";
					}
				}

				return _payText;
			}
		}

		/// <summary>
		/// Empty when the account has no due date, otherwise the due date prefixed with "Due ". It
		/// has no setter, so CurrentChargesText raises its notification.
		/// </summary>
		public string CurrentChargesDueDateText
		{
			get
			{
				if (string.IsNullOrEmpty(SelectedAccount.BillingInformation?.CurrentDueDate))
				{
					return string.Empty;
				}
				else
				{
					return "Due " + SelectedAccount.BillingInformation.CurrentDueDate;
				}
			}
		}

		/// <summary>
		/// Setting the text also notifies the flags that depend on charges being shown, because the
		/// check-back and divider getters are computed rather than stored.
		/// </summary>
		public string CurrentChargesText
		{
			get
			{
				return _currentCharges;
			}
			set
			{
				_currentCharges = value;
				RaisePropertyChanged(() => CurrentChargesText);
				RaisePropertyChanged(() => CurrentChargesDueDateText);
				RaisePropertyChanged(() => IsCurrentChargesVisible);
				RaisePropertyChanged(() => IsCheckbackAfterFirstBillVisible);
				RaisePropertyChanged(() => IsFirstDividerVisible);

			}
		}

		public bool IsCurrentChargesVisible
		{
			get
			{
				return _isCurrentChargesVisible;
			}
			set
			{
				_isCurrentChargesVisible = value;
				RaisePropertyChanged(() => IsCurrentChargesVisible);
			}
		}

		public string PastDueAmountText
		{
			get
			{
				return _pastDueAmount;
			}
			set
			{
				_pastDueAmount = value;
				RaisePropertyChanged(() => PastDueAmountText);
				RaisePropertyChanged(() => IsPastDueAmountVisible);
				RaisePropertyChanged(() => IsPastDueDividerVisible);
				RaisePropertyChanged(() => IsCheckbackAfterFirstBillVisible);
				RaisePropertyChanged(() => IsFirstDividerVisible);
			}
		}

		public bool IsPastDueAmountVisible
		{
			get
			{
				return _isPastDueAmountVisible;
			}
			set
			{
				_isPastDueAmountVisible = value;
				RaisePropertyChanged(() => IsPastDueAmountVisible);
			}
		}

		/// <summary>
		/// Computed from two flags: true only when current charges are shown and the past-due
		/// amount is not. Traced: both hidden gives false, past due shown gives false whatever the
		/// charges, and charges alone gives true.
		/// </summary>
		public bool IsPastDueDividerVisible
		{
			get
			{
				var show = true;
				if (!IsPastDueAmountVisible && !IsCurrentChargesVisible)
				{
					show = false;
				}
				if (IsPastDueAmountVisible)
				{
					show = false;
				}
				return show;
			}
			set
			{
				_isPastDueDividerVisible = value;
				RaisePropertyChanged(() => IsPastDueDividerVisible);
			}
		}

		public string PendingPaymentChargesText
		{
			get
			{
				return _pendingPaymentCharges;
			}
			set
			{
				_pendingPaymentCharges = value;
				RaisePropertyChanged(() => PendingPaymentChargesText);
			}
		}

		public string AlertText
		{
			get
			{
				return _alertText;
			}
			set
			{
				_alertText = value;
				RaisePropertyChanged(() => AlertText);
			}
		}
		public string AlertHeader
		{
			get
			{
				return _alertHeader;
			}
			set
			{
				_alertHeader = value;
				RaisePropertyChanged(() => AlertHeader);
			}
		}
		public bool IsPendingPaymentsVisible
		{
			get
			{
				return _isPendingPaymentsVisible;
			}
			set
			{
				_isPendingPaymentsVisible = value;
				RaisePropertyChanged(() => IsPendingPaymentsVisible);
				RaisePropertyChanged(() => IsTotalAmountDueVisible);
				RaisePropertyChanged(() => IsFirstDividerVisible);
			}
		}

		/// <summary>
		/// The check-back message appears only once loading is done and no charges, past-due
		/// amount, pending payments or invoices are shown.
		/// </summary>
		public bool IsCheckbackAfterFirstBillVisible
		{
			get
			{
				var isVisible = false;
				if (!IsBusy && !IsCurrentChargesVisible && !IsPastDueAmountVisible && !IsPendingPaymentsVisible && !AreInvoicesAvailable)
				{
					isVisible = true;
				}

				return isVisible;
			}
		}


		public bool AreInvoicesAvailable
		{
			get
			{
				return _areInvoicesAvailable;
			}
			set
			{
				_areInvoicesAvailable = value;
				RaisePropertyChanged(() => AreInvoicesAvailable);
				RaisePropertyChanged(() => IsCheckbackAfterFirstBillVisible);
				RaisePropertyChanged(() => IsFirstDividerVisible);
			}
		}

		/// <summary>
		/// Derived on each read: the total line shows when either the past-due amount or pending
		/// payments are shown. Assigning it only raises a notification that triggers that re-read.
		/// </summary>
		public bool IsTotalAmountDueVisible
		{
			get
			{
				var isVisible = false;
				if (IsPastDueAmountVisible || IsPendingPaymentsVisible)
				{
					isVisible = true;
				}
				return isVisible;
			}
			set
			{
				_isTotalAmountDueVisible = value;
				RaisePropertyChanged(() => IsTotalAmountDueVisible);
			}
		}

		/// <summary>
		/// Hidden in only one combination: none of the charge, past-due, pending or total sections
		/// is shown while invoices exist. Every other case, including no invoices at all, shows the
		/// divider.
		/// </summary>
		public bool IsFirstDividerVisible
		{
			get
			{
				var isVisible = true;
				if (!IsCurrentChargesVisible && !IsPastDueAmountVisible && !IsPendingPaymentsVisible &&
					!IsTotalAmountDueVisible && AreInvoicesAvailable)
					isVisible = false;

				return isVisible;
			}
		}

		public bool IsPaymentHistoryVisible
		{
			get
			{
				return _isPaymentHistoryVisible;
			}
			set
			{
				_isPaymentHistoryVisible = value;
				RaisePropertyChanged(() => IsPaymentHistoryVisible);
			}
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
				RaisePropertyChanged(() => IsCheckbackAfterFirstBillVisible);
			}
		}
		public bool IsDownloadPDFVisible
		{
			get
			{
				return _isDownloadPDFVisible;
			}
			set
			{
				_isDownloadPDFVisible = value;
				RaisePropertyChanged(() => IsDownloadPDFVisible);
			}
		}

		public InvoiceItem LatestInvoice
		{
			get
			{
				return _latestInvoice;
			}
			set
			{
				_latestInvoice = value;
				RaisePropertyChanged(() => LatestInvoice);
			}
		}

		/// <summary>
		/// Both platform cases produce the same label. On any other RuntimePlatform value the
		/// switch matches nothing and the empty string is returned.
		/// </summary>
		public string FetchBillCopyText
		{
			get
			{
				var fetchDocumentText = string.Empty;

				switch (Device.RuntimePlatform)
				{
					case Device.Android:
						fetchDocumentText = "View my bill (PDF)";
						break;
					case Device.iOS:
						fetchDocumentText = "View my bill (PDF)";
						break;
				}

				return fetchDocumentText;
			}
		}

		public bool IsBillOptionsVisible
		{
			get
			{
				return _isBillOptionsVisible;
			}
			set
			{
				_isBillOptionsVisible = value;
				RaisePropertyChanged(() => IsBillOptionsVisible);

			}
		}

		public bool IsPaymentOptionsVisible
		{
			get
			{
				return _isPaymentOptionsVisible;
			}
			set
			{
				_isPaymentOptionsVisible = value;
				RaisePropertyChanged(() => IsPaymentOptionsVisible);
			}
		}

		public bool ShowDigitalBill
		{
			get
			{
				return _showDigitalBill;
			}
			set
			{
				_showDigitalBill = value;
				RaisePropertyChanged(() => ShowDigitalBill);
			}
		}

		public Invoice Invoice
		{
			get
			{
				return _invoice;
			}
			set
			{
				_invoice = value;
				RaisePropertyChanged(() => Invoice);
			}
		}

		public JalsariaBillHistoryList JalsariaBillHistoryList
		{
			get { return _jalsariaBillHistoryList; }
			set
			{
				_jalsariaBillHistoryList = value;
				RaisePropertyChanged(() => JalsariaBillHistoryList);
			}
		}
		/// <summary>
		/// Each command getter builds a new Command on every read, so a binding gets a fresh
		/// instance each time. The async ones wrap a Task-returning method in an async lambda that
		/// the Command does not await.
		/// </summary>
		public ICommand PayNowCommand
		{
			get
			{
				return new Command(() =>
				{
					PayNow();
				});
			}
		}

		public ICommand AutoBillPayCommand
		{
			get
			{
				return new Command(() =>
				{
					AutoBillPay();
				});
			}
		}

		public ICommand ScheduledPaymentsCommand
		{
			get
			{
				return new Command(() =>
				{
					SchedulePayments();
				});
			}
		}

		public ICommand PaymentMethodsCommand
		{
			get
			{
				return new Command(() =>
				{
					PaymentMethods();
				});
			}
		}

		public ICommand BillHistoryCommand
		{
			get
			{
				return new Command(async () =>
				{
					await BillHistory();
				});
			}
		}
		public ICommand PaymentHistoryCommand
		{
			get
			{
				return new Command(async () =>
				{
					await PaymentHistory();
				});
			}
		}

		public ICommand PaperlessBillingCommand
		{
			get
			{
				return new Command(async () =>
				{
					await PaperlessBilling();
				});
			}
		}

		public ICommand ListViewItemSelected
		{
			get
			{
				return new Command<ListViewItem>(async (x) =>
				{
					await SelectedListItemClick(x);
				});
			}
		}

		public ICommand DownloadPDFCommand
		{
			get
			{
				return new Command(async () =>
				{
					await DownloadPDF();
				});
			}
		}

		public ICommand BillOptionsCommand
		{
			get
			{
				// Passes the method group directly, so ShowBillOptions runs synchronously when the
				// command executes.
				return new Command(ShowBillOptions);
			}
		}

		public ICommand PaymentOptionsCommand
		{
			get
			{
				return new Command(ShowPaymentOptions);
			}
		}

		public ICommand PaymentArrangementsCommand
		{
			get
			{
				return new Command(() =>
				{
					PaymentArrangements();
				});
			}
		}

		public ICommand ViewDigitalBillCommand
		{
			get
			{
				return new Command(() =>
				{
					DigitalBill();
				});
			}
		}

		/// <summary>
		/// Public field rather than a property, copied from Constants when the view model is
		/// created.
		/// </summary>
		public string SupportPhoneNumber = Constants.SupportPhoneNumber;

		public BillSummaryViewModel(IPaymentService paymentService, IDigitalBillService digitalBillService)
		{
			_paymentService = paymentService;
			_digitalBillService = digitalBillService;
			// GetBillSummary is async and not awaited; it runs synchronously up to its first
			// await, so bindings may see an empty summary with IsBusy true until the service calls
			// return. The lists come first: the eligibility check adds its row to JalsariaListItems.
			InitializeLists();
			GetBillSummary();

			// Each RefreshBillSummaryMessage reruns the full load through RefreshBillSummary,
			// which calls GetBillSummary without awaiting it, as the constructor does.
			LanlavikMessenger.Subscribe<RefreshBillSummaryMessage>(this, RefreshBillSummary);
		}

		private void RefreshBillSummary(object sender, RefreshBillSummaryMessage message)
		{
			GetBillSummary();
		}
		/// <summary>
		/// Raises the pop-up only when the last load set IsPastDueAmountVisible. That happens when
		/// the balance is positive and the past-due amount parses above zero.
		/// </summary>
		public void CheckPastDue()
		{
			if (IsPastDueAmountVisible)
			{
				ShowPopUp = true;
			}
		}

		private async Task LoadJalsariaHistoryList()
		{
			try
			{
				// Requests the bill history from 24 months before now up to today, both dates
				// formatted as month-day-year with hyphens. AddMonths keeps the day of the month,
				// or clamps it to the last day of a shorter month.
				string currentCA = SelectedAccount.AccountInformation.ContractAccount;
				DateTime dt = DateTime.Now;
				var startDate = dt.AddMonths(-24);
				string endDateString = dt.ToString("MM-dd-yyyy");
				string startDateString = startDate.ToString("MM-dd-yyyy");

				// Failures are swallowed, so JalsariaBillHistoryList keeps its previous value, or
				// null on the first load.
				JalsariaBillHistoryList = await _paymentService.GetJalsariaBillHistory(currentCA, startDateString, endDateString);
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Fetches eligibility for the mobile channel and copies it into the three eligibility
		/// flags. If the response is null, the flags and the list keep their previous state.
		/// GetBillSummary does not await this method, so it may finish before or after the rest of
		/// the summary.
		/// </summary>
		private async Task LoadPaymentArrangements()
		{
			try
			{
				var eligibilityList = await _paymentService.GetPaymentArrangementsEligibility(SelectedAccount.AccountInformation.ContractAccount, Constants.MobileChannel);
				if (eligibilityList != null)
				{
					IsEligibleForMinimumPayment = eligibilityList.IsEligibleForMinimumPayment;
					IsEligibleForInstallmentPlan = eligibilityList.IsEligibleForInstallment;
					IsEligibleForDeferral = eligibilityList.IsEligibleForDeferrals;

					if (eligibilityList.EligibilityResults != null)
					{
						// An eligibility result carrying the active-installments code marks the
						// installment plan as eligible even when the service flag is false. It
						// also records that installments are active. When EligibilityResults is
						// null, AreActiveInstallmentsAvailable keeps its previous value.
						var activeInstallment = eligibilityList.EligibilityResults.Where(x => x.EligibilityCode == Constants.ActiveInstallmentsAvailableCode)?.FirstOrDefault();

						if (activeInstallment != null)
						{
							IsEligibleForInstallmentPlan = true;
							AreActiveInstallmentsAvailable = true;
						}
						else
						{
							AreActiveInstallmentsAvailable = false;
						}
					}

					// The payment-arrangements row is kept unique by its Description and is always
					// inserted at index 0. That is why the removal branch can drop index 0 once it
					// knows the row exists.
					if (IsEligibleForMinimumPayment || IsEligibleForInstallmentPlan || IsEligibleForDeferral)
					{
						var eligibilityExists = JalsariaListItems.Any(x => x.Description == "Payment arrangements");

						if (!eligibilityExists)
						{
							var eligibility = new ListViewItem() { Description = "Payment arrangements", AutomationId = "PaymentArrangementsButton", Command = PaymentArrangementsCommand };
							JalsariaListItems.Insert(0, eligibility);
						}
					}
					else
					{
						if (JalsariaListItems.Any(x => x.Description == "Payment arrangements"))
						{
							JalsariaListItems.RemoveAt(0);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure leaves the eligibility flags and the list as they were, and only
				// calls SignInIfTokenExpired.
				await SignInIfTokenExpired();
			}
		}

		/// <summary>
		/// Builds both menus from scratch, with bill history and paperless billing in the billing
		/// list and three payment entries in the other list. LoadPaymentArrangements later adds its
		/// row at the top of the payment list. Replacing the collections raises their
		/// notifications, so the views rebind.
		/// </summary>
		private void InitializeLists()
		{
			ListItems = new ObservableCollection<ListViewItem>
			{
				new ListViewItem(){ Description = "Bill history", AutomationId = "BillHistoryButton" ,  Command = BillHistoryCommand},
				new ListViewItem(){ Description = "Paperless Billing", AutomationId = "PaperlessBillingButton" , Command = PaperlessBillingCommand },
			};
			JalsariaListItems = new ObservableCollection<ListViewItem>
			{
				new ListViewItem(){ Description = "Payment history", AutomationId = "PaymentHistoryButton" , Command = PaymentHistoryCommand  },
				new ListViewItem(){ Description = "Payment methods", AutomationId = "PaymentMethodButton" , Command = PaymentMethodsCommand },
				new ListViewItem(){ Description = "Auto bill pay", AutomationId = "AutoBillPayButton" , Command = AutoBillPayCommand},
			};

		}
		/// <summary>
		/// Clearing both selections lets the same row be tapped again; BillingList and JalsariaList
		/// must be set by the page before any tap.
		/// </summary>
		private async Task SelectedListItemClick(ListViewItem listItem)
		{
			BillingList.SelectedItem = null;
			JalsariaList.SelectedItem = null;
			// Execute starts the row's command. For the async commands it returns at the
			// navigation's first await, so this method does not wait for navigation to finish.
			listItem.Command.Execute(null);

		}

		/// <summary>
		/// Loads the summary in three guarded stages. The first covers payment info, scheduled
		/// payments and auto-pay status; the second covers the pending-payment text; the third
		/// covers the invoice list, latest bill and bill history. A failure in a stage is caught
		/// there and followed by SignInIfTokenExpired, and the later stages still run. IsBusy stays
		/// true until the end, and only then can the check-back message appear.
		/// </summary>
		public async Task GetBillSummary()
		{
			// Each run resets the option panels and the scheduled flag, and clears the three
			// amount texts before any await. A refresh therefore shows no old figures while the
			// new ones are fetched.
			IsBusy = true;
			IsBillOptionsVisible = true;
			IsPaymentOptionsVisible = false;
			IsPendingPaymentsScheduled = false;

			var scheduledPayments = new ScheduledPendingPayments();
			var currentCA = SelectedAccount.AccountInformation.ContractAccount;
			FormattedSelectedTotalAmountDue = string.Empty;
			CurrentChargesText = string.Empty;
			PastDueAmountText = string.Empty;


			// Not awaited, so eligibility results can arrive after the rest of the summary;
			// JalsariaListItems must already exist here, so the constructor calls InitializeLists
			// first.
			LoadPaymentArrangements(); // no await - let this data come in when it wants

			try
			{
				// Both calls complete before any field is set. If either throws, scheduledPayments
				// stays the empty instance created above, and later stages see that instance.
				var paymentInfoResponse = await _paymentService.GetPaymentInfo(currentCA);

				scheduledPayments = await GetScheduledPendingPayments();

				if (paymentInfoResponse != null)
				{
					if (paymentInfoResponse.PaymentInfo != null)
					{
						// TryParse leaves 0 when the balance is missing or unparsable, so such an
						// account takes the no-payment-due branch. So do "0.00" and "-5.00", while
						// "42.10" takes the amount-due branch.
						var balanceVal = 0.0;
						double.TryParse(paymentInfoResponse.PaymentInfo.CurrentBalance, out balanceVal);
						if (balanceVal <= 0)
						{
							// When both current-dated and future-dated payments exist, the
							// future-dated check runs second and wins. The pending section is then
							// shown and marked scheduled.
							if (scheduledPayments.CurrentDatePaymentsExist)
							{
								IsPendingPaymentsVisible = false;
								IsPendingPaymentsScheduled = false;
							}
							if (scheduledPayments.FutureDatedPaymentsExist)
							{
								IsPendingPaymentsVisible = true;
								IsPendingPaymentsScheduled = true;
							}
							IsCurrentChargesVisible = false;
							IsPastDueAmountVisible = false;
							IsTotalAmountDueVisible = false;
							AmountDueText = "No payment due";
							IsPastDueDividerVisible = false;
						}
						else
						{
							// With a positive balance, any scheduled payment, current or future,
							// marks pending payments as scheduled. The pending section's
							// visibility is decided in the next stage.
							if (scheduledPayments.CurrentDatePaymentsExist || scheduledPayments.FutureDatedPaymentsExist)
							{
								IsPendingPaymentsScheduled = true;
							}
							AmountDueText = "Total amount due";
							if (!string.IsNullOrEmpty(paymentInfoResponse.PaymentInfo.CurrentBalance))
							{
								if (Convert.ToDouble(paymentInfoResponse.PaymentInfo.CurrentBalance) > 0)
								{
									IsCurrentChargesVisible = true;
								}
							}
							// A missing or unparsable past-due amount counts as zero and hides the
							// past-due line.
							var pastDue = 0.0;
							double.TryParse(paymentInfoResponse.PaymentInfo.PastDueAmount, out pastDue);

							IsPastDueAmountVisible = pastDue > 0;
						}
					}
				}

				// The total and past-due texts are formatted by ConversionHelpers from the same
				// raw strings tested above.
				FormattedSelectedTotalAmountDue = ConversionHelpers.ConvertStringToCurrency(paymentInfoResponse.PaymentInfo.CurrentBalance, "");
				PastDueAmountText = ConversionHelpers.ConvertStringToCurrency(paymentInfoResponse.PaymentInfo.PastDueAmount, "");

				var currentAmountValue = new decimal();
				var pastDueAmountValue = new decimal();

				// Current charges are the balance minus the past-due part, computed in decimal: a
				// balance of 120.00 with 45.00 past due gives 75.00. If either string fails to
				// parse, CurrentChargesText stays empty from the reset at the top.
				var grabCurrentChargesValue = decimal.TryParse(paymentInfoResponse.PaymentInfo.CurrentBalance, out currentAmountValue);
				var grabPastDueValue = decimal.TryParse(paymentInfoResponse.PaymentInfo.PastDueAmount, out pastDueAmountValue);

				if (grabCurrentChargesValue && grabPastDueValue)
				{
					var currentChargesAmount = currentAmountValue - pastDueAmountValue;

					CurrentChargesText = ConversionHelpers.ConvertStringToCurrency(currentChargesAmount.ToString(), "");
				}

				// When auto-pay is on, the default confirmation text is set here.
				// SetPendingPaymentInfo runs afterwards and may replace it with scheduled-payment
				// wording.
				var isAutoBillPayScheduled = await _paymentService.GetPaymentStatus(Username, currentCA, AuthenticationProvider);
				IsAutoBillPayScheduled = Convert.ToBoolean(isAutoBillPayScheduled.HasRecurringPayment);

				if (IsAutoBillPayScheduled)
				{
					AlertHeader = "Auto pay is enabled";
					AlertText = "Are you sure you want to continue with this payment?";
				}


			}
			catch (Exception ex)
			{
				// IsPendingPaymentsScheduled may already be true if the failure came after the
				// balance branch, so a generic scheduled label is still set.
				if (IsPendingPaymentsScheduled)
				{
					PendingPaymentScheduledText = "Payment scheduled";
				}
				await SignInIfTokenExpired();
			}


			try
			{
				// The pending section starts hidden with empty charges text. Pending-payment
				// details are filled only when the first stage marked payments as scheduled.
				IsPendingPaymentsVisible = false;
				PendingPaymentChargesText = string.Empty;

				if (IsPendingPaymentsScheduled)
				{
					IsPendingPaymentsVisible = false;
					SetPendingPaymentInfo(scheduledPayments);
				}

			}
			catch (Exception ex)
			{
				IsPendingPaymentsVisible = false;
				await SignInIfTokenExpired();
			}

			try
			{
				var billResponse = await _digitalBillService.GetInvoiceList(currentCA, BILL_DATE_FORMAT);
				// A null response, a null list or an empty list takes the else branch, which
				// clears the invoice flag, the EFT message and the digital-bill flag.
				if (billResponse != null && billResponse.Invoices != null && billResponse.Invoices.Count > 0)
				{
					var listInvoices = billResponse.Invoices;
					// Invoices are ordered newest first by IssueDate; DateTime.Parse reads it in the
					// invariant culture, and an unparsable date throws into the catch, which marks
					// invoices as unavailable.
					var bill = listInvoices.OrderByDescending(x => {
						return DateTime.Parse(x.IssueDate, CultureInfo.InvariantCulture);
					});
					var billList = bill.ToList();
					AreInvoicesAvailable = true;
					// After the descending sort, the first element is the most recently issued
					// invoice. AreInvoicesAvailable is already true at this point, so a later
					// failure in this block reaches the catch, which sets it back to false.
					var latestInvoice = billList.First();

					var latestBill = await _digitalBillService.GetDigitalBill(currentCA, latestInvoice.InvoiceNumber);

					if (latestBill != null)
					{
						// This branch only sets ShowDigitalBill to true. It is cleared in the
						// no-invoices branch.
						if (ShowViewDigitalBill(latestInvoice, latestBill))
						{
							ShowDigitalBill = true;
						}

						// The EFT due message comes from the latest bill's general items. A
						// missing header or missing general items clears BankPayScheduledText, and
						// a null bill leaves it as it was.
						if (latestBill.InvoiceHeader != null)
						{
							if (latestBill.InvoiceHeader.GeneralItems != null)
							{
								if (!string.IsNullOrEmpty(latestBill.InvoiceHeader.GeneralItems.EFTPayDueMessage))
								{
									BankPayScheduledText = latestBill.InvoiceHeader.GeneralItems.EFTPayDueMessage;
								}
								else
								{
									BankPayScheduledText = string.Empty;
								}
							}
							else
							{
								BankPayScheduledText = string.Empty;
							}
						}
						else
						{
							BankPayScheduledText = string.Empty;
						}
					}

					// The bill history must be loaded before the PDF check below, which reads
					// JalsariaBillHistoryList.Bills.
					await LoadJalsariaHistoryList();

					// PDF visibility is decided in order. An invoice issued yesterday or later
					// stays hidden, since its issue date plus one day is still on or after today.
					// An older invoice is hidden when the digital bill view is offered. Otherwise
					// it is shown only if the bill history holds the same document number, as with
					// an invoice issued two days ago, no digital bill and a matching history
					// entry. If no case matches, the flag keeps its previous value.
					if (Convert.ToDateTime(latestInvoice.IssueDate, CultureInfo.InvariantCulture).AddDays(1).Date >= DateTime.Now.Date)
					{
						IsDownloadPDFVisible = false;
					}
					else if (ShowDigitalBill == true && Convert.ToDateTime(latestInvoice.IssueDate, CultureInfo.InvariantCulture).AddDays(1).Date < DateTime.Now.Date)
					{
						IsDownloadPDFVisible = false;
					}
					else if (JalsariaBillHistoryList?.Bills != null && JalsariaBillHistoryList.Bills.Any(x => x.DocumentNumber == latestInvoice.InvoiceNumber))
					{
						IsDownloadPDFVisible = true;
					}

					// These feed DigitalBill and DownloadPDF. They are set only when invoices
					// exist, so otherwise those commands keep the last loaded invoice.
					LatestInvoice = latestInvoice;
					Invoice = latestBill;
				}
				else
				{
					AreInvoicesAvailable = false;
					BankPayScheduledText = string.Empty;
					ShowDigitalBill = false;
				}
			}
			catch (Exception ex)
			{
				// Marks invoices unavailable and clears the EFT message. ShowDigitalBill,
				// LatestInvoice and Invoice keep their values.
				AreInvoicesAvailable = false;
				BankPayScheduledText = string.Empty;
				await SignInIfTokenExpired();
			}

			// The bank-pay message is shown only when the account has EFT and the latest bill
			// supplied non-empty text. Every other combination hides it.
			if (IsBankPayScheduled)
			{
				if (!string.IsNullOrEmpty(BankPayScheduledText))
				{
					ShowBankPayScheduledText = true;
				}
				else
				{
					ShowBankPayScheduledText = false;
				}
			}
			else
			{
				ShowBankPayScheduledText = false;
			}

			// Clearing IsBusy also re-evaluates IsCheckbackAfterFirstBillVisible, which stays
			// hidden while busy.
			IsBusy = false;
		}

		/// <summary>
		/// Builds the pending charges text and the scheduled-payment message, and may replace the
		/// confirmation text that PayNow shows. A positive count sets the charges to the response
		/// total prefixed with a dollar sign. Any exception, such as a payment date not in
		/// MM/dd/yyyy form, clears only the scheduled message and leaves anything already assigned
		/// in place.
		/// </summary>
		private void SetPendingPaymentInfo(ScheduledPendingPayments scheduledPendingPayments)
		{
			try
			{
				if (scheduledPendingPayments != null)
				{
					if (scheduledPendingPayments.PendingPaymentsResponse != null)
					{
						var responsePendingPayment = scheduledPendingPayments.PendingPaymentsResponse;

						if (!string.IsNullOrEmpty(responsePendingPayment.PendingPaymentsCount))
						{
							if (Convert.ToInt32(responsePendingPayment.PendingPaymentsCount) > 0)
							{
								IsPendingPaymentsVisible = false;
								PendingPaymentChargesText = "$" + responsePendingPayment.PendingPaymentsTotal;
							}

							// Keeps only payments whose lowercased status equals one of the four
							// pending-status constants, ordered ascending by PaymentDate.
							var orderedAscending = responsePendingPayment.PaymentHistory.PendingPayments.Where(x => x.PaymentStatus.ToLower() == Constants.PendingPaymentScheduled || x.PaymentStatus.ToLower() == Constants.PendingPaymentAuthorized || x.PaymentStatus.ToLower() == Constants.PendingPaymentApproved || x.PaymentStatus.ToLower() == Constants.PendingPayment).OrderBy(x => x.PaymentDate).ToList();

							// With two or more payments, the message gives the response total,
							// with a date only when the first and last payment share one. With
							// exactly one payment, it names that payment's amount and date. With
							// none, no message is set.
							if (orderedAscending.Count > 1)
							{
								var firstPayment = orderedAscending.FirstOrDefault();
								var lastPayment = orderedAscending.LastOrDefault();

								if (firstPayment.PaymentDate == lastPayment.PaymentDate)
								{
									var date = ChangeDateFormatForView(firstPayment.PaymentDate);
									PendingPaymentScheduledText = "Payments totaling $" + responsePendingPayment.PendingPaymentsTotal.Trim() + " are scheduled for " + date;
									// In every branch, an auto-pay account gets the same generic
									// warning. Other accounts get wording that repeats the total
									// or amount, plus the date when there is one.
									if (IsAutoBillPayScheduled)
									{
										AlertHeader = "Are you sure?";
										AlertText = "Your account has one or more scheduled payments. Automatic payments are also enabled on this account. Do you still want to continue?";
									}
									else
									{
										AlertHeader = "Multiple payments scheduled";
										AlertText = "Your account has scheduled payments totaling $" + responsePendingPayment.PendingPaymentsTotal.Trim() + " for " + date + ". Would you like to continue with this new payment?";
									}
								}
								else
								{
									PendingPaymentScheduledText = "Payments totaling $" + responsePendingPayment.PendingPaymentsTotal.Trim() + " have been scheduled";
									if (IsAutoBillPayScheduled)
									{
										AlertHeader = "Are you sure?";
										AlertText = "Your account has one or more scheduled payments. Automatic payments are also enabled on this account. Do you still want to continue?";
									}
									else
									{
										AlertHeader = "Multiple payments scheduled";
										AlertText = "Your account has scheduled payments totaling $" + responsePendingPayment.PendingPaymentsTotal.Trim() + ". Would you like to continue with this new payment?";
									}
								}
							}
							else
							{
								var payment = orderedAscending.FirstOrDefault();
								if (payment != null)
								{
									var date = ChangeDateFormatForView(payment.PaymentDate);
									PendingPaymentScheduledText = "Payment of $" + payment.PaymentAmount.Trim() + " is scheduled for " + date;
									if (IsAutoBillPayScheduled)
									{
										AlertHeader = "Are you sure?";
										AlertText = "Your account has one or more scheduled payments. Automatic payments are also enabled on this account. Do you still want to continue?";
									}
									else
									{
										AlertHeader = "A payment  is scheduled";
										AlertText = "Your account has a scheduled payment of $" + payment.PaymentAmount.Trim() + " for " + date + ". Would you like to continue with this new payment.";
									}

								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				PendingPaymentScheduledText = string.Empty;
			}
		}

		/// <summary>
		/// Confirmations are checked in order. Auto-pay accounts see the alert when its text is
		/// non-empty. EFT accounts without auto-pay always see the fixed EFT dialog. Other accounts
		/// see the scheduled-payment alert if one was set, and otherwise payment starts directly.
		/// Cancel in any dialog returns without paying.
		/// </summary>
		private async void PayNow()
		{
			if (IsAutoBillPayScheduled)
			{
				if (!string.IsNullOrEmpty(AlertText))
				{
					var confirmDelete = await dialogService.ShowAlertAsync(AlertHeader, AlertText, "Yes, continue", "Cancel");
					if (confirmDelete)
					{
						BasePayNow();
					}
				}
				else
				{
					BasePayNow();
				}
			}
			else if (IsBankPayScheduled)
			{
				var confirmDelete = await dialogService.ShowAlertAsync("EFT is setup on your account", "You currently have monthly EFT payments setup with your bank account. Would you like to continue with this payment?", "Yes, continue", "Cancel");
				if (confirmDelete)
				{
					BasePayNow();
				}
			}
			else if (!string.IsNullOrEmpty(AlertText))
			{
				var confirmDelete = await dialogService.ShowAlertAsync(AlertHeader, AlertText, "Yes, continue", "Cancel");
				if (confirmDelete)
				{
					BasePayNow();
				}
			}
			else
			{
				BasePayNow();
			}
		}

		/// <summary>
		/// Cash-only customers go to PaymentDoNotAcceptViewModel. Others get SetEbppAcceptTerms
		/// first when EbppAcceptTerms is empty, then go to the EFT page, the auto-pay management
		/// page or the auto-pay setup page, checked in that order.
		/// </summary>
		private async void AutoBillPay()
		{
			if (IsCashOnlyCustomer())
			{
				await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
			}
			else
			{
				if (string.IsNullOrEmpty(EbppAcceptTerms))
				{
					await SetEbppAcceptTerms();
				}

				if (IsBankPayScheduled)
				{
					await navigationService.NavigateToAsync<NativeEFTScheduledViewModel>();
				}
				else if (IsAutoBillPayScheduled)
				{
					await navigationService.NavigateToAsync<NativeAutopayManageViewModel>();
				}
				else
				{
					await navigationService.NavigateToAsync<NativeAutopayViewModel>();
				}
			}
		}

		/// <summary>
		/// Same gate as AutoBillPay, then opens NativePaymentHistoryViewModel.
		/// </summary>
		private async void SchedulePayments()
		{
			if (IsCashOnlyCustomer())
			{
				await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
			}
			else
			{
				if (string.IsNullOrEmpty(EbppAcceptTerms))
				{
					await SetEbppAcceptTerms();
				}
				await navigationService.NavigateToAsync<NativePaymentHistoryViewModel>();
			}
		}

		/// <summary>
		/// Same gate as AutoBillPay, then opens NativeWalletViewModel.
		/// </summary>
		private async void PaymentMethods()
		{
			if (IsCashOnlyCustomer())
			{
				await navigationService.NavigateToAsync<PaymentDoNotAcceptViewModel>();
			}
			else
			{
				if (string.IsNullOrEmpty(EbppAcceptTerms))
				{
					await SetEbppAcceptTerms();
				}
				await navigationService.NavigateToAsync<NativeWalletViewModel>();
			}
		}

		/// <summary>
		/// Passes the eligibility flags, as last loaded by LoadPaymentArrangements, to the
		/// arrangements page in a new PaymentArrangementsEligibility object.
		/// </summary>
		private async void PaymentArrangements()
		{
			GoogleAnalytics.Current.Tracker.SendEvent("Payment Arrangements", "User clicked on payment arrangements");

			var eligibility = new PaymentArrangementsEligibility();
			eligibility.IsEligibleForMinimumPayment = IsEligibleForMinimumPayment;
			eligibility.IsEligibleForInstallment = IsEligibleForInstallmentPlan;
			eligibility.IsEligibleForDeferrals = IsEligibleForDeferral;
			eligibility.ActiveInstallmentsAvailable = AreActiveInstallmentsAvailable;
			await navigationService.NavigateToAsync<PaymentArrangementsViewModel>(eligibility);
		}

		/// <summary>
		/// Marks the latest invoice, then passes it with its bill, the EFT message and the bill
		/// history to the digital bill page. It needs LatestInvoice, which is set only after
		/// GetBillSummary has found invoices.
		/// </summary>
		private async void DigitalBill()
		{
			GoogleAnalytics.Current.Tracker.SendEvent("Digital Bill", "User clicked on digital bill");
			var viewArguments = new DigitalBillDetail();
			LatestInvoice.IsLatest = true;
			viewArguments.InvoiceItem = LatestInvoice;
			viewArguments.Invoice = Invoice;
			viewArguments.BankPayScheduledText = BankPayScheduledText;
			viewArguments.JalsariaBillHistoryList = JalsariaBillHistoryList;

			await navigationService.NavigateToAsync<DigitalBillViewModel>(viewArguments);
		}

		private async Task PaperlessBilling()
		{
			await navigationService.NavigateToAsync<BillManagePaperlessViewModel>();
		}

		private async Task PaymentHistory()
		{
			await navigationService.NavigateToAsync<NativePaymentHistoryViewModel>();
		}

		private async Task BillHistory()
		{
			// The page receives whatever history the last load left.
			await navigationService.NavigateToAsync<BillHistoryViewModel>(JalsariaBillHistoryList);
		}

		private async Task DownloadPDF()
		{
			// Delegates to the base overload with the latest invoice loaded by GetBillSummary.
			await DownloadPDF(LatestInvoice);
		}

		/// <summary>
		/// The two option panels are exclusive: this method and ShowPaymentOptions each show one
		/// panel and hide the other.
		/// </summary>
		private void ShowBillOptions()
		{
			IsBillOptionsVisible = true;
			IsPaymentOptionsVisible = false;
		}

		private void ShowPaymentOptions()
		{
			IsBillOptionsVisible = false;
			IsPaymentOptionsVisible = true;
		}

		/// <summary>
		/// Parses exactly a two-digit month, two-digit day and four-digit year separated by slashes
		/// in the invariant culture. It returns the abbreviated month name, two-digit day, comma
		/// and year in the current culture. Any other input shape throws FormatException, which
		/// SetPendingPaymentInfo catches.
		/// </summary>
		private string ChangeDateFormatForView(string dateString)
		{
			var provider = CultureInfo.InvariantCulture;
			var date = DateTime.ParseExact(dateString, "MM/dd/yyyy", provider);
			return date.ToString("MMM dd, yyyy");
		}

		/// <summary>
		/// Format string sent with each invoice-list request.
		/// </summary>
		static string BILL_DATE_FORMAT = "MMM d, yyyy";
	}
}
