using System.Collections.Generic;
using System.Net;

namespace TelneTra.Services
{
    /// <summary>
    /// Contract for a Cookie Service that provides cross-platform sign out capabilities
    /// </summary>
    public interface IPlatformCookieService
    {
        /// <summary>
        /// Delete all cookies for the given site
        /// </summary>
        void DeleteAllCookiesForSite(string url);
        /// <summary>
        /// Exposes the cookies currently held by the platform.
        /// </summary>
        IEnumerable<Cookie> CurrentCookies { get; }
        /// <summary>
        /// Deletes only the sid cookies for the given site.
        /// </summary>
        void DeleteSidCookiesIfExists(string url);
    }
}
