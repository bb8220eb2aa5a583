/*
 * Message carrying the selected PaymentListViewItem, exposed as PaymentMethod.
 */
using TelneTra.Models;

namespace TelneTra.Helpers
{
    public class ChangePaymentMethod : IMessage
    {
        public PaymentListViewItem PaymentMethod { get; set; }

        public ChangePaymentMethod(PaymentListViewItem message)
        {
            PaymentMethod = message;
        }
    }
}
