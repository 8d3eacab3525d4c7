using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;


namespace Draritix.Sql.V1;

internal partial class SelectStatementTree : StatementTree<DraritixSQL.SelectStatementContext>
{
    private FirehoseResultSet CombineSetTerm(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        FirehoseResultSet resultSoFar,
        FirehoseResultSet term,
        CombineMethod combineMethod,
        AliasedColumn[] distinctColumnsOn)
    {
        // A null result means this is the first term, which becomes the result unchanged.
        if (resultSoFar == null)
        {
            return term;
        }

        // Only a chain built for the same combine method is extended in place; an intersect always
        // gets its own iterator, even after another intersect.
        if (resultSoFar is SetOperatorIterator chainIterator && chainIterator.Method == combineMethod && combineMethod != CombineMethod.Intersect)
        {
            // The chain is changed in place, so the caller must not still rely on the earlier
            // shape of resultSoFar.
            chainIterator.Initialize(
                owner,
                executionOptions,
                sqlExecutionStep,
                term);

            return chainIterator;
        }

        // The result so far becomes the left input and the new term the right one, so earlier
        // terms are always combined first.
        return new SetOperatorIterator(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            resultSoFar,
            term,
            combineMethod,
            distinctColumnsOn);
    }

    /// <summary>
    /// Decides if the filters of the source view's own pushdown context may be applied in its reader, below the 
    /// projection, or must stay above it.
    /// </summary>
    /// <remarks>
    /// A filter stays above the projection when the result set transforms the rows, since it reads the
    /// projected columns:
    ///  1) a limit or top needs the predecessor rows the reader skips;
    ///  2) a union distinct on drops whole rows before the combining;
    ///  3) a expression references the preceding rows, e.g. row_number or rank: filtering the reader yields those
    ///     positions among the matching rows, not among all of them.
    /// </remarks>
    private bool MayPlaceReaderFiltersBelowProjection(
        GlobalState owner,
        ExecutionOptions executionOptions,
        QueryObject additionalFilters,
        long? limitNumberOfRows,
        List<ProjectionMetadata> projMetadata)
    {
        string blocker;

        // Only the first matching blocker is named in the log. The order of the checks changes
        // only the message, never the result.
        if (limitNumberOfRows != null)
        {
            blocker = "a top or limit";
        }
        else if (selectExpressions.Any(_select => _select.CombineWithPrevious == CombineMethod.UnionDistinctOn))
        {
            blocker = "a union distinct on";
        }
        else if (projMetadata.Any(_meta => TransformToExpression.DependsOnPrecedingRows(_meta.Expr?.Expression)))
        {
            blocker = "a row number or rank";
        }
        else
        {
            // Pushing down is allowed only when none of the three blockers applies.
            return true;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message:
            $"Filters '{additionalFilters}' of the reader of the view stay above its select: {blocker} in it " +
            $"answers other rows when fewer reach it.",
            messageId: "itgensse047",
            level: LoggingLevel.Info);

        return false;
    }

