/*
 * Data-contract shapes for bill line items, plus plain view items that bundle those records with
 * display text for the bill screens. Every serialized value stays a string, quantities, rates and
 * amounts included, so any arithmetic or formatting needs a parse first. The attributed classes
 * bind each property to the key in its DataMember name. The unattributed view items are filled in
 * code, and two of them set every member in a constructor so a new instance has no nulls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Input;

namespace TelneTra.Models
{
    /// <summary>
    /// One solar settlement line. Only DataMember properties take part in data-contract
    /// serialization, and the Name string, not the property name, is the key matched. Renaming a
    /// property is harmless, but changing a Name unbinds that value.
    /// </summary>
    [DataContract]
    public class SolarSettlementSummary
    {
        [DataMember(Name = "LineItemType")]
        public string LineItemType { get; set; }
        [DataMember(Name = "SolarSettlementItem")]
        public string SolarSettlementItem { get; set; }
        [DataMember(Name = "SolarSettlementUsageType")]
        public string SolarSettlementUsageType { get; set; }
        /// <summary>
        /// Quantity, rate and amount stay text and nothing checks that they are numeric, so an
        /// empty or malformed value only fails where it is parsed.
        /// </summary>
        [DataMember(Name = "QuantityUsage")]
        public string QuantityUsage { get; set; }
        [DataMember(Name = "Rate")]
        public string Rate { get; set; }
        [DataMember(Name = "ExtendedAmount")]
        public string ExtendedAmount { get; set; }
        [DataMember(Name = "Tier")]
        public string Tier { get; set; }
        [DataMember(Name = "Season")]
        public string Season { get; set; }
        [DataMember(Name = "BillingQuantity")]
        public string BillingQuantity { get; set; }
        [DataMember(Name = "RepetitionFactorForReferenceValues")]
        public string RepetitionFactorForReferenceValues { get; set; }
        [DataMember(Name = "Value001")]
        public string Value001 { get; set; }
        [DataMember(Name = "Value002")]
        public string Value002 { get; set; }
        [DataMember(Name = "Value003")]
        public string Value003 { get; set; }
        [DataMember(Name = "TransactionKey")]
        public string TransactionKey { get; set; }
		[DataMember(Name = "ToolTipItem")]
		public string ToolTipItem { get; set; }
		[DataMember(Name = "ToolTipType")]
		public string ToolTipType { get; set; }
	}

    /// <summary>
    /// Same line layout as SolarSettlementSummary, keyed by electricity charge item and type, with
    /// an extra graph usage type and no Value001-style fields.
    /// </summary>
    [DataContract]
    public class UsageDetail
    {
        [DataMember(Name = "LineItemType")]
        public string LineItemType { get; set; }
        [DataMember(Name = "ElectricityChargeItem")]
        public string ElectricityChargeItem { get; set; }
        [DataMember(Name = "ElectricityChargeType")]
        public string ElectricityChargeType { get; set; }
        [DataMember(Name = "QuantityUsage")]
        public string QuantityUsage { get; set; }
        [DataMember(Name = "Rate")]
        public string Rate { get; set; }
        [DataMember(Name = "ExtendedAmount")]
        public string ExtendedAmount { get; set; }
        [DataMember(Name = "ElectricityGraphUsageType")]
        public string ElectricityGraphUsageType { get; set; }
        [DataMember(Name = "Tier")]
        public string Tier { get; set; }
        [DataMember(Name = "Season")]
        public string Season { get; set; }
        [DataMember(Name = "BillingQuantity")]
        public string BillingQuantity { get; set; }
        [DataMember(Name = "RepetitionFactorForReferenceValues")]
        public string RepetitionFactorForReferenceValues { get; set; }
        [DataMember(Name = "TransactionKey")]
        public string TransactionKey { get; set; }
		[DataMember(Name = "ToolTipItem")]
		public string ToolTipItem { get; set; }
		[DataMember(Name = "ToolTipType")]
		public string ToolTipType { get; set; }
	}

    [DataContract]
    public class TaxesFeesCredits
    {
        [DataMember(Name = "LineItemType")]
        public string LineItemType { get; set; }
        [DataMember(Name = "TaxesFeesCreditsItem")]
        public string TaxesFeesCreditsItem { get; set; }
        /// <summary>
        /// Derived display text with every asterisk removed; for example "State Tax*" becomes
        /// "State Tax". It has no DataMember, so it is not serialized and is recomputed on each
        /// read. TaxesFeesCreditsItem must be set before this is read, because Replace on a null
        /// string throws NullReferenceException.
        /// </summary>
        public string FormattedTaxesFeesCreditsItem { get { return TaxesFeesCreditsItem.Replace("*", string.Empty); } }
        [DataMember(Name = "TaxesFeesCreditsType")]
        public string TaxesFeesCreditsType { get; set; }
        [DataMember(Name = "QuantityUsage")]
        public string QuantityUsage { get; set; }
        [DataMember(Name = "Rate")]
        public string Rate { get; set; }
        [DataMember(Name = "ExtendedAmount")]
        public string ExtendedAmount { get; set; }
        [DataMember(Name = "Tier")]
        public string Tier { get; set; }
        [DataMember(Name = "Season")]
        public string Season { get; set; }
        [DataMember(Name = "BillingQuantity")]
        public string BillingQuantity { get; set; }
		[DataMember(Name = "ToolTipItem")]
		public string ToolTipItem { get; set; }
		[DataMember(Name = "ToolTipType")]
		public string ToolTipType { get; set; }
	}

    /// <summary>
    /// Informational energy line, with no transaction key or tooltip fields.
    /// </summary>
    [DataContract]
    public class InformationalEnergyItem
    {
        [DataMember(Name = "LineItemType")]
        public string LineItemType { get; set; }
        /// <summary>
        /// The key stays InformationalEnergyItem while the property adds Name, because C# does not
        /// let a member share its enclosing type's name.
        /// </summary>
        [DataMember(Name = "InformationalEnergyItem")]
        public string InformationalEnergyItemName { get; set; }
        [DataMember(Name = "InformationalEnergyType")]
        public string InformationalEnergyType { get; set; }
        [DataMember(Name = "QuantityUsage")]
        public string QuantityUsage { get; set; }
        [DataMember(Name = "Rate")]
        public string Rate { get; set; }
        [DataMember(Name = "ExtendedAmount")]
        public string ExtendedAmount { get; set; }
        [DataMember(Name = "Tier")]
        public string Tier { get; set; }
        [DataMember(Name = "Season")]
        public string Season { get; set; }
        [DataMember(Name = "BillingQuantity")]
        public string BillingQuantity { get; set; }
    }

    [DataContract]
    public class MeterRead
    {
        [DataMember(Name = "MeterLineItemType")]
        public string MeterLineItemType { get; set; }
        [DataMember(Name = "MeterNumber")]
        public string MeterNumber { get; set; }
        /// <summary>
        /// The EstimatedMeterReadMsg key binds to the longer property name.
        /// </summary>
        [DataMember(Name = "EstimatedMeterReadMsg")]
        public string EstimatedMeterReadMessage { get; set; }
    }

    [DataContract]
    public class PaperlessRequest
    {
        [DataMember(Name="dispatchControl")]
        public string DispatchControl { get; set; }
        [DataMember(Name="contractAccount")]
        public string ContractAccount { get; set; }
    }

    [DataContract]
    public class PaperlessResponse
    {
        [DataMember(Name="message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// No constructor, so ElectricityCharges stays null until assigned. IsBudgetBilling is a string
    /// rather than a bool, so callers compare its text.
    /// </summary>
    public class ElectricityChargesItem
    {
        public ElectricityCharges ElectricityCharges { get; set; }
        public string BillingPeriodText { get;set; }
        public string BankPayScheduledText { get; set; }
        public string IsBudgetBilling { get; set; }
    }

    /// <summary>
    /// OtherCharges starts null because there is no constructor, so code that enumerates it needs
    /// it assigned or a null check.
    /// </summary>
    public class OtherChargesItem
    {
        public List<ChargeItem> OtherCharges { get; set; }
        public string BillingPeriodText { get; set; }
        public string BankPayScheduledText { get; set; }
        public string Total { get; set; }
    }

    public class ElectricityChargesListItem
    {
        public string Description { get; set; }
        public string Usage { get; set; }
        public string Rate { get; set; }
        public string Type { get; set; }
        public string Amount { get; set; }
        public bool HasToolTip { get; set; }
        public string ToolTipText { get; set; }
        public ICommand CommandType { get; set; }
    }

    public class DigitalBillListItem
    {
        public string Description { get; set; }
        public string Amount { get; set; }
        public ICommand CommandType { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string AutomationId { get; set; } = "";
    }

    public class BudgetBillingItem
    {
        public BudgetBilling BudgetBillingItems { get; set; }
        public BudgetBillingCharge BudgetBillingCharges { get; set; }
        public string IsBudgetBilling { get; set; }
        public string ElectricityCharges { get; set; }

        /// <summary>
        /// Creates both nested objects and sets both strings to empty, so a fresh item has no null
        /// members.
        /// </summary>
        public BudgetBillingItem()
        {
            BudgetBillingItems = new BudgetBilling();
            BudgetBillingCharges = new BudgetBillingCharge();
            IsBudgetBilling = string.Empty;
            ElectricityCharges = string.Empty;
        }
    }

    public class OptionalProgramsItem
    {
        public List<OptionalProgram> OptionalPrograms { get; set; }
        public string BillingPeriodText { get; set; }
        public string OptionalProgramsText { get; set; }
        public bool IsLatestBill { get; set; }

        /// <summary>
        /// An empty list, empty texts and false let consumers enumerate or read members without
        /// null checks.
        /// </summary>
        public OptionalProgramsItem()
        {
            OptionalPrograms = new List<OptionalProgram>();
            BillingPeriodText = string.Empty;
            OptionalProgramsText = string.Empty;
            IsLatestBill = false;
        }
    }
    /// <summary>
    /// Same shape as OtherChargesItem; without a constructor, RecentActivityItems also starts null.
    /// </summary>
    public class RecentActivityItem
    {
        public List<ChargeItem> RecentActivityItems { get; set; }
        public string BillingPeriodText { get; set; }
        public string BankPayScheduledText { get; set; }
        public string Total { get; set; }
    }

    public class AmountOnlyChargeItem
    {
        public string AmountLabel { get; set; }
        public string Amount {get; set;}
        /// <summary>
        /// True for any Amount other than null or "", so a whitespace-only value such as " " still
        /// counts as present. It is recomputed on each read, so it follows later changes to Amount.
        /// </summary>
        public bool HasAmount { get { return string.IsNullOrEmpty(Amount) == false; } }
        public string PopoverText { get; set; }
        /// <summary>
        /// Same rule for PopoverText: null or "" gives false, and anything else gives true.
        /// </summary>
        public bool HasPopover { get { return string.IsNullOrEmpty(PopoverText) == false; } }
    }

}
