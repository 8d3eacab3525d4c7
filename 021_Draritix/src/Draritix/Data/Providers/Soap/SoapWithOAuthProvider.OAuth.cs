using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Soap;

/// <summary>
/// The OAuth members that the SOAP provider with OAuth and its callers use and no file of it declares, written once here
/// from its callers after the HTTP OAuth base (JsonProviderFromHttpWithOAuthBase), which holds them for the JSON
/// providers: the tokens of the connection, the exchange of an authorization code, refresh token or client credentials for
/// an access token at the token URL of the provider's OAuth end point, and the rest of <see cref="ISupportsOAuth"/>. The
/// provider sends the access token itself (in its SOAP messages), so no header is added to the requests.
/// </summary>
public abstract partial class SoapWithOAuthProvider
{
  /// <summary>
  /// The access token of the connection; null before the sign-in.
  /// </summary>
  private OAuthToken oAuthToken;

  /// <summary>
  /// The refresh token of the connection; null when there is none.
  /// </summary>
  protected string OAuthRefreshToken { get; private set; }

  /// <summary>
  /// When the access token and the refresh token were last set, and how often.
  /// </summary>
  protected DateTime? LastTimeOAuthTokenSetUtc { get; private set; }

  protected DateTime? LastTimeOauthRefreshTokenSetUtc { get; private set; }

  protected int OAuthTokenUpdates { get; private set; }

  protected int OAuthRefreshTokenUpdates { get; private set; }

  /// <summary>
  /// The last attempt to refresh the access token, its lock and outcome (Reauthenticate).
  /// </summary>
  private DateTime? lastRefreshAttempt;

  private readonly object refreshLock = new();

  private bool isAccessTokenValid;

  /// <summary>
  /// The redirect URL, token URL and scope that the connection sets in place of those of the end point.
  /// </summary>
  protected string RedirectUrlOverride { get; set; }

  protected string TokenUrlOverride { get; set; }

  protected string ScopeOverride { get; set; }

