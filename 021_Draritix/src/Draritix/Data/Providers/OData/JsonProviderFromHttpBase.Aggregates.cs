/*
 * Pushes aggregate requests (row counts and Min or Max of a column) to an HTTP JSON platform
 * instead of reading every row, and prices how costly a row count of a relation is.
 * FetchAggregatesInternal validates every request, the filters and the partitions before any HTTP
 * call. It then asks each partition for a count request or for one row sorted on the column, and
 * folds the answers into one value per request. Any case it cannot answer exactly returns
 * Incapable, so the caller reads the rows instead. The row count probe members form a set of
 * overridable hooks, and counting by offsets stays off unless a subclass enables it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Microsoft.OData.Edm;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Basic support for obtaining JSON messages over HTTP.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase: HttpBasedProvider, IJsonConsumingProvider
    {
        #region Push of aggregates to the platform
        /// <summary>
        /// Returns one value per aggregate request, in the same order as aggregateRequests.
        /// Incapable with null values means the platform is not asked and the engine must compute
        /// the aggregates from rows.
        /// </summary>
        protected override (ActionResultStatus status, object[] values) FetchAggregatesInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, AggregateRequest[] aggregateRequests)
        {
            // A null or empty batch has nothing to push.
            if (aggregateRequests == null || aggregateRequests.Length == 0)
            {
                return (ActionResultStatus.Incapable, null);
            }

            // The qualified name keys the metadata lookup and is written to every trace and to the
            // exception data in the outer catch.
            string tableFunctionName = entityFields.GetFullQualifiedName(owner, executionOptions);

            try
            {
                // A point in time query is never pushed, since no request built here carries a
                // point in time.
                if (queryObject?.PointInTime != null)
                {
                    return (ActionResultStatus.Incapable, null);
                }

                // A lone Count with no column counts all rows. Only this shape may use offset
                // probing, which is off by default because CanCountRowsByOffsetProbe returns
                // false. Otherwise it falls through to the ordinary count request.
                if (aggregateRequests.Length == 1 && aggregateRequests[0].Function == AggregateFunction.Count && aggregateRequests[0].Column == null)
                {
                    ObjectDefinition probeObjectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableFunctionName);

                    if (probeObjectDefinition is ODataObjectDefinition probeODataObjectDefinition
                        && CanCountRowsByOffsetProbe(owner, executionOptions, sqlExecutionStep, probeODataObjectDefinition, queryObject, parameters))
                    {
                        return  CountByProbingOffsets(owner, executionOptions, sqlExecutionStep, probeODataObjectDefinition, tableFunctionName, queryObject, parameters);
                    }
                }

                // Checks the whole batch before any request, so a batch is never partly answered.
                // Count passes, Min and Max pass unless their column refuses server side sorting,
                // and any other function makes the batch Incapable.
                foreach (AggregateRequest aggregateRequest in aggregateRequests)
                {
                    if (aggregateRequest.Function == AggregateFunction.Count)
                    {
                        continue;
                    }

                    if (aggregateRequest.Function != AggregateFunction.Min && aggregateRequest.Function != AggregateFunction.Max)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': '{aggregateRequest}' is not answered over HTTP.", "itgenagg022", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                        return (ActionResultStatus.Incapable, null);
                    }

                    // A Min or Max with a null column passes this check and later throws the
                    // missing column exception.
                    if (aggregateRequest.Column is { CanSortServerSide: false })
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': the column of '{aggregateRequest}' is declared not sortable at the platform.", "itgenagg023", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                        return (ActionResultStatus.Incapable, null);
                    }
                }

                // Requires OData metadata with a select URL, since every request below is derived
                // from that URL.
                ObjectDefinition objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableFunctionName);

                if (objectDefinition is not ODataObjectDefinition odataObjectDefinition
                    || string.IsNullOrEmpty(odataObjectDefinition.ServiceUrlForSelect))
                {
                    return (ActionResultStatus.Incapable, null);
                }

                /*
                 * A filter on text compares as the platform compares. Where the platform compares otherwise than the
                 * engine, the value of the greatest or the least may be another row, and is not answered.
                 */
                if (!PlatformComparesTextAsTheEngine)
                {
                    // The first text filter is fetched only for the trace message. Its presence
                    // alone decides the outcome.
                    SimpleFilter firstFilterOnText = GetFirstFilterOnText(queryObject);

                    if (firstFilterOnText != null)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': the filter on '{firstFilterOnText.Field?.Name}' compares text, which the platform may compare otherwise, such as without regard to case.", "itgenagg102", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                        return (ActionResultStatus.Incapable, null);
                    }
                }

                JsonDatabaseColumnDefinitionCollection dbColumns = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, tableFunctionName);

                // Translates the query filters into the platform's filter syntax. The out values
                // report filters left untranslated, whether any filter was weakened, and the URLs
                // the request fans out into.
                ApplyServerSideFilters(owner, executionOptions, sqlExecutionStep, tableFunctionName, odataObjectDefinition, dbColumns, queryObject, parameters, out Dictionary<string, List<SimpleFilter>> unusedFilters, out string[] splitCodeNames, out bool carriedAllFilters);

                // An untranslated filter would widen the set of rows, so a count would be too high
                // and a Min or Max could come from an excluded row.
                if (unusedFilters is { Count: > 0 })
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': {unusedFilters.Count:N0} filter(s) could not be expressed for the platform, so it would answer over more rows than were asked for.", "itgenagg049", LoggingLevel.Info, null, null, null, unusedFilters.Count, null, Name, tableFunctionName);

                    return (ActionResultStatus.Incapable, null);
                }

                /*
                 * A filter cut to a prefix, or left out for the length of the URL, would allow more rows than the
                 * filter, which yields the value wrongly.
                 */
                if (!carriedAllFilters)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': a filter was cut to a prefix or left out for the length of the URL, so the platform would answer over more rows than were asked for.", "itgenagg101", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                    return (ActionResultStatus.Incapable, null);
                }

                /*
                 * One fan out variable, so one request per partition, and nothing overlaps.
                 */
                if (splitCodeNames == null || splitCodeNames.Length != 1)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': the filters fan out over several requests, which may overlap.", "itgenagg024", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                    return (ActionResultStatus.Incapable, null);
                }

                (string serviceUrlForSelect, string filterExpression) = SplitUrlAndFilter(splitCodeNames [ 0 ]);

                // This check runs for every batch, including one with only Min and Max. It rejects
                // it as soon as any table function parameter has a value that the count request
                // would drop.
                if (parameters != null && !CountRequestCarriesTableFunctionParameters && parameters.Any(parameter => parameter.Value != null))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': the count request of '{Name}' does not carry the values of the table function parameters.", "itgenagg025", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                    return (ActionResultStatus.Incapable, null);
                }

                // Also required for every batch. A provider without a count request pushes no
                // aggregate at all.
                string urlForCount = GetUrlForCount(serviceUrlForSelect, filterExpression, splitCodeNames [ 0 ]);

                if (urlForCount == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': '{Name}' declares no request for a count.", "itgenagg025", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                    return (ActionResultStatus.Incapable, null);
                }

                string[] partitions = executionOptions.Partitions;

                // Partitions set explicitly in the execution options win. Without them the query
                // object may name partitions, and with no query object no selection is made.
                string[] selectedPartitions
                    = partitions is { Length: > 0 }
                        ? partitions
                        : queryObject == null
                            ? null
                            : GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

                // When partitions are forced, the selection is used as given after duplicates are
                // removed. Otherwise the provider's own partition list is kept where it is in the
                // selection. Example: provider list A, C and selection A, B give only A. No
                // selection keeps the whole list.
                string[] allPartitionCodes = executionOptions.ForcePartitionsOutOfContext && selectedPartitions != null
                                                 ? selectedPartitions.Distinct().ToArray()
                                                 : (GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition) ?? Array.Empty<string>()).Where(i => selectedPartitions == null || selectedPartitions.Contains(i)).ToArray();

                // No partition to ask means no answer can be given, so the batch is handed back
                // rather than answered with zero.
                if (allPartitionCodes.Length == 0)
                {
                    return (ActionResultStatus.Incapable, null);
                }

                CacheSettings cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

                // One slot per request. A slot stays null until some partition contributes a
                // value, so a Min or Max over no non-null values yields null.
                object [ ] aggregates = new object[aggregateRequests.Length];

                // The walk info list is built only when the first Min or Max is fetched, then
                // reused for every later request and partition.
                List<JsonWalkInfo> jsonWalkInfoList = null;

                foreach (string partitionCode in allPartitionCodes)
                {
                    // The partition code used for the placeholder, the cache and the request. Null
                    // codes are resolved against the object definition.
                    string partitionCodeNotNull = GetPartitionCodeNotNull(partitionCode, objectDefinition);

                    for (int i = 0; i < aggregateRequests.Length; i++)
                    {
                        AggregateRequest aggregateRequest = aggregateRequests [ i ];

                        if (aggregateRequest.Function == AggregateFunction.Count)
                        {
                            // A placeholder in the service URL is replaced by the partition code,
                            // so each partition gets its own count URL.
                            string urlForCountOnThisPartition = String.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                                                                    ? urlForCount
                                                                    : urlForCount.Replace(ServiceUrlPartitionPlaceHolder, partitionCodeNotNull);

                            string rowCountAnswer;
                            ExecutionStatistics executionStatisticsForOperationForGet;

                            try
                            {
                                rowCountAnswer = Get(owner, executionOptions, sqlExecutionStep, urlForCountOnThisPartition, AcceptHeaderForCount, objectDefinition, null, partitionCodeNotNull, cacheSettings, true, false, null, out executionStatisticsForOperationForGet, tableFunctionName + "/$count", null, null, true);
                            }
                            catch (Exception e) when (IsAggregateRefusalAnsweredByReadingRows(owner, executionOptions, e))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': the platform refused the count in partition '{partitionCodeNotNull}' with '{e.GetMessageCode(owner, executionOptions, "itgenoda771")}'. The rows are read instead.", "itgenagg028", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName, partitionCodeNotNull);

                                return (ActionResultStatus.Incapable, null);
                            }

                            // An answer that is not a number makes the whole batch Incapable, even
                            // if earlier partitions answered.
                            long? rowCountOnThisPartition = GetCountFromAnswer(owner, executionOptions, rowCountAnswer);

                            if (!rowCountOnThisPartition.HasValue)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': the platform answered a count request with something other than a number.", "itgenagg026", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                                return (ActionResultStatus.Incapable, null);
                            }

                            // One row of I/O is booked per count request, whatever number it
                            // returns.
                            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatisticsForOperationForGet, 1);

                            // Counts add up over partitions. Example: partitions answering 10 and
                            // 5 leave 15 in the slot.
                            aggregates [ i ] = DataUtility.ConvertToLong(owner, executionOptions, aggregates [ i ]).GetValueOrDefault() + rowCountOnThisPartition.Value;
                        }
                        else
                        {
                            // This throw lies outside the inner try, so it goes to the outer catch
                            // and is rethrown, not turned into Incapable.
                            DatabaseColumn sortColumn = aggregateRequest.Column
                                                        ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda908", "Missing aggregate column.");

                            string columnName = sortColumn.Name;

                            // Max sorts descending and Min ascending, so the first row returned
                            // holds the extreme value.
                            bool descending = aggregateRequest.Function == AggregateFunction.Max;

                            // Rows whose column is null are filtered out, so they cannot sort
                            // first and hide the real extreme.
                            string filterExpressionExtreme = GetFilterExpressionColumnIsNotNull(columnName);
                            // Either a missing not-null filter or a missing extreme request from
                            // the provider leaves the URL null.
                            string extremeUrl = filterExpressionExtreme == null ? null : GetUrlForExtreme(serviceUrlForSelect, CombineFilterQueries(filterExpression, filterExpressionExtreme), columnName, descending);

                            if (extremeUrl == null)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': '{Name}' declares no request for '{aggregateRequest}'.", "itgenagg027", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                                return (ActionResultStatus.Incapable, null);
                            }

                            jsonWalkInfoList ??= ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, dbColumns);

                            object value;

                            try
                            {
                                // A fresh pool per request, sized for the rows of one fetch.
                                NamedArrayPool pool = new(100000);

                                // Only the aggregated column is read, and only the first row is
                                // kept, since the sort puts the extreme there.
                                NamedArray namedArray = FetchDataOnePartition(owner, executionOptions, extremeUrl, partitionCodeNotNull, odataObjectDefinition.BasePath, jsonWalkInfoList, odataObjectDefinition, dbColumns, null, null, sqlExecutionStep, tableFunctionName + "/" + aggregateRequest.Function.ToString().ToLowerInvariant(), new HashSet<string>([ columnName ], SqlUtility.ColumnNameComparer), pool).FirstOrDefault();

                                // A partition with no matching row yields no row, and value stays
                                // null.
                                value = namedArray != null && namedArray.TryGetValue(columnName, out object extremeValue) ? extremeValue : null;
                            }
                            catch (Exception e)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"No aggregate pushed to '{tableFunctionName}': the platform refused '{aggregateRequest}' with '{e.GetMessageCode(owner, executionOptions, "itgenoda771")}'. The rows are read instead.", "itgenagg028", LoggingLevel.Info, null, null, null, null, null, Name, tableFunctionName);

                                return (ActionResultStatus.Incapable, null);
                            }

                            // A partition without a value leaves the slot unchanged. Otherwise the
                            // slot keeps the larger value for Max or the smaller for Min. Example:
                            // Max of 7 in one partition and 9 in another leaves 9.
                            if (value != null)
                            {
                                aggregates [ i ] = PickByComparison(owner, executionOptions, aggregates [ i ], value, descending);
                            }
                        }
                    }
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Pushed {aggregateRequests.Length:N0} aggregate(s) to '{Name}' over {allPartitionCodes.Length:N0} partition(s) for '{tableFunctionName}'.", "itgenagg009", LoggingLevel.Info, null, null, null, aggregateRequests.Length, null, Name, tableFunctionName);

                return (ActionResultStatus.Successful, aggregates);
            }
            catch (Exception e)
            {
                // The table name is attached to the exception data before the rethrow. The bare
                // throw keeps the original stack trace.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-aggregates-table", tableFunctionName, false);

                throw;
            }
        }

        /// <summary>
        /// Whether a count of the rows of a relation may answer from requesting offsets until none is left.
        /// </summary>
        protected virtual bool CanCountRowsByOffsetProbe(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
        {
            // The default disables offset probing, so both the lone Count shortcut and the
            // SeveralRequests cost stay unused unless a subclass overrides this.
            return false;
        }
        #endregion

        /// <summary>
        /// How much it costs to ask a relation for a count of its rows.
        /// </summary>
        public override RowCountCost GetRowCountCost(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, bool withFilter)
        {
            // Without OData metadata and a select URL, no request can count, so the count needs a
            // statement.
            if (objectDefinition is not ODataObjectDefinition odataObjectDefinition
                || String.IsNullOrEmpty(odataObjectDefinition.ServiceUrlForSelect))
            {
                return RowCountCost.Statement;
            }

            (string serviceUrlForSelect, string filterExpression) = SplitUrlAndFilter(odataObjectDefinition.ServiceUrlForSelect);

            // To test whether a count request can carry a filter, an always-true condition is
            // appended. Example: "$filter=a eq 1" becomes "$filter=a eq 1 and 1 eq 1", and an
            // empty filter becomes "$filter=1 eq 1".
            string filterExpressionTrue = withFilter
                                              ? String.IsNullOrEmpty(filterExpression) ? "$filter=1 eq 1" : $"{filterExpression} and 1 eq 1"
                                              : filterExpression;

            // Any count URL built from these parts means one request answers the count.
            if (GetUrlForCount(serviceUrlForSelect, filterExpressionTrue, odataObjectDefinition.ServiceUrlForSelect) != null)
            {
                return RowCountCost.OneRequest;
            }

            // Probing is priced only without a filter, since the probe is asked here with no query
            // object or parameters.
            if (!withFilter && CanCountRowsByOffsetProbe(owner, executionOptions, sqlExecutionStep, odataObjectDefinition, null, null))
            {
                return RowCountCost.SeveralRequests;
            }

            return RowCountCost.Statement;
        }

        /// <summary>
        /// The number of rows to request per offset probe.
        /// </summary>
        protected virtual int GetRowCountProbePageSize(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition)
        {
            // By default a probe page is the provider's ordinary page size.
            return PageSize;
        }

        /// <summary>
        /// The number of rows that a request of the service asks for: the page size of the provider.
        /// </summary>
        protected int GetCalculatedPageSize(GlobalState owner, ExecutionOptions executionOptions) => PageSize;

        /// <summary>
        /// The number of offset probes allowed in flight at once.
        /// </summary>
        protected virtual int RowCountProbeInitialPages
            => 5;

        /// <summary>
        /// Static, so a value set here applies to every provider instance until it is reset to
        /// null.
        /// </summary>
        internal static int? RowCountProbePageSizeOverride { get => rowCountProbePageSizeOverride; set => rowCountProbePageSizeOverride = value; }
        internal static int? RowCountProbePagesOverride { get => rowCountProbePagesOverride; set => rowCountProbePagesOverride = value; }

        /// <summary>
        /// The page size and the allowed number of parallel probes by offset of a relation.
        /// </summary>
        private protected (int pageSize, int allowedInitialPages) GetRowCountProbeSettings(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition)
        {
            // Read once, so the page size and the choice of the page count below see the same
            // override.
            int? pageSizeOverride = RowCountProbePageSizeOverride;

            int pageSize = pageSizeOverride ?? GetRowCountProbePageSize(owner, executionOptions, objectDefinition);

            // The page count override wins. Otherwise an overridden page size allows 2 pages in
            // flight, and without any override the provider's RowCountProbeInitialPages applies.
            // Example: page size override 50 and no page override give (50, 2).
            int allowedInitialPages = RowCountProbePagesOverride ?? (pageSizeOverride.HasValue ? 2 : RowCountProbeInitialPages);

            return (pageSize, allowedInitialPages);
        }

        /// <summary>
        /// The greatest offset a relation answers to an offset probe.
        /// </summary>
        protected virtual long GetRowCountProbeMaximumOffset(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition)
        {
            // The default sets no practical bound, and it is returned as a long although its value
            // is int.MaxValue.
            return int.MaxValue;
        }

        /// <summary>
        /// The request of one page at an offset.
        /// </summary>
        protected virtual string GetRowCountProbeUrl(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition, string url, long offset, int limit)
        {
            // A provider that enables offset probing must override this, or the first probe
            // throws.
            throw new DraritixSystemException(owner, executionOptions, "itgenagg100", $"'{Name}' counts by probing offsets without stating the URL of a request.");
        }

        /// <summary>
        /// The number of rows answered to one offset probe.
        /// </summary>
        protected virtual int CountRowsOfRowCountProbe(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, string url, string partitionCode, ParameterList parameters, CacheSettings cacheSettings, string callSafeName, int limit)
        {
            // Probes ask for JSON and carry the table function parameters, unlike the count
            // request in FetchAggregatesInternal.
            string answer = Get(owner, executionOptions, sqlExecutionStep, url, "application/json", objectDefinition, null, partitionCode, cacheSettings, true, false, parameters, out ExecutionStatistics executionStatisticsForOperation, callSafeName, null, null, true);

            // Fetching and counting are separate hooks, so a provider can change how answers are
            // counted without changing how they are fetched.
            return CountRowsInRowCountProbeAnswer(owner, executionOptions, objectDefinition, answer, limit);
        }

        /// <summary>
        /// The number of rows in the answer to one offset probe.
        /// </summary>
        protected virtual int CountRowsInRowCountProbeAnswer(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition, string answer, int limit)
        {
            // An empty answer throws instead of counting as zero rows, which could otherwise end
            // the probing too early.
            if (String.IsNullOrWhiteSpace(answer))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenagg100", "The platform answered nothing to a request of a count by probing offsets.");
            }

            JToken tokens = JToken.Parse(answer);

            string basePath = objectDefinition.BasePath;

            // An empty base path or "[*]" means the answer itself is the array of rows. Example:
            // an array of two objects counts 2, and a non-array answer throws.
            if (String.IsNullOrEmpty(basePath) || basePath == "[*]")
            {
                return tokens is JArray rows
                    ? rows.Count
                    : throw new DraritixSystemException(owner, executionOptions, "itgenagg100", "The rows of an answer can not be counted without a base path.");
            }

            // Other base paths are used as JSONPath, with "$." prefixed when the path does not
            // start with "$". Example: "value[*]" becomes "$.value[*]", and each matched token
            // counts as one row.
            return tokens.SelectTokens(basePath.StartsWith("$", StringComparison.Ordinal) ? basePath : $"$.{basePath}").Count();
        }
    }
}
