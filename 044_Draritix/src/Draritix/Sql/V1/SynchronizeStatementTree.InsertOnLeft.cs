/*
 * Inserts the right-side rows that found no match into the left side of a synchronize, and
 * compares rows field by field to build update values. InsertOnLeft first trims the pending rows
 * to a batch size. With an instead-of trigger it runs the triggers row by row. Otherwise it builds
 * insert rows, splits them into chunks and, per chunk, fires before-insert triggers, inserts in
 * bulk or row by row, fires after-insert triggers and adds the inserted count to the shared
 * SyncBudgets. Every failure goes to the budget, which decides whether to rethrow;
 * GetVariableRowForTrigger gives each trigger call its own variable row.
 */
using System.Collections.Concurrent;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Sql.V1.PSqlParallel;

namespace Draritix.Sql.V1;

partial class SynchronizeStatementTree
{
        /// <summary>
        /// Insert the rows on the left which didn't match with the right.
        /// </summary>
        /// <param name="owner">Owner of the execution context.</param>
        /// <param name="executionOptions">Contextual execution options.</param>
        /// <param name="sqlExecutionStep">Scope for which the data source will be retrieved.</param>
        /// <param name="queryStatePerExecution">Global state for executions.</param>
        /// <param name="sparseArrayPool">Buffers for classes with sparse data.</param>
        /// <param name="effectiveParallelDegree">Effective parallelism actually applied for this synchronize.</param>
        /// <param name="leftProvider">Provider for insert operations on the left table.</param>
        /// <param name="leftObjectDefinition">Representation for target.</param>
        /// <param name="rightObjectDefinition">Representation for the source.</param>
        /// <param name="maxBatchSizeRows">When supplied, inserts will be chunked with this many rows per insert operation. Having more rows may not always result into better performance.</param>
        /// <param name="allFieldsMatch">Flag indicating that every predicate on the right in the synchronization ON clause has a counterpart in the constraint list.</param>
        /// <param name="matchingFieldsToLeft">Fields named as in the right which have a match to the left, assumes not null.</param>
        /// <param name="excludedInsertFieldsHashSet">Hash set with names of the columns not to be copied to the left.</param>
        /// <param name="rightRowsNotInLeft">Source rows which are not in the target.</param>
        /// <param name="budgets">Synchronize execution budgets.</param>
        /// <param name="beforeInsertOnLeftProjection">Trigger at the start of the block.</param>
        /// <param name="insteadOfInsertOnLeftProjection">Trigger at the start of the block.</param>
        /// <param name="afterInsertOnLeftProjection">Trigger at the end of the block.</param>
        /// <param name="pSqlVariableRow">Runtime variables of the currently running block; null if there aren't any yet.</param>
        /// <param name="beforeInsertOnLeftVariableCount">Size of the extra sparse array for trigger execution.</param>
        /// <param name="insteadOfInsertOnLeftVariableCount">Size of the extra sparse array for trigger execution.</param>
        /// <param name="afterInsertOnLeftVariableCount">Size of the extra sparse array for trigger execution.</param>
        /// <param name="maxBatchRetryCount">Count of retries on timeout or insert batch failure.</param>
        /// <param name="retryBatchIntervalMs">Delay between each retry.</param>
        /// <param name="retryMaxBatchAcceptableFailedRows">If this nuber of rows fails to insert then fallback to insert row-by-row.</param>
        void InsertOnLeft(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IQueryStatePerExecution queryStatePerExecution
            , SparseArrayPool sparseArrayPool
            , int effectiveParallelDegree
            , IDataProvider leftProvider
            , ObjectDefinition leftObjectDefinition
            , ObjectDefinition rightObjectDefinition
            , long? maxBatchSizeRows
            , bool allFieldsMatch
            , Dictionary<int, (DatabaseColumn SourceColumn, DatabaseColumn TargetColumn, Func<
                object?,
                object?>?
                CastFunction, int PositionInSource
            )> matchingFieldsToLeft
            , HashSet<string>? excludedInsertFieldsHashSet
            , SyncMatch[] rightRowsNotInLeft
            , SyncBudgets budgets
            , ProjectionMeta? beforeInsertOnLeftProjection
            , ProjectionMeta? insteadOfInsertOnLeftProjection
            , ProjectionMeta? afterInsertOnLeftProjection
            , ISparseArray? pSqlVariableRow
            , int beforeInsertOnLeftVariableCount
            , int insteadOfInsertOnLeftVariableCount
            , int afterInsertOnLeftVariableCount
            , int maxBatchRetryCount
            , int retryBatchIntervalMs
            , long retryMaxBatchAcceptableFailedRows
            )
        {
          // No partition is chosen here, so every InsertBulk, InsertBulkIsolated and
          // InsertOneRowOnLeft call below receives a null partition code.
          var partitionCode                 = (string?)null;

          // Column definitions of the left (target) object, resolved for this execution step;
          // triggers receive them, and their count sizes the target rows built per match on the
          // instead-of path.
          var leftColumnDefinitionCollection=
            new SqlColumnDefinitionCollection(
                owner
                , executionOptions
                , leftObjectDefinition.GetFields(
                    owner
                    , executionOptions
                    , sqlExecutionStep));

          // Column definitions of the right (source) object; they are handed to the triggers
          // alongside the left ones so trigger expressions can resolve columns on both sides.
          var rightColumnDefinitionCollection =
            new SqlColumnDefinitionCollection(
                owner
                , executionOptions
                , rightObjectDefinition.GetFields(
                    owner
                    , executionOptions
                    , sqlExecutionStep));

          // Only matched columns whose target name is not in the exclusion set are inserted; a
          // null set means nothing is excluded. Each target column is cloned with
          // PositionInSource, so the insert reads each value from the position it has in the
          // source row.
          var columnDefinitionsToInsert=
            new DatabaseColumnDefinitionCollection(
                owner
                , executionOptions
                , matchingFieldsToLeft
                    .Where(
                        t =>
                        (excludedInsertFieldsHashSet == null || // Can be in HashSet but empty, so no exclusions.
                        !excludedInsertFieldsHashSet.Contains(t.Value.TargetColumn.Name))) // Not excluded when exclusion list.
                    .Select(
                        t =>
                        t.Value.TargetColumn.Clone(
                            owner
                            , executionOptions
                            , t.Value.PositionInSource
                            , t.Value.TargetColumn.SourceAlias
                            , t.Value.TargetColumn.Name)));


          // Starts as all unmatched rows and is cut down below when a positive batch cap applies.
          var partialBatchRowsNotInLeft = rightRowsNotInLeft;

          // The cap can be null, zero or positive, and only a positive value trims the rows. For
          // example, a cap of 500 with 1,200 pending rows keeps the first 500 and sets
          // shouldRestartBudget; a null or zero cap keeps all 1,200.
          var initialMaximumBatchSize =
            GetInsertBatchSize(
                    owner
                    , executionOptions
                    , maxBatchSizeRows
                    , insertMaxRows
                    , budgets.RowsInsertAttempted
                    , budgets);

          // True when a positive batch cap is smaller than the pending row count. It is also set further
          // down when a chunk is cut to the remaining row budget. With failOnMaximumInsertedRows
          // set, it makes the method throw itgensse036 after all inserts have run.
          var shouldRestartBudget =
            initialMaximumBatchSize
                    is { } iMaxBatchSize &&
                iMaxBatchSize > 0 &&
                iMaxBatchSize < partialBatchRowsNotInLeft.Length;

          // The cast to int assumes the cap fits in an int; Take keeps the rows in their original
          // order.
          if (initialMaximumBatchSize
                    is { } maximalBatchSize &&
                maximalBatchSize > 0)
          {
            partialBatchRowsNotInLeft =
                partialBatchRowsNotInLeft.Take((int)maximalBatchSize).ToArray();
          }

          // With an instead-of-insert trigger, the provider is never called on this branch. For
          // each row the before, instead-of and after triggers run in that order and stand in for
          // the insert.
          if (insteadOfInsertOnLeftProjection != null)
          {
            foreach (var match in partialBatchRowsNotInLeft)
            {
              // Cancellation is checked once per row, so a long trigger run can be stopped between
              // rows.
              executionOptions.CancellationToken.ThrowIfCancellationRequested();

              // Builds a row shaped like the left table from the unmatched source row, leaving
              // excluded columns out; triggers see it as the intersection row.
              var sourceRow =
                CreateTargetRowFromSourceRow(
                  owner
                  , executionOptions
                  , sparseArrayPool
                  , match.Row!
                  , matchingFieldsToLeft
                  , excludedInsertFieldsHashSet
                  , leftColumnDefinitionCollection.Count
                );

              // An empty pooled row as wide as the target row stands in for the old target values,
              // since a row being inserted has none.
              var oldTargetRow =
                SparseArray.CreateWithPooling(
                  owner
                  , executionOptions
                  , 0
                  , sourceRow.Length
                  , sparseArrayPool);

              // A pooled copy made from the original source row, passed to the triggers as the
              // source row.
              var newSourceRow =
                SparseArray.CreateWithPooling(
                  owner
                  , executionOptions
                  , match.Row!
                  , sparseArrayPool
                );

              // A failure in any of the three triggers for this row ends the remaining triggers
              // for that row only. It is rethrown only when the budget says so; otherwise the loop
              // moves on to the next row.
              try
              {
                // The before trigger is optional; the instead-of trigger always runs here because
                // this branch requires it.
                if (beforeInsertOnLeftProjection != null)
                {
                  var sqlVariableRow =
                    GetVariableRowForTrigger(
                        owner
                        , executionOptions
                        , sparseArrayPool
                        , pSqlVariableRow
                        , beforeInsertOnLeftVariableCount);

                  beforeInsertOnLeftProjection.Projection(
                      owner
                      , executionOptions
                      , sqlExecutionStep
                      , sparseArrayPool
                      , queryStatePerExecution
                      , null               // groupRow
                      , sqlVariableRow     // variableRow
                      , rightColumnDefinitionCollection // sourceObjectDefinition
                      , oldTargetRow       // targetRow
                      , sourceRow          // intersectionRow
                      , leftColumnDefinitionCollection       // joinObjectDefinition
                      , newSourceRow       // sourceRow
                      );
                }

                {
                  // Each trigger call gets a fresh variable row, so variables set by one trigger
                  // are not visible to the next.
                  var sqlVariableRow =
                    GetVariableRowForTrigger(
                        owner
                        , executionOptions
                        , sparseArrayPool
                        , pSqlVariableRow
                        , insteadOfInsertOnLeftVariableCount);

                  insteadOfInsertOnLeftProjection.Projection(
                      owner
                      , executionOptions
                      , sqlExecutionStep
                      , sparseArrayPool
                      , queryStatePerExecution
                      , null                // groupRow
                      , sqlVariableRow      // variableRow
                      , rightColumnDefinitionCollection  // sourceObjectDefinition
                      , oldTargetRow        // targetRow
                      , sourceRow           // intersectionRow
                      , leftColumnDefinitionCollection        // joinObjectDefinition
                      , newSourceRow        // sourceRow
                      );

                  // The after trigger receives the same unchanged old target row, so it does not
                  // see any values the instead-of trigger may have written.
                  if (afterInsertOnLeftProjection != null)
                  {
                    var sqlAfterInsertVariableRow =
                      GetVariableRowForTrigger(
                          owner
                          , executionOptions
                          , sparseArrayPool
                          , pSqlVariableRow
                          , afterInsertOnLeftVariableCount);

                    // Probably too much effort to really update the target.
                    afterInsertOnLeftProjection.Projection(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , sparseArrayPool
                        , queryStatePerExecution
                        , null                      // groupRow
                        , sqlAfterInsertVariableRow // variableRow
                        , rightColumnDefinitionCollection // sourceObjectDefinition
                        , oldTargetRow              // targetRow
                        , sourceRow                 // intersectionRow
                        , leftColumnDefinitionCollection // joinObjectDefinition
                        , newSourceRow              // sourceRow
                        );
                  }
                }
              }
              catch (Exception e)
              {
                // RegisterFailure records the error against the insert-left budget and returns
                // true when the failure must stop the synchronize.
                if (budgets.RegisterFailure(SyncOperation.InsertLeft, e))
                {
                  throw;
                }
              }

            // One attempt is counted per row whether its triggers succeeded or not, so later
            // budget checks see failed rows as attempted.
            budgets.AddRowsInsertAttempted(1);
          }
          }
          else
          {
            // A single empty pooled row is shared by every insert tuple as the old target row,
            // because inserted rows have no previous values.
            ISparseArray oldRow =
              SparseArray.CreateWithPooling(
                owner
                , executionOptions
                , 0
                , matchingFieldsToLeft.Count
                , sparseArrayPool
                , []);

            // Each tuple is (old row, row to insert, original source row). When every ON predicate
            // has a counterpart and there is no exclusion set, the source row is used unchanged as
            // both the insert row and the source row. Otherwise a target-shaped row is built per
            // match. In the unchanged case both positions refer to the same array, so the string
            // cleaning below also shows up in the source row.
            var insertRows =
              allFieldsMatch && excludedInsertFieldsHashSet is null
                ? partialBatchRowsNotInLeft
                    .Select(match => (oldRow
                        , (ISparseArray)match.Row!
                        , (ISparseArray)match.Row!)
                    ).ToList()
                    : partialBatchRowsNotInLeft
                        .Select(match => (ISparseArray)match.Row!)
                        .Select(row =>
                            (oldRow
                            , CreateTargetRowFromSourceRow(
                                  owner
                                  , executionOptions
                                  , sparseArrayPool
                                  , row
                                  , matchingFieldsToLeft
                                  , excludedInsertFieldsHashSet
                                  , matchingFieldsToLeft.Count
                                )
                            , row)).ToList();

            // The left-hand definition must support insert. This is checked before any
            // before-insert trigger runs or any row is sent.
            if (!leftObjectDefinition.CanInsert)
            {
              // The label of operations the object does support is placed in the error text next
              // to its qualified name.
              var message =
                leftObjectDefinition.GetSupportedOperationsLabel(
                  owner
                  , executionOptions);

              throw new DraritixSqlException(
                owner
                , executionOptions
                , "itgensql340"
                , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(
                                owner
                                , executionOptions
                                , "fenladex_sql_sql340_user_message_par2")
                              , leftObjectDefinition.GetFullQualifiedName(
                                  owner
                                  , executionOptions
                                  , sqlExecutionStep)
                              , message)
                , Helpers.Translations.GetTranslationOfKey(
                                owner
                                , executionOptions
                                , "fenladex_sql_sql340_hint"));
            }

            // The batch size is asked for again and the rows are grouped by it with GroupPer. When
            // it is null, all rows go out as one chunk.
            var insertChunks =
              GetInsertBatchSize(
                    owner
                    , executionOptions
                    , maxBatchSizeRows
                    , insertMaxRows
                    , budgets.RowsInsertAttempted
                    , budgets)
                    is { } iMaximumBatchSize
                ? insertRows.GroupPer(owner, executionOptions, (int)iMaximumBatchSize).Select(
                    g => g.ToList())
                : new[] { insertRows };

            // Field metadata for the left object, built once and shared by every bulk and
            // single-row insert in the loop.
            var entityFieldsForLeftInsert =
              new DynamicEntityFieldCollection(
                owner
                , executionOptions
                , sqlExecutionStep
                , leftObjectDefinition);

            // Each chunk is checked against the row limit, run through its triggers and inserted
            // before the next chunk starts.
            foreach (var insertChunk in insertChunks)
            {
              executionOptions.CancellationToken.ThrowIfCancellationRequested();

              // Asks whether the insert row limit is already reached, given the rows attempted so
              // far. It also returns whether reaching the limit is fatal and how many rows may
              // still be inserted.
              if (CheckLimitsExceeded(
                    owner
                    , executionOptions
                    , insertMaxRows
                    , budgets.RowsInsertAttempted
                    , budgets
                    , out var isFailOnMaxRows
                    , out var remainingRowBatchBudget
                ))
              {
                // A fatal limit raises itgensse027; otherwise the loop stops quietly and the
                // remaining chunks are left uninserted.
                if (isFailOnMaxRows)
                {
                  throw new DraritixSqlException(
                    owner
                    , executionOptions
                    , "itgensse027"
                    , Helpers.Translations.GetTranslationOfKey(
                      owner
                      , executionOptions
                      , "fenladex_sse027_msg"));
                }

                break;
              }

              var chunkRows = insertChunk;

              // A remaining budget smaller than the chunk trims the chunk. For example, with 50
              // rows left and a 200-row chunk, only the first 50 are inserted and the truncation
              // is recorded for the check at the end.
              if (remainingRowBatchBudget is { } notNullRemainingRowBudget &&
                  notNullRemainingRowBudget < insertChunk.Count)
              {
                chunkRows = insertChunk.Take((int)notNullRemainingRowBudget).ToList();
                shouldRestartBudget = true;
              }

              // On this branch before triggers run for the whole chunk before any row in it is
              // inserted, and a failure here is not routed to the budget.
              if (beforeInsertOnLeftProjection != null)
              {
                foreach (var (oldTargetRow, sourceRow, newSourceRow) in chunkRows)
                {
                  var sqlVariableRow =
                    GetVariableRowForTrigger(
                        owner
                        , executionOptions
                        , sparseArrayPool
                        , pSqlVariableRow
                        , beforeInsertOnLeftVariableCount);

                  // Unlike the instead-of branch, the left definitions are passed as the source
                  // object and the right ones as the join object here.
                  beforeInsertOnLeftProjection.Projection(
                      owner
                      , executionOptions
                      , sqlExecutionStep
                      , sparseArrayPool
                      , queryStatePerExecution
                      , null              // groupRow
                      , sqlVariableRow    // variableRow
                      , leftColumnDefinitionCollection  // sourceObjectDefinition
                      , oldTargetRow      // targetRow
                      , sourceRow         // intersectionRow
                      , rightColumnDefinitionCollection      // joinObjectDefinition
                      , newSourceRow);
                }
              }

              // A result set sized to the left column count and the matched field count carries
              // the chunk to the provider.
              var inputResultSet =
                new ResultSet(
                    owner
                    , executionOptions
                    , Manager
                    , "itgensql719"
                    , QUERY_TREE_TYPE
                    , leftColumnDefinitionCollection.Count
                    , matchingFieldsToLeft.Count);

              // The fields are the filtered, repositioned target columns built at the start, so
              // the insert reads each value by its source position.
              inputResultSet.Fields = columnDefinitionsToInsert;

              // Only the insert row (Item2) of each tuple is sent. Its string values are cleaned
              // in place, so the after triggers later see the cleaned values.
              inputResultSet.Data = chunkRows
                    .Select(
                        b =>
                        {
                          var row =
                            b.Item2;

                          // The used positions are copied to an array first, so the loop does not
                          // enumerate the row while writing to it.
                          foreach (var i in row.GetUsedPositions().ToArray())
                          {
                            // Only string values are rewritten; other types and empty positions
                            // are left as they are.
                            if (row[i] is string textValue)
                            {
                              row[i] =
                                textValue.CleanStringAsSqlValue(
                                    owner
                                    , executionOptions);
                            }
                          }

                          return row;
                        })
                    .ToList();

              // Logs the chunk size at debug level before validation and insert.
              DraritixTrace.WriteLine(
                  owner
                  , executionOptions
                  , $"Insert {inputResultSet.Data.Count:N0} rows in '{leftObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'."
                  , "itgensse016"
                  , LoggingLevel.Debug
                  , null
                  , null
                  , null
                  , inputResultSet.Data.Count);

              ActionResultStatus pResultInsert;

              InsertResponse? response =
                null;

              // The rows are validated against the left object before inserting. If the budget
              // absorbs a validation failure, the code still goes on to insert the same rows.
              try
              {
                SqlUtility.CheckRows(
                  owner
                  , executionOptions
                  , sqlExecutionStep
                  , Manager
                  , inputResultSet
                  , inputResultSet.Fields
                  , leftObjectDefinition
                  , true
                  , "insert"
                  , null
                  , "itgensse041"
                  , SqlUtility.Rst004Mode.Raise
                  , true
                  , false
                  , false
                  , true);
              }
              catch (Exception e)
              {
                if (budgets.RegisterFailure(SyncOperation.InsertLeft, e))
                {
                  throw;
                }
              }

              // A null or 1-or-less maxBatchSizeRows fails this comparison and leads to row-by-row
              // inserts. Once the error budget is marked failed, bulk chunks go through
              // InsertBulkIsolated instead of the provider's InsertBulk.
              if (maxBatchSizeRows > 1 &&
                  budgets.ErrorBudget.IsFailed)
              {
                (pResultInsert, response) =
                  InsertBulkIsolated(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , leftProvider
                    , entityFieldsForLeftInsert
                    , inputResultSet
                    , maxBatchSizeRows
                    , partitionCode
                    , maxBatchRetryCount
                    , retryBatchIntervalMs
                    , retryMaxBatchAcceptableFailedRows
                    , budgets
                    , SyncOperation.InsertLeft
                    , 1);
              }
              else
              {
                (pResultInsert, response) =
                  (ActionResultStatus.Successful, new InsertResponse(null, 0, null));

                // The tuple assigned just above is the default result: success with zero rows. It
                // remains when a bulk failure is absorbed by the budget or when no row is inserted
                // one by one.
                if (maxBatchSizeRows > 1)
                {
                  try
                  {
                    (pResultInsert, response) =
                      leftProvider.InsertBulk(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , entityFieldsForLeftInsert
                        , inputResultSet
                        , maxBatchSizeRows
                        , partitionCode
                        , maxBatchRetryCount
                        , retryBatchIntervalMs
                        , retryMaxBatchAcceptableFailedRows);

                    // A non-success status from the provider is turned into itgensql257, so it
                    // flows through the same budget decision as a thrown error.
                    if (!pResultInsert.IsSuccessState())
                    {
                      throw new DraritixSqlException(
                        owner
                        , executionOptions
                        , "itgensql257"
                        , Helpers.Translations.GetTranslationOfKey(
                            owner
                            , executionOptions
                            , "fenladex_sql_sql257_user_message"));
                    }
                  }
                  catch (Exception e)
                  {
                    // When the budget absorbs a bulk failure, the assignment inside the try never
                    // happened, so response keeps the zero-row default.
                    if (budgets.RegisterFailure(SyncOperation.InsertLeft, e))
                    {
                      throw;
                    }
                  }
                }
                else
                {
                  // Counts the rows inserted one at a time in this chunk; it is the only figure
                  // reported for the row-by-row path.
                  var rowsInsertedInBatch = 0L;

                  // With more than one degree of parallelism, single-row inserts run on a unit
                  // pool; otherwise they run in order on this thread.
                  if (effectiveParallelDegree > 1)
                  {
                    // The pool pulls work from this single enumerator through the producer
                    // delegate below, and the enumerator is disposed when the chunk ends.
                    using var insertRowEnumerator =
                      inputResultSet.Data.GetEnumerator();

                    var parallelSpec =
                      new PSqlParallelSpec(
                          Manager
                          , null
                          , false
                          , "the row-by-row inserts on the left of the synchronize");

                    // RunUnitPool takes a producer, a per-row worker and a labeller that gives
                    // each row a 1-based description such as "row #3 to insert on the left".
                    RunUnitPool(
                      owner
                      , executionOptions
                      , sqlExecutionStep
                      , parallelSpec
                      , effectiveParallelDegree
                      , () =>
                      {
                        // Returning null tells the pool the chunk has no more rows.
                        if (!insertRowEnumerator.MoveNext())
                        {
                          return null;
                        }

                        return insertRowEnumerator.Current;
                      }
                      , (
                          insertRow
                          , unitOwner
                          , unitExecutionOptions
                          , unitSqlExecutionStep
                          , workerContext
                          , rowControl) =>
                      {
                        // Workers add their counts concurrently, so the shared counter is updated
                        // atomically; each worker uses its own unit owner, options and step.
                        Interlocked.Add(
                          ref rowsInsertedInBatch,
                          InsertOneRowOnLeft(
                              unitOwner
                              , unitExecutionOptions
                              , unitSqlExecutionStep
                              , leftProvider
                              , entityFieldsForLeftInsert
                              , inputResultSet
                              , insertRow
                              , partitionCode
                              , budgets
                              )
                        );
                      }
                      , (
                          insertRow
                          , ordinal) =>
                        $"row #{ordinal + 1:N0} to insert on the left");
                  }
                  else
                  {
                    // Sequential path: the counts returned by InsertOneRowOnLeft are summed in row
                    // order.
                    foreach (var insertRow in inputResultSet.Data)
                    {
                      rowsInsertedInBatch +=
                        InsertOneRowOnLeft(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , leftProvider
                            , entityFieldsForLeftInsert
                            , inputResultSet
                            , insertRow
                            , partitionCode
                            , budgets
                            );
                    }
                  }

                  // A zero total leaves the zero-row default response in place.
                  if (rowsInsertedInBatch > 0)
                  {
                    response =
                      new InsertResponse(
                          null
                          , rowsInsertedInBatch
                          , null);
                  }
                }
              }

              // After triggers run for every row of the chunk, including rows whose insert may
              // have failed. The first failing trigger ends the after triggers for the rest of the
              // chunk.
              try
              {
                if (afterInsertOnLeftProjection != null)
                {
                  foreach (var (oldTargetRow, rightRow, sourceRow) in chunkRows)
                  {
                    var sqlVariableRow =
                      GetVariableRowForTrigger(
                          owner
                          , executionOptions
                          , sparseArrayPool
                          , pSqlVariableRow
                          , afterInsertOnLeftVariableCount);

                    afterInsertOnLeftProjection.Projection(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , sparseArrayPool
                        , queryStatePerExecution
                        , null              // groupRow
                        , sqlVariableRow    // variableRow
                        , leftColumnDefinitionCollection  // sourceObjectDefinition
                        , oldTargetRow      // targetRow
                        , rightRow          // intersectionRow
                        , rightColumnDefinitionCollection      // joinObjectDefinition
                        , sourceRow);       // sourceRow
                  }
                }
              }
              catch (Exception e)
              {
                // As elsewhere, the exception escapes only when the budget says the synchronize
                // must stop.
                if (budgets.RegisterFailure(SyncOperation.InsertLeft, e))
                  throw;
              }

              // Adds the rows the provider reports as inserted, not the chunk size, so rows that
              // failed or were skipped leave room in the budget for later chunks.
              budgets.AddRowsInsertAttempted(response!.RowsInserted);
            }
          }

