namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The usage information.
    /// </summary>
    [DataContract]
    public class UsageInformation
    {
        /// <summary>
        /// Gets or sets the net cost.
        /// </summary>
        [DataMember(Name = "netCost")]
        public string NetCost { get; set; }

        /// <summary>
        /// Gets or sets the net usage.
        /// </summary>
        [DataMember(Name = "netUsage")]
        public string NetUsage { get; set; }

        /// <summary>
        /// Gets or sets the usage start date.
        /// </summary>
        [DataMember(Name = "usageStartDate")]
        public string UsageStartDate { get; set; }

        /// <summary>
        /// Gets or sets the usage end date.
        /// </summary>
        [DataMember(Name = "usageEndDate")]
        public string UsageEndDate { get; set; }
    }
}
