using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draritix.Sql.V1;

internal partial class SelectStatementTree
{
    /// <summary>
    /// Marked EXISTS decorrelation (B5): registers a marker join for every eligible correlated
    /// EXISTS of the statement.
    /// </summary>
    /// <remarks>
    /// Runs for non-grouped statements only, where dropping the standalone left-side receiver cannot
    /// change the result (see <see cref="CorrelatedSubqueryRewrite.ReadsOnlyLeftSideQualified"/>).
    /// A grouped select list aggregates over the entire left side, so an adjunct marker join would
    /// change the grouping. Ineligible candidates simply keep their standard <b>EXISTS</b>
    /// evaluation.
    /// </remarks>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="sqlExecutionStep">The execution step for error reporting.</param>
    /// <param name="expression">The select expression of the statement.</param>
    /// <param name="context">The context of the statement.</param>
    private void CollectMarkedExists(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SelectExpression expression,
        DraritixSQL.UniqueSelectStatementContext context)
    {
        if (CorrelatedRewriteControl.DisableMarked)
        {
            return;
        }

        // The terms already rewritten into decorrelated EXISTS joins are reserved, so a term is
        // never registered both as a decorrelated EXISTS and as a marker join.
        List<DraritixSQL.ExpressionContext> reservedTerms =
            expression.
            DecorrelatedExists.
            Select(decorrelated => decorrelated.Candidate.Term).
            ToList();
        var candidates = new List<CorrelatedSubqueryRewrite.Candidate>();

        CorrelatedSubqueryRewrite.CollectMarkingCandidates(
            owner,
            executionOptions,
            sqlExecutionStep,
            expression.WhereExpr,
            expression.AllUsedAliases,
            reservedTerms,
            candidates);

        // Select-list candidates are taken only without GROUP BY, since a marker join under
        // grouping would change which rows are grouped. Where clause candidates are taken either
        // way.
        if (context.groupBy() is null)
        {
            CorrelatedSubqueryRewrite.CollectMarkingCandidates(
                owner,
                executionOptions,
                sqlExecutionStep,
                context.selectList(),
                expression.AllUsedAliases,
                reservedTerms,
                candidates);
        }

        foreach (CorrelatedSubqueryRewrite.Candidate candidate in candidates)
        {
            // A candidate whose sources cannot be registered keeps its standard EXISTS evaluation
            // and is left out of the marker joins.
            if (!MayRegisterSources(owner, executionOptions, sqlExecutionStep, expression, candidate))
            {
                continue;
            }

            var decorrelated = new DecorrelatedExists(
                candidate,
                VisitDataSource(owner, executionOptions, sqlExecutionStep, candidate.DataSource))
            {
                MarkColumnName = "$correlated_scalar_mark" + expression.DecorrelatedMarks.Count.ToString(CultureInfo.InvariantCulture),
                JoinDataSources =
                    candidate.
                    JoinStatements.
                    Select(
                        joinStatement => VisitDataSource(owner, executionOptions, sqlExecutionStep, joinStatement.dataSource())).
                    ToList()
            };

            expression.DecorrelatedMarks.Add(decorrelated);
        }
    }

