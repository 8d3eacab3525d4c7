/*
 * Turns the rows of a source result set into grouped or aggregated output rows, produced one at a
 * time as an async stream. PipeData opens an execution step and a tracing activity, then picks one
 * of four paths from the iterator's fields: compute each source row on its own, count all rows,
 * hand rows to AggregateRows for streamed per-group state, or buffer every row and group it in
 * memory. For the streaming path, AcquireSource may switch enumeration to a different input, with
 * a projection and columns passed along. Counters for input rows, output rows and output bytes are
 * shared by all paths. Whatever path runs, the finally block records those totals on the step and
 * the activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Firehose GROUP BY.
    /// </summary>
    public partial class GroupByIterator : FirehoseResultSet
    {
        /// <summary>
        /// Streams the grouped result of the source as rows. Exactly one path runs: per-row
        /// aggregation (isToDeferAggregation), a plain count of all rows, streamed per-group state, or buffering
        /// every source row and grouping in memory. The step is always ended in the finally block,
        /// including when the caller stops enumerating early or cancellation is raised.
        /// </summary>
        internal async IAsyncEnumerable<ISparseArray> PipeData(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool             sparseArrayPool,
            SqlExecutionStep parentStep,
            ISparseArray?               outerRow,
            ISparseArray?               pSqlVariableRow,
            SqlColumnDefinitionCollection? oldNewTriggerFields,
            ISparseArray?               oldTriggerRow,
            ISparseArray?               newTriggerRow,
            SqlColumnDefinitionCollection? sourceTriggerFields,
            ISparseArray?               sourceTriggerRow)
        {
            // The step records this operator's own statistics under the caller's parentStep, with
            // the current UTC time as its start. The same step is handed to the source enumerator
            // and to every row computation below.
            var             sqlExecutionStep =
                new SqlExecutionStep(owner, executionOptions, parentStep, "Group by", groupByPhysicalExpression, Alias, null, null, System.DateTime.UtcNow, null, null, null, null, null, SqlExecutionStepKind.GroupBy);

            // CurrentStep is set before any row is read, so it already points at this step while
            // the source is being enumerated.
            CurrentStep = sqlExecutionStep;
            // rows counts output rows and input counts rows read from the source. bytes measures
            // output rows only. skipped and affected are never changed in this method, so the step
            // always ends with zero for both.
            var             rows     =  0L;
            var             input    = new Counter(sqlExecutionStep);
            var             bytes    = new StepByteCounter(sqlExecutionStep);
            var             skipped  = 0;
            var             affected = 0;

            // The activity may be null, which is why the finally block only labels it through a
            // null-conditional call.
            var activity = executionOptions.StartActivityLocked(owner, "Group by", "universalsql", null, null, "itgensql684");

            try
            {
                // Grouping keys exist only when byPositions has at least one entry; otherwise the whole
                // input forms a single group.
                bool groupedAggregation = byPositions is { Length: > 0 };

                // The direct source is set only when there is no per-row aggregation, no grouping,
                // constantProjections is empty and aggregationEvaluations holds exactly one entry. In every other case it is null, so
                // the count fast path below cannot apply.
                var directAggregateSource =
                    isToDeferAggregation 
                    || groupedAggregation
                    || constantProjections.Length != 0
                    || aggregationEvaluations.Count != 1
                    ? null
                    : aggregationEvaluations.First().Value.Item2;

                // The count fast path needs all of these together: no per-row aggregation, no
                // grouping, no constant projections, exactly one aggregation, and that aggregation
                // flagged IsCountAll. Any one failing sends execution to another path.
                bool isCountAllAggregate =
                    directAggregateSource is { Meta.IsCountAll: true };

                // Streaming is never chosen together with the count fast path, and it also needs
                // isMerging and the "aggregate-streaming" switch to be enabled.
                var streamingCandidateAggregate =
                    !isToDeferAggregation
                    && !isCountAllAggregate
                    && isMerging
                    && ExpressionSimplificationControl.IsEnabled("aggregate-streaming");

                // This is true when either the count path or the streaming candidate path is
                // chosen. It decides below who counts input rows.
                bool dataAggregateRewriteEnabled =
                    isCountAllAggregate
                    || streamingCandidateAggregate;

                // By default the original source is enumerated with no projection or columns.
                // These three variables change only when the rewrite check below succeeds.
                FirehoseResultSet sourceForEnumeration = sourceFirehoseResultSet;
                ProjectionIterator? rewriteProjectionForEnumeration = null;
                int[]? rewriteColumnsForEnumeration = null;

                // When A yields a projection and an input, enumeration reads from that input
                // directly and the projection and columns are handed to the streaming aggregation
                // instead. If either is null, sourceFirehoseResultSet is enumerated as usual.
                if (streamingCandidateAggregate
                    &&
                    AcquireSource(
                           out var rewriteProjection,
                           out var rewriteInput,
                           out var rewriteColumns)
                    && rewriteProjection != null
                    && rewriteInput != null)
                {
                    sourceForEnumeration = rewriteInput;
                    rewriteProjectionForEnumeration = rewriteProjection;
                    rewriteColumnsForEnumeration = rewriteColumns;
                    // Records on the step that enumeration now reads through the projection's
                    // input.
                    LayerSkipControl.CountProjectionReadThrough(sqlExecutionStep);
                }

                // This only builds the enumerator. No source row is read until one of the paths
                // below enumerates it or buffers it.
                var inner = sourceForEnumeration.GetDataEnumerator(
                    owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool,
                    outerRow,
                    pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);

                // The count path calls input.Add itself for every row, and the streaming path
                // receives the input counter as an argument. Wrapping the source here as well
                // could count each row twice in those cases, so the wrapper is added only when
                // neither is active.
                if (!dataAggregateRewriteEnabled)
                {
                    // The row is counted at the moment it is pulled from the source and is passed
                    // on unchanged.
                    inner = inner.Select(
                        row =>
                        {
                            input.Add(owner, executionOptions, row);
                            return row;
                        });
                }

                if (isToDeferAggregation)
                {
                    // Constant projections are evaluated once, before any row, with all row
                    // arguments null. The same dictionary is then passed with every row.
                    var groups = new Dictionary<int, object?>(constantProjections.Length);

                    foreach (var aggregation in constantProjections)
                    {
                        groups[aggregation.Position] = aggregation.Meta.Expr?.Projection(
                            owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                            null, null, null, null, null, null, null);
                    }

                    await foreach (var rowIn in inner
                        .WithCancellation(executionOptions.CancellationToken)
                        .ConfigureAwait(false))
                    {
                        // Each source row becomes its own group with a null key, so every input
                        // row produces exactly one output row.
                        var row = ParseAndComputeAggregationRow(owner, executionOptions, sqlExecutionStep, sparseArrayPool, new SingleRowGrouping(null, rowIn),
                            pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow, groups);

                        ++rows;
                        bytes.Add(owner, executionOptions, row, -1);

                        yield return row;
                    }
                }
                else if (isCountAllAggregate)
                {
                    // The null-forgiving operator holds because isCountAllAggregate can only be
                    // true when directAggregateSource matched a non-null pattern.
                    var agg = directAggregateSource!;

                    long count = 0;

                    // Rows are only counted, never kept, so they can go back to the pool as soon
                    // as they have been seen.
                    await foreach (var rowIn in inner.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
                    {
                        // Besides WithCancellation on the enumerator, the token is also checked
                        // once per row inside the loop.
                        executionOptions.CancellationToken.ThrowIfCancellationRequested();
                        input.Add(owner, executionOptions, rowIn);
                        ++count;

                        // When no pool is supplied, the null-conditional call skips the return and
                        // the row is simply dropped.
                        sparseArrayPool
                            ?.Return(owner, executionOptions, rowIn);
                    }

                    // Exactly one row is produced even when the source is empty. For example, 3
                    // input rows give one row holding 3 at the aggregate's position, and 0 input
                    // rows give one row holding 0.
                    var rowAgg =
                        SparseArray.CreateWithPooling(
                            owner,
                            executionOptions,
                            1,
                            FieldCount,
                            sparseArrayPool);

                    rowAgg[agg.Position] = count;

                    ++rows;
                    bytes.Add(owner, executionOptions, rowAgg, -1);

                    yield return rowAgg;
                }
                else
                {
                    if (streamingCandidateAggregate)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Group by {groupByPhysicalExpression} with a state per group function per group, without holding the rows.",
                            "itgensse274",
                            LoggingLevel.Info);

                        // Records that the aggregate-streaming simplification was applied to this
                        // query.
                        ExpressionSimplificationControl.CountApplication("aggregate-streaming");

                        // AggregateRows receives the enumerator, the grouping flag, the input
                        // counter, and any projection and columns taken from AcquireSource. This
                        // loop only counts and forwards the rows it returns.
                        await foreach (var rowIn in AggregateRows(
                                           owner,
                                           executionOptions,
                                           sqlExecutionStep,
                                           sparseArrayPool,
                                           inner,
                                           groupedAggregation,
                                           () =>
                                           {
                                               // Each call of this factory builds a new dictionary
                                               // from the constant projections, so no two calls
                                               // share one state object.
                                               var initialStates = new Dictionary<int, object?>(constantProjections.Length);

                                               foreach (var aggregation in constantProjections)
                                               {
                                                   initialStates[aggregation.Position] = aggregation.Meta.Expr?.Projection(
                                                       owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                                       null, null, null, null, null, null, null);
                                               }

                                               return initialStates;
                                           },
                                           pSqlVariableRow,
                                           oldNewTriggerFields,
                                           oldTriggerRow,
                                           newTriggerRow,
                                           sourceTriggerFields,
                                           sourceTriggerRow,
                                           queryStatePerExecution,
                                           input,
                                           rewriteProjectionForEnumeration,
                                           rewriteColumnsForEnumeration).WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
                        {
                            ++rows;
                            bytes.Add(owner, executionOptions, rowIn, -1);

                            yield return rowIn;
                        }
                    }
                    else
                    {
                        // Every source row is held in memory here before any output row is
                        // produced.
                        var rowsList =
                            await inner
                                .ToListAsync(executionOptions.CancellationToken)
                                .ConfigureAwait(false);

                        // Without grouping keys, ToLookup with a constant null key collects all
                        // rows under one key. With grouping keys, GetGroupKey computes each row's
                        // key.
                        var grouped =
                            groupedAggregation
                            ? rowsList.GroupBy(row => GetGroupKey(owner, executionOptions, sparseArrayPool, queryStatePerExecution, row))
                            : rowsList.ToLookup(_ => (object?)null);

                        // One dictionary of constant projection values is shared by every group's
                        // ParseAndComputeAggregationRow call.
                        var groups = new Dictionary<int, object?>(constantProjections.Length);

                        foreach (var aggregation in constantProjections)
                        {
                            groups[aggregation.Position] = aggregation.Meta.Expr?.Projection(
                                owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                null, null, null, null, null, null, null);
                        }

                        // This flag tracks whether the loop has produced any row yet. The
                        // empty-input fallback below relies on it.
                        bool isRowAggregationWritten = false;

                        foreach (var rowsPerGroup in grouped)
                        {
                            executionOptions.CancellationToken.ThrowIfCancellationRequested();

                            // The check applies only before the first row has been written. A
                            // group with no rows at that point ends the loop with nothing written.
                            if (!isRowAggregationWritten && !rowsPerGroup.Any())
                            {
                                break;
                            }

                            var row = ParseAndComputeAggregationRow(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                sparseArrayPool,
                                rowsPerGroup,
                                pSqlVariableRow,
                                oldNewTriggerFields,
                                oldTriggerRow,
                                newTriggerRow,
                                sourceTriggerFields,
                                sourceTriggerRow,
                                groups);

                            ++rows;
                            bytes.Add(owner, executionOptions, row, -1);

                            yield return row;

                            // The flag is set after the yield, so it changes only once the
                            // consumer asks for the next row.
                            isRowAggregationWritten = true;
                        }

                        // An aggregate without GROUP BY over zero rows must still return one row.
                        // One empty source row, with zero columns set and sourceFirehoseResultSet's field count,
                        // stands in as the only group. The extra true argument passes that case to
                        // A. With grouping, empty input yields no rows.
                        if (!groupedAggregation && !isRowAggregationWritten && aggregationEvaluations.Count > 0)
                        {
                            // This runs, for example, for an aggregate without grouping over an
                            // empty source. ToLookup produces no groupings, the loop writes
                            // nothing, and the substitute group built here yields exactly one row.
                            // When aggregationEvaluations is empty, no row is produced.
                            var rowsPerGroup =
                                new InlineGrouping<object?, ISparseArray>(
                                    new[]
                                    {
                                        SparseArray.CreateWithPooling(
                                            owner,
                                            executionOptions,
                                            0,
                                            sourceFirehoseResultSet.FieldCount,
                                            sparseArrayPool)
                                    });

                            var row = ParseAndComputeAggregationRow(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                sparseArrayPool,
                                rowsPerGroup,
                                pSqlVariableRow,
                                oldNewTriggerFields,
                                oldTriggerRow,
                                newTriggerRow,
                                sourceTriggerFields,
                                sourceTriggerRow,
                                groups,
                                true);

                            // The fallback row counts as output like any other, so the step
                            // reports 1 row for empty input.
                            ++rows;
                            bytes.Add(owner, executionOptions, row, -1);

                            yield return row;
                        }
                    }
                }
            }
            finally
            {
                // The output row count is attached to the activity before its span ends. This also
                // happens on early exit or cancellation.
                activity?.SetLabel("quantity", rows);
                executionOptions.EndActivitySpanLocked(owner, activity);

                // The step ends with input rows and input bytes from the input counter, output
                // rows from rows, and output bytes from bytes. How complete the input figures are
                // depends on the path that ran and how far the source was enumerated.
                sqlExecutionStep.End(
                    owner,
                    executionOptions,
                    input.Rows,
                    rows,
                    skipped,
                    affected,
                    input.Bytes,
                    bytes.Bytes);
            }
        }
    }
}
