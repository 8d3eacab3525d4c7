/*
 * Turns Freshservice HTTP error bodies into OData3Error values, adds HTTP Basic authentication to
 * requests, and throttles calls using the service's rate-limit headers. After a connection opens,
 * OnAfterOpenInternal sends one probe request to /requester_groups. It reads the per-minute limit
 * and remaining-call headers from that response to resize the shared SlotbasedRateLimit and to
 * replace the per-partition limiters for the agents, assets, requesters and tickets list
 * endpoints. DelayAfterRequestWhenRequired later feeds each response's used-call header into those
 * same limiters. GetErrorFromResponseContent tries two JSON error shapes in turn and relies on
 * MapErrorCode and FormatErrorMessage to build the final code and message text.
 */
namespace Draritix.Data.Providers.Freshservice;

using global::Draritix.Data.Providers.OData;

using Draritix.Basics;
using Draritix.Data.Providers.Freshservice.Errors;
using Draritix.Data.Providers.Freshdesk.Errors;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json;

using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

/// <summary>
/// Freshservice provider.
/// </summary>
public partial class FreshserviceProvider
    : JsonProviderFromHttpBase
{
    /// <inheritdoc />
    public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string responseText,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject,
        string? partitionCode,
        HttpWebResponsePayload httpWebResponse,
        ParameterList parameters,
        string url,
        DateTime occurredUtc)
    {
        // Only text that looks like JSON is parsed. Anything else falls through to the trace and
        // null return at the end of the method.
        if (DataUtility.IsTextPossiblyJson(responseText))
        {
            // The entity name is null when no object definition is given, and it is passed as is
            // to the error built below.
            var entityName = objectDefinition
                ?.GetFullQualifiedName(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            Message? responseMessage;

            // A deserialization failure is not swallowed. The response text, cut down to 4096
            // characters, is attached to the exception's Data under a fixed key, and the bare
            // throw keeps the original stack trace.
            try
            {
                responseMessage =
                    JsonConvert.DeserializeObject<Freshdesk.Errors.Message>(
                        responseText,
                        BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception ex)
            {
                ex.Data
                    .AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-freshservice-error-json",
                        responseText?.CutOutWithEllipsis(4096));

                throw;
            }

            // The first shape is a Message with a non-empty Errors list. If the list is missing or
            // empty, the method goes on to try the MessageAlt shape with the same text.
            if (responseMessage != null
                && responseMessage.Errors != null
                && responseMessage.Errors != null
                && responseMessage.Errors.Count > 0)
            {
                string code;

                // The top-level Description acts as the label. MapErrorCode searches it for the
                // feature and permission phrases it knows.
                var label = responseMessage.Description;

                var description = default(string);

                // Only the first error's code and message take part in code mapping; later errors
                // appear only in the combined text. Because Count is greater than zero there is
                // always a first element, though its ErrorCode may still be null, which
                // MapErrorCode leaves unchanged.
                var firstError =
                    responseMessage.Errors
                        .Select(_ => _.ErrorCode)
                        .FirstOrDefault();

                var firstMessage =
                    responseMessage.Errors
                        .Select(_ => _.ErrorMessage)
                        .FirstOrDefault();

                (code, description) =
                    MapErrorCode(
                        owner,
                        executionOptions,
                        firstError,
                        label,
                        firstMessage);

                // The text is built as the label, a newline, the mapped description and a newline
                // when there is one, then every error joined with ", ". For example, two errors
                // give the label line, the translated "all messages" prefix and colon, a space,
                // and then "invalid_value: per_page: msg1, missing_field ...".
                var combinedMessage = new StringBuilder(128);

                combinedMessage.Append(label);
                combinedMessage.Append(Environment.NewLine);

                if (!string.IsNullOrEmpty(description))
                {
                    combinedMessage.Append(description);
                    combinedMessage.Append(Environment.NewLine);
                }

                // The translated prefix and separator are added only when there are at least two
                // errors, so a single error follows the label directly.
                if (responseMessage.Errors.Count > 1)
                {
                    combinedMessage.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_all_messages"));
                    combinedMessage.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));
                    combinedMessage.Append(" ");
                }

                combinedMessage.Append(
                    StringifyFormat.JoinNull(
                        ", ",
                        responseMessage.Errors
                            .Select(
                                _ => FormatErrorMessage(owner, executionOptions, _))));

                // The mapped code, not the raw service code, becomes the error code. The provider
                // Name, entity name, partition code and occurredUtc travel with it.
                var error =
                    new OData3Error(
                        owner,
                        executionOptions,
                        code,
                        combinedMessage.ToString(),
                        null,
                        null,
                        null,
                        occurredUtc,
                        Name,
                        entityName,
                        partitionCode);

                // The trace passes the label, the mapped code and the first raw message as extra
                // values, so the log keeps both the original wording and the result of the
                // mapping.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Mapped Freshservice error to {error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                    "itgenfsr176",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    label,
                    code,
                    firstMessage);

                return new ODataErrorProcessingInstructions(error);
            }

            // The second shape is a flat object with Code and Message. It is tried only when the
            // first parse gave no errors, and a parse failure is enriched and rethrown the same
            // way as above.
            MessageAlt? responseMessageAlt;

            try
            {
                responseMessageAlt =
                    JsonConvert.DeserializeObject<Freshdesk.Errors.MessageAlt>(
                        responseText,
                        BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception ex)
            {
                ex.Data
                    .AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-freshservice-error-json",
                        responseText?.CutOutWithEllipsis(4096));

                throw;
            }

            if (responseMessageAlt != null)
            {
                // Message is passed as the label and null as the message. The invalid_value branch
                // tests the message, so here it always falls back to itgenfsr121, while the
                // label-based branches can still match on Message.
                var (code, description) =
                    MapErrorCode(
                        owner,
                        executionOptions,
                        responseMessageAlt.Code,
                        responseMessageAlt.Message,
                        null);

                var combinedMessage = new StringBuilder(128);

                // Unlike the first shape, the newline comes only before a description, so a
                // response with no mapped description yields just the service message.
                combinedMessage.Append(responseMessageAlt.Message);

                if (!string.IsNullOrEmpty(description))
                {
                    combinedMessage.Append(Environment.NewLine);
                    combinedMessage.Append(description);
                }

                var error =
                    new OData3Error(
                        owner,
                        executionOptions,
                        code,
                        combinedMessage.ToString(),
                        null,
                        null,
                        null,
                        occurredUtc,
                        Name,
                        entityName,
                        partitionCode);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Mapped Freshservice error to {error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                    label: "itgenfsr212",
                    loggingLevel: LoggingLevel.Warning);

                return new ODataErrorProcessingInstructions(error);
            }
        }

        // Reached for non-JSON text, or for JSON where the MapErrorCode path was not taken because
        // responseMessageAlt came back null. Empty text is not traced.
        if (!string.IsNullOrEmpty(responseText))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Could not map text to Freshservice error: {responseText?.CutOutWithEllipsis(512)}",
                label: "itgenfsr178",
                loggingLevel: LoggingLevel.Warning);
        }

        // Returning null means no provider-specific error instruction was produced from this
        // response.
        return null;
    }

    /// <summary>
    /// Maps a service error code to an itgenfsr code plus an optional translated description. Four
    /// codes are refined by ordinal, case-sensitive substring checks: invalid_field,
    /// require_feature and access_denied on the label, and invalid_value on the message. Each of
    /// these has a generic fallback code. Codes that are not listed, including null, are traced and
    /// returned unchanged with a null description.
    /// </summary>
    private (string Error, string? Description) MapErrorCode(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? error,
        string? label,
        string? message)
    {
        string? description;

        switch (error)
        {
            case "invalid_field":

                // The per_page phrase gets its own code, separate from every other invalid_field
                // error. The check is exact text, so different wording or casing from the service
                // lands on itgenfsr116.
                if (label?.Contains("per_page: Unexpected/invalid field in request.") == true)
                {
                    error = "itgenfsr120";
                    description = null;
                }
                else
                {
                    error = "itgenfsr116";
                    description = null;
                }

                break;

            case "invalid_value":

                // Only this branch looks at the message instead of the label. Callers that pass a
                // null message therefore always get itgenfsr121.
                if (message?.Contains(@"It should be a Positive Integer less than or equal to 10") == true)
                {
                    error = "itgenfsr125";
                    description = null;
                }
                else
                {
                    error = "itgenfsr121";
                    description = null;
                }

                break;

            case "require_feature":

                // The plan-feature phrases are checked in order and the first match wins. Three of
                // them also carry a translated description, which GetErrorFromResponseContent adds
                // below the label.
                if (label?.Contains("The Multi Product feature(s) is/are not supported in your plan.") == true)
                {
                    error = "itgenfsr191";
                    description = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fsr191_msg");
                }
                else if (label?.Contains("The Surveys feature(s) is/are not supported in your plan.") == true)
                {
                    error = "itgenfsr123";
                    description = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fsr123_msg");
                }
                else if (label?.Contains("The Custom Objects V2 feature(s) is/are not supported in your plan.") == true)
                {
                    error = "itgenfsr214";
                    description = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fsr214_msg");
                }
                else if (label?.Contains("The Itil Modules feature(s) is/are not supported in your plan. Please upgrade your account to use it.") == true)
                {
                    error = "itgenfsr225";
                    description = null;
                }
                else
                {
                    error = "itgenfsr122";
                    description = null;
                }

                break;

            case "access_denied":

                // Only this exact authorization phrase gets the translated fsr119 description;
                // every other access_denied text maps to itgenfsr124 with none.
                if (label?.Contains(@"You are not authorized to perform this action.") == true)
                {
                    error = "itgenfsr119";
                    description = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fsr119_msg");
                }
                else
                {
                    error = "itgenfsr124";
                    description = null;
                }

                break;

            // From here on, each code maps one-to-one to a fixed itgenfsr code, whatever the label
            // or message says.
            case "missing_field":

                error = "itgenfsr153";
                description = null;
                break;

            case "datatype_mismatch":
                error = "itgenfsr233";
                description = null;
                break;

            case "duplicate_value":
                error = "itgenfsr192";
                description = null;
                break;

            case "invalid_json":
                error = "itgenfsr193";
                description = null;
                break;

            case "invalid_credentials":
                error = "itgenfsr194";
                description = null;
                break;

            case "account_suspended":
                error = "itgenfsr195";
                description = null;
                break;

            case "ssl_required":
                error = "itgenfsr196";
                description = null;
                break;

            case "readonly_field":
                error = "itgenfsr197";
                description = null;
                break;

            case "password_lockout":
                error = "itgenfsr200";
                description = null;
                break;

            case "password_expired":
                error = "itgenfsr201";
                description = null;
                break;

            case "no_content_required":
                error = "itgenfsr202";
                description = null;
                break;

            case "inaccessible_field":
                error = "itgenfsr203";
                description = null;
                break;

            case "incompatible_field":
                error = "itgenfsr204";
                description = null;
                break;

            case "access_token_expired":
                error = "itgenfsr215";
                description = null;
                break;

            case "access_token_invalid":
                error = "itgenfsr216";
                description = null;
                break;

            case "unsupported_authentication_type":
                error = "itgenfsr217";
                description = null;
                break;

            default:
                // The unchanged code is traced at warning level together with the message, so
                // codes without a mapping can be found in the log.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"None-specific Freshservice first error code {error} left unchanged: {message}.",
                    label: "itgenfsr184",
                    loggingLevel: LoggingLevel.Warning);
                description = null;
                break;
        }

        return (error, description);
    }

    /// <summary>
    /// Formats one entry of the Errors list for the combined message. missing_field entries use
    /// translated templates; all other entries use "code: field: message", leaving out empty parts.
    /// For example, code "invalid_value", field "per_page" and message "m" give "invalid_value:
    /// per_page: m", while an entry with only a message gives just "m".
    /// </summary>
    private string FormatErrorMessage(GlobalState owner, ExecutionOptions executionOptions, Error error)
    {
        if (error.ErrorCode == "missing_field")
        {
            // A missing "query" field has its own one-argument template. Other missing fields use
            // a two-argument template that also includes the service's message.
            if (error.FieldName == "query")
            {
                return
                    StringifyFormat.FormatSafe(
                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_specify_par_par1"),
                          error.FieldName);
            }

            return
                StringifyFormat.FormatSafe(
                      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_req_field_no_value_par2"),
                      error.FieldName,
                      error.ErrorMessage);
        }

        var result = new StringBuilder(128);

        if (!string.IsNullOrEmpty(error.ErrorCode))
        {
            result.Append(error.ErrorCode);
            result.Append(": ");
        }

        if (!string.IsNullOrEmpty(error.FieldName))
        {
            result.Append(error.FieldName);
            result.Append(": ");
        }

        result.Append(error.ErrorMessage);

        return result.ToString();
    }

    /// <inheritdoc />
    public override bool IsObjectUseLicensed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject)
    {
        // Every object is reported as licensed, whatever definition or query object is passed.
        return true;
    }

    /// <inheritdoc />
    protected override bool Login(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Credentials credentials)
    {
        // No login call is made and success is always reported. Credentials take effect only
        // through the Authorization header added to each request below.
        return true;
    }

    /// <inheritdoc />
    protected override void AddAuthenticationToRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IDraritixHttpRequest request)
    {
        // The Password value is used as the Basic user part with a fixed "X" as the password part.
        // It is encoded as UTF-8 without a byte order mark and then Base64.
        var basic = Password + ":X";

        var basicEncoded =
            Encryption.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes(basic));

        request.Headers.Add(
            HeaderNames.Authorization,
            "Basic " + basicEncoded);
    }

    /// <inheritdoc />
    protected override double DelayAfterRequestWhenRequired(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string? url,
        string? partitionCode,
        ObjectDefinition? objectDefinition,
        ExecutionStatistics executionStatistics)
    {
        // All rate-limit bookkeeping depends on this header. When it is absent, only the base
        // class delay logic runs.
        var currentRequestUsed =
            HttpHelperExtended.GetHeaderLong(owner, executionOptions, executionStatistics?.Headers, "X-Ratelimit-Used-Currentrequest");

        if (currentRequestUsed.HasValue)
        {
            // Each list endpoint family has its own partition: the four ticket table names share
            // one, and assets, requesters and agents have one each. Any other table gets null and
            // skips partition throttling, while the shared limiter below still counts its uses.
            var partition =
                objectDefinition?.TableName switch
                {
                    RecentTicketsObject or SearchTicketsObject or TicketsObject or TicketsIncrementalEndpoint => GetEndPointTicketListPartition(owner, executionOptions),
                    AssetsObject                     => GetEndPointAssetListPartition(owner, executionOptions),
                    RequestersObject                 => GetEndPointRequesterListPartition(owner, executionOptions),
                    AgentsObject                     => GetEndPointAgentListPartition(owner, executionOptions),
                    _                                => null
                };

            // One timestamp taken before any sleep is used for every slot registration made by
            // this call.
            var timeStampUtc = DateTime.UtcNow;

            GetDateHeader(owner, executionOptions, executionStatistics?.Headers);
            // minuteRemaining is a nullable long. When the header is absent, the comparison below
            // is false and no extra sleep happens.
            var minuteRemaining = GetMinuteRemainingHeader(owner, executionOptions, executionStatistics?.Headers);

            if (partition is not null)
            {
                var slotbasedRateLimit = PartitionSlotbasedRateLimits?.GetOrAddPartition(owner, executionOptions, partition);

                if (slotbasedRateLimit is not null)
                {
                    // The partition limiter may sleep first, and only then are the extra uses
                    // reported by the header recorded.
                    slotbasedRateLimit.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, actualExecuteSleep: true, url);

                    // Record other calls.
                    for (var index = 1; index < currentRequestUsed; index++)
                    {
                        // One slot is registered for each used unit after the first. For example,
                        // a header value of 3 makes the loop run for index 1 and 2, giving two
                        // registrations.
                        slotbasedRateLimit.RegisterSlotUse(owner, executionOptions, timeStampUtc);
                    }

                    // Hit the rate limit: delay a little bit more than a usual rate limit, to allow for other warming up threads.
                    const int extraMs = 12_000;

                    // The sleep threshold is the smaller of the partition's slot count (60 when
                    // unknown) and five times the current request's usage. With 70 slots and a
                    // usage of 3 the threshold is min(70, 15) = 15, so 15 or fewer remaining calls
                    // trigger the sleep.
                    if (minuteRemaining <= Math.Min(slotbasedRateLimit.NumberOfSlotsInPeriod ?? 60, currentRequestUsed.Value * 5))
                    {
                        // Math.Max(10_000, 3_000 + 12_000) is always 15,000 ms, and the sleep is
                        // tagged with the partition code and table name.
                        ThreadUtility.Sleep(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Math.Max(10_000, 3_000 + extraMs), // To give the system a chance to recover.
                            "itgenfsr206",
                            "rate limit freshservice api",
                            partition.Code,
                            objectDefinition?.TableName);
                    }
                }
            }

            // The shared limiter is fed even when no partition matched. Its loop starts at 2, so a
            // usage of 3 adds one registration and a usage of 2 or less adds none.
            if (SlotbasedRateLimit is not null)
            {
                for (var index = 2; index < currentRequestUsed; index++)
                {
                    SlotbasedRateLimit.RegisterSlotUse(owner, executionOptions, timeStampUtc);
                }
            }
        }

        // The base delay always runs last, whether or not the header was present.
        return base.DelayAfterRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionCode, objectDefinition, executionStatistics);
    }

    /// <inheritdoc />
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // The base open runs first, so connection state such as ApiBaseUrl is available for the
        // data container ID and the probe request below.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve post login info on Freshservice provider.",
            label: "itgenfsr145",
            loggingLevel: LoggingLevel.Debug);

        // The data container ID is taken from ApiBaseUrl. The supplied delegate throws
        // DraritixSystemException with itgenfsr183 when ApiBaseUrl is null.
        this.SetDataContainerId(
            owner,
            executionOptions,
            () =>
                ApiBaseUrl ?? throw new DraritixSystemException(owner, executionOptions, "itgenfsr183", "Could not determine data container ID.")
        );

        var parameters =
            null as ParameterList;

        var queryObject =
            null as QueryObject;

        // The probe uses the all-user-disabled predefined cache settings, cloned and merged as a
        // temporary cache for this data source's public or private status.
        var cacheSettings =
            PredefinedCacheSettings.AllUserDisabledSettings
                .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

        object? result;
        ExecutionStatistics? httpWebResponsePayload;

        // The probe to /requester_groups is what provides the rate-limit headers. Any failure,
        // including an HTTP error, becomes a ValidationException with a translated user message,
        // which stops the open.
        try
        {
            result =
                GetAndDeserializeJson<object>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "/requester_groups",
                    null,
                    queryObject,
                    null,
                    cacheSettings,
                    true,
                    false,
                    parameters,
                    out httpWebResponsePayload,
                    RequesterGroupsObject,
                    null,
                    null);
        }
        catch (Exception ex)
        {
            // No access to common details, or someone has disabled user accounts.
            throw new ValidationException(owner, executionOptions, "itgenfsr045", @Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fsr045_user_message"), innerException: ex);
        }

        int? freshserviceTierRegularEndPointAgentsListRateLimit;
        int? freshserviceTierRegularEndPointAssetsListRateLimit;
        int? freshserviceTierRegularEndPointRequestersListRateLimit;
        int? freshserviceTierRegularEndPointTicketsListRateLimit;
        long? minuteRemaining;

        if (result != null)
        {
            if (httpWebResponsePayload is not null
                && httpWebResponsePayload.Headers is not null)
            {
                // A limit header without a matching remaining header is treated as a system error,
                // not as "no limit", because the fallback tier needs the remaining value.
                var minuteLimit =
                    GetMinuteLimitHeader(owner, executionOptions, httpWebResponsePayload?.Headers);

                minuteRemaining =
                    GetMinuteRemainingHeader(owner, executionOptions, httpWebResponsePayload?.Headers);

                if (minuteLimit.HasValue)
                {
                    if (!minuteRemaining.HasValue)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenfsr234", "Missing intended minutely rate limit.");
                    }

                    // The shared limiter is resized from the probe's remaining and limit values
                    // before the per-endpoint partitions are set.
                    SlotbasedRateLimit?.Resize(owner, executionOptions, minuteRemaining.Value, minuteLimit.Value);

                    // Four known per-minute limits map to named tiers with fixed per-list-endpoint
                    // limits. Any other limit gives tier "Unknown" with a quarter of the remaining
                    // calls; for example, 300 remaining gives 75 per endpoint.
                    switch (minuteLimit.Value)
                    {
                        case 100: // Start
                            ConfiguredValue                                               = "Start";
                            freshserviceTierRegularEndPointAgentsListRateLimit            = 40;
                            freshserviceTierRegularEndPointAssetsListRateLimit            = 40;
                            freshserviceTierRegularEndPointRequestersListRateLimit        = 40;
                            freshserviceTierRegularEndPointTicketsListRateLimit           = 40;
                            break;

                        case 200: // Growth
                            ConfiguredValue                                               = "Growth";
                            freshserviceTierRegularEndPointAgentsListRateLimit            = 70;
                            freshserviceTierRegularEndPointAssetsListRateLimit            = 70;
                            freshserviceTierRegularEndPointRequestersListRateLimit        = 70;
                            freshserviceTierRegularEndPointTicketsListRateLimit           = 70;
                            break;

                        case 400: // Pro
                            ConfiguredValue                                               = "Pro";
                            freshserviceTierRegularEndPointAgentsListRateLimit            = 120;
                            freshserviceTierRegularEndPointAssetsListRateLimit            = 120;
                            freshserviceTierRegularEndPointRequestersListRateLimit        = 120;
                            freshserviceTierRegularEndPointTicketsListRateLimit           = 120;
                            break;

                        case 500: // Enterprise
                            ConfiguredValue                                               = "Enterprise";
                            freshserviceTierRegularEndPointAgentsListRateLimit            = 140;
                            freshserviceTierRegularEndPointAssetsListRateLimit            = 140;
                            freshserviceTierRegularEndPointRequestersListRateLimit        = 140;
                            freshserviceTierRegularEndPointTicketsListRateLimit           = 140;
                            break;

                        default:
                            ConfiguredValue                                               = "Unknown";
                            freshserviceTierRegularEndPointAgentsListRateLimit            = (int)minuteRemaining.Value / 4;
                            freshserviceTierRegularEndPointAssetsListRateLimit            = (int)minuteRemaining.Value / 4;
                            freshserviceTierRegularEndPointRequestersListRateLimit        = (int)minuteRemaining.Value / 4;
                            freshserviceTierRegularEndPointTicketsListRateLimit           = (int)minuteRemaining.Value / 4;
                            break;
                    }

                    // Every branch of the switch assigns all four values, so each partition below
                    // is replaced. Each receives its limit minus 5, but at least 1, and the full
                    // limit; for Growth that is 65 and 70.
                    if (freshserviceTierRegularEndPointAgentsListRateLimit.HasValue)
                    {
                        ApplyRateLimitPartition(
                            owner,
                            executionOptions,
                            Math.Max(freshserviceTierRegularEndPointAgentsListRateLimit.Value - 5,1),
                            freshserviceTierRegularEndPointAgentsListRateLimit.Value,
                            GetEndPointAgentListPartition(owner, executionOptions));
                    }

                    if (freshserviceTierRegularEndPointAssetsListRateLimit.HasValue)
                    {
                        ApplyRateLimitPartition(
                            owner,
                            executionOptions,
                            Math.Max(freshserviceTierRegularEndPointAssetsListRateLimit.Value - 5,1),
                            freshserviceTierRegularEndPointAssetsListRateLimit.Value,
                            GetEndPointAssetListPartition(owner, executionOptions));
                    }

                    if (freshserviceTierRegularEndPointRequestersListRateLimit.HasValue)
                    {
                        ApplyRateLimitPartition(
                            owner,
                            executionOptions,
                            Math.Max(freshserviceTierRegularEndPointRequestersListRateLimit.Value - 5,1),
                            freshserviceTierRegularEndPointRequestersListRateLimit.Value,
                            GetEndPointRequesterListPartition(owner, executionOptions));
                    }

                    if (freshserviceTierRegularEndPointTicketsListRateLimit.HasValue)
                    {
                        ApplyRateLimitPartition(
                            owner,
                            executionOptions,
                            Math.Max(freshserviceTierRegularEndPointTicketsListRateLimit.Value - 5,1),
                            freshserviceTierRegularEndPointTicketsListRateLimit.Value,
                            GetEndPointTicketListPartition(owner, executionOptions));
                    }
                }
                else
                {
                    // Without a limit header nothing is resized. ConfiguredValue records which
                    // stage stopped tier detection: "NoMinuteLimit", "NoHeaders" or "None", and it
                    // ends up in DatabaseServiceTier.
                    minuteRemaining = null;
                    ConfiguredValue = "NoMinuteLimit";
                }
            }
            else
            {
                minuteRemaining = null;
                ConfiguredValue = "NoHeaders";
            }
        }
        else
        {
            minuteRemaining = null;
            ConfiguredValue = "None";
        }

        // The user language is fixed to "en" no matter what the service returns.
        SetUserLanguageCode(owner, executionOptions, "en");

        // The user is identified by a checksum of the Password value shortened with
        // CutOutWithEllipsis(6), not by the Password itself. The same value becomes the logon code
        // and the user information code.
        var checksum =
            Encryption.DetermineChecksum(owner, executionOptions, Password)
                     ?.CutOutWithEllipsis(6);

        SetUserLogOnCode(owner, executionOptions, checksum);
        SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, null, checksum, GetUserLanguageCode(owner, executionOptions)));

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Freshservice data container ID is '{this.DataContainerId}', regular rate limit is {minuteRemaining:N0} calls per second for tier {ConfiguredValue}.",
            "itgenfsr147",
            LoggingLevel.Debug,
            null,
            null,
            null,
            minuteRemaining);

        // DatabaseServiceTier exposes the detected tier name, or the reason no tier was found.
        DatabaseServiceTier = ConfiguredValue;
    }

    /// <summary>
    /// Replaces the limiter stored under the partition's code with a new SlotbasedRateLimit built
    /// from the two given limits. Only the code, the period duration and the label are taken from
    /// the existing entry, which GetOrAddPartition creates when it is missing. Nothing happens when
    /// the first limit is null or there is no partition dictionary.
    /// </summary>
    private void ApplyRateLimitPartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        long? freshserviceTierRegularEndPointListRateLimit,
        long? freshserviceTierRegularEndPointListRateLimitNew,
        Partition masterPartition)
    {
        if (freshserviceTierRegularEndPointListRateLimit is not null
            && PartitionSlotbasedRateLimits is not null)
        {
            var sbrl =
                PartitionSlotbasedRateLimits
                    .GetOrAddPartition(owner, executionOptions, masterPartition);

            if (sbrl is not null)
            {
                // Assigning by code overwrites the entry, so calling this again for the same
                // partition, for example on a second open, replaces the limiter once more rather
                // than adding to it.
                PartitionSlotbasedRateLimits[masterPartition.Code] =
                    new SlotbasedRateLimit(
                        owner,
                        executionOptions,
                        SlotbasedRateLimitType.Partition,
                        sbrl.Code,
                        sbrl.DurationPeriodMs,
                        sbrl.DurationPeriodMs,
                        freshserviceTierRegularEndPointListRateLimit,
                        freshserviceTierRegularEndPointListRateLimitNew,
                        sbrl.Label);
            }
        }
    }

    /// <inheritdoc />
    protected override string GetInvalidPasswordMessage()
    {
        // This is a translation key, not message text; the caller is expected to resolve it.
        return "fenladex_incorrect_user_pwd";
    }
}
