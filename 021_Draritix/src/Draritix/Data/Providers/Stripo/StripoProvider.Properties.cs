/*
 * Connects the query engine to the Stripo email generation web service. It authenticates with an
 * API key and turns HTTP replies into rows, error instructions and a file tree. Opening runs
 * CheckUrls, which fills in a default base URL, then Login, which asks the service whether the key
 * is valid, then OnAfterOpenInternal, which builds the user and data container identity from the
 * key. Reads go from FetchDataOnePartition through SendJsonRequest and SendRawRequest to
 * HttpWorker, and AddAuthenticationToRequest adds the key header to each request.
 * GetErrorFromResponseContent maps HTTP failures to itgenstp codes, and IsForbiddenOrNotFound
 * later finds those codes in exception messages. The file management members all go to one lazily
 * built FileManagementTree.
 */
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.FileManagement;

namespace Draritix.Data.Providers.Stripo;

/// <summary>
/// Data provider for the Stripo email HTML generation platform.
/// </summary>
public partial class StripoProvider : JsonProviderFromHttpBase, IFileManagementProvider, IFileManagementWebAddressProvider
{
    /// <inheritdoc/>
    public override Editability PasswordMode => Editability.Editable;

    /// <inheritdoc/>
    public override Guid DefaultConnectionId => new Guid("0EB3FE3A-4C6F-4FAB-A307-93660CE76406");

    /// <inheritdoc/>
    public override string? UserLogOnCodeLabel => null;

    /// <inheritdoc/>
    public override string PasswordLabel => "{res:fenladex_stp_api_key}";

    /// <inheritdoc/>
    public override string? PasswordHint => "{res:fenladex_stp_api_key_hint}";

    /// <inheritdoc/>
    public override string IconResourceName16 => "stripo_16.png";

    /// <inheritdoc/>
    public override string IconResourceName32 => "stripo_32.png";

    /// <inheritdoc/>
    public override string? UserLogonCodeHint => null;

    /// <inheritdoc/>
    public override string? DocumentationURL => null;

    /// <inheritdoc/>
    public override string? DownloadImplementationURL => null;

    /// <inheritdoc/>
    public override bool IsProductionUseAllowed => true;

    /// <inheritdoc/>
    public override bool IsPublicDataSource => false;

    /// <inheritdoc/>
    public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes =>
        DiscretionRegistry2.ColumnDiscretions;


    /// <inheritdoc/>
    public override bool IsCommunityEdition => true;

    /// <inheritdoc/>
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    /// <inheritdoc/>
    public override int? SupportedEdmVersion => null;

