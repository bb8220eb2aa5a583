/*
 * Loads the minimum-payment offer for the selected account, turns it into up to two tappable
 * payment options, and posts the user's acceptance. LoadViewModel fetches the offer, rewrites its
 * yyyy-MM-dd dates as display text such as "Mar 05, 2024", formats the amount, and builds one
 * option for the due date and one for the alternate date. Tapping an option copies its flag into
 * AlternateDueDateAccepted, which AcceptOffer needs before it sends anything. AcceptOffer converts
 * the display dates back to yyyy-MM-dd, posts the request and opens the confirmation screen with
 * the chosen date and amount.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.GoogleAnalytics;
using Syncfusion.ListView.XForms;
using TelneTra.Helpers;
using TelneTra.Models;
using Xamarin.Forms;
using TelneTra.Services;
using static TelneTra.Models.MinimumPaymentRequest;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace TelneTra.ViewModels
{
    public class MinimumPaymentViewModel : BaseViewModel
    {
        private string _dueDateText;
        private string _alternateDueDateText;
        private string _minimumPaymentOfferAmount;
        private string _totalAmountDue;
        private string _contactLogId;
        /// <summary>
        /// Null until an option is tapped; false picks the regular due date and true the alternate
        /// one.
        /// </summary>
        private bool? _alternateDueDateAccepted;
        private bool _isBannerVisible;
        private bool _isBusy;

        private ObservableCollection<PaymentArrangementMinimumPayment> _paymentOptions;
        private Command<object> _tapCommand;
        private IPaymentService _paymentService;

        public ObservableCollection<PaymentArrangementMinimumPayment> PaymentOptions
        { get => _paymentOptions; set { _paymentOptions = value; RaisePropertyChanged(() => PaymentOptions); } }

        public bool IsBannerVisible
        {
            get => _isBannerVisible;
            set
            {
                _isBannerVisible = value;
                RaisePropertyChanged(() => IsBannerVisible);
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public string DueDateText
        {
            get => _dueDateText;
            set
            {
                _dueDateText = value;
                RaisePropertyChanged(() => DueDateText);
            }
        }
        public bool? AlternateDueDateAccepted
        {
            get => _alternateDueDateAccepted;
            set
            {
                _alternateDueDateAccepted = value;
                RaisePropertyChanged(() => AlternateDueDateAccepted);
            }
        }


        public string ContactLogId
        {
            get => _contactLogId;
            set
            {
                _contactLogId = value;
                RaisePropertyChanged(() => ContactLogId);
            }
        }
        public string AlternateDueDateText
        {
            get => _alternateDueDateText;
            set
            {
                _alternateDueDateText = value;
                RaisePropertyChanged(() => AlternateDueDateText);
            }
        }
        public string MinimumPaymentOfferAmount
        {
            get => _minimumPaymentOfferAmount; set
            {
                _minimumPaymentOfferAmount = value;
                RaisePropertyChanged(() => MinimumPaymentOfferAmount);
            }
        }
        public string FormattedTotalAmountDue
        {
            get => _totalAmountDue; set
            {
                _totalAmountDue = value;
                RaisePropertyChanged(() => FormattedTotalAmountDue);
            }
        }
        public Command<object> TapCommand { get => _tapCommand; set => _tapCommand = value; }
        public ICommand AcceptOfferCommand => new Command(() => AcceptOffer());
        public ICommand ItemTappedCommand => new Command<ItemTappedEventArgs>(
         x => OnTapped(x));

        /// <summary>
        /// The task from LoadViewModel is not awaited, so the constructor returns before the offer
        /// arrives, and IsBusy stays true until loading ends.
        /// </summary>
        public MinimumPaymentViewModel(IPaymentService paymentService)
        {
            IsBusy = true;
            _paymentService = paymentService;
            LoadViewModel();
        }

        /// <summary>
        /// Any exception from the fetch or the mapping goes to the token check. IsBusy is cleared
        /// afterwards on both paths, and also when the service returns null, in which case no
        /// option is built.
        /// </summary>
        private async Task LoadViewModel()
        {
            try
            {
                var minPay = await _paymentService.GetMinimumPaymentOffer(SelectedAccount.AccountInformation.ContractAccount, Constants.MobileChannel);

                if (minPay != null)
                {
                    FormattedTotalAmountDue = SelectedAccount.BillingInformation.FormattedTotalAmountDue;
                    // A null or empty date passes through unchanged. A date that fails the exact
                    // yyyy-MM-dd parse becomes an empty string. In both cases the matching option
                    // below is left out.
                    DueDateText = !string.IsNullOrEmpty(minPay.DueDate) ? ChangeDateFormatForView(minPay.DueDate) : minPay.DueDate;
                    AlternateDueDateText = !string.IsNullOrEmpty(minPay.AlternateDueDate) ? ChangeDateFormatForView(minPay.AlternateDueDate) : minPay.AlternateDueDate;
                    MinimumPaymentOfferAmount = Helpers.ConversionHelpers.ConvertStringToCurrency(minPay.MinimumPaymentAmount, "");
                    ContactLogId = minPay.ContactLogNumber;
                    // The due-date option is fee-free at Regular and DL1, the alternate option
                    // only at Regular. For example, dunning code "01" gives DL1, so the first
                    // option shows no fee and the second shows the collection fee.
                    DunningLevel dunningLevel = GetDunningLevel(SelectedAccount);
                    PaymentOptions = new ObservableCollection<PaymentArrangementMinimumPayment>();
                    PaymentOptions.Clear();

                    // OnTapped copies each option's AlternateDueDateAccepted flag, so the flags
                    // set here decide which date AcceptOffer reports.
                    if (!string.IsNullOrEmpty(DueDateText))
                        PaymentOptions.Add(new PaymentArrangementMinimumPayment
                        {
                            PaymentDate = DueDateText,
                            CollectionFee = dunningLevel == DunningLevel.Regular ||
                            dunningLevel == DunningLevel.DL1 ?
                            Constants.MinPayNoCollectionFee : Constants.MinPayCollectionFee,
                            Source = "circleoutline.png",
                            AlternateDueDateAccepted = false
                        });

                    if (!string.IsNullOrEmpty(AlternateDueDateText))
                        PaymentOptions.Add(new PaymentArrangementMinimumPayment
                        {
                            PaymentDate = AlternateDueDateText,
                            CollectionFee = dunningLevel == DunningLevel.Regular ? Constants.MinPayNoCollectionFee : Constants.MinPayCollectionFee,
                            Source = "circleoutline.png",
                            AlternateDueDateAccepted = true
                        });
                }
            }
            catch (Exception ex)
            {
                await SignInIfTokenExpired();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Without a tapped option it only shows the banner and sends nothing. Any exception,
        /// including a failed post or date parse, goes to the token check, so no analytics event is
        /// sent and no navigation happens.
        /// </summary>
        public async void AcceptOffer()
        {
            try {
                if (AlternateDueDateAccepted.HasValue)
                {
                    // The amount loses its dollar sign, e.g. "$25.50" becomes "25.50", and text
                    // without a "$" is sent as "0.00". Dates go back through
                    // ChangeDateFormatForBackend, so an empty display date is sent as an empty
                    // string. The bool flag's "True"/"False" is lowercased to "true"/"false".
                    var request = new MinimumPaymentRequest
                    {
                        Channel = Constants.MobileChannel,
                        ContractAccount = SelectedAccount.AccountInformation.ContractAccount,
                        MinimumPaymentAmount = !string.IsNullOrEmpty(MinimumPaymentOfferAmount) && MinimumPaymentOfferAmount.Contains("$") ? MinimumPaymentOfferAmount.Replace("$", "") : "0.00",
                        DueDate = ChangeDateFormatForBackend(DueDateText),
                        AlternateDueDate = ChangeDateFormatForBackend(AlternateDueDateText),
                        ContactLogId = ContactLogId,
                        OfferResponse = Response.accepted.ToString(),
                        AlternateDueDateAccepted = AlternateDueDateAccepted.HasValue ? AlternateDueDateAccepted.Value.ToString().ToLower() : "false",
                        DunningLevel = SelectedAccount.DunningInformation.DunningLevel,
                    };

                    // Awaited, so the analytics event and navigation go ahead only after the post
                    // completes.
                    await _paymentService.PostMinimumPaymentOffer(request);

                    // Sent only after the post completes without throwing; the banner is hidden
                    // because a choice was made.
                    GoogleAnalytics.Current.Tracker.SendEvent("Payment Arrangements", "User enrolled in minimum payment");
                    IsBannerVisible = false;

                    SelectedMinimumPayment selectedMinimumPayment = new SelectedMinimumPayment();
                    // Uses the lowercased flag to pick the tapped option's display date, e.g. "Mar
                    // 05, 2024", and parses it back to a DateTime for the confirmation screen.
                    selectedMinimumPayment.DueDate = GetDateFromString((request.AlternateDueDateAccepted.ToLower() == "true") ? AlternateDueDateText : DueDateText);
                    // Converts the stripped text from the request, so the confirmation shows the
                    // amount that was posted.
                    selectedMinimumPayment.MinimumPaymentAmount = Convert.ToDecimal(request.MinimumPaymentAmount);

                    // The confirmation view model's InitializeAsync expects this
                    // SelectedMinimumPayment as its navigation data.
                    await navigationService.NavigateToAsync<MinimumPaymentConfirmationViewModel>(selectedMinimumPayment);

                }
                else { IsBannerVisible = true; }
            }
            catch (Exception ex)
            {
                await SignInIfTokenExpired();
            }
        }

        /// <summary>
        /// Turns "2024-03-05" into "Mar 05, 2024" using invariant month names, so
        /// ChangeDateFormatForBackend can parse the same text back. Input that does not match gives
        /// an empty string.
        /// </summary>
        private string ChangeDateFormatForView(string dateString)
        {
            DateTime returnDate;
            if (DateTime.TryParseExact(dateString, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out returnDate))
            {
                return returnDate.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        /// <summary>
        /// The reverse of ChangeDateFormatForView: "Mar 05, 2024" becomes "2024-03-05". The pattern
        /// is exact, so any other text, including empty text, returns an empty string.
        /// </summary>
        private string ChangeDateFormatForBackend(string dateString)
        {
            DateTime returnDate;
            if (DateTime.TryParseExact(dateString, "MMM dd, yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out returnDate))
            {
                return returnDate.ToString("yyyy-MM-dd");
            }
            return string.Empty;
        }


        /// <summary>
        /// Parses with the invariant culture; it throws on empty text, and the catch then sends it to
        /// the token check.
        /// </summary>
        private DateTime GetDateFromString(string dateString)
        {
            return DateTime.Parse(dateString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Ignores a null event or item; otherwise records the tapped option's flag, which lets
        /// AcceptOffer go ahead.
        /// </summary>
        public void OnTapped(ItemTappedEventArgs e)
        {
            if (e != null && e.ItemData != null)
            {
                AlternateDueDateAccepted = (e.ItemData as PaymentArrangementMinimumPayment).AlternateDueDateAccepted;
            }
        }

        /// <summary>
        /// Maps the two-character dunning code: "00" to Regular, "01" to DL1, "02" to DL2 and "03"
        /// to DL3. Any other code maps to Regular, which drops the collection fee on both options.
        /// </summary>
        private DunningLevel GetDunningLevel(UserInfo selectedAccount)
        {

            if (selectedAccount.DunningInformation.DunningLevel == "00")
            {
                return DunningLevel.Regular;
            }
            if (selectedAccount.DunningInformation.DunningLevel == "01")
            {
                return DunningLevel.DL1;
            }
            if (selectedAccount.DunningInformation.DunningLevel == "02")
            {
                return DunningLevel.DL2;
            }
            if (selectedAccount.DunningInformation.DunningLevel == "03")
            {
                return DunningLevel.DL3;
            }

            return DunningLevel.Regular;
        }
    }

}
