using System.Globalization;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Pipedrive;

/// <summary>
/// A data provider implements access to a specific type of data source using a standardized approach.
/// </summary>
public partial class PipedriveProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Indicates the joins influence the number of rows retrieved. A cross product is always a bad idea but
    /// some providers optimize it to something efficient in terms of time and resources.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    /// <summary>
    /// Indicates which OData version of the data provider parser to use. Set to null to use the
    /// provider independent translation step.
    /// </summary>
    public override Int32? SupportedEdmVersion => null;

    /// <summary>
    /// Determines the object is really used.
    ///
    /// Also used to track the number of objects accessed which may be used for budgetting.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">To control caching.</param>
    /// <param name="objectDefinition">Object definition to use.</param>
    /// <param name="queryObject">Query used to retrieve data.</param>
    /// <returns>True if it's worth to bill.</returns>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        return true;
    }

    /// <summary>
    /// True, when the connection string attributes indicate a Personal API Token is used.
    /// </summary>
    bool UsePersonalApiToken
    {
        get
        {
            return isConnected;
        }
        set
        {
            isConnected = value;
        }
    }

    /// <summary>
    /// domain from connection, e.g. 'company' ==> https://company.pipedrive.com.
    /// </summary>
    string ApiDomain
    {
        get
        {
            return apiDomain;
        }
        set
        {
            apiDomain = value;
        }
    }

    /// <summary>
    /// Overrule to add own provider specific attributes.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">To control caching.</param>
    /// <param name="sqlExecutionStep">Step being executed.</param>
    /// <returns>Collection of provider attributes.</returns>
    public override ProviderAttributes GetProviderAttributes(
                                          GlobalState owner,
                                          ExecutionOptions executionOptions,
                                          SqlExecutionStep sqlExecutionStep
    )
    {
        ProviderAttributes attributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        attributes.Add(owner
                     , executionOptions
                     , new ProviderAttribute<bool>(owner
                                                 , executionOptions
                                                 , sqlExecutionStep
                                                 , typeof(PipedriveProvider)
                                                 , UsePersonalApiTokenHeader
                                                 , "{res:fenladex_ppd_attr_use_personal_api_token}"
                                                 , "{res:fenladex_ppd_attr_use_personal_api_token_desc}"
                                                 , null
                                                 , (GlobalState _owner
                                                  , ExecutionOptions _executionOptions
                                                  , SqlExecutionStep _sqlExecutionStep) =>
                                                   {
                                                    // Personal API token use is off by default, so new
                                                    // connections sign in with OAuth.
                                                    return false;
                                                   }
                                                 , ReadEnabled
                                                 , SetEnabled
                                                 , true
                                                 , true
                                                 , true
                                                 , true
                                                 , default(ProviderAttributeValueDisplaySecurityLevel)
                                                 , Array.Empty<string>()
                                                 , ProviderAttributeCategories.Authentication.DisplayOrderBandStart + 10
                                                 , ProviderAttributeCategories.Authentication
                                                 , true
                                                 , false
                                                 , false
                                                 , false
                                                 , false
                                                 , default(ProviderAttributeValueKind)
                                                 , null
                                                 , false));

        attributes.Add(owner
                     , executionOptions
                     , new ProviderAttribute<string>(owner
                                                   , executionOptions
                                                   , sqlExecutionStep
                                                   , typeof(PipedriveProvider)
                                                   , ServerHeader
                                                   , "{res:fenladex_ppd_attr_server}"
                                                   , "{res:fenladex_ppd_attr_server_desc}"
                                                   , null
                                                   , (GlobalState _owner
                                                    , ExecutionOptions _executionOptions
                                                    , SqlExecutionStep _sqlExecutionStep) =>
                                                     {
                                                      // No default server. Without one, CheckUrls starts
                                                      // from the generic host and the login response may
                                                      // redirect it.
                                                      return null;
                                                     }
                                                   , ReadStoredText
                                                   , SetStoredText
                                                   , true
                                                   , true
                                                   , true
                                                   , false
                                                   , default(ProviderAttributeValueDisplaySecurityLevel)
                                                   , null
                                                   , ProviderAttributeCategories.Authentication.DisplayOrderBandStart + 11
                                                   , ProviderAttributeCategories.Authentication
                                                   , true
                                                   , false
                                                   , false
                                                   , false
                                                   , false
                                                   , default(ProviderAttributeValueKind)
                                                   , null
                                                   , false));

        return attributes;
    }

    static bool IsPersonalApiTokenEnabled(GlobalState owner
                                        , ExecutionOptions executionOptions
                                        , ConnectionStringAttributes connectionStringAttributes
    )
    {
        // A missing or empty attribute means false.
        if (connectionStringAttributes.TryGetValue<string>(owner
                                                         , executionOptions
                                                         , UsePersonalApiTokenHeader
                                                         , out string isIdentityToken) &&
            !string.IsNullOrEmpty(isIdentityToken))
        {
            // A value that cannot be converted to a boolean also counts as false.
            return DataUtility.ConvertToBoolean(owner, executionOptions, isIdentityToken) ?? false;
        }

        return false;
    }

    /// <summary>
    /// Override to set the API base URL before checking the URLs.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">To control caching.</param>
    /// <param name="sqlExecutionStep">Step being executed.</param>
    public override void CheckUrls(GlobalState owner ,
                                      ExecutionOptions executionOptions,
                                      SqlExecutionStep sqlExecutionStep
    )
    {
        DraritixTrace.WriteLine(owner
                               , executionOptions
                               , "Configure URLs of Pipedrive provider."
                               , "itgenppd001");

        // Runs only while no base URL is set yet. An explicit server attribute wins; otherwise the
        // generic host is used until the login response can point to a company-specific host.
        if (String.IsNullOrEmpty(ApiBaseUrl))
        {
            SetApiBaseUrl(owner
                        , executionOptions
                        , String.IsNullOrEmpty(this.ApiDomain)
                              ? "https://api.pipedrive.com"
                              : NormalizeBaseUrl(this.ApiDomain));
        }

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    static string NormalizeBaseUrl(string domain)
    {
        string trimmed = domain
                        .Trim()
                        .TrimEnd('/');

        if (!trimmed.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
            !trimmed.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            return "https://" + trimmed;
        }

        return trimmed;
    }

    /// <summary>
    /// Cached user information retrieved in <see cref="OnAfterOpenInternal" />.
    /// </summary>
    internal JsonNode CurrentUser
    {
        get
        {
            return jsonRoot;
        }
        private set
        {
            jsonRoot = value;
        }
    }

    /// <summary>
    /// Overrule when logged on.
    /// </summary>
    /// <param name="owner">To access draritix.</param>
    /// <param name="executionOptions">To adapt behavior.</param>
    /// <param name="sqlExecutionStep">Set when part of a step.</param>
    /// <param name="context">Caller.</param>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // The base open runs first so that the session is authenticated before /v1/users/me is
        // called.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Pipedrive provider.", "itgenppd002");

        JsonNode userResult;

        try
        {
            // Caching is disabled so the user and company always reflect the current credentials.
            userResult = ExecuteJsonRequest(owner
                                          , executionOptions
                                          , sqlExecutionStep
                                          , "GET"
                                          , "/v1/users/me"
                                          , null
                                          , false
                                          , true
                                          , GetDisabledCacheSettings(owner, executionOptions)
                                          , null
                                          , null
                                          , null
                                          , "users/me");
        }
        catch (Exception exception)
        {
            // Any failure of the call is wrapped with code itgenppd003, and the original exception
            // is kept as the inner exception.
            throw new DraritixSystemException(owner
                                             , executionOptions
                                             , "itgenppd003"
                                             , TranslateKey(owner, executionOptions, "fenladex_ppd_user_not_retrieved")
                                             , null
                                             , null
                                             , null
                                             , exception);
        }

        // A null response, or one without a "data" property, is reported as an authentication
        // failure rather than as a null reference.
        JsonNode user = userResult?["data"];
    
        if (user == null)
        {
            throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenppd004", null, null, null, null, null, null);
        }
    
        CurrentUser = user;
    
        string companyId = JsonHelper.ToPlainString(user["company_id"]);
    
        // The language must be set before the UserInformation below is built, because the
        // constructor argument reads it back through GetUserLanguageCode.
        SetUserLanguageCode(owner, executionOptions, "en");

        string userCompanyDomain = JsonHelper.ToPlainString(user["company_domain"]);
        string userEmail = JsonHelper.ToPlainString(user["email"]);

        // The email is the login name when present; otherwise it falls back to "pipedrive/<user
        // id>", e.g. "pipedrive/456".
        SetUserInformation(owner
                         , executionOptions
                         , new UserInformation(owner
                                             , executionOptions
                                             , JsonHelper.ToPlainString(user["name"])
                                             , userEmail ??
                                               $"pipedrive/{JsonHelper.ToPlainString(user["id"])}"
                                             , GetUserLanguageCode(owner, executionOptions))
                           {
                               CompanyName = JsonHelper.ToPlainString(user["company_name"])
                             , EmailAddress = userEmail
                             , CompanyId = companyId
                             , Id = JsonHelper.ToPlainString(user["id"])
                           });

        // The container ID combines company and user, e.g. "pipedrive/123/456", so data from
        // different users of the same company is kept apart.
        SetDataContainerId(owner
                         , executionOptions
                         , () => $"pipedrive/{companyId}/{JsonHelper.ToPlainString(user["id"])}");

        // Redirect to the company specific API host when no explicit server is set.
        SetApiBaseUrlFromDomain(owner, executionOptions, userCompanyDomain);

        // Traced after the redirect so the log shows the host that is actually used from here on.
        DraritixTrace.WriteLine(owner
                               , executionOptions
                               , $"Pipedrive data container ID is '{DataContainerId}', host '{ApiBaseUrl}'."
                               , "itgenppd005");
    }

    void SetApiBaseUrlFromDomain(GlobalState owner, ExecutionOptions executionOptions, string companyDomain)
    {
        // An explicit server attribute is never overridden by data from the login response.
        if (!String.IsNullOrEmpty(this.ApiDomain))
        {
            // An explicit server attribute always applies.
            return;
        }

        if (!String.Equals(ApiBaseUrl?.TrimEnd('/'), "https://api.pipedrive.com", StringComparison.OrdinalIgnoreCase))
        {
            // Already a company specific host set by other means.
            return;
        }

        string resolved = null;

        // The token response additional data holds the API domain.
        if (!this.UsePersonalApiToken)
        {
            // With OAuth, the token response's additional data may carry the API domain under
            // ApiDomainKey; this source is preferred over the company domain.
            Dictionary<string, object> additionalTokenData = GetOAuthToken(owner, executionOptions)?.AdditionalData;

            if (additionalTokenData != null &&
                additionalTokenData.TryGetValue(ApiDomainKey, out object tokenApiDomain))
            {
                resolved = tokenApiDomain?.ToString();
            }
        }

        // Not available from the token (e.g. a personal API token connection), fall back to the company domain.
        if (String.IsNullOrEmpty(resolved) &&
            !String.IsNullOrEmpty(companyDomain))
        {
            resolved = "https://" + companyDomain + ".pipedrive.com";
        }

        // When neither source yields a host, the generic host stays in place.
        if (!String.IsNullOrEmpty(resolved))
        {
            SetApiBaseUrl(owner
                        , executionOptions
                        , NormalizeBaseUrl(resolved));
        }
    }

    /// <summary>
    /// Overrule to use the personal API token instead of an OAuth bearer token.
    /// </summary>
    /// <param name="owner">To access Draritix stuff.</param>
    /// <param name="executionOptions">To control caching and partitions.</param>
    /// <param name="sqlExecutionStep">Closest step.</param>
    /// <param name="request">Request to fill.</param>
    protected override void AddAuthenticationToRequest(GlobalState owner
                                                     , ExecutionOptions executionOptions
                                                     , SqlExecutionStep sqlExecutionStep
                                                     , IDraritixHttpRequest request)
    {
        // With a personal API token, only the x-api-token header is sent, with surrounding
        // whitespace removed. Returning here keeps the base class from also adding an OAuth bearer
        // token.
        if (this.UsePersonalApiToken)
        {
            request.Headers.Add("x-api-token", Password?.Trim());
            return;
        }

        base.AddAuthenticationToRequest(owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        request);
    }

    /// <summary>
    /// Overrule when an invalid password is used.
    /// </summary>
    /// <returns>Localized message.</returns>
    protected override string GetInvalidPasswordMessage()
    {
        // Returns a resource key, which the base class translates into the message text.
        return "fenladex_ppd_incorrect_api_token";
    }

    /// <summary>
    /// Overrule to expose the server correlation ID.
    /// </summary>
    /// <param name="owner">Caller provides context.</param>
    /// <param name="executionOptions">Controls caching and such.</param>
    /// <param name="httpHeaders">HTTP headers to parse.</param>
    /// <returns>Headers.</returns>
    public override string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders)
    {
        return GetHeaderValue(httpHeaders, "x-correlation-id");
    }

    /// <summary>
    /// Scans the headers linearly with a case-insensitive comparison, because the dictionary's own
    /// comparer is not known. A null dictionary or a missing header gives null, and the first
    /// matching key wins.
    /// </summary>
    static string GetHeaderValue(Dictionary<string, string> httpHeaders, string name)
    {
        if (httpHeaders == null)
        {
            return null;
        }

        foreach (KeyValuePair<string, string> pair in httpHeaders)
        {
            if (String.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
            {
                return pair.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Let provider decide whether an OAuth token is to be used.
    /// </summary>
    /// <param name="owner">Available globals.</param>
    /// <param name="executionOptions">Control caching.</param>
    /// <param name="sqlExecutionStep">Usage.</param>
    /// <param name="database">User's browser address.</param>
    /// <param name="dataContainer">URL the browser requests.</param>
    /// <returns>True if OAuth must be used.</returns>
    public override bool UseOAuthToken(GlobalState owner
                                     , ExecutionOptions executionOptions
                                     , SqlExecutionStep sqlExecutionStep
                                     , SerializableDatabase database
                                     , DataContainer dataContainer)
    {
        bool doLogging;
        ConnectionStringAttributes connectionAttributes = dataContainer.GetConnectionAttributes(owner
                                                                                              , executionOptions
                                                                                              , true
                                                                                              , out doLogging);

        // OAuth is used unless the personal API token attribute holds a true value.
        return !IsPersonalApiTokenEnabled(owner, executionOptions, connectionAttributes);
    }

    /// <summary>
    /// OAuth endpoint data, which gets updated when the server indicates its own URLs.
    ///
    /// Pipedrive uses the OAuth 2.0 authorization code flow at oauth.pipedrive.com.
    /// The token URL response additional data contains the matching API host.
    /// </summary>
    /// <param name="owner">To access draritix.</param>
    /// <param name="executionOptions">To adapt behavior.</param>
    /// <param name="sqlExecutionStep">Set when part of step.</param>
    /// <param name="apiUrl">URL of the OpenAPI server.</param>
    /// <param name="connectionAttributes">Settings in the connection.</param>
    /// <returns>Configuration of the Authorization server and client.</returns>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner
                                                                   , ExecutionOptions executionOptions
                                                                   , SqlExecutionStep sqlExecutionStep
                                                                   , String apiUrl
                                                                   , ConnectionStringAttributes connectionAttributes)
    {
        OAuthAuthEndpoint api = new OAuthAuthEndpoint();

        string clientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);

        // Without a client ID in the connection, the built-in client pair is used. The client
        // secret is read from the connection only when a client ID is given there.
        if (String.IsNullOrEmpty(clientId))
        {
            // Default public client identifier, specific overrides are recommended to avoid sharing tokens between users.
            api.ClientId = "<client-id>";

            api.ClientSecret = "<client-secret>";
        }
        else
        {
            api.ClientId = clientId;
            api.ClientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);
        }

        // Falls back to a fixed redirect URL when the connection gives none or an empty one.
        api.RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes)
                                .IfNullOrEmpty("https://clientredirect.example");

        // Pipedrive issues tokens through the authorization code grant flow.
        api.SetResponseType(owner,
                            executionOptions,
                            OAuthTokenResponseType.AuthorizationCodeGrantFlow);

        api.TokenUrl = "https://oauth.pipedrive.com/oauth/token";

        api.SetAuthenticationUrl(owner,
                                 executionOptions, "https://oauth.pipedrive.com/oauth/authorize");

        api.TotpSecret = GetTotpSecretFromConnection(owner, executionOptions, connectionAttributes);

        api.Scope = GetScopeOverride(owner, executionOptions, connectionAttributes);

        return api;
    }

    /// <summary>
    /// Cache settings for no specific data.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">To set options.</param>
    /// <returns>Restrictions for the cache.</returns>
    internal CacheSettings GetDisabledCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
    {
        // CacheType.None keeps these responses out of every cache layer.
        return PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner
                                                                                     , executionOptions
                                                                                     , CacheType.Temporary
                                                                                     , IsPublicDataSource);
    }

    /// <summary>
    /// Cache settings taken from the execution options.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">To set options.</param>
    /// <returns>Restrictions for the cache.</returns>
    internal CacheSettings GetConfiguredCacheSettings(GlobalState owner
                                                    , ExecutionOptions executionOptions)
    {
        return HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);
    }


    /// <summary>
    /// OData retrieval.
    /// </summary>
    /// <param name="owner">To access Draritix.</param>
    /// <param name="executionOptions">To control caching and partitions.</param>
    /// <param name="sqlExecutionStep">Closest step.</param>
    /// <param name="method">HTTP method (GET, POST, PATCH...)</param>
    /// <param name="url">Complete URL.</param>
    /// <param name="requestContent">Body to send.</param>
    /// <param name="contentType">Content type of the body.</param>
    /// <param name="isMutation">To secure tokens with OAuth.</param>
    /// <param name="readStatisticsFromHeaders">To retrieve statistics for billing.</param>
    /// <param name="cacheSettings">To fine tune retrieval.</param>
    /// <returns>Content.</returns>
    internal string ExecuteHttpRequest(GlobalState owner
                                     , ExecutionOptions executionOptions
                                     , SqlExecutionStep sqlExecutionStep
                                     , string method
                                     , string url
                                     , byte[] requestContent
                                     , string contentType
                                     , bool isMutation
                                     , bool readStatisticsFromHeaders
                                     , CacheSettings cacheSettings
                                     , ObjectDefinition objectDefinition,
                                       QueryObject queryObject,
                                       ParameterList parameterList
                                     , out ExecutionStatistics _statistics
                                     , string entityName = null)
    {
        // The comparison is ordinal and case-sensitive. Only an exact "GET" takes the read path;
        // any other spelling goes through Post, which passes the method along.
        if (String.Equals(method, "GET", StringComparison.Ordinal))
        {
            string result = HttpWorker.GetInternal(owner
                                                 , executionOptions
                                                 , sqlExecutionStep
                                                 , this
                                                 , url
                                                 , null
                                                 , "application/json",
                                                   objectDefinition,
                                                   queryObject,
                                                   "DEFAULT",
                                                   cacheSettings,
                                                   entityName,
                                                   readStatisticsFromHeaders,
                                                   false,
                                                   parameterList,
                                                   null,
                                                   null,
                                                   true,
                                                   out ExecutionStatistics _resultStatistics
                                                  , out ODataErrorProcessingInstructions _httpError
                                                  , null
                                                  , true);
            _statistics = _resultStatistics;
            return result;
        }

        // POST, PUT, PATCH and DELETE all go through Post with the method passed on. isMutation
        // selects the "WRITE" or "READ" mode.
        string result2 = HttpWorker.Post(owner
                                         , executionOptions
                                         , sqlExecutionStep
                                         , this
                                         , isMutation
                                             ? "WRITE"
                                             : "READ"
                                         , url
                                         , null
                                         , requestContent
                                         , null,
                                           cacheSettings,
                                           objectDefinition,
                                           queryObject,
                                           readStatisticsFromHeaders,
                                           parameterList,
                                         out ExecutionStatistics resultStatistics
                                       , out ODataErrorProcessingInstructions httpError
                                       , "application/json"
                                       , contentType
                                       , true
                                       , false
                                       , null
                                       , method
                                       , entityName
                                       , true,
                                         null,
                                         null);
        _statistics = resultStatistics;
        return result2;
    }

    /// <summary>
    /// OData retrieval.
    /// </summary>
    /// <param name="owner">To access Draritix.</param>
    /// <param name="executionOptions">To control caching and partitions.</param>
    /// <param name="sqlExecutionStep">Closest step.</param>
    /// <param name="method">HTTP method (GET, POST, PATCH...)</param>
    /// <param name="url">Complete URL.</param>
    /// <param name="requestContent">The JSON to send to the server in the HTTP body.</param>
    /// <param name="queryObject">Query being delivered.</param>
    /// <param name="isMutation">To secure tokens with OAuth.</param>
    /// <param name="readStatisticsFromHeaders">To retrieve statistics for billing.</param>
    /// <param name="cacheSettings">To fine tune retrieval.</param>
    /// <returns>Values for target schema.</returns>
    internal JsonNode ExecuteJsonRequest(GlobalState owner
                                       , ExecutionOptions executionOptions
                                       , SqlExecutionStep sqlExecutionStep
                                       , string method
                                       , string url
                                       , JsonNode requestContent
                                       , bool isMutation
                                       , bool readStatisticsFromHeaders
                                       , CacheSettings cacheSettings
                                       , ObjectDefinition objectDefinition,
                                         QueryObject queryObject,
                                         ParameterList parameterList
                                       , string entityName = null)
    {
        // Without a body, neither a payload nor a content type is sent.
        byte[] requestPayload = requestContent == null
                                    ? null
                                    : JsonHelper.ToUtf8Bytes(requestContent);

        // The execution statistics are discarded; callers get only the parsed JSON.
        string result = ExecuteHttpRequest(owner, executionOptions, sqlExecutionStep, method, url , requestPayload , requestContent == null ? null : "application/json; charset=utf-8", isMutation, readStatisticsFromHeaders, cacheSettings, objectDefinition, queryObject, parameterList, out ExecutionStatistics _, entityName);
        return JsonHelper.ParseJson(result);
    }

    /// <summary>
    /// Overrule to return provider specific handling of error information.
    /// </summary>
    /// <param name="owner">To draritix.</param>
    /// <param name="executionOptions">To control execution and caching.</param>
    /// <param name="sqlExecutionStep">Step being executed.</param>
    /// <param name="responseText">Response text.</param>
    /// <param name="objectDefinition">Source of request.</param>
    /// <param name="queryObject">Query used to retrieve data.</param>
    /// <param name="partitionCode">Partition executing.</param>
    /// <param name="httpWebResponse">Status code.</param>
    /// <param name="parameters">URL parameter values.</param>
    /// <param name="url">URL called.</param>
    /// <param name="occurredUtc">Time of error occurrence (UTC)</param>
    /// <returns>Description of error.</returns>
    public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner
                                                                               , ExecutionOptions executionOptions
                                                                               , SqlExecutionStep sqlExecutionStep
                                                                               , string responseText
                                                                               , ObjectDefinition objectDefinition,
                                                                                 QueryObject queryObject,
                                                                                 string partitionCode
                                                                               , HttpWebResponsePayload httpWebResponse
                                                                               , ParameterList parameters
                                                                               , string url
                                                                               , DateTime occurredUtc)
    {
        // A null response or status code becomes 0.
        int statusCode = (int)(httpWebResponse?.StatusCode).GetValueOrDefault();

        // No response (status 0), 401 and every 5xx status go to the base handling unchanged. Only
        // the remaining 4xx statuses are mapped to provider-specific codes here.
        if (statusCode == 0 ||
            statusCode == (int)HttpStatusCode.Unauthorized ||
            statusCode >= (int)HttpStatusCode.InternalServerError)
        {
            return base.GetErrorFromResponseContent(owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    responseText,
                                                    objectDefinition,
                                                    queryObject,
                                                    partitionCode,
                                                    httpWebResponse,
                                                    parameters,
                                                    url,
                                                    occurredUtc);
        }

        // Pipedrive error responses: {"success":false,"error":"...","error_info":"..."}
        JsonNode errorNode = JsonHelper.TryParseJson(responseText);

        // Fallback order: the "error" property, then "message", then the raw body shortened to 512
        // characters. A non-JSON body therefore still shows up in the message.
        string remoteError = JsonHelper.GetPropertyText(errorNode, "error")
                          ?? JsonHelper.GetPropertyText(errorNode, "message")
                          ?? responseText?.CutOutWithEllipsis(512);

        string errorInfo = JsonHelper.GetPropertyText(errorNode, "error_info");

        Dictionary<string, string> headers = HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, httpWebResponse);

        string correlationId = GetHeaderValue(headers, "x-correlation-id");

        bool forceDoNotRetryCurrentRequest = false;
        bool forceAbortOngoingLongRunningProcess = false;
        // True only when the body is not JSON and the CfRayHeader header is present. Such a 403 is
        // treated below as throttling rather than as a permission error.
        bool httpStatusCodeContainsErrorInformation =
            errorNode == null && GetHeaderValue(headers, CfRayHeader) != null;

        string draritixErrorCode;
        string errorText;

        // The daily-budget test must come before the general 429 branch; otherwise every 429 would
        // be reported as a short-term throttle.
        if (statusCode == (int)HttpStatusCode.TooManyRequests &&
            IsDailyBudgetExhausted(headers))
        {
            draritixErrorCode = "itgenppd006";
            // The message names the start of the next UTC day, formatted with the invariant "u"
            // pattern, as the moment the daily budget resets.
            errorText = StringifyFormat.FormatSafe(TranslateKey(owner, executionOptions, "fenladex_ppd_daily_budget_spent_par1")
                                                 , DateTime.UtcNow.Date.AddDays(1).ToString("u", CultureInfo.InvariantCulture));
        }
        else if (statusCode == (int)HttpStatusCode.TooManyRequests ||
                 (statusCode == (int)HttpStatusCode.Forbidden && httpStatusCodeContainsErrorInformation))
        {
            draritixErrorCode = "itgenppd007";
            errorText = TranslateKey(owner, executionOptions, "fenladex_ppd_too_many_requests");
            // Throttling disables retries of the current request and aborts long-running
            // processes. Retrying would only spend more of the rate budget.
            forceDoNotRetryCurrentRequest = true;
            forceAbortOngoingLongRunningProcess = true;
        }
        else if (statusCode == (int)HttpStatusCode.Forbidden)
        {
            draritixErrorCode = "itgenppd008";
            errorText = TranslateKey(owner, executionOptions, "fenladex_ppd_forbidden");
        }
        else if (statusCode == (int)HttpStatusCode.PaymentRequired)
        {
            draritixErrorCode = "itgenppd018";
            errorText = TranslateKey(owner, executionOptions, "fenladex_ppd_not_in_subscription");
        }
        else if (statusCode == (int)HttpStatusCode.NotFound ||
                  (statusCode == (int)HttpStatusCode.Conflict &&
                   remoteError?.Contains("not found", StringComparison.OrdinalIgnoreCase) == true))
        {
            draritixErrorCode = "itgenppd009";
            errorText = TranslateKey(owner, executionOptions, "fenladex_ppd_not_found");
        }
        else if (statusCode == (int)HttpStatusCode.Gone)
        {
            draritixErrorCode = "itgenppd010";
            errorText = TranslateKey(owner, executionOptions, "fenladex_ppd_gone");
        }
        else
        {
            draritixErrorCode = "itgenppd011";
            errorText = TranslateKey(owner, executionOptions, "fenladex_ppd_request_refused");
        }

        // Example result: "<text> Pipedrive: Deal not found (details) (HTTP 404, x-correlation-id
        // -)". The error_info part is omitted when empty, and "-" stands in for a missing
        // correlation id.
        string message = $"{errorText} Pipedrive: {remoteError}" +
                         $"{(String.IsNullOrEmpty(errorInfo) ? null : " (" + errorInfo + ")")}" +
                         $" (HTTP {statusCode}, x-correlation-id {correlationId ?? "-"})";

        OData4Error oDataError =
            new OData4Error(owner
                          , executionOptions
                          , draritixErrorCode
                          , message
                          , null
                          , null
                          , null
                          , occurredUtc
                          , Name
                          , objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                          , partitionCode);

        DraritixTrace.WriteLine(owner
                               , executionOptions
                               , $"Mapped Pipedrive HTTP {statusCode} to {draritixErrorCode}, x-correlation-id {correlationId}."
                               , "itgenppd012");

        // Only the exhausted daily budget is marked never recoverable; every other mapped error
        // leaves recovery to the caller.
        return new ODataErrorProcessingInstructions(oDataError
                                                  , forceDoNotRetryCurrentRequest
                                                  , forceAbortOngoingLongRunningProcess
                                                  , false)
               {
                   IsNeverRecoverable = draritixErrorCode == "itgenppd006"
               };
    }

    static bool IsDailyBudgetExhausted(Dictionary<string, string> headers)
    {
        // The token-based header wins over DailyRequestsLeftHeader. A missing or non-numeric value
        // counts as not exhausted. For example, "0" or "-3" means exhausted and "15" does not.
        string remaining = GetHeaderValue(headers, "x-daily-ratelimit-token-remaining")
                        ?? GetHeaderValue(headers, DailyRequestsLeftHeader);

        return
            long.TryParse(remaining, NumberStyles.Integer, CultureInfo.InvariantCulture, out long parsedRemaining) &&
            parsedRemaining <= 0;
    }

    /// <summary>
    /// Indicates the provider supports partitions, a version of a piece (schema).
    /// </summary>
    public override bool SupportsPartitions => false;

    /// <summary>
    /// For database providers which have a default partition, indicate whether querying no partitions is supported.
    ///
    /// It mostly depends on the back-end whether there is a default partition and whether it can be queried.
    /// </summary>
    public override bool SupportsNoSelectedPartitions => false;

    /// <summary>
    /// For database providers which have partitions, indicate whether multiple partitions can be selected or only one.
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// True the data model is static and build-in.
    ///
    /// These are commonly used to build the index for intelligence.
    /// </summary>
    public override bool IsDataModelStatic => false;

    /// <summary>
    /// Retrieves the partitions of the provider. However for non-database systems it is often a single, virtual 'partition'.
    ///
    /// Caching is not relevant as the partitions are cached using a background thread.
    /// </summary>
    /// <param name="owner">Still needs to do his job to authenticate.</param>
    /// <param name="executionOptions">Controls caching.</param>
    /// <param name="sqlExecutionStep">Step being executed.</param>
    /// <param name="failWhenPartitionListNotAvailable">Fail when the partition list is not available, e.g. when schema is file based.</param>
    /// <returns>Partition info.</returns>
    public override (ActionResultStatus,
                     PartitionInfo) GetPartitionsUncached(GlobalState owner
                                                                       , ExecutionOptions executionOptions
                                                                       , SqlExecutionStep sqlExecutionStep
                                                                       , bool failWhenPartitionListNotAvailable)
    {
        // A single virtual partition without a code, matching SupportsPartitions being false.
        return (ActionResultStatus.Successful,
                new PartitionInfo(owner,
                                  executionOptions,
                                  Manager,
                                  this,
                                  null,
                                  null));
    }

    /// <summary>
    /// Sample SQL statements to use in the import wizard of Draritix SQL.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">To control execution.</param>
    /// <param name="sqlExecutionStep">Closest step executing SQL.</param>
    /// <param name="productBasedLimit">For overruling maximum number of rows to retrieve, for example based on product restrictions.</param>
    /// <returns>Explanation of sample and sample SQL.</returns>
    public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner
                                                             , ExecutionOptions executionOptions
                                                             , SqlExecutionStep sqlExecutionStep
                                                             , long? productBasedLimit = null)
    {
        // Number of deals and total value per pipeline and stage.
        yield return "select ppe.name pipeline_name" + "\r\n" +
                     ",      stg.name stage_name" + "\r\n" +
                     ",      count(*) deal_count" + "\r\n" +
                     ",      sum(dls.value) deal_value" + "\r\n" +
                     "from   Pipedrive.Deals.Deals dls" + "\r\n" +
                     "join   Pipedrive.Pipelines.Stages stg" + "\r\n" +
                     "on     stg.id = dls.stage_id" + "\r\n" +
                     "join   Pipedrive.Pipelines.Pipelines ppe" + "\r\n" +
                     "on     ppe.id = dls.pipeline_id" + "\r\n" +
                     "where  dls.status = 'open'" + "\r\n" +
                     "group" + "\r\n" +
                     "by     ppe.name" + "\r\n" +
                     ",      stg.name";

        // All people with their organization.
        yield return "select org.name organization_name" + "\r\n" +
                     ",      psn.name person_name" + "\r\n" +
                     ",      psn.emails" + "\r\n" +
                     "from   Pipedrive.Contacts.Persons psn" + "\r\n" +
                     "join   Pipedrive.Contacts.Organizations org" + "\r\n" +
                     "on     org.id = psn.org_id";

        // Upcoming activities.
        yield return "select act.subject" + "\r\n" +
                     ",      act.type" + "\r\n" +
                     ",      act.due_date" + "\r\n" +
                     ",      act.due_time" + "\r\n" +
                     "from   Pipedrive.Activities.Activities act" + "\r\n" +
                     "where  act.done = false" + "\r\n" +
                     "and    act.due_date < trunc(sysdateutc) + 7";

        // Deals changed in the last day.
        yield return "select dls.id" + "\r\n" +
                     ",      dls.title" + "\r\n" +
                     ",      dls.update_time" + "\r\n" +
                     "from   Pipedrive.Deals.Deals dls" + "\r\n" +
                     "where  dls.update_time >= sysdateutc - 1";
    }

    /// <summary>
    /// The tree is created on first use and reused for all file operations of this provider.
    /// </summary>
    FileManagementTree FileTree =>
        fileTree ??= new FileManagementTree(new FileManagementAdapter(this));

    /// <summary>
    /// Lists a folder. Base of the file management interface.
    /// </summary>
    public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
    {
        return this.FileTree.ListFolder(owner, executionOptions, folderPath);
    }

    /// <summary>
    /// Reads a file.
    /// </summary>
    public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
    {
        return this.FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);
    }

    /// <summary>
    /// Writes a file version.
    /// </summary>
    public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
    {
        return this.FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
    }

    /// <summary>
    /// Creates a folder.
    /// </summary>
    public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
    {
        return this.FileTree.CreateFolder(owner, executionOptions, folderPath);
    }

    /// <summary>
    /// Deletes a file or folder.
    /// </summary>
    public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        this.FileTree.Delete(owner, executionOptions, path);
    }

    /// <summary>
    /// Moves or renames a file or folder.
    /// </summary>
    public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
    {
        return this.FileTree.Move(owner, executionOptions, sourcePath, targetPath);
    }

    /// <summary>
    /// Returns the changes since a cursor.
    /// </summary>
    public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
    {
        return this.FileTree.GetChanges(owner, executionOptions, cursor);
    }

    /// <summary>
    /// Whether file writes are disabled.
    /// </summary>
    public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
    {
        return this.FileTree.IsReadOnly;
    }

    /// <summary>
    /// Overrule to read the endpoints defined by this provider.
    /// </summary>
    protected override IEnumerable<NamedArray> FetchDataOnePartition(
                                            GlobalState owner
                                          , ExecutionOptions executionOptions
    , string serviceUrl
    , string partitionCode
    , string basePath
    , List<JsonWalkInfo> allFieldTypes
                                          , ObjectDefinition objectDefinition
    , JsonDatabaseColumnDefinitionCollection fields
    , QueryObject queryObject
    , ParameterList parameters
                                          , SqlExecutionStep sqlExecutionStep
                                          , string callSafeNameOverrule
                                          , HashSet<string> selectFields
                                          , NamedArrayPool namedArrayPool)
    {
        // Objects not backed by an EndpointDefinition are read by the base implementation.
        if (objectDefinition.Tag is not EndpointDefinition tableFunction)
        {
            return base.FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes, objectDefinition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields, namedArrayPool);
        }

        EndpointQueryContext expectation = new EndpointQueryContext(owner, executionOptions, sqlExecutionStep, tableFunction, objectDefinition, queryObject, parameters);

        return EnumerateNamedArrays(expectation, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
    }

    List<NamedArray> ToNamedArrays(EndpointQueryContext expectation, List<JsonObject> objects, List<JsonWalkInfo> fieldTypes, JsonDatabaseColumnDefinitionCollection queryFields, string serviceUrl, string partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
        List<NamedArray> result =
            new List<NamedArray>(objects.Count);

        // With no objects, an empty list is returned without calling the JSON reader.
        if (objects.Count == 0)
        {
            return result;
        }

        // re-use of piece to avoid code duplication, just wrap as a JSON array.
        JsonArray syntheticArray = new JsonArray();

        foreach (JsonObject jsonObject in objects)
        {
            // System.Text.Json throws when a node already has a parent, so these objects must not
            // belong to another array or object.
            syntheticArray.Add(jsonObject);
        }

        long rowsEstimated = 0L;

        ReadDataFromJsonToken(expectation.State, expectation.Options, expectation.Step, JsonValueRef.Of(expectation.State, expectation.Options, syntheticArray), null, null, fieldTypes, result, expectation.Definition, queryFields, expectation.Query, expectation.Parameters, ref rowsEstimated, new AdditionalResultInformation(), serviceUrl, partitionCode, selectFields, null, namedArrayPool);

        return result;
    }

    /// <summary>
    /// Walks the whole inner-exception chain and treats a failure as access denied when any level
    /// matches. Codes itgenppd008 (forbidden) and itgenppd018 (not in subscription) always match.
    /// itgenppd009 (not found) matches only for parameterized endpoints, where a missing record is
    /// expected. Message codes are checked before the status code on each level.
    /// </summary>
    static bool IsAccessDeniedException(Exception exception, EndpointDefinition endpoint)
    {
        for (Exception current = exception; current != null; current = current.InnerException)
        {
            if (current.Message.Contains("itgenppd008", StringComparison.Ordinal) ||
                current.Message.Contains("itgenppd018", StringComparison.Ordinal))
            {
                return true;
            }

            if (endpoint.Parameters is not null &&
                current.Message.Contains("itgenppd009", StringComparison.Ordinal))
            {
                return true;
            }

            if (current.Data["draritix-http-response-status-code-number"] is int status)
            {
                // A 403 always counts, but a 404 counts only for parameterized endpoints. A 403
                // carrying itgenppd007 is a rate limit that was mapped from a forbidden response,
                // so it is not reported as denied access.
                if (status is 403 or 404 &&
                    (endpoint.Parameters is not null || status == 403))
                {
                    return !current.Message.Contains("itgenppd007", StringComparison.Ordinal);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Reads objects by calling the resource.
    /// </summary>
    /// <param name="expectation">Details of the request.</param>
    /// <returns>Objects read.</returns>
    IEnumerable<JsonObject> FetchRecords(EndpointQueryContext expectation)
    {
        // Deal products go through their own enumeration instead of the generic paged request.
        if (String.Equals(expectation.Endpoint.TableName, "DealProducts", StringComparison.Ordinal))
        {
            return EnumerateDealProducts(expectation);
        }

        string url = BuildRequestPath(expectation);
        return EnumeratePagedResponses(expectation, url);
    }

    /// <summary>
    /// Builds the relative request path including the query string from the parameters, limit and filters.
    /// </summary>
    /// <param name="expectation">Details of the request.</param>
    /// <returns>Relative request path.</returns>
    string BuildRequestPath(EndpointQueryContext expectation)
    {
        EndpointDefinition endpoint = expectation.Endpoint;
        string path = endpoint.Method;
        List<string> queryParameters = new List<string>();

        if (endpoint.Parameters is not null && endpoint.ParameterPlaceholders != null)
        {
            int index = 0;

            foreach (TableFunctionParameter parameter in endpoint.Parameters)
            {
                // Placeholders are matched to parameters by position. ParameterPlaceholders needs
                // at least as many entries as Parameters, or the indexing fails.
                string placeholder = endpoint.ParameterPlaceholders[index++];
                string value = FormatFilterValue(expectation.State
                                               , expectation.Options
                                               , expectation.Parameters?.GetValueOrDefault(expectation.State, expectation.Options, parameter.Name));

                // A missing optional parameter is left out of both the path and the query string.
                if (value == null)
                {
                    if (parameter.IsPresenceRequired)
                    {
                        throw new ValidationException(expectation.State
                                                    , expectation.Options
                                                    , "itgenppd016"
                                                    , StringifyFormat.FormatSafe(TranslateKey(expectation.State, expectation.Options, "fenladex_ppd_parameter_required_par2")
                                                                               , parameter.Name
                                                                               , endpoint.TableName));
                    }
                }
                else if (path.Contains("{" + placeholder + "}", StringComparison.Ordinal))
                {
                    // Every occurrence of the placeholder in the path is replaced with the escaped
                    // value. Example: "/deals/{id}/products" with id 42 becomes
                    // "/deals/42/products".
                    path = path.Replace("{" + placeholder + "}", Uri.EscapeDataString(value));
                }
                else
                {
                    // Parameters without a placeholder in the path go to the query string.
                    // Example: term "a b" becomes "term=a%20b".
                    queryParameters.Add(placeholder + "=" + Uri.EscapeDataString(value));
                }
            }
        }

        if (endpoint.Limit.HasValue)
        {
            // The limit is added after the parameters and before the filters, which fixes the
            // order of the query string.
            queryParameters.Add("limit=" + endpoint.Limit.Value.ToString(CultureInfo.InvariantCulture));
        }

        BuildFilterQueryParameters(expectation, queryParameters);

        // Example: version 2, path "/deals" and limit 500 give "/api/v2/deals?limit=500".
        string url = ApiVersionPath(endpoint.Version) + path;

        if (queryParameters.Count != 0)
        {
            return url + "?" + string.Join("&", queryParameters);
        }

        return url;
    }

    /// <summary>
    /// Path prefix of the API version.
    /// </summary>
    /// <param name="version">API version.</param>
    /// <returns>Path prefix.</returns>
    internal static string ApiVersionPath(int version)
    {
        // Every version other than 1, including 0 or 3, maps to the v2 path.
        if (version != 1)
        {
            return "/api/v2";
        }

        return "/v1";
    }
}