  protected SoapWithOAuthProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// The OAuth end point of the service at <paramref name="apiBaseUrl"/>: its authentication and token URLs, client,
  /// response type and scope.
  /// </summary>
  protected abstract OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiBaseUrl, ConnectionStringAttributes connectionAttributes);

  /// <summary>
  /// All the scopes of the service that a sign-in may ask; none unless the provider names them.
  /// </summary>
  protected virtual string[] AllScopes => null;

  /// <inheritdoc />
  public bool IsUsingCodeGrantFlow => !string.IsNullOrEmpty(OAuthRefreshToken);

  /// <inheritdoc />
  public OAuthToken GetOAuthToken(GlobalState owner, ExecutionOptions executionOptions) => oAuthToken;

  /// <summary>
  /// Keeps <paramref name="token"/> as the access token of the connection.
  /// </summary>
  protected void SetOAuthToken(GlobalState owner, ExecutionOptions executionOptions, OAuthToken token)
  {
    oAuthToken = token;

    if (token != null)
    {
      LastTimeOAuthTokenSetUtc = DateTime.UtcNow;
      OAuthTokenUpdates++;
      isAccessTokenValid = true;
    }
  }

  /// <summary>
  /// Keeps <paramref name="refreshToken"/> as the refresh token of the connection.
  /// </summary>
  protected void SetOAuthRefreshToken(GlobalState owner, ExecutionOptions executionOptions, string refreshToken)
  {
    OAuthRefreshToken = refreshToken;

    if (refreshToken != null)
    {
      LastTimeOauthRefreshTokenSetUtc = DateTime.UtcNow;
      OAuthRefreshTokenUpdates++;
    }
  }

  /// <summary>
  /// Exchanges the authorization code <paramref name="authorizationCode"/> for the tokens of the connection at the token URL
  /// of the end point of <paramref name="apiUrl"/>.
  /// </summary>
  protected void SetOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string authorizationCode, string redirectUri, string apiUrl, string clientId, string clientSecret, ObjectDefinition objectDefinition)
  {
    var endpoint = GetOAuthEndpointNotNull(owner, executionOptions, sqlExecutionStep, apiUrl);

    var formValues = new Dictionary<string, string>(5)
    {
      ["grant_type"] = "authorization_code",
      ["code"] = authorizationCode,
      ["redirect_uri"] = redirectUri,
      ["client_id"] = clientId,
      ["client_secret"] = clientSecret,
    };

    ExchangeForAccessToken(owner, executionOptions, sqlExecutionStep, TokenUrlOverride ?? endpoint.TokenUrl, formValues, clientId, clientSecret, redirectUri, objectDefinition);
  }

  /// <summary>
  /// Keeps the refresh token <paramref name="token"/> and acquires an access token with it.
  /// </summary>
  protected void SetOAuthRefreshToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OAuthToken token, string apiUrl, ObjectDefinition objectDefinition)
  {
    SetOAuthRefreshToken(owner, executionOptions, token.TokenValue);

    if (!AcquireOAuthAccessTokenUnlocked(owner, executionOptions, sqlExecutionStep))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenswr209", $"No {DisplayName} access token could be acquired with the refresh token.");
    }
  }

  /// <summary>
  /// Exchanges the client credentials of <paramref name="token"/> for an access token at the token URL of
  /// <paramref name="endpoint"/>.
  /// </summary>
  protected void SetOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OAuthToken token, string apiUrl, ObjectDefinition objectDefinition, OAuthAuthEndpoint endpoint)
  {
    endpoint ??= GetOAuthEndpointNotNull(owner, executionOptions, sqlExecutionStep, apiUrl);

    var formValues = new Dictionary<string, string>(3)
    {
      ["grant_type"] = "client_credentials",
      ["client_id"] = token.ClientId,
      ["client_secret"] = token.ClientSecret,
    };

    if (!string.IsNullOrEmpty(ScopeOverride ?? endpoint.Scope))
    {
      formValues["scope"] = ScopeOverride ?? endpoint.Scope;
    }

    ExchangeForAccessToken(owner, executionOptions, sqlExecutionStep, TokenUrlOverride ?? endpoint.TokenUrl, formValues, token.ClientId, token.ClientSecret, token.RedirectUri, objectDefinition);
  }

  private OAuthAuthEndpoint GetOAuthEndpointNotNull(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl)
    => GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, apiUrl ?? ApiBaseUrl, ResolveConnectionAttributes(owner, executionOptions, out _))
       ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr210", $"No {DisplayName} OAuth end point information available.");

  /// <summary>
  /// Posts <paramref name="formValues"/> to <paramref name="tokenUrl"/> and keeps the access token and refresh token of the answer.
  /// </summary>
  private void ExchangeForAccessToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tokenUrl, Dictionary<string, string> formValues, string clientId, string clientSecret, string redirectUri, ObjectDefinition objectDefinition)
  {
    if (string.IsNullOrEmpty(tokenUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenswr061", DisplayName + " token URL is not set.");
    }

    DateTime requestTimeUtc = DateTime.UtcNow;

    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    string answer = Post(owner, executionOptions, sqlExecutionStep, "READ", tokenUrl, formValues, cacheSettings, null, objectDefinition, null, false, false, true, null, null, "application/json", "Token");

    var declaration = JObject.Parse(answer);

    string accessToken = declaration["access_token"]?.Value<string>();
    int? expiresIn = declaration["expires_in"]?.Value<int>();

    SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions,
      accessToken ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr205", "Missing access token."),
      OAuthTokenType.AccessToken, expiresIn.HasValue ? requestTimeUtc.AddSeconds(expiresIn.Value) : null, clientId, clientSecret, redirectUri, this,
      declaration.ToObject<Dictionary<string, object>>()));

    if (declaration["refresh_token"]?.Value<string>() is string refreshToken)
    {
      SetOAuthRefreshToken(owner, executionOptions, refreshToken);
    }
  }

  /// <summary>
  /// Posts the form <paramref name="postValues"/> (URL encoded) to <paramref name="url"/> through the HTTP worker and returns
  /// the answer, as the token URL of an OAuth end point asks.
  /// </summary>
  protected string Post(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sessionIOAction, string url, Dictionary<string, string> postValues, CacheSettings cacheSettings, Dictionary<string, string> headers, ObjectDefinition objectDefinition, QueryObject queryObject, bool allowRetryOnConnectionLoss, bool authenticate, bool throwExceptionOnNonSuccessfulStatusCode, ParameterList parameters, string partitionCode, string acceptMimeType, string callSafeNameOverrule)
  {
    string form = StringifyFormat.JoinNull("&", postValues?.Select(value => HttpHelper.UrlEncode(owner, executionOptions, value.Key) + "=" + HttpHelper.UrlEncode(owner, executionOptions, value.Value)));

    return HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, sessionIOAction, url, headers ?? new Dictionary<string, string>(), EncodingUtility.Utf8NoBom.GetBytes(form ?? string.Empty), null, cacheSettings, objectDefinition, queryObject, allowRetryOnConnectionLoss, parameters, out _, out _,
      acceptMimeType, "application/x-www-form-urlencoded; charset=utf-8", authenticate, false, partitionCode, null, callSafeNameOverrule, throwExceptionOnNonSuccessfulStatusCode);
  }

  /// <inheritdoc />
  OAuthToken ISupportsOAuth.GetOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
  {
    var connectionAttributes = ((SerializableDataContainer)dataContainer).GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, out decryptionErrorsOccurred);

    connectionAttributes.Merge(owner, executionOptions, credentials?.ProviderAttributeSettings);

    // An access token of the connection is used as given, a refresh token to acquire one; else the sign-in gives it.
    if (connectionAttributes.TryGetValue(owner, executionOptions, "api-access-token", out string accessToken) && !string.IsNullOrEmpty(accessToken))
    {
      return new OAuthToken(owner, executionOptions, accessToken, OAuthTokenType.AccessToken, null, null, null, null, this);
    }

    if (connectionAttributes.TryGetValue(owner, executionOptions, "api-refresh-token", out string refreshToken) && !string.IsNullOrEmpty(refreshToken))
    {
      var endpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

      return new OAuthToken(owner, executionOptions, refreshToken, OAuthTokenType.RefreshToken, null, endpoint?.ClientId, endpoint?.ClientSecret, endpoint?.RedirectUrl, this);
    }

    return null;
  }

  /// <inheritdoc />
  public virtual OAuthInformation GetOAuthInformation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, string state, string redirectUri, bool forceLogOff, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
  {
    if (dataContainer is not SerializableDataContainer container)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenswr211", $"Missing serializable {DisplayName} data container.");
    }

    var connectionAttributes = container.GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, out decryptionErrorsOccurred);

    string authenticationUrl = GetAuthenticationUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes, state, redirectUri, forceLogOff, out var endpoint);

    if (endpoint == null)
    {
      return null;
    }

    return new OAuthInformation(owner, executionOptions, Name, authenticationUrl, GetOAuthToken(owner, executionOptions) == null,
      endpoint.ResponseType ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr212", "Missing response type."),
      ScopeOverride ?? endpoint.Scope,
      database.Name ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr213", "Missing database name."),
      dataContainer.Alias, endpoint.ClientId, endpoint.ClientSecret, RedirectUrlOverride ?? endpoint.RedirectUrl, null, null, null);
  }

  /// <summary>
  /// The client ID, client secret and redirect URL that the connection sets in place of those of the end point, under the
  /// names the HTTP OAuth base (JsonProviderFromHttpWithOAuthBase) reads them: the first name present wins, even empty;
  /// null when none is present.
  /// </summary>
  protected string GetClientIdFromConnectionString(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    => GetFirstConnectionAttribute(owner, executionOptions, connectionAttributes, "api-client-id", "client_id", "client-id");

  protected string GetClientSecretFromConnectionString(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    => GetFirstConnectionAttribute(owner, executionOptions, connectionAttributes, "api-client-secret", "client_secret", "client-secret");

  protected string GetRedirectUrlFromConnectionString(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    => GetFirstConnectionAttribute(owner, executionOptions, connectionAttributes, "api-redirect-url");

  private static string GetFirstConnectionAttribute(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes, params string[] names)
  {
    foreach (string name in names)
    {
      if (connectionAttributes != null && connectionAttributes.TryGetValue(owner, executionOptions, name, out string value))
      {
        return value;
      }
    }

    return null;
  }

  /// <inheritdoc />
  string ISupportsOAuth.GetClientId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => oAuthToken?.ClientId;
}

/// <summary>
/// The characters that separate the query of a URL from its path and its parameters from each other.
/// </summary>
internal static class CharacterConstants
{
  internal const char QuestionMark = '?';

  internal const char Ampersand = '&';
}
