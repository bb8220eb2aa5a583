/*
 * Backs a payment-date picker screen. InitializeAsync copies payment, due-date and payment-method
 * values from a NativePaymentDetails navigation argument into bindable properties, then derives
 * the display texts and the latest allowed date from the incoming payment date. Calendar
 * selections arrive through DateSelectionChangedCommand and rewrite those properties, keeping two
 * renderings of the chosen day: a short one shown here and a "MMM dd, yyyy" one that is sent back.
 * The change command publishes PaymentDate through LanlavikMessenger and then pops the page, while
 * the cancel command pops without sending anything. Dates travel as strings in fixed formats, so
 * the parse and format patterns below must stay in step.
 */
using TelneTra.Helpers;
using TelneTra.Models;
using TelneTra.Services;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs;

namespace TelneTra.ViewModels
{
    public class NativePaymentDateViewModel : BaseViewModel
    {
        private string _paymentDate;

        /// <summary>
        /// Like every property in this class, the setter raises a change notification on each
        /// assignment without comparing values, so assigning the same value still refreshes
        /// bindings. This one holds the chosen date in the invariant "MMM dd, yyyy" form: it is
        /// read on entry and is the value ChangePaymentDate sends.
        /// </summary>
        public string PaymentDate
        {
            get { return _paymentDate; }
            set { _paymentDate = value; RaisePropertyChanged(() => PaymentDate); }
        }

        private DateTime _maxDate;

        /// <summary>
        /// On entry this is sixty days after the incoming payment date, or the current time if that
        /// date does not parse. After any calendar selection it becomes sixty days from now
        /// instead.
        /// </summary>
        public DateTime MaxDate
        {
            get { return _maxDate; }
            set { _maxDate = value; RaisePropertyChanged(() => MaxDate); }
        }

        private string _paymentDateText;

        /// <summary>
        /// Short "Ddd, MMM dd" form of the payment date shown on this screen. It becomes empty when
        /// the source string does not parse.
        /// </summary>
        public string PaymentDateText
        {
            get { return _paymentDateText; }
            set { _paymentDateText = value; RaisePropertyChanged(() => PaymentDateText); }
        }

        private string _dueDateText;

        public string DueDateText
        {
            get { return _dueDateText; }
            set { _dueDateText = value; RaisePropertyChanged(() => DueDateText); }
        }

        private string _formattedDueDateText;

        /// <summary>
        /// DueDateText prefixed with "Bill due ". The unprefixed text is kept separately in
        /// DueDateText and DueDate.
        /// </summary>
        public string FormattedDueDateText
        {
            get { return _formattedDueDateText; }
            set { _formattedDueDateText = value; RaisePropertyChanged(() => FormattedDueDateText); }
        }

        private bool _autoPaySelected;

        public bool AutoPaySelected
        {
            get { return _autoPaySelected; }
            set { _autoPaySelected = value; RaisePropertyChanged(() => AutoPaySelected); }
        }

        private bool _autoPayEnrolled;

        public bool AutoPayEnrolled
        {
            get { return _autoPayEnrolled; }
            set { _autoPayEnrolled = value; RaisePropertyChanged(() => AutoPayEnrolled); }
        }

        private string _paymentProfileId;

        public string PaymentProfileId
        {
            get { return _paymentProfileId; }
            set { _paymentProfileId = value; RaisePropertyChanged(() => PaymentProfileId); }
        }

        private string _paymentId;

        public string PaymentId
        {
            get { return _paymentId; }
            set { _paymentId = value; RaisePropertyChanged(() => PaymentId); }
        }

        private bool _editingScheduledPayment;

        public bool EditingScheduledPayment
        {
            get { return _editingScheduledPayment; }
            set { _editingScheduledPayment = value; RaisePropertyChanged(() => EditingScheduledPayment); }
        }

        private string _accountType;

        public string AccountType
        {
            get { return _accountType; }
            set { _accountType = value; RaisePropertyChanged(() => AccountType); }
        }

        private string _cardType;

        public string CardType
        {
            get { return _cardType; }
            set { _cardType = value; RaisePropertyChanged(() => CardType); }
        }

        /// <summary>
        /// Backing field for HasPaymentMethods, which is declared further down. Nothing in this
        /// class assigns the field except that property's setter.
        /// </summary>
        private bool _hasPaymentMethods;

        private string _previousPaymentProfileId;

        public string PreviousPaymentProfileId
        {
            get { return _previousPaymentProfileId; }
            set { _previousPaymentProfileId = value; RaisePropertyChanged(() => PreviousPaymentProfileId); }
        }

