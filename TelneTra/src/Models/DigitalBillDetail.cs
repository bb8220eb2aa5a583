/*
 * Plain holder grouping an invoice entry, its invoice, scheduled-payment text and bill history,
 * with no contract attributes.
 */
namespace TelneTra.Models
{
    public class DigitalBillDetail
    {
        public InvoiceItem InvoiceItem { get; set; }
        public Invoice Invoice { get; set; }
        public string BankPayScheduledText { get; set; }
        public JalsariaBillHistoryList JalsariaBillHistoryList { get; set; }
    }
}
