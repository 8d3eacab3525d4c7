namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Middleware phases recorded by the Centralized Monitoring.
/// </summary>
[Flags]
public enum CentralizedMonitoringMiddlewarePhase
{
    /// <summary>
    /// Unset is zero so no phase is recorded; the others are distinct bits and may be combined.
    /// </summary>
    Unset                      = 0,
    SignalStartEnd             = 1,
    PreResponseCompression     = 2,
    PostResponseCompression    = 4,
}
