using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared.Api;

/// <summary>
/// Represents the state and essential services for a Cloud API call within the Draritix Cloud.
/// </summary>
public sealed class CloudApiCall {
  /// <summary>
  /// Required and init-only, so every call must be given the shared program state when it is
  /// created and cannot be repointed afterwards.
  /// </summary>
  public required GlobalState Owner { get; init; }

  public required ExecutionOptions ExecutionOptions { get; init; }

  /// <summary>
  /// URL of the request.
  /// </summary>
  public required string Url { get; init; }

  /// <summary>
  /// Set once per call; the access check cannot be swapped after the call is created.
  /// </summary>
  public required ICloudApiAuthorizer Authorizer { get; init; }

  /// <summary>
  /// Required, so error translation always has a mapper.
  /// </summary>
  public required ICloudApiErrorMapper ErrorMapper { get; init; }

  /// <summary>
  /// Can be used to set a response as API result.
  /// </summary>
  public HttpContext HttpContext { get; init; }

  /// <summary>
  /// Indicates if the cloud call can be retried on certain transient failures.
  /// </summary>
  public bool CanRetry { get; init; }

  /// <summary>
  /// Indicates if the cloud call can be executed without authentication.
  /// </summary>
  public bool AllowAnonymous { get; init; }
}
