/*
 * Pushes a grouped aggregation down to an OData-style HTTP platform as one `$apply` request,
 * answering one row per group: the grouping values first, then the aggregate values. The method
 * first checks every condition under which the platform's answer could differ from the engine's,
 * and returns Error with null rows whenever one fails. It then builds a single URL from the
 * filtered request and the aggregate clauses, and sends it once per partition, replacing the
 * partition placeholder each time and following next links. Each answered row is converted to the
 * declared types and handed to AccumulateGroup, with the group limit checked along the way. Any
 * exception inside the try also ends in Error, with a trace message saying the rows are read
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Newtonsoft.Json.Linq;

using Draritix.Data.Providers.Http;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Basic plugin for producer of data which is consumed as JSON.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase
        : HttpBasedProvider, IJsonConsumingProvider
    {
        #region Overrides of HttpBasedProvider
        /// <summary>
        /// The answer is either Successful with the accumulated rows, or Error with null rows.
        /// Error is returned for every refusal, every failed conversion and every exception, so the
        /// caller sees no partial result.
        /// </summary>
        protected override ( ActionResultStatus status, IReadOnlyList<object[]> rows) FetchGroupedAggregatesInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject? queryObject,
            ParameterList? parameters,
            DatabaseColumn[]? groupingColumns,
            AggregateRequest[]? aggregateRequests)
        {
            // Both lists must hold at least one entry. A grouping without columns or without
            // aggregates is refused here before anything else is looked at.
            if (groupingColumns == null || groupingColumns.Length == 0
                                        || aggregateRequests == null || aggregateRequests.Length == 0)
            {
                return (ActionResultStatus.Error, null);
            }

            // Resolved outside the try so that the catch block can still name the object in its
            // trace message.
            string fullObject = entityFields.GetFullQualifiedName(
                owner,
                executionOptions);

            try
            {
                // A question as of a point in time is not grouped at the platform.
                if (queryObject?.PointInTime != null)
                {
                    return (ActionResultStatus.Error, null);
                }

                // A value of zero or less switches grouping off for this data container. Otherwise
                // the value caps the number of groups, both as reported by the platform and as
                // accumulated from the answers.
                long maximumGroups = GetMaximumGroupsPushedDown(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

                if (maximumGroups <= 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No group by pushed to '{fullObject}': grouping is switched off on this data container.",
                        "itgenagg063", LoggingLevel.Info,
                        dataProviderName: Name,
                        objectName: fullObject);

                    return (ActionResultStatus.Error, null);
                }

                // Holds the column names in the same order as groupingColumns. They are used both
                // to build the grouping clause and to read each group's values back out of the
                // answered JSON rows.
                string[] groupingNames = new string[groupingColumns.Length];

                for (int i = 0; i < groupingColumns.Length; i++)
                {
                    // Every grouping column is checked in turn, and the first one that fails ends
                    // the whole pushdown. No partial grouping is ever sent.
                    if (!CanGroupByColumn(groupingColumns[i]))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"No group by pushed to '{fullObject}': '{Name}' has not been measured to group over a column of the type of '{groupingColumns[i].Name}'.",
                            "itgenagg064", LoggingLevel.Info,
                            dataProviderName: Name,
                            objectName: fullObject);

                        return (ActionResultStatus.Error, null);
                    }

                    // Grouping text with the comparer of the platform may fold values which the engine
                    // keeps apart. Only a platform which has been measured on this groups text.
                    if (groupingColumns[i].DotnetDataTypeChecked == "string"
                        && !SupportsOrdinalTextGrouping)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"No group by pushed to '{fullObject}': '{Name}' has not been established to compare text the way the engine does, so grouping on '{groupingColumns[i].Name}' would risk folding two values into one.",
                            "itgenagg065", LoggingLevel.Info,
                            dataProviderName: Name,
                            objectName: fullObject);

                        return (ActionResultStatus.Error, null);
                    }
                    // Filled only after both checks pass for this column, so a refused column
                    // never reaches the URL.
                    groupingNames[i] = groupingColumns[i].Name;
                }

                // Aliases share the index of their request, so aggregateAliases[i] always names
                // the answer to aggregateRequests[i].
                string[] aggregateAliases = new string[aggregateRequests.Length];
                // The capacity of 32 characters per aggregate is only an initial size; the builder
                // grows as needed.
                StringBuilder aggregateClauses = new StringBuilder(aggregateRequests.Length * 32);

                for (int i = 0; i < aggregateRequests.Length; i++)
                {
                    AggregateRequest request = aggregateRequests[i];

                    // Aliases depend only on position, so the answer is mapped back by index. The
                    // third aggregate, for instance, is read from "fenladex2".
                    aggregateAliases[i] = "fenladex" + i.ToString(CultureInfo.InvariantCulture);

                    // Clauses are joined by commas with no leading comma. Two requests, a row
                    // count and a max over Amount, give
                    // "%24count%20as%20fenladex0,Amount%20with%20max%20as%20fenladex1".
                    if (aggregateClauses.Length > 0)
                    {
                        aggregateClauses.Append(',');
                    }

                    if (request.Function == AggregateFunction.Count
                        && request.Column == null)
                    {
                        // A count without a column counts rows, sent percent-encoded as "$count as
                        // fenladex0".
                        aggregateClauses.Append("%24count%20as%20");
                        aggregateClauses.Append(aggregateAliases[i]);
                    }
                    else
                    {
                        // Reached by a Count that has a column, or by any other function. A
                        // non-count function without a column has nothing to aggregate and is
                        // refused here.
                        if (request.Column == null
                            || !CanAggregateOverColumn(request.Column))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"No group by pushed to '{fullObject}': '{request}' is not answered over this platform.",
                                "itgenagg066", LoggingLevel.Info,
                                dataProviderName: Name,
                                objectName: fullObject);

                            return (ActionResultStatus.Error, null);
                        }

                        // Nullable != false refuses both true and null, so only a column
                        // explicitly declared non-nullable may be summed on the platform.
                        if (request.Function == AggregateFunction.Sum
                            && request.Column.Nullable != false)
                        {
                            // The message explains the risk: a total over a nullable column may
                            // come back as zero where the engine gives null.
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"No group by pushed to '{fullObject}': a total over the nullable column '{request.Column.Name}' may answer zero where the engine answers null.",
                                "itgenagg067", LoggingLevel.Info,
                                dataProviderName: Name,
                                objectName: fullObject);

                            return (ActionResultStatus.Error, null);
                        }

                        // The clause reads "column with function as alias" with spaces
                        // percent-encoded. A Sum over Amount at position 1 gives
                        // "Amount%20with%20sum%20as%20fenladex1".
                        aggregateClauses.Append(request.Column.Name);
                        aggregateClauses.Append("%20with%20");
                        // The function keyword is the enum member's name lowercased with the
                        // invariant culture, so it does not change with the current culture.
                        aggregateClauses.Append(request.Function.ToString().ToLowerInvariant());
                        aggregateClauses.Append("%20as%20");
                        aggregateClauses.Append(aggregateAliases[i]);
                    }
                }

                // The object definition supplies the select URL checked next, and is also used for
                // partition lookup and for every request.
                ObjectDefinition objectDefinition = GetDataContainerMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep).GetObjectDefinitionByName(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  fullObject);

                // Only an OData definition with a select URL can be grouped. The casts to
                // ODataObjectDefinition further down rely on this check.
                if (objectDefinition is not ODataObjectDefinition
                    || string.IsNullOrEmpty(((ODataObjectDefinition)objectDefinition).ServiceUrlForSelect))
                {
                    return (ActionResultStatus.Error, null);
                }

                // Grouping over text compares the text the way the platform chooses, which may
                // not be the comparison of the engine. Unless the platform has been measured to
                // compare text the way the engine does, any filter on text makes the grouping
                // be answered over the rows.
                SimpleFilter? textFilter = PlatformComparesTextAsTheEngine
                    ? null
                    : GetFirstFilterOnText(queryObject);

                // A text filter only matters when the platform has not been measured to compare
                // text the way the engine does. Otherwise textFilter stays null and this branch is
                // skipped.
                if (textFilter != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No group by pushed to '{fullObject}': the filter on '{textFilter.Field?.Name}' compares text, which the platform may compare otherwise, such as without regard to case.",
                        "itgenagg102", LoggingLevel.Info,
                        dataProviderName: Name,
                        objectName: fullObject);

                    return (ActionResultStatus.Error, null);
                }

                JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fullObject);

                // Translates the query's filters into request URLs. unexpressedFilters collects
                // the filters that could not be sent, requestsOut holds the resulting URLs, and
                // textFilterKept reports whether every text filter was sent whole. Each of these
                // is checked below.
                this.ApplyServerSideFilters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fullObject,
                    (ODataObjectDefinition) objectDefinition,
                    fields,
                    queryObject,
                    parameters,
                    out var unexpressedFilters,
                    out var requestsOut,
                    out bool textFilterKept);

                // A filter the platform cannot be asked for defines which groups belong:
                // the platform would group more rows than were asked for, and the rows
                // are read instead.
                if (unexpressedFilters is { Count: > 0 })
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No group by pushed to '{fullObject}': {unexpressedFilters.Count:N0} filter(s) could not be expressed for the platform, so it would group more rows than were asked for.",
                        "itgenagg050", LoggingLevel.Info,
                        dataProviderName: Name,
                        objectName: fullObject,
                        recordsAffected: unexpressedFilters.Count);

                    return (ActionResultStatus.Error, null);
                }

                // A filter cut to a prefix, or left out because the url must not grow longer,
                // has the same consequence: the platform would group more than was asked for.
                if (!textFilterKept)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No group by pushed to '{fullObject}': a filter was cut to a prefix or left out for the length of the URL, so the platform would group more rows than were asked for.",
                        "itgenagg101", LoggingLevel.Info,
                        dataProviderName: Name,
                        objectName: fullObject);

                    return (ActionResultStatus.Error, null);
                }

                // Exactly one request is required. Zero requests, or two that might overlap and
                // answer the same group twice, both refuse the pushdown.
                if (requestsOut == null
                    || requestsOut.Length != 1)
                {
                    // A grouping answered over several requests could answer a group once
                    // per request it covers, since the requests may overlap.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No group by pushed to '{fullObject}': the filters fan out over several requests, which may overlap.",
                        "itgenagg068", LoggingLevel.Info,
                        dataProviderName: Name,
                        objectName: fullObject);

                    return (ActionResultStatus.Error, null);
                }

                ( string urlAgg, string urlFilterForApply) = SplitUrlIntoBaseAndFilterForApply(
                    requestsOut[0]);

                // Combines the base URL, the filter part split off the single request, the
                // grouping names and the aggregate clauses. A null result means this provider
                // declares no request form for grouping.
                string url = GetUrlForGroupedAggregate(
                    urlAgg,
                    urlFilterForApply,
                    groupingNames,
                    aggregateClauses.ToString());

                if (url == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No group by pushed to '{fullObject}': '{Name}' declares no request for a grouping.",
                        "itgenagg069", LoggingLevel.Info,
                        dataProviderName: Name,
                        objectName: fullObject);

                    return (ActionResultStatus.Error, null);
                }

                // Partitions given explicitly in the execution options take precedence. Otherwise
                // they are derived from the query object, and null means no partition restriction
                // was found.
                string[] partitionsSelected = executionOptions.Partitions is { Length: > 0 } explicitPartitions
                    ? explicitPartitions
                    : queryObject == null
                        ? null
                        : GetPartitionsFromQueryObject(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            queryObject);

                // When ForcePartitionsOutOfContext is set and partitions were selected, those are
                // queried as given, minus duplicates. Otherwise the provider's partitions are kept
                // where they are selected, or all of them when the selection is null. For example,
                // provider partitions A, B and C with a selection of B and D give only B.
                string[] partitionsToQuery = (
                        executionOptions.ForcePartitionsOutOfContext && partitionsSelected != null
                            ? partitionsSelected.Distinct().ToArray()
                            : (GetPartitionsToQuery(
                                  owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  objectDefinition)
                              ?? Array.Empty<string>()).Where(i => partitionsSelected?.Contains(i) != false).ToArray()
                    )
                    ;

                // With no partition left there is nothing to ask, and an empty Successful answer
                // would wrongly claim zero groups, so Error is returned instead.
                if (partitionsToQuery.Length == 0)
                {
                    return (ActionResultStatus.Error, null);
                }

                CacheSettings cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                    owner,
                    executionOptions,
                    IsPublicDataSource);

                // The dictionary uses an ordinal key comparer. It is passed to AccumulateGroup
                // together with answeredRows, and answeredRows is the list returned on success.
                Dictionary<string, object[]> groupsByKey = new Dictionary<string, object[]>(StringComparer.Ordinal);
                List<object[]> answeredRows = new List<object[]>();
                // Counts every page fetched, across all partitions. It is only used in the success
                // trace.
                int requestCount = 0;

                foreach (string good in partitionsToQuery)
                {
                    string partitionCode = GetPartitionCodeNotNull(good, objectDefinition);

                    // Without a placeholder, every partition is sent the same URL.
                    string urlToUse = string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                        ? url
                        : url.Replace(
                            ServiceUrlPartitionPlaceHolder,
                            partitionCode);

                    // This loop follows paging. urlToUse is replaced by the page's @odata.nextLink
                    // at the end of each pass, and a missing link gives null, which ends the loop
                    // for this partition.
                    while (!string.IsNullOrEmpty(urlToUse))
                    {
                        requestCount++;
                        string jsonEncoded = Get(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            urlToUse,
                            "application/json;charset=utf-8",
                            objectDefinition,
                            null,
                            partitionCode,
                            cacheSettings,
                            true,
                            false,
                            null,
                            out ExecutionStatistics _,
                            $"{fullObject}/$apply",
                            null,
                            null,
                            true,
                            null,
                            true,
                            null);

                        // An empty body ends the grouping with Error and no trace message.
                        if (String.IsNullOrEmpty(jsonEncoded))
                        {
                            return (ActionResultStatus.Error, null);
                        }

                        // Invalid JSON makes JObject.Parse throw, which lands in the catch below.
                        JObject responseDocument = JObject.Parse(jsonEncoded);

                        // The count is optional. When present, it is checked against the maximum
                        // on every page before any of that page's rows are read.
                        long? count = responseDocument["@odata.count"]?.ToObject<long?>();

                        if (count.HasValue
                            && count.Value > maximumGroups)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"No group by pushed to '{fullObject}': the platform reports {count.Value:N0} group(s), past the maximum of {maximumGroups:N0}. Add a filter or raise 'group-by-pushdown-max-groups'.",
                                "itgenagg092", LoggingLevel.Info,
                                dataProviderName: Name,
                                objectName: fullObject,
                                recordsAffected: count.Value);

                            return (ActionResultStatus.Error, null);
                        }

                        // A document whose "value" is missing or is not an array cannot hold
                        // groups and is refused.
                        JArray values = responseDocument["value"] as JArray;

                        if (values == null)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"No group by pushed to '{fullObject}': the platform answered a grouping request with a document holding no rows.",
                                "itgenagg070", LoggingLevel.Info,
                                dataProviderName: Name,
                                objectName: fullObject);

                            return (ActionResultStatus.Error, null);
                        }

                        foreach (JToken value in values)
                        {
                            JObject row = value as JObject;

                            // Any element that is not an object, or whose shape
                            // CheckGroupedAnswerShape rejects for these names and aliases, refuses
                            // the whole answer.
                            if (row == null
                                || !CheckGroupedAnswerShape(
                                    row,
                                    groupingNames,
                                    aggregateAliases))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"No group by pushed to '{fullObject}': '{Name}' answered rows which are not the groups that were asked for, so the grouping clause was ignored.",
                                    "itgenagg071", LoggingLevel.Info,
                                    dataProviderName: Name,
                                    objectName: fullObject);

                                return (ActionResultStatus.Error, null);
                            }

                            // Grouping values sit at indexes 0 to g-1 and aggregates at g onward.
                            // With 2 grouping columns and 3 aggregates the row has length 5, and
                            // the third aggregate is at index 4.
                            object[] output = new object[groupingColumns.Length + aggregateRequests.Length];

                            for (int i = 0; i < groupingColumns.Length; i++)
                            {
                                // The grouping value is read from the property named after the
                                // column, the same name sent in the grouping clause.
                                JToken raw = row[groupingNames[i]];

                                // A missing property and a JSON null both become a null grouping
                                // value, without any conversion.
                                if (raw == null || raw.Type == JTokenType.Null)
                                {
                                    output[i] = null;
                                    continue;
                                }

                                ( bool outcome, object converted) = TryConvertToColumnType(
                                    owner,
                                    executionOptions,
                                    raw.ToObject<object>(),
                                    groupingColumns[i]);

                                // A grouping value that cannot be converted to its column's
                                // declared type refuses the whole answer.
                                if (!outcome)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"No group by pushed to '{fullObject}': the value '{Name}' answered for the grouping column '{groupingNames[i]}' cannot be brought to the type declared for it.",
                                        "itgenagg072", LoggingLevel.Info,
                                        dataProviderName: Name,
                                        objectName: fullObject);

                                    return (ActionResultStatus.Error, null);
                                }

                                output[i] = converted;
                            }

                            for (int i = 0; i < aggregateRequests.Length; i++)
                            {
                                JToken raw = row[aggregateAliases[i]];

                                if (raw == null || raw.Type == JTokenType.Null)
                                {
                                    output[groupingColumns.Length + i] = null;
                                    continue;
                                }

                                // A JSON null was already handled above, so a null returned here
                                // means the conversion failed. That ends the pushdown without a
                                // trace message.
                                object converted = ConvertAggregateValue(
                                    owner,
                                    executionOptions,
                                    raw.ToObject<object>(),
                                    aggregateRequests[i]);

                                if (converted == null)
                                {
                                    return (ActionResultStatus.Error, null);
                                }

                                output[groupingColumns.Length + i] = converted;
                            }

                            // Called with the completed row, the grouping width and the aggregate
                            // requests, so it can tell the key part of the row from the aggregate
                            // part.
                            AccumulateGroup(
                                owner,
                                executionOptions,
                                groupsByKey,
                                answeredRows,
                                output,
                                groupingColumns.Length,
                                aggregateRequests);

                            // Checked after every accumulated row. With a maximum of 1000, the
                            // 1001st group in answeredRows triggers the refusal.
                            if (answeredRows.Count > maximumGroups)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"No group by pushed to '{fullObject}': more than the maximum of {maximumGroups:N0} group(s) were answered. Add a filter or raise 'group-by-pushdown-max-groups'.",
                                    "itgenagg093", LoggingLevel.Info,
                                    dataProviderName: Name,
                                    objectName: fullObject,
                                    recordsAffected: maximumGroups);

                                return (ActionResultStatus.Error, null);
                            }
                        }

                        // A missing or null next link gives null, so the while loop ends after
                        // this page.
                        urlToUse = responseDocument["@odata.nextLink"]?.ToObject<string>();
                    }
                }

                // Reached only after every partition and every page has been read without refusal.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Pushed a group by over {groupingColumns.Length:N0} column(s) with {aggregateRequests.Length:N0} aggregate(s) to '{Name}' for '{fullObject}' in {requestCount:N0} request(s) over {partitionsToQuery.Length:N0} partition(s), answering {answeredRows.Count:N0} group(s).",
                    "itgenagg057", LoggingLevel.Info,
                    dataProviderName: Name,
                    objectName: fullObject,
                    recordsAffected: answeredRows.Count);

                return (ActionResultStatus.Successful, answeredRows);
            }
            catch (Exception ex)
            {
                // Any exception raised in the try, from the HTTP call, the parsing or a
                // conversion, is traced with its message code and turned into Error.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"No group by pushed to '{fullObject}': the platform refused the grouping with '{ex.GetMessageCode(owner, executionOptions, "itgenoda771")}'. The rows are read instead.",
                    "itgenagg073", LoggingLevel.Info,
                    dataProviderName: Name,
                    objectName: fullObject);

                return (ActionResultStatus.Error, null);
            }
        }
        #endregion Overrides of HttpBasedProvider
    }
}
