/*
 * Exchanges a stored OAuth refresh token for a new access token and publishes the result.
 * ExchangeOAuthRefreshTokenForAccessToken validates the credentials, records flow events and posts
 * a form-encoded refresh_token grant to the token URL. It then parses the JSON reply and stores
 * the new access token through SetOAuthToken. If the reply carries a changed refresh token, that
 * is stored too. Last, RaiseOAuthTokenRefreshEvent builds a data container whose connection string
 * is composed from the current provider attributes, reads the token back through GetOAuthToken,
 * and fires an OAuthTokenRefresh event through Manager, so it must run after SetOAuthToken.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for JSON providers from HTTP with OAuth.
/// </summary>
public abstract partial class JsonProviderFromHttpWithOAuthBase : JsonProviderFromHttpBase, ISupportsOAuth
{
  /// <summary>
  /// Performs a request for a refresh access token (and possibly new refresh token).
  /// </summary>
  protected virtual void ExchangeOAuthRefreshTokenForAccessToken(
    GlobalState          owner,
    ExecutionOptions     executionOptions,
    SqlExecutionStep     sqlExecutionStep,
    OAuthToken              oauthToken,
    string               tokenUrl,
    ObjectDefinition     objectDefinition
  )
  {
    // The refresh token and both client credentials all come from the passed token object, not
    // from provider state.
    string refreshToken  = oauthToken.TokenValue;
    string clientId      = oauthToken.ClientId;
    string clientSecret  = oauthToken.ClientSecret;

    // Checks run in a fixed order (secret, refresh token, token URL, client ID, then token type),
    // and the first failing check decides the error code. A null or empty value gives a "missing"
    // error, while a value that is too short gives a separate one.
    if (string.IsNullOrEmpty(clientSecret))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda335",
        "Missing " + DisplayName + " client secret.");
    }

    // A length of 5 or fewer is rejected, so "abcde" fails and a six-character secret passes; the
    // limits below are 8 for the refresh token, 12 for the URL and 4 for the client ID.
    if (clientSecret.Length <= 5)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda334",
        $"The {DisplayName} client secret has an unrealistic short value for security-sensitive information ({clientSecret.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(refreshToken))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda205",
        "Missing original " + DisplayName + " refresh token.");
    }

    if (refreshToken.Length <= 8)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda331",
        $"The {DisplayName} refresh token has an unrealistic short value for security-sensitive information ({refreshToken.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(tokenUrl))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda206",
        "Missing " + DisplayName + " token URL.");
    }

    if (tokenUrl.Length <= 12)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda332",
        $"The {DisplayName} token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
    }

    if (string.IsNullOrEmpty(clientId))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda207",
        "Missing " + DisplayName + " client ID.");
    }

    if (clientId.Length <= 4)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda333",
        $"The {DisplayName} client ID has an unrealistic short value ({clientId.Length:N0} characters).");
    }

    // The type is checked last, so a wrong-type token with a short value reports the length error
    // instead.
    if (oauthToken.Type != OAuthTokenType.RefreshToken)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoda310",
        $"Wrong {DisplayName} token type '{oauthToken.Type}' instead of refresh token.");
    }

    // The token URL and refresh token pass through the anonymizing helpers before they reach this
    // sensitive trace line.
    DraritixTrace.WriteSensitiveLine(
      owner,
      executionOptions,
      $"Retrieve {DisplayName} access token using refresh token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, refreshToken)}'.",
      "itgenoda711",
      LoggingLevel.Info,
      providerName: Name,
      dataContainerAlias: DataContainerAlias);

    // These are the four fields of a standard OAuth refresh_token grant, with the client
    // credentials sent in the form body; the capacity of 4 matches them.
    Dictionary<string, string> requestParameters = new(4);

    requestParameters
      .AddSafe(owner, executionOptions, "grant_type"   , "refresh_token"     );

    requestParameters
      .AddSafe(owner, executionOptions, "refresh_token", refreshToken        );

    requestParameters
      .AddSafe(owner, executionOptions, "client_id"    , clientId            );

    requestParameters
      .AddSafe(owner, executionOptions, "client_secret", clientSecret        );

    // Taken before the request, so expiry counts from request time. For example, expires_in 3600
    // at 10:00:00 gives 11:00:00 even if the reply takes two seconds. The same timestamp gives the
    // event duration.
    var newAccessTokenReceivedAt = DateTime.UtcNow;

    QueryObject queryObject = null;

    // Starts from the predefined settings with all user caching disabled, merged for a temporary
    // cache and the provider's public-data flag.
    var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

    string getResult;

    try
    {
      // Registered before posting, so the flow table written on failure already contains this
      // request.
      OAuthFlowEvents.RegisterEvent(
        owner,
        executionOptions,
        this,
        "itgenoda215",
        "Request new " + DisplayName + " access token.",
        tokenUrl,
        clientId,
        clientSecret,
        null,
        refreshToken,
        null,
        null);

      // Only the response body is used; both out values are discarded.
      getResult = PostFormUrlEncoded(
        owner                          ,
        executionOptions               ,
        sqlExecutionStep               ,
        "READ"                         ,
        tokenUrl                       ,
        null                           ,
        requestParameters              ,
        cacheSettings                  ,
        objectDefinition               ,
        queryObject                    ,
        true                           ,
        null                          ,
        "DEFAULT"                      , // Resiliency.
        out _                          ,
        out _                          ,
        "application/json"             ,
        false                          ,
        false                          ,  // Logging output of depagination.
        null                           ,
        "Token"                        ,
        true                           );
    }
    catch (Exception)
    {
      // Any exception from the registration or the post is logged with the OAuth flow table at
      // error level. It is then rethrown with `throw;`, which keeps the original stack trace.
      DraritixTrace.WriteSensitiveLine(
        owner,
        executionOptions,
        OAuthFlowEvents.GetTableText(owner, executionOptions, 25),
        "itgenoda712",
        LoggingLevel.Error,
        providerName: Name,
        dataContainerAlias: DataContainerAlias);

      throw;
    }

    // A null or empty body skips parsing and falls through to the failure event and the "No
    // result" exception at the end.
    if (!string.IsNullOrEmpty(getResult))
    {
      // JObject.Parse throws if the body is not a JSON object, and that exception is not caught
      // here.
      JToken resultObject   = JObject.Parse(getResult);

      // Because accessToken starts as null, the first check always passes: "token" is read first,
      // and "access_token" is tried only when "token" is absent or empty.
      string accessToken    = null;
      string refreshTokenNew;
      int?   expiredInSeconds;

      if (string.IsNullOrEmpty(accessToken))
      {
        accessToken = resultObject["token"]?.Value<string>();
      }

      if (string.IsNullOrEmpty(accessToken))
      {
        accessToken = resultObject["access_token"]?.Value<string>();
      }

      // The field name for the new refresh token comes from the token type's
      // RequestQueryParameter. If that is null, a system exception is thrown before the access
      // token is even checked.
      refreshTokenNew       = resultObject                [oauthToken.Type.RequestQueryParameter                ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda917", "Missing request query parameter of refresh token type.")]?.Value<string>();
      // If expires_in is absent, this stays null and the stored token gets no expiry time.
      expiredInSeconds      = resultObject["expires_in"  ]?.Value<int>   ();

      // All top-level response fields are kept and handed to the new token.
      var accessTokenSourceFields  = resultObject.ToObject<Dictionary<string, object>>();

      DateTime? accessTokenExpiresAt = null;

      if (expiredInSeconds.HasValue)
      {
        accessTokenExpiresAt = newAccessTokenReceivedAt.AddSeconds(expiredInSeconds.Value);
      }

      // When no access token was found, nothing is stored and no events are registered.
      if (string.IsNullOrEmpty(accessToken))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenoda760",
          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda760_msg"));
      }

      // The new token is typed as an access token, and it carries the client ID, secret and
      // redirect URI of the refresh token it came from.
      SetOAuthToken(
        owner,
        executionOptions,
        new OAuthToken(
          owner,
          executionOptions,
          accessToken,
          OAuthTokenType.AccessToken,
          accessTokenExpiresAt,
          oauthToken.ClientId,
          clientSecret,
          oauthToken.RedirectUri,
          this,
          accessTokenSourceFields));

      OAuthFlowEvents.RegisterEvent(
        owner,
        executionOptions,
        this,
        "itgenoda216",
        "Acquired new " + DisplayName + " access token.",
        tokenUrl,
        clientId,
        clientSecret,
        accessToken,
        refreshToken,
        null,
        accessTokenExpiresAt);

      // The stored refresh token is replaced only when the reply holds a non-empty value that
      // differs from the current OAuthRefreshToken; otherwise the existing one is kept.
      if (!string.IsNullOrEmpty(refreshTokenNew) && OAuthRefreshToken != refreshTokenNew)
      {
        // This is no sensitive information, since it has changed.
        //
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "A new " + DisplayName + " refresh token has been received.",
          "itgenoda574",
          LoggingLevel.Info,
          providerName: Name,
          dataContainerAlias: DataContainerAlias,
          tags: LoggingTags.OAuthTags);

        SetOAuthRefreshToken(
          owner,
          executionOptions,
          refreshTokenNew);

        // When expires_in was missing, both the seconds and the timestamp render as empty text in
        // this message.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieved {DisplayName} OAuth access token with new refresh token. The access token expires in {expiredInSeconds:N0} seconds at {accessTokenExpiresAt?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
          "itgenoda575",
          LoggingLevel.Info,
          providerName: Name,
          dataContainerAlias: DataContainerAlias,
          tags: LoggingTags.OAuthTags);

        OAuthFlowEvents.RegisterEvent(
          owner,
          executionOptions,
          this,
          "itgenoda217",
          "Received new " + DisplayName + " refresh token when acquiring access token.",
          tokenUrl,
          clientId,
          clientSecret,
          accessToken,
          refreshTokenNew,
          null,
          accessTokenExpiresAt);
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieved OAuth {DisplayName} access token with NO new refresh token. The access token expires in {expiredInSeconds:N0} seconds at {accessTokenExpiresAt?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
          "itgenoda576",
          LoggingLevel.Info,
          providerName: Name,
          dataContainerAlias: DataContainerAlias,
          tags: LoggingTags.OAuthTags);
      }

      // The duration spans from before the request to now, covering the request, parsing, storing
      // and logging.
      RaiseOAuthTokenRefreshEvent(
        owner,
        executionOptions,
        sqlExecutionStep,
        "itgenoda496",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_refresh"),
        DateTime.UtcNow - newAccessTokenReceivedAt);

      return;
    }

    // Reached only when the token endpoint returned a null or empty body.
    OAuthFlowEvents.RegisterEvent(
      owner,
      executionOptions,
      this,
      "itgenoda218",
      "Could not get " + DisplayName + " access token.",
      tokenUrl,
      clientId,
      clientSecret,
      null,
      refreshToken,
      null,
      null);

    throw new DraritixSystemException(
      owner,
      executionOptions,
      "itgenoda880",
      "No result from " + DisplayName + " endpoint.");
  }

  /// <summary>
  /// Raise the OAuth token refresh event.
  /// </summary>
  protected virtual void RaiseOAuthTokenRefreshEvent(
         GlobalState      owner,
         ExecutionOptions executionOptions,
         SqlExecutionStep sqlExecutionStep,
         string           messageCode,
         string           actionText,
         TimeSpan?        duration)
  {
    EventContext eventContext =
      new()
      {
        ActionName         = actionText,
        ProviderName       = Name,
        DataContainerAlias = DataContainerAlias,
        Duration           = duration     
      };

    // Throws if no data container is available, since the "NotNull" getter is used.
    DataContainer baseDataContainer                            = GetDataContainerNotNull(owner, executionOptions);

    // Clone data container and set auto-generated new connection string.
    //
    var merged                                                 = baseDataContainer.GetConnectionAttributes(owner, executionOptions, true, out _);
        // Only provider attributes that can be both read and written, and whose value did not
        // originate from internal code, are merged into the connection attributes.
        merged.Merge(owner, executionOptions, sqlExecutionStep, ProviderAttributes.Where(i => { return i is { HasGetter: true, HasSetter: true } and { Origin: not ProviderAttributeNewValueOrigin.InternalCode }; }));

    var composedConnectionString                               = merged.ComposedConnectionString;

    DataContainer dataContainerClone;

    // Only a serializable container is cloned and given the composed connection string. Any other
    // container is passed on unchanged, and the composed string is not applied to it.
    if (baseDataContainer is SerializableDataContainer serializableDataContainer)
    {
      var serializableDataContainerClone                       = serializableDataContainer.CloneAsSerializableDataContainer(owner, executionOptions);

      serializableDataContainerClone.SetConnectionString(owner, executionOptions, composedConnectionString);

      dataContainerClone                                       = serializableDataContainerClone; 
    }
    else
    {
      dataContainerClone                                       = baseDataContainer;
    }

    // This reads back the token stored earlier; if none is present, a validation error is raised
    // instead of firing the event.
    var oauthToken                                             = GetOAuthToken(owner, executionOptions);
    if (oauthToken is null)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenoda762",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda762_msg"));
    }
    OAuthToken  actualOAuthToken                               = oauthToken;

    // The event data carries the database, the container, the current access token and the current
    // refresh token value, so listeners see any refresh token stored just before.
    Manager.FireEvent(
      owner,
      executionOptions    ,
      sqlExecutionStep    ,
      messageCode         ,
      EventType.OAuthTokenRefresh,
      eventContext        ,
      new OAuthTokenRefreshData(
          owner,
          executionOptions,
          GetDatabaseNotNull(owner, executionOptions),
          dataContainerClone!,
          actualOAuthToken,
          OAuthRefreshToken,
          this));
  }
}
