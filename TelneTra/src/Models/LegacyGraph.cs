/*
 * Holds one month's usage and its month text as strings, using fully qualified data-contract
 * attributes instead of a using directive.
 */
namespace TelneTra.Models
{
    [System.Runtime.Serialization.DataContract]
    public class LegacyGraph
    {
        [System.Runtime.Serialization.DataMember(Name = "MonthUsage")]
        public string MonthUsage { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "MonthText")]
        public string MonthText { get; set; }
    }
}
