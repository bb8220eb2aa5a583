/*
 * Models an account summary read from JSON. Every wire value arrives as a string, including flags
 * and money amounts, and the two nested addresses share one address type. The computed properties
 * below turn those raw strings into display text through AddressHelper and the
 * ConvertStringToCurrency extension, and they are recalculated on every read. Under
 * [DataContract], only [DataMember] properties take part in serialization, so the computed ones
 * never appear in a payload.
 */
using TelneTra.Helpers;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class AccountInfo
    {
        #region Api Properties
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }
        [DataMember(Name = "contract")]
        public string Contract { get; set; }
        [DataMember(Name = "hasLegitCode")]
        public string HasLegitCode { get; set; }
        [DataMember(Name = "totalAmountDue")]
        public string TotalAmountDue { get; set; }
        /// <summary>
        /// The wire key paymentDueDate binds to CurrentDueDate. Renaming the property is harmless,
        /// but changing the Name string stops the value from being read.
        /// </summary>
        [DataMember(Name = "paymentDueDate")]
        public string CurrentDueDate { get; set; }
        [DataMember(Name = "currentCharges")]
        public string CurrentCharges { get; set; }
        [DataMember(Name = "pastDueAmount")]
        public string PastDueAmount { get; set; }
        /// <summary>
        /// The keys eftFlag, isaFlag and ebillEnrolled bind to differently named properties
        /// (HasEFT, HasISA, IsEBillEnrolled). These flags are strings, so checks have to compare
        /// text rather than test a bool.
        /// </summary>
        [DataMember(Name = "eftFlag")]
        public string HasEFT { get; set; }
        [DataMember(Name = "doNotAcceptACH")]
        public string DoNotAcceptACH { get; set; }
        [DataMember(Name = "doNotAcceptCC")]
        public string DoNotAcceptCC { get; set; }
        [DataMember(Name = "doNotAcceptCheck")]
        public string DoNotAcceptCheck { get; set; }
        [DataMember(Name = "isDNP")]
        public string IsDNP { get; set; }
        [DataMember(Name = "moveOutDate")]
        public string MoveOutDate { get; set; }
        [DataMember(Name = "isaFlag")]
        public string HasISA { get; set; }
        [DataMember(Name = "serviceStartDate")]
        public string ServiceStartDate { get; set; }
        [DataMember(Name = "isSmartMeter")]
        public string IsSmartMeter { get; set; }
        [DataMember(Name = "dispatchControl")]
        public string DispatchControl { get; set; }
        [DataMember(Name = "ebillEnrolled")]
        public string IsEBillEnrolled { get; set; }
        /// <summary>
        /// The JSON key and the property both use the type's own name, LANLAVIKAddress.
        /// MailingAddress below reuses the same type for a second address.
        /// </summary>
        [DataMember(Name = "LANLAVIKAddress")]
        public LANLAVIKAddress LANLAVIKAddress { get; set; }
        [DataMember(Name = "mailingAddress")]
        public LANLAVIKAddress MailingAddress { get; set; }
        [DataMember(Name = "dunningLevel")]
        public string DunningLevel { get; set; }
        #endregion
        #region Formatting properties
        /// <summary>
        /// All three address views pass this address to AddressHelper, never MailingAddress.
        /// </summary>
        public string FormattedCustomerAddress => AddressHelper.FormatAddress(LANLAVIKAddress);
        public string FormattedFullCustomerAddress => AddressHelper.FormatFullAddress(LANLAVIKAddress);
        public string FormattedCustomerMenuAddress => AddressHelper.FormatMenuAddress(LANLAVIKAddress);
        /// <summary>
        /// A ContractAccount of "123" gives "Account 123". A null value gives "Account ", because
        /// interpolating null yields an empty string.
        /// </summary>
        public string FormattedContractAccount => $"Account {ContractAccount}";
        /// <summary>
        /// The total due passes "N/A" to ConvertStringToCurrency, while current and past-due
        /// charges pass an empty string.
        /// </summary>
        public string FormattedTotalAmountDue => TotalAmountDue.ConvertStringToCurrency("N/A");
        public string FormattedCurrentCharges => CurrentCharges.ConvertStringToCurrency("");
        public string FormattedPastDueAmount => PastDueAmount.ConvertStringToCurrency("");
        #endregion
    }
}
