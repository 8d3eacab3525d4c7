using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

#nullable enable

namespace Draritix.Sql.V1;

/// <summary>
/// The parts of a select statement as its preparation extracts them from the parse tree, for its
/// execution.
/// </summary>
internal partial class SelectStatementTree
{
    /// <summary>
    /// One select of the statement, that is the statement itself or one of the selects combined
    /// with it by UNION, INTERSECT or MINUS.
    /// </summary>
    internal sealed class SelectExpression
    {
        /// <summary>
        /// A data source with the alias under which its columns are named.
        /// </summary>
        internal sealed class DataSource
        {
            /// <summary>
            /// Constructs a data source.
            /// </summary>
            /// <param name="queryTree">Tree giving the rows.</param>
            /// <param name="alias">Alias; null when the source has none.</param>
            public DataSource(QueryTree queryTree, string? alias)
            {
                QueryTree = queryTree;
                Alias     = alias;
            }

            /// <summary>
            /// Tree giving the rows.
            /// </summary>
            public QueryTree QueryTree { get; }

            /// <summary>
            /// Alias under which the columns are named.
            /// </summary>
            public string? Alias { get; }

            /// <summary>
            /// Name of the table or table function giving the rows; null for another source.
            /// </summary>
            public string? TableName => (QueryTree as IDataSourceTree)?.DataSourceName;

            /// <summary>
            /// Name under which the columns are named: the alias, else the name of the table.
            /// </summary>
            public string? ActualAlias => Alias ?? TableName;

            /// <inheritdoc />
            public override string ToString() => Alias ?? QueryTree?.GetType().Name ?? "(no source)";
        }

        /// <summary>
        /// How the select is combined with the select before it.
        /// </summary>
        public CombineMethod CombineWithPrevious { get; set; }

        /// <summary>
        /// Columns of UNION DISTINCT ON; null otherwise.
        /// </summary>
        public AliasedColumn[]? DistinctColumnsOn { get; set; }

        /// <summary>
        /// Execution hints of the select.
        /// </summary>
        public ExecutionHints ExecutionHints { get; } = new();

        /// <summary>
        /// Data source of the FROM clause; the dual data source without one.
        /// </summary>
        public DataSource? PrimaryDataSource { get; set; }

        /// <summary>
        /// PIVOT clause on the primary data source; null without one.
        /// </summary>
        public DraritixSQL.PivotClauseContext? Pivot { get; set; }

        /// <summary>
        /// Number of rows of TOP; null without it.
        /// </summary>
        public DraritixSQL.NumericConstantContext? MaximumNumberOfRows { get; set; }

        /// <summary>
        /// Whether the select is DISTINCT.
        /// </summary>
        public bool IsDistinct { get; set; }

        /// <summary>
        /// Joins, in the order of the statement.
        /// </summary>
        public List<JoinDefinition> Joins { get; } = new();

        /// <summary>
        /// Condition of the WHERE clause; null without one.
        /// </summary>
        public DraritixSQL.ExpressionContext? WhereExpr { get; set; }

        /// <summary>
        /// Aliases of all data sources of the select, so a new one gets a free alias.
        /// </summary>
        public HashSet<string> AllUsedAliases { get; } = new(SqlUtility.ColumnNameComparer);

        /// <summary>
        /// EXISTS subqueries of the WHERE clause rewritten into semi joins.
        /// </summary>
        public List<DecorrelatedExists> DecorrelatedExists { get; } = new();

        /// <summary>
        /// EXISTS subqueries rewritten into joins which mark each row with their outcome.
        /// </summary>
        public List<DecorrelatedExists> DecorrelatedMarks { get; } = new();

        /// <summary>
        /// Correlated scalar subqueries of the WHERE clause, select list and ORDER BY rewritten
        /// into joins.
        /// </summary>
        public List<DecorrelatedScalar> DecorrelatedScalars { get; } = new();

