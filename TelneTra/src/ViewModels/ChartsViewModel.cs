/*
 * Builds fixed sample data for charts. The constructor fills five observable collections with
 * hard-coded values: two series of monthly high/low ranges and three series of usage points.
 * Nothing in this class changes the collections after construction. Because they are
 * ObservableCollection instances, any later Add or Remove would notify bound views.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using TelneTra.Helpers;
using static Xamarin.Forms.DependencyService;
using TelneTra.Services;
using TelneTra.Models;

namespace TelneTra.ViewModels
{
    class ChartsViewModel : BaseViewModel
    {
        public ObservableCollection<MonthRange> SplineRangeAreaData { get; set; }

        public ObservableCollection<MonthRange> SplineRangeAreaData1 { get; set; }

        public ObservableCollection<Usage> Data { get; set; }

        public ObservableCollection<Usage> BarData { get; set; }

        public ObservableCollection<Usage> BarData2 { get; set; }


        /// <summary>
        /// One point of a range series: a month label with an upper and a lower value.
        /// </summary>
        public class MonthRange
        {
            public string Name { get; set; }

            public double High { get; set; }

            public double Low { get; set; }

            public MonthRange(string name, double high, double low)
            {
                this.Name = name;
                this.High = high;
                this.Low = low;
            }
        }

        public class Usage
        {
            public int KWH { get; set; }
            public int Day { get; set; }

            /// <summary>
            /// The argument order is kwh, then day, so new Usage(45, 32) gives KWH 45 and Day 32.
            /// </summary>
            public Usage(int kwh, int day)
            {
                KWH = kwh;
                Day = day;
            }


        }

        public ChartsViewModel()
        {
            Data = new ObservableCollection<Usage>();

            // These six points repeat the High and Low figures of SplineRangeAreaData month by
            // month. The high goes into KWH and the low into Day, so the first point is 45 and 32.
            Data.Add(new Usage(45, 32));
            Data.Add(new Usage(48, 34));
            Data.Add(new Usage(46, 32));
            Data.Add(new Usage(48, 36));
            Data.Add(new Usage(46, 32));
            Data.Add(new Usage(49, 34));


            BarData = new ObservableCollection<Usage>();

            // BarData and BarData2 each hold a single point.
            BarData.Add(new Usage(1, 184));

            BarData2 = new ObservableCollection<Usage>();

            BarData2.Add(new Usage(45, 31));

            // The collection initializer adds the months in order from Jan to Jun, and a bound
            // view receives them in that order.
            SplineRangeAreaData = new ObservableCollection<MonthRange>()
            {
                new MonthRange("Jan", 45, 32),
                new MonthRange("Feb", 48, 34),
                new MonthRange("Mar", 46, 32),
                new MonthRange("Apr", 48, 36),
                new MonthRange("May", 46, 32),
                new MonthRange("Jun", 49, 34)
            };

            // This series uses the same six month labels in the same order as SplineRangeAreaData,
            // with smaller values; for Jan, High is 30 and Low is 18.
            SplineRangeAreaData1 = new ObservableCollection<MonthRange>()
            {
                new MonthRange("Jan", 30, 18),
                new MonthRange("Feb", 24, 12),
                new MonthRange("Mar", 29, 15),
                new MonthRange("Apr", 24, 10),
                new MonthRange("May", 30, 18),
                new MonthRange("Jun", 24, 10),
            };


        }




    }
}
