/*
 * Loads Exact Online system divisions page by page over REST, rolls them up into per-customer
 * summaries, resolves a customer code to its division codes, and merges the outcomes of several
 * sub-provider actions into one status. GetSystemDivisions2 follows each page's next-URL link,
 * retrying a failed page once with long-lived temporary cache settings, and keys the rows by
 * division code. SetSystemCustomers turns a list of division rows into the shared ConnectionsById
 * dictionary once, under customersLock. GetDivisionIdsForCustomer filters the shared
 * SystemDivisionRows, which must be set before it is called. AggregateSubProviderStatus either
 * returns one status or throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Exact.Web.Api;
using Exact.Web.Api.Models;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.OData;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;
using Newtonsoft.Json;
using LogLevel = Draritix.Basics.LoggingLevel;
using System.Net.Http;
using Discretion2;
using SystemDivision = Exact.Web.Api.Models.SystemDivision;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Exact Online Provider Class.
    /// </summary>
    public partial class ExactOnlineProvider :
        IConnectionDataProvider,
        DrabeDexProvider,
        IBasicProviderInfo,
        IDmlProvider,
        ISupportsOAuth,
        IDocumentManagement,
        IPreemptiveLoadSource,
        IFileManagementProvider,
        IFileManagementWebAddressProvider
    {
        /// <summary>
        /// Fetches all divisions in the Exact client for the given authorization code.
        /// </summary>
        private Dictionary<int, SystemDivision.Row> GetSystemDivisions2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string authorizationCode, CacheSettings cacheSettings, string dataContainerIdOverrule)
        {
            // Kept separate from the parameter because a failed page swaps in other settings here,
            // and those settings then stay in force for every later page of the same run.
            var localCacheSettings = cacheSettings;

            // First page URL, with the authorization code as a path segment; $expand pulls in the
            // five Class_0x navigation properties. Later pages come from the response's NextUrl.
            string relativeUri = @"/api/v1/" + authorizationCode + @"/system/Divisions?$expand=Class_01,Class_02,Class_03,Class_04,Class_05";
            // URI of the page whose rows are being processed; needed because relativeUri is
            // advanced to the next page before the rows are handled, and duplicate messages must
            // name the page they came from.
            string relativeUriThis = null;
            ParameterList parameters = null;
            QueryObject queryObject = null;
            // Zero-based page index, used only in logs and error hints. pageCountFresh and
            // pageCountFromCache feed the closing summary trace.
            int pageNumber = 0;
            int pageCountFresh = 0;
            int pageCountFromCache = 0;
            var result = new Dictionary<int, SystemDivision.Row>();

            // Ends when a page has no NextUrl (null or empty), or when a response carries no rows
            // or no data, which sets relativeUri to null.
            while (!string.IsNullOrEmpty(relativeUri))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieve system divisions page #{pageNumber:N0} from '{relativeUri}'.",
                    "itgeneor371",
                    LoggingLevel.Info,
                    userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                    dataContainerAlias: authorizationCode,
                    parameter1: pageNumber);

                SystemDivision.RootObject systemDivisions;

                try
                {
                    // First attempt with the caller's cache settings (or the settings a previous
                    // retry set); the statistics tell whether the page came from a cache.
                    systemDivisions = RestProvider.GetAndDeserializeJson<SystemDivision.RootObject>(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        relativeUri,
                        null,
                        queryObject,
                        authorizationCode,
                        localCacheSettings,
                        true,
                        false,
                        parameters,
                        out var executionStatistics,
                        "ExactOnlineREST.System.SystemDivisions",
                        dataContainerIdOverrule: dataContainerIdOverrule);

                    // A missing statistics object is counted as a fresh call, so the two counters
                    // always add up to the number of pages read.
                    if(executionStatistics!=null)
                    {
                        if (!executionStatistics.FromCache)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Retrieved page #{pageNumber:N0} of system divisions directly from Exact Online without using caches.",
                                "itgeneor547",
                                LoggingLevel.Info,
                                userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                                dataContainerAlias: authorizationCode,
                                parameter1: executionStatistics.FromDiskCache,
                                parameter2: executionStatistics.FromMemoryCache,
                                parameter3: pageNumber);

                            pageCountFresh++;
                        }
                        else
                        {
                            pageCountFromCache++;
                        }
                    }
                    else
                    {
                        pageCountFresh++;
                    }
                }
                catch (Exception e)
                {
                    // One retry per page: the settings are replaced by
                    // GetPreferredCacheSettingsForExactOnlineApiCalls and the same URL is
                    // requested again. If this also fails, the user-facing exception wraps the
                    // first failure, e, not the second.
                    try
                    {
                        localCacheSettings = GetPreferredCacheSettingsForExactOnlineApiCalls(owner, executionOptions);

                        systemDivisions = RestProvider.GetAndDeserializeJson<SystemDivision.RootObject>(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            relativeUri,
                            null,
                            queryObject,
                            authorizationCode,
                            localCacheSettings,
                            true,
                            false,
                            parameters,
                            out var executionStatisticsTry2,
                            "ExactOnlineREST.System.SystemDivisions",
                            dataContainerIdOverrule: dataContainerIdOverrule);

                        if (executionStatisticsTry2 != null)
                        {
                            if (!executionStatisticsTry2.FromCache)
                            {
                                // A fresh fetch on the second try is traced at Error level, unlike
                                // the Info level of the first attempt, so that retries stand out
                                // in logs.
                                LoggingLevel loggingLevel = LoggingLevel.Error;

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"On try 2 retrieved page #{pageNumber:N0} of system divisions directly from Exact Online without using caches.",
                                    "itgeneor548",
                                    loggingLevel,
                                    userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                                    dataContainerAlias: authorizationCode,
                                    parameter1: executionStatisticsTry2.FromDiskCache,
                                    parameter2: executionStatisticsTry2.FromMemoryCache,
                                    parameter3: pageNumber);

                                pageCountFresh++;
                            }
                            else
                            {
                                pageCountFromCache++;
                            }
                        }
                        else
                        {
                            pageCountFresh++;
                        }
                    }
                    catch (Exception)
                    {
                        ITranslator translator = (ITranslator)Helpers.Translations;

                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgeneor231",
                            translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor231_user_message"),
                            innerException: e);
                    }
                }

                string relativeUriNext;

                // Three outcomes: rows present (register them and move on), data object without
                // rows (stop), or no object at all (stop).
                if (systemDivisions?.Data?.Rows != null)
                {
                    relativeUriThis = relativeUri;
                    relativeUriNext = systemDivisions.Data.NextUrl;

                    // A next URL equal to the current one would loop forever on the same page, so
                    // it is treated as a system error.
                    if (relativeUriNext == relativeUri)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgeneor114",
                            $"Current download URL '{relativeUri}' and next download URL '{relativeUriNext}' can not be identical.");
                    }

                    relativeUri = relativeUriNext;

                    // Also attached to any row-level exception as the download count of the page.
                    var newCount = systemDivisions.Data.Rows.Count;

                    // The first page that has rows gets the "Found" message; later pages log how
                    // many are added on top of the running total.
                    if (!result.Any())
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found {newCount:N0} system divisions.",
                            "itgeneor732",
                            LoggingLevel.Info,
                            userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                            dataContainerAlias: authorizationCode,
                            parameter1: newCount,
                            parameter2: pageNumber);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Register {newCount:N0} additional system divisions on top of already found {result.Count:N0}.",
                            "itgeneor530",
                            LoggingLevel.Info,
                            userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                            dataContainerAlias: authorizationCode,
                            parameter1: newCount,
                            parameter2: pageNumber);
                    }

                    // Collects duplicate division codes on this page with their labels; it is
                    // reset for each page, so the error below reports one page only.
                    Dictionary<int, string> ignores = new Dictionary<int, string>(0);

                    foreach (var row in systemDivisions.Data.Rows)
                    {
                        try
                        {
                            // Every row needs a label; a missing one stops the whole load through
                            // the catch below.
                            if (string.IsNullOrEmpty(row.Label))
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgeneor802", "Label missing.");
                            }

                            // Trims the row object itself, so the stored row and any later user of
                            // it see the trimmed country.
                            if (!string.IsNullOrEmpty(row.Country))
                            {
                                row.Country = row.Country.Trim();
                            }

                            // Division code is the dictionary key. A code already seen on this or
                            // an earlier page is logged and collected, not stored. For example,
                            // code 12 on page 0 and again on page 1 keeps the page 0 row and makes
                            // page 1 fail below.
                            if (result.ContainsKey(row.Code))
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"The new system division with code '{row.Code}' and label '{row.Label}' from '{relativeUriThis}' is already included in the {result.Count:N0} so-far registered system divisions.",
                                    "itgeneor531",
                                    LoggingLevel.Failure,
                                    userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                                    dataContainerAlias: authorizationCode,
                                    parameter1: result.Count,
                                    parameter2: row.Code,
                                    parameter3: row.Label);

                                ignores.AddOrKeep(owner, executionOptions, row.Code, row.Label);
                            }
                            else
                            {
                                result.AddSafe(owner, executionOptions, row.Code, row);
                            }
                        }
                        catch (Exception exceptionInSystemDivision)
                        {
                            // The code, label and page row count are attached to the exception's
                            // Data before the bare throw rethrows it with its stack trace intact.
                            exceptionInSystemDivision.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-exact-get-system-divisions-division-code",
                                row.Code);

                            exceptionInSystemDivision.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-exact-get-system-divisions-division-label",
                                row.Label);

                            exceptionInSystemDivision.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-exact-get-system-divisions-download-count",
                                newCount);

                            throw;
                        }
                    }

                    // Raised only after the whole page has been scanned, so the message can list
                    // every duplicate label of the page (joined by newlines) together with the
                    // duplicate count, page number and page row count.
                    if (ignores.Any())
                    {
                        ITranslator translator = (ITranslator)Helpers.Translations;

                        throw new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgeneor062",
                            translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor062_user_message"),
                            StringifyFormat.FormatSafe(
                                translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor062_hint_par4"),
                                ignores.Count,
                                pageNumber,
                                newCount,
                                StringifyFormat.JoinNull("\n", ignores.Select(k => k.Value))));
                    }
                }
                else if (systemDivisions != null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No system division data rows were found.",
                        "itgeneor532",
                        LoggingLevel.Info,
                        userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                        dataContainerAlias: authorizationCode);

                    relativeUri = null;
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No system division data was found.",
                        "itgeneor533",
                        LoggingLevel.Info,
                        userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                        dataContainerAlias: authorizationCode);

                    relativeUri = null;
                }

                // Example: page 0 returns 60 rows with a NextUrl, page 1 returns 20 rows with
                // none; the loop ends with 80 entries, pageNumber 2, and fresh plus cached counts
                // of 2.
                pageNumber++;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieved all {result.Count:N0} system division using {pageCountFresh:N0} fresh API calls and {pageCountFromCache:N0} cached API calls.",
                "itgeneor790",
                LoggingLevel.Info,
                parameter1: result.Count);

            return result;
        }

        /// <summary>
        /// Settings used for the retry: the predefined up-to-366-days settings cloned as a
        /// temporary cache, merged with whether this data source is public.
        /// </summary>
        private CacheSettings GetPreferredCacheSettingsForExactOnlineApiCalls(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return PredefinedCacheSettings.AllUserEnabledMax366DaysSettings.ClonePredefinedAndMerge(
                owner,
                executionOptions,
                CacheType.Temporary,
                IsPublicDataSource);
        }

        /// <summary>
        /// Builds ConnectionsById once. The check is repeated inside customersLock so that a thread
        /// that waited on the lock does not build it a second time.
        /// </summary>
        private void SetSystemCustomers(GlobalState owner, ExecutionOptions executionOptions, List<SystemDivision.Row> systemDivisionsListByCode)
        {
            if (ConnectionsById == null)
            {
                lock (customersLock)
                {
                    if (ConnectionsById == null)
                    {
                        // Keyed by customer ID. Each customer's "first" fields come from the first
                        // row of that customer in the order of the given list.
                        var customerRowsInOrderByCode = new Dictionary<Guid, CustomerAdministration>(1);

                        foreach (var row in systemDivisionsListByCode)
                        {
                            if (!row.CustomerId.HasValue)
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgeneor851",
                                    "Missing customer ID on system division.");
                            }

                            // Only the first row of a customer creates its summary and fills name,
                            // code and first division; its counters start at zero and are raised
                            // by every row, including that first one.
                            if (!customerRowsInOrderByCode.TryGetValue(row.CustomerId.Value, out var custRow))
                            {
                                custRow = new CustomerAdministration
                                {
                                    Id = row.CustomerId.Value
                                };

                                custRow.Name = row.CustomerName;
                                custRow.Code = row.CustomerCode;
                                custRow.FirstDivisionNumber = row.Code;
                                custRow.FirstDivisionName = row.Description;
                                custRow.DivisionCount = 0;
                                custRow.TotalCount = 0;
                                custRow.InactiveCount = 0;
                                custRow.ActiveCount = 0;
                                custRow.ArchivedCount = 0;

                                customerRowsInOrderByCode.AddSafe(
                                    owner,
                                    executionOptions,
                                    row.CustomerId.Value,
                                    custRow);

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"The Exact Online company '{row.Label}' triggers registration of the Exact Online customer '{custRow.Summary}'.",
                                    "itgeneor534",
                                    LoggingLevel.Info,
                                    userName: GetUserInformation(owner, executionOptions)?.LogOnCode);
                            }

                            // Example for one customer: code 1 active and main, code 2 inactive,
                            // code 3 active gives DivisionCount 3, TotalCount 1, ActiveCount 2
                            // with FirstActive 1, InactiveCount 1 with FirstInactive 2.
                            custRow.DivisionCount++;

                            // TotalCount counts only rows marked as main division, not all
                            // divisions.
                            if (row.IsMainDivision)
                            {
                                custRow.TotalCount++;
                            }


                            // Status 0 is counted as inactive, 1 as active and 2 as archived; each
                            // bucket also records the code of the first division in list order
                            // that falls into it.
                            switch (row.Status)
                            {
                                case 0:
                                    if (!custRow.FirstInactive.HasValue)
                                    {
                                        custRow.FirstInactive = row.Code;
                                    }

                                    custRow.InactiveCount++;
                                    break;

                                case 1:
                                    if (!custRow.FirstActive.HasValue)
                                    {
                                        custRow.FirstActive = row.Code;
                                    }

                                    custRow.ActiveCount++;
                                    break;

                                case 2:
                                    if (!custRow.FirstArchived.HasValue)
                                    {
                                        custRow.FirstArchived = row.Code;
                                    }

                                    custRow.ArchivedCount++;
                                    break;

                                // Any other status aborts the build. Because ConnectionsById is
                                // assigned only after the loop, a failure leaves it null and the
                                // next call rebuilds from scratch.
                                default:
                                    throw new DraritixSystemException(owner, executionOptions, "itgeneor078", $"Unsupported division status {row.Status:N0}.");
                            }
                        }

                        // Assigned only once the dictionary is complete, so a reader that passes
                        // the unlocked null check never sees a half-built one.
                        ConnectionsById = customerRowsInOrderByCode;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found a total of {ConnectionsById.Count:N0} system customers.",
                            "itgeneor535",
                            LoggingLevel.Info,
                            userName: GetUserInformation(owner, executionOptions)?.LogOnCode,
                            parameter1: ConnectionsById.Count);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the codes of all divisions whose CustomerCode equals the given code, compared
        /// case-sensitively with string equality.
        /// </summary>
        private IEnumerable<int> GetDivisionIdsForCustomer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string customerCode)
        {
            // Needs SystemDivisionRows to be filled before the call.
            if (SystemDivisionRows == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor764",
                    "Could not find divisions.");
            }

            // The query is deferred: Any() below runs it once, and the caller runs it again
            // against whatever SystemDivisionRows holds when it enumerates.
            var divisions = SystemDivisionRows
                .Where(x => x.CustomerCode == customerCode)
                .Select(
                    y => y.Code);

            // No match clears SystemDivisionRows and calls GetSystemDivisions before throwing, so
            // the caller still gets a validation error for this code, and the effect of that call
            // is seen only by later calls.
            if (!divisions.Any())
            {
                SystemDivisionRows = null;

                // If there is no current "me" result, the null-conditional makes the division
                // argument passed below null.
                var systemDivisionsObject = Authenticator.CurrentMeResult;

                // Zero-minute maximum age, so this reload does not reuse cached division pages.
                var forcedCacheSettings = PredefinedCacheSettings.AllUserEnabledMax0MinuteSettings.ClonePredefinedAndMerge(
                    owner,
                    executionOptions,
                    CacheType.Temporary,
                    IsPublicDataSource);

                GetSystemDivisions(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    null,
                    systemDivisionsObject?.CurrentDivision.ToString(),
                    forcedCacheSettings);

                ITranslator translator = (ITranslator)Helpers.Translations;

                // The user message carries the unknown customer code, and the code is also passed
                // as a parameter.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgeneor382",
                    StringifyFormat.FormatSafe(
                        translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor382_user_message_par1"),
                        customerCode),
                    translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor382_hint"),
                    parameter1: customerCode);
            }

            return divisions;
        }
        /// <summary>
        /// Reduces the results of one action run against several sub-providers to a single status,
        /// or throws. Item4 holds a result's exception, Item2 its status and Item1 the label used
        /// in the mismatch message.
        /// </summary>
        private ActionResultStatus AggregateSubProviderStatus(GlobalState owner, ExecutionOptions executionOptions, List<SubProviderResult> subProviderResults)
        {
            // Every non-null exception is gathered; any one of them makes the method fail,
            // whatever the statuses say.
            Exception[] exceptions = subProviderResults.Select(aa => aa.Item4)
                   .WhereNotNull()
                   .ToArray();

            if (exceptions.Length > 0)
            {
                Exception firstException = exceptions[0];

                // If all exceptions are validation exceptions with the first one's message code,
                // only that first exception is thrown, rather than the same user error once per
                // sub-provider.
                if (firstException is ValidationException fvex)
                {
                    if (
                        exceptions.Skip(1)
                            .All(
                                ac =>
                                {
                                    return
                                        ac is ValidationException e
                                        && e.MessageCode == fvex.MessageCode;
                                }))
                    {
                        // All exceptions equal.
                        throw firstException;
                    }
                }

                // Mixed or non-validation exceptions are all passed to
                // ErrorConstants.ThrowOneOrMoreExceptions.
                ErrorConstants.ThrowOneOrMoreExceptions(
                    owner,
                    executionOptions,
                    exceptions);
            }

            // Distinct statuses; one value shared by all sub-providers is returned as is.
            var resultStatuses = subProviderResults
                .Select(af => af.Item2)
                .Distinct()
                .ToList();

            // Only an empty result list gives zero statuses.
            if (resultStatuses.Count == 0)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor010",
                    "Can not determine ultimate status of action executed on sub providers.");
            }

            if (resultStatuses.Count == 1)
            {
                return resultStatuses[0];
            }

            // With several distinct statuses, Successful is dropped. Example: Successful from one
            // sub-provider and one other status from the rest returns that other status.
            var nonExceptions = resultStatuses
                .Where(ag => ag != ActionResultStatus.Successful)
                .ToList();

            if (nonExceptions.Count == 0)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor011",
                    "Can not determine ultimate status of action executed on sub providers.");
            }

            // Exactly one remaining non-successful status wins; two or more different ones cannot
            // be reconciled.
            if (nonExceptions.Count == 1)
            {
                return nonExceptions[0];
            }

            // Lists each distinct "label: status" pair, comma-separated, so the error shows which
            // sub-provider ended how.
            string nonEmptyURNsExceptions =
                StringifyFormat.JoinNull(
                    ", ",
                    subProviderResults
                        .Select(ah => $"{ah.Item1}: {ah.Item2}")
                        .Distinct());

            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor882",
                "The sub providers report different end statuses: " + nonEmptyURNsExceptions + ".");
        }
    }
}
