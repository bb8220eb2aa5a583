/*
 * Models contract-account details. The top members bind to JSON keys, while the last five carry no
 * [DataMember]. Under [DataContract] those five are left out of serialization, so they hold only
 * values the app sets.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class ContractAccountInfo
    {
        [DataMember(Name = "acctType")]
        public string AccountType { get; set; }
        [DataMember(Name = "businessPartner")]
        public string BusinessPartner { get; set; }
        [DataMember(Name = "bpFirstName")]
        public string BPFirstName { get; set; }
        [DataMember(Name = "bpLastName")]
        public string BPLastName { get; set; }
        /// <summary>
        /// EBillEnrolled is the only bool in the class. Every wire-bound flag, such as IsOrgBP or
        /// HasLegitCode, stays a string.
        /// </summary>
        [DataMember(Name = "isOrgBP")]
        public string IsOrgBP { get; set; }
        [DataMember(Name = "hasLegitCode")]
        public string HasLegitCode { get; set; }
        [DataMember(Name = "serviceAddress")]
        public LANLAVIKAddress ServiceAddress { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }

        public string ContractAccount { get; set; }
        public string AccessCode { get; set; }
        public string LegitCode { get; set; }
        public string Email { get; set; }
        public bool EBillEnrolled { get; set; }
    }
}
