/*
 * Binds the username key of a recovery request and the message key of its response to strings.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class PasswordRecoveryRequest
    {
        [DataMember(Name = "username")]
        public string Username { get; set; }
    }

    [DataContract]
    public class PasswordRecoveryResponse
    {
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
