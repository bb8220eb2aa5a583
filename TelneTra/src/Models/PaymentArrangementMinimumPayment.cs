/*
 * Display item pairing a Xamarin.Forms image with payment date and fee text and an acceptance
 * flag.
 */
using Xamarin.Forms;

namespace TelneTra.Models
{
    public class PaymentArrangementMinimumPayment
    {
        public ImageSource Source { get; set; }
        public string PaymentDate { get; set; }
        public string CollectionFee { get; set; }
        public bool AlternateDueDateAccepted { get; set; }

    }
}
