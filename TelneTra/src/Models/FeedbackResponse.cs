/*
 * Reply shape with one member, read from the key message.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class FeedbackResponse
    {
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
