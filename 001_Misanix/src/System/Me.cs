using System.Runtime.Caching;
using System.Security.Principal;
using System.Threading;
using System.Web;

namespace System
{
    /// <summary>
    /// Target of the current-user extensions, reached through Actor.Me.
    /// </summary>
    public class Me
    {
        /// <summary>
        /// The request's user inside a request, else the thread's principal.
        /// </summary>
        public IPrincipal Principal
        {
            get { return HttpContext.Current != null ? HttpContext.Current.User : Thread.CurrentPrincipal; }
        }

        /// <summary>
        /// Caches what build gives for the current user under key, until span has passed.
        /// </summary>
        public static T GetCached<T>(string key, Func<T> build, TimeSpan span)
        {
            IPrincipal principal = Actor.Me.Principal;
            string userKey = key + "#" + (principal != null && principal.Identity != null ? principal.Identity.Name : string.Empty);
            object cached = MemoryCache.Default.Get(userKey);
            if (cached is T)
            {
                return (T)cached;
            }
            T value = build();
            if (value != null)
            {
                MemoryCache.Default.Set(userKey, value, DateTimeOffset.Now.Add(span));
            }
            return value;
        }
    }
}
