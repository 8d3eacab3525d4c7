namespace Draritix.Sql.V1;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Numerics;

using static Draritix.Basics.Helpers;

/// <summary>An SQL Select statement.</summary>
internal partial class SelectStatementTree : StatementTree<DraritixSQL.SelectStatementContext>
{
  private void SubstituteFieldsOnQueryObject(
    GlobalState owner,
    ExecutionOptions executionOptions,
    QueryObject queryObject,
    ref FirehoseResultSet dataToReturn)
  {
    if (queryObject != null)
    {
      foreach(var simpleFilter in queryObject.GetAllFilters())
      {
        if (simpleFilter.Field != null)
        {
          var field = simpleFilter.Field;
          // A filter column not found in the result fields keeps its original definition, since
          // the lookup does not throw.
          var fieldUnaliased = dataToReturn.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, field.NameWithSourceAlias, throwIfNotExists: false);
          if (fieldUnaliased != null)
          {
            simpleFilter.Field = fieldUnaliased;
          }
        }

        // A value or second value that is itself a column is mapped the same way as the field.
        if (simpleFilter.Value is DatabaseColumn databaseColumnOfValue)
        {
          var databaseColumnOfValueUnaliased = dataToReturn.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, databaseColumnOfValue.NameWithSourceAlias, throwIfNotExists: false);
          if (databaseColumnOfValueUnaliased != null)
          {
            simpleFilter.Value = databaseColumnOfValueUnaliased;
          }
        }

        if (simpleFilter.Value2 is DatabaseColumn databaseColumnOfValue2)
        {
          var databaseColumnOfValue2Unaliased = dataToReturn.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, databaseColumnOfValue2.NameWithSourceAlias, throwIfNotExists: false);
          if (databaseColumnOfValue2Unaliased != null)
          {
            simpleFilter.Value2 = databaseColumnOfValue2Unaliased;
          }
        }

