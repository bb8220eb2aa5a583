namespace TelneTra.Models
{
    using System.Runtime.Serialization;
    using TelneTra.Helpers;

    /// <summary>
    /// The user info.
    /// </summary>
    [DataContract]
    public class UserInfo
    {
        /// <summary>
        /// Gets or sets the account information.
        /// </summary>
        [DataMember(Name = "accountInfo")]
        public AccountInformation AccountInformation { get; set; }

        /// <summary>
        /// Gets or sets the billing information.
        /// </summary>
        [DataMember(Name = "billingInfo")]
        public BillingInformation BillingInformation { get; set; }

        /// <summary>
        /// Gets or sets the dunning information.
        /// </summary>
        [DataMember(Name = "dunningInfo")]
        public DunningInformation DunningInformation { get; set; }

        /// <summary>
        /// Gets or sets the service address.
        /// </summary>
        [DataMember(Name = "serviceAddress")]
        public ServiceAddress ServiceAddress { get; set; }

        /// <summary>
        /// Gets or sets the usage information.
        /// </summary>
        [DataMember(Name = "usageInfo")]
        public UsageInformation UsageInformation { get; set; }

        /// <summary>
        /// Gets the formatted customer address.
        /// </summary>
        public string FormattedCustomerAddress
        {
            // Formatting is delegated to AddressHelper, and ServiceAddress is passed through as
            // deserialized, possibly null.
            get
            {
                return AddressHelper.FormatAddress(this.ServiceAddress);
            }
        }

        /// <summary>
        /// Gets the formatted full customer address.
        /// </summary>
        public string FormattedFullCustomerAddress
        {
            // Same input as FormattedCustomerAddress, but run through the full-address formatter.
            get
            {
                return AddressHelper.FormatFullAddress(this.ServiceAddress);
            }
        }

        /// <summary>
        /// Gets the formatted menu address.
        /// </summary>
        public string FormattedCustomerMenuAddress
        {
            // Uses the menu variant of the address formatter on the same ServiceAddress.
            get
            {
                return AddressHelper.FormatMenuAddress(this.ServiceAddress);
            }
        }

        /// <summary>
        /// Gets the formatted contract account.
        /// </summary>
        public string FormattedContractAccount
        {
            // Never returns null. A missing AccountInformation or a blank formatted account both
            // yield an empty string, so bindings can show it directly.
            get
            {
                if (this.AccountInformation != null)
                {
                    // AccountInformation already returns empty for a blank account, so in practice
                    // only a non-empty "Account ..." string passes this check.
                    if (!string.IsNullOrEmpty(this.AccountInformation.FormattedContractAccount) && !string.IsNullOrWhiteSpace(this.AccountInformation.FormattedContractAccount))
                    {
                        return this.AccountInformation.FormattedContractAccount;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the formatted total amount due.
        /// </summary>
        public string FormattedTotalAmountDue
        {
            get
            {
                // Expects BillingInformation to be set, because it is dereferenced with no null
                // check. A missing total shows "N/A", unlike the other amounts, which show
                // nothing.
                return ConversionHelpers.ConvertStringToCurrency(this.BillingInformation.TotalAmountDue, "N/A");
            }
        }

        /// <summary>
        /// Gets the formatted current charges.
        /// </summary>
        public string FormattedCurrentCharges
        {
            get
            {
                // The fallback is an empty string, so missing current charges leave the label
                // blank.
                return ConversionHelpers.ConvertStringToCurrency(this.BillingInformation.CurrentCharges, string.Empty);
            }
        }

        /// <summary>
        /// Gets the formatted past due.
        /// </summary>
        public string FormattedPastDueAmount
        {
            get
            {
                // The fallback is an empty string, so a missing past-due amount leaves the label
                // blank.
                return ConversionHelpers.ConvertStringToCurrency(this.BillingInformation.PastDueAmount, string.Empty);
            }
        }
    }
}
