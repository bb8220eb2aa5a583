namespace TelneTra.Models
{
    /// <summary>
    /// The scheduled pending payment model.
    /// </summary>
    public class ScheduledPendingPayments
    {
        /// <summary>
        /// Gets or sets a value indicating whether current date payments exist.
        /// </summary>
        public bool CurrentDatePaymentsExist { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether future dated payments exist.
        /// </summary>
        public bool FutureDatedPaymentsExist { get; set; }

        /// <summary>
        /// Gets or sets pending payment response.
        /// </summary>
        public PendingPaymentsResponse PendingPaymentsResponse { get; set; }
    }
}