    /// <inheritdoc/>
    public override bool IsObjectUseLicensed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject)
    {
        // Every Stripo object is usable without a separate licence check, whatever the definition
        // or query.
        return true;
    }


    /// <summary>
    /// Exposes the operation timeout backing field so the attribute getter and setter lambdas below
    /// can read and change it.
    /// </summary>
    internal int OperationTimeoutMs2
    {
        get { return operationTimeoutMs; }
        set { operationTimeoutMs = value; }
    }

    /// <inheritdoc/>
    public override ProviderAttributes GetProviderAttributes(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Starts from the attributes the base HTTP provider defines, so the timeout attribute is
        // added next to them rather than replacing them.
        var providerAttributes =
            base.GetProviderAttributes(
                owner,
                executionOptions,
                sqlExecutionStep);

        // Registers "operation-timeout-ms" with a default of 60000 ms (60 seconds); reads and
        // writes go through OperationTimeoutMs2, and its display order is 10 places into the
        // Behaviour category band.
        providerAttributes.Add(
            owner,
            executionOptions,
            new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(StripoProvider),
                "operation-timeout-ms",
                "{res:fenladex_stp_attr_operation_timeout}",
                "{res:fenladex_stp_attr_operation_timeout_desc}",
                null,
                (i, j, _sqlExecutionStep) => 60000,
                (i, j, _sqlExecutionStep) => OperationTimeoutMs2,
                (i, j, _sqlExecutionStep, value) => { OperationTimeoutMs2 = value; },
                true,
                true,
                true,
                false,
                ProviderAttributeValueDisplaySecurityLevel.Show,
                null,
                ProviderAttributeCategories.Behaviour.DisplayOrderBandStart + 10,
                ProviderAttributeCategories.Behaviour)
        );

        return providerAttributes;
    }

    /// <inheritdoc/>
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Stripo provider.", "itgenstp301");

        // A base URL that is null or empty gets the default, so base.CheckUrls below never
        // validates an empty value.
        if (string.IsNullOrEmpty(ApiBaseUrl))
        {
            SetApiBaseUrl(owner, executionOptions, "https://my.stripo.email/emailgeneration");
        }

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }


    /// <summary>Returns the configured base URL joined with <paramref name="path"/>.</summary>
    internal string BuildApiUrl(string path)
    {
        // The base URL falls back to the default here as well, so requests still work before
        // CheckUrls has run. TrimEnd removes every trailing slash, so a base ending in "/" plus
        // the path "/v1/validate" gives exactly one slash between them; callers must pass paths
        // that start with "/".
        return (ApiBaseUrl ?? "https://my.stripo.email/emailgeneration").TrimEnd('/') + path;
    }

    /// <inheritdoc/>
    protected override bool Login(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Credentials credentials)
    {
        // Calls the validate endpoint with user cache settings that disable caching, so each login
        // checks the key against the service again; the key header comes from
        // AddAuthenticationToRequest.
        var allInformation = HttpWorker.GetInternal(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            BuildApiUrl("/v1/validate"),
            null,
            "application/json",
            null,
            null,
            "DEFAULT",
            GetUserCacheSettings(owner, executionOptions),
            "validate",
            true,
            true,
            null,
            null,
            null,
            false,
            out var executionStatistics,
            out _,
            null,
            true);

        // The property pattern fails when executionStatistics is null, so only a response that
        // really returned 401 takes this branch.
        if (executionStatistics is { ResponseStatusCode: HttpStatusCode.Unauthorized })
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Stripo refused the key: {allInformation?.CutOutWithEllipsis(512)}",
                "itgenstp302",
                LoggingLevel.Warning);

            // Report an invalid key as `false` instead of throwing.
            return false;
        }

        // Any reply other than 401 is parsed as JSON; a body that does not parse, a missing
        // "valid" property or a non-boolean value all end up as false.
        var parsed = JsonHelpers.TryParseNode(allInformation);
        return JsonHelpers.GetBoolProperty(parsed, "valid") ?? false;
    }

    /// <inheritdoc/>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // Base post-open work runs first, so the identity set below is applied on top of it.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Stripo provider.", "itgenstp303");

        SetUserLanguageCode(owner, executionOptions, "en");

        // The API key is read as a JWT to get the project, which lets two keys for the same
        // project share one identity.
        var projectId = GetProjectId(Password);

        // Example: a key whose payload holds project 12345 gives "stripo/12345". A key that cannot
        // be decoded falls back to a checksum of the key, shortened with CutOutWithEllipsis(8), so
        // the raw key is never used as the identifier.
        var userIdentification = projectId.HasValue
            ? $"stripo/{projectId.Value}"
            : ("stripo/" + Encryption.DetermineChecksum(owner, executionOptions, Password!)?.CutOutWithEllipsis(8));

        SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, null, userIdentification, GetUserLanguageCode(owner, executionOptions)));

        // The data container ID is the same string as the user identification, so both depend only
        // on the key in use.
        SetDataContainerId(owner, executionOptions, () => userIdentification);

        DraritixTrace.WriteLine(owner, executionOptions, $"Stripo data container ID is '{DataContainerId}'.", "itgenstp304");
    }

    /// <summary>
    /// Returns the Stripo project ID embedded in a service API key.
    /// </summary>
    /// <param name="apiKey">The service API key; may be null.</param>
    /// <returns>The project ID, or null when the key cannot be decoded.</returns>
    /// <remarks>
    /// A service API key is a JSON Web Token whose payload carries the project ID as
    /// `securityContext.projectId`. The JWT signature is not verified here.
    /// </remarks>
    public static long? GetProjectId(string? apiKey)
    {
        // A JWT has exactly three dot-separated parts (header, payload, signature); a null key, or
        // any other number of parts, returns null before any decoding.
        var segments = apiKey?.Trim().Split('.');
        if (segments is not { Length: 3 })
        {
            return null;
        }

        try
        {
            // The payload is base64url encoded.
            var base64 = segments[1].Replace('-', '+').Replace('_', '/');
            // Base64 needs a length that is a multiple of 4. A 22-character payload gets (4 - 22 %
            // 4) % 4 = 2 '=' characters, making 24. A 24-character one gets (4 - 0) % 4 = 0, so
            // the outer modulo keeps it from gaining four needless pads.
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');

            // Convert.FromBase64String throws FormatException on bad input, and the catch below
            // turns that into null.
            var payload = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            var root = JsonHelpers.TryParseNode(payload);

            // The securityContext property is taken as text and parsed again as its own node
            // before projectId is read from it; any missing step gives null from the helpers
            // instead of a value.
            var securityContext = JsonHelpers.TryParseNode(JsonHelpers.GetPropertyString(root, "securityContext"));
            return JsonHelpers.GetLongProperty(securityContext, "projectId");
        }
        catch (FormatException)
        {
            return null;
        }
    }

    /// <inheritdoc/>
    protected override void AddAuthenticationToRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IDraritixHttpRequest request)
    {
        // Stripo authenticates each request with a dedicated header carrying the server API key.
        request.Headers.Add("Stripo-Api-Auth", Password?.Trim());
    }

    /// <inheritdoc/>
    protected override string GetInvalidPasswordMessage()
    {
        // Returns the translation key rather than translated text.
        return "fenladex_stp_incorrect_key";
    }


    /// <inheritdoc/>
    public override string? GetRemoteCorrelationIds(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dictionary<string, string>? httpHeaders)
    {
        // The only correlation ID reported is the trace ID from the response headers; null
        // headers, or no trace header, give null.
        return GetTraceId(httpHeaders);
    }


    private static string? GetTraceId(Dictionary<string, string>? httpHeaders)
    {
        if (httpHeaders == null)
        {
            return null;
        }

        // The dictionary is scanned rather than indexed so the header name can match in any letter
        // case; the first matching entry wins.
        foreach (var pair in httpHeaders)
        {
            if (string.Equals(pair.Key, "x-b3-traceid", StringComparison.OrdinalIgnoreCase))
            {
                return pair.Value;
            }
        }

        return null;
    }



    internal CacheSettings GetUserCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Starts from the predefined all-disabled user settings and merges them as temporary,
        // passing IsPublicDataSource (false for this provider). Login and SendJsonRequestDefault
        // use these settings.
        return PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
    }


    internal CacheSettings GetExecutionCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Cache settings for data reads come from the execution options, so a query can choose its
        // own caching, unlike the user-level calls.
        return HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);
    }


    /// <summary>
    /// Performs a Stripo call and returns the raw body.
    /// </summary>
    internal string? SendRawRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string method,
        string path,
        byte[]? payload,
        string? requestContentType,
        bool isWriteToProvider,
        bool foregroundChain,
        CacheSettings? cacheSettings,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        out ExecutionStatistics? executionStatistics,
        string? continuationToken = null,
        string acceptMimeType = "application/json")
    {
        // Every call builds its URL from the configured base, so changing ApiBaseUrl redirects all
        // endpoints at once.
        string url = BuildApiUrl(path);

        // GET is sent as a read; every other verb as a post with the given method.
        if (string.Equals(method, "GET", StringComparison.Ordinal) )
        {
            // GET goes through GetInternal, which ignores payload, requestContentType and
            // isWriteToProvider; only method, path, accept type, cache settings and continuation
            // token shape the read.
            return HttpWorker.GetInternal(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                url,
                null,
                acceptMimeType,
                objectDefinition,
                queryObject,
                "DEFAULT",
                cacheSettings!,
                continuationToken,
                foregroundChain,
                false,
                parameters,
                null,
                null,
                true,
                out executionStatistics,
                out _,
                null,
                true);
        }

        // Non-GET verbs such as POST, PUT or DELETE go through Post with the verb passed as its
        // method argument. isWriteToProvider only picks the "WRITE" or "READ" label, and the
        // statistics are returned through the out parameter.
        var resultText = HttpWorker.Post(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            isWriteToProvider ? "WRITE" : "READ",
            url,
            null,
            payload,
            null,
            cacheSettings!,
            objectDefinition,
            queryObject,
            foregroundChain,
            parameters,
            out executionStatistics,
            out _,
            acceptMimeType,
            requestContentType,
            true,
            false,
            null,
            method, continuationToken,
            true,
            null, null);

        return resultText;
    }



    /// <summary>
    /// Sends a JSON request and returns the JSON response root (null when the response has no
    /// content).
    /// </summary>
    internal System.Text.Json.Nodes.JsonNode? SendJsonRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string method,
        string path,
        System.Text.Json.Nodes.JsonNode? body,
        bool isWriteToProvider,
        bool foregroundChain,
        CacheSettings? cacheSettings,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        string? continuationToken = null)
    {
        // A null body sends no payload and no content type, so for example a bodiless DELETE
        // carries no JSON header.
        byte[]? payload = body == null ? null : JsonHelpers.ToUtf8Bytes(body);

        // Execution statistics are discarded here, so callers that need the status code must call
        // SendRawRequest directly.
        var responseText = SendRawRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            method,
            path,
            payload,
            body == null ? null : "application/json; charset=utf-8",
            isWriteToProvider,
            foregroundChain,
            cacheSettings,
            objectDefinition,
            queryObject,
            parameters,
            out _,
            continuationToken,
            "application/json");

        // The body is parsed leniently: an empty or non-JSON reply gives null rather than an
        // exception.
        return JsonHelpers.TryParseNode(responseText);
    }

    /// <summary>
    /// Sends a JSON request and returns the JSON response root (null when the response has no
    /// content).
    /// </summary>
    internal System.Text.Json.Nodes.JsonNode? SendJsonRequestDefault(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string method,
        string path,
        System.Text.Json.Nodes.JsonNode? body,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        string? continuationToken = null)
    {
        // Fixes the flags for simple calls: marked as a write, not on the foreground chain, and
        // using user cache settings that disable caching, so results are never served from cache.
        return SendJsonRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            method,
            path,
            body,
            true,
            false,
            GetUserCacheSettings(owner, executionOptions),
            objectDefinition,
            queryObject,
            parameters,
            continuationToken);
    }

    internal static string UrlEncode(string value)
    {
        // Escapes every reserved character, for example "a b/c" becomes "a%20b%2Fc", so a value
        // can be placed inside one path segment or query value.
        return Uri.EscapeDataString(value);
    }

    /// <inheritdoc/>
    public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string? responseText,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject,
        string? partitionCode,
        HttpWebResponsePayload? httpWebResponse,
        ParameterList? parameters,
        string? url,
        DateTime occurredUtc)
    {
        // A missing response counts as status 0.
        int statusCode = (int)(httpWebResponse?.StatusCode ?? 0);
        // Returning null for status 0 or 5xx leaves retry and transport handling to the base HTTP
        // layer; only 4xx-range replies and other non-zero codes below 500 are mapped here.
        if (statusCode == 0 || statusCode >= 500)
        {
            // Unknown or server side: the generic transport handling applies.
            return null;
        }

        var root = JsonHelpers.TryParseNode(responseText);

        // Stripo answers `message` (and `error` as the HTTP status).
        var messageText = JsonHelpers.GetPropertyString(root, "message") ??
                           JsonHelpers.GetPropertyString(root, "error") ??
                           responseText?.CutOutWithEllipsis(512);

        var validationErrors = new System.Text.StringBuilder();
        // Validation errors are joined as " field reason" items, the first led by a space and the
        // rest by "; ". Two errors (name, empty) and (id, missing) give " name empty; id missing",
        // which is appended straight after the message.
        foreach (var validationError in JsonHelpers.GetArrayProperty(root, "errors"))
        {
            validationErrors.Append(validationErrors.Length == 0 ? " " : "; ");
            validationErrors.Append(JsonHelpers.GetPropertyString(validationError, "field"));
            validationErrors.Append(' ');
            validationErrors.Append(JsonHelpers.GetPropertyString(validationError, "reason"));
        }

        // The trace ID is read from the failed response's headers so it can appear in the error
        // detail and the trace line.
        var traceId = GetTraceId(HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, httpWebResponse));

        string errorCode;
        string errorMessage;
        bool isQuotaExhausted;
        bool isThrottled;

        // Case order matters. The guarded quota cases come before the plain 403 and before the 400
        // absent-id case, so a 403 or 400 naming a plan limit becomes itgenstp310. A 400 that
        // matches neither guard falls to itgenstp311.
        switch (statusCode)
        {
            // A 429 sets both the quota-exhausted and throttled flags in the returned
            // instructions.
            case 429:
                errorCode = "itgenstp305";
                errorMessage = Translate(owner, executionOptions, "fenladex_stp_too_many_requests");
                isQuotaExhausted = true;
                isThrottled = true;
                break;

            case 401:
                errorCode = "itgenstp306";
                errorMessage = Translate(owner, executionOptions, "fenladex_stp_unauthorized");
                isQuotaExhausted = false;
                isThrottled = false;
                break;

            case 403 when IsQuotaLimitMessage(messageText):
            case 400 when IsQuotaLimitMessage(messageText):
            {
                // Stripo refuses with 403 or 400, not 402, when the account has no plan limit
                // headroom left; the message names the limit explicitly.
                errorCode = "itgenstp310";
                errorMessage = Translate(owner, executionOptions, "fenladex_stp_quota_exhausted");
                isQuotaExhausted = false;
                isThrottled = false;
                break;
            }

            case 403:
            {
                errorCode = "itgenstp307";
                errorMessage = Translate(owner, executionOptions, "fenladex_stp_forbidden");
                isQuotaExhausted = false;
                isThrottled = false;
                break;
            }

            case 404:
                errorCode = "itgenstp308";
                errorMessage = Translate(owner, executionOptions, "fenladex_stp_not_found");
                isQuotaExhausted = false;
                isThrottled = false;
                break;

            // An absent-id 400 uses the same "not found" text as a 404 but a different code, so
            // the two causes can be told apart in logs.
            case 400 when IsAbsentIdMessage(messageText):
                // Stripo answers 400 for a read of an object that can not be found by its id.
                errorCode = "itgenstp309";
                errorMessage = Translate(owner, executionOptions, "fenladex_stp_not_found");
                isQuotaExhausted = false;
                isThrottled = false;
                break;

            default:
                errorCode = "itgenstp311";
                errorMessage = Translate(owner, executionOptions, "fenladex_stp_request_refused");
                isQuotaExhausted = false;
                isThrottled = false;
                break;
        }

        // Example detail: "<translated text> Stripo: Plan limit reached (HTTP 403, trace abc)".
        // IsForbiddenOrNotFound later searches for the "(HTTP 403" and "(HTTP 404" text in this
        // form.
        var detail = $"{errorMessage} Stripo: {messageText}{validationErrors} (HTTP {statusCode}, trace {traceId ?? "-"})";

        // The three booleans passed are the quota-exhausted flag, the throttled flag and a
        // constant false; the error also carries the provider name, the object's qualified name
        // and the partition.
        var instructions = new ODataErrorProcessingInstructions(
            new OData4Error(
                owner,
                executionOptions,
                errorCode,
                detail,
                null,
                null,
                null,
                occurredUtc,
                Name,
                objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                partitionCode),
            isQuotaExhausted,
            isThrottled,
            false);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Mapped Stripo HTTP {statusCode} to {errorCode}, trace {traceId}.",
            "itgenstp312");

        return instructions;
    }

    /// <summary>
    /// Returns whether a message reports that an object could not be retrieved by its id.
    /// </summary>
    public static bool IsAbsentIdMessage(string? message)
    {
        // The match is ordinal and case-sensitive. "Can not get template by id 7" matches, while
        // "cannot get template by id 7" or "Can not get list" do not.
        return message != null &&
               message.StartsWith("Can not get", StringComparison.Ordinal) &&
               message.Contains(" by id", StringComparison.Ordinal);
    }

    /// <summary>
    /// Returns whether a message reports an exhausted plan limit or quota.
    /// </summary>
    internal static bool IsQuotaLimitMessage(string? messageText)
    {
        // Requires "limit" plus one of "plan", "quota" or "reached", ignoring case. "Monthly plan
        // limit" matches; "Rate limit" alone does not.
        return messageText != null &&
               messageText.Contains("limit", StringComparison.OrdinalIgnoreCase) &&
               (messageText.Contains("plan", StringComparison.OrdinalIgnoreCase) ||
                messageText.Contains("quota", StringComparison.OrdinalIgnoreCase) ||
                messageText.Contains("reached", StringComparison.OrdinalIgnoreCase));
    }

    internal static string Translate(GlobalState owner, ExecutionOptions executionOptions, string translationKeyword)
    {
        // Translation goes through the shared translations object cast to ITranslator, so keys
        // resolve the same way as elsewhere in the program.
        return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, translationKeyword);
    }

    /// <inheritdoc/>
    public override bool SupportsPartitions => false;

    /// <inheritdoc/>
    public override bool SupportsNoSelectedPartitions => false;

    /// <inheritdoc/>
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <inheritdoc/>
    public override bool IsDataModelStatic => true;

    /// <inheritdoc/>
    public override bool SupportsSimpleFilterUpdate => true;

    /// <inheritdoc/>
    public override bool SupportsSimpleFilterDelete => true;

    /// <inheritdoc/>
    public override ValueTuple<ActionResultStatus, PartitionInfo> GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable)
    {
        // With partitions unsupported, the partition info is built with both trailing arguments
        // null and still reports success, so callers continue without partition handling.
        return new ValueTuple<ActionResultStatus, PartitionInfo> (
            ActionResultStatus.Successful, 
            new PartitionInfo(
                owner, 
                executionOptions, 
                Manager, 
                this, 
                null, 
                null)
            );
    }

    /// <inheritdoc/>
    public override IEnumerable<string> GetSampleSqlStatements(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        long? productBasedLimit = null)
    {
        // The statements are produced lazily with yield, one per object area: emails, templates
        // joined to their contents, and organisation limits.
        yield return
@"select eml.email_id
,      eml.name
,      eml.title
,      eml.updated_time
from   Stripo.Emails.Emails eml
order
by     eml.updated_time desc";

        yield return
@"select tpl.name
,      tct.html
from   Stripo.Templates.Templates tpl
join   Stripo.Templates.TemplateContents tct
on     tct.template_id = tpl.template_id";

        yield return
@"select olt.quota
,      olt.count
,      olt.limit
,      olt.renewal_time
from   Stripo.Account.OrganizationLimits olt";
    }


    /// <inheritdoc/>
    protected override void GetServerSideFilters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string dataObject,
        string requestedObject,
        ODataObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        string baseServiceUrl,
        out Dictionary<string, List<SimpleFilter>> clientSideFilters,
        out string[] serviceUrls)
    {
        // Only objects tagged with a TableKind use the Stripo filter handling; any other
        // definition keeps the base OData behaviour.
        if (objectDefinition.Tag is not TableKind)
        {
            base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject,
                objectDefinition, fields, queryObject, parameters, baseServiceUrl,
                out clientSideFilters, out serviceUrls);
            return;
        }

        // The dictionary is sized by the filter count. It is filled only when every filter is
        // combined with AND, so a query with any OR gets an empty dictionary rather than null.
        if (queryObject != null && queryObject.FilterGroups != null && queryObject.HasAnyFilter)
        {
            clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

            if (queryObject.AreAllFiltersAnd)
            {
                foreach (FilterGroup filterGroup in queryObject.FilterGroups)
                {
                    GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
                }
            }
        }
        else
        {
            clientSideFilters = null;
        }

        // All Stripo table reads use the single base service URL; filters never split a query over
        // several URLs.
        serviceUrls = new[]
        {
            baseServiceUrl
        };
    }


    internal static string? GetFilterValue(GlobalState owner, ExecutionOptions executionOptions, QueryObject? queryObject, string columnName)
    {
        // A value is only returned when all filters are ANDed, because under OR one equality does
        // not limit the result set.
        if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
        {
            return null;
        }

        // The first equality filter on the column wins, comparing names without regard to case.
        // For example, "template_id = 42" returns "42" for "TEMPLATE_ID"; other operators such as
        // greater-than are skipped.
        foreach (SimpleFilter filter in queryObject.GetAllFilters())
        {
            if (filter.CompareOperator == CompareOperator.Equals &&
                string.Equals(filter.Field?.Name, columnName, StringComparison.OrdinalIgnoreCase))
            {
                return DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value);
            }
        }

        return null;
    }

    /// <summary>
    /// The tree is created on first use and kept for the life of this provider instance; its
    /// adapter wraps this provider so file calls reuse the same connection and key.
    /// </summary>
    private FileManagementTree FileTree =>
        fileTree ?? (fileTree = new FileManagementTree(new StripoFileAdapter(this)));

    /// <summary>Lists the contents of a folder.</summary>
    public IReadOnlyList<FileManagementEntry> ListFolder(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folderPath)
    {
        // ListFolder and each file management member below pass their arguments straight to the
        // shared FileTree, so path rules and errors come from FileManagementTree.
        return FileTree.ListFolder(owner, executionOptions, folderPath);
    }

    /// <summary>Returns the contents of a file.</summary>
    public byte[] ReadFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string filePath,
        string? version,
        long offset,
        int length)
    {
        return FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);
    }

    /// <summary>Add or update contents in an existing file or create a new file.</summary>
    public FileManagementEntry WriteFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string filePath,
        long offset,
        long size,
        byte[] data,
        bool newVersion)
    {
        return FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
    }

    /// <summary>Creates a new folder at the specified path in this provider.</summary>
    public FileManagementEntry CreateFolder(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folderPath)
    {
        return FileTree.CreateFolder(owner, executionOptions, folderPath);
    }

    /// <summary>Deletes a file or an empty folder at the specified path in this provider.</summary>
    public void Delete(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string path)
    {
        FileTree.Delete(owner, executionOptions, path);
    }

    /// <summary>Moves or renames a file or a folder (including all of its contents) from the source path to the target path in the specified provider.</summary>
    public FileManagementEntry Move(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string sourcePath,
        string targetPath)
    {
        return FileTree.Move(owner, executionOptions, sourcePath, targetPath);
    }

    /// <summary>Returns all changes, given the previous change cursor or null if this is the first request.</summary>
    public FileManagementChanges GetChanges(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? cursor)
    {
        return FileTree.GetChanges(owner, executionOptions, cursor);
    }

    /// <summary>Returns whether this provider is read-only, i.e. files and folders cannot be updated or deleted.</summary>
    public bool IsReadOnly(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Read-only status is a property of the tree and does not depend on the owner or execution
        // options passed in.
        return FileTree.IsReadOnly;
    }

    /// <summary>Returns the web address (URL) for the file or folder at the specified path.</summary>
    public string GetWebAddress(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string path)
    {
        return FileTree.GetWebAddress(owner, executionOptions, path);
    }

    /// <inheritdoc/>
    protected override IEnumerable<NamedArray> FetchDataOnePartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string serviceUrl,
        string? partitionCode,
        string basePath,
        List <JsonWalkInfo> allFieldTypes,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields, 
        QueryObject queryObject, 
        ParameterList? parameters, 
        SqlExecutionStep? sqlExecutionStep,
        string? callSafeNameOverrule,
        HashSet<string>? selectFields,
        NamedArrayPool? namedArrayPool)
    {
        // Only objects tagged with a TableKind are read by the Stripo readers; any other
        // definition uses the generic JSON fetch of the base class.
        if (objectDefinition.Tag is not TableKind stripoObject)
        {
            return base.FetchDataOnePartition(
                owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes,
                objectDefinition, fields, queryObject, parameters, sqlExecutionStep,
                callSafeNameOverrule, selectFields, namedArrayPool);
        }

        // The context bundles the call's state, so the readers and GetSingleObject take one
        // argument instead of seven.
        var ctx = new QueryContext(
            owner, executionOptions, sqlExecutionStep, stripoObject, objectDefinition, queryObject, parameters);

        return EnumerateNamedArrays(ctx, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
    }


    List<NamedArray> ReadNamedArrays(
        QueryContext ctx,
        JsonArray allMatchingNodes,
        List<JsonWalkInfo> columnPaths,
        JsonDatabaseColumnDefinitionCollection fields,
        string serviceUrl,
        string? partitionCode,
        HashSet<string>? selectFields,
        NamedArrayPool? namedArrayPool)
    {
        // Capacity is set to the node count as an estimate; rows are added by
        // ReadDataFromJsonToken.
        var rows = new List<NamedArray>(allMatchingNodes.Count);

        // An empty array returns the empty list at once, without calling the JSON walker.
        if (allMatchingNodes.Count == 0)
        {
            return rows;
        }

        // The row count estimate is required by ReadDataFromJsonToken's signature but is not used
        // after the call.
        long estimatedRowCount = 0;
        ReadDataFromJsonToken(
            ctx.Globals,
            ctx.Options,
            ctx.SqlStep,
            JsonValueRef.Of(ctx.Globals, ctx.Options, allMatchingNodes),
            null,
            null,
            columnPaths,
            rows,
            ctx.Definition,
            fields,
            ctx.Query,
            ctx.Parameters,
            ref estimatedRowCount,
            new AdditionalResultInformation(),
            serviceUrl, partitionCode, selectFields,
            null, namedArrayPool);

        return rows;
    }


    static bool IsForbiddenOrNotFound(Exception exception)
    {
        // Whether the exception or one of its inner exceptions reports a refused or absent object.
        for (var e = exception; e != null; e = e.InnerException)
        {
            // A status code stored in the exception Data under this key is checked first, and only
            // 403 or 404 count.
            if (e.Data["draritix-http-response-status-code-number"] is int statusCode &&
                (statusCode == 403 || statusCode == 404))
            {
                return true;
            }

            // Otherwise the message is searched for the codes set by GetErrorFromResponseContent:
            // 307 forbidden, 308 not found and 309 absent id. Because "(HTTP 403" is also
            // searched, a 403 mapped to the quota code itgenstp310 matches too through its detail
            // text.
            if (e.Message.Contains("itgenstp307", StringComparison.Ordinal) ||
                e.Message.Contains("itgenstp308", StringComparison.Ordinal) ||
                e.Message.Contains("itgenstp309", StringComparison.Ordinal) ||
                e.Message.Contains("(HTTP 403", StringComparison.Ordinal) ||
                e.Message.Contains("(HTTP 404", StringComparison.Ordinal) ||
                (e.Message.Contains("Can not get", StringComparison.Ordinal) &&
                 e.Message.Contains(" by id", StringComparison.Ordinal)))
            {
                return true;
            }
        }

        return false;
    }


    IEnumerable<JsonObject> ReadStripoObjects(QueryContext ctx)
    {
        // Each TableKind maps to one reader. Templates and emails share GetTemplates and outcome
        // enumeration, split by the boolean flag; folders share GetFolderTree with "EMAIL" or
        // "TEMPLATE"; summary and content kinds reuse their parent object's reader.
        switch (ctx.Session)
        {
            case TableKind.Templates:
            case TableKind.TemplateContents:
            case TableKind.TemplateSummaries:
                return GetTemplates(ctx, true);

            case TableKind.Emails:
            case TableKind.EmailContents:
                return GetTemplates(ctx, false);

            case TableKind.TemplateOutcomes:
                return EnumerateTemplateOutcomes(ctx, true);

            case TableKind.EmailOutcomes:
                return EnumerateTemplateOutcomes(ctx, false);

            case TableKind.EmailFolders:
                return GetFolderTree(ctx, "EMAIL");

            case TableKind.TemplateFolders:
                return GetFolderTree(ctx, "TEMPLATE");

            case TableKind.Modules:
            case TableKind.ModuleContents:
            case TableKind.ModuleSummaries:
                return GetModules(ctx);

            case TableKind.Listing:
                return GetListing(ctx);

            case TableKind.OrganizationLimits:
                return GetOrganizationLimits(ctx);

            case TableKind.ConnectionValidation:
                return ValidateConnection(ctx);

            case TableKind.Operations:
            case TableKind.OperationOutcomes:
                return GetOperation(ctx);

            case TableKind.MjmlCompilation:
                return CompileMjml(ctx);

            default:
                // A TableKind without a case here fails with itgenstp315 at read time, so a new
                // kind needs a case before it can be queried.
                throw new DraritixSystemException(ctx.Globals, ctx.Options,
                    "itgenstp315", $"No reader for Stripo object '{ctx.Session}'.");
        }
    }

    System.Text.Json.Nodes.JsonNode? GetSingleObject(QueryContext ctx, string urlPath)
    {
        // Single-object reads are GETs that use the execution cache settings, are not marked as
        // writes and run on the foreground chain; errors go through GetErrorFromResponseContent.
        return SendJsonRequest(ctx.Globals, ctx.Options, ctx.SqlStep, "GET", urlPath, null, false, true, GetExecutionCacheSettings(ctx.Globals, ctx.Options), ctx.Definition, ctx.Query, ctx.Parameters, null);
    }
}
