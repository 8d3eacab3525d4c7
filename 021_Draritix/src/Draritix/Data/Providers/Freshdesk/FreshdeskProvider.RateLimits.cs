/*
 * Tunes and enforces Freshdesk API rate limiting, and loads the account context after a connection
 * opens. After opening, the provider reads the helpdesk settings and the account details. It then
 * takes a request budget from the response headers and resizes the global slot limiter and four
 * endpoint partition limiters (ticket create, ticket update, ticket list, contact list) from that
 * budget and the account tier. After each request, the credits reported in the response headers
 * are charged against the global limiter and, for ticket and contact resources, against the
 * matching partition limiter, with a fixed extra pause when remaining capacity runs low. Paged
 * reads fetch and parse one page per call and tag any failure with request context, while a
 * throttled response is either waited out using a numeric Retry-After with jitter or turned into a
 * validation error.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NSwag;

using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.Freshdesk;

public partial class FreshdeskProvider : JsonProviderFromHttpBase
    , IFileManagementProvider
{
    /// <summary>
    /// Charges a completed request against the limiters using the credit count reported in the
    /// response headers, then returns whatever the base delay logic returns. When that header
    /// yields no value, nothing is charged here and only the base logic runs.
    /// </summary>
    protected override double DelayAfterRequestWhenRequired(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        SqlExecutionStep            sqlExecutionStep,
        string                      url,
        string                      partitionCode,
        ObjectDefinition            objectDefinition,
        ExecutionStatistics?        executionStatistics)
    {
        // Statistics may be null, in which case null headers are passed to the parser.
        long? newUsage =
            HttpHelperExtended.GetHeaderLong(
                owner,
                executionOptions,
                executionStatistics?.Headers,
                RateLimitUsedHeader);

        if (newUsage.HasValue)
        {
            // Stays null for resources outside the ticket and contact groups, so those requests
            // are only charged against the global limiter.
            Partition?              partition;

            // A null object definition gives a null table name and falls to the default case.
            switch (objectDefinition
                        ?.TableName)
            {
                case RecentTicketsResource:
                case SearchTicketsResource:
                case TicketAttachmentsByIdResource:
                case TicketByIdResource:
                case TicketCcEmailsByIdResource:
                case TicketToEmailsByIdResource:
                case TicketConversationsAttachmentsByIdResource:
                case TicketConversationsBccEmailsByIdResource:
                case TicketConversationsByIdResource:
                case TicketConversationsCcEmailsByIdResource:
                case TicketConversationsToEmailsByIdResource:
                case TicketFwdEmailsByIdResource:
                case TicketReplyCcEmailsByIdResource:
                case TicketTagsByIdResource:
                case TicketsResource:
                case IncrementalTicketsResource:
                    // Every ticket-related resource, including attachments, conversations and
                    // e-mail sub-lists, shares the single ticket list partition.
                    partition = GetEndPointTicketListPartition(
                        owner,
                        executionOptions
                    );

                    break;

                case ContactOtherEmailsByIdResource:
                case ContactByIdResource:
                case ContactOtherCompaniesByIdResource:
                case ContactTagsByIdResource:
                case ContactsResource:
                    // Contact resources, including other e-mails, companies and tags, share the
                    // contact list partition.
                    partition = GetEndPointContactListPartition(
                        owner,
                        executionOptions
                    );

                    break;

                default:
                    partition =
                        null;

                    break;
            }

            // One timestamp is taken for all slot registrations below, so the extra credits of
            // this request are all recorded at the same moment.
            var requestTime =
                DateTime.UtcNow;

            SafePageSize(
                owner,
                executionOptions,
                executionStatistics?.Headers
            );

            // Remaining capacity from the headers. When it is null, the low-capacity comparison
            // further down is false under C# lifted comparison rules, and no extra pause happens.
            long? usageRemaining =
                RemainingRequestRatio(
                    owner,
                    executionOptions,
                    executionStatistics?.Headers
                );

            if (partition != null)
            {
                // Gets the partition's limiter, adding it if needed. If the partition limiter
                // collection itself is null, no partition-specific waiting or charging happens.
                var sl =
                    PartitionSlotbasedRateLimits
                        ?.GetOrAddPartition(
                            owner,
                            executionOptions,
                            partition
                        );

                if (sl != null)
                {
                    // Waits first if the partition is already saturated, before more credits are
                    // charged to it, and logs when it does delay.
                    sl.DelayWhenNecessary(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        partitionCode,
                        true, // Log when delayed.
                        url
                    );

                    // Registers newUsage minus one slot uses. For example, a reported usage of 3
                    // runs for i = 1 and 2 and adds two uses at requestTime, while a usage of 1 or
                    // less adds none.
                    for (int i = 1; i < newUsage; i++)
                    {
                        sl.RegisterSlotUse(
                            owner,
                            executionOptions,
                            requestTime
                        );
                    }

                    // Pauses when remaining capacity is at or below the smaller of the partition's
                    // slots per period (60 when that is unknown) and five times this request's
                    // cost. With 400 slots and a cost of 3, the threshold is min(400, 15) = 15
                    // remaining requests.
                    if (usageRemaining <= Math.Min(sl.NumberOfSlotsInPeriod ?? 60, newUsage.Value * 5))
                    {
                        // Evaluates to 15000, so the pause always lasts 15 seconds.
                        long sleepTimeMs =
                            Math.Max(10000, 15000);

                        // The pause is traced with the partition code and the table name, so the
                        // log shows which partition and resource triggered it.
                        ThreadUtility.Sleep(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            (double)sleepTimeMs,
                            "itgenfpr206",
                            "minutely rate limit freshdesk api",
                            partition.Code,
                            objectDefinition?.TableName
                        );
                    }
                }
            }

            // The global limiter is charged newUsage minus two further uses, one fewer than the
            // partition. A usage of 3 adds one use, and a usage of 2 or less adds none.
            if (SlotbasedRateLimit != null)
            {
                for (int i = 2; i < newUsage; i++)
                {
                    SlotbasedRateLimit.RegisterSlotUse(
                        owner,
                        executionOptions,
                        requestTime
                    );
                }
            }
        }

        // The base logic runs in every case, whether or not credits were charged above.
        return base.DelayAfterRequestWhenRequired(
            owner,
            executionOptions,
            sqlExecutionStep,
            url,
            partitionCode,
            objectDefinition,
            executionStatistics
        );
    }
    
    /// <summary>
    /// Runs after the connection opens. After the base handling, it sets the data container ID,
    /// loads the helpdesk settings and the account, sizes the rate limiters from the response
    /// headers, and records language and user information. A null settings result ends in an
    /// authentication exception, so a successful open always leaves HelpdeskConnection set.
    /// </summary>
    protected override void OnAfterOpenInternal(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        string                  context)
    {
        base.OnAfterOpenInternal(
            owner,
            executionOptions,
            sqlExecutionStep,
            context
        );

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve post login info on Freshdesk provider.",
            "itgenfpr145",
            LoggingLevel.Info
        );

        // The ID comes from ApiBaseUrl, and the delegate throws the fpr183 system exception when
        // that is null.
        SetDataContainerId(
            owner,
            executionOptions,
            () =>
                ApiBaseUrl
                ?? throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenfpr183",
                    "Could not determine data container ID."
                )
        );

        // No parameters or query object apply to the two setup calls.
        ParameterList?                  parameters =
            null;

        QueryObject?                    queryObject =
            null;

        const CacheType cacheType =
            CacheType.Temporary;

        // Both setup calls use the all-user-disabled predefined cache settings, cloned as a
        // temporary cache and marked with whether the source is public.
        var cacheSettings =
            PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
                owner,
                executionOptions,
                cacheType,
                isPublicData: IsPublicDataSource
            );

        // Declared without a value. Every catch path below either throws or, for the account,
        // assigns null, so both are definitely assigned after the try blocks.
        Helpdesk?                               helpdeskConfiguration;
        ExecutionStatistics?                    executionStatisticsSettings;

        // Any failure while loading the helpdesk settings, whatever its type, is wrapped in a
        // validation exception with a translated user message and the original as inner exception.
        try
        {
            helpdeskConfiguration =
                GetAndDeserializeJson<Helpdesk>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "settings/helpdesk",
                    null,
                    queryObject,
                    null,
                    cacheSettings,
                    true,
                    false,
                    parameters,
                    out executionStatisticsSettings,
                    "Settings");
        }
        catch (Exception e)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenfpr045",
                Translations.GetTranslationOfKey(
                    owner, executionOptions, "fenladex_sql_fpr045_user_message"
                ),
                innerException: e
            );
        }

        Errors.Account?                         account;

        // The account call is allowed to be refused: a Forbidden answer leaves account null and
        // setup continues with the settings only. Any other failure aborts with a validation
        // exception.
        try
        {
            account =
                GetAndDeserializeJson<Errors.Account>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "account",
                    null,
                    queryObject,
                    null,
                    cacheSettings,
                    true,
                    false,
                    parameters,
                    out executionStatisticsSettings,
                    "Account");
        }
        catch (DraritixHttpException hx1)
        {
            // Execution-option data for the failed call is completed before its HTTP error is
            // examined or rewrapped.
            DraritixTrace.CompleteExecutionOptionData(
                owner,
                executionOptions,
                hx1.GetNoExecutionOptionsHandlerId(),
                false
            );

            // Transport failures are translated first, so the status checked below is that of the
            // translated exception, which may itself be null.
            DraritixHttpException?                 ix =
                HttpHelper.TryTranslateTransportFailure(
                    owner,
                    executionOptions,
                    hx1);

            // Only Forbidden after translation is tolerated; a null translation or any other
            // status goes to the else branch and throws.
            if (ix?.StatusCode == HttpStatusCode.Forbidden)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The user has not access to the Freshdesk Account API.",
                    "itgenfpr208",
                    LoggingLevel.Warning
                );

                account =
                    null;
            }
            else
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenfpr205",
                    Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_fpr205_user_message"
                    ),
                    innerException: hx1
                );
            }
        }
        catch (Exception e) when (e.InnerException is DraritixHttpException
                                      {
                                          StatusCode: HttpStatusCode.Forbidden
                                      })
        {
            // Covers a Forbidden HTTP error that arrives wrapped as the inner exception of some
            // other exception type; it is treated like a direct Forbidden.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "The user has not access to the Freshdesk Account API.",
                "itgenfpr209",
                LoggingLevel.Warning
            );

            account =
                null;
        }
        catch (Exception e)
        {
            // Any other account failure reuses the fpr205 user message under its own trace code,
            // fpr210.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenfpr210",
                Translations.GetTranslationOfKey(
                    owner, executionOptions, "fenladex_sql_fpr205_user_message"
                ),
                innerException: e
            );
        }

        // A settings object that is null without any exception skips all setup below and reaches
        // the authentication exception at the end.
        if (helpdeskConfiguration != null)
        {
            // Both setup calls write the same out variable, so after a successful account call
            // these are the account response headers. Without headers, no limiter is resized.
            long? usageRemaining =
                executionStatisticsSettings?.Headers == null
                    ? (long?)null
                    : SafePageSize(
                        owner,
                        executionOptions,
                        executionStatisticsSettings.Headers);

            if (usageRemaining.HasValue)
            {
                // The global limiter gets the whole budget as both its lower and upper size.
                SlotbasedRateLimit
                    ?.Resize(
                        owner,
                        executionOptions,
                        usageRemaining.Value,
                        usageRemaining.Value
                    );

                int? perPeriodSplitCreate;
                int? perPeriodSplitUpdate;
                int? perPeriodSplitListing;
                int? perPeriodSplitUser;

                // Budgets of 1000 and up are split by range. Smaller budgets are recognised only
                // at exactly 100, 200, 400 and 700. Any other value leaves all four splits null,
                // so the partition limiters keep their current size.
                if (usageRemaining >= 2000)
                {
                    perPeriodSplitCreate =
                        perPeriodSplitUpdate =
                            800;

                    perPeriodSplitListing =
                        perPeriodSplitUser =
                            400;
                }
                else if (usageRemaining >= 1000)
                {
                    perPeriodSplitCreate =
                        perPeriodSplitUpdate =
                            400;

                    perPeriodSplitListing =
                        perPeriodSplitUser =
                            300;
                }
                else
                {
                    // For example, a budget of 400 gives ticket create and update 160 each, and
                    // ticket listing and contacts 100 each.
                    switch (usageRemaining)
                    {
                        case 100:
                            perPeriodSplitCreate =
                                perPeriodSplitUpdate =
                                    40;

                            perPeriodSplitListing =
                                perPeriodSplitUser =
                                    50;

                            break;

                        case 200:

                            // At a budget of 200, a missing account or the Growth tier gets 20 for
                            // listing and contacts, and other tiers get 60. Create and update get
                            // 80 either way.
                            if (account == null
                                || account.TierType == "Growth")
                            {
                                perPeriodSplitCreate =
                                    perPeriodSplitUpdate =
                                        80;

                                perPeriodSplitListing =
                                    perPeriodSplitUser =
                                        20;
                            }
                            else
                            {
                                perPeriodSplitCreate =
                                    perPeriodSplitUpdate =
                                        80;

                                perPeriodSplitListing =
                                    perPeriodSplitUser =
                                        60;
                            }

                            break;

                        case 400:
                            perPeriodSplitCreate =
                                perPeriodSplitUpdate =
                                    160;

                            perPeriodSplitListing =
                                perPeriodSplitUser =
                                    100;

                            break;

                        case 700:
                            perPeriodSplitCreate =
                                perPeriodSplitUpdate =
                                    280;

                            perPeriodSplitListing =
                                perPeriodSplitUser =
                                    200;

                            break;

                        default:
                            perPeriodSplitCreate =
                                perPeriodSplitUpdate =
                                    perPeriodSplitListing =
                                        perPeriodSplitUser =
                                            (int?)null;

                            break;
                    }
                }

                // Each partition limiter ranges from five below its split up to the split, with
                // the minimum floored at 1. A create split of 800 becomes 795 to 800.
                if (perPeriodSplitCreate.HasValue)
                {
                    ResizePartitionRateLimit(
                        owner,
                        executionOptions,
                        Math.Max(perPeriodSplitCreate.Value - 5, 1),
                        perPeriodSplitCreate.Value,
                        GetEndPointTicketCreatePartition(owner, executionOptions));
                }

                // Ticket updates have their own partition, sized separately from creates even
                // though both splits are always equal here.
                if (perPeriodSplitUpdate.HasValue)
                {
                    ResizePartitionRateLimit(
                        owner,
                        executionOptions,
                        Math.Max(perPeriodSplitUpdate.Value - 5, 1),
                        perPeriodSplitUpdate.Value,
                        GetEndPointTicketUpdatePartition(owner, executionOptions));
                }

                // The listing split sizes the ticket list partition and the user split sizes the
                // contact list partition. These are the same partitions charged after each request
                // in DelayAfterRequestWhenRequired.
                if (perPeriodSplitListing.HasValue)
                {
                    ResizePartitionRateLimit(
                        owner,
                        executionOptions,
                        Math.Max(perPeriodSplitListing.Value - 5, 1),
                        perPeriodSplitListing.Value,
                        GetEndPointTicketListPartition(owner, executionOptions));
                }

                if (perPeriodSplitUser.HasValue)
                {
                    ResizePartitionRateLimit(
                        owner,
                        executionOptions,
                        Math.Max(perPeriodSplitUser.Value - 5, 1),
                        perPeriodSplitUser.Value,
                        GetEndPointContactListPartition(owner, executionOptions));
                }
            }

            // The settings and account are stored only after the limiters are sized.
            // AccountDetails is null when the account API was refused.
            HelpdeskConnection =
                helpdeskConfiguration;

            AccountDetails =
                account;

            // Language is the first two characters of the primary language, so pt-BR gives pt. A
            // null value or one shorter than two characters falls back to en.
            SetUserLanguageCode(
                owner,
                executionOptions,
                helpdeskConfiguration.PrimaryLanguage == null
                || helpdeskConfiguration.PrimaryLanguage.Length < 2
                    ? "en"
                    : helpdeskConfiguration.PrimaryLanguage
                        .Substring(0, 2)
            );

            string? emailAddressLogon =
                null;

            // A non-empty account contact e-mail becomes the log-on code. Otherwise the existing
            // log-on code is used, and if that is empty too, the text unknown is used for the user
            // information only, without changing the log-on code.
            if (!string.IsNullOrEmpty(account?.ContactPerson?.Email))
            {
                emailAddressLogon =
                    account.ContactPerson.Email;

                SetUserLogOnCode(
                    owner,
                    executionOptions,
                    emailAddressLogon
                );
            }
            else
            {
                if (string.IsNullOrEmpty(emailAddressLogon))
                {
                    emailAddressLogon =
                        GetUserLogOnCode(
                            owner,
                            executionOptions
                        );
                }

                if (string.IsNullOrEmpty(emailAddressLogon))
                {
                    emailAddressLogon =
                        "unknown";
                }
            }

            // Only account-derived fields are filled. EmailAddress takes the contact e-mail
            // directly, so it is null rather than unknown when there is no account, and
            // interpolation turns a missing organisation ID into empty text for CompanyId.
            SetUserInformation(
                owner,
                executionOptions,
                new UserInformation(
                    owner,
                    executionOptions,
                    account?.ContactPerson?.FullName,
                    emailAddressLogon,
                    GetUserLanguageCode(
                        owner,
                        executionOptions
                    )
                )
                {
                    CompanyName =
                        account?.AccountName,
                    CognitoUserId =
                        null,
                    CompanyAddressLine1 =
                        account?.Address?.Street,
                    CompanyAddressLine2 =
                        null,
                    CompanyAddressLine3 =
                        null,
                    CompanyBic =
                        null,
                    CompanyCity =
                        account?.Address?.City,
                    CompanyCoCNumber =
                        null,
                    CompanyCountry =
                        account?.Address?.Country,
                    CompanyCurrencyCode =
                        null,
                    CompanyDateEstablished =
                        null,
                    CompanyEmailAddress =
                        null,
                    CompanyFullTimeEmployees =
                        null,
                    CompanyGlnNumber =
                        null,
                    CompanyIban =
                        null,
                    CompanyId =
                        $"{account?.OrganisationId}",
                    CompanyLegalForm =
                        null,
                    CompanyPaypalIdentifier =
                        null,
                    CompanyPhone =
                        null,
                    CompanyPostalCode =
                        account?.Address?.PostalCode,
                    CompanyRsinNumber =
                        null,
                    CompanySiretNumber =
                        null,
                    CompanyState =
                        account?.Address?.State,
                    CompanyTradenames =
                        null,
                    CompanyVatNumber =
                        null,
                    CompanyWageTaxNumber =
                        null,
                    CompanyWebSite =
                        account?.AccountDomain,
                    EmailAddress =
                        account?.ContactPerson?.Email,
                    FirstName =
                        account?.ContactPerson?.FirstName,
                    LastName =
                        account?.ContactPerson?.LastName,
                    LinkedIn =
                        null,
                    MobileNumber =
                        null,
                    Nationality =
                        null,
                    PhoneNumber =
                        null,
                    PictureUrl =
                        null,
                    Skype =
                        null,
                    Title =
                        null,
                    Twitter =
                        null,
                    WebSite =
                        null
                }
            );

            // Logs the container ID, the budget and the tier, with account details as structured
            // parameters; every access is null-conditional because the account may be missing.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Freshdesk data container ID is '{DataContainerId}'"
                + $", regular rate limit is {usageRemaining:N0}"
                + $" calls per second for tier {account?.TierType}.",
                "itgenfpr147",
                LoggingLevel.Info,
                null,
                null,
                null,
                usageRemaining,
                parameter1: account?.Timezone,
                parameter2: account?.DataCenter,
                parameter3: account?.AccountName,
                parameter4: account?.AgentStatistics?.All,
                parameter5: account?.OrganisationName,
                parameter6: account?.TierType,
                parameter7:
                $"{account?.Address?.City} ({account?.Address?.Country})",
                parameter8: account?.ContactPerson?.Email,
                parameter9: account?.ContactPerson?.FullName
            );
        }
        else
        {
            // Reached only when the settings call returned null without throwing.
            throw CreateAuthenticationException(
                owner,
                executionOptions,
                sqlExecutionStep,
                "itgenfpr002",
                null, null, null, null, null, null
            );
        }
    }

    /// <summary>
    /// Replaces the limiter of one endpoint partition with a new one sized to the given range,
    /// keeping the old limiter's code, period length and label. A null minimum, a null limiter
    /// collection or a null lookup result leaves everything unchanged. OnAfterOpenInternal calls it
    /// once for each split that has a value.
    /// </summary>
    private void ResizePartitionRateLimit(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        long?                   perMinutePartitionMinLimit,
        long?                   perMinutePartitionMaxLimit,
        Partition               endpointPartition)
    {
        if (perMinutePartitionMinLimit != null)
        {
            // The existing or newly added limiter supplies the code, period and label for its
            // replacement.
            var sl =
                PartitionSlotbasedRateLimits
                    ?.GetOrAddPartition(
                        owner,
                        executionOptions,
                        endpointPartition
                    );

            if (sl != null)
            {
                // The period duration is passed for both duration arguments, so the new limiter
                // differs from the source only in its slot range.
                PartitionSlotbasedRateLimits[endpointPartition.Code] =
                    new SlotbasedRateLimit(
                        owner,
                        executionOptions,
                        SlotbasedRateLimitType.Partition,
                        sl.Code,
                        sl.DurationPeriodMs,
                        sl.DurationPeriodMs,
                        perMinutePartitionMinLimit,
                        perMinutePartitionMaxLimit,
                        sl.Label
                    );
            }
        }
    }

    /// <summary>
    /// Resource key of the message used when the credentials are invalid.
    /// </summary>
    protected override string GetInvalidPasswordMessage()
        => "fenladex_incorrect_user_pwd";

    /// <summary>
    /// Retrieves the text from the service response and adds the data to a collection.
    /// </summary>
    /// <returns>True to continue processing other pages.</returns>
    protected override (bool, string)
        GetAndReadTextFromServiceResponse(
            GlobalState                              owner,
            ExecutionOptions                         executionOptions,
            SqlExecutionStep                         sqlExecutionStep,
            List<NamedArray>                         rows,
            string?                                  basePath,
            List<JsonWalkInfo>                       allFieldTypes,
            string                                   url,
            string?                                  partitionCode,
            ObjectDefinition                         objectDefinition,
            JsonDatabaseColumnDefinitionCollection   fields,
            QueryObject?                             queryObject,
            ParameterList?                           parameters,
            ref int                                  pagesRetrieved,
            ref long                                 rowsRetrieved,
            AdditionalResultInformation              additionalInfo,
            string?                                  callSafeNameOverrule,
            bool                                     allowRetry,
            bool                                     preventRetryOnAuthenticationFailure,
            HashSet<string>?                         selectFields,
            out ExecutionStatistics?                 executionStatistics,
            out ODataErrorProcessingInstructions?    oDataErrorProcessingInstructions,
            NamedArrayPool                           namedArrayPool)
    {
        var httpConfig =
            HttpWorkerConfig;

        try
        {
            try
            {
                // Start time for the page timing logged below. It covers only the fetch, not the
                // row parsing.
                var queryTime =
                    DateTime.UtcNow;

                // Cache settings come from the execution options, unlike the fixed settings used
                // during opening.
                var cacheSettings =
                    httpConfig.GetCacheSettingsFromExecutionOptions(
                        owner,
                        executionOptions,
                        IsPublicDataSource
                    );

                // Fetches one page as application/json with the caller's retry and
                // authentication-retry flags, filling the statistics and OData error outputs.
                var rootValue =
                    GetAndDeserializeJsonPlace(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        url,
                        parameters,
                        out executionStatistics,
                        out oDataErrorProcessingInstructions,
                        objectDefinition,
                        queryObject,
                        partitionCode,
                        cacheSettings,
                        allowRetry,
                        preventRetryOnAuthenticationFailure,
                        "application/json",
                        callSafeNameOverrule);

                // Counted as soon as the fetch returns, even when the body turns out to be empty.
                pagesRetrieved++;

                var elapsedTimeMs =
                    (DateTime.UtcNow - queryTime)
                    .TotalMilliseconds;

                // Two log variants: without a partition code, the message leaves out the
                // partition.
                if (string.IsNullOrEmpty(partitionCode))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved page {pagesRetrieved:N0}"
                        + $" in {elapsedTimeMs:N0} ms"
                        + $" using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}'"
                        + $" of '{objectDefinition?.CallSafeName}'.",
                        "itgenfpr036",
                        LoggingLevel.Info,
                        null,
                        null,
                        elapsedTimeMs,
                        pagesRetrieved
                    );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved page {pagesRetrieved:N0}"
                        + $" of partition '{partitionCode}'"
                        + $" in {elapsedTimeMs:N0} ms"
                        + $" using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}'"
                        + $" of '{objectDefinition?.CallSafeName}'.",
                        "itgenfpr037",
                        LoggingLevel.Info,
                        null,
                        null,
                        elapsedTimeMs,
                        pagesRetrieved
                    );
                }

                (bool pbContinue, string? pbRawJson) =
                    rootValue == null
                        ? (false, null)
                        : ReadDataFromJsonToken(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            rootValue,
                            executionStatistics,
                            basePath,
                            allFieldTypes,
                            rows,
                            objectDefinition,
                            fields,
                            queryObject,
                            parameters,
                            ref rowsRetrieved,
                            additionalInfo,
                            url,
                            partitionCode ?? "DEFAULT",
                            selectFields,
                            callSafeNameOverrule,
                            namedArrayPool);

                // By this point, a null root has produced (false, null), which tells the caller to
                // stop paging. Rows were read with the partition code DEFAULT when none was given.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Total number of retrieved rows is {rowsRetrieved:N0}"
                    + $" in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}'"
                    + $", total bytes {executionStatistics?.RetrievedBytes:N0}.",
                    "itgenfpr038",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    rowsRetrieved
                );

                // The first value tells the caller whether to continue with further pages; the
                // second is the raw JSON, if any, from the row reader.
                return (pbContinue, pbRawJson);
            }
            catch (DraritixHttpException ie)
            {
                // HTTP failures have their execution-option data completed before being rethrown
                // unchanged to the outer handler.
                DraritixTrace.CompleteExecutionOptionData(
                    owner,
                    executionOptions,
                    ie.GetNoExecutionOptionsHandlerId(),
                    false
                );

                throw;
            }
        }
        catch (Exception e)
        {
            // Every failure, HTTP or not, is tagged with the base path, URL and call-safe name
            // override under fixed keys, then with natural-key and partition details. It is
            // rethrown with its original stack trace.
            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-freshdesk-get-and-read-data-from-service-response-base-path",
                basePath,
                logFindingAsError: false
            );
            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-freshdesk-get-and-read-data-from-service-response-url",
                url,
                logFindingAsError: false
            );
            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-freshdesk-get-and-read-data-from-service-response-call-safe-name-overrule",
                callSafeNameOverrule,
                logFindingAsError: false
            );

            // Natural-key and partition details are derived from the partition code, object
            // definition, query and parameters of this page request.
            AddNaturalKeyToException(
                owner,
                executionOptions,
                e,
                partitionCode,
                objectDefinition,
                queryObject,
                parameters
            );

            AddPartitionPropertiesToException(
                owner,
                executionOptions,
                sqlExecutionStep,
                e,
                partitionCode,
                objectDefinition,
                queryObject,
                parameters
            );

            throw;
        }
    }

    /// <summary>
    /// Returns a whole number from 0 to 29. Random.Shared can be used from several threads, so
    /// concurrent throttled requests each draw their own value.
    /// </summary>
    private static int RandomJitterSeconds()
        => Random.Shared.Next(0, 30);

    /// <summary>
    /// Handles a throttled response from its headers before the base checks run. A numeric
    /// Retry-After is waited out and processing continues; a missing or non-numeric value ends in a
    /// validation exception. With no headers at all, only the base logic runs.
    /// </summary>
    protected override void RaiseWhenOutOfHardApiUseLimits(
        GlobalState                     owner,
        ExecutionOptions                executionOptions,
        SqlExecutionStep                sqlExecutionStep,
        string                          partitionCode,
        RateLimitInfo?                  rateLimitInfo,
        string?                         payload,
        ObjectDefinition                objectDefinition,
        Dictionary<string, string>?     headers)
    {
        // Without headers there is no Retry-After to inspect, so control goes straight to the base
        // logic.
        if (headers != null)
        {
            // The fully qualified name is used only to label the wait or the error, and is null
            // when there is no object definition.
            var partitionCallSafeName
                = objectDefinition
                    ?.GetFullQualifiedName(
                        owner,
                        executionOptions,
                        sqlExecutionStep
                    );

            // Retry-After is read as whole seconds, so an HTTP-date value or a missing header
            // fails to parse and leaves null. A value of 60 becomes 61 plus jitter, that is 61 to
            // 90 seconds.
            int? retryAfterSeconds
                = headers.TryGetValue(HeaderNames.RetryAfter, out var retryAfterString)
                  && int.TryParse(retryAfterString, out var retryAfterSecondCandidate)
                    ? retryAfterSecondCandidate
                      + 1
                      + RandomJitterSeconds()
                    : null;

            if (retryAfterSeconds != null)
            {
                // requestCount counts these waits and is passed to the sleep trace.
                requestCount++;

                // The wait length is converted from seconds to milliseconds.
                ThreadUtility.Sleep(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    retryAfterSeconds.Value * 1000,
                    "itgenfpr187",
                    "retry on 429 freshdesk api",
                    partitionCode,
                    partitionCallSafeName,
                    requestCount);
            }
            else
            {
                // Without a usable Retry-After there is no wait time to honour, so the throttle is
                // reported to the user with a translated message and hint.
                var hint =
                    retryAfterSeconds != null
                        ? Translations
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_freshdesk_fpr029_hint_par1"
                            )
                            .FormatSafe(retryAfterSeconds)
                        : Translations
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_freshdesk_fpr029_hint"
                            );

                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenfpr029",
                    errorMessage:
                        Translations
                            .GetTranslationOfKey(
                                owner, executionOptions, "fenladex_freshdesk_fpr029_msg"
                            ),
                    kindRequest: hint,
                    partitionCode: partitionCode,
                    tableName: partitionCallSafeName
                );
            }
        }

        // Reached after a Retry-After wait or when headers are null; the base checks still run in
        // both cases.
        base.RaiseWhenOutOfHardApiUseLimits(
            owner,
            executionOptions,
            sqlExecutionStep,
            partitionCode,
            rateLimitInfo,
            payload,
            objectDefinition,
            headers
        );
    }
}
