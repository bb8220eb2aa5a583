/*
 * Groups the invoice-level data: due date, amount due, status flags, the mailing address, caption
 * set, general items, totals, budget billing and three lists of line items.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class InvoiceHeader
    {
        [DataMember(Name = "InvoiceDueDate")]
        public string InvoiceDueDate { get; set; }

        /// <summary>
        /// IsNoArchive and IsRestricted are strings, not booleans, so callers compare their text.
        /// </summary>
        [DataMember(Name = "IsNoArchive")]
        public string IsNoArchive { get; set; }

        [DataMember(Name = "IsRestricted")]
        public string IsRestricted { get; set; }

        [DataMember(Name = "CeBillMsg")]
        public string CeBillMessage { get; set; }

        [DataMember(Name = "InvoiceAmountDue")]
        public string InvoiceAmountDue { get; set; }

        [DataMember(Name = "MailingAddress")]
        public MailingAddress MailingAddress { get; set; }

        [DataMember(Name = "InvoiceLabels")]
        public InvoiceLabels Labels { get; set; }

        [DataMember(Name = "InvoiceGeneral")]
        public GeneralItems GeneralItems { get; set; }

        [DataMember(Name = "OTInvoiceTotals")]
        public InvoiceTotals Totals { get; set; }

        [DataMember(Name = "BudgetBilling")]
        public BudgetBilling BudgetBilling { get; set; }

        [DataMember(Name = "BudgetBillingCharge")]
        public BudgetBillingCharge BudgetBillingCharges { get; set; }

        /// <summary>
        /// ActivitySinceLastStatement and OtherChargesAndCredits share the ChargeItem shape, while
        /// OptionalPrograms uses its own type with quantity and price fields; any list key absent
        /// from the payload leaves its list null.
        /// </summary>
        [DataMember(Name = "ActivitySinceLastStatement")]
        public List<ChargeItem> ActivitiesSinceLastStatement { get; set; }

        [DataMember(Name = "OtherChargesAndCredits")]
        public List<ChargeItem> OtherChargesAndCredits { get; set; }
        
        [DataMember(Name = "OptionalPrograms")]
        public List<OptionalProgram> OptionalPrograms { get; set; }
    }
}
