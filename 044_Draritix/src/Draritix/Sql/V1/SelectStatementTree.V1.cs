using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using Antlr4.Runtime;
using HtmlAgilityPack;
using Draritix.Basics;
using Draritix.Data;


namespace Draritix.Sql.V1 {
internal partial class SelectStatementTree
{
      private static bool CanLeaveOutDistinct(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SelectExpression select, List<ProjectionMetadata> projMetadata)
      {
        // A distinct on columns, a group by or an aggregate already reshapes the rows, so the
        // distinct is only taken out of a plain select list over a driving table.
        if (!ExpressionSimplificationControl.IsEnabled("distinct") || select.DistinctColumnsOn != null || (select.GroupByColumns?.Length ?? 0) > 0 || projMetadata.Any(m => m.IsAggregate) || select.SelectList == null || !TryGetDrivingTable(owner, executionOptions, sqlExecutionStep, select, out var objectDefinition, out var fields, out var driverQualifiers))
        {
          return false;
        }

        var hasJoins = select.Joins.Count > 0;

        //
        // Collect the columns which are kept: the ones fixed by the where clause, and the ones the select list holds itself.
        //

        var keptColumns = GetColumnsFixedByWhere(select.WhereExpr, driverQualifiers, fields, !hasJoins, out _);

        foreach (var selectPart in select.SelectList)
        {
          if (selectPart.part()?.expression() is {} expression &&
            TryGetColumn(expression, out var qualifier, out var column) &&
              column != null) {
            // An unqualified column only counts without a join, since with a join it could belong
            // to another table; a qualified column counts only when its qualifier names the
            // driving table.
            if (qualifier == null ? !hasJoins : driverQualifiers.Contains(qualifier))
            {
              keptColumns.Add(column);
            }
          }
        }

        //
        // Any key of the driving table has no duplicate rows nor NULL values.
        //

        foreach (var driverKey in GetKeysOfDistinctRows(objectDefinition, fields))
        {
          // The first key whose columns are all kept is enough: each output row then stems from a
          // different row of the driving table, and the joins add at most one row per row.
          if (driverKey.All(keptColumns.Contains))
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Leave out the distinct: the select list of the {(hasJoins ? "first" : "one")} table '{select.PrimaryDataSource?.TableName ?? objectDefinition.TableName}' holds its key ({string.Join(", ", driverKey)}), which is unique and never null{(hasJoins ? $", and each of the {select.Joins.Count} joins meets at most one row" : "")}.",
              "itgensse261");

            ExpressionSimplificationControl.CountApplication("distinct");

            return true;
          }
        }

