/*
 * Carries a payment deferral's account, date, amount, email and first name for DataContract
 * serialization under the keys given in each DataMember name.
 */
using System;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class PaymentDeferralRequest
    {
        [DataMember(Name = "contractAccount")]
        public String ContractAccount { get; set; }

        [DataMember(Name = "deferralDate")]
        public String DeferralDate { get; set; }

        /// <summary>
        /// The amount stays a string and is not checked as a number here.
        /// </summary>
        [DataMember(Name = "deferralAmount")]
        public String DeferralAmount { get; set; }

        [DataMember(Name = "emailAddress")]
        public String EmailAddress { get; set; }

        [DataMember(Name = "firstName")]
        public String FirstName { get; set; }
    }
}
