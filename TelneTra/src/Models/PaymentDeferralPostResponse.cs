namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The Payment deferral post response object.
    /// </summary>
    [DataContract]
    public class PaymentDeferralPostResponse
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
