/*
 * Keeps the redirect URL, token URL and scope used for OAuth, each as a get/set pair that reads or
 * writes its own override property. None of these methods reads its state, options or step
 * arguments, so each result is simply the value last stored.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.Soap;

/// <summary>
/// Generic Data Provider Implementation for SOAP servers with OAuth authentication.
/// </summary>
public abstract partial class SoapWithOAuthProvider
    : SoapProvider, ISupportsOAuth
{
    /// <summary>
    /// Returns whatever RedirectUrlOverride holds, which may be null, as the nullable return type
    /// allows.
    /// </summary>
    public String? GetRedirectUrl(GlobalState globalState, ExecutionOptions executionOptionsForConnection, SqlExecutionStep? _sqlExecutionStep)
    {
        return this.RedirectUrlOverride;
    }

    /// <summary>
    /// Overwrites the stored value without checking it.
    /// </summary>
    private void SetRedirectUrl(GlobalState globalState, ExecutionOptions executionOptionsForConnection, SqlExecutionStep? _sqlExecutionStep, string value)
    {
        this.RedirectUrlOverride = value;
    }

    private String? GetTokenUrl(GlobalState globalState, ExecutionOptions executionOptionsForConnection, SqlExecutionStep? _sqlExecutionStep)
    {
        return this.TokenUrlOverride;
    }

    private void SetTokenUrl(GlobalState globalState, ExecutionOptions executionOptionsForConnection, SqlExecutionStep? _sqlExecutionStep, string value)
    {
        this.TokenUrlOverride = value;
    }

    private String? GetScope(GlobalState globalState, ExecutionOptions executionOptionsForConnection, SqlExecutionStep? _sqlExecutionStep)
    {
        return this.ScopeOverride;
    }

    private void SetScope(GlobalState globalState, ExecutionOptions executionOptionsForConnection, SqlExecutionStep? _sqlExecutionStep, string value)
    {
        this.ScopeOverride = value;
    }
}