        /// <summary>
        /// Correlated scalar subqueries of ON clauses rewritten into joins.
        /// </summary>
        public List<DecorrelatedScalar> DecorrelatedOnClauseScalars { get; } = new();

        /// <summary>
        /// Correlated scalar subqueries of ON clauses which compare with the right side of their
        /// join, rewritten together with that join.
        /// </summary>
        public List<DecorrelatedScalar> DecorrelatedOnClausePairScalars { get; } = new();

        /// <summary>
        /// Parts of the select list.
        /// </summary>
        public List<DraritixSQL.SelectPartContext> SelectList { get; set; } = new();

        /// <summary>
        /// Columns of the GROUP BY clause.
        /// </summary>
        public AliasedColumn[] GroupByColumns { get; set; } = [];

        /// <summary>
        /// Condition of the HAVING clause; null without one.
        /// </summary>
        public DraritixSQL.ExpressionContext? HavingExpr { get; set; }

        /// <summary>
        /// Expressions of ORDER BY which are not in the select list, with the name of the hidden
        /// column which holds them.
        /// </summary>
        public List<(string ColumnName, DraritixSQL.ExpressionContext Expression)> HiddenSortExpressions { get; } = new();
    }

    /// <summary>
    /// An EXISTS subquery rewritten into a (marking) semi join with its data sources.
    /// </summary>
    internal sealed class DecorrelatedExists
    {
        /// <summary>
        /// Constructs a rewritten EXISTS subquery.
        /// </summary>
        /// <param name="candidate">Subquery found by the rewrite.</param>
        /// <param name="dataSource">Primary data source of the subquery.</param>
        public DecorrelatedExists(CorrelatedSubqueryRewrite.Candidate candidate, SelectExpression.DataSource dataSource)
        {
            Candidate  = candidate;
            DataSource = dataSource;
        }

        /// <summary>
        /// Subquery found by the rewrite.
        /// </summary>
        public CorrelatedSubqueryRewrite.Candidate Candidate { get; }

        /// <summary>
        /// Primary data source of the subquery.
        /// </summary>
        public SelectExpression.DataSource DataSource { get; }

        /// <summary>
        /// Data sources joined in the subquery.
        /// </summary>
        public List<SelectExpression.DataSource> JoinDataSources { get; set; } = new();

        /// <summary>
        /// Hidden column holding whether the row has a match; null for a plain semi join.
        /// </summary>
        public string? MarkColumnName { get; set; }
    }

    /// <summary>
    /// A correlated scalar subquery rewritten into a join with its data sources; its value is
    /// held in a hidden column.
    /// </summary>
    internal sealed class DecorrelatedScalar
    {
        /// <summary>
        /// Constructs a rewritten scalar subquery.
        /// </summary>
        /// <param name="candidate">Subquery found by the rewrite.</param>
        /// <param name="dataSource">Primary data source of the subquery.</param>
        /// <param name="columnName">Hidden column holding the value.</param>
        public DecorrelatedScalar(CorrelatedSubqueryRewrite.ScalarCandidate candidate, SelectExpression.DataSource dataSource, string columnName)
        {
            Candidate  = candidate;
            DataSource = dataSource;
            ColumnName = columnName;
        }

        /// <summary>
        /// Subquery found by the rewrite.
        /// </summary>
        public CorrelatedSubqueryRewrite.ScalarCandidate Candidate { get; }

        /// <summary>
        /// Primary data source of the subquery.
        /// </summary>
        public SelectExpression.DataSource DataSource { get; }

        /// <summary>
        /// Hidden column holding the value.
        /// </summary>
        public string ColumnName { get; }

        /// <summary>
        /// Data sources joined in the subquery.
        /// </summary>
        public List<SelectExpression.DataSource> JoinDataSources { get; set; } = new();

        /// <summary>
        /// ON clause the subquery stands in; null outside an ON clause.
        /// </summary>
        public DraritixSQL.ExpressionContext? OnClausePredicate { get; set; }

