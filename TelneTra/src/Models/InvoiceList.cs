using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class InvoiceList
    {
        [DataMember(Name = "invoices")]
        public List<InvoiceItem> Invoices { get; set; }
    }

    /// <summary>
    /// This carries only a link to the bill PDF, not the file itself.
    /// </summary>
    [DataContract]
    public class BillPdfResponse
    {
        [DataMember(Name = "url")]
        public string URL { get; set; }
    }
}
