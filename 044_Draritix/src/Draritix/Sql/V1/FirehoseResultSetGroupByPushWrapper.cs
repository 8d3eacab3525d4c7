using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Answers a grouped select list with the groups that the data container computes over its
/// filtered rows: each row of the data container holds the grouping key followed by the
/// aggregates, and each column of the select list is read from its position in that row. When the
/// data container does not answer, the rows of the source are returned as grouped by the engine.
/// </summary>
internal class FirehoseResultSetGroupByPushWrapper : FirehoseResultSet
{
  private readonly IDataSourceTree dataSourceTree;

  private readonly FirehoseResultSet primarySourceResultSet;

  private readonly DatabaseColumn[] groupingColumns;

  private readonly AggregateRequest[] aggregateRequests;

  private readonly int[] outputIndexPerProjection;

  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepDescriptions.GROUP_BY;

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepKind.GroupBy;

  protected override string? GetPlanAlgorithm(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepDescriptions.GROUP_BY_PUSHDOWN;

  protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    => string.Join(", ", groupingColumns.Select(c => c.Name).Concat(aggregateRequests.Select(r => r.ToString())));

  /// <summary>
  /// Constructs the grouping of a data container.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="manager">Provider manager.</param>
  /// <param name="dataSourceTree">Data source which is asked for the groups.</param>
  /// <param name="primarySourceResultSet">Rows of the data source, holding the filters to apply.</param>
  /// <param name="sourceFirehoseResultSet">The select list as grouped by the engine, used when the data container does not answer.</param>
  /// <param name="groupingColumns">The grouping key, as the data container names it.</param>
  /// <param name="aggregateRequests">The aggregates, after the grouping key in each row of the data container.</param>
  /// <param name="outputIndexPerProjection">For each column of the select list its position in a row of the data container.</param>
  public FirehoseResultSetGroupByPushWrapper(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    IDataSourceTree dataSourceTree,
    FirehoseResultSet primarySourceResultSet,
    FirehoseResultSet sourceFirehoseResultSet,
    DatabaseColumn[] groupingColumns,
    AggregateRequest[] aggregateRequests,
    int[] outputIndexPerProjection)
    : base(
      owner,
      executionOptions,
      manager,
      sourceFirehoseResultSet.Alias,
      sourceFirehoseResultSet,
      false)
  {
    this.dataSourceTree = dataSourceTree;
    this.primarySourceResultSet = primarySourceResultSet;
    this.groupingColumns = groupingColumns;
    this.aggregateRequests = aggregateRequests;
    this.outputIndexPerProjection = outputIndexPerProjection;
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
      IReadOnlyList<object[]> groups = dataSourceTree.GetGroupedAggregates(
        owner,
        executionOptions,
        thisStep,
        primarySourceResultSet.MinimumFilterQueryObject,
        groupingColumns,
        aggregateRequests);

      if (groups != null)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"The data container computed {groups.Count:N0} group(s) of {GetPlanParameters(owner, executionOptions)}.",
          "itgenagg105",
          LoggingLevel.Debug);

        foreach (object[] group in groups)
        {
          executionOptions.CancellationToken.ThrowIfCancellationRequested();

          rowsIn++;

          ISparseArray row = SparseArray.CreateWithPooling(owner, executionOptions, FieldCount, FieldCount, sparseArrayPool);

          for (int i = 0; i < outputIndexPerProjection.Length && i < FieldCount; i++)
          {
            int index = outputIndexPerProjection[i];

            row[i] = index < group.Length
              ? AggregateIterator.ConvertToFieldType(owner, executionOptions, GetFieldByIndex(owner, executionOptions, i), group[index])
              : null;
          }

          rowsOut++;
          bytesOut.Add(owner, executionOptions, row);

          yield return row;
        }

        yield break;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The data container did not compute the groups of {GetPlanParameters(owner, executionOptions)}; they are computed over its rows.",
        "itgenagg106",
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
}
