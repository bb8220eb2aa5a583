/*
 * Holds the details of a completed payment and the account's EFT status, and routes the user
 * onward. The constructor derives IsEFTSetup from the selected account, and InitializeAsync copies
 * a NativePayResult's fields as given. Three commands lead back to the dashboard, to the autopay
 * screen or to autopay management.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class NativePaymentConfirmationViewModel : BaseViewModel
    {

        private string _paymentAmount;
        private string _confirmationNumber;
        private string _paymentDate;
        private bool _isEFTSetup;
        private string _paymentMethod;
        private bool _autoPayEnrolled;
        private bool _autoPaySelected;
   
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

        public string ConfirmationNumber
        {
            get
            {
                return _confirmationNumber;
            }
            set
            {
                _confirmationNumber = value;
                RaisePropertyChanged(() => ConfirmationNumber);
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

        public bool AutoPayEnrolled
        {
            get => _autoPayEnrolled;
            set
            {
                _autoPayEnrolled = value;
                RaisePropertyChanged(() => AutoPayEnrolled);
            }
        }

        public bool AutoPaySelected
        {
            get
            {
                return _autoPaySelected;
            }
            set
            {
                _autoPaySelected = value;
                RaisePropertyChanged(()=> AutoPaySelected);
            }
        }

        public bool IsEFTSetup
        {
            get
            {
                return _isEFTSetup;
            }
            set
            {
                _isEFTSetup = value;
                RaisePropertyChanged(() => IsEFTSetup);
            }
        }

        /// <summary>
        /// Each read returns a new Command. The three handlers are public, so they can also be
        /// called directly.
        /// </summary>
        public ICommand ReturnToOverviewCommand => new Command(() => ReturnToOverview());
        public ICommand ReturnToAutoPayCommand => new Command(() => ReturnToAutoPay());
        public ICommand AutoPayPreferenceCommand => new Command(() => AutoPayManage());

        /// <summary>
        /// Reads SelectedAccount during construction, so an account must already be selected.
        /// Example: a HasEFT of "True" or "true" gives true, while null, empty or "false" gives
        /// false. Convert.ToBoolean accepts only true or false text in any letter case and throws
        /// FormatException for other values such as "Y".
        /// </summary>
        public NativePaymentConfirmationViewModel()
        {
            if (!string.IsNullOrEmpty(SelectedAccount.AccountInformation.HasEFT) && System.Convert.ToBoolean(SelectedAccount.AccountInformation.HasEFT))
            {
                IsEFTSetup = true;
            }
            else
            {
                IsEFTSetup = false;
            }
        }

        /// <summary>
        /// Acts only on a NativePayResult and stores its values without trimming. The result's
        /// IsAutoPaySelected feeds AutoPaySelected.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is NativePayResult)
            {
                NativePayResult response = (NativePayResult)navigationData;
                PaymentMethod = response.PaymentMethod;
                PaymentAmount = response.PaymentAmount;
                PaymentDate = response.PaymentDate;
                AutoPayEnrolled = response.AutoPayEnrolled;
                AutoPaySelected = response.IsAutoPaySelected;
                ConfirmationNumber = response.ConfirmationNumber;
            }
            return Task.FromResult(0);
        }
        
        /// <summary>
        /// Returns to the dashboard in the same two steps as the cancel confirmation screen: the
        /// master-detail root first, then the detail, each awaited.
        /// </summary>
        public async void ReturnToOverview()
        {
            await navigationService.SetMasterDetailAsync(ViewName.DashboardView);
            await navigationService.NavigateToDetailAsync(ViewName.DashboardView);
        }

        /// <summary>
        /// Navigates by view model type and passes no navigation data.
        /// </summary>
        public async void ReturnToAutoPay()
        {
            await navigationService.NavigateToAsync<NativeAutopayViewModel>();
        }

        /// <summary>
        /// Opens NativeAutopayManageViewModel, a different target from the NativeAutopayViewModel
        /// used by ReturnToAutoPay.
        /// </summary>
        public async void AutoPayManage()
        {
            await navigationService.NavigateToAsync<NativeAutopayManageViewModel>();
        }
    }
}
