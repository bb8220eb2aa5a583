namespace TelneTra.Models
{
    /// <summary>
    /// The rate.
    /// </summary>
    public class Rate
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public RateType Type { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type image.
        /// </summary>
        public string TypeImage { get; set; }

        /// <summary>
        /// Gets or sets the sent image.
        /// </summary>
        public string SentImage { get; set; }

        /// <summary>
        /// Gets or sets the cost.
        /// </summary>
        public float Cost { get; set; }

        /// <summary>
        /// Gets or sets the credit.
        /// </summary>
        public float Credit { get; set; }

        /// <summary>
        /// Gets or sets the cost type text.
        /// </summary>
        public string CostTypeText { get; set; }

        /// <summary>
        /// Gets or sets the cost text.
        /// </summary>
        public string CostText { get; set; }

        /// <summary>
        /// Gets or sets the credit type text.
        /// </summary>
        public string CreditTypeText { get; set; }

        /// <summary>
        /// Gets or sets the credit text.
        /// </summary>
        public string CreditText { get; set; }

        /// <summary>
        /// Gets or sets the net text.
        /// </summary>
        public string NetText { get; set; }

        /// <summary>
        /// Gets or sets the net cost text.
        /// </summary>
        public string NetCostText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether has pv info.
        /// </summary>
        public bool HasPVInfo { get; set; }
    }
}