        private ImageSource _paymentIcon;

        public ImageSource PaymentIcon
        {
            get { return _paymentIcon; }
            set { _paymentIcon = value; RaisePropertyChanged(() => PaymentIcon); }
        }

        private string _paymentMethodDescription;

        public string PaymentMethodDescription
        {
            get { return _paymentMethodDescription; }
            set { _paymentMethodDescription = value; RaisePropertyChanged(() => PaymentMethodDescription); }
        }

        private string _formattedPaymentMethodDescription;

        public string FormattedPaymentMethodDescription
        {
            get { return _formattedPaymentMethodDescription; }
            set { _formattedPaymentMethodDescription = value; RaisePropertyChanged(() => FormattedPaymentMethodDescription); }
        }

        private string _totalAmountDue;

        public string TotalAmountDue
        {
            get { return _totalAmountDue; }
            set { _totalAmountDue = value; RaisePropertyChanged(() => TotalAmountDue); }
        }

        private string _currentCharges;

        public string CurrentCharges
        {
            get { return _currentCharges; }
            set { _currentCharges = value; RaisePropertyChanged(() => CurrentCharges); }
        }

        private string _paymentAmount;

        public string PaymentAmount
        {
            get { return _paymentAmount; }
            set { _paymentAmount = value; RaisePropertyChanged(() => PaymentAmount); }
        }

        private string _dueDate;

        public string DueDate
        {
            get { return _dueDate; }
            set { _dueDate = value; RaisePropertyChanged(() => DueDate); }
        }

        private string _pastDueBalance;

        public string PastDueBalance
        {
            get { return _pastDueBalance; }
            set { _pastDueBalance = value; RaisePropertyChanged(() => PastDueBalance); }
        }

        private bool _setupAutopay;

        public bool SetupAutoPay
        {
            get { return _setupAutopay; }
            set { _setupAutopay = value; RaisePropertyChanged(() => SetupAutoPay); }
        }

        private bool _isBankPayScheduled;

        public bool IsBankPayScheduled
        {
            get { return _isBankPayScheduled; }
            set { _isBankPayScheduled = value; RaisePropertyChanged(() => IsBankPayScheduled); }
        }

        private bool _hasAutoBillPay;

        public bool HasAutoBillPay
        {
            get { return _hasAutoBillPay; }
            set { _hasAutoBillPay = value; RaisePropertyChanged(() => HasAutoBillPay); }
        }

        public bool HasPaymentMethods
        {
            get => _hasPaymentMethods;
            set { _hasPaymentMethods = value; RaisePropertyChanged(() => HasPaymentMethods); }
        }

        /// <summary>
        /// Each read of the property builds a new Command. The parameter must be the calendar's
        /// SelectionChangedEventArgs, which is forwarded unchanged to DateSelectionChanged.
        /// </summary>
        public ICommand DateSelectionChangedCommand
        {
            get
            {
                return new Command<SelectionChangedEventArgs>(x =>
                {
                    DateSelectionChanged(x);
                });
            }
        }

