using System;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// A request that is being handled now.
/// </summary>
/// <param name="StartedUtc">When the handling started (UTC).</param>
/// <param name="Path">The path of the request.</param>
/// <param name="RequestId">The identifier of the request.</param>
public sealed record InFlightRequest(DateTime StartedUtc, string Path, string RequestId);
