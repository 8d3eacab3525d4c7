/*
 * Extends the OData provider with Freshdesk behaviour: after a connection opens it reads the
 * helpdesk settings and the account, sizes the global and per-endpoint rate limits from the
 * response headers, and stores the user information. After each request it records the calls
 * reported in the X-Ratelimit-Used-Currentrequest header against the shared SlotbasedRateLimit
 * and, for tables mapped to the ticket list or contact list partitions, against that partition's
 * limit, sleeping when the partition is exhausted. Page reads fetch one JSON token per call, hand
 * it to ReadDataFromJsonToken and add request context to any exception. Hard limits are handled by
 * sleeping for the Retry-After period or by raising a validation error, and one extra command and
 * two tables are dispatched before falling back to the base provider.
 */
using System.Net;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json.Linq;

using Partition = Draritix.Data.Providers.OData.Partition;

namespace Draritix.Data.Providers.Freshdesk;

/// <summary>
/// Freshdesk provider to retrieve Ticket data using an HTTP/JSON API.
/// </summary>
public partial class FreshdeskProvider : ODataProvider
{
    /// <summary>
    ///     Delay time to wait between HTTP request executions by means of <see cref="SlotbasedRateLimit" />.
    /// </summary>
    protected override long DelayAfterRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string url, string? partitionNotUsed, ObjectDefinition? objectDefinition, ExecutionStatistics? executionStatistics)
    {
        // Reads how many calls the current request consumed. executionStatistics is dereferenced
        // without a check, so callers must pass it. A missing header yields null and skips all
        // bookkeeping, leaving only the base delay.
        var headerCurrentUse = HttpHelperExtended.GetHeaderLong(owner, executionOptions, executionStatistics!.Headers, "X-Ratelimit-Used-Currentrequest");

        if (headerCurrentUse != null)
        {
            Partition? partition;

            // Maps the table name to the endpoint partition whose limit these calls count against.
            // A null objectDefinition or an unlisted table gets no partition, so only the global
            // limit is updated below.
            switch (objectDefinition?.TableName)
            {
                case q:
                case ak:
                case aF:
                case aj:
                case af:
                case aG:
                case ag:
                case aH:
                case ah:
                case aI:
                case ai:
                case aJ:
                case aK:
                case aM:
                case ac:
                case aD:
                    partition = EndPointTicketListPartition;

                    break;

                case K:
                case J:
                case j:
                case k:
                case L:
                    partition = EndPointContactListPartition;

                    break;

                default:
                    partition = null;

                    break;
            }

            // One timestamp is shared by every slot registration below, so all calls from this
            // response land on the same moment.
            var moment = DateTime.UtcNow;

            TraceRateLimitHeaders(owner, executionOptions, executionStatistics?.Headers);

            // Sometimes used from multiple threads. However, the book keeping of rate limits adds a delay after every call.
            // The consequence is that in principle if two threads arrive simultaneous, both will see the same number
            // of used calls in the header.
            // Registration only the remaining difference results in also waiting only
            // a fraction of the total delay for the next call.

            var maximumCallsInTimeFrame = GetMaximumCallsFromHttpHeaders(owner, executionOptions, executionStatistics?.Headers);

            if (partition != null)
            {
                // Also use the SlotbasedRateLimit of the endpoint partition.
                //

                var rateLimit = PartitionSlotbasedRateLimit.GetOrAddPartition(owner, executionOptions, partition);

                // Waits first if the partition limit is already full, before the extra uses of
                // this response are recorded.
                rateLimit.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition, null, true, url);

                // Registers one slot fewer than the header value: a header of 3 adds two partition
                // slots, and a header of 1 adds none.
                for (var tel = 1; tel < headerCurrentUse.Value; tel++)
                {
                    rateLimit.RegisterSlotUse(owner, executionOptions, moment);
                }

                // Applies only when the reported use reaches or exceeds the maximum taken from the
                // headers; a null maximum makes the comparison false and skips the sleep.
                if (maximumCallsInTimeFrame <= headerCurrentUse.Value)
                {
                    // Specific handling that is only valid when the used limit is the most limiting.

                    if (rateLimit.LastHitSlot0Utc != null)
                    {
                        // Time left until the period that began at LastHitSlot0Utc ends. For
                        // example, a 1000 ms period whose slot 0 was hit 400 ms ago gives a 600 ms
                        // sleep.
                        var delay =
                            (long)((DateTime)rateLimit.LastHitSlot0Utc!).AddMilliseconds(rateLimit.DurationPeriodMs).Subtract(DateTime.UtcNow).TotalMilliseconds;

                        ThreadUtility.Sleep(owner,
                            executionOptions, sqlExecutionStep,
                            delay,
                            "itgenfpr206",
                            partition.Code,
                            objectDefinition?.TableName);
                    }
                }
            }

            // The global limit gets two fewer slots than the header value: a header of 3 adds one
            // slot, and values of 2 or less add none. This runs for every table, whether
            // partitioned or not.
            for (var tel = 2; tel < headerCurrentUse.Value; tel++)
            {
                SlotbasedRateLimit.RegisterSlotUse(owner, executionOptions, moment);
            }
        }

        // The base delay is always applied and its result returned, whether or not the header was
        // present.
        return base.DelayAfterRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionNotUsed, objectDefinition, executionStatistics);
    }

    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Freshdesk provider.", "itgenfpr145");

        // The data container ID is supplied as a delegate reading Helpdesk.Url.
        SetDataContainerId(owner, executionOptions, () => Helpdesk.Url);

        ParameterList? parameters = null;
        QueryObject? queryObject = null;
        // Built from the all-disabled predefined settings with CacheType.None and shared by both
        // login calls below.
        CacheSettings? cacheSettings = PredefinedCacheSettings.AllDisabledSettings.ClonePredefinedAndMerge(executionOptions, CacheType.None);

        var url = $"settings/helpdesk";

        Helpdesk settings;
        ExecutionStatistics? executionStatistics;

        try
        {
            // Any failure of the settings call becomes a ValidationException with a translated
            // message, and the original is kept as the inner exception.
            settings = GetAndDeserializeJson<Helpdesk>(owner, executionOptions, sqlExecutionStep, url, null, queryObject, null, cacheSettings, true, false, parameters, out executionStatistics, "Settings");
        }
        catch (Exception e)
        {
            throw new ValidationException(owner, executionOptions, "itgenfpr045", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fpr045_user_message"), exception: e, preventDataContext: false);
        }

        var urlAccount = $"account";
        Draritix.Data.Providers.Freshdesk.Errors.Account? agent;

        try
        {
            // The account call overwrites executionStatistics, so the rate limit headers read
            // later come from whichever call set it last.
            agent = GetAndDeserializeJson<Draritix.Data.Providers.Freshdesk.Errors.Account>(owner, executionOptions, sqlExecutionStep, urlAccount, null, queryObject, null, cacheSettings, true, false, parameters, out executionStatistics, "Account");
        }
        catch (WebException wex)
        {
            // A 403 Forbidden is tolerated: agent stays null, and every later account-based field
            // falls back to null or a default. Any other status aborts opening.
            if (wex.Response is HttpWebResponse hr && hr.StatusCode == HttpStatusCode.Forbidden)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "The user has not access to the Freshdesk Account API.", "itgenfpr208");

                agent = null;
            }
            else
            {
                throw new ValidationException(owner, executionOptions, "itgenfpr205", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fpr205_user_message"), exception: wex, preventDataContext: false);
            }
        }
        catch (Exception e)
        {
            // Applies the same 403 handling when the WebException arrives wrapped as the inner
            // exception of another error. Only the direct inner exception is inspected, not deeper
            // ones.
            if (e.InnerException != null && e.InnerException is WebException wex)
            {
                if (wex.Response is HttpWebResponse hr && hr.StatusCode == HttpStatusCode.Forbidden)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "The user has not access to the Freshdesk Account API.", "itgenfpr209");

                    agent = null;
                }
                else
                {
                    throw new ValidationException(owner, executionOptions, "itgenfpr210", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fpr205_user_message"), exception: e, preventDataContext: false);
                }
            }
            else
            {
                throw new ValidationException(owner, executionOptions, "itgenfpr210", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fpr205_user_message"), exception: e, preventDataContext: false);
            }
        }

        // A null settings result skips everything below and falls through to the authentication
        // exception at the end.
        if (settings != null)
        {
            long? rateLimitPerSecond;

            // Without headers, the global and partition limits keep their current sizes.
            if (executionStatistics?.Headers != null)
            {
                rateLimitPerSecond = GetMaximumCallsFromHttpHeaders(owner, executionOptions, executionStatistics.Headers);

                if (rateLimitPerSecond != null)
                {
                    // The global limit is resized to the per-second value from the headers, which
                    // is passed as both size arguments.
                    SlotbasedRateLimit.Resize(owner, executionOptions, rateLimitPerSecond.Value, rateLimitPerSecond.Value);

                    // Chooses limits for ticket create, ticket update, ticket list and contact
                    // list from the global rate. Arms are tried in order, so 2500 matches the
                    // first and 1500 the second. The remaining values must match exactly; for
                    // example, 500 gives null and leaves the partitions untouched. At 200, a
                    // missing account or the Growth tier gives 20 for both list endpoints instead
                    // of 60.
                    var ticketCreatesPerMinute = rateLimitPerSecond switch
                    {
                        >= 2000 => (800, 800, 400, 400),
                        >= 1000 => (400, 400, 300, 300),
                        200 => agent == null || agent.TierType == "Growth" ? (80, 80, 20, 20) : (80, 80, 60, 60),
                        400 => (160, 160, 100, 100),
                        700 => (280, 280, 200, 200),
                        100 => (40, 40, 50, 50),
                        _ => ((int, int, int, int)?)null
                    };

                    if (ticketCreatesPerMinute != null)
                    {
                        // Each partition gets five below its table value as the first limit
                        // argument, never below 1, and the table value itself as the second. For
                        // example, 80 passes 75 and 80, and 3 passes 1 and 3.
                        AdjustPartitionLimit(owner, executionOptions, Math.Max(ticketCreatesPerMinute.Value.Item1 - 5, 1), ticketCreatesPerMinute.Value.Item1, EndPointTicketCreatePartition);
                        AdjustPartitionLimit(owner, executionOptions, Math.Max(ticketCreatesPerMinute.Value.Item2 - 5, 1), ticketCreatesPerMinute.Value.Item2, EndPointTicketUpdatePartition);
                        AdjustPartitionLimit(owner, executionOptions, Math.Max(ticketCreatesPerMinute.Value.Item3 - 5, 1), ticketCreatesPerMinute.Value.Item3, EndPointTicketListPartition);
                        AdjustPartitionLimit(owner, executionOptions, Math.Max(ticketCreatesPerMinute.Value.Item4 - 5, 1), ticketCreatesPerMinute.Value.Item4, EndPointContactListPartition);
                    }
                }
            }
            else
            {
                rateLimitPerSecond = null;
            }

            // These fields are set only after a non-null settings result, once the limits have
            // been adjusted.
            _helpdesk = settings;
            _agent = agent;

            // Keeps the first two characters of the primary language, so "pt-BR" becomes "pt";
            // null, empty or one-character values fall back to "en".
            UserLanguageCode = string.IsNullOrEmpty(_helpdesk.PrimaryLanguage) || _helpdesk.PrimaryLanguage.Length < 2 ? "en" : _helpdesk.PrimaryLanguage[..2];

            string? loginId = null;

            // Login ID preference: the account contact email, which is also stored as the logon
            // code; otherwise the stored logon code; otherwise "unknown".
            if (!string.IsNullOrEmpty(agent?.ContactPerson?.Email))
            {
                loginId = agent.ContactPerson.Email;

                SetUserLogOnCode(owner, executionOptions, loginId);
            }
            else
            {
                if (string.IsNullOrEmpty(loginId))
                {
                    loginId = GetUserLogOnCode(owner, executionOptions);
                }

                if (string.IsNullOrEmpty(loginId))
                {
                    loginId = "unknown";
                }
            }

            // Without account data, only the name-less login ID and the language are filled; all
            // company and contact fields stay null, and CompanyId becomes an empty string because
            // a null value interpolates as empty.
            SetUserInformation(owner, executionOptions,
                new(owner, executionOptions,
                    agent?.ContactPerson?.FullName,
                    loginId,
                    UserLanguageCode)
                {
                    CompanyName = agent?.AccountName,
                    CompanyCity = agent?.Address?.City,
                    CompanyState = agent?.Address?.State,
                    CompanyPostalCode = agent?.Address?.PostalCode,
                    CompanyWebSite = agent?.AccountDomain,
                    CompanyCountry = agent?.Address?.Country,
                    EmailAddress = agent?.ContactPerson?.Email,
                    FirstName = agent?.ContactPerson?.FirstName,
                    LastName = agent?.ContactPerson?.LastName,
                    CompanyId = $"{agent?.OrganisationId}"
                });

            // rateLimitPerSecond is null when the headers were missing, and a null value formats
            // as empty text in the message.
            DraritixTrace.WriteLine(owner, executionOptions,
                $"Freshdesk data container ID is '{DataContainerId}', regular rate limit is {rateLimitPerSecond:N0} calls per second for tier {agent?.TierType}.",
                "itgenfpr147",
                logActionParameter1: rateLimitPerSecond,
                logActionParameter2: agent?.Timezone,
                logActionParameter3: agent?.DataCenter,
                logActionParameter4: agent?.AccountName,
                logActionParameter5: agent?.AgentStatistics?.All,
                logActionParameter6: agent?.OrganisationName,
                logActionParameter7: agent?.TierType,
                logActionParameter8: $"{agent?.Address?.City} ({agent?.Address?.Country})",
                logActionParameter9: agent?.ContactPerson?.Email,
                logActionParameter10: agent?.ContactPerson?.FullName);

            // Returning here skips the authentication exception that follows.
            return;
        }

        // Reached only when the settings call returned null without throwing.
        CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenfpr002");
    }

    /// <summary>
    /// Replaces the partition's rate limit with a new one keyed by partition.Code, reusing the
    /// existing DurationPeriodMs for both leading values and keeping its Label. GetOrAddPartition
    /// ensures an entry exists before it is replaced. A null maximum leaves the partition
    /// untouched, though the callers in this class always pass a value.
    /// </summary>
    private void AdjustPartitionLimit(GlobalState owner, ExecutionOptions executionOptions, long? maximumCallsInPeriod, long? durationPeriodMs, Partition partition)
    {
        if (maximumCallsInPeriod != null)
        {
            if (PartitionSlotbasedRateLimit.GetOrAddPartition(owner, executionOptions, partition) is { } rateLimitCreates)
            {
                PartitionSlotbasedRateLimit[partition.Code] = new(owner, executionOptions,
                    rateLimitCreates.DurationPeriodMs,
                    rateLimitCreates.DurationPeriodMs,
                    maximumCallsInPeriod, durationPeriodMs, rateLimitCreates.Label);
            }
        }
    }

    /// <summary>
    /// Returns the translation key shown for rejected credentials.
    /// </summary>
    protected override string GetInvalidPasswordMessage()
        => "fenladex_incorrect_user_pwd";

    /// <summary>
    /// Fetches one page as a JSON token, counts it in pagesRetrieved, traces the timing, and
    /// converts it into rows through ReadDataFromJsonToken. It returns whether any row was read,
    /// together with an optional next-page error message.
    /// </summary>
    protected override (bool ReadAny, string? ErrorMessage) GetAndReadTextFromServiceResponse(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
        List<NamedArray> rows, string basePath, List<JsonWalkInfo> allFieldTypes, string url, string? partitionCode,
        ObjectDefinition? objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields, QueryObject? queryObject, ParameterList? parameters, ref int pagesRetrieved, ref long rowsRetrieved,
        AdditionalResultInformation additionalInfo, string callSafeNameOverrule, bool allowRetry,
        bool preventRetryOnAuthenticationFailure, HashSet<string>? selectFields, out ExecutionStatistics? executionStatistics, out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions)
    {
        try
        {
            try
            {
                // Start time for the per-page duration reported in the trace messages.
                var moment = DateTime.UtcNow;

                var cacheSettings = GetCacheSettingsFromExecutionOptions(owner, executionOptions);

                JToken? singleContents = null;

                singleContents =
                    GetAndDeserializeJson<JToken>(owner, executionOptions, sqlExecutionStep, url, parameters, out executionStatistics, out oDataErrorProcessingInstructions,
                        objectDefinition, queryObject, partitionCode, cacheSettings,
                        allowRetry, preventRetryOnAuthenticationFailure,
                        "application/json",
                        callSafeNameOverrule);

                // The page is counted after a successful call but before parsing, so a page whose
                // parsing fails still counts.
                pagesRetrieved++;

                // The two trace messages differ only in naming the partition when one is given.
                if (string.IsNullOrEmpty(partitionCode))
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Retrieved page {pagesRetrieved:N0} in {DateTime.UtcNow.Subtract(moment).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
                        "itgenfpr036");
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {DateTime.UtcNow.Subtract(moment).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
                        "itgenfpr037");
                }

                bool readAny;
                string? errorNextPageMessage;

                // A null token yields no rows and no error, so the caller sees an empty page. A
                // missing partition code is passed on as "DEFAULT".
                if (singleContents is not null)
                {
                    (readAny, errorNextPageMessage) = ReadDataFromJsonToken(
                        owner, executionOptions, sqlExecutionStep, singleContents, executionStatistics, basePath, allFieldTypes, rows, objectDefinition, fields, queryObject, parameters, ref rowsRetrieved, additionalInfo, url, partitionCode ?? "DEFAULT", selectFields, callSafeNameOverrule);
                }
                else
                {
                    readAny = false;
                    errorNextPageMessage = null;
                }

                DraritixTrace.WriteLine(owner, executionOptions,
                    @$"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
                    "itgenfpr038");

                return (readAny, errorNextPageMessage);
            }
            catch (WebException _)
            {
                throw;
            }
        }
        catch (Exception ex)
        {
            // Every failure, including the rethrown WebExceptions, gets the request context added
            // to ex.Data; the plain throw afterwards keeps the original stack trace.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-get-and-read-data-from-service-response-base-path", basePath);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-get-and-read-data-from-service-response-url", url);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);
            AddNaturalKeyToException(owner, executionOptions, ex, partitionCode, objectDefinition, queryObject, parameters);
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);

            throw;
        }
    }

    /// <summary>
    /// On a response over the hard limit that carries headers, this sleeps for the Retry-After
    /// period, or raises a translated ValidationException if that header is missing or not an
    /// integer. The base handling runs afterwards unless an exception was raised.
    /// </summary>
    protected override void RaiseWhenOutOfHardApiUseLimits(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string? partitionCode,
        RateLimitInfo rateLimitInfo,
        string? payload,
        ObjectDefinition? objectDefinition,
        Dictionary<string, string>? headers)
    {
        // Without headers, only the base handling runs.
        if (headers != null)
        {
            var mainSource = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            const int secondsWaitTimeToReleaseApiLock = 30;

            // The wait is 1 plus the Retry-After seconds plus jrt.Next(0, 30). For example,
            // Retry-After 10 with 7 from jrt gives 18 seconds, which is slept as 18000 ms. Only
            // integer seconds parse, so any other Retry-After format gives null.
            int? waitTimeToWaitInSeconds =
                headers.TryGetValue(HeaderNames.RetryAfter, out var retryAfter) && int.TryParse(retryAfter, out var retryAfterSeconds)
                    ? 1 + retryAfterSeconds + jrt.Next(0, secondsWaitTimeToReleaseApiLock)
                    : null;

            if (waitTimeToWaitInSeconds != null)
            {
                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep,
                    waitTimeToWaitInSeconds.Value * 1000,
                    "itgenfpr187",
                    partitionCode,
                    mainSource);
            }
            else
            {
                var translatedDelayHint = waitTimeToWaitInSeconds != null
                    ? Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_fpr029_hint_par1")
                        .FormatSafe(waitTimeToWaitInSeconds)
                    : Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_fpr029_hint");

                throw new ValidationException(owner, executionOptions,
                    "itgenfpr029",
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_fpr029_msg"),
                    translatedDelayHint,
                    partitionCode: partitionCode,
                    mainSource: mainSource);
            }
        }

        base.RaiseWhenOutOfHardApiUseLimits(owner, executionOptions, sqlExecutionStep,
            partitionCode,
            rateLimitInfo,
            payload,
            objectDefinition,
            headers);
    }

    /// <summary>
    ///     Executes a user-level command defined to this object.
    /// </summary>
    /// <param name="owner">Statement level environment.</param>
    /// <param name="executionOptions">Needed to allow menu entries.</param>
    /// <param name="sqlExecutionStep">SQL execution step to show progress, typically 3.</param>
    /// <param name="action">Command to execute.</param>
    /// <param name="parameters">Optional parameters passed as a comma separated list.</param>
    /// <param name="callSafeNameOverrule">Optional overrule of the name of the call.</param>
    public override (ActionResultStatus Status, ResultSet Data) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string action, ParameterList? parameters, string? callSafeNameOverrule = null)
    {
        ActionResultStatus status;
        ResultSet data;

        // Providers that are not yet opened, and any other action, go to the base implementation.
        if (IsOpened)
        {
            // Returns one row holding the mime type image/png, no bytes, and the picture URL from
            // UserInformation, which is null when no user information was set.
            if (action is "GetCurrentUserThumbnail")
            {
                var columns = new DatabaseColumnDefinitionCollection(3);
                // colIdx numbers the columns 0, 1 and 2 in the order they are added.
                var colIdx = 0;

                columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colIdx++, "mimeType", "string", "varchar2"));
                columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colIdx++, "bytes", "byte[]", "blob"));
                columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colIdx++, "pictureUrl", "string", "varchar2"));

                List<ISparseArray> rows =
                    [
                        new SparseArray(owner, executionOptions, 2)
                        {
                            "image/png",
                            null,
                            UserInformation?.PictureUrl
                        }
                    ];

                data = new(owner, executionOptions, Manager, columns, rows);
                status = ActionResultStatus.Succeeded;
            }
            else
            {
                (status, data) = base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
            }
        }
        else
        {
            (status, data) = base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
        }

        return (status, data);
    }

    protected override IEnumerable<NamedArray> GetDataForAddedApplicationTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection allFields, string? partitionCodeToQuery, QueryObject queryObject, ParameterList? parameters, HashSet<string>? selectFields)
    {
        // Partition validation runs for every table, including those passed on to the base, which
        // receives the unvalidated partition code.
        var validatedPartition = ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCodeToQuery, objectDefinition, queryObject, parameters, true);

        var additionalInfo = new AdditionalResultInformation();

        // Table names are compared case-insensitively; a table matching neither name goes to the
        // base.
        if (string.Equals(objectDefinition.TableName, aM, StringComparison.OrdinalIgnoreCase))
        {
            return GetDataForSearchTicketIncrementalTable(owner, executionOptions, sqlExecutionStep, objectDefinition,
                allFields,
                validatedPartition,
                parameters,
                additionalInfo);
        }

        if (string.Equals(objectDefinition.TableName, am, StringComparison.OrdinalIgnoreCase))
        {
            return GetDataForSearchStatisticsIncrementalTable(owner, executionOptions, objectDefinition,
                allFields,
                validatedPartition,
                parameters,
                additionalInfo);
        }

        return base.GetDataForAddedApplicationTables(owner, executionOptions, sqlExecutionStep, objectDefinition, allFields, partitionCodeToQuery, queryObject, parameters, selectFields);
    }

    /// <summary>
    /// Because the body contains yield break, this method is an iterator, so the exception is
    /// raised only when the caller starts enumerating, not at the call itself.
    /// </summary>
    private IEnumerable<NamedArray> GetDataForSearchStatisticsIncrementalTable(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection allFields, Partition partition, ParameterList? parameters, AdditionalResultInformation validatedAdditionalResultInfo)
    {
        throw new ValidationException(owner, executionOptions, "furfpr310", $"Execution on table '{objectDefinition.TableName}' not yet implemented.");

        yield break;
    }
}
