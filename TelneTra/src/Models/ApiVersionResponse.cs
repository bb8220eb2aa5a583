/*
 * Reply shape whose versions array binds to a list of strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class ApiVersionResponse
    {
        [DataMember(Name = "versions")]
        public List<string> Versions { get; set; }
    }
}