        /// <summary>
        /// Conjunct of the ON clause which holds the subquery, for a subquery rewritten together
        /// with its join.
        /// </summary>
        public DraritixSQL.ExpressionContext? OnClauseConjunct { get; set; }
    }

    /// <summary>
    /// The columns a select statement names, to find whether the right side of a join is read
    /// outside its own ON clause.
    /// </summary>
    internal sealed class StatementNames
    {
        /// <summary>
        /// Constructs the names of a statement.
        /// </summary>
        /// <param name="statement">Select statement holding the join.</param>
        public StatementNames(DraritixSQL.SelectStatementContext statement)
        {
            Statement          = statement;
            UnreadSelectParts = GetUnreadSelectParts(statement, GetOutputColumnsRead(statement));
        }

        /// <summary>
        /// Select statement the names are of.
        /// </summary>
        public DraritixSQL.SelectStatementContext Statement { get; }

        /// <summary>
        /// Parts of the select list whose output the statement around the statement does not read.
        /// </summary>
        public HashSet<Antlr4.Runtime.Tree.IParseTree> UnreadSelectParts { get; }

        /// <summary>
        /// Whether the statement, outside the ON clause and the parts skipped, names a column of the
        /// data source: qualified with its alias, unqualified with the name of one of its columns,
        /// an asterisk over it or a pivot.
        /// </summary>
        /// <param name="onClause">ON clause of the join, not counted.</param>
        /// <param name="skippedParts">Parts not counted; null for none.</param>
        /// <param name="alias">Alias of the data source.</param>
        /// <param name="columnAliases">Names given to the columns behind the alias; null for none.</param>
        /// <param name="fields">Columns of the data source.</param>
        /// <param name="traced">Whether the naming found is kept for the trace.</param>
        /// <param name="reference">The first naming found; null when none is found or not traced.</param>
        public bool Names(
            Antlr4.Runtime.Tree.IParseTree onClause,
            HashSet<Antlr4.Runtime.Tree.IParseTree>? skippedParts,
            string? alias,
            IReadOnlyCollection<string>? columnAliases,
            IEnumerable<DatabaseColumn> fields,
            bool traced,
            out Antlr4.Runtime.Tree.IParseTree? reference)
        {
            var columnNames = new HashSet<string>(SqlUtility.ColumnNameComparer);

            foreach (var field in fields)
            {
                columnNames.Add(field.Name);
            }

            if (columnAliases != null)
            {
                columnNames.UnionWith(columnAliases);
            }

            var found = FindNaming(Statement, onClause, skippedParts, alias, columnNames);

            reference = traced ? found : null;

            return found != null;
        }

        private static Antlr4.Runtime.Tree.IParseTree? FindNaming(
            Antlr4.Runtime.Tree.IParseTree tree,
            Antlr4.Runtime.Tree.IParseTree onClause,
            HashSet<Antlr4.Runtime.Tree.IParseTree>? skippedParts,
            string? alias,
            HashSet<string> columnNames)
        {
            if (ReferenceEquals(tree, onClause) || skippedParts?.Contains(tree) == true)
            {
                return null;
            }

            bool IsAlias(string? qualifier) => qualifier != null && alias != null && SqlUtility.ColumnNameComparer.Equals(qualifier, alias);

            switch (tree)
            {
                case DraritixSQL.FieldIdentifierContext field:
                {
                    var name = Unescape(field.field);
                    var firstQualifier = Unescape(field.firstQualifier);

                    if (IsAlias(firstQualifier) || IsAlias(Unescape(field.secondQualifier)) || firstQualifier == null && name != null && columnNames.Contains(name))
                    {
                        return field;
                    }

                    break;
                }
                case DraritixSQL.ColumnContext column:
                {
                    var name = Unescape(column.columnName);
                    var tableAlias = Unescape(column.tableAlias);

                    if (IsAlias(tableAlias) || tableAlias == null && name != null && columnNames.Contains(name))
                    {
                        return column;
                    }

                    break;
                }
                case DraritixSQL.AllColumnsSpecContext allColumns:
                {
                    var qualifier = Unescape(allColumns.allColumnsSpecId()?.alias);

                    if (qualifier == null || IsAlias(qualifier))
                    {
                        return allColumns;
                    }

                    break;
                }
                case DraritixSQL.PivotClauseContext pivot:
                    return pivot;
            }

            for (var index = 0; index < tree.ChildCount; index++)
            {
                if (FindNaming(tree.GetChild(index), onClause, skippedParts, alias, columnNames) is { } found)
                {
                    return found;
                }
            }

            return null;
        }
    }
}

