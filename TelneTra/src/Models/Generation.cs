namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The LANLAVIK Usage generation.
    /// </summary>
    [DataContract]
    public class Generation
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
        /// Gets or sets the total usage.
        /// </summary>
        [DataMember(Name = "totalUsage")]
        public string TotalUsage { get; set; }

        /// <summary>
        /// Gets or sets the consumed generation.
        /// </summary>
        [DataMember(Name = "consumedGeneration")]
        public string ConsumedGeneration { get; set; }

        /// <summary>
        /// Gets or sets the total generation.
        /// </summary>
        [DataMember(Name = "totalGeneration")]
        public string TotalGeneration { get; set; }
    }
}
