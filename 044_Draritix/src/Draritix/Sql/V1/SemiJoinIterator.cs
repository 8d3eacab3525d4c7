using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using static Draritix.Sql.V1.TransformToExpression;
using SemiJoinMode = Draritix.Sql.V1.CorrelatedSubqueryRewrite.Candidate.CandidateShape;

namespace Draritix.Sql.V1;

/// <summary>
/// Returns the rows of the left (outer) result set depending on whether matching rows are available in the
/// right (inner) result set, as for (NOT) EXISTS and (NOT) IN subqueries. Optionally all rows of the left
/// result set are returned, marked with the outcome of the check.
/// </summary>
/// <remarks>
/// A semi-join iterator implementing:
/// https://nl.wikipedia.org/wiki/Join_(SQL)
/// </remarks>
internal class SemiJoinIterator
    : FirehoseResultSet
{
    private readonly FirehoseResultSet leftFirehoseResultSet;
    private readonly FirehoseResultSet rightFirehoseResultSet;
    private readonly SemiJoinMode mode;
    private readonly bool marksRows;

    /// <summary>
    /// Creates a semi-join iterator which returns only the rows of the left (outer) result set for which the check holds.
    /// </summary>
    /// <param name="owner">Active connection.</param>
    /// <param name="executionOptions">Execution settings.</param>
    /// <param name="manager">The Draritix Provider Manager to use for, amongst others, parsing expressions.</param>
    /// <param name="leftFirehoseResultSet">The result set with the rows which are returned.</param>
    /// <param name="rightFirehoseResultSet">The result set to check the rows of <paramref name="leftFirehoseResultSet"/> against.</param>
    /// <param name="mode">Whether the rows with a match are wished for or its complement.</param>
    public SemiJoinIterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager, 
        FirehoseResultSet leftFirehoseResultSet,
        FirehoseResultSet rightFirehoseResultSet,
        SemiJoinMode mode)
        : base(
              owner,
              executionOptions,
              manager,
              leftFirehoseResultSet.Alias,
              leftFirehoseResultSet,
              false)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Create {mode} join iterator with left hand side '{leftFirehoseResultSet.Alias}' and right hand side '{rightFirehoseResultSet.Alias}'.",
            "itgensql806",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            LoggingTags.UniversalSqlTags);

        this.leftFirehoseResultSet = leftFirehoseResultSet;
        this.rightFirehoseResultSet = rightFirehoseResultSet;
        this.mode = mode;
    }

    /// <summary>
    /// The number of subquery rows held in memory before a keyed check switches to partitioned
    /// passes.
    /// </summary>
    private const int DEFAULT_MAXIMUM_NUMBER_OF_BUILD_ROWS = 1000000;

    /// <summary>
    /// Marks each row of the left (outer) result set with the outcome of the check against
    /// the right (inner) result set instead of deleting the rows: the outcome is appended as
    /// the last column, which comes out as true, false or NULL.
    /// </summary>
    /// <param name="owner">Active connection.</param>
    /// <param name="executionOptions">Execution settings.</param>
    /// <param name="manager">The Draritix Provider Manager to use for, amongst others, parsing expressions.</param>
    /// <param name="leftFirehoseResultSet">The result set with the rows which are marked.</param>
    /// <param name="rightFirehoseResultSet">The result set to check the rows of <paramref name="leftFirehoseResultSet"/> against.</param>
    /// <param name="mode">Whether the rows with a match are wished for or its complement.</param>
    /// <param name="markColumn">The column with which the outcome of the check is signalled.</param>
    public SemiJoinIterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        FirehoseResultSet leftFirehoseResultSet,
        FirehoseResultSet rightFirehoseResultSet,
        SemiJoinMode mode,
        DatabaseColumn markColumn)
        : base(
            owner,
            executionOptions,
            manager,
            leftFirehoseResultSet.Alias,
            WithMarkColumn(owner, executionOptions, leftFirehoseResultSet, markColumn),
            false,
            null)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Create {mode} join iterator marking the rows of left hand side '{leftFirehoseResultSet.Alias}' with right hand side '{rightFirehoseResultSet.Alias}'.",
            "itgensql806",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            LoggingTags.UniversalSqlTags);

        this.leftFirehoseResultSet = leftFirehoseResultSet;
        this.rightFirehoseResultSet = rightFirehoseResultSet;
        this.mode = mode;
        marksRows = true;
    }

    private static SqlColumnDefinitionCollection WithMarkColumn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        FirehoseResultSet leftFirehoseResultSet,
        DatabaseColumn markColumn)
    {
        return
            new(
                owner,
                executionOptions,
                leftFirehoseResultSet.Fields)
            {
                { owner, executionOptions, markColumn }
            };
    }

    protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SqlExecutionStepKind.Join;
    }

    protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return StepDescription;
    }

    /// <summary>
    /// The same text serves as the plan description and the step name, so both always agree.
    /// </summary>
    private string StepDescription =>
        mode + (marksRows ? " join marking" : " join");

    protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (leftFirehoseResultSet is not null)
            yield return leftFirehoseResultSet;

        if (rightFirehoseResultSet is not null)
            yield return rightFirehoseResultSet;
    }

    /// <summary>
    /// Whether the caller permits iterators which would pass the value of the outer query down to the subquery.
    /// </summary>
    public bool MayPushOuterValues { get; internal set; } = true;

    /// <summary>
    /// Whether each outer row returned by <see cref="Iterator"/> carries its outcome as its last column.
    /// </summary>
    public bool MarksRows => marksRows;

    /// <summary>
    /// The position of the column with which the outcome of the check is signalled; meaningless when <see cref="MarksRows"/> is not set.
    /// </summary>
    public int MarkPosition => leftFirehoseResultSet.FieldCount;

    /// <summary>
    /// Passes the filters down to the left hand side when rows are marked, unless a filter refers to the
    /// mark column or contains a subquery.
    /// </summary>
    public override void ExtendMinimumFilterQueryObject(
        GlobalState owner,
        ExecutionOptions executionOptions,
        QueryObject queryObject,
        FilterSource filterSource)
    {
        base.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);

        // Without marking, the filters are not passed to the left side here, because a filter
        // above a non-marking join may hold true only for rows that have already been filtered.
        if (!marksRows || queryObject is null || leftFirehoseResultSet is null)
            return;

        // With marking, the field collection is the left fields plus one, so this index is the
        // last field and always exists.
        string markColumnName = Fields[MarkPosition].Name;

        // The outcome of the check is only computed in this result set, so a filter naming it
        // can not be evaluated by the left hand side.
        foreach (SimpleFilter simpleFilter in queryObject.GetAllFilters())
        {
            if (NamesColumn(simpleFilter.Field, markColumnName) ||
                NamesColumn(simpleFilter.Value as DatabaseColumn, markColumnName) ||
                NamesColumn(simpleFilter.Value2 as DatabaseColumn, markColumnName) ||
                simpleFilter.SubQueryObject is not null)
            {
                // A single such filter stops the push-down of all filters, because the filter
                // object is passed down as a whole.
                return;
            }
        }

        leftFirehoseResultSet.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);
    }

    private static bool NamesColumn(DatabaseColumn column, string columnName)
    {
        return column is not null &&
               SqlUtility.ColumnNameComparer.Equals(column.Name, columnName);
    }

    private ISparseArray Answer(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SparseArrayPool sparseArrayPool,
        ISparseArray leftRow,
        bool? truth)
    {
        if (!marksRows)
        {
            // Without marking, only a true outcome keeps the row; false and NULL both drop it, as
            // in a WHERE clause.
            return truth == true
                ? leftRow
                : null;
        }

        // The outcome is appended after the left columns, so the mark sits at MarkPosition, which
        // equals the left field count.
        return
            MultiSparseArray.ConcatRows(
                owner,
                executionOptions,
                leftRow,
                SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    1,
                    1,
                    false,
                    false,
                    sparseArrayPool,
                    truth));
    }

    /// <summary>
    /// The value of the subquery row which bounds the comparison with the outer row.
    /// </summary>
    public ProjectionMeta InnerBound { get; internal set; }

    /// <summary>
    /// The value of the outer row which is compared with the bound of the subquery.
    /// </summary>
    public ProjectionMeta OuterBound { get; internal set; }

    public bool BoundNeedsMaximum { get; internal set; }

    public bool BoundIsStrict { get; internal set; }

    public int LeftFieldCount => leftFirehoseResultSet.FieldCount;

    /// <summary>
    /// Iterates over the resultset, returning rows.
    /// </summary>
    /// <param name="owner">Active connection.</param>
    /// <param name="executionOptions">Execution settings.</param>
    /// <param name="queryStatePerExecution">Runtime data on execution.</param>
    /// <param name="sparseArrayPool">Pool to use for the creation of columnar datasets.</param>
    /// <param name="parentStep">The parent step, for profiling purposes.</param>
    /// <param name="outerRow">The values provided by the outer context.</param>
    /// <param name="pSqlVariableRow">The active variables.</param>
    /// <param name="oldNewTriggerFields">The collection under which the old and new trigger rows reside.</param>
    /// <param name="oldTriggerRow">The old trigger row for live data set triggers.</param>
    /// <param name="newTriggerRow">The new trigger row for live data set triggers.</param>
    /// <param name="sourceTriggerFields">The collection under which the source trigger row resides.</param>
    /// <param name="sourceTriggerRow">The source trigger row for live data set triggers.</param>
    protected override async IAsyncEnumerable<ISparseArray> Iterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        SqlExecutionStep parentStep,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        var sqlExecutionStep = CurrentStep = new SqlExecutionStep(
            owner,
            executionOptions,
            parentStep,
            StepDescription,
            null,
            Alias,
            null,
            null,
            DateTime.UtcNow,
            null,
            null,
            null,
            null,
            null,
            SqlExecutionStepKind.Join);

        long rowsInCount = 0;
        long rowsOutCount = 0;
        long bytesInCount = 0;
        long bytesOutCount = 0;

        int leftFieldCount = leftFirehoseResultSet.FieldCount;
        int fieldsProduced = FieldCount;

        SpanInformation span = executionOptions.StartActivityLocked(owner, StepDescription, "universalsql", null, null, "itgensql807");

        try
        {
            // The rows of the left hand side, either streamed or already buffered.
            var (leftIterator, leftRows) =
                await PushOuterValuesDownAsync(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    outerRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow).ConfigureAwait(false);

            IReadOnlyList<ProjectionMeta> probeOuterKeys = null;
            IReadOnlyList<ProjectionMeta> probeInnerKeys = null;

            // Keys are used only when both sides have the same non-zero number of keys; otherwise
            // every left row is checked against all collected rows.
            if (OuterKeys?.Count > 0 && InnerKeys?.Count == OuterKeys.Count)
            {
                probeOuterKeys = OuterKeys;
                probeInnerKeys = InnerKeys;
            }

            bool probeIsKeyed = probeOuterKeys is not null;

            // For (NOT) EXISTS with a single ordering comparison between the subquery and the outer row,
            // only the most extreme value of the subquery matters.
            bool probeIsOrdered =
                InnerBound is not null && OuterBound is not null &&
                (mode is SemiJoinMode.MarkedExists ||
                 mode is SemiJoinMode.MarkedNotExists);

            // When ordered, the bound takes precedence over the equality keys during collection,
            // so no rows are collected or bucketed and the keyed path is never reached for this
            // row set.
            var probeBound = probeIsOrdered ? InnerBound : null;

            int maximumNumberOfBuildRows = GetMaximumNumberOfBuildRows(owner, executionOptions);

            var collectedRows = new List<ISparseArray>();

            object boundValue = null;
            bool boundValueKnown = false;

            long rowsCollected = 0;
            bool boundKeptOnly = false;

            await foreach (ISparseArray innerRow in
                rightFirehoseResultSet
                    .GetDataEnumerator(
                        owner,
                        executionOptions,
                        queryStatePerExecution,
                        sqlExecutionStep,
                        sparseArrayPool,
                        outerRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow)
                    .WithCancellation(executionOptions.CancellationToken)
                    .ConfigureAwait(false))
            {
                // rowsCollected counts every subquery row, also the ones not kept, so it is the
                // true size of the subquery side.
                rowsCollected++;

                CorrelatedProbeStatistics.CountInnerRow(sqlExecutionStep);

                rowsInCount++;
                bytesInCount += innerRow.GetEstimateSizeBytes(owner, executionOptions);

                // With a bound, no subquery rows are kept at all; only one value survives, so
                // memory does not grow with the subquery.
                if (probeBound is not null)
                {
                    object value =
                        probeBound.Projection(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            sparseArrayPool,
                            CorrelatedQueryStatePerExecution.ForRow(queryStatePerExecution, innerRow),
                            innerRow,
                            pSqlVariableRow,
                            oldNewTriggerFields,
                            oldTriggerRow,
                            newTriggerRow,
                            sourceTriggerFields,
                            sourceTriggerRow);

                    // Only the most extreme non-NULL value is kept.
                    if (value is not null &&
                        (!boundValueKnown ||
                         (BoundNeedsMaximum
                              ? SqlUtility.ValueComparer.Compare(value, boundValue) > 0
                              : SqlUtility.ValueComparer.Compare(value, boundValue) < 0)))
                    {
                        boundValue = value;
                        boundValueKnown = true;
                    }
                }
                else if (!boundKeptOnly)
                {
                    collectedRows.Add(innerRow);

                    // Too many rows to hold in memory; with equality keys the subquery is read again in partitions.
                    if (collectedRows.Count > maximumNumberOfBuildRows && probeIsKeyed)
                    {
                        // From this point on, subquery rows are only counted, and rowsCollected
                        // gives the total used to size the partitions.
                        boundKeptOnly = true;

                        // The collected rows are released and their capacity trimmed, since the
                        // partitioned passes read the subquery side again.
                        collectedRows.Clear();
                        collectedRows.TrimExcess();
                    }
                }
            }

            if (probeBound is not null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Probe collapsed to the {(BoundNeedsMaximum ? "largest" : "smallest")} of {rowsCollected:N0} subquery values.",
                    "itgensql819",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    rowsCollected,
                    LoggingTags.UniversalSqlTags);
            }

            // The partitioned path replaces the single in-memory pass entirely; it uses the
            // buffered left rows when there are any, and otherwise reads the left hand side again
            // per partition.
            if (boundKeptOnly && probeOuterKeys is not null && probeInnerKeys is not null)
            {
                var counters = new PassCounters();

                await foreach (ISparseArray resultRow in
                    PartitionedPassesAsync(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            sparseArrayPool,
                            queryStatePerExecution,
                            leftRows,
                            probeOuterKeys,
                            probeInnerKeys,
                            rowsCollected,
                            maximumNumberOfBuildRows,
                            counters,
                            outerRow,
                            pSqlVariableRow,
                            oldNewTriggerFields,
                            oldTriggerRow,
                            newTriggerRow,
                            sourceTriggerFields,
                            sourceTriggerRow)
                        .WithCancellation(executionOptions.CancellationToken)
                        .ConfigureAwait(false))
                {
                    rowsOutCount++;

                    bytesOutCount += resultRow.GetEstimateSizeBytes(owner, executionOptions);

                    yield return resultRow;
                }

                rowsInCount += counters.RowsIn;
                bytesInCount += counters.BytesIn;

                // The counters are added only after the partitioned enumeration has finished, so a
                // consumer that stops early leaves the partitioned input out of the totals
                // recorded in the finally block.
                yield break;
            }

            Dictionary<object[], List<ISparseArray>> probeBuckets = null;

            if (probeOuterKeys is not null && probeInnerKeys is not null)
            {
                probeBuckets =
                    ProbeKey.BuildBuckets(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        queryStatePerExecution,
                        probeInnerKeys,
                        collectedRows,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Probe keyed on {probeOuterKeys.Count} equalities into {probeBuckets.Count} buckets over {collectedRows.Count} rows.",
                    "itgensql818",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.UniversalSqlTags);
            }

            await foreach (ISparseArray leftRow in
                leftIterator
                    .WithCancellation(executionOptions.CancellationToken)
                    .ConfigureAwait(false))
            {
                rowsInCount++;
                bytesInCount += leftRow.GetEstimateSizeBytes(owner, executionOptions);

                // The row is decided by comparing its value with the single bound of the subquery.
                if (probeIsOrdered)
                {
                    bool matches = false;

                    if (boundValueKnown)
                    {
                        object outerValue =
                            OuterBound.Projection(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                sparseArrayPool,
                                CorrelatedQueryStatePerExecution.ForRow(queryStatePerExecution, leftRow),
                                leftRow,
                                pSqlVariableRow,
                                oldNewTriggerFields,
                                oldTriggerRow,
                                newTriggerRow,
                                sourceTriggerFields,
                                sourceTriggerRow);

                        // A NULL outer value never satisfies the comparison.
                        if (outerValue is not null)
                        {
                            // The bound is the left operand, so BoundNeedsMaximum with
                            // BoundIsStrict asks whether the largest subquery value is above the
                            // outer value. Example: bound 10 and outer 7 give a positive
                            // comparison, a match; with outer 10, only the non-strict form
                            // matches.
                            int comparison =
                                SqlUtility.ValueComparer.Compare(boundValue, outerValue);

                            matches =
                                BoundNeedsMaximum
                                    ? (BoundIsStrict ? comparison > 0 : comparison >= 0)
                                    : (BoundIsStrict ? comparison < 0 : comparison <= 0);
                        }
                    }

                    // Ordered mode is only chosen for SemiJoin and AntiSemiJoin, so the outcome is
                    // always true or false here; the anti form inverts the match.
                    var answer = Answer(owner, executionOptions, sparseArrayPool, leftRow, matches != (mode is SemiJoinMode.MarkedNotExists));

                    if (answer is not null)
                    {
                        rowsOutCount++;
                        bytesOutCount += answer.GetEstimateSizeBytes(owner, executionOptions);

                        yield return answer;
                    }

                    continue;
                }

                // With equality keys only the rows of the subquery in the bucket of the row's key are candidates;
                // otherwise all collected rows are.
                ISparseArray answeredRow = null;

                // The bucket holds only rows whose inner keys equal the outer key; DecideOuterRow
                // still evaluates the full predicate on each candidate.
                if (probeBuckets is not null && probeOuterKeys is not null)
                {
                    object[] probeKey =
                        ProbeKey.Compute(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            sparseArrayPool,
                            queryStatePerExecution,
                            probeOuterKeys,
                            leftRow,
                            pSqlVariableRow,
                            oldNewTriggerFields,
                            oldTriggerRow,
                            newTriggerRow,
                            sourceTriggerFields,
                            sourceTriggerRow);

                    answeredRow =
                        Answer(
                            owner,
                            executionOptions,
                            sparseArrayPool,
                            leftRow,
                            DecideOuterRow(
                                owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                leftRow,
                                probeKey is not null && probeBuckets.TryGetValue(probeKey, out var bucket)
                                    ? bucket
                                    : ProbeKey.NoRows,
                                pSqlVariableRow,
                                oldNewTriggerFields,
                                oldTriggerRow,
                                newTriggerRow,
                                sourceTriggerFields,
                                sourceTriggerRow));
                }
                else
                {
                    answeredRow =
                        Answer(
                            owner,
                            executionOptions,
                            sparseArrayPool,
                            leftRow,
                            DecideOuterRow(
                                owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                leftRow, collectedRows, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                                sourceTriggerFields, sourceTriggerRow));
                }

                if (answeredRow is not null)
                {
                    rowsOutCount++;
                    bytesOutCount += answeredRow.GetEstimateSizeBytes(owner, executionOptions);

                    yield return answeredRow;
                }
            }
        }
        finally
        {
            span?.SetLabel("quantity", rowsOutCount);

            executionOptions.EndActivitySpanLocked(owner, span);

            sqlExecutionStep.End(
                owner,
                executionOptions,
                rowsInCount,
                rowsOutCount,
                leftFieldCount,
                fieldsProduced,
                bytesInCount,
                bytesOutCount);

            CorrelatedProbeStatistics.AddToProcessTotals(sqlExecutionStep);
        }
    }

    /// <summary>
    /// Decides the three-valued outcome of the check of a row of the left hand side against
    /// the candidate rows of the right hand side.
    /// </summary>
    private bool? DecideOuterRow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        ISparseArray leftRow,
        List<ISparseArray> candidateRows,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        bool matchingFound = false;
        bool nullSeen = false;

        foreach (var candidateRow in candidateRows)
        {
            CorrelatedProbeStatistics.CountPair(sqlExecutionStep);

            var comparingRow =
                MultiSparseArray.ConcatRows(
                    owner,
                    executionOptions,
                    leftRow,
                    candidateRow);

            if (IsPredicateMatching(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    comparingRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow))
            {
                // For (NOT) EXISTS the predicate alone decides, so the first matching candidate
                // ends the search and no values are compared.
                if (mode is SemiJoinMode.MarkedExists or
                    SemiJoinMode.MarkedNotExists)
                {
                    // For (NOT) EXISTS a single matching row decides.
                    matchingFound = true;
                    break;
                }

                object left = Evaluate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    CandidateValue,
                    comparingRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);

                // A NULL candidate value makes the IN outcome unknown unless another candidate
                // matches, so the search goes on.
                if (left is null)
                {
                    nullSeen = true;
                }
                else
                {
                    object right = Evaluate(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        queryStatePerExecution,
                        TestValue,
                        comparingRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow);

                    // A NULL test value can never compare true, so the search stops, and the
                    // outcome becomes NULL, both for IN and NOT IN. It only reaches this point
                    // when a candidate passes the predicate, so with no candidates at all the
                    // outcome is false for IN and true for NOT IN.
                    if (right is null)
                    {
                        matchingFound = false;
                        nullSeen = true;
                        break;
                    }

                    // Any equal non-NULL pair decides the outcome at once, whatever NULLs were
                    // seen before.
                    if (TransformToExpression.SqlEquals(owner, executionOptions, sqlExecutionStep, Manager, right, left))
                    {
                        matchingFound = true;
                        break;
                    }
                }
            }
        }

        return
            mode switch
            {
                SemiJoinMode.MarkedExists =>
                    matchingFound,

                SemiJoinMode.MarkedIn =>
                    // ANSI: IN is TRUE as soon as one row matches; without a match it is NULL when a NULL was seen.
                    matchingFound
                        ? true
                        : nullSeen
                            ? (bool?)null
                            : false,

                SemiJoinMode.MarkedNotExists =>
                    !matchingFound,

                SemiJoinMode.MarkedNotIn =>
                    // ANSI: NOT IN is NULL when a NULL row and no match occur; otherwise the negation of a match.
                    matchingFound
                        ? false
                        : nullSeen
                            ? (bool?)null
                            : true,

                _ =>
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensql810",
                        $"Unexpected semi-join mode '{mode}'.")
            };
    }

    /// <summary>
    /// Retrieves the rows of the left hand side, passing the values of the outer query down to the subquery
    /// when permitted.
    /// </summary>
    private Task<(IAsyncEnumerable<ISparseArray>, List<ISparseArray>)> PushOuterValuesDownAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        // When pushing down is not permitted, no keys are passed, so the left rows are retrieved
        // without the outer values; the returned list is the buffer of left rows, if any, used by
        // the partitioned passes.
        return
            ProbeKey.PushOuterValuesDownAsync(
                owner,
                executionOptions,
                sqlExecutionStep,
                sparseArrayPool,
                queryStatePerExecution,
                leftFirehoseResultSet,
                rightFirehoseResultSet,
                MayPushOuterValues ? OuterKeys : null,
                MayPushOuterValues ? InnerKeys : null,
                outerRow,
                pSqlVariableRow,
                oldNewTriggerFields,
                oldTriggerRow,
                newTriggerRow,
                sourceTriggerFields,
                sourceTriggerRow);
    }

    /// <summary>
    /// The values compared for an IN check: the test value and the candidate value of the subquery,
    /// and the predicate which the combined row must satisfy.
    /// </summary>
    public ProjectionMeta TestValue { get; internal set; }
    public ProjectionMeta CandidateValue { get; internal set; }
    public ProjectionMeta Predicate { get; internal set; }

    /// <summary>
    /// The equality keys of the outer and the inner side with which the subquery rows are bucketed.
    /// </summary>
    public IReadOnlyList<ProjectionMeta> OuterKeys { get; internal set; }
    public IReadOnlyList<ProjectionMeta> InnerKeys { get; internal set; }

    /// <summary>
    /// Evaluates a value on either of both sides of the comparison, each against its own side.
    /// </summary>
    private static object Evaluate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        ProjectionMeta projectionMeta,
        ISparseArray row,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        if (projectionMeta is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql811",
                "A value of an 'in' subquery is missing.");
        }

        return projectionMeta.Projection(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            CorrelatedQueryStatePerExecution.ForRow(queryStatePerExecution, row),
            row,
            pSqlVariableRow,
            oldNewTriggerFields,
            oldTriggerRow,
            newTriggerRow,
            sourceTriggerFields,
            sourceTriggerRow);
    }

    /// <summary>
    /// Evaluates the predicate on the combined row. Without a predicate every row matches;
    /// an unknown outcome counts as not matching.
    /// </summary>
    private bool IsPredicateMatching(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        ISparseArray row,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        try
        {
            // A NULL or false predicate outcome both count as no match; the cast assumes the
            // projection yields a bool or null.
            return
                Predicate is null ||
                (bool?)Predicate.Projection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    CorrelatedQueryStatePerExecution.ForRow(queryStatePerExecution, row),
                    row,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow) == true;
        }
        catch (Exception e)
        {
            // The row is attached to the exception for diagnosis and the exception is rethrown
            // unchanged.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-semi-join-iterator-is-predicate-matching-row", row?.ToString());
            throw;
        }
    }

    private sealed class PassCounters
    {
        public long RowsIn { get; set; }

        public long BytesIn { get; set; }
    }

    /// <summary>
    /// Answers the check in passes, one per partition of the keys, so that only the rows of the subquery
    /// side in one partition are held in memory at a time. The subquery side is read once per pass; the
    /// rows of the left hand side are either taken from the buffer or read again per pass.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> PartitionedPassesAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        List<ISparseArray> bufferedLeftRows,
        IReadOnlyList<ProjectionMeta> probeOuterKeys,
        IReadOnlyList<ProjectionMeta> probeInnerKeys,
        long innerRowsSeen,
        int maximumNumberOfBuildRows,
        PassCounters counters,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        // Ceiling division of the rows seen by the row limit. Example: 2,500,001 rows with a limit
        // of 1,000,000 give (2,500,001 + 999,999) / 1,000,000 = 3 partitions.
        long numberOfPartitions = (innerRowsSeen + maximumNumberOfBuildRows - 1) / maximumNumberOfBuildRows;

        // At least two partitions are used, because a single pass would hold the whole subquery
        // side again; the count is capped at int.MaxValue so the cast cannot overflow.
        int partitionCount = (int)Math.Max(2, Math.Min(int.MaxValue, numberOfPartitions));

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Subquery side of {innerRowsSeen:N0} rows exceeds the {maximumNumberOfBuildRows:N0} rows that may be held, so it is read in {partitionCount:N0} partitions.",
            "itgensql822",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            LoggingTags.UniversalSqlTags);

        // The buffered rows of the left hand side, classified by the partition of their key.
        List<(ISparseArray SparseArray, object[] Key)>[] partitions = null;

        if (bufferedLeftRows is not null)
        {
            partitions = new List<(ISparseArray, object[])>[partitionCount];

            for (int partition = 0; partition < partitionCount; partition++)
                partitions[partition] = [];

            // Left rows are counted here once, while they are classified, and not again in the
            // passes.
            foreach (var leftRow in bufferedLeftRows)
            {
                counters.RowsIn++;
                counters.BytesIn += leftRow.GetEstimateSizeBytes(owner, executionOptions);

                object[] key =
                    ProbeKey.Compute(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        queryStatePerExecution,
                        probeOuterKeys,
                        leftRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow);

                partitions[ProbeKey.GetPartition(key, partitionCount)].Add((leftRow, key));
            }
        }

        for (int partition = 0; partition < partitionCount; partition++)
        {
            var innerRowsInPartition =
                new List<ISparseArray>();

            // The subquery side is enumerated again in every pass, so it must yield the same rows
            // on each enumeration, or rows of a partition may be missed or answered twice.
            await foreach (ISparseArray innerRow in
                rightFirehoseResultSet
                    .GetDataEnumerator(
                        owner,
                        executionOptions,
                        queryStatePerExecution,
                        sqlExecutionStep,
                        sparseArrayPool,
                        outerRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow)
                    .WithCancellation(executionOptions.CancellationToken)
                    .ConfigureAwait(false))
            {
                CorrelatedProbeStatistics.CountInnerRow(sqlExecutionStep);

                counters.RowsIn++;
                counters.BytesIn += innerRow.GetEstimateSizeBytes(owner, executionOptions);

                object[] key =
                    ProbeKey.Compute(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        queryStatePerExecution,
                        probeInnerKeys,
                        innerRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow);

                // A subquery row with a null key is never kept, since an equality on NULL can not
                // match; it is still counted as read.
                if (key is not null && ProbeKey.GetPartition(key, partitionCount) == partition)
                {
                    innerRowsInPartition
                        .Add(innerRow);
                }
            }

            var probeBuckets =
                ProbeKey.BuildBuckets(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    probeInnerKeys,
                    innerRowsInPartition,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Partition {partition + 1:N0} of {partitionCount:N0} holds {innerRowsInPartition.Count:N0} subquery rows in {probeBuckets.Count:N0} buckets.",
                "itgensql823",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.UniversalSqlTags);

            if (partitions is not null)
            {
                // Buffered left rows carry the key computed during classification, so the key is
                // not evaluated again in each pass.
                foreach (var (SparseArray, Key) in partitions[partition])
                {
                    List<ISparseArray> candidateRows =
                        Key is not null && probeBuckets.TryGetValue(Key, out var bucket)
                            ? bucket
                            : ProbeKey.NoRows;

                    var resultRow =
                        Answer(
                            owner,
                            executionOptions,
                            sparseArrayPool,
                            SparseArray,
                            DecideOuterRow(
                                owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                SparseArray,
                                candidateRows,
                                pSqlVariableRow,
                                oldNewTriggerFields,
                                oldTriggerRow,
                                newTriggerRow,
                                sourceTriggerFields,
                                sourceTriggerRow));

                    if (resultRow is not null)
                        yield return resultRow;
                }
            }
            else
            {
                await foreach (ISparseArray leftRow in
                    leftFirehoseResultSet
                        .GetDataEnumerator(
                            owner,
                            executionOptions,
                            queryStatePerExecution,
                            sqlExecutionStep,
                            sparseArrayPool,
                            outerRow,
                            pSqlVariableRow,
                            oldNewTriggerFields,
                            oldTriggerRow,
                            newTriggerRow,
                            sourceTriggerFields,
                            sourceTriggerRow)
                        .WithCancellation(executionOptions.CancellationToken)
                        .ConfigureAwait(false))
                {
                    // The left hand side is read once per pass, so its rows and bytes are counted
                    // in the first pass only; otherwise every left row would be counted
                    // partitionCount times.
                    if (partition == 0)
                    {
                        counters.RowsIn++;
                        counters.BytesIn += leftRow.GetEstimateSizeBytes(owner, executionOptions);
                    }

                    object[] key =
                        ProbeKey.Compute(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            sparseArrayPool,
                            queryStatePerExecution,
                            probeOuterKeys,
                            leftRow,
                            pSqlVariableRow,
                            oldNewTriggerFields,
                            oldTriggerRow,
                            newTriggerRow,
                            sourceTriggerFields,
                            sourceTriggerRow);

                    // Each row of the left hand side is answered only in the pass of its own partition.
                    if (ProbeKey.GetPartition(key, partitionCount) != partition)
                        continue;

                    List<ISparseArray> candidateRows =
                        key is not null && probeBuckets.TryGetValue(key, out var bucket)
                            ? bucket
                            : ProbeKey.NoRows;

                    var resultRow =
                        Answer(
                            owner,
                            executionOptions,
                            sparseArrayPool,
                            leftRow,
                            DecideOuterRow(
                                owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                leftRow, candidateRows, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow,
                                newTriggerRow, sourceTriggerFields, sourceTriggerRow));

                    if (resultRow is not null)
                        yield return resultRow;
                }
            }
        }
    }

    private static int GetMaximumNumberOfBuildRows(GlobalState owner, ExecutionOptions executionOptions)
    {
        int configured =
            executionOptions.TryGetData("itgensql002", out object value) && value is not null
                ? DataUtility.ConvertTo<int>(owner, executionOptions, value)
                : EnvironmentSettings.GetValueOrDefault(owner, executionOptions, "itgensql002", DEFAULT_MAXIMUM_NUMBER_OF_BUILD_ROWS);

        // A configured zero or a negative value is raised to one, which keeps the division in
        // PartitionedPassesAsync from dividing by zero.
        return Math.Max(1, configured);
    }
}