    /// <summary>
    /// Decorrelates the data source of a correlated <c>exists</c>, <c>not exists</c> or in subquery into a
    /// semi join on top of the result set computed so far.
    /// </summary>
    /// <remarks>
    /// The join keys linking the subquery to its enclosing query become the outer and inner keys of the
    /// iterator.
    /// </remarks>
    private FirehoseResultSet AddSemiJoinToResultSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ParameterList parameters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution,
        DecorrelatedExists decorrelated,
        FirehoseResultSet dataToReturn)
    {
        var candidate = decorrelated.Candidate;
        var aliasedTable = decorrelated.DataSource;
        var queryTree = aliasedTable.QueryTree;

        // Without a parsed query tree there is no source to execute, so the rewrite stops here.
        // The callers that catch this fall back to evaluating per row.
        if (queryTree == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                validationCode: "itgensql808",
                errorMessage: "Could not parse the source of a correlated subquery.");
        }

        // The subquery source is executed under its own alias, so its columns resolve through that
        // alias in the joined row.
        var resultSetOfSubquery = ApplyOuterAlias(
            owner,
            executionOptions,
            queryTree.Execute(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                additionalFilters: null,
                expressionParser,
                queryStatePerExecution),
            aliasedTable.Alias);

        // A mark column name turns the semi join into a marking join, which keeps every outer row
        // and records the outcome in a hidden boolean column.
        var marking = decorrelated.MarkColumnName != null;
        var hasJoins = candidate.JoinStatements.Count > 0;

        // Over a join, the local conjuncts are applied inside PrepareJoinedSubquerySide, so this
        // branch and the marking branch never both run.
        if (hasJoins)
        {
            // A subquery over a join of sources. The conjuncts linking it to this query are the join keys, and
            // the conjuncts on its own sources are applied to these sources before any row is decorrelated.

            resultSetOfSubquery = PrepareJoinedSubquerySide(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                expressionParser,
                queryStatePerExecution,
                candidate.Predicate,
                candidate.JoinStatements,
                decorrelated.JoinDataSources,
                resultSetOfSubquery);
        }
        else if (marking)
        {
            // Every outer row occurs in the result, so the subquery query rows are not restricted to the
            // correlated conjuncts, but keep every local filter narrowing them.

            var localConjuncts = new List<DraritixSQL.ExpressionContext>();
            // The whole predicate is split into its conjuncts, and AddLocalConditions applies them
            // to the subquery side before the join.
            CorrelatedSubqueryRewrite.CollectConjuncts(candidate.Predicate, localConjuncts);

            resultSetOfSubquery = AddLocalConditions(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                resultSetOfSubquery,
                localConjuncts);
        }

        // Both variants take the outer result as the left input, so the subquery columns follow
        // the outer columns in each joined row.
        var semiJoinIterator = marking
            ? new SemiJoinIterator(
                owner,
                executionOptions,
                Manager,
                leftFirehoseResultSet: dataToReturn,
                rightFirehoseResultSet: resultSetOfSubquery,
                mode: candidate.Mode,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    decorrelated.MarkColumnName,
                    dotnetDataType: "boolean"))
            : new SemiJoinIterator(
                owner,
                executionOptions,
                Manager,
                leftFirehoseResultSet: dataToReturn,
                rightFirehoseResultSet: resultSetOfSubquery,
                mode: candidate.Mode);

        // The outer symbol table becomes the enclosing scope of the subquery's symbol table, so
        // correlated names resolve to outer columns.
        var localSymbolTable = SymbolTableFactory.Create(dataToReturn,
            owner,
            executionOptions);

        // The subquery columns start at LeftFieldCount. For example, with 5 outer columns the
        // first subquery column sits at position 5 of the joined row.
        var symbolTableOfSubquery = SymbolTableFactory.Create(resultSetOfSubquery,
                owner,
                executionOptions,
                enclosingSymbolTable: localSymbolTable,
                offsetInJoinedRow: semiJoinIterator.LeftFieldCount);

        // Outer references must resolve to the left part of the same joined row, not to a separate
        // outer row, because the predicate is evaluated on joined rows.
        symbolTableOfSubquery.ResolveOutwardsWithinSameRow(
            owner,
            executionOptions);

        // This parser sees both sides, which the predicate and the candidate value need.
        var expressionParserForLocals = ExpressionParser.CreateExpressionParser(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            symbolTableOfSubquery,
            parameters,
            ExecutionEnvironment,
            QueryPlanState,
            decorrelatedTerms: null);

        // The conjunction of the equalities between a correlated attribute of the local and the subquery query
        // becomes the predicate matching the local and the subquery query rows.

        QueryObject additionalFilters = null;

        // Without a predicate the iterator gets no keys, no bound and no filters, so every
        // subquery row matches every outer row.
        if (candidate.Predicate != null)
        {
            // The filters reported back are passed on to TransformToSource further down.
            semiJoinIterator.Predicate = expressionParserForLocals.ParseWhere(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                SqlEngine,
                candidate.Predicate,
                out additionalFilters,
                out var _2,
                out var _3);

            // A predicate that is a conjunction of equalities between a term of the pair for this exists and a term
            // of its subquery gets the key selectors.

            if (TryGetProbeKeys(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    parameters,
                    candidate.Predicate,
                    dataToReturn,
                    resultSetOfSubquery,
                    out var outerKeys,
                    out var innerKeys))
            {
                // With keys set, rows are matched on equal key values instead of testing the
                // predicate against every pair.
                semiJoinIterator.OuterKeys = outerKeys;
                semiJoinIterator.InnerKeys = innerKeys;
            }
            else if (candidate.Mode == CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedExists || candidate.Mode == CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedNotExists)
            {
                // No equality: a correlated comparison is lifted into the access predicate instead.

                if (TryGetProbeBound(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        parameters,
                        candidate.Predicate,
                        dataToReturn,
                        resultSetOfSubquery,
                        out var outerBound,
                        out var innerBound,
                        out var boundNeedsMaximum,
                        out var boundIsStrict))
                {
                    // The bound settings are set together and describe one comparison, so they
                    // must stay consistent with each other.
                    semiJoinIterator.OuterBound = outerBound;
                    semiJoinIterator.InnerBound = innerBound;
                    semiJoinIterator.BoundNeedsMaximum = boundNeedsMaximum;
                    semiJoinIterator.BoundIsStrict = boundIsStrict;
                }
            }
        }

        // Only in and not in carry a candidate expression. The candidate is the subquery side of
        // the membership test.
        if (candidate.CandidateExpression != null)
        {
            // The in list of the subquery is the union of the candidates and the membership test to evaluate.

            semiJoinIterator.CandidateValue = expressionParserForLocals.ParseExpression(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                SqlEngine,
                candidate.CandidateExpression);

            // The test value belongs to the outer query, so it is parsed against the outer symbol
            // table alone, with outer positions starting at 0.
            var expressionParserForTest = ExpressionParser.CreateExpressionParser(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                localSymbolTable,
                parameters,
                ExecutionEnvironment,
                QueryPlanState,
                decorrelatedTerms: null);

            semiJoinIterator.TestValue = expressionParserForTest.ParseExpression(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                SqlEngine,
                candidate.TestExpression);
        }

        // These checks run after key detection, because they depend on its result.
        if (hasJoins)
        {
            // Over a join the probe must be keyed. Without an equality the rewrite is abandoned,
            // and the callers fall back to evaluating per row.
            if (semiJoinIterator.OuterKeys == null)
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    validationCode: "itgensql932",
                    errorMessage: "The correlation of a subquery over a join carries no equality to key the probe on.");
            }

            // Outer values are never pushed into a subquery over a join.
            semiJoinIterator.MayPushOuterValues = false;
        }

        // A marking join must keep every outer row, so the condition may not reach the sources. A
        // joined subquery has already applied its conditions while its side was prepared.
        if (!marking && !hasJoins)
        {
            // In a marking semi join every row of the result set does occur, so the exists condition may not
            // restrict it at a source. In a plain semi join the source decides.

            TransformSemiJoinToSource.TransformToSource(
                owner,
                executionOptions,
                sqlExecutionStep,
                SqlEngine.ForwardChildExistsFiltersToDataContainers,
                candidate.Mode,
                dataToReturn,
                resultSetOfSubquery,
                additionalFilters,
                semiJoinIterator.OuterKeys,
                semiJoinIterator.InnerKeys);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message: $"Rewrote a correlated {candidate.Mode} over '{aliasedTable.Alias}' into a {(marking ? "join marking every outer row" : "join")}.",
            messageId: "itgensql809",
            level: LoggingLevel.Info,
            logTags: LoggingTags.UniversalSqlTags);

        return semiJoinIterator;
    }

    /// <summary>
    /// Places the semi join of a correlated subquery above the preceding result set. When its source or
    /// predicate is not supported, it returns <c>null</c> and the predicate stays as it was.
    /// </summary>
    private SemiJoinIterator AddMarkingSemiJoinToResultSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ParameterList parameters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution,
        DecorrelatedExists decorrelated,
        FirehoseResultSet dataToReturn)
    {
        // This variant does not check whether the subquery is over a join, so joined shapes are
        // counted here as well.
        FirehoseResultSet joinIterator;

        try
        {
            // Any exception while building the plan disables this rewrite only. The predicate is
            // then evaluated per row.
            joinIterator = AddSemiJoinToResultSet(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                expressionParser,
                queryStatePerExecution,
                decorrelated,
                dataToReturn);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Each fallback is counted, so fallbacks can be set against successful rewrites.
            CorrelatedRewriteControl.CountFallenBack();

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message: $"The correlated {decorrelated.Candidate.Mode} over '{decorrelated.DataSource.Alias}' is evaluated per row, since its decorrelated plan could not be built: {ex.Message}",
                messageId: "itgensql931",
                level: LoggingLevel.Info,
                logTags: LoggingTags.UniversalSqlTags);

            return null;
        }

        // Counters are updated only after the plan is built, so a failed rewrite never counts as
        // marked.
        CorrelatedRewriteControl.CountMarked();

        if (decorrelated.Candidate.Mode == CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedIn || decorrelated.Candidate.Mode == CorrelatedSubqueryRewrite.Candidate.CandidateShape.MarkedNotIn)
        {
            CorrelatedRewriteControl.CountMarkedIn();
        }

        if (decorrelated.Candidate.JoinStatements.Count > 0)
        {
            CorrelatedRewriteControl.CountJoinedSemi();
        }

        // AddSemiJoinToResultSet always returns a SemiJoinIterator, so this cast cannot fail.
        return (SemiJoinIterator)joinIterator;
    }

    /// <summary>
    /// Like <see cref="AddSemiJoinToResultSet"/>, but for a subquery whose source is a join. When the decorrelated
    /// plan can not be built, it returns <c>null</c> and the condition is evaluated per row.
    /// </summary>
    private FirehoseResultSet TryAddSemiJoinOverJoinsToResultSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ParameterList parameters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution,
        DecorrelatedExists decorrelated,
        FirehoseResultSet dataToReturn)
    {
        FirehoseResultSet joinIterator;

        try
        {
            // Failures are caught here too, with the same handling as the marking variant. Only
            // the counter for a success differs.
            joinIterator = AddSemiJoinToResultSet(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                expressionParser,
                queryStatePerExecution,
                decorrelated,
                dataToReturn);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // The subquery over the join could not be decorrelated after all: evaluate its condition per row instead.

            CorrelatedRewriteControl.CountFallenBack();

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message: $"The correlated {decorrelated.Candidate.Mode} over '{decorrelated.DataSource.Alias}' is evaluated per row, since its decorrelated plan could not be built: {ex.Message}",
                messageId: "itgensql931",
                level: LoggingLevel.Info,
                logTags: LoggingTags.UniversalSqlTags);

            return null;
        }

        CorrelatedRewriteControl.CountJoinedSemi();

        return joinIterator;
    }

    /// <summary>
    /// Places, for the on clause of <paramref name="join"/>, the iterator of every correlated scalar subquery
    /// selected for that on clause above the preceding result set.
    /// </summary>
    /// <returns>The computed value position of each subquery term, or <c>null</c> when no iterator was placed.</returns>
    private System.Collections.Generic.Dictionary<DraritixSQL.ExpressionContext, int> AddOnClauseScalarSubqueries(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ParameterList parameters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution,
        SelectStatementTree.SelectExpression select,
        JoinDefinition join,
        ref FirehoseResultSet leftFirehoseResultSet)
    {
        System.Collections.Generic.Dictionary<DraritixSQL.ExpressionContext, int> computedValuePositions = null;

        // Without an on condition or decorrelated scalars, null tells the caller that no positions
        // were computed.
        if (join.OnClausePredicate == null || select.DecorrelatedOnClauseScalars.Count == 0)
        {
            return null;
        }

        foreach (var decorrelatedScalar in select.DecorrelatedOnClauseScalars)
        {
            // Scalars are matched by reference to this join's on condition node, so only the
            // subqueries selected for this very clause are placed.
            if (decorrelatedScalar.OnClausePredicate != join.OnClausePredicate)
            {
                continue;
            }

            var scalarIterator = AddScalarSubqueryToResultSet(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                expressionParser,
                queryStatePerExecution,
                decorrelatedScalar,
                leftFirehoseResultSet);

            // A null iterator means the subquery failed to decorrelate. Its term is left out of
            // the positions and is evaluated per row.
            if (scalarIterator != null)
            {
                // Each iterator stacks on the previous one, and the caller's result set is
                // replaced through ref.
                leftFirehoseResultSet = scalarIterator;
                computedValuePositions ??= new System.Collections.Generic.Dictionary<DraritixSQL.ExpressionContext, int>();
                // Add throws if the same term appears twice among the scalars of one clause.
                computedValuePositions.Add(decorrelatedScalar.Candidate.Term, scalarIterator.ValuePosition);
            }
        }

        return computedValuePositions;
    }

    /// <summary>
    /// Adds, on top of <paramref name="joined"/>, the iterators computing the given scalar subqueries and then a
    /// filter per on clause conjunct they belong to. The terms of the on clause are resolved to their computed
    /// positions via <paramref name="onClauseTerms"/> and the positions of the placed subqueries.
    /// </summary>
    private FirehoseResultSet AddOnClausePairScalars(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ParameterList parameters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution,
        System.Collections.Generic.List<SelectStatementTree.DecorrelatedScalar> pairScalars,
        System.Collections.Generic.Dictionary<DraritixSQL.ExpressionContext, int> onClauseTerms,
        FirehoseResultSet joined)
    {
        // Positions of -1 mark terms that were not computed and are skipped, so those terms are
        // evaluated as written.
        var computedValuePositions = new System.Collections.Generic.Dictionary<DraritixSQL.ExpressionContext, int>(onClauseTerms.Count);

        foreach (var term in onClauseTerms)
        {
            // Only computed positions enter the dictionary.
            if (term.Value != -1)
            {
                computedValuePositions.Add(term.Key, term.Value);
            }
        }

        // Each on clause conjunct is applied once, even when several scalar subqueries share it.

        var onClauseConjuncts = new System.Collections.Generic.List<DraritixSQL.ExpressionContext>();

        foreach (var decorrelatedScalar in pairScalars)
        {
            // Every scalar stacks on the result of the previous one, so later subqueries see the
            // columns added earlier.
            var scalarIterator = AddScalarSubqueryToResultSet(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                expressionParser,
                queryStatePerExecution,
                decorrelatedScalar,
                joined);

            if (scalarIterator != null)
            {
                joined = scalarIterator;
                // The indexer replaces a position already taken from onClauseTerms. Add would
                // throw for such a term.
                computedValuePositions[decorrelatedScalar.Candidate.Term] = scalarIterator.ValuePosition;
            }

            // Contains compares the nodes by reference, so each conjunct is filtered only once.
            if (decorrelatedScalar.OnClauseConjunct != null && !onClauseConjuncts.Contains(decorrelatedScalar.OnClauseConjunct))
            {
                onClauseConjuncts.Add(decorrelatedScalar.OnClauseConjunct);
            }
        }

        // The on clause filter is applied above every scalar subquery.

        var expressionParserForJoin = ExpressionParser.CreateExpressionParser(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            SymbolTableFactory.Create(joined,
                owner,
                executionOptions,
                enclosingSymbolTable: EnclosingSymbolTable,
                offsetInJoinedRow: 0),
            parameters,
            ExecutionEnvironment,
            QueryPlanState,
            null,
            computedValuePositions.Count > 0 ? computedValuePositions : null);

        foreach (var onClauseConjunct in onClauseConjuncts)
        {
            var onClauseFilter = expressionParserForJoin.ParseWhere(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                SqlEngine,
                onClauseConjunct,
                out var _,
                out var _2,
                out var _3);

            // Each conjunct adds its own filter, so a row must pass all of them.
            joined = new FilterIterator(
                owner,
                executionOptions,
                Manager,
                joined,
                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _row, _pSqlVariableRow, _oldNewTriggerFields,
                    _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
                        (bool?)onClauseFilter.Projection(
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _sparseArrayPool,
                            _queryStatePerExecution,
                            _row,
                            _pSqlVariableRow,
                            _oldNewTriggerFields,
                            _oldTriggerRow,
                            _newTriggerRow,
                            _sourceTriggerFields,
                            _sourceTriggerRow) ?? false,
                onClauseConjunct.GetOriginalText()?.CleanString(owner, executionOptions),
                null);
        }

        return joined;
    }

    /// <summary>
    /// Decorrelates the data source of a correlated scalar subquery into a join on top of the result set
    /// computed so far, adding the column computing its value.
    /// </summary>
    /// <remarks>
    /// For a widened shape or a subquery in an on clause, a failure to build the plan is logged and yields
    /// <c>null</c>, so the subquery is evaluated per row.
    /// </remarks>
    private ScalarSubqueryIterator AddScalarSubqueryToResultSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ParameterList parameters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution,
        DecorrelatedScalar decorrelated,
        FirehoseResultSet dataToReturn)
    {
        var candidate = decorrelated.Candidate;

        // In the plain shape a failure is not caught. The exception reaches the caller instead of
        // falling back to per-row evaluation.
        if (!candidate.IsWidenedShape && decorrelated.OnClausePredicate == null)
        {
            return BuildScalarSubqueryIterator(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                expressionParser,
                queryStatePerExecution,
                decorrelated,
                dataToReturn);
        }

        ScalarSubqueryIterator scalarIterator;

        // Only widened shapes and on-clause subqueries fall back to per-row evaluation on failure.
        try
        {
            scalarIterator = BuildScalarSubqueryIterator(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                expressionParser,
                queryStatePerExecution,
                decorrelated,
                dataToReturn);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // A shape this rewrite does not handle: the subquery is then evaluated per correlation row, keeping
            // the other rewrites intact.

            CorrelatedRewriteControl.CountFallenBack();

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message: $"The correlated scalar subquery over '{decorrelated.DataSource.Alias}' is evaluated per row, since its decorrelated plan could not be built: {ex.Message}",
                messageId: "itgensql931",
                level: LoggingLevel.Info,
                logTags: LoggingTags.UniversalSqlTags);

            return null;
        }

        // Counters are updated only after a successful build.
        if (candidate.TakesFirstRow)
        {
            CorrelatedRewriteControl.CountOrdered();
        }

        if (candidate.JoinStatement != null)
        {
            CorrelatedRewriteControl.CountJoined();

            if (candidate.JoinStatements.Count > 1 || candidate.JoinStatements.Any(CorrelatedSubqueryRewrite.IsLeftOuterJoin))
            {
                CorrelatedRewriteControl.CountJoinedWide();
            }
        }

        // A conjunct is checked before the predicate, so a scalar with both is counted only once.
        if (decorrelated.OnClauseConjunct != null)
        {
            CorrelatedRewriteControl.CountOnClauseRight();
        }
        else if (decorrelated.OnClausePredicate != null)
        {
            CorrelatedRewriteControl.CountOnClause();
        }

        return scalarIterator;
    }

    private ScalarSubqueryIterator BuildScalarSubqueryIterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ParameterList parameters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution,
        DecorrelatedScalar decorrelated,
        FirehoseResultSet dataToReturn)
    {
        var candidate = decorrelated.Candidate;
        var queryTree = decorrelated.DataSource.QueryTree;

        if (queryTree == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                validationCode: "itgensql879",
                errorMessage: "Could not parse the source of a correlated scalar subquery.");
        }

        var resultSetOfSubquery = ApplyOuterAlias(
            owner,
            executionOptions,
            queryTree.Execute(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                additionalFilters: null,
                expressionParser,
                queryStatePerExecution),
            decorrelated.DataSource.Alias);

        // A widened shape has its joined sources and local conjuncts applied before the
        // correlation is resolved.
        if (candidate.IsWidenedShape)
        {
            resultSetOfSubquery = PrepareWidenedSubquerySide(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                expressionParser,
                queryStatePerExecution,
                decorrelated,
                resultSetOfSubquery);
        }

        var localSymbolTable = SymbolTableFactory.Create(dataToReturn,
            owner,
            executionOptions);

        // Unlike the semi join, the offset is the outer FieldCount. For example, with 4 outer
        // columns the subquery columns start at 4.
        var symbolTableOfSubquery = SymbolTableFactory.Create(resultSetOfSubquery,
            owner,
            executionOptions,
            enclosingSymbolTable: localSymbolTable,
            offsetInJoinedRow: dataToReturn.FieldCount);

        // Correlated names must resolve to the outer columns of the same joined row.
        symbolTableOfSubquery.ResolveOutwardsWithinSameRow(
            owner,
            executionOptions);

        var expressionParserForSubquery = ExpressionParser.CreateExpressionParser(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            symbolTableOfSubquery,
            parameters,
            ExecutionEnvironment,
            QueryPlanState,
            decorrelatedTerms: null);

        // Without a value expression, value stays null and the type stays int64, as for a count of
        // rows.
        ProjectionMeta value = null;
        var dataType = "int64";

        if (candidate.ValueExpression != null)
        {
            value = expressionParserForSubquery.ParseExpression(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                SqlEngine,
                candidate.ValueExpression);

            // A count is always int64, whatever the type of its argument.
            dataType = candidate.Aggregate == SqlGroupFunction.CountAggregateName
                ? "int64"
                : DotnetDataType.GetDotnetDataTypeFromType(
                    owner,
                    executionOptions,
                    value.ExpressionType);
        }

        // The aggregation functions decide their data type by nature; the alias of the scalar subquery does not.

        if (candidate.Aggregate == SqlGroupFunction.SumAggregateName || candidate.Aggregate == SqlGroupFunction.AvgAggregateName)
        {
            dataType = "decimal";
        }

        // The value column is hidden, so it is read through its position and never appears in the
        // output.
        var valueColumn = new DatabaseColumn(
            owner,
            executionOptions,
            decorrelated.ColumnName,
            dotnetDataType: dataType);

        var scalarSubqueryIterator = new ScalarSubqueryIterator(
            owner,
            executionOptions,
            Manager,
            leftFirehoseResultSet: dataToReturn,
            rightFirehoseResultSet: resultSetOfSubquery,
            valueColumn,
            aggregate: candidate.Aggregate,
            countsRows: candidate.CountsRows)
        {
            Value = value,
        };

        if (candidate.Predicate != null)
        {
            // The filters reported back are not used here.
            scalarSubqueryIterator.Predicate = expressionParserForSubquery.ParseWhere(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                SqlEngine,
                candidate.Predicate,
                out var _,
                out var _2,
                out var _3);

            // The conjuncts comparing distinct sides become probe keys, so that providers with a key based probe
            // restrict their data access to the keys of the outer rows.

            if (TryGetProbeKeys(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    parameters,
                    candidate.Predicate,
                    dataToReturn,
                    resultSetOfSubquery,
                    out var outerKeys,
                    out var innerKeys))
            {
                scalarSubqueryIterator.OuterKeys = outerKeys;
                scalarSubqueryIterator.InnerKeys = innerKeys;
            }
        }

        // Pushing the found values of the parent resultset of the scalar subquery to its sources may turn a whole
        // table scan into a key lookup with the right provider or table.

        scalarSubqueryIterator.PushesOuterValues = !CorrelatedRewriteControl.DisableScalarPush
            && candidate.JoinStatement == null
            && !candidate.TakesFirstRow
            && scalarSubqueryIterator.OuterKeys?.Count == 1;

        // Over a join the probe must be keyed, so without an equality the build fails. Only the
        // catching paths then fall back to per-row evaluation.
        if (candidate.JoinStatement != null && scalarSubqueryIterator.OuterKeys == null)
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                validationCode: "itgensql932",
                errorMessage: "The correlation of a subquery over a join carries no equality to key the probe on.");
        }

        // Without sort terms the first row is simply the first one the subquery yields.
        if (candidate.TakesFirstRow)
        {
            scalarSubqueryIterator.TakesFirstRow = true;

            if (candidate.SortTerms.Count > 0)
            {
                // Sort terms read only subquery columns, so this parser uses the subquery's own
                // symbol table, with no enclosing scope and no offset.
                var expressionParserForSort = ExpressionParser.CreateExpressionParser(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    SymbolTableFactory.Create(resultSetOfSubquery,
                        owner,
                        executionOptions),
                    parameters,
                    ExecutionEnvironment,
                    QueryPlanState,
                    decorrelatedTerms: null);

                // The sort keys and the direction flags are parallel lists: entry i of one belongs
                // to entry i of the other.
                var sortKeys = new List<ProjectionMeta>(candidate.SortTerms.Count);
                var sortDescending = new List<bool>(candidate.SortTerms.Count);

                foreach (var sortTerm in candidate.SortTerms)
                {
                    sortKeys.Add(expressionParserForSort.ParseExpression(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        SqlEngine,
                        sortTerm.sortExpression));

                    sortDescending.Add(TransformToExpression.GetSortDirection(sortTerm) == SortDirection.Descending);
                }

                scalarSubqueryIterator.SortKeys = sortKeys;
                scalarSubqueryIterator.SortDescending = sortDescending;
            }
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message: $"Rewrote a correlated scalar subquery over '{decorrelated.DataSource.Alias}' into a join yielding one column.",
            messageId: "itgensql880",
            level: LoggingLevel.Info,
            logTags: LoggingTags.UniversalSqlTags);

        return scalarSubqueryIterator;
    }

    /// <summary>
    /// Prepares the data source of a scalar subquery over a join before decorrelating, using the predicate,
    /// join statements and joined data sources of the subquery.
    /// </summary>
    private FirehoseResultSet PrepareWidenedSubquerySide(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ParameterList parameters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution,
        DecorrelatedScalar decorrelated,
        FirehoseResultSet innerResultSet)
    {
        // A widened scalar is prepared in the same way as a semi join over joins, from its
        // predicate, join statements and joined sources.
        return PrepareJoinedSubquerySide(
            owner,
            executionOptions,
            sqlExecutionStep,
            parameters,
            expressionParser,
            queryStatePerExecution,
            decorrelated.Candidate.Predicate,
            decorrelated.Candidate.JoinStatements,
            decorrelated.JoinDataSources,
            innerResultSet);
    }
}
