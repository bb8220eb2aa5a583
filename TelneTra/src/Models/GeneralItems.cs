/*
 * Holds the general invoice facts shown with a header: account and invoice numbers, due dates, and
 * current, past-due and total amounts, plus the messages that go with them. Many messages sit
 * beside an amount, for example PastDueMsg with PastDueAmount and EFTPayDueMsg with
 * EFTPayDueAmount. Every value, flags included, is a raw string from the payload.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class GeneralItems
    {
        [DataMember(Name = "CurrentChargeTextMsg")]
        public string CurrentChargeText { get; set; }

        [DataMember(Name = "CurrentChargeAmount")]
        public string CurrentChargeAmount { get; set; }

        [DataMember(Name = "ContractAccount")]
        public string ContractAccount { get; set; }

        [DataMember(Name = "InvoiceDocumentNumber")]
        public string InvoiceNumber { get; set; }

        [DataMember(Name = "DueDateText")]
        public string DueDateText { get; set; }

        /// <summary>
        /// Flag fields such as IsCancelled, IsPowerFactorWaiverCharge, IsPV and IsBB are strings,
        /// not booleans, so callers must compare the text themselves; the payload defines their
        /// values.
        /// </summary>
        [DataMember(Name = "IsCancelled")]
        public string IsCancelled { get; set; }

        [DataMember(Name = "RebilledInvoiceNumber")]
        public string RebilledInvoiceNumber { get; set; }

        [DataMember(Name = "LateChargeAmount")]
        public string LateChargeAmount { get; set; }

        [DataMember(Name = "LateChargeMessage")]
        public string LateChargeMessage { get; set; }

        [DataMember(Name = "IsPowerFactorWaiverCharge")]
        public string IsPowerFactorWaiver { get; set; }

        [DataMember(Name = "PowerFactorWaiverMessage")]
        public string PowerFactorWaiverMessage { get; set; }

        /// <summary>
        /// PV balance and current charge fields come as text and amount pairs.
        /// </summary>
        [DataMember(Name = "PVConsumptionBalanceText")]
        public string PVConsumptionBalanceText { get; set; }

        [DataMember(Name = "PVConsumptionBalanceCharge")]
        public string PVConsumptionBalance { get; set; }

        [DataMember(Name = "PVCurrentChargesText")]
        public string PVCurrentChargesText { get; set; }

        [DataMember(Name = "PVCurrentCharges")]
        public string PVCurrentCharges { get; set; }

        [DataMember(Name = "CorrectedInvoiceMsg")]
        public string CorrectedInvoiceMessage { get; set; }

        [DataMember(Name = "InvoiceIssueDate")]
        public string InvoiceIssueDate { get; set; }

        [DataMember(Name = "CustomerType")]
        public string CustomerType { get; set; }

        [DataMember(Name = "PastDueMsg")]
        public string PastDueMessage { get; set; }

        [DataMember(Name = "PastDueAmount")]
        public string PastDueAmount { get; set; }

        [DataMember(Name = "ChargesLastStatementMsg")]
        public string ChargesLastStatementMessage { get; set; }

        /// <summary>
        /// The ChargesLastStatementDue key fills a property whose name adds Since, so search by key
        /// when tracing payload fields.
        /// </summary>
        [DataMember(Name = "ChargesLastStatementDue")]
        public string ChargesSinceLastStatementDue { get; set; }

        [DataMember(Name = "InvoiceTotalAmountMsg")]
        public string InvoiceTotalAmountMessage { get; set; }

        [DataMember(Name = "InvoiceTotalAmount")]
        public string InvoiceTotalAmount { get; set; }

        [DataMember(Name = "EFTPayDueMsg")]
        public string EFTPayDueMessage { get; set; }

        [DataMember(Name = "EFTPayDueAmount")]
        public string EFTPayDueAmount { get; set; }

        [DataMember(Name = "IsPV")]
        public string IsPV { get; set; }

        /// <summary>
        /// The IsBB key fills IsBudgetBilling; its value is a string like the other flags.
        /// </summary>
        [DataMember(Name = "IsBB")]
        public string IsBudgetBilling { get; set; }
    }
}
