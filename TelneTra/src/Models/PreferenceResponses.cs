using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class PreferenceList
    {
        [DataMember(Name = "preferences")]
        public List<Preference> Preferences { get; set; }
    }

    [DataContract]
    public class PreferenceEligibilityResponse
    {
        [DataMember(Name = "isEligible")]
        public string IsEligible { get; set; }
    }

    /// <summary>
    /// It has no members, so every field in the response body is dropped when it is read.
    /// </summary>
    [DataContract]
    public class CreatePreferenceResponse
    {
    }
}
