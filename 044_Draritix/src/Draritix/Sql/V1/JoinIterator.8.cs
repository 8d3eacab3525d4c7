/*
 * Streams the rows of one join and records how the join ran. GetRowsAsync first opens an execution
 * step whose expression names the join type and ON clause. It then checks that the join type is
 * allowed for a table-function join and hands off to InnerLeftRightOuterJoin or FullOuterJoin.
 * Those helpers fill a shared JoinStatistics object while rows are yielded. The same object
 * supplies the trace message after the last row and the figures passed to the step's End call. The
 * finally block always closes the step and then folds its effort counters into the process-wide
 * totals of JoinOptimizationControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using ValidationException = Draritix.Basics.ValidationException;

namespace Draritix.Sql.V1;

internal partial class JoinIterator : FirehoseResultSet
{
    /// <summary>
    /// Loops the result set.
    /// </summary>
    public async IAsyncEnumerable<ISparseArray> GetRowsAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep parentStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        // The join type and the on clause are shown as the expression of the execution step.
        string joinTypeLabelLocal =
            join.JoinType switch
            {
                V1.JoinType.Inner => "inner",
                V1.JoinType.FullOuter => "full outer",
                V1.JoinType.LeftOuter => "left outer",
                V1.JoinType.RightOuter => "right outer",
                _ => "(unknown)"
            };

        // Three cases set the label. With field pairs, each pair renders as left=right, joined by
        // " AND ": two pairs give "a.id=b.id AND a.x=b.y". A predicate that only has projection
        // metadata gives "complex predicate". No usable predicate gives "match all", meaning every
        // left row pairs with every right row.
        string onClauseLocal;

        if (Predicate?.FieldsToMatch != null)
        {
            // A null field on either side renders as an empty name, so that side of its pair is
            // blank rather than throwing.
            onClauseLocal = StringifyFormat.JoinNull(" AND ",
                Predicate.FieldsToMatch.Select(f =>
                    $"{f.LeftField?.NameWithSourceAlias}={f.RightField?.NameWithSourceAlias}"));
        }
        else if (
            Predicate?.ProjectionMeta != null)
        {
            onClauseLocal = "complex predicate";
        }
        else
        {
            onClauseLocal = "match all";
        }

        JoinStatistics joinStatistics = new JoinStatistics();

        SqlExecutionStep joinStep = new SqlExecutionStep(
            owner,
            executionOptions,
            parentStep,
            $"{join.JoinType} join by",
            joinTypeLabelLocal + "; " + onClauseLocal,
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

        // The step is published on the iterator before any helper runs, so code reading
        // CurrentStep during enumeration sees this join's step.
        CurrentStep = joinStep;

        // Upper bound of the number of rows the join can produce.
        joinStep.EstimatedRows = FirehoseResultSet.EstimatedProductRowsUpperBound(owner, executionOptions,
            this);

        // The field is read atomically because it is a 64-bit value that other threads may change.
        // A snapshot of zero adds nothing to the step.
        long onClauseFiltersPushedSnapshot = Interlocked.Read(ref onClauseFiltersPushed);

        if (onClauseFiltersPushedSnapshot != 0L)
        {
            joinStep.Counters.Add(SqlExecutionCounterKind.OnClauseFiltersPushed,
                onClauseFiltersPushedSnapshot);
        }

        try
        {
            // The declared field counts of both inputs give the column figures: 3 left and 4 right
            // columns give 3 columns in and 7 out.
            joinStatistics.maxRealLeftColumnCount = leftFirehoseResultSet.FieldCount;
            joinStatistics.maxRealRightColumnCount = rightFirehoseResultSet.FieldCount;

            joinStatistics.columnsIn = joinStatistics.maxRealLeftColumnCount;
            joinStatistics.columnsOut = joinStatistics.maxRealLeftColumnCount +
                                        joinStatistics.maxRealRightColumnCount;

            // The right side counts as a table function either when the join is flagged as a
            // virtual function join or when the right result set reports itself as one.
            bool joinOfTableFunction = join.VirtualFunctionJoin || rightFirehoseResultSet.IsTableFunction;

            // A natural full outer join over a table function is refused with a validation error
            // before any rows are read.
            if (joinOfTableFunction && join.JoinType == V1.JoinType.FullOuter && join.IsNaturalJoin)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenjir004",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_jir004_msg_par1"
                        ),
                        Alias
                    ),
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_jir004_hint"
                    )
                );
            }

            // The helpers receive joinStep rather than parentStep, so their counters land on this
            // join's step. Only the inner and one-sided outer path receives the table-function
            // flag. Any other join type maps to null, and the null-coalescing throw turns it into
            // a system error.
            IAsyncEnumerable<ISparseArray> rows =
                (join.JoinType switch
                {
                    JoinType.Inner or JoinType.LeftOuter or JoinType.RightOuter =>
                        InnerLeftRightOuterJoin(
                            owner,
                            executionOptions,
                            joinStep,
                            queryStatePerExecution,
                            sparseArrayPool,
                            pSqlVariableRow,
                            oldNewTriggerFields,
                            oldTriggerRow,
                            newTriggerRow,
                            sourceTriggerFields,
                            sourceTriggerRow,
                            joinStatistics,
                            joinOfTableFunction
                        ),
                    JoinType.FullOuter => FullOuterJoin(
                        owner,
                        executionOptions,
                        joinStep,
                        queryStatePerExecution,
                        sparseArrayPool,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow,
                        joinStatistics
                    ),
                    _ => null
                }
                ) ?? throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenjir003",
                    StringifyFormat.FormatSafe("Unknown join type '{0}'.", join.JoinType)
                );

            // The caller's cancellation token is attached to the inner enumeration, so cancelling
            // stops the helper between rows.
            await foreach (ISparseArray row in rows
                               .WithCancellation(executionOptions.CancellationToken)
                               .ConfigureAwait(false))
            {
                yield return row;
            }

            // This trace is reached only when the rows are fully drained. An early stop by the
            // consumer or an exception skips it, while the finally block below still runs.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"{join.JoinType} join '{Alias}' yielded {joinStatistics.innerRowsYielded:N0} rows matching all criteria (distribution: {joinStatistics.innerRowsYieldedFullOuter:N0} full outer, {joinStatistics.innerRowsYieldedOptimized:N0} optimized, {joinStatistics.innerRowsYieldedOnPredicateMatch:N0} predicate match), {joinStatistics.outerRowsYielded:N0} rows matching outer join. Left result set had {joinStatistics.rowsInLeftResultSet:N0} rows, right result set had {joinStatistics.rowsInRightResultSet:N0} rows.",
                "itgenjir031",
                LoggingLevel.Debug
            );
        }
        finally
        {
            // The step closes after the join is drained or abandoned, so its duration reflects
            // the actual run.
            joinStep.End(
                owner,
                executionOptions,
                joinStatistics.rowsIn,
                joinStatistics.rowsOut,
                joinStatistics.columnsIn,
                joinStatistics.columnsOut,
                joinStatistics.bytesIn,
                joinStatistics.bytesOut);

            // Folding happens after End, once every row the consumer pulled has been counted on
            // the step.
            JoinOptimizationControl.AddToProcessTotals(joinStep);
        }
    }
}
