/*
 * Holds the flags and texts for a downtime banner, bound through JsonProperty names that match the
 * property names.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace TelneTra.Models
{
    [DataContract]
    public class OutageBannerInfo
    {
        /// <summary>
        /// JsonProperty opts each member in for Json.NET even under [DataContract].
        /// DataContractSerializer looks only for [DataMember] and would bind none of them. Unlike
        /// the other models, these flags are real bools.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("NextDowntimeStartText")]
        public string NextDowntimeStartText { get; set; }
        [Newtonsoft.Json.JsonProperty("NextDowntimeEndText")]
        public string NextDowntimeEndText { get; set; }
        [Newtonsoft.Json.JsonProperty("HasNextDowntimeStart")]
        public bool HasNextDowntimeStart { get; set; }
        [Newtonsoft.Json.JsonProperty("HasNextDowntimeEnd")]
        public bool HasNextDowntimeEnd { get; set; }
        [Newtonsoft.Json.JsonProperty("WithinThreeDaysOfDowntime")]
        public bool WithinThreeDaysOfDowntime { get; set; }
        [Newtonsoft.Json.JsonProperty("IsDowntimeActive")]
        public bool IsDowntimeActive { get; set; }
        [Newtonsoft.Json.JsonProperty("AreStartAndEndOnSameDay")]
        public bool AreStartAndEndOnSameDay { get; set; }
    }
}
