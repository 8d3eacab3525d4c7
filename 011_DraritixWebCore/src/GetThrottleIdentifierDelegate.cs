using Draritix.Basics;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core;

/// <summary>
/// Delegate definition to obtain the identification for rate throttling.
/// </summary>
/// Some checks depend on the IP address, the URL and the method.
public delegate Task<(Boolean showMaintenance, String? ipAddress, Int32? port, String? url, String? method)>
  GetThrottleIdentifierDelegate(
    GlobalState owner,
    ExecutionOptions executionOptions,
    HttpContext httpContext);
