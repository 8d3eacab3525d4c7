/*
 * Obtains an OAuth access token through the client-credentials grant and attaches it as a bearer
 * header to outgoing HTTP requests, renewing it when it is close to expiry. The exchange checks
 * the stored client ID, secret, credentials and token URL, posts a form-encoded grant to the token
 * URL, and stores the parsed access token with its computed expiry through SetOAuthToken. The
 * request path reads the stored token through GetOAuthToken, calls Reauthenticate when the token
 * is inside the refresh margin, and then reads it again, so both paths depend on the same stored
 * token state. Resetting the HTTP memory cache also replaces the cookie container that requests
 * can receive.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;

using Draritix.Basics;


using Newtonsoft.Json.Linq;

using IDraritixHttpRequest = Draritix.Basics.IDraritixHttpRequest;
using CookieContainer = System.Net.CookieContainer;

using Microsoft.Net.Http.Headers;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider for JSON based data of an HTTP source using OAuth authentication.
/// </summary>
public abstract partial class JsonProviderFromHttpWithOAuthBase : JsonProviderFromHttpBase, ISupportsOAuth
{
  /// <summary>
  /// Exchanges the stored client credentials for a new access token and stores it. The checks run
  /// in a fixed order (secret, credentials, token URL, client ID, token type), so the first failing
  /// one decides the error code. A value fails when it is at or below its minimum length: a
  /// 5-character secret, 8-character credentials, a 12-character URL or a 4-character client ID
  /// each throw.
  /// </summary>
  protected virtual void ExchangeOAuthClientCredentialsForAccessToken(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, OAuthToken oauthToken, string tokenUrl, ObjectDefinition? objectDefinition, OAuthAuthEndpoint oauthEndpoint)
  {
    /*
     * No access token; get new one.
     */
    var originalClientCredentials = oauthToken.TokenValue;
    var originalClientId          = oauthToken.ClientId;
    var originalClientSecret      = oauthToken.ClientSecret;

    if (string.IsNullOrEmpty(originalClientSecret))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda364", $@"Missing client secret.");
    }
    else if (originalClientSecret.Length <= 5)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda365", $@"The {this.DisplayName} client secret has an unrealistic short value for security-sensitive information ({originalClientSecret.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(originalClientCredentials))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda366", "Missing original " + this.DisplayName + " client credentials.");
    }
    else if (originalClientCredentials.Length <= 8)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda367", $@"The {this.DisplayName} client credentials has an unrealistic short value for security-sensitive information ({originalClientCredentials.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(tokenUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda368", "Missing " + this.DisplayName + " token URL.");
    }
    else if (tokenUrl.Length <= 12)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda369", $@"The {this.DisplayName} token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(originalClientId))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda370", "Missing " + this.DisplayName + " client ID.");
    }
    else if (originalClientId.Length <= 4)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda371", $@"The {this.DisplayName} client ID has an unrealistic short value ({originalClientId.Length:N0} characters).");
    }

    // The type check comes after the length checks, so a wrong-type token whose values are also
    // too short reports the length error instead.
    if (oauthToken.Type != OAuthTokenType.ClientCredentials)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda372", $@"Wrong {this.DisplayName} token type '{oauthToken.Type}' instead of client credentials.");
    }

    /*
     * Exchange client credentials for access token.
     */

    DraritixTrace.WriteSensitiveLine(owner, executionOptions, $@"Retrieve {DisplayName} access token using client credentials from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, originalClientCredentials)}'.", "itgenoda713", LoggingLevel.Info, Name, dataContainer: DataContainerAlias);

    // The capacity of 4 covers grant_type, the optional scope, client_id and client_secret.
    var body = new Dictionary<string, string>(4);

    body.AddSafe(owner, executionOptions, "grant_type", "client_credentials");

    // The scope is sent only when an endpoint is given and its scope is non-empty; a null endpoint
    // makes the condition false through the null-conditional access.
    if (!string.IsNullOrEmpty(oauthEndpoint?.Scope))
    {
      body.AddSafe(owner, executionOptions, "scope", oauthEndpoint.Scope);
    }

    body.AddSafe(owner, executionOptions, "client_id"         , originalClientId);
    body.AddSafe(owner, executionOptions, "client_secret"     , originalClientSecret);

    // This is taken before the request, so the expiry is counted from the moment the request
    // started and comes out slightly earlier than the server's own clock would give; it also sets
    // the elapsed time reported at the end.
    DateTime requestedUtc = DateTime.UtcNow;

    string? result;

    QueryObject? queryObject = null;

    // Starts from the predefined settings that have user caching disabled and merges in a
    // temporary cache type and the source's public-data flag.
    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    try
    {
      // The attempt is registered before posting, so the flow-event log holds it even when the
      // post throws.
      OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda373", "Request new " + DisplayName + " access token.", tokenUrl, originalClientId, originalClientSecret,
        refreshToken: originalClientCredentials);

      result = PostFormUrlEncoded(owner, executionOptions, sqlExecutionStep, "READ", tokenUrl, null, body, cacheSettings,
        objectDefinition,
        queryObject,
        true,
        null,
        "DEFAULT",
        out ExecutionStatistics accumulatedStatistics,
        out ODataErrorProcessingInstructions instructions,
        "application/json",
        false,
        false,
        null,
        "Token",
        true);
    }
    catch (Exception)
    {
      // On any failure the flow-event table text is written to the sensitive trace, and the
      // original exception is rethrown with its stack intact.
      DraritixTrace.WriteSensitiveLine(owner, executionOptions, OAuthFlowEvents.GetTableText(owner, executionOptions, 25), "itgenoda714", LoggingLevel.Error, Name, dataContainer: DataContainerAlias);
      throw;
    }

    // A null or empty response goes to the else branch, which registers the failure and throws.
    if (!string.IsNullOrEmpty(result))
    {
      // Parse throws when the response is not valid JSON or is not a JSON object.
      var jObject = JObject.Parse(result);

      string? newAccessCredentials    = null;

      if (string.IsNullOrEmpty(newAccessCredentials))
      {
        // The "token" property takes precedence, and "access_token" is consulted only when it is
        // missing or empty; for example {"token":"","access_token":"abc"} yields "abc".
        string? tokenProperty = "token";
        if (!string.IsNullOrEmpty(tokenProperty))
        {
          newAccessCredentials = jObject[tokenProperty]?.Value<string>();
        }
      }

      if (string.IsNullOrEmpty(newAccessCredentials))
      {
        string? tokenProperty = "access_token";
        if (!string.IsNullOrEmpty(tokenProperty))
        {
          newAccessCredentials = jObject[tokenProperty]?.Value<string>();
        }
      }

      string? newRefreshCredentials;

      // The refresh value is read from the property named by the token type's request query
      // parameter; that type is ClientCredentials here, because of the check above.
      if (!string.IsNullOrEmpty(oauthToken.Type.RequestQueryParameter))
      {
        newRefreshCredentials = jObject[oauthToken.Type.RequestQueryParameter]?.Value<string>();
      }
      else
      {
        newRefreshCredentials =  null;
      }

      // A missing expires_in gives null; a value that cannot be converted to an int makes
      // Value<int> throw.
      int? secs                   = jObject["expires_in"]?.Value<int>();

      // The whole response is kept as additional data on the stored token.
      var dict = jObject.ToObject<Dictionary<string, object>>();

      // Without expires_in the token is treated as never expiring. Otherwise, for example, a
      // request at 10:00:00 with expires_in 3600 gives 11:00:00 UTC.
      DateTime? expiresUtc = secs == null ? DateTime.MaxValue : requestedUtc.AddSeconds(secs.Value);

      // Throwing here happens before SetOAuthToken, so the token stored earlier is left in place.
      if (string.IsNullOrEmpty(newAccessCredentials))
      {
        throw new ValidationException(owner, executionOptions, "itgenoda761",
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda761_msg"),
          null);
      }

      /*
       * Register the token; typically the refresh token is renewed by the source.
       */
      SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions,
        newAccessCredentials,
        tokenType        : OAuthTokenType.AccessToken,
        expiresUtc       : expiresUtc,
        clientId         : oauthToken.ClientId,
        clientSecret     : originalClientSecret,
        redirectUri      : oauthToken.RedirectUri,
        provider         : this,
        additionalData   : dict));

      // The event records the credentials the token was obtained with, next to the new access
      // token and its expiry.
      OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda374", "Acquired new access token.", tokenUrl, originalClientId, originalClientSecret,
        accessToken  : newAccessCredentials,
        refreshToken : originalClientCredentials,
        tokenExpiryDateUtc: expiresUtc);

      // The comparison uses the stored refresh token. A null newRefreshCredentials counts as
      // different from a non-null stored value, so in that case null is stored.
      if (OAuthRefreshToken != newRefreshCredentials)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "A new " + this.DisplayName + " refresh token has been received.", "itgenoda577", LoggingLevel.Info, dataContainer: DataContainerAlias, tags: LoggingTags.OAuthTags, dataProvider: Name);

        this.SetOAuthRefreshToken(owner, executionOptions, newRefreshCredentials);

        DraritixTrace.WriteLine(owner, executionOptions, $@"Retrieved {this.DisplayName} OAuth access token with new refresh token. The access token expires in {secs:N0} seconds at {expiresUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).", "itgenoda578", LoggingLevel.Info, dataContainer: DataContainerAlias, tags: LoggingTags.OAuthTags, dataProvider: Name);

        OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda375", "Received new " + DisplayName + " refresh token when acquiring access token.", tokenUrl, originalClientId, originalClientSecret,
          accessToken  : newAccessCredentials,
          refreshToken : newRefreshCredentials,
          tokenExpiryDateUtc: expiresUtc);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $@"Retrieved {this.DisplayName} OAuth access token with NO new refresh token. The access token expires in {secs:N0} seconds at {expiresUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).", "itgenoda579", LoggingLevel.Info, dataContainer: DataContainerAlias, tags: LoggingTags.OAuthTags, dataProvider: Name);
      }

      // The reported duration runs from the request start until after the token and the refresh
      // token have been stored.
      RaiseOAuthTokenRefreshEvent(owner, executionOptions, sqlExecutionStep, "itgenoda720", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_client_credentials"), DateTime.UtcNow - requestedUtc);
    }
    else
    {
      OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda376", "Could not get " + DisplayName + " access token.", tokenUrl, originalClientId, originalClientSecret,
        refreshToken: originalClientCredentials);
      throw new DraritixSystemException(owner, executionOptions, "itgenoda377", "No result from " + DisplayName + " endpoint.");
    }
  }

  /// <summary>
  /// Adds a bearer Authorization header to the request, first renewing the stored token when it
  /// expires within the refresh margin. Tokens with no expiry are never renewed here. A null token,
  /// an empty token value or an authorization-code token throws. Every exception leaving the method
  /// carries the request URL in its Data.
  /// </summary>
  protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, IDraritixHttpRequest? request)
  {
    // Checked outside the try block, so this exception gets no URL added to its data.
    if (request == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda454", "Missing " + this.DisplayName + " web request to add authentication to.");
    }

    try
    {
      OAuthToken? oauthToken = GetOAuthToken(owner, executionOptions);

      if (oauthToken == null)
      {
        throw new ValidationException(owner, executionOptions, "itgenoda044",
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda044_msg_par1").FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, this.DisplayName)),
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda044_hint"),
          url: request.RequestUri?.ToString());
      }

      if (oauthToken.ExpiresUtc != null)
      {
        // For example, with an expiry of 12:00:00 and a margin of 300 seconds, renewal starts at
        // any time after 11:55:00 UTC.
        var margin       = GetBeforeExpirationRefreshMarginInSeconds();
        var reloadMoment = DateTime.UtcNow;

        if (reloadMoment > oauthToken.ExpiresUtc.Value.AddSeconds(-margin))
        {
          try
          {
            // The token is read again only when Reauthenticate reports success; otherwise the
            // current, nearly expired token is used.
            if (Reauthenticate(owner, executionOptions, sqlExecutionStep))
            {
              DraritixTrace.WriteLine(owner, executionOptions, $@"Acquire {this.DisplayName} new token. The current OAuth token was set to expire at {oauthToken.ExpiresUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}. A pre-expiry limit was used of {margin:N0} seconds.", "itgenoda580", LoggingLevel.Info, dataContainer: DataContainerAlias, tags: LoggingTags.OAuthTags, dataProvider: Name);

              oauthToken = GetOAuthToken(owner, executionOptions);
            }
          }
          catch (Exception e)
          {
            // Adds the token's expiry, redirect URI and type details to the exception before it is
            // rethrown, to help diagnose failed renewals.
            if (oauthToken != null)
            {
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc", oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));

              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri", oauthToken.RedirectUri);

              if (oauthToken.Type != null)
              {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-token-parameter", oauthToken.Type.RequestQueryParameter);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-type-description", oauthToken.Type.Description);
              }
            }

            // Both the computed margin and the configured RefreshOAuthTokenBeforeExpirationSec are
            // recorded, because the two values can differ.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-sec-calc", margin);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-sec", RefreshOAuthTokenBeforeExpirationSec);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-utc-now", reloadMoment.ToString("yyyyMMddHHmmssfff"));

            throw;
          }
        }
      }

      // The token can be null here only when the read after renewal returned null.
      if (oauthToken == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenoda758", "The " + this.DisplayName + " OAuth access token is not available for adding it to the HTTP request.", url: request.RequestUri?.ToString());
      }
      else if (string.IsNullOrEmpty(oauthToken.TokenValue))
      {
        var e = new DraritixSystemException(owner, executionOptions, "itgenoda036", "The " + this.DisplayName + " OAuth access token is not available for adding it to the HTTP request.", url: request.RequestUri?.ToString());

        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc", oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri", oauthToken.RedirectUri);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-type-description", oauthToken.Type.Description);

        throw e;
      }
      else if (oauthToken.Type == OAuthTokenType.AuthorizationCode)
      {
        var e = new DraritixSystemException(owner, executionOptions, "itgenoda040", "The " + this.DisplayName + " OAuth token is an authorization code instead of an access code.", url: null);

        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc", oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri", oauthToken.RedirectUri);

        throw e;
      }

      // The header value has the form "Bearer <token value>".
      request.Headers.Add(HeaderNames.Authorization, $@"Bearer {oauthToken.TokenValue}");

      if (AddCookieContainerToRequest)
      {
        // Every request of this provider receives the same container, which is the one created in
        // ResetHttpMemoryCache, so cookies are shared across requests.
        request.CookieContainer = _cookieContainer;
      }
    }
    catch (Exception e)
    {
      // The request URL is added to any exception from the block, including those created inside
      // it, before it is rethrown.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-auth-url", request.RequestUri?.ToString());

      throw;
    };
  }

  /// <summary>
  /// Tells the compiler that _cookieContainer is non-null after this call.
  /// </summary>
  [MemberNotNull(nameof(_cookieContainer))]
  protected override void ResetHttpMemoryCache(GlobalState owner, ExecutionOptions? executionOptions)
  {
    // The base reset runs first, then a new container replaces the old one, which drops all
    // cookies it held.
    base.ResetHttpMemoryCache(owner, executionOptions);

    _cookieContainer = new CookieContainer();
  }
}
