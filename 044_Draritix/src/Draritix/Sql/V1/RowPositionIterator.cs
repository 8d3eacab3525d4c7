/*
 * Numbers the rows of a firehose result set: each output row copies a source row and appends its
 * zero-based position as an int64 last column. The constructor builds the widened column list and
 * the symbol table. Iterator streams the source rows through a new execution step, copying fields
 * and counting bytes in and out, and ends that step with the row counts when enumeration stops for
 * any reason.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;




namespace Draritix.Sql.V1
{
  /// <summary>
  /// Returns each row of the source with its zero-based row position as value of an
  /// additional last column.
  /// </summary>
  internal class RowPositionIterator
    : FirehoseResultSet
  {
    /// <summary>
    /// Supplies the rows and estimates; its field count fixes the ordinal of the added column.
    /// </summary>
    private readonly FirehoseResultSet source;

    public RowPositionIterator
    (
      GlobalState      owner,
      ExecutionOptions executionOptions,
      IProviderManager manager,
      FirehoseResultSet source,
      string           columnName
    )
      : base
        (
          owner,
          executionOptions,
          manager,
          source.Alias,
          source,
          false
        )
    {
      this.source = source;

      var fields
        = new SqlColumnDefinitionCollection
          (
            owner,
            executionOptions,
            source.Fields
          );

      // The position column gets ordinal source.FieldCount, right after the source columns; with
      // three source columns it is column 3 of four.
      fields.Add
      (
        owner,
        executionOptions,
        new DatabaseColumn
          (
            owner,
            executionOptions,
            source.FieldCount,
            columnName,
            "int64",
            null
          )
      );

      Fields = fields;

      SymbolTable
        = SymbolTableFactory.Create
          (
            this,
            owner,
            executionOptions,
            Alias,
            null,
            null,
            0
          );
    }

    /// <summary>
    /// Each source row gives exactly one output row.
    /// </summary>
    protected override bool IsRowCountPreserving => true;

    protected override string GetPlanDescription
    (
      GlobalState      owner,
      ExecutionOptions executionOptions
    )
    {
      return "Positions of the rows";
    }

    protected override long? GetPlanEstimatedRows
    (
      GlobalState      owner,
      ExecutionOptions executionOptions
    )
    {
      // Same as the source estimate, since rows are neither added nor removed.
      return source.GetEstimatedRows(owner, executionOptions);
    }

    protected override
      async
      IAsyncEnumerable<ISparseArray>
      Iterator
      (
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        IQueryStatePerExecution       queryStatePerExecution,
        SparseArrayPool               sparseArrayPool,
        SqlExecutionStep              parentStep,
        ISparseArray?                 outerRow,
        ISparseArray?                 pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray?                 oldTriggerRow,
        ISparseArray?                 newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray?                 sourceTriggerRow
      )
    {
      var currentStep
        = new SqlExecutionStep
          (
            owner,
            executionOptions,
            parentStep,
            "Positions of the rows",
            null,
            Alias,
            null,
            null,
            DateTime.UtcNow,
            null,
            null,
            null,
            null,
            null
          )
          {
            EstimatedRows = source.GetEstimatedRows(owner, executionOptions)
          };

      CurrentStep = currentStep;

      // Counts the rows yielded so far, which is also the position of the next row.
      long rowPosition = 0L;

      var bytesIn   = new StepByteCounter(currentStep);
      var bytesOut  = new StepByteCounter(currentStep);
      var sourceFieldCount = source.FieldCount;
      // One extra slot holds the position.
      var outputFieldCount = sourceFieldCount + 1;

      try
      {
        // The options' cancellation token stops the source enumeration, and ConfigureAwait(false)
        // continues without the captured context.
        await
          foreach
          (
            var row
            in source.GetDataEnumerator
            (
              owner,
              executionOptions,
              queryStatePerExecution,
              currentStep,
              sparseArrayPool,
              outerRow,
              pSqlVariableRow,
              oldNewTriggerFields,
              oldTriggerRow,
              newTriggerRow,
              sourceTriggerFields,
              sourceTriggerRow
            )
            .WithCancellation(executionOptions.CancellationToken)
            .ConfigureAwait(false)
          )
        {
          bytesIn.Add(owner, executionOptions, row);

          ISparseArray newRow = SparseArray.CreateWithPooling(owner, executionOptions, outputFieldCount, outputFieldCount, sparseArrayPool);

          for (var i = 0; i < sourceFieldCount; i++)
          {
            newRow[i] = row[i];
          }

          // Example: the first three source rows get 0, 1 and 2 here, and rowPosition ends at 3.
          newRow[sourceFieldCount] = rowPosition;

          // Incremented before the yield, so a row the consumer stops after is still counted when
          // the step ends.
          rowPosition++;

          bytesOut.Add(owner, executionOptions, newRow);

          yield return newRow;
        }
      }
      finally
      {
        // Runs in finally, so the step is ended on completion, cancellation, failure or early
        // disposal. The rows in and the rows out are both rowPosition because the count is
        // preserved.
        currentStep.End
        (
          owner,
          executionOptions,
          rowPosition,
          rowPosition,
          sourceFieldCount,
          outputFieldCount,
          bytesIn.Bytes,
          bytesOut.Bytes
        );
      }
    }
  }
}
