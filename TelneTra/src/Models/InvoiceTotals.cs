/*
 * Holds invoice-wide totals as unparsed strings, read from the OTInvoiceTotals key of the invoice
 * header; nothing here adds the subtotals, so TotalInvoiceAmount is taken as sent.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class InvoiceTotals
    {
        [DataMember(Name = "EnergyChargeSubtotalforInvoiceAmount")]
        public string EnergyChargeSubtotal { get; set; }

        [DataMember(Name = "OptionalProgramsSubtotalAmount")]
        public string OptionalProgramsSubtotal { get; set; }

        [DataMember(Name = "TotalOtherChargesAmount")]
        public string TotalOtherCharges { get; set; }

        [DataMember(Name = "TotalActivityChargesAmount")]
        public string TotalActivityCharges { get; set; }

        [DataMember(Name = "TotalInvoiceAmount")]
        public string TotalInvoiceAmount { get; set; }
    }
}
