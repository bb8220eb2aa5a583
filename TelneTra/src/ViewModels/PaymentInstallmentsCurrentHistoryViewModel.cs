/*
 * Shows an installment plan's paid and unpaid installments plus the latest paid one, all taken
 * from an InstallmentHistory passed in as navigation data. The constructor sets IsBusy and empty
 * collections. InitializeAsync replaces them and clears IsBusy; if the data is missing or of
 * another type, the empty collections and the null latest installment remain. The commands open an
 * external history URI or navigate to the authenticated payment web view.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaymentInstallmentsCurrentHistoryViewModel : BaseViewModel
    {
        private IPaymentService _paymentService;
        private ObservableCollection<Installment> _paidInstallments;
        private ObservableCollection<Installment> _unpaidInstallments;
        private Installment _latestPaidInstallment;

        private bool _showCurrentInstallment;
        public bool ShowCurrentInstallment { get => _showCurrentInstallment; set { _showCurrentInstallment = value; RaisePropertyChanged(() => ShowCurrentInstallment); } }

        public Installment LatestPaidInstallment { get => _latestPaidInstallment; set { _latestPaidInstallment = value; RaisePropertyChanged(() => LatestPaidInstallment); } }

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
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Holds the navigation data as received, or null when it was not an InstallmentHistory.
        /// </summary>
        public InstallmentHistory InstallmentHistory { get; set; }
        public ObservableCollection<Installment> UnpaidInstallments { get => _unpaidInstallments; set { _unpaidInstallments = value; RaisePropertyChanged(() => UnpaidInstallments); } }
        public ObservableCollection<Installment> PaidInstallments { get => _paidInstallments; set { _paidInstallments = value; RaisePropertyChanged(() => PaidInstallments); } }

        public Command PastInstallmentsCommand => new Command((x) => PastInstallments());
        public Command MakePaymentCommand => new Command((x) => MakePayment());

        public override Task InitializeAsync(object navigationData)
        {
            this.InstallmentHistory = navigationData as InstallmentHistory;
            if (this.InstallmentHistory != null)
            {
                // The history's own collection instances are assigned, not copied, so the page
                // shows whatever those instances hold.
                this.UnpaidInstallments = this.InstallmentHistory.UnpaidInstallments;
                this.PaidInstallments = this.InstallmentHistory.PaidInstallments;
                this.LatestPaidInstallment = this.InstallmentHistory.LatestPaidInstallment;
            }

            this.IsBusy = false;
            // All the work is synchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }

        public PaymentInstallmentsCurrentHistoryViewModel(IPaymentService paymentService)
        {
            IsBusy = true;
            _paymentService = paymentService;
            PaidInstallments = new ObservableCollection<Installment>();
            UnpaidInstallments = new ObservableCollection<Installment>();

            LatestPaidInstallment = null;
        }

        public void PastInstallments()
        {
            // Opens the constant's address with Device.OpenUri rather than navigating to a page
            // inside the app.
            Device.OpenUri(new Uri(Models.Constants.PaymentInstallmentHistory));
        }

        public async void MakePayment()
        {
            await navigationService.NavigateToAsync<PaymentAuthenticatedWebViewModel>();
        }
    }
}
