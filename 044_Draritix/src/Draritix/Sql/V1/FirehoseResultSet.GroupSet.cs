using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// The rows of a grouping with the expressions over its aggregates computed.
/// </summary>
public partial class FirehoseResultSet
{
  /// <summary>
  /// Constructs the rows of a grouping with the group set: each expression of the select list
  /// computed over the aggregates of the row of its group, at its position in the row.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="manager">Driving infrastructure.</param>
  /// <param name="sourceFirehoseResultSet">The rows of the groups.</param>
  /// <param name="groupSet">The expressions, each with the position where its value is placed.</param>
  /// <param name="groupKeys">The texts of the expressions, for the execution plan.</param>
  public FirehoseResultSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    (int position, ProjectionMeta meta)[] groupSet,
    string groupKeys)
    : this(
      owner,
      executionOptions,
      manager,
      sourceFirehoseResultSet.Alias,
      sourceFirehoseResultSet,
      false)
  {
    sourceFuncStepDescription = $"Group expressions {groupKeys}";
    sourceFuncStepKind = SqlExecutionStepKind.Projection;

    // The function takes precedence over the resultset it reads, which stays the source in the
    // plan and for the filters.
    sourceFunc = (o, e, step, pool, queryStatePerExecution, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
      => ComputeGroupSet(o, e, step, pool, queryStatePerExecution, sourceFirehoseResultSet, groupSet, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
  }

  private static async IAsyncEnumerable<ISparseArray> ComputeGroupSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    FirehoseResultSet sourceFirehoseResultSet,
    (int position, ProjectionMeta meta)[] groupSet,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection? oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection? sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    await foreach (ISparseArray row in sourceFirehoseResultSet.GetDataEnumerator(
                     owner,
                     executionOptions,
                     queryStatePerExecution,
                     sqlExecutionStep,
                     sparseArrayPool,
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
      // A copy, as the rows of the source may be reused by its enumerator.
      ISparseArray result = SparseArray.CreateWithPooling(owner, executionOptions, row, sparseArrayPool);

      foreach ((int position, ProjectionMeta meta) in groupSet)
      {
        result[position] = meta.Projection(
          owner,
          executionOptions,
          sqlExecutionStep,
          sparseArrayPool,
          queryStatePerExecution,
          row,
          pSqlVariableRow,
          oldNewTriggerFields,
          oldTriggerRow,
          newTriggerRow,
          sourceTriggerFields,
          sourceTriggerRow);
      }

      yield return result;
    }
  }
}
