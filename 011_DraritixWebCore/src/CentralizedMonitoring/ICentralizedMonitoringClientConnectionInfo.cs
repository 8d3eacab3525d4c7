using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Information about a client connection that can be seen by a client.
/// </summary>
public interface ICentralizedMonitoringClientConnectionInfo
{
    /// <summary>
    /// The user name.
    /// </summary>
    string UserName { get; }

    /// <summary>
    /// Whether or not the caller can see requests of other users.
    /// </summary>
    bool CanSeeAllRequests { get; }

    /// <summary>
    /// Optional filter on ASP.NET Core SessionId.
    /// </summary>
    string? SessionIdFilter { get; }

    /// <summary>
    /// The HTTP context.
    /// </summary>
    HttpContext? HttpContext { get; }
}
