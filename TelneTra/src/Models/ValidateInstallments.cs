/*
 * Holds installment eligibility in two shapes. ValidateInstallments has a bool and an error text.
 * ValidateInstallmentJson is the wire form, where eligibility arrives as a string under "success".
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    public class ValidateInstallments
    {
        public bool IsEligible { get; set; }

        public string Error { get; set; }

        /// <summary>
        /// True for any non-empty Error, whatever IsEligible holds.
        /// </summary>
        public bool HasError
        {
            get
            {
                return !string.IsNullOrEmpty(Error);
            }
        }

        public ValidateInstallments()
        {
        }
    }

    [DataContract]
    public class ValidateInstallmentJson
    {
        /// <summary>
        /// EmitDefaultValue = false leaves the key out when serializing a null value.
        /// </summary>
        [DataMember(Name = "success", EmitDefaultValue = false)]
        public string IsEligible { get; set; }

        [DataMember(Name = "error", EmitDefaultValue = false)]
        public string Error { get; set; }
    }
}
