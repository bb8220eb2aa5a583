/*
 * Message carrying a PaymentListViewItem. It has the same shape as
 * UpdateAutopayManagePaymentMethod but is keyed by its own type name.
 */
using TelneTra.Models;

namespace TelneTra.Helpers
{
    public class UpdateAutopaySetupPaymentMethod : IMessage
    {
        public PaymentListViewItem PaymentMethod { get; set; }

        public UpdateAutopaySetupPaymentMethod(PaymentListViewItem paymentMethod)
        {
            PaymentMethod = paymentMethod;
        }
    }
}
