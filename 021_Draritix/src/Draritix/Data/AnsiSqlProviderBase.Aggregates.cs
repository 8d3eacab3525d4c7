/*
 * Asks the platform to group the rows of one data container in a single select with group by,
 * instead of fetching the rows, and returns each group as its grouping values followed by its
 * aggregates. Whenever the answer might differ from the engine's own grouping, or anything cannot
 * be built, read or converted, the method returns Incapable with no rows rather than an error.
 * Grouping expressions are built once and used both in the select list and in the group by clause.
 * The aggregate SQL is appended after them, and at most one filter clause is added. Each aggregate
 * cell of the result is then brought to its declared type by ConvertAggregateValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Numerics;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
///   Grouping without the rows: the grouping and the aggregates are asked of the platform in a
///   single statement on the table of the data container, together with its filter. Where the
///   answer could differ from the one the engine would give itself, nothing is pushed down.
/// </summary>
public abstract partial class AnsiSqlProviderBase
{
    /// <summary>
    ///   Fetch the grouped aggregates by letting the platform group the rows.
    /// </summary>
    /// <param name="owner">The context; required.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The execution step.</param>
    /// <param name="entityFields">The entity fields of the data container.</param>
    /// <param name="queryObject">The query object with the filters; optional.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="groupingColumns">The columns to group by.</param>
    /// <param name="aggregateRequests">The aggregates to calculate per group.</param>
    protected override (ActionResultStatus, IReadOnlyList<object[]>) FetchGroupedAggregatesInternal(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      DatabaseColumn[] groupingColumns,
      AggregateRequest[] aggregateRequests)
    {
      // The exclusion check runs first, so an excluded data container declines without any of the
      // argument checks below being reached.
      if (this.IsGroupByPushdownExcluded(owner, executionOptions, sqlExecutionStep, entityFields))
      {
        return (ActionResultStatus.Incapable, null);
      }

      // A push-down needs at least one grouping column and at least one aggregate; an empty or
      // null list of either declines.
      if (groupingColumns == null ||
          groupingColumns.Length == 0 ||
          aggregateRequests == null ||
          aggregateRequests.Length == 0)
      {
        return (ActionResultStatus.Incapable, null);
      }

      // This name is resolved outside the try so the catch block can attach it to any exception
      // thrown later.
      string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

      try
      {
        // A query for a point in time is never pushed down, and a trace says why.
        if (queryObject is not null && queryObject.PointInTime.HasValue)
        {
          Trace(string.Concat("No group by pushed to '", fullQualifiedName, "': the query asks for a point in time."), "itgenagg005", null);

          return (ActionResultStatus.Incapable, null);
        }

        // The group limit is read before any SQL is built; zero or a negative value means grouping
        // is switched off for this data container.
        long maximumGroups = this.GetMaximumGroupsPushedDown(owner, executionOptions, sqlExecutionStep);

        if (maximumGroups <= 0L)
        {
          Trace(string.Concat("No group by pushed to '", fullQualifiedName, "': grouping is switched off on this data container."), "itgenagg059", null);

          return (ActionResultStatus.Incapable, null);
        }

        // Only the metadata half of the returned pair is used, and without metadata there is no
        // table definition to build the statement from.
        DataContainerColumnMetadata metadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullQualifiedName, true).Item2;

        if (metadata is null)
        {
          return (ActionResultStatus.Incapable, null);
        }

        // The value of the first metadata entry serves as the table definition for the table name
        // and the text grouping strategy.
        ObjectDefinition objectDefinition = metadata.FirstOrDefault().Value;

        string escapedTableName = GetEscapedTableName(owner, executionOptions, sqlExecutionStep, queryObject, entityFields, objectDefinition, false);

        string[] groupingExpressions = new string[groupingColumns.Length];

        for (int index = 0; index < groupingColumns.Length; index++)
        {
          string escapedColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, groupingColumns[index].Name, false, false);

          // Text columns need a strategy confirming the platform compares text the way the engine
          // does, since a looser comparison would merge distinct values into one group.
          if (groupingColumns[index].DotnetDataTypeChecked == "string")
          {
            (bool supported, string expressionFormat) = GetTextGroupingStrategy(owner, executionOptions, sqlExecutionStep, objectDefinition, groupingColumns[index]);

            if (!supported)
            {
              Trace($"No group by pushed to '{fullQualifiedName}': it has not been established that '{this.Name}' groups text the way the engine does, so '{groupingColumns[index].Name}' would risk folding two values into one.", "itgenagg060", null);

              return (ActionResultStatus.Incapable, null);
            }

            // A null format groups on the bare column, and otherwise the escaped name fills
            // placeholder {0}; for example the format "lower({0})" with escaped name E gives
            // "lower(E)".
            groupingExpressions[index] = expressionFormat == null
              ? escapedColumnName
              : string.Format(CultureInfo.InvariantCulture, expressionFormat, escapedColumnName);
          }
          else
          {
            groupingExpressions[index] = escapedColumnName;
          }
        }

        // Grouping expressions come first and in order, so result column i is grouping column i
        // and the aggregates follow; the capacity is only an estimate of 32 characters per column.
        StringBuilder selectList = new StringBuilder(32 * (groupingColumns.Length + aggregateRequests.Length));

        foreach (string groupingExpression in groupingExpressions)
        {
          if (selectList.Length > 0)
          {
            selectList.Append(", ");
          }

          selectList.Append(groupingExpression);
        }

        // The aggregate SQL is appended after the grouping expressions, and a false answer means
        // some aggregate cannot be expressed, so the whole push-down declines.
        if (!this.AppendAggregateSql(owner, executionOptions, sqlExecutionStep, fullQualifiedName, aggregateRequests, selectList))
        {
          return (ActionResultStatus.Incapable, null);
        }

        (string, QueryObject)[] whereClauses = queryObject is null
          ? null
          : GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, false, false);

        // Several clauses would mean several statements whose filters may overlap, and adding
        // their groups could count a row twice, so only a single clause is accepted.
        if (whereClauses != null && whereClauses.Length > 1)
        {
          Trace($"No group by pushed to '{fullQualifiedName}': the filters assemble into {whereClauses.Length:N0} statements, which may overlap.", "itgenagg061", whereClauses.Length);

          return (ActionResultStatus.Incapable, null);
        }

        StringBuilder sql = new StringBuilder(256);
        sql.Append("select ");
        sql.Append(selectList.ToString());
        sql.Append(" from ");
        sql.Append(escapedTableName);

        ParameterList sqlParameters;

        // Without a filter there are no parameters, and every row of the table is grouped.
        if (whereClauses == null || whereClauses.Length == 0)
        {
          sqlParameters = null;
        }
        else
        {
          // The clause text goes in as given between the table name and the group by, and its
          // parameters come from the query object paired with that clause.
          sql.Append(' ');
          sql.Append(whereClauses[0].Item1);
          sqlParameters = GetQueryObjectSqlParameters(owner, executionOptions, whereClauses[0].Item2);
        }

        sql.Append(" group by ");

        // The group by repeats the exact expressions of the select list, including any text
        // format, so the selected values are the grouping keys.
        for (int index = 0; index < groupingExpressions.Length; index++)
        {
          if (index > 0)
          {
            sql.Append(", ");
          }

          sql.Append(groupingExpressions[index]);
        }

        string statement = sql.ToString();

        (ActionResultStatus status, ResultSet resultSet) = PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, statement, sqlParameters, fullQualifiedName, null, null);

        // A failed statement or a missing result set declines rather than throwing.
        if (!status.IsSuccessState() || resultSet is null)
        {
          return (ActionResultStatus.Incapable, null);
        }

        // The limit is checked after the answer arrives; with a maximum of 1,000, an answer of
        // 1,001 groups declines and returns none of them.
        if (resultSet.Data.Count > maximumGroups)
        {
          Trace($"No group by pushed to '{fullQualifiedName}': the platform answered {resultSet.Data.Count:N0} group(s), past the maximum of {maximumGroups:N0}. Add a filter or raise 'group-by-pushdown-max-groups'.", "itgenagg006", resultSet.Data.Count);

          return (ActionResultStatus.Incapable, null);
        }

        int width = groupingColumns.Length + aggregateRequests.Length;

        List<object[]> rows = new List<object[]>(resultSet.Data.Count);

        foreach (ISparseArray row in resultSet.Data)
        {
          object[] values = new object[width];

          for (int index = 0; index < width; index++)
          {
            // A row shorter than the expected width is padded with null.
            object value = index < row.Length ? row[index] : null;

            // Grouping values are copied unchanged. A null aggregate, such as one over a group
            // whose values are all null, also stays null and is not treated as a failure.
            if (index >= groupingColumns.Length && value != null)
            {
              // Aggregate cells are offset by the grouping count; with 2 grouping columns, cell 3
              // belongs to aggregate request 1.
              AggregateRequest request = aggregateRequests[index - groupingColumns.Length];

              value = ConvertAggregateValue(owner, executionOptions, value, request);

              // ConvertAggregateValue returns null only when it cannot convert a non-null value,
              // and a single bad cell declines the whole result.
              if (value == null)
              {
                Trace($"No group by pushed to '{fullQualifiedName}': the value '{this.Name}' answered for '{request.Function}' cannot be brought to the type declared for it.", "itgenagg062", null);

                return (ActionResultStatus.Incapable, null);
              }
            }

            values[index] = value;
          }

          rows.Add(values);
        }

        Trace($"Pushed a group by over {groupingColumns.Length:N0} column(s) with {aggregateRequests.Length:N0} aggregate(s) to '{this.Name}' as '{statement}', answering {rows.Count:N0} group(s).", "itgenagg004", rows.Count);

        return (ActionResultStatus.Successful, rows);
      }
      catch (Exception ex)
      {
        // The table and the aggregate list are attached to the exception's data before it is
        // rethrown with its original stack.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-grouped-aggregates-table", fullQualifiedName, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-grouped-aggregates-requests", string.Join(", ", aggregateRequests.Select(w => w.ToString())), false);

        throw;
      }

      // Writes the Debug-level trace for each outcome, tagged with the provider name and the
      // table, plus an optional count.
      void Trace(string message, string code, long? count)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          message,
          code,
          LoggingLevel.Debug,
          (DateTime?)null,
          (string)null,
          (double?)null,
          count,
          (string[])null,
          this.Name,
          fullQualifiedName,
          (string)null,
          (string)null,
          (string)null,
          (object)null,
          (object)null,
          (object)null,
          (object)null,
          (object)null,
          (object)null,
          (object)null,
          (object)null,
          (object)null,
          (object)null,
          (string)null,
          (string)null,
          (string)null,
          (IPAddress)null,
          (string)null,
          false,
          (double?)null,
          (Guid?)null);
      }
    }

    /// <summary>
    ///   Whether the column holds an integer of at most 32 bits.
    /// </summary>
    /// <param name="w">The column.</param>
    private static bool IsSmallIntegerColumn(
       DatabaseColumn w)
    {
      string x = w.DotnetDataTypeChecked;

      if (x == "sbyte" ||
          x == "byte" ||
          x == "int16" ||
          x == "uint16" ||
          x == "int32" ||
          x == "uint32")
      {
        return true;
      }

      return false;
    }

    /// <summary>
    ///   Bring the value the statement answered for this aggregate to the type declared for it:
    ///   a count as a long, an average as a decimal or long depending on the column, any other
    ///   aggregate as the type of the column. Null where there is no column or the value cannot be
    ///   converted.
    /// </summary>
    /// <param name="owner">The context; required.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="value">The value the statement answered, of an unpredictable type.</param>
    /// <param name="request">The aggregate, with its column.</param>
    private static object ConvertAggregateValue(
      GlobalState owner,
      ExecutionOptions executionOptions,
      object value,
      AggregateRequest request)
    {
      // Any exception during conversion, including overflow, becomes null for the caller to
      // report.
      try
      {
        if (request.Function == AggregateFunction.Count)
        {
          // A BigInteger is cast explicitly, and one outside the long range throws
          // OverflowException, which the catch turns into null.
          return value is BigInteger integer ? (long)integer : DataUtility.ConvertToLong(owner, executionOptions, value);
        }

        DatabaseColumn column = request.Column;

        // Every aggregate except a count needs its column to know the target type; without one the
        // result is null.
        if (!(column is not null))
        {
          return null;
        }

        if (request.Function == AggregateFunction.Avg)
        {
          // Only a column declared as decimal gets a decimal average; every other column type gets
          // a long.
          bool typed = SqlUtility.ColumnNameComparer.Equals(column.DotnetDataTypeChecked, "decimal");

          if (value is BigInteger integer)
          {
            return typed
              ? (object)(decimal)integer
              : (long)integer;
          }

          return typed
            ? (object)DataUtility.ConvertToDecimal(owner, executionOptions, value)
            : DataUtility.ConvertToLong(owner, executionOptions, value);
        }

        // Any other aggregate takes the column's declared type: a value already of that type is
        // returned as is, and anything else is converted.
        Type type = DotnetDataType.GetType(owner, executionOptions, column.DotnetDataTypeChecked, false);

        return type.IsInstanceOfType(value)
          ? value
          : DataUtility.ConvertTo(owner, executionOptions, type, value, null, false);
      }
      catch (Exception)
      {
        // The caller reports that the aggregate could not be brought to the declared type.
        return null;
      }
    }
  }
