/*
 * Fills the confirmation screen for a guest payment from a PaymentJalsariaCallbackResponse.
 * InitializeAsync copies the account and confirmation number, and builds display strings for the
 * payment method, amount and date through string slicing and ConversionHelpers. Two commands
 * follow: one resets navigation to the unauthenticated dashboard, the other opens account
 * registration.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class NativePaymentGuestConfirmationViewModel : BaseViewModel

    {
        public string ConfirmationNumber
        {
            get { return _confirmationNumber; }
            set
            {
                _confirmationNumber = value;
                RaisePropertyChanged(() => ConfirmationNumber);
            }
        }
        public string PaymentMethod
        {
            get { return _paymentMethod; }
            set
            {
                _paymentMethod = value;
                RaisePropertyChanged(() => PaymentMethod);
            }
        }
        /// <summary>
        /// Not filled by InitializeAsync, which folds the type and the masked account into
        /// PaymentMethod instead.
        /// </summary>
        public string PaymentType
        {
            get { return _paymentType; }
            set
            {
                _paymentType = value;
                RaisePropertyChanged(() => PaymentType);
            }
        }
        public string PaymentAccountMasked
        {
            get { return _paymentAccountMasked; }
            set
            {
                _paymentAccountMasked = value;
                RaisePropertyChanged(() => PaymentAccountMasked);
            }
        }
        public string PaymentAmount
        {
            get { return _paymentAmount; }
            set
            {
                _paymentAmount = value;
                RaisePropertyChanged(() => PaymentAmount);
            }
        }
        public string PaymentDate
        {
            get { return _paymentDate; }
            set
            {
                _paymentDate = value;
                RaisePropertyChanged(() => PaymentDate);
            }
        }
        /// <summary>
        /// Not set by InitializeAsync, so it stays null unless another caller sets it.
        /// </summary>
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }
        /// <summary>
        /// Filled from the response field of the same name.
        /// </summary>
        public string LANLAVIKAccount
        {
            get { return _LANLAVIKAccount; }
            set
            {
                _LANLAVIKAccount = value;
                RaisePropertyChanged(() => LANLAVIKAccount);
            }
        }
        public ICommand OverviewCommand
        {
            get
            {
                return new Command(() =>
                {
                    Overview();
                });
            }
        }
        public ICommand RegisterCommand
        {
            get
            {
                return new Command(() =>
                {
                    Register();
                });
            }
        }


        private string _confirmationNumber;
        private string _paymentMethod;
        private string _paymentType;
        private string _paymentAccountMasked;
        private string _paymentAmount;
        private string _paymentDate;
        private string _emailAddress;
        private string _LANLAVIKAccount;

        public NativePaymentGuestConfirmationViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Navigation data must be a PaymentJalsariaCallbackResponse, or the cast throws.
            var data = (PaymentJalsariaCallbackResponse)navigationData;
            LANLAVIKAccount = data.LANLAVIKAccount;
            ConfirmationNumber = data.ConfirmationNumber;
            // Joins the payment type, a space, and PaymentAccountMasked from its ninth character
            // on. For example, a 12-character mask keeps only its last four characters. A mask
            // shorter than eight characters throws ArgumentOutOfRangeException, and a null mask
            // throws NullReferenceException.
            PaymentMethod = data.PaymentType + " " + data.PaymentAccountMasked.Substring(8);
            // ConversionHelpers reformats the amount and the date for display; the raw strings
            // from the response are not kept.
            PaymentAmount = ConversionHelpers.ConvertStringToCurrency(data.PaymentAmount,String.Empty);
            PaymentDate = ConversionHelpers.ConvertDateFormatFrom_M_D_YYYY_HH_MM_SS_TT_To_MMM_DD_YYYY(data.PaymentDate);
            return Task.FromResult(0);
        }
        /// <summary>
        /// Replaces the master-detail root with the unauthenticated dashboard, then navigates the
        /// detail pane there, awaiting each step in turn.
        /// </summary>
        private async void Overview()
        {
            await navigationService.SetMasterDetailAsync(ViewName.DashboardUnauthView);
            await navigationService.NavigateToDetailAsync(ViewName.DashboardUnauthView);
        }
        /// <summary>
        /// The navigation task is not awaited, so Register returns at once and any exception from
        /// navigation is not observed here.
        /// </summary>
        private void Register()
        {
            navigationService.NavigateToAsync<RegistrationAccountViewModel>();
        }
    }
}
