/*
 * Data contracts for an account-list reply: a list of accounts plus a message. Each account's
 * number, balance and address are kept as strings, and the DataMember names give the wire keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class AccountListResponse
    {
        [DataMember(Name = "accountList")]
        public List<Account> AccountList { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }
    }

    [DataContract]
    public class Account
    {
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }

        [DataMember(Name = "currentBalance")]
        public string CurrentBalance { get; set; }

        /// <summary>
        /// The wire key is the capitalized "Address", unlike the camelCase keys around it.
        /// </summary>
        [DataMember(Name = "Address")]
        public string Address { get; set; }
    }
}
