using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Draritix.Data;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core;

/// <summary>
/// ASP.NET Core state helper allowing to customize the session identifier e.g. via a custom HTTP header and Bearer token.
/// </summary>
/// <remarks>Each time the session ID changes, a new session is treated.</remarks>
public sealed class AspNetCoreCustomStateHelper
  : AspNetCoreStateHelperBase
{
  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="httpContextAccessor">To access the context.</param>
  /// <param name="customSessionIdResolver">Supplies the customer session ID.</param>
  /// <param name="onSessionStart">Handler for start of session.</param>
  /// <param name="onSessionEnd">Handler for end of session.</param>
  /// <param name="onValidateSessionInUse">Handler for testing session expiration based on HTTP requests.</param>
  /// <param name="sessionExpirationTimeSeconds">Time needed for sessions to expire; reset on each interaction. <c>Null</c> or zero (0) to disable.</param>
  /// <param name="setValidator">Call back to allow setting IDbConnectionValidator for current connection.</param>
  /// <param name="sessionAvailability">Optional resolver for whether a session is available for the current request.
  /// Returning <c>false</c> indicates no session is available for the current HTTP context.
  /// When <c>null</c>, a session is always considered available. Default <c>null</c>.</param>
  public AspNetCoreCustomStateHelper(
    IHttpContextAccessor httpContextAccessor,
    Func<GlobalState, ExecutionOptions, String> customSessionIdResolver,
    Action<GlobalState, ExecutionOptions, String, Guid, HttpContext, AspNetCoreSessionVariables> onSessionStart,
    Func<GlobalState, ExecutionOptions, String, AspNetCoreSessionVariables, Task> onSessionEnd,
    Func<GlobalState, ExecutionOptions, String, AspNetCoreSessionVariables, Boolean> onValidateSessionInUse,
    Int32? sessionExpirationTimeSeconds,
    Action<GlobalState, ExecutionOptions, String, String, Object> setValidator,
    Func<HttpContext, Boolean> sessionAvailability = null)
    : base(httpContextAccessor, onSessionStart, onSessionEnd, onValidateSessionInUse, sessionExpirationTimeSeconds, setValidator)
  {
    // A null resolver is accepted here; it only fails when a session ID is requested.
    CustomSessionIdResolver = customSessionIdResolver;
    this.sessionAvailability = sessionAvailability;
  }

  private Func<GlobalState, ExecutionOptions, String> CustomSessionIdResolver
  { get; set; }

  /// <summary>
  /// Resolver supplying whether a session is available for the current HTTP request.
  /// </summary>
  private readonly Func<HttpContext, Boolean> sessionAvailability;

  /// <summary>
  /// Indicator to disable sharing between multiple sessions.
  /// </summary>
  protected override Boolean IsSharedSession => false;

  /// <summary>
  /// Whether a session is available for the current HTTP request.
  ///
  /// Returns <c>true</c> (sessions always available) when no availability resolver is supplied.
  /// </summary>
  protected override Boolean IsSessionAvailable
  {
    get
    {
      // Without an HTTP context, as in background work, a session is always reported as available.
      HttpContext httpContext = this.HttpContextNullable;
      return httpContext is not null
        ? sessionAvailability?.Invoke(httpContext) ?? true
        : true;
    }
  }

  /// <summary>
  /// Current front end user name.
  /// </summary>
  /// <param name="owner">Global state for tracing.</param>
  /// <param name="executionOptions">Execution options for tracing.</param>
  /// <returns>User name.</returns>
  protected override String GetFrontendUserName(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // The authenticated principal takes precedence; the fallbacks below apply only when it yields
    // no name.
    String frontendUserName = AspNetCoreHelper.GetUserName(owner, executionOptions, this.HttpContextNullable?.User);

    if (String.IsNullOrEmpty(frontendUserName))
    {
      // The fallbacks are tried in a fixed order: email address, pool identity, then billing pool
      // identity.
      if (!String.IsNullOrEmpty(executionOptions.UserEmailAddress))
      {
        frontendUserName = executionOptions.UserEmailAddress;
      }
      else if (!String.IsNullOrEmpty(executionOptions.PoolIdentityId))
      {
        frontendUserName = executionOptions.PoolIdentityId;
      }
      else if (!String.IsNullOrEmpty(executionOptions.BillingPoolIdentityId))
      {
        frontendUserName = executionOptions.BillingPoolIdentityId;
      }
    }

    // "shared" is the last resort, so unidentified callers are all grouped under one user name.
    if (String.IsNullOrEmpty(frontendUserName))
    {
      frontendUserName = "shared";
    }

    return frontendUserName;
  }

  /// <summary>
  /// Current session ID.
  /// </summary>
  /// <param name="owner">Global state for tracing.</param>
  /// <param name="executionOptions">Execution options for tracing.</param>
  /// <returns>Identifier supplied by the custom session ID resolver.</returns>
  protected override String GetSessionId(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // Each resolver call gives the session ID; a different value starts a new session, so the
    // resolver must return the same ID for the same caller.
    return
      CustomSessionIdResolver == null
      ? throw new DraritixSystemException(
          owner,
          executionOptions,
          validationCode: "itgenacs001",
          $"This ASP.NET Core is not configured to supply a session ID.",
          "Please ensure the ASP.NET Core state helper is correctly registered.")
      : CustomSessionIdResolver(owner, executionOptions);
  }
}