    /// <summary>
    /// Tells whether the sources of a candidate may be registered on this statement level.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="sqlExecutionStep">The execution step for error reporting.</param>
    /// <param name="expression">The select expression of the statement.</param>
    /// <param name="candidate">The candidate to check.</param>
    /// <returns><c>True</c> when every source has a usable alias; <c>false</c> with a trace otherwise.</returns>
    /// <remarks>
    /// A source without usable alias keeps the standard correlated evaluation, which evaluates the
    /// subquery per row. Silently leaving it out would degrade the
    /// decorrelation without any signal.
    /// </remarks>
    private bool MayRegisterSources(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SelectExpression expression,
        CorrelatedSubqueryRewrite.Candidate candidate)
    {
        List<string>? registeredAliases = CorrelatedSubqueryRewrite.GetExplicitAliases(
            owner,
            executionOptions,
            sqlExecutionStep,
            candidate);

        // Three reasons send a candidate back to per-row evaluation: no explicit alias list, an
        // alias that already names a source of this statement, or two sources of the candidate
        // sharing an alias ignoring case. Registering either clash would make two sources answer
        // to one qualifier.
        if (registeredAliases is null ||
            registeredAliases.Any(alias => expression.AllUsedAliases.Contains(alias)) ||
            registeredAliases.Distinct(StringComparer.OrdinalIgnoreCase).Count() != registeredAliases.Count)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"A correlated {candidate.Mode} over '{string.Join(", ", registeredAliases ?? new List<string>())}' is evaluated per row: a source has no alias of its own or the alias is taken.",
                "itgensql930",
                LoggingLevel.Warning,
                tags: LoggingTags.UniversalSqlTags);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Tells whether a column of the relation marks a decorrelated subquery.
    /// </summary>
    /// <param name="column">The column to inspect.</param>
    /// <returns><c>True</c> when the column name denotes a decorrelated scalar.</returns>
    /// <remarks>
    /// Decorrelated scalars and marked <b>EXISTS</b> reserve columns of their own beneath the prefix.
    /// Either must apply the <b>collapse multiple rows</b> option: several rows can satisfy the
    /// correlation, and grouping on the inner values keeps the left-side row count equal to the
    /// standard correlated evaluation.
    /// </remarks>
    private static bool IsDecorrelatedScalarColumn(DatabaseColumn column)
    {
        // The prefix check is ordinal and case sensitive, and a null name never matches.
        return
            column.Name?.StartsWith(CORRELATED_SCALAR_COLUMN_NAME, StringComparison.Ordinal) ==
            true;
    }

