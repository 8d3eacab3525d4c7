/*
 * Wraps a row-yielding synchronization between a left and a right row set so that a summary trace
 * is always written. It starts a timer, builds a budgets object and a summary, and forwards every
 * argument plus those two to an overload of SynchronizeCore. Each row that overload yields is
 * passed straight on to the caller. Whatever way enumeration ends, the finally block writes the
 * trace with the elapsed time.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class SynchronizeStatementTree
{
    // ReSharper disable once MethodTooLong
    private async IAsyncEnumerable<ISparseArray> SynchronizeCore(
        GlobalState              owner,
        ExecutionOptions         executionOptions,
        SqlExecutionStep?        sqlExecutionStep,
        IQueryStatePerExecution  queryStatePerExecution,
        SparseArrayPool          sparseArrayPool,
        FirehoseResultSet        leftRowsToSynchronize,
        IDataProvider            leftProvider,
        ObjectDefinition         leftObjectDefinition,
        FirehoseResultSet        rightRowsToSynchronize,
        IDataProvider            rightProvider,
        ObjectDefinition         rightObjectDefinition,
        ParameterList            parameters,
        ISparseArray?            pSqlVariableRow,
        SqlColumnDefinitionCollection _oldNewTriggerFields,
        ISparseArray?            _oldTriggerRow,
        ISparseArray?            _newTriggerRow,
        SqlColumnDefinitionCollection _sourceTriggerFields,
        ISparseArray?            _sourceTriggerRow,
        long?        maxBatchSizeRows,
        long?        errorCntOverallMax,
        int                    effectiveParallelDegree,
        int         maxBatchRetryCount,
        int         retryBatchIntervalMs,
        long        retryMaxBatchAcceptableFailedRows,
        Dictionary<(TriggerAction Action, TriggerMoment When, TriggerDirection Direction), (ProjectionMeta Projection, int RowOffset)>? triggerProjections)
    {
        // Taken before any work, so the elapsed time also covers periods when the caller holds the
        // iterator paused at a yield.
        long startTimestamp = Stopwatch.GetTimestamp();
        // The same budgets and summary instances go to both the inner call and the trace, so the
        // trace reports whatever state the inner enumeration leaves on them.
        SyncBudgets budgets = new(owner, executionOptions, errorCntOverallMax, insertMaxRows, updateMaxRows, deleteMaxRows, totalMaxRows);
        SyncSummary summary = new();

        // In an async iterator this finally block also runs when the consumer stops early and
        // disposes the enumerator, not only on normal end or exception.
        try
        {
        // WithCancellation hands the options' token to the inner enumerator. ConfigureAwait(false)
        // keeps continuations off any captured context.
        await foreach (var row in SynchronizeCore(
            owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool,
            leftRowsToSynchronize, leftProvider, leftObjectDefinition,
            rightRowsToSynchronize, rightProvider, rightObjectDefinition,
            parameters, pSqlVariableRow,
            _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow,
            maxBatchSizeRows, errorCntOverallMax, effectiveParallelDegree,
            maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows, triggerProjections,
            budgets, summary)
            .WithCancellation(executionOptions.CancellationToken)
            .ConfigureAwait(false))
        {
            yield return row;
        }

        // Reached only once the inner sequence is exhausted, so an exception, cancellation or
        // early dispose leaves Completed unset by this method.
        summary.Completed = true;
        }
        finally
        {
            // ElapsedMs is evaluated here, when the enumeration ends.
            WriteSummaryTrace(owner, executionOptions, effectiveParallelDegree, maxBatchSizeRows, budgets, summary, ElapsedMs(startTimestamp));
        }
    }
}
