/*
 * Reads OAuth settings for an OData provider from connection-string attributes and manages the
 * provider's OAuth tokens over a connection's life. OnOpen copies a token from the credentials
 * into the shared OAuthToken property before the base open runs. Login then hands the token to
 * SetOAuthToken when UseOAuthToken says OAuth applies, and throws an authentication exception if
 * OAuthToken is still null afterwards. SetOAuthToken chooses by token type: it exchanges an
 * authorization code, refresh token or client credentials at the token endpoint, or stores an
 * access token directly. A null token passed to SetOAuthToken, or a call to OnClose, clears both
 * OAuthToken and OAuthRefreshToken.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data.Common;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider for OData APIs which are accessed using OAuth authentication.
/// </summary>
public abstract partial class ODataWithOAuthProvider : ODataProvider, ISupportsOAuth
{
  /// <summary>
  /// Gets the client secret from the connection string.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="connectionAttributes">The connection attributes.</param>
  /// <returns>Found client secret.</returns>
  protected string GetClientSecretFromConnectionString(GlobalState           owner,
                                                       ExecutionOptions      executionOptions,
                                                       ConnectionStringAttributes connectionAttributes)
  {
    // The order decides precedence, because the first name found wins. With both "client_secret"
    // and "client-secret" set, the "client_secret" value is returned and "client-secret" is never
    // read.
    string[] attributeNamesToTry = ["api-client-secret", "client_secret", "client-secret"];

    foreach (string attributeName in attributeNamesToTry)
    {
      // Finding a name ends the search even when its value is empty. An empty "api-client-secret"
      // therefore returns the empty string, and later names are not tried.
      if (connectionAttributes.TryGetValue(owner, executionOptions, attributeName, out string clientSecret))
      {
        if (string.IsNullOrEmpty(clientSecret))
        {
          // The empty case is only logged, and no secret text reaches the trace. The non-empty
          // case below logs the value only after passing it through AnonymizeSecret.
          DraritixTrace.WriteLine(owner, executionOptions, $"Found reset client secret attribute 'api-client-secret' to empty value for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda530", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Found override client secret attribute 'api-client-secret' with '{HttpHelper.AnonymizeSecret(owner, executionOptions, clientSecret)}' for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda531", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
        }

        return clientSecret;
      }
    } // foreach (...

    // Reached only when none of the three names is present. The null returned next lets callers
    // tell "not configured" apart from the empty string returned above.
    DraritixTrace.WriteLine(owner, executionOptions, $"Found NO override client secret attribute 'api-client-secret' for OData with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenoda510", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

    return null;
  }

  /// <summary>
  /// Gets the access token override.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="connectionAttributes">The connection string attributes.</param>
  /// <returns>
  /// The access token to use.
  /// </returns>
  protected string GetAccessTokenOverride(GlobalState           owner,
                                          ExecutionOptions      executionOptions,
                                          ConnectionStringAttributes connectionAttributes)
  {
    // The value is not checked for emptiness, so an empty attribute is returned as an empty
    // string; null means only that the attribute is absent.
    if (connectionAttributes.TryGetValue(owner, executionOptions, "api-access-token", out string apiAccessToken))
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Found override access token attribute 'api-access-token' with '{HttpHelper.AnonymizeToken(owner, executionOptions, apiAccessToken)}' for OData with Oauth.", "itgenoda532", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

      return apiAccessToken;
    }

    return null;
  }

  /// <summary>
  /// Gets the refresh token override.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="connectionAttributes">The connection string attributes.</param>
  /// <returns>
  /// The refresh token to use.
  /// </returns>
  protected string GetRefreshTokenOverride(GlobalState           owner,
                                           ExecutionOptions      executionOptions,
                                           ConnectionStringAttributes connectionAttributes)
  {
    // Same rule as the access-token override: found means returned as is (even if empty), absent
    // means null.
    if (connectionAttributes.TryGetValue(owner, executionOptions, "api-refresh-token", out string apiRefreshToken))
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Found override refresh token attribute 'api-refresh-token' with '{HttpHelper.AnonymizeToken(owner, executionOptions, apiRefreshToken)}' for OData with Oauth.", "itgenoda533", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

      return apiRefreshToken;
    }

    return null;
  }

  /// <summary>
  /// Gets the redirect URL from connection string.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="connectionAttributes">The connection attributes.</param>
  /// <returns>
  /// The redirect URL.
  /// </returns>
  protected string GetRedirectUrlFromConnectionString(GlobalState           owner,
                                                      ExecutionOptions      executionOptions,
                                                      ConnectionStringAttributes connectionAttributes)
  {
    // Optional.
    connectionAttributes.TryGetValue(owner, executionOptions, "api-redirect-url", out string redirectUrl);

    // The TryGetValue result is ignored, so this returns whatever the out parameter holds, whether
    // or not the attribute exists.
    return redirectUrl;
  }

  /// <summary>
  /// Gets the unsplit scope name to use from the connection string, if any.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="connectionAttributes">The connection attributes.</param>
  /// <returns>
  /// Unsplit scope names.
  /// </returns>
  protected string GetScopeOverride(GlobalState                owner,
                                    ExecutionOptions           executionOptions,
                                    ConnectionStringAttributes connectionAttributes)
  {
    // Optional.
    connectionAttributes.TryGetValue(owner, executionOptions, "api-scope", out string scope);

    // Returned unsplit; any splitting of several scope names is left to the caller.
    return scope;
  }

  /// <summary>
  /// Called when connection opens.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="sqlExecutionStep">Execution step in a query.</param>
  /// <param name="database">Database to use the container in.</param>
  /// <param name="dataContainer">Data container to open the connection for.</param>
  /// <param name="credentials">Credentials to use.</param>
  public override void OnOpen(GlobalState            owner,
                              ExecutionOptions       executionOptions,
                              SqlExecutionStep?      sqlExecutionStep,
                              SerializableDatabase   database,
                              DataContainer          dataContainer,
                              Credentials            credentials)
  {
    // Only a non-null token replaces the stored one. Null credentials or credentials without a
    // token keep the existing OAuthToken, so a token from an earlier open survives a reopen.
    if (credentials?.OAuthToken != null)
    {
      OAuthToken = credentials.OAuthToken;
    }

    // Runs after the assignment, so the base open already sees the token taken from the
    // credentials.
    base.OnOpen(owner, executionOptions, sqlExecutionStep, database, dataContainer, credentials);
  }

  /// <summary>
  /// Logon to API.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="sqlExecutionStep">Execution step in a query.</param>
  /// <param name="credentials">Credentials to use.</param>
  protected override bool Login(GlobalState       owner,
                                ExecutionOptions  executionOptions,
                                SqlExecutionStep? sqlExecutionStep,
                                Credentials       credentials)
  {
    // When UseOAuthToken is false the whole OAuth block is skipped and the login succeeds without
    // any token.
    if (UseOAuthToken(owner, executionOptions, sqlExecutionStep, Database, DataContainer))
    {
      OAuthToken oAuthToken = credentials?.OAuthToken;

      // The pattern needs a non-null token with a non-empty TokenValue. A token whose value is
      // empty is handled as if no token were given.
      if (oAuthToken is { TokenValue.Length: > 0})
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "There is a token with a value '" + HttpHelper.AnonymizeToken(hov, null, oAuthToken.TokenValue) + "'.",
          "itgenoda534", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

        // For the AccessToken type this stores the token in OAuthToken directly; the other types
        // go through the exchange calls inside SetOAuthToken.
        SetOAuthToken(owner, executionOptions, sqlExecutionStep, oAuthToken);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, "No token provided and neither a token for next connect.", "itgenoda535", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
      }

      // Checked after SetOAuthToken and against the property, not the local token. A token stored
      // by OnOpen or an earlier login therefore passes even when the credentials now carry none.
      if (OAuthToken == null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "OAuth token is not present. Trigger exception to force authentication.", "itgenoda536", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

        string messageKey;
        string messageValue;
        string suggestionValue;

        // A count of zero picks the "on log on" message and tip pair (key itgenoda379). Any other
        // count picks the "after log on" pair (key itgenoda046), so the text shows whether a token
        // had been obtained before.
        if (OAuthTokenUpdates == 0)
        {
          messageKey      = "itgenoda379";
          messageValue    = HttpHelperExtended.GetOAuthCredentialsInvalidMessageOnLogOn(owner, executionOptions, Manager, DisplayName, IsUsingCodeGrantFlow);
          suggestionValue = HttpHelperExtended.GetOAuthCredentialsInvalidTipOnLogOn(owner, executionOptions, Manager, DisplayName, IsUsingCodeGrantFlow);
        }
        else
        {
          messageKey      = "itgenoda046";
          messageValue    = HttpHelperExtended.GetOAuthCredentialsInvalidMessageAfterLogOn(owner, executionOptions, Manager, DisplayName, IsUsingCodeGrantFlow);
          suggestionValue = HttpHelperExtended.GetOAuthCredentialsInvalidTipAfterLogOn(owner, executionOptions, Manager, DisplayName, IsUsingCodeGrantFlow);
        }

        // The three nulls and the null after the message key leave those optional parts of the
        // authentication exception unset.
        Exception exceptionNew
          = CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, messageKey, null,
                                          messageValue,
                                          suggestionValue,
                                          null, null, null
                                         );

        // Attaches the update count to the exception's Data under a fixed key, so a catcher can
        // read which of the two cases raised it.
        exceptionNew.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-oauth-token-updates", OAuthTokenUpdates);

        throw exceptionNew;
      }
      else
      {
        // "Possibly valid" because only the presence of a token is checked here, not whether the
        // server still accepts it.
        DraritixTrace.WriteLine(owner, executionOptions, $"Possibly valid {DisplayName} OAuth token is present.", "itgenoda537", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

        // The null-conditional makes the assigned client ID null when GetOAuthInformation returns
        // null, instead of throwing.
        hpv = GetOAuthInformation(owner, executionOptions, sqlExecutionStep, Database, DataContainer, null, null, false, true, out _)?.ClientId;
      }
    }

    // Every path that does not throw reports success, including the path where OAuth is not used.
    return true;
  }

  /// <summary>
  /// Handles the authorization code by roundtripping it to access code.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="sqlExecutionStep">Execution step in a query.</param>
  /// <param name="token">The token to configure.</param>
  public void SetOAuthToken([NotNull] GlobalState         owner,
                            [NotNull] ExecutionOptions    executionOptions,
                                      SqlExecutionStep    sqlExecutionStep,
                                      OAuthToken          token)
  {
    // A null token takes the final else branch, which clears both the access and refresh tokens.
    if (token != null)
    {
      if (token.Type == OAuthTokenType.AuthorizationCode)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Configure {DisplayName} OAuth token using authorization code.", "itgenoda538", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

        // The null-forgiving operator assumes DataContainer is set, as it is after an open. If it
        // is null, this line throws a NullReferenceException.
        ConnectionStringAttributes connectionStringAttributes
          = DataContainer!.GetConnectionAttributes(owner, executionOptions, false, out _);

        // The token endpoint URL is resolved before the token fields are filled and does not
        // depend on them.
        string authenticationServerTokenEndpointUrl = GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep, connectionStringAttributes);
        OAuthAuthEndpoint authenticationEndpoint    = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionStringAttributes);

        // Only empty fields on the token are filled from the endpoint, so values the token already
        // carries take priority. If no endpoint is found, the token's own values go to the
        // exchange unchanged, even when empty.
        if (authenticationEndpoint != null)
        {
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = authenticationEndpoint.RedirectUrl;
            DraritixTrace.WriteLine(owner, executionOptions, $"Redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.", "itgenoda539", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = authenticationEndpoint.ClientId;
            // Written as a sensitive line with the client ID passed separately, so the trace can
            // treat that value as sensitive.
            DraritixTrace.WriteSensitiveLine(owner, executionOptions, $@"Client ID: {token.ClientId}.", "itgenoda707", token.ClientId, provider: Name, dataContainer: DataContainerAlias);
          }

          // A null and an empty client secret both count as missing here.
          if ((token.ClientSecret?.Length ?? 0) == 0)
          {
            token.ClientSecret = authenticationEndpoint.ClientSecret;
            DraritixTrace.WriteLine(owner, executionOptions, $"Assigned {DisplayName} client secret.", "itgenoda540", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }
        }

        // The token's value is sent as the authorization code, together with the redirect URI,
        // client ID and secret just completed.
        ExchangeOAuthAuthorizationCodeForAccessToken(owner,
                                                     executionOptions,
                                                     sqlExecutionStep,
                                                     token.TokenValue,
                                                     token.RedirectUri,
                                                     authenticationServerTokenEndpointUrl,
                                                     token.ClientId,
                                                     token.ClientSecret,
                                                     null
                                                      );
      }
      else if (token.Type == OAuthTokenType.RefreshToken)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Configure {DisplayName} OAuth access token using received refresh token.", "itgenoda541", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

        // Same endpoint lookup and field filling as the authorization-code branch; only the trace
        // keys and the exchange call differ.
        ConnectionStringAttributes connectionStringAttributes = DataContainer!.GetConnectionAttributes(owner, executionOptions, false, out _);
        string authenticationServerTokenEndpointUrl           = GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep, connectionStringAttributes);
        OAuthAuthEndpoint authenticationEndpoint              = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionStringAttributes);

        if (authenticationEndpoint != null)
        {
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = authenticationEndpoint.RedirectUrl;
            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.", "itgenoda542", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = authenticationEndpoint.ClientId;
            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} client ID: {token.ClientId}.", "itgenoda543", sensitiveInformation: token.ClientId, provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }

          if ((token.ClientSecret?.Length ?? 0) == 0)
          {
            token.ClientSecret = authenticationEndpoint.ClientSecret;
            DraritixTrace.WriteLine(owner, executionOptions, $"Assigned {DisplayName} client secret.", "itgenoda544", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }
        }

        // No response definition is given, so the exchange runs with a null response class.
        ObjectDefinition responseClass = null;

        // Receives the whole token object, not just its value, so the exchange works from the
        // fields completed above.
        ExchangeOAuthRefreshTokenForAccessToken(owner, executionOptions, sqlExecutionStep, token, authenticationServerTokenEndpointUrl, responseClass);
      }
      else if (token.Type == OAuthTokenType.ClientCredentials)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Configure {DisplayName} OAuth access token using received client credentials.", "itgenoda545", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

        // Same lookup and filling again, for the client-credentials grant.
        ConnectionStringAttributes connectionStringAttributes = DataContainer!.GetConnectionAttributes(owner, executionOptions, false, out _);
        string authenticationServerTokenEndpointUrl           = GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep, connectionStringAttributes);
        OAuthAuthEndpoint authenticationEndpoint              = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionStringAttributes);

        if (authenticationEndpoint != null)
        {
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = authenticationEndpoint.RedirectUrl;
            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.", "itgenoda546", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = authenticationEndpoint.ClientId;
            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} client ID: {token.ClientId}.", "itgenoda547", sensitiveInformation: token.ClientId, provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }

          if ((token.ClientSecret?.Length ?? 0) == 0)
          {
            token.ClientSecret = authenticationEndpoint.ClientSecret;
            DraritixTrace.WriteLine(owner, executionOptions, "Assigned client secret.", "itgenoda548", level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }
        }

        ObjectDefinition responseClass = null;

        // Unlike the other exchanges, this one also receives the endpoint object itself, which is
        // null when no endpoint was found.
        ExchangeOAuthClientCredentialsForAccessToken(owner, executionOptions, sqlExecutionStep, token, authenticationServerTokenEndpointUrl, responseClass, authenticationEndpoint);
      }
      else if (token.Type == OAuthTokenType.AccessToken)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $@"Configure {DisplayName} OAuth token using received token and value '{HttpHelper.AnonymizeToken(hov, null, token.TokenValue)}'.", "itgenoda549", provider: Name, dataContainer: DataContainerAlias, level: LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
        // Stored without any server call, and OAuthRefreshToken is left unchanged.
        OAuthToken = token;
      }
      else
      {
        // Any token type not matched above ends in a system exception that names the type.
        throw new DraritixSystemException(owner, executionOptions, "itgenoda045", $"Unknown {DisplayName} OAuth token type {token.Type}.");
      }
    }
    else
    {
      // Clearing both tokens here makes a later Login with no stored token fail with the
      // authentication exception.
      OAuthToken        = null;
      OAuthRefreshToken = null;
    }
  }

  /// <summary>
  /// Called when database is about to close.
  /// </summary>
  /// <param name="owner">Owner of the execution scope.</param>
  /// <param name="executionOptions">Activities performed as part of an action or script.</param>
  /// <param name="sqlExecutionStep">Execution step in a query.</param>
  protected override void OnClose(GlobalState          owner,
                                  ExecutionOptions     executionOptions,
                                  SqlExecutionStep     sqlExecutionStep)
  {
    // Both tokens are dropped before the base close, so a reopen must bring a new token through
    // OnOpen or Login.
    OAuthToken        = null;
    OAuthRefreshToken = null;

    base.OnClose(owner, executionOptions, sqlExecutionStep);
  }
}
