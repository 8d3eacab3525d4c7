/*
 * Produces the joined rows for one outer row as a lazy sequence, so none of the work, including
 * the counter updates, happens until a caller enumerates it. The matching inner rows are fetched
 * afresh for each outer row through GetDataForRightResultSet and held in a list. Each one is
 * combined with the outer row and kept only if IsPredicateMatching accepts the combination. For
 * left and right outer joins that keep nothing, one row padded with emptyInnerRow is produced
 * instead. The method updates the shared join statistics and the counters and timestamps on the
 * instance, and writes a throttled progress trace.
 */
using System.Collections;
using Draritix.Basics;
using Draritix.Data;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Draritix.Sql.V1;

/// <summary>
/// Join of two result sets using iterators.
/// </summary>
internal partial class JoinIterator:FirehoseResultSet
{
    /// <summary>
    /// Convert to multi-row enumerable.
    /// </summary>
    /// <param name="owner">Database instance.</param>
    /// <param name="executionOptions">Execution Options</param>
    /// <param name="sqlExecutionStep">Resulting SQL execution step.</param>
    /// <param name="queryStatePerExecution">Query state.</param>
    /// <param name="sparseArrayPool">Sparse Array Pool (implicit 'ref' when assigned).</param>
    /// <param name="outerRow">Left-hand row.</param>
    /// <param name="pSqlVariableRow">Session variables</param>
    /// <param name="oldNewTriggerFields">Old trigger column definitions</param>
    /// <param name="oldTriggerRow">Old trigger row.</param>
    /// <param name="newTriggerRow">New trigger row.</param>
    /// <param name="sourceTriggerFields">Source trigger column definitions</param>
    /// <param name="sourceTriggerRow">Source trigger row data.</param>
    /// <param name="joinStatistics">Statistics for logging.</param>
    /// <returns>Enumerator of join result rows.</returns>
    private IEnumerable<ISparseArray> GetJoinedRowsUsingDynamicNestedLoopLookup(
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
        // The row index is shared with other calls on this instance and is incremented atomically;
        // this runs only on the first MoveNext.
        Interlocked.Increment(ref outerRowIndex);

        DateTime startProcessingUtc = DateTime.UtcNow;

        // The outer row is counted on the side that leftIsOuter names as outer, and the lookup
        // rows inside the loop are counted on the other side.
        if (leftIsOuter)
        {
            joinStatistics.rowsInLeftResultSet += 1;
        }
        else
        {
            joinStatistics.rowsInRightResultSet += 1;
        }

        bool isAnyInnerRowYielded = false;

        /* Take '.ToList()' to a smaller context in scope to save some memory.*/
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Retrieve for {join.JoinType} join '{Alias}' the subsequent join data through table function.",
            "itgenjir077",
            LoggingLevel.Debug);

        // The asynchronous lookup result is awaited synchronously with the execution's
        // cancellation token, because the iterator itself is synchronous.
        List<ISparseArray> rowDataForRightResultSet = GetDataForRightResultSet(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryStatePerExecution,
                sparseArrayPool,
                outerRow,
                pSqlVariableRow,
                oldNewTriggerFields,
                oldTriggerRow,
                newTriggerRow,
                sourceTriggerFields,
                sourceTriggerRow,
                joinStatistics)
            .ToListAsync(executionOptions.CancellationToken)
            .AsTask()
            .GetAwaiter()
            .GetResult();

        foreach (ISparseArray rowFromInnerResultSet in rowDataForRightResultSet)
        {
            CancellationToken
                innerLoopCancellationToken = executionOptions.CancellationToken;

            // Cancellation is checked before each candidate, so a long lookup list stops between
            // rows rather than only at the end.
            innerLoopCancellationToken.ThrowIfCancellationRequested();

            if (leftIsOuter)
            {
                joinStatistics.rowsInRightResultSet += 1;

            }
            else
            {
                joinStatistics.rowsInLeftResultSet += 1;

            }

            ISparseArray candidateInnerRow;

            // For a right outer join the looked-up row comes first and the outer row second, and
            // every other join type puts the outer row first. The padded row below uses the same
            // order, so matched and unmatched rows share one column layout.
            if (join.JoinType == JoinType.RightOuter)
            {
                candidateInnerRow =
                    MultiSparseArray
                        .ConcatRows(
                            owner,
                            executionOptions,
                            rowFromInnerResultSet,
                            outerRow);
            }
            else
            {
                candidateInnerRow =
                    MultiSparseArray
                        .ConcatRows(
                            owner,
                            executionOptions,
                            outerRow,
                            rowFromInnerResultSet);
            }

            // The predicate is evaluated on the combined row, with the session variables and the
            // trigger rows passed through unchanged.
            bool isInnerPredicateSelectedRow =
                IsPredicateMatching(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    candidateInnerRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);

            if (isInnerPredicateSelectedRow)
            {
                // The counters are updated before the yield, so a row is counted even if the
                // consumer stops right after receiving it.
                joinStatistics.innerRowsYielded += 1;
                joinStatistics.innerRowsYieldedOnPredicateMatch += 1;
                joinStatistics.rowsOut += 1;

                isAnyInnerRowYielded = true;

                yield return candidateInnerRow;
            }
        }

        // Only an outer join with no accepted row produces a padded row. For example, if 3 lookup
        // rows all fail the predicate, one padded row is returned; if 2 pass, exactly those 2 rows
        // are returned. An inner join with no match returns nothing.
        if (!isAnyInnerRowYielded
            && (join.JoinType == JoinType.LeftOuter
                || join.JoinType == JoinType.RightOuter))
        {
            joinStatistics.outerRowsYielded += 1;
            joinStatistics.rowsOut += 1;

            if (join.JoinType == JoinType.RightOuter)
            {
                yield return MultiSparseArray.ConcatRows(
                    owner,
                    executionOptions,
                    emptyInnerRow,
                    outerRow);
            }
            else
            {
                yield return MultiSparseArray.ConcatRows(
                    owner,
                    executionOptions,
                    outerRow,
                    emptyInnerRow);
            }
        }

        outerLoopCounter++;

        // Progress is logged at most once per 5 seconds, and only after more than 10 outer rows,
        // to keep the trace small.
        if (lastStatusUpdateUtc.AddSeconds(5) < DateTime.UtcNow && outerLoopCounter > 10)
        {
            double secondsSpentOnJoin = (DateTime.UtcNow - joinStartedUtc).TotalSeconds;

            // The estimate is the average time per outer row multiplied by the outer row total.
            // For example, 20 seconds after 40 of 200 rows gives 0.5 × 200 = 100 seconds, so 80
            // seconds are reported as remaining.
            double
                expectedTotalSeconds = outerLoopCounter == 0
                    ? 3600
                    : (secondsSpentOnJoin / outerLoopCounter) * outerRowsCount;

            DraritixTrace.WriteLine(owner, executionOptions,
                $"At {outerLoopCounter:N0} of {outerRowsCount:N0} outer loop rows for alias '{Alias}' (no join shortcut optimization). Spent {secondsSpentOnJoin:N1} seconds, estimated {expectedTotalSeconds - secondsSpentOnJoin:N1} remaining seconds.",
                "itgenjir079",
                LoggingLevel.Debug,
                null,
                null,
                null,
                outerLoopCounter);

            // Resetting the timestamp starts the next 5-second window for the progress trace.
            lastStatusUpdateUtc = DateTime.UtcNow;
        }

        // The time is measured from the start of this outer row, and it includes the time the
        // consumer spent between yields.
        var consumedMilliseconds = (DateTime.UtcNow - startProcessingUtc).TotalMilliseconds;
    }


}
