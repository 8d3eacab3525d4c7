using Draritix.Basics;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace Draritix.Web.Core;

/// <summary>
/// Stores state per user.
/// </summary>
public sealed class AspNetCoreUserStateHelper : AspNetCoreStateHelperBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AspNetCoreUserStateHelper"/> class.
    /// </summary>
    /// <param name="httpContextAccessor">To access the HTTP context.</param>
    /// <param name="onSessionStart">The delegate to call when a session is started.</param>
    /// <param name="onSessionEnd">The delegate to call when a session ends.</param>
    /// <param name="onValidateSessionInUse">Optional method to validate a session should remain in use.</param>
    /// <param name="sessionExpirationTimeMinutes">Session expiration time in minutes, which is the maximum idle time for a session.</param>
    public AspNetCoreUserStateHelper(IHttpContextAccessor httpContextAccessor, Action<GlobalState, ExecutionOptions, string, Guid, HttpContext, AspNetCoreSessionVariables> onSessionStart, Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, Task> onSessionEnd, Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, bool>? onValidateSessionInUse, int? sessionExpirationTimeMinutes)
    : base(httpContextAccessor, onSessionStart, onSessionEnd, onValidateSessionInUse, sessionExpirationTimeMinutes, null)
  {

  }

    /// <summary>
    /// Indicates whether this session is shared between multiple users.
    /// </summary>
    /// <returns>Whether the session is shared.</returns>
    protected override bool IsSharedSession => false;

    /// <summary>
    /// Indicates whether a session is available to hold state.
    /// </summary>
    protected override bool IsSessionAvailable
    {
        get
        {
            // Read once into a local so both checks below see the same context.
            var httpContext = HttpContextNullable;

            // With no HTTP context, as during startup, or for an authenticated user, state lives
            // under a key that needs no ASP.NET Core session, so it counts as available.
            if (httpContext == null || httpContext.User?.Identity?.IsAuthenticated == true) return true;

            // Anonymous users depend on the session feature; it is null when session middleware is
            // not in the pipeline.
            var sessionFeature = httpContext.Features.Get<ISessionFeature>();
            var session = sessionFeature?.Session;

            return session != null;
        }
    }

    /// <summary>
    /// Retrieves the name of the frontend service user.
    /// </summary>
    /// <param name="owner">Governing object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <returns>Name of the frontend service user.</returns>
    protected override string GetFrontendUserName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The frontend user name is the session id, so anonymous users are told apart by their
        // session.
        return GetSessionId(owner, executionOptions);
    }

    /// <summary>
    /// Retrieves the name of the session.
    /// </summary>
    /// <param name="owner">Governing object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <returns>Name of the session.</returns>
    protected override string GetSessionId(GlobalState owner, ExecutionOptions executionOptions)
    {
        var httpContext = HttpContextNullable;

        if (httpContext == null)
        {
            // Work outside a request, such as startup, shares one fixed id.
            return "BOOT";
        }

        string sessionId;

        // Authenticated users are keyed by name, so all their browsers and tabs share one state.
        if (this.HttpContext.User?.Identity?.IsAuthenticated == true)
        {
            sessionId = "user-" + this.HttpContext.User?.Identity?.Name;
        }
        else
        {
            var sessionFeature = this.HttpContext.Features.Get<ISessionFeature>();
            var session = sessionFeature?.Session;

            if (session != null)
            {
                // The prefixes keep a user name from ever colliding with a session id.
                sessionId = "session-" + session.Id;
            }
            else
            {
                // Expected to throw; the next line only satisfies the compiler that this branch
                // cannot fall through.
                RaiseSessionStateUnavailableError(owner, executionOptions, "itgenaur002");

                throw new NeverOccurringException(owner, executionOptions, "itgenaur003", "An error that should never occur was raised.");
            }
        }

        return sessionId;
    }

}