          // This check runs after all chunks. A strict limit turns any trimming caused by the
          // initial cap or the per-chunk budget into an error, even though the trimmed rows were
          // already inserted.
          if (shouldRestartBudget &&
              insertMaxRows.Strict)
          {
            throw new DraritixSqlException(
                    owner
                    , executionOptions
                    , "itgensse036"
                    , Helpers.Translations.GetTranslationOfKey(
                      owner
                      , executionOptions
                      , "fenladex_sse036_msg"));
          }
        }

    /// <summary>
    /// Trigger targets have an extra variable row.
    /// </summary>
    /// <param name="owner">Owner of the query.</param>
    /// <param name="executionOptions">Options for this execution.</param>
    /// <param name="sparseArrayPool">Buffers for sparse arrays.</param>
    /// <param name="pSqlVariableRow">Variable row; null when no variables.</param>
    /// <param name="variableCount">Count of variables in the block.</param>
    /// <returns>Sparse array with the new variables.</returns>
    ISparseArray GetVariableRowForTrigger(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SparseArrayPool sparseArrayPool
        , ISparseArray? pSqlVariableRow
        , int variableCount)
    {
      // A fresh pooled row with one empty slot per trigger-local variable.
      var newVariableRow =
          SparseArray.CreateWithPooling(
              owner
              , executionOptions
              , 0
              , variableCount
              , sparseArrayPool);

      // When the block already has variables, they come first and the trigger-local row is
      // appended via ConcatRows; without them the new row is used alone.
      var sqlVariableRow =
          pSqlVariableRow is not null
          ? MultiSparseArray.ConcatRows(
              owner
              , executionOptions
              , pSqlVariableRow
              , newVariableRow)
          : newVariableRow;

      return sqlVariableRow;
    }

    /// <summary>
    /// Creates a parameter list which can be used to follow the UPDATE syntax.
    /// </summary>
    /// <param name="owner">Owner of the execution context</param>
    /// <param name="executionOptions">Contextual options for the execution.</param>
    static (bool updateNeeded, ParameterList areValues) CreateUpdateValues(
        GlobalState owner
        , ExecutionOptions executionOptions
        , ISparseArray sourceRow
        , ISparseArray targetRow
        , Dictionary <int, (DatabaseColumn SourceColumn, DatabaseColumn TargetColumn, Func<object?, object?>? CastFunction, int Position)> matchingFields
        , int count
        , HashSet<string>? doNotUpdateFields
        , HashSet<string>? doNotForCompareUpdateFields
        , bool            excludeDerivedValues
        , bool            ignoreNullValues)
    {
      // Compares a source row with a target row through the matched-field map and returns whether
      // an update is needed plus the parameters to set.
      try
      {
        var updateNeeded =
            false;

        var result =
          new ParameterList();

        // The loop runs over every source position; positions absent from the map are skipped.
        for (int i = 0; i < sourceRow.Length; i++)
        {
          // The map is keyed by source position; each entry gives the target column and an
          // optional cast.
          if (matchingFields.TryGetValue(i, out var matchingRow))
          {
            var sourceValue =
                sourceRow[i];

            // The target value is read at the target column's own position, which can differ from
            // the source position.
            var targetValue =
                targetRow[matchingRow.TargetColumn.Position];

            // The cast is applied only to non-null values, so nulls are compared and written as
            // null.
            if (matchingRow.CastFunction != null &&
                sourceValue != null)
            {
              sourceValue =
                matchingRow.CastFunction(sourceValue);
            }

            // A field is a candidate only when the (cast) source value differs from the target
            // value by SqlUtility.ValueComparer. A null source value is skipped when
            // ignoreNullValues is set, and derived target columns are skipped when
            // excludeDerivedValues is set. The non-short-circuit & gives the same result as &&
            // here.
            var updateField =
                  (sourceValue is null & ignoreNullValues)
                    ? false
                    : excludeDerivedValues &&
                      matchingRow.TargetColumn.DerivedValue ? false
                                                            : !SqlUtility.ValueComparer.Equals(sourceValue, targetValue);

            if (updateField)
            {
              // A changed field listed in doNotForCompareUpdateFields adds no update reason of its
              // own. For example, if only such a field changed, updateNeeded stays false even
              // though a parameter may still be added for it.
              if (doNotForCompareUpdateFields == null ||
                  !doNotForCompareUpdateFields.Contains(matchingRow.TargetColumn.Name))
              {
                updateNeeded =
                    true;
              }

              // Fields in doNotUpdateFields can still make an update needed, but they never get a
              // parameter.
              if (doNotUpdateFields == null ||
                  !doNotUpdateFields.Contains(matchingRow.TargetColumn.Name))
              {
                // The parameter carries the new source value plus the old target value formatted
                // as text.
                var sourceFieldValueAsString =
                    $"{targetValue}";

                result.Add(
                  owner
                  , executionOptions
                  , new Parameter(owner, executionOptions
                  , matchingRow.TargetColumn.Name
                  , matchingRow.TargetColumn.DotnetDataType
                  , sourceValue
                  , false
                  , sourceFieldValueAsString
                  , false));
              }
            }
          }
        }

        return (updateNeeded, result);
      }
      catch (Exception ex)
      {
        // Before rethrowing, the count argument is attached to the exception data under a fixed
        // key. This is the only use of count.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-synchronize-create-update-value-count", count);
        throw;
      }
    }

    (bool updateNeeded, ParameterList areValues) CreateUpdateValues(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , ISparseArray sourceRow
        , ISparseArray targetRow
        , SqlColumnDefinitionCollection objectDefinitionFields
        , HashSet<string>? doNotUpdateFields
        , HashSet<string>? doNotForCompareUpdateFields
        , bool            excludeDerivedValues
        , bool ignoreNullValues
        )
    {
      try
      {
        var updateNeeded =
          false;

        var result =
          new ParameterList();

        // This overload is purely positional: position i of the source row, the target row and the
        // field definitions all describe the same column. There is no cast step.
        for (int i = 0; i < sourceRow.Length; i++)
        {
          // Each source position needs a matching entry in objectDefinitionFields, so the
          // collection must have at least as many entries as the source row has positions.
          var matchingField =
              objectDefinitionFields[i];

          var sourceValue =
              sourceRow[i];

          var targetValue =
              targetRow[i];

          // Same decision rules as the mapped overload: skip ignored nulls, skip derived fields
          // when excluded, otherwise compare with ValueComparer.
          var updateField =
                (sourceValue is null & ignoreNullValues)
                  ? false
                  : excludeDerivedValues &&
                    matchingField.DerivedValue ? false
                                              : !SqlUtility.ValueComparer.Equals(sourceValue, targetValue);

          if (updateField)
          {
            if (doNotForCompareUpdateFields == null ||
                !doNotForCompareUpdateFields.Contains(matchingField.Name))
            {
              updateNeeded =
                  true;
            }

            if (doNotUpdateFields == null ||
                !doNotUpdateFields.Contains(matchingField.Name))
            {
              var sourceFieldValueAsString =
                  $"{targetValue}";

              result.Add(
                  owner
                  , executionOptions
                  , new Parameter(owner, executionOptions
                  , matchingField.Name
                  , matchingField.DotnetDataType
                  , sourceValue
                  , false
                  , sourceFieldValueAsString
                  , false));
            }
          }
        }
        return (updateNeeded, result);
      }
      catch
      {
        // The exception is rethrown as it is; unlike the other overload, no data is added.
        throw;
      }
    }
}
