using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Sql.V1
{
    using static DraritixSQL;

    internal partial class SelectStatementTree
    {
        /// <summary>
        /// The columns of a derived table in the from clause of an enclosing select which the enclosing select reads.
        /// 
        /// Returned is <c>null</c> when the select is no derived table with an alias within an enclosing select, or when
        /// the enclosing select can make use of all columns of it.
        /// </summary>
        private static HashSet<string> GetOutputColumnsRead(SelectStatementContext statement)
        {
            if (!(statement.Parent is EmbeddedSelectContext embeddedSelect && embeddedSelect.Parent is DataSourceContext dataSource))
            {
                return null;
            }

            string alias = Unescape(dataSource.aliased()?.@alias);

            if (alias == null)
            {
                return null;
            }

            IParseTree scope = dataSource.Parent;

            SelectStatementContext enclosingSelect = null;

            while (scope != null)
            {
                if (scope is SelectStatementContext contextSelect)
                {
                    enclosingSelect = contextSelect;
                    break;
                }

                scope = scope.Parent;
            }

            if (enclosingSelect == null)
            {
                return null;
            }

            // The parts of the enclosing select whose output is not read, and the derived table itself, are left out.

            HashSet<IParseTree> skipped = GetUnreadSelectParts(enclosingSelect, GetOutputColumnsRead(enclosingSelect));

            // Names within the derived table itself would otherwise be counted as read by the
            // enclosing select.
            skipped.Add(embeddedSelect);

            // The set compares names the way the dialect compares column names, so two spellings
            // of one column count once.
            HashSet<string> namesRead = new HashSet<string>(SqlUtility.ColumnNameComparer);

            if (!CollectNamesRead(enclosingSelect, skipped, alias, namesRead))
            {
                return null;
            }

            return namesRead;
        }

        /// <summary>
        /// Adds the column names which the tree can make use of to the given set.
        /// 
        /// Returned is <c>false</c> when the tree can make use of all columns of the source with the given alias.
        /// </summary>
        private static bool CollectNamesRead(IParseTree tree, HashSet<IParseTree> skipped, string alias, HashSet<string> namesRead)
        {
            if (skipped.Contains(tree))
            {
                return true;
            }

            switch (tree)
            {
                case FieldIdentifierContext singleFieldIdentifierContext:
                    string qualifierOfField = Unescape(singleFieldIdentifierContext.firstQualifier);
                    string secondQualifierOfField = Unescape(singleFieldIdentifierContext.secondQualifier);
                    string nameOfField = Unescape(singleFieldIdentifierContext.field);

                    // An unqualified name can belong to any source of the enclosing select, so it
                    // is counted as read to stay on the safe side; an extra column costs some
                    // work, a missing one breaks the query.
                    if (nameOfField != null
                        && (qualifierOfField == null || SqlUtility.ColumnNameComparer.Equals(qualifierOfField, alias) || SqlUtility.ColumnNameComparer.Equals(secondQualifierOfField, alias)))
                    {
                        namesRead.Add(nameOfField);
                    }

                    break;
                case ColumnContext singleColumnContext:
                    string aliasOfColumn = Unescape(singleColumnContext.tableAlias);
                    string nameOfColumn = Unescape(singleColumnContext.columnName);

                    if (nameOfColumn != null && (aliasOfColumn == null || SqlUtility.ColumnNameComparer.Equals(aliasOfColumn, alias)))
                    {
                        namesRead.Add(nameOfColumn);
                    }

                    break;
                case AllColumnsSpecContext singleAllColumnsSpecContext:
                    string qualifierOfAll = Unescape(singleAllColumnsSpecContext.allColumnsSpecId()?.alias);

                    // An asterisk in the select list, unqualified or qualified with the alias, reads all columns of the source.

                    if (singleAllColumnsSpecContext.Parent is PartContext { Parent: SelectPartContext }
                        && (qualifierOfAll == null || SqlUtility.ColumnNameComparer.Equals(qualifierOfAll, alias)))
                    {
                        return false;
                    }

                    break;
                case PivotClauseContext _:

                    // Pivots can read values of rows without naming columns, for example count(*), so they
                    // can read all columns.

                    return false;
            }

            // The walk stops at the first subtree which reads all columns, because the result is
            // then null in any case.
            for (int i = 0; i < tree.ChildCount; i++)
            {
                if (!CollectNamesRead(tree.GetChild(i), skipped, alias, namesRead))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The parts of the select list whose output name is not among the names read.
        /// </summary>
        private static HashSet<IParseTree> GetUnreadSelectParts(SelectStatementContext statement, HashSet<string> namesRead)
        {
            HashSet<IParseTree> skipped = new HashSet<IParseTree>();

            // With set operators, distinct, grouping or aggregation every part of the select list can influence the rows.

            if (namesRead == null
                || statement.uniqueSelectStatement() is not UniqueSelectStatementContext unique
                || statement.setOperatorSelectStatement().Length > 0
                || unique.distinct() != null || unique.groupBy() != null || ContainsAggregate(unique))
            {
                return skipped;
            }

            foreach (SelectPartContext selectPart in unique.selectList().selectPart())
            {
                string outputName = Unescape(selectPart.aliased()?.alias);

                // A part without alias which is just a column takes the name of that column, so
                // "select a.x from ..." delivers 'x'.
                if (outputName == null
                    && selectPart.part()?.expression() is ExpressionContext { ChildCount: 1 } expression
                    && expression.GetChild(0) is FieldIdentifierContext copied)
                {
                    outputName = Unescape(copied.field);
                }

                // A part whose output name is unknown, such as an expression without alias, is
                // never skipped.
                if (outputName != null && !namesRead.Contains(outputName))
                {
                    skipped.Add(selectPart);
                }
            }

            return skipped;
        }

        private static bool ContainsAggregate(IParseTree tree)
        {
            if (tree is AggregateFunctionContext)
            {
                return true;
            }

            for (int i = 0; i < tree.ChildCount; i++)
            {
                if (ContainsAggregate(tree.GetChild(i)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Can the right side provide at most one row per row of the left side, because the right side is a table and
        /// the on clause compares every column of one of the keys of it with a value of the left side?
        /// </summary>
        private static bool MatchesAtMostOneRow(
            GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection fields, FirehoseResultSet rightFirehoseResultSet, QueryObject onClauseQueryObject, bool describe, out string reason
            )
        {
            // Only keys which the driver guarantees can prove that the right side yields at most
            // one row.
            List<(UniqueKeyDefinition Key, IReadOnlyList<string> ColumnNames, KeyGuarantee Guarantee)> keys = GetGuaranteedKeys(objectDefinition);

            if (keys.Count == 0)
            {
                reason = "the driver guarantees no key of it";
                return false;
            }

            // The on clause has to be an and of conditions; only equalities of two operands without operations,
            // subqueries or constants are considered.

            if (onClauseQueryObject?.FilterGroups == null || !onClauseQueryObject.AreTopLevelFilterGroupsAnd)
            {
                reason = "the on clause is not an and of conditions";
                return false;
            }

            List<SimpleFilter> filters = new List<SimpleFilter>();

            foreach (FilterGroup filterGroup in onClauseQueryObject.FilterGroups)
            {
                foreach (SimpleFilter filter in GetAndedFilters(filterGroup))
                {
                    // The field and the value may stand either way round;
                    // IsEquatedWithTheOtherSide tries both orders.
                    if (filter.CompareOperator == CompareOperator.Equals
                        && filter.EquationOperation == EquationOperation.None
                        && filter.SubQueryObject == null
                        && filter.Constant == null
                        && filter.Field != null && filter.Value != null)
                    {
                        filters.Add(filter);
                    }
                }
            }

            string comparisonProblem = null;

            // The first key whose columns are all covered is enough; comparisonProblem keeps only
            // the first problem found, for the description.
            foreach (var key in keys)
            {
                UniqueKeyDefinition keyDefinition = key.Key;
                IReadOnlyList<string> columnNames = key.ColumnNames;
                KeyGuarantee keyGuarantee = key.Guarantee;

                bool isCovered = true;

                foreach (string columnName in columnNames)
                {
                    DatabaseColumn keyColumn = fields.FirstOrDefault(f => SqlUtility.ColumnNameComparer.Equals(f.Name, columnName));

                    if (keyColumn == null)
                    {
                        if (describe && comparisonProblem == null)
                        {
                            comparisonProblem = $"the column '{columnName}' of its {DescribeKey(objectDefinition, keyDefinition)} is not one of its columns";
                        }

                        isCovered = false;
                        break;
                    }

                    // Texts are compared with trailing blanks: two different texts can fetch the same row, unless the key
                    // guarantees otherwise.

                    if (keyColumn.DotnetDataType == "string" && keyGuarantee != KeyGuarantee.EnforcedIgnoringTrailingBlanks)
                    {
                        if (describe && comparisonProblem == null)
                        {
                            comparisonProblem = $"the column '{columnName}' of its {DescribeKey(objectDefinition, keyDefinition)} is a text which the platform compares with trailing blanks";
                        }

                        isCovered = false;
                        break;
                    }

                    // One of the operands of a condition has to be the key column of the right side and the other one a
                    // value of the left side.

                    bool isEquated = filters.Any(filter => IsEquatedWithTheOtherSide(owner, executionOptions, filter, keyColumn, rightFirehoseResultSet));

                    if (!isEquated)
                    {
                        isCovered = false;
                        break;
                    }
                }

                if (isCovered)
                {
                    reason = describe ? $"the on clause compares every column of its {DescribeKey(objectDefinition, keyDefinition)} with a value of the left side" : null;
                    return true;
                }
            }

            // The reason is built only when describe is set, because string building costs time on
            // every join.
            reason = describe
                ? comparisonProblem ?? "the on clause does not compare every column of a key with a value of the left side (" + string.Join("; ", keys.Select(k => DescribeKey(objectDefinition, k.Key))) + ")"
                : null;

            return false;
        }

        /// <summary>
        /// Is one of the operands of the condition a column of the right side which corresponds with the given column,
        /// and is the other one a value of the left side?
        /// </summary>
        private static bool IsEquatedWithTheOtherSide(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter filter, DatabaseColumn keyColumn, FirehoseResultSet rightFirehoseResultSet)
        {
            if (IsKeyColumn(owner, executionOptions, filter.Field, keyColumn, rightFirehoseResultSet))
            {
                return IsOtherSide(owner, executionOptions, filter.Value, keyColumn, rightFirehoseResultSet);
            }

            return filter.Value is DatabaseColumn column
                && IsKeyColumn(owner, executionOptions, column, keyColumn, rightFirehoseResultSet)
                && IsOtherSide(owner, executionOptions, filter.Field, keyColumn, rightFirehoseResultSet);
        }

        /// <summary>
        /// Is the column known on the right side under the name of the key column?
        /// </summary>
        private static bool IsKeyColumn(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn column, DatabaseColumn keyColumn, FirehoseResultSet rightFirehoseResultSet)
        {
            // The column is looked up on the right side under its own alias and name, and compared
            // with the key column by its unqualified name.
            DatabaseColumn rightColumn = rightFirehoseResultSet.TryGetColumnMetadata(owner, executionOptions, column.SourceAlias, column.Name);

            return rightColumn is not null && SqlUtility.ColumnNameComparer.Equals(rightColumn.MostUnqualifiedName, keyColumn.Name);
        }

        /// <summary>
        /// Is the operand a column of the left side (unknown on the right side) with the data type of the key column,
        /// or a single value instead of a list of values?
        /// </summary>
        private static bool IsOtherSide(GlobalState owner, ExecutionOptions executionOptions, object operand, DatabaseColumn keyColumn, FirehoseResultSet rightFirehoseResultSet)
        {
            if (operand is DatabaseColumn column)
            {
                // A column is of the left side when the right side does not know it; the data
                // types have to match so that no conversion makes several values compare equal.
                return rightFirehoseResultSet.TryGetColumnMetadata(owner, executionOptions, column.SourceAlias, column.Name) == null
                    && column.DotnetDataType == keyColumn.DotnetDataType;
            }

            // A list of values could match several rows; a string is enumerable, yet still a
            // single value.
            return operand is not IEnumerable || operand is string;
        }

        /// <summary>
        /// A description of how the node names columns: an unqualified column, an asterisk, a pivot or otherwise.
        /// </summary>
        private static string DescribeNaming(IParseTree node)
        {
            switch (node)
            {
                // Only a name without first qualifier is called a column of the statement; a
                // qualified one falls to the default text.
                case FieldIdentifierContext named when Unescape(named.firstQualifier) == null:
                    return "the statement names '" + Unescape(named.field) + "' without a qualifier, which is a column of it";
                case AllColumnsSpecContext:
                    return "the statement selects an asterisk";
                case PivotClauseContext:
                    return "the statement pivots";
                default:
                    return "the statement names '" + node.GetText() + "'";
            }
        }

        /// <summary>
        /// Is every select part of the statement a selection of a column, without set operators?
        /// 
        /// Returned is <c>false</c> for asterisks, pivots and other expressions.
        /// </summary>
        private static bool SelectsColumnsOnly(SelectStatementContext statement)
        {
            // Every unique select, the first and those after set operators, has to consist of
            // plain columns only.
            foreach (UniqueSelectStatementContext uniqueSelectStatement in new[] { statement.uniqueSelectStatement() }.Concat(statement.setOperatorSelectStatement().Select(s => s.uniqueSelectStatement())))
            {
                if (uniqueSelectStatement?.selectList() is not SelectListContext selectList)
                {
                    return false;
                }

                foreach (SelectPartContext selectPart in selectList.selectPart())
                {
                    if (selectPart.part()?.expression() is not ExpressionContext { ChildCount: 1 } expression
                        || expression.GetChild(0) is not FieldIdentifierContext)
                    {
                        return false;
                    }
                }
            }

            // Even when every part is a column, a statement with set operators yields false.
            return statement.setOperatorSelectStatement().Length == 0;
        }

        /// <summary>
        /// An unquoted name.
        /// </summary>
        private static string Unescape(IdentifierContext identifier)
        {
            if (identifier is null)
            {
                return null;
            }

            string result = identifier.GetText();

            // Brackets or double quotes around a name of at least three characters are dropped, so
            // "[a]" becomes "a"; a quoted name of two characters or fewer is kept as written.
            if (result.Length > 2 && (result[0] == '[' || result[0] == '"'))
            {
                result = result.Substring(1, result.Length - 2);
            }

            // An empty name counts as no name, so callers only have to test for null.
            return result.Length > 0 ? result : null;
        }

        /// <summary>
        /// Tries to leave out the join of a semi join which only tests the existence of a row over a foreign key.
        /// 
        /// A foreign key indicates at most one row of another table. So a query which already reads the table of the
        /// foreign key can answer whether there is such a row by whether the columns of the foreign key are filled:
        /// <c>exists</c> and <c>not exists</c> become a filter on those columns.
        /// </summary>
        private FirehoseResultSet TryLeaveOutSemiJoinOverForeignKey(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            SelectExpression select, DecorrelatedExists decorrelated, FirehoseResultSet dataToReturn)
        {
            CorrelatedSubqueryRewrite.Candidate candidate = decorrelated.Candidate;

            // A mark column, a join inside the subquery, or another mode than exists, not exists
            // and an equality in rules this rewrite out.
            if (!ExpressionSimplificationControl.IsEnabled("semi-join")
                || decorrelated.MarkColumnName != null
                || candidate.JoinStatements.Count > 0
                || (candidate.Mode != CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedExists
                    && candidate.Mode != CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedNotExists
                    && candidate.Mode != CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedIn))
            {
                return null;
            }

            string innerAlias = decorrelated.DataSource.Alias;

            bool isTraced = IsTraced(owner, executionOptions);

            // The semi join stays; the reason is traced when one is given.
            FirehoseResultSet NoSemiJoinRetirement(string reason)
            {
                if (reason != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Keep the semi join over '{innerAlias}': {reason}.", "itgensse290", LoggingLevel.Debug);
                }

                return null;
            }

            // A table with a rotator resolves its definition before execution; other sources take
            // the definition already known.
            ObjectDefinition innerObjectDefinition = decorrelated.DataSource.QueryTree is DataSourceOrFunctionWithRotatorTree asTable
                ? asTable.ResolveObjectDefinitionBeforeExecution(owner, executionOptions, sqlExecutionStep)
                : GetTableObjectDefinition(decorrelated.DataSource.QueryTree);

            if (string.IsNullOrEmpty(innerAlias) || innerObjectDefinition is null)
            {
                return NoSemiJoinRetirement(isTraced ? "the subquery does not read a table with an alias (" + decorrelated.DataSource.QueryTree?.GetType().Name + ")" : null);
            }

            // The pairs of an outer and an inner column which the query compares with each other.

            List<(string OuterAlias, string OuterColumn, string InnerColumn)> pairs = new List<(string, string, string)>();

            if (candidate.Predicate != null)
            {
                List<ExpressionContext> conjuncts = new List<ExpressionContext>();
                CorrelatedSubqueryRewrite.CollectConjuncts(candidate.Predicate, conjuncts);

                foreach (ExpressionContext conjunct in conjuncts)
                {
                    ExpressionContext condition = UnwrapParentheses(conjunct);
                    ExpressionContext[] operands = condition.expression();

                    // Every conjunct has to be a single equality of two qualified columns, as in
                    // o.x = i.y; anything else keeps the join.
                    if (condition.ChildCount != 3
                        || operands.Length != 2
                        || condition.eq() is null
                        || !TryGetQualifiedColumn(operands[0], out string leftAlias, out string leftColumn)
                        || !TryGetQualifiedColumn(operands[1], out string rightAlias, out string rightColumn))
                    {
                        return NoSemiJoinRetirement(isTraced ? "its condition '" + conjunct.GetText() + "' is no equality of two columns with a qualifier" : null);
                    }

                    bool leftIsInner = SqlUtility.ColumnNameComparer.Equals(leftAlias, innerAlias);
                    bool rightIsInner = SqlUtility.ColumnNameComparer.Equals(rightAlias, innerAlias);

                    // Both operands on the same side, or both on neither, correlate nothing
                    // between query and subquery.
                    if (leftIsInner == rightIsInner)
                    {
                        return NoSemiJoinRetirement(isTraced ? "its condition '" + conjunct.GetText() + "' does not equate the subquery with the query around it" : null);
                    }

                    // Pairs are stored outer first, whatever the order in the condition.
                    pairs.Add(leftIsInner ? (rightAlias, rightColumn, leftColumn) : (leftAlias, leftColumn, rightColumn));
                }
            }

            // An 'in' adds a pair when it tests a qualified column of the query around it against a column of the subquery.

            if (candidate.Mode == CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedIn)
            {
                // For 'o.x in (select i.y from ...)' the tested column must carry a qualifier of
                // the outer query, and the yielded column either none or the inner alias.
                if (candidate.TestExpression == null
                    || candidate.CandidateExpression == null
                    || !TryGetQualifiedColumn(candidate.TestExpression, out string outerAlias, out string outerColumn)
                    || !TryGetColumn(candidate.CandidateExpression, out string innerAlias2, out string innerColumn)
                    || (innerAlias2 != null && !SqlUtility.ColumnNameComparer.Equals(innerAlias2, innerAlias))
                    || SqlUtility.ColumnNameComparer.Equals(outerAlias, innerAlias))
                {
                    return NoSemiJoinRetirement("the in tests or yields more than a column");
                }

                pairs.Add((outerAlias, outerColumn, innerColumn));
            }

            if (pairs.Count == 0)
            {
                return NoSemiJoinRetirement("it has no correlation");
            }

            // A single foreign key links one outer table only, so all pairs must share the outer
            // alias.
            string outerAliasAll = pairs[0].OuterAlias;

            if (pairs.Any(p => SqlUtility.ColumnNameComparer.Equals(p.OuterAlias, outerAliasAll) == false))
            {
                return NoSemiJoinRetirement("it correlates with more than one table");
            }

            SelectExpression.DataSource joinedDataSource = new[] { select.PrimaryDataSource }.Concat(select.Joins.Select(j => j.WithSource)).FirstOrDefault(d => SqlUtility.ColumnNameComparer.Equals(d.ActualAlias, outerAliasAll));

            ObjectDefinition outerObjectDefinition = GetTableObjectDefinition(joinedDataSource?.QueryTree);

            if (outerObjectDefinition?.ForeignKeys is null)
            {
                return NoSemiJoinRetirement(isTraced ? $"'{outerAliasAll}' is no table with foreign keys ({joinedDataSource?.QueryTree?.GetType().Name})" : null);
            }

            // A foreign key says something only about tables in the same data container.
            if (!IsSameDataContainer(owner, executionOptions, sqlExecutionStep, joinedDataSource.QueryTree, decorrelated.DataSource.QueryTree))
            {
                return NoSemiJoinRetirement(isTraced ? $"'{outerAliasAll}' and '{innerAlias}' are not read from the same data container" : null);
            }

            // A guaranteed optional foreign key of the outer table to the inner table over exactly the equated columns.

            foreach (ForeignKeyDefinition foreignKey in outerObjectDefinition.ForeignKeys)
            {
                // Only a guaranteed optional foreign key with as many columns as pairs, to the
                // inner table, qualifies; a schema is compared only when both sides name one.
                if (foreignKey.Guarantee == KeyGuarantee.Declared
                    || foreignKey.Kind != ForeignKeyKind.Key
                    || foreignKey.ColumnNames.Count != pairs.Count
                    || !SqlUtility.ColumnNameComparer.Equals(foreignKey.ReferencedTableName, innerObjectDefinition.TableName)
                    || (foreignKey.ReferencedSchemaName != null && innerObjectDefinition.SchemaName != null
                        && SqlUtility.ColumnNameComparer.Equals(foreignKey.ReferencedSchemaName, innerObjectDefinition.SchemaName) == false))
                {
                    continue;
                }

                // Every column of the foreign key has to be equated with its referenced column, in
                // the same position, and be readable from the outer rows; a break leaves the list
                // short.
                List<DatabaseColumn> foreignKeyColumns = new List<DatabaseColumn>();

                for (int i = 0; i < foreignKey.ColumnNames.Count; i++)
                {
                    string column = foreignKey.ColumnNames[i];
                    string referencedColumn = foreignKey.ReferencedColumnNames[i];

                    if (!pairs.Any(p => SqlUtility.ColumnNameComparer.Equals(p.Item2, column) && SqlUtility.ColumnNameComparer.Equals(p.Item3, referencedColumn)))
                    {
                        break;
                    }

                    DatabaseColumn outerColumn = dataToReturn.TryGetColumnMetadata(owner, executionOptions, outerAliasAll, column);

                    if (outerColumn == null)
                    {
                        break;
                    }

                    foreignKeyColumns.Add(outerColumn);
                }

                // With a complete list each pair is covered; with three pairs and a key of three
                // columns, all three must match.
                if (foreignKeyColumns.Count == foreignKey.ColumnNames.Count)
                {
                    // An in over the key behaves like exists: it is true when the foreign key is
                    // filled.
                    bool wantsExists = candidate.Mode != CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedNotExists;

                    if (isTraced)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Answer the {candidate.Mode} over '{innerAlias}' by whether the foreign key {foreignKey} of '{outerAliasAll}' is {(wantsExists ? "filled" : "not filled")}, without reading '{innerAlias}'.", "itgensse256", LoggingLevel.Debug);
                    }

                    ExpressionSimplificationControl.CountApplication("semi-join");

                    // The join is replaced by a filter on whether the foreign key columns are
                    // filled, so the inner table is never read.
                    return NewFilledColumnsFilter(owner, executionOptions, Manager, dataToReturn, foreignKeyColumns, wantsExists);
                }
            }

            return NoSemiJoinRetirement(isTraced ? $"the correlation follows no guaranteed foreign key of '{outerAliasAll}' into '{innerAlias}'" : null);
        }

        /// <summary>
        /// The table object definition which a data source resolves to, or <c>null</c> when it resolves to another kind
        /// of data, like a query or a table function.
        /// </summary>
        private static ObjectDefinition GetTableObjectDefinition(QueryTree source)
        {
            return source switch
            {
                DataSourceOrFunctionWithRotatorTree asTable => asTable.IsTableFunction ? null : asTable.ObjectDefinition,
                DataSourceTree asTable => asTable.ObjectDefinition,
                _ => null
            };
        }

        /// <summary>
        /// Is the expression a column with a qualifier?
        /// </summary>
        private static bool TryGetQualifiedColumn(ExpressionContext expression, out string alias, out string column)
        {
            // The qualifier tells which side a column belongs to, so without one the column cannot
            // be placed.
            return TryGetColumn(expression, out alias, out column) && alias != null;
        }

        /// <summary>
        /// Is the expression a column, with or without a single qualifier?
        /// </summary>
        private static bool TryGetColumn(ExpressionContext expression, out string alias, out string column)
        {
            alias = null;
            column = null;

            ExpressionContext operand = UnwrapParentheses(expression);

            // Only a lone column with at most one qualifier counts; a second qualifier or any
            // operation around it does not.
            if (operand.ChildCount != 1 || operand.GetChild(0) is not FieldIdentifierContext fieldIdentifier || fieldIdentifier.secondQualifier != null)
            {
                return false;
            }

            alias = Unescape(fieldIdentifier.firstQualifier);

            column = Unescape(fieldIdentifier.field);

            return column != null;
        }

        /// <summary>
        /// Can the left join be executed as an inner join, because the on clause follows a foreign key of the left side,
        /// whose columns are not nullable and no texts, to exactly one row of the right side?
        /// </summary>
        private static bool CanExecuteLeftJoinAsInnerOverForeignKey(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            SelectExpression select, JoinDefinition join, FirehoseResultSet leftFirehoseResultSet, FirehoseResultSet rightFirehoseResultSet, QueryObject onClauseQueryObject, bool describe, out string reason
            )
        {
            // This reason stands for every early exit of the first test.
            reason = "the outer-join rule group is off, or the join pivots or reads a table function";

            if (!ExpressionSimplificationControl.IsEnabled("outer-join")
                || join.JoinType != JoinType.LeftOuter
                || join.OnClausePredicate == null
                || join.Pivot != null
                || select.Pivot != null
                || rightFirehoseResultSet.IsTableFunction)
            {
                return false;
            }

            ObjectDefinition objectDefinition = GetTableObjectDefinition(join.WithSource?.QueryTree);
            DatabaseColumnDefinitionCollection fields = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

            if (objectDefinition == null || fields == null || fields.Count == 0)
            {
                reason = "the right side is not a table";
                return false;
            }

            // A left join is kept whole unless every left row is proven to match exactly one right
            // row; leftKey holds the foreign key columns of the left side.
            if (!MatchesExactlyOneRowOverAForeignKey(owner, executionOptions, sqlExecutionStep, select, join, objectDefinition, fields, leftFirehoseResultSet, rightFirehoseResultSet, onClauseQueryObject, describe, out IReadOnlyList<DatabaseColumn> leftKey, out reason) || leftKey == null)
            {
                return false;
            }

            foreach (DatabaseColumn column in leftKey)
            {
                // A null key matches no row, so the left join would give a row of nulls where an
                // inner join gives none; Nullable must be false, not unknown.
                if (column.Nullable != false)
                {
                    reason = describe ? $"the column '{column.NameWithSourceAlias}' of the foreign key may be null" : null;
                    return false;
                }

                // The rule is kept even for texts which are not nullable, so a text column always
                // keeps the left join.
                if (column.DotnetDataType == "string")
                {
                    // A text which is not nullable may still be empty.

                    reason = describe ? $"the column '{column.NameWithSourceAlias}' of the foreign key is a text, which may be empty" : null;
                    return false;
                }
            }

            return true;
        }
    }
}
