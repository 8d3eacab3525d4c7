namespace Draritix.Web.Core;

using System;
using System.Threading.Tasks;

using Basics;

using Draritix.Data;

using Microsoft.AspNetCore.Http;

using System.Security.Claims;
using System.Security.Cryptography;

/// <summary>
/// Provides methods to support shared data sources orchestration of state for ASP.Net Core.
/// </summary>
public sealed class AspNetCoreSessionStateHelper
    : AspNetCoreStateHelperBase
{
    /// <summary>
    /// Constructs a <link>AspNetCoreSessionStateHelper</link>.
    /// </summary>
    /// <param name="httpContextAccessor">System to retrieve the ASP.Net Core context from.</param>
    /// <param name="onSessionStart">Code to be called on session start.</param>
    /// <param name="onSessionEnd">Code to be called on session end.</param>
    /// <param name="onValidateSessionInUse">Code to be called to retrieve whether a session is allowed to be closed.</param>
    /// <param name="sessionExpirationTimeMinutes">Time in minutes until cached resilient session data is considered expired.</param>
    public AspNetCoreSessionStateHelper(
        IHttpContextAccessor httpContextAccessor,
        Action<GlobalState, ExecutionOptions, string, Guid, HttpContext, AspNetCoreSessionVariables> onSessionStart,
        Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, Task> onSessionEnd,
        Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, bool> onValidateSessionInUse,
        int? sessionExpirationTimeMinutes)
        : base(
            httpContextAccessor,
            onSessionStart,
            onSessionEnd,
            onValidateSessionInUse,
            sessionExpirationTimeMinutes,
            null)
    {
    }

    protected override bool IsSharedSession => false;

    /// <returns>Name of the frontend user performing the request.</returns>
    protected override string GetFrontendUserName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The authenticated user wins; otherwise fall back in order to email address, pool
        // identity, then billing pool identity.
        string result = AspNetCoreHelper.GetUserName(owner, executionOptions, HttpContext?.User);

        if (string.IsNullOrEmpty(result))
        {
            if (!string.IsNullOrEmpty(executionOptions.UserEmailAddress))
            {
                result = executionOptions.UserEmailAddress;
            }
            else if (!string.IsNullOrEmpty(executionOptions.PoolIdentityId))
            {
                result = executionOptions.PoolIdentityId;
            }
            else if (!string.IsNullOrEmpty(executionOptions.BillingPoolIdentityId))
            {
                result = executionOptions.BillingPoolIdentityId;
            }
        }

        if (string.IsNullOrEmpty(result))
        {
            // Requests with no identity at all share the name "shared".
            result = "shared";
        }

        return
            result;
    }

    protected override string GetSessionId(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Each missing step raises its own code (007 no context, 008 no session, 005 empty id) so
        // the cause can be told apart.
        if (HttpContext is null)
        {
            RaiseSessionStateUnavailableError(owner, executionOptions, "itgenacr007");
        }

        if (HttpContext.Session is null)
        {
            RaiseSessionStateUnavailableError(owner, executionOptions, "itgenacr008");
        }

        // An empty id is treated as unavailable, so session state must be configured in the
        // pipeline before this is called.
        string result = HttpContext?.Session?.Id;

        if (string.IsNullOrEmpty(result))
        {
            RaiseSessionStateUnavailableError(owner, executionOptions, "itgenacr005");
        }

        return result;
    }
}
