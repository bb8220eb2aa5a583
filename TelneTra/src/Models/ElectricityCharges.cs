/*
 * Gathers the charge details of one bill period: notice messages, power readings, subtotals, the
 * time-of-use graph totals, and lists of usage lines, taxes and meter reads.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class ElectricityCharges
    {
        [DataMember(Name = "FinalBillMsg")]
        public string FinalBillMessage { get; set; }

        [DataMember(Name = "ProratedBillMsg")]
        public string ProratedBillMessage { get; set; }

        /// <summary>
        /// Has no DataMember, so the serializer never fills it and it stays null until other code
        /// sets it.
        /// </summary>
        public string CommercialReadInfoMessage { get; set; }

        [DataMember(Name = "PowerfactorValue")]
        public string Powerfactor { get; set; }

        [DataMember(Name = "KVValue")]
        public string KV { get; set; }

        [DataMember(Name = "MaximumKWValue")]
        public string MaximumKW { get; set; }

        [DataMember(Name = "OTEnergyChargeSubTotal")]
        public BillingSubtotals Subtotals { get; set; }

        [DataMember(Name = "TODGraph")]
        public TODGraph TODGraphDetail { get; set; }

        /// <summary>
        /// A list key missing from the payload leaves its list null rather than empty.
        /// </summary>
        [DataMember(Name = "UsageDetail")]
        public List<UsageDetail> UsageDetails { get; set; }

        [DataMember(Name = "TaxesFeesCredits")]
        public List<TaxesFeesCredits> TaxesFeesCreditsDetails  { get; set; }

        [DataMember(Name = "MeterReads")]
        public List<MeterRead> MeterReads { get; set; }
    }
}
