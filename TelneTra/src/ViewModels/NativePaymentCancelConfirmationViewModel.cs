/*
 * Holds the details of a payment result and offers two ways onward. InitializeAsync copies a
 * NativePayResult's method, amount, date, confirmation number and autopay enrollment, trimming the
 * text fields. ReturnToOverview sets both the master-detail root and its detail to DashboardView.
 * ReturnToAutopaySetup navigates to NativeAutopaySetupViewModel.
 */
using TelneTra.Models;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class NativePaymentCancelConfirmationViewModel : BaseViewModel
    {
        private bool _isAutoBillPay;
        private string _paymentMethod;
        private string _paymentDate;
        private string _confirmationNumber;

        public string PaymentMethod
        {
            get
            {
                return _paymentMethod;
            }
            set
            {
                _paymentMethod = value;
                RaisePropertyChanged(() => PaymentMethod);
            }
        }

        public string PaymentDate
        {
            get
            {
                return _paymentDate;
            }
            set
            {
                _paymentDate = value;
                RaisePropertyChanged(() => PaymentDate);
            }
        }

        public bool IsAutoBillPay
        {
            get => _isAutoBillPay;
            set
            {
                _isAutoBillPay = value;
                RaisePropertyChanged(() => IsAutoBillPay);
            }
        }

        public string ConfirmationNumber
        {
            get => _confirmationNumber;
            set
            {
                _confirmationNumber = value;
                RaisePropertyChanged(() => ConfirmationNumber);
            }
        }

        string _paymentAmount;
        public string PaymentAmount
        {
            get
            {
                return _paymentAmount;
            }
            set
            {
                _paymentAmount = value;
                RaisePropertyChanged(() => PaymentAmount);
            }
        }

        bool _autoPayEnrolled;
        public bool AutoPayEnrolled
        {
            get
            {
                return _autoPayEnrolled;
            }
            set
            {
                _autoPayEnrolled = value;
                RaisePropertyChanged(() => AutoPayEnrolled);
            }
        }

        /// <summary>
        /// Each read builds a new Command bound to the matching private handler.
        /// </summary>
        public ICommand ReturnToOverviewCommand => new Command(() => ReturnToOverview());
        public ICommand ReturnToAutopaySetupCommand => new Command(() => ReturnToAutopaySetup());

        public NativePaymentCancelConfirmationViewModel()
        {
        }


        /// <summary>
        /// Ignores any other navigation data. The text fields are trimmed of surrounding whitespace
        /// before being stored, unlike NativePaymentConfirmationViewModel, which stores them as
        /// given.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is NativePayResult)
            {
                NativePayResult result = (NativePayResult)navigationData;
                PaymentMethod = result.PaymentMethod.Trim();
                PaymentAmount = result.PaymentAmount.Trim();
                PaymentDate = result.PaymentDate.Trim();
                AutoPayEnrolled = result.AutoPayEnrolled;
                ConfirmationNumber = result.ConfirmationNumber.Trim();
            }
            // Returns a completed task because nothing here is awaited.
            return Task.FromResult(0);
        }

        /// <summary>
        /// The two calls are awaited in order: SetMasterDetailAsync with DashboardView runs first,
        /// then NavigateToDetailAsync targets the same view.
        /// </summary>
        private async void ReturnToOverview()
        {
            await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
            await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
        }

        /// <summary>
        /// Navigates by view model type and passes no navigation data.
        /// </summary>
        private async void ReturnToAutopaySetup(){
            await navigationService.NavigateToAsync<NativeAutopaySetupViewModel>();
        }
    }
}
