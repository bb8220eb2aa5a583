/*
 * Holds the twelve string fields of a preference request, each serialized by DataContract under
 * its DataMember key; members left unset are still written as null, since EmitDefaultValue is not
 * turned off.
 */
namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PreferenceInput
    {
        [DataMember(Name = "categoryCode")]
        public string CategoryCode { get; set; }

        [DataMember(Name = "messageCode")]
        public string MessageCode { get; set; }

        /// <summary>
        /// Uses the same objectValue key that Preference reads into its Contract property.
        /// </summary>
        [DataMember(Name = "objectValue")]
        public string ObjectValue { get; set; }

        [DataMember(Name = "objectTypeCode")]
        public string ObjectTypeCode { get; set; }

        [DataMember(Name = "deviceId")]
        public string DeviceId { get; set; }

        [DataMember(Name = "deviceType")]
        public string DeviceType { get; set; }

        [DataMember(Name = "program")]
        public string Program { get; set; }

        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }

        [DataMember(Name = "contract")]
        public string Contract { get; set; }

        [DataMember(Name = "attributeValue")]
        public string AttributeValue { get; set; }

        [DataMember(Name = "attributeType")]
        public string AttributeType { get; set; }

        /// <summary>
        /// A string rather than a bool, so the flag goes out as text.
        /// </summary>
        [DataMember(Name = "enroll")]
        public string Enroll { get; set; }
    }
}
