/*
 * Produces the rows of a full outer join as an async stream. It reads the left and right inputs
 * completely into arrays and wraps each row with a yielded flag. It then finds matching pairs in
 * one of two ways: through a column index built over the left rows, or, when that index reports it
 * can't be used, by testing every left/right pair against the join predicate. Each matching pair
 * is yielded and flags both of its rows. Afterwards each unflagged left row is yielded with an
 * empty right part, then each unflagged right row with an empty left part, while joinStatistics
 * counters and trace lines record progress.
 */
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class JoinIterator
: FirehoseResultSet
{


/// <summary>
/// The variable row and the trigger fields and rows are not read here; they are passed unchanged to
/// the two input readers and to every predicate evaluation.
/// </summary>
private async IAsyncEnumerable<ISparseArray> GetDataForFullOuterJoin(
  GlobalState owner,
  ExecutionOptions executionOptions,
  SqlExecutionStep sqlExecutionStep,
  QueryStatePerExecution queryStatePerExecution,
  SparseArrayPool sparseArrayPool,
  ISparseArray pSqlVariableRow,
  SqlColumnDefinitionCollection oldNewTriggerFields,
  ISparseArray oldTriggerRow,
  ISparseArray newTriggerRow,
  SqlColumnDefinitionCollection sourceTriggerFields,
  ISparseArray sourceTriggerRow,
  JoinStatistics joinStatistics)
{
  DraritixTrace.WriteLine(
    owner,
    executionOptions,
    $"Retrieve for full outer join '{Alias}' the left join data.",
    "itgenjir057",
    LoggingLevel.Debug);

  // The left input is drained completely before the right one is read, because the matching phase
  // scans the rows several times and the final phase rereads them by their flags; ToListAsync
  // observes the cancellation token while draining.
  var leftResultSet = await GetDataForLeftResultSet(
    owner,
    executionOptions,
    sqlExecutionStep,
    queryStatePerExecution,
    sparseArrayPool,
    null,
    pSqlVariableRow,
    oldNewTriggerFields,
    oldTriggerRow,
    newTriggerRow,
    sourceTriggerFields,
    sourceTriggerRow,
    joinStatistics)
                           .ToListAsync(executionOptions.CancellationToken)
                           .ConfigureAwait(false);

  var outer = leftResultSet.ToArray();

  DraritixTrace.WriteLine(
    owner,
    executionOptions,
    $"Retrieve for full outer join '{Alias}' the right join data.",
    "itgenjir058",
    LoggingLevel.Debug);

  var rightResultSet = await GetDataForRightResultSet(
    owner,
    executionOptions,
    sqlExecutionStep,
    queryStatePerExecution,
    sparseArrayPool,
    null,
    pSqlVariableRow,
    oldNewTriggerFields,
    oldTriggerRow,
    newTriggerRow,
    sourceTriggerFields,
    sourceTriggerRow,
    joinStatistics)
                           .ToListAsync(executionOptions.CancellationToken)
                           .ConfigureAwait(false);

  var inner = rightResultSet.ToArray();

  DraritixTrace.WriteLine(
    owner,
    executionOptions,
    $"Full outer join '{Alias}', outer has {outer.Length:N0} rows, inner has {inner.Length:N0} rows.",
    "itgenjir059",
    LoggingLevel.Debug);

  // Wrapping each row gives it a HasBeenYielded flag; a row whose flag is still false after
  // matching is emitted in the unmatched phase at the end.
  var outerRowDatas
    = Enumerable.Select(outer, x => new RowDataWithUseIndicator(x)).ToArray();

  var innerRowDatas
    = Enumerable.Select(inner, x => new RowDataWithUseIndicator(x)).ToArray();

  PreparePredicateFieldCache(owner, executionOptions);

  // The index is built over the left rows only, and CanShortCut on it decides which matching path
  // runs.
  var fullOuterPredicateIndexes = new FullOuterPredicateIndexes(
    owner,
    executionOptions,
    this,
    joinStatistics.maxRealLeftColumnCount,
    outerRowDatas);

  // Records which path ran: "a" for the index path and "b" for the nested loop; the checks after
  // the branch compare it with canShortCut.
  var isOptimizedJoinShortcutApplied = "undef";

  bool canShortCut;

  if (fullOuterPredicateIndexes.CanShortCut)
  {
    canShortCut = true;

    isOptimizedJoinShortcutApplied = "a";

    JoinOptimizationControl.RecordAlgorithm(
      sqlExecutionStep,
      SqlExecutionCounterKind.JoinsByColumnIndex,
      "index join on columns");

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Yes. We can shortcut the join '{Alias}'. Construct the dictionary on the inner rows.",
      "itgenjir060",
      LoggingLevel.Debug);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Compare outer rows.",
      "itgenjir061",
      LoggingLevel.Debug);

    var innerInterval = 0L;

    DateTime started                       = DateTime.UtcNow;

    // Total used to estimate time: with 2 seconds spent after 1,000 rows and a marker of 50,000,
    // eta is 2 / 1000 * 50000 = 100, so 98 remaining seconds are logged.
    ulong marker = joinStatistics.rowsInRightResultSet;

    // When the index only narrows down candidates, every candidate pair must still pass the
    // predicate; a pair row is prepared once here for that check.
    var additionalCheckRequired
      = fullOuterPredicateIndexes.NeedsAdditionalCheck
          ? TryCreatePairRow(owner, executionOptions)
          : null;

    // Walks the right rows; each one is looked up in the index, and every candidate it returns is
    // concatenated in front of it.
    foreach (var outerRowData in innerRowDatas)
    {
      executionOptions.CancellationToken.ThrowIfCancellationRequested();

      var innerRows
        = fullOuterPredicateIndexes.GetMatchingInnerRows(outerRowData.Data);

      // A null or empty result means no candidate; the row is still counted for progress below,
      // and its flag stays false.
      if (innerRows != null && innerRows.Length > 0)
      {
        foreach (var innerRow in innerRows)
        {
          if (fullOuterPredicateIndexes.NeedsAdditionalCheck)
          {
            // The row evaluated by the predicate comes from the pair row when one exists,
            // otherwise from a plain concatenation.
            var sparseArray0
              = additionalCheckRequired != null
                  ? additionalCheckRequired.Of(owner, executionOptions, innerRow.Data, outerRowData.Data)
                  : MultiSparseArray.ConcatRows(owner, executionOptions, innerRow.Data, outerRowData.Data);

            if (IsPredicateMatching(
                owner,
                executionOptions,
                sqlExecutionStep,
                sparseArrayPool,
                queryStatePerExecution,
                sparseArray0,
                pSqlVariableRow,
                oldNewTriggerFields,
                oldTriggerRow,
                newTriggerRow,
                sourceTriggerFields,
                sourceTriggerRow)
              )
            {
              // A match is always yielded as a row built by ConcatRows, never as the object
              // returned by Of.
              if (additionalCheckRequired != null)
              {
                sparseArray0 = MultiSparseArray.ConcatRows(owner, executionOptions, innerRow.Data, outerRowData.Data);
              }

              innerRow.HasBeenYielded
                = true;

              outerRowData.HasBeenYielded
                = true;

              // The optimized counter is kept apart from the full outer counter so the summary
              // trace can show which path produced the rows.
              joinStatistics.innerRowsYielded++;
              joinStatistics.innerRowsYieldedOptimized++;
              joinStatistics.rowsOut++;

              yield return sparseArray0;

              // Moves on to the next candidate of the same right row, so one right row can be
              // paired with several rows.
              continue;
            }
          }
          else
          {
            var sparseArray1
              = MultiSparseArray.ConcatRows(owner, executionOptions, innerRow.Data, outerRowData.Data);

            innerRow.HasBeenYielded
              = true;

            outerRowData.HasBeenYielded
              = true;

            joinStatistics.innerRowsYielded++;
            joinStatistics.innerRowsYieldedOptimized++;
            joinStatistics.rowsOut++;

            yield return sparseArray1;

            continue;
          }
        }
      }

      // Incremented once per right row, matched or not, so it is also the progress count.
      innerInterval
        = innerInterval + 1;

      // Logs every 1,000 rows, so 2,500 rows give lines at 1,000 and 2,000 plus the final line
      // below.
      if (innerInterval % 1000 == 0)
      {
        double seconds
          = (DateTime.UtcNow - started).TotalSeconds;

        double eta
          = innerInterval == 0
              ? 3600
              : seconds / innerInterval * marker;
            
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Interim results for optimized shortcut join: at {innerInterval:N0} of {marker:N0} outer loop rows for alias '{Alias}' (shortcut). Spent {seconds:N1} seconds, estimated {eta - seconds:N1} remaining seconds.",
          "itgenjir062",
          LoggingLevel.Debug,
          null,
          null,
          null,
          innerInterval);
      }
    }

    double seconds0
      = (DateTime.UtcNow - started).TotalSeconds;

    // innerInterval is zero here only when there were no right rows; 3600 then stands in place of
    // the division by zero.
    double eta0
      = innerInterval == 0
          ? 3600
          : seconds0 / innerInterval * marker;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"At {innerInterval:N0} of {marker:N0} outer loop rows for alias '{Alias}' (shortcut). Spent {seconds0:N1} seconds, estimated {eta0 - seconds0:N1} remaining seconds.",
      "itgenjir063",
      LoggingLevel.Debug,
      null,
      null,
      null,
      innerInterval);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"{join.JoinType} join '{Alias}' yielded {joinStatistics.innerRowsYielded:N0} rows matching all criteria (distribution: {joinStatistics.innerRowsYieldedFullOuter:N0} full outer, {joinStatistics.innerRowsYieldedOptimized:N0} optimized, {joinStatistics.innerRowsYieldedOnPredicateMatch:N0} predicate match), {joinStatistics.outerRowsYielded:N0} rows matching outer join. Left result set had {joinStatistics.rowsInLeftResultSet:N0} rows, right result set had {joinStatistics.rowsInRightResultSet:N0} rows. (shortcut)",
      "itgenjir064",
      LoggingLevel.Debug);

    additionalCheckRequired = null;
  }
  else
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"No. We can't apply using join shortcut optimization. Fields not valid for shortcutting.",
      "itgenjir065",
      LoggingLevel.Debug);

    canShortCut = false;

    isOptimizedJoinShortcutApplied = "b";

    // A null Predicate makes the label the "no equality of columns" variant, because ?? binds
    // tighter than the conditional operator.
    JoinOptimizationControl.RecordAlgorithm(
      sqlExecutionStep,
      SqlExecutionCounterKind.JoinsByNestedLoop,
      Predicate?.UseFieldMatching ?? false
        ? "nested loop: the columns of the equality are of one side"
        : "nested loop: no equality of columns");
  }

  // Consistency checks on the path flag: the index path must have set "a", the other path must
  // have set "b" or "c", and "undef" may never remain; each breach throws with its own code.
  if (canShortCut && isOptimizedJoinShortcutApplied != "a")
  {
    throw new DraritixSystemException(
      owner,
      executionOptions,
      "itgenjir084",
      "The software detected an error in the evaluation.",
      "Please contact Draritix Support. (A)");
  }

  if (canShortCut == false &&
      isOptimizedJoinShortcutApplied == "b" == false &&
      isOptimizedJoinShortcutApplied == "c" == false
  )
  {
    throw new DraritixSystemException(
      owner,
      executionOptions,
      "itgenjir085",
      "The software detected an error in the evaluation.",
      "Please contact Draritix Support. (B)");
  }

  if (isOptimizedJoinShortcutApplied == "undef")
  {
    throw new DraritixSystemException(
      owner,
      executionOptions,
      "itgenjir086",
      "The software detected an error in the evaluation.",
      "Please contact Draritix Support. (C)");
  }

  if (isOptimizedJoinShortcutApplied != "a")
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Join shortcut optimization not applied. Prepare for comparing on predicate.",
      "itgenjir066",
      LoggingLevel.Debug);

    // Full outer join yields the pairs first.

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Construct data matching all criteria of full outer join '{Alias}'.",
      "itgenjir067",
      LoggingLevel.Debug);

    // Without the index, every left row is tested against every right row, so 1,000 left and 2,000
    // right rows cost 2,000,000 predicate evaluations.
    var needAdditionalPairRow = TryCreatePairRow(owner, executionOptions);

    foreach (var outerRowData in outerRowDatas)
    {
      executionOptions.CancellationToken.ThrowIfCancellationRequested();

      foreach (var innerRowData in innerRowDatas)
      {
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        var sparseArray
          = needAdditionalPairRow != null
              ? needAdditionalPairRow.Of(
                owner,
                executionOptions,
                outerRowData.Data,
                innerRowData.Data)
              : MultiSparseArray.ConcatRows(
                owner,
                executionOptions,
                outerRowData.Data,
                innerRowData.Data);

        // A failing pair is skipped without touching either flag, so a row flags only after some
        // pairing matches.
        if (false == IsPredicateMatching(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            queryStatePerExecution,
            sparseArray,
            pSqlVariableRow,
            oldNewTriggerFields,
            oldTriggerRow,
            newTriggerRow,
            sourceTriggerFields,
            sourceTriggerRow
          )
        )
        {
          continue;
        }

        // As on the index path, the yielded row is rebuilt by ConcatRows when the predicate was
        // evaluated on a pair row.
        if (needAdditionalPairRow != null)
        {
          sparseArray
            = MultiSparseArray.ConcatRows(
              owner,
              executionOptions,
              outerRowData.Data,
              innerRowData.Data);
        }

        outerRowData.HasBeenYielded
          = true;

        innerRowData.HasBeenYielded
          = true;

        joinStatistics.innerRowsYielded++;
        joinStatistics.innerRowsYieldedFullOuter++;
        joinStatistics.rowsOut++;

        yield return sparseArray;
      }
    }

    needAdditionalPairRow = null;
  }

  // Now add the data not yielded.
  // For the outer part we only add columns of the outer part and null
  // for the inner.

  DraritixTrace.WriteLine(
    owner,
    executionOptions,
    $"Construct data not matching criteria of full outer join '{Alias}' (left side).",
    "itgenjir068",
    LoggingLevel.Debug);

  // With no left rows the padding row is never created.
  if (outerRowDatas.Length > 0)
  {
    // One padding row sized by maxRealRightColumnCount is created from the pool and reused for
    // every unmatched left row.
    var rightSparseArray
      = SparseArray.CreateWithPooling(owner, executionOptions, 0, joinStatistics.maxRealRightColumnCount, true, true, sparseArrayPool);

    // The Where filter runs only now, after all matching has finished, so it sees the final flags.
    foreach (var row in outerRowDatas.Where(row => row.HasBeenYielded == false))
    {
      executionOptions.CancellationToken.ThrowIfCancellationRequested();

      joinStatistics.outerRowsYielded++;
      joinStatistics.rowsOut++;
      yield return MultiSparseArray.ConcatRows(owner, executionOptions, row.Data, rightSparseArray);
    }
  }

  DraritixTrace.WriteLine(
    owner,
    executionOptions,
    $"Construct data not matching criteria of full outer join '{Alias}' (right side).",
    "itgenjir069",
    LoggingLevel.Debug);

  if (innerRowDatas.Length > 0)
  {
    // The padding for unmatched right rows is sized by maxRealLeftColumnCount and is also created
    // once and shared by all of them.
    var leftSparseArray
      = SparseArray.CreateWithPooling(owner, executionOptions, 0, joinStatistics.maxRealLeftColumnCount, true, true, sparseArrayPool);

    foreach (var row in innerRowDatas.Where(row => row.HasBeenYielded == false))
    {
      executionOptions.CancellationToken.ThrowIfCancellationRequested();

      joinStatistics.rightOuterRowsYielded++;
      joinStatistics.rowsOut++;
      // The padding goes first and the right row's data follows it in the output row.
      yield return MultiSparseArray.ConcatRows(owner, executionOptions, leftSparseArray, row.Data);
    }
  }
}


}
