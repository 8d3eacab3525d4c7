using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Base class to support a JSON response, typically OData.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Derives the row count of a source object from a total count stated once by the source (e.g. OData <code>@odata.count</code>).
        /// </summary>
        /// <param name="owner">Global context.</param>
        /// <param name="executionOptions">Options while executing.</param>
        /// <param name="sqlExecutionStep">Current execution step.</param>
        /// <param name="objectDefinition">Dictionary definition of the source object.</param>
        /// <param name="url">Request URL for one partition of the source object.</param>
        /// <param name="partitionCode">Partition code of that URL, or null/empty if there is no partition.</param>
        /// <param name="parameters">Parameters of the current Dml execution, used while loading filters.</param>
        /// <param name="cacheSettings">Cache settings of the current execution.</param>
        /// <param name="callSafeName">Safe name to use when registering the call.</param>
        /// <returns>Total row count, or null if not available; and number of HTTP requests to determine it.</returns>
        protected virtual (long? totalRowCount, int httpRequestsPerformed) GetRowCountFromStatedTotal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ODataObjectDefinition objectDefinition,
            string url,
            string partitionCode,
            ParameterList parameters,
            CacheSettings cacheSettings,
            string callSafeName)
        {
            // By default there is no stated total and no request is spent, so the caller always
            // goes on to probe offsets.
            return (null, 0);
        }

        /// <summary>
        /// Returns whether the query object waives filtering.
        /// Any filter, including one on an OData system column, means the url is confined with pushed filters and must not be answered with probed offsets.
        /// </summary>
        /// <param name="queryObject">Query sent to the source object.</param>
        /// <returns>True in case the result is not confined.</returns>
        protected static bool HasNoFilter(QueryObject queryObject)
        {
            // A null query object counts as unfiltered.
            return queryObject == null || !queryObject.HasAnyFilter;
        }

        /// <summary>
        /// Sets the paging parameters of a row count probe URL.
        /// </summary>
        /// <param name="url">Request URL for one partition of the source object.</param>
        /// <param name="offsetParameterName">Query string parameter name of the offset of the data source object, e.g. <code>$skip</code>.</param>
        /// <param name="offset">Offset of the data source object.</param>
        /// <param name="limitParameterName">Query string parameter name of the number of data source object rows to request, e.g. <code>$top</code>.</param>
        /// <param name="limit">Maximum number of data source object rows.</param>
        /// <returns>Url for the count probe.</returns>
        protected static string SetRowCountProbeQueryParameters(
            string url,
            string offsetParameterName,
            long offset,
            string limitParameterName,
            int limit)
        {
            // Invariant culture keeps the numbers free of group separators in every culture, e.g.
            // 1000 stays "1000".
            return
                HttpHelper.AddQueryParameterToUrl(
                    HttpHelper.AddQueryParameterToUrl(url, limitParameterName, limit.ToString(CultureInfo.InvariantCulture)),
                    offsetParameterName,
                    offset.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns a row count determined by probing rows per offset when this source offers nothing better; else <c>ActionResultStatus.Error</c>.
        /// </summary>
        /// <param name="owner">Global context.</param>
        /// <param name="executionOptions">Options while executing.</param>
        /// <param name="sqlExecutionStep">Current execution step.</param>
        /// <param name="objectDefinition">Dictionary definition of the source object.</param>
        /// <param name="objectName">Object name of the source object.</param>
        /// <param name="queryObject">Query sent to the source object, or null.</param>
        /// <param name="parameters">Parameters of the current Dml execution, used while loading filters.</param>
        private (ActionResultStatus status, object[] returnValues) CountByProbingOffsets(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ODataObjectDefinition objectDefinition,
            string objectName,
            QueryObject queryObject,
            ParameterList parameters)
        {
            try
            {
                var fields = GetFieldsForObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectName);

                ApplyServerSideFilters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectName,
                    objectDefinition,
                    fields,
                    queryObject,
                    parameters,
                    out Dictionary<string, List<SimpleFilter>> clientSideFilters,
                    out string[] serviceUrlsForSelect,
                    out bool ignoreConfinement);

                // Probing counts only what one URL returns from the platform. Any client-side
                // filter would drop rows after the count was taken. A confined result, or zero or
                // several URLs, would make a probed total disagree with a read. Each of these
                // cases falls back to reading the rows.
                if ((clientSideFilters?.Count > 0) || !ignoreConfinement || serviceUrlsForSelect == null || serviceUrlsForSelect.Length != 1)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"No count by probing offsets of '{objectName}': not every filter reaches the platform whole in one URL. The rows are read instead.",
                        "itgenagg101",
                        LoggingLevel.Debug,
                        processInformation: Name,
                        objectOfOperation: objectName);

                    return
                        (
                            ActionResultStatus.Error,
                            null
                        );
                }

                // Without a query object there is no selection, so every partition is counted.
                var selectedPartitions =
                    queryObject == null
                        ? null
                        : GetPartitionsFromQueryObject(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            queryObject);

                // With ForcePartitionsOutOfContext and a selection, the selected codes are used
                // deduplicated, even ones the source would not list. Otherwise the source's
                // partitions are kept when they are selected, or all of them when nothing is
                // selected. A null source list counts as empty.
                var partitions =
                    (executionOptions.ForcePartitionsOutOfContext && selectedPartitions != null
                        ? selectedPartitions.Distinct()
                        : (GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition) ?? Array.Empty<string>())
                            .Where(p => selectedPartitions == null || selectedPartitions.Contains(p))
                    ).ToArray();

                // No partitions gives an unknown result rather than zero, so an empty selection
                // never claims the source has no rows.
                if (partitions.Length == 0)
                {
                    return
                        (
                            ActionResultStatus.Error,
                            null
                        );
                }

                var cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                    owner,
                    executionOptions,
                    IsPublicDataSource);

                // The "/count" suffix keeps count calls apart from reads registered under the
                // plain object name.
                var callSafeName = $"{objectName}/count";

                var (initialLimit, maximumLimit) = GetRowCountProbeSettings(owner, executionOptions, objectDefinition);

                var maximumOffset = GetRowCountProbeMaximumOffset(owner, executionOptions, objectDefinition);

                // A long total, since the sum over partitions can exceed the range of int.
                var totalRowCount = 0L;
                var httpRequestsIssued = 0;

                foreach (var partition in partitions)
                {
                    var partitionNotNull = GetPartitionCodeNotNull(partition, objectDefinition);

                    var partitionUrl =
                        string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                            ? serviceUrlsForSelect[0]
                            : serviceUrlsForSelect[0].Replace(ServiceUrlPartitionPlaceHolder, partitionNotNull);

                    long? stated = null;
                    int statedRequestsIssued = 0;

                    // A page size override forces real probing, so the stated total is not asked
                    // for at all.
                    if (!RowCountProbePageSizeOverride.HasValue)
                    {
                        (stated, statedRequestsIssued) =
                            GetRowCountFromStatedTotal(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                partitionUrl,
                                partitionNotNull,
                                parameters,
                                cacheSettings,
                                callSafeName);
                    }

                    // Requests spent on the stated total are counted even when it yields nothing,
                    // so the trace shows every request made.
                    httpRequestsIssued += statedRequestsIssued;

                    if (stated.HasValue)
                    {
                        totalRowCount += stated.Value;

                        // A stated total replaces probing for this partition only. The other
                        // partitions may still be probed.
                        continue;
                    }

                    (long? countInPartition, int httpRequestsForPartition) =
                        RowCountByOffsetProbe.Count(
                            initialLimit,
                            maximumLimit,
                            maximumOffset,
                            (offset, limit)
                                =>
                            {
                                var probeUrl = GetRowCountProbeUrl(
                                    owner,
                                    executionOptions,
                                    objectDefinition,
                                    partitionUrl,
                                    offset,
                                    limit);

                                return CountRowsOfRowCountProbe(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectDefinition,
                                    probeUrl,
                                    partitionNotNull,
                                    parameters,
                                    cacheSettings,
                                    callSafeName,
                                    limit);
                            });

                    httpRequestsIssued += httpRequestsForPartition;

                    // A single partition without a count abandons the whole total. Adding the
                    // other partitions alone would understate it.
                    if (!countInPartition.HasValue)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"No count by probing offsets of '{objectName}' in partition '{partitionNotNull}': the answers did not add up after {httpRequestsForPartition:N0} requests, as when rows change while counting, or the rows go beyond the largest offset of {maximumOffset:N0}. The rows are read instead.",
                            "itgenagg099",
                            LoggingLevel.Debug,
                            processInformation: Name,
                            objectOfOperation: objectName,
                            code: partitionNotNull,
                            valueNumber: httpRequestsForPartition);

                        return
                            (
                                ActionResultStatus.Error,
                                null
                            );
                    }

                    totalRowCount += countInPartition.Value;
                }

                // Registers one row for the single count value returned.
                IncreaseLogicalSessionIORows(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    null,
                    1);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Counted {totalRowCount:N0} rows of '{objectName}' over {partitions.Length:N0} partition(s) by probing offsets in {httpRequestsIssued:N0} requests.",
                    "itgenagg098",
                    LoggingLevel.Debug,
                    processInformation: Name,
                    objectOfOperation: objectName,
                    valueNumber: totalRowCount);

                return
                    (
                        ActionResultStatus.Successful,
                        new object[]
                            {
                                totalRowCount
                            }
                    );
            }
            catch (Exception exception) when (!(exception is OperationCanceledException))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No count by probing offsets of '{objectName}': the platform refused with '{exception.GetMessageCode(owner, executionOptions, "itgenagg099")}'. The rows are read instead.",
                    "itgenagg099",
                    LoggingLevel.Debug,
                    processInformation: Name,
                    objectOfOperation: objectName);

                return
                    (
                        ActionResultStatus.Error,
                        null
                    );
            }
        }

        /// <summary>
        /// Determines the server-side filters and service URLs of a row count.
        /// </summary>
        /// <param name="owner">Global context.</param>
        /// <param name="executionOptions">Options while executing.</param>
        /// <param name="sqlExecutionStep">Current execution step.</param>
        /// <param name="objectName">Object name of the source object.</param>
        /// <param name="objectDefinition">Dictionary definition of the source object.</param>
        /// <param name="columnDefinitions">Dictionary column definitions of the source object.</param>
        /// <param name="queryObject">Query sent to the source object, or null.</param>
        /// <param name="parameters">Parameters of the current Dml execution, used while loading filters.</param>
        /// <param name="clientSideFilters">Filters to apply on the client side.</param>
        /// <param name="serviceUrlsForSelect">URLs constructed from the query object.</param>
        /// <param name="ignoreConfinement">Outcome of the server-side filter determination.</param>
        private void ApplyServerSideFilters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string objectName,
            ODataObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection columnDefinitions,
            QueryObject queryObject,
            ParameterList parameters,
            out Dictionary<string, List<SimpleFilter>> clientSideFilters,
            out string[] serviceUrlsForSelect,
            out bool ignoreConfinement)
        {
            try
            {
                // Cleared before the call so that a value left over from an earlier call on this
                // thread cannot be taken as this call's outcome.
                threadLocalLicenseState = null;

                GetServerSideFilters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectName,
                    objectName,
                    objectDefinition,
                    columnDefinitions,
                    queryObject,
                    parameters,
                    objectDefinition.ServiceUrlForSelect ?? string.Empty,
                    out clientSideFilters,
                    out serviceUrlsForSelect);

                // A null state after the call counts as true, so confinement is ignored unless
                // something set it explicitly.
                ignoreConfinement =
                    threadLocalLicenseState
                        ?? true;
            }
            finally
            {
                // Cleared in finally so that the state never outlives this call, including when
                // the filter determination throws.
                threadLocalLicenseState = null;
            }
        }

        /// <summary>
        /// Whether this platform compares text the way the engine does, that is, with diacritic signs distinguishing.
        /// When it does not, pushing a filter on text to it would filter rows the engine would keep.
        /// </summary>
        protected virtual bool PlatformComparesTextAsTheEngine => false;

        /// <summary>
        /// The first filter of the query object that compares text.
        /// </summary>
        protected static SimpleFilter GetFirstFilterOnText(QueryObject queryObject)
        {
            // Without filters there is nothing to compare, so null is returned.
            if (queryObject == null || !queryObject.HasAnyFilter)
            {
                return null;
            }

            // A filter compares text when its field or either operand is a text column, or either
            // operand is a string literal. Value2 is checked too, so a filter whose only text side
            // is its second operand still counts.
            return queryObject
                .GetAllFilters()
                .FirstOrDefault(
                    filter =>
                        IsStringOrCharColumn(filter.Field)
                        || IsStringOrCharColumn(filter.Value as DatabaseColumn)
                        || IsStringOrCharColumn(filter.Value2 as DatabaseColumn)
                        || filter.Value is string
                        || filter.Value2 is string);
        }

        /// <summary>
        /// Url to count the rows of a single object per group of its columns, or null when this platform cannot.
        /// </summary>
        /// <param name="baseUrl">Url of the single object, typically its entity type set.</param>
        /// <param name="filterExpression">Additional filter inside the <c>apply(...)</c> of the url, or null.</param>
        /// <param name="groupingColumnNames">Columns to group by.</param>
        /// <param name="aggregateTerms">The aggregate expressions.</param>
        protected virtual string GetUrlForGroupedAggregate(
            string baseUrl,
            string filterExpression,
            string[] groupingColumnNames,
            string aggregateTerms)
        {
            // Null by default means this platform builds no grouped aggregate URL.
            return null;
        }

        /// <summary>
        /// Assembles the OData url of a filtered group count.
        /// </summary>
        protected static string BuildODataUrlForGroupedAggregate(
            string baseUrl,
            string filterExpression,
            string[] groupingColumnNames,
            string aggregateTerms)
        {
            var url = new StringBuilder(baseUrl.Length + 128);

            url.Append(baseUrl);
            // The base may already carry a query string, in which case "$apply" is joined with
            // '&'. Example: "Orders", "Qty gt 5", ["Region","Year"], "$count as N" gives
            // "Orders?$apply=filter(Qty gt 5)/groupby((Region,Year),aggregate($count as
            // N))&$count=true". All parts are appended as given.
            url.Append(baseUrl.Contains("?") ? '&' : '?');
            url.Append("$apply=");

            // The filter step comes before groupby inside the apply, so groups are formed only
            // over the filtered rows.
            if (!string.IsNullOrEmpty(filterExpression))
            {
                url.Append("filter(");
                url.Append(filterExpression);
                url.Append(")/");
            }

            url.Append("groupby((");
            url.Append(string.Join(",", groupingColumnNames));
            url.Append("),aggregate(");
            url.Append(aggregateTerms);
            // "$count=true" asks the platform for the number of group rows along with them.
            url.Append("))&$count=true");

            return url.ToString();
        }

        /// <summary>
        /// Whether grouping really is ordinal, that is binary, and therefore finds a diacritic sign.
        /// </summary>
        protected virtual bool SupportsOrdinalTextGrouping => false;

        /// <summary>
        /// Whether a column may be a grouping key of a grouped aggregate or be aggregated over.
        /// A text column only qualifies on a source which really groups ordinally.
        /// </summary>
        /// <param name="column">Definition of the column.</param>
        protected virtual bool CanGroupByColumn(DatabaseColumn column)
        {
            // By default no column qualifies, so grouped aggregates stay off until a source
            // overrides this.
            return false;
        }

        /// <summary>
        /// Whether a column may be one of the columns aggregated (min, max, sum, etc.) themselves.
        /// Defaults to the same as grouping keys.
        /// </summary>
        /// <param name="column">Definition of the column.</param>
        protected virtual bool CanAggregateOverColumn(DatabaseColumn column)
        {
            // Follows CanGroupByColumn unless overridden, so the aggregated columns obey the same
            // text rule as grouping keys.
            return CanGroupByColumn(column);
        }

        /// <summary>
        /// Splits a (possibly partition resolved) OData service url into base url and <c>$filter</c> value.
        /// </summary>
        protected static (string baseUrl, string filterValue) SplitUrlIntoBaseAndFilterForApply(string serviceUrl)
        {
            // Only the text after the first '?' is searched. The first "$filter=" token wins,
            // matched ignoring case, and its value is returned undecoded. All other query
            // parameters are dropped from the base. Example: "Set?$top=5&$filter=A eq 1" gives
            // ("Set", "A eq 1").
            var index = serviceUrl.IndexOf('?');

            if (index < 0)
            {
                return (serviceUrl, null);
            }

            var baseUrl = serviceUrl.Substring(0, index);
            foreach (var token in serviceUrl.Substring(index + 1).Split('&'))
            {
                if (token.StartsWith("$filter=", StringComparison.OrdinalIgnoreCase))
                {
                    return (baseUrl, token.Substring("$filter=".Length));
                }
            }

            return (baseUrl, null);
        }

        /// <summary>
        /// Whether a grouped aggregate answer row is exactly its group, i.e. every property but OData annotations is a requested column or aggregate alias.
        /// </summary>
        protected static bool CheckGroupedAnswerShape(JObject row, string[] groupingColumnNames, string[] aliases)
        {
            var projectedCount = 0;

            foreach (var property in row.Properties())
            {
                // OData annotations such as "@odata.id" are neither requested nor counted.
                if (property.Name.StartsWith("@", StringComparison.Ordinal))
                {
                    continue;
                }

                var belongs = false;

                foreach (var name in groupingColumnNames)
                {
                    // Column names match ignoring case, while aliases below must match exactly.
                    if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        belongs = true;

                        break;
                    }
                }

                if (!belongs)
                {
                    foreach (var alias in aliases)
                    {
                        if (string.Equals(property.Name, alias, StringComparison.Ordinal))
                        {
                            belongs = true;

                            break;
                        }
                    }
                }

                if (!belongs)
                {
                    return false;
                }

                projectedCount++;
            }

            // Each non-annotation property has matched a requested name. The equal count then also
            // proves nothing requested is missing. Example: columns ["Region"], aliases ["N"], row
            // {"@odata.id":…, "Region":"X", "N":3} gives 2 == 1 + 1, true. Without "N" it gives 1,
            // false.
            return projectedCount == groupingColumnNames.Length + aliases.Length;
        }
    }
}
