/*
 * Plain carrier of payment callback fields: confirmation, method, type, masked account, amount,
 * date, email, LANLAVIKAccount and a processor error code with its description. Every field is a
 * string.
 */
namespace TelneTra.Models
{
    public class PaymentJalsariaCallbackResponse
    {
        public string ConfirmationNumber { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentType { get; set; }
        public string PaymentAccountMasked { get; set; }
        public string PaymentAmount { get; set; }
        public string PaymentDate { get; set; }
        public string EmailAddress { get; set; }
        public string LANLAVIKAccount { get; set; }
        public string ProcessorErrorCode { get; set; }
        public string ProcessorErrorDescription { get; set; }
    }
}
