namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The registration response.
    /// </summary>
    [DataContract]
    public class RegistrationResponse
    {
        /// <summary>
        /// Gets or sets the legitimation code.
        /// </summary>
        [DataMember(Name = "legitimationCode")]
        public string LegitimationCode { get; set; }

        /// <summary>
        /// Gets or sets the legitimation code type.
        /// </summary>
        [DataMember(Name = "legitimationCodeType")]
        public string LegitimationCodeType { get; set; }

        /// <summary>
        /// Gets or sets the business partner number.
        /// </summary>
        [DataMember(Name = "businessPartnerNumber")]
        public string BusinessPartner { get; set; }

        /// <summary>
        /// Gets or sets the is org bp.
        /// </summary>
        [DataMember(Name = "isOrgBp")]
        public string IsOrgBP { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
