/*
 * Wraps the single budget billing charge amount for the month as a string.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class BudgetBillingCharge
    {
        [DataMember(Name = "AmountThisMonth")]
        public string AmountThisMonth { get; set; }
    }
}
