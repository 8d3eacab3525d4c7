/*
 * Caps a firehose result set at a maximum number of rows, passing source rows through unchanged
 * while recording one plan step with row counts, field counts and byte estimates. Iterator creates
 * the step, publishes it as CurrentStep, opens a tracing activity, then enumerates the base
 * iterator limited by Take. Its finally block closes the activity and ends the step with the
 * collected figures, so they are written even when the consumer stops early or enumeration throws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

public class TopIterator : FirehoseResultSet
{
  protected override String GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => "Top";

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepKind.Top;

  protected override String GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    => $"{maximumNumberOfRows}";

  /// <summary>
  /// Rows past the limit are dropped, so output can be smaller than input.
  /// </summary>
  protected override bool IsRowCountPreserving => false;

  /// <summary>
  /// Filtering before or after a row limit selects different rows: top 2 then a filter can return
  /// fewer rows than a filter then top 2.
  /// </summary>
  protected override bool IsFilterCommutative => false;

  internal FirehoseResultSet? Rebase() => null;

  private long maximumNumberOfRows;

  public TopIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    long maximumNumberOfRows)
    : base(
      owner,
      executionOptions,
      manager,
      sourceFirehoseResultSet.Alias,
      sourceFirehoseResultSet,
      false)
  {
    SetOperation(
      owner,
      executionOptions,
      "fenladex_sql_set_top",
      "top");
    this.maximumNumberOfRows = maximumNumberOfRows;
  }

  protected override async IAsyncEnumerable<ISparseArray> Iterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IQueryStatePerExecution queryStatePerExecution,
    SparseArrayPool sparseArrayPool,
    SqlExecutionStep? parentStep,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection? oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection? sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    SqlExecutionStep thisStep = new SqlExecutionStep(
      owner,
      executionOptions,
      parentStep,
      GetPlanDescription(owner, executionOptions),
      GetPlanParameters(owner, executionOptions),
      Alias,
      null,
      null,
      DateTime.UtcNow,
      null,
      null,
      null,
      null,
      null,
      GetPlanKind(owner, executionOptions));

    // Make the step visible before any consumer can poll row taps.
    CurrentStep = thisStep;

    // For getting runtime measurements.
    long numberOfRowsProcessed = 0;
    long numberOfRowsReturned = 0;
    // StepByteCounter is a mutable struct, so it is kept in a local and mutated in place; a copy
    // would accumulate separately.
    StepByteCounter byteCounterOut = new StepByteCounter(thisStep);
    StepByteCounter byteCounterIn = new StepByteCounter(thisStep);
    int? minimumNumberOfFields = 0;
    int? maximumNumberOfFields = 0;

    var activity2 =
      executionOptions.StartActivityLocked(
        owner,
        GetPlanDescription(owner, executionOptions),
        "universalsql",
        null,
        null,
        "itgentir001");

    try
    {
      // Top never changes the row shape, so the minimum and maximum field counts are both the
      // current FieldCount.
      minimumNumberOfFields = FieldCount;
      maximumNumberOfFields = minimumNumberOfFields;

      // Take accepts an int, so larger limits are clamped: 5,000,000,000 becomes 2,147,483,647.
      await foreach (ISparseArray row in base.Iterator(
                       owner,
                       executionOptions,
                       queryStatePerExecution,
                       sparseArrayPool,
                       thisStep,
                       outerRow,
                       pSqlVariableRow,
                       oldNewTriggerFields,
                       oldTriggerRow,
                       newTriggerRow,
                       sourceTriggerFields,
                       sourceTriggerRow)
                       .Take(maximumNumberOfRows > int.MaxValue ? int.MaxValue : (int)maximumNumberOfRows)
                       .ConfigureAwait(false))
      {
        numberOfRowsProcessed++;
        // Returns the measured size, or -1 when this row was sampled away.
        long bytesRow =
          byteCounterOut.Add(owner, executionOptions, row);
        numberOfRowsReturned++;
        // A non-negative size from byteCounterOut is reused without measuring again; on -1 this
        // counter applies its own sampling.
        byteCounterIn.Add(
          owner,
          executionOptions,
          row,
          bytesRow);

        yield return row;
      }
    }
    finally
    {
      // Runs after enumeration ends or stops early, so quantity is the number of rows actually
      // yielded.
      activity2?.SetLabel(
        "quantity",
        numberOfRowsReturned);
      executionOptions.EndActivitySpanLocked(owner, activity2);

      thisStep.End(
        owner,
        executionOptions,
        numberOfRowsProcessed,
        numberOfRowsReturned,
        minimumNumberOfFields,
        maximumNumberOfFields,
        byteCounterOut.Bytes,
        byteCounterIn.Bytes);
    }
  }
}
