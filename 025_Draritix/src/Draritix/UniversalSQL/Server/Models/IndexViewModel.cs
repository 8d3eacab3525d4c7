using System.Net;
using Draritix.Web.Core;

namespace Draritix.UniversalSQL.Server.Models;

/// <summary>
/// Request details shown on the start page and reported with messages.
/// </summary>
public class IndexViewModel
{
    /// <summary>
    /// Unique identifier for the request.
    /// </summary>
    public string RequestId { get; set; }

    /// <summary>
    /// Unique identifier for the activity/span.
    /// </summary>
    public string TraceId { get; set; }

    public IPAddress IpV6Address { get; set; }
    public UInt16? IpV6Port { get; set; }

    public string UserAgent { get; set; }

    /// <summary>
    /// Full requesting URL.
    /// </summary>
    public string Url { get; set; }
    
    public string Version { get; set; }
    
    public string ChamberOfCommerceUrl { get; set; }
    
    /// <summary>
    /// JSON to report with messages.
    /// </summary>
    public string ToReportJson(string nodeName)
    {
        // Address port, user agent and company register URL are not included; the sixth value is
        // always passed as null.
        return
            RequestDetailsJson
                .Build(
                    Url,
                    RequestId,
                    TraceId,
                    IpV6Address,
                    nodeName,
                    null,
                    Version);
    }
}
