using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class JoinIterator : FirehoseResultSet
{
    /// <summary>
    /// Runs the join inside its own execution step. The finally block ends that step even when the
    /// consumer stops enumerating early or an exception is thrown.
    /// </summary>
    protected async IAsyncEnumerable<ISparseArray> JoinInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            SqlExecutionStep parentStep,
            SparseArrayPool sparseArrayPool,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow
    )
    {
        var joinStatistics = new JoinStatistics();

        var sqlStep =
            parentStep.BeginChild(
                SqlExecutionStepType.Join
            );

        sqlStep.Add("JoinCondition", join.ToString());
        try
        {
            var isRhsTableFunctionOrNestedSql =
                IsTableFunctionOrNestedSql(rightFirehoseResultSet);

            // Cross and plain outer joins are rejected. Inner, left, right and full outer joins
            // all share the same nested-loop path.
            switch (join.JoinType)
            {
                case JoinType.Cross:
                    this.ThrowNotSupported(owner, executionOptions, nameof(JoinType.Cross));
                    break;
                case JoinType.Outer:
                    this.ThrowNotSupported(owner, executionOptions, nameof(JoinType.Outer));
                    break;
                case JoinType.Join: // Inner join
                case JoinType.Inner:
                case JoinType.RightOuter:
                case JoinType.LeftOuter:
                {
                    await foreach (var e in InnerLeftRightOuterJoin(owner, executionOptions, sqlStep, queryStatePerExecution, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow,
                                       newTriggerRow, sourceTriggerFields, sourceTriggerRow, joinStatistics, isRhsTableFunctionOrNestedSql))
                    {

                        yield return e;
                    }

                    break;
                }

                case JoinType.FullOuter:
                {
                    await foreach (var e in InnerLeftRightOuterJoin(owner, executionOptions, sqlStep, queryStatePerExecution, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow,
                                       newTriggerRow, sourceTriggerFields, sourceTriggerRow, joinStatistics, isRhsTableFunctionOrNestedSql))
                    {

                        yield return e;
                    }

                    break;
                }

                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgenjir005", $"Unrecognized join type: {join.JoinType}");
            }
        }
        finally
        {
            sqlStep.End();
        }
    }

    /// <summary>
    /// Reads the row limit once per process using double-checked locking, with a default of 10000
    /// when the setting is absent. Later changes to the setting are not seen until restart.
    /// </summary>
    private static int GetDefaultMaxNumberRowsJoinSet(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!defaultMaxNumberRowsJoinSetSet)
        {
            lock (defaultMaxNumberRowsJoinSetLocker)
            {
                if (!defaultMaxNumberRowsJoinSetSet)
                {
                    defaultMaxNumberRowsJoinSet =
                        EnvironmentSettings.GetValueOrDefault(owner, executionOptions, "itgensql001", 10000);

                    defaultMaxNumberRowsJoinSetSet =
                        true;
                }
            }
        }

        return defaultMaxNumberRowsJoinSet;
    }

    private async IAsyncEnumerable<ISparseArray> InnerLeftRightOuterJoin(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow,
            JoinStatistics joinStatistics,
            bool isRhsTableFunctionOrNestedSql
    )
    {
        bool leftIsOuter =
            join.JoinType == JoinType.LeftOuter
            || join.JoinType == JoinType.FullOuter;

        // An empty row sized to the left fields. It is passed to both data enumerators as their
        // outer row and later supplies the null-padded left half of unmatched rows.
        SparseArray emptyOuterRow =
            sparseArrayPool.Create(leftFirehoseResultSet.Fields.Count);

        long? outerRowsCount =
            null;

        var tmpOuterRows =
            this.GetDataForLeftResultSet(owner, executionOptions, sqlExecutionStep, queryStatePerExecution,
                    sparseArrayPool, emptyOuterRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields,
                    sourceTriggerRow, joinStatistics);

        // Nested loop gets exceptionally slow when the join set becomes large (100+ million iterations for our query test last time).
        long maxNumberRowsInJoinSet =
            GetDefaultMaxNumberRowsJoinSet(owner, executionOptions);

        // Note that the entire (potentially infinite) result set is read to avoid a warning if not all rows are read.
        var outerRows =
            AsyncEnumerableExtensions.SharedCache(tmpOuterRows.TrackMaximum(
                    maxNumberRowsInJoinSet,
                    (cnt) =>
                    {
                        // The count is filled in by the tracking callback and may still be null
                        // when it is read below. In that case zero is passed on.
                        outerRowsCount = cnt;

                        if (outerRowsCount > maxNumberRowsInJoinSet)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Join right hand data set has exceeded the set maximum of {maxNumberRowsInJoinSet:N0}.");
                        }
                    }),false
            );

        // The right side is fully materialized into a list because it is scanned once for every
        // left row.
        var innerRows =
            await this.GetDataForRightResultSet(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool, emptyOuterRow,
                    pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow,
                    joinStatistics).ToListAsync();

        var evaluator = new PredicateEvaluator(owner, executionOptions, join.B);

        bool rightIsOuter =
            join.JoinType == JoinType.RightOuter
            || join.JoinType == JoinType.FullOuter;

        await foreach (var e in this.InnerLeftRightOuterJoinRegular(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow,
                           newTriggerRow, sourceTriggerFields, sourceTriggerRow, outerRows, innerRows, leftIsOuter, isRhsTableFunctionOrNestedSql, emptyOuterRow, outerRowsCount??0, joinStatistics,
                           evaluator))
        {
            yield return e;
        }

        if (rightIsOuter)
        {
            // For a right outer join the result rows are even emptier than the outer rows.
            SparseArray emptyInnerRow =
                sparseArrayPool.Create(rightFirehoseResultSet.Fields.Count);

            SparseArray commonRow =
                sparseArrayPool.Create(
                    leftFirehoseResultSet.Fields.Count
                    + rightFirehoseResultSet.Fields.Count
                );

            var innerRowsShared =
                innerRows;

            // The count is taken once. The loop below walks exactly that many inner rows.
            long innerRowsCount =
                innerRowsShared.Count;

            for (int idx = 0; idx < innerRowsCount; idx++)
            {
                bool matched =
                    true;

                // A literal predicate matches everything, so no lookup into the left rows is
                // needed.
                if (evaluator.Type != PredicateType.Literal)
                {
                    // Also infinite for outer joins so the end of the result set is not known and we need to figure out it actually has the item at the index that's needed
                    // for an anti-join during the iteration through the left hand side result set while searching on matches.
                    var outerRowsItem =
                        await
                            outerRows.ElementAtOrDefaultAsync(
                                joinStatistics.rowsOut);

                    if (outerRowsItem == null)
                    {
                        break;
                    }
                    // When there is a possibly infinite result set right, the anti-query-scan-condition should be part of it as there
                    // may be matching tuples on the right after visiting the left.
                    var match =
                        await
                            outerRows.FirstOrDefaultAsync(
                                owner,
                                executionOptions,
                                (r) =>
                                    evaluator.Execute(r,
                                        r.NombreActual(owner, executionOptions,
                                            outerRowsItem)),
                                outerRowsItem)
                    ;

                    // A row found by the lookup sets matched to true, which it already was.
                    if (match != null && match.Item2 == true)
                    {
                        matched = true;
                    }
                }

                if (!matched)
                {
                    // For a right outer join the result rows are even emptier than the outer rows.
                    var innerRow =
                        innerRowsShared.ElementAtOrDefault(idx);

                    if (innerRow == null)
                    {
                        break;
                    }

                    // commonRow is reused for every unmatched row that is yielded. A consumer that
                    // keeps a reference sees it overwritten by the next row.
                    commonRow.Reset(owner, executionOptions);

                    // Left positions in the combined row equal the left field positions, which the
                    // invariant check enforces.
                    for (int i = 0; i < join.L.Count; i++)
                    {
                        // The column numbers and aliases from the query are ignored here.
                        var column =
                            emptyOuterRow.OriginalDataSet.Columns[i];

                        var indexFound =
                            leftFirehoseResultSet.Fields.IndexOfColumn(
                                owner,
                                executionOptions,
                                column.SourceAliasNameVariants.Select((v) => v.SourceAlias)
                                    .FirstOrDefault(),
                                column.Name);

                        switch (indexFound)
                        {
                            case >= 0:
                                Invariant.CheckState(
                                    indexFound == column.Position,
                                    $"Expected column {column.QualifiedUniversalName} position {column.Position} to be equal to the result set index {indexFound}."
                                );

                                commonRow.Set(
                                    owner, executionOptions,
                                    column.Position, emptyOuterRow.Items[column.Position]
                                );

                                break;
                        }
                    }

                    for (int i = 0; i < join.R.Count; i++)
                    {
                        var column =
                            emptyInnerRow.OriginalDataSet.Columns[i];

                        var indexFound =
                            rightFirehoseResultSet.Fields.IndexOfColumn(
                                owner,
                                executionOptions,
                                column.SourceAliasNameVariants.Select((v) => v.SourceAlias)
                                    .FirstOrDefault(),
                                column.Name);

                        switch (indexFound)
                        {
                            case >= 0:
                                Invariant.CheckState(
                                    indexFound == column.Position,
                                    $"Expected column {column.QualifiedUniversalName} position {column.Position} to be equal to the result set index {indexFound}."
                                );

                                // Offset the left hand side by the number of (dynamic) fields.
                                commonRow.Set(
                                    owner, executionOptions,
                                    leftFirehoseResultSet.Fields.Count + indexFound, innerRow.Items[indexFound]
                                );

                                break;
                        }
                    }

                    // If there is a one-to-n relationship there may be multiple records for the right hand part.
                    // These need to be filled with null as well.
                    var leftHandEnsureUnmatchedForSecondOrFurtherRightHandMatch =
                        true;

                    var matchedRightHandItem =
                        idx - 1;

                    var multipleJoinedFound =
                        false;

                    // Walks back through earlier inner rows looking for one equal to the current
                    // row. The search stops at the first equal row found, or after the walk
                    // reaches index zero.
                    while (leftHandEnsureUnmatchedForSecondOrFurtherRightHandMatch && matchedRightHandItem >= 0)
                    {
                        // Important to re-get the previous row directly since the cache may have flushed off the old ones.
                        bool joinedRight =
                            innerRowsShared.Take((int)matchedRightHandItem).Last().Equals(
                                innerRowsShared.ElementAtOrDefault(idx), rightFirehoseResultSet.Fields);

                        if (joinedRight)
                        {
                            multipleJoinedFound =
                                true;

                            leftHandEnsureUnmatchedForSecondOrFurtherRightHandMatch =
                                false;
                        }

                        matchedRightHandItem--;

                        if (matchedRightHandItem == 0)
                        {
                            // The first one in the right hand side is unmatched.
                            leftHandEnsureUnmatchedForSecondOrFurtherRightHandMatch =
                                false;
                        }
                    }

                    // Finding an equal earlier inner row, or an inner row equal to the empty row,
                    // ends the whole enumeration, not just this iteration.
                    if (multipleJoinedFound)
                    {
                        yield break;
                    }

                    if (innerRow.Equals(emptyInnerRow))
                    {
                        yield break;
                    }

                    joinStatistics.rowsOut++;

                    yield return commonRow;

                }
            }
        }
    }

    /// <summary>
    /// Without a convert function the value is returned unchanged. Otherwise a conversion failure
    /// is reported as a validation error that names the field's .NET type and its name. The error
    /// code and message depend on the outer flag passed in.
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(val))]
    private object? ConvertValue(GlobalState owner, ExecutionOptions executionOptions, object? val,
        bool leftIsOuter, DatabaseColumn field, Func<object?,object?>? convertFunc)
    {
        if (convertFunc == null)
        {
            return val;
        }

        try
        {
            return convertFunc(val);
        }
        catch (Exception e)
        {
            if (leftIsOuter)
            {
                throw new ValidationException(
                    owner, executionOptions, "itgenjir014",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir014_user_message_par2"),
                        field.DotnetDataType, field.Name),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir014_hint"),
                    null,
                    null,
                    e);
            }
            else
            {
                throw new ValidationException(
                    owner, executionOptions, "itgenjir015",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir015_user_message_par2"),
                        field.DotnetDataType, field.Name),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir015_hint"),
                    null,
                    null,
                    e);
            }
        }
    }

    /// <summary>
    /// Nested-loop join: each left row is compared with every materialized right row.
    /// Left-unmatched rows are padded during the loop, and right-unmatched rows are emitted after
    /// it when the right side is outer.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> InnerLeftRightOuterJoinRegular(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        IAsyncEnumerable<ISparseArray> outerRows,
        IEnumerable<ISparseArray> innerRows,
        bool leftIsOuter,
        bool isRhsTableFunctionOrNestedSql,
        SparseArray emptyInnerRow,
        long outerRowsCount,
        JoinStatistics joinStatistics, PredicateEvaluator evaluator)
    {
        bool rightIsOuter =
            join.JoinType == JoinType.RightOuter
            || join.JoinType == JoinType.FullOuter;

        // ReSharper disable ConvertNullableToShortCircuitForm
        if (rightFirehoseResultSet.MinCardinality == rightFirehoseResultSet.MaxCardinality
            && rightFirehoseResultSet.MaxCardinality.HasValue)
        {
            rightFirehoseResultSet.Details = this.Details + $"; # of right hand side rows {rightFirehoseResultSet.MaxCardinality.Value:N0}";

            gatheredStatistics.TotalRightSize =
                gatheredStatistics.TotalRightSize + rightFirehoseResultSet.MaxCardinality.Value;
        }

        if (leftFirehoseResultSet.MinCardinality == leftFirehoseResultSet.MaxCardinality
            && leftFirehoseResultSet.MaxCardinality.HasValue)
        {
            leftFirehoseResultSet.Details = this.Details + $"; # of left hand side rows {leftFirehoseResultSet.MaxCardinality.Value:N0}";

            gatheredStatistics.TotalLeftSize =
                gatheredStatistics.TotalLeftSize + leftFirehoseResultSet.MaxCardinality.Value;
        }
        // ReSharper restore ConvertNullableToShortCircuitForm

        var matchedRightOuterRows =
            new Dictionary<long, long>();


        await foreach (var outerRow in outerRows)
        {
            SparseArray? innerRowInLastJoin =
                null;

            long innerRowInLastJoinMatchNumber =
                0;

            long innerRowNumber =
                -1;

            // Unfortunately JDBC-based data sources must be fully scanned. Wah, wah.
            foreach (ISparseArray innerRow in innerRows)
            {
                innerRowNumber++;

                // A literal predicate matches every pair, which produces the full cross product of
                // both sides.
                var matched = evaluator.Type switch
                {
                    PredicateType.Literal => true,
                    _ => evaluator.Execute(
                            outerRow,
                            outerRow.NombreActual(owner, executionOptions, innerRow))
                };

                if (matched)
                {
                    // Remember for the right outer rows which matched, on each branch below.
                    if (rightIsOuter)
                    {
                        if (!matchedRightOuterRows.ContainsKey(innerRowNumber))
                        {
                            matchedRightOuterRows.Add(innerRowNumber, 0L);
                        }

                        matchedRightOuterRows[innerRowNumber]++;
                    }

                    // innerRowInLastJoin is only assigned in the left-outer branch, so this path
                    // applies only to left and full outer joins.
                    if (innerRowInLastJoin != null)
                    {
                        joinStatistics.rowsOut++;

                        yield return innerRowInLastJoin;

                        innerRowInLastJoinMatchNumber = 0;
                    }
                    else if (leftIsOuter)
                    {
                        joinStatistics.rowsOut++;

                        var commonRow =
                            sparseArrayPool.Create(
                                leftFirehoseResultSet.Fields.Count
                                + rightFirehoseResultSet.Fields.Count
                            );

                        commonRow.Reset(owner, executionOptions);

                        for (var idx = 0; idx < leftFirehoseResultSet.Fields.Count; idx++)
                        {
                            commonRow.Set(owner, executionOptions, idx, outerRow.Items[idx]);
                        }

                        for (var idx = 0; idx < rightFirehoseResultSet.Fields.Count; idx++)
                        {
                            commonRow.Set(
                                owner, executionOptions,
                                leftFirehoseResultSet.Fields.Count
                                + idx, innerRow.Items[idx]
                            );
                        }

                        yield return commonRow;

                        // Move a matched result around so the last joined result set stays the same on
                        // the next iteration. Necessary for left/right/full joins where the match count
                        // goes 0-1-2-1.

                        innerRowInLastJoin =
                            commonRow;

                        innerRowInLastJoinMatchNumber++;
                    }
                    else
                    {
                        var commonRow =
                            sparseArrayPool.Create(
                                leftFirehoseResultSet.Fields.Count
                                + rightFirehoseResultSet.Fields.Count
                            );

                        commonRow.Reset(owner, executionOptions);

                        // Both halves are run through each field's convert function. A failure
                        // there surfaces as a validation error for that field.
                        for (var idx = 0; idx < leftFirehoseResultSet.Fields.Count; idx++)
                        {
                            // Convert common row to the existing for compatiblility with dynamic tables.
                            var convertFunc =
                                leftFirehoseResultSet.Fields[idx].GetConvertFunction(owner, executionOptions);

                            commonRow.Set(
                                owner, executionOptions,
                                idx, ConvertValue(owner, executionOptions, outerRow.Items[idx], leftIsOuter,
                                    leftFirehoseResultSet.Fields[idx], convertFunc)
                            );
                        }

                        for (var idx = 0; idx < rightFirehoseResultSet.Fields.Count; idx++)
                        {
                            // Convert common row to the existing for compatiblility with dynamic tables.
                            var convertFunc =
                                rightFirehoseResultSet.Fields[idx].GetConvertFunction(owner, executionOptions);

                            commonRow.Set(
                                owner, executionOptions,
                                leftFirehoseResultSet.Fields.Count
                                + idx, ConvertValue(owner, executionOptions, innerRow.Items[idx], rightIsOuter,
                                    rightFirehoseResultSet.Fields[idx], convertFunc)
                            );
                        }

                        joinStatistics.rowsOut++;

                        yield return commonRow;
                    }
                }
                else
                {
                    // A non-matching right row repeats the previous combination when the previous
                    // inner row had matched, then resets the match counter.
                    if (innerRowInLastJoinMatchNumber > 0)
                    {
                        // The previously joined inner row and the current outer row are not joined together.
                        // Yield the combination again as the query moves on to it's next one.
                        if (innerRowInLastJoin != null)
                        {
                            joinStatistics.rowsOut++;

                            yield return innerRowInLastJoin;
                        }
                    }

                    innerRowInLastJoinMatchNumber = 0;
                }

                // The counter is incremented after every inner row, whether or not it matched.
                innerRowInLastJoinMatchNumber++;
            }

            // After scanning all right rows, the last remembered combination is emitted. If there
            // is none and the left side is outer, the left row is emitted padded with the empty
            // right half.
            if (innerRowInLastJoin != null)
            {
                joinStatistics.rowsOut++;

                yield return innerRowInLastJoin;
            }
            else if (leftIsOuter)
            {
                joinStatistics.rowsOut++;

                var commonRow =
                    sparseArrayPool.Create(
                        leftFirehoseResultSet.Fields.Count
                        + rightFirehoseResultSet.Fields.Count
                    );

                commonRow.Reset(owner, executionOptions);

                // The convert functions fetched here are not applied; values are copied as they
                // are.
                for (var idx = 0; idx < leftFirehoseResultSet.Fields.Count; idx ++)
                {
                    // Convert common row to the existing for compatiblility with dynamic tables.
                    var convertFunc =
                        leftFirehoseResultSet.Fields[idx].GetConvertFunction(owner, executionOptions);

                    commonRow.Set(owner, executionOptions,
                        idx, outerRow.Items[idx]
                    );
                }

                for (var idx = 0; idx < rightFirehoseResultSet.Fields.Count; idx++)
                {
                    // Convert common row to the existing for compatiblility with dynamic tables.
                    var convertFunc =
                        rightFirehoseResultSet.Fields[idx].GetConvertFunction(owner, executionOptions);

                    commonRow.Set(owner, executionOptions,
                        leftFirehoseResultSet.Fields.Count
                        + idx, emptyInnerRow.Items[idx]
                    );
                }

                yield return commonRow;
            }
        }

        // Check for missed right outer rows.
        if (!rightIsOuter)
        {
            yield break;
        }

        var emptyOuterRow =
            sparseArrayPool.Create(leftFirehoseResultSet.Fields.Count);

        // This single row instance is reused for every unmatched right row that is yielded.
        var commonRow2 =
            sparseArrayPool.Create(
                leftFirehoseResultSet.Fields.Count
                + rightFirehoseResultSet.Fields.Count
            );

        // The left half comes from an empty row, and the right half is converted with the
        // right-outer error code on failure.
        for (var innerRowIdx = 0; innerRowIdx < innerRows.Count(); innerRowIdx ++)
        {
            if (!matchedRightOuterRows.ContainsKey(innerRowIdx))
            {
                joinStatistics.rowsOut++;

                for (var idx = 0; idx < leftFirehoseResultSet.Fields.Count; idx ++)
                {
                    // Convert common row to the existing for compatiblility with dynamic tables.
                    var convertFunc =
                        leftFirehoseResultSet.Fields[idx].GetConvertFunction(owner, executionOptions);

                    commonRow2.Set(owner, executionOptions,
                        idx, emptyOuterRow.Items[idx]
                    );
                }

                for (var idx = 0; idx < rightFirehoseResultSet.Fields.Count; idx++)
                {
                    // Convert common row to the existing for compatiblility with dynamic tables.
                    var convertFunc =
                        rightFirehoseResultSet.Fields[idx].GetConvertFunction(owner, executionOptions);

                    commonRow2.Set(owner, executionOptions,
                        leftFirehoseResultSet.Fields.Count
                        + idx,
                        ConvertValue(owner, executionOptions, innerRows.ElementAtOrDefault(innerRowIdx).Items[idx], rightIsOuter,
                            rightFirehoseResultSet.Fields[idx], convertFunc)
                    );
                }

                yield return commonRow2;
            }
        }
    }

    private IAsyncEnumerable<ISparseArray> GetDataForLeftResultSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        JoinStatistics joinStatistics)
    {
        // Statistics are recorded when the enumeration finishes. The side's own count is set, and
        // the total input count is accumulated across both sides.
        return leftFirehoseResultSet.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, outerRow,
                pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
            .Finally(
                owner,
                executionOptions,
                (fr) =>
                {
                    joinStatistics.rowsInLeftResultSet = fr.ItemCount;
                    joinStatistics.rowsIn += fr.ItemCount;

                    return default;
                });
    }

    private IAsyncEnumerable<ISparseArray> GetDataForRightResultSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        JoinStatistics joinStatistics)
    {
        // Mirrors the left side. The right row count and the running input total are recorded when
        // enumeration ends, which happens during the list materialization in the join.
        return rightFirehoseResultSet.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, outerRow,
                pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
            .Finally(
                owner,
                executionOptions,
                (fr) =>
                {
                    joinStatistics.rowsInRightResultSet = fr.ItemCount;
                    joinStatistics.rowsIn += fr.ItemCount;

                    return default;
                });
    }
}
