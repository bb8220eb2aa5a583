/*
 * Message naming a detail view; the parameterless constructor leaves DetailName null.
 */
namespace TelneTra.Helpers
{
    public class NavigateToDetailMessage : IMessage
    {
        public string DetailName { get; set; }
        public NavigateToDetailMessage()
        {
        }
        public NavigateToDetailMessage(string name)
        {
            DetailName = name;
        }
    }
}
