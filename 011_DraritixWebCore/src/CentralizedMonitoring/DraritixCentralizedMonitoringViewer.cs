/*
 * Bridges browser WebSocket clients to a central monitoring server and relays that server's
 * monitored-request data back to them. A client first gets a single-use token from
 * RegisterClientWebSocketToken, which stores it in a registry keyed by pool identity.
 * AddClientWebSocket then wraps the upgraded socket and starts ExecuteClientWebSocket, which opens
 * and authenticates a second socket to the configured central URI. It then runs two loops:
 * ProcessHostToClientMessages fills a per-connection request cache from server pushes, and the
 * client loop consumes the token through ValidateClientWebSocketToken and serves queries through
 * GetFilteredRequests. The token registry, the socket list and one semaphore are shared by all
 * connections, and a long-running loop started in the constructor closes sockets whose last
 * message is too old.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net.WebSockets;
using System.Text.Json;

using Draritix.Basics;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Provides a centralized monitoring viewer, typically over WebSockets.
/// </summary>
public class DraritixCentralizedMonitoringViewer
    : IDraritixCentralizedMonitoringViewer
{
    /// <summary>
    /// Joins the pool identity id and the token in RegisterClientWebSocketToken and splits them
    /// again in ValidateClientWebSocketToken, so both sides must use the same character; for
    /// example, identity "p7" with token "ab12" travels as "p7:ab12".
    /// </summary>
    private const char SessionIdChannelSeparator = ':';

    /// <summary>
    /// Outer key is the pool identity id and inner key is the GUID token; each entry holds the
    /// session filter and the visibility flag frozen at registration. Entries are added when a
    /// token is registered and removed by the first validation that finds them, which makes each
    /// token usable once.
    /// </summary>
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, TokenRegistryEntry>> _clientWebSocketTokenToSessionIdAndMultiOrg = new();
    /// <summary>
    /// Holds every client socket currently being served. AddClientWebSocket adds to it, while the
    /// finally block of ExecuteClientWebSocket and the cleanup loop remove from it; these run on
    /// different threads, so a synchronized collection is used.
    /// </summary>
    private readonly SynchronizedCollection<ClientWebSocket> _monitoringSockets = [];
    /// <summary>
    /// Created with an initial and maximum count of 1, so only one GetFilteredRequests call runs at
    /// a time across all connections of this instance.
    /// </summary>
    private readonly SemaphoreSlimInstrumented _monitoredRequestSemaphoreSlim;
    private readonly DraritixCentralizedMonitoringViewerOptions _options;
    /// <summary>
    /// Ends the cleanup loop; it is either the caller's token or the process shutdown token.
    /// </summary>
    private readonly CancellationToken _cancellationToken;

    /// <summary>
    /// Shared by every serialize and deserialize call here, so messages to the client and from the
    /// central server use the same JSON settings.
    /// </summary>
    private static readonly JsonSerializerOptions _jsonSerializerOptions;

    /// <summary>
    /// Runs once per type, before the first instance is built, so the serializer options exist
    /// before any connection uses them.
    /// </summary>
    static DraritixCentralizedMonitoringViewer()
    {
        GlobalState globalState = GlobalState.ForAuto();
        ExecutionOptions executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(globalState);

        // The options are derived from an automatic global state, not from any request, so they
        // don't vary per caller.
        _jsonSerializerOptions = AspNetCoreHelper.GetDefaultJsonSerializerOptions(globalState, executionOptions);
    }

    /// <summary>
    /// Boots the server with the given options.
    /// </summary>
    /// <param name="options">Options to use.</param>
    /// <param name="shutdownToken">Token used for cancelling the listeners.</param>
    public DraritixCentralizedMonitoringViewer(
        DraritixCentralizedMonitoringViewerOptions options,
        CancellationToken shutdownToken = default)
    {
        // This state is used only to build the semaphore below.
        GlobalState globalState = GlobalState.ForAuto();
        ExecutionOptions executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(globalState);

        _options = options;
        // A default token falls back to the process shutdown token, so the cleanup loop always
        // stops with the host; CancellationToken.None equals default and takes the same fallback.
        _cancellationToken = shutdownToken != default ? shutdownToken : BaseSystemHelper.ShutdownToken;

        // Initial count 1 and maximum count 1 turn the instrumented semaphore into a
        // mutual-exclusion lock; the label and codes are passed as they stand for its
        // instrumentation.
        _monitoredRequestSemaphoreSlim = new SemaphoreSlimInstrumented(
            globalState,
            executionOptions,
            null,
            "SQL Statement Execution",
            1,
            1,
            "Monitoring.Request",
            "itgenmme072");

        // The detached scope is held by using until the constructor returns, which covers the
        // StartNew call, so the loop begins outside the caller's session scope.
        using var detachedScope = SessionScope.Detach();

        // A background maintenance loop; run it on its own detached (LongRunning) thread.
        // An unhandled exception would otherwise silently kill the loop, so any escaping exception is logged.
        _ = Task.Factory.StartNew(
                CleanUpDiedMonitoringSockets,
                CancellationToken.None,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Default)
            .Unwrap()
            .ContinueWith(
                ObserveBackgroundLoopFault,
                TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// Logs an unexpected fault of the centralized monitoring viewer's background loop; the loop is not
    /// restarted automatically.
    /// </summary>
    /// <param name="task">Task whose completion is observed.</param>
    private void ObserveBackgroundLoopFault(
        Task task)
    {
        // Builds its own state because it runs as a continuation after the constructor has
        // returned, with no caller context to reuse.
        GlobalState globalState = GlobalState.ForAuto();
        ExecutionOptions executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(globalState);

        // Called only through OnlyOnFaulted, so task.Exception is a non-null AggregateException
        // that carries the loop's exception.
        DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            $"The centralized monitoring viewer's background loop ended unexpectedly with an unhandled exception and will not restart until the process does: {task.Exception}",
            "itgencmy079",
            LoggingLevel.Warning,
            tags: LoggingTags.CentralizedMonitoringTags);
    }

    /// <inheritdoc />
    DraritixCentralizedMonitoringViewerOptions IDraritixCentralizedMonitoringViewer.Options
        => _options;

    /// <inheritdoc />
    Task<string> IDraritixCentralizedMonitoringViewer.RegisterClientWebSocketToken(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        CancellationToken cancellationToken)
        => RegisterClientWebSocketToken(globalState, executionOptions, httpContext, null, cancellationToken);

    /// <inheritdoc />
    Task<string> IDraritixCentralizedMonitoringViewer.RegisterClientWebSocketToken(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        string sessionId,
        CancellationToken cancellationToken)
        => RegisterClientWebSocketToken(globalState, executionOptions, httpContext, sessionId, cancellationToken);

    /// <summary>
    /// Registers a token for the client WebSocket.
    /// </summary>
    /// <param name="globalState">State for globals.</param>
    /// <param name="executionOptions">How to execute.</param>
    /// <param name="httpContext">Context of the incoming HTTP request.</param>
    /// <param name="sessionId">Session identifier.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Accepted request URI.</returns>
    private async Task<string> RegisterClientWebSocketToken(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        string sessionId,
        CancellationToken cancellationToken)
    {
        // The pool identity becomes both the outer registry key and the first half of the returned
        // token.
        string poolIdentityId = AspNetCoreHelper.GetPoolIdentityId(globalState, executionOptions, httpContext.User);

        // Anonymous callers are rejected before any registry entry is created.
        if (string.IsNullOrEmpty(poolIdentityId))
        {
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenmme014",
                "Can't register web socket token for an anonymous user.");
        }

        // The first registration for an identity creates its inner dictionary with concurrency
        // level 1 and capacity 1; later registrations for that identity reuse it, and concurrent
        // first calls still end up sharing the single stored instance.
        ConcurrentDictionary<string, TokenRegistryEntry> tokenToRegistryEntry = _clientWebSocketTokenToSessionIdAndMultiOrg.GetOrAdd(
            poolIdentityId,
            _ => new ConcurrentDictionary<string, TokenRegistryEntry>(1, 1));

        // Visibility is computed once here and frozen into the entry, so a later change in the
        // user's rights doesn't reach a socket that authenticates with this token.
        bool canSeeAllRequests = await CanSeeAllRequests(
            globalState,
            executionOptions,
            forceMultiOrgView: null,
            httpContext,
            cancellationToken);

        // Format "N" gives 32 hex digits without hyphens, so the token half never contains the ':'
        // separator.
        string newToken = System.Guid.NewGuid().ToString("N");

        // The GUID is new, so in practice this always adds; the entry stays until
        // ValidateClientWebSocketToken removes it.
        tokenToRegistryEntry.GetOrAdd(
            newToken,
            _ => new TokenRegistryEntry
            {
                SessionId = sessionId,
                CanSeeAllRequests = canSeeAllRequests
            });

        // The client sends this full string back as the payload of its "AUT" message; an identity
        // that itself contains ':' splits into more than two pieces there and is rejected.
        string fullToken = $"{poolIdentityId}{SessionIdChannelSeparator}{newToken}";

        return fullToken;
    }

    /// <summary>
    /// Gets what can be seen by a user.
    /// </summary>
    /// <param name="owner">State for globals.</param>
    /// <param name="executionOptions">How to execute.</param>
    /// <param name="forceMultiOrgView">Force a multi-organization view.</param>
    /// <param name="httpContext">Incoming context of the HTTP request.</param>
    /// <param name="cancellationToken">To cancel execution.</param>
    /// <returns>When true, all requests can be seen.</returns>
    public async Task<bool> CanSeeAllRequests(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool? forceMultiOrgView,
        HttpContext httpContext,
        CancellationToken cancellationToken)
    {
        // Without a configured GetCanSeeAllRequests delegate the result is false and nothing is
        // awaited; otherwise the delegate's answer is returned unchanged.
        bool canSeeAllRequests = _options.GetCanSeeAllRequests != null
            && await _options.GetCanSeeAllRequests(
                owner,
                executionOptions,
                null,
                httpContext,
                cancellationToken);

        return canSeeAllRequests;
    }

    /// <inheritdoc />
    Task IDraritixCentralizedMonitoringViewer.AddClientWebSocket(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        WebSocket webSocket,
        TaskCompletionSource<object> socketFinishedTcs)
    {
        // A null socket is rejected before a wrapper is built or any processing starts.
        if (webSocket == null)
        {
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenmme028",
                "Missing web socket to register.");
        }

        // The wrapper records the creation time and keeps socketFinishedTcs, so the cleanup loop
        // can also complete it when it closes the socket.
        ClientWebSocket clientToProductWebSocket = new(
            globalState,
            executionOptions,
            webSocket,
            httpContext,
            socketFinishedTcs,
            false,
            DateTime.UtcNow);

        // Started without awaiting. If ExecuteClientWebSocket throws before its try block (missing
        // URI, failed connect, missing token function), the finally never runs and this
        // continuation passes the exceptions to the completion source. If it throws inside the
        // try, the finally sets the result first and this TrySetException has no effect.
        _ = ExecuteClientWebSocket(
            globalState,
            executionOptions,
            httpContext,
            clientToProductWebSocket,
            socketFinishedTcs)
            .ContinueWith(
                t => socketFinishedTcs.TrySetException(t.Exception!.InnerExceptions),
                TaskContinuationOptions.OnlyOnFaulted);

        // From here on the cleanup loop scans this socket and may close it.
        _monitoringSockets.Add(clientToProductWebSocket);

        // The count is read twice, once for the message and once as the numeric value, so
        // concurrent changes can make the two differ.
        DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            $"Registered an additional monitoring web socket {clientToProductWebSocket.Uid}, bringing total to {_monitoringSockets.Count:N0}.",
            "itgenmme029",
            LoggingLevel.Debug,
            tags: LoggingTags.CentralizedMonitoringTags,
            numeric: _monitoringSockets.Count);

        // Completes at once; the caller waits on socketFinishedTcs for the lifetime of the socket.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Executes the actual processing of the client with the center.
    /// </summary>
    /// <param name="owner">State for globals.</param>
    /// <param name="executionOptions">How to execute.</param>
    /// <param name="httpContext">HTTP context of the input (needed to verify user token).</param>
    /// <param name="clientToProductWebSocket">Web socket instance to the client.</param>
    /// <param name="socketFinishedTcs">Task completion source to send message back on completion.</param>
    /// <returns>Await-able task.</returns>
    private async Task ExecuteClientWebSocket(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        ClientWebSocket clientToProductWebSocket,
        TaskCompletionSource<object> socketFinishedTcs)
    {
        // Checked before anything is opened, so a missing configuration fails without a server
        // connection.
        string centralizedMonitoringWebSocketUri = _options.CentralizedMonitoringWebSocketUri;

        if (string.IsNullOrEmpty(centralizedMonitoringWebSocketUri))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencmy005",
                "Missing centralized monitoring URI in the config.");
        }

        // This source is cancelled in the finally block, which stops the background server-message
        // loop and any pending operation that shares its token.
        CancellationTokenSource webSocketTimeoutCts = new();

        // The same token covers connecting, authenticating, both receive loops and every send for
        // this connection.
        CancellationToken cancellationToken = webSocketTimeoutCts.Token;

        // Open connection to center.

        ProductToServerSocket productToServerSocket =
            await ProductToServerSocket.New(owner, executionOptions, centralizedMonitoringWebSocketUri, cancellationToken);

        // Get a token from the product.

        if (_options.GetWebSocketToken == null)
        {
            // The central server socket is already open at this point and this throw comes before
            // the try block.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencmy021",
                "Missing get web token function.");
        }

        // The token is fetched for each connection from the HTTP context of the upgrade request
        // and is sent to the central server in the "AUTH" request.
        string webSocketAuthorizationToken = await _options.GetWebSocketToken(owner, executionOptions, httpContext, cancellationToken);

        // Authentication

        ProductToServerWebSocketRequest productToServerWebSocketRequest = new(
            owner,
            executionOptions,
            "AUTH",
            webSocketAuthorizationToken);

        // "AUTH" is sent before the background receiver starts, so it is the first request the
        // central server gets on this socket.
        await productToServerSocket.SendAsync(
            owner,
            executionOptions,
            productToServerWebSocketRequest,
            cancellationToken);

        // One cache per connection: only ProcessHostToClientMessages writes to it and only
        // GetFilteredRequests reads from it, so connections never see each other's caches.
        ConnectionSubscription monitoredRequestsCache = new();

        // Process host-to-client messages in the background.

        _ = ProcessHostToClientMessages(
            owner,
            executionOptions,
            httpContext,
            productToServerSocket,
            clientToProductWebSocket,
            monitoredRequestsCache,
            cancellationToken);

        // Process client-to-host messages in the loop.

        try
        {
            // The loop ends when the client socket stops yielding messages or the token is
            // cancelled, and the finally block then closes both sockets.
            await foreach (
                ClientWebSocketRequest clientWebSocketRequest in
                    clientToProductWebSocket.ReceiveAsync(owner, executionOptions, cancellationToken))
            {
                // Any message, whatever its type, counts as a sign of life for the cleanup loop's
                // ThresholdMonitoringSocketHasDiedSec check.
                clientToProductWebSocket.LastCommunicationUtc = DateTime.UtcNow;

                // Timeout is done from the other side / sender over there.

                if (clientWebSocketRequest != null)
                {
                    // True when the first switch fully handles the message; false sends it on to
                    // the authentication and command dispatch below.
                    bool first;

                    switch (clientWebSocketRequest.Type)
                    {
                        // Echo is answered even before the socket is authenticated.
                        case "ECH":
                            // Simple echo service.

                            string clientMessage = clientWebSocketRequest.Payload;

                            ClientWebSocketResponse serverEchoResponse = new(
                                "ECH",
                                clientMessage);

                            // The payload comes back unchanged under the same "ECH" type.
                            await clientToProductWebSocket.SendAsync(
                                owner,
                                executionOptions,
                                serverEchoResponse,
                                cancellationToken);

                            first = true;
                            break;

                        // Ping only refreshes the timestamp, which was already set above, and gets
                        // no reply.
                        case "PNG":
                            // Pingback.

                            clientToProductWebSocket.LastCommunicationUtc = DateTime.UtcNow;

                            first = true;
                            break;

                        // Every type other than "ECH" and "PNG" is logged here at Debug, including
                        // "AUT" and the commands below, and then handled by the second stage.
                        default:
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Unhandled message type '{clientWebSocketRequest.Type}'.",
                                "itgencmy024",
                                LoggingLevel.Debug,
                                tags: LoggingTags.CentralizedMonitoringTags);

                            first = false;
                            break;
                    }

                    // Only messages the first switch didn't handle reach the second stage.
                    if (!first)
                    {
                        // Before authentication, only "AUT" is accepted.
                        if (!clientToProductWebSocket.IsAuthenticated)
                        {
                            if (clientWebSocketRequest.Type == "AUT")
                            {
                                // Validation removes the token from the registry, so replaying the
                                // same payload later fails; on success it supplies the identity,
                                // visibility flag and session filter.
                                if (ValidateClientWebSocketToken(
                                        owner,
                                        executionOptions,
                                        clientWebSocketRequest?.Payload,
                                        out string newUserName,
                                        out bool canSeeAllRequests,
                                        out string sessionIdFilter))
                                {
                                    // These four values then drive every later query:
                                    // SessionIdFilter and CanSeeAllRequests go straight into
                                    // GetFilteredRequests.
                                    clientToProductWebSocket.IsAuthenticated = true;
                                    clientToProductWebSocket.UserName = newUserName;
                                    clientToProductWebSocket.CanSeeAllRequests = canSeeAllRequests;
                                    clientToProductWebSocket.SessionIdFilter = sessionIdFilter;

                                    // "AUT" with no payload tells the client it has been accepted.
                                    ClientWebSocketResponse clientWebSocketResponse = new(
                                        "AUT",
                                        null);

                                    await clientToProductWebSocket.SendAsync(
                                        owner,
                                        executionOptions,
                                        clientWebSocketResponse,
                                        cancellationToken);

                                    // Initial content, fill with all the content received.

                                    ProductToServerWebSocketRequest monitoredRequestsInitializationRequest =
                                        new(
                                            owner,
                                            executionOptions,
                                            "IRQS",
                                            null);

                                    // Asks the central server for its initial request set; the
                                    // "IRQS" reply is handled in ProcessHostToClientMessages,
                                    // which refills the cache and forwards the set to the client
                                    // as "URQ".
                                    await productToServerSocket.SendAsync(
                                        owner,
                                        executionOptions,
                                        monitoredRequestsInitializationRequest,
                                        cancellationToken);
                                }
                                else
                                {
                                    // A failed attempt clears the identity and visibility and
                                    // keeps the connection open, so the client can retry with
                                    // another token.
                                    clientToProductWebSocket.IsAuthenticated = false;
                                    clientToProductWebSocket.UserName = null;
                                    clientToProductWebSocket.CanSeeAllRequests = false;

                                    // "AFL" tells the client that authentication failed.
                                    ClientWebSocketResponse clientWebSocketResponse = new(
                                        "AFL",
                                        "You need to authenticate first.");

                                    await clientToProductWebSocket.SendAsync(
                                        owner,
                                        executionOptions,
                                        clientWebSocketResponse,
                                        cancellationToken);
                                }
                            }
                            else
                            {
                                // Any other type before authentication is logged, rejected with
                                // "AFL", and the connection stays open.
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Invalid message type '{clientWebSocketRequest.Type}'.",
                                    "itgencmy045",
                                    tags: LoggingTags.CentralizedMonitoringTags);

                                ClientWebSocketResponse clientWebSocketResponse = new(
                                    "AFL",
                                    "Authentication required.");

                                await clientToProductWebSocket.SendAsync(
                                    owner,
                                    executionOptions,
                                    clientWebSocketResponse,
                                    cancellationToken);
                            }
                        }
                        else if (clientToProductWebSocket.SignedUp)
                        {
                            // Reached only for an authenticated socket whose SignedUp is true; an
                            // authenticated socket with SignedUp false gets no reply to its
                            // commands.
                            switch (clientWebSocketRequest.Type)
                            {
                                // The socket's CanSeeAllRequests value is passed as
                                // forceMultiOrgView, so a socket without a session filter and
                                // without that flag receives an empty array.
                                case "ART":
                                    // All requests.

                                    MonitoredRequest[] filteredRequests =
                                        await GetFilteredRequests(
                                            owner,
                                            executionOptions,
                                            clientToProductWebSocket.SessionIdFilter,
                                            clientToProductWebSocket.CanSeeAllRequests,
                                            monitoredRequestsCache,
                                            cancellationToken);

                                    // Remove all the phases.

                                    MonitoredRequest[] filteredRequestsWithoutPhases =
                                        await Task.WhenAll(filteredRequests.Select(r =>
                                            r.CloneWithoutPhases(owner, executionOptions)));

                                    // Declaring the type as IEnumerable of MonitoredRequest makes
                                    // the serializer use that declared type for the phase-free
                                    // clones.
                                    string serializedAllRequests = JsonSerializer.Serialize(
                                        filteredRequestsWithoutPhases,
                                        typeof(IEnumerable<MonitoredRequest>),
                                        _jsonSerializerOptions);

                                    // The whole list goes back in a single "ART" message; with
                                    // nothing visible the payload is "[]".
                                    ClientWebSocketResponse allMonitoredRequestsRsp =
                                        new(
                                            "ART",
                                            serializedAllRequests);

                                    // The reply is sent on the client socket that asked for it.
                                    await clientToProductWebSocket.SendAsync(
                                        owner,
                                        executionOptions,
                                        allMonitoredRequestsRsp,
                                        cancellationToken);

                                    break;

                                // "REQ" returns one request with its phases, unlike "ART", which
                                // strips them.
                                case "REQ":
                                    // One request.

                                    string? requestId = clientWebSocketRequest.Payload;

                                    // An empty id is ignored and nothing is sent back.
                                    if (string.IsNullOrEmpty(requestId))
                                    {
                                        break;
                                    }

                                    // Lookup runs over the same visibility-filtered snapshot as
                                    // "ART", so only visible requests can match.
                                    MonitoredRequest[] monitoredRequests =
                                        await GetFilteredRequests(
                                            owner,
                                            executionOptions,
                                            clientToProductWebSocket.SessionIdFilter,
                                            clientToProductWebSocket.CanSeeAllRequests,
                                            monitoredRequestsCache,
                                            cancellationToken);

                                    // An id that isn't visible, or isn't cached, gives null.
                                    MonitoredRequest? monitoredRequest =
                                        monitoredRequests.FirstOrDefault(b => b.RequestId == requestId);

                                    // A null request serializes to the JSON literal null, so the
                                    // client gets "REQ" with payload "null" instead of an error.
                                    string serializedOneRequest = JsonSerializer.Serialize(
                                        monitoredRequest,
                                        typeof(MonitoredRequest),
                                        _jsonSerializerOptions);

                                    ClientWebSocketResponse oneMonitoredRequestRsp =
                                        new(
                                            "REQ",
                                            serializedOneRequest);

                                    await clientToProductWebSocket.SendAsync(
                                        owner,
                                        executionOptions,
                                        oneMonitoredRequestRsp,
                                        cancellationToken);

                                    break;

                                // "CRQ" is forwarded to the central server as "CRQT" carrying a
                                // serialized CancelRequestRequest, and the client gets no reply.
                                case "CRQ":
                                    // Cancel a request.

                                    string? requestIdToCancel = clientWebSocketRequest.Payload;

                                    // An empty id is dropped without forwarding anything.
                                    if (string.IsNullOrEmpty(requestIdToCancel))
                                    {
                                        break;
                                    }

                                    CancelRequestRequest serverRequest = new()
                                    {
                                        RequestId = requestIdToCancel
                                    };

                                    // The shared options keep the cancel body consistent with the
                                    // other JSON sent to the server.
                                    string serializedRequest = JsonSerializer.Serialize(serverRequest, _jsonSerializerOptions);

                                    // Broadcast cancel on managed hosts.

                                    await productToServerSocket.SendAsync(
                                        owner,
                                        executionOptions,
                                        new ProductToServerWebSocketRequest(
                                            owner,
                                            executionOptions,
                                            "CRQT",
                                            serializedRequest),
                                        cancellationToken);

                                    break;

                                // Unknown commands from an authenticated socket are logged and
                                // answered with "ERR", which echoes the type.
                                default:

                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Invalid message type '{clientWebSocketRequest.Type}'.",
                                        "itgencmy046",
                                        tags: LoggingTags.CentralizedMonitoringTags);

                                    // The connection stays open after the error reply.
                                    ClientWebSocketResponse clientWebSocketResponse = new(
                                        "ERR",
                                        $"Invalid request of type '{clientWebSocketRequest.Type}'.");

                                    await clientToProductWebSocket.SendAsync(
                                        owner,
                                        executionOptions,
                                        clientWebSocketResponse,
                                        cancellationToken);

                                    break;
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            // Close the incoming web socket.

            await webSocketTimeoutCts.CancelAsync();

            // Each close has its own try, so a failure closing one socket is logged and doesn't
            // stop the second close or the removal and signalling below.
            try
            {
                // CancellationToken.None is used because the connection's token was cancelled just
                // above and would abort the close handshake.
                if (clientToProductWebSocket.State != WebSocketState.Closed)
                {
                    await clientToProductWebSocket.CloseAsync(
                        WebSocketCloseStatus.NormalClosure,
                        null,
                        CancellationToken.None);
                }
            }
            catch (Exception ex)
            {
                // No need to properly dispose.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Exception when closing client to product web socket {clientToProductWebSocket.Uid}: {ex.ToStringWithData(owner, executionOptions)}",
                    "itgenmme060",
                    tags: LoggingTags.CentralizedMonitoringTags);
            }

            // And close the other one.

            try
            {
                // The central server socket is closed the same way, after the background
                // receiver's token has already been cancelled.
                if (productToServerSocket.State != WebSocketState.Closed)
                {
                    await productToServerSocket.CloseAsync(
                        WebSocketCloseStatus.NormalClosure,
                        null,
                        CancellationToken.None);
                }
            }
            catch (Exception ex)
            {
                // No need to properly dispose.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Exception when closing product to server web socket {productToServerSocket.Uid}: {ex.ToStringWithData(owner, executionOptions)}",
                    "itgenmme061",
                    tags: LoggingTags.CentralizedMonitoringTags);
            }

            // TrySetResult has no effect if the cleanup loop already completed the source, and
            // removing a socket the loop already removed is harmless.
            _monitoringSockets.Remove(clientToProductWebSocket);
            socketFinishedTcs.TrySetResult(null);
        }
    }

    /// <summary>
    /// Process an incoming request from the host (push).
    /// </summary>
    /// <param name="owner">State for globals.</param>
    /// <param name="executionOptions">How to execute.</param>
    /// <param name="productToServerSocket">Web socket to receive from.</param>
    /// <param name="clientToProductSocket">Web socket to send to.</param>
    /// <param name="receivedMonitoredRequestsCache">Requests subscribed to.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <param name="httpContext">Context of the incoming HTTP request.</param>
    /// <returns>Await-able task.</returns>
    private async Task ProcessHostToClientMessages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        ProductToServerSocket productToServerSocket,
        ClientWebSocket clientToProductSocket,
        ConnectionSubscription receivedMonitoredRequestsCache,
        CancellationToken cancellationToken)
    {
        // Runs until the connection's token is cancelled in the finally block of
        // ExecuteClientWebSocket or the server socket stops yielding messages.
        await foreach (
            ProductToServerWebSocketResponse productToServerWebSocketResponse in
                productToServerSocket.ReceiveAsync(owner, executionOptions, cancellationToken))
        {
            // The message's Uid becomes the reference on every log line for this message, so the
            // log lines of one batch can be matched.
            string sequenceRef = productToServerWebSocketResponse.Uid.ToString();
            string payload = productToServerWebSocketResponse.Payload;

            switch (productToServerWebSocketResponse.Type)
            {
                // Echo replies from the server are accepted and nothing is done with them.
                case "ECH":
                    // Echo

                    if (!string.IsNullOrEmpty(payload))
                    {
                        // Content not processed.
                    }

                    break;

                // The server's reply to "AUTH" arrives as "AUT" with payload "true" on success;
                // the loop continues either way.
                case "AUT":
                    // Authentication

                    bool authenticationSuccessful = payload == "true";

                    break;

                // The cache is cleared before the payload is checked, so an empty or null payload
                // leaves the connection with no cached requests.
                case "IRQS":
                    // Initial set of requests

                    receivedMonitoredRequestsCache.ByRequestId.Clear();

                    if (string.IsNullOrEmpty(payload))
                    {
                        break;
                    }

                    // A payload of "null" deserializes to null and ends the case with the cache
                    // empty and nothing sent; "[]" gives an empty array and still sends "URQ" with
                    // "[]".
                    MonitoredRequest[]? requests =
                        JsonSerializer.Deserialize<MonitoredRequest[]>(payload, _jsonSerializerOptions);

                    if (requests == null)
                    {
                        break;
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Process {requests.Length:N0} initializations.",
                        "itgencmy052",
                        LoggingLevel.Debug,
                        numeric: requests.Length,
                        reference: sequenceRef,
                        tags: LoggingTags.CentralizedMonitoringTags);

                    foreach (MonitoredRequest request in requests)
                    {
                        // Entries without an id stay out of the cache but are still part of the
                        // array forwarded below.
                        if (string.IsNullOrEmpty(request.RequestId))
                        {
                            continue;
                        }

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Process initialization of {request.RequestId} of {request.User} / {request.UserEmailAddress}.",
                            "itgencmy053",
                            LoggingLevel.Debug,
                            reference: sequenceRef,
                            tags: LoggingTags.CentralizedMonitoringTags);

                        // The indexer overwrites, so when two entries share an id the later one in
                        // the array is kept.
                        receivedMonitoredRequestsCache.ByRequestId[request.RequestId] = request;
                    }

                    {
                        // The deserialized array is forwarded whole, phases included, under the
                        // same "URQ" type the client also receives for incremental updates.
                        string requestSerialized = JsonSerializer.Serialize(
                            requests,
                            typeof(IEnumerable<MonitoredRequest>),
                            _jsonSerializerOptions);

                        // Forwarded only while SignedUp is true; the cache is refilled either way.
                        if (clientToProductSocket.SignedUp)
                        {
                            await clientToProductSocket.SendAsync(
                                owner,
                                executionOptions,
                                new ClientWebSocketResponse(
                                    "URQ",
                                    requestSerialized),
                                cancellationToken);
                        }
                    }

                    break;

                // Applies a batch of incremental updates to the cache and forwards phase-free
                // copies of new or changed requests.
                case "URQ":
                    // Request update.

                    if (string.IsNullOrEmpty(payload))
                    {
                        break;
                    }

                    MonitoredRequestUpdate[]? updates =
                        JsonSerializer.Deserialize<MonitoredRequestUpdate[]>(payload, _jsonSerializerOptions);

                    if (updates == null)
                    {
                        break;
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Process {updates.Length:N0} updates.",
                        "itgencmy051",
                        LoggingLevel.Debug,
                        numeric: updates.Length,
                        reference: sequenceRef,
                        tags: LoggingTags.CentralizedMonitoringTags);

                    // Collects phase-free clones of the requests from "RN" and "RU" updates only.
                    List<MonitoredRequest> cloned = [];

                    foreach (MonitoredRequestUpdate update in updates)
                    {
                        // An update with a null Request is skipped before the type switch, so a
                        // "PH" update also needs a non-null Request to be applied.
                        MonitoredRequest? clonedRequest = update.Request;

                        if (clonedRequest == null)
                        {
                            continue;
                        }

                        bool startedUpdate;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Process update {update.Type} on {clonedRequest.RequestId} for {clonedRequest.User} / {clonedRequest.UserEmailAddress}",
                            "itgencmy050",
                            LoggingLevel.Debug,
                            reference: sequenceRef,
                            id: update.WebSocketRequestUid,
                            tags: LoggingTags.CentralizedMonitoringTags);

                        // "RN" and "RU" both upsert the whole request by id; "PH" appends a phase
                        // to a cached request.
                        switch (update.Type)
                        {
                            case "RN":
                                // New
                                if (clonedRequest != null && !string.IsNullOrEmpty(clonedRequest.RequestId))
                                {
                                    receivedMonitoredRequestsCache.ByRequestId[clonedRequest.RequestId] = clonedRequest;
                                }

                                startedUpdate = true;
                                break;

                            case "RU":
                                // Update
                                if (clonedRequest != null && !string.IsNullOrEmpty(clonedRequest.RequestId))
                                {
                                    receivedMonitoredRequestsCache.ByRequestId[clonedRequest.RequestId] = clonedRequest;
                                }

                                startedUpdate = true;
                                break;

                            // The phase goes onto the cached request found by update.RequestId;
                            // the out argument replaces clonedRequest with that cached instance,
                            // and a miss leaves it null.
                            case "PH":
                                // New phase
                                if (update.RequestPhase != null && !string.IsNullOrEmpty(update.RequestId))
                                {
                                    if (receivedMonitoredRequestsCache.ByRequestId.TryGetValue(
                                            update.RequestId,
                                            out clonedRequest))
                                    {
                                        clonedRequest.AddPhase(owner, executionOptions, update.RequestPhase);
                                    }
                                }

                                // Phase-only changes update the cache but aren't forwarded to the
                                // client.
                                startedUpdate = false;
                                break;

                            // Unknown update types are logged as warnings and skipped; the rest of
                            // the batch still applies.
                            default:
                                startedUpdate = false;

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Failed updating requests with unknown type '{update.Type}'.",
                                    "itgencmy044",
                                    LoggingLevel.Warning,
                                    reference: sequenceRef,
                                    id: update.WebSocketRequestUid,
                                    tags: LoggingTags.CentralizedMonitoringTags);

                                break;
                        }

                        // For example, a batch of one "RN", one "PH" and one "RU" forwards two
                        // clones, in the order they arrived.
                        if (startedUpdate && clonedRequest != null)
                        {
                            MonitoredRequest clonedRequestForClient =
                                await clonedRequest.CloneWithoutPhases(owner, executionOptions);

                            cloned.Add(clonedRequestForClient);
                        }
                    }

                    {
                        // Serialized even when nothing qualified, so a batch of only "PH" updates
                        // sends "URQ" with "[]".
                        string requestSerialized = JsonSerializer.Serialize(
                            cloned,
                            typeof(IEnumerable<MonitoredRequest>),
                            _jsonSerializerOptions);

                        if (clientToProductSocket.SignedUp)
                        {
                            await clientToProductSocket.SendAsync(
                                owner,
                                executionOptions,
                                new ClientWebSocketResponse(
                                    "URQ",
                                    requestSerialized),
                                cancellationToken);
                        }
                    }

                    break;

                // An unknown server message type throws out of this method, which ends the
                // relaying of server messages for this connection.
                default:
                    // Unknown message

                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgencmy010",
                        $"Unexpected message response type '{productToServerWebSocketResponse.Type}'.",
                        parameter1: sequenceRef);
            }
        }
    }

    /// <summary>
    /// Retrieve subscribed requests, optionally filtered by session id.
    /// </summary>
    /// <param name="owner">State for globals.</param>
    /// <param name="executionOptions">How to execute.</param>
    /// <param name="sessionIdFilter">Filter on the requests.</param>
    /// <param name="forceMultiOrgView">Force multi organization view.</param>
    /// <param name="receivedMonitoredRequestsCache">To filter for.</param>
    /// <param name="cancellationToken">To cancel the operation.</param>
    /// <returns>Subscribed requests.</returns>
    private async Task<MonitoredRequest[]> GetFilteredRequests(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? sessionIdFilter,
        bool? forceMultiOrgView,
        ConnectionSubscription receivedMonitoredRequestsCache,
        CancellationToken cancellationToken)
    {
        // WaitAsync is outside the try, so a cancelled wait throws without the Release below ever
        // running.
        await _monitoredRequestSemaphoreSlim.WaitAsync(owner, executionOptions, cancellationToken, "itgenmme070");

        try
        {
            // ConcurrentDictionary.Values returns a point-in-time copy, so the filtering below
            // isn't affected by concurrent cache writes.
            IEnumerable<MonitoredRequest> unfilteredRequests = receivedMonitoredRequestsCache.ByRequestId.Values;

            // With a filter "s1", only requests whose SessionId is "s1" are returned, whatever the
            // flag; with no filter, a true flag returns everything and false or null returns
            // nothing.
            if (!string.IsNullOrEmpty(sessionIdFilter))
            {
                // Filter restricted session.

                return unfilteredRequests
                        .Where(b => b.SessionId == sessionIdFilter)
                        .ToArray();
            }
            else if (forceMultiOrgView != true)
            {
                // Restricted user without a session: nothing visible.
                return [];
            }
            else
            {
                // No additional filtering.
                return unfilteredRequests.ToArray();
            }
        }
        finally
        {
            // Released in finally, so a throw during filtering still frees the lock for other
            // connections.
            _monitoredRequestSemaphoreSlim.Release(owner, executionOptions, "itgenmme071");
        }
    }

    /// <summary>
    /// Validates the token of a client.
    /// </summary>
    /// <param name="owner">State for globals.</param>
    /// <param name="executionOptions">How to execute.</param>
    /// <param name="tokenPayload">Token to validate.</param>
    /// <param name="userName">User name from the session.</param>
    /// <param name="canSeeAllRequests">When true all http requests will be shown.</param>
    /// <param name="sessionIdFilter">Type of session id to use for filtering.</param>
    /// <returns>When true, token is valid.</returns>
    private bool ValidateClientWebSocketToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? tokenPayload,
        out string? userName,
        out bool canSeeAllRequests,
        out string? sessionIdFilter)
    {
        // A null or empty payload fails without logging and leaves every out value null or false.
        if (string.IsNullOrEmpty(tokenPayload))
        {
            userName = null;
            canSeeAllRequests = false;
            sessionIdFilter = null;
            return false;
        }

        // "p7:ab12" splits into two pieces and proceeds; "p7" (one piece) and "a:b:c" (three
        // pieces) are rejected.
        string[] tokenPieces = tokenPayload.Split(SessionIdChannelSeparator);

        if (tokenPieces.Length != 2)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Could not split token on '{SessionIdChannelSeparator}' into exactly two parts.",
                "itgencmy047",
                tags: LoggingTags.CentralizedMonitoringTags);

            userName = null;
            canSeeAllRequests = false;
            sessionIdFilter = null;
            return false;
        }

        // userName is assigned from the first piece before the registry lookup, so it stays set
        // even on the failure paths below.
        userName = tokenPieces[0];
        string actualWebSocketToken = tokenPieces[1];

        // The identity half selects the inner dictionary written by RegisterClientWebSocketToken.
        if (_clientWebSocketTokenToSessionIdAndMultiOrg.TryGetValue(userName, out ConcurrentDictionary<string, TokenRegistryEntry>? tokenToRegistryEntry))
        {
            // TryRemove both checks and consumes the token, so if two "AUT" messages race with the
            // same token, only one succeeds.
            if (tokenToRegistryEntry.TryRemove(actualWebSocketToken, out TokenRegistryEntry? tokenRegistryEntry))
            {
                canSeeAllRequests = tokenRegistryEntry.CanSeeAllRequests;
                sessionIdFilter = tokenRegistryEntry.SessionId;
                return true;
            }
            else
            {
                // The identity is known, but this token was never issued or was already used.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No valid webhook token for user '{userName}'.",
                    "itgencmy048",
                    tags: LoggingTags.CentralizedMonitoringTags);

                canSeeAllRequests = false;
                sessionIdFilter = null;
                return false;
            }
        }
        else
        {
            // No token was ever registered for this identity, for example when its first half was
            // altered.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No registered webhook token for user '{userName}'.",
                "itgencmy049",
                tags: LoggingTags.CentralizedMonitoringTags);

            canSeeAllRequests = false;
            sessionIdFilter = null;
            return false;
        }
    }

    /// <summary>
    /// Periodically closes monitoring sockets that have died.
    /// </summary>
    /// <returns>Awaitable task.</returns>
    private async Task CleanUpDiedMonitoringSockets()
    {
        // Clears the ambient activity on this long-running thread, so the loop's traces aren't
        // tied to whatever activity was current when the instance was built.
        Activity.Current = null;

        GlobalState owner = GlobalState.ForAuto();
        ExecutionOptions executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Start maintenance of died monitoring web sockets.",
            "itgencmy037",
            LoggingLevel.Debug,
            tags: LoggingTags.CentralizedMonitoringTags);

        // Incremented after each delay that returns a non-zero value, reset to zero otherwise, and
        // passed back into the next delay call.
        int consecutiveSleeps = 0;

        // Checked once per pass; cancellation during the delay exits earlier through the catch
        // below.
        while (!_cancellationToken.IsCancellationRequested)
        {
            // Every X seconds, the system will check if the monitoring sockets that have stopped pongbacking.

            try
            {
                // The configured interval is in seconds and the delay takes milliseconds, so 30
                // becomes 30000.0.
                double msDone =
                    await Draritix.Data.ThreadUtility.Delay(
                        owner,
                        executionOptions,
                        null,
                        _options.RunIntervalCleanUpDiedMonitoringSocketsSec * 1000.0,
                        _cancellationToken,
                        "itgencmy038",
                        "maintenance sockets monitoring",
                        null,
                        null,
                        consecutiveSleeps: consecutiveSleeps,
                        tags: LoggingTags.CentralizedMonitoringTags);

                // Only the returned value decides whether the counter grows or resets.
                if (msDone != 0.0d)
                {
                    consecutiveSleeps++;
                }
                else
                {
                    consecutiveSleeps = 0;
                }
            }
            catch (OperationCanceledException) when (_cancellationToken.IsCancellationRequested)
            {
                // End of loop since the host is closing.
                break;
            }

            try
            {
                // With a threshold of 120, any socket whose last message is older than now minus
                // 120 seconds counts as dead.
                DateTime dateTooOldUtc = DateTime.UtcNow.AddSeconds(-1 * _options.ThresholdMonitoringSocketHasDiedSec);

                // An empty list skips both the log line and the scan.
                if (_monitoringSockets.Any())
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Attempting to close died web sockets not heart of since {dateTooOldUtc}. Total number of registered monitoring sockets: {_monitoringSockets.Count:N0}.",
                        "itgencmy039",
                        LoggingLevel.Debug,
                        numeric: _monitoringSockets.Count,
                        tags: LoggingTags.CentralizedMonitoringTags);

                    // Iterating a ToArray copy lets sockets be removed inside the loop without
                    // changing the collection being enumerated.
                    foreach (ClientWebSocket monitoringSocket in _monitoringSockets.ToArray())
                    {
                        // A socket is closed when it has been silent past the threshold or is
                        // already Closed or Aborted; a client that keeps sending "PNG" or any
                        // other message stays alive.
                        if (
                            monitoringSocket.LastCommunicationUtc < dateTooOldUtc
                            || monitoringSocket.State == WebSocketState.Closed
                            || monitoringSocket.State == WebSocketState.Aborted)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Closing the died monitoring socket from which the last pingback was received at {monitoringSocket.LastCommunicationUtc} (UTC) and created at {monitoringSocket.CreationUtc}.",
                                "itgencmy040",
                                LoggingLevel.Debug,
                                tags: LoggingTags.CentralizedMonitoringTags);

                            try
                            {
                                // CancellationToken.None lets the close finish even while the host
                                // is shutting down.
                                await monitoringSocket.CloseAsync(
                                    WebSocketCloseStatus.NormalClosure,
                                    null,
                                    CancellationToken.None);
                            }
                            catch (Exception ex)
                            {
                                // A failed close is only logged, so the socket is still signalled
                                // and removed below.
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Error closing died web monitoring socket. Exception: {ex.ToStringWithData(owner, executionOptions)}",
                                    "itgencmy041",
                                    tags: LoggingTags.CentralizedMonitoringTags);
                            }

                            // Completing the source lets whoever waits on the socket's lifetime
                            // return; TrySetResult and Remove both tolerate the finally block of
                            // ExecuteClientWebSocket doing the same.
                            monitoringSocket.SocketFinishedTcs?.TrySetResult(null);
                            _monitoringSockets.Remove(monitoringSocket);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error in a sweep is logged and handed to the error handler, and the loop
                // continues with the next interval; only cancellation of the delay ends it.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Error in handling closing died web sockets. Exception: {ex}",
                    "itgencmy042",
                    tags: LoggingTags.CentralizedMonitoringTags);

                Draritix.Data.Error.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    null,
                    ex);
            }
        }

        // Reached after a cancelled delay or when the token is found cancelled at the top of the
        // loop.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"The maintenance of died monitoring web sockets has ended since the host is stopping.",
            "itgencmy080",
            LoggingLevel.Debug,
            tags: LoggingTags.CentralizedMonitoringTags);
    }

    /// <summary>
    /// Registry entry for a token.
    /// </summary>
    private class TokenRegistryEntry
    {
        /// <summary>
        /// When true, all requests can be seen.
        /// </summary>
        public bool CanSeeAllRequests { get; set; }

        /// <summary>
        /// Identifier of the session.
        /// </summary>
        public string? SessionId { get; set; }
    }

    /// <summary>
    /// Registry for the requests a client is subscribed to.
    /// </summary>
    private class ConnectionSubscription
    {
        /// <summary>
        /// Requests registered for receiving updates.
        /// </summary>
        public ConcurrentDictionary<string, MonitoredRequest> ByRequestId { get; } = new();
    }
}
