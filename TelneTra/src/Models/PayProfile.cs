/*
 * Describes a stored payment method as returned in JSON, plus the request that looks one up by
 * token. Property names often differ from the keys; for example, CardType is read from
 * accountSubType. Searching by JSON key therefore means searching the Name strings, not the
 * property names.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class PayProfile    
    {
        [DataMember(Name = "paymentProfileToken")]
        public string PaymentProfileId
        {
             get; set;
        }

        /// <summary>
        /// The encrypted form of the profile token, held separately from PaymentProfileId in the
        /// same object.
        /// </summary>
        [DataMember(Name = "encryptedPaymentProfileToken")]
        public string PaymentIdEncrypted
        {
            get;
            set;
        }
       
        [DataMember(Name = "profileName")]
        public string ProfileName
        {
             get; set;
        }

        [DataMember(Name = "profileDesc")]
        public string ProfileDesc
        {
             get; set;
        }

        [DataMember(Name = "accountType")]
        public string AccountType
        {
             get; set;
        }

        /// <summary>
        /// CardType comes from accountSubType, while CreditCardType comes from creditType. They are
        /// distinct keys and can hold different values.
        /// </summary>
        [DataMember(Name = "accountSubType")]
        public string CardType
        {
             get; set;
        }

        [DataMember(Name = "maskedPayAccountNumber")]
        public string MaskedPayAccountNumber
        {
             get; set;
        }

        [DataMember(Name = "bankRoutingNo")]
        public string BankRoutingNo
        {
             get; set;
        }

        [DataMember(Name = "bankAccountType")]
        public string BankAccountType
        {
             get; set;
        }

        /// <summary>
        /// Kept as the raw string from JSON; no date parsing happens here.
        /// </summary>
        [DataMember(Name = "creditExpiration")]
        public string ExpirationDate
        {
             get; set;
        }

        [DataMember(Name = "creditType")]
        public string CreditCardType
        {
             get; set;
        }

        [DataMember(Name = "creditZipCode")]
        public string ZipCode
        {
             get; set;
        }

        [DataMember(Name = "firstName")]
        public string FirstName
        {
             get; set;
        }

        [DataMember(Name = "lastName")]
        public string LastName
        {
             get; set;
        }

        [DataMember(Name = "dateAdded")]
        public string DateAdded
        { get; set; }
    }

    /// <summary>
    /// Keys are spelled requestId and sessionId, whereas other contracts use requestID. Data
    /// contract names match exactly as written, so this casing must be kept.
    /// </summary>
    [DataContract]
    public class PaymentProfileRequest
    {
        [DataMember(Name = "subscriberToken")]
        public string SubscriberToken { get; set; }

        [DataMember(Name = "paymentProfileToken")]
        public string PaymentProfileToken { get; set; }

        [DataMember(Name = "requestId")]
        public string RequestID { get; set; }

        [DataMember(Name = "sessionId")]
        public string SessionID { get; set; }
    }
}
