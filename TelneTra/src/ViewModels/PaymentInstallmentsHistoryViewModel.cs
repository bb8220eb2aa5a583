/*
 * Shows the paid and unpaid installments of a plan passed in as an InstallmentHistory during
 * navigation. The constructor marks the page busy and starts with empty collections.
 * InitializeAsync swaps in the history's collections when the data has the right type and clears
 * IsBusy in either case. PastInstallments opens an external history URI, and MakePayment hands off
 * to the inherited BasePayNow.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaymentInstallmentsHistoryViewModel : BaseViewModel
    {
        private IPaymentService _paymentService;
        private ObservableCollection<Installment> _paidInstallments;
        private ObservableCollection<Installment> _unpaidInstallments;
        private Installment _latestPaidInstallment;

        public ObservableCollection<Installment> UnpaidInstallments { get => _unpaidInstallments; set { _unpaidInstallments = value; RaisePropertyChanged(() => UnpaidInstallments); } }
        public ObservableCollection<Installment> PaidInstallments { get => _paidInstallments; set { _paidInstallments = value; RaisePropertyChanged(() => PaidInstallments); } }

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

        public InstallmentHistory InstallmentHistory { get; set; }

        public Command PastInstallmentsCommand => new Command((x) => PastInstallments());
        public Command MakePaymentCommand => new Command((x) => MakePayment());

        public override Task InitializeAsync(object navigationData)
        {
            this.InstallmentHistory = navigationData as InstallmentHistory;
            // Other navigation data leaves the constructor's empty collections in place.
            // LatestPaidInstallment is not read from the history here and stays null.
            if (this.InstallmentHistory != null)
            {
                this.UnpaidInstallments = this.InstallmentHistory.UnpaidInstallments;
                this.PaidInstallments = this.InstallmentHistory.PaidInstallments;
            }

            // This runs outside the null check, so a missing history still ends the busy state.
            this.IsBusy = false;
            return Task.FromResult(0);
        }

        public PaymentInstallmentsHistoryViewModel(IPaymentService paymentService)
        {
            // Stays true until InitializeAsync runs.
            IsBusy = true;
            _paymentService = paymentService;
            PaidInstallments = new ObservableCollection<Installment>();
            UnpaidInstallments = new ObservableCollection<Installment>();
        }

        public void PastInstallments()
        {
            Device.OpenUri(new Uri(Models.Constants.PaymentInstallmentHistory));
        }

        public async void MakePayment()
        {
            BasePayNow();
        }
    }
}
