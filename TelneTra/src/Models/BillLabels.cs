/*
 * Holds the caption strings for a bill's detail view, read from a serialized payload by the
 * data-contract serializer. Each property takes its value from the key in its DataMember Name, not
 * from its own name. A property can therefore be renamed without harm, but a key must match the
 * payload exactly. Every member is a plain string, and a key absent from the payload leaves its
 * property null.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class BillLabels
    {
        [DataMember(Name = "ThisBillPeriodLabel")]
        public string ThisBillPeriod { get; set; }

        [DataMember(Name = "LastBillPeriodLabel")]
        public string LastBillPeriod { get; set; }

        [DataMember(Name = "SameBillLastYearLabel")]
        public string SameBillLastYear { get; set; }

        [DataMember(Name = "UsageDifferenceLabel")]
        public string UsageDifference { get; set; }

        /// <summary>
        /// Captions for graph bars, one per time-of-use period, with a Gen variant for each period
        /// and a flat pair; some property names keep the Label suffix and some drop it, which has
        /// no effect on mapping.
        /// </summary>
        [DataMember(Name = "GraphBarOffPeakLabel")]
        public string GraphBarOffPeak { get; set; }

        [DataMember(Name = "GraphBarPeakLabel")]
        public string GraphBarPeak { get; set; }

        [DataMember(Name = "GraphBarSummerSuperPeakLabel")]
        public string GraphBarSummerSuperPeak { get; set; }

        [DataMember(Name = "GraphBarMidPeakLabel")]
        public string GraphBarMidPeakLabel { get; set; }

        [DataMember(Name = "GraphBarOffPeakGenLabel")]
        public string GraphBarOffPeakGenLabel { get; set; }

        [DataMember(Name = "GraphBarPeakGenLabel")]
        public string GraphBarPeakGenLabel { get; set; }

        [DataMember(Name = "GraphBarSummerSuperPeakGenLabel")]
        public string GraphBarSummerSuperPeakGenLabel { get; set; }

        [DataMember(Name = "GraphBarMidPeakGenLabel")]
        public string GraphBarMidPeakGenLabel { get; set; }

        [DataMember(Name = "GraphBarFlatUsageLabel")]
        public string GraphBarFlatUsageLabel { get; set; }

        [DataMember(Name = "GraphBarFlatGenLabel")]
        public string GraphBarFlatGenLabel { get; set; }

        /// <summary>
        /// Unlike its neighbours this key has no Label suffix, so it must be written exactly as
        /// shown.
        /// </summary>
        [DataMember(Name = "GraphToolTipEVCredit")]
        public string GraphToolTipEVCredit { get; set; }

        [DataMember(Name = "TODGraphLabel")]
        public string TODGraph { get; set; }

        [DataMember(Name = "TODGraphUsageLabel")]
        public string TODGraphUsage { get; set; }

        [DataMember(Name = "TODGraphCostLabel")]
        public string TODGraphCost { get; set; }

        [DataMember(Name = "BillPeriodLabel")]
        public string BillPeriod { get; set; }

        [DataMember(Name = "MeterNumberLabel")]
        public string MeterNumber { get; set; }

        [DataMember(Name = "RateLabel")]
        public string Rate { get; set; }

        /// <summary>
        /// Column headers for the line item table, from the item name through type, usage, rate and
        /// amount.
        /// </summary>
        [DataMember(Name = "LineItemLabel")]
        public string LineItem { get; set; }

        [DataMember(Name = "LineItemTypeLabel")]
        public string LineItemType { get; set; }

        [DataMember(Name = "LineItemUsageLabel")]
        public string LineItemUsage { get; set; }

        [DataMember(Name = "LineItemRateLabel")]
        public string LineItemRate { get; set; }

        [DataMember(Name = "LineItemAmountLabel")]
        public string LineItemAmount { get; set; }

        [DataMember(Name = "PowerFactorLabel")]
        public string PowerFactor { get; set; }

        [DataMember(Name = "KVValueLabel")]
        public string KVValue { get; set; }

        [DataMember(Name = "MaximumKWValueLabel")]
        public string MaximumKWValue { get; set; }
    }
}
