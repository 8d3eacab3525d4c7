namespace Draritix.Sql.V1;

using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using System.Runtime;

using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Dfa;
using Antlr4.Runtime.Sharpen;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection.Metadata;


internal partial class SelectStatementTree
{
    private static void AddNullRejectedColumns(Draritix.Data.SimpleFilter filter, System.Collections.Generic.List<Draritix.Data.DatabaseColumn> rejectedColumns)
    {
        // Only a comparison of a field with a value or column is considered; a filter with a
        // constant or subquery adds no column.
        if (filter.Field == null || filter.Constant != null || filter.SubQueryObject != null)
        {
            return;
        }

        switch (filter.CompareOperator)
        {
            // Each of these comparisons is false or unknown for a null operand, so a row that
            // passes has every column involved filled, including a column on the right of the
            // comparison.
            case Draritix.Data.CompareOperator.Equals:
            case Draritix.Data.CompareOperator.NotEqual:
            case Draritix.Data.CompareOperator.LessThan:
            case Draritix.Data.CompareOperator.MoreThan:
            case Draritix.Data.CompareOperator.LessThanOrEqual:
            case Draritix.Data.CompareOperator.MoreThanOrEqual:
            case Draritix.Data.CompareOperator.Contains:
            case Draritix.Data.CompareOperator.ContainsRegex:
            case Draritix.Data.CompareOperator.NotContains:
            case Draritix.Data.CompareOperator.NotContainsRegex:
            case Draritix.Data.CompareOperator.Between:
                rejectedColumns.Add(filter.Field);
                if (filter.Value is Draritix.Data.DatabaseColumn rejectedRight) rejectedColumns.Add(rejectedRight);
                if (filter.Value2 is Draritix.Data.DatabaseColumn rejectedRight2) rejectedColumns.Add(rejectedRight2);
                break;
            case Draritix.Data.CompareOperator.NullOrWhiteSpace:
                // NullOrWhiteSpace rejects null only when its value is false, which asks for a
                // filled column; with true, a null column matches and rejects nothing.
                if (filter.Value is bool nullMeansNoMatch && !nullMeansNoMatch) rejectedColumns.Add(filter.Field);
                break;
        }
    }

