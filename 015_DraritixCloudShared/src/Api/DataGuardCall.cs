using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared.Api;

/// <summary>
/// One DataGuard call in execution.
/// </summary>
public sealed class DataGuardCall
{
  /// <summary>
  /// Owner.
  /// </summary>
  public required GlobalState Owner { get; init; }

  /// <summary>
  /// Execution options.
  /// </summary>
  public required ExecutionOptions ExecutionOptions { get; init; }

  /// <summary>
  /// DataGuard URL.
  /// </summary>
  public required string Url { get; init; }

  /// <summary>
  /// Authorizer.
  /// </summary>
  public required IDataGuardAuthorizer Authorizer { get; init; }

  /// <summary>
  /// Error mapper.
  /// </summary>
  public required IDataGuardErrorMapper ErrorMapper { get; init; }
  
  /// <summary>
  /// HTTP context.
  /// </summary>
  public HttpContext? HttpContext { get; init; }

  /// <summary>
  /// Is retry allowed?
  /// </summary>
  public bool CanRetry { get; init; } = false;
  
  /// <summary>
  /// Is anonymous allowed?
  /// </summary>
  public bool AllowAnonymous { get; init; } = false;
}
