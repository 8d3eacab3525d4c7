using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using System.Net.WebSockets;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Admin-only monitoring viewing to allow for centralized viewing of Centralized Monitoring related information.
/// </summary>
public interface IDraritixCentralizedMonitoringViewer
{
    /// <summary>
    /// The options of this viewer.
    /// </summary>
    DraritixCentralizedMonitoringViewerOptions Options { get; }

    /// <summary>
    /// Registers a token for an client websocket.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The HTTP context of the client.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The token to use while registering the client websocket.</returns>
    Task<string> RegisterClientWebSocketToken(GlobalState         owner,
                                              ExecutionOptions    executionOptions,
                                              HttpContext         httpContext,
                                              CancellationToken   cancellationToken);

    /// <summary>
    /// Registers a token for an client websocket.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The HTTP context of the client.</param>
    /// <param name="sessionId">Session ID to that this is restricted to.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The token to use while registering the client websocket.</returns>
    Task<string> RegisterClientWebSocketToken(GlobalState       owner,
                                              ExecutionOptions  executionOptions,
                                              HttpContext       httpContext,
                                              string            sessionId,
                                              CancellationToken cancellationToken);

    /// <summary>
    /// Adds a client websocket.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The HTTP context of the client.</param>
    /// <param name="webSocket">The client WebSocket.</param>
    /// <param name="socketFinishedTcs">The TaskCompletionSource to help when the client is ready.</param>
    /// <returns>A task to wait upon.</returns>
    Task AddClientWebSocket(GlobalState               owner,
                            ExecutionOptions          executionOptions,
                            HttpContext               httpContext,
                            WebSocket                 webSocket,
                            TaskCompletionSource<object?> socketFinishedTcs);

    /// <summary>
    /// Determines if the current connection is allowed to see information about other users.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="forceMultiOrgView">Whether to show full information even in multi-org setting, overriding default.</param>
    /// <param name="httpContext">The HTTP context of the client.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>True if allowed to see information about other users, false otherwise.</returns>
    Task<bool> CanSeeAllRequests(GlobalState      owner,
                                 ExecutionOptions executionOptions,
                                 bool?            forceMultiOrgView,
                                 HttpContext      httpContext,
                                 CancellationToken cancellationToken);
}
