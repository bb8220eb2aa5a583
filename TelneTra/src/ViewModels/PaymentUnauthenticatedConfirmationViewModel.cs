/*
 * Shows the account found by the guest payment lookup and lets the user go on to the guest payment
 * page or go back. InitializeAsync must run first: it copies the lookup response, passed in as
 * navigation data, into the bound display properties. GuestPay then hands this view model itself
 * to PaymentUnauthenticatedViewModel, which reads Token2 and ContractAccount from it to build the
 * payment form.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaymentUnauthenticatedConfirmationViewModel : BaseViewModel
    {
        private string _houseNumber;
        private string _contractAccount;
        private string _contractAccountDisplay;
        private string _token2;
        private bool _isVisible;
        private UnauthBPEnrollResponse _bpInfo;

        public string HouseNumber
        {
            get => _houseNumber;

            set
            {
                _houseNumber = value;
                RaisePropertyChanged(() => HouseNumber);
            }
        }

        public string ContractAccount
        {
            get => _contractAccount;

            set
            {
                _contractAccount = value;
                RaisePropertyChanged(() => ContractAccount);
            }
        }

        public string ContractAccountDisplay
        {
            get => _contractAccountDisplay;

            set
            {
                _contractAccountDisplay = value;
                RaisePropertyChanged(() => ContractAccountDisplay);
            }
        }

        public string Token2
        {
            get => _token2;

            set
            {
                _token2 = value;
                RaisePropertyChanged(() => Token2);
            }
        }

        public bool IsVisible
        {
            get => _isVisible;

            set
            {
                _isVisible = value;
                RaisePropertyChanged(() => IsVisible);
            }
        }

        public UnauthBPEnrollResponse BPInfo
        {
            get => _bpInfo;

            set
            {
                _bpInfo = value;
                RaisePropertyChanged(() => BPInfo);
            }
        }

        public ICommand GuestPayCommand => new Xamarin.Forms.Command(() => { GuestPay(); });
        public ICommand CancelCommand => new Xamarin.Forms.Command(() => { Cancel(); });

        public PaymentUnauthenticatedConfirmationViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            // The navigation data must be an UnauthBPEnrollResponse. Any other type makes this
            // cast throw, and null makes the next line throw when it reads the address.
            BPInfo = (UnauthBPEnrollResponse)navigationData;

            HouseNumber = BPInfo.LANLAVIKAddress.House.ToString();

            ContractAccount = BPInfo.ContractAccount.ToString();

            ContractAccountDisplay = "Account " + BPInfo.ContractAccount.ToString();

            // Token2 carries the session GUID that the payment form later uses.
            Token2 = BPInfo.SessionGuid.ToString();

            // Nothing here is asynchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }

        void Cancel()
        {
            navigationService.PopAsync();
        }

        void GuestPay()
        {
            // Passing this instance rather than the response lets the next view model read the
            // already formatted Token2 and ContractAccount strings.
            navigationService.NavigateToAsync<PaymentUnauthenticatedViewModel>(this);
        }
    }
}
