/*
 * Widens each row of a source result set with extra columns computed by a subclass. The
 * constructor builds the field list as the source's fields followed by clones of the new fields,
 * numbered after them, and keeps the source for iteration. While iterating, each source row is
 * stored in OriginalRow before ProduceRow is called, so a subclass reads the current source row
 * from there. The source row and the produced row are then joined side by side into one output
 * row, and the counts are recorded on an execution step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

public abstract class ChainedFirehose : FirehoseResultSet
{
  /// <summary>
  /// The source row currently being widened; set before each ProduceRow call and left at the last
  /// row once enumeration ends.
  /// </summary>
  public ISparseArray OriginalRow
  {
    get;
    private set;
  }


  protected FirehoseResultSet ChainedFirehoseResultSet
  {
    get;
    private set;
  }


  public ChainedFirehose(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet, SqlColumnDefinitionCollection sourceFields)
    : base(
      owner, executionOptions, manager,
      sourceFirehoseResultSet.Alias,
      AddFields(
        owner, executionOptions,
        sourceFirehoseResultSet.Alias, sourceFirehoseResultSet.Fields, sourceFields), true)
  {
    ChainedFirehoseResultSet = sourceFirehoseResultSet;

    // Extends this set's minimum filter with the source's, tagged as coming from a Where clause.
    ExtendMinimumFilterQueryObject(owner, executionOptions, sourceFirehoseResultSet?.MinimumFilterQueryObject, FilterSource.Where);
  }


  private static SqlColumnDefinitionCollection AddFields(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string alias,
    SqlColumnDefinitionCollection sourceFields,
    SqlColumnDefinitionCollection newFields)
  {
    var newFieldsArray =
      new DatabaseColumn[newFields.Count];

    for (var i = 0; i < newFields.Count; i++)
    {
      // The clone gets sourceFields.Count + i as its third argument, so with 3 source fields the
      // two new fields get 3 and 4, following the source columns.
      newFieldsArray[i] =
        newFields[i].Clone(
          owner, executionOptions, sourceFields.Count + i);
    }

    var aggregatedList = sourceFields
      .Concat(newFieldsArray);

    return QualifyFields(owner, executionOptions, alias, aggregatedList);
  }


  protected override IEnumerable<ISparseArray> Iterator(
    GlobalState owner, ExecutionOptions executionOptions,
    IQueryStatePerExecution queryStatePerExecution,
    SparseArrayPool sparseArrayPool,
    SqlExecutionStep parentStep,
    ISparseArray outerRow,
    ISparseArray pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields,
    ISparseArray oldTriggerRow,
    ISparseArray newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields,
    ISparseArray sourceTriggerRow
  )
  {
    var step = new SqlExecutionStep(
      owner, executionOptions,
      parentStep, "Column chaining into wider list", null, Alias,
      null, null, DateTime.UtcNow);

    long rowsIn = 0;
    long rowsOut = 0;
    long bytesIn = 0;
    long bytesOut = 0;
    int columnsIn = 0;
    int columnsOut = 0;

    try
    {
      // The source is enumerated under this step, so its work is nested beneath the chaining step.
      foreach (var sourceRow in ChainedFirehoseResultSet
        .GetDataEnumerator(
          owner, executionOptions, queryStatePerExecution, sparseArrayPool, step,
          outerRow, pSqlVariableRow,
          oldNewTriggerFields, oldTriggerRow, newTriggerRow,
          sourceTriggerFields, sourceTriggerRow))
      {
        OriginalRow = sourceRow;

        rowsIn++;

        var rowProduced =
          ProduceRow(
            owner, executionOptions, step,
            queryStatePerExecution, sparseArrayPool,
            pSqlVariableRow,
            oldNewTriggerFields, oldTriggerRow, newTriggerRow,
            sourceTriggerFields, sourceTriggerRow
          );

        // Column count in is taken from the first row only.
        if (columnsIn == 0)
        {
          columnsIn = sourceRow.Capacity;
        }

        ISparseArray newRow;

        // If only one side holds values, that row is reused as is. For example, a source Length of
        // 3 and a produced Length of 0 returns the source row. When both are non-empty, or both
        // are empty, the two are wrapped together.
        if (sourceRow.Length > 0
            && rowProduced.Length == 0)
        {
          newRow = sourceRow;
        }
        else if (sourceRow.Length == 0
                 && rowProduced.Length > 0)
        {
          newRow = rowProduced;
        }
        else
        {
          newRow = new MultiSparseArray(owner, executionOptions, new[] { sourceRow, rowProduced });
        }

        yield return newRow;

        // Counted after the yield resumes, so a row the consumer never asked past is not counted.
        rowsOut++;
        columnsOut = newRow.Capacity;
      }

      // Reached only when the source is fully enumerated, not when the consumer stops early.
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Column chaining with alias '{Alias}' returned {rowsOut:N0} rows from sources by combining the list of columns into a wider column list.",
        "itgencfe002",
        null, null, null, rowsOut);

    }
    finally
    {
      // Runs on completion, on exception, or when the enumerator is disposed early, so the step is
      // always closed.
      step.End(
        owner, executionOptions,
        rowsIn, rowsOut, columnsIn, columnsOut, bytesIn, bytesOut);
    }
  }

  /// <summary>
  /// Returns the new columns for the row in OriginalRow. Its Length is read, so it must not be
  /// null; a Length of zero means no new values.
  /// </summary>
  protected abstract ISparseArray ProduceRow(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IQueryStatePerExecution queryStatePerExecution,
    SparseArrayPool sparseArrayPool,
    ISparseArray pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields,
    ISparseArray oldTriggerRow,
    ISparseArray newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields,
    ISparseArray sourceTriggerRow
  );
}
