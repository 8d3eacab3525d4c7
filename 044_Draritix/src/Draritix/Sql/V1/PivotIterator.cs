using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Turns the values of a column into columns: 'PIVOT (aggregate FOR column IN (value, ...))'. The
/// rows are grouped by the columns which neither the aggregate nor the pivoted column use, and each
/// value listed gets a column holding the aggregate over the rows of the group with that value in
/// the pivoted column.
/// </summary>
/// <remarks>
/// The grouping itself is done by a <see cref="GroupByIterator"/> over the rows of the source
/// followed by, per value, the aggregated expression of the rows with that value (null for the
/// other rows), so every aggregate of a group by is available in a pivot.
/// </remarks>
public class PivotIterator : FirehoseResultSet
{
  private readonly FirehoseResultSet sourceFirehoseResultSet;

  private readonly GroupByIterator groupByIterator;

  private readonly int[] outputPositions;

  private readonly string pivotDescription;

  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepDescriptions.PIVOT;

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepKind.Pivot;

  protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    => pivotDescription;

  protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
  {
    yield return sourceFirehoseResultSet;
  }

  /// <summary>
  /// Constructs a pivot.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Step of the statement.</param>
  /// <param name="queryStatePerExecution">State of the execution.</param>
  /// <param name="manager">Provider manager.</param>
  /// <param name="sourceFirehoseResultSet">Rows to pivot.</param>
  /// <param name="alias">Alias of the pivot; empty for the alias of the source.</param>
  /// <param name="aggregation">The aggregate, over the columns of the source.</param>
  /// <param name="pivotSourceColumn">The column whose values become columns.</param>
  /// <param name="pivotSourceColumnIndex">Position of that column in the source.</param>
  /// <param name="pivotValues">The values which become columns, with their names.</param>
  public PivotIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IQueryStatePerExecution queryStatePerExecution,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    string alias,
    AggregationMetadata aggregation,
    AliasedColumn pivotSourceColumn,
    int pivotSourceColumnIndex,
    string[] pivotValues)
    : this(
      owner,
      executionOptions,
      manager,
      sourceFirehoseResultSet,
      alias,
      CreatePivot(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, manager, sourceFirehoseResultSet, aggregation, pivotSourceColumn, pivotSourceColumnIndex, pivotValues))
  {
  }

  private PivotIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    string alias,
    (SqlColumnDefinitionCollection fields, GroupByIterator groupByIterator, int[] outputPositions, string description) pivot)
    : base(
      owner,
      executionOptions,
      manager,
      string.IsNullOrEmpty(alias) ? sourceFirehoseResultSet.Alias : alias,
      pivot.fields,
      !string.IsNullOrEmpty(alias),
      sourceFirehoseResultSet.AuditInformation)
  {
    this.sourceFirehoseResultSet = sourceFirehoseResultSet;
    groupByIterator = pivot.groupByIterator;
    outputPositions = pivot.outputPositions;
    pivotDescription = pivot.description;
  }

  private static (SqlColumnDefinitionCollection fields, GroupByIterator groupByIterator, int[] outputPositions, string description) CreatePivot(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IQueryStatePerExecution queryStatePerExecution,
    IProviderManager manager,
    FirehoseResultSet source,
    AggregationMetadata aggregation,
    AliasedColumn pivotSourceColumn,
    int pivotSourceColumnIndex,
    string[] pivotValues)
  {
    ProjectionMetadata meta = aggregation.Meta;
    int sourceCount = source.FieldCount;

    // The rows are grouped by every column which neither the pivoted column nor the aggregate reads.
    DatabaseColumn[] aggregatedColumns = meta.Expr?.FieldsUsed ?? [];

    int[] groupPositions = Enumerable.Range(0, sourceCount)
      .Where(i => i != pivotSourceColumnIndex
                  && !aggregatedColumns.Any(c => ReferenceEquals(c, source.GetFieldByIndex(owner, executionOptions, i))
                                                 || SqlUtility.ColumnNameComparer.Equals(c.NameWithSourceAlias, source.GetFieldByIndex(owner, executionOptions, i).NameWithSourceAlias)))
      .ToArray();

    // The columns of the grouping go by position under names of their own, so that equally named
    // columns of the source stay apart.
    var groupingFields = new List<DatabaseColumn>(sourceCount + pivotValues.Length);

    for (int i = 0; i < sourceCount; i++)
    {
      DatabaseColumn field = source.GetFieldByIndex(owner, executionOptions, i).Clone(owner, executionOptions);
      field.Position = i;
      field.SetName(owner, executionOptions, PositionName(i), null);
      groupingFields.Add(field);
    }

    Type exprType = meta.ExprType ?? meta.Expr?.ExpressionType ?? typeof(object);
    exprType = Nullable.GetUnderlyingType(exprType) ?? exprType;

    bool isCount = meta.Aggregate == SqlGroupFunction.CountAggregateName;

    string dotnetDataType = isCount
      ? DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, typeof(long))
      : DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, exprType);

    string databaseDataType = isCount
      ? DatabaseDataType.GetDatabaseDataType(owner, executionOptions, typeof(long))
      : exprType == typeof(object)
        ? null
        : DatabaseDataType.GetDatabaseDataType(owner, executionOptions, exprType);

    var aggregations = new AggregationMetadata[pivotValues.Length];

    for (int k = 0; k < pivotValues.Length; k++)
    {
      int position = sourceCount + k;

      groupingFields.Add(new DatabaseColumn(owner, executionOptions, PositionName(position), dotnetDataType, databaseDataType, nullable: true, position: position));

      // Each value reads its own column: counted are the rows with a value there, as the column
      // is null for the rows with another value in the pivoted column.
      var valueMeta = new ProjectionMetadata
      {
        Alias = pivotValues[k],
        FullName = pivotValues[k],
        Name = pivotValues[k],
        IsAggregate = meta.IsAggregate,
        Aggregate = meta.Aggregate,
        Expr = meta.Expr,
        IsConstant = meta.IsConstant,
        IsDistinct = meta.IsDistinct,
        IsCountAll = false,
        Arguments = isCount ? null : meta.Arguments,
        ExprType = meta.ExprType,
        IsField = false,
        OrderBy = meta.OrderBy,
      };

      aggregations[k] = new AggregationMetadata(valueMeta, position, aggregation.OrderByColumns);
    }

    ProjectionMeta expression = meta.Expr;

    FirehoseResultSet groupingSource = new FirehoseResultSet(
      owner,
      executionOptions,
      manager,
      null,
      new SqlColumnDefinitionCollection(owner, executionOptions, groupingFields),
      (o, e, step, pool, qspe, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
        => SpreadValues(o, e, step, pool, qspe, source, expression, pivotSourceColumnIndex, pivotValues, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow),
      "Pivot values of " + pivotSourceColumn.FullName,
      SqlExecutionStepKind.Pivot,
      null,
      false,
      source.AuditInformation,
      null);

    GroupByIterator groupByIterator = new GroupByIterator(
      owner,
      executionOptions,
      sqlExecutionStep,
      queryStatePerExecution,
      manager,
      groupingSource,
      groupPositions.Select(i => new AliasedColumn(PositionName(i))).ToArray(),
      aggregations,
      [],
      aggregations);

    // The columns of the pivot: those grouped by, as the source has them, then one per value.
    var fields = new List<DatabaseColumn>(groupPositions.Length + pivotValues.Length);

    foreach (int i in groupPositions)
    {
      DatabaseColumn field = source.GetFieldByIndex(owner, executionOptions, i).Clone(owner, executionOptions);
      field.Position = fields.Count;
      fields.Add(field);
    }

    for (int k = 0; k < pivotValues.Length; k++)
    {
      DatabaseColumn field = groupByIterator.GetFieldByIndex(owner, executionOptions, sourceCount + k).Clone(owner, executionOptions);
      field.Position = fields.Count;
      field.SetName(owner, executionOptions, pivotValues[k], null);
      fields.Add(field);
    }

    string description = $"{meta.Aggregate?.ToString() ?? "aggregate"} of {(expression?.Data is DatabaseColumn column ? column.Name : "an expression")} for {pivotSourceColumn.FullName} in ({string.Join(", ", pivotValues)})";

    return (
      new SqlColumnDefinitionCollection(owner, executionOptions, fields),
      groupByIterator,
      groupPositions.Concat(Enumerable.Range(sourceCount, pivotValues.Length)).ToArray(),
      description);
  }

  private static string PositionName(int position) => "$pivot" + position;

  /// <summary>
  /// The rows of the source followed by, per value, the aggregated expression of the row when its
  /// pivoted column holds that value, else null.
  /// </summary>
  private static async IAsyncEnumerable<ISparseArray> SpreadValues(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    FirehoseResultSet source,
    ProjectionMeta expression,
    int pivotSourceColumnIndex,
    string[] pivotValues,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection? oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection? sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    int sourceCount = source.FieldCount;
    int length = sourceCount + pivotValues.Length;

    await foreach (ISparseArray row in source.GetDataEnumerator(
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
      ISparseArray spread = SparseArray.CreateWithPooling(owner, executionOptions, length, length, sparseArrayPool);

      for (int i = 0; i < sourceCount; i++)
      {
        spread[i] = row[i];
      }

      // The values listed are names of columns, so they are compared as names are.
      string pivotValue = DataBasicUtility.ConvertToString(owner, executionOptions, row[pivotSourceColumnIndex]);

      for (int k = 0; k < pivotValues.Length; k++)
      {
        if (pivotValue != null && SqlUtility.ColumnNameComparer.Equals(pivotValue, pivotValues[k]))
        {
          spread[sourceCount + k] = expression?.Projection(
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
      }

      yield return spread;
    }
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
      await foreach (ISparseArray grouped in groupByIterator.GetDataEnumerator(
                       owner,
                       executionOptions,
                       queryStatePerExecution,
                       thisStep,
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
        rowsIn++;
        bytesIn.Add(owner, executionOptions, grouped);

        ISparseArray row = SparseArray.CreateWithPooling(owner, executionOptions, outputPositions.Length, outputPositions.Length, sparseArrayPool);

        for (int j = 0; j < outputPositions.Length; j++)
        {
          row[j] = grouped[outputPositions[j]];
        }

        rowsOut++;
        bytesOut.Add(owner, executionOptions, row);

        yield return row;
      }
    }
    finally
    {
      thisStep.End(owner, executionOptions, rowsIn, rowsOut, groupByIterator.FieldCount, FieldCount, bytesIn.Bytes, bytesOut.Bytes);
    }
  }
}
