using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Detects the shape of an expression term which can be rewritten into a view, and models it.
/// </summary>
/// <remarks>
/// <para>
/// A <b>candidate</b> is a term of the predicate, relating the element being read to a separate data source.
/// The <b>scalar</b> shape contains a correlated scalar subquery over a single data source, read with an equality predicate.
/// The <b>marked</b> shape contains an <c>EXISTS</c> or an <c>IN</c> condition, answered by the marked join directly.
/// The <b>inequality</b> shape relates the element to the minimum or the maximum of a data source, which is answered by the
/// aggregating join, which needs no correlated subquery at all.
/// </para>
/// <para>
/// This class performs no transformation: which side of the relation is read is related to the orientation of the predicate, which belongs
/// on the execution steps which have to build the lateral driven data source. What this class establishes is that the query is of such a shape.
/// </para>
/// </remarks>
internal static class CorrelatedSubqueryRewrite
{
    /// <summary>
    /// Collects all correlated scalar subqueries held by an expression which are being rewritable.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="expression">The expression to descend into.</param>
    /// <param name="enclosingAliases">The aliases of the data sources of the enclosing query.</param>
    /// <param name="candidates">The candidates found, augmented in place, also on containing expressions.</param>
    public static void CollectScalarCandidates(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IParseTree expression,
        ICollection<string> enclosingAliases,
        List<ScalarCandidate> candidates)
    {
        // An empty list of enclosing aliases means nothing can correlate, so the walk is skipped.
        if (expression == null ||
            enclosingAliases.Count == 0)
        {
            return;
        }

        // The descent stops at the first scalar subquery, so a scalar subquery nested inside
        // another is never collected.
        if (expression is DraritixSQL.ExpressionContext expressionContext &&
            expressionContext.innerSelectStatement != null)
        {
            var candidate =
                TryGetScalarCandidate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expressionContext,
                    enclosingAliases);

            if (candidate != null)
            {
                candidates.Add(candidate);
            }

            return;
        }

