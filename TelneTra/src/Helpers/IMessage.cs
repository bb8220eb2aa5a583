namespace TelneTra.Helpers
{
    /// <summary>
    /// Marks a class as a message that LanlavikMessenger can send.
    /// </summary>
    public interface IMessage
    {
    }
}
