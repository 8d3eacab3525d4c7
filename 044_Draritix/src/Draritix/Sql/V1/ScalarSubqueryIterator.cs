/*
 * Computes one extra column per outer row by evaluating a scalar subquery against buffered inner
 * rows. The constructor fixes the output layout as every outer field followed by a single value
 * column. When enumerated, the iterator pulls all inner rows once, sorts them when only the first
 * row counts, and optionally groups them by equality correlation keys. It then streams the outer
 * rows and has DetermineValue filter the matching inner rows and reduce them to a first value, a
 * single value or an aggregate. Each result row is the outer row with that value appended.
 * Counters, a trace span and the execution step are closed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// A correlated scalar subquery: a query expression in scalar position, per outer row the results
/// of an inner pull-mode query.
/// </summary>
internal class ScalarSubqueryIterator
    : FirehoseResultSet
{
    /// <summary>
    /// Outer side: its rows are streamed one by one, and each yields exactly one result row.
    /// </summary>
    private readonly FirehoseResultSet leftFirehoseResultSet;

    /// <summary>
    /// Inner side: all of its rows are read into memory once per enumeration and reused for every
    /// outer row.
    /// </summary>
    private readonly FirehoseResultSet rightFirehoseResultSet;

    /// <summary>
    /// Aggregate applied to the matching inner values; null means the subquery must produce at most
    /// one matching row.
    /// </summary>
    private readonly SqlGroupFunction? aggregate;

    /// <summary>
    /// When true, DetermineValue only counts the matching rows and never evaluates Value, so COUNT
    /// returns the number of matching rows rather than the number of non-null values.
    /// </summary>
    private readonly bool countsRows;

    /// <summary>
    /// Position of the value column, after the fields of the left hand side.
    /// </summary>
    public int ValuePosition => leftFirehoseResultSet.FieldCount;

    /// <summary>
    /// Optional predicate evaluated on the combined outer and inner row.
    /// </summary>
    public ProjectionMeta Predicate { get; internal set; }

    /// <summary>
    /// The value evaluated on the combined outer and inner row.
    /// </summary>
    public ProjectionMeta Value { get; internal set; }

    /// <summary>
    /// Outer side keys of equality correlations.
    /// </summary>
    public IReadOnlyList<ProjectionMeta> OuterKeys { get; internal set; }

    /// <summary>
    /// Inner side keys of equality correlations.
    /// </summary>
    public IReadOnlyList<ProjectionMeta> InnerKeys { get; internal set; }

    /// <summary>
    /// Whether the value of the first matching row is returned.
    /// </summary>
    public bool TakesFirstRow { get; internal set; }

    /// <summary>
    /// Sort keys of the subquery.
    /// </summary>
    public IReadOnlyList<ProjectionMeta> SortKeys { get; internal set; }

    /// <summary>
    /// Per sort key whether it sorts descending.
    /// </summary>
    public IReadOnlyList<bool> SortDescending { get; internal set; }

    /// <summary>
    /// Whether the outer values are pushed down into the subquery.
    /// </summary>
    public bool PushesOuterValues { get; internal set; }

    #region Plan metrics data

    /// <summary>
    /// Textual description of the step.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns >Description of step handling</returns>
    protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return "Scalar subquery";
    }

    /// <summary>
    /// Result sets subordinated to this result set.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>Subordinated result sets.</returns>
    protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Left comes before right, and a side that is null is left out of the plan tree.
        if (leftFirehoseResultSet != null)
        {
            yield return leftFirehoseResultSet;
        }

        if (rightFirehoseResultSet != null)
        {
            yield return rightFirehoseResultSet;
        }
    }

    #endregion Plan metrics data

    /// <summary>
    /// The base class receives the outer alias and the widened column list, so this result set is
    /// named after the outer side.
    /// </summary>
    public ScalarSubqueryIterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        [NotNull] FirehoseResultSet leftFirehoseResultSet,
        [NotNull] FirehoseResultSet rightFirehoseResultSet,
        [NotNull] DatabaseColumn valueColumn,
        SqlGroupFunction? aggregate,
        bool countsRows)
        : base(owner,
               executionOptions,
               manager,
               leftFirehoseResultSet.Alias,
               WithValueColumn(owner, executionOptions, leftFirehoseResultSet, valueColumn),
               false,
               null)
    {
        DraritixTrace.WriteLine(
            owner, executionOptions, $"Create scalar subquery iterator with left hand side '{leftFirehoseResultSet.Alias}' and right hand side '{rightFirehoseResultSet.Alias}'.", "itgensql812", LoggingLevel.Debug, LoggingTags.UniversalSqlTags);

        this.leftFirehoseResultSet = leftFirehoseResultSet;
        this.rightFirehoseResultSet = rightFirehoseResultSet;
        this.aggregate = aggregate;
        this.countsRows = countsRows;
    }

    private static SqlColumnDefinitionCollection WithValueColumn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        FirehoseResultSet leftFirehoseResultSet,
        DatabaseColumn valueColumn)
    {
        // The collection initializer appends the value column after a copy of the outer fields,
        // which is why ValuePosition equals the outer FieldCount.
        return new SqlColumnDefinitionCollection(owner, executionOptions, leftFirehoseResultSet.Fields)
        {
            { owner, executionOptions, valueColumn }
        };
    }

    /// <inheritdoc />
    public override void ExtendMinimumFilterQueryObject(
        GlobalState owner,
        ExecutionOptions executionOptions,
        QueryObject queryObject,
        FilterSource filterSource)
    {
        // The base extension always runs first; the early returns below only decide whether the
        // outer side may also narrow its own query.
        base.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);

        if (queryObject == null
            || leftFirehoseResultSet == null)
        {
            return;
        }

        // The value column is projection only: when a filter refers to it (as field or as value),
        // no filter is passed to the left hand side.
        string valueColumnName = Fields[ValuePosition].Name;

        // A single filter that touches the value column or carries a subquery cancels the pushdown
        // of the whole query object, including any unrelated filters in it; otherwise the
        // unchanged query object goes to the outer side.
        foreach (SimpleFilter simpleFilter in queryObject.GetAllFilters())
        {
            if (NamesColumn(simpleFilter.Field, valueColumnName)
                || NamesColumn(simpleFilter.Value as DatabaseColumn, valueColumnName)
                || NamesColumn(simpleFilter.Value2 as DatabaseColumn, valueColumnName)
                || simpleFilter.SubQueryObject != null)
            {
                // 'simpleFilter.SubQueryObject != null' is a guard to avoid a chain of
                // subqueries.
                return;
            }
        }

        leftFirehoseResultSet.ExtendMinimumFilterQueryObject(
            owner,
            executionOptions,
            queryObject,
            filterSource);
    }

    private static bool NamesColumn(DatabaseColumn column, string columnName)
    {
        // A null column never matches, so filters whose value is a literal rather than a column
        // pass this check.
        return column != null
               && SqlUtility.ColumnNameComparer.Equals(column.Name, columnName);
    }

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
        // The start time is handed to the execution step, which uses it to time this step.
        DateTime startDateTime = DateTime.UtcNow;

        long recordsReadCount = 0;
        long recordsProjectedCount = 0;

        SqlExecutionStep sqlExecutionStep = new(
            owner,
            executionOptions,
            parentStep,
            "Scalar subquery",
            null,
            Alias,
            null,
            null,
            startDateTime,
            null,
            null,
            null,
            null,
            null,
            SqlExecutionStepKind.ScalarSubquery);

        CurrentStep = sqlExecutionStep;

        // Two separate counters are kept: read bytes cover both inner and outer rows, while
        // produced bytes cover only the emitted result rows.
        StepByteCounter readBytesCounter = new(sqlExecutionStep);
        StepByteCounter producedBytesCounter = new(sqlExecutionStep);

        // Both field counts are captured up front for the step summary that is written in the
        // finally block.
        int leftFieldCount = leftFirehoseResultSet.FieldCount;
        int resultFieldCount = FieldCount;

        SpanInformation spanInformation = executionOptions.StartActivityLocked(
            owner,
            "Scalar subquery",
            "universalsql",
            originCode: "itgensql813");

        // Because this is an async iterator, the finally block also runs when the consumer stops
        // early, fails or is cancelled, so the span and the step are always closed.
        try
        {
            IAsyncEnumerable<ISparseArray> outerDataEnumerable;

            // The second element of the returned tuple is discarded, and the inner side is still
            // enumerated normally further down.
            if (PushesOuterValues)
            {
                // Pushes the outer values down into the subquery.
                (outerDataEnumerable, _) = await ProbeKey
                    .PushOuterValuesDownAsync(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        queryStatePerExecution,
                        leftFirehoseResultSet,
                        rightFirehoseResultSet,
                        OuterKeys,
                        InnerKeys,
                        outerRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow)
                    .ConfigureAwait(false);
            }
            else
            {
                outerDataEnumerable = leftFirehoseResultSet.GetDataEnumerator(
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
                    sourceTriggerRow);
            }

            // Buffering lets every outer row scan or probe the same inner rows without running the
            // subquery again; memory grows with the size of the inner result.
            List<ISparseArray> rightRows = [];

            // The subquery rows are pulled once.
            await foreach (ISparseArray rightDataArray in rightFirehoseResultSet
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
                rightRows.Add(rightDataArray);

                recordsReadCount++;
                // The -1 argument is passed unchanged to the counter for every row measured in
                // this method.
                readBytesCounter.Add(owner, executionOptions, rightDataArray, -1);
            }

            // Sorting matters only for first-row semantics: with an aggregate, order does not
            // change the result, and a non-aggregated value fails on a second match anyway.
            if (TakesFirstRow
                && SortKeys?.Count > 0)
            {
                rightRows = SortInOrderOfSubquery(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    rightRows,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);
            }

            // With equality correlation the right hand side rows are bucketed once,
            // per distinct correlation value.
            Dictionary<object[], List<ISparseArray>> innerKeyBuckets = null;
            // Set together with innerKeyBuckets, so when either one is null every outer row falls
            // back to the full inner list.
            IReadOnlyList<ProjectionMeta> keyedOuterKeys = null;

            // Bucketing is used only when both key lists are non-empty and have the same length;
            // otherwise each outer row scans every inner row and relies on Predicate alone.
            if (OuterKeys?.Count > 0
                && InnerKeys?.Count == OuterKeys.Count)
            {
                keyedOuterKeys = OuterKeys;

                innerKeyBuckets = ProbeKey.BuildBuckets(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    InnerKeys,
                    rightRows,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);

                DraritixTrace.WriteLine(
                    owner, executionOptions, $"Probe keyed on {OuterKeys.Count} equalities into {innerKeyBuckets.Count} buckets over {rightRows.Count} rows.", "itgensql817", LoggingLevel.Debug, LoggingTags.UniversalSqlTags);
            }

            await foreach (ISparseArray leftRow in outerDataEnumerable
                               .WithCancellation(executionOptions.CancellationToken)
                               .ConfigureAwait(false))
            {
                // Outer rows add to the same read counter as inner rows, so the reported read
                // count is the inner plus the outer row count.
                recordsReadCount++;
                readBytesCounter.Add(owner, executionOptions, leftRow, -1);

                List<ISparseArray> rightRowsForRow;

                if (innerKeyBuckets == null
                    || keyedOuterKeys == null)
                {
                    // No equality correlation.
                    rightRowsForRow = rightRows;
                }
                else
                {
                    // The outer key is computed from the outer row alone, using the same key order
                    // as InnerKeys used for the buckets.
                    object[] leftKey = ProbeKey.Compute(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        queryStatePerExecution,
                        keyedOuterKeys,
                        leftRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow);

                    // A null key, or a key with no bucket, gives the empty NoRows list, so
                    // DetermineValue returns null, or zero for COUNT.
                    rightRowsForRow = leftKey != null
                                      && innerKeyBuckets.TryGetValue(leftKey, out List<ISparseArray> bucket)
                                          ? bucket
                                          : ProbeKey.NoRows;
                }

                object outerValue = DetermineValue(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    leftRow,
                    rightRowsForRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);

                // The row layout matches WithValueColumn: outer fields first, then a one-cell
                // array whose value lands at ValuePosition.
                ISparseArray resultRow = MultiSparseArray.ConcatRows(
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
                        new[]
                        {
                            outerValue
                        }));

                recordsProjectedCount++;
                producedBytesCounter.Add(owner, executionOptions, resultRow, -1);

                yield return resultRow;
            }
        }
        finally
        {
            // The label records the produced row count even when enumeration ended early.
            spanInformation?
                .SetLabel("quantity", recordsProjectedCount);

            executionOptions
                .EndActivitySpanLocked(
                    owner,
                    spanInformation);

            sqlExecutionStep.End(
                owner,
                executionOptions,
                recordsReadCount,
                recordsProjectedCount,
                leftFieldCount,
                resultFieldCount,
                readBytesCounter.Bytes,
                producedBytesCounter.Bytes);

            // Adds this step's correlated probe figures to the process-wide totals after the step
            // has been ended.
            CorrelatedProbeStatistics.AddToProcessTotals(sqlExecutionStep);
        }
    }

    /// <summary>
    /// Sorts the subquery rows in the order of the inner subquery, so the first row defines
    /// the value.
    /// </summary>
    private List<ISparseArray> SortInOrderOfSubquery(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        List<ISparseArray> rows,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        /*
         * Each inner row is decorated once with its keys, then a stable sort on the keys.
         */
        IReadOnlyList<ProjectionMeta> sortKeys = SortKeys;
        // Assumes SortKeys is non-empty; the caller checks this before calling.
        int keyCount = sortKeys.Count;

        bool[] descending = new bool[keyCount];

        for (int keyIndex = 0; keyIndex < keyCount; keyIndex++)
        {
            // Sort keys without a matching SortDescending entry, or with a null list, sort
            // ascending.
            descending[keyIndex] = SortDescending != null
                                   && keyIndex < SortDescending.Count
                                   && SortDescending[keyIndex];
        }

        // Keys are computed once per row up front, so the comparison delegate only reads arrays
        // and never re-evaluates projections.
        object[][] keys = new object[rows.Count][];

        for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
        {
            ISparseArray rightRow = rows[rowIndex];
            object[] rowKeys = new object[keyCount];

            for (int keyIndex = 0; keyIndex < keyCount; keyIndex++)
            {
                ProjectionMeta keyMeta = sortKeys[keyIndex];

                // A key that is a plain column is read directly at its position in the inner row;
                // any other key is projected against the inner row alone, not against the combined
                // outer and inner row.
                rowKeys[keyIndex] = keyMeta.Data is DatabaseColumn keyColumn
                                        ? rightRow[keyColumn.Position]
                                        : keyMeta.Projection(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            sparseArrayPool,
                                            queryStatePerExecution,
                                            rightRow,
                                            pSqlVariableRow,
                                            oldNewTriggerFields,
                                            oldTriggerRow,
                                            newTriggerRow,
                                            sourceTriggerFields,
                                            sourceTriggerRow);
            }

            keys[rowIndex] = rowKeys;
        }

        IComparer<object> valueComparer = SqlTextComparison.SortKeyComparer;
        // The indexes are sorted rather than the rows themselves, so rows[index] later restores
        // each row in sorted order.
        int[] order = new int[rows.Count];

        for (int rowIndex = 0; rowIndex < order.Length; rowIndex++)
        {
            order[rowIndex] = rowIndex;
        }

        // Array.Sort is not stable: ties are broken by arrival order.
        Array.Sort(
            order,
            (left, right) =>
            {
                object[] leftKeys = keys[left];
                object[] rightKeys = keys[right];

                for (int keyIndex = 0; keyIndex < keyCount; keyIndex++)
                {
                    int compare;

                    try
                    {
                        compare = valueComparer.Compare(leftKeys[keyIndex], rightKeys[keyIndex]);
                    }
                    catch (Exception exception)
                    {
                        // Any comparer failure is wrapped, so the caller sees one exception type
                        // from inside Array.Sort.
                        throw new InvalidOperationException("Failed to compare two elements in the array.", exception);
                    }

                    // For a descending key the sign is flipped and reduced to one step: for
                    // example, compare 5 becomes -1 and compare -3 becomes 1.
                    if (compare != 0)
                        return descending[keyIndex]
                            ? compare > 0 ? -1 : 1
                            : compare;
                }

                // Equal keys fall back to the original indexes, so rows 2 and 7 with equal keys
                // keep the order 2 then 7, and the first row stays deterministic.
                return left.CompareTo(right);
            });

        List<ISparseArray> sortedRows = new(rows.Count);

        foreach (int index in order)
        {
            sortedRows.Add(rows[index]);
        }

        return sortedRows;
    }

    /// <summary>
    /// Reduces the inner rows for one outer row to a single value. It returns early with the first
    /// match under TakesFirstRow; otherwise it returns the single matching value, or the aggregate
    /// result.
    /// </summary>
    private object DetermineValue(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        ISparseArray leftRow,
        List<ISparseArray> rightRows,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        // rowCount counts rows that passed the predicate, and rowCountValue counts those whose
        // value is non-null.
        long rowCount = 0;
        long rowCountValue = 0;

        object foundValue = null;
        object foundAggregateValue = null;

        // SUM and AVG accumulate in decimal, and numericCount tells whether any non-null value was
        // seen at all.
        decimal sum = 0;
        long numericCount = 0;

        foreach (ISparseArray rightRow in rightRows)
        {
            // Every inner row visited is counted as a probed pair, whether or not it matches.
            CorrelatedProbeStatistics.CountPair(sqlExecutionStep);

            // The outer fields come first, so Predicate and Value see outer columns at their outer
            // positions and inner columns shifted after them.
            ISparseArray rightLeft = MultiSparseArray.ConcatRows(
                owner, executionOptions,
                leftRow,
                rightRow);

            // The per-row state carries the combined row, so nested correlated expressions can
            // refer to it.
            IQueryStatePerExecution correlatedState = CorrelatedQueryStatePerExecution.ForRow(
                queryStatePerExecution,
                rightLeft);

            if (Predicate != null)
            {
                bool? matches = (bool?)Predicate.Projection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    correlatedState,
                    rightLeft,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);

                // Both false and null reject the row, as in SQL WHERE.
                if (matches != true)
                {
                    continue;
                }
            }

            rowCount++;

            // Value is never evaluated in this mode, so a failing or costly expression has no
            // effect on the count.
            if (countsRows)
            {
                continue;
            }

            // A null Value yields a null value for every matching row.
            object value = Value?.Projection(
                owner,
                executionOptions,
                sqlExecutionStep,
                sparseArrayPool,
                correlatedState,
                rightLeft,
                pSqlVariableRow,
                oldNewTriggerFields,
                oldTriggerRow,
                newTriggerRow,
                sourceTriggerFields,
                sourceTriggerRow);

            // The inner rows are already in sort order at this point, so the first matching row
            // decides; with no match the loop ends and falls through to the end of the method.
            if (TakesFirstRow)
            {
                return value;
            }

            if (aggregate == null)
            {
                // A second matching row raises a validation error; with no matching rows at all,
                // foundValue stays null.
                if (rowCount > 1)
                {
                    throw new ValidationException(owner, executionOptions, "itgensql814",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn154_user_message"));
                }

                foundValue = value;

                continue;
            }

            // A null value is counted in rowCount but not in rowCountValue or numericCount.
            if (value == null)
            {
                // Aggregates ignore NULL values.
                continue;
            }

            rowCountValue++;

            switch (aggregate)
            {
                case SqlGroupFunction.CountAggregateName:
                    break;

                case SqlGroupFunction.MaxAggregateName:
                    // The first non-null value seeds the running maximum, and a later value
                    // replaces it only if it compares strictly greater, so among equal values the
                    // earliest one is kept.
                    foundAggregateValue = foundAggregateValue == null
                                          || SqlUtility.ValueComparer.Compare(value, foundAggregateValue) > 0
                        ? value
                        : foundAggregateValue;

                    break;

                case SqlGroupFunction.MinAggregateName:
                    foundAggregateValue = foundAggregateValue == null
                                          || SqlUtility.ValueComparer.Compare(value, foundAggregateValue) < 0
                        ? value
                        : foundAggregateValue;

                    break;

                case SqlGroupFunction.AvgAggregateName:
                case SqlGroupFunction.SumAggregateName:
                    // A value that does not convert adds 0 but still counts toward numericCount,
                    // which lowers the average.
                    sum += DataUtility.ConvertToDecimal(owner, executionOptions, value) ?? 0;
                    numericCount++;

                    break;

                default:
                    // Raised only when a non-null value reaches an aggregate name that is not
                    // handled here.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensql815",
                        $"Unexpected aggregate '{aggregate}' on a correlated scalar subquery.");
            }
        }

        if (aggregate == null)
        {
            return foundValue;
        }

        switch (aggregate)
        {
            // For example, with values 3, null and 5: COUNT gives 2 from rowCountValue, or 3 when
            // countsRows is set.
            case SqlGroupFunction.CountAggregateName:
                // COUNT(*) counts rows regardless of value.
                return countsRows ? rowCount : rowCountValue;

            case SqlGroupFunction.SumAggregateName:
                // SUM over only nulls, or over no rows, is null rather than 0.
                if (numericCount == 0)
                    return null;

                return sum;

            case SqlGroupFunction.AvgAggregateName:
                if (numericCount == 0)
                    return null;

                // For example, values 2, null and 4 give sum 6 and numericCount 2, so the average
                // is 3.
                return sum / numericCount;

            default:
                // This branch serves MAX and MIN, and returns null when no non-null value was
                // seen.
                return foundAggregateValue;
        }
    }
}
