namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The unbilled usage detail.
    /// </summary>
    [DataContract]
    public class UnbilledUsageDetail
    {
        /// <summary>
        /// Gets or sets the k wh from LANLAVIK.
        /// </summary>
        [DataMember(Name = "kWhFromLANLAVIK")]
        public string KWhFromLANLAVIK { get; set; }

        /// <summary>
        /// Gets or sets the k wh to LANLAVIK.
        /// </summary>
        [DataMember(Name = "kWhToLANLAVIK")]
        public string KWhToLANLAVIK { get; set; }

        /// <summary>
        /// Gets or sets the net kw h.
        /// </summary>
        [DataMember(Name = "netKwH")]
        public string NetKwH { get; set; }

        /// <summary>
        /// Gets or sets the cost.
        /// </summary>
        [DataMember(Name = "cost")]
        public string Cost { get; set; }

        /// <summary>
        /// Gets or sets the credit.
        /// </summary>
        [DataMember(Name = "credit")]
        public string Credit { get; set; }

        /// <summary>
        /// Gets or sets the net cost.
        /// </summary>
        [DataMember(Name = "netCost")]
        public string NetCost { get; set; }

        /// <summary>
        /// Gets or sets the cost per kwh.
        /// </summary>
        [DataMember(Name = "costPerKwH")]
        public string CostPerKwH { get; set; }

        /// <summary>
        /// Gets or sets the generation per kwh.
        /// </summary>
        [DataMember(Name = "generationPerKwH")]
        public string GenerationPerKwH { get; set; }
    }
}
