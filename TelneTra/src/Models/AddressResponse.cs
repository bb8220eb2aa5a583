namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The address response.
    /// </summary>
    [DataContract]
    public class AddressResponse
    {
        /// <summary>
        /// Gets or sets the service address.
        /// </summary>
        [DataMember(Name = "serviceAddress")]
        public ServiceAddress ServiceAddress { get; set; }

        /// <summary>
        /// Gets or sets the mailing address.
        /// </summary>
        [DataMember(Name = "mailingAddress")]
        public ServiceAddress MailingAddress { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
