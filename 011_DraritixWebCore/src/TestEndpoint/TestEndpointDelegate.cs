using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.TestEndpoint;

/// <summary>
/// The definition of a test endpoint.
/// </summary>
/// <param name="owner">The owning global state (the single lifetime carrier).</param>
/// <param name="executionOptions">The immutable per-execution options.</param>
/// <param name="httpContext">The HTTP context.</param>
/// <param name="testResponse">The TestResponse to set.</param>
public delegate Task TestEndpointDelegate (
    GlobalState      owner,
    ExecutionOptions executionOptions,
    HttpContext      httpContext,
    TestEndpointResponse? testResponse);
