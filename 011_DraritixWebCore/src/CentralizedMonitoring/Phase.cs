namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Phase in a request.
/// </summary>
public enum Phase
{
    /// <summary>
    /// Request started.
    /// </summary>
    RequestStarted = 0,
    
    /// <summary>
    /// Request finished.
    /// </summary>
    RequestFinished = 1
}
