/*
 * Holds the viewer's settings, with defaults of 10 and 60 for the two timings; NodeName has no
 * initializer, so it is null until set.
 */
namespace Draritix.Web.Core.CentralizedMonitoring;

public class DraritixCentralizedMonitoringViewerOptions
{
    public int RunIntervalCleanUpDiedMonitoringSocketsSec { get; set; } = 10;
    public int ThresholdMonitoringSocketHasDiedSec { get; set; } = 60;
    public GetWebTokenDelegate? GetWebSocketToken { get; set; }
    public GetCanSeeAllRequestsDelegate? GetCanSeeAllRequests { get; set; }
    public string? CentralizedMonitoringWebSocketUri { get; set; }
    public string NodeName { get; set; }
}
