/*
 * Pushes a grouping with aggregates down to an Odoo model and turns each answered group into one
 * row of grouping values followed by aggregate values. FetchGroupedAggregatesInternal checks its
 * preconditions, builds the domain, the grouped field names and the aggregate expressions, and
 * calls read_group or formatted_read_group according to the server's major release. The call goes
 * through ExecuteKwForArray to ExecuteKw, which posts a JSON-RPC execute_kw request and throws
 * when the answer carries an error. Any unmet condition, unexpected answer or exception gives
 * Incapable with null rows plus a trace. ConvertValueToColumnType and ConvertAggregateValue bring
 * answered values to column types, and their null result counts as failure.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Runtime.CompilerServices;

using Draritix.Data.Providers.OData;

using Draritix.Basics;
using Draritix.Data.Providers.Odoo.JsonRpc;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Odoo
{
    public partial class OdooProvider : OData.JsonProviderFromHttpBase, IFileManagementProvider
    {
        /// <inheritdoc />
        protected override (ActionResultStatus status, IReadOnlyList<object[]> rows) FetchGroupedAggregatesInternal(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
        {
            // Without grouping columns or without aggregates there is nothing to push down. Every
            // Incapable answer in this method comes with null rows.
            if (groupingColumns == null || groupingColumns.Length == 0 || aggregateRequests == null || aggregateRequests.Length == 0)
            {
                return (ActionResultStatus.Incapable, null);
            }

            // Computed before the try block so the catch block can name the data source in its
            // trace. The same name is the key for the object definition lookup below.
            string dataSourceName = entityFields.GetFullQualifiedName(owner, executionOptions);

            try
            {
                // A query that asks for a point in time is declined, so the grouping is never
                // pushed for it.
                if (queryObject != null && queryObject.PointInTime.HasValue)
                {
                    return (ActionResultStatus.Incapable, null);
                }

                // The maximum number of groups serves twice: a value of zero or below switches
                // grouping off, and otherwise it sets the request limit and the overflow check
                // further down.
                long maximumGroups = GetMaximumGroupsPushedDown(owner, executionOptions, sqlExecutionStep);

                if (maximumGroups <= 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No group by pushed to '" + dataSourceName + "': grouping is switched off on this data container.",
                        "itgenagg074",
                        LoggingLevel.Info,
                        dataSourceContext: dataSourceName,
                        dataSourceProvider: Name);

                    return (ActionResultStatus.Incapable, null);
                }

                // The as cast yields null when the definition is missing or is not an
                // OdooObjectDefinition. Both that case and a missing model name end in Incapable.
                var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, dataSourceName) as OdooObjectDefinition;

                if (objectDefinition == null || string.IsNullOrEmpty(objectDefinition.ModelName))
                {
                    return (ActionResultStatus.Incapable, null);
                }

                // The group by is only pushed when every filter could be expressed: skipping one would make the model group more rows than the query asked for.
                List<JsonRpc.Request.Filter> filters = null;
                // Assigned on both branches below. Only a query with filters can leave it false.
                bool allFiltersPushed;

                // A query without filters sends an empty domain, so no filter can be lost.
                if (queryObject == null || !queryObject.HasAnyFilter)
                {
                    allFiltersPushed = true;
                }
                else
                {
                    // Reports through its out parameter whether every filter became a domain term.
                    // The list that comes back is sent only when that flag is true.
                    filters = BuildJsonRpcFilters(owner, executionOptions, queryObject, out allFiltersPushed);
                }

                if (!allFiltersPushed)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No group by pushed to '" + dataSourceName + "': not every filter could be expressed as an Odoo domain, so the model would group more rows than were asked for.",
                        "itgenagg052",
                        LoggingLevel.Info,
                        dataSourceContext: dataSourceName,
                        dataSourceProvider: Name);

                    return (ActionResultStatus.Incapable, null);
                }

                // An empty object array serializes as an empty JSON array. Both a null list and an
                // empty list therefore send the same empty domain.
                object domain = (filters != null && filters.Count > 0) ? (object)filters : Array.Empty<object>();

                // Column names are used as Odoo field names as they stand. Index i in
                // groupedByFieldNames matches groupingColumns[i] and row[i], and the same name is
                // the key for reading each group's value back.
                var groupedByFieldNames = new string[groupingColumns.Length];

                for (int i = 0; i < groupingColumns.Length; i++)
                {
                    groupedByFieldNames[i] = groupingColumns[i].Name;
                }

                // aggregateExpressions[i] belongs to aggregateRequests[i] and is also the key for
                // reading the aggregate back from each answered group.
                var aggregateExpressions = new string[aggregateRequests.Length];

                for (int i = 0; i < aggregateRequests.Length; i++)
                {
                    AggregateRequest request = aggregateRequests[i];

                    switch (request.Function)
                    {
                        // This guarded case must precede the plain Count case. A count without a
                        // column then becomes "__count", and continue skips the column check and
                        // the "field:function" form below.
                        case AggregateFunction.Count when request.Column == null:
                            aggregateExpressions[i] = "__count";
                            continue;

                        case AggregateFunction.Sum:
                        case AggregateFunction.Count:
                            break;

                        // One unsupported function is enough to decline the whole grouping, even
                        // when the other aggregates could be expressed.
                        default:
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"No group by pushed to '{dataSourceName}': '{request}' is not generated for Odoo.",
                                "itgenagg075",
                                LoggingLevel.Info,
                                dataSourceContext: dataSourceName,
                                dataSourceProvider: Name);

                            return (ActionResultStatus.Incapable, null);
                    }

                    // Only a Sum without a column can reach this check, because a Count without a
                    // column was handled above.
                    if (request.Column == null)
                    {
                        return (ActionResultStatus.Incapable, null);
                    }

                    // The enum member name is lowercased. For example, a Sum over a column named
                    // amount becomes "amount:sum".
                    aggregateExpressions[i] = request.Column.Name + ":" + request.Function.ToString().ToLowerInvariant();
                }

                // The method name and the order of the positional arguments both depend on this
                // value, so the grouping is declined when it is unknown.
                int? serverMajorVersion = GetServerMajorVersion(owner, executionOptions, sqlExecutionStep);

                if (!serverMajorVersion.HasValue)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No group by pushed to '" + dataSourceName + "': the release of the Odoo server is unknown, so it is not known whether it answers 'read_group' or 'formatted_read_group'.",
                        "itgenagg076",
                        LoggingLevel.Info,
                        dataSourceContext: dataSourceName,
                        dataSourceProvider: Name);

                    return (ActionResultStatus.Incapable, null);
                }

                // Null was excluded just above, so this comparison only sees a known release. A
                // major release of 18 or above selects formatted_read_group.
                bool formattedReadGroup = serverMajorVersion >= 18;
                string methodName = formattedReadGroup ? "formatted_read_group" : "read_group";

                // "__count" is left out of the list sent to the server but stays in
                // aggregateExpressions, so it is still read back from each group. For example,
                // COUNT(*) and SUM(amount) send only "amount:sum" but read both "__count" and
                // "amount:sum".
                string[] pushableAggregateExpressions = aggregateExpressions.Where(
                    (i) => !string.Equals(i, "__count", StringComparison.Ordinal)).ToArray();

                // The two methods take the same lists in different positions. formatted_read_group
                // gets domain, grouped fields, aggregates; read_group gets domain, aggregates,
                // grouped fields. Swapping them would send the field lists in the wrong places.
                object[] keywordArguments = formattedReadGroup
                    ? [domain, groupedByFieldNames, pushableAggregateExpressions]
                    : [domain, pushableAggregateExpressions, groupedByFieldNames];

                // These go out as keyword arguments. With a maximum of 1000 the server is asked
                // for at most 1001 groups, so an answer of 1001 shows that the maximum was
                // exceeded.
                var jsonRpcRequest = new Dictionary<string, object>
                {
                    { "limit", maximumGroups + 1 },
                };

                // With lazy off, read_group groups by every listed field at once instead of only
                // by the first. formatted_read_group is given no such argument.
                if (!formattedReadGroup)
                {
                    jsonRpcRequest.Add("lazy", false);
                }

                JArray groups = ExecuteKwForArray(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition.ModelName,
                    methodName,
                    keywordArguments,
                    dataSourceName,
                    jsonRpcRequest);

                // Null covers an empty reply, a missing or null result, and a result that is not a
                // JSON array.
                if (groups == null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No group by pushed to '" + dataSourceName + "': '" + methodName + "' answered no groups.",
                        "itgenagg077",
                        LoggingLevel.Info,
                        dataSourceContext: dataSourceName,
                        dataSourceProvider: Name);

                    return (ActionResultStatus.Incapable, null);
                }

                // The limit goes one past the maximum in order to be able to tell that the model answered too many groups.
                if (groups.Count > maximumGroups)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No group by pushed to '" + dataSourceName + "': the model answered more than the maximum of " + maximumGroups.ToString("N0") + " group(s). Add a filter or raise 'group-by-pushdown-max-groups'.",
                        "itgenagg094",
                        LoggingLevel.Info,
                        recordsAffected: maximumGroups,
                        dataSourceContext: dataSourceName,
                        dataSourceProvider: Name);

                    return (ActionResultStatus.Incapable, null);
                }

                // Rows are collected in full before returning, so a failure in any group discards
                // all of them.
                var rows = new List<object[]>(groups.Count);

                foreach (JToken token in groups)
                {
                    // Each element must be a JSON object keyed by field names and aggregate
                    // expressions. Anything else declines the whole grouping.
                    if (token is not JObject group)
                    {
                        return (ActionResultStatus.Incapable, null);
                    }

                    // Grouping values take slots 0 to g-1 and aggregates follow them. For example,
                    // 2 grouping columns and 3 aggregates give 5 slots, with aggregate i at slot
                    // 2+i.
                    var row = new object[groupingColumns.Length + aggregateRequests.Length];

                    for (int i = 0; i < groupingColumns.Length; i++)
                    {
                        // A missing key returns null from the indexer, which differs from a JSON
                        // null token. A missing key means the field was not grouped on.
                        JToken groupingValue = group[groupedByFieldNames[i]];

                        if (groupingValue == null)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "No group by pushed to '" + dataSourceName + "': the answer holds no '" + groupedByFieldNames[i] + "', so the grouping was not applied.",
                                "itgenagg078",
                                LoggingLevel.Info,
                                dataSourceContext: dataSourceName,
                                dataSourceProvider: Name);

                            return (ActionResultStatus.Incapable, null);
                        }

                        // JSON null is an empty grouping value and becomes a null cell.
                        var nil = groupingValue.Type == JTokenType.Null;

                        // A false in a column whose type is not "boolean" is taken as an empty
                        // value and becomes null. In a boolean column, false is kept as a real
                        // value. The type name is compared ordinally.
                        if (!nil && groupingValue.Type == JTokenType.Boolean && !groupingValue.Value<bool>() && !String.Equals(groupingColumns[i].DotnetDataTypeChecked, "boolean", StringComparison.Ordinal))
                        {
                            nil = true;
                        }

                        if (nil)
                        {
                            row[i] = null;

                            continue;
                        }

                        // An array answer cannot fill one cell, so a grouping on such a field is
                        // declined rather than stored as a pair.
                        if (groupingValue.Type == JTokenType.Array)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "No group by pushed to '" + dataSourceName + "': '" + groupedByFieldNames[i] + "' is a relational field and answers a pair rather than a value.",
                                "itgenagg079",
                                LoggingLevel.Info,
                                dataSourceContext: dataSourceName,
                                dataSourceProvider: Name);

                            return (ActionResultStatus.Incapable, null);
                        }

                        // Null values were handled above, so a null here can only mean failed
                        // conversion. The value is converted before it is stored.
                        object storage = ConvertValueToColumnType(owner, executionOptions, groupingValue.ToObject<object>(), groupingColumns[i]);

                        if (storage == null)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "No group by pushed to '" + dataSourceName + "': the value answered for '" + groupedByFieldNames[i] + "' cannot be brought to the type declared for it.",
                                "itgenagg080",
                                LoggingLevel.Info,
                                dataSourceContext: dataSourceName,
                                dataSourceProvider: Name);

                            return (ActionResultStatus.Incapable, null);
                        }

                        row[i] = storage;
                    }

                    // Each aggregate is looked up under the exact expression built for it,
                    // "__count" included.
                    for (int i = 0; i < aggregateRequests.Length; i++)
                    {
                        JToken value = group[aggregateExpressions[i]];

                        if (value == null)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "No group by pushed to '" + dataSourceName + "': the answer holds no '" + aggregateExpressions[i] + "'.",
                                "itgenagg081",
                                LoggingLevel.Info,
                                dataSourceContext: dataSourceName,
                                dataSourceProvider: Name);

                            return (ActionResultStatus.Incapable, null);
                        }

                        // Unlike the grouping values, a false aggregate becomes null whatever the
                        // column type is.
                        if (value.Type == JTokenType.Null || (value.Type == JTokenType.Boolean && !value.Value<bool>()))
                        {
                            row[groupingColumns.Length + i] = null;

                            continue;
                        }

                        // A Count over a column comes back as long or decimal. A Sum takes the
                        // column's type, and a "__count" value is kept as parsed.
                        object storage = ConvertAggregateValue(owner, executionOptions, value.ToObject<object>(), aggregateRequests[i]);

                        if (storage == null)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "No group by pushed to '" + dataSourceName + "': the value answered for '" + aggregateRequests[i] + "' cannot be expressed as the type of the column.",
                                "itgenagg082",
                                LoggingLevel.Info,
                                dataSourceContext: dataSourceName,
                                dataSourceProvider: Name);

                            return (ActionResultStatus.Incapable, null);
                        }

                        row[groupingColumns.Length + i] = storage;
                    }

                    rows.Add(row);
                }

                // Reached only when every group produced a full row. The group count is passed as
                // the records affected.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Pushed a group by over " + groupingColumns.Length.ToString("N0") + " column(s) with " + aggregateRequests.Length.ToString("N0") + " aggregate(s) to '" + Name + "' for '" + dataSourceName + "' through '" + methodName + "', answering " + rows.Count.ToString("N0") + " group(s).",
                    "itgenagg058",
                    LoggingLevel.Info,
                    recordsAffected: rows.Count,
                    dataSourceContext: dataSourceName,
                    dataSourceProvider: Name);

                return (ActionResultStatus.Successful, rows);
            }
            catch (Exception exception)
            {
                // Any exception here, including the one ExecuteKw throws for an error answer and
                // JSON parse failures, is traced and turned into Incapable, so the query reads the
                // rows instead.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "No group by pushed to '" + dataSourceName + "': the model refused the grouping with '" + exception.GetMessageCode(owner, executionOptions, "itgenagg083") + "'. The rows are read instead.",
                    "itgenagg083",
                    LoggingLevel.Info,
                    dataSourceContext: dataSourceName,
                    dataSourceProvider: Name);

                return (ActionResultStatus.Incapable, null);
            }
        }

        /// <summary>
        /// Returns the value of an Odoo answer as the type of the column, or <c>null</c> when it cannot be expressed that way.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="value">Value as answered by Odoo.</param>
        /// <param name="column">Column the value is going to be stored in.</param>
        private static object ConvertValueToColumnType(GlobalState owner, ExecutionOptions executionOptions, object value, DatabaseColumn column)
        {
            // A null input gives the same null as a failed conversion. The caller handles JSON
            // null before calling, so null here only signals failure.
            if (value == null)
            {
                return null;
            }

            try
            {
                // Nullable types are unwrapped so that a boxed value can match. For example, int?
                // becomes int, and a boxed int then passes IsInstanceOfType.
                Type dotnetDataType = DotnetDataType.GetType(owner, executionOptions, column.DotnetDataTypeChecked, false);
                Type bareType = Nullable.GetUnderlyingType(dotnetDataType) ?? dotnetDataType;

                // A value that already has the column's type is returned unchanged, with no
                // conversion attempted.
                if (bareType.IsInstanceOfType(value))
                {
                    return value;
                }

                // The converted value is accepted only when it truly is an instance of the bare
                // type. For example, a long 5 for an int column is accepted only if ConvertTo
                // returns an int.
                object converted = DataUtility.ConvertTo(owner, executionOptions, bareType, value);

                return converted != null && bareType.IsInstanceOfType(converted) ? converted : null;
            }
            catch (Exception)
            {
                // Any exception from type lookup or conversion becomes null. The caller traces
                // that as a value it cannot store.
                return null;
            }
        }

        /// <summary>
        /// Returns the value of an aggregate of an Odoo answer as the type of the column, or <c>null</c> when it cannot be expressed that way.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="value">Value as answered by Odoo.</param>
        /// <param name="request">Aggregate request the value belongs to.</param>
        private static object ConvertAggregateValue(GlobalState owner, ExecutionOptions executionOptions, object value, AggregateRequest request)
        {
            // A count without a column, answered as "__count", arrives with a null column.
            DatabaseColumn column = request.Column;

            // With no column the value is returned as parsed, for example a long for "__count". A
            // null value stays null.
            if (value == null || column == null)
            {
                return value;
            }

            try
            {
                // Counts are stored as decimal when the column type is "decimal" and as long
                // otherwise. The type name is compared with SqlUtility.ColumnNameComparer, not
                // ordinally.
                if (request.Function == AggregateFunction.Count)
                {
                    return SqlUtility.ColumnNameComparer.Equals(column.DotnetDataTypeChecked, "decimal")
                        ? (object)DataUtility.ConvertToDecimal(owner, executionOptions, value)
                        : (object)DataUtility.ConvertToLong(owner, executionOptions, value);
                }

                // Only Sum reaches this point. The nullable wrapper is stripped in the same way as
                // in ConvertValueToColumnType.
                Type dotnetDataType = DotnetDataType.GetType(owner, executionOptions, column.DotnetDataTypeChecked, false);
                Type bareType = Nullable.GetUnderlyingType(dotnetDataType) ?? dotnetDataType;

                // Conversion uses the invariant culture, so the result does not depend on the
                // current culture. For example, a double 12.5 for a decimal column becomes 12.5m.
                return bareType.IsInstanceOfType(value)
                    ? value
                    : Convert.ChangeType(value, bareType, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // A value that Convert.ChangeType cannot bring to the type, such as a string that
                // is not numeric, becomes null here.
                return null;
            }
        }

        /// <summary>
        /// Executes a model method on the Odoo server and returns the numeric answer, for example the answer of 'search_count'.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="methodName">The name of the method to execute, for example 'search_count'.</param>
        /// <param name="arguments">The positional arguments of the method.</param>
        /// <param name="dataSourceName">Name of the data source.</param>
        private Int64? ExecuteKwForCount(Basics.GlobalState owner,
            ExecutionOptions executionOptions,
            Basics.SqlExecutionStep sqlExecutionStep,
            string modelName,
            string methodName,
            object[] arguments,
            string dataSourceName)
        {
            // Passes no keyword arguments, so the request holds only the five leading items and
            // the positional arguments.
            var t = ExecuteKw(
                owner,
                executionOptions,
                sqlExecutionStep,
                modelName,
                methodName,
                arguments,
                dataSourceName,
                null);

            // A missing answer and a JSON null both give null. A token that Value cannot turn into
            // a long makes it throw, and that exception reaches the caller.
            if (t is not null && t.Type != JTokenType.Null)
            {
                return t.Value<Int64?>();
            }

            return null;
        }

        /// <summary>
        /// Executes a model method on the Odoo server and returns the answer as an array.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="methodName">The name of the method to execute, for example 'search'.</param>
        /// <param name="arguments">The positional arguments of the method, for example a domain.</param>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="keywordArguments">Optional keyword arguments of the method.</param>
        private JArray ExecuteKwForArray(Basics.GlobalState owner,
            ExecutionOptions executionOptions,
            Basics.SqlExecutionStep sqlExecutionStep,
            string modelName,
            string methodName,
            object[] arguments,
            string dataSourceName,
            IDictionary<string, object> keywordArguments = null)
        {
            // The as cast turns any non-array answer, such as an object or a number, into null,
            // just like a missing answer.
            return ExecuteKw(
                owner,
                executionOptions,
                sqlExecutionStep,
                modelName,
                methodName,
                arguments,
                dataSourceName,
                keywordArguments) as JArray;
        }

        /// <summary>
        /// Executes a model method on the Odoo server through a JSON-RPC 'execute_kw' call using an HTTP POST and returns the result.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="methodName">The name of the method to execute, for example 'search'.</param>
        /// <param name="arguments">The positional arguments of the method.</param>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="keywordArguments">Optional keyword arguments of the method.</param>
        private JToken ExecuteKw(Basics.GlobalState owner,
            ExecutionOptions executionOptions,
            Basics.SqlExecutionStep sqlExecutionStep,
            string modelName,
            string methodName,
            object[] arguments,
            string dataSourceName,
            IDictionary<string, object> keywordArguments = null)
        {
            // These five items lead the execute_kw argument list in the order shown, followed by
            // the method's arguments and any keyword arguments.
            var parameterList = new List<object>(
                new object[]
                {
                    DatabaseName,
                    NullableLongValue,
                    Password,
                    modelName,
                    methodName
                });

            // The arguments are added as one element, so they serialize as a nested array rather
            // than being spread into the outer list.
            parameterList.Add(arguments);

            // Keyword arguments are appended only when present and non-empty. Without them the
            // list ends with the positional arguments.
            if (keywordArguments != null && keywordArguments.Count > 0)
            {
                parameterList.Add(keywordArguments);
            }

            var request = new JsonRpc.Request.Root();
            request.Params.Service = "object";
            request.Params.Method = "execute_kw";
            request.Params.Args = parameterList;

            // Cache settings come from the execution options, together with whether the data
            // source is public.
            CacheSettings callCacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

            // Only the listed methods are classed as READ. Any other method name, including a
            // read-only method missing from this list, is classed as WRITE.
            string positionType = methodName switch
            {
                "search" => "READ",
                "read" => "READ",
                "fields_get" => "READ",
                "read_group" => "READ",
                "search_read" => "READ",
                "search_count" => "READ",
                "formatted_read_group" => "READ",
                "get_field_translations" => "READ",
                _ => "WRITE"
            };

            ExecutionStatistics executionStatistics;
            OData.ODataErrorProcessingInstructions odataErrorProcessingInstructions;

            // The call label joins the data source name and the method name with a slash. The
            // statistics and error instructions from PostJson are not used further here.
            var rawReply = PostJson(
                owner,
                executionOptions,
                sqlExecutionStep,
                positionType,
                string.Empty,
                JsonConvert.SerializeObject(request),
                callCacheSettings,
                (ObjectDefinition)null,
                (QueryObject)null,
                true,
                (ParameterList)null,
                out executionStatistics,
                out odataErrorProcessingInstructions,
                "application/json",
                true,
                false,
                null,
                null,
                dataSourceName + "/" + methodName,
                null,
                null
            );

            // An empty reply gives null, which ExecuteKwForArray passes on and the grouping treats
            // as no groups.
            if (String.IsNullOrEmpty(rawReply))
            {
                return null;
            }

            // Throws when the reply is not a JSON object. During a grouping, that exception lands
            // in FetchGroupedAggregatesInternal's catch block.
            var jsonResponse = JObject.Parse(rawReply);

            var error = jsonResponse["error"];

            // An error member that is present and not null is raised as an exception. The message
            // prefers error.data.message and falls back to the whole error JSON.
            if (error != null && error.Type != JTokenType.Null)
            {
                throw
                    new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenodo164",
                        StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_odo164_msg_par3", "Odoo refused '{0}' on model '{1}': {2}"),
                            methodName,
                            modelName,
                            error["data"]?["message"]?.ToString() ?? (error.ToString())
                            ),
                        null,
                        null,
                        modelName);
            }

            // A reply without a result member gives null here.
            return jsonResponse["result"];
        }
    }
}
