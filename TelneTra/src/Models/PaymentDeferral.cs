/*
 * Reads payment arrangement eligibility and deferral results from JSON. Three top-level booleans
 * give one answer per arrangement kind. The results array holds one entry per check, each with its
 * type, flag, code and reason as text.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class PaymentArrangementsEligibility
    {
        [DataMember(Name = "isEligibleForMinimumPayments")]
        public bool IsEligibleForMinimumPayment
        {
            get;
            set;
        }

        [DataMember(Name = "isEligibleForInstallments")]
        public bool IsEligibleForInstallment
        {
            get;
            set;
        }
       
        [DataMember(Name = "isEligibleForDeferrals")]
        public bool IsEligibleForDeferrals
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null when the key is missing, so iterating it without a null check would throw.
        /// </summary>
        [DataMember(Name = "eligibilityCheckResults")]
        public PaymentArrangementsEligibilityResult[] EligibilityResults
        {
            get;
            set;
        }

        /// <summary>
        /// Not a data member, so JSON never fills it. It stays false until code sets it.
        /// </summary>
        public bool ActiveInstallmentsAvailable { get; set; }
    }

    [DataContract]
    public class PaymentArrangementsEligibilityResult
    {
        [DataMember(Name = "paymentArrangementType")]
        public string PaymentArrangementType
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the eligibilityFlag value as a string, unlike the boolean top-level flags.
        /// </summary>
        [DataMember(Name = "eligibilityFlag")]
        public string Status
        {
            get;
            set;
        }

        [DataMember(Name = "eligibilityCode")]
        public string EligibilityCode
        {
            get;
            set;
        }

        [DataMember(Name = "reasonNotEligible")]
        public string ReasonNotEligible
        {
            get;
            set;
        }
    }

    [DataContract]
    public class PaymentDeferralResponse
    {
        [DataMember(Name = "deferralAmount")]
        public string DeferralAmount
        {
            get;
            set;
        }

        [DataMember(Name = "deferralDate")]
        public string DeferralDate
        {
            get;
            set;
        }

        [DataMember(Name = "message")]
        public string Message
        {
            get;
            set;
        }
    }
}
