/*
 * Exposes the WebView cookie store for one base URL as System.Net cookies, and lets callers set or
 * clear cookies there. Each enumeration of CurrentCookies re-parses the Cookie header that
 * CookieManager returns for that URL, so results reflect the store at the time they are read.
 */
using Android.Webkit;
using FenroRio.Services.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace FenroRio.Droid.Services
{
    public class DroidCookieStore : IPlatformCookieStore
    {
        private readonly object _refreshLock = new object();
        private readonly string url;

        /// <summary>
        /// A blank or whitespace URL throws ArgumentNullException. The URL also supplies the domain
        /// of every parsed cookie.
        /// </summary>
        public DroidCookieStore(string _url = "https://sso.identity.example")
        {
            if (string.IsNullOrWhiteSpace(_url))
            {
                throw new ArgumentNullException("url", "On Android, 'url' cannot be empty, please provide a base URL for it to use when loading related cookies");
            }
            url = _url;
        }

        public IEnumerable<Cookie> CurrentCookies => RefreshCookies();

        public void DumpAllCookiesToLog()
        {
            var forceCookieInit = CurrentCookies.All(c => c.Name == "none");

            CurrentCookies.Where(c => c.Name != "none")
                .ToList()
                .ForEach(cookie =>
                {
                });
        }

        public void DeleteAllCookiesForSite(string url)
        {
            CookieManager.Instance.RemoveAllCookie();
        }

        public bool TrySetCookie(Cookie cookie)
        {
            try
            {
                // Only the name and value are written, scoped to the store's base URL. Any
                // exception from CookieManager becomes a false result.
                CookieManager.Instance.SetCookie(url, $"{cookie.Name}={cookie.Value}");
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private IEnumerable<Cookie> RefreshCookies()
        {
            // As an iterator, this body runs lazily on each enumeration. It holds the lock from
            // the first MoveNext until enumeration finishes or the enumerator is disposed.
            lock (_refreshLock)
            {
                string cookieHeader = CookieManager.Instance.GetCookie(url);

                // With no cookies, a single placeholder cookie whose name and value are both
                // "none" is yielded instead of an empty sequence.
                if (string.IsNullOrWhiteSpace(cookieHeader))
                {
                    yield return new Cookie("none", "none");
                    yield break;
                }

                // Example: "a=1; b=x=y" splits on spaces into "a=1;" and "b=x=y". Once the
                // trailing ';' is trimmed, this gives cookie a with value 1 and cookie b with
                // value "x=y".
                var cookieParts = cookieHeader.Split(' ').Where(cp => cp.Contains("="));

                foreach (var part in cookieParts)
                {
                    // RemoveEmptyEntries drops pairs with an empty value ("a=" gives one piece)
                    // and they are skipped; a value containing '=' is kept whole.
                    string[] pieces = part.Split(new[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);

                    if (pieces.Length >= 2)
                    {
                        // Any name text from the first ':' onward is dropped, and one trailing ';'
                        // is cut from the value.
                        pieces[0] = pieces[0].Contains(":") ? pieces[0].Substring(0, pieces[0].IndexOf(":")) : pieces[0];
                        pieces[1] = pieces[1].EndsWith(";") ? pieces[1].Substring(0, pieces[1].Length - 1) : pieces[1];
                        yield return new Cookie { Name = pieces[0], Value = pieces[1], Path = "/", Domain = new Uri(url).DnsSafeHost };
                    }
                }
            }
        }
    }
}
