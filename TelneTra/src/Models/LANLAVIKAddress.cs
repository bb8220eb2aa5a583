using System.Runtime.Serialization;

namespace TelneTra.Models
{
    /// <summary>
    /// Every part is an optional string, and a missing key leaves it null, so check each part
    /// before joining them.
    /// </summary>
    [DataContract]
    public class LANLAVIKAddress
    {
        [DataMember(Name = "house")]
        public string House { get; set; }
        [DataMember(Name = "street")]
        public string Street { get; set; }
        [DataMember(Name = "apt")]
        public string Apt { get; set; }
        [DataMember(Name = "building")]
        public string Building { get; set; }
        [DataMember(Name = "city")]
        public string City { get; set; }
        [DataMember(Name = "state")]
        public string State { get; set; }
        [DataMember(Name = "zip")]
        public string Zip { get; set; }
    }

    /// <summary>
    /// Same keys as LANLAVIKAddress; the account and address responses use this one.
    /// </summary>
    [DataContract]
    public class ServiceAddress : LANLAVIKAddress
    {
    }
}
