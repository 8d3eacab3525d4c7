using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Answers a select list of aggregates only (such as 'count(*)', 'min', 'max' and 'sum' over a
/// column) with one row that the data container computes over its filtered rows. When the data
/// container does not answer, the rows of the source are returned as computed by the engine.
/// </summary>
internal class AggregateIterator : FirehoseResultSet
{
  private readonly IDataSourceTree dataSourceTree;

  private readonly FirehoseResultSet primaryResultSet;

  private readonly AggregateRequest[] aggregateRequests;

  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => "Aggregate";

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepKind.Aggregate;

  protected override string? GetPlanAlgorithm(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepDescriptions.AGGREGATE_PUSHDOWN;

  protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    => string.Join(", ", aggregateRequests.Select(r => r.ToString()));

  /// <summary>
  /// Constructs the aggregate of a data container.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="manager">Provider manager.</param>
  /// <param name="dataSourceTree">Data source which is asked for the aggregates.</param>
  /// <param name="primaryResultSet">Rows of the data source, holding the filters to apply.</param>
  /// <param name="sourceFirehoseResultSet">The aggregates as computed by the engine, used when the data container does not answer.</param>
  /// <param name="aggregateRequests">The aggregates, one per column in order.</param>
  public AggregateIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    IDataSourceTree dataSourceTree,
    FirehoseResultSet primaryResultSet,
    FirehoseResultSet sourceFirehoseResultSet,
    AggregateRequest[] aggregateRequests)
    : base(
      owner,
      executionOptions,
      manager,
      sourceFirehoseResultSet.Alias,
      sourceFirehoseResultSet,
      false)
  {
    this.dataSourceTree = dataSourceTree;
    this.primaryResultSet = primaryResultSet;
    this.aggregateRequests = aggregateRequests;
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

    CurrentStep = thisStep;

    long rowsIn = 0;
    long rowsOut = 0;
    StepByteCounter bytesIn = new StepByteCounter(thisStep);
    StepByteCounter bytesOut = new StepByteCounter(thisStep);

    try
    {
      // The filters of the statement stand on the rows of the data source.
      object[] values = dataSourceTree.GetAggregates(
        owner,
        executionOptions,
        thisStep,
        primaryResultSet.MinimumFilterQueryObject,
        aggregateRequests);

      if (values != null)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"The data container computed the aggregates {GetPlanParameters(owner, executionOptions)}.",
          "itgenagg103",
          LoggingLevel.Debug);

        ISparseArray row = SparseArray.CreateWithPooling(owner, executionOptions, FieldCount, FieldCount, sparseArrayPool);

        for (int i = 0; i < values.Length && i < FieldCount; i++)
        {
          row[i] = ConvertToFieldType(owner, executionOptions, GetFieldByIndex(owner, executionOptions, i), values[i]);
        }

        rowsOut++;
        bytesOut.Add(owner, executionOptions, row);

        yield return row;

        yield break;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The data container did not compute the aggregates {GetPlanParameters(owner, executionOptions)}; they are computed over its rows.",
        "itgenagg104",
        LoggingLevel.Debug);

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
                       .WithCancellation(executionOptions.CancellationToken)
                       .ConfigureAwait(false))
      {
        rowsIn++;
        long size = bytesIn.Add(owner, executionOptions, row);
        rowsOut++;
        bytesOut.Add(owner, executionOptions, row, size);

        yield return row;
      }
    }
    finally
    {
      thisStep.End(owner, executionOptions, rowsIn, rowsOut, FieldCount, FieldCount, bytesIn.Bytes, bytesOut.Bytes);
    }
  }

  /// <summary>
  /// The value as the column declares it, such as a count given as an int32 for an int64 column.
  /// </summary>
  internal static object ConvertToFieldType(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn field, object value)
  {
    if (value == null || value is DBNull || field?.DotnetDataType == null)
    {
      return value is DBNull ? null : value;
    }

    Type type = TypeUtility.GetType(owner, executionOptions, field.DotnetDataType, false);
    type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;

    if (type == null || type.IsInstanceOfType(value) || value is not IConvertible || !typeof(IConvertible).IsAssignableFrom(type))
    {
      return value;
    }

    return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
  }
}
