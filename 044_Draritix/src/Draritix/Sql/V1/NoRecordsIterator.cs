using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Takes the columns of its source and returns no rows, without reading the source: the result of
/// a join on a condition that is constantly false, or of the side of a join that is left out.
/// </summary>
public class NoRecordsIterator : FirehoseResultSet
{
  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => "No records";

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepKind.Filter;

  protected override long? GetPlanEstimatedRows(GlobalState owner, ExecutionOptions executionOptions)
    => 0;

  /// <summary>
  /// The source is never read, so the plan names none.
  /// </summary>
  protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
    => [];

  /// <summary>
  /// No filter has to reach the source, as it is never read.
  /// </summary>
  protected override bool IsFilterCommutative => false;

  public NoRecordsIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet)
    : base(
      owner,
      executionOptions,
      manager,
      sourceFirehoseResultSet.Alias,
      sourceFirehoseResultSet,
      false)
  {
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
      null,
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

    CurrentStep = thisStep;

    thisStep.End(owner, executionOptions, 0, 0, FieldCount, FieldCount, 0, 0);

    yield break;
  }
}

/// <summary>
/// The result of a where clause which no row can pass, such as a condition that is constantly
/// false: the columns of the source without any row.
/// </summary>
public class EmptyResultSet : NoRecordsIterator
{
  public EmptyResultSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet)
    : base(owner, executionOptions, manager, sourceFirehoseResultSet)
  {
  }
}
