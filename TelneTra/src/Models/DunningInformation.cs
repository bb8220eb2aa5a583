namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The dunning information.
    /// </summary>
    [DataContract]
    public class DunningInformation
    {
        /// <summary>
        /// Gets or sets the dunning level.
        /// </summary>
        [DataMember(Name = "dunningLevel")]
        public string DunningLevel { get; set; }

        /// <summary>
        /// Gets or sets the dunning amount.
        /// </summary>
        [DataMember(Name = "dunningAmount")]
        public string DunningAmount { get; set; }

        /// <summary>
        /// Gets or sets the dunning note date.
        /// </summary>
        [DataMember(Name = "dunningNoticeDate")]
        public string DunningNoticeDate { get; set; }

        /// <summary>
        /// Gets or sets the reconnection fee.
        /// </summary>
        [DataMember(Name = "reconnectionFee")]
        public string ReconnectionFee { get; set; }

        /// <summary>
        /// Gets or sets the dunning procedure.
        /// </summary>
        [DataMember(Name = "dunningProcedure")]
        public string DunningProcedure { get; set; }
    }
}
