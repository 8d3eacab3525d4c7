/*
 * Deletes from the right-hand object the rows that synchronization found only on the right, and
 * also provides a one-row insert helper for the left side. DeleteOnRight chooses one of three
 * paths: an instead-of-delete trigger per row in place of any real delete, a single bulk delete
 * filtered by a primary key IN list with before and after triggers around it, or row-by-row
 * deletes matched on identifying columns. The per-row paths run sequentially, or through a unit
 * pool when the parallel degree exceeds 1. Every path shares one SyncBudgets instance, which
 * grants row claims, counts attempted deletes and, through RegisterFailure, decides whether a
 * failure is rethrown or absorbed.
 */
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using static Draritix.Sql.DraritixSQL;
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Threading;
using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1
{
    internal partial class SynchronizeStatementTree : StatementTree<SynchronizeStatementContext>, IPSqlExecutionHost
    {
        /// <summary>
        /// Handles the DELETE operation on the Right.
        /// </summary>
        /// <param name="owner">Global State</param>
        /// <param name="executionOptions">Execution Options</param>
        /// <param name="sqlExecutionStep">SQL Execution Step</param>
        /// <param name="queryStatePerExecution">Query State per Execution.</param>
        /// <param name="sparseArrayPool">Sparse Array Pool</param>
        /// <param name="effectiveParallelDegree">Degree of parallelism for per-row delete paths.</param>
        /// <param name="rightProvider">Data Provider</param>
        /// <param name="leftObjectDefinition">Object Definition of Left</param>
        /// <param name="rightObjectDefinition">Object Definition of Right</param>
        /// <param name="leftFields">Definition of the fields of the left table.</param>
        /// <param name="rightFields">Definition of the fields of the right table.</param>
        private void DeleteOnRight(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            int effectiveParallelDegree,
            IDataProvider rightProvider,
            ObjectDefinition leftObjectDefinition,
            ObjectDefinition rightObjectDefinition,
            SqlColumnDefinitionCollection leftFields,
            SqlColumnDefinitionCollection rightFields,
            long? maxBatchSizeRows,
            SyncMatch[] rightRowsNotInLeft,
            SyncBudgets budgets,
            ProjectionMeta beforeDeleteOnRightProjection,
            ProjectionMeta insteadOfDeleteOnRightProjection,
            ProjectionMeta afterDeleteOnRightProjection,
            ISparseArray pSqlVariableRow,
            int beforeDeleteOnRightVariableCount,
            int insteadOfDeleteOnRightVariableCount,
            int afterDeleteOnRightVariableCount)
        {
            // Built from the object definitions rather than taken from the leftFields and
            // rightFields parameters; the trigger projections receive these as the column layouts
            // of the right source row and the left target row.
            SqlColumnDefinitionCollection leftObjectDefinitionFields = new SqlColumnDefinitionCollection(
                owner, executionOptions,
                leftObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep));

            SqlColumnDefinitionCollection rightObjectDefinitionFields = new SqlColumnDefinitionCollection(
                owner, executionOptions,
                rightObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep));

            // When an instead-of-delete trigger exists, it replaces the delete completely and the
            // provider is never asked to delete. CanDelete is therefore only checked when no such
            // trigger is present.
            if (insteadOfDeleteOnRightProjection != null)
            {
                if (effectiveParallelDegree > 1)
                {
                    // One enumerator feeds every worker. The feed lambda returns null once the
                    // array is exhausted, and the using block disposes the enumerator after
                    // RunUnitPool returns.
                    using (IEnumerator<SyncMatch> insteadOfDeleteEnumerator = ((IEnumerable<SyncMatch>)rightRowsNotInLeft).GetEnumerator())
                    {
                        PSqlParallelSpec spec = new PSqlParallelSpec(
                            this.Manager, null, false, "the instead-of-delete triggers of the synchronize");

                        // The boolean result of ApplyInsteadOfDeleteOnRight is ignored here,
                        // because a budget stop reaches the pool through control.RequestStop. The
                        // last lambda labels units with a 1-based number, so ordinal 0 becomes
                        // "row #1 to delete".
                        PSqlParallel.RunUnitPool(
                            owner, executionOptions, sqlExecutionStep, spec,
                            effectiveParallelDegree,
                            () => insteadOfDeleteEnumerator.MoveNext() ? insteadOfDeleteEnumerator.Current : null,
                            (SyncMatch syncMatch, GlobalState unitOwner, ExecutionOptions unitExecutionOptions, SqlExecutionStep unitSqlExecutionStep,
                                PSqlParallelWorkerContext workerContext, PSqlParallelUnitPoolControl control) =>
                            {
                                this.ApplyInsteadOfDeleteOnRight(
                                    unitOwner, unitExecutionOptions, unitSqlExecutionStep,
                                    queryStatePerExecution, sparseArrayPool,
                                    syncMatch, leftFields, leftObjectDefinitionFields, rightObjectDefinitionFields,
                                    insteadOfDeleteOnRightProjection, insteadOfDeleteOnRightVariableCount, pSqlVariableRow,
                                    budgets, control);
                            },
                            (syncMatch, ordinal) => $"row #{ordinal + 1:N0} to delete");
                    }
                }
                else
                {
                    // The sequential path passes a null control, so a false return, meaning the
                    // budget is exhausted without stopping the sync, ends the loop with break.
                    foreach (SyncMatch syncMatch in rightRowsNotInLeft)
                    {
                        if (!this.ApplyInsteadOfDeleteOnRight(
                            owner, executionOptions, sqlExecutionStep,
                            queryStatePerExecution, sparseArrayPool,
                            syncMatch, leftFields, leftObjectDefinitionFields, rightObjectDefinitionFields,
                            insteadOfDeleteOnRightProjection, insteadOfDeleteOnRightVariableCount, pSqlVariableRow,
                            budgets, null))
                            break;
                    }
                }
            }
            else if (insteadOfDeleteOnRightProjection == null &&
                !rightObjectDefinition.CanDelete)
            {
                // Reached only when there is no instead-of trigger and the right object cannot
                // delete. The error message names the object and lists the operations it does
                // support.
                string supported = rightObjectDefinition.GetSupportedOperationsLabel(owner, executionOptions);

                throw new DraritixSqlException(owner, executionOptions, "itgensql341", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql341_user_message_par2").FormatSafe(rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), supported),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql341_hint")
                    );
            }
            else
            {
                // A primary key allows one bulk delete through an IN filter; without one, each row
                // is deleted separately by its identifying columns.
                if (!string.IsNullOrEmpty(rightObjectDefinition.PrimaryKeyField))
                {
                    // Before-delete triggers run for each row ahead of the bulk delete. One pair
                    // of pooled scratch rows, sized to rightFields and leftFields, is reused
                    // across all rows.
                    if (beforeDeleteOnRightProjection != null)
                    {
                        SparseArray pSqlSourceRow = SparseArray.CreateWithPooling(owner, executionOptions, 0, rightFields.Count, sparseArrayPool);
                        SparseArray pSqlTargetRow = SparseArray.CreateWithPooling(owner, executionOptions, 0, leftFields.Count, sparseArrayPool);

                        foreach (SyncMatch syncMatch in rightRowsNotInLeft)
                        {
                            executionOptions.CancellationToken.ThrowIfCancellationRequested();

                            // When a limit is exceeded, the loop stops quietly if tracing of
                            // limits is off. With tracing on, it throws itgensse030 instead.
                            if (this.CheckLimitsExceeded(owner, executionOptions, this.deleteMaxRows, budgets.RowsDeleteAttempted, budgets, out bool traceLimits, out long? limiter))
                            {
                                if (!traceLimits)
                                    break;

                                throw new DraritixSqlException(owner, executionOptions, "itgensse030",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sse030_msg"));
                            }

                            ISparseArray pRightSourceRow = syncMatch.Row;

                            // Derives a variable row for this trigger call from the shared
                            // pSqlVariableRow, sized to the before-delete variable count.
                            ISparseArray beforeDeleteVariableRow = GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, beforeDeleteOnRightVariableCount);

                            beforeDeleteOnRightProjection.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                null, beforeDeleteVariableRow, rightObjectDefinitionFields, pRightSourceRow, pSqlSourceRow, leftObjectDefinitionFields, pSqlTargetRow);
                        }
                    }

                    // This check decides whether the bulk delete runs at all. When the limit is
                    // exceeded without tracing, nothing is deleted and the method returns without
                    // error; with tracing, it throws itgensse034.
                    if (this.CheckLimitsExceeded(owner, executionOptions, this.deleteMaxRows, budgets.RowsDeleteAttempted, budgets, out bool traceExceeded, out long? limit))
                    {
                        if (traceExceeded)
                        {
                            throw new DraritixSqlException(owner, executionOptions, "itgensse034",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sse034_msg"));
                        }
                    }
                    else
                    {
                        QueryObject rightDeleteQueryObject = new QueryObject();

                        // Looks up the primary key column by name so that its Position can index
                        // into each matched row.
                        DatabaseColumn rightPkColumn = rightObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, rightObjectDefinition.PrimaryKeyField, true);

                        // Lazily reads the primary key value from each matched row; nothing is
                        // evaluated until ToArray below.
                        IEnumerable<object> rightKeysIterator = rightRowsNotInLeft.Select(sm => sm.Row[rightPkColumn.Position]);

                        // When CheckLimitsExceeded hands back a limit, only the first keys in
                        // array order are deleted. For example, 500 unmatched rows with a limit of
                        // 200 send 200 keys.
                        if (limit != null)
                            rightKeysIterator = rightKeysIterator.Take((int)limit.Value);

                        // Materialized once so the same keys feed the filter, the trace preview
                        // and the fallback count used on an absorbed failure.
                        object[] rightKeysArray = rightKeysIterator.ToArray();

                        // Every key is joined for the trace message; keys 1, 2 and 3 give "1, 2,
                        // 3".
                        string pkListPreview = StringifyFormat.JoinNull(", ", rightKeysArray.Select(x => $"{x}"));

                        // A single IN filter on the key column lets one provider call remove every
                        // selected row.
                        rightDeleteQueryObject.AddFilter(owner, executionOptions, rightPkColumn,
                            CompareOperator.In, rightKeysArray,
                            null, Draritix.Data.LogicalOperator.And, Draritix.Data.EquationOperation.None);

                        long rightDeleteRowCount;

                        try
                        {
                            var (actionResultStatus, rowcount) = rightProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, rightObjectDefinition),
                                rightDeleteQueryObject);

                            rightDeleteRowCount = rowcount;

                            // A non-success status is thrown inside the try block, so it reaches
                            // the same RegisterFailure handling as an exception from the provider.
                            if (!actionResultStatus.IsSuccessState())
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgensql253",
                                    "Bulk deleting not successful.");
                            }

                            // Runs only after a successful delete, because it sits after the
                            // status check inside the try block. It iterates the whole
                            // rightRowsNotInLeft array rather than rightKeysArray, and an
                            // exception from a trigger also lands in the catch below.
                            if (afterDeleteOnRightProjection != null)
                            {
                                SparseArray pSqlSourceRow = SparseArray.CreateWithPooling(owner, executionOptions,
                                    0, rightFields.Count, sparseArrayPool);

                                SparseArray pSqlTargetRow = SparseArray.CreateWithPooling(owner, executionOptions,
                                    0, leftFields.Count, sparseArrayPool);

                                foreach (SyncMatch syncMatch in rightRowsNotInLeft)
                                {
                                    ISparseArray pRightSourceRow = syncMatch.Row;

                                    ISparseArray afterDeleteVariableRow = GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, afterDeleteOnRightVariableCount);

                                    afterDeleteOnRightProjection.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                        null, afterDeleteVariableRow, rightObjectDefinitionFields, pRightSourceRow, pSqlSourceRow, leftObjectDefinitionFields, pSqlTargetRow);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // When RegisterFailure returns true, the exception propagates; when it
                            // returns false, the failure is absorbed and the method carries on.
                            if (budgets.RegisterFailure(SyncOperation.DeleteRight, ex))
                                throw;

                            // After an absorbed failure, the count is taken as the number of keys
                            // sent; 200 keys add 200 to the attempted total.
                            rightDeleteRowCount = rightKeysArray.Length;
                        }

                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Deleted {rightDeleteRowCount:N0} rows in '{rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' using primary key: {pkListPreview}.",
                            $"itgensse014", LoggingLevel.Debug,
                            rowCount: rightDeleteRowCount);

                        // The count is added before the limits are checked again, so this delete
                        // itself can push the total past the limit. Exceeding it now throws
                        // itgensse035 only when tracing is on.
                        budgets.AddRowsDeleteAttempted(rightDeleteRowCount);

                        if (this.CheckLimitsExceeded(owner, executionOptions, this.deleteMaxRows, budgets.RowsDeleteAttempted, budgets, out bool traceAfterDelete, out limit))
                        {
                            if (traceAfterDelete)
                            {
                                throw new DraritixSqlException(owner, executionOptions, "itgensse035",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sse035_msg"));
                            }
                        }
                    }
                }
                else
                {
                    IEnumerable<SyncMatch> rightRowsRemainingToDelete = rightRowsNotInLeft;

                    // identifiedByColumns is a field of this class; without a primary key it is
                    // the only way to target individual rows.
                    if (identifiedByColumns == null)
                    {
                        throw new DraritixSqlException(owner, executionOptions, "itgensql592",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql592_msg"));
                    }

                    // Column definitions are resolved once and reused for every row and every
                    // worker.
                    DatabaseColumn[] identifyingColumnDefinitionsForDelete = identifiedByColumns
                        .Select(c => rightObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, c.Column, true))
                        .ToArray();

                    // One entity field collection is shared by all row deletes, including those
                    // running on parallel workers.
                    DynamicEntityFieldCollection entityFieldsForRightDelete = new DynamicEntityFieldCollection(
                        owner, executionOptions, sqlExecutionStep, rightObjectDefinition);

                    if (effectiveParallelDegree > 1)
                    {
                        using (IEnumerator<SyncMatch> deleteEnumerator = rightRowsRemainingToDelete.GetEnumerator())
                        {
                            PSqlParallelSpec spec = new PSqlParallelSpec(
                                this.Manager, null, false, "the row-by-row deletions of the synchronize");

                            PSqlParallel.RunUnitPool(
                                owner, executionOptions, sqlExecutionStep, spec,
                                effectiveParallelDegree,
                                () => deleteEnumerator.MoveNext() ? deleteEnumerator.Current : null,
                                (SyncMatch match, GlobalState unitOwner, ExecutionOptions unitExecutionOptions, SqlExecutionStep unitSqlExecutionStep,
                                    PSqlParallelWorkerContext workerContext, PSqlParallelUnitPoolControl control) =>
                                {
                                    this.DeleteOneRowOnRight(unitOwner, unitExecutionOptions, unitSqlExecutionStep, rightProvider,
                                        rightObjectDefinition, identifyingColumnDefinitionsForDelete, entityFieldsForRightDelete,
                                        match, budgets, control);
                                },
                                (match, ordinal) => $"row #{ordinal + 1:N0} to delete");
                        }
                    }
                    else
                    {
                        // Uses return instead of break; nothing follows the loop, so the effect is
                        // the same: deleting stops at the first false.
                        foreach (SyncMatch match in rightRowsRemainingToDelete)
                        {
                            if (!this.DeleteOneRowOnRight(owner, executionOptions, sqlExecutionStep, rightProvider,
                                rightObjectDefinition, identifyingColumnDefinitionsForDelete, entityFieldsForRightDelete,
                                match, budgets, null))
                                return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the instead-of-delete trigger on the right for one row, after claiming it from the delete budget.
        /// </summary>
        private bool ApplyInsteadOfDeleteOnRight(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            SyncMatch syncMatch,
            SqlColumnDefinitionCollection leftFields,
            SqlColumnDefinitionCollection leftObjectDefinitionFields,
            SqlColumnDefinitionCollection rightObjectDefinitionFields,
            ProjectionMeta insteadOfDeleteOnRightProjection,
            int insteadOfDeleteOnRightVariableCount,
            ISparseArray pSqlVariableRow,
            SyncBudgets budgets,
            PSqlParallelUnitPoolControl control)
        {
            // Called sequentially with control set to null, or from pool workers with a live
            // control.
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // Claims one row before running the trigger. A claim of zero or less with stopSync set
            // aborts the whole synchronize; otherwise the pool is asked to stop (control is null
            // in the sequential path) and false tells the caller to stop.
            long claimedFromBudget = budgets.ClaimRows(DmlAction.Delete, 1, out bool stopSync);
            if (claimedFromBudget <= 0)
            {
                if (stopSync)
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgensse029",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sse029_msg"));
                }
                else
                {
                    control?.RequestStop();
                    return false;
                }
            }

            try
            {
                // Fresh pooled rows are created on each call because workers may run this method
                // concurrently. The source row is sized to the actual row length, not to the field
                // count.
                SparseArray pSqlTargetRow = SparseArray.CreateWithPooling(
                    owner, executionOptions, 0, leftFields.Count, sparseArrayPool);

                ISparseArray pRightSourceRow = syncMatch.Row;

                SparseArray pSqlSourceRow = SparseArray.CreateWithPooling(
                    owner, executionOptions,
                    0, pRightSourceRow.Length, sparseArrayPool);

                ISparseArray insteadOfDeleteVariableRow = GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, insteadOfDeleteOnRightVariableCount);

                insteadOfDeleteOnRightProjection.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                    null, insteadOfDeleteVariableRow, rightObjectDefinitionFields, pRightSourceRow, pSqlSourceRow, leftObjectDefinitionFields, pSqlTargetRow);
            }
            catch (Exception ex)
            {
                // An absorbed failure falls through, so the row still counts as attempted below.
                if (budgets.RegisterFailure(SyncOperation.DeleteRight, ex))
                    throw;
            }

            // Exactly one row is counted per call that reaches this point, whether the trigger
            // succeeded or its failure was absorbed.
            budgets.AddRowsDeleteAttempted(1);

            return true;
        }

        /// <summary>
        /// Deletes on the right the rows whose identifying column values equal those of one matched
        /// row, after claiming one row from the budget. It returns false only when the budget is
        /// exhausted without stopping the sync; true otherwise, even after an absorbed failure.
        /// </summary>
        private bool DeleteOneRowOnRight(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IDataProvider rightProvider,
            ObjectDefinition rightObjectDefinition,
            DatabaseColumn[] identifyingColumnDefinitions,
            DynamicEntityFieldCollection entityFieldsForRightTarget,
            SyncMatch match,
            SyncBudgets budgets,
            PSqlParallelUnitPoolControl control)
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // Same claim protocol as the instead-of path, but the hard stop raises itgensse033.
            long claimedFromBudget = budgets.ClaimRows(DmlAction.Delete, 1, out bool stopSync);
            if (claimedFromBudget <= 0)
            {
                if (stopSync)
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgensse033",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sse033_msg"));
                }
                else
                {
                    control?.RequestStop();
                    return false;
                }
            }

            QueryObject queryObject = new QueryObject();

            // Builds one equality filter per identifying column, joined with AND. With columns A
            // and B holding 7 and "x", the filter is A = 7 AND B = "x", and the provider deletes
            // every row that matches it.
            foreach (DatabaseColumn column in identifyingColumnDefinitions)
            {
                queryObject.AddFilter(owner, executionOptions,
                    column, CompareOperator.Equals, match.Row[column.Position],
                    null, Draritix.Data.LogicalOperator.And, Draritix.Data.EquationOperation.None);
            }

            long deletedRowCount;

            try
            {
                var (actionResultStatus, rowcount) = rightProvider.Delete(owner, executionOptions, sqlExecutionStep,
                    entityFieldsForRightTarget, queryObject);

                // A non-success status is thrown inside the try block so RegisterFailure decides
                // its fate.
                if (!actionResultStatus.IsSuccessState())
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensql254",
                        "Deleting not successful.");
                }

                deletedRowCount = rowcount;
            }
            catch (Exception ex)
            {
                if (budgets.RegisterFailure(SyncOperation.DeleteRight, ex))
                    throw;

                // An absorbed failure records zero deleted rows.
                deletedRowCount = 0;
            }

            // ShouldTraceChange decides whether this change is traced and supplies its running
            // step number for the message.
            if (budgets.ShouldTraceChange(1, out long mutationStep))
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Change {mutationStep:N0}: deleted {deletedRowCount:N0} rows in '{rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' using identifying columns.",
                    $"itgensse015", LoggingLevel.Debug,
                    rowCount: deletedRowCount);
            }

            // Adds the provider's actual count, which can differ from the single row claimed; zero
            // is added after an absorbed failure.
            budgets.AddRowsDeleteAttempted(deletedRowCount);

            return true;
        }

        /// <summary>
        /// Inserts one row on the left side and returns 1 on success or 0 when RegisterFailure
        /// absorbs the failure. It does not use the provider's affected count and claims nothing
        /// from the budget.
        /// </summary>
        private long InsertOneRowOnLeft(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IDataProvider leftProvider,
            DynamicEntityFieldCollection entityFieldsForLeftInsert,
            ResultSet inputResultSet,
            ISparseArray insertRow,
            string partitionCode,
            SyncBudgets budgets)
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            try
            {
                // Only the used positions of the sparse row become parameters. Each parameter
                // takes its name and .NET type from the input result set field at the same index.
                IEnumerable<Parameter> insertRowParameters = insertRow.GetUsedPositions()
                    .Select(idx => new Parameter(
                        owner, executionOptions,
                        inputResultSet.Fields[idx].Name,
                        inputResultSet.Fields[idx].DotnetDataType,
                        insertRow[idx],
                        false, null, false));

                ParameterList insertParameterList = new ParameterList(owner, executionOptions, insertRowParameters);

                var (actionResultStatus, rowcount) = leftProvider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep,
                    entityFieldsForLeftInsert, insertParameterList, partitionCode, null, null);

                // A non-success status is thrown inside the try block, so an insert failure goes
                // through RegisterFailure under InsertLeft just like an exception would.
                if (!actionResultStatus.IsSuccessState())
                {
                    throw new DraritixSqlException(owner, executionOptions,
                        "itgensql589",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql251_user_message"));
                }

                return 1;
            }
            catch (Exception ex)
            {
                if (budgets.RegisterFailure(SyncOperation.InsertLeft, ex))
                    throw;

                return 0;
            }
        }
    }
}
