/*
 * Obtains and manages OAuth tokens for a JSON-over-HTTP provider. SetOAuthToken branches on the
 * token type: authorization codes, refresh tokens and client credentials are exchanged at the
 * authorization server's token endpoint, after any missing redirect URI, client ID or client
 * secret is filled in from the endpoint configuration. A received access token is stored as it is,
 * and a null token clears both the access and refresh tokens, as OnClose also does.
 * GetAuthenticationUrl builds the login URL with its query string. AcquireOAuthAccessTokenUnlocked
 * either asks the manager for a new login or refreshes under a lock shared by all holders of the
 * same refresh token. The refresh margin is clamped to 5–3600 seconds, so 2 becomes 5 and 7200
 * becomes 3600.
 */
using System;
using System.Linq;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for OAuth 2.0 connections over HTTP(s) returning JSON output.
/// </summary>
public abstract partial class
  JsonProviderFromHttpWithOAuthBase : JsonProviderFromHttpBase, ISupportsOAuth
{
  /// <summary>
  /// Sets the OAuth token. If it is null, the value is cleared indicating that an OAuth refresh token is not available.
  /// </summary>
  /// <param name="owner">For house keeping.</param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="token">The OAuth token or null.</param>
  public void SetOAuthToken(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    OAuthToken token
  )
  {
    // A null token takes the else branch, which clears both the stored access token and the
    // refresh token instead of exchanging anything.
    if (token != null)
    {
      // For this type, TokenValue holds the authorization code that is traded for tokens at the
      // token endpoint.
      if (token.Type == OAuthTokenType.AuthorizationCode)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Configure {DisplayName} OAuth token using authorization code.", "itgenoda538", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);

        // The out value of GetConnectionAttributes is discarded here and only the attributes are
        // used; the call throws through GetDataContainerNotNull when no data container is set.
        var connectionAttributes = (GetDataContainerNotNull(owner, executionOptions).GetConnectionAttributes(owner, executionOptions, false, out _));

        // This resolves the endpoint from the connection's api-url attribute. It yields null when
        // no endpoint is configured or its TokenUrl is empty.
        var tokenEndpointUrl = GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes);

        // This lookup passes ApiBaseUrl, while the token endpoint URL above is resolved with the
        // api-url connection attribute.
        var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

        // Without endpoint configuration the token's own redirect URI, client ID and secret go to
        // the exchange unchanged, even when they are empty.
        if (oauthEndpoint != null)
        {
          // Only empty fields are filled, so values the caller put on the token take precedence
          // over the configured ones.
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = oauthEndpoint.RedirectUrl;

            DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.", "itgenoda539", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = oauthEndpoint.ClientId;

            // The client ID is passed as the sensitive value of this trace call, unlike in the
            // other branches, which use the plain WriteLine.
            DraritixTrace.WriteSensitiveLine(owner, executionOptions,
                                              $"Client ID: {token.ClientId}.", "itgenoda707", LoggingLevel.Debug, token.ClientId, providerAlias: Name, dataContainerAlias: DataContainerAlias);
          }

          if (String.IsNullOrEmpty(token.ClientSecret))
          {
            token.ClientSecret = oauthEndpoint.ClientSecret;

            DraritixTrace.WriteLine(owner, executionOptions,
                         $"Assigned {DisplayName} client secret.", "itgenoda540", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
          }
        }

        ObjectDefinition oauthTokenObjectDefinition = null;

        // The response type falls back to AuthorizationCodeGrantFlow when no endpoint
        // configuration was found.
        ExchangeOAuthAuthorizationCodeForAccessToken(
            owner,
            executionOptions,
            sqlExecutionStep,
            token.TokenValue,
            token.RedirectUri,
            tokenEndpointUrl,
            token.ClientId,
            token.ClientSecret,
            oauthEndpoint?.ResponseType ?? OAuthTokenResponseType.AuthorizationCodeGrantFlow,
            oauthTokenObjectDefinition
            );
      }
      else if (token.Type == OAuthTokenType.RefreshToken)
      {
        // The refresh-token branch prepares the token in the same way as the authorization-code
        // branch, but hands the whole token to the exchange.
        DraritixTrace.WriteLine(owner, executionOptions,
                                $"Configure {DisplayName} OAuth access token using received refresh token.", "itgenoda541", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);

        // Connection attributes and endpoints are looked up again in each branch; no state is
        // shared between the branches.
        var connectionAttributes = (GetDataContainerNotNull(owner, executionOptions).GetConnectionAttributes(owner, executionOptions, false, out _));

        var tokenEndpointUrl =
             GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep,
                                                    connectionAttributes);

        // This can be null, in which case the token's fields are left exactly as received.
        OAuthAuthEndpoint oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

        if (oauthEndpoint != null)
        {
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = oauthEndpoint.RedirectUrl;

            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.", "itgenoda542", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = oauthEndpoint.ClientId;

            // Unlike the authorization-code branch, the client ID is passed positionally after a
            // null argument rather than through WriteSensitiveLine.
            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} client ID: {token.ClientId}.", "itgenoda543", LoggingLevel.Debug, null, token.ClientId, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
          }

          if (String.IsNullOrEmpty(token.ClientSecret))
          {
            token.ClientSecret = oauthEndpoint.ClientSecret;

            DraritixTrace.WriteLine(owner, executionOptions, $"Assigned {DisplayName} client secret.", "itgenoda544", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
          }
        }

        ObjectDefinition oauthTokenObjectDefinition = null;

        // The entire token is passed, so the exchange reads its refresh value and the client
        // fields filled in above.
        ExchangeOAuthRefreshTokenForAccessToken(
            owner,
            executionOptions,
            sqlExecutionStep,
            token,
            tokenEndpointUrl,
            oauthTokenObjectDefinition);
      }
      else if (token.Type == OAuthTokenType.ClientCredentials)
      {
        // In the client-credentials branch, the client ID and secret on the token are the
        // credentials themselves; no user login is involved.
        DraritixTrace.WriteLine(owner, executionOptions,
                                $"Configure {DisplayName} OAuth access token using received client credentials.", "itgenoda545", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);

        var connectionAttributes =
           (GetDataContainerNotNull(owner, executionOptions)
              .GetConnectionAttributes(owner, executionOptions, false, out _));

        var tokenEndpointUrl = GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes);

        var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

        if (oauthEndpoint != null)
        {
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = oauthEndpoint.RedirectUrl;

            DraritixTrace.WriteLine(owner, executionOptions,
                                    $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.", "itgenoda546", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = oauthEndpoint.ClientId;

            DraritixTrace.WriteLine(owner, executionOptions,
                                    $"{DisplayName} client ID: {token.ClientId}.", "itgenoda547", LoggingLevel.Debug, null, token.ClientId, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
          }

          if (String.IsNullOrEmpty(token.ClientSecret))
          {
            token.ClientSecret = oauthEndpoint.ClientSecret;

            // This trace omits DisplayName and the provider and container aliases that the sibling
            // branches pass.
            DraritixTrace.WriteLine(owner, executionOptions,
                                    "Assigned client secret.", "itgenoda548", LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
          }
        }

        ObjectDefinition oauthTokenObjectDefinition = null;

        // The endpoint configuration, which may be null, is passed along as well.
        ExchangeOAuthClientCredentialsForAccessToken(
            owner,
            executionOptions,
            sqlExecutionStep,
            token,
            tokenEndpointUrl,
            oauthTokenObjectDefinition,
            oauthEndpoint
        );
      }
      else if (token.Type == OAuthTokenType.AccessToken)
      {
        // The token value is logged only in its anonymized form.
        DraritixTrace.WriteLine(owner, executionOptions,
                                $"Configure {DisplayName} OAuth token using received token and value '{HttpHelper.AnonymizeToken(owner, executionOptions, token.TokenValue)}'.", "itgenoda549", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);

        // This overload stores the access token directly; no request is sent to the token
        // endpoint.
        SetOAuthToken(owner, executionOptions, token);
      }
      else
      {
        // Any OAuthTokenType not handled above ends here, so adding a new token type requires a
        // new branch.
        throw new DraritixSystemException(owner, executionOptions,
                                              "itgenoda045",
                                              $"Unknown {DisplayName} OAuth token type {token.Type}.");
      }
    }
    else
    {
      // The cast selects the OAuthToken overload and avoids ambiguity with other overloads; the
      // refresh token is cleared too, marking it as unavailable.
      SetOAuthToken(owner, executionOptions, (OAuthToken)null);

      SetOAuthRefreshToken(owner, executionOptions, null);
    }
  }

  /// <summary>
  /// Called when the connection is closed.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  protected override void OnClose(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep
    )
  {
    // Tokens are cleared before the base close runs, so a closed connection keeps no OAuth
    // credentials.
    SetOAuthToken(owner, executionOptions, (OAuthToken)null);

    SetOAuthRefreshToken(owner, executionOptions, null);

    base.OnClose(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Creates an OAuth authentication URL with login dialog.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="connectionAttributes"></param>
  /// <param name="state">The OAuth state attribute to retain on succesful login.</param>
  /// <param name="redirectUri">The OAuth URI to be redirected after succesful login.</param>
  /// <param name="forceLogOff">True if the logon form must be shown to select one of the
  /// available user accounts.</param>
  /// <param name="oauthEndpoint">Output containing the OAuth endpoint configuration or null in case of error.</param>
  /// <returns></returns>
  protected virtual String GetAuthenticationUrl(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ConnectionStringAttributes connectionAttributes,
    string state,
    string redirectUri,
    bool forceLogOff,
    out OAuthAuthEndpoint oauthEndpoint
  )
  {
    // This is null when the connection has no api-url attribute; it is then passed to the endpoint
    // lookup and to the error message below as null.
    var apiUrl = GetApiUrlFromConnection(owner, executionOptions, connectionAttributes);

    System.Text.StringBuilder builder = new System.Text.StringBuilder(32);

    // The out parameter is assigned before any return, so callers always get the endpoint
    // configuration or null.
    oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, apiUrl, connectionAttributes);

    if (oauthEndpoint != null)
    {
      if (string.IsNullOrEmpty(oauthEndpoint.AuthenticationUrl))
      {
        // Client-credential flows have no browser login, so a missing authentication URL is
        // acceptable for them and yields null.
        if (oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow ||
            oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
        {
          // No authentication URL required for client credentials.

          return null;
        }

        // For every other flow, a missing authentication URL is a configuration error reported
        // with the translated message, formatted with the API URL.
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenerr054",
          StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err054_user_message_par1"), apiUrl));
      }

      builder.Append(oauthEndpoint.AuthenticationUrl);

      // Despite its name, this flag means a query string has already begun. For a base URL without
      // '?', the first parameter gets '?' and later ones get '&'; if the base already has '?',
      // every added parameter starts with '&'.
      bool isFirstParameter = oauthEndpoint.AuthenticationUrl.Contains('?');

      // A null response type means no response_type parameter is added at all. Otherwise, the
      // value comes from RequestQueryParameter and not from the type's display text.
      if (oauthEndpoint.ResponseType != null)
      {
        if (!isFirstParameter)
        {
          builder.Append('?');
          isFirstParameter = true;
        }
        else
        {
          builder.Append('&');
        }
        builder.Append("response_type=");
        builder.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.ResponseType.RequestQueryParameter));

        DraritixTrace.WriteLine(owner, executionOptions,
                                $"Add response type '{oauthEndpoint.ResponseType}' to authentication URL: {oauthEndpoint.ResponseType.Description}.", "itgenoda511", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions,
                                $"Specify no specific response type in {DisplayName} authentication URL.", "itgenoda550", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerAlias: Name, dataContainerAlias: DataContainerAlias);
      }

      // An empty client ID leaves client_id out of the URL.
      if (!string.IsNullOrEmpty(oauthEndpoint.ClientId))
      {
        if (!isFirstParameter)
        {
          builder.Append('?');
          isFirstParameter = true;
        }
        else
        {
          builder.Append('&');
        }
        builder.Append("client_id");
        builder.Append("=");
        builder.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.ClientId));
      }

      // The redirectUri argument takes precedence over the configured RedirectUrl, and at most one
      // redirect_uri parameter is written.
      if (!string.IsNullOrEmpty(redirectUri))
      {
        if (!isFirstParameter)
        {
          builder.Append('?');
          isFirstParameter = true;
        }
        else
        {
          builder.Append('&');
        }
        builder.Append("redirect_uri");
        builder.Append("=");
        builder.Append(HttpHelper.UrlEncode(owner, executionOptions, redirectUri));
      }
      else if (!string.IsNullOrEmpty(oauthEndpoint.RedirectUrl))
      {
        if (!isFirstParameter)
        {
          builder.Append('?');
          isFirstParameter = true;
        }
        else
        {
          builder.Append('&');
        }
        builder.Append("redirect_uri");
        builder.Append("=");
        builder.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.RedirectUrl));
      }

      // The scope is URL-encoded as one value, so a space-separated scope list is encoded as a
      // single string.
      if (!string.IsNullOrEmpty(oauthEndpoint.Scope))
      {
        if (!isFirstParameter)
        {
          builder.Append('?');
          isFirstParameter = true;
        }
        else
        {
          builder.Append('&');
        }
        builder.Append("scope");
        builder.Append("=");
        builder.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.Scope));
      }

      // The state is echoed back by the authorization server after login; it is left out when it
      // is null or empty.
      if (!string.IsNullOrEmpty(state))
      {
        if (!isFirstParameter)
        {
          builder.Append('?');
          isFirstParameter = true;
        }
        else
        {
          builder.Append('&');
        }
        builder.Append("state");
        builder.Append("=");
        builder.Append(HttpHelper.UrlEncode(owner, executionOptions, state));
      }

      return builder.ToString();
    }

    // This path is reached only when no endpoint configuration exists, and oauthEndpoint is null
    // in that case.
    return null;
  }

  /// <summary>
  /// Returns the URL of the OAuth tokens endpoint.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="connectionAttributes"></param>
  /// <returns></returns>
  protected virtual string GetAuthorizationServerTokenEndpointUrl(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ConnectionStringAttributes connectionAttributes
  )
  {
    var apiUrl = GetApiUrlFromConnection(owner, executionOptions, connectionAttributes);

    var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, apiUrl, connectionAttributes);

    // An empty TokenUrl is turned into null, so callers only need to check for null.
    if (!string.IsNullOrEmpty(oauthEndpoint?.TokenUrl))
    {
      return oauthEndpoint.TokenUrl;
    }
    else
    {
      return null;
    }
  }

  /// <summary>
  /// To determine the tenant for software as a service.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="connectionAttributes"></param>
  protected virtual string GetApiUrlFromConnection(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ConnectionStringAttributes connectionAttributes
    )
  {
    // This reads the "api-url" connection attribute and gives null when it is absent.
    return
      connectionAttributes.TryGetValue(owner, executionOptions, "api-url", out string apiUrl)
        ? apiUrl
        : null;
  }

  /// <summary>
  /// Returns the URL to logoff for single sign-on based initial OAuth token acquisition.
  /// </summary>
  /// <returns></returns>
  protected virtual string GetAuthenticationLogOffUrl()
  {
    // The base implementation has no log-off URL; derived providers may override it.
    return null;
  }

  /// <summary>
  /// Acquire the OAuth access token using a (new) OAuth refresh token.
  ///
  /// Does not perform any critical section management.
  /// </summary>
  /// <param name="owner">The owner of the processing resource used for logging.</param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <returns></returns>
  private bool AcquireOAuthAccessTokenUnlocked(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep
    )
  {
    // Without a refresh token, only a new authorization through the manager can produce tokens.
    if (string.IsNullOrEmpty(OAuthRefreshToken))
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                              $"No {DisplayName} OAuth refresh token available. Try to show the logon dialog client side.",
                              "itgenoda551",
                              LoggingLevel.Debug,
                              tags: LoggingTags.OAuthTags,
                              providerAlias: Name,
                              dataContainerAlias: DataContainerAlias);

      // Try to get an authorization code, since a refresh token is no longer valid.
      //
      // If the user is not present, the connection fails as there is no postback for the
      // authorization code.

      return Manager.RefreshOAuthToken(owner, executionOptions, this);
    }
    else
    {
      // Retrieve connection attributes.

      var connectionAttributes = (
                                   GetDataContainerNotNull(owner, executionOptions)
                                      .GetConnectionAttributes(
                                                                owner,
                                                                executionOptions,
                                                                false,
                                                                out var _
                                        ));

      // The endpoint configuration supplies the TokenUrl and ClientId that form the refresh lock
      // key below.
      var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

      // Without endpoint configuration there is no token URL to refresh against, so the attempt
      // fails instead of throwing.
      if (oauthEndpoint == null)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
                                $"No {DisplayName} OAuth end point information available.",
                                "itgenoda552",
                                LoggingLevel.Debug,
                                tags: LoggingTags.OAuthTags,
                                providerAlias: Name,
                                dataContainerAlias: DataContainerAlias
                                );

        return false;
      }

      // This counts how often a successor was found for the current refresh token. It bounds the
      // waiting to four rounds before refreshing regardless.
      int retryCount = 0;

      while (true)
      {
        // If another connection has already stored a newer token registration for this endpoint,
        // it is adopted and no request is sent.
        if (TryTakeOverNewerRegistration(owner,
               executionOptions,
               oauthEndpoint))
        {
          return true;
        }

        // The refresh token is re-read on each pass because adopting a registration can change it;
        // null is mapped to an empty string for the lock key.
        var oauthRefreshToken = OAuthRefreshToken ?? string.Empty;

        // The lock is keyed on token URL, client ID and refresh token, so connections sharing one
        // refresh token refresh one at a time instead of spending it concurrently.
        lock (OAuthRefreshTokenSuccessors.GetRefreshLock(owner, executionOptions, oauthEndpoint.TokenUrl,
                                                         oauthEndpoint.ClientId, oauthRefreshToken))
        {
          if (retryCount < 4)
          {
            // A successor found while holding the lock means another thread refreshed meanwhile;
            // the loop then goes back to adopt that result.
            if (OAuthRefreshTokenSuccessors.FindNewest(owner, executionOptions, oauthEndpoint.TokenUrl,
                                                       oauthEndpoint.ClientId, oauthRefreshToken, DateTime.UtcNow) != null)
            {
              retryCount++;

              // Continue leaves the lock block, releasing the lock before the next
              // TryTakeOverNewerRegistration call.
              continue;
            }
          }

          // This is reached after four retries or when no successor exists, and the lock is still
          // held so the refresh stays serialized.
          return TryRefreshOAuthAccessToken(owner, executionOptions, sqlExecutionStep, connectionAttributes, oauthEndpoint);
        }
      }
    }
  }

  /// <summary>
  /// The margin in seconds before expiration time the OAuth tokens need to be renewed.
  /// </summary>
  /// <returns>Margin in seconds; At least 5 seconds, at most 3600 seconds.</returns>
  private int GetBeforeExpirationRefreshMarginInSeconds()
    => Math.Min(Math.Max(RefreshOAuthTokenBeforeExpirationSec, 5), 60 * 60);
}
