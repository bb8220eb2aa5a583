/*
 * Message carrying a payment date as a string in the sender's format.
 */
namespace TelneTra.Helpers
{
    public class ChangePaymentDate : IMessage
    {
        public string PaymentDate { get; set; }

        public ChangePaymentDate(string paymentDate)
        {
            PaymentDate = paymentDate;
        }
    }
}
