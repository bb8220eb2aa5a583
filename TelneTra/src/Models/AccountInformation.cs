namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The account information.
    /// </summary>
    [DataContract]
    public class AccountInformation
    {
        /// <summary>
        /// Gets or sets the contract account.
        /// </summary>
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }

        /// <summary>
        /// Gets or sets the contract.
        /// </summary>
        [DataMember(Name = "contract")]
        public string Contract { get; set; }

        /// <summary>
        /// Gets or sets the premise i d.
        /// </summary>
        [DataMember(Name = "premiseID")]
        public string PremiseID { get; set; }

        /// <summary>
        /// Gets or sets the has legit code.
        /// </summary>
        [DataMember(Name = "hasLegitCode")]
        public string HasLegitCode { get; set; }

        /// <summary>
        /// Gets or sets the has e f t.
        /// </summary>
        [DataMember(Name = "eftFlag")]
        public string HasEFT { get; set; }

        /// <summary>
        /// Gets or sets the e f t last four digits.
        /// </summary>
        [DataMember(Name = "eftLastFourDigits")]
        public string EFTLastFourDigits { get; set; }

        /// <summary>
        /// Gets or sets the do not accept a c h.
        /// </summary>
        [DataMember(Name = "doNotAcceptACH")]
        public string DoNotAcceptACH { get; set; }

        /// <summary>
        /// Gets or sets the do not accept c c.
        /// </summary>
        [DataMember(Name = "doNotAcceptCC")]
        public string DoNotAcceptCC { get; set; }

        /// <summary>
        /// Gets or sets the do not accept check.
        /// </summary>
        [DataMember(Name = "doNotAcceptCheck")]
        public string DoNotAcceptCheck { get; set; }

        /// <summary>
        /// Gets or sets the is d n p.
        /// </summary>
        [DataMember(Name = "isDNP")]
        public string IsDNP { get; set; }

        /// <summary>
        /// Gets or sets the has i s a.
        /// </summary>
        [DataMember(Name = "isaFlag")]
        public string HasISA { get; set; }

        /// <summary>
        /// Gets or sets the has smart meter.
        /// </summary>
        [DataMember(Name = "isSmartMeter")]
        public string IsSmartMeter { get; set; }

        /// <summary>
        /// Gets or sets the service start date.
        /// </summary>
        [DataMember(Name = "serviceStartDate")]
        public string ServiceStartDate { get; set; }

        /// <summary>
        /// Gets or sets the move out date.
        /// </summary>
        [DataMember(Name = "moveOutDate")]
        public string MoveOutDate { get; set; }

        /// <summary>
        /// Gets the formatted contract account.
        /// </summary>
        public string FormattedContractAccount
        {
            // Whitespace-only account numbers count as missing, so the label is either empty or
            // "Account " followed by the raw number.
            get
            {
                // The IsNullOrWhiteSpace test alone covers null, empty and blank input. Both
                // checks must pass before the prefix is added.
                if (!string.IsNullOrEmpty(this.ContractAccount) && !string.IsNullOrWhiteSpace(this.ContractAccount))
                {
                    // Uses the raw ContractAccount with no padding or masking. Callers that need a
                    // bare number should read ContractAccount instead.
                    return "Account " + this.ContractAccount;
                }
                else
                {
                    // Returns an empty string rather than null, so
                    // UserInfo.FormattedContractAccount can test it and fall back cleanly.
                    return string.Empty;
                }
            }
        }
    }
}
