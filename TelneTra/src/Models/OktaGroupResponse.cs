/*
 * Binds a response's message key to Message.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class OktaGroupResponse
    {
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
