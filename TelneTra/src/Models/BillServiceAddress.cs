/*
 * Carries the service location of a bill period as separate string parts, each filled from the
 * payload key named in its DataMember.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class BillServiceAddress
    {
        [DataMember(Name = "HouseNumber")]
        public string HouseNumber { get; set; }

        [DataMember(Name = "Street")]
        public string Street { get; set; }

        [DataMember(Name = "BuildingNumber")]
        public string BuildingNumber { get; set; }

        [DataMember(Name = "UnitNumber")]
        public string UnitNumber { get; set; }

        /// <summary>
        /// Filled from the PremiseDesc key; any address part missing from the payload stays null.
        /// </summary>
        [DataMember(Name = "PremiseDesc")]
        public string PremiseDescription { get; set; }

        [DataMember(Name = "City")]
        public string City { get; set; }

        [DataMember(Name = "Zip")]
        public string Zip { get; set; }
    }
}
