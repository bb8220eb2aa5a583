using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTra.Models;

namespace TelneTra.Services
{
    public class DigitalBillService : IDigitalBillService
    {
        public async Task<InvoiceList> GetInvoiceList(string contractAccount, string dateFormat)
        {
            // The account is a path segment and the format a query value, so account 123 gives
            // Constants.Invoices + "/123?dateFormat=" + dateFormat.
            var url = Constants.Invoices + "/" + contractAccount + "?dateFormat=" + dateFormat;
            return await HttpClientService.Client.GetItem<InvoiceList>(url);
        }

        public async Task<Invoice> GetDigitalBill(string contractAccount, string invoiceDocumentNumber)
        {
            // The document number picks one bill, and GetLatestDigitalBill uses the same base with
            // a query instead.
            var url = Constants.DigitalBill + "/" + contractAccount + "/" + invoiceDocumentNumber;
            return await HttpClientService.Client.GetItem<Invoice>(url);
        }

        public async Task<Invoice> GetLatestDigitalBill(string contractAccount, string dateFormat)
        {
            var url = Constants.DigitalBill + "/" + contractAccount + "?dateFormat=" + dateFormat;
            return await HttpClientService.Client.GetItem<Invoice>(url);
        }

        public async Task<BillPdfResponse> GetBillPdfUrl(string contractAccount, string invoiceNumber, string startDate, string endDate)
        {
            // All four values go in unescaped, and an empty date still sends its key with no
            // value.
            var url = Constants.BillPdf + "?contractAccount=" + contractAccount + "&invoiceNumber=" + invoiceNumber + "&startDate=" + startDate + "&endDate=" + endDate;
            return await HttpClientService.Client.GetItem<BillPdfResponse>(url);
        }

        public async Task<PaperlessResponse> UpdatePaperless(string dispatchControl, string contractAccount)
        {
            var bodyString = JsonConvert.SerializeObject(new PaperlessRequest { DispatchControl = dispatchControl, ContractAccount = contractAccount });
            return await HttpClientService.Client.PutItem<PaperlessResponse>(bodyString, Constants.Paperless);
        }
    }
}
