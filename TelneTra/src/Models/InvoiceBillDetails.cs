/*
 * Pairs the bill caption set with a list of per-contract bill periods; a missing
 * ContractsBillPeriod key leaves the list null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class InvoiceBillDetails
    {
        [DataMember(Name = "BillLabels")]
        public BillLabels BillLabels { get; set; }

        [DataMember(Name = "ContractsBillPeriod")]
        public List<BillPeriod> BillPeriods { get; set; }
    }
}
