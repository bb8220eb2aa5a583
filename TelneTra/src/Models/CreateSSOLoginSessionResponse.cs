/*
 * Binds the sessionGuid, EBPPToken and message keys of a sign-on session response to string
 * properties.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class CreateSSOLoginSessionResponse
    {
        [DataMember(Name = "sessionGuid")]
        public string SessionGuid { get; set; }
        [DataMember(Name = "EBPPToken")]
        public string EBPPToken { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
