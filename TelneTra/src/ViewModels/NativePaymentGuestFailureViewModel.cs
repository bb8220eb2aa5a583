/*
 * Drives the screen shown when a guest payment fails and lets the user continue to an
 * unauthenticated payment page. InitializeAsync takes a PaymentJalsariaCallbackResponse, formats
 * the amount and payment method for display, and keeps the account number as ContractAccount. It
 * also asks PaymentHelper for a readable failure message built from the processor error code and
 * description. PaymentDetailsCommand then opens an unauthenticated session for ContractAccount,
 * stores its session GUID in Token2, and navigates onward, passing this view model itself as
 * navigation data.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Input;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class NativePaymentGuestFailureViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected through the constructor and used only to create the unauthenticated session in
        /// PaymentDetails.
        /// </summary>
        private IPaymentService _paymentService;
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
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }
        public string ContractAccount
        {
            get { return _contractAccount; }
            set
            {
                _contractAccount = value;
                RaisePropertyChanged(() => ContractAccount);
            }
        }
        /// <summary>
        /// Not filled by InitializeAsync; like FailureReason, it stays null unless set elsewhere.
        /// </summary>
        public string ErrorCode
        {
            get { return _errorCode; }
            set
            {
                _errorCode = value;
                RaisePropertyChanged(() => ErrorCode);
            }
        }
        public string FailureReason
        {
            get { return _failureReason; }
            set
            {
                _failureReason = value;
                RaisePropertyChanged(() => FailureReason);
            }
        }
        public string FormattedFailureReason
        {
            get { return _formattedFailureReason; }
            set
            {
                _formattedFailureReason = value;
                RaisePropertyChanged(() => FormattedFailureReason);
            }
        }
        /// <summary>
        /// Holds the session GUID from CreateUnauthSession. It is set just before navigation
        /// because the next page receives this whole object.
        /// </summary>
        public string Token2
        {
            get { return _token2; }
            set
            {
                _token2 = value;
                RaisePropertyChanged(() => Token2);
            }
        }
        public ICommand PaymentDetailsCommand
        {
            get
            {
                return new Command(() =>
                {
                    PaymentDetails();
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
        private string _contractAccount;
        private string _errorCode;
        private string _failureReason;
        private string _formattedFailureReason;
        private string _token2;

        public NativePaymentGuestFailureViewModel(IPaymentService paymentService)
        {
            _paymentService = paymentService;
        }
        
        public override Task InitializeAsync(object navigationData)
        {
            // Navigation data must be a PaymentJalsariaCallbackResponse, or the cast throws.
            var data = (PaymentJalsariaCallbackResponse)navigationData;
            EmailAddress = data.EmailAddress;
            PaymentAmount = ConversionHelpers.ConvertStringToCurrency(data.PaymentAmount, String.Empty);
            // PaymentAccountMasked is used from its ninth character on, after the payment type and
            // a space. A mask shorter than eight characters throws ArgumentOutOfRangeException.
            PaymentMethod = data.PaymentType + " " + data.PaymentAccountMasked.Substring(8);
            // The response's LANLAVIKAccount becomes ContractAccount, the value PaymentDetails
            // later uses to open the unauthenticated session.
            ContractAccount = data.LANLAVIKAccount;
            // The processor error code, payment method and processor description all go to
            // PaymentHelper, which returns the text shown as the failure reason.
            FormattedFailureReason = PaymentHelper.GetPaymentProcessingErrorMessage(data.ProcessorErrorCode, data.PaymentMethod, data.ProcessorErrorDescription);
            
            return Task.FromResult(0);
           }
        private async void PaymentDetails()
        {
            try
            {
                // The session must be created before navigation. If CreateUnauthSession throws,
                // Token2 keeps its old value and the page stays where it is.
                var token2 = await _paymentService.CreateUnauthSession(ContractAccount);
                Token2 = token2.SessionGuid;
                // Passing this object rather than a separate model hands the next view model every
                // property here, including the new Token2.
                await navigationService.NavigateToAsync<PaymentUnauthenticatedViewModel>(this);
            }
            catch (Exception)
            {
                // Any exception, whether from the session call or from navigation, ends here with
                // a generic unavailable alert, and nothing else records it.
                await dialogService.ShowAlertAsync("System unavailable", "We’re sorry. Our system isn't available right now. Please try again later.", "Close");
            }
        }
    }
}
