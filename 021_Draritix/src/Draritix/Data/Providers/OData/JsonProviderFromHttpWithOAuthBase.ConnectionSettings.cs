/*
 * Reads OAuth settings from connection string attributes (client ID, client secret, access and
 * refresh token overrides, redirect URL and scope) and handles the OAuth side of opening a
 * connection and logging in. Each getter looks up one or more attribute names and logs at debug
 * level what it found, anonymizing secrets and tokens. OnOpen stores a token from the credentials
 * before the base open runs. Login, when OAuth tokens are in use, stores a non-empty supplied
 * token and requires that a token is held, throwing an authentication exception otherwise. On
 * success it copies the client ID and redirect URL from the OAuth information into logOnClientId
 * and logOnRedirectUrl.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

using HttpUtility = System.Web.HttpUtility;

using Draritix.Basics;
using Draritix.Data.Providers;
using Newtonsoft.Json;

using NSwag;

namespace Draritix.Data.Providers.OData
{
  /// <summary>
  /// Connectivity for OData v4 platforms supporting OAuth authentication.
  /// </summary>
  public abstract partial class JsonProviderFromHttpWithOAuthBase: JsonProviderFromHttpBase, ISupportsOAuth
  {
    /// <summary>
    /// Tries the names in array order and returns the first one present, so "api-client-id" beats
    /// "client_id", which beats "client-id". A name present with an empty value is still returned
    /// as-is, and the trace calls it a reset; null is returned only when none of the names is
    /// present.
    /// </summary>
    protected string GetClientIdFromConnectionString(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
      string[] names = ["api-client-id", "client_id", "client-id"];

      foreach (string name in names)
      {
        // The first name found ends the search even if its value is empty, so a later alias with a
        // value is never consulted.
        if (connectionAttributes.TryGetValue(owner, executionOptions, name, out string optionValue))
        {
          if (string.IsNullOrEmpty(optionValue))
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Found reset client ID attribute '{name}' to empty value for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda528", LoggingLevel.Debug, provider: Name, dataContainer: DataContainerAlias, tags: LoggingTags.OAuthTags, value: optionValue);
          }
          else
          {
            // Unlike the client secret below, the client ID is written to the trace unmasked.
            DraritixTrace.WriteLine(owner, executionOptions, $"Found override client ID attribute '{name}' with '{optionValue}' for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda529", LoggingLevel.Debug, value: optionValue, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);
          }

          return optionValue;
        }
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Found NO override client ID attribute for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda509", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);

      return null;
    }

    /// <summary>
    /// Uses the same first-match lookup as the client ID, over the secret aliases. The trace texts
    /// always say 'api-client-secret', whichever alias actually matched.
    /// </summary>
    protected string GetClientSecretFromConnectionString(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
      string[] names = ["api-client-secret", "client_secret", "client-secret"];

      foreach (string name in names)
      {
        if (connectionAttributes.TryGetValue(owner, executionOptions, name, out string optionValue))
        {
          if (string.IsNullOrEmpty(optionValue))
          {
            // No value is passed to the trace here, and the logged secret below is masked through
            // AnonymizeSecret.
            DraritixTrace.WriteLine(owner, executionOptions, $"Found reset client secret attribute 'api-client-secret' to empty value for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda530", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Found override client secret attribute 'api-client-secret' with '{HttpHelper.AnonymizeSecret(owner, executionOptions, optionValue)}' for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda531", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);
          }

          return optionValue;
        }
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Found NO override client secret attribute 'api-client-secret' for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda510", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);

      return null;
    }

    /// <summary>
    /// Only the single name "api-access-token" is checked; a present value, even empty, is returned
    /// and logged masked. When the attribute is absent, null is returned without a trace entry.
    /// </summary>
    protected string GetAccessTokenOverride(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
      if (connectionAttributes.TryGetValue(owner, executionOptions, "api-access-token", out string optionValue))
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Found override access token attribute 'api-access-token' with '{HttpHelper.AnonymizeToken(owner, executionOptions, optionValue)}' for OData with Oauth.", "itgenoda532", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);

        return optionValue;
      }

      return null;
    }

    /// <summary>
    /// Mirrors GetAccessTokenOverride for "api-refresh-token": a masked trace entry when present,
    /// and null with no trace when absent.
    /// </summary>
    protected string GetRefreshTokenOverride(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
      if (connectionAttributes.TryGetValue(owner, executionOptions, "api-refresh-token", out string optionValue))
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Found override refresh token attribute 'api-refresh-token' with '{HttpHelper.AnonymizeToken(owner, executionOptions, optionValue)}' for OData with Oauth.", "itgenoda533", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);

        return optionValue;
      }

      return null;
    }

    protected string GetRedirectUrlFromConnectionString(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
      // The boolean result is ignored, so the caller gets whatever TryGetValue leaves in the out
      // value, whether or not the attribute exists, and nothing is traced.
      connectionAttributes.TryGetValue<string>(owner, executionOptions, "api-redirect-url", out string optionValue);

      return optionValue;
    }

    protected string GetScopeOverride(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
      // Same pattern as the redirect URL, for "api-scope".
      connectionAttributes.TryGetValue<string>(owner, executionOptions, "api-scope", out string optionValue);

      return optionValue;
    }

    public override void OnOpen(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials)
    {
      // The null-conditional check lets null credentials or credentials without a token skip
      // storing and go straight to the base open.
      if (credentials?.OAuthToken != null)
      {
        SetOAuthToken(owner, executionOptions, credentials.OAuthToken);
      }

      // The token is stored before this call, so it is already held when the base open runs.
      base.OnOpen(owner, executionOptions, sqlExecutionStep, database, dataContainer, credentials);
    }

    /// <summary>
    /// Always returns true. A failed OAuth log-on is reported only by the exceptions thrown below.
    /// When UseOAuthToken is false, nothing is checked.
    /// </summary>
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
    {
      if (UseOAuthToken(owner, executionOptions, sqlExecutionStep, GetDatabaseNotNull(owner, executionOptions), GetDataContainerNotNull(owner, executionOptions)))
      {
        OAuthToken tokenProvided = credentials?.OAuthToken;
        // A supplied token with an empty value is not stored, so the check at the next step reads
        // whatever token the provider already holds.
        if (tokenProvided != null
            && !string.IsNullOrEmpty(tokenProvided.TokenValue))
        {
          DraritixTrace.WriteLine(owner, executionOptions, "There is a token with a value '" + HttpHelper.AnonymizeToken(owner, executionOptions, tokenProvided.TokenValue) + "'.", "itgenoda534", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);

          SetOAuthToken(owner, executionOptions, sqlExecutionStep, tokenProvided);
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, "No token provided and neither a token for next connect.", "itgenoda535", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);
        }

        // This token, not the supplied one, decides whether log-on continues.
        OAuthToken tokenInfo = GetOAuthToken(owner, executionOptions);

        if (tokenInfo == null)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"OAuth token is not present. Trigger exception to force authentication.", "itgenoda536", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);
          // OAuthTokenUpdates chooses the wording. At zero, the "on log-on" message and tip with
          // code itgenoda379 are used. Any other count uses the "after log-on" texts with code
          // itgenoda046.
          if (OAuthTokenUpdates == 0)
          {
            string messageCode = "itgenoda379";
            string message = HttpHelperExtended.GetOAuthCredentialsInvalidMessageOnLogOn(owner, executionOptions, Manager, DisplayName, IsUsingCodeGrantFlow);
            string tip = HttpHelperExtended.GetOAuthCredentialsInvalidTipOnLogOn(owner, executionOptions, Manager, DisplayName, IsUsingCodeGrantFlow);
            Exception ex = CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, messageCode, null, message, tip, null, null, null);
            // The update count is attached to the exception data under
            // "draritix-odata-oauth-token-updates", so a handler can read it without parsing the
            // message.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-oauth-token-updates", OAuthTokenUpdates, false);
            throw ex;
          }
          else
          {
            string messageCode = "itgenoda046";
            string message = HttpHelperExtended.GetOAuthCredentialsInvalidMessageAfterLogOn(owner, executionOptions, Manager, DisplayName, IsUsingCodeGrantFlow);
            string tip = HttpHelperExtended.GetOAuthCredentialsInvalidTipAfterLogOn(owner, executionOptions, Manager, DisplayName, IsUsingCodeGrantFlow);
            Exception ex = CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, messageCode, null, message, tip, null, null, null);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-oauth-token-updates", OAuthTokenUpdates, false);
            throw ex;
          }
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Possibly valid " + DisplayName + " OAuth token is present.", "itgenoda537", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, provider: Name, dataContainer: DataContainerAlias);

        // Only reached when a token is held. The out result is discarded, and a null return is
        // tolerated.
        OAuthInformation oauthInfo = GetOAuthInformation(owner, executionOptions, sqlExecutionStep, GetDatabaseNotNull(owner, executionOptions), GetDataContainerNotNull(owner, executionOptions), null, null, false, true, out _);
        // Both fields end up null when no OAuth information is returned.
        logOnClientId = oauthInfo?.ClientId;
        logOnRedirectUrl = oauthInfo?.RedirectUrl;
      }

      return true;
    }
  }
}
