/*
 * Registers per-group aggregate functions for standard deviation, count and list (string join) in
 * aggregatesByIndex, keyed by argument index, and builds filler rows for grouped results. Each
 * registering method first resolves a column name and, for standard deviation, a lower-cased .NET
 * type name, from the column metadata of Fields when the index falls inside it, or otherwise from
 * the backup type and name passed in. The registered lambdas do no work at registration time; they
 * run later over each group of ISparseArray rows. Count alone also appends an int64 result column
 * to Fields and increments aggregateCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V2
{
  public partial class GroupByIterator
  {
    #region Function-dependent actions.
    /// <summary>
    /// Processes a 'standard deviation' aggregated function.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="index">Argument index.</param>
    /// <param name="distinct">If a distinct must be aggregated.</param>
    /// <param name="backupDataType"></param>
    /// <param name="backupColumnName"></param>
    public void StandardDeviation(GlobalState owner, ExecutionOptions executionOptions, int index, bool distinct, Type backupDataType, string backupColumnName)
    {
      string dotnetDataType;
      string columnName;

      // An index inside Fields takes type and name from that field's metadata; otherwise the
      // caller-supplied backup type and name stand in.
      if (index < this.Fields.Count)
      {
        var column = ColumnMetadata(Fields[index].Name);
        // Lower-casing is needed because the switch below matches only lower-case names such as
        // "int32".
        dotnetDataType = column.DotnetDataType.ToLower();
        columnName = column.Name;
      }
      else
      {
        dotnetDataType = Draritix.Data.DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, backupDataType);
        columnName = backupColumnName;
      }

      try
      {
        // The type decides which converter each row value goes through, so the standard deviation
        // is computed over the matching numeric type.
        switch (dotnetDataType)
        {
          case "decimal":
            {
              // The lambda ignores its own owner and options parameters and uses the ones captured
              // from this call.
              aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, pDistinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                  group.StandardDeviation(k => DataUtility.ConvertToDecimal(owner, executionOptions, k[index]), distinct), null, null);
            }
            break;

          case "double":
            {
              aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, pDistinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                  group.StandardDeviation(k => DataUtility.ConvertToDouble(owner, executionOptions, k[index]), distinct), null, null);
            }
            break;

          case "float":
            {
              aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, pDistinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                  group.StandardDeviation(k => DataUtility.ConvertToFloat(owner, executionOptions, k[index]), distinct), null, null);
            }
            break;

          case "int16":
            {
              // Short values are cast to int? so they go through the same StandardDeviation path
              // as the other integer columns.
              aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, pDistinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                  group.StandardDeviation(k => (int?)DataUtility.ConvertToShort(owner, executionOptions, k[index]), distinct), null, null);
            }
            break;

          case "int32":
            {
              aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, pDistinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                  group.StandardDeviation(k => DataUtility.ConvertToInt32(owner, executionOptions, k[index]), distinct), null, null);
            }
            break;

          case "int64":
            {
              aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, pDistinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                  group.StandardDeviation(k => DataUtility.ConvertToLong(owner, executionOptions, k[index]), distinct), null, null);
            }
            break;

          case "null":
            {
              // A column typed as null gives a null value for every row, whatever the row holds.
              aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, pDistinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
                  group.StandardDeviation<Draritix.Data.ISparseArray>(k => (int?)null, distinct), null, null);
            }
            break;

          default:
            // An unsupported type such as string fails here, while the aggregate is being set up
            // and not later while groups are evaluated; the message carries the type and the
            // column name.
            throw new ValidationException(owner, executionOptions, "itgensql010", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql010_user_message_par2").FormatSafe(dotnetDataType, columnName));
        }
      }
      catch (Exception ex)
      {
        // The context keys are added to the exception, also to the ValidationException thrown just
        // above, before it goes on; AddOrKeep leaves a key that is already set alone.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-index", index);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-distinct", distinct);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-backup-data-type", backupDataType?.Name);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-backup-column-name", backupColumnName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-dotnet-data-type", dotnetDataType);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-column-name", columnName);

        // A bare throw rethrows the same exception, keeping its original stack trace.
        throw;
      }
    }

    /// <summary>
    /// Processes a 'count' aggregated function.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="queryStatePerExecution"></param>
    /// <param name="index">Argument index.</param>
    /// <param name="distinct">If a distinct must be aggregated.</param>
    /// <param name="countAll">Count all rows or only the non null values.</param>
    /// <param name="backupDataType"></param>
    /// <param name="backupColumnName"></param>
    /// <param name="arguments"></param>
    public void Count(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IQueryStatePerExecution queryStatePerExecution, int index, bool distinct, bool countAll, Type backupDataType, string backupColumnName, ProjectionMeta[] arguments)
    {
      string columnName;

      if (index < this.Fields.Count)
      {
        // The null-conditional gives a null name when no metadata is found for the field, instead
        // of throwing.
        columnName = ColumnMetadata(Fields[index].Name)?.Name;
      }
      else
      {
        columnName = backupColumnName;
      }

      // Counting all rows uses group.Count(), so rows whose value is null are counted as well.
      if (countAll)
      {
        aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, distinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
          distinct ? 0 : group.Count(), null, null);

        // The result column goes at the current end of Fields, with an alias built from "cnt" and
        // the column name, and is typed int64.
        Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, Fields.Count, BuildColumnAlias("cnt", columnName), "int64"));

        aggregateCount++;

        return;
      }

      ProjectionMeta column;
      // Count accepts at most one argument expression; with none, the value at the index in each
      // row is counted directly.
      if (arguments.Length == 1)
      {
        column = arguments[0];
      }
      else if (arguments.Length > 1)
      {
        throw new ValidationException(owner, executionOptions, "itgensql157", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql157_user_message"));
      }
      else
      {
        // countAll == false
        column = null;
      }

      if (column == null)
      {
        // With distinct, rows are grouped by their value and the null group is dropped; for values
        // 3, 3, null, 5 this gives 2, while the non-distinct branch below gives 3.
        if (distinct)
        {
          aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, distinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
            (distinct ? 0 : group.GroupBy(k => k[index]).Where(l => l.Key != null).Count()), null, null);
        }
        else
        {
          aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, distinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
            distinct ? 0 : group.Where(k => k[index] != null).Count(), null, null);
        }

        Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, Fields.Count, BuildColumnAlias("cnt", columnName), "int64"));

        aggregateCount++;

        return;
      }

      var groupFields = Fields.ToArray();

      if (distinct)
      {
        // The argument expression is evaluated once for each row in the group, using the state
        // passed in at evaluation time together with the captured queryStatePerExecution.
        aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, distinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
            distinct ? 0 : group.GroupBy(k => column.Projection(_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, queryStatePerExecution, k, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow))
              .Where(l => l.Key != null).Count(), null, null);
      }
      else
      {
        aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, distinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
            distinct ? 0 : group.Where(k => column.Projection(_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, queryStatePerExecution, k, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) != null).Count(), null, null);
      }

      // Every path that is not countAll ends here, so each Count call adds exactly one result
      // column and one to aggregateCount.
      Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, Fields.Count, BuildColumnAlias("cnt", columnName), "int64"));

      aggregateCount++;
    }

    /// <summary>
    /// Calculates aggregrated value 'list'.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="queryStatePerExecution"></param>
    /// <param name="index"></param>
    /// <param name="distinct"></param>
    /// <param name="orderbyColumns"></param>
    /// <param name="backupDataType"></param>
    /// <param name="backupColumnName"></param>
    /// <param name="arguments"></param>
    public void ListAggregate(
      GlobalState owner, ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      int index, Type backupDataType, string backupColumnName,
      ProjectionMeta[] arguments,
      bool distinct,
      (int IndexAdministration, SortDirection SortDirection)[] orderbyColumns)
    {
      string columnName;

      // Unlike Count, this method adds no column to Fields and leaves aggregateCount unchanged.
      if (index < this.Fields.Count)
      {
        columnName = ColumnMetadata(Fields[index].Name)?.Name;
      }
      else
      {
        columnName = backupColumnName;
      }

      string separator;

      if (arguments.Length == 1)
      {
        // The single argument is evaluated once, with no row and no trigger data, so it yields a
        // fixed separator string before any group is seen.
        separator = DataBasicUtility.ConvertToString(owner, executionOptions, arguments[0].Projection(owner, executionOptions, sqlExecutionStep, null, queryStatePerExecution, null, null, null, null, null, null, null));
      }
      else if (arguments.Length > 1)
      {
        throw new ValidationException(owner, executionOptions, "itgensql044", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql044_user_message"));
      }
      else
      {
        // With no argument the values are joined with a comma and a space.
        separator = ", ";
      }

      aggregatesByIndex.AddSafe(owner, executionOptions, index, (_owner, _executionOptions, _sqlExecutionStep, pSparseArrayPool, group, pDistinct, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
      {
        // Each step below only wraps the sequence, so the whole chain runs when JoinNull
        // enumerates it.
        IEnumerable<ISparseArray> resultRows = group;

        if (distinct)
        {
          // Distinct keeps the first row for each value at the index, so any ordering below uses
          // the sort columns of that kept row.
          resultRows = resultRows.GroupBy(l => l[index]).Select(m =>
          {
            var result = m.FirstOrDefault();

            // FirstOrDefault gives null when the first row in the group is itself a null
            // reference.
            if (result == null)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgensql429", "Missing first row in group.");
            }

            return result;
          });
        }

        if (orderbyColumns != null)
        {
          var isFirst = true;

          // Each entry holds a column position and a direction; an empty array leaves the rows in
          // their group order.
          foreach (var (position, sortDirection) in orderbyColumns)
          {
            if (isFirst)
            {
              // The first sort key must start an ordering with OrderBy, and later keys refine it
              // with ThenBy.
              if (sortDirection == SortDirection.Ascending)
                resultRows = resultRows.OrderBy(u => u[position]);
              else
                resultRows = resultRows.OrderByDescending(v => v[position]);

              isFirst = false;
            }
            else
            {
              // The cast succeeds because the first pass of the loop has already replaced
              // resultRows with an ordered sequence.
              if (sortDirection == SortDirection.Ascending)
                resultRows = ((IOrderedEnumerable<ISparseArray>)resultRows).ThenBy(w => w[position]);
              else
                resultRows = ((IOrderedEnumerable<ISparseArray>)resultRows).ThenByDescending(x => x[position]);
            }
          }
        }

        // Only the value at the aggregated index goes into the joined text; the sort columns only
        // decide the order.
        var resultRowsValues = resultRows.Select(y => y[index]);

        // Null values and empty strings are dropped, so values "a", "", null, "b" with the default
        // separator give "a, b".
        var resultRow = resultRowsValues.Where(z =>
          {
            if (z is string strZ)
            {
              return !string.IsNullOrEmpty(strZ);
            }

            return z != null;
          });

        return StringifyFormat.JoinNull(separator, resultRow);
      }, null, null);
    }
    #endregion

    /// <summary>
    /// Appends a number of columns filled with the same value to a row.
    /// </summary>
    private static ISparseArray AppendFilledRows(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, ISparseArray row, int value, int count)
    {
      // The filler comes from the pool and is sized to the number of extra columns wanted.
      ISparseArray filler = SparseArray.CreateWithPooling(owner, executionOptions, count, sparseArrayPool, Array.Empty<object>());

      // Every filler slot gets the same value; with count 3 and value 0 the row is followed by
      // three 0 columns, and with count 0 nothing is added.
      for (int i = 0; i < count; i++)
      {
        filler[i] = value;
      }

      // The result combines the original row and the filler into one row, the original columns
      // first.
      return MultiSparseArray.ConcatRows(owner, executionOptions, row, filler);
    }
  }
}
