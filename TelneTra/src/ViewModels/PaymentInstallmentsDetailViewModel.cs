/*
 * Turns a previewed installment plan, received as navigation data, into display rows and enrolls
 * the account in that plan on submit. InitializeAsync copies each preview item into an
 * Installment, using its number as Index, a dollar-prefixed amount and a converted due date, then
 * clears the IsBusy flag that the constructor set. SubmitInstallments builds a request from the
 * plan's number of installments, the selected account's contract account and the mobile channel.
 * It waits for the create call, then opens the confirmation page; errors trigger a token check and
 * an alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaymentInstallmentsDetailViewModel : BaseViewModel
    {
        public ObservableCollection<Installment> Installments { get; set; }
        /// <summary>
        /// Null until InitializeAsync runs, or when the navigation data was not a
        /// PreviewInstallment; in that case SubmitInstallments returns without doing anything.
        /// </summary>
        public PreviewInstallment SelectedInstallment { get; set; }

        // Busy indicator while getting date from backEnd and processing the response from from back end
        private bool _isBusy;

        private IPaymentService _paymentService;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public ICommand SubmitCommand => new Command((x) => SubmitInstallments());

        public ICommand CancelCommand => new Command((x) => Cancel());

        public PaymentInstallmentsDetailViewModel(IPaymentService paymentService,
                                                  ICustomerAccountService customerAccountService)
        {
            IsBusy = true;
            _paymentService = paymentService;
            Installments = new ObservableCollection<Installment>();
        }

        public override Task InitializeAsync(object navigationData)
        {
            SelectedInstallment = navigationData as PreviewInstallment;
            if (SelectedInstallment != null && SelectedInstallment.Items.Any())
            {
                foreach (var item in SelectedInstallment.Items)
                {
                    // Each item's Number must parse as an int, or int.Parse throws. An amount of
                    // "40.00" becomes "$40.00", and an empty due date stays empty instead of being
                    // converted.
                    Installments.Add(new Installment()
                    {
                        Index = int.Parse(item.Number),
                        InstallmentAmount = "$" + item.Amount,
                        DueDate = string.IsNullOrEmpty(item.DueDate) ? string.Empty : ConversionHelpers.ConvertDateFormatFrom_YYYY_MM_DD_To_MMDDYY(item.DueDate)
                    });
                }
            }
            IsBusy = false;
            return Task.FromResult(0);
        }

        public async void SubmitInstallments()
        {
            // With no plan passed in there is nothing to submit.
            if (SelectedInstallment == null)
                return;
            // Converting to int and back normalizes the count, so a Number of "03" is sent as "3".
            int installmentCount = Convert.ToInt32(SelectedInstallment.Number);

            SelectedInstallment selectedInstallments = new SelectedInstallment();
            selectedInstallments.ContractAccount = SelectedAccount.AccountInformation.ContractAccount;
            selectedInstallments.Channel = Constants.MobileChannelText;
            selectedInstallments.InstallmentCount = installmentCount.ToString();

            try
            {
                // The event is sent before the create call, so it is recorded even when enrollment
                // then fails.
                GoogleAnalytics.Current.Tracker.SendEvent("Payment Arrangements", "User enrolled in payment installments");
                // Awaited, so the confirmation page opens only after the create call completes,
                // and its errors reach this catch.
                await _paymentService.CreateInstallments(selectedInstallments);
                await navigationService.NavigateToAsync<PaymentInstallmentsConfirmationViewModel>();
            }
            catch (Exception)
            {
                // The token check is awaited first, and the alert is shown after it.
                await SignInIfTokenExpired();
                await Application.Current.MainPage.DisplayAlert("Payment Installments", "Installment plan enrollment could not be completed. Please try again later.", "OK");
            }
        }

        public async void Cancel()
        {
            await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
        }
    }
}
