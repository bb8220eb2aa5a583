/*
 * Turns an unbilled usage response, passed in during navigation, into display text for a rate
 * screen. InitializeAsync copies the rate category and its description, then matches the category
 * against two groups of codes. A match fills four strings: two season labels and two texts that
 * each give a date range and a price per kWh. Each property setter raises a change notification so
 * bound views refresh. The category alone is written straight to its field, so no notification is
 * raised for it. If the category matches neither group, the four texts keep whatever values they
 * held before.
 */
using System;
using System.Threading.Tasks;
using TelneTra.Services;
using Xamarin.Forms;
using TelneTra.Models;
using TelneTra.Helpers;

namespace TelneTra.ViewModels
{
    public class FixedRateViewModel : BaseViewModel
    {
        private string _rateCategory;
        private string _rateCategoryDescription;
        private string _summerFlatFixedText;
        private string _nonSummerFlatFixedText;
        private string _summerTimingsText;
        private string _nonSummerTimingsText;

        public string RateCategory
        {
            get
            {
                return _rateCategory;
            }
            set
            {
                _rateCategory = value;
                RaisePropertyChanged(() => RateCategory);
            }
        }
        public string RateCategoryDescription
        {
            get
            {
                return _rateCategoryDescription;
            }
            set
            {
                _rateCategoryDescription = value;
                RaisePropertyChanged(() => RateCategoryDescription);
            }
        }
        public string SummerFlatFixedText
        {
            get
            {
                return _summerFlatFixedText;
            }
            set
            {
                _summerFlatFixedText = value;
                RaisePropertyChanged(() => SummerFlatFixedText);
            }
        }

        public string NonSummerFlatFixedText
        {
            get
            {
                return _nonSummerFlatFixedText;
            }
            set
            {
                _nonSummerFlatFixedText = value;
                RaisePropertyChanged(() => NonSummerFlatFixedText);
            }
        }
        public string SummerTimingsText
        {
            get
            {
                return _summerTimingsText;
            }
            set
            {
                _summerTimingsText = value;
                RaisePropertyChanged(() => SummerTimingsText);
            }
        }
        public string NonSummerTimingsText
        {
            get
            {
                return _nonSummerTimingsText;
            }
            set
            {
                _nonSummerTimingsText = value;
                RaisePropertyChanged(() => NonSummerTimingsText);
            }
        }

        /// <summary>   
        /// This method is used to Initialize all the methods in this class.
        /// </summary>
        /// <returns></returns>
        public override Task InitializeAsync(object navigationData)
        {
            // The cast throws InvalidCastException if navigationData is of another type. A null
            // navigationData casts without error, but the next line then throws
            // NullReferenceException.
            UnbilledUsageResponse unbilledUsageResponse = (UnbilledUsageResponse)navigationData;

            // Writing the field instead of the property skips the change notification for
            // RateCategory. The getter still returns the new value for the checks below.
            this._rateCategory = unbilledUsageResponse.RateCategory;
            this.RateCategoryDescription = unbilledUsageResponse.RateDescription;


            // Contains does case-sensitive substring matching. This group is tested first, so a
            // category that contains one of these codes and also RF01 gets the Summer/Winter
            // texts. A null category throws here.
            if (RateCategory.Contains("RSCH") || RateCategory.Contains("RWCH") || RateCategory.Contains("RSEH") || RateCategory.Contains("RWEH") || RateCategory.Contains("RSGH") || RateCategory.Contains("RWGH"))
            {
                SummerFlatFixedText = "Summer";
                NonSummerFlatFixedText = "Winter";
                // The \n splits each timing text into a date-range line and a price line.
                SummerTimingsText = "June 1 - September 30 \n$0.1435 per kWh";
                NonSummerTimingsText = "October 1 - May 31 \n$0.1254 per kWh";

            }
            else if(RateCategory.Contains("RF01"))
            {
                SummerFlatFixedText = "Summer";
                NonSummerFlatFixedText = "Non-summer";
                SummerTimingsText = "June 1 - September 30 \n$0.1842 per kWh";
                NonSummerTimingsText = "October 1 - May 31 \n$0.1153 per kWh";
            }      

            // All the work above is synchronous, so the method returns a task that has already
            // completed.
            return Task.FromResult(0);
        }

    }
}
