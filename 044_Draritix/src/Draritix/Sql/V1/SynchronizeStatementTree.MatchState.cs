/*
 * Matches each left-side row of a synchronize statement against right rows indexed by identifying
 * key, then updates the matched pair in one direction, runs or queues an insert for an unmatched
 * row, or does nothing. LeftRowWorker carries all statement configuration as public fields that
 * must be set before ProcessLeftRow runs, which may happen from several parallel workers through
 * ProcessLeftRowInWorker. The state those calls share is the SyncBudgets instance, the Hit flags
 * in the right-row index and the locked rowsToInsert list. For a match, the target side comes from
 * syncDirection, resolveUsing or the resolve-by columns, then update values are computed, a row is
 * claimed from the budget, a filter is built from the target's key, and the before, instead-of or
 * provider update and after triggers run in that order. RightBatchWorker declares only fields,
 * describing the right-side insert target, batch size, retry settings and parallel dispatch.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data;
using PhoneNumbers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using static Draritix.Data.DatabaseColumnDefinitionCollection;
using static Draritix.Data.SqlUtility;

namespace Draritix.Sql.V1
{
    internal partial class SynchronizeStatementTree : StatementTree<DraritixSQL.SynchronizeStatementContext>, IPSqlExecutionHost
    {
        private sealed partial class LeftRowWorker
        {
            /// <summary>
            /// Owning statement; supplies syncDirection, resolveUsing, the ignore-null options and
            /// insert limit, plus the helpers for key validation, target row building, update
            /// values, trigger variable rows and limit checks.
            /// </summary>
            public SynchronizeStatementTree statementTree;

            /// <summary>
            /// Shared counter and limit object; every count, row claim, trace decision and failure
            /// registration in ProcessLeftRow goes through it, so parallel workers report into the
            /// same totals.
            /// </summary>
            public SyncBudgets budgets;

            /// <summary>
            /// Positions in the left row that form the identifying key; used both for the validity
            /// check and for building the lookup key, so both see the same columns.
            /// </summary>
            public int[] identifyingColumnsLeftSide;

            /// <summary>
            /// Right rows keyed by the same identifying key built from the left row; a successful
            /// lookup flips the entry's Hit flag.
            /// </summary>
            public NullAcceptingDictionary<object, SyncMatch> rightRowsIndexed;

            /// <summary>
            /// Deferred inserts; each tuple holds the empty pooled row, the mapped target row and
            /// the original left row, in that order, and is added under a lock on the list itself.
            /// </summary>
            public List<(ISparseArray Left, ISparseArray Right, ISparseArray Key)> rowsToInsert;

            /// <summary>
            /// When false, unmatched left rows are neither counted as inserts nor queued; the
            /// method simply ends.
            /// </summary>
            public bool allowInsert;

            /// <summary>
            /// When false, a match is still counted and marked as hit, but no values are compared
            /// or written.
            /// </summary>
            public bool allowUpdate;

            /// <summary>
            /// Together with a null excludedInsertFieldsHashSet, lets inserts reuse the left row as
            /// is and lets updates clone the values source instead of mapping fields.
            /// </summary>
            public bool allFieldsMatch;

            /// <summary>
            /// Tuples of left position, right position and sort direction, compared in list order
            /// to pick the update side for two-way sync without resolveUsing; null in that case
            /// raises itgensql586.
            /// </summary>
            public List<(int, int, SortDirection)> resolveByColumnsIndexes;

            /// <summary>
            /// Field map passed to CreateUpdateValues when values flow from left to right.
            /// </summary>
            public Dictionary<int, (DatabaseColumn Left, DatabaseColumn Right, Func<object, object> Convert, int RightPosition)> matchingFieldsLeftToRight;

            /// <summary>
            /// Field map used when values flow from right to left, both for the update values and
            /// for building the new target row.
            /// </summary>
            public Dictionary<int, (DatabaseColumn Left, DatabaseColumn Right, Func<object, object> Convert, int RightPosition)> matchingFieldsRightToLeft;

            /// <summary>
            /// Field map used to build a right-side target row, both for inserts and for right
            /// updates that are not a plain clone.
            /// </summary>
            public Dictionary<int, (DatabaseColumn Left, DatabaseColumn Right, Func<object, object> Convert, int RightPosition)> matchingFieldsLeftToRightMinExcluded;

            /// <summary>
            /// Passed to every CreateUpdateValues call, including the recomputation after a
            /// before-update trigger, so it applies in both directions.
            /// </summary>
            public HashSet<string> doNotUpdateFieldsHashSet;

            /// <summary>
            /// Passed alongside doNotUpdateFieldsHashSet to every CreateUpdateValues call in this
            /// method.
            /// </summary>
            public HashSet<string> doNotForCompareUpdateFieldsHashSet;

            /// <summary>
            /// A non-null set forces target rows to be built through a field map, and the set is
            /// handed to CreateTargetRowFromSourceRow for updates as well as inserts.
            /// </summary>
            public HashSet<string> excludedInsertFieldsHashSet;

            /// <summary>
            /// Swapped with rightProvider when updating the left side; the target side's provider
            /// runs Update and the other side's Manager owns the ResultSet.
            /// </summary>
            public IDataProvider leftProvider;

            /// <summary>
            /// Also compared by reference after the swap to register a failure as UpdateRight or
            /// UpdateLeft.
            /// </summary>
            public IDataProvider rightProvider;

            /// <summary>
            /// Becomes the update target when the roles are swapped.
            /// </summary>
            public ObjectDefinition leftObjectDefinition;

            /// <summary>
            /// Compared by reference after the swap to decide whether the target is the right side.
            /// </summary>
            public ObjectDefinition rightObjectDefinition;

            /// <summary>
            /// Left column collection; its Count sets the update width when writing left, and it is
            /// passed to triggers as the source or target columns.
            /// </summary>
            public SqlColumnDefinitionCollection leftObjectDefinitionFields;

            /// <summary>
            /// Its Count sets the update width when writing right and the length of a mapped insert
            /// row.
            /// </summary>
            public SqlColumnDefinitionCollection rightObjectDefinitionFields;

            /// <summary>
            /// A null value makes the update filter use identifyingColumnDefinitionsRightTarget
            /// instead.
            /// </summary>
            public DatabaseColumn primaryKeyColumnLeftTarget;

            /// <summary>
            /// Same role as primaryKeyColumnRightTarget for updates written to the left side.
            /// </summary>
            public DatabaseColumn primaryKeyColumnRightTarget;

            /// <summary>
            /// Only read when primaryKeyColumnLeftTarget is null; null then raises itgensql593.
            /// </summary>
            public DatabaseColumn[] identifyingColumnDefinitionsLeftTarget;

            /// <summary>
            /// Only read when primaryKeyColumnRightTarget is null; null then raises itgensql593.
            /// </summary>
            public DatabaseColumn[] identifyingColumnDefinitionsRightTarget;

            /// <summary>
            /// Only used in the update trace message.
            /// </summary>
            public string leftFullQualifiedName;

            public string rightFullQualifiedName;

            /// <summary>
            /// Passed to the provider Update call when the left side is the target.
            /// </summary>
            public DynamicEntityFieldCollection entityFieldsForLeftTarget;

            /// <summary>
            /// Passed to the provider Update call when the right side is the target.
            /// </summary>
            public DynamicEntityFieldCollection entityFieldsForRightTarget;

            /// <summary>
            /// Trigger metadata; null means no trigger. In this method it only runs on the
            /// instead-of insert path.
            /// </summary>
            public ProjectionMeta beforeInsertOnRightProjection;

            /// <summary>
            /// When set, inserts are done at once through this trigger instead of being queued in
            /// rowsToInsert.
            /// </summary>
            public ProjectionMeta insteadOfInsertOnRightProjection;

            /// <summary>
            /// In this method it only runs after a successful instead-of insert trigger.
            /// </summary>
            public ProjectionMeta afterInsertOnRightProjection;

            /// <summary>
            /// When set, its output replaces the new row and the update values are computed again.
            /// </summary>
            public ProjectionMeta beforeUpdateOnRightProjection;

            /// <summary>
            /// When set, replaces the provider update, and both the CanUpdate check and CheckRow
            /// are skipped.
            /// </summary>
            public ProjectionMeta insteadOfUpdateOnRightProjection;

            /// <summary>
            /// Runs after either the instead-of trigger or the provider update, only while changes
            /// remain.
            /// </summary>
            public ProjectionMeta afterUpdateOnRightProjection;

            /// <summary>
            /// Each count is the size handed to GetVariableRowForTrigger for the matching trigger's
            /// variable row.
            /// </summary>
            public int beforeInsertOnRightVariableCount;

            public int insteadOfInsertOnRightVariableCount;

            public int afterInsertOnRightVariableCount;

            public int beforeUpdateOnRightVariableCount;

            public int insteadOfUpdateOnRightVariableCount;

            public int afterUpdateOnRightVariableCount;

            /// <summary>
            /// Base variable row passed to GetVariableRowForTrigger for every trigger call.
            /// </summary>
            public ISparseArray pSqlVariableRow;

            /// <summary>
            /// Passed unchanged to every trigger projection.
            /// </summary>
            public IQueryStatePerExecution queryStatePerExecution;

            /// <summary>
            /// Supplies the pooled empty insert row, mapped insert rows and trigger variable rows.
            /// </summary>
            public SparseArrayPool sparseArrayPool;

            /// <summary>
            /// Handles a single left row: it is matched by identifying key against the indexed
            /// right rows, then updated in the chosen direction or queued for insert when no match
            /// exists.
            /// </summary>
            internal void ProcessLeftRow(ISparseArray leftRow, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            {
                // Cancellation is only checked here, once per row, so a write already under way is
                // not interrupted by this check.
                CancellationToken cancellationToken = executionOptions.CancellationToken;
                cancellationToken.ThrowIfCancellationRequested();
                // Rows whose identifying key is invalid are counted and skipped. They are never
                // matched, updated or inserted.
                if (!statementTree.CheckRowHasValidIdentifier(owner, executionOptions, leftRow, identifyingColumnsLeftSide, statementTree.ignoreNullsOnIdentifiedBy))
                {
                    // Counted as a row without key and not as matched or inserted.
                    budgets.CountLeftRowWithoutKey();
                    return;
                }

                // Built from the same positions that were validated above, so the lookup never
                // sees an invalid key.
                object value = SynchronizeStatementTree.CreateIdentifyingKey(leftRow, identifyingColumnsLeftSide);
                // Hit marks the right row as matched, so right rows that were never hit can be
                // told apart afterwards.
                if (rightRowsIndexed.TryGetValue(value, out SyncMatch value2))
                {
                    // The matched right row; after the direction choice it becomes either the
                    // target or the values source.
                    ISparseArray row = value2.Row;
                    value2.Hit = true;
                    budgets.CountRowMatched();
                    // With updates disabled the method ends here after marking the hit.
                    if (allowUpdate)
                    {
                        bool flag;
                        int num;
                        // ToRight always writes the right table; only BothWays can choose a side,
                        // and any other value throws itgensql248.
                        if (statementTree.syncDirection == SyncDirection.ToRight)
                        {
                            flag = true;
                        }
                        else if (statementTree.syncDirection == SyncDirection.BothWays)
                        {
                            SynchronizeStatementTree.ResolveUsing? resolveUsing = statementTree.resolveUsing;
                            SynchronizeStatementTree.ResolveUsing resolveUsing2 = SynchronizeStatementTree.ResolveUsing.Right;
                            if (resolveUsing.HasValue)
                            {
                                // A preferred side given as Right makes the flag true, which
                                // updates the right table. Any other preferred side updates the
                                // left table.
                                flag = resolveUsing.GetValueOrDefault() == resolveUsing2;
                            }
                            else
                            {
                                // If every comparison column is equal, num stays 0 and the flag
                                // stays false, so values are copied from right to left.
                                flag = false;
                                // num only carries the signed result of the current comparison
                                // column inside the loop below.
                                num = 0;
                                if (resolveByColumnsIndexes == null)
                                {
                                    // Two-way sync without resolveUsing needs the resolve-by
                                    // columns; none at all is an error, not a silent default.
                                    throw new DraritixSqlException(owner, executionOptions, "itgensql586", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql586_msg"));
                                }

                                foreach (var (leftPos, rightPos, dir) in resolveByColumnsIndexes)
                                {
                                    object obj = leftRow[leftPos];
                                    object y = row[rightPos];
                                    int num2 = SqlUtility.ValueComparer.Compare(obj, y);
                                    // Comparison columns are checked in order, and the first one
                                    // that differs decides the direction. A DESC column flips the
                                    // sign first. For example, with an ASC column where left is 5
                                    // and right is 7, the compare gives -1, so the flag is true
                                    // and the right side is updated. The same values on a DESC
                                    // column give +1, so the left side is updated instead.
                                    num = ((num2 == 0) ? 0 : ((dir == SortDirection.Descending) ? (-1 * num2) : num2));
                                    if (num != 0)
                                    {
                                        flag = num < 0;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached for any direction other than ToRight or BothWays, before any
                            // values are computed.
                            throw new DraritixSystemException(owner, executionOptions, "itgensql248", "Unexpected sync direction.");
                        }

                        bool hasChanges;
                        ParameterList parameterList;
                        IDataProvider rightProvider2;
                        IDataProvider leftProvider2;
                        ObjectDefinition rightObjectDefinition;
                        SqlColumnDefinitionCollection sqlColumnDefinitionCollection;
                        SqlColumnDefinitionCollection sqlColumnDefinitionCollection2;
                        ISparseArray sourceRow;
                        ISparseArray sparseArray;
                        // The flag picks the target. When true, the left row is written into the
                        // right table. When false, the roles swap, so every "right" variable below
                        // refers to whichever table is being written.
                        if (flag)
                        {
                            (hasChanges, parameterList) = CreateUpdateValues(
                                owner,
                                executionOptions,
                                leftRow,
                                row,
                                matchingFieldsLeftToRight,
                                this.rightObjectDefinitionFields.Count,
                                doNotUpdateFieldsHashSet,
                                doNotForCompareUpdateFieldsHashSet,
                                false,
                                statementTree.ignoreNullsOnValues);
                            // From here on, "right" names the target side and "left" the values
                            // source, whichever table they really are.
                            rightProvider2 = rightProvider;
                            leftProvider2 = leftProvider;
                            rightObjectDefinition = this.rightObjectDefinition;
                            sqlColumnDefinitionCollection = this.rightObjectDefinitionFields;
                            _ = this.leftObjectDefinition;
                            sqlColumnDefinitionCollection2 = this.leftObjectDefinitionFields;
                            // sourceRow holds the target's current row and sparseArray holds the
                            // row that supplies the new values.
                            sourceRow = row;
                            sparseArray = leftRow;
                        }
                        else
                        {
                            (hasChanges, parameterList) = CreateUpdateValues(
                                owner,
                                executionOptions,
                                row,
                                leftRow,
                                matchingFieldsRightToLeft,
                                this.leftObjectDefinitionFields.Count,
                                doNotUpdateFieldsHashSet,
                                doNotForCompareUpdateFieldsHashSet,
                                false,
                                statementTree.ignoreNullsOnValues);
                            rightProvider2 = leftProvider;
                            leftProvider2 = rightProvider;
                            rightObjectDefinition = this.leftObjectDefinition;
                            sqlColumnDefinitionCollection = this.leftObjectDefinitionFields;
                            _ = this.rightObjectDefinition;
                            sqlColumnDefinitionCollection2 = this.rightObjectDefinitionFields;
                            sourceRow = leftRow;
                            sparseArray = row;
                        }

                        // Both a change flag and at least one parameter are needed; otherwise
                        // nothing is counted as an update and the method ends.
                        if (hasChanges && parameterList.Count > 0)
                        {
                            // Counted before the claim, so rows refused by the row limit still
                            // show up as rows to update.
                            budgets.CountRowToUpdate();

                            // The row limit is claimed before anything is written. If no row can
                            // be claimed, the row is skipped silently, unless the limit was
                            // augmented, which raises an error instead.
                            if (budgets.ClaimRows(DmlAction.Update, 1, out bool rowsLimitAugmented) <= 0)
                            {
                                if (rowsLimitAugmented)
                                {
                                    throw new DraritixSqlException(
                                        owner,
                                        executionOptions,
                                        "itgensse028",
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sse028_msg"));
                                }

                                return;
                            }
                            // The trace decision and change number are fixed before the write, so
                            // failed updates are numbered too.
                            var trace        = budgets.ShouldTraceChange(1, out var changeNumber);
                            // The roles may have been swapped above, so the actual target is found
                            // by reference equality against the right object definition. Names,
                            // key columns and entity fields are then taken for that side.
                            var onRight      = object.ReferenceEquals(rightObjectDefinition, this.rightObjectDefinition);
                            var pkCol        = onRight ? primaryKeyColumnRightTarget : primaryKeyColumnLeftTarget;
                            var idCols       = onRight ? identifyingColumnDefinitionsRightTarget : identifyingColumnDefinitionsLeftTarget;
                            var tableName    = onRight ? rightFullQualifiedName : leftFullQualifiedName;
                            // Filled with equality conditions only, which are combined on the
                            // target's key columns.
                            var filter       = new QueryObject();
                            // When not tracing, the shared empty builder is used and nothing is
                            // appended to it, since every append is guarded by trace.
                            var logValues    = trace ? new StringBuilder(64) : SynchronizeStatementTree.StringBuilderEmpty;
                            // The update filter uses the target row's primary key if there is one,
                            // and otherwise all identifying columns. The values always come from
                            // the target's current row, so the filter matches the stored record.
                            if (pkCol != null)
                            {
                                var idVal = sourceRow[pkCol.Position];
                                if (trace) logValues.Append(idVal);
                                filter.AddFilter(owner, executionOptions, pkCol,
                                    CompareOperator.Equals, idVal);
                            }
                            else
                            {
                                // Without a primary key, the identifying column definitions are
                                // required to build the filter.
                                if (idCols == null)
                                {
                                    throw new DraritixSqlException(
                                        owner,
                                        executionOptions,
                                        "itgensql593",
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql593_msg"));
                                }

                                foreach (var idCol in idCols)
                                {
                                    var idVal = sourceRow[idCol.Position];
                                    // Identifying values are appended only for the trace text; the
                                    // filter gets every column regardless.
                                    if (trace) logValues.AppendSeparated(idVal, ", ");
                                    filter.AddFilter(owner, executionOptions, idCol,
                                        CompareOperator.Equals, idVal);
                                }
                            }

                            // The CanUpdate check is skipped when an instead-of update trigger
                            // exists, because that trigger replaces the write.
                            if (insteadOfUpdateOnRightProjection == null && !rightObjectDefinition.CanUpdate)
                            {
                                // The supported-operations label is computed just for the error
                                // message.
                                string supportedOperationsLabel = rightObjectDefinition.GetSupportedOperationsLabel(owner, executionOptions);

                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgensql436",
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql436_user_message_par2").FormatSafe(rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), supportedOperationsLabel),
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql436_hint"));
                            }

                            (ActionResultStatus status, long recordsAffected) = (ActionResultStatus.Error, 0);

                            // Row building, every trigger and the provider update are inside this
                            // block, so any of them failing goes to RegisterFailure.
                            try
                            {

                                // Passed to all three update triggers next to the new row, and
                                // used as the baseline when update values are recomputed.
                                var matchedRow = sourceRow;

                                ISparseArray leftRow1;

                                // When all fields match and nothing is excluded, the target row is
                                // a plain clone. Otherwise it is built from the mapped fields,
                                // which lets the trigger see a full target row.
                                if (allFieldsMatch
                                    && excludedInsertFieldsHashSet == null)
                                {
                                    // The clone is the new row when no mapping is needed, and
                                    // triggers and CheckRow work on it rather than on sparseArray.
                                    leftRow1 = sparseArray.Clone(owner, executionOptions);
                                }
                                else if (flag == true)
                                {
                                    // Writing right uses the min-excluded map, while writing left
                                    // below uses the right-to-left map.
                                    leftRow1 = statementTree.CreateTargetRowFromSourceRow(
                                        owner,
                                        executionOptions,
                                        sparseArray,
                                        matchingFieldsLeftToRightMinExcluded,
                                        excludedInsertFieldsHashSet,
                                        matchedRow);
                                }
                                else
                                {
                                    leftRow1 = statementTree.CreateTargetRowFromSourceRow(
                                        owner,
                                        executionOptions,
                                        sparseArray,
                                        matchingFieldsRightToLeft,
                                        excludedInsertFieldsHashSet,
                                        matchedRow);
                                }

                                // A before-update trigger can change the new row, so the update
                                // values are computed again from it. This is why changes are
                                // tested a second time below.
                                if (this.beforeUpdateOnRightProjection != null)
                                {
                                    // Each trigger gets its own variable row sized by its variable
                                    // count.
                                    var variableRow2 = statementTree.GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, beforeUpdateOnRightVariableCount);

                                    // The trigger receives the target columns, the current row,
                                    // the new row and the source columns; the recomputation after
                                    // it compares the new row with the current row over the target
                                    // columns instead of through a field map.
                                    this.beforeUpdateOnRightProjection.Projection(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        sparseArrayPool,
                                        queryStatePerExecution,
                                        null,
                                        variableRow2,
                                        sqlColumnDefinitionCollection,
                                        matchedRow,
                                        leftRow1,
                                        sqlColumnDefinitionCollection2,
                                        sourceTriggerRow: sparseArray);
                                    (hasChanges, parameterList) = statementTree.CreateUpdateValues(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        leftRow1,
                                        matchedRow,
                                        sqlColumnDefinitionCollection,
                                        doNotUpdateFieldsHashSet,
                                        doNotForCompareUpdateFieldsHashSet,
                                        false,
                                        statementTree.ignoreNullsOnValues);
                                }

                                // The before-update trigger may have removed every difference, in
                                // which case no write or after-trigger takes place.
                                if (hasChanges && parameterList.Count > 0)
                                {
                                    // Only one of the two write paths runs: the instead-of trigger
                                    // or the provider update.
                                    if (this.insteadOfUpdateOnRightProjection != null)
                                    {
                                        // Sized by the instead-of variable count and passed where
                                        // the other triggers get their variable row.
                                        var outputRow2 = statementTree.GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, insteadOfUpdateOnRightVariableCount);

                                        this.insteadOfUpdateOnRightProjection.Projection(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            sparseArrayPool,
                                            queryStatePerExecution,
                                            null,
                                            outputRow2,
                                            sqlColumnDefinitionCollection,
                                            matchedRow,
                                            leftRow1,
                                            sqlColumnDefinitionCollection2,
                                            sourceTriggerRow: sparseArray);

                                        // An instead-of trigger counts as exactly one affected
                                        // row, whatever it actually did.
                                        recordsAffected++;
                                    }
                                    else
                                    {
                                        // Wraps the values-source row with the source column
                                        // definitions, under the source provider's manager, for
                                        // the provider Update call.
                                        var resultSet = new ResultSet(
                                            owner,
                                            executionOptions,
                                            leftProvider2.Manager,
                                            "itgensql717",
                                            QueryTreeType.Select,
                                            new DatabaseColumnDefinitionCollection(owner, executionOptions, sqlColumnDefinitionCollection2),
                                            new List<ISparseArray> { sparseArray });

                                        // The new row is checked against the target definition
                                        // before the provider update, and only on this path, not
                                        // for instead-of triggers.
                                        CheckRow(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            statementTree.Manager,
                                            leftRow1,
                                            rightObjectDefinition,
                                            0,
                                            null,
                                            true,
                                            "update",
                                            null,
                                            "itgensse040");

                                        (status, recordsAffected) = rightProvider2.Update(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            onRight ? entityFieldsForRightTarget : entityFieldsForLeftTarget,
                                            filter,
                                            parameterList,
                                            resultSet);

                                        // A non-success status is turned into an exception. That
                                        // exception then goes through the failure registration
                                        // below.
                                        if (!status.IsSuccessState())
                                        {
                                            // Raised inside the try block, so a non-success status
                                            // can still be tolerated by RegisterFailure.
                                            throw new DraritixSqlException(
                                                owner,
                                                executionOptions,
                                                "itgensql252",
                                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql252_user_message"),
                                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql252_hint_par1").FormatSafe(rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
                                        }
                                    }

                                    // Not reached when the write throws, even if the failure is
                                    // later tolerated.
                                    if (this.afterUpdateOnRightProjection != null)
                                    {
                                        // Sized by the after-update variable count.
                                        var variableRow2 = statementTree.GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, afterUpdateOnRightVariableCount);

                                        this.afterUpdateOnRightProjection.Projection(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            sparseArrayPool,
                                            queryStatePerExecution,
                                            null,
                                            variableRow2,
                                            sqlColumnDefinitionCollection,
                                            matchedRow,
                                            leftRow1,
                                            sqlColumnDefinitionCollection2,
                                            sourceTriggerRow: sparseArray);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // RegisterFailure decides whether the error aborts the statement.
                                // If it does not, processing continues, and the trace and
                                // attempted count still run, with recordsAffected possibly still
                                // 0.
                                if (budgets.RegisterFailure(ReferenceEquals(rightProvider2, rightProvider) ? SyncOperation.UpdateRight : SyncOperation.UpdateLeft, e))
                                {
                                    // Rethrown unchanged, which skips the trace and the attempted
                                    // count below.
                                    throw;
                                }
                            }

                                // Tracing happens after the try block, so swallowed failures are
                                // traced as well.
                                if (trace)
                                {
                                    // Holds the primary key value or the comma-separated
                                    // identifying values, or an empty string when none were
                                    // appended.
                                    var idStr    = logValues.ToString();
                                    // Values are capped by the trace limits, and "-" stands in
                                    // when ToString returns null.
                                    var valStr   = parameterList.ToString(owner, executionOptions, true, false, false,
                                        TRACE_MAX_UPDATE_VALUES, TRACE_MAX_UPDATE_VALUE_LENGTH) ?? "-";
                                    // For a swallowed failure this reports the recordsAffected
                                    // reached so far, often 0.
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Change {changeNumber:N0}: updated {recordsAffected:N0} rows in '{tableName}' "
                                        + $"for identifying combination '{idStr}': {valStr}",
                                        "itgensse008", LoggingLevel.Debug,
                                        rowsProcessed: recordsAffected);
                                }

                                // Attempted updates are added even if the write failed and the
                                // failure was tolerated.
                                budgets.AddRowsUpdateAttempted(recordsAffected);
                            // An update never falls through to the insert branch.
                            return;
                        }
                    }
                }
                else if (allowInsert)
                {
                    // Counted before the limit check, so dropped rows still show up as rows to
                    // insert.
                    budgets.CountRowToInsert();

                    // The insert limit is checked against rows already attempted. If a limit is
                    // exceeded, the row is dropped, and an error is raised only when the limit has
                    // elapsed.
                    if (statementTree.CheckLimitsExceeded(owner, executionOptions,
                        statementTree.insertMaxRows, budgets.RowsInsertAttempted, budgets, out var insertLimitElapsed, out _))
                    {
                        // Raises only when the limit has elapsed; otherwise an exceeded limit just
                        // drops the row.
                        if (insertLimitElapsed)
                        {
                            throw new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgensse031",
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sse031_msg"));
                        }

                        // Dropped rows are not queued and not counted as attempted.
                        return;
                    }

                    ISparseArray rightRow;

                    if (allFieldsMatch
                        && excludedInsertFieldsHashSet == null)
                    {
                        // With all fields matching and nothing excluded, the left row itself is
                        // used as the insert row, without copying.
                        rightRow = leftRow;
                    }
                    else
                    {
                        // IN -> Out

                        rightRow = statementTree.CreateTargetRowFromSourceRow(
                            owner,
                            executionOptions,
                            sparseArrayPool,
                            leftRow,
                            matchingFieldsLeftToRightMinExcluded,
                            excludedInsertFieldsHashSet,
                            rightObjectDefinitionFields.Count);
                    }

                    // The original left row, passed as sourceTriggerRow to every insert trigger
                    // and stored in the queued tuple.
                    var sharedInputRow = leftRow;

                    // An empty pooled row with the target's length is passed to the insert
                    // triggers where updates pass the matched row.
                    var sparseArray = SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        0,
                        rightRow.Length,
                        sparseArrayPool);

                        // Only with an instead-of insert trigger are the claim, triggers and
                        // attempted count done here; otherwise the row is queued.
                        if (insteadOfInsertOnRightProjection != null)
                        {
                            // Row claiming for inserts happens here only for the instead-of path.
                            // Deferred inserts are not claimed at this point.
                            if (budgets.ClaimRows(DmlAction.Insert, 1, out bool rowsLimitAugmented) <= 0)
                            {
                                // Same pattern as for updates: a refused claim raises only when
                                // the limit was augmented.
                                if (rowsLimitAugmented)
                                {
                                    throw new DraritixSqlException(
                                        owner,
                                        executionOptions,
                                        "itgensse048",
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sse031_msg"));
                                }

                                // The refused row is neither run nor queued.
                                return;
                            }
                            // The before, instead-of and after insert triggers share one failure
                            // registration, so a failure in any of them skips the rest.
                            try
                            {
                                // Runs before the instead-of trigger and may change rightRow,
                                // which that trigger then receives.
                                if (beforeInsertOnRightProjection != null)
                                {
                                    var variableRow = statementTree.GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, beforeInsertOnRightVariableCount);

                                    beforeInsertOnRightProjection.Projection(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        sparseArrayPool,
                                        queryStatePerExecution,
                                        null,
                                        variableRow,
                                        rightObjectDefinitionFields,
                                        sparseArray,
                                        rightRow,
                                        leftObjectDefinitionFields,
                                        sourceTriggerRow: sharedInputRow);
                                }

                                // Sized by the instead-of insert variable count.
                                var outputRow = statementTree.GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, insteadOfInsertOnRightVariableCount);

                                // The empty pooled row is passed where updates pass the matched
                                // row, and rightRow is passed as the new row.
                                insteadOfInsertOnRightProjection.Projection(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    sparseArrayPool,
                                    queryStatePerExecution,
                                    null,
                                    outputRow,
                                    rightObjectDefinitionFields,
                                    sparseArray,
                                    rightRow,
                                    leftObjectDefinitionFields,
                                    sourceTriggerRow: sharedInputRow);

                                // Runs only if the instead-of trigger did not throw.
                                if (afterInsertOnRightProjection != null)
                                {
                                    var variableRow = statementTree.GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, afterInsertOnRightVariableCount);

                                    afterInsertOnRightProjection.Projection(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        sparseArrayPool,
                                        queryStatePerExecution,
                                        null,
                                        variableRow,
                                        rightObjectDefinitionFields,
                                        sparseArray,
                                        rightRow,
                                        leftObjectDefinitionFields,
                                        sourceTriggerRow: sharedInputRow);
                                }
                            }
                            catch (Exception e)
                            {
                                // Insert failures are registered as InsertRight and rethrown only
                                // when RegisterFailure says so.
                                if (budgets.RegisterFailure(SyncOperation.InsertRight, e))
                                {
                                    // Rethrown unchanged, which skips the attempted count.
                                    throw;
                                }
                            }

                            // One attempted insert is counted even when a failure was tolerated.
                            budgets.AddRowsInsertAttempted(1);
                        }
                        else
                        {
                            // The rows to insert are shared across parallel workers, so adding to
                            // the list is serialised. They are written later in batches.
                            lock (rowsToInsert)
                            {
                                // The empty row, target row and left row fill the Left, Right and
                                // Key slots of the tuple.
                                rowsToInsert.Add((sparseArray, rightRow, leftRow));
                            }
                        }

                        // Both insert paths end here, so a row never reaches both the instead-of
                        // path and the queue.
                        return;
                }
            }

            /// <summary>
            /// This adapts the parallel pool's callback signature. The worker context and control
            /// are not used.
            /// </summary>
            internal void ProcessLeftRowInWorker(ISparseArray leftRow, GlobalState unitOwner, ExecutionOptions unitExecutionOptions, SqlExecutionStep unitSqlExecutionStep, PSqlParallelWorkerContext workerContext, PSqlParallelUnitPoolControl control)
            {
                // Runs with the unit's own owner, options and step, so cancellation is checked
                // against the unit's token.
                ProcessLeftRow(leftRow, unitOwner, unitExecutionOptions, unitSqlExecutionStep);
            }
        }

        private sealed partial class RightBatchWorker
        {
            /// <summary>
            /// Same type as the LeftRowWorker budget, which holds the counts, claims and failure
            /// decisions.
            /// </summary>
            public SyncBudgets budgets;

            public ProjectionMeta beforeInsertOnRightProjection;

            public SynchronizeStatementTree statementTree;

            public SparseArrayPool sparseArrayPool;

            public ISparseArray pSqlVariableRow;

            public int beforeInsertOnRightVariableCount;

            public IQueryStatePerExecution queryStatePerExecution;

            public SqlColumnDefinitionCollection rightObjectDefinitionFields;

            public SqlColumnDefinitionCollection leftObjectDefinitionFields;

            /// <summary>
            /// A database column collection, unlike the SqlColumnDefinitionCollection fields above
            /// it.
            /// </summary>
            public DatabaseColumnDefinitionCollection rightFieldsForInsert;

            public bool hasChangedRightFieldsList;

            /// <summary>
            /// Keyed by int position, like the field maps in LeftRowWorker.
            /// </summary>
            public Dictionary<int, DatabaseColumn> rightFieldsForInsertMapping;

            public string rightFullQualifiedName;

            /// <summary>
            /// Nullable, so no value is kept apart from any numeric size.
            /// </summary>
            public long? maxBatchSizeRows;

            public IDataProvider rightProvider;

            public DynamicEntityFieldCollection entityFieldsForRightInsert;

            public string partitionCode;

            public int maxBatchRetryCount;

            public int retryBatchIntervalMs;

            public long retryMaxBatchAcceptableFailedRows;

            public bool dispatchRowsInParallel;

            /// <summary>
            /// Kept apart from the per-unit owner, options and step that ProcessLeftRowInWorker
            /// receives.
            /// </summary>
            public GlobalState orchestratorOwner;

            public ExecutionOptions orchestratorExecutionOptions;

            public SqlExecutionStep orchestratorSqlExecutionStep;

            public int effectiveParallelDegree;

            public ProjectionMeta afterInsertOnRightProjection;

            public int afterInsertOnRightVariableCount;
        }
    }
}
