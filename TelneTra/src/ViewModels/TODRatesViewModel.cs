/*
 * Shows a time-of-day tariff legend for the customer's rate category, built from an unbilled-usage
 * response passed in at navigation. InitializeAsync reads the category, the PV flag and the EV
 * credit into private fields, then picks the summer or non-summer legend from the current month.
 * Both legend builders clear the shared Rates collection, add that season's fixed rows for RT01 or
 * RT02, and then append the optional EV and PV rows. Toggling between seasons therefore rebuilds
 * the list rather than adding to it. The two commands let the view switch seasons after
 * initialization.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using TelneTra.Models;
using Xamarin.Forms;
using System;

namespace TelneTra.ViewModels
{
    public class TODRatesViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once in InitializeAsync; the RT flags and the PV and EV flags decide which rows the
        /// legend builders add.
        /// </summary>
        string _rateCategory;
        string _rateCategoryDescription;
        bool _isRT01;
        bool _isRT02;
        bool _hasPV;
        bool _hasEV;
        bool _isSummerLegendVisible;
        bool _isNonSummerLegendVisible;
        /// <summary>
        /// Bound list of legend rows; being observable, each Clear and Add is pushed to the view as
        /// it happens.
        /// </summary>
        public ObservableCollection<RateInformation> Rates { get; set; }

        /// <summary>
        /// Stays empty when the category matches neither RT01 nor RT02.
        /// </summary>
        string _nonSummerText = string.Empty;
        public string RateCategoryDescription
        {
            get => _rateCategoryDescription;
            set
            {
                _rateCategoryDescription = value;
                RaisePropertyChanged(() => RateCategoryDescription);
            }
        }

        public bool IsSummerLegendVisible
        {
            get => _isSummerLegendVisible;
            set
            {
                _isSummerLegendVisible = value;
                RaisePropertyChanged(() => IsSummerLegendVisible);
            }
        }

        public bool IsNonSummerLegendVisible
        {
            get => _isNonSummerLegendVisible;
            set
            {
                _isNonSummerLegendVisible = value;
                RaisePropertyChanged(() => IsNonSummerLegendVisible);
            }
        }

        public string NonSummerText
        {
            get => _nonSummerText;
            set
            {
                _nonSummerText = value;
                RaisePropertyChanged(() => NonSummerText);
            }
        }

        /// <summary>
        /// Expression-bodied, so every read of the property creates a fresh Command wrapping the
        /// same action.
        /// </summary>
        public Command SummerRateCommand => new Command(() =>
        {
            ShowSummerLegend();
        });

        public Command NonSummerRateCommand => new Command(() =>
        {
            ShowNonSummerLegend();
        });

        public TODRatesViewModel()
        {
            Rates = new ObservableCollection<RateInformation>();
        }

        public override Task InitializeAsync(object navigationData)
        {
            // The cast throws unless navigationData is an UnbilledUsageResponse; a null argument
            // passes the cast and then fails on the next line, as does a null RateCategory at
            // Contains.
            var unbilledResonse = (UnbilledUsageResponse)navigationData;
            _rateCategory = unbilledResonse.RateCategory;
            // These are substring checks, so any category containing the code matches; if both
            // codes appear, RT01 wins because the builders test _isRT01 first.
            _isRT01 = _rateCategory.Contains("RT01");
            _isRT02 = _rateCategory.Contains("RT02");
            RateCategoryDescription = unbilledResonse.RateDescription;
            _hasPV = Convert.ToBoolean(unbilledResonse.HasPV);

            // _hasEV stays false when EV or its credit is missing; otherwise decimal.Parse throws
            // on text that isn't a number, and a credit of zero or less also leaves it false.
            if (unbilledResonse.EV != null && !string.IsNullOrEmpty(unbilledResonse.EV.Credit))
            {
                var creditValue = decimal.Parse(unbilledResonse.EV.Credit);
                _hasEV = creditValue > 0;
            }

            if (_isRT01)
            {
                NonSummerText = "Winter rate";
            }
            else if (_isRT02)
            {
                NonSummerText = "Non-summer rate";
            }

            // Summer is months 6 to 9, so June through September gets the summer legend, while May
            // (5) and October (10) fall to the non-summer one; the month comes from device local
            // time.
            var month = DateTime.Now.Month;
            if (month > 5 && month < 10)
            {
                ShowSummerLegend();
            }
            else
            {
                ShowNonSummerLegend();
            }


            // The work is synchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }

        void ShowSummerLegend()
        {
            // Clearing first keeps repeated taps of a season command from stacking duplicate rows.
            Rates.Clear();
            // The two legend flags are always set opposite each other, so exactly one of them is
            // true.
            IsSummerLegendVisible = true;
            IsNonSummerLegendVisible = false;

            // Only one tariff block runs; a category matching neither code gets no tariff rows,
            // only the optional EV and PV rows below.
            if (_isRT01)
            {
                // Every icon is read from the application resource dictionary by key, so each key
                // used here must exist there.
                Rates.Add(new RateInformation
                {
                    RateTitle = "Off-Peak",
                    RateDescription = "Monday - Friday \nMidnight - 9 AM, 9 PM - midnight \n(Weekends and holidays all day) \n$0.0934 per kWh",
                    RateIcon = Application.Current.Resources["UsageOffpeak"].ToString()
                });

                Rates.Add(new RateInformation
                {
                    RateTitle = "Peak",
                    RateDescription = "Monday - Friday \n9 AM - 4 PM, 7 PM - 9 PM \n$0.1622 per kWh",
                    RateIcon = Application.Current.Resources["UsagePeak"].ToString()
                });


                Rates.Add(new RateInformation
                {
                    RateTitle = "Summer Super Peak",
                    RateDescription = "Monday - Friday \n4 PM - 7 PM \n$0.4057 per kWh",
                    RateIcon = Application.Current.Resources["UsageSummerSuperPeak"].ToString()
                });
            }

            else if (_isRT02)
            {
                Rates.Add(new RateInformation
                {
                    RateTitle = "Off-Peak",
                    RateDescription = "Monday - Friday \nMidnight - noon \n(Weekends and holidays all day) \n$0.1303 per kWh",
                    RateIcon = Application.Current.Resources["UsageOffpeak"].ToString()
                });

                Rates.Add(new RateInformation
                {
                    RateTitle = "Mid-Peak",
                    RateDescription = "Monday - Friday \nNoon - midnight except during Peak hours \n$0.1800 per kWh",
                    RateIcon = Application.Current.Resources["UsageMidpeak"].ToString()
                });

                Rates.Add(new RateInformation
                {
                    RateTitle = "Peak",
                    RateDescription = "Monday - Friday \n5 p.m. - 8 p.m. \n$0.3167 per kWh",
                    RateIcon = Application.Current.Resources["UsagePeak"].ToString()
                });

                Rates.Add(new RateInformation
                {
                    RateTitle = "Electric Vehicle Credit",
                    RateDescription = "Every Day \nMidnight - 6 a.m. \n-$0.0150 per kWh",
                    RateIcon = Application.Current.Resources["UsageHomeSolar"].ToString()
                });
            }

            // These are appended after the tariff rows, so the EV row and then the PV row always
            // sit at the end of the list.
            CheckForEV();
            CheckForPV();

        }

        void ShowNonSummerLegend()
        {
            // Same reset as the summer builder; the RT01 non-summer legend has no super-peak row
            // and merges the peak hours into one 9 AM to 9 PM span.
            Rates.Clear();
            IsSummerLegendVisible = false;
            IsNonSummerLegendVisible = true;

            if (_isRT01)
            {
                Rates.Add(new RateInformation
                {
                    RateTitle = "Off-Peak",
                    RateDescription = "Monday - Friday \nMidnight - 9 AM, 9 PM - midnight \n(Weekends and holidays all day) \n$0.0934 per kWh",
                    RateIcon = Application.Current.Resources["UsageOffpeak"].ToString()
                });

                Rates.Add(new RateInformation
                {
                    RateTitle = "Peak",
                    RateDescription = "Monday - Friday \n9 AM - 9 PM \n$0.1622 per kWh",
                    RateIcon = Application.Current.Resources["UsagePeak"].ToString()
                });
            }
            else if (_isRT02)
            {
                Rates.Add(new RateInformation
                {
                    RateTitle = "Off-Peak",
                    RateDescription = "All hours, every day except \n5 p.m. - 8 p.m. Monday - Friday \n$0.1082 per kWh",
                    RateIcon = Application.Current.Resources["UsageOffpeak"].ToString()
                });

                Rates.Add(new RateInformation
                {
                    RateTitle = "Peak",
                    RateDescription = "Monday - Friday \n5 p.m. - 8 p.m. \n$0.1494 per kWh",
                    RateIcon = Application.Current.Resources["UsagePeak"].ToString()
                });

                Rates.Add(new RateInformation
                {
                    RateTitle = "Electric Vehicle Credit",
                    RateDescription = "Every day \nMidnight - 6 a.m. \n-$0.0150 per kWh",
                    RateIcon = Application.Current.Resources["UsageHomeSolar"].ToString()
                });
            }

            CheckForEV();
            CheckForPV();
        }

        void CheckForEV()
        {
            // Driven only by the credit parsed in InitializeAsync, independent of the rate
            // category.
            if (_hasEV)
            {
                Rates.Add(new RateInformation
                {
                    RateTitle = "EV credit",
                    RateDescription = "Monday - Friday \nMidnight - 6 AM \n-$0.0150 CR per kWh",
                    RateIcon = Application.Current.Resources["UsageLeafGreen"].ToString()
                });
            }
        }

        void CheckForPV()
        {
            // _hasPV comes from Convert.ToBoolean on the response's HasPV value.
            if (_hasPV)
            {
                Rates.Add(new RateInformation
                {
                    RateTitle = "Sent to LANLAVIK",
                    RateDescription = "Solar generation credit equal to time period's price per kWh",
                    RateIcon = Application.Current.Resources["UsageEnergyToLanlavik"].ToString()
                });
            }
        }

    }
}
