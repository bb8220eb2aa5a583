/*
 * Message with no data; sending it is the whole signal to subscribers.
 */
namespace TelneTra.Helpers
{
    public class RefreshBillHistoryMessage : IMessage
    {
    }
}