        for (int i = 0; i < expression.ChildCount; i++)
        {
            CollectScalarCandidates(
                owner,
                executionOptions,
                sqlExecutionStep,
                expression.GetChild(i),
                enclosingAliases,
                candidates);
        }
    }

    /// <summary>
    /// Tries to relate a scalar sub-expression to a rewritable scalar subquery.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="expression">The expression being holding a scalar subquery.</param>
    /// <param name="enclosingAliases">The aliases of the data sources of the enclosing query.</param>
    /// <returns>The candidate, or <c>null</c>.</returns>
    private static ScalarCandidate TryGetScalarCandidate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.ExpressionContext expression,
        ICollection<string> enclosingAliases)
    {
        var selectStatement = expression.innerSelectStatement;

        if (selectStatement == null)
        {
            return null;
        }

        var joinStatements = (IReadOnlyList<DraritixSQL.JoinStatementContext>)Array.Empty<DraritixSQL.JoinStatementContext>();
        var takesFirstRow = false;

        // The plain shape needs no limitation, a widened one either joins a data source or orders the rows and
        // takes the first only.
        var uniqueSelect =
            GetSimpleSubquery(selectStatement) ??
            GetWidenedScalarSubquery(selectStatement, out joinStatements, out takesFirstRow);

        var joinStatement = joinStatements.Count > 0
            ? joinStatements[0]
            : null;

        var limited =
            false;
        long? rowLimit = null;
        bool hasOrderBy = false;

        // A limited plain shape is tried only when both earlier shapes failed, so rowLimit and
        // hasOrderBy stay at their defaults for the plain and widened shapes.
        if (uniqueSelect == null &&
            !CorrelatedRewriteControl.DisableLimits)
        {
            uniqueSelect = GetSimpleSubqueryIgnoringLimit(
                selectStatement,
                out rowLimit,
                out hasOrderBy);

            limited = uniqueSelect != null;
        }

        if (uniqueSelect == null)
        {
            return null;
        }

        var dataSource = uniqueSelect.dataSource();

        if (dataSource == null)
        {
            return null;
        }

        var selectList = uniqueSelect.selectList()?.selectPart();

        // A scalar subquery must select exactly one column; zero or several make it unrecognisable
        // as a value.
        if (selectList is not { Length: 1 })
        {
            return null;
        }

        var part = selectList[0].part();

        if (part == null)
        {
            return null;
        }

        // The value of each row group alone is being related to the outer term; an aggregate is accepted as
        // well, on the condition that no rows are being excluded, which leaves its result unchanged.
        SqlGroupFunction? aggregate = null;
        var countsRows =
            false;
        DraritixSQL.ExpressionContext valueExpression;

        var expressionPart =
            part.expression();

        if (expressionPart != null)
        {
            valueExpression = expressionPart;
        }
        else
        {
            var aggregateFunction =
                part.aggregateFunction();

            if (aggregateFunction != null)
            {
                if (aggregateFunction.maxAggregateFunction() is { } maximum)
                {
                    aggregate = SqlGroupFunction.MaxAggregateName;
                    valueExpression = maximum.expression();
                }
                else if (aggregateFunction.minAggregateFunction() is { } minimum)
                {
                    aggregate = SqlGroupFunction.MinAggregateName;
                    valueExpression = minimum.expression();
                }
                else if (aggregateFunction.sumAggregateFunction() is
                         { } sum &&
                         sum.distinct() == null)
                {
                    aggregate = SqlGroupFunction.SumAggregateName;
                    valueExpression = sum.expression();
                }
                else if (aggregateFunction.avgAggregateFunction() is
                         { } average &&
                         average.distinct() == null)
                {
                    aggregate = SqlGroupFunction.AvgAggregateName;
                    valueExpression = average.expression();
                }
                else if (aggregateFunction.countAggregateFunction() is
                         { } count &&
                         count.distinct() == null)
                {
                    aggregate = SqlGroupFunction.CountAggregateName;

                    var countedPart =
                        count.part();

                    valueExpression = countedPart?.expression();
                    countsRows = valueExpression == null;

                    // Counting rows is only accepted for a count of all columns.
                    if (countsRows &&
                        countedPart?.allColumnsSpec() == null)
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }

                // An aggregate whose argument did not parse to an expression is rejected unless it
                // counts rows.
                if (valueExpression == null &&
                    !countsRows)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        if (limited)
        {
            // A plain value needs a limit of at least two rows, while an aggregate yields a single row which a
            // limit of at least one row leaves unchanged, as long as no order is requested.
            var sufficient =
                (aggregate != null ? !hasOrderBy && rowLimit >= 1L : (rowLimit ?? 2L) >= 2L);

            if (!sufficient)
            {
                return null;
            }
        }

        // Correlation is checked only after all shape checks, as it walks the whole subquery.
        if (!IsCorrelated(
                owner,
                executionOptions,
                sqlExecutionStep,
                selectStatement,
                enclosingAliases))
        {
            return null;
        }

        var sortTerms =
            (IReadOnlyList<DraritixSQL.SortedColumnContext>)Array.Empty<DraritixSQL.SortedColumnContext>();

        // This runs after the sufficiency check above, so turning takesFirstRow into limited here
        // does not re-test the limit; it moves an unordered LIMIT 1 aggregate off the widened
        // path, where takesFirstRow with an aggregate would be rejected.
        if (takesFirstRow &&
            aggregate != null &&
            selectStatement.orderBy() == null &&
            !CorrelatedRewriteControl.DisableLimits)
        {
            // An aggregate of a subquery having no order at all is the same regardless of which of its rows are
            // read first, the rows per partition alone are being restricted to one.
            takesFirstRow = false;
            limited = true;
        }

        // An ordered first-row pick over an aggregate cannot be expressed, so it is rejected here;
        // the aggregate case without an order was already cleared of takesFirstRow above.
        if (joinStatement != null || takesFirstRow)
        {
            if (takesFirstRow &&
                aggregate != null)
            {
                return null;
            }

            if (!TryGetWidenedShapeDetails(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    selectStatement,
                    dataSource,
                    joinStatements,
                    selectList[0],
                    out sortTerms))
            {
                return null;
            }

            // A joined shape without a first-row pick keeps no sort terms, even when
            // TryGetWidenedShapeDetails returned some.
            if (!takesFirstRow)
            {
                sortTerms = Array.Empty<DraritixSQL.SortedColumnContext>();
            }
        }

        if (limited)
        {
            CorrelatedRewriteControl.CountLimits();
        }

        return new ScalarCandidate(
            expression,
            dataSource,
            uniqueSelect.whereClause()?.expression(),
            valueExpression,
            aggregate,
            countsRows)
        {
            SelectStatement = selectStatement,
            JoinStatements = joinStatements,
            TakesFirstRow = takesFirstRow,
            SortTerms = sortTerms
        };
    }

    /// <summary>
    /// Gets a single scalar subquery which may either join the data sources it reads, or take only its first row of the rows being ordered.
    /// </summary>
    /// <param name="selectStatement">The select statement to descend into.</param>
    /// <param name="joinStatements">The join statements of the select statement.</param>
    /// <param name="takesFirstRow">Indicates whether the subquery takes only the first row of the rows being ordered.</param>
    /// <returns>The unique select statement, or <c>null</c> if the shape is of a different nature.</returns>
    private static DraritixSQL.UniqueSelectStatementContext GetWidenedScalarSubquery(
        DraritixSQL.SelectStatementContext selectStatement,
        out IReadOnlyList<DraritixSQL.JoinStatementContext> joinStatements,
        out bool takesFirstRow)
    {
        joinStatements = Array.Empty<DraritixSQL.JoinStatementContext>();
        takesFirstRow = false;

        var setOperator = selectStatement.setOperatorSelectStatement();

        if (setOperator?.Length > 0 ||
            selectStatement.forClause() != null)
        {
            return null;
        }

        // A limit makes the shape widened only for a literal limit of exactly "1"; any other
        // limit, or one carried by a parameter, rejects it.
        if (selectStatement.limitClause() is { } limit)
        {
            if (CorrelatedRewriteControl.DisableOrdered ||
                limit.numberOfRows?.i?.Text != "1")
            {
                return null;
            }

            takesFirstRow = true;
        }
        else if (selectStatement.orderBy() != null)
        {
            return null;
        }

        var uniqueSelect = selectStatement.uniqueSelectStatement();

        if (uniqueSelect == null ||
            uniqueSelect.groupBy() != null ||
            uniqueSelect.distinct() != null ||
            uniqueSelect.topClause() != null ||
            uniqueSelect.into() != null ||
            uniqueSelect.pivotClause() != null)
        {
            return null;
        }

        if (uniqueSelect.joinStatements() != null)
        {
            if (CorrelatedRewriteControl.DisableJoined ||
                !TryGetJoinStatements(uniqueSelect, out joinStatements))
            {
                return null;
            }
        }

        // Without a first-row pick or a join the subquery is plain, which GetSimpleSubquery
        // handles; null here keeps the two paths apart.
        if (!takesFirstRow &&
            joinStatements.Count == 0)
        {
            return null;
        }

        return uniqueSelect;
    }

    /// <summary>
    /// Gets the join statements of a unique select statement of a rewritable shape.
    /// </summary>
    /// <param name="uniqueSelect">The unique select statement.</param>
    /// <param name="joinStatements">The join statements found.</param>
    /// <returns><c>true</c> if all joins are non-cross inner or left outer joins with a condition and no pivot.</returns>
    internal static bool TryGetJoinStatements(
        DraritixSQL.UniqueSelectStatementContext uniqueSelect,
        out IReadOnlyList<DraritixSQL.JoinStatementContext> joinStatements)
    {
        joinStatements = Array.Empty<DraritixSQL.JoinStatementContext>();

        var joins =
            uniqueSelect.joinStatements()?.joinStatement();

        // Several joins are rejected when wide joins are disabled; a single join is still
        // accepted.
        if (joins == null ||
            joins.Length == 0 ||
            (joins.Length > 1 && CorrelatedRewriteControl.DisableJoinedWide))
        {
            return false;
        }

        foreach (var join in joins)
        {
            var joinCategory =
                join.joinCategory();

            var joinSubCategory =
                joinCategory?.joinSubCategory();

            // A join passes only if it is not a cross join, is inner or (when wide joins are
            // enabled) left outer, has an ON expression and no pivot; any failing join rejects the
            // whole list.
            if (joinCategory?.cross() == null &&
                ((joinSubCategory == null ||
                  (joinSubCategory.left() != null && !CorrelatedRewriteControl.DisableJoinedWide)) &&
                 join.joinConditions()?.expression() != null &&
                 join.pivotClause() == null))
            {
                continue;
            }

            return false;
        }

        // The out value is set only on success, so callers see an empty list whenever false is
        // returned.
        joinStatements = joins;

        return true;
    }

    /// <summary>
    /// Indicates whether the join is being kept when it finds no matching row.
    /// </summary>
    /// <param name="joinStatement">The join statement.</param>
    /// <returns><c>true</c> if it is outer to the left.</returns>
    internal static bool IsLeftOuterJoin(DraritixSQL.JoinStatementContext joinStatement)
    {
        return
            joinStatement.joinCategory()?.joinSubCategory()?.left() != null;
    }

    /// <summary>
    /// Gets whether a widened scalar subquery has the shape of a fixed width; named data sources, and an ordering being readable from a named select list.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="selectStatement">The select statement of the subquery.</param>
    /// <param name="dataSource">The anchor data source of the subquery.</param>
    /// <param name="joinStatements">The join statements of the subquery.</param>
    /// <param name="selectPart">The select part being read.</param>
    /// <param name="sortTerms">The sorted columns of the subquery, when it is ordered.</param>
    /// <returns><c>true</c> if the shape is of a fixed width.</returns>
    private static bool TryGetWidenedShapeDetails(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.SelectStatementContext selectStatement,
        DraritixSQL.DataSourceContext dataSource,
        IReadOnlyList<DraritixSQL.JoinStatementContext> joinStatements,
        DraritixSQL.SelectPartContext selectPart,
        out IReadOnlyList<DraritixSQL.SortedColumnContext> sortTerms)
    {
        sortTerms = Array.Empty<DraritixSQL.SortedColumnContext>();

        // Every data source, the anchor and each joined one, needs an alias; otherwise sort terms
        // could not be matched to a source.
        if (dataSource.aliased() == null ||
            !joinStatements.All(joinStatement => joinStatement.dataSource()?.aliased() != null))
        {
            return false;
        }

        var orderedSortTerms =
            selectStatement.orderBy()?.sortedColumnList()?.sortedColumn();

        // Without an order there is nothing to check, and the shape is accepted with no sort
        // terms.
        if (orderedSortTerms == null ||
            orderedSortTerms.Length == 0)
        {
            return true;
        }

        var definedAliases =
            new HashSet<string>(SqlUtility.ColumnNameComparer);

        CollectDefinedAliases(
            owner,
            executionOptions,
            sqlExecutionStep,
            selectStatement,
            definedAliases);

        var valueAlias =
            selectPart.aliased() == null
                ? null
                : TransformToExpression.GetNameFromIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    selectPart.aliased().identifier(),
                    true);

        foreach (var orderedSortTerm in orderedSortTerms)
        {
            var fieldIdentifier =
                TransformToExpression.GetFieldIdentifierOfSortTerm(
                    orderedSortTerm.sortExpression);

            if (fieldIdentifier == null)
            {
                return false;
            }

            var table =
                TransformToExpression.GetNameFromIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier),
                    true);

            // An unqualified sort term is accepted unless it names the alias of the selected
            // value.
            if (string.IsNullOrEmpty(table))
            {
                var column =
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldIdentifier.field,
                        true);

                if (!string.IsNullOrEmpty(valueAlias) &&
                    SqlUtility.ColumnNameComparer.Equals(column, valueAlias))
                {
                    // Ordering on the alias of the value being read is not supported.
                    return false;
                }
            }
            else if (!definedAliases.Contains(table))
            {
                return false;
            }
        }

        sortTerms =
            orderedSortTerms;

        return
            true;
    }

    /// <summary>
    /// Gets whether a tree reads only qualified fields of its own or of the outer query of the statements it holds, but none qualified with one of the forbidden aliases.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="selectStatement">The select statement to inspect.</param>
    /// <param name="forbiddenAliases">The aliases not being usable as an outer query.</param>
    /// <returns><c>true</c> if the tree keeps within the boundaries.</returns>
    internal static bool ReadsOnlyLeftSideQualified(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.SelectStatementContext selectStatement,
        ICollection<string> forbiddenAliases)
    {
        var ownAliases =
            new HashSet<string>(SqlUtility.ColumnNameComparer);

        CollectDefinedAliases(
            owner,
            executionOptions,
            sqlExecutionStep,
            selectStatement,
            ownAliases);

        return
            ReadsOnlyLeftSideQualified(
                owner,
                executionOptions,
                sqlExecutionStep,
                selectStatement,
                ownAliases,
                forbiddenAliases,
                false);
    }

    /// <summary>
    /// Gets whether a tree reads only qualified fields outside but not within a data source context, being its own at any level.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="tree">The tree being inspected, possibly within a data source context.</param>
    /// <param name="ownAliases">The aliases of the data sources of the subquery itself.</param>
    /// <param name="forbiddenAliases">The aliases not being usable as an outer query.</param>
    /// <param name="insideSource">Indicates whether the tree is being held by a data source context.</param>
    /// <returns><c>true</c> if the tree keeps within the boundaries.</returns>
    private static bool ReadsOnlyLeftSideQualified(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IParseTree tree,
        HashSet<string> ownAliases,
        ICollection<string> forbiddenAliases,
        bool insideSource)
    {
        if (tree is DraritixSQL.FieldIdentifierContext fieldIdentifier)
        {
            var qualifier =
                TransformToExpression.GetNameFromIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier),
                    true);

            // A field without a qualifier counts as a read of the outer query only outside a data
            // source; inside one it belongs to that source.
            if (string.IsNullOrEmpty(qualifier))
            {
                // An unqualified field is only accepted within a nested data source.
                return insideSource;
            }

            // A qualified field must either be of the subquery itself or not be qualified with a forbidden alias.
            return ownAliases.Contains(qualifier) || !forbiddenAliases.Contains(qualifier);
        }

        // Once inside a data source, every descendant is treated as inside it as well.
        var holdsSource =
            insideSource || tree is DraritixSQL.DataSourceContext;

        for (int i = 0; i < tree.ChildCount; i++)
        {
            if (!ReadsOnlyLeftSideQualified(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tree.GetChild(i),
                    ownAliases,
                    forbiddenAliases,
                    holdsSource))
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Gets the aliases selectable to the enclosing query of a candidate shape.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="candidate">The candidate shape found.</param>
    /// <returns>Its aliases; data sources without an alias are skipped.</returns>
    internal static List<string> GetRegisteredAliases(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ScalarCandidate candidate)
    {
        List<string> aliases = [];

        var dataSources =
            new[] { candidate.DataSource }
                .Concat(candidate.JoinStatements.Select(joinStatement => joinStatement.dataSource()));

        foreach (var dataSource in dataSources)
        {
            var aliased =
                dataSource?.aliased();

            var alias =
                aliased == null
                    ? null
                    : TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        aliased.identifier(),
                        true);

            // A data source without an alias, or whose alias resolves to an empty name, is skipped
            // rather than failing the whole list.
            if (!string.IsNullOrEmpty(alias))
            {
                aliases.Add(alias);
            }
        }

        return
            aliases;
    }

    /// <summary>
    /// Collects all marking terms of an expression: an <c>EXISTS</c> or an <c>IN</c> condition holding a correlation, which is being answered by the marked join directly.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="expression">The expression to descend into.</param>
    /// <param name="enclosingAliases">The aliases of the data sources of the enclosing query.</param>
    /// <param name="claimedTerms">The terms already claimed, which are not taken separately.</param>
    /// <param name="candidates">The candidates found, augmented in place, also on containing expressions.</param>
    public static void CollectMarkingCandidates(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IParseTree expression,
        ICollection<string> enclosingAliases,
        ICollection<DraritixSQL.ExpressionContext> claimedTerms,
        List<Candidate> candidates)
    {
        if (expression == null ||
            enclosingAliases.Count == 0 ||
            CorrelatedRewriteControl.DisableMarked)
        {
            return;
        }

        // Nested select statements are not descended into, so only terms of this query level are
        // collected.
        if (expression is DraritixSQL.SelectStatementContext)
        {
            return;
        }

        if (expression is DraritixSQL.ExpressionContext expressionContext &&
            ((expressionContext.exists() != null &&
              expressionContext.existsSelectStatement != null) ||
             (expressionContext.in_() != null &&
              expressionContext.inSelectStatement != null &&
              !CorrelatedRewriteControl.DisableMarkedIn)))
        {
            // A term already claimed elsewhere is skipped but still ends the descent, so its
            // subterms are not examined either.
            if (!claimedTerms.Contains(expressionContext))
            {
                var candidate =
                    TryGetCandidate(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        expressionContext,
                        enclosingAliases);

                if (candidate != null)
                {
                    // Only candidates found through this walk are flagged; those from
                    // FindCandidates keep MarksRows false.
                    candidate.MarksRows = true;
                    candidates.Add(candidate);
                }
            }

            return;
        }

        for (int i = 0; i < expression.ChildCount; i++)
        {
            CollectMarkingCandidates(
                owner,
                executionOptions,
                sqlExecutionStep,
                expression.GetChild(i),
                enclosingAliases,
                claimedTerms,
                candidates);
        }
    }

    /// <summary>
    /// Collects the conjuncts of a predicate which are correlated <c>EXISTS</c> or <c>IN</c> conditions.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="expression">The expression to descend into.</param>
    /// <param name="enclosingAliases">The aliases of the data sources of the enclosing query.</param>
    /// <param name="candidates">The candidates found, augmented in place.</param>
    private static void CollectFromConjunction(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.ExpressionContext expression,
        ICollection<string> enclosingAliases,
        List<Candidate> candidates)
    {
        var expressions =
            expression.expression();

        // Only the boolean operator "and" is descended into; the boolean operator "or" is not.
        if (expression.and() != null &&
            expression.between() == null &&
            expressions.Length == 2)
        {
            CollectFromConjunction(
                owner,
                executionOptions,
                sqlExecutionStep,
                expressions[0],
                enclosingAliases,
                candidates);

            CollectFromConjunction(
                owner,
                executionOptions,
                sqlExecutionStep,
                expressions[1],
                enclosingAliases,
                candidates);

            return;
        }

        // Grouping parentheses are unwrapped; parentheses belonging to an EXISTS or IN are left in
        // place.
        if (expression.parenthesisOpen() != null &&
            expression.exists() == null &&
            expression.in_() == null &&
            expressions.Length == 1)
        {
            CollectFromConjunction(
                owner,
                executionOptions,
                sqlExecutionStep,
                expressions[0],
                enclosingAliases,
                candidates);

            return;
        }

        // Any term that is neither a conjunction nor a grouping is tried as a candidate; a failed
        // try adds nothing.
        var candidate =
            TryGetCandidate(
                owner,
                executionOptions,
                sqlExecutionStep,
                expression,
                enclosingAliases);

        if (candidate != null)
        {
            candidates.Add(candidate);
        }
    }

    /// <summary>
    /// Collects the equality conjuncts of an expression, formed of the conjunctions descended into.
    /// </summary>
    /// <param name="expression">The expression to descend into.</param>
    /// <param name="equalities">The equality conjuncts found, augmented in place.</param>
    internal static void CollectEqualityConjuncts(
        DraritixSQL.ExpressionContext expression,
        List<DraritixSQL.ExpressionContext> equalities)
    {
        if (expression == null)
        {
            return;
        }

        var expressions =
            expression.expression();

        if (expression.and() != null &&
            expression.between() == null &&
            expressions.Length == 2)
        {
            CollectEqualityConjuncts(expressions[0], equalities);
            CollectEqualityConjuncts(expressions[1], equalities);

            return;
        }

        if (expression.parenthesisOpen() != null &&
            expression.exists() == null &&
            expression.in_() == null &&
            expressions.Length == 1)
        {
            CollectEqualityConjuncts(expressions[0], equalities);

            return;
        }

        // Only an equality with two operands is collected; every other conjunct is dropped.
        if (expression.eq() != null &&
            expressions.Length == 2)
        {
            equalities.Add(expression);
        }
    }

    /// <summary>
    /// Collects the conjuncts of an expression, being the expression itself if it is not of a conjunction.
    /// </summary>
    /// <param name="expression">The expression to descend into.</param>
    /// <param name="conjuncts">The conjuncts found, augmented in place.</param>
    internal static void CollectConjuncts(
        DraritixSQL.ExpressionContext expression,
        List<DraritixSQL.ExpressionContext> conjuncts)
    {
        if (expression == null)
        {
            return;
        }

        var expressions =
            expression.expression();

        if (expression.and() != null &&
            expression.between() == null &&
            expressions.Length == 2)
        {
            CollectConjuncts(expressions[0], conjuncts);
            CollectConjuncts(expressions[1], conjuncts);

            return;
        }

        if (expression.parenthesisOpen() != null &&
            expression.exists() == null &&
            expression.in_() == null &&
            expressions.Length == 1)
        {
            CollectConjuncts(expressions[0], conjuncts);

            return;
        }

        // A term that is not split is kept whole, so a predicate with no AND yields a single
        // conjunct.
        conjuncts.Add(expression);
    }

    /// <summary>
    /// Gets the conjunct of a predicate holding the supplied node.
    /// </summary>
    /// <param name="predicate">The predicate to search in.</param>
    /// <param name="node">The node to search for.</param>
    /// <returns>The holding conjunct, or <c>null</c> when the node is not contained within one of them.</returns>
    internal static DraritixSQL.ExpressionContext GetConjunctHolding(
        DraritixSQL.ExpressionContext predicate,
        IParseTree node)
    {
        var conjuncts = new List<DraritixSQL.ExpressionContext>();

        CollectConjuncts(predicate, conjuncts);

        // The walk goes up from the node and returns the innermost enclosing expression that is a
        // conjunct.
        for (var current = node; current != null; current = current.Parent)
        {
            if (current is DraritixSQL.ExpressionContext enclosing &&
                conjuncts.Contains(enclosing))
            {
                return enclosing;
            }

            // The search does not go beyond the predicate itself.
            if (ReferenceEquals(current, predicate))
            {
                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Indicates whether a tree holds a subquery anywhere below it.
    /// </summary>
    /// <param name="tree">The tree to inspect.</param>
    /// <returns><c>true</c> if it holds a select statement.</returns>
    internal static bool HoldsSubquery(IParseTree tree)
    {
        if (tree is DraritixSQL.SelectStatementContext)
        {
            return true;
        }

        for (int i = 0; i < tree.ChildCount; i++)
        {
            if (HoldsSubquery(tree.GetChild(i)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the candidate shapes among the conjuncts of the predicate which may be rewritten.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="whereExpression">The predicate to inspect.</param>
    /// <param name="enclosingAliases">The aliases of the data sources of the enclosing query.</param>
    /// <returns>The candidates found.</returns>
    public static List<Candidate> FindCandidates(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.ExpressionContext whereExpression,
        ICollection<string> enclosingAliases)
    {
        var candidates =
            new List<Candidate>();

        // A missing predicate or an empty list of enclosing aliases yields an empty list, never
        // null.
        if (whereExpression != null &&
            enclosingAliases.Count > 0)
        {
            CollectFromConjunction(
                owner,
                executionOptions,
                sqlExecutionStep,
                whereExpression,
                enclosingAliases,
                candidates);
        }

        return candidates;
    }

    /// <summary>
    /// Gets whether an expression, apart from enclosing parentheses, is a single inequality.
    /// </summary>
    /// <param name="expression">The expression to inspect.</param>
    /// <param name="inequality">The inequality being the expression, or <c>null</c>.</param>
    /// <returns><c>true</c> if the expression is of an inequality.</returns>
    internal static bool TryGetSoleInequality(
        DraritixSQL.ExpressionContext expression,
        [NotNullWhen(true)] out DraritixSQL.ExpressionContext inequality)
    {
        inequality = null;

        if (expression == null)
        {
            return false;
        }

        var expressions =
            expression.expression();

        if (expression.parenthesisOpen() != null &&
            expression.exists() == null &&
            expression.in_() == null &&
            expressions.Length == 1)
        {
            return TryGetSoleInequality(expressions[0], out inequality);
        }

        // Only a comparison with two operands is taken; BETWEEN is excluded even though it also
        // compares.
        if (expressions.Length == 2 &&
            expression.between() == null &&
            (expression.gt() != null ||
             expression.ge() != null ||
             expression.lt() != null ||
             expression.le() != null))
        {
            inequality = expression;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Indicates whether an inequality needs the maximum of the pinned subquery, and otherwise the minimum.
    /// </summary>
    /// <param name="inequality">The inequality to classify.</param>
    /// <param name="innerIsLeftHandSide">Indicates whether the subquery is read on the side being compared against.</param>
    /// <returns><c>true</c> for the maximum.</returns>
    internal static bool NeedsMaximumOfInnerSide(
        DraritixSQL.ExpressionContext inequality,
        bool innerIsLeftHandSide)
    {
        // Greater-than and greater-or-equal pin the maximum; for example with the inner side on
        // the left, "x > y" needs the maximum and "x < y" needs the minimum, and putting it on the
        // right flips both.
        var pinsMaximum =
            inequality.gt() != null || inequality.ge() != null;

        return
            innerIsLeftHandSide == pinsMaximum;
    }

    /// <summary>
    /// Gets the candidate shape of an expression, if it is of a rewritable shape.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="expression">The expression to inspect.</param>
    /// <param name="enclosingAliases">The aliases of the data sources of the enclosing query.</param>
    /// <returns>The candidate, or <c>null</c>.</returns>
    private static Candidate TryGetCandidate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.ExpressionContext expression,
        ICollection<string> enclosingAliases)
    {
        DraritixSQL.SelectStatementContext selectStatement;
        DraritixSQL.ExpressionContext operand;
        Candidate.CandidateShape shape;

        if (expression.exists() != null &&
            expression.existsSelectStatement is { } existsSelectStatement)
        {
            selectStatement = existsSelectStatement;
            operand = null;
            // A NOT before EXISTS yields MarkedNotExists; the shape is fixed here and never
            // changes later.
            shape = expression.@not() == null ? Candidate.CandidateShape.MarkedExists : Candidate.CandidateShape.MarkedNotExists;
        }
        else if (expression.in_() != null &&
                 expression.inSelectStatement is { } inSelectStatement &&
                 expression.expression() is { Length: 1 } inExpressions)
        {
            selectStatement = inSelectStatement;
            operand = inExpressions[0];
            shape = expression.@not() == null ? Candidate.CandidateShape.MarkedIn : Candidate.CandidateShape.MarkedNotIn;
        }
        else
        {
            return null;
        }

        var uniqueSelect =
            GetSimpleSubquery(selectStatement);

        var limited =
            false;

        if (uniqueSelect == null &&
            !CorrelatedRewriteControl.DisableLimits)
        {
            uniqueSelect =
                GetSimpleSubqueryIgnoringLimit(selectStatement, out var rowLimit, out _);

            // An existential question yields a yes as soon as one row is read, so taking the first one only is
            // sufficient. A membership test accepts an ordering, but no limit, as a limit may leave out matching rows.
            var sufficient =
                (shape is Candidate.CandidateShape.MarkedExists or Candidate.CandidateShape.MarkedNotExists)
                    ? rowLimit == null || rowLimit >= 1L
                    : rowLimit == null;

            if (uniqueSelect != null && sufficient)
            {
                limited =
                    true;
            }
            else
            {
                uniqueSelect =
                    null;
            }
        }

        IReadOnlyList<DraritixSQL.JoinStatementContext> joinStatements =
            Array.Empty<DraritixSQL.JoinStatementContext>();

        // The joined shape is tried only after both the plain and the limited shape failed, so
        // joinStatements stays empty for every candidate without joins.
        if (uniqueSelect == null &&
            !CorrelatedRewriteControl.DisableJoinedSemi)
        {
            uniqueSelect =
                GetJoinedSubquery(selectStatement, out joinStatements);
        }

        if (uniqueSelect == null)
        {
            return null;
        }

        var dataSource =
            uniqueSelect.dataSource();

        if (dataSource == null)
        {
            return null;
        }

        var whereExpression =
            uniqueSelect.whereClause()?.expression();

        DraritixSQL.ExpressionContext candidateExpression = null;

        // Only the membership shapes need a single selected expression to compare against;
        // existence tests accept any select list.
        if (shape is Candidate.CandidateShape.MarkedIn or Candidate.CandidateShape.MarkedNotIn)
        {
            var selectList =
                uniqueSelect.selectList()?.selectPart();

            if (selectList is not { Length: 1 })
            {
                return null;
            }

            candidateExpression =
                selectList[0].part()?.expression();

            if (candidateExpression == null)
            {
                return null;
            }
        }

        // Correlation is checked after the shape, so an uncorrelated subquery of a valid shape is
        // still rejected and its limit is not counted.
        if (!IsCorrelated(
                owner,
                executionOptions,
                sqlExecutionStep,
                selectStatement,
                enclosingAliases))
        {
            return null;
        }

        // Limits are counted only once a candidate is certain to be returned, so rejected shapes
        // never add to the count.
        if (limited)
        {
            CorrelatedRewriteControl.CountLimits();
        }

        return new Candidate(expression, dataSource, whereExpression, shape, operand, candidateExpression)
        {
            JoinStatements = joinStatements
        };
    }

    /// <summary>
    /// Gets a single subquery which joins the data sources it reads.
    /// </summary>
    /// <param name="selectStatement">The select statement to descend into.</param>
    /// <param name="joinStatements">The join statements of the select statement.</param>
    /// <returns>The unique select statement, or <c>null</c> if the shape is of a different nature.</returns>
    private static DraritixSQL.UniqueSelectStatementContext GetJoinedSubquery(
        DraritixSQL.SelectStatementContext selectStatement,
        out IReadOnlyList<DraritixSQL.JoinStatementContext> joinStatements)
    {
        joinStatements = Array.Empty<DraritixSQL.JoinStatementContext>();

        var setOperator = selectStatement.setOperatorSelectStatement();

        if (setOperator?.Length > 0 ||
            selectStatement.orderBy() != null ||
            selectStatement.limitClause() != null ||
            selectStatement.forClause() != null)
        {
            return null;
        }

        var uniqueSelect = selectStatement.uniqueSelectStatement();

        if (uniqueSelect == null ||
            uniqueSelect.groupBy() != null ||
            uniqueSelect.distinct() != null ||
            uniqueSelect.topClause() != null ||
            uniqueSelect.into() != null ||
            uniqueSelect.pivotClause() != null ||
            !TryGetJoinStatements(uniqueSelect, out joinStatements))
        {
            return null;
        }

        return uniqueSelect;
    }

    /// <summary>
    /// Gets the aliases of all data sources of a candidate shape, in order.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="candidate">The candidate shape.</param>
    /// <returns>The aliases, or <c>null</c> if a data source has no alias.</returns>
    internal static List<string> GetExplicitAliases(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Candidate candidate)
    {
        var aliases = new List<string>();

        var dataSources =
            new[] { candidate.DataSource }
                .Concat(candidate.JoinStatements.Select(joinStatement => joinStatement.dataSource()));

        foreach (var dataSource in dataSources)
        {
            var aliased =
                dataSource?.aliased();

            var alias =
                aliased == null
                    ? null
                    : TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        aliased.identifier(),
                        true);

            // Unlike GetRegisteredAliases, a single data source without an alias makes the whole
            // result null.
            if (string.IsNullOrEmpty(alias))
            {
                return null;
            }

            aliases.Add(alias);
        }

        return aliases;
    }
    private static DraritixSQL.UniqueSelectStatementContext GetSimpleSubqueryIgnoringLimit(
        DraritixSQL.SelectStatementContext selectStatement,
        out long? rowLimit,
        out bool hasOrderBy)
    {
        rowLimit = null;
        // The order is reported before any rejection, so callers can read it even when null is
        // returned.
        hasOrderBy = selectStatement.orderBy() != null;

        var setOperatorSelectStatements =
            selectStatement.setOperatorSelectStatement();

        if (setOperatorSelectStatements?.Length > 0 ||
            selectStatement.forClause() != null)
        {
            return null;
        }

        var uniqueSelect =
            selectStatement.uniqueSelectStatement();

        if (uniqueSelect == null ||
            uniqueSelect.groupBy() != null ||
            uniqueSelect.distinct() != null ||
            uniqueSelect.into() != null ||
            uniqueSelect.joinStatements() != null ||
            uniqueSelect.pivotClause() != null)
        {
            // a join may fan the keys out again, which a set of keys can not express.
            return null;
        }

        var limitClause =
            selectStatement.limitClause();

        var topClause =
            uniqueSelect.topClause();

        // Both clauses counting rows at once is a query of no concern here.
        if (limitClause != null &&
            topClause != null)
        {
            return null;
        }

        var numberOfRows =
            limitClause?.numberOfRows ?? topClause?.numberOfRows;

        if (numberOfRows != null)
        {
            // The limit must be a plain non-negative integer literal that fits in a long; a sign,
            // a decimal point or an overflow rejects it.
            if (numberOfRows.i == null ||
                !long.TryParse(numberOfRows.i.Text, NumberStyles.None, CultureInfo.InvariantCulture, out var parsedLimit))
            {
                // A limit being carried by a parameter is not resolved here.
                return null;
            }

            rowLimit =
                parsedLimit;
        }
        else if (!hasOrderBy)
        {
            // Without a limit and without an order it is indistinguishable from the subquery not having any. 
            return null;
        }

        return uniqueSelect;
    }

    private static DraritixSQL.UniqueSelectStatementContext GetSimpleSubquery(DraritixSQL.SelectStatementContext selectStatement)
    {
        var setOperatorSelectStatements =
            selectStatement.setOperatorSelectStatement();

        // Any order or limit disqualifies the plain shape, leaving those subqueries to the limited
        // or widened paths.
        if (setOperatorSelectStatements?.Length > 0 ||
            selectStatement.orderBy() != null ||
            selectStatement.limitClause() != null ||
            selectStatement.forClause() != null)
        {
            return null;
        }

        var uniqueSelect =
            selectStatement.uniqueSelectStatement();

        if (uniqueSelect == null ||
            uniqueSelect.groupBy() != null ||
            uniqueSelect.distinct() != null ||
            uniqueSelect.topClause() != null ||
            uniqueSelect.into() != null ||
            uniqueSelect.joinStatements() != null ||
            uniqueSelect.pivotClause() != null)
        {
            // A join may, just like any of the other of these, make the subquery match several rows per key, which
            // a set of keys can not express.
            return null;
        }

        return uniqueSelect;
    }

    /// <summary>
    /// Gets whether a subquery reads at least one qualified field of an enclosing query.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="selectStatement">The select statement to inspect.</param>
    /// <param name="enclosingAliases">The aliases of the data sources of the enclosing query.</param>
    /// <returns><c>true</c> if the subquery is read once per element of the enclosing query.</returns>
    internal static bool IsCorrelated(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.SelectStatementContext selectStatement,
        ICollection<string> enclosingAliases)
    {
        var ownAliases =
            new HashSet<string>(SqlUtility.ColumnNameComparer);

        CollectDefinedAliases(
            owner,
            executionOptions,
            sqlExecutionStep,
            selectStatement,
            ownAliases);

        var found =
            false;

        WalkFieldIdentifiers(
            selectStatement,
            fieldIdentifier =>
            {
                // The walk cannot stop early, so later fields are skipped once a correlation has
                // been found.
                if (found)
                {
                    return;
                }

                var table =
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier),
                        true);

                // A qualifier counts as correlation only if it is not defined inside the subquery
                // and does name an enclosing alias, so a shadowing inner alias hides the outer
                // one.
                if (!string.IsNullOrEmpty(table) &&
                    !ownAliases.Contains(table) &&
                    enclosingAliases.Contains(table))
                {
                    found = true;
                }
            });

        return found;
    }

    /// <summary>
    /// Collects the data source aliases defined at any nested level of a tree.
    /// </summary>
    /// <param name="owner">See <see cref="GlobalState"/>.</param>
    /// <param name="executionOptions">The execution options of the consuming execution step.</param>
    /// <param name="sqlExecutionStep">The execution step being prepared opening.</param>
    /// <param name="tree">The tree to descend into.</param>
    /// <param name="aliases">The aliases found, augmented in place.</param>
    private static void CollectDefinedAliases(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IParseTree tree,
        HashSet<string> aliases)
    {
        // Aliases are collected from every nested level, including deeper subqueries, so each of
        // them shadows an enclosing alias of the same name.
        if (tree is DraritixSQL.DataSourceContext dataSource)
        {
            var aliased = dataSource.aliased();

            if (aliased != null)
            {
                var alias =
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        aliased.identifier(),
                        true);

                // An alias resolving to an empty name is not recorded.
                if (!string.IsNullOrEmpty(alias))
                {
                    aliases.Add(alias);
                }
            }
        }

        for (int i = 0; i < tree.ChildCount; i++)
        {
            CollectDefinedAliases(
                owner,
                executionOptions,
                sqlExecutionStep,
                tree.GetChild(i),
                aliases);
        }
    }

    /// <summary>
    /// Visits each field identifier at any nested level of a tree.
    /// </summary>
    /// <param name="tree">The tree to descend into.</param>
    /// <param name="visit">The action to perform for each field.</param>
    private static void WalkFieldIdentifiers(
        IParseTree tree,
        Action<DraritixSQL.FieldIdentifierContext> visit)
    {
        if (tree is DraritixSQL.FieldIdentifierContext fieldIdentifier)
        {
            visit(fieldIdentifier);
        }

        for (int i = 0; i < tree.ChildCount; i++)
        {
            WalkFieldIdentifiers(tree.GetChild(i), visit);
        }
    }

    /// <summary>
    /// A candidate shape found on a predicate term.
    /// </summary>
    internal class Candidate(
        DraritixSQL.ExpressionContext term,
        DraritixSQL.DataSourceContext dataSource,
        DraritixSQL.ExpressionContext predicate,
        Candidate.CandidateShape mode,
        DraritixSQL.ExpressionContext testExpression,
        DraritixSQL.ExpressionContext candidateExpression)
    {
        /// <summary>
        /// Gets the nature of the candidate shape.
        /// </summary>
        public CandidateShape Mode => mode;

        /// <summary>
        /// Gets the expression from the enclosing query to be tested for membership; <c>null</c> for a
        /// correlated existence check.
        /// </summary>
        public DraritixSQL.ExpressionContext TestExpression => testExpression;

        /// <summary>
        /// Gets the expression from the subquery being the candidate value; <c>null</c> for a correlated
        /// existence check.
        /// </summary>
        public DraritixSQL.ExpressionContext CandidateExpression => candidateExpression;

        /// <summary>
        /// Gets the term of the search condition of the select statement holding the candidate.
        /// </summary>
        public DraritixSQL.ExpressionContext Term => term;

        /// <summary>
        /// Gets the data source of the subquery.
        /// </summary>
        public DraritixSQL.DataSourceContext DataSource => dataSource;

        /// <summary>
        /// Gets the correlation condition between the data source and the enclosing query.
        /// </summary>
        public DraritixSQL.ExpressionContext Predicate => predicate;

        /// <summary>
        /// Gets the join statements of the subquery.
        /// </summary>
        public IReadOnlyList<DraritixSQL.JoinStatementContext> JoinStatements { get; internal set; } = Array.Empty<DraritixSQL.JoinStatementContext>();
        /// <summary>
        /// Gets the shape of the candidate.
        /// </summary>
        public enum CandidateShape
        {
            /// <summary>An EXISTS condition per element.</summary>
            MarkedExists,
            /// <summary>A NOT EXISTS condition per element.</summary>
            MarkedNotExists,
            /// <summary>An IN condition per element.</summary>
            MarkedIn,
            /// <summary>A NOT IN condition per element.</summary>
            MarkedNotIn
        }

        /// <summary>
        /// Gets whether the candidate was found as a marking term.
        /// </summary>
        public bool MarksRows { get; internal set; }

    }

    /// <summary>
    /// A scalar subquery found on an expression.
    /// </summary>
    internal class ScalarCandidate(
        DraritixSQL.ExpressionContext term,
        DraritixSQL.DataSourceContext dataSource,
        DraritixSQL.ExpressionContext predicate,
        DraritixSQL.ExpressionContext valueExpression,
        SqlGroupFunction? aggregate,
        bool countsRows)
    {
        /// <summary>
        /// Gets the term of the search condition being rewritten.
        /// </summary>
        public DraritixSQL.ExpressionContext Term => term;

        /// <summary>
        /// Gets the data source to be read.
        /// </summary>
        public DraritixSQL.DataSourceContext DataSource => dataSource;

        /// <summary>
        /// Gets the correlation condition between the data source and the enclosing query.
        /// </summary>
        public DraritixSQL.ExpressionContext Predicate => predicate;

        /// <summary>
        /// Gets the expression from the subquery being read as its value.
        /// </summary>
        public DraritixSQL.ExpressionContext ValueExpression => valueExpression;

        /// <summary>
        /// Gets the aggregate applied over the rows of the subquery, if any.
        /// </summary>
        public SqlGroupFunction? Aggregate => aggregate;

        /// <summary>
        /// Gets whether the aggregate counts rows rather than having an expression.
        /// </summary>
        public bool CountsRows => countsRows;
        /// <summary>
        /// Gets the join statements of the subquery.
        /// </summary>
        public IReadOnlyList<DraritixSQL.JoinStatementContext> JoinStatements { get; internal set; } = Array.Empty<DraritixSQL.JoinStatementContext>();

        /// <summary>
        /// Gets the first join, if any.
        /// </summary>
        public DraritixSQL.JoinStatementContext JoinStatement => JoinStatements.Count > 0 ? JoinStatements[0] : null;

        /// <summary>
        /// Gets the select statement of the nested subquery.
        /// </summary>
        public DraritixSQL.SelectStatementContext SelectStatement { get; internal set; }

        /// <summary>
        /// Gets whether the subquery takes only its first row of the rows being ordered.
        /// </summary>
        public bool TakesFirstRow { get; internal set; }

        /// <summary>
        /// Gets the sorted columns of the subquery when it takes its first row, in the order found.
        /// </summary>
        public IReadOnlyList<DraritixSQL.SortedColumnContext> SortTerms { get; internal set; } = Array.Empty<DraritixSQL.SortedColumnContext>();

        /// <summary>
        /// Gets whether the shape joins a data source or takes only the first row.
        /// </summary>
        public bool IsWidenedShape => JoinStatement != null || TakesFirstRow;
    }
}