        return false;
      }

      private static bool CanLeaveOutGroupBy(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SelectExpression select, List<ProjectionMetadata> projMetadata)
      {
        //
        // Only when there are no aggregates.
        //

        if (!ExpressionSimplificationControl.IsEnabled("group-by") ||
          projMetadata.Any(m => m.IsAggregate) ||
          select.SelectList?.Any(selectPart => selectPart.part()?.aggregateFunction() != null) != false ||
          !TryGetKeyGroupedBy(owner, executionOptions, sqlExecutionStep, select, out var heldKey, out var tableName)) {
          return false;
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Leave out the group by: its columns hold the key ({string.Join(", ", heldKey)}) of the {(select.Joins.Count > 0 ? "first" : "one")} table '{tableName}', which is unique and never null, and the select list holds no aggregate; every group is one row.",
          "itgensse266");

        ExpressionSimplificationControl.CountApplication("group-by");

        return true;
      }

      private static bool CanGroupEveryRowOnItsOwn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SelectExpression select, List<ProjectionMetadata> projMetadata)
      {
        //
        // With an aggregate per row this is an aggregation over the one row alone.
        //
        // Only the aggregates which can be answered over a group of one row are simplified.
        //

        if (!ExpressionSimplificationControl.IsEnabled("group-by") ||
          !projMetadata.Any(m => m.IsAggregate) ||
          projMetadata.Any(m => m.IsAggregate && !IsAggregateOfOneRowAsItsValue(m)) ||
          !TryGetKeyGroupedBy(owner, executionOptions, sqlExecutionStep, select, out var heldKey, out var tableName)) {
          return false;
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Group every row on its own: the columns of the group by hold the key ({string.Join(", ", heldKey)}) of the {(select.Joins.Count > 0 ? "first" : "one")} table '{tableName}', which is unique and never null, and every aggregate is a count, sum, min, max or avg without distinct; each is answered over its one row.",
          "itgensse267");

        ExpressionSimplificationControl.CountApplication("group-by");

        return true;
      }

      private static bool IsAggregateOfOneRowAsItsValue(ProjectionMetadata meta)
      {
        //
        // Sum, min, max, avg and count can be answered over a group of one row, when without distinct and without order by.
        //

        if (meta.IsDistinct || meta.OrderBy != null)
        {
          return false;
        }

        return meta.Aggregate == SqlGroupFunction.CountAggregateName ||
          meta.Aggregate == SqlGroupFunction.SumAggregateName ||
          meta.Aggregate == SqlGroupFunction.MinAggregateName ||
          meta.Aggregate == SqlGroupFunction.MaxAggregateName ||
          meta.Aggregate == SqlGroupFunction.AvgAggregateName;
      }

      /// <summary>
      /// Tries to get the key of the driving table which the group by holds.
      /// </summary>
      /// <param name="owner">Owner of an execution.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="sqlExecutionStep">Step to execute.</param>
      /// <param name="select">The select to examine.</param>
      /// <param name="heldKey">The key held by the columns of the group by.</param>
      /// <param name="tableName">The name, or alias, of the table whose key is being held.</param>
      /// <returns>true when the group by holds a unique and never null key of the driving table; false otherwise.</returns>
      private static bool TryGetKeyGroupedBy(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SelectExpression select, [NotNullWhen(true)] out IReadOnlyList<string>? heldKey, [NotNullWhen(true)] out string? tableName)
      {
        heldKey = null;
        tableName = null;

        //
        // The same reduction as for the distinct: the group by columns have to hold a key of the driving table.
        //

        if (select.GroupByColumns is not { Length: > 0 } groupByColumns ||
          select.DistinctColumnsOn != null ||
          !TryGetDrivingTable(owner, executionOptions, sqlExecutionStep, select, out var objectDefinition, out var fields, out var driverQualifiers))
        {
          return false;
        }

        var hasJoins = select.Joins.Count > 0;

        var keptColumns = GetColumnsFixedByWhere(select.WhereExpr, driverQualifiers, fields, !hasJoins, out _);

        foreach (var groupByColumn in groupByColumns)
        {
          // A group by column without an alias only counts when there is no join, and in every
          // case the name has to be a field of the driving table.
          if ((groupByColumn.Alias == null ? !hasJoins : driverQualifiers.Contains(groupByColumn.Alias)) &&
              fields.Any(f => SqlUtility.ColumnNameComparer.Equals(f.Name, groupByColumn.Column)))
          {
            keptColumns.Add(groupByColumn.Column);
          }
        }

        foreach (var driverKey in GetKeysOfDistinctRows(objectDefinition, fields))
        {
          if (driverKey.All(keptColumns.Contains))
          {
            heldKey = driverKey;
            // The alias of the first data source is preferred, so the trace names the table as the
            // query writes it.
            tableName = select.PrimaryDataSource?.TableName ?? objectDefinition.TableName;
            return true;
          }
        }

        return false;
      }

      /// <summary>
      /// Simplifies the order by sort terms which need no sort by themselves.
      /// </summary>
      /// <param name="owner">Owner of an execution.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="sqlExecutionStep">Step to execute.</param>
      /// <param name="rules">The effective sort terms.</param>
      /// <returns>The sort terms to keep, or null when the sort can be left out altogether.</returns>
      private SortingRule[]? SimplifyOrderBy(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SortingRule[] rules)
      {
        // With more than one select expression, as in a union, the sort applies to the combined
        // rows, which no single driving table decides.
        if (!ExpressionSimplificationControl.IsEnabled("order-by") ||
          selectExpressions.Count != 1 ||
          rules.Length == 0)
        {
          return rules;
        }

        var select = selectExpressions[0];

        //
        // A pivot, a distinct, a group by, or an aggregate reshapes the rows before the sort.
        //

        if (select.Pivot != null ||
          select.DistinctColumnsOn != null ||
          (select.GroupByColumns?.Length ?? 0) > 0 ||
          select.SelectList?.Any(selectPart => selectPart.part()?.aggregateFunction() != null) != false)
        {
          return rules;
        }

        //
        // The names of the data sources of this select list.
        //

        var aliasesSelectList = new HashSet<string>(SqlUtility.ColumnNameComparer);

        foreach (var dataSource in new[] { select.PrimaryDataSource }.Concat(select.Joins.Select(join => join.WithSource)))
        {
          if (!String.IsNullOrEmpty(dataSource?.Alias))
          {
            aliasesSelectList.Add(dataSource.Alias);
          }
        }

        var kept = new List<SortingRule>(rules.Length);

        var qualifiedFixed = GetQualifiedColumnsFixedByWhere(select.WhereExpr);

        var canTrackSortedness = TryGetDrivingTable(owner, executionOptions, sqlExecutionStep, select, out var objectDefinition, out var fields, out var driverQualifiers);
        var hasJoins = select.Joins.Count > 0;

        //
        // Track the columns of the driving table which are fixed or sorted.
        //

        var sortedOrFixed = canTrackSortedness
          ? GetColumnsFixedByWhere(select.WhereExpr, driverQualifiers, fields, !hasJoins, out _)
          : new HashSet<string>(SqlUtility.ColumnNameComparer);

        var drivingKeys = canTrackSortedness ? GetKeysOfDistinctRows(objectDefinition, fields) : new List<IReadOnlyList<string>>();

        for (var i = 0; i < rules.Length; i++)
        {
          var rule = rules[i];

          //
          // Only a plain column of a data source is known to be fixed by a value or sorted.
          //

          var isOnAlias = rule.Position == null && rule.Alias is {} alias && aliasesSelectList.Contains(alias);
          // An unqualified name only counts when there is no join and no select list part outputs
          // something else under that name; otherwise the name could be sorting an expression
          // instead of the column.
          var isOnUnqualified = canTrackSortedness && !hasJoins && rule.Position == null && rule.Alias == null && fields.Any(f => SqlUtility.ColumnNameComparer.Equals(f.Name, rule.Name)) && !NamesOtherThanTheColumn(select, rule.Name);

          // A term fixed by the where clause to a constant orders nothing, but it is only left out
          // when its column has a type which sorts as one value.
          if (isOnAlias && qualifiedFixed.Contains((rule.Alias!, rule.Name)) && IsFixedColumnSortable(owner, executionOptions, sqlExecutionStep, select, rule))
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Leave out the sort term '{rule.Alias}.{rule.Name}': the where clause fixes it to a constant.",
              "itgensse262");

            ExpressionSimplificationControl.CountApplication("order-by");
            continue;
          }

          // The key is tested before the current term is added, so this term and every later one
          // only order rows which share a key value; as there is one such row, they are all left
          // out.
          if (drivingKeys.Count > 0 &&
            drivingKeys.Any(key => key.All(sortedOrFixed.Contains)))
          {
            //
            // The rows are already in the order of a key of the driving table.
            //
            // The sort terms from here on only order rows sharing that key, of which there is one.
            //

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Leave out the sort terms from '{rule}' on: the terms before it hold a key of '{objectDefinition!.TableName}' which is unique and never null.",
              "itgensse263");

            ExpressionSimplificationControl.CountApplication("order-by");
            break;
          }

          // A sort term on another table of the join does not mark a column of the driving table
          // as sorted; only an alias of the driving table, or an unqualified name when there is no
          // join, counts.
          if ((isOnAlias && canTrackSortedness && driverQualifiers!.Contains(rule.Alias!)) || isOnUnqualified)
          {
            sortedOrFixed.Add(rule.Name);
          }

          kept.Add(rule);
        }

        // Null means every term was left out and the sort can go; a shorter array holds the kept
        // terms; an unchanged count returns the input array itself.
        return kept.Count switch
        {
          0    => null,
          var c when c != rules.Length => kept.ToArray(),
          _ => rules
        };
      }

      /// <summary>
      /// Tests whether a name is the alias of a select list part which is not the column of that name.
      /// </summary>
      /// <param name="select">The select to examine.</param>
      /// <param name="name">The column name to examine.</param>
      /// <returns>True when a select list part outputs something else under this name; false otherwise.</returns>
      private static bool NamesOtherThanTheColumn(SelectExpression select, string name)
      {
        // A null select list has no alias to rename a column, so the name is then taken as the
        // column itself.
        foreach (var selectPart in select.SelectList ?? new List<DraritixSQL.SelectPartContext>())
        {
          if (selectPart.aliased()?.alias is {} alias && SqlUtility.ColumnNameComparer.Equals(Unescape(alias), name))
          {
            // An alias counts as naming something else unless its part is a plain column of that
            // very name.
            if (selectPart.part()?.expression() is not { } expression ||
              !TryGetColumn(expression, out _, out var column) || !SqlUtility.ColumnNameComparer.Equals(column, name))
            {
              return true;
            }
          }
        }

        return false;
      }

      /// <summary>
      /// Tests whether a fixed column can be sorted as one value.
      /// </summary>
      /// <param name="owner">Owner of an execution.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="sqlExecutionStep">Step to execute.</param>
      /// <param name="select">The select to examine.</param>
      /// <param name="rule">The sort term to examine.</param>
      /// <returns>True when the column is one sortable value; false otherwise.</returns>
      private static bool IsFixedColumnSortable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SelectExpression select, SortingRule rule)
      {
        foreach (var dataSource in new[] { select.PrimaryDataSource }.Concat(select.Joins.Select(join => join.WithSource)))
        {
          // Only the data source whose alias matches the term is examined; an alias which no data
          // source carries means the term is kept.
          if (dataSource != null && SqlUtility.ColumnNameComparer.Equals(dataSource.Alias, rule.Alias))
          {
            var dataMember = GetTableObjectDefinition(dataSource.QueryTree)?.GetFields(owner, executionOptions, sqlExecutionStep)?.FirstOrDefault(f => SqlUtility.ColumnNameComparer.Equals(f.Name, rule.Name));

            return dataMember != null && IsSortableAsOneValue(dataMember.DotnetDataType);
          }
        }

        return false;
      }

      private static bool IsSortableAsOneValue(string dotnetDataType)
      {
        //
        // A single value, which an 'order by' sorts on right away.
        //

        return dotnetDataType == "boolean" || dotnetDataType == "byte" || dotnetDataType == "sbyte" ||
          dotnetDataType == "int16" || dotnetDataType == "int32" || dotnetDataType == "int64" ||
          dotnetDataType == "uint16" || dotnetDataType == "uint32" || dotnetDataType == "uint64" ||
          dotnetDataType == "decimal" || dotnetDataType == "datetime" || dotnetDataType == "datetimeoffset" ||
          dotnetDataType == "guid";
      }

      /// <summary>
      /// Tries to get the fields and the qualifiers of a select list which selects from a single table.
      /// </summary>
      /// <param name="owner">Owner of an execution.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="sqlExecutionStep">Step to execute.</param>
      /// <param name="select">The select to examine.</param>
      /// <param name="objectDefinition">The object definition of the table.</param>
      /// <param name="fields">The fields of the table.</param>
      /// <param name="qualifiers">The names by which the columns of the table are referenced.</param>
      /// <returns>true when this select list reads from exactly one table; false otherwise.</returns>
      private static bool TryGetSingleTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SelectExpression select, [NotNullWhen(true)] out ObjectDefinition? objectDefinition, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection? fields, [NotNullWhen(true)] out HashSet<string>? qualifiers)
      {
        objectDefinition = null;
        fields = null;
        qualifiers = null;

        // A pivot rotates the output, so its rows are not the rows of the table.
        if (select.Joins.Count > 0 || select.Pivot != null)
        {
          return false;
        }

        return TryGetTable(owner, executionOptions, sqlExecutionStep, select.PrimaryDataSource, null, out objectDefinition, out fields, out qualifiers);
      }

      /// <summary>
      /// Tries to get the driving table of a select list.
      /// </summary>
      /// <param name="owner">Owner of an execution.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="sqlExecutionStep">Step to execute.</param>
      /// <param name="select">The select to examine.</param>
      /// <param name="objectDefinition">The object definition of the driving table.</param>
      /// <param name="fields">The fields of the driving table.</param>
      /// <param name="qualifiers">The names by which the columns of the driving table are referenced.</param>
      /// <returns>TRUE when the first data source of the select list can be taken as the driving table; FALSE otherwise.</returns>
      /// <remarks>
      /// The driving table is the first table in a left-deep join list, so every row of a join has the key of the first table as its prefix.
      /// </remarks>
      private static bool TryGetDrivingTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SelectExpression select, [NotNullWhen(true)] out ObjectDefinition? objectDefinition, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection? fields, [NotNullWhen(true)] out HashSet<string>? qualifiers)
      {
        //
        // Without a join the single table is the driving table.
        //

        if (select.Joins.Count == 0)
        {
          return TryGetSingleTable(owner, executionOptions, sqlExecutionStep, select, out objectDefinition, out fields, out qualifiers);
        }

        objectDefinition = null;
        fields = null;
        qualifiers = null;

        //
        // A pivot rotates the output, so the driving table does not drive it anymore.
        //

        if (select.Pivot != null)
        {
          return false;
        }

        //
        // The table names which more than one data source of this select list shares.
        //
        // Only a name which no other data source shares refers to a single table.
        //

        var sharedTableNames = new HashSet<string>(SqlUtility.ColumnNameComparer);
        var dataSourceNames = new HashSet<string>(SqlUtility.ColumnNameComparer);

        foreach (var dataSource in new[] { select.PrimaryDataSource }.Concat(select.Joins.Select(join => join.WithSource)))
        {
          var tableName = GetTableObjectDefinition(dataSource?.QueryTree)?.TableName;

          if (tableName != null && !String.IsNullOrEmpty(tableName) && !dataSourceNames.Add(tableName))
          {
            sharedTableNames.Add(tableName);
          }
        }

        //
        // The first data source drives the output.
        //

        if (!TryGetTable(owner, executionOptions, sqlExecutionStep, select.PrimaryDataSource, sharedTableNames, out objectDefinition, out fields, out qualifiers))
        {
          return false;
        }

        //
        // Every join has to be an inner or left join which meets at most one row per row of its first input.
        //

        var meetings = new List<(HashSet<string> Qualifiers, DatabaseColumnDefinitionCollection Fields)> { (qualifiers, fields) };

        foreach (var join in select.Joins)
        {
          // A natural or using join has no explicit condition to examine, and a right or full join
          // can add rows which the first table does not drive; either ends the search.
          if (join.JoinType is not (JoinType.Inner or JoinType.LeftOuter) ||
              join.OnClausePredicate is not { } on ||
              !TryGetTable(owner, executionOptions, sqlExecutionStep, join.WithSource, sharedTableNames, out var joinDefinition, out var joinFields, out var joinQualifiers) ||
              !JoinMeetsAtMostOneRow(on, joinDefinition, joinFields, joinQualifiers, meetings))
          {
            return false;
          }

          meetings.Add((joinQualifiers, joinFields));
        }

        return true;
      }

      /// <summary>
      /// Tries to get an object definition, its fields and its qualifiers from a data source.
      /// </summary>
      /// <param name="owner">Owner of an execution.</param>
      /// <param name="executionOptions">Options for the execution.</param>
      /// <param name="sqlExecutionStep">Step to execute.</param>
      /// <param name="dataSource">The data source to examine.</param>
      /// <param name="sharedTableNames">The names under which more than one table of a select list is known.</param>
      /// <param name="objectDefinition">The object definition of the table.</param>
      /// <param name="fields">The fields of the table.</param>
      /// <param name="qualifiers">The names by which the columns of the table can be referenced.</param>
      /// <returns>TRUE when the table can be identified by a single object definition; FALSE otherwise.</returns>
      private static bool TryGetTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SelectExpression.DataSource? dataSource, HashSet<string>? sharedTableNames, [NotNullWhen(true)] out ObjectDefinition? objectDefinition, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection? fields, [NotNullWhen(true)] out HashSet<string>? qualifiers)
      {
        //
        // A data source whose provider can not be resolved to a single one has no single object definition.
        //

        objectDefinition = null;
        fields = null;
        qualifiers = null;

        if (dataSource?.QueryTree is not {} tableTree)
        {
          return false;
        }

        // A rotator whose provider can not be resolved to one has no single definition whose keys
        // hold.
        if (tableTree is DataSourceOrFunctionWithRotatorTree rotatorTree && rotatorTree.GetSinglyResolvableProvider(owner, executionOptions, sqlExecutionStep) == null)
        {
          return false;
        }

        objectDefinition = GetTableObjectDefinition(tableTree);
        fields = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

        // A table without fields has no columns to match, so it is not taken as driving.
        if (objectDefinition == null || fields == null || fields.Count == 0)
        {
          return false;
        }

        qualifiers = new HashSet<string>(SqlUtility.ColumnNameComparer);

        //
        // A column may be referenced by the alias, or by the table name itself.
        //
        // A name which the select list shares among its tables refers to none of them.
        //

        if (!String.IsNullOrEmpty(dataSource.Alias))
        {
          qualifiers.Add(dataSource.Alias);
        }

        // The table name is a qualifier only when no other data source of the select list shares
        // it; a shared name could refer to either table.
        if (!String.IsNullOrEmpty(objectDefinition.TableName) && sharedTableNames?.Contains(objectDefinition.TableName) != true)
        {
          qualifiers.Add(objectDefinition.TableName);
        }

        // A table which can be referenced by neither an alias nor a name has no qualifier by which
        // its columns could be matched.
        return qualifiers.Count > 0;
      }
}
}
