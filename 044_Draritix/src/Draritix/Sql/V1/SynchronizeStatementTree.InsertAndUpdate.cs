/*
 * Runs the compare-and-update pass over the left rows and the buffered insert pass into the right
 * target of a SYNCHRONIZE statement. InsertAndUpdateLeftAndRight resolves column metadata once and
 * packs it, with budgets and right-side projections, into a LeftRowWorker. It then feeds every
 * left row to that worker, either serially or through PSqlParallel.RunUnitPool, and hands the
 * worker the rowsToInsert list. InsertDelayedOnRight takes a list of the same shape, works out the
 * insertable right columns, splits the rows into batches sized by GetInsertBatchSize and hands
 * each batch, with retries, to a RightBatchWorker. GetInsertBatchSize and CheckLimitsExceeded
 * share the SyncBudgets counters and the tree's totalMaxRows and insertMaxRows limits.
 */
using Draritix.Basics;
using Draritix.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Draritix.Sql.V1;

/// <summary>
/// Bridge for ANTLR generated parser and lexer to SYNCHRONIZE statement implementation tree.
/// </summary>
internal partial class SynchronizeStatementTree {
    /// <summary>
    /// Synchronizes the leftrows to the right target.
    /// </summary>
    private void InsertAndUpdateLeftAndRight(
        GlobalState       orchestratorOwner,
        ExecutionOptions  orchestratorExecutionOptions,
        SqlExecutionStep  orchestratorSqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool   sparseArrayPool,
        int               effectiveParallelDegree,
        ISparseArray[]    leftRows,
        NullAcceptingDictionary<object, SyncMatch>         rightRowsIndexed,
        List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)> rowsToInsert,
        IDataProvider          leftProvider,
        IDataProvider          rightProvider,
        ObjectDefinition       leftObjectDefinition,
        ObjectDefinition       rightObjectDefinition,
        bool                   allFieldsMatch,
        Dictionary<int, (DatabaseColumn Left, DatabaseColumn Right, Func<object, object> Convert, int RightPosition)> matchingFieldsLeftToRightMinExcluded,
        int[]                  identifyingColumnsLeftSide,
        bool                   allowInsert,
        bool                   allowUpdate,
        List<(int, int, SortDirection)> resolveByColumnsIndexes,
        Dictionary<int, (DatabaseColumn Left, DatabaseColumn Right, Func<object, object> Convert, int RightPosition)> matchingFieldsRightToLeft,
        Dictionary<int, (DatabaseColumn Left, DatabaseColumn Right, Func<object, object> Convert, int RightPosition)> matchingFieldsLeftToRight,
        HashSet<string>        doNotUpdateFieldsHashSet,
        HashSet<string>        doNotForCompareUpdateFieldsHashSet,
        HashSet<string>        excludedInsertFieldsHashSet,
        SyncBudgets            budgets,
        ProjectionMeta         beforeInsertOnLeftProjection,
        ProjectionMeta         insteadOfInsertOnLeftProjection,
        ProjectionMeta         afterInsertOnLeftProjection,
        ProjectionMeta         beforeInsertOnRightProjection,
        ProjectionMeta         insteadOfInsertOnRightProjection,
        ProjectionMeta         afterInsertOnRightProjection,
        ProjectionMeta         beforeUpdateOnLeftProjection,
        ProjectionMeta         insteadOfUpdateOnLeftProjection,
        ProjectionMeta         afterUpdateOnLeftProjection,
        ProjectionMeta         beforeUpdateOnRightProjection,
        ProjectionMeta         insteadOfUpdateOnRightProjection,
        ProjectionMeta         afterUpdateOnRightProjection,
        ISparseArray?          pSqlVariableRow,
        int                    beforeInsertOnLeftVariableCount,
        int                    insteadOfInsertOnLeftVariableCount,
        int                    afterInsertOnLeftVariableCount,
        int                    beforeInsertOnRightVariableCount,
        int                    insteadOfInsertOnRightVariableCount,
        int                    afterInsertOnRightVariableCount,
        int                    beforeUpdateOnLeftVariableCount,
        int                    insteadOfUpdateOnLeftVariableCount,
        int                    afterUpdateOnLeftVariableCount,
        int                    beforeUpdateOnRightVariableCount,
        int                    insteadOfUpdateOnRightVariableCount,
        int                    afterUpdateOnRightVariableCount) {

        // Column metadata for both sides is resolved here once, on the orchestrator's state. The
        // worker then shares it for every row, so no row looks it up again.
        SqlColumnDefinitionCollection leftObjectDefinitionFields = new(
            orchestratorOwner, orchestratorExecutionOptions,
            leftObjectDefinition.GetFields(orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep));

        SqlColumnDefinitionCollection rightObjectDefinitionFields =
            new(orchestratorOwner, orchestratorExecutionOptions,
                rightObjectDefinition.GetFields(orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep));

        // Both qualified names are computed once and handed to the row worker together with the
        // field collections.
        string leftFullQualifiedName  = leftObjectDefinition.GetFullQualifiedName(orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep);
        string rightFullQualifiedName = rightObjectDefinition.GetFullQualifiedName(orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep);

        // Entity field sets for each target are built from the full object definitions, not from a
        // filtered column list as in the insert pass below.
        DynamicEntityFieldCollection entityFieldsForLeftTarget = new(
            orchestratorOwner,
            orchestratorExecutionOptions,
            orchestratorSqlExecutionStep,
            leftObjectDefinition);

        DynamicEntityFieldCollection entityFieldsForRightTarget =
            new(orchestratorOwner,
                orchestratorExecutionOptions,
                orchestratorSqlExecutionStep,
                rightObjectDefinition);

        // A primary key column is looked up only when the definition names one. A null or empty
        // PrimaryKeyField leaves it null.
        DatabaseColumn? primaryKeyColumnLeftTarget =
            string.IsNullOrEmpty(leftObjectDefinition.PrimaryKeyField)
                ? null
                : leftObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(orchestratorOwner, orchestratorExecutionOptions, leftObjectDefinition.PrimaryKeyField, true);

        DatabaseColumn? primaryKeyColumnRightTarget =
            string.IsNullOrEmpty(rightObjectDefinition.PrimaryKeyField)
                ? null
                : rightObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(orchestratorOwner, orchestratorExecutionOptions, rightObjectDefinition.PrimaryKeyField, true);

        // Identifying columns are resolved from the tree's identifiedByColumns only when this side
        // has no primary key column. With a primary key, or without identifiedByColumns, the array
        // stays null, so at most one of the two is set per side. Each entry is looked up by its
        // Column name and keeps the order of identifiedByColumns.
        DatabaseColumn[]? identifyingColumnDefinitionsLeftTarget =
            primaryKeyColumnLeftTarget != null || identifiedByColumns is null
                ? null
                : identifiedByColumns.Select(c => leftObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(orchestratorOwner, orchestratorExecutionOptions, c.Column, true)).ToArray();

        // Same rule for the right side. When neither side has a primary key, both arrays line up
        // index by index with identifiedByColumns.
        DatabaseColumn[]? identifyingColumnDefinitionsRightTarget =
            primaryKeyColumnRightTarget != null || identifiedByColumns is null
                ? null
                : identifiedByColumns.Select(c => rightObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(orchestratorOwner, orchestratorExecutionOptions, c.Column, true)).ToArray();

        //
        // Parallel when a degree of parallelism above one is requested; otherwise
        // the serial loop remains.
        //
        bool dispatchLeftRowsInParallel = effectiveParallelDegree > 1;

        // Each call receives the owner, options and execution step to use. In parallel mode these
        // are the worker's own, not the orchestrator's, so per-row work does not share them across
        // threads.
        // The per-row work holds everything it needs, so one instance serves every row.
        LeftRowWorker rowWorker = new() {
            statementTree = this, budgets = budgets, identifyingColumnsLeftSide = identifyingColumnsLeftSide, rightRowsIndexed = rightRowsIndexed, rowsToInsert = rowsToInsert,
            allowInsert = allowInsert, allowUpdate = allowUpdate, allFieldsMatch = allFieldsMatch, resolveByColumnsIndexes = resolveByColumnsIndexes,
            matchingFieldsLeftToRight = matchingFieldsLeftToRight, matchingFieldsRightToLeft = matchingFieldsRightToLeft, matchingFieldsLeftToRightMinExcluded = matchingFieldsLeftToRightMinExcluded,
            doNotUpdateFieldsHashSet = doNotUpdateFieldsHashSet, doNotForCompareUpdateFieldsHashSet = doNotForCompareUpdateFieldsHashSet, excludedInsertFieldsHashSet = excludedInsertFieldsHashSet,
            leftProvider = leftProvider, rightProvider = rightProvider, leftObjectDefinition = leftObjectDefinition, rightObjectDefinition = rightObjectDefinition,
            leftObjectDefinitionFields = leftObjectDefinitionFields, rightObjectDefinitionFields = rightObjectDefinitionFields,
            primaryKeyColumnLeftTarget = primaryKeyColumnLeftTarget, primaryKeyColumnRightTarget = primaryKeyColumnRightTarget,
            identifyingColumnDefinitionsLeftTarget = identifyingColumnDefinitionsLeftTarget, identifyingColumnDefinitionsRightTarget = identifyingColumnDefinitionsRightTarget,
            leftFullQualifiedName = leftFullQualifiedName, rightFullQualifiedName = rightFullQualifiedName,
            entityFieldsForLeftTarget = entityFieldsForLeftTarget, entityFieldsForRightTarget = entityFieldsForRightTarget,
            beforeInsertOnRightProjection = beforeInsertOnRightProjection, insteadOfInsertOnRightProjection = insteadOfInsertOnRightProjection, afterInsertOnRightProjection = afterInsertOnRightProjection,
            beforeUpdateOnRightProjection = beforeUpdateOnRightProjection, insteadOfUpdateOnRightProjection = insteadOfUpdateOnRightProjection, afterUpdateOnRightProjection = afterUpdateOnRightProjection,
            beforeInsertOnRightVariableCount = beforeInsertOnRightVariableCount, insteadOfInsertOnRightVariableCount = insteadOfInsertOnRightVariableCount, afterInsertOnRightVariableCount = afterInsertOnRightVariableCount,
            beforeUpdateOnRightVariableCount = beforeUpdateOnRightVariableCount, insteadOfUpdateOnRightVariableCount = insteadOfUpdateOnRightVariableCount, afterUpdateOnRightVariableCount = afterUpdateOnRightVariableCount,
            pSqlVariableRow = pSqlVariableRow, queryStatePerExecution = queryStatePerExecution, sparseArrayPool = sparseArrayPool
        };

        // Both the serial and the parallel path run the same per-row code through this wrapper;
        // they differ only in which owner, options and execution step they pass in.
        void ProcessSingleLeftRow(ISparseArray leftRow, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) {

            rowWorker.ProcessLeftRow(leftRow, owner, executionOptions, sqlExecutionStep);
        }

        // The pool draws rows through the supplier lambda, which advances one shared enumerator
        // and returns null once leftRows is exhausted. The using statement disposes the enumerator
        // when RunUnitPool returns.
        if (dispatchLeftRowsInParallel) {
            using IEnumerator<ISparseArray> leftRowEnumerator = ((IEnumerable<ISparseArray>)leftRows).GetEnumerator();

            var syncParallelSpec = new PSqlParallelSpec(Manager, null, false, $"synchronize compare and update");

            // The last lambda labels a unit for messages. The ordinal counts from zero, so the
            // first row reads "row #1 of the left-hand side", and N0 adds group separators, e.g.
            // ordinal 1233 gives "#1,234" under an English culture.
            PSqlParallel.RunUnitPool(
                orchestratorOwner,
                orchestratorExecutionOptions,
                orchestratorSqlExecutionStep,
                syncParallelSpec,
                effectiveParallelDegree,
                () => leftRowEnumerator.MoveNext() ? leftRowEnumerator.Current : null,
                (ISparseArray leftRow, GlobalState workerOwner, ExecutionOptions workerExecutionOptions, SqlExecutionStep workerSqlExecutionStep, PSqlParallelWorkerContext _, PSqlParallelUnitPoolControl _)
                    => ProcessSingleLeftRow(leftRow, workerOwner, workerExecutionOptions, workerSqlExecutionStep),
                (ISparseArray leftRow, long ordinal) => $"row #{ordinal + 1:N0} of the left-hand side");
        }
        else {
            // Every row runs on the orchestrator's own owner, options and step, in array order,
            // one after the other.
            foreach (ISparseArray leftRow in leftRows) {
                ProcessSingleLeftRow(leftRow, orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep);
            }
        }

        return;
    }

    /// <summary>
    /// Determines the per-batch insert size, clamped by the remainder of the
    /// active total or insert limit.
    /// </summary>
    private long? GetInsertBatchSize(
        GlobalState                owner,
        ExecutionOptions           executionOptions,
        long?                      maxBatchSizeRows,
        (long? LimitDegreeOfParallelism, bool RaiseErrorOnLimit) limitForAction,
        long                       rowsAttemptedForAction,
        SyncBudgets                budgets) {

        // Both are filled by CheckLimitsExceeded. remainingToLimit is null when neither the total
        // nor this action has a limit.
        bool raiseError;
        long? remainingToLimit;

        //
        // When a limit is active and already exhausted from a previous batch,
        // return 0 so the caller stops iterating.
        //
        if (CheckLimitsExceeded(owner, executionOptions, limitForAction, rowsAttemptedForAction, budgets,
                out raiseError, out remainingToLimit)) {

            // An exhausted limit with its raise flag set aborts the statement with a translated
            // error. With the flag unset, no exception is raised and 0 comes back.
            if (raiseError) {
                throw new DraritixSqlException(owner, executionOptions,
                    $"itgensse037",
                    $"{((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sse037_msg")}");
            }
            else {
                return 0L;
            }
        }

        //
        // Effective per-batch size is the smallest of the configured batch size
        // and the remaining budget towards the active limits.
        //
        long? effective;

        // Example: 250 rows of headroom and a maxBatchSizeRows of 100 give 100; headroom of 40
        // with the same 100 gives 40.
        if (remainingToLimit.HasValue && maxBatchSizeRows.HasValue) {
            effective = Math.Min(remainingToLimit.Value, maxBatchSizeRows.Value);
        }
        else if (remainingToLimit.HasValue) {
            // With no configured batch size, the remaining headroom itself becomes the batch size,
            // so rows are still chunked when only a limit is set. For example, an insert limit of
            // 500 with 120 already attempted gives 380.
            effective = remainingToLimit.Value;
        }
        else {
            // With neither a limit nor a batch size this is null, which InsertDelayedOnRight
            // treats as one batch holding every row.
            effective = maxBatchSizeRows;
        }

        return effective;
    }

    /// <summary>
    /// Determines whether an attempt budget has been exhausted and, if so, whether
    /// the exhaustion is a hard error (RaiseErrorOnLimit). Returns the remaining
    /// budget headroom for the requested limits.
    /// </summary>
    private bool CheckLimitsExceeded(
        GlobalState                owner,
        ExecutionOptions            executionOptions,
        (long? LimitDegreeOfParallelism, bool RaiseErrorOnLimit) limitForAction,
        long                       rowsAttemptedForAction,
        SyncBudgets                budgets,
        out bool                   raiseError,
        out long?                  remainingToLimit) {

        // Headroom on the statement-wide limit in the tree's totalMaxRows tuple, whose Item1 is
        // the row limit and Item2 the raise flag. It is measured against every row attempted so
        // far across actions.
        long? totalRemaining;
        bool totalRaiseError;

        if (totalMaxRows.Item1.HasValue) {
            totalRemaining = totalMaxRows.Item1.Value - budgets.RowsTotalAttempted;
            totalRaiseError = totalMaxRows.Item2;
        }
        else {
            totalRemaining = null;
            totalRaiseError = false;
        }

        long? actionRemaining;
        bool actionRaiseError;

        // Headroom on the limit passed in limitForAction, measured only against the rows attempted
        // for this action.
        if (limitForAction.LimitDegreeOfParallelism.HasValue) {
            actionRemaining = limitForAction.LimitDegreeOfParallelism.Value - rowsAttemptedForAction;
            actionRaiseError = limitForAction.RaiseErrorOnLimit;
        }
        else {
            actionRemaining = null;
            actionRaiseError = false;
        }

        // The total limit is checked first, so when both are exhausted the total's raise flag
        // decides. The test uses <= 0, so an over-attempted budget (negative headroom) also counts
        // as exhausted and reports 0. Example: total 1000 with 1000 attempted returns true even if
        // the action limit still has room.
        if (totalRemaining is not null && totalRemaining <= 0) {
            raiseError = totalRaiseError;
            remainingToLimit = 0L;

            return true;
        }

        if (actionRemaining is not null && actionRemaining <= 0) {
            raiseError = actionRaiseError;
            remainingToLimit = 0L;

            return true;
        }

        // Neither limit is exhausted, so the headroom is whichever limit exists, or the smaller of
        // the two. Example: total 1000 with 900 attempted leaves 100 and an action limit of 50
        // with 20 attempted leaves 30, giving 30. Both absent gives null.
        if (actionRemaining is null) {
            remainingToLimit = totalRemaining;
        }
        else if (totalRemaining is null) {
            remainingToLimit = actionRemaining;
        }
        else {
            remainingToLimit = Math.Min(totalRemaining.Value, actionRemaining.Value);
        }

        // The raise flag only matters when true is returned, so it is cleared on this path.
        raiseError = false;

        return false;
    }

    /// <summary>
    /// Inserts the buffered to-be-inserted rows into the right-hand side target.
    /// </summary>
    /// <remarks>
    /// Bounded by the insert limit and by the remaining of the total limit.
    /// </remarks>
    private void InsertDelayedOnRight(
        GlobalState                        orchestratorOwner,
        ExecutionOptions                   orchestratorExecutionOptions,
        SqlExecutionStep                   orchestratorSqlExecutionStep,
        IQueryStatePerExecution            queryStatePerExecution,
        SparseArrayPool                    sparseArrayPool,
        IDataProvider                      rightProvider,
        ObjectDefinition                   leftObjectDefinition,
        ObjectDefinition                   rightObjectDefinition,
        long?                              maxBatchSizeRows,
        int                                effectiveParallelDegree,
        bool                               allFieldsMatch,
        Dictionary<int, (DatabaseColumn Left, DatabaseColumn Right, Func<object, object> Convert, int RightPosition)> matchingFieldsToRightMinExcluded,
        HashSet<string>                    excludedInsertFieldsHashSet,
        List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)> rowsToInsert,
        SyncBudgets                        budgets,
        ProjectionMeta                     beforeInsertOnRightProjection,
        ProjectionMeta                     insteadOfInsertOnRightProjection,
        ProjectionMeta                     afterInsertOnRightProjection,
        ISparseArray?                      pSqlVariableRow,
        int                                beforeInsertOnRightVariableCount,
        int                                insteadOfInsertOnRightVariableCount,
        int                                afterInsertOnRightVariableCount,
        int                                maxBatchRetryCount,
        int                                retryBatchIntervalMs,
        long                               retryMaxBatchAcceptableFailedRows) {

        // Stays null and reaches the batch worker as null.
        string? partitionCode = null;

        string rightFullQualifiedName = rightObjectDefinition.GetFullQualifiedName(orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep);

        //
        // Surface a friendly error when the right-hand side target cannot accept
        // inserts; otherwise the user sees the provider's raw exception text.
        //
        if (!rightObjectDefinition.CanInsert) {

            // The label of operations the target does support is filled into the translated
            // message next to the target's name.
            string supportedOperationsText = rightObjectDefinition.GetSupportedOperationsLabel(orchestratorOwner, orchestratorExecutionOptions);

            throw new DraritixSqlException(
                orchestratorOwner, orchestratorExecutionOptions,
                "itgensql339",
                $"{StringifyFormat.FormatSafe(((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(orchestratorOwner, orchestratorExecutionOptions, "fenladex_sql_sql339_user_message_par2"), rightFullQualifiedName, supportedOperationsText)}",
                $"{((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(orchestratorOwner, orchestratorExecutionOptions, "fenladex_sql_sql339_hint")}");
        }

        // Field collections for both sides are built once for the whole insert pass and shared by
        // every batch through the batch worker.
        SqlColumnDefinitionCollection leftObjectDefinitionFields = new(
            orchestratorOwner,
            orchestratorExecutionOptions,
            leftObjectDefinition.GetFields(orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep));

        SqlColumnDefinitionCollection rightObjectDefinitionFields = new(
            orchestratorOwner,
            orchestratorExecutionOptions,
            rightObjectDefinition.GetFields(orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep));

        DatabaseColumnDefinitionCollection rightFieldsInascendingOrder =
            new(orchestratorOwner,
                orchestratorExecutionOptions,
                matchingFieldsToRightMinExcluded
                    .Values.Select(kvp => kvp.Right));

        // Parallelism applies at one level only. With a degree above one and no configured batch
        // size, the flag goes to the batch worker and batches run one after another. With a
        // configured batch size, serialParallelMode runs whole batches through the pool instead. A
        // degree of one or less leaves both flags false.
        bool dispatchRowsInParallel = effectiveParallelDegree > 1 && !maxBatchSizeRows.HasValue;
        bool serialParallelMode = effectiveParallelDegree > 1 && !dispatchRowsInParallel;

        //
        // Chunk the materialised rows into batches of the effective batch size.
        //
        long? batchSize = GetInsertBatchSize(
            orchestratorOwner, orchestratorExecutionOptions,
            maxBatchSizeRows,
            insertMaxRows,
            budgets.RowsInsertAttempted,
            budgets);

        // The batch size is computed once, before any batch runs, from the tree's insertMaxRows
        // and the total limit, so headroom consumed during this pass does not resize later
        // batches. A value splits rowsToInsert with GroupPer at that size cast to int; null keeps
        // every row in one batch.
        IEnumerable<List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)>>
            chunkedRowsToInsert = batchSize.HasValue
            ? rowsToInsert.GroupPer(orchestratorOwner, orchestratorExecutionOptions, (int)batchSize.Value).Select(g => g.ToList())
            : new[] { rowsToInsert };

        //
        // The columns of the right-hand side that can be set on insert.
        //
        Dictionary<int, DatabaseColumn> rightFieldsForInsertMapping = new();

        // Running position within the insert column list; each kept column takes the next number.
        int numberInInsert = 0;

        // Only columns that influence inserts and are not derived are kept. Each is cloned with
        // its new insert position and keyed by its original position. Example: right fields at
        // positions 0 to 4 with 1 and 3 derived give keys 0, 2 and 4, mapped to clones numbered 0,
        // 1 and 2.
        foreach (DatabaseColumn rightFieldInDefinition in rightObjectDefinitionFields.Where(f => f.InfluencesInsert && !f.DerivedValue)) {

            rightFieldsForInsertMapping.AddSafe(orchestratorOwner, orchestratorExecutionOptions, rightFieldInDefinition.Position,
                rightFieldInDefinition.Clone(orchestratorOwner, orchestratorExecutionOptions, numberInInsert++, rightFieldInDefinition.SourceAlias, rightFieldInDefinition.Name));
        }

        // With no insertable column an insert would have nothing to set, so the pass stops with a
        // system error before any batch is attempted.
        if (numberInInsert == 0) {

            throw new DraritixSystemException(orchestratorOwner, orchestratorExecutionOptions, "itgensse038",
                $"There are no fields that can be altered on insert in '{rightFullQualifiedName}'.");
        }

        DatabaseColumnDefinitionCollection rightFieldsForInsert =
            new(orchestratorOwner, orchestratorExecutionOptions, rightFieldsForInsertMapping.Values);

        // True when columns were dropped above, e.g. 3 insertable out of 5. This tells the batch
        // worker that the insert layout differs from the full definition.
        bool hasChangedRightFieldsList = rightFieldsForInsert.Count != rightObjectDefinitionFields.Count;

        // The entity field set for inserts is built from the insertable columns only, with no
        // partition code, unlike the full-definition sets used for the row pass.
        DynamicEntityFieldCollection entityFieldsForRightInsert =
            new(orchestratorOwner,
                orchestratorExecutionOptions,
                rightFullQualifiedName,
                rightFieldsForInsert.Fields,
                partitionCode: null);

        // The insert of one batch holds everything it needs, so one instance serves every batch.
        RightBatchWorker batchWorker = new() {
            statementTree = this, budgets = budgets, sparseArrayPool = sparseArrayPool, pSqlVariableRow = pSqlVariableRow, queryStatePerExecution = queryStatePerExecution,
            beforeInsertOnRightProjection = beforeInsertOnRightProjection, beforeInsertOnRightVariableCount = beforeInsertOnRightVariableCount,
            afterInsertOnRightProjection = afterInsertOnRightProjection, afterInsertOnRightVariableCount = afterInsertOnRightVariableCount,
            rightObjectDefinitionFields = rightObjectDefinitionFields, leftObjectDefinitionFields = leftObjectDefinitionFields,
            rightFieldsForInsert = rightFieldsForInsert, hasChangedRightFieldsList = hasChangedRightFieldsList, rightFieldsForInsertMapping = rightFieldsForInsertMapping,
            rightFullQualifiedName = rightFullQualifiedName, maxBatchSizeRows = maxBatchSizeRows, rightProvider = rightProvider, entityFieldsForRightInsert = entityFieldsForRightInsert,
            partitionCode = partitionCode, maxBatchRetryCount = maxBatchRetryCount, retryBatchIntervalMs = retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows = retryMaxBatchAcceptableFailedRows,
            dispatchRowsInParallel = dispatchRowsInParallel, orchestratorOwner = orchestratorOwner, orchestratorExecutionOptions = orchestratorExecutionOptions,
            orchestratorSqlExecutionStep = orchestratorSqlExecutionStep, effectiveParallelDegree = effectiveParallelDegree
        };

        // Each batch gets maxBatchRetryCount + 1 attempts, so a retry count of 2 allows three
        // calls to InsertBatchOnRight. A successful call returns at once.
        void ProcessInsertBatch(List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)> batch, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, PSqlParallelWorkerContext? workerContext) {

            int remainingAttempts = maxBatchRetryCount + 1;

            while (remainingAttempts > 0) {

                try {
                    batchWorker.InsertBatchOnRight(batch, owner, executionOptions, sqlExecutionStep, null);

                    return;
                }
                catch (Exception ex) {
                    // A failure uses up one attempt. A further retry also depends on the
                    // comparison below, which reads the shared insert and total counters as they
                    // stand at the moment of failure.
                    remainingAttempts--;

                    bool acceptsFurtherRetry =
                        remainingAttempts > 0
                        && budgets.RowsInsertAttempted
                            + budgets.RowsTotalAttempted
                            - retryMaxBatchAcceptableFailedRows
                            < maxBatchRetryCount + 1;

                    // The bare throw rethrows the caught exception with its original stack, so it
                    // reaches the pool or the serial loop unchanged.
                    if (!acceptsFurtherRetry) {
                        throw;
                    }

                    // Sleep blocks the current thread for retryBatchIntervalMs before the next
                    // attempt; in pool mode that is the worker's thread.
                    Thread.Sleep(retryBatchIntervalMs);
                }
            }
        }

        // Batches are drawn from one shared enumerator over chunkedRowsToInsert, with null marking
        // the end, and each worker runs them on its own owner, options and step. The label lambda
        // names the first batch of 500 rows "insert batch #1 of 500 row(s)".
        if (serialParallelMode) {
            using IEnumerator<List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)>> batchEnumerator = chunkedRowsToInsert.GetEnumerator();

            var insertParallelSpec = new PSqlParallelSpec(Manager, null, false, $"synchronize insert into '{rightFullQualifiedName}'");

            PSqlParallel.RunUnitPool(
                orchestratorOwner,
                orchestratorExecutionOptions,
                orchestratorSqlExecutionStep,
                insertParallelSpec,
                effectiveParallelDegree,
                () => batchEnumerator.MoveNext() ? batchEnumerator.Current : null,
                (List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)> batch, GlobalState workerOwner, ExecutionOptions workerExecutionOptions, SqlExecutionStep workerSqlExecutionStep, PSqlParallelWorkerContext workerContext, PSqlParallelUnitPoolControl _)
                    => ProcessInsertBatch(batch, workerOwner, workerExecutionOptions, workerSqlExecutionStep, workerContext),
                (List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)> batch, long ordinal)
                    => $"insert batch #{ordinal + 1:N0} of {batch.Count:N0} row(s)");
        }
        else {
            // Batches run in order on the orchestrator's state. A batch that exhausts its retries
            // throws out of the loop, so later batches are not attempted.
            foreach (List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)>? batch in chunkedRowsToInsert) {
                ProcessInsertBatch(batch, orchestratorOwner, orchestratorExecutionOptions, orchestratorSqlExecutionStep, null);
            }
        }

        return;
    }
}
