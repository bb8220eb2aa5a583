/*
 * Loads a payment deferral offer for the selected account, shows its amount and date, and submits
 * an enrollment request built from those same values. The constructor starts LoadViewModel.
 * LoadViewModel fills the raw DeferralAmount and DeferralDate from the payment service and derives
 * the two display texts from them. Submit later reads the raw values, not the texts, so the
 * request carries them only after a successful load. Submit adds the email address and, when a
 * profile comes back, the first name, then posts and moves to the confirmation page. Each failure
 * path sends an analytics event and shows an alert.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.GoogleAnalytics;
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Xamarin.Forms;

namespace TelneTra.ViewModels
{
    /// <summary>
    /// The PaymentDeferralsViewModel is the model for the payment deferrals TemplatePage.
    /// </summary>
    public class PaymentDeferralsViewModel : BaseViewModel
    {
        #region Properties, Commands

        /// <summary>
        /// Raw amount as the service returned it, sent back unchanged in the enrollment request;
        /// DeferralAmountText is the formatted copy shown on the page.
        /// </summary>
        private string _deferralAmount;
		public string DeferralAmount
		{
			get { return _deferralAmount; }
			set
			{
                _deferralAmount = value;
                RaisePropertyChanged(() => DeferralAmount);
			}
		}

        /// <summary>
        /// Raw date as the service returned it, also sent back in the request; DeferralDateText
        /// holds the converted form for display.
        /// </summary>
        private string _deferralDate;
		public string DeferralDate
		{
			get { return _deferralDate; }
			set
			{
                _deferralDate = value;
				RaisePropertyChanged(() => DeferralDate);
			}
		}

        private string _deferralAmountText;
        public string DeferralAmountText
        {
            get { return _deferralAmountText; }
            set
            {
                _deferralAmountText = value;
                RaisePropertyChanged(() => DeferralAmountText);
            }
        }

        private string _deferralDateText;
        public string DeferralDateText
        {
            get { return _deferralDateText; }
            set
            {
                _deferralDateText = value;
                RaisePropertyChanged(() => DeferralDateText);
            }
        }

        /// <summary>
        /// Private, so only this class toggles it, around loading and submitting.
        /// </summary>
        private bool _isBusy;
        private bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public ICommand SubmitCommand => new Command(() => Submit());

        public ICommand CancelCommand => new Command(() => Cancel());

        public ICommand PaymentHistoryCommand => new Command(() => GoToPaymentHistory());

        #endregion

        private IPaymentService _paymentService;
        private ICustomerAccountService _customerAccountService;

        public PaymentDeferralsViewModel(IPaymentService paymentService,
                                         ICustomerAccountService customerAccountService)
        {
            IsBusy = true;
            _paymentService = paymentService;
            _customerAccountService = customerAccountService;
            LoadViewModel();
            IsBusy = false;
        }

        private async Task LoadViewModel()
        {
            try
            {
                // The lookup is keyed by the selected account's contract account. A null response
                // leaves all four properties at their previous values and shows no alert.
                PaymentDeferralResponse paymentDeferralResponse = await _paymentService.GetPaymentDeferral(SelectedAccount.AccountInformation.ContractAccount);
                if (paymentDeferralResponse != null)
                {
                    DeferralAmount = paymentDeferralResponse.DeferralAmount;
                    DeferralDate = paymentDeferralResponse.DeferralDate;
                    // The display text only prefixes a dollar sign, so an amount of "50.00" shows
                    // as "$50.00"; the raw value is not parsed or rounded.
                    DeferralAmountText = "$" + DeferralAmount;
                    DeferralDateText = ConversionHelpers.ConvertDateFormatFrom_YYYY_MM_DD_To_MMDDYYYY(DeferralDate);
                }
            }
            catch (Exception)
            {
                GoogleAnalytics.Current.Tracker.SendEvent("Payment deferrals", "User had a problem loading payment deferrals.");
                // MainPage can be null, and in that case the alert is skipped so the catch block
                // itself does not throw.
                Page mainPage = Application.Current?.MainPage;
                if (mainPage != null)
                {
                    await mainPage.DisplayAlert("Payment deferrals", "Payment deferral details could not be loaded. Please try again later.", "OK");
                }
            }
        }

        private async void Submit()
        {
            IsBusy = true;

            GoogleAnalytics.Current.Tracker.SendEvent("Payment deferrals", "User clicked submit to enroll in payment deferrals.");

            try
            {
                // The request reuses the raw amount and date loaded earlier plus the inherited
                // EmailAddress.
                PaymentDeferralRequest paymentDeferralRequest = new PaymentDeferralRequest();
                paymentDeferralRequest.ContractAccount = SelectedAccount.AccountInformation.ContractAccount;
                paymentDeferralRequest.DeferralAmount = DeferralAmount;
                paymentDeferralRequest.DeferralDate = DeferralDate;
                paymentDeferralRequest.EmailAddress = EmailAddress;

                // A failed profile call also lands in the catch, so the post is never attempted; a
                // null profile only leaves FirstName unset.
                UserProfileInfo userProfileInfo = await _customerAccountService.GetUserProfile();
                if (userProfileInfo != null)
                {
                    paymentDeferralRequest.FirstName = userProfileInfo.FirstName;
                }

                // The post is awaited, so navigation to the confirmation page happens only
                // when the post succeeds. Its failures reach the catch below.
                await _paymentService.PostPaymentDeferral(paymentDeferralRequest);

                await navigationService.NavigateToAsync<PaymentDeferralsConfirmationViewModel>();
            }
            catch (Exception)
            {
                GoogleAnalytics.Current.Tracker.SendEvent("Payment deferrals", "User had a problem enrolling in payment deferrals.");
                await Application.Current.MainPage.DisplayAlert("Payment deferrals", "Payment deferral enrollment could not be completed. Please try again later.", "OK");
            }

            // Reached on both success and failure, because the catch does not rethrow.
            IsBusy = false;
        }

        private async void Cancel()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment deferrals", "User clicked cancel on payment deferrals page.");
            // Pops back to the previous page without sending anything to the service.
            await navigationService.PopAsync();
        }

        private async void GoToPaymentHistory()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Payment deferrals", "User clicked on go to payment history from payment deferrals page.");
            await navigationService.NavigateToAsync<PaymentHistoryViewModel>();
        }
    }
}
