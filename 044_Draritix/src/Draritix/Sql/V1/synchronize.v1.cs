/*
 * Runs the core of a synchronize statement: it reads every row of both sides, keys the right-hand
 * rows by their identifying columns, and matches the left rows against them to insert or update.
 * Rows queued during matching are then inserted on the right, and right rows that found no partner
 * are deleted or copied back to the left, depending on the direction. One execution step wraps the
 * whole run. Each phase writes its timing and row counts into the shared SyncSummary, and
 * SyncBudgets gathers attempted rows and errors across phases. The method yields one pooled row at
 * the end, or throws the gathered errors.
 */
using DraritixSQL = Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;
  using System.Threading.Tasks;

  using Basics;

  using Data;


  #nullable enable

  internal partial class SynchronizeStatementTree : StatementTree<DraritixSQL.SynchronizeStatementContext>, IPSqlExecutionHost
  {


    /// <summary>
    /// Phases run strictly in order: read, prepare, match, delayed right inserts, right-only
    /// handling, then reporting. Each later phase consumes state the earlier one leaves behind,
    /// namely the Hit flags in rightRowsSynced and the entries queued in delayedInsertLeft.
    /// identifiedByColumns, resolveByColumns, the do-not lists, dmlAction and syncDirection are
    /// read from the instance, not from the parameters. The trigger row parameters are handed
    /// unchanged to both side reads.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> SynchronizeCore (
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      FirehoseResultSet leftRowsToSynchronize,
      IDataProvider leftProvider,
      ObjectDefinition leftObjectDefinition,
      FirehoseResultSet rightRowsToSynchronize,
      IDataProvider rightProvider,
      ObjectDefinition rightObjectDefinition,
      ParameterList parameters,
      ISparseArray? pSqlVariableRow,
      SqlColumnDefinitionCollection _oldNewTriggerFields,
      ISparseArray? _oldTriggerRow,
      ISparseArray? _newTriggerRow,
      SqlColumnDefinitionCollection _sourceTriggerFields,
      ISparseArray? _sourceTriggerRow,
      long? maxBatchSizeRows,
      long? errorCntOverallMax,
      int effectiveParallelDegree,
      int maxBatchRetryCount,
      int retryBatchIntervalMs,
      long retryMaxBatchAcceptableFailedRows,
      Dictionary<(TriggerAction, TriggerMoment, TriggerDirection), (ProjectionMeta, int)> triggerProjections,
      SyncBudgets budgets,
      SyncSummary summary
      )
    {
      // The field lists come from the result-set definitions, so the mappings built below describe
      // each side's declared columns rather than anything inside the rows.
      var leftFields = leftRowsToSynchronize.Fields;
      var rightFields = rightRowsToSynchronize.Fields;

      // Without identifying columns no left row could be paired with a right row, so the statement
      // fails here, before a step is opened or any row is read.
      if (identifiedByColumns == null)
        throw new DraritixSqlException (owner, executionOptions, "itgensql533", Basics.Helpers.Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql533_msg"));

      // Opens the step that all later work reports under. Its description lists the identifying
      // columns by full name, for example "identified by a.id, a.region", and it is stamped with
      // the current UTC time as its start.
      SqlExecutionStep _ =
        new (
          owner,
          executionOptions,
          sqlExecutionStep,
          "Synchronize",
          $"identified by {StringifyFormat.JoinNull (", ", identifiedByColumns.Select (ic => ic.FullName))}",
          null,
          null,
          null,
          DateTime.UtcNow,
          null,
          null,
          null,
          null,
          null,
          SqlExecutionStepKind.Synchronize
        );

      // From here on the new step replaces the caller's step, so the reads, the writes and the
      // final End call all attach to it. Its Id is copied into the summary so the summary can be
      // tied to the step.
      sqlExecutionStep = _;
      summary.StepId = _.Id;

      // Both arrays are filled by exactly one of the two branches below, parallel or serial.
      ISparseArray[] leftRows;
      ISparseArray[] rightRows;

      // DATASYNC-225: the two side-reads are independent. When the providers differ and the
      // effective parallel degree allows it, run the reads through the parallel runner so they overlap.
      // Same-provider and degree 1 stay on the serial path.
      if (effectiveParallelDegree > 1 && !ReferenceEquals (leftProvider, rightProvider))
      {
        // Each SyncSideRead wraps one side's result set. After the pool has run, it holds that
        // side's rows and elapsed time, which are taken back out below.
        SyncSideRead left = new ("the left-hand side", leftRowsToSynchronize);
        SyncSideRead right = new ("the right-hand side", rightRowsToSynchronize);

        using IEnumerator<SyncSideRead> sideEnumerator = new SyncSideRead[] { left, right }.AsEnumerable ().GetEnumerator ();
        PSqlParallelSpec sideSpec = new PSqlParallelSpec (Manager, null, false, "the reads of the synchronize");

        // A pool of at most 2 units receives one unit per side from the enumerator, which returns
        // null once both sides are handed out. The unit body is synchronous, so it blocks on
        // ReadAsync with GetResult. describeUnit names each unit after its side.
        PSqlParallel.RunUnitPool (
          owner,
          executionOptions,
          sqlExecutionStep,
          sideSpec,
          2,
          fetchNextUnit: () => sideEnumerator.MoveNext () ? sideEnumerator.Current : null,
          unitBody: (side, ownerInside, executionOptionsInside, sqlExecutionStepInside, workerContext, executionControl) =>
            side.ReadAsync (ownerInside, executionOptionsInside, queryStatePerExecution, sqlExecutionStepInside, sparseArrayPool, pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow, executionOptions.CancellationToken).GetAwaiter ().GetResult (),
          describeUnit: (side, ordinal) => side.SideName);

        // A side whose Rows stayed null becomes an empty array, so later code never has to handle
        // a null row list.
        leftRows = left.Rows ?? Array.Empty<ISparseArray> ();
        rightRows = right.Rows ?? Array.Empty<ISparseArray> ();
        summary.LeftReadMs = left.ElapsedMs;
        summary.RightReadMs = right.ElapsedMs;
        // Tells the summary that the two read timings overlapped in time.
        summary.ReadsConcurrent = true;
      }
      else
      {
        // Stopwatch timestamps for the two side reads.
        long _leftT0 = Stopwatch.GetTimestamp ();
        // The serial path reads the whole left side into memory before the right read starts. It
        // covers one provider serving both sides, or a parallel degree of 1.
        leftRows = await leftRowsToSynchronize.GetDataEnumerator
            (
              owner,
              executionOptions,
              queryStatePerExecution,
              sqlExecutionStep,
              sparseArrayPool,
              pSqlVariableRow,
              _oldNewTriggerFields,
              _oldTriggerRow,
              _newTriggerRow,
              _sourceTriggerFields,
              _sourceTriggerRow
            )
          .ToArrayAsync (executionOptions.CancellationToken)
          .ConfigureAwait (false);
        summary.LeftReadMs = ElapsedMs (_leftT0);

        long _rightT0 = Stopwatch.GetTimestamp ();
        rightRows = await rightRowsToSynchronize.GetDataEnumerator
            (
              owner,
              executionOptions,
              queryStatePerExecution,
              sqlExecutionStep,
              sparseArrayPool,
              pSqlVariableRow,
              _oldNewTriggerFields,
              _oldTriggerRow,
              _newTriggerRow,
              _sourceTriggerFields,
              _sourceTriggerRow
            )
          .ToArrayAsync (executionOptions.CancellationToken)
          .ConfigureAwait (false);
        summary.RightReadMs = ElapsedMs (_rightT0);
      }

      // The counts come from the materialized arrays, so they include right rows that are later
      // skipped for lacking a valid identifier.
      summary.LeftRows = leftRows.LongLength;
      summary.RightRows = rightRows.LongLength;
      // Time the preparation phase after both reads.
      long _prepT0 = Stopwatch.GetTimestamp ();

      // Duplicate identifying column names collapse here under the column-name comparer, so the
      // ordinal arrays built from this set hold one entry per distinct name.
      HashSet<string> identifyingColumnsHashSet = new (identifiedByColumns!.Select (ic => ic.FullName), SqlUtility.ColumnNameComparer);
      // Maps each identifying column to its ordinal in the left result set, turning a null lookup
      // into -1. The translated message handed to the lookup names the column and the side's
      // display name.
      int[] identifyingColumnsLeftSide =
        identifyingColumnsHashSet
         .Select (
                   (identifyingColumn, _) => leftRowsToSynchronize!.GetDataColumnOrdinalByName
                       (
                         identifyingColumn,
                         StringifyFormat.FormatSafe (Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql249_user_message_par1"), identifyingColumn, leftRowsToSynchronize?.DisplayName)
                       )
                     ?? -1
                 )
         .ToArray ();

      // The ordinal array is built from the deduplicated set, so this compares the declared column
      // count with the number of distinct names. When they differ, the error lists each name whose
      // left lookup returns null.
      if (identifiedByColumns.Length != identifyingColumnsLeftSide.Length)
      {
        // Looks each name up again with a null message, collecting the names the left side cannot
        // resolve for the error text.
        string[] missingLeftColumns =
          identifyingColumnsHashSet
           .Where (identifyingColumn => leftRowsToSynchronize!.GetDataColumnOrdinalByName (identifyingColumn, null) == null)
           .ToArray ();

        throw new ValidationException
            (
              owner,
              executionOptions,
              "itgensql249",
              StringifyFormat.FormatSafe
                (
                  Basics.Helpers.Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_sql249_user_message_par2"),
                  leftRowsToSynchronize?.DisplayName,
                  StringifyFormat.JoinNull (", ", missingLeftColumns)
                )
            );
      }

      // Repeats the resolution against the right result set, reported under itgensql250 instead of
      // itgensql249.
      int[] identifyingColumnsRightSide =
        identifyingColumnsHashSet
         .Select (
                   (identifyingColumn, _) => rightRowsToSynchronize!.GetDataColumnOrdinalByName
                       (
                         identifyingColumn,
                         StringifyFormat.FormatSafe (Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql250_user_message_par1"), identifyingColumn, rightRowsToSynchronize?.DisplayName)
                       )
                     ?? -1
                 )
         .ToArray ();

      if (identifiedByColumns.Length != identifyingColumnsRightSide.Length)
      {
        string[] missingRightColumns =
          identifyingColumnsHashSet
           .Where (identifyingColumn => rightRowsToSynchronize!.GetDataColumnOrdinalByName (identifyingColumn, null) == null)
           .ToArray ();

        throw new ValidationException
            (
              owner,
              executionOptions,
              "itgensql250",
              StringifyFormat.FormatSafe
                (
                  Basics.Helpers.Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_sql250_user_message_par2"),
                  rightRowsToSynchronize?.DisplayName,
                  StringifyFormat.JoinNull (", ", missingRightColumns)
                )
            );
      }

      // Holds pairs of left and right ordinals with a sort direction, or null when the statement
      // has no resolve-by clause.
      List<(int LeftSideKeyIndex, int RightSideKeyIndex, SortDirection SortDirection)>? resolveByColumnIndexes;
      if (resolveByColumns != null)
      {
        // Each resolveByColumns entry carries the column name in Item2 and the direction in Item3.
        // The names are deduplicated the same way as the identifying columns.
        HashSet<string> resolveByColumnHashSet =
          new (resolveByColumns.Select (c => c.Item2), SqlUtility.ColumnNameComparer);
        int[] resolveLeftSideIndexes =
          resolveByColumnHashSet
           .Select (
                     (identifyingColumn, _) => leftRowsToSynchronize!.GetDataColumnOrdinalByName
                         (
                           identifyingColumn,
                           StringifyFormat.FormatSafe (Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql261_user_message_par1"), identifyingColumn, leftRowsToSynchronize?.DisplayName)
                         )
                       ?? -1
                   )
           .ToArray ();

        // Uses the same count check and missing-column listing as the identifying columns, under
        // itgensql261 for the left side and itgensql262 for the right.
        if (resolveByColumns.Length != resolveLeftSideIndexes.Length)
        {
          string[] missingLeftColumns =
            resolveByColumnHashSet
             .Where (identifyingColumn => leftRowsToSynchronize!.GetDataColumnOrdinalByName (identifyingColumn, null) == null)
             .ToArray ();

          throw new ValidationException
              (
                owner,
                executionOptions,
                "itgensql261",
                StringifyFormat.FormatSafe
                  (
                    Basics.Helpers.Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_sql261_user_message_par2"),
                    leftRowsToSynchronize?.DisplayName,
                    StringifyFormat.JoinNull (", ", missingLeftColumns)
                  )
              );
        }

        int[] resolveRightSideIndexes =
          resolveByColumnHashSet
           .Select (
                     (identifyingColumn, _) => rightRowsToSynchronize!.GetDataColumnOrdinalByName
                         (
                           identifyingColumn,
                           StringifyFormat.FormatSafe (Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql262_user_message_par1"), identifyingColumn, rightRowsToSynchronize?.DisplayName)
                         )
                       ?? -1
                   )
           .ToArray ();

        if (resolveByColumns.Length != resolveRightSideIndexes.Length)
        {
          string[] missingRightColumns =
            resolveByColumnHashSet
             .Where (identifyingColumn => rightRowsToSynchronize!.GetDataColumnOrdinalByName (identifyingColumn, null) == null)
             .ToArray ();

          throw new ValidationException
              (
                owner,
                executionOptions,
                "itgensql262",
                StringifyFormat.FormatSafe
                  (
                    Basics.Helpers.Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_sql262_user_message_par2"),
                    rightRowsToSynchronize?.DisplayName,
                    StringifyFormat.JoinNull (", ", missingRightColumns)
                  )
              );
        }

        // Entry i combines the i-th left and right ordinals with the direction of the i-th
        // resolve-by entry. For resolve by (a asc, b desc), with a at left 3 and right 0 and b at
        // left 5 and right 2, this gives (3, 0, asc) and (5, 2, desc).
        resolveByColumnIndexes = new List<(int LeftSideKeyIndex, int RightSideKeyIndex, SortDirection SortDirection)> (resolveByColumns.Length);

        for (int i = 0; i < resolveByColumns.Length; i++)
          resolveByColumnIndexes.Add (new (resolveLeftSideIndexes[i], resolveRightSideIndexes[i], resolveByColumns[i].Item3));
      }
      else
        resolveByColumnIndexes = null;

      // Each exclusion set is null when its clause is absent, and a null set excludes nothing, as
      // the insert filter below shows. Names compare with the column-name comparer.
      HashSet<string>? excludedInsertFieldsHashSet;
      if (doNotInsertFields != null)
        excludedInsertFieldsHashSet = new HashSet<string> (doNotInsertFields!.Select (f => f.FullName), SqlUtility.ColumnNameComparer);
      else
        excludedInsertFieldsHashSet = null;

      HashSet<string>? excludedUpdateFieldsHashSet;
      if (doNotUpdateFields != null)
        excludedUpdateFieldsHashSet = new HashSet<string> (doNotUpdateFields!.Select (f => f.FullName), SqlUtility.ColumnNameComparer);
      else
        excludedUpdateFieldsHashSet = null;

      // Kept apart from the update exclusions and passed separately into the match phase.
      HashSet<string>? excludedForComparisonUpdateFieldsHashSet;
      if (doNotForCompareUpdateFields != null)
        excludedForComparisonUpdateFieldsHashSet =
          new HashSet<string> (
              doNotForCompareUpdateFields!.Select (f => f.FullName),
              SqlUtility.ColumnNameComparer
            );
      else
        excludedForComparisonUpdateFieldsHashSet = null;

      // dmlAction is a flag set, so each permission is tested bit by bit. Insert|Update, for
      // example, makes allowInserts and allowUpdates true and allowDeletes false.
      bool allowInserts = (dmlAction & DmlAction.Insert) == DmlAction.Insert;
      bool allowUpdates = (dmlAction & DmlAction.Update) == DmlAction.Update;
      bool allowDeletes = (dmlAction & DmlAction.Delete) == DmlAction.Delete;

      summary.UpdatesAllowed = allowUpdates;

      // Each permitted action needs its licensed module. The check happens before any matching or
      // writing, so an unlicensed action fails the whole statement rather than part of it.
      if (allowInserts && !LicenseUtility.IsModuleLicensed (owner, executionOptions, "DraritixSqlInsert"))
        throw new DraritixLicenceException (owner, executionOptions, "itgenlic682", Basics.Helpers.Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_lic682_user_message"));

      if (allowUpdates && !LicenseUtility.IsModuleLicensed (owner, executionOptions, "DraritixSqlUpdate"))
        throw new DraritixLicenceException (owner, executionOptions, "itgenlic683", Basics.Helpers.Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_lic683_user_message"));

      if (allowDeletes && !LicenseUtility.IsModuleLicensed (owner, executionOptions, "DraritixSqlDelete"))
        throw new DraritixLicenceException (owner, executionOptions, "itgenlic684", Basics.Helpers.Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_lic684_user_message"));

      // Pairs each left field with the right field of the same Name. SingleOrDefault throws if the
      // right side has that name twice, and left fields with no partner are dropped. Pairs are
      // ordered by right position, numbered, and keyed by left position, with converters from the
      // left type to the right type. For left A(0), B(1), C(2) and right C(0), A(1), D(2), B and D
      // drop out, giving {2: (C, C, conv, 0), 0: (A, A, conv, 1)}.
      Dictionary<int, (DatabaseColumn LeftSideField, DatabaseColumn? RightSideField, Func<object?, object?> DataConversion, int Index)> fieldMappings =
        leftFields!
         .Select (leftField => (LeftSideField: leftField, RightSideField: rightFields!.SingleOrDefault (rightField => rightField.Name == leftField.Name)))
         .Where (fds => fds.RightSideField != null!)
         .Select (fds => (fds.LeftSideField, RightSideField: fds.RightSideField!))
         .OrderBy (fds => fds.RightSideField.Position)
         .Select ((fds, idx) => (LeftSideField: fds.LeftSideField, RightSideField: fds.RightSideField, DataConversion: GetConverterForFields (owner, executionOptions, fds.LeftSideField, fds.RightSideField), RightSideIndex: idx))
         .ToDictionarySafe (owner, executionOptions, fds => fds.LeftSideField.Position, fds => fds);

      // Builds the same pairing seen from the right: keys are right positions, converters run
      // right to left, and each number is the pair's ordinal in left field order. With the example
      // above this gives {1: (A, A, conv, 0), 0: (C, C, conv, 1)}. InsertOnLeft uses this map to
      // copy right-only rows back.
      Dictionary<int, (DatabaseColumn RightSideField, DatabaseColumn LeftSideField, Func<object?, object?> DataConversion, int LeftSideIndex)> fieldMappingsRightSide =
        leftFields!
         .Select (leftField => (LeftSideField: leftField, RightSideField: rightFields!.SingleOrDefault (rightField => rightField.Name == leftField.Name)))
         .Where (fds => fds.RightSideField != null!)
         .Select (fds => (RightSideField: fds.RightSideField!, fds.LeftSideField))
         .Select ((fds, idx) => (RightSideField: fds.RightSideField, LeftSideField: fds.LeftSideField, DataConversion: GetConverterForFields (owner, executionOptions, fds.RightSideField, fds.LeftSideField), LeftSideIndex: idx))
         .ToDictionarySafe (owner, executionOptions, fds => fds.RightSideField.Position, fds => fds);

      // True only when every field on both sides pairs up by name at the same position with the
      // same .NET type. For left (Id int, Name string) and an identical right side it is true. An
      // extra right column or a swapped order makes it false.
      bool identicalObjects = fieldMappings.Count == leftFields!.Count && fieldMappings.Count == rightFields!.Count && fieldMappings.Values.All (fds => fds.LeftSideField.Position == fds.RightSideField!.Position && fds.LeftSideField.DotnetDataType == fds.RightSideField.DotnetDataType);

      // Builds the lookup that matching consults. It keeps the right rows with a valid identifier,
      // keyed by their identifying values under a case-sensitive comparer. Each row is wrapped in
      // a SyncMatch whose Hit flag starts false. Two right rows with the same key raise
      // itgensql546, which names the right side and the identifying columns, so each key maps to
      // exactly one row.
      NullAcceptingDictionary<object, SyncMatch> rightRowsSynced =
        rightRows
         .Where (r => CheckRowHasValidIdentifier (owner, executionOptions, r, identifyingColumnsRightSide, true))
         .Select (r => (Row: r, Value: CreateIdentifyingKey (r, identifyingColumnsRightSide)))
         .ToNullAcceptingDictionarySafe
            (
              owner,
              executionOptions,
              r => r.Value,
              r => new SyncMatch (r.Row, false),
              GenericDataComparer.CaseSensitiveVariant,
              (k, _) => new DraritixSqlException
                (
                  owner,
                  executionOptions,
                  "itgensql546",
                  StringifyFormat.FormatSafe
                    (
                      Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql546_user_message_par2"),
                      StringifyFormat.JoinNull (", ", rightRowsToSynchronize!.DisplayNameIdentification),
                      StringifyFormat.JoinNull (", ", identifiedByColumns.Select (ibyc => ibyc.FullName))
                    )
                )
            );

      // Starts from fieldMappings and drops the columns excluded from insert, matched on the left
      // field's Name. The left position stays the key, and the value carries the right field's
      // Position instead of the running index. In the example, excluding A from insert leaves only
      // {2: (C, C, conv, 0)}.
      Dictionary<int, (DatabaseColumn LeftSideField, DatabaseColumn RightSideField, Func<object?, object?> DataConversion, int RightSidePosition)> insertFieldMappings =
        fieldMappings
         .Where (fm => excludedInsertFieldsHashSet == null || !excludedInsertFieldsHashSet.Contains (fm.Value.LeftSideField.Name))
         .OrderBy (fm => fm.Value.Index)
         .Select ((kvp, idx) => (kvp.Key, kvp.Value.LeftSideField, RightSideField: kvp.Value.RightSideField!, kvp.Value.DataConversion, kvp.Value.RightSideField!.Position))
         .ToDictionarySafe (owner, executionOptions, kvp => kvp.Key, kvp => (kvp.LeftSideField, kvp.RightSideField, kvp.DataConversion, kvp.Position));

      // Handed empty to the match phase. Whatever it holds afterwards is inserted on the right.
      // Each entry pairs the new-trigger fields with the optional old and new left rows.
      List<(ISparseArray NewTriggerFields, ISparseArray? OldRowLeft, ISparseArray? NewRowLeft)> delayedInsertLeft;
      delayedInsertLeft = new ();

      // Tells the watcher that the statement is starting before matching begins. The time this
      // takes counts towards the prepare phase.
      await QueryTree.OfferStartToWatcherAsync (owner, executionOptions, sqlExecutionStep).ConfigureAwait (false);

      summary.PrepareMs = ElapsedMs (_prepT0);

      // Time the match phase.
      long _matchT0 = Stopwatch.GetTimestamp ();

      // Walks the left rows against rightRowsSynced, inserting and updating according to the
      // permissions. The first twelve trigger arguments are the projections (Item1) for insert and
      // update, each before, instead of and after, on the left and on the right. The last twelve
      // are the Item2 ints of the same keys in the same order.
      InsertAndUpdateLeftAndRight
          (
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution,
            sparseArrayPool,
            effectiveParallelDegree,
            leftRows,
            rightRowsSynced,
            delayedInsertLeft,
            leftProvider,
            rightProvider,
            leftObjectDefinition,
            rightObjectDefinition,
            identicalObjects,
            insertFieldMappings,
            identifyingColumnsLeftSide,
            allowInserts,
            allowUpdates,
            resolveByColumnIndexes,
            fieldMappingsRightSide,
            fieldMappings,
            excludedUpdateFieldsHashSet,
            excludedForComparisonUpdateFieldsHashSet,
            excludedInsertFieldsHashSet,
            budgets,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.Before, TriggerDirection.OnLeft)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.InsteadOf, TriggerDirection.OnLeft)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.After, TriggerDirection.OnLeft)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.Before, TriggerDirection.OnRight)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.InsteadOf, TriggerDirection.OnRight)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.After, TriggerDirection.OnRight)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.Before, TriggerDirection.OnLeft)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.InsteadOf, TriggerDirection.OnLeft)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.After, TriggerDirection.OnLeft)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.Before, TriggerDirection.OnRight)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.InsteadOf, TriggerDirection.OnRight)).Item1,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.After, TriggerDirection.OnRight)).Item1,
            pSqlVariableRow,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.Before, TriggerDirection.OnLeft)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.InsteadOf, TriggerDirection.OnLeft)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.After, TriggerDirection.OnLeft)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.Before, TriggerDirection.OnRight)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.InsteadOf, TriggerDirection.OnRight)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.After, TriggerDirection.OnRight)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.Before, TriggerDirection.OnLeft)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.InsteadOf, TriggerDirection.OnLeft)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.After, TriggerDirection.OnLeft)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.Before, TriggerDirection.OnRight)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.InsteadOf, TriggerDirection.OnRight)).Item2,
            triggerProjections.TryGetValueOrDefault ((TriggerAction.Update, TriggerMoment.After, TriggerDirection.OnRight)).Item2
          );
      summary.MatchMs = ElapsedMs (_matchT0);

      // Insert the rows that were delayed during matching on the right-hand side.
      long _idT0 = Stopwatch.GetTimestamp ();
      // Runs only when inserts are allowed and matching queued rows. These rows go to the right
      // provider with the batch size, the retry settings and the insert-on-right triggers. The
      // timer around it still runs when the call is skipped.
      if (allowInserts && delayedInsertLeft.Count > 0)
        InsertDelayedOnRight
            (
              owner,
              executionOptions,
              sqlExecutionStep,
              queryStatePerExecution,
              sparseArrayPool,
              rightProvider,
              leftObjectDefinition,
              rightObjectDefinition,
              maxBatchSizeRows,
              effectiveParallelDegree,
              identicalObjects,
              insertFieldMappings,
              excludedInsertFieldsHashSet,
              delayedInsertLeft,
              budgets,
              triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.Before, TriggerDirection.OnRight)).Item1,
              triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.InsteadOf, TriggerDirection.OnRight)).Item1,
              triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.After, TriggerDirection.OnRight)).Item1,
              pSqlVariableRow,
              triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.Before, TriggerDirection.OnRight)).Item2,
              triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.InsteadOf, TriggerDirection.OnRight)).Item2,
              triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.After, TriggerDirection.OnRight)).Item2,
              maxBatchRetryCount,
              retryBatchIntervalMs,
              retryMaxBatchAcceptableFailedRows
            );

      summary.InsertDelayedMs = ElapsedMs (_idT0);

      long _deleteT0 = Stopwatch.GetTimestamp ();
      // Right-only rows are handled only when inserts or deletes are allowed. With updates alone
      // no unmatched right row is touched, and FinishMs then covers only this check.
      if (allowInserts || allowDeletes)
      {
        // Right entries whose Hit is still false found no left partner during matching. Null
        // values in the lookup are skipped.
        SyncMatch[] unmatchedRows =
          rightRowsSynced.Values
           .WhereNotNull ()
           .Where (set => !set.Hit)
           .ToArray ();
        summary.RightOnlyRows = unmatchedRows.LongLength;

        if (unmatchedRows.Length > 0)
        {
          bool allowDeletesRightSide;
          // Only ToRight and BothWays are handled; any other direction raises itgensql256.
          switch (syncDirection)
          {
            case SyncDirection.ToRight:
              allowDeletesRightSide = true;
              break;

            // Syncing both ways never deletes. Surplus right rows are copied to the left instead,
            // but only when insert is allowed.
            case SyncDirection.BothWays:
              allowDeletesRightSide = false;
              break;

            default:
              throw new DraritixSystemException (owner, executionOptions, "itgensql256", "Unexpected sync direction.");
          }

          // Recorded as "delete", "none" (without the delete or insert permission) or
          // "insert_left".
          summary.RightOnlyAction = allowDeletesRightSide ? (allowDeletes ? "delete" : "none") : (allowInserts ? "insert_left" : "none");

          // With ToRight but no delete permission, the unmatched rows are counted but left alone.
          // With BothWays they are copied to the left, but only when inserts are allowed.
          if (allowDeletesRightSide)
          {
            if (allowDeletes)
            {
              // Deletes the unmatched rows on the right, passing the field lists of both sides,
              // the batch size limit and the delete-on-right triggers.
              DeleteOnRight
                  (
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryStatePerExecution,
                    sparseArrayPool,
                    effectiveParallelDegree,
                    rightProvider,
                    leftObjectDefinition,
                    rightObjectDefinition,
                    leftFields,
                    rightFields,
                    maxBatchSizeRows,
                    unmatchedRows,
                    budgets,
                    triggerProjections.TryGetValueOrDefault ((TriggerAction.Delete, TriggerMoment.Before, TriggerDirection.OnRight)).Item1,
                    triggerProjections.TryGetValueOrDefault ((TriggerAction.Delete, TriggerMoment.InsteadOf, TriggerDirection.OnRight)).Item1,
                    triggerProjections.TryGetValueOrDefault ((TriggerAction.Delete, TriggerMoment.After, TriggerDirection.OnRight)).Item1,
                    pSqlVariableRow,
                    triggerProjections.TryGetValueOrDefault ((TriggerAction.Delete, TriggerMoment.Before, TriggerDirection.OnRight)).Item2,
                    triggerProjections.TryGetValueOrDefault ((TriggerAction.Delete, TriggerMoment.InsteadOf, TriggerDirection.OnRight)).Item2,
                    triggerProjections.TryGetValueOrDefault ((TriggerAction.Delete, TriggerMoment.After, TriggerDirection.OnRight)).Item2
                  );
            }
          }
          else if (allowInserts)
          {
            // Copies the unmatched right rows to the left through fieldMappingsRightSide,
            // converting values from right to left. It uses the insert-on-left triggers and the
            // same retry settings as the delayed right inserts.
            InsertOnLeft
                (
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryStatePerExecution,
                  sparseArrayPool,
                  effectiveParallelDegree,
                  leftProvider,
                  leftObjectDefinition,
                  rightObjectDefinition,
                  maxBatchSizeRows,
                  identicalObjects,
                  fieldMappingsRightSide,
                  excludedInsertFieldsHashSet,
                  unmatchedRows,
                  budgets,
                  triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.Before, TriggerDirection.OnLeft)).Item1,
                  triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.InsteadOf, TriggerDirection.OnLeft)).Item1,
                  triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.After, TriggerDirection.OnLeft)).Item1,
                  pSqlVariableRow,
                  triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.Before, TriggerDirection.OnLeft)).Item2,
                  triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.InsteadOf, TriggerDirection.OnLeft)).Item2,
                  triggerProjections.TryGetValueOrDefault ((TriggerAction.Insert, TriggerMoment.After, TriggerDirection.OnLeft)).Item2,
                  maxBatchRetryCount,
                  retryBatchIntervalMs,
                  retryMaxBatchAcceptableFailedRows
                );
          }
        }
      }
      summary.FinishMs = ElapsedMs (_deleteT0);

      // Every phase above received the same budgets object, so this is the attempted row total
      // across all of them.
      long rowsTotalAttempted = budgets.RowsTotalAttempted;

      // The step is closed with that total before any error is raised, so a failing run still
      // reports its attempted rows. The null-forgiving operator holds because sqlExecutionStep was
      // set to the new step earlier.
      sqlExecutionStep!.End (owner, executionOptions, null, rowsTotalAttempted, null, null, null, null);

      // The same total becomes the statement's last rows affected, also before errors are thrown.
      // The per-statement DML row-failure log is then moved into the error budget.
      queryStatePerExecution.SetLastRowsAffected (owner, executionOptions, rowsTotalAttempted);
      // DATASYNC-224: drain the per-statement DML row-failure log into the error budget.
      budgets.ErrorBudget.AddRange (QueryTree.GetDmlRowFailureLog (Manager));

      // When errors were collected, they are simplified into one exception and thrown. A null
      // result from the simplifier lets the statement finish normally.
      if (budgets.ErrorsOverall.Any ())
      {
        Exception? errorsRethrown = ErrorConstants.SimplifyAggregateExceptions (owner, executionOptions, budgets.ErrorsOverall);

        if (errorsRethrown is not null)
          throw errorsRethrown;
      }

      // The statement's only output is one pooled row, built with the size argument 1 and the
      // attempted row total.
      yield return SparseArray.CreateWithPooling (owner, executionOptions, 1, sparseArrayPool, rowsTotalAttempted);
    }

  }
}
