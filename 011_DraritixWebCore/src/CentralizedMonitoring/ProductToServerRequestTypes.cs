namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Types of client- and server requests.
/// </summary>
public static class ProductToServerRequestTypes
{
    /// <summary>
    /// Authentication request.
    /// </summary>
    public const string Authenticate = "AUTH";

    /// <summary>
    /// Request to register as admin server for incoming requests.
    /// </summary>
    public const string RegisterServer = "RSR";

    /// <summary>
    /// Request to send a message back.
    /// </summary>
    public const string Echo = "ECHO";

    /// <summary>
    /// Request to send a keep-alive.
    /// </summary>
    public const string Ping = "PING";

    /// <summary>
    /// Request for updates on requests.
    /// </summary>
    public const string RequestUpdates = "RQST";

    /// <summary>
    /// Request to initialize requests.
    /// </summary>
    public const string InitializeRequests = "IRQS";

    /// <summary>
    /// Request to cancel a request.
    /// </summary>
    public const string CancelRequest = "CRQT";
}
