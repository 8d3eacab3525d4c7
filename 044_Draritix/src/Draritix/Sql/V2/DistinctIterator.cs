/*
 * Removes duplicate rows from a source result set. The constructor hands the source to the base
 * without qualifying fields and checks a license. Iterator sends the base iterator's rows through
 * ExpressionUtility.Distinct and yields the result. It counts rows and columns for an execution
 * step and writes a progress trace on long runs.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

public class DistinctIterator : FirehoseResultSet
{
  public DistinctIterator(
    GlobalState owner, ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet
  )
    : base(
      owner, executionOptions, manager,
      sourceFirehoseResultSet.Alias,
      sourceFirehoseResultSet, false)
  {
    CheckLicense(owner, executionOptions, manager, "fenladex_sql_set_distinct", "distinct");
  }

  protected override IEnumerable<ISparseArray> Iterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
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
    var operationStartedUtc = DateTime.UtcNow;
    var lastStatusUpdateUtc = operationStartedUtc;

    var step = new SqlExecutionStep(
      owner, executionOptions,
      parentStep, "Distinct", null, Alias,
      null, null, operationStartedUtc);

    long rowsIn = 0;
    long rowsOut = 0;
    long bytesIn = 0;
    long bytesOut = 0;
    int columnsIn = 0;
    int columnsOut = 0;

    try
    {
      // The base iterator supplies the source rows under this step; only rows passed by Distinct
      // reach the loop.
      var results =
        ExpressionUtility.Distinct(owner, executionOptions,
          base.Iterator(owner, executionOptions, queryStatePerExecution,
            sparseArrayPool,
            step,
            outerRow,
            pSqlVariableRow,
            oldNewTriggerFields, oldTriggerRow, newTriggerRow,
            sourceTriggerFields, sourceTriggerRow)
        );

      foreach (var row in results)
      {
        // rowsIn counts rows after de-duplication, so it matches rowsOut unless the consumer stops
        // right after a yield.
        rowsIn++;

        yield return row;
        rowsOut++;

        // Both column counts come from the first row.
        if (columnsIn == 0)
        {
          columnsIn = row.Capacity;
        }

        if (columnsOut == 0)
        {
          columnsOut = row.Capacity;
        }

        // Progress is checked only on every 1000th row and logged only if more than 15 seconds
        // passed since the last log. For example, at row 2000 with the last log 20 seconds ago, it
        // logs and resets the timer.
        if (rowsIn % 1000 == 0
            && lastStatusUpdateUtc.AddSeconds(15) < DateTime.UtcNow)
        {
          var elapsedSeconds = (DateTime.UtcNow - operationStartedUtc).TotalSeconds;

          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Interim results for distinct: produced {rowsIn:N0} rows. Spent {elapsedSeconds:N0} seconds.",
            "itgendir107");

          lastStatusUpdateUtc = DateTime.UtcNow;
        }
      }
    }
    finally
    {
      // Closes the step whether enumeration finishes, throws, or is disposed early.
      step.End(
        owner, executionOptions,
        rowsIn, rowsOut, columnsIn, columnsOut, bytesIn, bytesOut);
    }
  }
}
