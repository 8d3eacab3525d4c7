/*
 * Builds the per-group aggregate functions of a GROUP BY operator for standard deviation, count
 * and list aggregation. Each function is stored in aggregationEvaluations under the aggregated
 * column index, paired with its metadata, and is run later with a group of rows. The column's type
 * and name come from the existing field at that index when index is below FieldCount, and
 * otherwise from the backup arguments. Count also appends an int64 result field to Fields. A
 * static helper appends a run of repeated values to a row, and the iterator streams the rows
 * produced by PipeData.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1;

/// <summary>
/// Engine row operator implementation for the <c>GROUP BY</c> clause.
/// </summary>
public partial class GroupByIterator: FirehoseResultSet
{
  /// <summary>
  /// Registers a standard deviation over column index, picking the conversion from the column's
  /// .NET type name; unsupported types raise itgensql010 with the type and column name in the
  /// message.
  /// </summary>
  public void StandardDeviation(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    AggregationMetadata aggregationMetadata,
    int index,
    bool distinct,
    Type backupDataType,
    string backupColumnName)
  {
    string dotnetDataType;
    string columnName;

    // An index at or past FieldCount has no field yet, so the caller's backup type and name stand
    // in.
    if (index < FieldCount)
    {
      var field = GetFieldByIndex(owner, executionOptions, index);
      var outerColumn = GetDataTypeChecked(owner, executionOptions, field);

      dotnetDataType = outerColumn.DotnetDataTypeChecked;
      columnName = outerColumn.Name;
    }
    else
    {
      dotnetDataType = GetDataTypeChecked(owner, executionOptions, backupDataType);
      columnName = backupColumnName;
    }

    try
    {
      // Every numeric type converts each value to decimal before the deviation; "null" feeds only
      // nulls. The lambdas ignore their own parameters and use the captured owner,
      // executionOptions, index and distinct. An unknown type throws while this switch is
      // evaluated, so the catch below still decorates the error.
      ConstantProjectionFunction aggregationFunction
        = dotnetDataType switch
          {
            "decimal" => (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
              group.StandardDeviation(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index]), distinct),
            "double" => (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
              group.StandardDeviation(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index]), distinct),
            "float" => (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
              group.StandardDeviation(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index]), distinct),
            "int16" => (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
              group.StandardDeviation(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index]), distinct),
            "int32" => (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
              group.StandardDeviation(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index]), distinct),
            "int64" => (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
              group.StandardDeviation(v => DataUtility.ConvertToDecimal(owner, executionOptions, v[index]), distinct),
            "null" => (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
              group.StandardDeviation(v => (int?)null, distinct),
            _ => throw new
              ValidationException(
                owner,
                executionOptions,
                "itgensql010",
                Helpers.Translations
                  .GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_sql010_user_message_par2")
                  .FormatSafe(dotnetDataType, columnName))
          };

      // Registration is keyed by index, so the group evaluator finds this function through the
      // column it aggregates.
      aggregationEvaluations
        .AddSafe
        (
          owner,
          executionOptions,
          index,
          (aggregationFunction, aggregationMetadata)
        );
    }
    catch (Exception exception)
    {
      // Attaches the inputs and the resolved type and name to exception.Data, so the rethrown
      // error carries this context.
      exception.Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-index", index);

      exception.Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-distinct", distinct);

      exception.Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-backup-data-type", backupDataType?.GetReadableName());

      exception.Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-backup-column-name", backupColumnName);

      exception.Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-dotnet-data-type", dotnetDataType);

      exception.Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-sd-column-name", columnName);
      // A bare throw keeps the original stack trace.
      throw;
    }
  }

  /// <summary>
  /// Registers a COUNT aggregate and appends its int64 result column, named from "cnt" and the
  /// counted column.
  /// </summary>
  public void Count(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IQueryStatePerExecution queryStatePerExecution,
    AggregationMetadata aggregationMetadata,
    int index,
    bool distinct,
    bool countAll,
    Type backupDataType,
    string backupColumnName,
    ProjectionMeta[] arguments)
  {
    string columnName;

    if (index < FieldCount)
    {
      var field = GetFieldByIndex(owner, executionOptions, index);
      var column = GetDataTypeChecked(owner, executionOptions, field);

      columnName = column.Name;
    }
    else
    {
      columnName = backupColumnName;
    }

    ConstantProjectionFunction aggregationFunction;

    // Inside each lambda below, distinct names the lambda's own parameter, given when the function
    // is evaluated; the method's distinct only chooses which lambda is built.
    if (countAll)
    {
      // The counting-all form counts every row of the group, nulls included, and gives 0 when the
      // evaluation-time distinct is true.
      aggregationFunction = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
        distinct
          ? 0L
          : (long)group.LongCount();
    }
    else
    {
      // A null argument list counts as empty; no argument counts the value at index, one argument
      // counts a projected expression, and more than one raises itgensql157.
      arguments ??= [];

      var column
        = arguments.Length switch
          {
            1 => arguments[0],
            > 1 => throw new ValidationException(owner, executionOptions, "itgensql157", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql157_user_message")),
            _ => null
          };

      if (column != null)
      {
        var _ = Fields.ToArray();

        if (distinct)
        {
          // Counts distinct non-null projected values by grouping on the projection and dropping
          // the null key; for projections 1, null, 1, 2 the count is 2.
          aggregationFunction = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
            distinct
              ? 0L
              : (long)group
                .GroupBy(v => column.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, queryStatePerExecution, v, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow))
                .Where(w => w.Key != null)
                .LongCount();
        }
        else
        {
          // Counts rows whose projection is non-null; for 1, null, 1, 2 this gives 3.
          aggregationFunction = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
            distinct
              ? 0L
              : (long)group
                .Where(v => column.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, queryStatePerExecution, v, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) != null)
                .LongCount();
        }
      }
      else
      {
        // Without an argument expression the same two counts run directly on the stored value at
        // index.
        if (distinct)
        {
          aggregationFunction = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
            distinct
              ? 0L
              : (long)group
                .GroupBy(v => v[index])
                .Where(w => w.Key != null)
                .LongCount();
        }
        else
        {
          aggregationFunction = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
            distinct
              ? 0L
              : (long)group
                .Where(v => v[index] != null)
                .LongCount();
        }
      }
    }

    aggregationEvaluations
      .AddSafe
      (
        owner,
        executionOptions,
        index,
        (aggregationFunction, aggregationMetadata)
      );

    // The new field takes position FieldCount, so it lands right after the existing fields.
    Fields.Add
    (
      owner
      , executionOptions
      , new DatabaseColumn
        (
          owner
          , executionOptions
          , FieldCount
          , AggregateColumnName
            (
              "cnt"
              , columnName
            )
          , "int64"
          , null
        )
    );

    flushDone++;
  }

  /// <summary>
  /// Registers a string aggregation that joins the group's values at index, optionally deduplicated
  /// and ordered.
  /// </summary>
  public void ListAggregate(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IQueryStatePerExecution queryStatePerExecution,
    AggregationMetadata aggregationMetadata,
    int index,
    Type backupDataType,
    string backupColumnName,
    ProjectionMeta[] arguments,
    bool distinct,
    (int column, SortDirection sortDirection)[]? orderbyColumns)
  {
    string columnName;

    if (index < FieldCount)
    {
      var field = GetFieldByIndex(owner, executionOptions, index);
      var outerColumn = GetDataTypeChecked(owner, executionOptions, field);

      columnName = outerColumn.Name;
    }

    arguments ??= [];
    string? separator;

    // One argument is the separator, evaluated once here with no row, so it has to be a constant
    // expression; none gives ", " and more than one raises itgensql044.
    switch (arguments.Length)
    {
      case 1:
        var separatorlValue = arguments[0].Projection(owner, executionOptions, sqlExecutionStep, null, queryStatePerExecution, null, null, null, null, null, null, null);
        separator = DataBasicUtility.ConvertToString(owner, executionOptions, separatorlValue);
        break;

      default:
        {
          if (arguments.Length > 1)
          {
            throw new ValidationException(owner, executionOptions, "itgensql044", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql044_user_message"));
          }

          separator = ", ";
          break;
        }
    }

    // The separator, distinct and orderbyColumns are fixed when this function is built, not when
    // it runs.
    ConstantProjectionFunction aggregationFunction
      = (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, group, _distinct, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
      {
        IEnumerable<ISparseArray> grouped = group;

        // Keeps only the first row for each value at index, so ordering by other columns uses that
        // row's values.
        if (distinct)
        {
          grouped =
            grouped
              .GroupBy(w => w[index])
              .Select(aa => aa.First());
        }

        // Each listed column is a sort key, the first applied with OrderBy and the later ones with
        // ThenBy. An empty array skips the loop and leaves the rows unsorted.
        if (orderbyColumns != null)
        {
          var notFirst = true;

          foreach (var (position, sortDirection) in orderbyColumns)
          {
            // The flag is true only for the first entry.
            if (notFirst)
            {
              grouped
                = sortDirection == SortDirection.Ascending
                  ? grouped.OrderBy(ae => ae[position], SqlTextComparison.SortKeyComparer)
                  : grouped.OrderByDescending(af => af[position], SqlTextComparison.SortKeyComparer);

              notFirst = false;
            }
            else
            {
              // The cast holds because the first key already produced an ordered sequence.
              var typed = (IOrderedEnumerable<ISparseArray>)grouped;

              grouped
                = sortDirection == SortDirection.Ascending
                  ? typed.ThenBy(ag => ag[position], SqlTextComparison.SortKeyComparer)
                  : typed.ThenByDescending(ah => ah[position], SqlTextComparison.SortKeyComparer);
            }
          }
        }
        else
        {
          // With no ORDER BY the values are sorted by the aggregated value itself.
          grouped
            = grouped.OrderBy(ai => ai[index], SqlTextComparison.SortKeyComparer);
        }

        // Nulls and empty strings are dropped before joining; values "b", null, "a", "" with the
        // default separator give "a, b". A null separator joins as an empty string.
        var result
          = StringifyFormat.JoinNull(separator ?? string.Empty,
            grouped
              .Select(aj => aj[index])
              .Where(
                ak =>
                {
                  if (ak is string str)
                  {
                    return !string.IsNullOrEmpty(str);
                  }

                  return ak != null;
                })
          );

        return result;
      };

    aggregationEvaluations
      .AddSafe
      (
        owner,
        executionOptions,
        index,
        (aggregationFunction, aggregationMetadata)
      );
  }

  /// <summary>
  /// Returns row followed by valuesCount copies of index; with valuesCount 3 and index 7 the row
  /// gains 7, 7, 7. The new array is taken from sparseArrayPool.
  /// </summary>
  private static ISparseArray ConvertBool(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SparseArrayPool sparseArrayPool,
    ISparseArray row,
    int index,
    int valuesCount
  )
  {
    var array = SparseArray.CreateWithPooling(owner, executionOptions, valuesCount, sparseArrayPool);

    for (var i = 0; i < valuesCount; i++)
    {
      ((ISparseArray)array)[i] = index;
    }

    var result = MultiSparseArray.ConcatRows(owner, executionOptions, row, array);

    return result;
  }

    /// <summary>
    /// Streams each row from PipeData unchanged; await using disposes the enumerator when the loop
    /// ends or the consumer stops early.
    /// </summary>
    protected override async IAsyncEnumerable<ISparseArray> Iterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        SqlExecutionStep parentStep,
        ISparseArray? outerRow,
        ISparseArray? pSqlVariableRow,
        SqlColumnDefinitionCollection? oldNewTriggerFields,
        ISparseArray? oldTriggerRow,
        ISparseArray? newTriggerRow,
        SqlColumnDefinitionCollection? sourceTriggerFields,
        ISparseArray? sourceTriggerRow)
    {
      await using var enumerator = PipeData(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
        .GetAsyncEnumerator();

      while (await enumerator.MoveNextAsync())
      {
        yield return enumerator.Current;
      }
    }
}
