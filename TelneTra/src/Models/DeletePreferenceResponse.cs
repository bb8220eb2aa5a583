namespace TelneTra.Models
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The delete preference response.
    /// </summary>
    [DataContract]
    public class DeletePreferenceResponse
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
