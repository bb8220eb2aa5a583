/*
 * Request body whose only member is serialized under the key ebppAcceptTerms.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class AcceptTermsRequest
    {
        [DataMember(Name = "ebppAcceptTerms")]
        public string EbppAcceptTerms { get; set; }
    }
}