    /// <summary>
    /// Registers a scalar candidate as a decorrelated data source of the statement.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="sqlExecutionStep">The execution step for error reporting.</param>
    /// <param name="expression">The select expression of the statement.</param>
    /// <param name="candidate">The candidate to register.</param>
    /// <param name="onClausePredicate">
    /// The predicate simplified by the decorrelation when the candidate originates from an inner
    /// equi-join <b>ON</b> clause, <c>null</c> otherwise.
    /// </param>
    /// <returns>The registered decorrelation, or <c>null</c> when not allowed.</returns>
    private DecorrelatedScalar? TryVisitDecorrelatedScalar(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SelectExpression expression,
        CorrelatedSubqueryRewrite.ScalarCandidate candidate,
        DraritixSQL.ExpressionContext? onClausePredicate = null)
    {
        // A widened scalar carries additional joins of its own. Unless every source, including
        // those, has a usable alias of its own, the subquery is correlated per row instead.
        if (candidate.IsWidenedShape || onClausePredicate is not null)
        {
            List<string> registeredAliases = CorrelatedSubqueryRewrite.GetRegisteredAliases(
                owner,
                executionOptions,
                sqlExecutionStep,
                candidate);

            // A widened or ON clause candidate needs one alias for its primary source plus one per
            // join statement. A lower count means some source has no alias of its own.
            if (registeredAliases.Count != 1 + candidate.JoinStatements.Count ||
                registeredAliases.Any(alias => expression.AllUsedAliases.Contains(alias)))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "A correlated scalar subquery over '" + string.Join(", ", registeredAliases) + "' is evaluated per row: a source has no alias of its own or the alias is taken.",
                    "itgensql930",
                    LoggingLevel.Warning,
                    tags: LoggingTags.UniversalSqlTags);

                return null;
            }
        }

        // The index counts the where, ON clause and ON clause pair scalars together, so all three
        // share one numbering and no two get the same column name. For example with two where
        // scalars and one ON clause scalar the next column is the prefix followed by 3. The count
        // is taken before this call adds anything, and a null return adds nothing, so a rejected
        // candidate takes no number.
        int columnIndex =
            expression.DecorrelatedScalars.Count +
            expression.DecorrelatedOnClauseScalars.Count +
            expression.DecorrelatedOnClausePairScalars.Count;

        SelectExpression.DataSource primaryDataSource = VisitDataSource(
            owner,
            executionOptions,
            sqlExecutionStep,
            candidate.DataSource);

        List<SelectExpression.DataSource> joinDataSources =
            candidate.
            JoinStatements.
            Select(
                joinStatement => VisitDataSource(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    joinStatement.dataSource())).
            ToList();

        return new DecorrelatedScalar(
            candidate,
            primaryDataSource,
            CORRELATED_SCALAR_COLUMN_NAME + columnIndex.ToString(CultureInfo.InvariantCulture))
        {
            JoinDataSources = joinDataSources,
            OnClausePredicate = onClausePredicate
        };
    }

    /// <summary>
    /// Collects sound scalar candidates from the <b>ON</b> clauses of inner equi joins.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="sqlExecutionStep">The execution step for error reporting.</param>
    /// <param name="expression">The select expression of the statement.</param>
    /// <remarks>
    /// On an inner join the <b>ON</b> clause and the <b>WHERE</b> clause are freely interchangeable,
    /// so a scalar comparison in it is decorrelated exactly like one in the <b>WHERE</b> clause. The
    /// comparison holds an inner conjunct of the join condition, so a left-side row without a match
    /// is dropped either way. Only the equi-join shape qualifies: a non-equi comparison embedded in
    /// the join condition changes which rows find a partner, which is not equivalent to filtering
    /// after the join.
    /// The candidate is filtered on condition shape only here. A candidate that references a table of
    /// its own statement level is handled on the owning level, which accounts for the aliases of its
    /// ancestor levels as well.
    /// </remarks>
    private void CollectOnClauseScalars(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SelectExpression expression)
    {
        // Nothing to do when both ON clause rewrites are switched off, or when the statement has
        // no join.
        if ((CorrelatedRewriteControl.DisableOnClause && CorrelatedRewriteControl.DisableOnClauseRight) ||
            expression.Joins.Count == 0)
        {
            return;
        }

        // syntacticLeft holds the aliases written before the current join, that is the left side
        // of that join. It grows after each join is handled, so every join sees only the sources
        // written before it.
        var syntacticLeft = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        if (!string.IsNullOrEmpty(expression.PrimaryDataSource?.Alias))
        {
            syntacticLeft.Add(expression.PrimaryDataSource.Alias);
        }

        foreach (JoinDefinition join in expression.Joins)
        {
            // The single-scalar rewrite needs an ON condition rather than USING, at least one left
            // alias, and an inner or left outer join.
            if (!CorrelatedRewriteControl.DisableOnClause &&
                join.OnClausePredicate is not null &&
                syntacticLeft.Count > 0 &&
                (join.JoinType == JoinType.Inner || join.JoinType == JoinType.LeftOuter))
            {
                var conjuncts = new List<CorrelatedSubqueryRewrite.ScalarCandidate>();

                CorrelatedSubqueryRewrite.CollectScalarCandidates(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    join.OnClausePredicate,
                    syntacticLeft,
                    conjuncts);

                foreach (CorrelatedSubqueryRewrite.ScalarCandidate candidate in conjuncts)
                {
                    // Every alias of the statement that is not written before this join counts as
                    // the left side for the read check; the set is rebuilt per candidate because
                    // ExceptWith changes it in place.
                    var leftSideAliases = new HashSet<string>(
                        expression.AllUsedAliases,
                        StringComparer.OrdinalIgnoreCase);

                    leftSideAliases.ExceptWith(syntacticLeft);

                    if (candidate.SelectStatement is not null &&
                        CorrelatedSubqueryRewrite.ReadsOnlyLeftSideQualified(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            candidate.SelectStatement,
                            leftSideAliases))
                    {
                        DecorrelatedScalar? decorrelated = TryVisitDecorrelatedScalar(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            expression,
                            candidate,
                            join.OnClausePredicate);

                        if (decorrelated is not null)
                        {
                            expression.DecorrelatedOnClauseScalars.Add(decorrelated);
                        }
                    }
                }
            }

            // Pair rewrite: both sides of one simple-key equality are scalar subqueries. A non
            // equi pair is barred structurally, by the value predicate naming their columns.
            CollectOnClausePairScalars(
                owner,
                executionOptions,
                sqlExecutionStep,
                expression,
                join,
                syntacticLeft);

            // The right source is added only after both collectors ran, so neither sees the
            // current join's own alias as left side; a source without alias is never added.
            if (!string.IsNullOrEmpty(join.WithSource?.Alias))
            {
                syntacticLeft.Add(join.WithSource.Alias);
            }
        }
    }

    /// <summary>
    /// Collects the two sides of one simple-key equality inside an <b>ON</b> clause. Both
    /// scalars are rewritten only together: each side is verified against the original input.
    /// A lone scalar in an <b>ON</b> clause is deliberately not rewritten — its absence would
    /// widen matches instead of narrowing them.
    /// </summary>
    private void CollectOnClausePairScalars(
       GlobalState owner,
       ExecutionOptions executionOptions,
       SqlExecutionStep sqlExecutionStep,
       SelectExpression expression,
       JoinDefinition join,
       HashSet<string> leftAliases)
    {
        string? rightAlias = join.WithSource?.Alias;

        // The pair rewrite applies only to inner joins with an ON condition, at least one left
        // alias and an aliased right source.
        if (CorrelatedRewriteControl.DisableOnClauseRight ||
            join.OnClausePredicate is null ||
            join.JoinType != JoinType.Inner ||
            leftAliases.Count == 0 ||
            string.IsNullOrEmpty(rightAlias))
        {
            return;
        }

        // Unlike the single rewrite, the pair rewrite also treats the right alias as outer scope,
        // so a scalar correlated with the joined source can be a candidate.
        var conjuncts = new HashSet<string>(leftAliases, StringComparer.OrdinalIgnoreCase) { rightAlias };

        var candidates = new List<CorrelatedSubqueryRewrite.ScalarCandidate>();

        CorrelatedSubqueryRewrite.CollectScalarCandidates(
            owner,
            executionOptions,
            sqlExecutionStep,
            join.OnClausePredicate,
            conjuncts,
            candidates);

        foreach (var candidate in candidates)
        {
            // A term already registered by the single-scalar rewrite is skipped so it is not
            // decorrelated twice.
            if (candidate.SelectStatement is null ||
                expression.DecorrelatedOnClauseScalars.Any(
                    decorrelated => ReferenceEquals(decorrelated.Candidate.Term, candidate.Term)))
            {
                continue;
            }

            // Only a scalar correlated with the right source belongs to the pair; one correlated
            // only with the left side is left to the single-scalar rewrite.
            if (!CorrelatedSubqueryRewrite.IsCorrelated(
                owner,
                executionOptions,
                sqlExecutionStep,
                candidate.SelectStatement,
                new HashSet<string>(StringComparer.OrdinalIgnoreCase) { rightAlias }))
            {
                continue;
            }

            var leftSideAliases = new HashSet<string>(
                expression.AllUsedAliases,
                StringComparer.OrdinalIgnoreCase);

            // Both the left aliases and the right alias are removed, so the read check sees only
            // the remaining sources.
            leftSideAliases.ExceptWith(conjuncts);

            if (!CorrelatedSubqueryRewrite.ReadsOnlyLeftSideQualified(
                owner,
                executionOptions,
                sqlExecutionStep,
                candidate.SelectStatement,
                leftSideAliases))
            {
                continue;
            }

            // Without the conjunct that holds the term the pair cannot be tied to one equality, so
            // the candidate is skipped.
            DraritixSQL.ExpressionContext? conjunct = CorrelatedSubqueryRewrite.GetConjunctHolding(
                join.OnClausePredicate,
                candidate.Term);

            if (conjunct is null)
            {
                continue;
            }

            DecorrelatedScalar? decorrelated = TryVisitDecorrelatedScalar(
                owner,
                executionOptions,
                sqlExecutionStep,
                expression,
                candidate,
                join.OnClausePredicate);

            if (decorrelated is not null)
            {
                // The conjunct is set after registration; the DecorrelatedScalar constructor does
                // not receive it.
                decorrelated.OnClauseConjunct = conjunct;

                expression.DecorrelatedOnClausePairScalars.Add(decorrelated);
            }
        }
    }

    private SortingRule[] GetSortedColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.SortedColumnListContext context)
    {
        var result = new List<SortingRule>();

        foreach (DraritixSQL.SortedColumnContext sortedColumnContext in context.sortedColumn())
        {
            string? decorrelatedColumn = GetDecorrelatedScalarColumnName(sortedColumnContext.sortExpression);

            // A sort term equal to a decorrelated scalar sorts on the decorrelated column, which
            // holds the same per-left-row value. It looks like a column qualified by no alias, so
            // falling through would sort on a nonexisting column: rows would pass unsorted and
            // <b>TOP</b> would cut the result off arbitrarily.
            if (decorrelatedColumn is not null)
            {
                result.Add(new SortingRule(
                    null,
                    decorrelatedColumn,
                    TransformToExpression.GetSortDirection(sortedColumnContext),
                    -1,
                    false));

                continue;
            }

            DraritixSQL.FieldIdentifierContext? fieldIdentifierContext =
                TransformToExpression.GetFieldIdentifierOfSortTerm(sortedColumnContext.sortExpression);

            if (fieldIdentifierContext is null)
            {
                // A sort term that is a non-correlated scalar subquery passes the SQL-92 check below,
                // so it survives into Statement.SortingRules. The legacy path sorts on column names;
                // the generator path would break at runtime with a garbled re-exported SQL. Reject
                // both up front with a clear message.
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgensql826",
                    StringifyFormat.FormatSafe(
                        "The sort term '{0}' is neither a column nor a correlated subquery.",
                        sortedColumnContext.sortExpression?.GetText() ?? string.Empty),
                    "Sort on a column of the statement, or add the value as a column of the select list and sort on that.");
            }

            var fieldQualifier = TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifierContext);

            result.Add(
                new SortingRule(
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldQualifier,
                        true),
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldIdentifierContext.field,
                        true),
                    TransformToExpression.GetSortDirection(sortedColumnContext),
                    -1,
                    false));
        }

        return result.ToArray();
    }

    /// <summary>
    /// Gets the column name of the decorrelated scalar a sort term refers to.
    /// </summary>
    /// <param name="term">The sort term to inspect.</param>
    /// <returns>The decorrelated scalar column name, or <c>null</c> when the term is no decorrelated scalar.</returns>
    /// <remarks>
    /// Every statement level registers the decorrelations of all its nested statements as well, so
    /// the find covers the entire statement tree.
    /// </remarks>
    private string? GetDecorrelatedScalarColumnName(DraritixSQL.ExpressionContext? term)
    {
        if (term is null)
        {
            return null;
        }

        // The find compares parse nodes by reference, so only the very term that was registered
        // matches; an equal text in another place does not.
        foreach (SelectExpression select in selectExpressions!)
        {
            foreach (DecorrelatedScalar decorrelated in select.DecorrelatedScalars)
            {
                if (ReferenceEquals(decorrelated.Candidate.Term, term))
                {
                    return decorrelated.ColumnName;
                }
            }
        }

        return null;
    }

    private SortingRule[] GetStatementSortingRules(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.SortedColumnListContext context,
        bool hasSetOperator)
    {
        var result = new List<SortingRule>();

        foreach (DraritixSQL.SortedColumnContext sortedColumnContext in context.sortedColumn())
        {
            DraritixSQL.ExpressionContext? term = sortedColumnContext.sortExpression;

            if (term is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensql916", "The sort term is missing.");
            }

            SortDirection sortDirection = TransformToExpression.GetSortDirection(sortedColumnContext);

            string? decorrelatedColumn = GetDecorrelatedScalarColumnName(term);

            // A sort term equal to a decorrelated scalar sorts on the decorrelated column.
            if (decorrelatedColumn is not null)
            {
                result.Add(new SortingRule(null, decorrelatedColumn, sortDirection, -1, false));

                continue;
            }

            DraritixSQL.FieldIdentifierContext? fieldIdentifierContext =
                TransformToExpression.GetFieldIdentifierOfSortTerm(term);

            if (fieldIdentifierContext is not null)
            {
                var fieldQualifier =
                    TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifierContext);

                result.Add(new SortingRule(
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldQualifier,
                        true),
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldIdentifierContext.field,
                        true),
                    sortDirection,
                    -1,
                    false));

                continue;
            }

            // The original text is preferred for error messages, falling back to the text of the
            // tokens.
            string sortTermText = term.GetOriginalText() ?? term.GetText();

            // Only a term made of a single constant counts as a position; a constant inside a
            // larger expression goes on to the expression handling below.
            DraritixSQL.ConstantExpressionContext? constantExpressionContext =
                term.ChildCount == 1
                    ? term.constantExpression()
                    : null;

            if (constantExpressionContext is not null)
            {
                DraritixSQL.NumericConstantContext? numericConstantContext = constantExpressionContext.numericConstant();

                // NumberStyles.None accepts digits only, so a sign, a decimal point or a value
                // beyond long range does not parse and takes the error branch.
                if (numericConstantContext?.i is not null &&
                    long.TryParse(numericConstantContext.i.Text, NumberStyles.None, CultureInfo.InvariantCulture, out long position))
                {
                    // A constant sort term is a SQL-92 select-list position for both consumers: the
                    // inverse converter rewrites the term into the column or expression written at
                    // that position while producing SQL. The runtime needs the position on the
                    // column as well, because once the converted SQL is parsed again the select
                    // list references are the aliases inverse planning assigned rather than the
                    // written expressions. Matching on the written text instead of storing the
                    // position would break at runtime on a one-character difference, and an extra
                    // column is effectively free since the inverse converter drops it again.
                    result.Add(new SortingRule(null, numericConstantContext.i.Text, sortDirection, -1, false, position));
                }
                else
                {
                    throw new
                        DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgensql910",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql910_msg_par1"),
                                sortTermText),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql910_hint"));
                }

                continue;
            }

            // With a set operator only columns, positions and decorrelated scalars are accepted as
            // sort terms; an expression is rejected here.
            if (hasSetOperator)
            {
                throw new
                    DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgensql912",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql912_msg_par1"),
                            sortTermText),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql912_hint"));
            }

            // A sort term equal to a select-list term sorts on that output column. This holds for
            // literals as well, where both texts are the literal lexeme.
            SelectExpression selectExpression = selectExpressions![0];
            long? selectListPosition = GetSelectListPositionOfSortExpression(selectExpression, term);

            if (selectListPosition.HasValue)
            {
                result.Add(new SortingRule(null, sortTermText, sortDirection, -1, false, selectListPosition));

                continue;
            }

            // Sorting by an arbitrary expression adds it as a hidden column to the select list of
            // the first select expression. This is rejected for a distinct, grouped or aggregated
            // select list and for a row limit, where the hidden column would change the result.
            if (selectExpression.IsDistinct)
            {
                throw new
                    DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgensql913",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql913_msg_par1"),
                            sortTermText),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql913_hint"));
            }

            if ((selectExpression.GroupByColumns?.Length ?? 0) > 0 ||
                selectExpression.SelectList?.Any(selectPart => selectPart.part()?.aggregateFunction() is not null) == true)
            {
                throw new
                    DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgensql914",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql914_msg_par1"),
                            sortTermText),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql914_hint"));
            }

            if (selectExpression.MaximumNumberOfRows is not null)
            {
                throw new
                    DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgensql915",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql915_msg_par1"),
                            sortTermText),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_sql915_hint"));
            }

            // The hidden column is numbered by the hidden expressions added so far, starting at 0,
            // so one select expression never produces the same name twice.
            string hiddenSortColumnName = HIDDEN_SORT_EXPRESSION_COLUMN_NAME + selectExpression.HiddenSortExpressions.Count.ToString(CultureInfo.InvariantCulture);

            selectExpression.HiddenSortExpressions.Add((hiddenSortColumnName, term));

            result.Add(new SortingRule(null, hiddenSortColumnName, sortDirection, -1, false));
        }

        return result.ToArray();
    }

    /// <summary>
    /// Gets the select-list position of a select-list-equal sort term.
    /// </summary>
    /// <param name="select">The select expression.</param>
    /// <param name="term">The sort term.</param>
    /// <returns>The one-based select-list position when the term matches a select-list term, <c>null</c> otherwise.</returns>
    /// <remarks>
    /// Matching compares the tokens ignoring case where identifier quoting permits quote-insensitive
    /// comparison, so the generator idiom ordering by a select-list identifier found by
    /// object inventory reflection (for example <b>npm_team</b>) still sorts on the output
    /// column. Select list terms with an alias for the column (generics unnesting, type
    /// discovery) keep their written definition.
    /// </remarks>
    private static long? GetSelectListPositionOfSortExpression(SelectExpression select, DraritixSQL.ExpressionContext term)
    {
        if (select.SelectList is null)
        {
            return null;
        }

        List<string> sortTermTokens = GetTokenTexts(term);

        for (int selectListIndex = 0; selectListIndex < select.SelectList.Count; selectListIndex++)
        {
            DraritixSQL.PartContext? selectPart = select.SelectList[selectListIndex].part();

            // A wildcard ends the whole search rather than skipping that part, because the
            // positions after it are unknown.
            if (selectPart is null || selectPart.allColumnsSpec() is not null)
            {
                // A wildcard column set cannot be matched against a sort term syntactically.
                return null;
            }

            List<string> selectPartTokens = GetTokenTexts(selectPart);

            // Terms match only when they have the same number of tokens and every token pair is
            // the same, so whitespace does not matter but any extra token does.
            if (selectPartTokens.Count == sortTermTokens.Count &&
                selectPartTokens.Zip(sortTermTokens, AreSameToken).All(same => same))
            {
                // SQL-92: a sort term equal to a select-list term sorts on that output column; the
                // sort key is the position, which holds for a select-list column as well.
                return selectListIndex + 1;
            }
        }

        return null;
    }

    /// <summary>
    /// Tells whether two identifier tokens denote the same object.
    /// </summary>
    /// <param name="left">The first token.</param>
    /// <param name="right">The second token.</param>
    /// <returns><c>True</c> when the tokens are identical, while ignoring case on non-quoted identifiers.</returns>
    private static bool AreSameToken(string left, string right)
    {
        // A token carrying a leading identifier quote is a quoted identifier, which SQL-92 compares
        // case sensitive.
        bool quotedIdentifier = left.Length > 0 && left[0] is '\'' or '"' or '[';

        return string.Equals(left, right, quotedIdentifier ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
    }

    private static List<string> GetTokenTexts(IParseTree tree)
    {
        var result = new List<string>();

        CollectTokenTexts(tree, result);

        return result;
    }

    private static void CollectTokenTexts(IParseTree tree, List<string> tokens)
    {
        if (tree is ITerminalNode terminalNode)
        {
            tokens.Add(terminalNode.GetText());

            return;
        }

        for (int childIndex = 0; childIndex < tree.ChildCount; childIndex++)
        {
            CollectTokenTexts(tree.GetChild(childIndex), tokens);
        }
    }

    /// <summary>
    /// Appends the aggregation metadata of the hidden sort expressions to a visible aggregation.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="sqlExecutionStep">The execution step for error reporting.</param>
    /// <param name="select">The select expression.</param>
    /// <param name="expressionParser">The expression parser of the statement.</param>
    /// <param name="selectParts">The aggregation metadata of the visible select list.</param>
    /// <returns>The aggregation metadata including the hidden sort expressions.</returns>
    private AggregationMetadata[] AppendHiddenSortExpressions(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SelectExpression select,
        ExpressionParser expressionParser,
        AggregationMetadata[] selectParts)
    {
        if (select.HiddenSortExpressions.Count == 0)
        {
            return selectParts;
        }

        // Hidden sort expressions follow the visible parts in the order they were added, so their
        // indexes continue after the last visible one.
        var result = new AggregationMetadata[selectParts.Length + select.HiddenSortExpressions.Count];

        Array.Copy(selectParts, result, selectParts.Length);

        for (int hiddenIndex = 0; hiddenIndex < select.HiddenSortExpressions.Count; hiddenIndex++)
        {
            (string hiddenSortColumnName, DraritixSQL.ExpressionContext hiddenSortExpression) = select.HiddenSortExpressions[hiddenIndex];

            // Hidden expressions are always parsed against the first select expression, which is
            // the one that received them.
            ProjectionMeta hiddenExpr = expressionParser.ParseExpression(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                SqlEngine,
                hiddenSortExpression);

            // The alias and the full name both carry the hidden column name, which the sorting
            // rule refers to.
            var projection = new ProjectionMetadata
            {
                Alias = hiddenSortColumnName,
                FullName = hiddenSortColumnName,
                Expr = hiddenExpr,
                IsConstant = hiddenExpr.IsConstant,
                ExprType = hiddenExpr.ExpressionType,
                IsField = false
            };

            result[selectParts.Length + hiddenIndex] = new AggregationMetadata(
                projection,
                selectParts.Length + hiddenIndex);
        }

        return result;
    }

    public override QueryTree VisitSelectList([NotNull] DraritixSQL.SelectListContext context)
    {
        if (ActiveSelectExpression is null)
        {
            throw new DraritixSystemException(ExecutionEnvironment.Owner, ExecutionEnvironment.ExecutionOptions, "itgensql701", "Invalid parse state.");
        }

        // The select list is replaced on every visit, so a repeated visit leaves no parts of an
        // earlier one; a null context gives an empty list.
        ActiveSelectExpression.SelectList = new List<DraritixSQL.SelectPartContext>();

        if (context is not null)
        {
            ActiveSelectExpression.SelectList.AddRange(context.selectPart());
        }

        // No evaluation needed without operands and result.
        return this;
    }

    public override QueryTree VisitDataSource([NotNull] DraritixSQL.DataSourceContext context)
    {
        // Data sources are built through the VisitDataSource overload that takes the owner and
        // execution options; this parse tree visitor entry always throws.
        throw new DraritixSystemException(ExecutionEnvironment.Owner, ExecutionEnvironment.ExecutionOptions, "itgensql627", "Not available.");
    }
}