/// <summary>
/// A join of a select: the data source joined, how and on what condition.
/// </summary>
internal sealed class JoinDefinition
{
    /// <summary>
    /// Constructs a join.
    /// </summary>
    /// <param name="fromSource">Name of the table joined, for messages; null for another source.</param>
    /// <param name="withSource">Data source joined.</param>
    /// <param name="onClausePredicate">Condition of the ON clause; null without one.</param>
    /// <param name="joinType">Kind of join.</param>
    /// <param name="isSimpleLeftJoin">Whether the join is a left join which can be evaluated as a lookup.</param>
    /// <param name="pivot">PIVOT clause on the data source joined; null without one.</param>
    public JoinDefinition(
        string?                            fromSource,
        SelectStatementTree.SelectExpression.DataSource? withSource,
        DraritixSQL.ExpressionContext?     onClausePredicate,
        JoinType                           joinType,
        bool                               isSimpleLeftJoin,
        DraritixSQL.PivotClauseContext?    pivot)
    {
        FromSource        = fromSource;
        WithSource        = withSource;
        OnClausePredicate = onClausePredicate;
        JoinType          = joinType;
        IsSimpleLeftJoin  = isSimpleLeftJoin;
        Pivot             = pivot;
    }

    /// <summary>
    /// Name of the table joined, for messages.
    /// </summary>
    public string? FromSource { get; }

    /// <summary>
    /// Data source joined.
    /// </summary>
    public SelectStatementTree.SelectExpression.DataSource? WithSource { get; }

    /// <summary>
    /// Condition of the ON clause; null without one.
    /// </summary>
    public DraritixSQL.ExpressionContext? OnClausePredicate { get; }

    /// <summary>
    /// Kind of join.
    /// </summary>
    public JoinType JoinType { get; }

    /// <summary>
    /// Whether the join is a left join which can be evaluated as a lookup.
    /// </summary>
    public bool IsSimpleLeftJoin { get; }

    /// <summary>
    /// PIVOT clause on the data source joined; null without one.
    /// </summary>
    public DraritixSQL.PivotClauseContext? Pivot { get; }

    /// <summary>
    /// Whether the ON clause is checked again on each row after the right side is loaded.
    /// </summary>
    public bool CheckPredicateRowwiseAfterLoad { get; init; }

    /// <summary>
    /// Condition of the join that is evaluated through the where clause instead of the on clause,
    /// reported on the step of the join; null when no condition is moved to the where.
    /// </summary>
    public object? ComplexJoinThroughWhere { get; init; }

    /// <summary>
    /// Why the join was chosen as it is, for the step of the join; null without a reason.
    /// </summary>
    public string? Reason { get; init; }

    /// <summary>
    /// Whether the join is a cross join: an inner join without condition.
    /// </summary>
    public bool IsCrossJoin => JoinType == JoinType.Inner && OnClausePredicate == null;

    /// <summary>
    /// Alias of the data source joined.
    /// </summary>
    public string? JoinAlias => WithSource?.Alias;

