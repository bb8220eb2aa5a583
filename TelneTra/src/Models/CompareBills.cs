/*
 * Carries the figures for comparing the current bill period's usage and cost with last month's and
 * with the same period last year, all as unparsed strings.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class CompareBills
    {
        [DataMember(Name = "CurrentBillPeriodFromDate")]
        public string CurrentBillPeriodFromDate { get; set; }

        [DataMember(Name = "CurrentBillPeriodToDate")]
        public string CurrentBillPeriodToDate { get; set; }

        /// <summary>
        /// Dates, day counts, kWh totals and dollar totals stay text, so any comparison or
        /// arithmetic needs parsing by the consumer.
        /// </summary>
        [DataMember(Name = "CurrentBillPeriodNumberOfDays")]
        public string CurrentBillPeriodDays { get; set; }

        [DataMember(Name = "CurrentBillPeriodTotalkWh")]
        public string CurrentBillPeriodkWh { get; set; }

        [DataMember(Name = "CurrentBillPeriodTotalDollars")]
        public string CurrentBillPeriodDollars { get; set; }

        [DataMember(Name = "LastMonthBillPeriodTotalkWh")]
        public string LastMonthBillPeriodkWh { get; set; }

        [DataMember(Name = "LastMonthBillPeriodTotalDollars")]
        public string LastMonthBillPeriodDollars { get; set; }

        /// <summary>
        /// Each key must match the payload character for character, including this one, whose
        /// spelling differs from its siblings.
        /// </summary>
        [DataMember(Name = "LastYearBillPeriodTotakWh")]
        public string LastYearBillPeriodkWh { get; set; }

        [DataMember(Name = "LastYearBillPeriodTotalDollars")]
        public string LastYearBillPeriodDollars { get; set; }

        [DataMember(Name = "UsageDifferenceTextPercentage")]
        public string UsageDifferencePercent { get; set; }

        /// <summary>
        /// Indicator values and difference text come straight from the payload; nothing here
        /// computes the percentage or picks lower versus higher.
        /// </summary>
        [DataMember(Name = "LowerIndicator")]
        public string LowerIndicator { get; set; }

        [DataMember(Name = "HigherIndicator")]
        public string HigherIndicator { get; set; }

        [DataMember(Name = "UsageDifferenceIndicatorText")]
        public string IndicatorText { get; set; }

    }
}
