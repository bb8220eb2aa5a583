/*
 * Supports a payment-date screen built on a Syncfusion calendar. A heading label follows the
 * displayed month, the arrow buttons page the calendar, and Saturdays and Sundays are added to the
 * blackout dates as their cells load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfCalendar.XForms;

namespace TelneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// Native Payment Date Screen to choose a payment date
    /// </summary>
    public partial class NativePaymentDateView : ContentPage
    {
        public NativePaymentDateView()
        {
            InitializeComponent();
        }

        void Calendar_MonthChanged(object sender, MonthChangedEventArgs args)
        {
            // Uses the current culture's month name, so month 3 in an English culture gives
            // "March" followed by a space and the year.
            MonthAndYear.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(args.args.CurrentValue.Month)
                                + " " + args.args.CurrentValue.Year;
        }

        void calendar_OnMonthCellLoaded(object sender, MonthCellLoadedEventArgs e)
        {
            // Works on a copy of the blackout dates, so weekends added earlier stay in the list. A
            // null list starts empty.
            List<DateTime> dates = calendar.BlackoutDates != null
                ? new List<DateTime>(calendar.BlackoutDates)
                : new List<DateTime>();

            switch(e.Date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                case DayOfWeek.Saturday:
                   // The Contains check keeps a reloaded cell from adding its date twice. The
                   // property is reassigned only when a new date is actually added.
                   if (!dates.Contains(e.Date))
                   {
                       dates.Add(e.Date);
                       calendar.BlackoutDates = dates;
                   }
                   break;
            }  
        }

        void Left_Clicked(object sender, EventArgs e)
        {
            calendar.Backward();
        }

        void Right_Clicked(object sender, EventArgs e)
        {
            calendar.Forward();
        }
    }
}
