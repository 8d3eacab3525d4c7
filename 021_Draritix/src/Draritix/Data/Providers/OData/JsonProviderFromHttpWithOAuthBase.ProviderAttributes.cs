/*
 * Enriches a failing exception's Data dictionary with OAuth diagnostics for this HTTP JSON
 * provider, then exposes its OAuth settings through getter and setter pairs that all share one
 * signature. The override first lets the base class add its entries, then records the override
 * values, scopes and timestamps. For the client secret and the refresh tokens, it records only
 * whether each is set, as "Y" or "N", never the values themselves. Any failure while collecting
 * these entries is caught, traced as a warning and stored in the same Data dictionary. Some
 * setters assign a property directly, while others forward to a Set method that also receives the
 * owner and execution options.
 */
using System;
using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
///     Provides OData data provider based on Http requests.
/// </summary>
public abstract partial class JsonProviderFromHttpWithOAuthBase
  : JsonProviderFromHttpBase
  ,
    ISupportsOAuth
{
  protected override void AddProviderPropertiesToException(
    GlobalState             owner,
    ExecutionOptions        executionOptions,
    SqlExecutionStep        sqlExecutionStep,
    ExecutionStatistics     executionStatistics,
    Exception               ex)
  {
    // The base call runs first, so the base provider's entries are added before the OAuth-specific
    // ones.
    base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

    // This guard stops a failure while gathering diagnostics from replacing the exception being
    // reported. Such a failure is only logged and recorded as text.
    try
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-client-id", ClientIdOverride);
      // Presence flags are used here so the exception carries no secret or token values.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-has-client-secret", IsClientSecretSet ? "Y" : "N");
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-has-refresh-token", IsRefreshTokenSet ? "Y" : "N");
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-has-oauth-refresh-token", IsOAuthRefreshTokenSet ? "Y" : "N");
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-has-code-grant-flow", IsUsingCodeGrantFlow ? "Y" : "N");
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-scopes", Scopes);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-redirect-url-override", RedirectUrlOverride);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-token-url-override", TokenUrlOverride);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-scope-override", ScopeOverride);

      // The timestamp is formatted as a 17-character string running from year to milliseconds.
      // When no refresh token was ever set, the null-conditional passes null instead of a string.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-token-last-set-utc",
        LastTimeOauthRefreshTokenSetUtc?.ToString("yyyyMMddHHmmssfff"));
      // Unlike the access-token update count further down, this counter is written even when it is
      // zero.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-token-updates", OauthRefreshTokenUpdates);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-token-last-set-utc",
        LastTimeOAuthTokenSetUtc?.ToString("yyyyMMddHHmmssfff"));

      // The token may be null. The null-conditional check below then falls back to logOnClientId.
      var oauthToken = GetOAuthToken(owner, executionOptions);

      // The client id key is always written: the token's client id when it is non-empty, otherwise
      // logOnClientId.
      if (!string.IsNullOrEmpty(oauthToken?.ClientId))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", oauthToken.ClientId);
      }
      else
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", logOnClientId);
      }

      // The key is omitted entirely while no token update has happened, so its absence means zero.
      if (OAuthTokenUpdates != 0)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-token-updates", OAuthTokenUpdates);
      }
    }
    catch (Exception exception)
    {
      // "itgenoda595" is the trace identifier under which this swallowed failure is logged.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Silently ignored exception during determination of user-friendly exception: {exception}",
        "itgenoda595",
        LoggingLevel.Warning,
        null,
        null,
        null,
        null,
        LoggingTags.OAuthTags);
      // The full text of the inner failure is stored, so the original exception still shows why
      // some keys may be missing.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-properties-error", exception.ToString());
    }
  }

  #region Provider attributes.

  /// <summary>
  /// The owner, options and step parameters are unused in direct accessors like this one. They
  /// exist so that every attribute accessor has the same shape.
  /// </summary>
  private string ClientIdOverride_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return ClientIdOverride;
  }

  private void ClientIdOverride_Set(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep, string value)
  {
    ClientIdOverride = value;
  }

  private string ClientSecret_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return ClientSecret;
  }

  private void ClientSecret_Set(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep, string value)
  {
    // The secret is not assigned directly but goes through SetClientSecret, which receives the
    // owner and execution options. Any side effects therefore live there.
    SetClientSecret(owner, executionOptions, value);
  }

  private string ProviderAttributeAccessToken_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return ProviderAttributeAccessToken;
  }

  private void ProviderAttributeAccessToken_Set(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep, string value)
  {
    // The access token is stored through SetProviderAttributeAccessToken rather than by plain
    // assignment.
    SetProviderAttributeAccessToken(owner, executionOptions, value);
  }

  private string ProviderAttributeRefreshToken_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return ProviderAttributeRefreshToken;
  }

  private void ProviderAttributeRefreshToken_Set(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep, string value)
  {
    // The refresh token is also routed through a dedicated setter rather than assigned.
    SetProviderAttributeRefreshToken(owner, executionOptions, value);
  }

  private string RedirectUrlOverride_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return RedirectUrlOverride;
  }

  private void RedirectUrlOverride_Set(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep, string value)
  {
    RedirectUrlOverride = value;
  }

  private string TokenUrlOverride_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return TokenUrlOverride;
  }

  private void TokenUrlOverride_Set(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep, string value)
  {
    TokenUrlOverride = value;
  }

  private string ScopeOverride_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return ScopeOverride;
  }

  private void ScopeOverride_Set(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep, string value)
  {
    ScopeOverride = value;
  }

  /// <summary>
  /// The TOTP secret is read through GetTotpSecret, not a property, so the getter depends on the
  /// owner and execution options.
  /// </summary>
  private string TotpSecret_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return GetTotpSecret(owner, executionOptions);
  }

  private void TotpSecret_Set(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep, string value)
  {
    SetTotpSecret(owner, executionOptions, value);
  }

  /// <summary>
  /// Only a getter exists for this value here, which makes the default pre-expiry refresh interval
  /// read-only as an attribute.
  /// </summary>
  private int DefaultPreTokenExpiryRefreshSec_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return DefaultPreTokenExpiryRefreshSec;
  }

  private int RefreshOAuthTokenBeforeExpirationSec_Get(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep _sqlExecutionStep)
  {
    return RefreshOAuthTokenBeforeExpirationSec;
  }

  /// <summary>
  /// The value is stored exactly as given, so zero or negative seconds reach the property
  /// unchanged.
  /// </summary>
  private void RefreshOAuthTokenBeforeExpirationSec_Set(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, int attributeValue)
  {
    RefreshOAuthTokenBeforeExpirationSec = attributeValue;
  }

  #endregion
}
