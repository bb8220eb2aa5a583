namespace TelneTra.DatabaseModels
{
    /// <summary>
    /// Declares no members, so it carries no data of its own.
    /// </summary>
    public class BaseCalendarItem
    {
    }
}
