using Microsoft.AspNetCore.Http;

// ReSharper disable once CheckNamespace
namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Options for the monitoring logger.
/// </summary>
public class DraritixCentralizedMonitoringOptions
{
    /// <summary>
    /// Run interval cleaning up expired sessions in seconds.
    /// </summary>
    public int RunIntervalCleanUpExpiredSessionsSec { get; set; } = 60;

    /// <summary>
    /// Run interval of the monitoring handler in milliseconds.
    /// </summary>
    public int RunIntervalMonitoringHandlerMs { get; set; } = 1000;

    /// <summary>
    /// When a request is ended, this delegate is called to get the rule set properties.
    /// </summary>
    public OnRequestEndDelegate? OnRequestEnd { get; set; }

    /// <summary>
    /// Log a certain phase in the log to the console.
    /// </summary>
    public LogPhaseDelegate? LogPhase { get; set; }

    /// <summary>
    /// Determines whether all requests can be seen.
    /// </summary>
    public GetCanSeeAllRequestsDelegate? GetCanSeeAllRequests { get; set; }

    /// <summary>
    /// The URI to connect to.
    /// </summary>
    public string CentralizedMonitoringWebSocketUri { get; set; } = null!;

    /// <summary>
    /// Whether to allow trusting a forwarded IP address for geo lookup.
    /// </summary>
    public bool AllowForwardedIpAddress { get; set; } = false;

    /// <summary>
    /// The name of the cluster node.
    /// </summary>
    public string NodeName { get; set; } = null!;

    /// <summary>
    /// The delay in milliseconds before trying to reconnect.
    /// </summary>
    public int CentralizedMonitoringRestartDelayMs { get; set; } = 5000;

    /// <summary>
    /// Timeout for sending in milliseconds.
    /// </summary>
    public int CentralizedMonitoringSendTimeoutMs { get; set; } = 10_000;

    /// <summary>
    /// Maximum updates per message.
    /// </summary>
    public int CentralizedMonitoringMaximumUpdatesPerMessage { get; set; } = 1_000;

    /// <summary>
    /// Whether registration of a session to display in monitoring is enabled or not.
    /// </summary>
    public bool SessionRegistrationEnabled { get; set; } = true;

    /// <summary>
    /// Optional hook for handing request updates to the central monitoring service; null leaves it
    /// unset, like the other delegate options. Updates are grouped into messages of at most
    /// CentralizedMonitoringMaximumUpdatesPerMessage entries, 1,000 by default. Note the unit mix
    /// among the intervals: expired-session cleanup is in seconds (60), while the handler interval
    /// (1000), reconnect delay (5000) and send timeout (10,000) are in milliseconds, so 60 here
    /// means one minute, not 60 ms.
    /// </summary>
    public DeliverRequestUpdatesDelegate? DeliverRequestUpdates { get; set; }
}
