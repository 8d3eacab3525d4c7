using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Decides whether the current request may watch activity beyond its own.
/// </summary>
/// <param name="owner">The owning global state (the single lifetime carrier).</param>
/// <param name="executionOptions">The immutable per-execution options.</param>
/// <param name="forceMultiOrgView">Whether full information has been forced requested.</param>
/// <param name="httpContext">The current HTTP context.</param>
/// <param name="cancellationToken">The cancellation token.</param>
public delegate Task<bool> GetCanSeeAllRequestsDelegate (
    GlobalState         owner,
    ExecutionOptions    executionOptions,
    bool?               forceMultiOrgView,
    HttpContext         httpContext,
    CancellationToken   cancellationToken);
