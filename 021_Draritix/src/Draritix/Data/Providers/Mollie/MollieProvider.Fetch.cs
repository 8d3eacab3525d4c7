/*
 * Overrides of JsonProviderFromHttpBase hooks that the Mollie provider uses to read data.
 * Partitions are built first: when TokenType is "access", one is made per profile from the
 * /profiles endpoint, and otherwise a single one is made from User. For each request,
 * GetServerSideFilters checks the parameter count, collects client-side filters and builds the
 * URL, filling placeholders and appending leftover parameters as a query string.
 * ReadDataFromJsonToken turns each fetched JSON page into rows and returns the _links.next.href
 * URL for the next page. GetRateLimitInfo maps the X-RateLimit response headers into a
 * RateLimitInfo record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Mollie.Errors;
using Draritix.Data.Providers.Mollie.Profiles;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;
using Profile = Draritix.Data.Providers.Mollie.Profiles.Profile;

namespace Draritix.Data.Providers.Mollie
{
    public partial class MollieProvider : JsonProviderFromHttpBase
    {
        /// <summary>
        /// Gets the essential information of the partitions.
        /// </summary>
        public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
        {
            // Both flags must be set before partitions can be listed. Otherwise nothing is read,
            // and the result is Disconnected with no PartitionInfo.
            if (IsOpened && IsAfterOpened)
            {
                PartitionCollection partitions = new PartitionCollection(1);
                // Only the exact string "access" selects the profile listing. Any other value,
                // null included, falls through to the single User partition.
                if (TokenType == "access")
                {
                    ParameterList parameterList = null;
                    QueryObject queryObject = null;
                    // The profile request gets its own settings: the predefined all-disabled user
                    // settings are cloned and merged with the current options as a temporary cache
                    // type.
                    CacheSettings cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

                    // Fetches /profiles and deserializes it into Profiles.List. The query object
                    // and parameter list passed are null, and the trailing out value is discarded.
                    Profiles.List profiles = GetAndDeserializeJson<Profiles.List>(
                          owner
                        , executionOptions
                        , sqlExecutionStep
                        , "/profiles"
                        , null
                        , queryObject
                        , null
                        , cacheSettings
                        , true
                        , false
                        , parameterList
                        , out var _
                    );

                    // A missing response, a missing _embedded block or a missing profiles array
                    // yields an empty partition list rather than an error.
                    if (profiles?.Embedded?.Profiles != null)
                    {
                        foreach (Profile profile in profiles.Embedded.Profiles)
                        {
                            // Any null entry, or any entry lacking an ID or a name, aborts the
                            // whole listing with a ValidationException, so no partial list is
                            // returned.
                            if (profile == null)
                            {
                                throw new ValidationException(owner, executionOptions, "itgenmle018", "User object is empty.");
                            }

                            if (string.IsNullOrEmpty(profile.Id))
                            {
                                throw new ValidationException(owner, executionOptions, "itgenmle019", "User object ID is empty.");
                            }

                            if (string.IsNullOrEmpty(profile.Name))
                            {
                                throw new ValidationException(owner, executionOptions, "itgenmle020", "User object name is empty.");
                            }

                            // A profile is marked optional when SelectedPartitionCodes is null or
                            // contains its ID, and initial by the same rule against
                            // UserInitialPartitions. For example, with SelectedPartitionCodes
                            // {"p1"}, profile "p2" gets optional = false. With both lists null,
                            // every profile gets true for both flags.
                            bool optional = SelectedPartitionCodes == null || SelectedPartitionCodes.Contains(profile.Id);
                            bool initial =
                                UserInitialPartitions == null || UserInitialPartitions.Contains(profile.Id);

                            // The profile ID is passed as both of the first two identifiers, and
                            // the name as both of the next two.
                            partitions.Add(
                                owner
                              , executionOptions
                              , new Partition(
                                    owner
                                  , executionOptions
                                  , profile.Id
                                  , profile.Id
                                  , profile.Name
                                  , profile.Name
                                  , true
                                  , optional
                                  , initial
                                )
                            );
                        }
                    }
                }
                else
                {
                    // Without the access token type, User must be present with an ID and a name,
                    // or a ValidationException is thrown.
                    if (User == null)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenmle014", "User object is empty.");
                    }

                    if (string.IsNullOrEmpty(User.Id))
                    {
                        throw new ValidationException(owner, executionOptions, "itgenmle015", "User object ID is empty.");
                    }

                    if (string.IsNullOrEmpty(User.Name))
                    {
                        throw new ValidationException(owner, executionOptions, "itgenmle016", "User object name is empty.");
                    }

                    // Unlike the profile branch, this one consults neither SelectedPartitionCodes
                    // nor UserInitialPartitions and passes true for all three flags.
                    partitions.Add(
                        owner
                      , executionOptions
                      , new Partition(
                            owner
                          , executionOptions
                          , User.Id
                          , User.Id
                          , User.Name
                          , User.Name
                          , true
                          , true
                          , true
                        )
                    );
                }

                // PartitionInfo ties the collected partitions to this provider and its Manager.
                PartitionInfo partitionInfo =
                  new PartitionInfo(
                      owner
                    , executionOptions
                    , Manager
                    , this
                    , partitions
                    , null
                  );

                return (ActionResultStatus.Successful, partitionInfo);
            }

            return (ActionResultStatus.Disconnected, null);
        }

        /// <summary>
        /// Converts one fetched JSON page into rows appended to the caller's list, and adds to both
        /// rowsRetrieved and the session I/O statistics. It returns whether another page exists,
        /// together with that page's URL. Because rows and rowsRetrieved are supplied by the
        /// caller, they accumulate across successive pages.
        /// </summary>
        protected override (bool, string) ReadDataFromJsonToken(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , JsonValueRef token
            , ExecutionStatistics executionStatistics
            , string basePath
            , List<JsonWalkInfo> allFieldTypes
            , List<NamedArray> rows
            , ObjectDefinition objectDefinition
            , JsonDatabaseColumnDefinitionCollection fields
            , QueryObject queryObject
            , ParameterList parameters
            , ref long rowsRetrieved
            , AdditionalResultInformation additionalResultInformation
            , string url
            , string partitionCode,
            HashSet<string> selectFields
            , string fullQualifiedNameOverrule
            , NamedArrayPool namedArrayPool
        )
        {
            try
            {
                // An array token goes to the bulk extractor, which returns how many rows it added.
                // That count feeds both the statistics and rowsRetrieved.
                if (token.IsArray)
                {
                    long addedRowCount =
                        ExtractRowsFromJsonData(
                            owner
                          , executionOptions
                          , sqlExecutionStep
                          , objectDefinition
                          , queryObject
                          , parameters
                          , rows
                          , basePath
                          , allFieldTypes
                          , token
                          , fields
                          , additionalResultInformation
                          , partitionCode
                          , selectFields
                          , url
                          , fullQualifiedNameOverrule
                          , namedArrayPool
                        );

                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, addedRowCount
                    );

                    rowsRetrieved += addedRowCount;
                }
                // extract single row and add.
                else if (GetMaxParallelFillPseudoColumns(owner, executionOptions) > 1)
                {
                    // When the configured parallel degree is above 1, rows are produced one at a
                    // time and their pseudo columns are filled concurrently. List<T> is not
                    // thread-safe, so workers append through this lock.
                    object rowsLock = new();

                    using var cancellationTokenSource = new System.Threading.CancellationTokenSource();

                    try
                    {
                        // The worker count is capped at the same configured degree that selected
                        // this branch.
                        var parallelOptions = new System.Threading.Tasks.ParallelOptions
                        {
                            MaxDegreeOfParallelism = GetMaxParallelFillPseudoColumns(owner, executionOptions)
                        };

                        // ExtractRowFromJsonData yields (row, token) pairs. Each worker fills the
                        // row's pseudo columns from its own token before adding the row.
                        ParallelUtility.ForEachWithAggregatedExceptions(
                            owner
                          , executionOptions
                          , ExtractRowFromJsonData(
                                owner
                              , executionOptions
                              , sqlExecutionStep
                              , objectDefinition
                              , queryObject
                              , parameters
                              , basePath
                              , allFieldTypes
                              , token
                              , partitionCode
                              , url
                              , fullQualifiedNameOverrule
                          , namedArrayPool
                            )
                          , parallelOptions
                          , (pair, _, _) =>
                            {
                                FillInPseudoColumnsDuringProcess(
                                    owner
                                  , executionOptions
                                  , sqlExecutionStep
                                  , objectDefinition
                                  , pair.Item2
                                  , pair.Item1
                                  , fields
                                  , additionalResultInformation
                                  , selectFields
                                  , fullQualifiedNameOverrule
                                );

                                // Only the Add is locked, so pseudo-column filling runs outside
                                // the lock and workers overlap there.
                                lock (rowsLock)
                                {
                                    rows.Add(pair.Item1);
                                }
                            }
                        );
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                        cancellationTokenSource.Cancel();
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is caught here and not rethrown, so execution continues to
                        // the statistics update below.
                        cancellationTokenSource.Cancel();
                    }
                    catch (AggregateException e)
                    {
                        // Failures from several workers arrive wrapped together and are reduced to
                        // a single exception before leaving the method.
                        throw ErrorConstants.SimplifyAggregateException(owner, executionOptions, e);
                    }

                    // In this branch the statistics and rowsRetrieved are updated once after the
                    // loop, using rows.Count.
                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rows.Count);
                    rowsRetrieved += rows.Count;
                }
                else
                {
                    // O(n) loop.
                    foreach ((NamedArray row, JsonValueRef jToken) in ExtractRowFromJsonData(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , objectDefinition
                      , queryObject
                      , parameters
                      , basePath
                      , allFieldTypes
                      , token
                      , partitionCode
                      , url
                      , fullQualifiedNameOverrule
                          , namedArrayPool
                    ))
                    {
                        // On the sequential path each row is filled, added and counted one at a
                        // time. Rows keep the extractor's order, and the counters advance by 1 per
                        // row.
                        FillInPseudoColumnsDuringProcess(
                            owner
                          , executionOptions
                          , sqlExecutionStep
                          , objectDefinition
                          , jToken
                          , row
                          , fields
                          , additionalResultInformation
                          , selectFields
                          , fullQualifiedNameOverrule
                        );
                        rows.Add(row);
                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1L);
                        rowsRetrieved += 1L;
                    }
                }

                // Paging follows _links.next.href on the token. A missing link or an empty string
                // ends paging. For example, a page whose next.href is "/v2/x?from=y" returns
                // (true, "/v2/x?from=y").
                string urlNext = token.Select("_links.next.href")?.ToObject<string>();

                bool moreRows = !string.IsNullOrEmpty(urlNext);

                return (moreRows, urlNext);
            }
            catch (Exception e)
            {
                // The base path, row count, URL and partition code are recorded in the exception's
                // Data before it is rethrown.
                e.Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-mollie-read-data-from-json-token-base-path"
                  , basePath
                );

                e.Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-mollie-read-json-rows-retrieved"
                  , rowsRetrieved
                );

                e.Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-mollie-read-json-url"
                  , url
                );

                e.Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-mollie-read-json-partition-code"
                  , partitionCode
                );

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Checks the parameter count, collects client-side filters from the query and builds the
        /// single service URL for the request.
        /// </summary>
        protected override void GetServerSideFilters(
            GlobalState owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep
          , string dataObject
          , string requestedObject
          , ODataObjectDefinition objectDefinition
          , JsonDatabaseColumnDefinitionCollection fields
          , QueryObject queryObject
          , ParameterList parameters
          , string baseServiceUrl
          , out Dictionary<string, List<SimpleFilter>> clientSideFilters
          , out string[] serviceUrls
        )
        {
            string serviceUrl = baseServiceUrl;

            // Null lists count as zero, so a table that declares no parameters and is called with
            // none passes the check.
            int parametersProvidedCount = parameters?.Count ?? 0;
            int parametersExpectedCount = objectDefinition.TableFunctionParameters?.Count ?? 0;

            // A mismatch in either direction fails. For example, 2 expected and 1 supplied throws
            // itgenmle008, with a message formatted from the table name, 2 and 1.
            if (parametersExpectedCount != parametersProvidedCount)
            {
                // The hint listing the expected parameter names is built only when some parameters
                // are expected. It stays null when parameters were supplied to a table that takes
                // none.
                string param1 = parametersExpectedCount == 0
                    ? null
                    : ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(
                        owner
                      , executionOptions
                      , "fenladex_sql_supply_parameters_par1"
                    )
                        .FormatSafe(
                            objectDefinition.TableFunctionParameters?.ToString(
                                ", "
                              , null
                              , "(no name)"
                              , "(no parameters)"
                            )
                        );

                string error = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(
                    owner
                  , executionOptions
                  , "fenladex_sql_mle008_user_message_par3"
                ).FormatSafe(objectDefinition.TableName, parametersExpectedCount, parametersProvidedCount);

                throw new ValidationException(owner, executionOptions, "itgenmle008", error, param1);
            }

            // Server side filters are built here, client side filters are retrieved from the query object
            if (queryObject != null && queryObject.HasAnyFilter)
            {
                // The dictionary's capacity comes from FilterCount. It is filled only when every
                // filter is ANDed and FilterGroups exists; otherwise it is returned empty rather
                // than null.
                clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

                if (queryObject.AreAllFiltersAnd && queryObject.FilterGroups != null)
                {
                    foreach (var filterGroup in queryObject.FilterGroups)
                    {
                        // Each group is walked recursively, and the helper adds the filters to
                        // keep client-side into the shared dictionary.
                        GetServerSideFiltersRecursive(
                            owner: owner
                          , executionOptions: executionOptions
                          , filterGroup: filterGroup
                          , fields: fields
                          , dataObject: dataObject
                          , clientSideFilters: clientSideFilters
                        );
                    }
                }
            }
            else
            {
                // Null here means the query has no filters at all.
                clientSideFilters = null;
            }

            List<string> usedParameterNames = new List<string>();

            if (parameters != null)
            {
                //< loop to figure out whether the url stored in the manifest has parameters and these need to be overwritten
                ParameterList newParameters = new ParameterList();

                foreach (Parameter parameter in parameters)
                {
                    // Placeholders are names wrapped in braces. For example, "/payments/{id}" with
                    // id = "tr_1" becomes "/payments/tr_1". Replace substitutes every occurrence,
                    // and a null value simply removes the placeholder.
                    string toFind = "{" + parameter.Name + "}";

                    if (serviceUrl.Contains(toFind))
                    {
                        serviceUrl = serviceUrl.Replace(toFind, parameter.Value?.ToString());
                        usedParameterNames.Add(parameter.Name);
                    }
                    else
                    {
                        // Parameters with no matching placeholder are kept for the query string.
                        newParameters.Add(owner, executionOptions, parameter);
                    }
                }

                // This reassigns only the local variable, so the caller's parameter list is
                // unchanged.
                parameters = newParameters;
                //>
            }

            // The remaining parameters are turned into a query string, with the names already
            // placed in the path passed along as used.
            string unusedQueryParameters = GetParametersAsQueryString(
                owner
              , executionOptions
              , objectDefinition
              , parameters
              , usedParameterNames.ToArray()
            );

            if (!string.IsNullOrEmpty(unusedQueryParameters))
            {
                // The separator depends on whether the URL already has a query. For example,
                // "/x?a=1" plus "b=2" gives "/x?a=1&b=2", while "/x" gives "/x?b=2".
                if (serviceUrl.Contains('?'))
                {
                    serviceUrl += "&" + unusedQueryParameters;
                }
                else
                {
                    serviceUrl += "?" + unusedQueryParameters;
                }
            }

            // Exactly one URL is produced per call.
            serviceUrls = new[] { serviceUrl };
        }

        /// <summary>
        /// Reads the X-RateLimit headers into a RateLimitInfo. When there are no headers, there is
        /// nothing to report and null is returned.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        protected override RateLimitInfo GetRateLimitInfo(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string partitionCode,
            Dictionary<string, string> headers,
            ObjectDefinition objectDefinition,
            string remoteCorrelationIds
        )
        {
            if (headers == null)
            {
                return null;
            }

            // The helper converts the reset header value from a Unix epoch to a DateTime.
            var rateLimitReset = HttpHelperExtended.GetHeaderUnixEpochOrMilliToDateTime(
                owner,
                executionOptions,
                headers: headers,
                headerKey: "X-RateLimit-Reset"
            );

            var rateLimitLimit = HttpHelperExtended.GetHeaderLong(
                owner,
                executionOptions,
                headers,
                "X-RateLimit-Limit"
            );

            var rateLimitRemaining = HttpHelperExtended.GetHeaderLong(
                owner,
                executionOptions,
                headers: headers,
                headerKey: "X-RateLimit-Remaining"
            );

            // The three header values fill only the per-minute slots, and all other windows are
            // null. Each call is counted as consuming 1.
            return new RateLimitInfo(
                owner,
                executionOptions,
                consumptionLastCall: 1,
                dailyLimit: null,
                dailyLastRemaining: null,
                dailyLimitResetDateUtc: null,
                hourlyLimit: null,
                hourlyLastRemaining: null,
                hourlyLimitResetDateUtc: null,
                minutelyLimit: rateLimitLimit,
                minutelyLastRemaining: rateLimitRemaining,
                minutelyResetDateUtc: rateLimitReset,
                secondlyLimit: null,
                secondlyLastRemaining: null,
                secondlyResetDateUtc: null,
                partitionCode: partitionCode,
                objectDefinition: objectDefinition,
                remoteCorrelationIds: remoteCorrelationIds
            );
        }

    }
}
