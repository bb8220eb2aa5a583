namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The preference object.
    /// </summary>
    [DataContract]
    public class Preference
    {
        /// <summary>
        /// Gets or sets the channel code.
        /// </summary>
        [DataMember(Name = "channelCode")]
        public string ChannelCode { get; set; }

        /// <summary>
        /// Gets or sets the business partner.
        /// </summary>
        [DataMember(Name = "businessPartner")]
        public string BusinessPartner { get; set; }

        /// <summary>
        /// Gets or sets the permission code.
        /// </summary>
        [DataMember(Name = "permissionCode")]
        public string PermissionCode { get; set; }

        /// <summary>
        /// Gets or sets the preference id.
        /// </summary>
        [DataMember(Name = "preferenceId")]
        public string PreferenceId { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        [DataMember(Name = "startDate")]
        public string StartDate { get; set; }

        /// <summary>
        /// Gets or sets the opt in sms.
        /// </summary>
        [DataMember(Name = "optInSMSFlag")]
        public string OptInSMSFlag { get; set; }

        /// <summary>
        /// Gets or sets the contract.
        /// </summary>
        [DataMember(Name = "objectValue")]
        public string Contract { get; set; }

        /// <summary>
        /// Gets or sets the verification status.
        /// </summary>
        [DataMember(Name = "verificationStatus")]
        public string VerificationStatus { get; set; }

        /// <summary>
        /// Gets or sets the category description.
        /// </summary>
        [DataMember(Name = "categoryDescription")]
        public string CategoryDescription { get; set; }

        /// <summary>
        /// Gets or sets the status message.
        /// </summary>
        [DataMember(Name = "statusMessage")]
        public string StatusMessage { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        [DataMember(Name = "endDate")]
        public string EndDate { get; set; }

        /// <summary>
        /// Gets or sets the permission description.
        /// </summary>
        [DataMember(Name = "permissionDescription")]
        public string PermissionDescription { get; set; }

        /// <summary>
        /// Gets or sets the object type code.
        /// </summary>
        [DataMember(Name = "objectTypeCode")]
        public string ObjectTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the channel description.
        /// </summary>
        [DataMember(Name = "channelDescription")]
        public string ChannelDescription { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "value")]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the origin code.
        /// </summary>
        [DataMember(Name = "originCode")]
        public string OriginCode { get; set; }

        /// <summary>
        /// Gets or sets the message code.
        /// </summary>
        [DataMember(Name = "messageCode")]
        public string MessageCode { get; set; }

        /// <summary>
        /// Gets or sets the message description.
        /// </summary>
        [DataMember(Name = "messageDescription")]
        public string MessageDescription { get; set; }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        [DataMember(Name = "statusCode")]
        public string StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the origin description.
        /// </summary>
        [DataMember(Name = "originDescription")]
        public string OriginDescription { get; set; }

        /// <summary>
        /// Gets or sets the category code.
        /// </summary>
        [DataMember(Name = "categoryCode")]
        public string CategoryCode { get; set; }

        /// <summary>
        /// Gets or sets the authorized on date.
        /// </summary>
        [DataMember(Name = "authorizedOnDate")]
        public string AuthorizedOnDate { get; set; }

        /// <summary>
        /// Gets or sets the contract account.
        /// </summary>
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }

        /// <summary>
        /// Gets or sets the object type description.
        /// </summary>
        [DataMember(Name = "objectTypeDescription")]
        public string ObjectTypeDescription { get; set; }

        /// <summary>
        /// Gets or sets the verification date.
        /// </summary>
        [DataMember(Name = "verificationDate")]
        public string VerificationDate { get; set; }
    }
}
