// Stand-in for the HTTP context of the classic ASP.NET host (System.Web), which .NET does not have: the
// data layer looks its data context, connection manager and translation store up in the web session
// first. Outside that host there is no current HTTP context, so Current stays null unless a host sets it.
using System.Collections.Generic;

namespace System.Web
{
    /// <summary>
    /// The HTTP request being handled by the classic ASP.NET host.
    /// </summary>
    public sealed class HttpContext
    {
        /// <summary>
        /// The request handled on this thread; null outside the host.
        /// </summary>
        public static HttpContext Current { get; set; }

        /// <summary>
        /// The values kept for the session of the request.
        /// </summary>
        public HttpSessionState Session { get; } = new HttpSessionState();
    }

    /// <summary>
    /// The values kept for one web session, by name.
    /// </summary>
    public sealed class HttpSessionState
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The value under the name; null when there is none.
        /// </summary>
        public object this[string name]
        {
            get
            {
                lock (values)
                {
                    return values.TryGetValue(name, out object value) ? value : null;
                }
            }
            set
            {
                lock (values)
                {
                    values[name] = value;
                }
            }
        }
    }
}
