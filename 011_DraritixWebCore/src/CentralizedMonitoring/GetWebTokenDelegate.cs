using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Creates the websocket token for the current connection.
/// </summary>
/// <param name="owner">The owning global state (the single lifetime carrier).</param>
/// <param name="executionOptions">The immutable per-execution options.</param>
/// <param name="httpContext">The current HTTP context.</param>
/// <param name="cancellationToken">The cancellation token.</param>
public delegate Task<string> GetWebTokenDelegate (
    GlobalState         owner,
    ExecutionOptions    executionOptions,
    HttpContext         httpContext,
    CancellationToken   cancellationToken);
