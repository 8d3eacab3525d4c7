namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Settings of middleware to monitor.
    /// </summary>
    public class CentralizedMonitoringMiddlewareOptions
    {
        /// <summary>
        /// Phase to measure in.
        /// </summary>
        public CentralizedMonitoringMiddlewarePhase Phase { get; set; }
    }
}
