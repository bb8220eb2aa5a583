namespace TelneTra.Models
{
    using System;
    using System.Runtime.Serialization;
    using TelneTra.Helpers;

    /// <summary>
    /// The unbilled usage response.
    /// </summary>
    [DataContract]
    public class UnbilledUsageResponse
    {
        /// <summary>
        /// Gets or sets the rate category.
        /// </summary>
        [DataMember(Name = "rateCategory")]
        public string RateCategory { get; set; }

        /// <summary>
        /// Gets or sets the rate description.
        /// </summary>
        [DataMember(Name = "rateDescription")]
        public string RateDescription { get; set; }

        /// <summary>
        /// Gets or sets the last usage date.
        /// </summary>
        [DataMember(Name = "lastUsageDate")]
        public string LastUsageDate { get; set; }

        /// <summary>
        /// Gets or sets the billing start date.
        /// </summary>
        [DataMember(Name = "billingStartDate")]
        public string BillingStartDate { get; set; }

        /// <summary>
        /// Gets or sets the billing end date.
        /// </summary>
        [DataMember(Name = "billingEndDate")]
        public string BillingEndDate { get; set; }

        /// <summary>
        /// Gets or sets the billing cycle days left.
        /// </summary>
        [DataMember(Name = "billingCycleDaysLeft")]
        public string BillingCycleDaysLeft { get; set; }

        /// <summary>
        /// Gets or sets the net cost.
        /// </summary>
        [DataMember(Name = "netCostSummary")]
        public string NetCost { get; set; }

        /// <summary>
        /// Gets or sets the net usage.
        /// </summary>
        [DataMember(Name = "netUsageSummary")]
        public string NetUsage { get; set; }

        /// <summary>
        /// Gets or sets the bill duration.
        /// </summary>
        [DataMember(Name = "billDuration")]
        public string BillDuration { get; set; }

        /// <summary>
        /// Gets or sets the is tou customer.
        /// </summary>
        [DataMember(Name = "isTOUCustomer")]
        public string IsTOUCustomer { get; set; }

        /// <summary>
        /// Gets or sets the is mid peak.
        /// </summary>
        [DataMember(Name = "isMidPeak")]
        public string IsMidPeak { get; set; }

        /// <summary>
        /// Gets or sets the is midpeak super.
        /// </summary>
        [DataMember(Name = "isSuperPeak")]
        public string IsSuperPeak { get; set; }

        /// <summary>
        /// Gets or sets the is ineligible.
        /// </summary>
        [DataMember(Name = "isInEligible")]
        public string IsInEligible { get; set; }

        /// <summary>
        /// Gets or sets the has usage data.
        /// </summary>
        [DataMember(Name = "hasUsageData")]
        public string HasUsageData { get; set; }

        /// <summary>
        /// Gets or sets the has pv.
        /// </summary>
        [DataMember(Name = "hasPV")]
        public string HasPV { get; set; }

        /// <summary>
        /// Gets or sets the has pv gen meter.
        /// </summary>
        [DataMember(Name = "hasPVGenMeter")]
        public string HasPVGenerationMeter { get; set; }

        /// <summary>
        /// Gets or sets the off peak.
        /// </summary>
        [DataMember(Name = "offPeak")]
        public UnbilledUsageDetail OffPeak { get; set; }

        /// <summary>
        /// Gets or sets the peak.
        /// </summary>
        [DataMember(Name = "peak")]
        public UnbilledUsageDetail Peak { get; set; }

        /// <summary>
        /// Gets or sets the mid peak.
        /// </summary>
        [DataMember(Name = "midPeak")]
        public UnbilledUsageDetail MidPeak { get; set; }

        /// <summary>
        /// Gets or sets the summer super peak.
        /// </summary>
        [DataMember(Name = "summerSuperPeak")]
        public UnbilledUsageDetail SummerSuperPeak { get; set; }

        /// <summary>
        /// Gets or sets the ev.
        /// </summary>
        [DataMember(Name = "ev")]
        public UnbilledUsageDetail EV { get; set; }

        /// <summary>
        /// Gets or sets the generation.
        /// </summary>
        [DataMember(Name = "generation")]
        public Generation Generation { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets the bill completed percentage.
        /// </summary>
        public Double BillPeriodCompletedPercent
        {
            // Returns a fraction from 0 to 1, not a value out of 100. For example, BillDuration
            // "30" and BillingCycleDaysLeft "12" give (30 - 12) / 30 = 0.6.
            get
            {
                // The empty checks come first so that Convert.ToInt32 never sees an empty string.
                // Non-numeric text still throws FormatException. Zero or negative values in either
                // field fall through to 0, which also avoids dividing by zero.
                if (!string.IsNullOrEmpty(this.BillDuration) && Convert.ToInt32(this.BillDuration) > 0 && !string.IsNullOrEmpty(this.BillingCycleDaysLeft) && Convert.ToInt32(this.BillingCycleDaysLeft) > 0)
                {
                    // The subtraction is integer math, and only the divisor is converted to
                    // double, so the quotient keeps its fraction. If the days left exceed the
                    // duration, the result is negative.
                    return (Convert.ToInt32(this.BillDuration) - Convert.ToInt32(this.BillingCycleDaysLeft)) / (Convert.ToDouble(this.BillDuration));
                }
                else
                {
                    // This branch also covers zero days left, so the final day of a cycle reads as
                    // 0 rather than 1.
                    return 0;
                }
            }
        }
    }
}
