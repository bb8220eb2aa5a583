using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class UserInfoResponse
    {
        [DataMember(Name = "userInfoList")]
        public List<UserInfo> UserInfoList { get; set; }
    }

    /// <summary>
    /// IsValid, IsUnique and IsEmailEligible are strings, not bools, so compare their text.
    /// </summary>
    [DataContract]
    public class LegitCodeInfo
    {
        [DataMember(Name = "isValid")]
        public string IsValid { get; set; }
    }

    [DataContract]
    public class BPProfile
    {
        [DataMember(Name = "isUnique")]
        public string IsUnique { get; set; }
    }

    [DataContract]
    public class EmailProfile
    {
        [DataMember(Name = "isEmailEligible")]
        public string IsEmailEligible { get; set; }
    }

    /// <summary>
    /// This is empty like PasswordResetResponse, so any body fields are dropped on deserialization.
    /// </summary>
    [DataContract]
    public class UsernameProfile
    {
    }

    [DataContract]
    public class PasswordResetRequest
    {
        [DataMember(Name = "password")]
        public string Password { get; set; }
    }

    [DataContract]
    public class PasswordResetResponse
    {
    }

    [DataContract]
    public class RegistrationRequest
    {
        [DataMember(Name = "accountNumber")]
        public string AccountNumber { get; set; }
        [DataMember(Name = "accessCode")]
        public string AccessCode { get; set; }
        [DataMember(Name = "legitimationCode")]
        public string LegitimationCode { get; set; }
        [DataMember(Name = "email")]
        public string Email { get; set; }
        [DataMember(Name = "username")]
        public string Username { get; set; }
        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }
        /// <summary>
        /// Only the password set here goes into the body, and no confirmation field exists.
        /// </summary>
        [DataMember(Name = "userPassword")]
        public string UserPassword { get; set; }
        [DataMember(Name = "enrollPaperless")]
        public string EnrollPaperless { get; set; }
        /// <summary>
        /// This is the only bool in the request and is written as JSON true or false, while
        /// EnrollPaperless is a string.
        /// </summary>
        [DataMember(Name = "isSpanish")]
        public bool IsSpanish { get; set; }
    }

    /// <summary>
    /// Email and username are both sent, and nothing here requires either one to be filled.
    /// </summary>
    [DataContract]
    public class OktaUserAuthRequest
    {
        [DataMember(Name = "email")]
        public string Email { get; set; }
        [DataMember(Name = "username")]
        public string Username { get; set; }
        [DataMember(Name = "password")]
        public string Password { get; set; }
    }

    [DataContract]
    public class OktaUserAuthResponse
    {
        [DataMember(Name = "sessionToken")]
        public string SessionToken { get; set; }
    }

    [DataContract]
    public class OktaGroupRequest
    {
        [DataMember(Name = "email")]
        public string Email { get; set; }
        [DataMember(Name = "username")]
        public string Username { get; set; }
    }
}
