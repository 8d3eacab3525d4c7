using Draritix.Web.Core.CentralizedMonitoring;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Context for one request to the server.
/// </summary>
public class TdsServerRequest
{
    /// <summary>
    /// The request keeps its owning server for its whole life; only the cancellation token can be
    /// replaced after construction.
    /// </summary>
    private readonly TdsServer _tdsServer;

    private readonly MonitoredSession
        _monitoredSession;

    private readonly string _requestId;
    private readonly string _action;
    private readonly string _protocol;

    /// <summary>
    /// Mutable so the token can be swapped after construction, for example when a request is linked
    /// to a different cancellation source.
    /// </summary>
    private CancellationToken _requestAborted;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="tdsServer">Instance to which this must be connected.</param>
    /// <param name="monitoredSession">Bookkeeping instance.</param>
    /// <param name="requestId">Identifier of the request within the session.</param>
    /// <param name="protocol">Text protocol to use</param>
    /// <param name="action">Action such as "BulkUpload", "SqlExecution", and/or "Logging".</param>
    /// <param name="cancellationToken">Indication of request cancellation.</param>
    public TdsServerRequest(TdsServer tdsServer, MonitoredSession monitoredSession, string requestId, string protocol, string action, CancellationToken cancellationToken)
    {
        // No argument is checked for null here; callers must pass valid values.
        _tdsServer = tdsServer;
        _monitoredSession = monitoredSession;
        _requestId = requestId;
        _action = action;
        _protocol = protocol;
        // Assigned through the property, so any later logic added to the setter also applies at
        // construction.
        RequestAborted = cancellationToken;
    }

    /// <summary>
    /// Instance to which this must be connected.
    /// </summary>
    public TdsServer TdsServer => _tdsServer;

    /// <summary>
    /// Dynamic monitoring session.
    /// </summary>
    public MonitoredSession Session => _monitoredSession;
    
    /// <summary>
    /// Request identifier.
    /// </summary>
    public string RequestId => _requestId;

    /// <summary>
    /// Action for the request.
    /// </summary>
    public string Action => _action;

    /// <summary>
    /// Protocol for the request.
    /// </summary>
    public string Protocol => _protocol;

    /// <summary>
    /// Indication of request cancellation.
    /// </summary>
    public CancellationToken RequestAborted { get => _requestAborted; set => _requestAborted = value; }
}
