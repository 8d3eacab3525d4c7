/*
 * Turns the rows of a source result set into one output row per group, or into a single aggregate
 * row when no grouping columns are set. Iterator groups the source rows on a combined key of the
 * grouping columns and works out each aggregation's expression once per execution. It then passes
 * each group to BuildGroupRow, which starts from the group's first row and writes aggregate
 * results and those constants into it by output position. With no grouping columns, empty input
 * and aggregates present, one row is still built from an empty placeholder row. The typed Sum
 * overloads add non-null values and return null when there are none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2
{
  public partial class GroupByIterator : FirehoseResultSet
  {
    /// <summary>
    /// Rows are yielded lazily. The finally block closes the execution step whether enumeration
    /// completes, stops early or throws.
    /// </summary>
    protected override IEnumerable<ISparseArray> Iterator(GlobalState owner, ExecutionOptions executionOptions,
      IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool,
      SqlExecutionStep parentStep,
      ISparseArray outerRow, ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
    {
      var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, parentStep, "Group by", groupByColumnNames,
        Alias, null, null, DateTime.UtcNow);
      
      // Only rowsOut is updated below; the other counters reach End with their starting values.
      long rowsIn = 0;
      long rowsOut = 0;
      long bytesIn = 0;
      long bytesOut = 0;
      
      int columnsIn = 0;
      int columnsOut = 0;

      try
      {
        var inputGroups
          = source.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, 
            outerRow, pSqlVariableRow, 
            oldNewTriggerFields, oldTriggerRow, newTriggerRow,
            sourceTriggerFields, sourceTriggerRow);

        // A null or empty index array both mean there is no GROUP BY column list.
        var hasGroupingColumns = groupByColumnIndexes != null && groupByColumnIndexes.Length > 0;

        IEnumerable<IGrouping<object?, ISparseArray>> groups;
        if (hasGroupingColumns)
        {
          // LINQ GroupBy reads the whole input on first enumeration and returns groups in the
          // order their keys first appear. The key joins the grouping column values with the
          // separator string shown.
          groups = inputGroups
            .GroupBy(
              c => ExpressionUtility.CombineColumnValues(owner, executionOptions, c, groupByColumnIndexes, "!!##%%&&(("));
        }
        else
        {
          // Without grouping columns the whole input becomes one group with a default key, and
          // that group may be empty.
          groups = new[]
          {
            // Bewerking op lege set.
            new SingleKeyGrouping<object?, ISparseArray>(inputGroups)
          };
        }

        // Projection gets null rows, so each expression is evaluated once, not per group. An
        // aggregation with no Expr still stores null at its position, and that null is written
        // into every output row.
        var constants = new Dictionary<int, object?>(aggregations.Length);

        foreach (var constMeta in aggregations)
        {
          var val = constMeta.Meta.Expr
            ?.Projection(
              owner, executionOptions, sqlExecutionStep, 
              sparseArrayPool, queryStatePerExecution, null, null, 
              oldNewTriggerFields, oldTriggerRow, newTriggerRow,
              sourceTriggerFields, sourceTriggerRow);

          constants[constMeta.Position] = val;
        }
        
        var dataYielded = false;

        foreach (var group in groups)
        {
          // Only the first group can reach this break, because dataYielded is true after it. In
          // practice only the single ungrouped grouping can be empty here, since GroupBy never
          // produces an empty group.
          if (!dataYielded && !group.Any())
          {
            // No data  -> Empty 'GROUP BY'.
            break;
          }
          
          yield return BuildGroupRow(owner, executionOptions, sqlExecutionStep, sparseArrayPool, group, pSqlVariableRow, 
            oldNewTriggerFields, oldTriggerRow, newTriggerRow,
            sourceTriggerFields, sourceTriggerRow, constants, false);

          rowsOut++;
          dataYielded = true;
        }

        // For example, an aggregate SELECT without GROUP BY over an empty source still returns one
        // row, flagged as an empty set. A placeholder row with source.Fields.Count columns and no
        // values stands in for the missing input.
        if (!hasGroupingColumns && !dataYielded && aggregatesByIndex.Count > 0)
        {
          // Bewerking op lege set in SELECT.

          var group =
            new SingleKeyGrouping<object?, ISparseArray>(
              new[]
              {

                SparseArray.CreateWithPooling(owner, executionOptions, 0, source.Fields.Count, sparseArrayPool,
                  Array.Empty<object>())
              });

          yield return BuildGroupRow(owner, executionOptions, sqlExecutionStep, sparseArrayPool, group, pSqlVariableRow, 
            oldNewTriggerFields, oldTriggerRow, newTriggerRow,
            sourceTriggerFields, sourceTriggerRow, constants, true);

          rowsOut++;
        }
      }
      finally
      {
        sqlExecutionStep.End(owner, executionOptions, rowsIn, rowsOut, columnsIn, columnsOut, bytesIn, bytesOut);
      }
    }

    /// <summary>
    /// Raises a system exception for a null or empty group, so callers must pass a group with at
    /// least one row.
    /// </summary>
    private ISparseArray BuildGroupRow(GlobalState owner, ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SparseArrayPool sparseArrayPool, IGrouping<object?, ISparseArray> group, ISparseArray? pSqlVariableRow, 
      SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow,
      Dictionary<int, object?> constants, bool isEmptySet)
    {
      if (group == null)
      {
        throw new DraritixSystemException(owner, executionOptions,
          "itgensql427", "Missing grouping.");
      }

      // The first row supplies the values of the non-aggregate columns in the output.
      var firstRow = group.FirstOrDefault();
      
      if (firstRow == null)
      {
        throw new DraritixSystemException(owner, executionOptions,
          "itgensql428", "Grouping has no first value.");
      }

      ISparseArray output;

      // With aggregates, the output is a row derived from firstRow through AppendFilledRows.
      // Otherwise firstRow itself is returned and written into.
      if (aggregateCount > 0)
      {
        output = AppendFilledRows(owner, executionOptions, sparseArrayPool, firstRow,
          0, aggregateCount);
      }
      else
      {
        output = firstRow;
      }
      
      // Select is lazy, so each aggregate delegate runs while the foreach below consumes it. Each
      // pair gives an output position and that aggregate's result for this group.
      var indexValues
        = aggregatesByIndex.Select(
          l =>
            new IndexedValue<int, object?>(l.Key,
              l.Value.Invoke(owner, executionOptions, sqlExecutionStep, sparseArrayPool, 
                group, isEmptySet, pSqlVariableRow,
                oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                sourceTriggerFields, sourceTriggerRow)));

      foreach (var indexValue in indexValues)
      {
        output[indexValue.Index] = indexValue.Value;
      }

      // Constants are written after the aggregates, so a constant replaces any aggregate value at
      // the same position.
      foreach (var constant in constants)
      {
        output[constant.Key] = constant.Value;
      }

      return output;
    }

    /// <summary>
    /// For expression "SUM", a null or empty columnName gives "$SUM", "t.amount" gives
    /// "t.$SUM_amount" and "amount" gives "$SUM_amount". A dot at index 0 does not split, so ".x"
    /// gives "$SUM_.x".
    /// </summary>
    private string BuildColumnAlias(string expression, string? columnName)
    {
      if (string.IsNullOrEmpty(columnName))
      {
        return $"${expression}";
      }

      var idxSeparatorTableNameAndAlias = columnName.IndexOf('.');

      if (idxSeparatorTableNameAndAlias > 0)
      {
        var tableNameAndAlias = columnName.Substring(0, idxSeparatorTableNameAndAlias);
        var referenceName = columnName.Substring(idxSeparatorTableNameAndAlias + 1);

        return $"{tableNameAndAlias}.${expression}_{referenceName}";
      }

      return $"${expression}_{columnName}";
    }

    /// <summary>
    /// Null items are skipped, and the result stays null if every item is null or the input is
    /// empty.
    /// </summary>
    private static short? Sum(IEnumerable<short?> ieArr)
    {
      short? result = null;

      foreach (var item in ieArr)
      {
        if (item == null)
          continue;

        if (result == null)
        {
          result = item;
        }
        else
        {
          // The sum is taken in int and then cast back to short. Unchecked, 30000 + 10000 gives
          // 40000, which becomes -25536.
          result = (short?)((int?)result + (int?)item);
        }
      }

      return result;
    }

    private static int? Sum(IEnumerable<int?> ieArr)
    {
      int? result = null;

      foreach (var item in ieArr)
      {
        if (item == null)
          continue;

        if (result == null)
        {
          result = item;
        }
        else
        {
          // Overflow follows the project's checked or unchecked setting, as with long below.
          result = result + item;
        }
      }

      return result;
    }
    
    private static long? Sum(IEnumerable<long?> ieArr)
    {
      long? result = null;

      foreach (var item in ieArr)
      {
        if (item == null)
          continue;

        if (result == null)
        {
          result = item;
        }
        else
        {
          result = result + item;
        }
      }

      return result;
    }
    
    private static decimal? Sum(IEnumerable<decimal?> ieArr)
    {
      decimal? result = null;

      foreach (var item in ieArr)
      {
        if (item == null)
          continue;

        if (result == null)
        {
          result = item;
        }
        else
        {
          // Decimal addition throws OverflowException when the result is out of range.
          result = result + item;
        }
      }

      return result;
    }
    
    private static float? Sum(IEnumerable<float?> ieArr)
    {
      float? result = null;

      foreach (var item in ieArr)
      {
        if (item == null)
          continue;

        if (result == null)
        {
          result = item;
        }
        else
        {
          // Float and double additions overflow to infinity instead of throwing.
          result = result + item;
        }
      }

      return result;
    }
    
    private static double? Sum(IEnumerable<double?> ieArr)
    {
      double? result = null;

      foreach (var item in ieArr)
      {
        if (item == null)
          continue;

        if (result == null)
        {
          result = item;
        }
        else
        {
          result = result + item;
        }
      }

      return result;
    }
    
    private int IndexOfColumn(AliasedColumn c)
    {
      return source.IndexOf(c.FullName, true);
    }

    /// <summary>
    /// The Key is always default. Enumeration goes straight to the wrapped sequence, so every
    /// enumeration of the grouping enumerates that sequence again.
    /// </summary>
    private class SingleKeyGrouping<T0, T1>(IEnumerable<T1> elements) : IGrouping<T0, T1>
    {
      private IEnumerable<T1> items = elements;

      public T0 Key => default;

      public IEnumerator<T1> GetEnumerator()
      {
        return this.items.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }
    }
  }
}
