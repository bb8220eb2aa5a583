/*
 * Message carrying a PaymentListViewItem. It has the same shape as UpdateAutopaySetupPaymentMethod
 * but is a distinct type, so subscribers of one never receive the other.
 */
using TelneTra.Models;

namespace TelneTra.Helpers
{
    public class UpdateAutopayManagePaymentMethod : IMessage
    {
        public PaymentListViewItem PaymentMethod { get; set; }

        public UpdateAutopayManagePaymentMethod(PaymentListViewItem paymentMethod)
        {
            PaymentMethod = paymentMethod;
        }
    }
}
