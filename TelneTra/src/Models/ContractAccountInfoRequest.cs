/*
 * Request body pairing a contract account with its access code, under the keys contractAccount and
 * accessCode.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class ContractAccountInfoRequest
    {
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }
        [DataMember(Name = "accessCode")]
        public string AccessCode { get; set; }
    }
}
