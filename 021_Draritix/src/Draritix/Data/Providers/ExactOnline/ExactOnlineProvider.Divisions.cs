/*
 * Retrieves the Exact Online system division list page by page into a dictionary keyed by division
 * code, finds the divisions related to the current one, folds per-division action results into one
 * status, and resets connection state on close. GetSystemDivisions follows each page's NextUrl
 * until none is given. It retries a failing page once with temporary cache settings and refuses
 * missing labels or duplicate codes. GetRelatedDivisionsOfCurrent reads the SystemDivisions
 * property and, when nothing matches, clears it and issues a new retrieval before failing. The two
 * status helpers first rethrow any collected exceptions, then reduce the outcomes to Successful or
 * Incapable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Newtonsoft.Json.Linq;
using StringifyFormat = Draritix.Basics.StringifyFormat;
using UserInformation=Draritix.Basics.UserInformation;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    ///  Implements the Exact Online provider.
    /// </summary>
    public partial class ExactOnlineProvider
    :
        IConnectionDataProvider,
        ISupportsOAuth,
        IDocumentManagement
    {
        /// <summary>
        /// Returns every division row reached by paging, keyed by its numeric Code. The loop runs
        /// while uriPath is non-empty. Each page either moves uriPath to the page's NextUrl or sets
        /// it to null when the response or its row list is missing, so an empty result gives an
        /// empty dictionary rather than an error. A row error, a duplicate code or a second failed
        /// fetch aborts the whole retrieval by throwing, and nothing is returned.
        /// </summary>
        private Dictionary<int, Exact.Web.Api.Models.SystemDivision.Row> GetSystemDivisions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string divisionCode,
            CacheSettings prefetchedCacheSettings,
            string dataContainerIdOverrule
        )
        {
            // The first request puts the division code in the path and asks the API to expand the
            // five Class_ properties. Later pages use whatever NextUrl the service returns instead
            // of this path.
            string uriPath       = "/api/v1/" + divisionCode + "/system/Divisions?$expand=Class_01,Class_02,Class_03,Class_04,Class_05";
            // Holds the URL of the page whose rows are being registered. It is set before uriPath
            // moves on, and it is read only by the duplicate trace message.
            string lastUriPath   = null;
            // Neither predefinedParameters nor queryObject is ever assigned here, so every request
            // passes null for both and relies on the URL alone.
            ParameterList predefinedParameters   = null;

            QueryObject queryObject = null;

            // Zero-based page counter used in traces and in the duplicate error hint. It is
            // incremented at the end of every iteration, including the last one that ends the
            // loop.
            int page = 0;

            // outsideRequestCount counts pages not served from a cache, and
            // withinRequestCacheCount counts those that were. Both feed only the final trace line.
            int outsideRequestCount      = 0;
            int withinRequestCacheCount = 0;

            Dictionary<int, Exact.Web.Api.Models.SystemDivision.Row> systemDivisionByCode =
                new Dictionary<int, Exact.Web.Api.Models.SystemDivision.Row>();

            while (!string.IsNullOrEmpty(uriPath))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve system divisions page #{page:N0} from '{uriPath}'.", "itgeneor371", null, UserInformation?.LogOnCode, null, null, null, null, null, null, divisionCode, null, null, null, null, page);

                Exact.Web.Api.Models.SystemDivision.RootObject resultData;

                ExecutionStatistics myExecutionStatistics;

                try
                {
                    // The first attempt uses the caller's cache settings as given, with the same
                    // arguments the retry below repeats.
                    resultData = RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemDivision.RootObject>
                    (
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        uriPath,
                        null,
                        queryObject,
                        divisionCode,
                        prefetchedCacheSettings,                // Do used cached results if prefetched.
                        true,
                        false,
                        predefinedParameters,
                        out myExecutionStatistics,
                        "ExactOnlineREST.System.SystemDivisions",
                        dataContainerIdOverrule
                    );

                    // When the call returns no statistics, the page is counted as a fresh request,
                    // since there is no way to tell it came from a cache.
                    if (myExecutionStatistics != null)
                    {
                        if (!myExecutionStatistics.FromCache)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page #{page:N0} of system divisions directly from Exact Online without using caches.", "itgeneor547", null, UserInformation?.LogOnCode, null, null, null, null, null, null, divisionCode, null, null, myExecutionStatistics.FromDiskCache, myExecutionStatistics.FromMemoryCache, page);

                            outsideRequestCount++;
                        }
                        else
                        {
                            withinRequestCacheCount++;
                        }
                    }
                    else
                    {
                        outsideRequestCount++;
                    }
                }
                catch (Exception e)
                {
                    // Any failure of the first attempt triggers exactly one more fetch of the same
                    // page. The cache settings are replaced by those from
                    // GetProviderCacheSettingsForTryOnce. Because the parameter itself is
                    // overwritten, every later page of this loop also uses those settings.
                    try
                    {
                        prefetchedCacheSettings = GetProviderCacheSettingsForTryOnce(owner, executionOptions);

                        ExecutionStatistics myExecutionStatisticsTwo;
                        
                        resultData = RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemDivision.RootObject>
                        (
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            uriPath,
                            null,
                            queryObject,
                            divisionCode,
                            prefetchedCacheSettings,                // Do used cached results if prefetched.
                            true,
                            false,
                            predefinedParameters,
                            out myExecutionStatisticsTwo,
                            "ExactOnlineREST.System.SystemDivisions",
                            dataContainerIdOverrule
                        );

                        if (myExecutionStatisticsTwo != null)
                        {
                            if (!myExecutionStatisticsTwo.FromCache)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"On try 2 retrieved page #{page:N0} of system divisions directly from Exact Online without using caches.", "itgeneor548", null, UserInformation?.LogOnCode, null, null, null, null, null, null, divisionCode, null, null, myExecutionStatisticsTwo.FromDiskCache, myExecutionStatisticsTwo.FromMemoryCache, page);

                                outsideRequestCount++;
                            }
                            else
                            {
                                withinRequestCacheCount++;
                            }
                        }
                        else
                        {
                            outsideRequestCount++;
                        }
                    }
                    catch (Exception)
                    {
                        // Too bad, we already tried and only the first error counts.

                        throw new ValidationException
                        (
                            owner,
                            executionOptions,
                            "itgeneor231",
                            Helpers.Translations
                                                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor231_user_message"),
                            null,
                            null,
                            null,
                            e
                        );
                    }
                }

                // A null response ends paging after a trace, keeping the rows that earlier pages
                // registered. A response with Data and Rows registers them and advances to
                // NextUrl.
                if (resultData != null)
                {
                    if ((resultData.Data != null) && (resultData.Data.Rows != null))
                    {
                        lastUriPath = uriPath;

                        string nextPageId = resultData.Data.NextUrl;

                        // Paging must make progress, or we will end up in an endless loop.
                        if (nextPageId == uriPath)
                        {
                            throw new DraritixSystemException
                            (
                                owner,
                                executionOptions,
                                "itgeneor114",
                                $"Current download URL '{uriPath}' and next download URL '{nextPageId}' can not be identical."
                            );
                        }

                        // A null or empty NextUrl ends the while loop once this page is processed.
                        // Example: page 0 returns next URL A, and page 1, fetched from A, returns
                        // no NextUrl. The loop then stops with page equal to 2.
                        uriPath = nextPageId;

                        int numberOfRows = resultData.Data.Rows.Count;

                        DraritixTrace.WriteLine(owner, executionOptions, $"Register {numberOfRows:N0} additional system divisions on top of already found {systemDivisionByCode.Count:N0}.", "itgeneor530", null, UserInformation?.LogOnCode, null, numberOfRows, null, null, null, null, divisionCode, null, null, null, null, page);

                        // Created fresh for each page. It lists the codes of this page that
                        // already exist in the dictionary, whether they were registered earlier on
                        // this page or on a previous one.
                        Dictionary<int, string> duplicateCodes =
                            new Dictionary<int, string>();

                        foreach (Exact.Web.Api.Models.SystemDivision.Row row in resultData.Data.Rows)
                        {
                            try
                            {
                                // A row without a label stops the whole retrieval. The catch below
                                // tags the exception with the row details before it propagates.
                                if (string.IsNullOrEmpty(row.Label))
                                {
                                    throw new DraritixSystemException
                                    (
                                        owner,
                                        executionOptions,
                                        "itgeneor802",
                                        "Label missing."
                                    );
                                }

                                if (!string.IsNullOrEmpty(row.Country))
                                {
                                    // Country is trimmed on the row object itself, so the row
                                    // stored in the dictionary carries the trimmed value.
                                    row.Country = row.Country.Trim();
                                }

                                // The first row registered for a code wins. A later row with the
                                // same code is not stored and is only recorded for the error
                                // raised after the page.
                                if (systemDivisionByCode.ContainsKey(row.Code))
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"The new system division with code '{row.Code}' and label '{row.Label}' from '{lastUriPath}' is already included in the {systemDivisionByCode.Count:N0} so-far registered system divisions.", "itgeneor531", null, UserInformation?.LogOnCode, null, systemDivisionByCode.Count, null, null, null, null, divisionCode, null, null, row.Code, row.Label);
                                    
                                    duplicateCodes.AddOrKeep(owner, executionOptions, row.Code, row.Label);
                                }
                                else
                                {
                                    systemDivisionByCode.AddSafe(owner, executionOptions, row.Code, row);
                                }
                            }
                            catch (Exception e)
                            {
                                // The row's code, its label and this page's row count are added to
                                // the exception's Data. The bare throw then rethrows it with its
                                // original stack trace.
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-system-divisions-division-code", row.Code);
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-system-divisions-division-label", row.Label);
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-system-divisions-download-count", numberOfRows);

                                throw;
                            }
                        }

                        // Duplicates are reported only after the whole page has been scanned. This
                        // lets the hint list every repeated code of that page with its label, as
                        // one tab-separated pair per line, along with the duplicate count, page
                        // number and row count.
                        if (duplicateCodes.Any())
                        {
                            throw new DraritixSqlException
                            (
                                owner,
                                executionOptions,
                                "itgeneor062",

                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor062_user_message"), 

                                StringifyFormat.FormatSafe
                                (
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor062_hint_par4"),

                                    duplicateCodes.Count,
                                    page,
                                    numberOfRows,
                                    StringifyFormat.JoinNull("\n", duplicateCodes.Select(kvp => $"{kvp.Key}\t\t{kvp.Value}"))
                                ),
                                
                                null,
                                null,
                                null
                            );
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"No system division data rows were found.", "itgeneor532", null, UserInformation?.LogOnCode, null, null, null, null, null, null, divisionCode);

                        // A response without Data or Rows also ends paging without an error.
                        uriPath = null;
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No system division data was found.", "itgeneor533", null, UserInformation?.LogOnCode, null, null, null, null, null, null, divisionCode);

                    uriPath = null;
                }

                page++;
            }

            // Reports the number of distinct divisions and how many pages came fresh versus from
            // cache.
            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved all {systemDivisionByCode.Count:N0} system division using {outsideRequestCount:N0} fresh API calls and {withinRequestCacheCount:N0} cached API calls.", "itgeneor790", null, null, null, systemDivisionByCode.Count);

            return systemDivisionByCode;
        }

        /// <summary>
        /// Builds the settings for the retry: the predefined all-user, up-to-366-days settings,
        /// cloned and merged as a Temporary cache together with this provider's IsPublicDataSource
        /// flag.
        /// </summary>
        private CacheSettings GetProviderCacheSettingsForTryOnce(GlobalState owner, ExecutionOptions executionOptions)
        {
            return
                PredefinedCacheSettings.AllUserEnabledMax366DaysSettings
                    .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
        }

        /// <summary>
        /// Matches currentDivision against each loaded division's CustomerName and yields the Codes
        /// of the matching rows. Example: rows {Code 10, CustomerName "X"} and {Code 11,
        /// CustomerName "Y"} with currentDivision "X" yield 10. The query is deferred. Any()
        /// evaluates it once here, and the returned sequence is evaluated again against
        /// SystemDivisions whenever the caller enumerates it.
        /// </summary>
        private IEnumerable<int> GetRelatedDivisionsOfCurrent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string currentDivision)
        {
            // The division list must already be loaded. A null list is a system error, not an
            // empty result.
            if (SystemDivisions == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneor764", "Could not find divisions.");
            }

            IEnumerable<int> relatedDivisions =
                SystemDivisions
                    .Where(r => r.CustomerName == currentDivision)
                    .Select(r => r.Code);

            if (!relatedDivisions.Any())
            {
                // When nothing matches, the loaded list is cleared. A division retrieval is then
                // issued with 0-minute cache settings, passing the current user's division code
                // from Authenticator.CurrentMe (or null when CurrentMe is null). After that the
                // validation error naming currentDivision is always thrown, so this path never
                // returns.
                SystemDivisions = null;

                Exact.Web.Api.Models.CurrentMe.Result currentMe = Authenticator.CurrentMe;

                string currentDivisionCode = currentMe?.CurrentDivision.ToString();

                CacheSettings prefetchedCacheSettings =
                    PredefinedCacheSettings.AllUserEnabledMax0MinuteSettings
                        .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
                
                GetSystemDivisions(owner, executionOptions, sqlExecutionStep, null, currentDivisionCode, prefetchedCacheSettings);
                
                throw new ValidationException
                (
                    owner,
                    executionOptions,
                    "itgeneor382",
                    StringifyFormat.FormatSafe
                    (
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor382_user_message_par1"),
                        currentDivision
                    ),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor382_hint"),
                    null,
                    currentDivision
                );
            }

            return relatedDivisions;
        }
        
        /// <summary>
        /// Folds the per-division script results into one status. Each tuple holds either a JObject
        /// result or an exception. Any exception wins over statuses. Otherwise a null JObject
        /// counts as Incapable and a non-null one as Successful.
        /// </summary>
        private ActionResultStatus GetActionResultStatusBasedOnWithinDivisionExecutesScriptsResult
        (
            GlobalState owner,
            ExecutionOptions executionOptions,
            List<Tuple<JObject, Exception>> listOfResults
        )
        {
            // Gathers the non-null exceptions in list order, so index 0 is the first failing
            // division.
            Exception[] exceptions =
                listOfResults
                    .Select(t => t.Item2)
                    .WhereNotNull()
                    .ToArray();

            if (exceptions.Length > 0)
            {
                Exception firstException = exceptions[0];
                ValidationException firstAsVve = firstException as ValidationException;

                // The first exception is rethrown as-is only when it is a ValidationException and
                // every other exception has exactly the same runtime type; a subclass counts as
                // different. All other mixes, including a single exception that is not a
                // ValidationException, go to ErrorConstants.ThrowOneOrMoreExceptions.
                if (firstAsVve != null && exceptions.Skip(1).All(vex => firstAsVve.GetType() == vex.GetType()))
                {
                    throw firstException;
                }

                ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptions);
            }

            // Distinct collapses the results to at most one entry per status, so the switch sees 0
            // only when listOfResults is empty.
            List<ActionResultStatus> actionResultStatuses
                = listOfResults
                  .Select(t => t.Item1 == null ? ActionResultStatus.Incapable : ActionResultStatus.Successful)
                  .Distinct()
                  .ToList();
        
            // Example: results [object, null, object] map to [Successful, Incapable, Successful],
            // which distinct turns into [Successful, Incapable]. Dropping Incapable leaves
            // [Successful], which is returned. The best status is chosen whenever at least one
            // division succeeded.
            switch (actionResultStatuses.Count)
            {
                case 0:
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor010", "Can not determine ultimate status of action executed on sub providers.");
                      
                case 1:
                    return actionResultStatuses[0];

                default:
                    // Return best option.
                    
                    List<ActionResultStatus> actionResultStatusesWithoutNonEto
                        = actionResultStatuses
                            .Where(s => s != ActionResultStatus.Incapable)
                            .ToList();

                    if (actionResultStatusesWithoutNonEto.Count == 0)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgeneor011", "Can not determine ultimate status of action executed on sub providers.");
                    }
                              
                    if (actionResultStatusesWithoutNonEto.Count == 1)
                    {
                        return actionResultStatusesWithoutNonEto[0];
                    }

                    // Builds the message from the raw results rather than from the filtered status
                    // list, labelling null results NONETO and others INSERTED.
                    string statusesWithoutNonEtoTemp
                        = StringifyFormat.JoinNull(", ", listOfResults.Select(t => t.Item1 == null ? "NONETO" : "INSERTED").Distinct());

                    throw new DraritixSystemException(owner, executionOptions, "itgeneor011", $"The sub providers report different end statuses: " + statusesWithoutNonEtoTemp + ".");
            }
        }

        /// <summary>
        /// Same folding as the method above, but for nullable integer results. A value counts as
        /// Successful and a missing value as Incapable.
        /// </summary>
        private ActionResultStatus GetActionResultStatusBasedOnRandomRelatedActionResult
        (
            GlobalState owner,
            ExecutionOptions executionOptions,
            List<Tuple<int?, Exception>> listOfResults
        )
        {
            Exception[] exceptions =
                listOfResults
                    .Select(t => t.Item2)
                    .WhereNotNull()
                    .ToArray();

            if (exceptions.Length > 0)
            {
                // Unlike the method above, a lone exception of any type is rethrown directly. Two
                // or more always go to ErrorConstants.ThrowOneOrMoreExceptions.
                if (exceptions.Length == 1)
                {
                    throw exceptions[0];
                }

                ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptions);
            }

            // Distinct reduces the results to at most two statuses. An empty listOfResults reaches
            // case 0 and throws.
            List<ActionResultStatus> actionResultStatuses
                = listOfResults
                  .Select(t => t.Item1.HasValue ? ActionResultStatus.Successful : ActionResultStatus.Incapable)
                  .Distinct()
                  .ToList();
        
            switch (actionResultStatuses.Count)
            {
                case 0:
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor111", "Can not determine ultimate status of action executed on sub providers.");

                case 1:
                    return actionResultStatuses[0];

                // With both statuses present, Incapable is dropped and Successful is returned. So
                // one division with a value is enough for the whole action to be reported as
                // Successful.
                default:
                    // Return best option.

                    List<ActionResultStatus> actionResultStatusesWithoutNonEto
                        = actionResultStatuses
                            .Where(s => s != ActionResultStatus.Incapable)
                            .ToList();

                    if (actionResultStatusesWithoutNonEto.Count == 0)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgeneor112", "Can not determine ultimate status of action executed on sub providers.");
                    }

                    if (actionResultStatusesWithoutNonEto.Count == 1)
                    {
                        return actionResultStatusesWithoutNonEto[0];
                    }

                    string statusesWithoutNonEtoTemp
                        = StringifyFormat.JoinNull(", ", listOfResults.Select(t => t.Item1.HasValue ? "INSERTED" : "NONETO").Distinct());

                    throw new DraritixSystemException(owner, executionOptions, "itgeneor113", $"The sub providers report different end statuses: " + statusesWithoutNonEtoTemp + ".");
            }
        }

        protected void OnAfterInitializeConnectionString()
        {
        }

        /// <summary>
        /// Clears the per-connection state so a later open starts from nothing loaded.
        /// </summary>
        private void ResetObjectStateOnClose(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Anything reading Authenticator.CurrentMe afterwards, such as
            // GetRelatedDivisionsOfCurrent, sees null until it is set again; that method handles
            // this through its null-conditional access.
            Authenticator.CurrentMe = null;

            // glAccounts, mailboxes and users get fresh empty instances, so nothing loaded during this connection
            // survives a reopen.
            glAccounts                            = new ExactOnlineGlAccounts();
            mailboxes                            = new ExactOnlineMailboxes();
            users                            = new ExactOnlineUsers();

            ResetProviderState(owner, executionOptions, sqlExecutionStep);

            // khl is recomputed on every close from two SoftLicenseValidation flags and is true
            // only when both are true.
            khl                            = SoftLicenseValidation.AllowConnectToExactOnlineSubscriptionPremium
                                             &&
                                             SoftLicenseValidation.AllowConnectToExactOnlinePremiumAzureDatabase;
        }
    }
}