    private static LeftJoinElimination CanEliminateLeftJoin(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SelectExpression select,
        JoinDefinition join,
        FirehoseResultSet leftFirehoseResultSet,
        FirehoseResultSet rightFirehoseResultSet,
        Draritix.Data.QueryObject onClauseQueryObject,
        ref StatementNames statementNames,
        out IReadOnlyList<DatabaseColumn> foreignKeyColumns)
    {
        foreignKeyColumns = null;

        // The tests which follow prove the elimination: that the right side delivers at most one row per
        // left row. They reason about the field references within the statement around the join, and
        // about the probing keys of the right side. A correlated subquery does not expose that.
        if (!ExpressionSimplificationControl.IsEnabled("join-elimination")
            || (join.JoinType != JoinType.LeftOuter && join.JoinType != JoinType.Inner)
            || join.OnClausePredicate == null
            || select.Pivot != null
            || rightFirehoseResultSet.IsTableFunction)
        {
            return LeftJoinElimination.Keep;
        }

        // A table function has no object definition with keys, so the right side yields null and
        // the join stays.
        ObjectDefinition rightObjectDefinition = (join.WithSource?.QueryTree as DataSourceOrFunctionWithRotatorTree) is { } rightDataSourceWithRotator
            ? rightDataSourceWithRotator.IsTableFunction ? null : rightDataSourceWithRotator.ObjectDefinition
            : (join.WithSource?.QueryTree as DataSourceTree)?.ObjectDefinition;

        if (rightObjectDefinition == null)
        {
            return LeftJoinElimination.Keep;
        }

        DatabaseColumnDefinitionCollection rightFields = rightObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        if (rightFields == null || rightFields.Count == 0)
        {
            return LeftJoinElimination.Keep;
        }

        //
        // Find the select statement which holds the join.
        //
        DraritixSQL.SelectStatementContext containingSelectStatement = null;

        // Walk up from the on clause to the nearest enclosing select statement; the column reads
        // are looked up within it.
        for (Antlr4.Runtime.Tree.IParseTree node = join.OnClausePredicate; node != null; node = node.Parent)
        {
            if (node is DraritixSQL.SelectStatementContext statementContext)
            {
                containingSelectStatement = statementContext;
                break;
            }
        }

        if (containingSelectStatement == null)
        {
            return LeftJoinElimination.Keep;
        }

        // statementNames is reused across calls only while it belongs to the same statement;
        // otherwise it is rebuilt and handed back through the ref.
        if (statementNames == null || !ReferenceEquals(statementNames.Statement, containingSelectStatement))
        {
            statementNames = new StatementNames(containingSelectStatement);
        }

        bool traced = IsTraced(owner, executionOptions);
        string rightName = join.WithSource?.Alias;

        if (join.JoinType == JoinType.Inner)
        {
            //
            // An inner join which reads its right side nowhere else discards left rows without a match,
            // and which delivers at most one row per left row, leaves the join out; anything else is as
            // good as unproven and the join stays.
            //
            string rightSideReason = null;

            // For an inner join, any read of the right side elsewhere keeps the join, as does
            // failing to prove a foreign key match onto exactly one row.
            if (statementNames.Names(join.OnClausePredicate, null, rightName, null, rightFields, traced, out Antlr4.Runtime.Tree.IParseTree representativeReference)
                || !MatchesExactlyOneRowOverAForeignKey(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    select,
                    join,
                    rightObjectDefinition,
                    rightFields,
                    leftFirehoseResultSet,
                    rightFirehoseResultSet,
                    onClauseQueryObject,
                    traced,
                    out foreignKeyColumns,
                    out rightSideReason))
            {
                if (traced)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Keep the inner join '{rightName}': {(representativeReference != null ? DescribeNaming(representativeReference) : rightSideReason)}.", messageId: "itgensse252");
                }

                // Columns found by a partial proof are cleared so the caller never filters on them
                // when the join is kept.
                foreignKeyColumns = null;
                return LeftJoinElimination.Keep;
            }

            //
            // The rows without a filled foreign key are the only ones the inner join discards; the
            // caller keeps them out with a filter on the foreign key columns.
            //
            if (traced)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Leave out the inner join '{rightName}': no column of it is read and {rightSideReason}.", messageId: "itgensse253");
            }

