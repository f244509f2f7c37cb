using System.Collections.Generic;
using System.Net;

namespace FenroRio.Services.Infrastructure
{
    /// <summary>
    /// Platform cookie storage, implemented separately for each OS.
    /// </summary>
    public interface IPlatformCookieStore
    {
        // Gets the current cookies in the store
        IEnumerable<Cookie> CurrentCookies { get; }

        // Attempts to set a cookie in the store, return success
        bool TrySetCookie(Cookie cookie);

        // Output every cookie in the store to the log
        void DumpAllCookiesToLog();

        /// <summary>
        /// Removes every stored cookie that belongs to the given site.
        /// </summary>
        void DeleteAllCookiesForSite(string url);
    }
}
