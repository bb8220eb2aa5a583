using System;
using System.Windows.Input;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    public class PaymentInstallmentsConfirmationViewModel : BaseViewModel
    {
        //this properties are binded in the Xaml file to their respective labels
        private string _emailText;
        public string EmailText
        {
            get { return _emailText; }
            set
            {
                _emailText = value;
                RaisePropertyChanged(() => EmailText);
            }
        }

        private IPaymentService _paymentService;

        // Actions/Buttons binding to in Xaml
        public ICommand MakePaymentCommand => new Command(() => MakePayment());
        public ICommand CloseCommand => new Command(() => Close());

        public PaymentInstallmentsConfirmationViewModel(IPaymentService paymentService)
        {
            // Built once at construction from EmailAddress. If that address changes later, the
            // text does not update.
            EmailText = "We sent an email confirmation to " + EmailAddress + ". Each installment will be added to your regular monthly charges starting with your next bill.";

            _paymentService = paymentService;
        }

        // Go to the payments section
        private async void MakePayment()
        {
            BasePayNow();
        }

        // Go back to the bill summary page
        private async void Close()
        {
            await navigationService.NavigateToDetailAsync(ViewName.BillSummaryView);
        }
    }
}
