/*
 * Declares an internal class that has no members.
 */
namespace TelneTra.Helpers
{
    internal class GenericMessageSender
    {
    }
}
