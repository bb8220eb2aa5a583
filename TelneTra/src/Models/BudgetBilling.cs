/*
 * Holds the budget billing summary for an invoice, with its difference and charge amounts kept as
 * strings from the payload; no arithmetic is done here.
 */
using System.Runtime.Serialization;
using System.Windows.Input;

namespace TelneTra.Models
{
    [DataContract]
    public class BudgetBilling
    {
        [DataMember(Name = "HeaderText")]
        public string HeaderText { get; set; }

        [DataMember(Name = "LastMonthAccumulatedDifference")]
        public string LastMonthAccumulatedDifference { get; set; }

        [DataMember(Name = "DifferenceThisMonth")]
        public string DifferenceThisMonth { get; set; }

        [DataMember(Name = "NewAccumulatedDifference")]
        public string NewAccumulatedDifference { get; set; }

        [DataMember(Name = "NewBudgetBillingCharge")]
        public string NewBudgetBillingCharge { get; set; }

        [DataMember(Name = "YearEndBBSettlementMsg")]
        public string YearEndBBSettlementMessage { get; set; }

        [DataMember(Name = "ToolTipItem")]
        public string ToolTipItem { get; set; }

        [DataMember(Name = "ToolTipType")]
        public string ToolTipType { get; set; }

        /// <summary>
        /// These three are not data members, so deserialization leaves HasToolTip false and
        /// ToolTipText and CommandType null; other code must set them after loading.
        /// </summary>
        public bool HasToolTip { get; set; }
        public string ToolTipText { get; set; }

        public ICommand CommandType { get; set; }
    }
}
