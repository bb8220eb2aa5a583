/*
 * Carries the invoice mailing address and account name as payload strings, each filled from the
 * key named in its DataMember.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class MailingAddress
    {
        /// <summary>
        /// The CustomerName1 key fills DisplayName, and further down PostalCode fills ZipCode, so
        /// search by key when tracing a field.
        /// </summary>
        [DataMember(Name = "CustomerName1")]
        public string DisplayName { get; set; }

        [DataMember(Name = "ContractAccountName")]
        public string ContractAccountName { get; set; }

        [DataMember(Name = "InCareOf")]
        public string InCareOf { get; set; }

        [DataMember(Name = "HouseNumber")]
        public string HouseNumber { get; set; }

        [DataMember(Name = "Street")]
        public string Street { get; set; }

        [DataMember(Name = "Building")]
        public string Building { get; set; }

        [DataMember(Name = "UnitNumber")]
        public string UnitNumber { get; set; }

        [DataMember(Name = "City")]
        public string City { get; set; }

        [DataMember(Name = "Region")]
        public string Region { get; set; }

        [DataMember(Name = "PostalCode")]
        public string ZipCode { get; set; }

        /// <summary>
        /// A string flag, not a boolean; the payload defines its values.
        /// </summary>
        [DataMember(Name = "IsAddressChange")]
        public string IsAddressChange { get; set; }

        [DataMember(Name = "Country")]
        public string Country { get; set; }
    }
}
