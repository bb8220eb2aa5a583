/*
 * Holds caption strings for the invoice view, keyed in the payload by names that mostly end in
 * Label. Properties from ElectricityCharges onward drop that suffix, so their names no longer
 * match their keys.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class InvoiceLabels
    {
        /// <summary>
        /// Captions named after the BudgetBilling and BudgetBillingCharge fields, such as
        /// DifferenceThisMonthLabel for DifferenceThisMonth and AmountThisMonthLabel for
        /// AmountThisMonth.
        /// </summary>
        [DataMember(Name = "LastMonthAccumulatedDifferenceLabel")]
        public string LastMonthAccumulatedDifferenceLabel { get; set; }

        [DataMember(Name = "DifferenceThisMonthLabel")]
        public string DifferenceThisMonthLabel { get; set; }

        [DataMember(Name = "NewAccumulatedDifferenceLabel")]
        public string NewAccumulatedDifferenceLabel { get; set; }

        [DataMember(Name = "NewBudgetBillingChargeLabel")]
        public string NewBudgetBillingChargeLabel { get; set; }

        [DataMember(Name = "AmountThisMonthLabel")]
        public string AmountThisMonthLabel { get; set; }

        [DataMember(Name = "BudgetBillingLabel")]
        public string BudgetBillingLabel { get; set; }

        [DataMember(Name = "BBEnergyChargeInfoLabel")]
        public string BBEnergyChargeInfoLabel { get; set; }

        [DataMember(Name = "LastMonthAccumPopLabel")]
        public string LastMonthAccumPopLabel { get; set; }

        [DataMember(Name = "ThisMonthAccumPopLabel")]
        public string ThisMonthAccumPopLabel { get; set; }

        /// <summary>
        /// Section captions for the invoice line groups, each naming the list or subtotal it heads,
        /// such as OptionalPrograms for InvoiceHeader.OptionalPrograms.
        /// </summary>
        [DataMember(Name = "ElectricityChargesLabel")]
        public string ElectricityCharges { get; set; }

        [DataMember(Name = "TaxesFeesCreditsLabel")]
        public string TaxesFeesCredits { get; set; }

        [DataMember(Name = "OptionalProgramsLabel")]
        public string OptionalPrograms { get; set; }

        [DataMember(Name = "OtherChargesAndCreditsLabel")]
        public string OtherChargesAndCredits { get; set; }

        [DataMember(Name = "ActivitySinceLastStmtLabel")]
        public string ActivitySinceLastStatement { get; set; }

        /// <summary>
        /// The TotalInvoiceIssueDateLabel key fills TotalInvoiceIssueDate; only the caption is
        /// stored here, not a date.
        /// </summary>
        [DataMember(Name = "TotalInvoiceAmountLabel")]
        public string TotalInvoiceAmount { get; set; }

        [DataMember(Name = "TotalInvoiceIssueDateLabel")]
        public string TotalInvoiceIssueDate { get; set; }

        [DataMember(Name = "TotalLabel")]
        public string Total { get; set; }
    }
}
