/*
 * Holds three bill-level subtotal amounts as unparsed strings, read from the
 * OTEnergyChargeSubTotal object of ElectricityCharges under keys ending in forBill.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class BillingSubtotals
    {
        [DataMember(Name = "EnergyChargeSubtotalAmountforBill")]
        public string EnergyCharge { get; set; }

        [DataMember(Name = "UsageDetailSubTotalAmountforBill")]
        public string UsageDetail { get; set; }

        [DataMember(Name = "FeeDetailSubTotalAmountforBill")]
        public string FeeDetail { get; set; }
    }
}
