/*
 * Backs a payment arrangements menu that shows which options an account may use (minimum payment,
 * installment plan, deferral) and opens the matching screen. Eligibility arrives as navigation
 * data in InitializeAsync, which copies its flags into bindable properties and clears IsBusy. When
 * active installments exist, the installments command reads installment history from the payment
 * service. It reshapes that history with LoadInstallments into unpaid, earlier paid and latest
 * paid entries, then picks the current or the plain history screen depending on whether a latest
 * paid amount is present. Without active installments it opens the plan setup screen. The file
 * also defines the Installment and InstallmentHistory display types that carry this data.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Plugin.GoogleAnalytics;

namespace TelneTra.ViewModels
{
    public class PaymentArrangementsViewModel : BaseViewModel
    {
        bool _isBusy;
        bool _multipleAccounts;
        bool _isEligibleForMinimumPayment;
        bool _isEligibleForInstallmentPlan;
        bool _isEligibleForDeferral;
        bool _areActiveInstallmentsAvailable;
        PaymentArrangementsEligibility _eligibility;
        IPaymentService _paymentService;


        public bool IsEligibleForMinimumPayment
        {
            get { return _isEligibleForMinimumPayment; }
            set
            {
                _isEligibleForMinimumPayment = value;
                RaisePropertyChanged(() => IsEligibleForMinimumPayment);
            }
        }

        public bool IsEligibleForInstallmentPlan
        {
            get { return _isEligibleForInstallmentPlan; }
            set
            {
                _isEligibleForInstallmentPlan = value;
                RaisePropertyChanged(() => IsEligibleForInstallmentPlan);
            }
        }

        public bool MultipleAccounts
        {
            get { return _multipleAccounts; }
            set
            {
                _multipleAccounts = value;
                RaisePropertyChanged(() => MultipleAccounts);
            }
        }

        public bool IsEligibleForDeferral
        {
            get { return _isEligibleForDeferral; }
            set
            {
                _isEligibleForDeferral = value;
                RaisePropertyChanged(() => IsEligibleForDeferral);
            }
        }

        public bool AreActiveInstallmentsAvailable
        {
            get { return _areActiveInstallmentsAvailable; }
            set
            {
                _areActiveInstallmentsAvailable = value;
                RaisePropertyChanged(() => AreActiveInstallmentsAvailable);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Each read creates a new Command. The handlers are async void, so callers cannot await
        /// the navigation they start.
        /// </summary>
        public ICommand MinimumPaymentCommand => new Xamarin.Forms.Command(() => MinimumPayment());
        public ICommand PaymentInstallmentsCommand => new Xamarin.Forms.Command(() => PaymentInstallments());
        public ICommand PaymentDeferralsCommand => new Xamarin.Forms.Command(() => PaymentDeferrals());

        public override Task InitializeAsync(object navigationData)
        {

            // Any other navigation data, including null, leaves every eligibility flag false and
            // IsBusy still true from the constructor.
            if (navigationData is PaymentArrangementsEligibility)
            {
                var eligibility = (PaymentArrangementsEligibility)navigationData;
                // After the type test eligibility cannot be null, so each of these lines copies
                // one flag from it.
                IsEligibleForMinimumPayment = eligibility != null ? eligibility.IsEligibleForMinimumPayment : false;
                IsEligibleForInstallmentPlan = eligibility != null ? eligibility.IsEligibleForInstallment : false;
                IsEligibleForDeferral = eligibility != null ? eligibility.IsEligibleForDeferrals : false;
                AreActiveInstallmentsAvailable = eligibility != null ? eligibility.ActiveInstallmentsAvailable : false;

                IsBusy = false;
            }
            return Task.FromResult(0);
        }

        public PaymentArrangementsViewModel(IPaymentService paymentService)
        {
            // Stays busy until InitializeAsync receives eligibility data.
            IsBusy = true;
            _paymentService = paymentService;
            // Read once at construction; as a copied bool it does not follow later changes to
            // HasMultipleAccounts.
            MultipleAccounts = HasMultipleAccounts;
        }

        async void MinimumPayment()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment Arrangements", "User clicked on minimum payment");
            await navigationService.NavigateToAsync<MinimumPaymentViewModel>();
        }

        async void PaymentDeferrals()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment Arrangements", "User clicked on payment deferrals");
            await navigationService.NavigateToAsync<PaymentDeferralsViewModel>();
        }

        /// <summary>
        /// The analytics event is sent only on the path that opens the setup screen, not when
        /// installment history is shown.
        /// </summary>
        async void PaymentInstallments()
        {
            try
            {
                // Active installments mean a plan already exists, so its history is fetched and
                // shown instead of the setup screen.
                if (AreActiveInstallmentsAvailable)
                {
                    var history = await GetInstallmentsHistory();
                    // GetInstallmentsHistory returns null when no plan is in progress or the call
                    // fails, so history may be null here; the user is then told it is unavailable.
                    if (history == null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Payment Installments", "Installment history is not available right now. Please try again later.", "OK");
                        return;
                    }
                    // LoadInstallments always sets LatestPaidInstallment, but leaves its amount
                    // null when nothing has been paid. A non-empty amount therefore means at least
                    // one paid installment, which selects the current-history screen.
                    if (history.LatestPaidInstallment != null && !String.IsNullOrEmpty(history.LatestPaidInstallment.InstallmentAmount))
                    {                       
                        await navigationService.NavigateToAsync<PaymentInstallmentsCurrentHistoryViewModel>(history);
                    }
                    else
                    {
                        await navigationService.NavigateToAsync<PaymentInstallmentsHistoryViewModel>(history);
                    }
                }
                else
                {
                    GoogleAnalytics.Current.Tracker.SendEvent("Payment Arrangements", "User clicked on payment installments");
                    await navigationService.NavigateToAsync<PaymentInstallmentsViewModel>();
                }

            }
            catch(Exception e)
            {
                
            }            
        }

        /// <summary>
        /// Returns null in several cases: the output or its list is null, no plan has the status
        /// Constants.PaymentInstallmentsProgressStatus, or the service call throws. Otherwise it
        /// returns the reshaped history of the last matching plan.
        /// </summary>
        public async Task<InstallmentHistory> GetInstallmentsHistory()
        {
            try
            {
                // Reads the contract account from SelectedAccount; if that chain throws, control
                // goes to the catch.
                var installmentOutput = await _paymentService.GetInstallmentsHistory(SelectedAccount.AccountInformation.ContractAccount);

                if (installmentOutput != null && installmentOutput.Installments != null)
                {
                    // If several plans share that status, LastOrDefault keeps the last one in the
                    // order the service returned.
                    var currentInstallments = installmentOutput.Installments.ToList().Where(x => x.Status == Constants.PaymentInstallmentsProgressStatus).LastOrDefault();

                    if (currentInstallments != null)
                    {
                        // Items are sorted by their DueDate string before being handed on;
                        // LoadInstallments then orders each group by Number.
                        var installmentItems = currentInstallments.Items.OrderBy(x => x.DueDate).ToList();
                        return LoadInstallments(installmentItems);
                    }
                }
            }
            catch (Exception e)
            {
                // After any failure the token is checked through SignInIfTokenExpired, and
                // execution falls through to return null.
                await SignInIfTokenExpired();
            }

            return null;
        }

        /// <summary>
        /// Splits the items into unpaid (Total equals Unpaid) and paid (any difference), each
        /// ordered by the Number string, then moves the last paid item out into
        /// LatestPaidInstallment. Example: items 1 to 4 where payments exist on 1 and 2 give unpaid
        /// [3, 4], a latest paid of 2 and a paid list of [1].
        /// </summary>
        private InstallmentHistory LoadInstallments(List<InstallmentItem> installmentItems)
        {
            var installmentHistory = new InstallmentHistory();
            // Starts as an empty Installment rather than null, so LatestPaidInstallment is always
            // set; its InstallmentAmount stays null when nothing has been paid.
            Installment lastPaidInstallment = new Installment();
            var unpaidInstallmentsList = new ObservableCollection<Installment>();
            var paidInstallmentsList = new ObservableCollection<Installment>();

            // An item counts as unpaid only while its Unpaid value equals its Total, so a partly
            // paid item falls into the paid group.
            var unpaidInstallments = installmentItems.Where(x => x.Total == x.Unpaid).OrderBy(x => x.Number).ToList();
            var paidInstallments = installmentItems.Where(x => x.Total != x.Unpaid).OrderBy(x => x.Number).ToList();

            foreach (var unpaidInstallment in unpaidInstallments)
            {
                // Unpaid rows show the Unpaid value after a dollar sign and an empty due date when
                // none is given. int.Parse throws if Number is not an integer.
                unpaidInstallmentsList.Add(new Installment
                {
                    Index = int.Parse(unpaidInstallment.Number),
                    InstallmentAmount = $"${unpaidInstallment.Unpaid}",
                    DueDate = !String.IsNullOrEmpty(unpaidInstallment.DueDate) ? $"{unpaidInstallment.DueDate.ConvertDateFormatFrom_YYYY_MM_DD_To_MMDDYY()}" : String.Empty
                });
            }

            if (paidInstallments.Count > 0)
            {
                // Because the paid list is ordered by Number, its last entry is the paid item that
                // sorts last.
                var latestPaid = paidInstallments.LastOrDefault();
                if (latestPaid != null)
                {
                    lastPaidInstallment = new Installment
                    {
                        Index = int.Parse(latestPaid.Number),
                        InstallmentAmount = $"${latestPaid.Amount}",
                        DueDate = $"{latestPaid.DueDate.ConvertDateFormatFrom_YYYY_MM_DD_To_MMDDYY()}"
                    };
                }

                // Removes that entry so the latest paid item appears only in
                // LatestPaidInstallment, not also in PaidInstallments.
                paidInstallments.RemoveAt(paidInstallments.Count - 1);
            }

            foreach (var paidInstallment in paidInstallments)
            {
                // Paid rows show Amount rather than Unpaid, and convert DueDate without the empty
                // check used for unpaid rows.
                paidInstallmentsList.Add(new Installment
                {
                    Index = int.Parse(paidInstallment.Number),
                    InstallmentAmount = $"${paidInstallment.Amount}",
                    DueDate = $"{paidInstallment.DueDate.ConvertDateFormatFrom_YYYY_MM_DD_To_MMDDYY()}"
                });
            }

            installmentHistory.UnpaidInstallments = unpaidInstallmentsList;
            installmentHistory.PaidInstallments = paidInstallmentsList;

            installmentHistory.LatestPaidInstallment = lastPaidInstallment;

            return installmentHistory;
        }
    }

    /// <summary>
    /// Display row for one installment: Index comes from the item number, and the amount and due
    /// date are already formatted as strings.
    /// </summary>
    public class Installment
    {
        public int Index { get; set; }
        public string InstallmentAmount { get; set; }
        public string DueDate { get; set; }
    }

    /// <summary>
    /// Built by LoadInstallments and passed as navigation data to the installment history screens.
    /// </summary>
    public class InstallmentHistory
    {
        public ObservableCollection<Installment> UnpaidInstallments { get; set; }
        public ObservableCollection<Installment> PaidInstallments { get; set; }
        public Installment LatestPaidInstallment { get; set; }
    }
}
