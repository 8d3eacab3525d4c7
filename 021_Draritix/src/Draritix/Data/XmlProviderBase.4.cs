/*
 * Filters rows from an XML source on the client and reshapes each kept row onto the target
 * columns. It is a lazy iterator, so no work or tracing happens until the caller enumerates it. On
 * the first row it builds a map from source positions to target indexes and corrects the query's
 * filter groups once. Each row is then tested against the filter groups, its post-process fields
 * are computed into the row, and its used values are copied into a new sparse array. Counters and
 * timestamps gathered along the way feed a summary trace, written once enumeration reaches the
 * end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Driver for XML via HTTP(S).
    /// </summary>
    public abstract partial class XmlProviderBase : GenericConnectionDataProvider
    {
        /// <summary>
        /// Filters the rows on the client using the filter groups of the query and maps
        /// the values onto the target columns.
        /// </summary>
        /// <param name="globalState">
        /// Global state.
        /// </param>
        /// <param name="executionOptions">
        /// Options for the (general) execution.
        /// </param>
        /// <param name="executionStep">
        /// Step being executed.
        /// </param>
        /// <param name="sparseArrays">
        /// Rows to filter.
        /// </param>
        /// <param name="dbObject">
        /// Object definition.
        /// </param>
        /// <param name="sourceColumns">
        /// Columns of the rows to filter.
        /// </param>
        /// <param name="targetColumns">
        /// Columns of the rows returned.
        /// </param>
        /// <param name="queryObject">
        /// Query with the filter groups.
        /// </param>
        /// <param name="noMapping">
        /// Whether the positions are returned as is without mapping onto the target columns.
        /// </param>
        /// <returns>
        /// Rows remaining after filtering.
        /// </returns>
        private IEnumerable<ISparseArray> FilterOnClient(
            GlobalState                           globalState,
            ExecutionOptions                      executionOptions,
            SqlExecutionStep                      executionStep,
            IEnumerable<ISparseArray>             sparseArrays,
            XmlObjectDefinition                   dbObject,
            XmlDatabaseColumnDefinitionCollection sourceColumns,
            XmlDatabaseColumnDefinitionCollection targetColumns,
            QueryObject                           queryObject,
            bool                                  noMapping)
        {
            // A null input is traced and ends the sequence with no rows; an empty but non-null
            // input instead falls through to the "No rows to filter." summary.
            if (sparseArrays == null)
            {
                DraritixTrace.WriteLine(
                    globalState,
                    executionOptions,
                    "No data list to filter on.",
                    "itgenxml128",
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    Name,
                    dbObject?.GetFullQualifiedName(globalState, executionOptions, executionStep),
                    null,
                    DataContainerAlias);

                yield break;
            }

            // Stays null when noMapping is set, which later makes values keep their source
            // positions.
            Dictionary<int, List<int>> positionMap = null;
            DateTime? correctedAt = null;

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "Filter on client.",
                "itgenxml129",
                null,
                null,
                null,
                null,
                null,
                null,
                Name,
                dbObject?.GetFullQualifiedName(globalState, executionOptions, executionStep),
                null,
                DataContainerAlias);

            // With no query the groups are treated as joined by And; this flag decides below
            // whether a failed group may stop evaluation of the remaining groups for a row.
            var topLevelFilterGroupsAnd = queryObject?.AreTopLevelFilterGroupsAnd ?? true;

            var filterGroupCalls = 0;
            var postProcessCalls = 0;
            var assignedValues   = 0;
            var remainingRows    = 0;
            var totalRows        = 0;
            var isFirst          = true;
            DateTime? mappedAt   = null;
            DateTime? startedAt  = null;
            // Passed to every filter group evaluation so that all rows compare values the same
            // way.
            IComparer comparer   = SqlUtility.ValueComparer;

            foreach (var row in sparseArrays)
            {
                // Setup runs on the first row rather than before the loop, so an empty sequence
                // never builds the map or corrects filters, and isFirst still being true after the
                // loop signals that no row was seen.
                if (isFirst)
                {
                    startedAt = DateTime.UtcNow;

                    if (noMapping)
                    {
                        positionMap = null;
                    }
                    else
                    {
                        // Keys are source positions and values list every target index fed from
                        // that position. Example: source A at position 0 and B at position 3, with
                        // target columns B, A, gives {3: [0], 0: [1]}.
                        positionMap = new Dictionary<int, List<int>>(sourceColumns.Fields.Count);

                        var targetIndex = 0;

                        foreach (var targetColumn in targetColumns.Fields)
                        {
                            // Target columns whose name has no source column get no entry and stay
                            // unset in every result row; targetIndex still advances so later
                            // targets keep their place.
                            if (sourceColumns.FieldsByName.TryGetValue(targetColumn.Name, out var sourceColumn))
                            {
                                var sourcePosition = sourceColumn.Position;

                                // Several target columns with the same name share one source
                                // position, so the list grows instead of a second key being added.
                                if (!positionMap.TryGetValue(sourcePosition, out var targetIndexes))
                                {
                                    targetIndexes = new List<int>(1);

                                    positionMap.AddSafe(
                                        globalState,
                                        executionOptions,
                                        sourcePosition,
                                        targetIndexes,
                                        null,
                                        null);
                                }

                                targetIndexes.Add(targetIndex);
                            }

                            targetIndex++;
                        }
                    }

                    mappedAt = DateTime.UtcNow;

                    // Filter groups are corrected once against the source columns before any row
                    // is evaluated, and every row below is evaluated against that corrected form.
                    if (queryObject?.FilterGroups != null)
                    {
                        foreach (var filterGroup in queryObject.FilterGroups)
                        {
                            CorrectFilterGroup(
                                globalState,
                                executionOptions,
                                executionStep,
                                filterGroup,
                                dbObject,
                                sourceColumns);
                        }
                    }

                    correctedAt = DateTime.UtcNow;
                    isFirst     = false;
                }

                // A row is kept unless the filter groups exclude it, so a query with no filter
                // groups keeps every row.
                var include = true;

                if (queryObject?.FilterGroups != null)
                {
                    var isFirstGroup = true;

                    foreach (var filterGroup in queryObject.FilterGroups)
                    {
                        var groupResult =
                            EvaluateFilterGroup(
                                globalState,
                                executionOptions,
                                row,
                                filterGroup,
                                comparer,
                                sourceColumns,
                                dbObject);

                        filterGroupCalls++;

                        // Or groups after the first can set include back to true, while And groups
                        // can only clear it; the running result is carried from group to group in
                        // order.
                        if (!isFirstGroup && filterGroup.LogicalOperator == LogicalOperator.Or)
                        {
                            include |= groupResult;
                        }
                        else if (filterGroup.LogicalOperator == LogicalOperator.And)
                        {
                            include &= groupResult;
                        }

                        // When top-level groups are joined by And, a false result cannot be
                        // undone, so the remaining groups are skipped; with Or, evaluation
                        // continues because a later Or group may still include the row.
                        if (!include & topLevelFilterGroupsAnd)
                            break;

                        isFirstGroup = false;
                    }
                }

                if (include)
                {
                    // Post-process values are computed only for kept rows. They are written back
                    // into the source row at the field's own position before mapping, so they are
                    // copied into the result like any other value.
                    foreach (var postProcessField in sourceColumns.PostProcessFields)
                    {
                        if (postProcessField.PostProcessGetValue && postProcessField.GetValue != null)
                        {
                            try
                            {
                                var value =
                                    postProcessField.GetValue(
                                        globalState,
                                        executionOptions,
                                        executionStep,
                                        null,
                                        dbObject,
                                        postProcessField.Name,
                                        null,
                                        row,
                                        sourceColumns,
                                        postProcessField);

                                postProcessCalls++;

                                row[postProcessField.Position] = value;
                            }
                            catch (Exception e)
                            {
                                // Tags the exception with the failing field name, then rethrows
                                // with a bare throw so the original stack trace is kept.
                                e.Data.AddOrKeepUntyped(
                                    globalState,
                                    executionOptions,
                                    "draritix-xml-client-side-filter-data-getvalue-name",
                                    postProcessField.Name,
                                    false);

                                throw;
                            }
                        }
                    }

                    // Sized with the row's used count and the target column count, which is 0 when
                    // there are no target columns.
                    ISparseArray result =
                        new SparseArray(
                            globalState,
                            executionOptions,
                            row.UsedIndexesCount,
                            targetColumns?.Fields?.Count ?? 0);

                    // Only used positions are copied. Without a map each value keeps its position;
                    // with a map it goes to every mapped target index, and positions with no entry
                    // are dropped. With the map {3: [0], 0: [1]}, the value at source position 3
                    // lands in result[0].
                    foreach (var position in row.GetUsedPositions())
                    {
                        var value = row[position];

                        if (positionMap == null)
                        {
                            result[position] = value;
                            assignedValues++;
                        }
                        else if (positionMap.TryGetValue(position, out var targetIndexes)
                                 && targetIndexes != null
                                 && targetIndexes.Count > 0)
                        {
                            foreach (var targetIndex in targetIndexes)
                            {
                                result[targetIndex] = value;
                                assignedValues++;
                            }
                        }
                    }

                    remainingRows++;

                    yield return result;
                }

                // Counted for every row, kept or not, so the summary compares kept rows against
                // all rows read.
                totalRows++;
            }

            // Everything from here runs only when the caller enumerates the sequence to the end;
            // stopping early skips the summary trace.
            var finishedAt = DateTime.UtcNow;

            var summary = new StringBuilder(240);

            // The timestamps read here are set on the first row, so their values are only read
            // when at least one row passed through. Durations come from consecutive timestamps,
            // and the filtering figure also includes time the caller spent between yielded rows.
            if (!isFirst)
            {
                summary.Append($"{remainingRows:N0} rows remained out of {totalRows:N0} rows after filtering XML results on client. {filterGroupCalls:N0} calls for filter on filter group, {postProcessCalls:N0} calls on post process field value, {assignedValues:N0} column values assigned.");
                summary.Append($" Mapping took {(mappedAt.Value - startedAt.Value).TotalMilliseconds:N0} ms.");
                summary.Append($" Correct filters took {(correctedAt.Value - mappedAt.Value).TotalMilliseconds:N0} ms.");
                summary.Append($" Filtering took {(finishedAt - correctedAt.Value).TotalMilliseconds:N0} ms.");
            }
            else
            {
                summary.Append("No rows to filter.");
            }

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                summary.ToString(),
                "itgenxml130",
                null,
                null,
                null,
                null,
                null,
                null,
                Name,
                dbObject?.GetFullQualifiedName(globalState, executionOptions, executionStep),
                null,
                DataContainerAlias);
        }
    }
}
