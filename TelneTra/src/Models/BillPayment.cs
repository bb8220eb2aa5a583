/*
 * Maps billing and payment history JSON onto string-only data contract classes. PaymentHistoryItem
 * adds read-only properties that turn the raw description and amount into screen text. The
 * computed properties carry no [DataMember], so they are never written to or read from JSON.
 */
using System;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    /// <summary>
    /// The three doNotAccept values arrive as strings, not booleans, so callers compare text.
    /// LANLAVIKAddress is a nested object under the key of the same name.
    /// </summary>
    [DataContract]
    public class UnauthBPEnrollResponse
    {
        [DataMember(Name = "sessionGuid")]
        public string SessionGuid
        { get; set; }

        [DataMember(Name = "accountType")]
        public string AccountType
        { get; set; }

        [DataMember(Name = "contractAccount")]
        public string ContractAccount
        { get; set; }

        [DataMember(Name = "doNotAcceptCheck")]
        public string DoNotAcceptCheck
        { get; set; }

        [DataMember(Name = "doNotAcceptACH")]
        public string DoNotAcceptACH
        { get; set; }

        [DataMember(Name = "doNotAcceptCC")]
        public string DoNotAcceptCC
        { get; set; }

        [DataMember(Name = "LANLAVIKAddress")]
        public LANLAVIKAddress LANLAVIKAddress
        { get; set; }

        [DataMember(Name = "message")]
        public string Message
        { get; set; }

    }

    [DataContract]
    public class PaymentHistoryItem 
    {
        [DataMember(Name = "contractAccount")]
        public string ContractAccount
        {
            get;
            set;
        }

        [DataMember(Name = "paymentDocumentID")]
        public string PaymentDocumentID
        {
            get;
            set;
        }

        [DataMember(Name = "amount")]
        public string Amount
        {
            get;
            set;
        }

        [DataMember(Name = "dateOfPayment")]
        public string DateOfPayment
        {
            get;
            set;
        }

        [DataMember(Name = "type")]
        public string Type
        {
            get;
            set;
        }

        [DataMember(Name = "description")]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// When Description contains "Payment-", the first eight characters, the length of that
        /// prefix, are dropped: "Payment-Online" becomes "Online". A null, empty or non-matching
        /// description is returned unchanged.
        /// </summary>
        public string FormattedDescription
        {
            get
            {
                var formattedDescription = Description;
                if(!string.IsNullOrEmpty(Description) && Description.Contains("Payment-"))
                {
                    formattedDescription = Description.Remove(0, 8);
                }

                return formattedDescription;
            }
        }

        /// <summary>
        /// A null or empty Amount gives "N/A". A value containing "-" loses its first character and
        /// is shown as a credit, so "-25.00" becomes "-$25.00 CR"; otherwise "25.00" becomes
        /// "$25.00". No number parsing happens, so the text keeps whatever decimals the JSON held.
        /// </summary>
        public string FormattedAmount
        {
            get
            {
                var formattedText = "N/A";

               if(!string.IsNullOrEmpty(Amount))
               {
                   if(Amount.Contains("-"))
                   {
                       formattedText = "-$" + Amount.Remove(0,1) + " CR";
                   }
                   else
                   {
                       formattedText = "$" + Amount;
                   }
               }


                return formattedText;
            }
        }
    }

    [DataContract]
    public class JalsariaHistoryItem
    {
        [DataMember(Name = "contractAccount")]
        public string ContractAccount
        {
            get;
            set;
        }

        /// <summary>
        /// IssueDate, AmountDue and DueDate are private. Data contract serialization still fills
        /// them from JSON, but only code inside this class can read them.
        /// </summary>
        [DataMember(Name = "issueDate")]
        private string IssueDate
        {
            get;
            set;
        }

        [DataMember(Name = "amountDue")]
        private string AmountDue
        {
            get;
            set;
        }

        [DataMember(Name = "docNumber")]
        public string DocumentNumber
        {
            get;
            set;
        }

        [DataMember(Name = "dueDate")]
        private string DueDate
        {
            get;
            set;
        }

        [DataMember(Name = "token")]
        public string Token
        {
            get;
            set;
        }
    }
}
