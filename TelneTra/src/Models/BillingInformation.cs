namespace TelneTra.Models
{
    using System.Runtime.Serialization;
    using TelneTra.Helpers;

    /// <summary>
    /// The Billing information.
    /// </summary>
    [DataContract]
    public class BillingInformation
    {
        /// <summary>
        /// Gets or sets the rate category.
        /// </summary>
        [DataMember(Name = "rateCategory")]
        public string RateCategory { get; set; }

        /// <summary>
        /// Gets or sets the current charges.
        /// </summary>
        [DataMember(Name = "currentCharges")]
        public string CurrentCharges { get; set; }

        /// <summary>
        /// Gets or sets the current due date.
        /// </summary>
        [DataMember(Name = "paymentDueDate")]
        public string CurrentDueDate { get; set; }

        /// <summary>
        /// Gets or sets the total amount due.
        /// </summary>
        [DataMember(Name = "totalAmountDue")]
        public string TotalAmountDue { get; set; }

        /// <summary>
        /// Gets or sets the dispatch control.
        /// </summary>
        [DataMember(Name = "dispatchControl")]
        public string DispatchControl { get; set; }

        /// <summary>
        /// Gets or sets the ebill enrolled.
        /// </summary>
        [DataMember(Name = "ebillEnrolled")]
        public string EBillEnrolled { get; set; }

        /// <summary>
        /// Gets or sets the deposit held.
        /// </summary>
        [DataMember(Name = "depositHeld")]
        public string DepositHeld { get; set; }

        /// <summary>
        /// Gets or sets the past due amount.
        /// </summary>
        [DataMember(Name = "pastDueAmount")]
        public string PastDueAmount { get; set; }

        /// <summary>
        /// Gets or sets the next billing date.
        /// </summary>
        [DataMember(Name = "nextBillingDate")]
        public string NextBillingDate { get; set; }

        /// <summary>
        /// Gets the formatted total amount due.
        /// </summary>
        public string FormattedTotalAmountDue
        {
            // Amounts arrive as strings, and ConversionHelpers turns them into currency text. A
            // missing total becomes "N/A", so the screen shows that something is expected there.
            get
            {
                return ConversionHelpers.ConvertStringToCurrency(this.TotalAmountDue, "N/A");
            }
        }

        /// <summary>
        /// Gets the formatted current charges.
        /// </summary>
        public string FormattedCurrentCharges
        {
            // Empty fallback: missing current charges render as nothing rather than "N/A".
            get
            {
                return ConversionHelpers.ConvertStringToCurrency(this.CurrentCharges, string.Empty);
            }
        }

        /// <summary>
        /// Gets the formatted past due.
        /// </summary>
        public string FormattedPastDueAmount
        {
            // Empty fallback: a missing past-due amount renders as nothing, which lets views hide
            // the row.
            get
            {
                return ConversionHelpers.ConvertStringToCurrency(this.PastDueAmount, string.Empty);
            }
        }
    }
}
