using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Renders the rows of a select with a FOR clause as documents: one column, with one row per
/// document.
/// </summary>
internal abstract class ForClauseIterator : FirehoseResultSet
{
  /// <summary>
  /// The rows to render.
  /// </summary>
  protected FirehoseResultSet Source { get; }

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepKind.Render;

  protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
  {
    yield return Source;
  }

  /// <summary>
  /// Constructs the rendering of the rows of a select.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="manager">Provider manager.</param>
  /// <param name="sourceFirehoseResultSet">The rows to render.</param>
  /// <param name="columnName">Name of the column of the documents.</param>
  /// <param name="columnType">Type of the documents.</param>
  protected ForClauseIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    string columnName,
    Type columnType)
    : base(
      owner,
      executionOptions,
      manager,
      sourceFirehoseResultSet.Alias,
      new SqlColumnDefinitionCollection(
        owner,
        executionOptions,
        [
          new DatabaseColumn(
            owner,
            executionOptions,
            0,
            columnName,
            DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, columnType),
            DatabaseDataType.GetDatabaseDataType(owner, executionOptions, columnType),
            nullable: true)
        ]),
      false,
      sourceFirehoseResultSet.AuditInformation)
  {
    Source = sourceFirehoseResultSet;
  }

  /// <summary>
  /// The number of rows in one document; null for all rows in one document.
  /// </summary>
  protected virtual long? RowsPerDocument => null;

  /// <summary>
  /// The document of the rows given.
  /// </summary>
  protected abstract object Render(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<ISparseArray> rows);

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

    long? rowsPerDocument = RowsPerDocument > 0 ? RowsPerDocument : null;
    var rows = new List<ISparseArray>();

    try
    {
      await foreach (ISparseArray row in Source.GetDataEnumerator(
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
        bytesIn.Add(owner, executionOptions, row);

        // A copy, as the rows of the source may be reused by its enumerator.
        rows.Add(SparseArray.CreateWithPooling(owner, executionOptions, row, null));

        if (rowsPerDocument != null && rows.Count >= rowsPerDocument)
        {
          ISparseArray document = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, Render(owner, executionOptions, rows));
          rows.Clear();
          rowsOut++;
          bytesOut.Add(owner, executionOptions, document);

          yield return document;
        }
      }

      // The rows left, or all rows when they are not split; no rows give no document.
      if (rows.Count > 0)
      {
        ISparseArray document = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, Render(owner, executionOptions, rows));
        rowsOut++;
        bytesOut.Add(owner, executionOptions, document);

        yield return document;
      }
    }
    finally
    {
      thisStep.End(owner, executionOptions, rowsIn, rowsOut, Source.FieldCount, FieldCount, bytesIn.Bytes, bytesOut.Bytes);
    }
  }
}