        // Runs after the substitutions above, so it compares the columns as they stand after the
        // aliases were resolved.
        if (simpleFilter.Value is DatabaseColumn databaseColumn && simpleFilter.Field == databaseColumn)
        {
          switch(simpleFilter.CompareOperator)
          {
            case CompareOperator.Equals:
            case CompareOperator.Like:
              // Equality and pattern comparisons of a column with itself hold for every row with a
              // value, so they become an IsNull filter with the value false.
              simpleFilter.CompareOperator = CompareOperator.IsNull;
              simpleFilter.Value = false;
              break;

            case CompareOperator.NotEqual:
            case CompareOperator.NotLike:
              // Their negations of a column with itself become an Always filter with the value false.
              simpleFilter.CompareOperator = CompareOperator.Always;
              simpleFilter.Value = false;
              break;

            case CompareOperator.MoreThan:
            case CompareOperator.MoreThanOrEqual:
            case CompareOperator.LessThan:
            case CompareOperator.LessThanOrEqual:
              // Range comparisons of a column with itself stay as they are. Instead, the result
              // set is wrapped, which is why dataToReturn is passed by ref.
              dataToReturn = new ProviderFirehoseResultSetWrapper(owner, executionOptions, Manager, dataToReturn);
              break;
          }
        }
      }
    }
  }

  private FirehoseResultSet ApplyOuterAlias(GlobalState owner, ExecutionOptions executionOptions, FirehoseResultSet resultSet, string alias)
  {
    FirehoseResultSet dataToReturn;

    // A null or empty alias hands the result set back unwrapped.
    if (!string.IsNullOrEmpty(alias))
    {
      dataToReturn = new AliasIterator(owner, executionOptions, Manager, alias, resultSet, true);
    }
    else
    {
      dataToReturn = resultSet;
    }

    return dataToReturn;
  }

  private T GetSingleOrDefault<T>(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    T[]                list,
    string             context)
  {
    // A null or empty list gives the default of T rather than an error.
    if ((list == null)||list.Length==0)
    {
      return default(T);
    }

    // More than one entry is an error. The context names the clause in the message.
    if (list.Length > 1)
    {
      throw new DraritixSqlException(owner, executionOptions, "itgensst022", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sst022_msg_par1"), context));
    }

    return list[0];
  }

  /// <summary>
  /// Lets the data container compute the grouping and the aggregates when every grouping column
  /// is a column of the source and every select list entry is either a grouping column or an
  /// aggregate the data container can compute.
  /// </summary>
  /// <remarks>
  /// Supported aggregates are 'count(*)', 'min' and 'max' over a column, and 'sum' over a column
  /// of an exact numeric data type. A '*', a constant, an expression, a distinct aggregate or a
  /// select list without any aggregate declines the push.
  /// </remarks>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">Run-time execution options.</param>
  /// <param name="manager">The provider manager.</param>
  /// <param name="groupByColumns">The grouping columns, by the names of the select list.</param>
  /// <param name="projMetadata">The projection, one entry per select part.</param>
  /// <param name="rawMetadata">The raw columns of the data container.</param>
  /// <param name="dataSourceTree">The data source.</param>
  /// <param name="primarySourceResultSet">The primary source.</param>
  /// <param name="dataToReturn">The iterator tree so far.</param>
  /// <returns>The iterator tree which groups in the data container, or the tree as handed over when the shape cannot be pushed.</returns>
  private static FirehoseResultSet TryPushGroupBy(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    AliasedColumn[] groupByColumns,
    List<ProjectionMetadata> projMetadata,
    SqlColumnDefinitionCollection rawMetadata,
    IDataSourceTree dataSourceTree,
    FirehoseResultSet primarySourceResultSet,
    FirehoseResultSet dataToReturn)
  {
    // The grouping key, as the data container names it.
    var groupingColumns = new DatabaseColumn[groupByColumns.Length];
    for (var groupByColumnsIx = 0; groupByColumnsIx < groupByColumns.Length; groupByColumnsIx++)
    {
      DatabaseColumn? rawColumn = null;
      // The first raw column whose name matches wins, in the order of the raw metadata.
      foreach (var column in rawMetadata.Cast<DatabaseColumn>())
      {
        if (SqlUtility.ColumnNameComparer.Equals(column.Name, groupByColumns[groupByColumnsIx].Column))
        {
          rawColumn = column;
          break;
        }
      }

      // A single grouping column that is not in the source is enough to decline the whole push.
      if (rawColumn == null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"No group by pushed: the grouping column '{groupByColumns[groupByColumnsIx].FullName}' is not a column of the source.", "itgenagg089");
        return dataToReturn;
      }

      groupingColumns[groupByColumnsIx] = rawColumn;
    }

    // The selection list: each expression is a grouping column, or an aggregate the data
    // container can compute - the mapping records, per expression, where its value is.
    var aggregateRequests = new List<AggregateRequest>(projMetadata.Count);
    var outputIndexPerProjection = new int[projMetadata.Count];

    string? singleRowOnlyReason = null;

    for (var projectionIx = 0; projectionIx < projMetadata.Count; projectionIx++)
    {
      var projection = projMetadata[projectionIx];

      // The first reason found stops the scan. The push is then declined as a whole, never done
      // for part of the list.
      if (projection.IsSelectAll || projection.IsConstant)
      {
        singleRowOnlyReason = projection.IsSelectAll
          ? "the select list holds a `*`"
          : "the select list holds a constant";
        break;
      }

      if (!projection.IsAggregate)
      {
        var groupByColumn = projection.Expr?.Data as DatabaseColumn;

        var groupingIx = -1;
        if (groupByColumn != null)
        {
          for (var i = 0; i < groupingColumns.Length; i++)
          {
            if (SqlUtility.ColumnNameComparer.Equals(groupingColumns[i].Name, groupByColumn.Name))
            {
              groupingIx = i;
              break;
            }
          }
        }

        if (groupingIx < 0)
        {
          singleRowOnlyReason = $"'{groupByColumn?.Name ?? "an expression"}' is neither an aggregate nor one of the grouping columns";
          break;
        }

        // A grouping column in the select list reads its value from its position in the grouping
        // key.
        outputIndexPerProjection[projectionIx] = groupingIx;
        continue;
      }

      if (projection.IsDistinct)
      {
        singleRowOnlyReason = "an aggregate is distinct";
        break;
      }

      AggregateRequest? request = null;

      // Only count(*) is pushed. A count over a column falls through and declines the push.
      if (SqlUtility.ColumnNameComparer.Equals(projection.Aggregate, SqlGroupFunction.CountAggregateName) && projection.IsCountAll)
      {
        request = new AggregateRequest(AggregateFunction.Count, null);
      }
      else if ((SqlUtility.ColumnNameComparer.Equals(projection.Aggregate, SqlGroupFunction.MinAggregateName)
                || SqlUtility.ColumnNameComparer.Equals(projection.Aggregate, SqlGroupFunction.MaxAggregateName))
               && projection.Expr?.Data is DatabaseColumn minMaxColumn)
      {
        request = new AggregateRequest(
          SqlUtility.ColumnNameComparer.Equals(projection.Aggregate, SqlGroupFunction.MinAggregateName)
            ? AggregateFunction.Min
            : AggregateFunction.Max,
          minMaxColumn);
      }
      else if (SqlUtility.ColumnNameComparer.Equals(projection.Aggregate, SqlGroupFunction.SumAggregateName)
               && projection.Expr?.Data is DatabaseColumn sumColumn
               && IsExactNumericForSum(sumColumn))
      {
        request = new AggregateRequest(AggregateFunction.Sum, sumColumn);
      }

      if (request == null)
      {
        singleRowOnlyReason = $"'{projection.Aggregate}' over '{(projection.Expr?.Data as DatabaseColumn)?.Name ?? "an expression"}' is not a shape which can be asked of a data container";
        break;
      }

      // Aggregates come after the grouping key in the pushed output. With 2 grouping columns, the
      // second aggregate lands at index 2 + 1 = 3.
      outputIndexPerProjection[projectionIx] = groupingColumns.Length + aggregateRequests.Count;
      aggregateRequests.Add(request.Value);
    }

    if (singleRowOnlyReason != null)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"No group by pushed: {singleRowOnlyReason}.", "itgenagg090");
      return dataToReturn;
    }

    // Grouping columns alone would be answered as a distinct, so this shape is left to the
    // iterator tree.
    if (aggregateRequests.Count == 0)
    {
      // A select list without an aggregate is a distinct, not a grouping.
      DraritixTrace.WriteLine(owner, executionOptions, "No group by pushed: the select list holds no aggregate, so this is a distinct rather than a grouping.", "itgenagg091");
      return dataToReturn;
    }

    return new FirehoseResultSetGroupByPushWrapper(
      owner,
      executionOptions,
      manager,
      dataSourceTree,
      primarySourceResultSet,
      dataToReturn,
      groupingColumns,
      aggregateRequests.ToArray(),
      outputIndexPerProjection);
  }

  /// <summary>Returns whether the containers sums the given columns exactly, i.e. an exact numeric.</summary>
  /// <param name="column">The column.</param>
  /// <returns>True when a sum over the column is exact.</returns>
  private static bool IsExactNumericForSum(DatabaseColumn column)
  {
    // Only the integer types and decimal count as exact. Any other type, including an unknown type
    // name, declines a pushed sum.
    return column.DotnetDataTypeChecked switch
    {
      "sbyte" or "int16" or "int32" or "int64" or "byte" or "uint16" or "uint32" or "uint64" or "decimal" => true,
      _ => false
    };
  }

  /// <summary>Returns the names of 'all columns except' a specified list, in source order.</summary>
  /// <param name="allColumnsSpecId">The 'all columns' identifier: a 'column-list' or a single 'column'.</param>
  private static string[]? GetSelectAllExceptColumnNames(DraritixSQL.AllColumnsSpecIdContext allColumnsSpecId)
  {
    // A column list takes precedence over a single column. The method returns null when neither is
    // present or when the argument is null.
    if (allColumnsSpecId?.columnList() is { } columnList)
    {
      return columnList.column().Select(c => c.GetText()).ToArray();
    }

    if (allColumnsSpecId?.column() is { } column)
    {
      return [column.GetText()];
    }

    return null;
  }

  /// <summary>Moves columns which follow a 'select all' in a query without parenthesis into 'except', so the grammar accepts them.</summary>
  /// <remarks>
  /// A column after the star is moved only when it is not aliased or labeled, is a plain field
  /// identifier, is projected by the star and has not been covered by an earlier moved column.
  /// </remarks>
  private List<DraritixSQL.SelectPartContext> MoveBareColumnsIntoUnparenthesisedExcept(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<DraritixSQL.SelectPartContext> selectList, IEnumerable<DatabaseColumn> sourceColumns, out Dictionary<DraritixSQL.AllColumnsSpecIdContext, string[]> exceptColumnNames)
  {
    // Always assigned, even for a null list, so callers can read it without a null check.
    exceptColumnNames = [];

    if (selectList == null)
    {
      return selectList;
    }

    var rewritten = new List<DraritixSQL.SelectPartContext>(selectList.Count);

    for (var selectListIndex = 0; selectListIndex < selectList.Count; selectListIndex++)
    {
      var selectPart = selectList[selectListIndex];
      rewritten.Add(selectPart);

      var allColumnsSpec = selectPart.part()?.allColumnsSpec();
      var allColumnsSpecId = allColumnsSpec?.allColumnsSpecId();

      // Only an unaliased, unlabeled star whose identifier carries a single column and nothing
      // else can take further columns.
      if (allColumnsSpec == null
          || allColumnsSpecId == null
          || allColumnsSpecId.column() == null
          || allColumnsSpec.ChildCount != 1
          || selectPart.aliased() != null
          || selectPart.labeled() != null)
      {
        continue;
      }

      var starAlias = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, allColumnsSpecId.alias, true);

      // The columns of the source the star is restricted to.
      var starColumns = sourceColumns
        .Where(simpleColumn => SqlUtility.ColumnNameComparer.Equals(simpleColumn.SourceAlias, starAlias))
        .ToArray();

      var movedColumnNames = new List<string> { allColumnsSpecId.column().GetText() };
      // Seeded with the columns of the name already on the star. A later bare column naming one of
      // them ends the run instead of being moved twice.
      var coveredColumns = new HashSet<DatabaseColumn>(ResolveExcludedColumnNames(movedColumnNames[^1]));

      var lookahead = selectListIndex + 1;

      while (lookahead < selectList.Count)
      {
        var candidatePart = selectList[lookahead];
        var candidateExpression = candidatePart.part()?.expression();

        // An alias on a column is its output name, and is kept. A star or an expression
        // between two columns is the next entry now.
        if (candidatePart.aliased() != null
            || candidatePart.labeled() != null
            || candidateExpression == null
            || candidateExpression.ChildCount != 1
            || candidateExpression.fieldIdentifier() == null)
        {
          break;
        }

        var candidateName = candidateExpression.GetText();
        var candidateColumns = ResolveExcludedColumnNames(candidateName);

        // A name the star does not project, or one already covered, is the next entry.
        if (candidateColumns.Length == 0 || candidateColumns.Any(coveredColumns.Contains))
        {
          break;
        }

        coveredColumns.UnionWith(candidateColumns);
        movedColumnNames.Add(candidateName);
        lookahead++;
      }

      // Only the star's own column was found, so nothing is recorded and the part is left as it
      // is.
      if (movedColumnNames.Count == 1)
      {
        continue;
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Exclude '{StringifyFormat.JoinNull(", ", movedColumnNames)}' from '{allColumnsSpecId.GetText()}', since the names after the first are columns the star projects.", "itgensst228");

      exceptColumnNames[allColumnsSpecId] = movedColumnNames.ToArray();

      // The entries after the star are consumed by moving them into the except clause, so the
      // outer loop skips them.
      selectListIndex = lookahead - 1;
      // Setting the index to lookahead - 1 makes the loop's increment land on the first entry not
      // moved. The moved entries are never added to rewritten. For example, with the star at index
      // 0 and two columns moved, lookahead is 3, so index 3 comes next.
      continue;

      // Local function, declared after the continue so it can capture starColumns of the current
      // star. It returns the star's columns whose name matches ignoring case, without duplicates.
      // An empty array means the star does not project that name.
      DatabaseColumn[] ResolveExcludedColumnNames(string columnName) => starColumns
        .Where(column => column.Name.Equals(columnName, StringComparison.OrdinalIgnoreCase))
        .Distinct()
        .ToArray();
    }

    if (exceptColumnNames.Count == 0)
    {
      // The caller gets the very list it handed over when nothing was moved.
      return selectList;
    }

    return rewritten;
  }
}
