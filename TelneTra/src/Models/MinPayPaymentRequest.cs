/*
 * Request body for a minimum payment. Every value, amount and due date included, is a string sent
 * under its lower-camel key, so numbers and dates must be formatted before they are assigned.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class MinPayPaymentRequest
    {
        [DataMember(Name="contractAccount")]
        public string ContractAccount { get; set; }
        [DataMember(Name="minPaymentAmount")]
        public string MinimumPaymentAmount { get; set; }
        [DataMember(Name="dueDate")]
        public string DueDate { get; set; }
        [DataMember(Name = "optionalPaymentText")]
        public string OptionalPaymentText { get; set; }
        [DataMember(Name="customerConfirmationMessage")]
        public string CustomerConfirmationMessage { get; set; }
    }
}
