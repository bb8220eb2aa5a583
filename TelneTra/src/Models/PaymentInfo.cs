/*
 * Account payment summary read from lower-camel keys: balance and due date, last payment, past-due
 * amount, deposit, dunning procedure, level, notice amount and date, and reconnection fee. Money
 * and dates alike are strings, so comparisons or sums need a parse first, and an empty value must
 * be handled before that parse.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class PaymentInfo
    {
        [DataMember(Name = "currentBalance")]
        public string CurrentBalance { get; set; }
        [DataMember(Name = "currentDueDate")]
        public string CurrentDueDate { get; set; }
        [DataMember(Name = "lastPayment")]
        public string LastPayment { get; set; }
        [DataMember(Name = "lastPaymentDate")]
        public string LastPaymentDate { get; set; }
        [DataMember(Name = "pastDueAmount")]
        public string PastDueAmount { get; set; }
        [DataMember(Name = "depositHeld")]
        public string DepositHeld { get; set; }
        [DataMember(Name = "dunningProcedure")]
        public string DunningProcedure { get; set; }
        [DataMember(Name = "dunningLevel")]
        public string DunningLevel { get; set; }
        [DataMember(Name = "dunningNoticeAmount")]
        public string DunningNoticeAmount { get; set; }
        [DataMember(Name = "dunningNoticeDate")]
        public string DunningNoticeDate { get; set; }
        [DataMember(Name = "reconnectionFee")]
        public string ReconnectionFee { get; set; }
    }
}
