/*
 * Exposes Webflow through a generic HTTP/JSON provider: it describes the connection, authenticates
 * requests, sends JSON calls and turns Webflow error answers into coded errors. Requests go from
 * PublishItems or other callers through SendJsonRequestWithDefaults or SendJsonRequest to
 * SendRequest, which uses HttpWorker. An HTTP failure with a payload is routed through
 * GetErrorFromResponseContent, and callers can match the resulting message codes, as PublishItems
 * does with itgenwfl311. Authentication is either the connection password sent as a bearer site
 * token or the base OAuth flow, chosen by the use-site-token attribute. After opening,
 * OnAfterOpenInternal introspects the token to set the user and data container ID.
 * FetchDataOnePartition sends objects tagged EndpointKind or RequestOptions to this provider's own
 * fetch path and all other objects to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using ArgumentAccess;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// The Webflow data provider makes Webflow sites and their contents available as tables.
/// </summary>
public partial class
  WebflowProvider
: JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Publishes collection items to their site's public hosting.
  /// </summary>
  /// <seealso href="https://developers.webflow.com/openapi/data-v2/published-items#operations-Collections-publish_items"/>
  private static object?
  PublishItems(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    SparseArrayPool             sparseArrayPool,
    IQueryStatePerExecution     queryStatePerExecution,
    Dictionary<string, object?> arguments,
    IDataProvider               dataProvider,
    object?                     tag
  )
  {
    // The method is static, so the instance that sends the request is taken from the dataProvider
    // argument.
    var webflow = AsWebflowProvider(owner, executionOptions, dataProvider);

    // The collection ID is passed through EscapeSegment before it goes into the path, so a value
    // such as "a/b" becomes "a%2Fb" and stays one path segment.
    var collectionId = GetRequiredArgument(owner, executionOptions, arguments, "collection_id");

    // item_ids arrives as one argument value, and SplitList breaks it into separate IDs; each ID
    // becomes one JSON string in the request body.
    var itemIds = JsonHelper.SplitList(GetRequiredArgument(owner, executionOptions, arguments, "item_ids"));

    // The body has the shape {"itemIds":["id1","id2"]}. The cast to JsonNode? lets the Select
    // result become the JsonNode?[] that the JsonArray constructor takes.
    var body =
      new JsonObject
      {
        ["itemIds"] =
          new JsonArray(
            itemIds
              .Select(k => (JsonNode?)JsonValue.Create(k))
              .ToArray()
          )
      };

    JsonNode? result;

    // SendJsonRequestWithDefaults flags the call as having a side effect and uses the
    // user-disabled cache settings for this POST.
    try
    {
      result =
        webflow.SendJsonRequestWithDefaults(
          owner,
          executionOptions,
          sqlExecutionStep,
          "POST",
          "/collections/" + EscapeSegment(collectionId) + "/items/publish",
          body,
          null,
          null,
          null,
          "webflow.publish_items"
        );
    }
    catch (ValidationException ex) when (ex.MessageCode == "itgenwfl311")
    {
      // GetErrorFromResponseContent maps a 404 that carries a Webflow code to itgenwfl311. On this
      // route that case is rethrown as itgenwfl341, with the collection ID in the text and the
      // first error kept as the inner exception. Every other failure propagates unchanged.
      throw
        new
          ValidationException(
            owner,
            executionOptions,
            "itgenwfl341",
            StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_wfl_collection_not_live_par1"), collectionId),
            null,
            null,
            null,
            ex
          );
    }

    // An answer without an HTTP error can still list failures in an errors array. Any entry in it
    // becomes an itgenwfl329 error that shows the array as a string.
    var errors = JsonHelper.GetArray(result, "errors");

    if (errors.Count > 0)
    {
      throw
        new
          ValidationException(
            owner,
            executionOptions,
            "itgenwfl329",
            StringifyFormat.FormatSafe(Translate(owner, executionOptions, "fenladex_wfl_items_not_published_par1"), JsonHelper.GetAsString(errors))
          );
    }

    // result can be null here, so the null-conditional access passes null on to JoinedOrDefault.
    // Its output for publishedItemIds is the function's return value.
    return JsonHelper.JoinedOrDefault(result?["publishedItemIds"]);
  }

  /// <inheritdoc />
  public override Guid DiscoveryGroupId
    => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  /// <inheritdoc />
  public override string DiscoveryGroupName
    => "{res:fenladex_business_apps}";

  /// <inheritdoc />
  public override int DiscoveryGroupSortingOrder => 3000;

  /// <inheritdoc />
  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  /// <inheritdoc />
  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <inheritdoc />
  public override int DiscoveryDatabaseSortingOrder => 2213;

  /// <remarks>
  /// https://en.wikipedia.org/wiki/JSONPath
  /// </remarks>
  protected override bool UseNewJsonPathSyntax => true;

  /// <inheritdoc />
  public override bool UseSystemTextJson => true;

  /// <inheritdoc />
  /// <remarks>
  /// Webflow list endpoints are limited to 100 items per request.
  /// </remarks>
  /// <seealso href="https://developers.webflow.com/data/reference/rest-introduction/pagination"/>
  public override int PageSize => 100;

  /// <inheritdoc />
  /// <remarks>
  /// Webflow sets a rate limit of 60 requests per minute which throttles the service when operating in parallel.
  /// Setting this limit will enforce a delay between new calls to avoid those limits when using many tables.
  /// </remarks>
  /// <seealso href="https://developers.webflow.com/data/reference/rate-limits"/>
  public override long DefaultSlotbasedRateLimitLengthMs => 60 * 1000;

  /// <inheritdoc />
  public override long DefaultSlotbasedRateLimitLengthSpecificationMs => 60 * 1000;

  /// <inheritdoc />
  public override int? DefaultSlotbasedRateLimitSlots => 58;

  /// <inheritdoc />
  public override int? DefaultSlotbasedRateLimitSlotsSpecification => 60;

  /// <summary>
  /// The dictionary is keyed case-insensitively, so "Site1" and "site1" address the same
  /// RequestOptions entry. The field is readonly, so the dictionary instance never changes, but its
  /// contents can.
  /// </summary>
  private readonly
    Dictionary<string, RequestOptions>
  partitionStates =
    new(StringComparer.OrdinalIgnoreCase);

  /// <summary>
  /// A private lock object; no code outside this class can lock on it, so its locks cannot clash
  /// with unrelated ones.
  /// </summary>
  private readonly
    object
  sitesLock = new();

  /// <summary>
  /// Constructor of a WebflowProvider.
  /// </summary>
  public
  WebflowProvider(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep
  )
    : base(owner, executionOptions, sqlExecutionStep)
  {}

  /// <inheritdoc />
  public override
  string Name
    => "Webflow";

  /// <inheritdoc />
  public override
  string DisplayName
    => "Webflow";

  /// <inheritdoc />
  public override
  string ShortName
    => uniqueProviderId;

  /// <inheritdoc />
  public override string Abbreviation => "wfl";

  /// <inheritdoc />
  public override
  string Description
    => "{res:fenladex_wfl_provider_description}";

  /// <inheritdoc />
  public override
  string Documentation
    => "https://developers.webflow.com/data/reference/rest-introduction";

  /// <inheritdoc />
  public override
  string PlatformTechnicalDocumentationURL
    => "https://developers.webflow.com/openapi/api-reference.yaml";

  /// <inheritdoc />
  public override
  string? PlatformTechnicalSupportEmailAddress
    => "developers@webflow.com";

  /// <inheritdoc />
  public override
  string? PlatformTechnicalSupportUrl
    => "https://discourse.webflow.com";

  /// <inheritdoc />
  public override
  string? PlatformTechnicalSupportPhoneNumber
    => null;

  /// <inheritdoc />
  public override
  string? PlatformTechnicalSupportDiscordCommunity
    => null;

  /// <inheritdoc />
  public override
  string PlatformFunctionalDocumentationURL
    => "https://help.webflow.com";

  /// <inheritdoc />
  public override
  string? PlatformFunctionalSupportEmailAddress
    => null;

  /// <inheritdoc />
  public override
  string PlatformFunctionalSupportUrl
    => "https://help.webflow.com";

  /// <inheritdoc />
  public override
  string? PlatformFunctionalSupportPhoneNumber
    => null;

  /// <inheritdoc />
  public override
  string? PlatformFunctionalSupportDiscordCommunity
    => null;

  /// <inheritdoc />
  public override
  string PlatformMarketplaceUrl
    => "https://webflow.com/apps";

  /// <inheritdoc />
  public override
  string? DefaultUserLogonCode
    => null;

  /// <inheritdoc />
  public override
  string? DefaultPassword
    => null;

  /// <inheritdoc />
  public override
  Editability UserLogonCodeMode
    => Editability.Hidden;

  /// <inheritdoc />
  public override
  Editability PasswordMode
    => Editability.Auto;

  /// <inheritdoc />
  public override
  Guid DefaultConnectionId
    => new("5D1E7C42-9A3B-4F86-B2C1-7E4A90D3F1B8");

  /// <inheritdoc />
  public override
  string? UserLogOnCodeLabel
    => null;

  /// <inheritdoc />
  public override
  string PasswordLabel
    => "{res:fenladex_wfl_site_token}";

  /// <inheritdoc />
  public override
  string PasswordHint
    => "{res:fenladex_wfl_site_token_hint}";

  /// <inheritdoc />
  public override string IconResourceName16 => "webflow_16.png";

  /// <inheritdoc />
  public override string IconResourceName32 => "webflow_32.png";

  /// <inheritdoc />
  public override string? UserLogonCodeHint => null;

  /// <inheritdoc />
  public override string? DocumentationURL => null;

  /// <inheritdoc />
  public override string? DownloadImplementationURL => null;

  /// <inheritdoc />
  public override bool IsProductionUseAllowed => true;

  /// <inheritdoc />
  public override bool IsPublicDataSource => false;

  /// <inheritdoc />
  public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes
    => null;

  /// <inheritdoc />
  public override bool IsCommunityEdition => true;

  /// <inheritdoc />
  public override bool IsInfluencerMaximumNumberOfJoins => true;

  /// <inheritdoc />
  public override
  int? SupportedEdmVersion
    => null;

  /// <inheritdoc />
  public override bool
  IsObjectUseLicensed(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    ObjectDefinition? objectDefinition,
    QueryObject?      queryObject
  )
  {
    // Every object counts as licensed, whatever objectDefinition and queryObject are, including
    // null.
    return true;
  }

  /// <summary>
  /// AddAuthenticationToRequest reads this flag for each request to choose between sending the site
  /// token as a bearer and using OAuth.
  /// </summary>
  private bool UseSiteTokenEnabled
  {
    get => useSiteToken;
    set => useSiteToken = value;
  }

  /// <inheritdoc />
  public override ProviderAttributes? GetProviderAttributes(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep
  )
  {
    // The base attributes are extended, not replaced, so every inherited attribute stays available
    // next to the Webflow flag.
    var superResult = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // The flag is a bool keyed by useSiteTokenArgument, which is the same key that
    // IsSiteTokenEnabled reads from the connection. It sits in the authentication category at the
    // band start plus 10, so it sorts after any attribute placed exactly at the start of that
    // band.
    superResult.Add(
      owner,
      executionOptions,
      new ProviderAttribute<bool>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(WebflowProvider),
        useSiteTokenArgument,
        "{res:fenladex_wfl_attr_use_site_token}",
        "{res:fenladex_wfl_attr_use_site_token_desc}",
        null,
        (_, _, _) => false,
        IsPaused,
        SetPaused,
        true,
        true,
        true,
        true,
        default(ProviderAttributeValueDisplaySecurityLevel),
        Array.Empty<string>(),
        ProviderAttributeCategories.Authentication.DisplayOrderBandStart + 10,
        ProviderAttributeCategories.Authentication,
        true,
        false,
        false,
        false,
        false,
        default(ProviderAttributeValueKind),
        null,
        false
      )
    );

    return superResult;
  }

  /// <summary>
  /// A missing or empty attribute value means OAuth is used, because the method then returns false.
  /// </summary>
  private static bool IsSiteTokenEnabled(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    ConnectionStringAttributes  connectionAttributes
  )
  {
    if (connectionAttributes.TryGetValue(owner, executionOptions, useSiteTokenArgument, out string? useSiteTokenValue)
        && !string.IsNullOrEmpty(useSiteTokenValue))
    {
      // A value such as "true" gives true. When the conversion returns null, GetValueOrDefault
      // turns it into false.
      return
        DataUtility
          .ConvertToBoolean(owner, executionOptions, useSiteTokenValue)
          .GetValueOrDefault();
    }

    return false;
  }

  /// <inheritdoc />
  public override void CheckUrls(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep
  )
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Webflow provider.", "itgenwfl301");

    // A null or empty configured base URL is replaced by developmentServerApiUrl, so the base
    // CheckUrls always validates a filled-in URL.
    if (string.IsNullOrEmpty(base.ApiBaseUrl))
    {
      SetApiBaseUrl(owner, executionOptions, developmentServerApiUrl);
    }

    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Trailing slashes of the base URL are removed before the path is appended, so paths must start
  /// with "/". For example, a base ending in "v2/" and the path "/sites" give "v2/sites". This
  /// fallback applies only to null, while CheckUrls also replaces an empty base.
  /// </summary>
  internal string BuildApiUrl(string path)
    => (base.ApiBaseUrl ?? developmentServerApiUrl).TrimEnd('/') + path;

  /// <summary>
  /// Holds the authorization node from token introspection. Only this class can set it, in
  /// OnAfterOpenInternal.
  /// </summary>
  internal JsonNode? AuthorizationNode
  {
    get => siteAccessToken;
    private set => siteAccessToken = value;
  }

  /// <remarks>
  /// Retrieves the token authorization and the user who authorized it, and derives the user
  /// information and data container ID from them.
  /// </remarks>
  protected override void OnAfterOpenInternal(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string?           context
  )
  {
    // The base open runs first, so the request authentication is in place before the token
    // endpoints are called.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Webflow provider.", "itgenwfl303");

    JsonNode? introspection;

    // Any failure of the introspection call aborts opening. It is wrapped as itgenwfl302, with the
    // original exception kept as the inner exception.
    try
    {
      // The call is a read without side effects and passes internal errors. It uses the
      // user-disabled cache settings, like the authorized_by call below.
      introspection =
        SendJsonRequest(
          owner,
          executionOptions,
          sqlExecutionStep,
          "GET",
          "/token/introspect",
          null,
          false,
          true,
          GetUserDisabledCacheSettings(owner, executionOptions),
          null,
          null,
          null,
          "token/introspect"
        );
    }
    catch (Exception ex)
    {
      throw
        new DraritixSystemException(
          owner, executionOptions, "itgenwfl302",
          Translate(owner, executionOptions, "fenladex_wfl_token_not_introspected"),
          null, null, null,
          ex);
    }

    // A null response, or a response without an authorization node, is treated as failed
    // authentication (itgenwfl304).
    var authorization = introspection?["authorization"];

    if (authorization == null)
    {
      throw
        CreateAuthenticationException(
          owner,
          executionOptions,
          sqlExecutionStep,
          "itgenwfl304",
          null, null, null, null, null, null
        );
    }

    // The node is stored before the optional second call, so it is kept even when reading the
    // authorizing user fails.
    AuthorizationNode = authorization;

    JsonNode? authorizedBy = null;

    // Reading the authorizing user is optional. A failure is only traced, and authorizedBy stays
    // null for the steps below.
    try
    {
      authorizedBy =
        SendJsonRequest(
          owner,
          executionOptions,
          sqlExecutionStep,
          "GET",
          "/token/authorized_by",
          null,
          false,
          true,
          GetUserDisabledCacheSettings(owner, executionOptions),
          null,
          null,
          null,
          "token/authorized_by"
        );
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"The user of the Webflow token could not be read: {ex.Message}",
        "itgenwfl305");
    }

    // authorizationId feeds two fallbacks: the login name when no email is known, and the data
    // container ID.
    var authorizationId = JsonHelper.Get(authorization, "id");
    var userMail = JsonHelper.Get(authorizedBy, "email");

    // The language is fixed to "en". It has to be set here because GetUserLanguageCode reads it
    // back while UserInformation is built just below.
    SetUserLanguageCode(owner, executionOptions, "en");

    // The display name joins first and last name with a space and skips empty parts. With only a
    // first name it is that name; with neither it is an empty string. The login name is the email
    // or, failing that, "webflow/" plus the authorization ID.
    SetUserInformation(
      owner,
      executionOptions,
      new UserInformation(
        owner,
        executionOptions,
        string.Join(
          " ",
          new[]
          {
            JsonHelper.Get(authorizedBy, "firstName"),
            JsonHelper.Get(authorizedBy, "lastName")
          }
          .Where(k => !string.IsNullOrEmpty(k))
        ),
        userMail ?? $"webflow/{authorizationId}",
        GetUserLanguageCode(owner, executionOptions))
      {
        EmailAddress = userMail,
        Id = JsonHelper.Get(authorizedBy, "id")
      }
    );

    // The container ID comes from the token authorization, not from the user. For an authorization
    // ID "abc" it is "webflow/abc", so connections that share one authorization share one
    // container.
    SetDataContainerId(owner, executionOptions, () =>$"webflow/{authorizationId}");

    DraritixTrace.WriteLine(owner, executionOptions,$"Webflow data container ID is '{DataContainerId}'.", "itgenwfl306");
  }

  /// <remarks>
  /// With a site token, the token is passed as bearer; otherwise the OAuth authentication of the base is used.
  /// </remarks>
  protected override void
  AddAuthenticationToRequest(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    SqlExecutionStep?     sqlExecutionStep,
    IDraritixHttpRequest request
  )
  {
    // In site-token mode the connection password, with surrounding whitespace trimmed, is sent as
    // the bearer token and the base OAuth handling is skipped.
    if (UseSiteTokenEnabled)
    {
      request.Headers.Add(
        Microsoft.Net.Http.Headers.HeaderNames.Authorization,
        $"Bearer {Password?.Trim()}"
      );
    }
    else
    {
      base.AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);
    }
  }

  /// <inheritdoc />
  protected override string GetInvalidPasswordMessage() => "fenladex_wfl_incorrect_site_token";

  /// <summary>
  /// Webflow stamps every response with a unique 'x-request-id' (https://developers.webflow.com/openapi/data-v2).
  /// HTTP headers are case-insensitive, and headers could be lower-case, like 'x-request-id'.
  /// </summary>
  public override string?
  GetRemoteCorrelationIds(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    Dictionary<string, string>?   httpHeaders
  )
  {
    // Returns the value of the request ID header from the given headers, or null when it is
    // absent.
    return GetHeaderValue(httpHeaders, webflowRequestIdHeader);
  }

  /// <summary>
  /// Scans the headers linearly with an ordinal case-insensitive comparison, so it matches
  /// "X-Request-Id" whatever comparer the dictionary uses. The first match wins. A null dictionary
  /// or no match gives null.
  /// </summary>
  private static string?
  GetHeaderValue(
    Dictionary<string, string>?   httpHeaders,
    string                        headerName
  )
  {
    if (httpHeaders == null)
    {
      return null;
    }

    foreach (var header in httpHeaders)
    {
      if (string.Equals(header.Key, headerName, StringComparison.OrdinalIgnoreCase))
      {
        return header.Value;
      }
    }

    return null;
  }

  /// <inheritdoc />
  public override bool
  UseOAuthToken(
    GlobalState         owner,
    ExecutionOptions    executionOptions,
    SqlExecutionStep?   sqlExecutionStep,
    SerializableDatabase database,
    DataContainer       dataContainer
  )
  {
    // OAuth is used exactly when the site-token flag in the container's connection attributes is
    // off.
    var useSiteToken =
      IsSiteTokenEnabled(
        owner,
        executionOptions,
        dataContainer.GetConnectionAttributes(owner, executionOptions, true, out _)
      );

    return !useSiteToken;
  }

  /// <inheritdoc />
  public override OAuthAuthEndpoint
  GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string? apiUrl, ConnectionStringAttributes connectionAttributes)
  {
    // The redirect URL falls back to clientRedirectUrl when the connection gives null or an empty
    // string.
    var result =
      new OAuthAuthEndpoint
      {
        ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes),
        ClientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes),
        RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes)
          .IfNullOrEmpty(clientRedirectUrl)
      };

    // Uses the authorization code flow. The token and authorize URLs are fixed, so only client ID,
    // secret, redirect URL, TOTP secret and scope come from the connection.
    result.SetResponseType(owner, executionOptions, OAuthTokenResponseType.AuthorizationCodeGrantFlow);
    result.TokenUrl = oAuth2RuntimeInteractiveTokenUrl;
    result.SetAuthenticationUrl(owner, executionOptions, oAuth2RuntimeInteractiveAuthorizeUrl);
    result.TotpSecret = GetTotpSecretFromConnection(owner, executionOptions, connectionAttributes);
    result.Scope = GetScopeOverride(owner, executionOptions, connectionAttributes);

    return result;
  }

  /// <summary>
  /// Merges the predefined settings that disable caching for all users with the default cache type
  /// and IsPublicDataSource, which is false for this provider.
  /// </summary>
  internal CacheSettings
  GetUserDisabledCacheSettings(
    GlobalState       owner,
    ExecutionOptions  executionOptions
  )
    => PredefinedCacheSettings.AllUserDisabledSettings
         .ClonePredefinedAndMerge(owner, executionOptions, default(CacheType), IsPublicDataSource);

  /// <summary>
  /// Takes the cache settings from the execution options, for calls where caching may apply.
  /// </summary>
  internal CacheSettings
  GetCacheSettings(
    GlobalState       owner,
    ExecutionOptions  executionOptions
  )
    => HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

  internal string
  SendRequest(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep  sqlExecutionStep,
    string            method,
    string            path,
    byte[]?           requestBody,
    string?           requestBodyMimetype,
    bool              hasSideEffect,
    bool              passInternalErrors,
    CacheSettings     cacheSettings,
    ObjectDefinition? objectDefinition,
    QueryObject?      queryObject,
    ParameterList?    parameters,
    out ExecutionStatistics executionStatistics,
    string?           subCall = null
  )
  {
    // GET goes to GetInternal and ignores requestBody. Every other method, including PUT, PATCH
    // and DELETE, goes through Post with the method name passed along.
    var url = BuildApiUrl(path);

    if (string.Equals(method, "GET", StringComparison.Ordinal))
    {
      var httpResult =
        HttpWorker.GetInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          this,
          url,
          null,
          "application/json",
          objectDefinition,
          queryObject,
          "DEFAULT",
          cacheSettings,
          subCall,
          passInternalErrors,
          false,
          parameters,
          null,
          null,
          true,
          out executionStatistics,
          out _,
          null,
          true);

      return httpResult;
    }

    // hasSideEffect selects the "WRITE" or "READ" category. The request body and its MIME type
    // travel only on this path.
    var postResult =
      HttpWorker.Post(
        owner,
        executionOptions,
        sqlExecutionStep,
        this,
        hasSideEffect ? "WRITE" : "READ",
        url,
        null,
        requestBody,
        null,
        cacheSettings,
        objectDefinition,
        queryObject,
        passInternalErrors,
        parameters,
        out executionStatistics,
        out _,
        "application/json",
        requestBodyMimetype,
        true,
        false,
        null,
        method,
        subCall,
        true,
        null,
        null
      );

    return postResult;
  }

  /// <summary>
  /// Sends a request with an optional JSON body and parses the response text, so callers deal only
  /// in JsonNode values and coded errors.
  /// </summary>
  internal JsonNode?
  SendJsonRequest(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep  sqlExecutionStep,
    string            method,
    string            path,
    JsonNode?         requestBody,
    bool              hasSideEffect,
    bool              passInternalErrors,
    CacheSettings     cacheSettings,
    ObjectDefinition? objectDefinition,
    QueryObject?      queryObject,
    ParameterList?    parameters,
    string?           subCall = null
  )
  {
    // The body is serialized to UTF-8 bytes. Without a body, neither bytes nor a content type are
    // sent.
    var requestBodyBytes = requestBody == null ? null : JsonHelper.WriteToUtf8Bytes(requestBody);

    string queryResult;

    try
    {
      queryResult =
        SendRequest(
          owner,
          executionOptions,
          sqlExecutionStep,
          method,
          path,
          requestBodyBytes,
          requestBody == null ? null : "application/json; charset=utf-8",
          hasSideEffect,
          passInternalErrors,
          cacheSettings,
          objectDefinition,
          queryObject,
          parameters,
          out _,
          subCall
        );
    }
    catch (DraritixHttpException exception) when (exception.ResponsePayload != null)
    {
      // An error answer of Webflow is raised with the code and text GetErrorFromResponseContent gives it, which the
      // callers read back (itgenwfl310, itgenwfl311); one it maps to nothing (a 5xx) as it came.
      Exception refusal = GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, exception.ResponsePayload.Payload, objectDefinition, queryObject, "DEFAULT", exception.ResponsePayload, parameters, BuildApiUrl(path), DateTime.UtcNow)?.GetException(owner, executionOptions, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ?? path);

      if (refusal == null)
      {
        // A bare throw rethrows the original HTTP exception with its stack trace intact.
        throw;
      }

      throw refusal;
    }

    // The raw response text is parsed here; callers index into the resulting node, for example
    // result?["publishedItemIds"].
    return JsonHelper.Parse(queryResult);
  }

  internal JsonNode?
  SendJsonRequestWithDefaults(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep  sqlExecutionStep,
    string            method,
    string            path,
    JsonNode?         requestBody,
    ObjectDefinition? objectDefinition,
    QueryObject?      queryObject,
    ParameterList?    parameters,
    string?           subCall = null
  )
  {
    // Preset for write calls: side effect on, internal errors not passed, user-disabled caching.
    // PublishItems uses it.
    return
      SendJsonRequest(
        owner,
        executionOptions,
        sqlExecutionStep,
        method,
        path,
        requestBody,
        true,
        false,
        GetUserDisabledCacheSettings(owner, executionOptions),
        objectDefinition,
        queryObject,
        parameters,
        subCall
      );
  }

  /// <summary>
  /// Escapes a value for use as a segment in a URL path.
  /// </summary>
  internal static string
  EscapeSegment(string value)
  {
    // Encodes every reserved character. For example, "a b/c" becomes "a%20b%2Fc".
    return Uri.EscapeDataString(value);
  }

  /// <inheritdoc />
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    SqlExecutionStep?         sqlExecutionStep,
    string?                   responseText,
    ObjectDefinition?         objectDefinition,
    QueryObject?              queryObject,
    string?                   partitionCode,
    HttpWebResponsePayload?   httpWebResponse,
    ParameterList?            parameters,
    string?                   url,
    DateTime                  occurredUtc
  )
  {
    // Without a response payload the status is 0. Status 0 and any 5xx return null, and
    // SendJsonRequest then rethrows the original exception unchanged.
    var status = (int?) httpWebResponse?.StatusCode ?? 0;

    if (status == 0 || status >= 500)
    {
      return null;
    }

    // The message falls back to the raw body cut to 512 characters when the JSON has no message,
    // for example when the body is not JSON.
    var json = JsonHelper.Parse(responseText);
    var webflowCode = JsonHelper.Get(json, "code");
    var webflowMessage = JsonHelper.Get(json, "message") ?? responseText?.CutOutWithEllipsis(512);
    var webflowDetails = JsonHelper.GetAsString(json, "details");
    // The request ID is read from the response headers with the same case-insensitive lookup, so
    // it can be quoted in the message.
    var requestId = GetHeaderValue(HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, httpWebResponse), webflowRequestIdHeader);

    bool retryable = false;
    bool reduceInput = false;

    string messageCode;
    string messageFormat;

    // Rate limiting is the only case marked retryable, and it also asks to reduce input.
    if (status == 429)
    {
      messageCode = "itgenwfl307";

      // Trailing slashes are removed before taking the last segment, so both ".../items/publish"
      // and ".../items/publish/" count as a publish call and get the once-per-minute message.
      var lastPathSegment = url?.TrimEnd('/').Split('/').LastOrDefault();
      var isPublish = string.Equals(lastPathSegment, "publish", StringComparison.Ordinal);

      messageFormat =
        Translate(
          owner,
          executionOptions,
          isPublish
            ? "fenladex_wfl_publish_once_per_minute"
            : "fenladex_wfl_too_many_requests"
        );

      retryable = true;
      reduceInput = true;
    }
    else if (status == 401)
    {
      // 401 is checked before the 409 classifications, so an unauthorized answer always gets
      // itgenwfl308.
      messageCode = "itgenwfl308";
      messageFormat = Translate(owner, executionOptions, "fenladex_wfl_unauthorized");
    }
    else if (IsPlanLimitReached(status, webflowMessage))
    {
      // The plan-limit check comes first among the 409 checks. A 409 whose message mentions the
      // plan gets itgenwfl324 even when its code ends in "_not_enabled".
      messageCode = "itgenwfl324";
      messageFormat = Translate(owner, executionOptions, "fenladex_wfl_plan_limit_reached");
    }
    else if (IsFeatureNotAvailable(status, webflowCode)
          || IsSiteNotPublished(status, webflowMessage))
    {
      // Both feature-not-available and site-not-published answers share itgenwfl309, which
      // HasFeatureOrAccessError looks for.
      messageCode = "itgenwfl309";

      // Only the exact code "forms_require_republish" gets the republish text; every other case
      // here gets the generic feature text.
      messageFormat =
          string.Equals(webflowCode, "forms_require_republish", StringComparison.Ordinal)
            ? Translate(owner, executionOptions, "fenladex_wfl_forms_require_republish")
            : Translate(owner, executionOptions, "fenladex_wfl_feature_not_available");
    }
    else if ((status == 403
          || status == 404)
             && webflowCode == null
    )
    {
      // A 403 or 404 without a Webflow code lands here, not on itgenwfl310 or itgenwfl311. So the
      // PublishItems handling of itgenwfl311 fires only for a 404 that carries a code.
      messageCode = "itgenwfl326";
      messageFormat = Translate(owner, executionOptions, "fenladex_wfl_request_refused");
    }
    else if (status == 403)
    {
      // Only a 403 with some Webflow code reaches this branch, because the codeless case is
      // handled just above.
      messageCode = "itgenwfl310";
      messageFormat = Translate(owner, executionOptions, "fenladex_wfl_forbidden");
    }
    else if (status == 404)
    {
      // Only a 404 with some Webflow code reaches this branch; callers match itgenwfl311 to
      // rephrase it.
      messageCode = "itgenwfl311";
      messageFormat = Translate(owner, executionOptions, "fenladex_wfl_not_found");
    }
    else
    {
      // Everything else below 500 ends here, such as a 400 or a 409 that none of the classifiers
      // matched.
      messageCode = "itgenwfl312";
      messageFormat = Translate(owner, executionOptions, "fenladex_wfl_request_refused");
    }

    // Example result: "<translated text> Webflow: Invalid id (HTTP 400, code validation_error,
    // x-request-id -)". Details are added only when they are neither empty nor "[]", and are
    // capped at 1024 characters.
    var messageDescription =
      $"{messageFormat} " +
        $"Webflow: {webflowMessage}" +
          (
            string.IsNullOrEmpty(webflowDetails) || webflowDetails == "[]"
              ? null
              : " " + webflowDetails.CutOutWithEllipsis(1024)
          ) +
            $" (HTTP {status}, code {webflowCode ?? "-"}, x-request-id {requestId ?? "-"})";

    // The error carries the provider Name, the object's qualified name when an object is known,
    // and the partition code.
    var odataError =
      new OData4Error(
        owner,
        executionOptions,
        messageCode,
        messageDescription,
        null, null, null,
        occurredUtc,
        Name,
        objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        partitionCode
      );

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Mapped Webflow HTTP {status} code {webflowCode} to {messageCode}, x-request-id {requestId}.",
      "itgenwfl313");

    // retryable and reduceInput are true only for the 429 case.
    return new ODataErrorProcessingInstructions(odataError, retryable, reduceInput, false);
  }

  /// <summary>
  /// Classifies Webflow answers which indicate that the targeted site or subscription does not
  /// offer the requested functionality.
  /// </summary>
  public static
  bool IsFeatureNotAvailable(int status, string? webflowCode)
  {
    // && binds tighter than ||, so there are two alternatives. One is a 403 with
    // "not_enterprise_plan_site". The other is a 409 whose code ends in "_not_enabled" or
    // "_require_republish". So "forms_require_republish" gives true at 409 and false at 403.
    return
      status == 403
        && string.Equals(webflowCode, "not_enterprise_plan_site", StringComparison.Ordinal)
      ||
      status == 409
        && webflowCode != null
        && (
             webflowCode.EndsWith("_not_enabled",      StringComparison.Ordinal)
               || webflowCode.EndsWith("_require_republish", StringComparison.Ordinal)
           );
  }

  /// <summary>
  /// Classifies the Webflow answer with HTTP 409 which indicates an action on a not-yet-published site.
  /// </summary>
  public static
  bool IsSiteNotPublished(int status, string? webflowMessage)
  {
    // Matches the phrase anywhere in the message, ignoring case; other statuses always give false.
    return
      status == 409 &&
          webflowMessage != null &&
            webflowMessage.Contains("site is not published", StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Classifies the Webflow answer with HTTP 409 which indicates that a plan limit is reached.
  /// </summary>
  public static
  bool IsPlanLimitReached(int status, string? webflowMessage)
  {
    // Same pattern as IsSiteNotPublished, but with the plan phrase; the caller checks it before
    // the other 409 classifiers.
    return
      status == 409 &&
          webflowMessage != null &&
            webflowMessage.Contains("allowed on your current plan", StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Looks up the text for a resource key through the shared translations, which act as an
  /// ITranslator.
  /// </summary>
  internal static string Translate(GlobalState owner, ExecutionOptions executionOptions, string key)
    => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);

  protected override
      IEnumerable<NamedArray>
  FetchDataOnePartition(
    GlobalState                                 owner,
    ExecutionOptions                            executionOptions,
    string?                                     serviceUrl,
    string?                                     partitionCode,
    string?                                     basePath,
    List<JsonWalkInfo>                          allFieldTypes,
    ObjectDefinition                            objectDefinition,
    JsonDatabaseColumnDefinitionCollection      fields,
    QueryObject                                 queryObject,
    ParameterList                               parameters,
    SqlExecutionStep                            sqlExecutionStep,
    string?                                     callSafeNameOverrule,
    HashSet<string>?                            selectFields,
    NamedArrayPool                              namedArrayPool
    )
  {
    // Objects whose Tag is neither an EndpointKind nor a RequestOptions use the generic JSON fetch
    // of the base, and no site ID is resolved for them.
    if (objectDefinition.Tag is not EndpointKind
     && objectDefinition.Tag is not RequestOptions)
      return base.FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes, objectDefinition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields, namedArrayPool);

    // The site ID is resolved from the partition code before any row is fetched, so every request
    // for this partition targets one site.
    var siteId = ResolveSiteId(owner, executionOptions, sqlExecutionStep, partitionCode);

    // SiteContext bundles the call's state, the object's tag and the site ID, so FetchRows and
    // ReadItems receive them as one argument.
    var context =
        new SiteContext(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition.Tag,
          objectDefinition,
          queryObject,
          parameters,
          siteId
        );

    return FetchRows(context, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
  }

  private
      List<NamedArray>
  ReadItems(
    SiteContext                               context,
    JsonArray                                 items,
    List<JsonWalkInfo>                        allFieldTypes,
    JsonDatabaseColumnDefinitionCollection    fields,
    string?                                   serviceUrl,
    string?                                   partitionCode,
    HashSet<string>?                          selectFields,
    NamedArrayPool                            namedArrayPool
    )
  {
    // The list is sized to the item count. An empty array returns the empty list at once, without
    // calling the JSON reader.
    var result = new List<NamedArray>(items.Count);

    if (items.Count == 0)
      return result;

    // The token counter starts at 0 and is advanced by reference inside ReadDataFromJsonToken.
    var currentToken = 0L;

    // The whole items array is handed to the shared JSON reader, which appends the rows to result
    // based on allFieldTypes, fields and selectFields.
    ReadDataFromJsonToken(
      context.GlobalState,
      context.Options,
      context.Step,
      JsonValueRef.Of(context.GlobalState, context.Options, items),
      null,
      null,
      allFieldTypes,
      result,
      context.ObjectDefinition,
      fields,
      context.QueryObject,
      context.Parameters,
      ref currentToken,
      new AdditionalResultInformation(),
      serviceUrl,
      partitionCode,
      selectFields,
      null,
      namedArrayPool);

    return result;
  }

  /// <summary>
  /// Walks the exception and all its inner exceptions. It returns true when any message contains
  /// itgenwfl309, itgenwfl310 or itgenwfl311, the codes that GetErrorFromResponseContent gives to
  /// unavailable features, forbidden access and not-found answers.
  /// </summary>
  private static bool HasFeatureOrAccessError(Exception ex)
  {
    for (var current = ex; current != null; current = current.InnerException)
    {
      if (current.Message.Contains("itgenwfl309", StringComparison.Ordinal)
          || current.Message.Contains("itgenwfl310", StringComparison.Ordinal)
          || current.Message.Contains("itgenwfl311", StringComparison.Ordinal))
        return true;
    }

    return false;
  }
}
