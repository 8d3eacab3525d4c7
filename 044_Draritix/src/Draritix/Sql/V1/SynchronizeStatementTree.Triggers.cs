/*
 * Compiles the synchronize statement's trigger code blocks into projections and then drives the
 * synchronization, ending with one summary trace line. GetTriggerProjections handles left
 * triggers, then right triggers. For each direction it builds old, new and source record variables
 * and a PSQL scope, then compiles every block of that direction through
 * CompileTriggerCodeBlockChecked. That method wraps the compile in a parallel parse analysis when
 * a parallel clause is present, before CompileTriggerCodeBlock prepares and executes the block.
 * While a direction compiles, the shared activeScope field points at that direction's scope.
 * Synchronize relays rows from SynchronizeCore, which shares a budgets object and a summary object
 * with it, and reports the figures from both once the stream ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;


using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;


/// <summary>
/// Tree of a synchronize statement.
/// </summary>
internal partial class SynchronizeStatementTree
    : StatementTree<SynchronizeStatementContext>
    , IPSqlExecutionHost
{
    /// <summary>
    /// Returns one entry per trigger code block, keyed by its (action, moment, direction) triple.
    /// Each entry holds the compiled projection and the number of variables visible in the
    /// direction's scope right after that block compiled. A direction with no blocks adds no
    /// entries.
    /// </summary>
    private Dictionary<(TriggerAction, TriggerMoment, TriggerDirection), (ProjectionMeta ProjectionMeta, int VariableCount)> GetTriggerProjections(
        GlobalState owner, ExecutionOptions executionOptionsOriginal,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition leftObjectDefinition, ObjectDefinition rightObjectDefinition,
        IQueryStatePerExecution queryStatePerExecution
        )
    {
        // The statement's ambient PSQL scope. When it is null, each trigger scope is built with
        // this tree as its execution host instead of being nested under an outer scope.
        var pSqlScope = ExecutionEnvironment.PSqlScope;

        var triggerProjectionsLocal =
            new Dictionary<(TriggerAction, TriggerMoment, TriggerDirection), (ProjectionMeta ProjectionMeta, int VariableCount)>(18);

        // ON LEFT TRIGGERS

        var leftTriggerCodeBlocks =
            from tcb
                in triggerCodeBlocks
            where
                tcb.Key.Item3 == TriggerDirection.OnLeft
            select tcb;

        // For left triggers, the old and new records are shaped by the left object definition,
        // while the source record is shaped by the right object definition.
        var oldLeftTriggerVariablesScope = new SqlColumnFieldBackedPSqlVariable(
            owner, executionOptionsOriginal, leftObjectDefinition, TriggerVariableType.Old, PSqlKeywords.PsqlTriggerAliasOld);

        var newLeftTriggerVariablesScope = new SqlColumnFieldBackedPSqlVariable(
            owner, executionOptionsOriginal, leftObjectDefinition, TriggerVariableType.New, PSqlKeywords.PsqlTriggerAliasNew);

        var sourceLeftTriggerVariableScope = new SqlColumnFieldBackedPSqlVariable(
            owner, executionOptionsOriginal, rightObjectDefinition, TriggerVariableType.Source, PSqlKeywords.PsqlTriggerAliasSource);

        // Builds the scope nested under the ambient scope when one exists; otherwise it is rooted
        // at this tree, which implements IPSqlExecutionHost.
        var leftTriggerScope = (pSqlScope != null
            ? new PSqlScope(
                owner, executionOptionsOriginal, sqlExecutionStep,
                pSqlScope, oldLeftTriggerVariablesScope,
                newLeftTriggerVariablesScope,
                sourceLeftTriggerVariableScope, "Sync trigger", false,
                null, null,
                nameof(GetTriggerProjections))
            : new PSqlScope(
                owner, executionOptionsOriginal,
                sqlExecutionStep, this,
                oldLeftTriggerVariablesScope,
                newLeftTriggerVariablesScope,
                sourceLeftTriggerVariableScope, "Sync trigger",
                nameof(GetTriggerProjections)));

        try
        {
            // activeScope points at the trigger scope only while the left blocks compile. The
            // finally puts the ambient scope back even if a compile throws.
            activeScope = leftTriggerScope;

            // The scope is disposed when the block ends, which is before the finally resets
            // activeScope.
            using (leftTriggerScope)
            {
                // A single PSQL-mode environment over the left trigger scope is shared by all left
                // blocks.
                var leftTriggerExecutionEnvironment = new ExecutionEnvironment(
                    owner, executionOptionsOriginal,
                    sqlExecutionStep, QueryMode.PSQL,
                    leftTriggerScope
                );

                // The filtered query is deferred, so it is evaluated here against
                // triggerCodeBlocks as it stands at this point.
                foreach (var leftTriggerCodesBlock in leftTriggerCodeBlocks)
                {
                    var leftTriggerProjection =
                        CompileTriggerCodeBlockChecked(
                            owner, executionOptionsOriginal, sqlExecutionStep,
                            leftTriggerExecutionEnvironment, leftTriggerScope,
                            leftTriggerCodesBlock.Key, leftTriggerCodesBlock.Value,
                            oldLeftTriggerVariablesScope,
                            newLeftTriggerVariablesScope,
                            sourceLeftTriggerVariableScope,
                            queryStatePerExecution
                        );

                    // Counted after each compile, so when one direction has several blocks, each
                    // entry records the count reached at its own point in the loop.
                    var variableCount = leftTriggerScope.VariablesForAllScopes.Count();

                    triggerProjectionsLocal.AddSafe(
                        owner, executionOptionsOriginal,
                        leftTriggerCodesBlock.Key,
                        (ProjectionMeta: leftTriggerProjection, VariableCount: variableCount)
                    );
                }
            }
        }
        finally
        {
            activeScope = pSqlScope;
        }

        // ON RIGHT TRIGGERS

        var rightTriggerCodeBlocks =
            from tcb
                in triggerCodeBlocks
            where
                tcb.Key.Item3 == TriggerDirection.OnRight
            select tcb;

        // Mirror of the left side: old and new use the right object definition, and the source
        // record uses the left one.
        var oldRightTriggerVariablesScope = new SqlColumnFieldBackedPSqlVariable(
            owner, executionOptionsOriginal, rightObjectDefinition, TriggerVariableType.Old, PSqlKeywords.PsqlTriggerAliasOld);

        var newRightTriggerVariablesScope = new SqlColumnFieldBackedPSqlVariable(
            owner, executionOptionsOriginal, rightObjectDefinition, TriggerVariableType.New, PSqlKeywords.PsqlTriggerAliasNew);

        var sourceRightTriggerVariableScope = new SqlColumnFieldBackedPSqlVariable(
            owner, executionOptionsOriginal, leftObjectDefinition, TriggerVariableType.Source, PSqlKeywords.PsqlTriggerAliasSource);

        // The same nested-or-rooted choice as for the left scope.
        var rightTriggerScope = (pSqlScope != null
            ? new PSqlScope(
                owner, executionOptionsOriginal, sqlExecutionStep, pSqlScope,
                oldRightTriggerVariablesScope,
                newRightTriggerVariablesScope,
                sourceRightTriggerVariableScope, "Sync trigger", false,
                null, null,
                nameof(GetTriggerProjections))
            : new PSqlScope(
                owner, executionOptionsOriginal,
                sqlExecutionStep, this,
                oldRightTriggerVariablesScope,
                newRightTriggerVariablesScope,
                sourceRightTriggerVariableScope, "Sync trigger",
                nameof(GetTriggerProjections)));

        try
        {
            // Swapped for the right compile and restored in the finally, exactly as for the left
            // side.
            activeScope = rightTriggerScope;

            using (rightTriggerScope)
            {
                // A single environment is shared by all right blocks over the right scope.
                var rightTriggerExecutionEnvironment = new ExecutionEnvironment(
                    owner, executionOptionsOriginal,
                    sqlExecutionStep, QueryMode.PSQL,
                    rightTriggerScope
                );

                foreach (var rightTriggerCodesBlock in rightTriggerCodeBlocks)
                {
                    var rightTriggerProjection =
                        CompileTriggerCodeBlockChecked(
                            owner, executionOptionsOriginal, sqlExecutionStep,
                            rightTriggerExecutionEnvironment, rightTriggerScope,
                            rightTriggerCodesBlock.Key, rightTriggerCodesBlock.Value,
                            oldRightTriggerVariablesScope, newRightTriggerVariablesScope,
                            sourceRightTriggerVariableScope,
                            queryStatePerExecution
                        );

                    // Taken after this block compiles, on the same terms as the left count.
                    var variableCount = rightTriggerScope.VariablesForAllScopes.Count();

                    triggerProjectionsLocal.AddSafe(
                        owner, executionOptionsOriginal,
                        rightTriggerCodesBlock.Key,
                        (ProjectionMeta: rightTriggerProjection, VariableCount: variableCount)
                    );
                }
            }
        }
        finally
        {
            activeScope = pSqlScope;
        }

        // Holds the left entries followed by the right entries. Both are keyed by triple, so the
        // two sides cannot collide on direction.
        return triggerProjectionsLocal;
    }

    // Human-readable name of a trigger, for error messages, such as:
    //   "the 'before insert on left' trigger"
    //   "the 'instead of delete on right' trigger"
    private static string DescribeTrigger((TriggerAction Action, TriggerMoment Moment, TriggerDirection Direction) key)
    {
        // Known moments map to their SQL wording. Any other value falls back to its enum name in
        // lower case.
        string moment = key.Moment switch
        {
            TriggerMoment.Before => "before",
            TriggerMoment.InsteadOf => "instead of",
            TriggerMoment.After => "after",
            _ => key.Moment.ToString().ToLowerInvariant()
        };

        // The action is the enum name in lower case, for example Delete becomes "delete".
        string action = key.Action.ToString().ToLowerInvariant();
        // Any direction other than OnLeft is rendered as "right".
        string direction = key.Direction == TriggerDirection.OnLeft ? "left" : "right";

        return $"the '{moment} {action} on {direction}' trigger";
    }

    // Compiles a trigger code block. When the synchronize has a parallel clause, the block is parsed with its
    // own parallel parse analysis and branch ordinal, after which its copy-back slots are validated.
    private ProjectionMeta CompileTriggerCodeBlockChecked(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExecutionEnvironment executionEnvironment,
        PSqlScope scope,
        (TriggerAction Action, TriggerMoment Moment, TriggerDirection Direction) key,
        PSqlBlockNoBatchSeparatorContext pSqlBlockNoBatchSeparator,
        SqlColumnFieldBackedPSqlVariable oldRecord,
        SqlColumnFieldBackedPSqlVariable newRecord,
        SqlColumnFieldBackedPSqlVariable sourceRecord,
        IQueryStatePerExecution queryStatePerExecution
        )
    {
        // No parallel clause: the block is compiled as a sequential trigger body.
        if (!parallelClausePresent)
        {
            return CompileTriggerCodeBlock(
                owner, executionOptions, sqlExecutionStep, executionEnvironment,
                scope, pSqlBlockNoBatchSeparator,
                oldRecord, newRecord, sourceRecord, queryStatePerExecution);
        }

        // The analysis starts from the scope's current variable index snapshot and treats the
        // block as a loop body. Its messages name the trigger, for example "the 'after update on
        // right' trigger of the parallel synchronize".
        var parallelAnalysis = new PSqlParallelParseAnalysis(
            scope.VariableIndexSnapshot,
            isLoopBody: true,
            sourceDescription: $"{DescribeTrigger(key)} of the parallel synchronize"
            );

        // The block gets its own analysis and a reset branch ordinal for the duration of the parse.
        ProjectionMeta projection;
        // The scope is shared by every block of one direction, so its analysis and ordinal are
        // saved here. Restoring them in the finally keeps this block's analysis out of the next
        // block and out of the caller, even when compilation throws.
        var savedParallelAnalysis = scope.ParallelAnalysis;
        var savedParallelBranchOrdinal = scope.ParallelBranchOrdinal;

        scope.ParallelAnalysis = parallelAnalysis;
        // The ordinal is reset so this block's branches are counted from zero, whatever earlier
        // blocks left behind.
        scope.ParallelBranchOrdinal = 0;
        try
        {
            projection = CompileTriggerCodeBlock(
                owner, executionOptions, sqlExecutionStep, executionEnvironment,
                scope, pSqlBlockNoBatchSeparator,
                oldRecord, newRecord, sourceRecord, queryStatePerExecution);
        }
        finally
        {
            scope.ParallelAnalysis = savedParallelAnalysis;
            scope.ParallelBranchOrdinal = savedParallelBranchOrdinal;
        }

        // Runs only after the compile has finished and the scope has been restored, checking one
        // branch labelled "the trigger body".
        parallelAnalysis.ValidateAndGetCopyBackSlots(
            owner, executionOptions, 1, new[] { "the trigger body" });
        return projection;
    }

    // Prepares and executes a trigger's code block and returns its projection.
    private ProjectionMeta CompileTriggerCodeBlock(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExecutionEnvironment executionEnvironment,
        PSqlScope scope,
        PSqlBlockNoBatchSeparatorContext pSqlBlockNoBatchSeparator,
        SqlColumnFieldBackedPSqlVariable oldRecord,
        SqlColumnFieldBackedPSqlVariable newRecord,
        SqlColumnFieldBackedPSqlVariable sourceRecord,
        IQueryStatePerExecution queryStatePerExecution
        )
    {
        // A fresh statement tree is built for each block, sharing this synchronize's Manager and
        // QueryPlanState.
        var psqlStatementTreeTrigger = new PSqlStatementTree(
            owner, executionOptions, sqlExecutionStep,
            Manager,
            executionEnvironment,
            QueryPlanState
        );

        // Prepare must come before Execute. The projection is read only after both have run.
        psqlStatementTreeTrigger.Prepare(owner, executionOptions, pSqlBlockNoBatchSeparator);

        // Runs against the trigger scope's parameters. The two null arguments are passed as is.
        psqlStatementTreeTrigger.Execute(
            owner, executionOptions, sqlExecutionStep,
            scope.Parameters, null, null,
            queryStatePerExecution
        );

        return psqlStatementTreeTrigger.GetProjection(owner, executionOptions);
    }

    /// <summary>
    /// Creates the budgets from the error limit and the per-operation and total row limits, and
    /// passes them with the summary to SynchronizeCore, which fills them in. Every row is relayed
    /// unchanged. The trace after the loop runs only if enumeration reaches its end, so it is
    /// skipped if SynchronizeCore throws or the consumer stops early.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> Synchronize(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        FirehoseResultSet leftRowsToSynchronize,
        IDataProvider leftProvider, ObjectDefinition leftObjectDefinition,
        FirehoseResultSet rightRowsToSynchronize,
        IDataProvider rightProvider, ObjectDefinition rightObjectDefinition,
        ParameterList parameters,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection _oldNewTriggerFields, ISparseArray _oldTriggerRow, ISparseArray _newTriggerRow,
        SqlColumnDefinitionCollection _sourceTriggerFields, ISparseArray _sourceTriggerRow,
        long? maxBatchSizeRows,
        long? errorCntOverallMax,
        int effectiveParallelDegree,
        int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows,
        Dictionary<(TriggerAction Action, TriggerMoment Moment, TriggerDirection Direction), (ProjectionMeta ProjectionMeta, int VariableCount)>
            triggerProjections
        )
    {
        var budgets = new SyncBudgets(owner, executionOptions, errorCntOverallMax, insertMaxRows, updateMaxRows, deleteMaxRows, totalMaxRows);
        var summary = new SyncSummary();
        // The stopwatch keeps running while the consumer handles each yielded row, so wall_ms
        // covers that time as well.
        var sw = Stopwatch.StartNew();

        await foreach (var row in SynchronizeCore(
            owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool,
            leftRowsToSynchronize, leftProvider, leftObjectDefinition,
            rightRowsToSynchronize, rightProvider, rightObjectDefinition,
            parameters, pSqlVariableRow,
            _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow,
            _sourceTriggerFields, _sourceTriggerRow,
            maxBatchSizeRows, errorCntOverallMax, effectiveParallelDegree,
            maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows,
            triggerProjections,
            budgets, summary
            ))
        {
            yield return row;
        }

        sw.Stop();
        WriteSummaryTrace(owner, executionOptions, effectiveParallelDegree, maxBatchSizeRows, budgets, summary, sw.ElapsedMilliseconds);
    }

    private void WriteSummaryTrace(
        GlobalState owner, ExecutionOptions executionOptions,
        int effectiveParallelDegree, long? maxBatchSizeRows,
        SyncBudgets budgets, SyncSummary summary,
        long wallMs)
    {
        // These are attempted counts taken from the budgets. Failures are reported separately from
        // the error counters.
        long inserted = budgets.RowsInsertAttempted;
        long updated = budgets.RowsUpdateAttempted;
        long deleted = budgets.RowsDeleteAttempted;
        long failedTotal = budgets.ErrorCountOverall;

        // "Unchanged" is inferred as matched - to_update; it is only known when matching ran and updates are allowed.
        bool updatesInferred = summary.MatchMs.HasValue && (summary.UpdatesAllowed.GetValueOrDefault());
        // For example, 100 matched rows with 30 to update give 70 unchanged. The value is null
        // when matching never ran or updates are not allowed, and a null UpdatesAllowed counts as
        // not allowed.
        long? unchanged = updatesInferred
            ? budgets.RowsMatched - budgets.RowsToUpdate
            : null;

        var message = new StringBuilder(512);
        // The headline says "did not complete" whenever summary.Completed is false, even though
        // the trace is still written.
        message
            .Append("Synchronize of '").Append(LeftFullTableName)
            .Append("' to '").Append(RightFullTableName).Append("' ")
            .Append(summary.Completed ? "completed" : "did not complete").Append(':');
        AppendKeyValue(message, "step", summary.StepId);
        AppendKeyValue(message, "direction", syncDirection);
        AppendKeyValue(message, "degree", effectiveParallelDegree);
        AppendKeyValue(message, "batchsize", maxBatchSizeRows);
        AppendKeyValue(message, "completed", summary.Completed ? "true" : "false");
        AppendKeyValue(message, "left_rows", summary.LeftRows);
        AppendKeyValue(message, "right_rows", summary.RightRows);
        // Like matched and to_insert, this is given only when matching ran; otherwise null is
        // passed.
        AppendKeyValue(message, "left_rows_without_key", summary.MatchMs.HasValue ? budgets.LeftRowsWithoutKey : null);
        AppendKeyValue(message, "left_read_ms", summary.LeftReadMs);
        AppendKeyValue(message, "right_read_ms", summary.RightReadMs);
        // Null when the left read time is unknown, because the concurrency flag is only meaningful
        // alongside that timing.
        AppendKeyValue(message, "reads_concurrent", !summary.LeftReadMs.HasValue ? null : (summary.ReadsConcurrent ? "true" : "false"));
        AppendKeyValue(message, "prepare_ms", summary.PrepareMs);
        AppendKeyValue(message, "match_ms", summary.MatchMs);
        AppendKeyValue(message, "insert_ms", summary.InsertDelayedMs);
        AppendKeyValue(message, "finish_ms", summary.FinishMs);
        AppendKeyValue(message, "matched", summary.MatchMs.HasValue ? budgets.RowsMatched : null);
        AppendKeyValue(message, "unchanged", unchanged);
        AppendKeyValue(message, "to_insert", summary.MatchMs.HasValue ? budgets.RowsToInsert : null);
        AppendKeyValue(message, "to_update", updatesInferred ? budgets.RowsToUpdate : null);
        // The key depends on the right-only action: "insert_left" gives to_insert_left, and any
        // other action gives to_delete. The value is null when the action is null or "none". For
        // example, action "delete" with 12 right-only rows yields to_delete with 12.
        AppendKeyValue(message, summary.RightOnlyAction == "insert_left" ? "to_insert_left" : "to_delete",
            summary.RightOnlyAction is null or "none" ? null : summary.RightOnlyRows);
        AppendKeyValue(message, "inserted", inserted);
        AppendKeyValue(message, "updated", updated);
        AppendKeyValue(message, "deleted", deleted);
        AppendKeyValue(message, "failed", failedTotal);
        AppendKeyValue(message, "failed_insert", budgets.ErrorCountInsert);
        AppendKeyValue(message, "failed_update", budgets.ErrorCountUpdate);
        AppendKeyValue(message, "failed_delete", budgets.ErrorCountDelete);
        AppendKeyValue(message, "wall_ms", wallMs);

        // Logged at Info under the right table name. Quantity is inserted plus updated plus
        // deleted attempts. parameter6 carries right-only rows only for the "delete" action, so an
        // insert_left count appears in the message but not in parameter6.
        DraritixTrace.WriteLine(
            owner, executionOptions, message.ToString(), "itgensse049", LoggingLevel.Info,
            objectName: RightFullTableName, duration: wallMs,
            quantity: inserted + updated + deleted,
            parameter1: summary.LeftRows, parameter2: summary.RightRows,
            parameter3: unchanged,
            parameter4: summary.MatchMs.HasValue ? budgets.RowsToInsert : null, parameter5: updatesInferred ? budgets.RowsToUpdate : null,
            parameter6: summary.RightOnlyAction == "delete" ? summary.RightOnlyRows : null,
            parameter7: inserted, parameter8: updated, parameter9: deleted, parameter10: failedTotal);
    }
}
