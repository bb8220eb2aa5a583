/*
 * Message carrying a payment amount as a string; nothing is parsed here.
 */
namespace TelneTra.Helpers
{
    public class ChangePaymentAmount : IMessage
    {
        public string PaymentAmount { get; set; }

        public ChangePaymentAmount(string paymentAmount)
        {
            PaymentAmount = paymentAmount;
        }
    }
}
