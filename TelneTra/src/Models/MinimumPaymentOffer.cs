/*
 * Holds the minimum payment offer, the request that answers it, and a typed selection. The
 * response nests the offer under minimumPaymentOutput. The offer's amount, dates and contact log
 * id are strings, while SelectedMinimumPayment holds the amount and due date as decimal and
 * DateTime. MinimumPaymentRequest sends these values back as text, together with channel, offer
 * response, alternate date acceptance, dunning level and email.
 */
using System;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class MinimumPaymentOfferResponse
    {
        [DataMember(Name="minimumPaymentOutput")]
        public MinimumPaymentOffer MinimumPaymentOutput { get; set; }
    }

    [DataContract]
    public class MinimumPaymentOffer
    {
        [DataMember(Name="minimumPaymentAmount")]
        public string MinimumPaymentAmount { get; set; }
        [DataMember(Name="dueDate")]
        public string DueDate { get; set; }
        [DataMember(Name="alternateDueDate")]
        public string AlternateDueDate { get; set; }
        /// <summary>
        /// The contactLogID key lands in ContactLogNumber here but in ContactLogId on
        /// MinimumPaymentRequest. The key, not the property name, is what the two share.
        /// </summary>
        [DataMember(Name="contactLogID")]
        public string ContactLogNumber { get; set; }
        [DataMember(Name="serviceOutputStatus")]
        public ServiceOutputStatus[] ServiceOutputStatus { get; set; }
    }

    [DataContract]
    public class MinimumPaymentRequest
    {
        [DataMember(Name = "channel")]
        public string Channel { get; set; }
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }
        [DataMember(Name = "minPaymentAmount")]
        public string MinimumPaymentAmount { get; set; }
        [DataMember(Name = "dueDate")]
        public string DueDate { get; set; }
        [DataMember(Name = "alternateDueDate")]
        public string AlternateDueDate { get; set; }
        [DataMember(Name = "contactLogID")]
        public string ContactLogId { get; set; }
        [DataMember(Name = "offerResponse")]
        public string OfferResponse { get; set; }
        [DataMember(Name = "alternateDueDateAccepted")]
        public string AlternateDueDateAccepted { get; set; }
        [DataMember(Name = "dunningLevel")]
        public string DunningLevel { get; set; }
        [DataMember(Name = "email")]
        public string Email { get; set; }
        /// <summary>
        /// OfferResponse is a plain string, not typed as this enum. Because the member names are
        /// lowercase, their ToString() text is "accepted" or "rejected".
        /// </summary>
        public enum Response 
        {
            accepted,
            rejected
        }
    }

    /// <summary>
    /// Typed amount and due date with no data-contract attributes.
    /// </summary>
    public class SelectedMinimumPayment
    {
        public decimal MinimumPaymentAmount { get; set; }
        public DateTime DueDate { get; set; }
    }
}