        public ICommand ChangePaymentDateCommand
        {
            get
            {
                return new Command(() =>
                {
                    ChangePaymentDate();
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(() =>
                {
                    Cancel();
                });
            }
        }

        /// <summary>
        /// Only a NativePaymentDetails argument is used; any other or null argument leaves every
        /// property as it was, and the returned task is already complete. Order matters:
        /// PaymentDate must be assigned before PaymentDateText and MaxDate are derived from it.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is NativePaymentDetails)
            {
                var details = (NativePaymentDetails)navigationData;
                DueDateText = details.DueDateText;
                FormattedDueDateText = ChangeDueDateForThisPage(details.DueDateText);
                PaymentDate = details.PaymentDate;
                PaymentId = details.PaymentId;
                PaymentProfileId = details.PaymentProfileId;
                PaymentDateText = ChangeDateFormatForThisPage(PaymentDate);
                MaxDate = GetMaxDate(PaymentDate);
                IsBankPayScheduled = details.IsBankPayScheduled;
                PaymentAmount = details.PaymentAmount;
                DueDate = details.DueDateText; //For Past Credit, we're going to pass in the due date since it can't be paid off with a past credit
                SetupAutoPay = false; //This is always false because you can't pay off a past credit with AutoPay
                AutoPaySelected = details.AutoPaySelected;
                AutoPayEnrolled = details.AutoPayEnrolled;
                PaymentIcon = details.PaymentIcon;
                PaymentMethodDescription = details.PaymentMethodDescription;
                FormattedPaymentMethodDescription = details.FormattedPaymentMethodDescription;
                EditingScheduledPayment = details.EditingScheduledPayment;
                AccountType = details.AccountType;
                CardType = details.CardType;
                CurrentCharges = details.CurrentCharges;
                TotalAmountDue = details.TotalAmountDue;
                PastDueBalance = details.PastDueBalance;
            }
            return Task.FromResult(0);
        }

        private async void ChangePaymentDate()
        {
            // The message carries the "MMM dd, yyyy" string. If the user never picked a date, the
            // value received in InitializeAsync is sent back unchanged.
            LanlavikMessenger.Send(new ChangePaymentDate(PaymentDate));
            await navigationService.PopAsync();
        }

        private string ChangeDueDateForThisPage(string dueDateText)
        {
            return $"Bill due {dueDateText}";
        }

        private async void DateSelectionChanged(SelectionChangedEventArgs e)
        {
            PaymentDateText = string.Empty;
            // A null SelectedDate, meaning the calendar has no selection, falls back to today.
            DateTime selectedDate = e.Calendar.SelectedDate ?? DateTime.Now;
            // Normalises the date to an invariant "MM/dd/yyyy" string, the single input format
            // both converters below parse. Using .Date drops the time of day.
            string selectedDateText = selectedDate.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            PaymentDateText = ChangeDateFormatForView(selectedDateText); // For showing the date on the Native Payment Date screen.            
            PaymentDate = ChangeDateFormatForBackend(selectedDateText); // For back to the Native Payment Method screen.
            // Unlike GetMaxDate, this bound is measured from the current time rather than from the
            // selected or incoming payment date.
            MaxDate = DateTime.Now.AddDays(60);
        }

        /// <summary>
        /// Pops the page without sending a ChangePaymentDate message, so the date picked on this
        /// screen is not passed on.
        /// </summary>
        private async void Cancel()
        {
            await navigationService.PopAsync();
        }

        /// <summary>
        /// Turns "MM/dd/yyyy" into "Ddd, MMM dd". The weekday comes from the DayOfWeek enum name,
        /// so it is always English, while month and day use the current culture's month names. A
        /// string that fails to parse yields an empty result.
        /// </summary>
        private string ChangeDateFormatForView(string dateString)
        {
            bool parsed = DateTime.TryParseExact(dateString, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            // Every DayOfWeek name has more than three letters, so Remove(3) keeps exactly the
            // first three; for example, Wednesday becomes "Wed".
            string dayOfTheWeek = dateTime.DayOfWeek.ToString().Remove(3);
            string monthAndDay = dateTime.ToString("MMM dd");

            if (parsed)
                return $"{dayOfTheWeek}, {monthAndDay}";
            else
                return string.Empty;
        }

        /// <summary>
        /// Converts the invariant "MM/dd/yyyy" string to the invariant "MMM dd, yyyy" form that
        /// InitializeAsync and GetMaxDate parse, so a date picked here can be read back in the same
        /// format. Unparsable input yields an empty string.
        /// </summary>
        private string ChangeDateFormatForBackend(string dateString)
        {
            if (DateTime.TryParseExact(dateString, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime))
                return dateTime.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture);
            else
                return string.Empty;
        }

        /// <summary>
        /// Gives the same output as ChangeDateFormatForView but reads the "MMM dd, yyyy" form
        /// received through navigation. An empty or differently formatted PaymentDate gives an
        /// empty display text.
        /// </summary>
        private string ChangeDateFormatForThisPage(string dateString)
        {
            bool parsed = DateTime.TryParseExact(dateString, "MMM dd, yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime);
            string dayOfTheWeek = dateTime.DayOfWeek.ToString().Remove(3);
            string monthAndDay = dateTime.ToString("MMM dd");

            if (parsed)
                return $"{dayOfTheWeek}, {monthAndDay}";
            else
                return string.Empty;
        }

        /// <summary>
        /// Parses the incoming payment date with the invariant culture, so an English three-letter
        /// month abbreviation is expected. Since the pattern has no time part, the parsed date is
        /// at midnight and the result is midnight sixty days later.
        /// </summary>
        private DateTime GetMaxDate(string dateString)
        {
            if (DateTime.TryParseExact(dateString, "MMM dd, yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime))
                return dateTime.AddDays(60);
            else
                return DateTime.Now; //Returning Now will ensure you can only pick today.
        }
    }
}
