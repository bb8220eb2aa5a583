// Stand-in for Syncfusion's SfCalendar (not served here): loads the cells of the shown month (OnMonthCellLoaded), keeps the dates set as blackout then, and takes a SelectedDate only if it may be picked, raising SelectionChanged. Drawing is the renderer's.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum BlackoutDatesViewMode { Stripes }
    public enum ViewMode { MonthView }
    public enum CalendarSelectionMode { SingleSelection }

    public class MonthCellLoadedEventArgs : EventArgs
    {
        public MonthCellLoadedEventArgs(DateTime date) { Date = date; }

        public DateTime Date { get; }
    }

    public class MonthChange
    {
        public DateTime CurrentValue { get; set; }
    }

    public class MonthChangedEventArgs : EventArgs
    {
        public MonthChangedEventArgs(DateTime month) { args = new MonthChange { CurrentValue = month }; }

        public MonthChange args { get; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(SfCalendar calendar) { Calendar = calendar; }

        public SfCalendar Calendar { get; }
    }

    public class SfCalendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfCalendar)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs((SfCalendar)b)),
            coerceValue: (b, v) => v is DateTime d && !((SfCalendar)b).CanPick(d.Date) ? ((SfCalendar)b).SelectedDate : v);
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(nameof(MaxDate), typeof(DateTime), typeof(SfCalendar), DateTime.MaxValue);
        public static readonly BindableProperty EnableDatesInPastProperty = BindableProperty.Create(nameof(EnableDatesInPast), typeof(bool), typeof(SfCalendar), true);
        public static readonly BindableProperty ShowLeadingAndTrailingDaysProperty = BindableProperty.Create(nameof(ShowLeadingAndTrailingDays), typeof(bool), typeof(SfCalendar), true);
        public static readonly BindableProperty ShowYearViewProperty = BindableProperty.Create(nameof(ShowYearView), typeof(bool), typeof(SfCalendar), true);
        public static readonly BindableProperty BlackoutDatesViewModeProperty = BindableProperty.Create(nameof(BlackoutDatesViewMode), typeof(BlackoutDatesViewMode), typeof(SfCalendar), BlackoutDatesViewMode.Stripes);
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(nameof(ViewMode), typeof(ViewMode), typeof(SfCalendar), ViewMode.MonthView);
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(CalendarSelectionMode), typeof(SfCalendar), CalendarSelectionMode.SingleSelection);

        readonly HashSet<DateTime> blackedOut = new HashSet<DateTime>();
        DateTime month;

        public event EventHandler<MonthCellLoadedEventArgs> OnMonthCellLoaded;
        public event EventHandler<MonthChangedEventArgs> MonthChanged;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public DateTime MaxDate { get => (DateTime)GetValue(MaxDateProperty); set => SetValue(MaxDateProperty, value); }
        public bool EnableDatesInPast { get => (bool)GetValue(EnableDatesInPastProperty); set => SetValue(EnableDatesInPastProperty, value); }
        public bool ShowLeadingAndTrailingDays { get => (bool)GetValue(ShowLeadingAndTrailingDaysProperty); set => SetValue(ShowLeadingAndTrailingDaysProperty, value); }
        public bool ShowYearView { get => (bool)GetValue(ShowYearViewProperty); set => SetValue(ShowYearViewProperty, value); }
        public BlackoutDatesViewMode BlackoutDatesViewMode { get => (BlackoutDatesViewMode)GetValue(BlackoutDatesViewModeProperty); set => SetValue(BlackoutDatesViewModeProperty, value); }
        public ViewMode ViewMode { get => (ViewMode)GetValue(ViewModeProperty); set => SetValue(ViewModeProperty, value); }
        public CalendarSelectionMode SelectionMode { get => (CalendarSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }

        public List<DateTime> BlackoutDates { get; set; }

        public View HeaderView { get => Content; set => Content = value; }

        public void Forward() => Show(Shown.AddMonths(1));

        public void Backward() => Show(Shown.AddMonths(-1));

        // The month on show: the selected date's, else this month, until moved.
        DateTime Shown => month != default ? month : First(SelectedDate ?? DateTime.Today);

        static DateTime First(DateTime d) => new DateTime(d.Year, d.Month, 1);

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null && month == default)
                Show(Shown);
        }

        // Loads each cell of the month; a cell whose date is in BlackoutDates once loaded is blacked out.
        void Show(DateTime first)
        {
            bool moved = month != first;
            month = first;
            blackedOut.Clear();
            for (var d = first; d.Month == first.Month; d = d.AddDays(1))
            {
                OnMonthCellLoaded?.Invoke(this, new MonthCellLoadedEventArgs(d));
                if (BlackoutDates?.Contains(d) == true)
                    blackedOut.Add(d);
            }
            if (moved)
                MonthChanged?.Invoke(this, new MonthChangedEventArgs(first));
        }

        // A date can be picked from its month, not before today (unless EnableDatesInPast), not after MaxDate, nor blacked out.
        bool CanPick(DateTime date)
        {
            if (month != First(date))
                Show(First(date));
            return (EnableDatesInPast || date >= DateTime.Today) && date <= MaxDate && !blackedOut.Contains(date) && BlackoutDates?.Contains(date) != true;
        }
    }
}
