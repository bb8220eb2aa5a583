/*
 * Shows the amount and due date of a minimum payment the user has just enrolled in, and lets them
 * pay it now or leave. InitializeAsync takes a SelectedMinimumPayment from navigation, copies its
 * amount and due date into bindable properties, and clears the IsBusy flag that the constructor
 * sets. MakePaymentCommand builds a MinPayPaymentRequest from that same object and the selected
 * account, queues it through the payment service, then calls BasePayNow. CloseCommand returns to
 * the bill summary.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;
using TelneTra.Services;

namespace TelneTra.ViewModels
{
    public class MinimumPaymentConfirmationViewModel : BaseViewModel
    {
        private string _emailText;
        private bool _isBusy;
        private decimal _minimumPaymentAmount;
        private DateTime _minimumPaymentDueDate;
        private IPaymentService _paymentService;
        private SelectedMinimumPayment _selectedMinimumPayment;

        public decimal MinimumPaymentAmount
        {
            get { return _minimumPaymentAmount; }
            set
            {
                _minimumPaymentAmount = value;
                RaisePropertyChanged(() => MinimumPaymentAmount);
            }
        }
        public string EmailText
        {
            get { return _emailText; }
            set
            {
                _emailText = value; RaisePropertyChanged(() => EmailText);
            }
        }
        public DateTime MinimumPaymentDueDate
        {
            get { return _minimumPaymentDueDate; }
            set
            {
                _minimumPaymentDueDate = value;
                RaisePropertyChanged(() => MinimumPaymentDueDate);
            }
        }

        public SelectedMinimumPayment SelectedMinimumPayment
        {
            get
            {
                return _selectedMinimumPayment;
            }
            set
            {
                _selectedMinimumPayment = value;
                RaisePropertyChanged(() => SelectedMinimumPayment);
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
        /// <summary>
        /// Acts only when navigationData is a SelectedMinimumPayment; any other value leaves the
        /// amount at zero, the date at its default and IsBusy true. The returned task is already
        /// complete, since nothing here awaits.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is SelectedMinimumPayment)
            {
                SelectedMinimumPayment = (SelectedMinimumPayment)navigationData;
                MinimumPaymentAmount = SelectedMinimumPayment != null ? SelectedMinimumPayment.MinimumPaymentAmount : Convert.ToDecimal("0.00");
                MinimumPaymentDueDate = SelectedMinimumPayment != null ? SelectedMinimumPayment.DueDate : DateTime.Now;
                IsBusy = false;
            }

            return Task.FromResult(0);
        }
        /// <summary>
        /// A new Command is built each time the property is read, and it runs MakePayment without
        /// awaiting it.
        /// </summary>
        public ICommand MakePaymentCommand => new Command(() => MakePayment());
        public ICommand CloseCommand => new Command(() => Close());
        public MinimumPaymentConfirmationViewModel(IPaymentService paymentService)
        {
            IsBusy = true;
            // The message is built once here, so it keeps whatever EmailAddress the base class
            // held at construction.
            EmailText = "We sent an email confirmation to " + EmailAddress + ". Pay the minimum now or before the due date to prevent service interruption.";

            _paymentService = paymentService;
            LoadViewModel();
        }

        private void LoadViewModel()
        {
            if (SelectedMinimumPayment != null)
            {
                MinimumPaymentAmount = SelectedMinimumPayment != null ? SelectedMinimumPayment.MinimumPaymentAmount : Convert.ToDecimal("0.00");
                MinimumPaymentDueDate = SelectedMinimumPayment != null ? SelectedMinimumPayment.DueDate : DateTime.Now;
            }
        }

        /// <summary>
        /// Reads SelectedMinimumPayment and SelectedAccount, so it relies on InitializeAsync having
        /// run with a payment object. If either is null, the resulting exception lands in the catch
        /// below.
        /// </summary>
        private async void MakePayment()
        {
            try
            {
                var minPayRequest = new MinPayPaymentRequest();
                minPayRequest.ContractAccount = SelectedAccount.AccountInformation.ContractAccount;
                minPayRequest.MinimumPaymentAmount = SelectedMinimumPayment.MinimumPaymentAmount.ToString();
                // The date is written as MM/dd/yyyy with the invariant culture, e.g. 03/05/2024,
                // matching the exact pattern the parse expects.
                minPayRequest.DueDate = ChangeDateFormatForBackend(SelectedMinimumPayment.DueDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                minPayRequest.OptionalPaymentText = "MinimumPayment";
                minPayRequest.CustomerConfirmationMessage = string.Empty;

                // Awaited, so BasePayNow runs only after the payment has been queued.
                await _paymentService.QueueMinimumPayment(SelectedAccount.AccountInformation.ContractAccount, minPayRequest);
            }

            catch (Exception ex)
            {
                // Any failure goes to the token check and returns early, so BasePayNow is skipped.
                await SignInIfTokenExpired();
                return;
            }

            BasePayNow();
        }

        /// <summary>
        /// Turns MM/dd/yyyy text into yyyy-MM-dd, e.g. "03/05/2024" becomes "2024-03-05". Text that
        /// does not match the exact pattern yields an empty string rather than an exception.
        /// </summary>
        private string ChangeDateFormatForBackend(string dateString)
        {
            DateTime returnDate;
            if (DateTime.TryParseExact(dateString, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out returnDate))
            {
                return returnDate.ToString("yyyy-MM-dd");
            }
            return string.Empty;
        }
        /// <summary>
        /// Navigates the detail page to the bill summary without first resetting the master-detail
        /// page, unlike the autopay screens.
        /// </summary>
        private async void Close()
        {
            await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
        }


    }


}
