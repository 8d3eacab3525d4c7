/*
 * Adds OAuth to a JSON-over-HTTP provider. It publishes the OAuth settings as provider attributes,
 * builds the interactive authorization URL and turns a received token into a usable access token.
 * The token can be an authorization code, a refresh token, encoded client credentials or a ready
 * access token. Every outgoing request gets a Bearer header from the current access token, and the
 * token is renewed shortly before it expires. Renewal goes through a lock with a five-second
 * throttle, so concurrent requests share one attempt. OAuth-style error replies of the form
 * {"error":"..."} are mapped to OData errors before falling back to the base provider's error
 * handling.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Net.Http;
using System.Net.Security;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;

using Draritix.Basics;
using Draritix.Data.Enumerations;
using Microsoft.Net.Http.Headers;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// OAuth-extended connector to a web service returning results in JavaScript Object Notation (JSON) format.
/// </summary>
public abstract partial class JsonProviderFromHttpWithOAuthBase
  : JsonProviderFromHttpBase,
    ISupportsOAuth
{
  #region Private constants

  /// <summary>
  /// One cookie container per provider instance. It is attached to every authenticated request
  /// while AddCookieContainerToRequest is on, so session cookies returned by the service are sent
  /// back on later calls.
  /// </summary>
  private readonly CookieContainer _cookieContainer = new();

  private DateTime? _oauthTokenAcquiredUtc;

  private int? _refreshOAuthTokenBeforeExpirationSec;

  private const int DEFAULT_REFRESH_OAUTH_TOKEN_BEFORE_EXPIRATION_SEC = 30;

  private int _oauthTokenRefreshCount;

  private OAuthToken? _oauthToken;

  private string? _oauthRefreshToken;

  private DateTime? _oauthTokenExpiresUtc;

  private int _oauthTokenVersion;

  /// <summary>
  /// Name of the provider attribute holding the secret for two-step authentication.
  /// </summary>
  public const string TOTP_SECRET = "totp-secret";

  private string? _clientId;

  private string? _clientSecret;

  private string? _accessTokenOverride;

  private int _clientIdHash;

  private string? _refreshTokenOverride;

  private int _refreshTokenOverrideHash;

  private string? _redirectUrl;

  private int _redirectUrlHash;

  private string? _tokenUrl;

  private string? _scope;

  private string? _totpSecret;

  private string? _authenticationUrl;

  private string? _oauthApiBaseUrl;

  private string? _oauthState;

  private const int OAUTH_SETTING_LIMIT = 4;

  /// <summary>
  /// Time of the most recent renewal attempt, successful, failed or thrown. Reauthenticate uses it
  /// to throttle attempts to one per five seconds; null means no attempt has been made yet.
  /// </summary>
  private DateTime? _lastReauthenticateAttemptUtc;

  /// <summary>
  /// Outcome of the most recent completed renewal attempt. Reauthenticate returns it to callers
  /// that are throttled. An attempt that throws does not update it, so the value from the attempt
  /// before stays.
  /// </summary>
  private bool _lastReauthenticateAttemptSuccess;

  #endregion

  #region Protected methods

  /// <summary>
  /// Gets the OAuth endpoint for authentication.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param>
  /// <param name="apiUrl">Base URL for API.</param>
  /// <param name="connectionAttributes">Connection attributes.</param>
  /// <returns>Section of provider-specific parameters.</returns>
  public abstract OAuthAuthEndpoint? GetOAuthAuthenticationEndpoint(
    GlobalState                                                             owner,
    ExecutionOptions                                                        executionOptions,
    SqlExecutionStep?                                                       sqlExecutionStep,
    string?                                                                 apiUrl,
    ConnectionStringAttributes?                                             connectionAttributes
    );

  #endregion
  #region Overridden ICore methods

  /// <summary>
  /// Gets the general as well as HTTP API provider attributes.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param>
  /// <returns>List of provider attributes.</returns>
  public override ProviderAttributes GetProviderAttributes(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep
    )
  {
    // Starts from the base provider's attributes and appends nine OAuth ones. They are client ID,
    // client secret, access token, refresh token, redirect URL, token URL, scope, two-step secret
    // and pre-expiry refresh seconds. Each binds a getter and setter of this class, so reading or
    // writing the attribute goes straight to provider state. The client ID, added first, also
    // accepts the aliases "client-id" and "client_id" and sorts at priority 100 in the advanced
    // category.
    var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // API token.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
        "api-client-id",
        "{res:fenladex_oauth_client_id}",
        "{res:fenladex_pae_api_client_id}",
        Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_pae_api_client_id_expl"),
        null,
        GetClientId,
        SetClientIdCentral,
        aliases:["client-id", "client_id"],
        sortPriority:100,
        category: ProviderAttributeCategories.Advanced));

    // The client secret accepts "client-secret" and "client_secret" as aliases. Its value is
    // always masked when displayed, and it sorts right after the client ID at priority 110.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
        "api-client-secret",
        "{res:fenladex_oauth_client_secret}",
        "{res:fenladex_pae_api_client_secret}",
        null,
        null,
        GetClientSecret,
        SetClientSecretCentral,
        aliases:["client-secret", "client_secret"],
        displaySecurityLevel:ProviderAttributeValueDisplaySecurityLevel.MaskAlways,
        sortPriority:110,
        category: ProviderAttributeCategories.Advanced));

    // The access token is bound to GetOAuthAccessToken and SetOAuthAccessToken, so setting this
    // attribute replaces the token used for requests. Like the other secrets it is always masked,
    // and it shares sort priority 120 with the refresh token.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
  
        "api-access-token",
        "{res:fenladex_oauth_access_token}",
        "{res:fenladex_pae_api_access_token}",
        null,
        null,
        GetOAuthAccessToken,
        SetOAuthAccessToken,
        true,
        displaySecurityLevel:ProviderAttributeValueDisplaySecurityLevel.MaskAlways,
        sortPriority:120,
        category: ProviderAttributeCategories.Advanced));

    // The refresh token is masked like the access token and carries its own translated
    // explanation. GetOAuthToken uses a refresh token found in the connection attributes when no
    // access token is given there.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
        "api-refresh-token",
        "{res:fenladex_oauth_refresh_token}",
        "{res:fenladex_pae_api_refresh_token}",
        Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_pae_api_refresh_token_expl"),
        null,
        GetRefreshToken,
        SetRefreshToken,
        displaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.MaskAlways,
        sortPriority: 120,
        category: ProviderAttributeCategories.Advanced));

    // The redirect URL's explanation joins three translated texts with single spaces: a general
    // one and two deployment-specific ones. When a caller passes no redirect URI,
    // GetAuthenticationUrl and SetOAuthToken fall back to the endpoint's redirect URL.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
        "api-redirect-url",
        "{res:fenladex_oauth_redirect_uri}",
        "{res:fenladex_pae_api_redirect_url}",
        string.Join(" ",
          Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_pae_api_redirect_url_expl"),
          Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_pae_api_redirect_onprem"),
          Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_pae_api_redirect_shared")
        ),
        null,
        GetRedirectUrl,
        SetRedirectUrl,
        sortPriority: 130,
        category: ProviderAttributeCategories.Advanced));

    // The token URL is displayed unmasked and has no sort priority or category, unlike the secrets
    // above. CheckUrls requires the endpoint's token URL whenever OAuth is in use.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
        "api-token-url",
        "{res:fenladex_oauth_token_uri}",
        "{res:fenladex_pae_api_token_url}",
        null,
        null,
        GetTokenUrl,
        SetTokenUrl,
        false,
        true,
        true,
        false,
        displaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.DisplayUnbound));

    // The scope uses the central setter, like the client ID and client secret, and is displayed
    // unmasked. The endpoint's scope is added to the authorization URL and to the
    // client-credentials form.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
        "api-scope",
        "{res:fenladex_oauth_scope}",
        "{res:fenladex_pae_api_scope}",
        null,
        null,
        GetScope,
        SetScopeCentral,
        false,
        true,
        true,
        false,
        displaySecurityLevel:ProviderAttributeValueDisplaySecurityLevel.DisplayUnbound));

    // The two-step authentication secret is registered under the public TOTP_SECRET name, so other
    // code can look it up by that constant. It is always masked and sorts last among the advanced
    // OAuth settings at priority 140.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
        TOTP_SECRET,
        "{res:fenladex_two_step_secret}",
        "{res:fenladex_pae_totp_secret_desc}",
        null,
        null,
        GetTotpSecret,
        SetTotpSecret,
        displaySecurityLevel:ProviderAttributeValueDisplaySecurityLevel.MaskAlways,
        sortPriority:140,
        category:ProviderAttributeCategories.Advanced));

    // The only integer attribute, holding the configured number of seconds to renew before expiry;
    // unlike the string ones it also passes a default-value getter. AddAuthenticationToRequest
    // applies the margin from GetRefreshOAuthTokenBeforeExpirationSecCalculated and records this
    // configured value beside it when renewal fails.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<int>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(JsonProviderFromHttpWithOAuthBase),
        "api-pre-expiry-refresh-sec",
        "{res:fenladex_oauth_pretexprefresh_s}",
        "{res:fenladex_pae_api_pre_expiry_refresh_sec}",
        null,
        GetRefreshOAuthTokenBeforeExpiration,
        GetRefreshOAuthTokenBeforeExpirationSec,
        SetRefreshOAuthTokenBeforeExpirationSec,
        true,
        true,
        true,
        false,
        displaySecurityLevel:ProviderAttributeValueDisplaySecurityLevel.DisplayUnbound));

    // The list now holds the base attributes followed by the OAuth ones in the order they were
    // added.
    return result;
  }

  /// <summary>
  /// Sets the OAuth token to use.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param>
  /// <param name="token">
  /// OAuth token; indicates sync - or unsynchronize with OAuth service when value non null - null respectively.
  /// </param>
  public void SetOAuthToken(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    OAuthToken?       token
    )
  {
    // A non-null token is dispatched on its type: authorization codes, refresh tokens and client
    // credentials are exchanged at the token endpoint, while an access token is stored as is. Null
    // clears the stored state instead.
    if (token != null)
    {
      // Authorization-code path: the code received from the interactive login is exchanged for an
      // access token.
      if (token.Type == OAuthTokenType.AuthorizationCode)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Configure {DisplayName} OAuth token using authorization code.", "itgenoda538", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

        // Connection attributes come from the data container; the out value is discarded. They
        // feed both the token endpoint URL and the endpoint configuration below.
        var connectionAttributes      = GetDataContainerNotNull(owner, executionOptions).GetConnectionAttributes(owner, executionOptions, false, out _);
        // The token endpoint URL is resolved before the endpoint configuration. Its value is used
        // for the exchange even when no endpoint configuration exists.
        var authorizationServerTokenEndpoint = GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes);

        // The endpoint configuration is built from ApiBaseUrl. GetAuthenticationUrl uses the URL
        // taken from the connection attributes instead.
        var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

        if (oauthEndpoint != null)
        {
          // Only missing values are filled from the endpoint, so a redirect URI, client ID or
          // secret carried by the caller's token always wins. The token object itself is changed,
          // so the caller sees the filled values afterwards.
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = oauthEndpoint.RedirectUrl;

            DraritixTrace.WriteLine(owner, executionOptions, $"Redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.", "itgenoda539", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = oauthEndpoint.ClientId;

            // The client ID goes through the sensitive trace writer at debug level, with the ID
            // passed separately, rather than the plain OAuth trace.
            DraritixTrace.WriteSensitiveLine(owner, executionOptions, $"Client ID: {token.ClientId}.",  "itgenoda707", LoggingLevel.Debug, token.ClientId, containerId: DataContainerAlias, containerName: Name);
          }

          // The secret is checked for null or zero length without string.IsNullOrEmpty. This lets
          // the same test hold whatever type ClientSecret has, as long as it exposes Length.
          if (token.ClientSecret == null || token.ClientSecret.Length == 0)
          {
            token.ClientSecret = oauthEndpoint.ClientSecret;

            DraritixTrace.WriteLine(owner, executionOptions, $"Assigned {DisplayName} client secret.", "itgenoda540", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }
        }

        // No object definition applies to a token exchange, so null is passed down to the HTTP
        // call.
        var objectDefinition = default(ObjectDefinition);

        // The code itself travels as TokenValue. Without an endpoint configuration the response
        // type defaults to the authorization code grant flow, and the redirect URI, client ID and
        // secret are whatever the token already carried.
        ExchangeOAuthAuthorizationCodeForAccessToken(
          owner,
          executionOptions,
          sqlExecutionStep,
          token.TokenValue,
          token.RedirectUri,
          authorizationServerTokenEndpoint,
          token.ClientId,
          token.ClientSecret,
          oauthEndpoint?.ResponseType ?? OAuthTokenResponseType.AuthorizationCodeGrantFlow,
          objectDefinition);
      }
      else if (token.Type == OAuthTokenType.RefreshToken)
      {
        // Refresh-token path: the same filling from the endpoint as above, then the refresh token
        // is traded for a new access token.
        DraritixTrace.WriteLine(owner, executionOptions, $"Configure {DisplayName} OAuth access token using received refresh token.", "itgenoda541", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

        var connectionAttributes      = GetDataContainerNotNull(owner, executionOptions).GetConnectionAttributes(owner, executionOptions, false, out _);
        var authorizationServerTokenEndpoint = GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes);

        var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

        if (oauthEndpoint != null)
        {
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = oauthEndpoint.RedirectUrl;

            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.",  "itgenoda542", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = oauthEndpoint.ClientId;

            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} client ID: {token.ClientId}.",  "itgenoda543", LoggingLevel.Debug, null, token.ClientId, tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }

          if (token.ClientSecret == null || token.ClientSecret.Length == 0)
          {
            token.ClientSecret = oauthEndpoint.ClientSecret;

            DraritixTrace.WriteLine(owner, executionOptions, $"Assigned {DisplayName} client secret.", "itgenoda544", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }
        }

        var objectDefinition = default(ObjectDefinition);

        // The whole token is passed, not its fields, because
        // ExchangeOAuthRefreshTokenForAccessToken also checks its type and reuses its redirect URI
        // for the new access token.
        ExchangeOAuthRefreshTokenForAccessToken(
          owner,
          executionOptions,
          sqlExecutionStep,
          token,
          authorizationServerTokenEndpoint,
          objectDefinition
          );
      }
      else if (token.Type == OAuthTokenType.ClientCredentials)
      {
        // Client-credentials path: TokenValue holds the Base64-encoded "clientId:clientSecret"
        // pair built by GetOAuthToken.
        DraritixTrace.WriteLine(owner, executionOptions, $"Configure {DisplayName} OAuth access token using received client credentials.", "itgenoda545", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

        var connectionAttributes      = GetDataContainerNotNull(owner, executionOptions).GetConnectionAttributes(owner, executionOptions, false, out _);
        var authorizationServerTokenEndpoint = GetAuthorizationServerTokenEndpointUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes);

        var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

        if (oauthEndpoint != null)
        {
          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = oauthEndpoint.RedirectUrl;

            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}.",  "itgenoda546", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = oauthEndpoint.ClientId;

            DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} client ID: {token.ClientId}.",  "itgenoda547", LoggingLevel.Debug, null, token.ClientId, tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }

          if (token.ClientSecret == null || token.ClientSecret.Length == 0)
          {
            token.ClientSecret = oauthEndpoint.ClientSecret;

            // This trace line carries no container ID or name, unlike the matching lines in the
            // other two branches.
            DraritixTrace.WriteLine(owner, executionOptions, "Assigned client secret.",  "itgenoda548", tags: LoggingTags.OAuthTags);
          }
        }

        var objectDefinition = default(ObjectDefinition);

        // The endpoint configuration is passed on so its scope, when set, can be added to the
        // token request form.
        ExchangeOAuthClientCredentialsForAccessToken(
          owner,
          executionOptions,
          sqlExecutionStep,
          token,
          authorizationServerTokenEndpoint,
          objectDefinition,
          oauthEndpoint
          );
      }
      else if (token.Type == OAuthTokenType.AccessToken)
      {
        // A ready access token is used directly; only an anonymized form of its value is written
        // to the trace.
        DraritixTrace.WriteLine(owner, executionOptions, $"Configure {DisplayName} OAuth token using received token and value '{HttpHelper.AnonymizeToken(owner, executionOptions, token.TokenValue)}'.", "itgenoda549", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

        // The three-argument overload stores the access token without any exchange.
        SetOAuthToken(owner, executionOptions, token);
      }
      else
      {
        // Any token type outside the four handled here is rejected before any state is changed.
        throw new DraritixSystemException(owner, executionOptions, "itgenoda045", $"Unknown {DisplayName} OAuth token type {token.Type}.");
      }
    }
    else
    {
      // Unsynchronize OAuth.
      SetOAuthToken(owner, executionOptions, null);

      // The refresh token is cleared too. Otherwise a later renewal could silently restore the
      // access token that was just removed.
      SetOAuthRefreshToken(owner, executionOptions, null);
    }
  }

  /// <summary>
  /// Gets the URL for authentication using OAuth.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param>
  /// <param name="connectionAttributes">Connection attributes.</param>
  /// <param name="state">State combined in the OAuth request and response.</param>
  /// <param name="forceLogOff">Indicates if the session should be terminated before authenticating again.</param>
  /// <param name="redirectUri">Redirect URI for gotten access token or null default value for gotten redirect; has precedence above redirect value in endpoint specifications.</param>
  /// <param name="oauthEndpoint">
  /// OAuth endpoint configuration, like redirect URL, for debugging purposes.
  /// </param> 
  /// <returns>Authentication URL if applicable; null otherwise.</returns>
  protected virtual string? GetAuthenticationUrl(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep?           sqlExecutionStep,
    ConnectionStringAttributes? connectionAttributes,
    string?                     state,
    string?                     redirectUri,
    bool                        forceLogOff,
    out OAuthAuthEndpoint?      oauthEndpoint
    )
  {
    // The API URL is read from the given connection attributes, so an authentication URL can be
    // built for a connection that is not yet active.
    var        apiUrl  = GetApiUrlFromConnection(owner, executionOptions, connectionAttributes);
    var        result  = new StringBuilder(32);

    // The out endpoint is assigned before any return or throw. Callers get the configuration even
    // when the result is null.
    oauthEndpoint = GetOAuthAuthenticationEndpoint(
      owner, 
      executionOptions, 
      sqlExecutionStep,
      apiUrl,
      connectionAttributes
      );

    if (oauthEndpoint != null)
    {
      // Without an authentication URL, only the two client-credentials flows are accepted. They
      // need no browser login, so null is returned; any other flow has no usable login page and
      // raises a validation error naming the API URL.
      if (string.IsNullOrEmpty(oauthEndpoint.AuthenticationUrl))
      {
        // Client credentials.
        if (oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow || oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
        {
          // Non-interactive since tokens come from client ID and client secret.
          // Auth URL is not applicable for client credentials.
          return null;
        }

        throw new ValidationException(owner, executionOptions, "itgenerr054", StringifyFormat.FormatSafe(Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err054_user_message_par1"), apiUrl));
      }

      // The configured URL is copied first; every parameter below is appended with '?' or '&'
      // depending on what came before it.
      result.Append(oauthEndpoint.AuthenticationUrl);

      // If the configured URL already has a query, the first added parameter must start with '&'.
      // Example: with response type R and client ID C, a base URL without '?' becomes
      // base?response_type=R&client_id=C. A base ending in ?x=1 becomes
      // base?x=1&response_type=R&client_id=C.
      var hadFirstParam = oauthEndpoint.AuthenticationUrl.Contains('?');

      // The response type is optional; when set, its request query parameter is URL-encoded into
      // response_type.
      if (oauthEndpoint.ResponseType != null)
      {
        if (!hadFirstParam)
        {
          result.Append('?');

          hadFirstParam = true;
        }
        else
        {
          result.Append('&');
        }

        result.Append("response_type=");
        result.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.ResponseType.RequestQueryParameter));

        DraritixTrace.WriteLine(owner, executionOptions, $"Add response type '{oauthEndpoint.ResponseType}' to authentication URL: {oauthEndpoint.ResponseType.Description}.", "itgenoda511", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Specify no specific response type in {DisplayName} authentication URL.", "itgenoda550", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
      }

      // client_id is added only when the endpoint has one. All values are URL-encoded through
      // HttpHelper, so reserved characters in IDs or URIs cannot break the query.
      if (!string.IsNullOrEmpty(oauthEndpoint.ClientId))
      {
        if (!hadFirstParam)
        {
          result.Append('?');

          hadFirstParam = true;
        }
        else
        {
          result.Append('&');
        }

        result.Append("client_id");
        result.Append("=");

        result.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.ClientId));
      }

      // An explicit redirect URI from the caller takes precedence over the endpoint's redirect
      // URL. At most one redirect_uri parameter is ever added.
      if (!string.IsNullOrEmpty(redirectUri))
      {
        if (!hadFirstParam)
        {
          result.Append('?');

          hadFirstParam = true;
        }
        else
        {
          result.Append('&');
        }

        result.Append("redirect_uri=");
        result.Append(HttpHelper.UrlEncode(owner, executionOptions, redirectUri));
      }
      else if (!string.IsNullOrEmpty(oauthEndpoint.RedirectUrl))
      {
        if (!hadFirstParam)
        {
          result.Append('?');

          hadFirstParam = true;
        }
        else
        {
          result.Append('&');
        }

        result.Append("redirect_uri=");
        result.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.RedirectUrl));
      }

      // Scope follows the redirect URI and is skipped when the endpoint defines none.
      if (!string.IsNullOrEmpty(oauthEndpoint.Scope))
      {
        if (!hadFirstParam)
        {
          result.Append('?');

          hadFirstParam = true;
        }
        else
        {
          result.Append('&');
        }

        result.Append("scope=");
        result.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.Scope));
      }

      // State is appended last, so it round-trips through the login and comes back with the
      // authorization response.
      if (!string.IsNullOrEmpty(state))
      {
        if (!hadFirstParam)
        {
          result.Append('?');

          hadFirstParam = true;
        }
        else
        {
          result.Append('&');
        }

        result.Append("state=");
        result.Append(HttpHelper.UrlEncode(owner, executionOptions, state));
      }

      // The parameter order is fixed: response_type, client_id, redirect_uri, scope, state. Any of
      // them is left out when its value is empty.
      return result.ToString();
    }
    else
    {
      // Without endpoint configuration there is no authentication URL; the out endpoint is null as
      // well.
      return null;
    }
  }

  /// <summary>
  /// Exchanges the OAuth refresh token to the OAuth access token.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param> 
  /// <param name="oauthToken">OAuth token with possible type OAuthTokenType.RefreshToken.</param>
  /// <param name="tokenUrl">OAuth token URL to send the authorization request to.</param>
  /// <param name="objectDefinition">Meta object information.</param>
  protected virtual void ExchangeOAuthRefreshTokenForAccessToken(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    OAuthToken        oauthToken,
    string            tokenUrl,
    ObjectDefinition? objectDefinition
  )
  {
    // The token's value is taken as the refresh token; client ID and secret come from the same
    // token, which SetOAuthToken may already have filled from the endpoint.
    var refreshToken            = oauthToken.TokenValue;
    var oauthClientId           = oauthToken.ClientId;
    var oauthClientSecret       = oauthToken.ClientSecret;

    // Input checks run in a fixed order: secret, refresh token, token URL, client ID, then token
    // type. The first failure throws, and nothing has been sent yet.
    if (string.IsNullOrEmpty(oauthClientSecret))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda335", $"Missing {DisplayName} client secret.");
    }

    // Length limits are heuristic. A secret of 5 or fewer characters is refused, so "abcde" fails
    // and "abcdef" passes. The limit is 8 for the refresh token, 12 for the token URL and 4 for
    // the client ID.
    if (oauthClientSecret.Length <= 5)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda334", $"The {DisplayName} client secret has an unrealistic short value for security-sensitive information ({oauthClientSecret.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(refreshToken))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda205", $"Missing original {DisplayName} refresh token.");
    }

    if (refreshToken.Length <= 8)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda331", $"The {DisplayName} refresh token has an unrealistic short value for security-sensitive information ({refreshToken.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(tokenUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda206", $"Missing {DisplayName} token URL.");
    }

    if (tokenUrl.Length <= 12)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda332", $"The {DisplayName} token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(oauthClientId))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda207", $"Missing {DisplayName} client ID.");
    }

    if (oauthClientId.Length <= 4)
    {
      // Short due to heuristics, not due to specification.
      throw new DraritixSystemException(owner, executionOptions, "itgenoda333", $"The {DisplayName} client ID has an unrealistic short value ({oauthClientId.Length:N0} characters).");
    }

    // The type check comes after the value checks. A wrong-typed token with a short value is
    // reported as too short rather than as the wrong type.
    if (oauthToken.Type != OAuthTokenType.RefreshToken)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda310", $"Wrong {DisplayName} token type '{oauthToken.Type}' instead of refresh token.");
    }

    // URL and refresh token are anonymized before tracing, and the line goes through the sensitive
    // writer at debug level.
    DraritixTrace.WriteSensitiveLine(owner, executionOptions, $"Retrieve {DisplayName} access token using refresh token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, refreshToken)}'.",  "itgenoda711", LoggingLevel.Debug, containerId: DataContainerAlias, containerName: Name);

    // Four form fields at most: grant type, refresh token, client ID and client secret, following
    // the refresh_token grant of OAuth 2.0.
    var formVariables = new Dictionary<string, string>(4);

    // https://docs.oracle.com/en/cloud/paas/content-cloud/rest-api-developer-guide/op-authenticate-post.html
    // https://datatracker.ietf.org/doc/html/rfc6749#page-45

    formVariables.AddSafe(owner, executionOptions, "grant_type", "refresh_token");
    // The client credentials go in the form body, not in an Authorization header.
    formVariables.AddSafe(owner, executionOptions, "refresh_token", refreshToken);

    formVariables.AddSafe(owner, executionOptions, "client_id", oauthClientId);
    formVariables.AddSafe(owner, executionOptions, "client_secret", oauthClientSecret);

    // The clock is read before the request. The computed expiry is therefore measured from request
    // start and errs early by the round-trip time; the same value later yields the elapsed time
    // reported in the refresh event.
    var gotTimingUtc          = DateTime.UtcNow;

    QueryObject? queryObject                  = null;
    // Cache settings start from the predefined set with all user options disabled, merged with
    // KeepOnRequest and the public-data-source flag.
    var oauthCache                  = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.KeepOnRequest, IsPublicDataSource);
    // The shared OAuth flow event log records each step. On failure its recent entries are dumped
    // to the trace.
    var oAuthEvents                 = OAuthFlowEvents;

    string? responseText;
    
    try
    {
      // The request is registered as an event before it is sent, so a failing call still appears
      // in the table traced by the catch below.
      oAuthEvents.RegisterEvent(owner, executionOptions, this, "itgenoda215", $"Request new {DisplayName} access token.", tokenUrl, oauthClientId, oauthClientSecret, null, refreshToken, null, null);

      // In OAuth, grant type 'refresh_token', the OAuth token could be included in the URL as well.
      responseText = PostFormUrlEncoded(
        owner, executionOptions, sqlExecutionStep,
        "READ",
        tokenUrl,
        null,
        formVariables,
        oauthCache,
        objectDefinition,
        queryObject,
        false,
        out var _,
        out var _,
        false,
        true,
        "DEFAULT",
        null,
        "application/json",
        "Token",
        true);
    }
    catch (Exception)
    {
      // Before the exception is rethrown unchanged, the last 25 OAuth events are written as a
      // table to the sensitive trace at warning level.
      DraritixTrace.WriteSensitiveLine(owner, executionOptions, oAuthEvents.GetTableText(owner, executionOptions, 25),  "itgenoda712", LoggingLevel.Warning, containerId: DataContainerAlias, containerName: Name);

      throw;
    }

    // An empty reply is treated as failure, registered as an event and thrown after this block.
    if (!string.IsNullOrEmpty(responseText))
    {
      // The reply must be a JSON object; JObject.Parse throws on anything else, and that exception
      // is not caught here.
      var accessTokenData             = Newtonsoft.Json.Linq.JObject.Parse(responseText);
      var accessToken                 = (string?)null;

      if (string.IsNullOrEmpty(accessToken))
      {
        // The access token is looked up under "token" first and then under the standard
        // "access_token", so replies using either name work.
        const string ACCESS_TOKEN_FIELD_OUTER = "token";

        var jProperty = accessTokenData[ACCESS_TOKEN_FIELD_OUTER];

        accessToken = jProperty?.Value<string>();
      }

      if (string.IsNullOrEmpty(accessToken))
      {
        const string ACCESS_TOKEN_FIELD = "access_token";

        var jProperty = accessTokenData[ACCESS_TOKEN_FIELD];

        accessToken = jProperty?.Value<string>();
      }

      // The name of the reply property holding a new refresh token comes from the token type. A
      // type without such a name is an error here, while the client-credentials exchange just
      // skips it.
      var refreshTokenParameter       = oauthToken.Type.RequestQueryParameter;

      if (refreshTokenParameter == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda917", "Missing request query parameter of refresh token type.");
      }

      var refreshTokenReceived        = accessTokenData[refreshTokenParameter]?.Value<string>();

      // expires_in is read as an integer number of seconds; a missing field leaves the expiry
      // unknown.
      var expiresIn                   = accessTokenData["expires_in"]?.Value<int>();
      // All reply fields are kept as variables on the new token, so provider-specific extras
      // remain available.
      var variables                   = accessTokenData.ToObject<Dictionary<string, object>>();

      // Example: a request started at 10:00:00 with expires_in 3600 expires at 11:00:00 UTC.
      // Without expires_in the expiry is null, and AddAuthenticationToRequest then never renews
      // ahead of time.
      var accessTokenExpirationUtc    = expiresIn == null
                                          ? (DateTime?)null
                                          : (DateTime?)gotTimingUtc.AddSeconds(expiresIn.Value);

      // The reply is checked only after all fields are read; a reply with neither "token" nor
      // "access_token" raises a validation error.
      if (string.IsNullOrEmpty(accessToken))
      {
        throw new ValidationException(owner, executionOptions, "itgenoda760", Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_oda760_msg"));
      }

      // The new access token keeps the client ID, secret and redirect URI of the refresh token it
      // came from, so a later refresh can reuse them.
      SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, accessToken, OAuthTokenType.AccessToken, accessTokenExpirationUtc, oauthToken.ClientId, oauthClientSecret, oauthToken.RedirectUri, this, variables));

      oAuthEvents.RegisterEvent(owner, executionOptions, this, "itgenoda216", $"Acquired new {DisplayName} access token.", tokenUrl, oauthClientId, oauthClientSecret, accessToken, refreshToken, null, accessTokenExpirationUtc);

      // The stored refresh token is replaced whenever the reply carries a different one. A reply
      // without a refresh token keeps the stored one.
      if (!string.IsNullOrEmpty(refreshTokenReceived) && OAuthRefreshToken != refreshTokenReceived)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"A new {DisplayName} refresh token has been received.",  "itgenoda574", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

        SetOAuthRefreshToken(owner, executionOptions, refreshTokenReceived);

        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {DisplayName} OAuth access token with new refresh token. The access token expires in {expiresIn:N0} seconds at {accessTokenExpirationUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda575", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

        oAuthEvents.RegisterEvent(owner, executionOptions, this, "itgenoda217", $"Received new {DisplayName} refresh token when acquiring access token.", tokenUrl, oauthClientId, oauthClientSecret, accessToken, refreshTokenReceived, null, accessTokenExpirationUtc);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved OAuth {DisplayName} access token with NO new refresh token. The access token expires in {expiresIn:N0} seconds at {accessTokenExpirationUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda576", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
      }
    }
    else
    {
      // The failure is registered with the refresh token used, for the event table, before
      // throwing.
      oAuthEvents.RegisterEvent(owner, executionOptions, this, "itgenoda218", $"Could not get {DisplayName} access token.", tokenUrl, oauthClientId, oauthClientSecret, null, refreshToken, null, null);

      throw new DraritixSystemException(owner, executionOptions, "itgenoda880", $"No result from {DisplayName} endpoint.");
    }

    // The refresh event reports how long the exchange took, from before the request to after the
    // new token was stored.
    RaiseOAuthTokenRefreshEvent(owner, executionOptions, sqlExecutionStep, "itgenoda496", Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_refresh"), DateTime.UtcNow - gotTimingUtc);
  }

  /// <summary>
  /// Exchanges the OAuth client credentials to the OAuth access token.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param> 
  /// <param name="oauthToken">OAuth token with possible type OAuthTokenType.ClientCredentials.</param>
  /// <param name="tokenUrl">OAuth token URL to send the authorization request to.</param>
  /// <param name="objectDefinition">Meta object information.</param>
  /// <param name="oauthEndpoint">OAuth endpoint configuration, like redirect URL, for debugging purposes.</param>
  protected virtual void ExchangeOAuthClientCredentialsForAccessToken(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    SqlExecutionStep?  sqlExecutionStep,
    OAuthToken         oauthToken,
    string             tokenUrl,
    ObjectDefinition?  objectDefinition,
    OAuthAuthEndpoint? oauthEndpoint
    )
  {
    // For client credentials TokenValue holds the encoded credential pair; it is named
    // refreshToken only to mirror the refresh exchange.
    var refreshToken            = oauthToken.TokenValue;
    var oauthClientId           = oauthToken.ClientId;
    var oauthClientSecret       = oauthToken.ClientSecret;

    // Same order of checks and same length limits as the refresh exchange: secret above 5,
    // credentials above 8, token URL above 12, client ID above 4 characters.
    if (string.IsNullOrEmpty(oauthClientSecret))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda364", "Missing client secret.");
    }

    if (oauthClientSecret.Length <= 5)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda365", $"The {DisplayName} client secret has an unrealistic short value for security-sensitive information ({oauthClientSecret.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(refreshToken))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda366", $"Missing original {DisplayName} client credentials.");
    }

    if (refreshToken.Length <= 8)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda367", $"The {DisplayName} client credentials has an unrealistic short value for security-sensitive information ({refreshToken.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(tokenUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda368", $"Missing {DisplayName} token URL.");
    }

    if (tokenUrl.Length <= 12)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda369", $"The {DisplayName} token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(oauthClientId))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda370", $"Missing {DisplayName} client ID.");
    }

    if (oauthClientId.Length <= 4)
    {
      // Short due to heuristics, not due to specification.
      throw new DraritixSystemException(owner, executionOptions, "itgenoda371", $"The {DisplayName} client ID has an unrealistic short value ({oauthClientId.Length:N0} characters).");
    }

    // The token must be of the client-credentials type; otherwise the exchange stops here, before
    // any request.
    if (oauthToken.Type != OAuthTokenType.ClientCredentials)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda372", $"Wrong {DisplayName} token type '{oauthToken.Type}' instead of client credentials.");
    }

    DraritixTrace.WriteSensitiveLine(owner, executionOptions, $"Retrieve {DisplayName} access token using client credentials from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, refreshToken)}'.",  "itgenoda713", LoggingLevel.Debug, containerId: DataContainerAlias, containerName: Name);

    var formVariables = new Dictionary<string, string>(4);

    // https://docs.oracle.com/en/cloud/paas/content-cloud/rest-api-developer-guide/op-authenticate-post.html

    formVariables.AddSafe(owner, executionOptions, "grant_type", "client_credentials");

    // The scope is sent only when the endpoint configuration exists and defines one; the
    // null-conditional check lets a null endpoint through.
    if (!string.IsNullOrEmpty(oauthEndpoint?.Scope))
    {
      formVariables.AddSafe(owner, executionOptions, "scope", oauthEndpoint.Scope);
    }
    
    formVariables.AddSafe(owner, executionOptions, "client_id", oauthClientId);
    formVariables.AddSafe(owner, executionOptions, "client_secret", oauthClientSecret);
    
    var gotTimingUtc          = DateTime.UtcNow;

    QueryObject? queryObject                  = null;
    var oauthCache                  = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.KeepOnRequest, IsPublicDataSource);
    var oAuthEvents                 = OAuthFlowEvents;

    string? responseText;
    
    try
    {
      oAuthEvents.RegisterEvent(owner, executionOptions, this, "itgenoda373", $"Request new {DisplayName} access token.", tokenUrl, oauthClientId, oauthClientSecret, null, refreshToken, null, null);

      // In OAuth, grant type 'client_credentials' the OAuth token could be included in the URL as well.
      responseText = PostFormUrlEncoded(
        owner, executionOptions, sqlExecutionStep,
        "READ",
        tokenUrl,
        null,
        formVariables,
        oauthCache,
        objectDefinition,
        queryObject,
        false,
        out var _,
        out var _,
        false,
        true,
        "DEFAULT",
        null,
        "application/json",
        "Token",
        true);
    }
    catch (Exception)
    {
      DraritixTrace.WriteSensitiveLine(owner, executionOptions, oAuthEvents.GetTableText(owner, executionOptions, 25),  "itgenoda714", LoggingLevel.Warning, containerId: DataContainerAlias, containerName: Name);

      throw;
    }

    if (!string.IsNullOrEmpty(responseText))
    {
      var accessTokenData             = Newtonsoft.Json.Linq.JObject.Parse(responseText);
      var accessToken                 = (string?)null;

      if (string.IsNullOrEmpty(accessToken))
      {
        const string ACCESS_TOKEN_FIELD_OUTER = "token";

        var jProperty = accessTokenData[ACCESS_TOKEN_FIELD_OUTER];

        accessToken = jProperty?.Value<string>();
      }

      if (string.IsNullOrEmpty(accessToken))
      {
        const string ACCESS_TOKEN_FIELD = "access_token";

        var jProperty = accessTokenData[ACCESS_TOKEN_FIELD];

        accessToken = jProperty?.Value<string>();
      }

      // A token type without a refresh-token parameter name yields null here instead of an
      // exception.
      var refreshTokenReceived        = string.IsNullOrEmpty(oauthToken.Type.RequestQueryParameter)
                                          ? null
                                          : accessTokenData[oauthToken.Type.RequestQueryParameter]?.Value<string>();

      var expiresIn                   = accessTokenData["expires_in"]?.Value<int>();
      var variables                   = accessTokenData.ToObject<Dictionary<string, object>>();

      // Without expires_in the token is treated as never expiring. With DateTime.MaxValue the
      // pre-expiry check in AddAuthenticationToRequest is never true, so it is renewed only
      // through other paths.
      var accessTokenExpirationUtc    = expiresIn == null
                                          ? (DateTime?)DateTime.MaxValue
                                          : (DateTime?)gotTimingUtc.AddSeconds(expiresIn.Value);

      if (string.IsNullOrEmpty(accessToken))
      {
        throw new ValidationException(owner, executionOptions, "itgenoda761", Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_oda761_msg"));
      }

      SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, accessToken, OAuthTokenType.AccessToken, accessTokenExpirationUtc, oauthToken.ClientId, oauthClientSecret, oauthToken.RedirectUri, this, variables));

      oAuthEvents.RegisterEvent(owner, executionOptions, this, "itgenoda374", $"Acquired new access token.", tokenUrl, oauthClientId, oauthClientSecret, accessToken, refreshToken, null, accessTokenExpirationUtc);

      // Any difference replaces the stored refresh token. This includes a reply without one, which
      // sets it to null when one was stored before.
      if (OAuthRefreshToken != refreshTokenReceived)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"A new {DisplayName} refresh token has been received.",  "itgenoda577", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

        SetOAuthRefreshToken(owner, executionOptions, refreshTokenReceived);

        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {DisplayName} OAuth access token with new refresh token. The access token expires in {expiresIn:N0} seconds at {accessTokenExpirationUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda578", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

        oAuthEvents.RegisterEvent(owner, executionOptions, this, "itgenoda375", $"Received new {DisplayName} refresh token when acquiring access token.", tokenUrl, oauthClientId, oauthClientSecret, accessToken, refreshTokenReceived, null, accessTokenExpirationUtc);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {DisplayName} OAuth access token with NO new refresh token. The access token expires in {expiresIn:N0} seconds at {accessTokenExpirationUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda579", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
      }
    }
    else
    {
      oAuthEvents.RegisterEvent(owner, executionOptions, this, "itgenoda376", $"Could not get {DisplayName} access token.", tokenUrl, oauthClientId, oauthClientSecret, null, refreshToken, null, null);

      throw new DraritixSystemException(owner, executionOptions, "itgenoda377", $"No result from {DisplayName} endpoint.");
    }

    // The event is raised with its own translated context, so client-credentials renewals can be
    // told apart from refresh-token renewals.
    RaiseOAuthTokenRefreshEvent(owner, executionOptions, sqlExecutionStep, "itgenoda720", Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_client_credentials"), DateTime.UtcNow - gotTimingUtc);
  }

  /// <summary>
  /// Checks the web service as well as authorization URL and raises a validation exception if a problem was found.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param> 
  protected override void CheckUrls(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep
    )
  {
    // Base URL checks run first; the OAuth checks below only add to them.
    base.CheckUrls(owner, executionOptions, sqlExecutionStep);

    DraritixTrace.WriteLine(owner, executionOptions, $"Configure URLs of {DisplayName} provider.", "itgenoda581", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

    // The OAuth checks apply only when this database and data container are set up to use an OAuth
    // token.
    if (UseOAuthToken(owner, executionOptions, sqlExecutionStep, GetDatabaseNotNull(owner, executionOptions), GetDataContainerNotNull(owner, executionOptions)))
    {
      var connectionAttributes    = GetDataContainerNotNull(owner, executionOptions).GetConnectionAttributes(owner, executionOptions, false, out _);
      var oauthEndpoint                  = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

      // Endpoint configuration is required once OAuth is in use; without it no token could be
      // obtained.
      if (oauthEndpoint is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenexl042", $"No {DisplayName} OAuth endpoint information available.");
      }

      // An authentication URL is required except for the two client-credentials flows, matching
      // the rule in GetAuthenticationUrl.
      if (string.IsNullOrEmpty(oauthEndpoint.AuthenticationUrl) && oauthEndpoint.ResponseType != OAuthTokenResponseType.ClientCredentialsFlow && oauthEndpoint.ResponseType != OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
      {
        throw new ValidationException(owner, executionOptions, "itgenerr025", Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err025_user_message"));
      }
      
      DraritixTrace.WriteLine(owner, executionOptions, $"OAuth authentication URL: {HttpHelper.AnonymizeUrl(owner, executionOptions, oauthEndpoint.AuthenticationUrl)}",  "itgenoda582", tags: LoggingTags.OAuthTags);

      // Every flow needs a token URL, since all exchanges post to it.
      if (string.IsNullOrEmpty(oauthEndpoint.TokenUrl))
      {
        throw new ValidationException(owner, executionOptions, "itgenerr026", StringifyFormat.FormatSafe(Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err026_msg_par1"), Translations!.GetTranslation(owner, executionOptions, DisplayName)));
      }
      
      DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} OAuth token URL: {HttpHelper.AnonymizeUrl(owner, executionOptions, oauthEndpoint.TokenUrl)}",  "itgenoda583", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

      // A missing client ID is only traced for client-credentials flows; for any other flow it is
      // a validation error naming the provider.
      if (string.IsNullOrEmpty(oauthEndpoint.ClientId))
      {
        if (oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow || oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"The {DisplayName} OAuth client ID could not be determined.",  "itgenoda584", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
        }
        else
        {
          throw new ValidationException(owner, executionOptions, "itgenerr027", StringifyFormat.FormatSafe(Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err027_msg_par1"), Translations!.GetTranslation(owner, executionOptions, DisplayName)));
        }
      }

      // The trace shows only whether a client secret is set, never its value.
      DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} OAuth client ID: {oauthEndpoint.ClientId}, has client secret {oauthEndpoint.IsClientSecretSet}.", "itgenoda585", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} does not use OAuth.", "itgenoda586", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
    }
  }

  /// <summary>
  /// Adds request-specific authentication to the HTTP request.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param>
  /// <param name="request">Draritix request to add authentication to.</param>
  protected override void AddAuthenticationToRequest(
    GlobalState              owner,
    ExecutionOptions         executionOptions,
    SqlExecutionStep?        sqlExecutionStep,
    IDraritixHttpRequest request
    )
  {
    // A missing request is a system error, thrown outside the try block, so no URL is added to its
    // data.
    if (request == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda454", $"Missing {DisplayName} web request to add authentication to.");
    }

    try
    {
      // The current token comes from the two-argument overload; it may be replaced below if
      // renewal succeeds.
      var oauthToken              = GetOAuthToken(owner, executionOptions);

      // With no token at all the request cannot be authenticated; the validation error carries a
      // hint and the request URL.
      if (oauthToken is null)
      {
        throw new ValidationException(owner, executionOptions, "itgenoda044", StringifyFormat.FormatSafe(Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_oda044_msg_par1"), Translations!.GetTranslation(owner, executionOptions, DisplayName)), Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_oda044_hint"), null, request.RequestUri?.ToString());
      }

      // Tokens without an expiry are never renewed ahead of time here.
      if (oauthToken.ExpiresUtc != null)
      {
        var refreshBeforeExpirationSec    = GetRefreshOAuthTokenBeforeExpirationSecCalculated();

        var currentTimingUtc              = DateTime.UtcNow;

        // Renewal starts once the current time passes expiry minus the margin. With a 30-second
        // margin, a token expiring at 12:00:00 is renewed on any request after 11:59:30.
        if (currentTimingUtc > oauthToken.ExpiresUtc.Value.AddSeconds(-refreshBeforeExpirationSec))
        {
          try
          {
            // The token is reloaded only when Reauthenticate reports success. On false the old
            // token stays and is still sent, even though it is close to expiry or past it.
            if (Reauthenticate(owner, executionOptions, sqlExecutionStep))
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Acquire {DisplayName} new token. The current OAuth token was set to expire at {oauthToken.ExpiresUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}. A pre-expiry limit was used of {refreshBeforeExpirationSec:N0} seconds.", "itgenoda580", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

              oauthToken                        = GetOAuthToken(owner, executionOptions);
            }
          }
          catch (Exception ex)
          {
            // Renewal failures are enriched with token expiry, redirect URI, type details, both
            // margin values and the current time before rethrowing, so the log shows why renewal
            // was due.
            if (oauthToken != null)
            {
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc"            , oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri"           , oauthToken.RedirectUri);

              if (oauthToken.Type != null)
              {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-token-parameter"       , oauthToken.Type.RequestQueryParameter);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-type-description"      , oauthToken.Type.Description);
              }
            }

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-sec-calc"       , refreshBeforeExpirationSec);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-sec"            , RefreshOAuthTokenBeforeExpirationSec);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-utc-now"        , currentTimingUtc.ToString("yyyyMMddHHmmssfff"));

            throw;
          }
        }
      }

      // Checked again because the reload after a successful renewal can return null.
      if (oauthToken is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda758", $"The {DisplayName} OAuth access token is not available for adding it to the HTTP request.", null, null, request.RequestUri?.ToString());
      }

      // A token object with an empty value cannot form a Bearer header; the exception carries its
      // expiry, redirect URI and type.
      if (string.IsNullOrEmpty(oauthToken.TokenValue))
      {
        var ex = new DraritixSystemException(owner, executionOptions, "itgenoda036", $"The {DisplayName} OAuth access token is not available for adding it to the HTTP request.", null, null, request.RequestUri?.ToString());

        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc"            , oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri"           , oauthToken.RedirectUri);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-type-description"      , oauthToken.Type.Description);

        throw ex;
      }

      // An authorization code must be exchanged through SetOAuthToken first; sending it as a
      // bearer token would be refused, so it stops here.
      if (oauthToken.Type == OAuthTokenType.AuthorizationCode)
      {
        var ex = new DraritixSystemException(owner, executionOptions, "itgenoda040", $"The {DisplayName} OAuth token is an authorization code instead of an access code.");

        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc"            , oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri"           , oauthToken.RedirectUri);

        throw ex;
      }

      // The access token is sent as a standard Bearer authorization header.
      request.Headers.Add(HeaderNames.Authorization, "Bearer " + oauthToken.TokenValue);

      // When enabled, the shared cookie container goes with the request, so session cookies set
      // alongside bearer authentication are kept.
      if (AddCookieContainerToRequest)
      {
        // https://client.developer.exacttarget.com/apps/cloudpages/document/index.html?topic=/guides/authentication.html#section_Bearer_authentication_and_session_cookies
        request.CookieContainer   = _cookieContainer;
      }
    }
    catch (Exception ex)
    {
      // Any failure above gets the request URL added to its data before being rethrown unchanged.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-auth-url"                , request.RequestUri?.ToString());

      throw;
    }
  }

  /// <summary>
  /// Reauthenticates using the original authentication mechanism or session creation.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param>
  /// <returns>true if succeeded; false otherwise.</returns>
  protected override bool Reauthenticate(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    SqlExecutionStep?  sqlExecutionStep
    )
  {
    try
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Re-authenticating {DisplayName} OAuth; last renewal attempt was {_lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}.", "itgenoda520", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

      // Throttle: a new attempt is made only when five seconds have passed since the last one.
      // Before any attempt the time is null and GetValueOrDefault gives DateTime.MinValue, so the
      // first call always passes. With a last attempt at 10:00:00, a call at 10:00:03 is refused
      // until 10:00:05.
      if (_lastReauthenticateAttemptUtc.GetValueOrDefault().AddSeconds(5) <= DateTime.UtcNow)
      {
        // Only one thread renews at a time. The time is checked again inside the lock because
        // another thread may have renewed while this one waited.
        lock (_reauthenticateLock)
        {
          if (_lastReauthenticateAttemptUtc.GetValueOrDefault().AddSeconds(5) <= DateTime.UtcNow)
          {
            // A null last-attempt time means this is the first token request, which is only traced
            // differently.
            if (_lastReauthenticateAttemptUtc == null)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Get initial {DisplayName} OAuth access token.",  "itgenoda723", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} OAuth access token renewed at '{_lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}' (UTC) expired. Try to get a new one.",  "itgenoda587", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
            }

            try
            {
              // Time and outcome are stored while still holding the lock. Threads waiting on it
              // then see the fresh time and return this result instead of renewing again.
              if (AcquireOAuthAccessTokenUnlocked(owner, executionOptions, sqlExecutionStep))
              {
                _lastReauthenticateAttemptUtc      = DateTime.UtcNow;
                _lastReauthenticateAttemptSuccess  = true;

                DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} OAuth access token refreshed on {_lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda588", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
              }
              else
              {
                _lastReauthenticateAttemptUtc      = DateTime.UtcNow;
                _lastReauthenticateAttemptSuccess  = false;

                DraritixTrace.WriteLine(owner, executionOptions, $"Failed to refresh {DisplayName} OAuth access token last refreshed on {_lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda589", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
              }

              // The result of this thread's own attempt is returned.
              return _lastReauthenticateAttemptSuccess;
            }
            catch (Exception ex)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Failed to refresh {DisplayName} OAuth access token due to: {ex}", "itgenoda838", LoggingLevel.Info, tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

              // A thrown attempt still stamps the time, so other callers are throttled for five
              // seconds instead of retrying at once; the success flag is left as it was.
              _lastReauthenticateAttemptUtc = DateTime.UtcNow;

              throw;
            }
          }

          // Other thread did similar job.

          if (_lastReauthenticateAttemptSuccess)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh the {DisplayName} OAuth access token from OAuth provider since a request for a new access token was very recently SUCCESSFULLY tried by another thread at {_lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda590", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh the {DisplayName} OAuth access token from OAuth provider since a request for a new access token was very recently tried WITHOUT success by another thread at {_lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda778", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }
          
          // Inside the lock but throttled: another thread renewed within the last five seconds,
          // and its outcome is returned.
          return _lastReauthenticateAttemptSuccess;
        }
      }

      // Outside the lock and throttled: the outcome of the recent attempt is returned without
      // taking the lock.
      if (_lastReauthenticateAttemptSuccess)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh the {DisplayName} OAuth access token since a request for a new access token was recently successfully tried by another thread at {_lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda591", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh the {DisplayName} OAuth access token since a request for a new access token was recently tried WITHOUT success by another thread at {_lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",  "itgenoda777", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
      }

      return _lastReauthenticateAttemptSuccess;
    }
    catch (Exception ex)
    {
      // Any exception gets the last attempt time and outcome added before being rethrown.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-reauthenticate-last-attempt-utc"     , _lastReauthenticateAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff"));
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-reauthenticate-last-attempt-success" , _lastReauthenticateAttemptSuccess);

      throw;
    }
  }

  /// <summary>
  /// Gets a new OAuth access token.
  /// </summary>
  /// <param name="owner">Context for execution and tracing purposes.</param>
  /// <param name="executionOptions">Options for execution like timeout.</param>
  /// <param name="sqlExecutionStep">Statistics for reporting.</param>
  /// <param name="database">Serializable database used by the provider.</param>
  /// <param name="dataContainer">Container containing the OAuth client ID, refresh token, and URL.</param>
  /// <param name="credentials">Information about the credentials requested.</param>
  /// <param name="connectionAttributes">Previously retrieved connection attributes.</param>
  /// <returns>New OAuth token after refresh.</returns>
  protected virtual OAuthToken? GetOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SerializableDatabase database, SerializableDataContainer dataContainer, Credentials? credentials, ConnectionStringAttributes? connectionAttributes) 
  {
    // Without connection attributes no token can be built and null is returned.
    if (connectionAttributes != null)
    {
      var apiUrl        = GetApiUrlFromConnection(owner, executionOptions, connectionAttributes);
      var clientId      = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);
      var clientSecret  = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);

      // Tokens explicitly set in the connection attributes take precedence, access token before
      // refresh token, and both before client credentials.
      var accessToken   = GetAccessTokenOverride(owner, executionOptions, connectionAttributes);
      var refreshToken  = GetRefreshTokenOverride(owner, executionOptions, connectionAttributes);
      var redirectUrl   = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);

      DateTime? expiresUtc = default(DateTime?);

      var endpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, apiUrl, connectionAttributes);
      
      if (endpoint != null)
      {
        // An explicit access token is returned as is, with no expiry, so
        // AddAuthenticationToRequest never renews it ahead of time.
        if (!string.IsNullOrEmpty(accessToken))
        {
          // The client ID and secret from the endpoint are taken only as a pair, and only when the
          // connection has no client ID. A connection that sets the ID but not the secret keeps
          // its empty secret.
          if (string.IsNullOrEmpty(clientId))
          {
            clientId      = endpoint.ClientId;
            clientSecret  = endpoint.ClientSecret;
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Use explicitly specified {DisplayName} access token to authenticate using OAuth.", "itgenoda592", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

          return new OAuthToken(owner, executionOptions, accessToken, OAuthTokenType.AccessToken, expiresUtc, clientId, clientSecret, redirectUrl, this);
        }
      
        // An explicit refresh token must come with a client ID and secret, from the connection or
        // the endpoint, since the refresh exchange needs both.
        if (!string.IsNullOrEmpty(refreshToken))
        {
          if (string.IsNullOrEmpty(clientId))
          {
            clientId      = endpoint.ClientId;
            clientSecret  = endpoint.ClientSecret;
          }

          if (string.IsNullOrEmpty(clientId))
          {
            throw new ValidationException(owner, executionOptions, "itgenoda221", $"{Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda221_user_message")}", Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda221_hint"));
          }

          if (string.IsNullOrEmpty(clientSecret))
          {
            throw new ValidationException(owner, executionOptions, "itgenoda222", $"{Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda222_user_message")}", Translations!.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda222_hint"));
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Use explicitly specified {DisplayName} refresh token to authenticate using OAuth.", "itgenoda593", tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);

          return new OAuthToken(owner, executionOptions, refreshToken, OAuthTokenType.RefreshToken, expiresUtc, clientId, clientSecret, redirectUrl, this);
        }
        
        // Check if it was the forgotten OAuth Client Credentials type and the client secret but not client ID.
        if (endpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
        {
          // Encoded client credentials require both parts, and there is no fallback to the
          // endpoint's values here.
          if (string.IsNullOrEmpty(clientId))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda362", $"Missing {DisplayName} client ID for client credentials validation.");
          }

          if (string.IsNullOrEmpty(clientSecret))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenoda363", $"Missing {DisplayName} client secret for client credentials validation.");
          }

          // The pair is joined with a colon and Base64-encoded from UTF-8 without byte order mark.
          // Client ID "abcd" with secret "xyz" gives "YWJjZDp4eXo=".
          var clientCredentials = clientId + ":" + clientSecret;

          var clientCredentialsEncoded = Convert.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes(clientCredentials));

          DraritixTrace.WriteLine(owner, executionOptions, $"Use {DisplayName} client credentials to authenticate using OAuth.", "itgenoda594", tags: LoggingTags.OAuthTags);

          return new OAuthToken(owner, executionOptions, clientCredentialsEncoded, OAuthTokenType.ClientCredentials, expiresUtc, clientId, clientSecret, redirectUrl, this);
        }
      }
    }

    // Null also results when the endpoint is missing, or when no token is set and the flow is not
    // encoded client credentials.
    return null;
  }

  /// <summary>
  /// Tries to read an OAuth-style error body before the generic handling. Only an error it can map
  /// returns early; every other case falls through to the base provider.
  /// </summary>
  public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
    GlobalState                    owner,
    ExecutionOptions               executionOptions,
    SqlExecutionStep?              sqlExecutionStep,
    string?                        responseText,
    ObjectDefinition?              objectDefinition,
    QueryObject?                   queryObject,
    string?                        partitionCode,
    HttpWebResponsePayload?        httpWebResponse,
    ParameterList?                 parameters,
    string?                        url,
    DateTime                       occurredUtc
    )
  {
    // At most 1,024 characters are kept, with an ellipsis, for trace lines and exception data.
    var shortenedText               = responseText?.CutOutWithEllipsis(1024);

    try
    {
      if (DataUtility.IsTextPossiblyJson(responseText))
      {
        var entityName                = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // Only bodies beginning exactly with {"error":" or with one space after the brace are
        // treated as OAuth errors; other spacing or field order goes to the base handling.
        if (responseText.StartsWith("{\"error\":\"") || responseText.StartsWith("{ \"error\":\""))
        {
          try
          {
            OAuthError? error;

            try
            {
              // A body that does not fit the OAuthError shape gives null instead of an exception
              // and falls through to the base handling.
              error = Newtonsoft.Json.JsonConvert.DeserializeObject<OAuthError>(
                responseText,
                BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception)
            {
              // Format not as expected.
              error = null;
            }

            if (error != null)
            {
              var httpWebResponseData   = httpWebResponse;
              var errorCode             = error.GetErrorCodeDefault(owner, executionOptions, sqlExecutionStep, Name!, DataContainerAlias!, responseText, objectDefinition, queryObject, partitionCode, httpWebResponseData, parameters, url);

              // When the error yields no code, a fixed generic code is used, so the mapped error
              // always has one.
              if (string.IsNullOrEmpty(errorCode))
              {
                errorCode               = "itgenoer002";
              }

              var errorDescription      = error.GetErrorDescriptionDefault(owner, executionOptions, sqlExecutionStep, Name!, DataContainerAlias!, responseText, objectDefinition, queryObject, partitionCode, httpWebResponseData, parameters, url);
              var errorKindRequest      = error.GetErrorKindRequestDefault(owner, executionOptions, sqlExecutionStep, Name!, DataContainerAlias!, responseText, objectDefinition, queryObject, partitionCode, httpWebResponseData, parameters, url);

              // The instance text is built from the error's state and the partition code, each
              // appended via AppendSeparated with "-".
              var errorInstance         = new StringBuilder(128);

              if (!string.IsNullOrEmpty(error.State))
              {
                errorInstance.AppendSeparated(error.State, "-");
              }

              // The default partition "DEFAULT" is left out of the instance text; only specific
              // partitions are recorded.
              if (!string.IsNullOrEmpty(partitionCode) && partitionCode != "DEFAULT")
              {
                errorInstance.AppendSeparated(partitionCode, "-");
              }

              var instance              = errorInstance.ToString();

              // The OAuth error becomes an OData 3 error with code, description, request kind,
              // instance, time, provider name and entity name.
              var payloadError          = new OData3Error(owner, executionOptions, errorCode, errorDescription, null, errorKindRequest, instance, occurredUtc, Name!, entityName, partitionCode);

              DraritixTrace.WriteLine(owner, executionOptions, $"Mapped OData with OAuth error to {payloadError.Label}, from {shortenedText}",  "itgenoda729", LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

              return new ODataErrorProcessingInstructions(payloadError);
            }
          }
          catch (Exception)
          {
            // Any failure while mapping is traced at info level with the full body and then
            // ignored, so the base handling still runs.
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignore JSON parse exception for {DisplayName} OAuth error format on: {responseText}", "itgenoda596", LoggingLevel.Info, tags: LoggingTags.OAuthTags, containerId: DataContainerAlias, containerName: Name);
          }
        }
      }
    }
    catch(Exception ex)
    {
      // Failures outside the mapping, such as computing the entity name, get the shortened body,
      // table name, query, partition, parameters and URL added before being rethrown.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-content"        , shortenedText);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-table-name"     , objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-query-object"   , queryObject?.ToString());
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-partition-code" , partitionCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-parameters"     , parameters?.ToString());
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-to-exception-url"            , url);

      throw;
    }

    // Bodies not recognized as OAuth errors are handled by the base provider with the same
    // arguments.
    return base.GetErrorFromResponseContent(
      owner, executionOptions, sqlExecutionStep,
      responseText,
      objectDefinition,
      queryObject,
      partitionCode,
      httpWebResponse,
      parameters,
      url,
      occurredUtc
      );
  }
  #endregion
}
