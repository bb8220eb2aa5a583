/*
 * Reply shape from the status monitor; isAvailable and sapUpTime both arrive as strings, not as a
 * bool or a time.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class SAPConnectivityResponse
    {
        [DataMember(Name = "isAvailable")]
        public string IsAvailable { get; set; }
        [DataMember(Name = "sapUpTime")]
        public string SAPUpTime { get; set; }
    }
}
