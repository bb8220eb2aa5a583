/*
 * Declares launching a link from an app URI and a web URI, yielding a bool.
 */
using System.Threading.Tasks;

namespace TelneTra.Services
{
    public interface ILinkHandler
    {
        Task<bool> LaunchLink(string appUri, string webUri);
    }
}
