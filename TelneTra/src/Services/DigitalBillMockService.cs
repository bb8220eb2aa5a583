using System.Threading.Tasks;
using TelneTra.Models;

namespace TelneTra.Services
{
    /// <summary>
    /// Every call returns a new empty model at once.
    /// </summary>
    public class DigitalBillMockService : IDigitalBillService
    {
        /// <summary>
        /// The lists inside these empty models stay null, so any loop over Invoices must check for
        /// null.
        /// </summary>
        public Task<InvoiceList> GetInvoiceList(string contractAccount, string dateFormat)
            => Task.FromResult(new InvoiceList());

        public Task<Invoice> GetDigitalBill(string contractAccount, string invoiceDocumentNumber)
            => Task.FromResult(new Invoice());

        public Task<Invoice> GetLatestDigitalBill(string contractAccount, string dateFormat)
            => Task.FromResult(new Invoice());

        /// <summary>
        /// URL is null here, so any code that opens the PDF gets no link.
        /// </summary>
        public Task<BillPdfResponse> GetBillPdfUrl(string contractAccount, string invoiceNumber, string startDate, string endDate)
            => Task.FromResult(new BillPdfResponse());

        public Task<PaperlessResponse> UpdatePaperless(string dispatchControl, string contractAccount)
            => Task.FromResult(new PaperlessResponse());
    }
}
