/*
 * Backs a screen where the user picks when autopay runs: on the issue date, on the due date, or a
 * chosen number of days (1 to 19) before the due date. InitializeAsync loads the current choice
 * from AutoPaymentDetails and sets the radio flags. Radio taps and combo box picks then update
 * AutoPaySchedule, AutoPaySetDays, ShowDayOptions and IsEnabled. Saving wraps the schedule name
 * and day count in AutoPayData and sends it through LanlavikMessenger as either a setup or a
 * manage message, chosen by the mode flags, then pops the page. Cancelling pops the page without
 * sending anything.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using Newtonsoft.Json;
using TelneTra.Models;
using Plugin.GoogleAnalytics;
using Syncfusion.XForms.ComboBox;
using TelneTra.Helpers;
using System.Collections.ObjectModel;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace TelneTra.ViewModels
{
    public class NativeAutopayScheduleViewModel : BaseViewModel
    {

        /// <summary>
        /// Combo box items: the placeholder string first, then "1" to "19" as strings, filled once
        /// in the constructor.
        /// </summary>
        ObservableCollection<Object> _dayOptions;
        bool _showDayOptions;
        string _selectedSchedule;
        /// <summary>
        /// Holds the placeholder string, the saved day string from navigation data, or an int after
        /// a combo box pick, so bindings must accept any of these.
        /// </summary>
        Object _selectedDay;
        /// <summary>
        /// Enum member name of the chosen schedule, e.g. "beforeduedate"; this value is what gets
        /// saved.
        /// </summary>
        string _autoPaySchedule;
        /// <summary>
        /// Day count as text; it is only set by a combo box pick or by navigation data.
        /// </summary>
        string _autoPaySetDays;
        bool _setupAutoPay;
        bool _editAutoPay;

        bool _isIssueDateSelected;
        bool _isDueDateSelected;
        bool _isDaysBeforeDueDateSelected;
        /// <summary>
        /// Stays false while the before-due-date option has no chosen day count, and becomes true
        /// once the chosen schedule needs nothing more.
        /// </summary>
        bool _isEnabled;

        /// <summary>
        /// Each access builds a new Command instance; the bound control keeps whichever instance it
        /// read.
        /// </summary>
        public ICommand RadioButtonCommand => new Command<string>(x => RadioButtonCheckChanged(x));
        public ICommand SelectionChangedCommand => new Command<SelectionChangedEventArgs>(x => SelectionChanged(x));
        public ICommand SaveAutopayScheduleCommand => new Command(() => SaveAutopaySchedule());
        public ICommand CancelCommand => new Command(() => Cancel());

        public bool ShowDayOptions
        {
            get
            {
                return _showDayOptions;
            }
            set
            {
                _showDayOptions = value;
                RaisePropertyChanged(() => ShowDayOptions);
            }
        }

        public string SelectedSchedule
        {
            get
            {
                return _selectedSchedule;
            }
            set
            {
                _selectedSchedule = value;
                RaisePropertyChanged(() => SelectedSchedule);
                // ShowDayOptions is re-announced so bindings re-read it whenever the schedule
                // changes, but its value is only changed through its own setter.
                RaisePropertyChanged(() => ShowDayOptions);
            }
        }

        public Object SelectedDay
        {
            get
            {
                return _selectedDay;
            }
            set
            {
                _selectedDay = value;
                RaisePropertyChanged(() => SelectedDay);
            }
        }


        public ObservableCollection<Object> DayOptions
        {
            get
            {
                return _dayOptions;
            }
            set
            {
                _dayOptions = value;
                RaisePropertyChanged(() => DayOptions);
            }
        }

        public string AutoPaySchedule
        {

            get
            {
                return _autoPaySchedule;
            }
            set
            {
                _autoPaySchedule = value;
                RaisePropertyChanged(() => AutoPaySchedule);
            }
        }

        public string AutoPaySetDays
        {

            get
            {
                return _autoPaySetDays;
            }
            set
            {
                _autoPaySetDays = value;
                RaisePropertyChanged(() => AutoPaySetDays);
            }
        }

        public bool EditAutoPay
        {
            get
            {
                return _editAutoPay;
            }
            set
            {
                _editAutoPay = value;
                RaisePropertyChanged(() => EditAutoPay);
            }
        }

        public bool SetupAutoPay
        {
            get
            {
                return _setupAutoPay;
            }
            set
            {
                _setupAutoPay = value;
                RaisePropertyChanged(() => SetupAutoPay);
            }
        }

        public bool IsIssueDateSelected
        {
            get
            {
                return _isIssueDateSelected;
            }
            set
            {
                _isIssueDateSelected = value;
                RaisePropertyChanged(() => IsIssueDateSelected);
            }
        }

        public bool IsDueDateSelected
        {
            get
            {
                return _isDueDateSelected;
            }
            set
            {
                _isDueDateSelected = value;
                RaisePropertyChanged(() => IsDueDateSelected);
            }
        }

        public bool IsDaysBeforeDueDateSelected
        {
            get
            {
                return _isDaysBeforeDueDateSelected;
            }
            set
            {
                _isDaysBeforeDueDateSelected = value;
                RaisePropertyChanged(() => IsDaysBeforeDueDateSelected);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        /// <summary>
        /// Returns a completed task without changes unless it is given AutoPaymentDetails. For a
        /// recognised schedule name, exactly one of the three Is…Selected flags ends true. A null
        /// or unrecognised name leaves all three false, as the constructor set them, and leaves
        /// ShowDayOptions unchanged.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is AutoPaymentDetails)
            {
                AutoPaymentDetails model = new AutoPaymentDetails();
                model = (AutoPaymentDetails)navigationData;
                AutoPaySchedule = model.AutoPaySchedule;
                AutoPaySetDays = model.AutoPaySetDays;
                SelectedSchedule = GetAutopaySchedule(model.AutoPaySchedule);
                EditAutoPay = model.EditAutoPay;
                SetupAutoPay = model.SetupAutoPay;
                // Comparison is case-insensitive against the enum member names. A null
                // AutoPaySchedule matches none of them.
                if (AutoPaySchedule?.ToUpper() == AutopayScheduleDay.billarrives.ToString().ToUpper())
                {
                    IsIssueDateSelected = true;
                    IsDueDateSelected = false;
                    IsDaysBeforeDueDateSelected = false;
                    ShowDayOptions = false;
                }
                else if (AutoPaySchedule?.ToUpper() == AutopayScheduleDay.onduedate.ToString().ToUpper())
                {
                    IsIssueDateSelected = false;
                    IsDueDateSelected = true;
                    IsDaysBeforeDueDateSelected = false;
                    ShowDayOptions = false;
                }
                else if (AutoPaySchedule?.ToUpper() == AutopayScheduleDay.beforeduedate.ToString().ToUpper())
                {
                    IsIssueDateSelected = false;
                    IsDueDateSelected = false;
                    IsDaysBeforeDueDateSelected = true;
                    ShowDayOptions = true;
                    // Restores the saved day count as a string, which matches the string items in
                    // DayOptions.
                    SelectedDay = AutoPaySetDays;
                }
                // Set for every incoming model, whichever branch ran.
                IsEnabled = true;
            }
            return Task.FromResult(0);
        }
        /// <summary>
        /// The placeholder object is both the initial SelectedDay and DayOptions[0], so the combo
        /// box starts on it. The loop adds "1" through "19", giving 20 items in all.
        /// </summary>
        public NativeAutopayScheduleViewModel()
        {
            Object obj = "Select # of days";
            SelectedDay = obj;
            DayOptions = new ObservableCollection<object>();
            DayOptions.Add(SelectedDay);
            for (int i = 1; i <= 19; i++)
            {
                DayOptions.Add(i.ToString());
            }
            IsDueDateSelected = false;
            IsIssueDateSelected = false;
            IsDaysBeforeDueDateSelected = false;
        }

        /// <summary>
        /// The argument is an AutopayScheduleDay value written as a decimal string, and Int32.Parse
        /// below needs it to be numeric. Switching to the before-due-date option resets the day to
        /// the placeholder and disables saving until SelectionChanged receives a real day.
        /// </summary>
        public async void RadioButtonCheckChanged(string selectedSchedule)
        {
            SelectedSchedule = selectedSchedule;

            if (selectedSchedule == ((int)AutopayScheduleDay.beforeduedate).ToString())
            {
                Object obj = "Select # of days";
                SelectedDay = obj;
                IsEnabled = false;
            }
            else
            {
                IsEnabled = true;
            }

            // Turns the numeric string back into the enum, then stores the member name in
            // AutoPaySchedule; e.g. onduedate's number becomes "onduedate".
            var scheduleDay = (AutopayScheduleDay)Int32.Parse(SelectedSchedule);
            AutoPaySchedule = scheduleDay.ToString();
            if (scheduleDay == AutopayScheduleDay.beforeduedate)
            {
                ShowDayOptions = true;
            }
            else
            {
                ShowDayOptions = false;
            }
        }

        /// <summary>
        /// A real pick stores the day both as text, which is saved, and as an int, which is shown.
        /// For example, picking "7" sets AutoPaySetDays to "7" and SelectedDay to 7. Picking the
        /// placeholder only disables saving and leaves AutoPaySetDays as it was.
        /// </summary>
        public void SelectionChanged(SelectionChangedEventArgs e)
        {
            if (e.Value.ToString() != "Select # of days")
            {
                AutoPaySetDays = e.Value.ToString();
                SelectedDay = Convert.ToInt32(e.Value);
                IsEnabled = true;
            }
            else
            {
                IsEnabled = false;
            }
        }

        /// <summary>
        /// SetupAutoPay takes precedence if both flags are set. With neither flag set, no message
        /// is sent and the page just closes.
        /// </summary>
        public async void SaveAutopaySchedule()
        {
            GoogleAnalytics.Current.Tracker.SendEvent("Autopay schedule", "User clicked on save autopay schedule.");

            AutoPayData paymentData = new AutoPayData();
            paymentData.AutopaySchedule = AutoPaySchedule;
            paymentData.AutoPaySetDays = AutoPaySetDays;
            if (SetupAutoPay)
            {
                LanlavikMessenger.Send(new ChangeAutoPaySetupSchedule(paymentData));
            }
            else if (EditAutoPay)
            {
                LanlavikMessenger.Send(new ChangeAutoPayManageSchedule(paymentData));
            }
            await navigationService.PopAsync();
        }

        /// <summary>
        /// Maps a schedule to its display text; any value other than the three listed gives an
        /// empty string.
        /// </summary>
        public string GetAutopayScheduleText(AutopayScheduleDay autopayScheduleDay)
        {
            string autopayScheduleText = string.Empty;
            if (autopayScheduleDay == AutopayScheduleDay.billarrives)
            {
                autopayScheduleText = "On the issue date.";
            }
            else if (autopayScheduleDay == AutopayScheduleDay.onduedate)
            {
                autopayScheduleText = "On my billing due date.";
            }
            else if (autopayScheduleDay == AutopayScheduleDay.beforeduedate)
            {
                autopayScheduleText = "a few days before the due date.";
            }
            return autopayScheduleText;
        }

        /// <summary>
        /// Inverse of GetAutopayScheduleText. It uses an exact, case-sensitive match on the display
        /// text and returns the enum's integer as a string; e.g. "On my billing due date." gives
        /// onduedate's number. Any other text gives an empty string.
        /// </summary>
        public string GetAutopaySchedule(string autopayScheduleText)
        {
            string autopayScheduleId = string.Empty;
            if (autopayScheduleText == "On the issue date.")
            {
                autopayScheduleId = ((int)AutopayScheduleDay.billarrives).ToString();
            }
            else if (autopayScheduleText == "On my billing due date.")
            {
                autopayScheduleId = ((int)AutopayScheduleDay.onduedate).ToString();
            }
            else if (autopayScheduleText == "a few days before the due date.")
            {
                autopayScheduleId = ((int)AutopayScheduleDay.beforeduedate).ToString();
            }
            return autopayScheduleId;
        }

        /// <summary>
        /// Closes the page without sending any message.
        /// </summary>
        async void Cancel()
        {
            await navigationService.PopAsync();
        }
    }

    /// <summary>
    /// Plain data holder for one selectable schedule row: its check state, display text, schedule
    /// id and the command it runs.
    /// </summary>
    public class NativeAutopayListViewItem
    {
        public bool IsChecked { get; set; }
        public string Description { get; set; }
        public string ScheduleId { get; set; }
        public ICommand Command { get; set; }
    }
}
