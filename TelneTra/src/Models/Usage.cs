namespace TelneTra.Models
{
    /// <summary>
    /// The usage.
    /// </summary>
    public class Usage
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
        /// Gets or sets the kwh.
        /// </summary>
        public float Kwh { get; set; }

        /// <summary>
        /// Gets or sets the generation.
        /// </summary>
        public float Generation { get; set; }

        /// <summary>
        /// Gets or sets the usage type text.
        /// </summary>
        public string UsageTypeText { get; set; }

        /// <summary>
        /// Gets or sets the usage text.
        /// </summary>
        public string UsageText { get; set; }

        /// <summary>
        /// Gets or sets the usage credit type text.
        /// </summary>
        public string UsageCreditTypeText { get; set; }

        /// <summary>
        /// Gets or sets the usage credit text.
        /// </summary>
        public string UsageCreditText { get; set; }

        /// <summary>
        /// Gets or sets the net text.
        /// </summary>
        public string NetText { get; set; }

        /// <summary>
        /// Gets or sets the net usage text.
        /// </summary>
        public string NetUsageText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether has pv info.
        /// </summary>
        public bool HasPVInfo { get; set; }
    }
}
