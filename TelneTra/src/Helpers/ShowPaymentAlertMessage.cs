/*
 * Message carrying alert text as a single string in Message.
 */
namespace TelneTra.Helpers
{
    public class ShowPaymentAlertMessage : IMessage
    {
        public string Message { get; set; }

        public ShowPaymentAlertMessage(string message)
        {
            Message = message;
        }
    }
}