            ExpressionSimplificationControl.CountApplication("join-elimination");
            // Rows with an empty foreign key match nothing in an inner join, so the caller must
            // filter them out to keep the result the same.
            return LeftJoinElimination.LeaveOutKeepingFilledForeignKey;
        }

        //
        // For a left join: which right side columns can the statement read?
        //
        string leftOverMessage = null;
        LeftJoinElimination elimination;

        if (!statementNames.Names(join.OnClausePredicate, null, rightName, null, rightFields, traced, out Antlr4.Runtime.Tree.IParseTree readReference))
        {
            elimination = LeftJoinElimination.LeaveOut;
        }
        else
        {
            var unreadParts = statementNames.UnreadSelectParts;

            // Right side columns read only in select parts which the statement around it does not read
            // allow leaving out the join without its right side; any other read keeps the join.
            if (unreadParts.Count > 0
                && !statementNames.Names(join.OnClausePredicate, unreadParts, rightName, null, rightFields, false, out Antlr4.Runtime.Tree.IParseTree unleavableReference))
            {
                elimination = LeftJoinElimination.KeepWithoutRightSide;
            }
            else
            {
                if (traced)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Keep the left join '{rightName}': {DescribeNaming(readReference)}.", messageId: "itgensse252");
                }

                return LeftJoinElimination.Keep;
            }
        }

        //
        // Left out when the right side delivers at most one row per left row.
        //
        if (MatchesAtMostOneRow(owner, executionOptions, rightObjectDefinition, rightFields, rightFirehoseResultSet, onClauseQueryObject, traced, out leftOverMessage))
        {
            if (traced)
            {
                string readDescription = elimination == LeftJoinElimination.LeaveOut
                    ? "no column of it is read"
                    : "only columns of it are read which the statement around the derived table does not read, so its right side is empty";

                DraritixTrace.WriteLine(owner, executionOptions, $"Leave out the left join '{rightName}': {readDescription} and {leftOverMessage}.", messageId: "itgensse253");
            }

            ExpressionSimplificationControl.CountApplication("join-elimination");
            return elimination;
        }

        //
        // A distinct select over columns only discards the duplicates the right side may add.
        //
        if (elimination == LeftJoinElimination.LeaveOut && select.IsDistinct)
        {
            if ((select.GroupByColumns?.Length ?? 0) == 0 && select.DistinctColumnsOn == null && SelectsColumnsOnly(containingSelectStatement))
            {
                if (traced)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Leave out the left join '" + rightName + "': no column of it is read and the select is distinct over columns only.", messageId: "itgensse253");
                }

                ExpressionSimplificationControl.CountApplication("join-elimination");
                return LeftJoinElimination.LeaveOut;
            }
        }

        if (traced)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Keep the left join '{rightName}': {leftOverMessage}.", messageId: "itgensse252");
        }

        return LeftJoinElimination.Keep;
    }

    private static bool IsTraced(GlobalState owner, ExecutionOptions executionOptions)
        => DraritixTrace.GetActive(owner, executionOptions) || DraritixTrace.IsCollectingTraceContexts;

    /// <summary>
    /// Whether the on clause equates a guaranteed key of the right side to the columns of a guaranteed
    /// foreign key of the probing side, so that each left row matches exactly one right side row.
    /// </summary>
    private static bool MatchesExactlyOneRowOverAForeignKey(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SelectExpression select,
        JoinDefinition join,
        ObjectDefinition objectDefinition,
        DatabaseColumnDefinitionCollection fields,
        FirehoseResultSet leftFirehoseResultSet,
        FirehoseResultSet rightFirehoseResultSet,
        Draritix.Data.QueryObject onClauseQueryObject,
        bool describe,
        out IReadOnlyList<DatabaseColumn> foreignKeyColumns,
        out string reason)
    {
        foreignKeyColumns = null;

        // Without a top-level and, one condition's equality would not hold for every matching row,
        // so nothing can be proven.
        if (onClauseQueryObject?.FilterGroups == null || !onClauseQueryObject.AreTopLevelFilterGroupsAnd)
        {
            reason = "the on clause is not an and of conditions";
            return false;
        }

        // Only plain column equalities with no computed operand can pin a key column; other
        // conditions are checked afterwards through the parse tree.
        var onClauseFilters = onClauseQueryObject.FilterGroups
            .SelectMany(GetAndedFilters)
            .Where(filter => filter.CompareOperator == Draritix.Data.CompareOperator.Equals
                             && filter.EquationOperation == Draritix.Data.EquationOperation.None
                             && filter.SubQueryObject == null
                             && filter.Constant == null
                             && filter.Field != null
                             && filter.Value is Draritix.Data.DatabaseColumn)
            .ToList();

        foreach (var (uniqueKey, keyColumnNames, guarantee) in GetGuaranteedKeys(objectDefinition))
        {
            var keyEqualities = new List<(Draritix.Data.DatabaseColumn Key, Draritix.Data.DatabaseColumn Probing, Draritix.Data.DatabaseColumn Field)>();

            foreach (string keyColumnName in keyColumnNames)
            {
                var keyColumn = fields.FirstOrDefault(f => SqlUtility.ColumnNameComparer.Equals(f.Name, keyColumnName));

                if (keyColumn == null)
                {
                    // A key column missing from the right side fields makes the key unusable;
                    // breaking leaves keyEqualities short, and the count check below skips the
                    // key.
                    break;
                }

                // A string key column counts only with a complete guarantee.
                if (keyColumn.DotnetDataType == "string" && guarantee != KeyGuarantee.EnforcedIgnoringTrailingBlanks)
                {
                    break;
                }

                // A predicate pins a key column equal to a probing side column; the key column can be on
                // either side of the equality.
                foreach (var onClauseFilter in onClauseFilters)
                {
                    // The cast holds because onClauseFilters keeps only filters whose Value is a
                    // DatabaseColumn.
                    var valueColumn = (Draritix.Data.DatabaseColumn)onClauseFilter.Value;

                    // The key column may stand on either side of the equality; the other column is
                    // the probing candidate. When neither side is the key column the filter is
                    // skipped.
                    var probingColumn = IsKeyColumn(owner, executionOptions, onClauseFilter.Field, keyColumn, rightFirehoseResultSet)
                        ? valueColumn
                        : IsKeyColumn(owner, executionOptions, valueColumn, keyColumn, rightFirehoseResultSet)
                            ? onClauseFilter.Field
                            : null;

                    var probing = probingColumn == null
                        ? null
                        : leftFirehoseResultSet.TryGetColumnMetadata(owner, executionOptions, probingColumn.SourceAlias, probingColumn.Name);

                    // The probing side column must be of the left side and not of the right side. The
                    // two columns must also be alike in type, or the equality is no equality at all.
                    if (probingColumn != null
                        && probing != null
                        && probingColumn.DotnetDataType == keyColumn.DotnetDataType
                        && rightFirehoseResultSet.TryGetColumnMetadata(owner, executionOptions, probingColumn.SourceAlias, probingColumn.Name) == null)
                    {
                        keyEqualities.Add((keyColumn, probingColumn, probing));
                        // The first fitting equality binds this key column; later filters on the
                        // same key column are not considered.
                        break;
                    }
                }
            }

            // Every column of the key must be pinned, or several right rows can share the pinned
            // part; for a key (a, b) with only a pinned there is no uniqueness.
            if (keyEqualities.Count != keyColumnNames.Count)
            {
                continue;
            }

            //
            // Key columns are equal to the probing side ones; that identifies at most one right side row
            // only when no other predicate of the on clause makes the result empty for another combination,
            // which is when the top level connective is an 'and' of equalities and nothing else.
            //
            if (join.OnClausePredicate is null || !IsAndOfColumnEqualities(join.OnClausePredicate, out int equalities) || equalities != keyEqualities.Count)
            {
                reason = "the on clause holds more than the equalities of the foreign key";
                return false;
            }

            //
            // The matched row is delivered over a foreign key of the probing side, which guarantees it
            // refers to exactly one right side row. The left side columns may be of relations joined
            // before, but never of the right side.
            //
            string leftAlias = keyEqualities[0].Probing.SourceAlias;

            if (!string.IsNullOrEmpty(leftAlias) && keyEqualities.All(pair => SqlUtility.ColumnNameComparer.Equals(pair.Probing.SourceAlias, leftAlias)))
            {
                // The primary source and every joined source are searched by alias, skipping the
                // right side of this join itself.
                var probingSource = new[] { select.PrimaryDataSource }.Concat(select.Joins.Select(joinDefinition => joinDefinition.WithSource))
                    .FirstOrDefault(source => source != null && source != join.WithSource && SqlUtility.ColumnNameComparer.Equals(source.Alias, leftAlias));

                if ((probingSource?.QueryTree as DataSourceOrFunctionWithRotatorTree is { } probingDataSourceWithRotator
                         ? probingDataSourceWithRotator.IsTableFunction ? null : probingDataSourceWithRotator.ObjectDefinition
                         : (probingSource?.QueryTree as DataSourceTree)?.ObjectDefinition) is { } probingObjectDefinition
                    && probingObjectDefinition.ForeignKeys is not null
                    && IsSameDataContainer(owner, executionOptions, sqlExecutionStep, probingSource.QueryTree, join.WithSource?.QueryTree)
                    )
                {
                    foreach (var foreignKey in probingObjectDefinition.ForeignKeys)
                    {
                        // Only a logical foreign key with a guarantee, of the same column count,
                        // referencing this table is considered; the schema is compared only when
                        // both sides name one.
                        if (foreignKey.Guarantee == KeyGuarantee.Declared
                            || foreignKey.Kind != ForeignKeyKind.Key
                            || foreignKey.ColumnNames.Count != keyEqualities.Count
                            || !SqlUtility.ColumnNameComparer.Equals(foreignKey.ReferencedTableName, objectDefinition.TableName)
                            || (foreignKey.ReferencedSchemaName != null && objectDefinition.SchemaName != null
                                && !SqlUtility.ColumnNameComparer.Equals(foreignKey.ReferencedSchemaName, objectDefinition.SchemaName)))
                        {
                            continue;
                        }

                        bool formsForeignKey = true;

                        // Each foreign key column must be paired with the key column it
                        // references, position by position, so a swapped pairing such as (a=y,
                        // b=x) against a key (x, y) fails.
                        for (int keyPosition = 0; keyPosition < foreignKey.ColumnNames.Count && formsForeignKey; keyPosition++)
                        {
                            formsForeignKey = keyEqualities.Any(pair =>
                                SqlUtility.ColumnNameComparer.Equals(pair.Key.Name, foreignKey.ReferencedColumnNames[keyPosition])
                                && SqlUtility.ColumnNameComparer.Equals(pair.Field.MostUnqualifiedName, foreignKey.ColumnNames[keyPosition]));
                        }

                        if (formsForeignKey)
                        {
                            // These left side columns are what the caller filters on to keep only
                            // rows with a filled foreign key.
                            foreignKeyColumns = keyEqualities.Select(pair => pair.Field).ToList();
                            reason = describe
                                ? $"the on clause follows the foreign key {foreignKey} into its {DescribeKey(objectDefinition, uniqueKey)}"
                                : null;
                            return true;
                        }
                    }
                }
            }
        }

        reason = "the on clause does not follow a guaranteed foreign key into a guaranteed key of it";
        return false;
    }

    /// <summary>
    /// Keeps foreign key filled rows of the source when <paramref name="keepFilled"/> holds, keeps
    /// them out otherwise. The columns of the foreign key must exist in the source row it filters.
    /// </summary>
    private static FilterIterator NewFilledColumnsFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        FirehoseResultSet source,
        IReadOnlyList<Draritix.Data.DatabaseColumn> columns,
        bool keepFilled = true)
    {
        // Positions are read once, outside the row callback, and index the source row directly, so
        // each column's Position must be its place in that source row.
        int[] positions = columns.Select(c => c.Position).ToArray();

        QueryObject queryObject = null;

        // Only the keep-filled filter carries a query object, one and-group with a
        // NullOrWhiteSpace test per column; the not-filled filter is the row callback alone.
        if (keepFilled)
        {
            queryObject = new QueryObject();

            Draritix.Data.FilterGroup filterGroup = new Draritix.Data.FilterGroup(owner, executionOptions);
            queryObject.FilterGroups = new Draritix.Data.FilterGroups(1);
            ((List<Draritix.Data.FilterGroup>)queryObject.FilterGroups).Add(filterGroup);

            foreach (var column in columns)
            {
                // NullOrWhiteSpace with the value false matches rows where the column is not null
                // or whitespace; AddNullRejectedColumns reads this same form as rejecting null.
                filterGroup.Add(owner, executionOptions, new Draritix.Data.SimpleFilter(owner, executionOptions, column, Draritix.Data.CompareOperator.NullOrWhiteSpace, false, null));
            }
        }

        return new FilterIterator(owner, executionOptions, manager, source,
            (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _row, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
            {
                foreach (int position in positions)
                {
                    object value = _row?[position];

                    // A value counts as filled unless it is null, DBNull or a zero length string;
                    // whitespace is filled here, unlike in the NullOrWhiteSpace filter built above
                    // for the same columns.
                    if (value != null && value is not DBNull && (value is not string textValue || textValue.Length != 0))
                    {
                        continue;
                    }

                    // The first empty foreign key column decides the row: with keepFilled it is
                    // dropped, otherwise it passes. One empty column out of several is enough.
                    return !keepFilled;
                }

                // Every column was filled, so the row passes only when filled rows are kept. An
                // empty column list reaches here at once and keeps every row with keepFilled, none
                // without.
                return keepFilled;
            },
            $"Foreign key { (keepFilled ? "filled" : "not filled") }: " + string.Join(", ", columns.Select(c => c.NameWithSourceAlias)),
            queryObject);
    }

    /// <summary>
    /// Whether a condition is an and of column equalities only, and how many there are.
    /// </summary>
    private static bool IsAndOfColumnEqualities(DraritixSQL.ExpressionContext expression, out int numberOfEqualities)
    {
        numberOfEqualities = 0;

        // Redundant parentheses do not change what the condition means, so they are removed first.
        expression = UnwrapParentheses(expression);

        if (expression.and() != null)
        {
            var operands = expression.expression();

            // A binary and counts as an and of equalities only when both operands are,
            // recursively; the counts add, so (a=b AND c=d) AND e=f counts 3.
            if (operands.Length != 2
                || !IsAndOfColumnEqualities(operands[0], out int leftEqualities)
                || !IsAndOfColumnEqualities(operands[1], out int rightEqualities))
            {
                return false;
            }

            numberOfEqualities = leftEqualities + rightEqualities;
            return true;
        }

        var expressions = expression.expression();

        // A single equality qualifies only when both operands are bare column references; a
        // constant or expression on either side fails the whole test.
        if (expression.ChildCount == 3
            && expressions.Length == 2
            && expression.eq() != null
            && IsColumn(expressions[0])
            && IsColumn(expressions[1]))
        {
            numberOfEqualities = 1;
            return true;
        }

        return false;
    }

    private static bool IsColumn(DraritixSQL.ExpressionContext expression)
    {
        expression = UnwrapParentheses(expression);

        return expression.ChildCount == 1 && expression.GetChild(0) is DraritixSQL.FieldIdentifierContext;
    }

    private static DraritixSQL.ExpressionContext UnwrapParentheses(DraritixSQL.ExpressionContext expression)
    {
        // Parentheses that enclose a subquery are kept, since they are not mere grouping.
        while (expression.parenthesisOpen() != null && expression.innerSelectStatement == null && expression.expression().Length == 1)
        {
            expression = expression.expression()[0];
        }

        return expression;
    }

    /// <summary>
    /// The keys of a table which a probing side may join over: the guaranteed single column primary
    /// key first, then the unique keys with a guarantee.
    /// </summary>
    private static List<(Draritix.Data.UniqueKeyDefinition UniqueKey, IReadOnlyList<string> ColumnNames, Draritix.Data.KeyGuarantee Guarantee)> GetGuaranteedKeys(Draritix.Data.ObjectDefinition objectDefinition)
    {
        var result = new List<(Draritix.Data.UniqueKeyDefinition UniqueKey, IReadOnlyList<string> ColumnNames, Draritix.Data.KeyGuarantee Guarantee)>();

        // The primary key comes first and is used only when it has a guarantee and a single named
        // field.
        if (objectDefinition.PrimaryKeyGuarantee != Draritix.Data.KeyGuarantee.Declared && !string.IsNullOrEmpty(objectDefinition.PrimaryKeyField))
        {
            // A composite primary key is not matched through PrimaryKeyField.
            if (objectDefinition.CompositePrimaryKeyFields is not { Length: > 1 })
            {
                result.Add((null, new[] { objectDefinition.PrimaryKeyField }, objectDefinition.PrimaryKeyGuarantee));
            }
        }

        if (objectDefinition.UniqueKeys != null)
        {
            foreach (var uniqueKey in objectDefinition.UniqueKeys)
            {
                // A unique key without a guarantee cannot prove uniqueness and is left out.
                if (uniqueKey.Guarantee != Draritix.Data.KeyGuarantee.Declared)
                {
                    result.Add((uniqueKey, uniqueKey.ColumnNames, uniqueKey.Guarantee));
                }
            }
        }

        return result;
    }

    private static string DescribeKey(Draritix.Data.ObjectDefinition objectDefinition, Draritix.Data.UniqueKeyDefinition uniqueKey)
        => uniqueKey != null
            ? $"{(uniqueKey.IsPrimaryKey ? "primary" : "unique")} key '{uniqueKey.Name}' ({string.Join(", ", uniqueKey.ColumnNames)})"
            : $"primary key '{objectDefinition.PrimaryKeyField}'";

    /// <summary>
    /// Whether two data sources resolve to the same data container.
    /// </summary>
    private static bool IsSameDataContainer(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        QueryTree left,
        QueryTree right)
    {
        // The singly resolvable provider name is preferred, falling back to the data container
        // alias; with neither on the left the result is false.
        string leftContainer = (left as DataSourceOrFunctionWithRotatorTree)?.GetSinglyResolvableProvider(owner, executionOptions, sqlExecutionStep)?.Item2 ?? (left as DataSourceTree)?.DataContainerAlias;
        string rightContainer = (right as DataSourceOrFunctionWithRotatorTree)?.GetSinglyResolvableProvider(owner, executionOptions, sqlExecutionStep)?.Item2 ?? (right as DataSourceTree)?.DataContainerAlias;

        // Container names compare case-insensitively.
        return leftContainer != null && string.Equals(leftContainer, rightContainer, StringComparison.OrdinalIgnoreCase);
    }
}
