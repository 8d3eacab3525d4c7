namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Static class memberizing monitoring phase keys.
/// </summary>
public static class MonitoringPhaseKeys
{
    /// <summary>
    /// The key for the data retrieval phase.
    /// </summary>
    public const string DataRetrievalKey = "DataRetrieval";

    /// <summary>
    /// The key for the request phase.
    /// </summary>
    public const string RequestKey = "Request";

    /// <summary>
    /// The key for the authenticate phase.
    /// </summary>
    public const string AuthenticateKey = "Authenticate";

    /// <summary>
    /// The key for the monitoring phase.
    /// </summary>
    public const string Monitoring = "Monitoring";

    /// <summary>
    /// The key for the response cache phase.
    /// </summary>
    public const string ResponseCachePhase = "ResponseCache";
}