    /// <summary>
    /// The same join of another kind.
    /// </summary>
    /// <param name="joinType">Kind of join.</param>
    public JoinDefinition Create(JoinType joinType)
    {
        return new JoinDefinition(FromSource, WithSource, OnClausePredicate, joinType, IsSimpleLeftJoin, Pivot)
               {
                   CheckPredicateRowwiseAfterLoad = CheckPredicateRowwiseAfterLoad,
                   ComplexJoinThroughWhere        = ComplexJoinThroughWhere,
                   Reason                         = Reason
               };
    }

    /// <inheritdoc />
    public override string ToString() => $"{JoinType} join {JoinAlias ?? FromSource}";
}

/// <summary>
/// Settings of the FOR clause of a select, which formats the result.
/// </summary>
internal abstract class ForClauseSettings
{
}

/// <summary>
/// Settings of FOR CSV.
/// </summary>
internal sealed class ForCsvSettings : ForClauseSettings
{
    public string? RowDelimiter { get; init; }
    public bool RowDelimiterSet { get; init; }
    public string? ColumnDelimiter { get; init; }
    public bool ColumnDelimiterSet { get; init; }
    public bool? IncludeHeaders { get; init; }
    public bool? IncludeTechnicalHeaders { get; init; }
    public bool? RepeatHeaders { get; init; }
    public long? RowsPerLine { get; init; }
    public string? QuotingCharacter { get; init; }
    public bool QuotingCharacterSet { get; init; }
    public string? EscapedQuotingCharacter { get; init; }
    public bool EscapedQuotingCharacterSet { get; init; }
}

/// <summary>
/// Settings of FOR EXCEL.
/// </summary>
internal sealed class ForExcelSettings : ForClauseSettings
{
    public bool? IncludeHeaders { get; init; }
    public bool? IncludeTechnicalHeaders { get; init; }
}

/// <summary>
/// Settings of FOR JSON.
/// </summary>
internal abstract class ForJsonOptions : ForClauseSettings
{
    public string? RootName { get; init; }
    public bool IncludeNullValues { get; init; }
    public bool OmitArrayWrapper { get; init; }
    public long? RowsPerLine { get; init; }
}

/// <summary>
/// Settings of FOR JSON AUTO.
/// </summary>
internal sealed class ForJsonModeAutoSettings : ForJsonOptions
{
}

/// <summary>
/// Settings of FOR JSON PATH.
/// </summary>
internal sealed class ForJsonModePathSettings : ForJsonOptions
{
}

/// <summary>
/// Settings of FOR XML.
/// </summary>
internal abstract class ForXmlOptions : ForClauseSettings
{
    public bool EmitBinary { get; init; }
    public string? RootName { get; init; }
    public bool EmitTypeDirective { get; init; }
    public bool EmitInferredXdrSchema { get; init; }
    public bool OmitNullsInElements { get; init; }
    public bool UseXmlSchemaInstance { get; init; }
    public bool EmitElementsNaturally { get; init; }
}

/// <summary>
/// Settings of FOR XML RAW.
/// </summary>
internal sealed class ForXmlModeRawSettings : ForXmlOptions
{
    public string? ElementName { get; init; }
    public bool EmitXsdSchema { get; init; }
    public string? TargetNameSpace { get; init; }
}

/// <summary>
/// Settings of FOR XML AUTO.
/// </summary>
internal sealed class ForXmlModeAutoSettings : ForXmlOptions
{
    public string? DefaultElementNameForNullValues { get; init; }
    public bool EmitXsdSchema { get; init; }
    public string? TargetNameSpace { get; init; }
}

/// <summary>
/// Settings of FOR XML EXPLICIT.
/// </summary>
internal sealed class ForXmlModeExplicitSettings : ForXmlOptions
{
}

/// <summary>
/// Settings of FOR XML PATH.
/// </summary>
internal sealed class ForXmlModePathSettings : ForXmlOptions
{
    public string? DefaultElementNameForNullValues { get; init; }
}
