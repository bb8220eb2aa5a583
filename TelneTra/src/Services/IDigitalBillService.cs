/*
 * Declares bill lookups by contract account: the invoice list, one bill by document number, the
 * latest bill, and a Jalsaria PDF link for a date range.
 */
using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    public interface IDigitalBillService
    {
        Task<InvoiceList> GetInvoiceList(string contractAccount, string dateFormat);
        Task<Invoice> GetDigitalBill(string contractAccount, string invoiceDocumentNumber);
        Task<Invoice> GetLatestDigitalBill(string contractAccount, string dateFormat);
        
        // Jalsaria
        Task<BillPdfResponse> GetBillPdfUrl(string contractAccount, string invoiceNumber, string startDate, string endDate);

        /// <summary>
        /// Unlike the lookups above, this takes the dispatch control value before the contract
        /// account, so callers must keep that argument order.
        /// </summary>
        Task<PaperlessResponse> UpdatePaperless(string dispatchControl, string contractAccount);

    }
}
