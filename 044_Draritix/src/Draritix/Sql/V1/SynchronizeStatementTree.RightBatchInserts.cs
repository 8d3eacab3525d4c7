/*
 * Inserts one batch of synchronised rows into the right-hand target for RightBatchWorker. It first
 * claims rows from the shared insert budget, cutting the batch short when only part is granted. It
 * then runs the before-insert trigger projection per row, builds a ResultSet shaped to the insert
 * field list and validates it. The rows are written by isolated bulk insert, plain bulk insert, or
 * single-row inserts that may run in parallel. After-insert projections follow, the inserted count
 * is added to the budget, and a cut-short batch either throws or asks the pool to stop, while
 * failures go through budgets.RegisterFailure, which decides whether they rethrow.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Draritix.Sql.V1
{
   internal partial class SynchronizeStatementTree
   {
      private sealed partial class RightBatchWorker
      {
         /// <summary>
         /// Insert a batch of synchronised rows on the right side, within the remaining insert budget.
         /// </summary>
         internal void InsertBatchOnRight(
               List<(ISparseArray oldRow, ISparseArray newRow, ISparseArray sourceRow)> batch
             , GlobalState owner
             , ExecutionOptions executionOptions
             , SqlExecutionStep sqlExecutionStep
             , PSqlParallelUnitPoolControl control
             )
         {
            // Cancellation is checked before any budget is claimed, so a cancelled run takes no
            // rows from the budget.
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // The claim can be smaller than the batch: with 3 rows of budget left and a batch of
            // 10, claimedRows is 3, only the first 3 rows are inserted and isTruncated becomes
            // true.
            long claimedRows = budgets.ClaimRows(DmlAction.Insert, batch.Count, out bool budgetExhausted);

            // Nothing was granted: an exhausted budget is an error, otherwise the surrounding pool
            // (when there is one) is asked to stop and no row is touched.
            if (claimedRows <= 0)
            {
               if (budgetExhausted)
               {
                  throw new DraritixSqlException(owner, executionOptions, "itgensse026", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sse026_msg"));
               }

               control?.RequestStop();
               return;
            }

            List<(ISparseArray oldRow, ISparseArray newRow, ISparseArray sourceRow)> rowsToInsert;
            bool isTruncated;

            if (claimedRows < batch.Count)
            {
               // The cast cannot overflow because claimedRows is below batch.Count, which is an
               // int.
               rowsToInsert = batch.Take((int)claimedRows).ToList();
               isTruncated = true;
            }
            else
            {
               // The full grant reuses the caller's list without copying it.
               rowsToInsert = batch;
               isTruncated = false;
            }

            // Before-insert triggers run for every row to be inserted before any write happens,
            // each with its own variable row from GetVariableRowForTrigger.
            if (beforeInsertOnRightProjection != null)
            {
               foreach (var (oldRow, newRow, sourceRow) in rowsToInsert)
               {
                  ISparseArray variableRow = statementTree.GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, beforeInsertOnRightVariableCount);

                  beforeInsertOnRightProjection.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, null, variableRow, rightObjectDefinitionFields, oldRow, newRow, leftObjectDefinitionFields, sourceRow);
               }
            }

            // The ResultSet is sized to the number of insert fields, which may be fewer than the
            // fields in the synchronised rows.
            ResultSet inputResultSet = new ResultSet(owner, executionOptions, statementTree.Manager, "itgensql718", QUERY_TREE_TYPE, rightFieldsForInsert.Count, 0L);
            inputResultSet.Fields = rightFieldsForInsert;

            // When the insert field list differs from the row layout, each used position is looked
            // up in rightFieldsForInsertMapping; a value at position 5 mapped to a column with
            // Position 2 lands at index 2, and positions without a mapping are dropped.
            if (hasChangedRightFieldsList)
            {
               //
               // Move the values to the positions of the fields that are actually inserted.
               //
               List<ISparseArray> mappedRows = new(rowsToInsert.Count);

               foreach (ISparseArray newRow in rowsToInsert.Select(b => b.newRow))
               {
                  // The mapped row comes from the sparse array pool, with room for the source
                  // row's used values and a width equal to the insert field count.
                  ISparseArray mappedRow = SparseArray.CreateWithPooling(owner, executionOptions, newRow.UsedIndexesCount, rightFieldsForInsert.Count, sparseArrayPool);

                  foreach (int position in newRow.GetUsedPositions())
                  {
                     if (rightFieldsForInsertMapping.TryGetValue(position, out var column))
                     {
                        mappedRow[column.Position] = newRow[position];
                     }
                  }

                  mappedRows.Add(mappedRow);
               }

               inputResultSet.Data = mappedRows;
            }
            else
            {
               inputResultSet.Data = rowsToInsert.Select(b => b.newRow).ToList();
            }

            // changeNumber is set by ShouldTraceChange even when no trace line is written, and is
            // passed on to the isolated bulk insert.
            if (budgets.ShouldTraceChange(inputResultSet.Data.Count, out long changeNumber))
            {
               DraritixTrace.WriteLine(
                     owner
                   , executionOptions
                   , $"Change {changeNumber:N0}: insert {inputResultSet.Data.Count:N0} rows in '{rightFullQualifiedName}'."
                   , "itgensse013"
                   , LoggingLevel.Debug
                   , null
                   , null
                   , null
                   , inputResultSet.Data.Count);
            }

            (ActionResultStatus status, InsertResponse response) result = (default, new InsertResponse(null, 0L, null));

            try
            {
               // Rows are checked against the insert fields before writing; when RegisterFailure
               // absorbs a check failure, the insert below still goes ahead.
               SqlUtility.CheckRows(owner, executionOptions, sqlExecutionStep, statementTree.Manager, inputResultSet, rightFieldsForInsert, null, true, "insert", rightFullQualifiedName, "itgensse039", SqlUtility.Rst004Mode.Error, true, false, false, true);
            }
            catch (Exception ex)
            {
               if (budgets.RegisterFailure(SyncOperation.InsertRight, ex))
               {
                  throw;
               }
            }

            // The isolated bulk path is chosen only for batches larger than one row when the error
            // budget allows continuing; it receives budgets and the operation kind so it can
            // account failures itself.
            if (maxBatchSizeRows > 1 && budgets.ErrorBudget.ContinueOnErrors)
            {
               result = statementTree.InsertBulkIsolated(owner, executionOptions, sqlExecutionStep, rightProvider, entityFieldsForRightInsert, inputResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows, budgets, SyncOperation.InsertRight, changeNumber);
            }
            else if (maxBatchSizeRows > 1)
            {
               try
               {
                  result = ((IDmlProvider)rightProvider).InsertBulk(owner, executionOptions, sqlExecutionStep, entityFieldsForRightInsert, inputResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows);

                  // A non-success status is turned into an exception so it is handled by
                  // RegisterFailure like any other failure.
                  if (!result.status.IsSuccessState())
                  {
                     throw new DraritixSqlException(owner, executionOptions, "itgensql251", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql251_user_message"));
                  }
               }
               catch (Exception ex)
               {
                  if (budgets.RegisterFailure(SyncOperation.InsertRight, ex))
                  {
                     throw;
                  }
               }
            }
            else
            {
               // Counts rows written by the single-row path; InsertRow can run on several pool
               // threads, so it is incremented with Interlocked.
               long rowsInsertedInBatch = 0L;

               void InsertRow(ISparseArray insertRow, GlobalState rowOwner, ExecutionOptions rowExecutionOptions, SqlExecutionStep rowSqlExecutionStep)
               {
                  rowExecutionOptions.CancellationToken.ThrowIfCancellationRequested();

                  try
                  {
                     // Parameters are built only from the row's used positions, so columns that
                     // were never set are left out of the insert.
                     IEnumerable<Parameter> rowParameters = insertRow.GetUsedPositions().Select(idx => new Parameter(rowOwner, rowExecutionOptions, inputResultSet.Fields[idx].Name, inputResultSet.Fields[idx].DotnetDataType, insertRow[idx], false, null, false));

                     ParameterList parameterList = new ParameterList(rowOwner, rowExecutionOptions, rowParameters);

                     // Item1 of the provider result is the status; the affected count is not read
                     // here.
                     if (!((IDmlProvider)rightProvider).InsertReturnAffectedCount(rowOwner, rowExecutionOptions, rowSqlExecutionStep, entityFieldsForRightInsert, parameterList, partitionCode, null, null).Item1.IsSuccessState())
                     {
                        throw new DraritixSqlException(rowOwner, rowExecutionOptions, "itgensql588", Helpers.Translations.GetTranslationOfKey(rowOwner, rowExecutionOptions, "fenladex_sql_sql251_user_message"));
                     }

                     Interlocked.Increment(ref rowsInsertedInBatch);
                  }
                  catch (Exception ex)
                  {
                     if (budgets.RegisterFailure(SyncOperation.InsertRight, ex))
                     {
                        throw;
                     }
                  }
               }

               // Rows are dispatched in parallel only when dispatch is enabled and no unit pool
               // control was passed in; otherwise they are inserted one after another.
               if (dispatchRowsInParallel && control == null)
               {
                  using (IEnumerator<ISparseArray> insertRowEnumerator = inputResultSet.Data.GetEnumerator())
                  {
                     PSqlParallelSpec spec = new PSqlParallelSpec(statementTree.Manager, null, false, "synchronize insert into '" + rightFullQualifiedName + "'");

                     // The pool runs under the orchestrator's owner, options and step; the
                     // supplier returns null once the enumerator is exhausted, which ends the
                     // supply, and each unit is labelled with a one-based ordinal.
                     PSqlParallel.RunUnitPool<ISparseArray>(
                           orchestratorOwner
                         , orchestratorExecutionOptions
                         , orchestratorSqlExecutionStep
                         , spec
                         , effectiveParallelDegree
                         , () => insertRowEnumerator.MoveNext() ? insertRowEnumerator.Current : null
                         , (insertRow, unitOwner, unitExecutionOptions, unitSqlExecutionStep, workerContext, rowControl) => InsertRow(insertRow, unitOwner, unitExecutionOptions, unitSqlExecutionStep)
                         , (insertRow, ordinal) => $"insert row #{ordinal + 1L:N0}");
                  }
               }
               else
               {
                  foreach (ISparseArray insertRow in inputResultSet.Data)
                  {
                     InsertRow(insertRow, owner, executionOptions, sqlExecutionStep);
                  }
               }

               // The response is replaced only when at least one row was inserted, so a batch
               // where every row failed keeps a response with zero inserted rows.
               if (rowsInsertedInBatch > 0L)
               {
                  result.response = new InsertResponse(null, rowsInsertedInBatch, null);
               }
            }

            try
            {
               // After-insert triggers run over all rows chosen for insertion, including single
               // rows whose failure RegisterFailure absorbed.
               if (afterInsertOnRightProjection != null)
               {
                  foreach (var (oldRow, newRow, sourceRow) in rowsToInsert)
                  {
                     ISparseArray variableRow = statementTree.GetVariableRowForTrigger(owner, executionOptions, sparseArrayPool, pSqlVariableRow, afterInsertOnRightVariableCount);

                     afterInsertOnRightProjection.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, null, variableRow, rightObjectDefinitionFields, oldRow, newRow, leftObjectDefinitionFields, sourceRow);
                  }
               }
            }
            catch (Exception ex)
            {
               if (budgets.RegisterFailure(SyncOperation.InsertRight, ex))
               {
                  throw;
               }
            }

            // The count comes from whichever write path ran: the provider's bulk response or the
            // single-row counter.
            budgets.AddRowsInsertAttempted(result.response.RowsInserted);

            // A cut-short batch means the insert limit was reached; the second item of
            // insertMaxRows decides between raising an error and stopping the pool quietly.
            if (isTruncated)
            {
               if (statementTree.insertMaxRows.Item2)
               {
                  throw new DraritixSqlException(owner, executionOptions, "itgensse032", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sse032_msg"));
               }

               control?.RequestStop();
               return;
            }
         }

         /// <summary>
         /// Adapter with the signature of a pool worker callback; it forwards the unit's owner,
         /// options, step and control to InsertBatchOnRight.
         /// </summary>
         internal void InsertBatchOnRightInWorker(
               List<(ISparseArray oldRow, ISparseArray newRow, ISparseArray sourceRow)> batch
             , GlobalState unitOwner
             , ExecutionOptions unitExecutionOptions
             , SqlExecutionStep unitSqlExecutionStep
             , PSqlParallelWorkerContext workerContext
             , PSqlParallelUnitPoolControl control
             )
         {
            InsertBatchOnRight(batch, unitOwner, unitExecutionOptions, unitSqlExecutionStep, control);
         }
      }
   }
}
