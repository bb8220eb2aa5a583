/*
 * Describes one contract's billing period, combining its identifying strings with nested address,
 * usage comparison and charge breakdown objects.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class BillPeriod
    {
        [DataMember(Name = "ContractNumber")]
        public string Contract { get; set; }

        /// <summary>
        /// Keys and names cross here: the RateCategory key fills RateCategoryWithDescription, and
        /// the RateCode key fills the property named RateCategory.
        /// </summary>
        [DataMember(Name = "RateCategory")]
        public string RateCategoryWithDescription { get; set; }

        [DataMember(Name = "RateCode")]
        public string RateCategory { get; set; }

        [DataMember(Name = "Cycle")]
        public string BillingCycle { get; set; }

        [DataMember(Name = "ServiceAddress")]
        public BillServiceAddress ServiceAddress { get; set; }

        [DataMember(Name = "UsageCompare")]
        public CompareBills CompareBills { get; set; }

        [DataMember(Name = "ElectricityCharges")]
        public ElectricityCharges ElectricityCharges { get; set; }
    }
}
