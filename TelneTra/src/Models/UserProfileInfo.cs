/*
 * Data contract for a user profile, mapping wire keys such as "firstname" and "OID" to properties.
 * Every field is a string, including yes/no ones like needsEmailVerification and hasMultipleBP, so
 * callers must interpret the text themselves.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class UserProfileInfo
    {
        [DataMember(Name = "authProvider")]
        public string AuthProvider { get; set; }

        /// <summary>
        /// The property is spelled NeedsProfileCleanUp while the wire key is "needsProfileCleanup";
        /// code uses the property name, serialization uses the key.
        /// </summary>
        [DataMember(Name = "needsProfileCleanup")]
        public string NeedsProfileCleanUp { get; set; }

        [DataMember(Name = "needsEmailVerification")]
        public string NeedsEmailVerification { get; set; }

        [DataMember(Name = "username")]
        public string Username { get; set; }

        [DataMember(Name = "OID")]
        public string OID { get; set; }

        [DataMember(Name = "firstname")]
        public string FirstName { get; set; }

        [DataMember(Name = "lastname")]
        public string LastName { get; set; }

        [DataMember(Name = "emailaddress")]
        public string EmailAddress { get; set; }

        [DataMember(Name = "businesspartner")]
        public string BusinessPartner { get; set; }

        [DataMember(Name = "hasMultipleBP")]
        public string HasMultipleBP { get; set; }

        [DataMember(Name = "hasMultipleEmails")]
        public string HasMultipleEmails { get; set; }

        [DataMember(Name = "ebppAcceptTerms")]
        public string EbppAcceptTerms { get; set; }

        [DataMember(Name = "isOrgBP")]
        public string IsOrgBP { get; set; }
    }
}
