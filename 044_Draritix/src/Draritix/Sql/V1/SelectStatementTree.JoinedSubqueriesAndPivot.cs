/*
 * Builds the inner side of a decorrelated subquery and the pivot step of a select. For a subquery
 * whose FROM holds joins, PrepareJoinedSubquerySide joins each source onto the result so far and
 * lets AddLocalConditions push every conjunct that parses against the current set down into a
 * filter. One list of conjuncts is shared by these calls, and each pushed conjunct is removed from
 * it, so it is applied once, at the earliest point it parses. TryGetProbeKeys and TryGetProbeBound
 * split equalities and a lone inequality into inner and outer keys through TryGetProbeKeyPair,
 * which relies on TryParseAgainstScope returning null when a side does not belong to a scope.
 * AddPivotToResultSet turns the pivot's aggregation into projection and aggregation metadata, with
 * help from DeconstructAggregate and OrderByToColumns, and wraps the data in a PivotIterator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

#pragma warning disable 1591
#pragma warning disable 1573

namespace Draritix.Sql.V1
    {
    partial class SelectStatementTree
        {
        /// <summary>
        /// Builds the joined inner side of a correlated subquery. innerResultSet is the first
        /// source, and joinStatements and joinDataSources are paired by index. Each joined source
        /// is executed, aliased and joined onto the result so far, left to right. After each step
        /// the remaining local conjuncts are retried. Throws itgensql933 when the pairing or an ON
        /// clause is missing, and itgensql934 when an ON clause has no column equality to match on.
        /// With no joins, the first source comes back with only its own pushable conjuncts applied.
        /// </summary>
        private FirehoseResultSet PrepareJoinedSubquerySide(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ParameterList parameters,
            ExpressionParser expressionParser,
            IQueryStatePerExecution queryStatePerExecution,
            DraritixSQL.ExpressionContext predicate,
            IReadOnlyList<DraritixSQL.JoinStatementContext> joinStatements,
            IReadOnlyList<SelectExpression.DataSource> joinDataSources,
            FirehoseResultSet innerResultSet)
        {
            // Shared by every AddLocalConditions call below. Each call removes the conjuncts it
            // pushes down, so a later call only sees what earlier sets could not take.
            List<DraritixSQL.ExpressionContext> localConjuncts = new ();
            CorrelatedSubqueryRewrite.CollectConjuncts(predicate, localConjuncts);

            // Filtering the first source on its own, before any join, means fewer rows reach the
            // first JoinIterator.
            innerResultSet = AddLocalConditions(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                innerResultSet,
                localConjuncts);

            // The loop below reads both lists at the same index, so a count mismatch would pair a
            // join clause with the wrong source.
            if (joinStatements.Count != joinDataSources.Count)
                { // It should be equal at this point.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql933",
                    "Could not parse the joined source of a correlated subquery.");
                }

            // Each pass makes the accumulated set the left side and the next source the right. For
            // A JOIN B JOIN C this builds A with B first, then that result with C.
            for (int joinIndex = 0; joinIndex < joinStatements.Count; joinIndex++)
                {
                DraritixSQL.JoinStatementContext joinStatement = joinStatements[joinIndex];
                SelectExpression.DataSource right = joinDataSources[joinIndex];

                // Only sources that carry a QueryTree can be executed here. A join without ON
                // conditions gives a null onClause, and either case raises itgensql933.
                QueryTree joinedQueryTree = right.QueryTree;

                DraritixSQL.ExpressionContext onClause = joinStatement.joinConditions()?.expression();

                if (joinedQueryTree == null || onClause == null)
                    {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensql933",
                        "Could not parse the joined source of a correlated subquery.");
                    }

                // The join type decides two things: the JoinType handed to JoinDefinition, and
                // whether the right side may be filtered before the join.
                bool isLeftOuterJoin =
                    CorrelatedSubqueryRewrite.IsLeftOuterJoin(joinStatement);

                // The right side is executed with null passed in the slot before expressionParser.
                // It is renamed to the source's alias so the ON clause and the conjuncts can name
                // its columns by that alias.
                FirehoseResultSet rightSide =
                    ApplyOuterAlias(
                        owner,
                        executionOptions,
                        joinedQueryTree.Execute(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            parameters,
                            null,
                            expressionParser,
                            queryStatePerExecution),
                        right.Alias);

                // For a left outer join, filtering the right side first would turn rejected
                // matches into null-extended rows instead of dropping them. Such conjuncts stay in
                // the list and are applied after the join, at the end of this pass.
                if (!isLeftOuterJoin)
                    { // Outside this side an inner join is safe.
                    rightSide =
                        AddLocalConditions(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            parameters,
                            rightSide,
                            localConjuncts);
                    }

                // The definition is keyed by the right alias and carries the raw ON clause. false
                // and null are passed as they stand.
                JoinDefinition joinedSourceWithWhere =
                    new JoinDefinition(
                        right.Alias,
                        right,
                        onClause,
                        isLeftOuterJoin
                            ? JoinType.LeftOuter
                            : JoinType.Inner,
                        false,
                        null);

                // The current accumulated set is the left input and the aliased right side is the
                // right input, with OptimizerGoal.AllRows.
                JoinIterator inner =
                    new JoinIterator(
                        owner,
                        executionOptions,
                        Manager,
                        innerResultSet,
                        rightSide,
                        joinedSourceWithWhere,
                        null,
                        OptimizerGoal.AllRows);

                // The parser is bound to the JoinIterator's symbol table, so the ON clause can
                // refer to columns from both inputs.
                ExpressionParser joinParser =
                    ExpressionParser.CreateExpressionParser(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        SymbolTableFactory.Create(inner, owner, executionOptions),
                        parameters,
                        ExecutionEnvironment,
                        QueryPlanState);

                // ParseWhere gives three things: the compiled predicate, a query object of filters
                // taken from the ON clause, and the field equalities used to match rows.
                ProjectionMeta predicateParsed =
                    joinParser.ParseWhere(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        SqlEngine,
                        onClause,
                        out var filterQueryObject,
                        out _,
                        out FieldEqualityComparisons equalities);

                PredicateInformation predicateToUse =
                    new PredicateInformation(predicateParsed, equalities);

                // ON 1 = 1, for instance, is constant and is rejected here. So is any ON clause
                // whose equalities do not allow field matching.
                if (predicateParsed.IsConstant ||
                    !predicateToUse.UseFieldMatching)
                    { // Joining on nothing, or not being able to use an equality, reduces speed dramatically.
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgensql934",
                        "The join inside a correlated subquery has no equality of columns to index on.");
                    }

                // This starts as the join itself. SubstituteFieldsOnQueryObject may replace it
                // through the ref parameter, while inner stays the JoinIterator configured below.
                FirehoseResultSet dataToJoinOn = inner;

                if (filterQueryObject != null)
                    {
                    SubstituteFieldsOnQueryObject(
                        owner,
                        executionOptions,
                        filterQueryObject,
                        ref dataToJoinOn);

                    // The flag is set after substitution, so every filter the query object holds
                    // at this point carries it.
                    foreach (SimpleFilter r in filterQueryObject.GetAllFilters())
                        {
                        r.IsFromJoinOnClause = true;
                        }
                    }

                // Both the ON clause filters and the parsed predicate are installed on the
                // JoinIterator, even when dataToJoinOn was replaced above.
                inner.ExtendMinimumFilterQueryObjectFromOnClause(
                    owner, executionOptions, filterQueryObject);

                inner.Predicate = predicateToUse;

                // A conjunct that names columns of two sources only parses once both are joined,
                // so each pass retries the remaining ones against the wider set. For a left outer
                // join, this is also where conjuncts on the right side take effect, after null
                // extension.
                innerResultSet =
                    AddLocalConditions(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        parameters,
                        dataToJoinOn,
                        localConjuncts);
                }

            // The last join, wrapped in whatever filters were pushed, or the first source alone
            // when joinStatements is empty.
            return innerResultSet;
            }

        /// <summary>
        /// Pushes any local conjunct that refers to nothing outside the given source 
        /// into that source itself.
        /// </summary>
        /// <remarks>
        /// A conjunct that refers to nothing outside the correlated subquery tells us
        /// something about one source alone. Once parsed against that source, it can
        /// go into that source's own filter. A conjunct that is pushed down is removed
        /// from the list.
        /// </remarks>
        private FirehoseResultSet AddLocalConditions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ParameterList parameters,
            FirehoseResultSet resultSet,
            List<DraritixSQL.ExpressionContext> conjuncts)
            {
            // The conjuncts stay in the list on this early return, so a later, wider set can still
            // take them.
            if (conjuncts.Count == 0 || resultSet is EmptyResultSet)
                { // There is nothing to push down.
                return resultSet;
                }

            // One parser, built from the incoming set's symbol table, is used for every conjunct,
            // even after resultSet has been wrapped in filters below.
            ExpressionParser expressionParser =
                ExpressionParser.CreateExpressionParser(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    SymbolTableFactory.Create(resultSet, owner, executionOptions),
                    parameters,
                    ExecutionEnvironment,
                    QueryPlanState);

            foreach (DraritixSQL.ExpressionContext conjunct in conjuncts.ToArray())
                { // Snapshot, since conjuncts are removed below.
                // Conjuncts holding a subquery are never pushed down here and stay in the list.
                if (CorrelatedSubqueryRewrite.HoldsSubquery(conjunct))
                    {
                    continue;
                    }

                ProjectionMeta compiled;
                QueryObject extractedQueryObject;
                bool completelyInFilter;

                try
                    {
                    // A parse failure marks a conjunct that names columns outside this set. The
                    // catch filter lets OperationCanceledException propagate, so cancellation is
                    // not swallowed as a skip.
                    compiled =
                        expressionParser.ParseWhere(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Manager,
                            SqlEngine,
                            conjunct,
                            out extractedQueryObject,
                            out completelyInFilter,
                            out _);
                    }
                catch (Exception e) when (e is not OperationCanceledException)
                    { // The condition can not be parsed against this source.
                    continue;
                    }

                // A conjunct is pushed only when it went entirely into a filter query object and
                // is not constant. A constant such as 1 = 1 is left in the list.
                bool useConjunct =
                    completelyInFilter &&
                    extractedQueryObject != null &&
                    !compiled.IsConstant;

                if (useConjunct)
                    {
                    FirehoseResultSet dataToJoinOn = resultSet;

                    // Substitution may swap the data for another set, including an EmptyResultSet.
                    SubstituteFieldsOnQueryObject(
                        owner,
                        executionOptions,
                        extractedQueryObject,
                        ref dataToJoinOn);

                    // Removal hits the caller's list, not the snapshot being iterated. It happens
                    // before the empty check, so a conjunct that empties the set still counts as
                    // applied.
                    conjuncts.Remove(conjunct);

                    // With no rows left, trying the rest is pointless. They are returned unapplied
                    // in the list.
                    if (dataToJoinOn is EmptyResultSet)
                        { // There are no rows at all.
                        return dataToJoinOn;
                        }

                    // Each pushed conjunct adds one FilterIterator, so two pushable conjuncts give
                    // a filter over a filter over the source. A null result from the projection,
                    // the SQL unknown, becomes false, so such rows are dropped as in a WHERE. The
                    // cleaned original text and the extracted query object go along with it.
                    resultSet =
                        new FilterIterator(
                            owner,
                            executionOptions,
                            Manager,
                            dataToJoinOn,
                            (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _row, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
                                (bool?)compiled.Projection(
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
                                        _sourceTriggerRow)
                                    ?? false,
                            conjunct.GetOriginalText()
                                ?.CleanString(owner, executionOptions),
                            extractedQueryObject);

                    // This runs after the wrap, so the logged alias is the new FilterIterator's
                    // alias.
                    if (DraritixTrace.IsLevelWritten(owner, executionOptions, LoggingLevel.Info))
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                                $"Hand the condition '{conjunct.GetOriginalText()}' of a decorrelated subquery to its source '{resultSet.Alias}'.",
                            "itgensql935",
                            LoggingLevel.Info);
                    }
                }

            // The input set, possibly wrapped in one filter per pushed conjunct.
            return resultSet;
            }

        /// <summary>
        /// Tries to get the equality conjuncts of the given predicate, one side available
        /// per source, to probe the input with.
        /// </summary>
        /// <remarks>
        /// If no equality has one side on the inner source and the other side on the
        /// outer source, this is <see langword="false"/>.
        /// </remarks>
        private bool TryGetProbeKeys(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ParameterList parameters,
            DraritixSQL.ExpressionContext predicate,
            FirehoseResultSet outerResultSet,
            FirehoseResultSet innerResultSet,
            out IReadOnlyList<ProjectionMeta> probeOuterKeys,
            out IReadOnlyList<ProjectionMeta> probeInnerKeys)
            {
            // Both outputs are null on every false return.
            probeOuterKeys = null;
            probeInnerKeys = null;

            List<DraritixSQL.ExpressionContext> equalityConjuncts = new ();
            // Only equality conjuncts are gathered. Every other conjunct of the predicate is
            // ignored here.
            CorrelatedSubqueryRewrite.CollectEqualityConjuncts(predicate, equalityConjuncts);

            if (equalityConjuncts.Count == 0)
                {
                return false;
                }

            // Each side gets its own scope and parser. A pair is accepted only when one operand
            // parses against the inner set and the other against the outer set.
            SqlSymbolTable outerScope =
                SymbolTableFactory.Create(outerResultSet, owner, executionOptions);

            SqlSymbolTable innerScope =
                SymbolTableFactory.Create(innerResultSet, owner, executionOptions);

            ExpressionParser outerParser =
                ExpressionParser.CreateExpressionParser(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    outerScope,
                    parameters,
                    ExecutionEnvironment,
                    QueryPlanState);

            ExpressionParser innerParser =
                ExpressionParser.CreateExpressionParser(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    innerScope,
                    parameters,
                    ExecutionEnvironment,
                    QueryPlanState);

            List<ProjectionMeta> outerKeys = new ();
            List<ProjectionMeta> innerKeys = new ();

            // Each equality is taken as binary, reading operands[0] and operands[1].
            foreach (DraritixSQL.ExpressionContext equality in equalityConjuncts)
                {
                DraritixSQL.ExpressionContext[] operands = equality.expression();

                // As a comparison it can be left or right, it is completely symmetric.

                if (TryGetProbeKeyPair(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        innerParser,
                        outerParser,
                        operands[0],
                        operands[1],
                        out ProjectionMeta innerWithoutOuter,
                        out ProjectionMeta outerWithoutInner)
                    ||
                    TryGetProbeKeyPair(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        innerParser,
                        outerParser,
                        operands[1],
                        operands[0],
                        out innerWithoutOuter,
                        out outerWithoutInner))
                    {
                    // Keys are appended together, so the i-th inner key matches the i-th outer
                    // key. For i.a = o.b AND o.c = i.d, the first try takes the second equality
                    // only after swapping, giving inner [i.a, i.d] and outer [o.b, o.c].
                    // Equalities that yield no pair are skipped, so the keys may cover only some
                    // of them.
                    innerKeys.Add(innerWithoutOuter);
                    outerKeys.Add(outerWithoutInner);
                    }
                }

            // True needs at least one usable pair.
            if (outerKeys.Count == 0)
                {
                return false;
                }

            probeOuterKeys = outerKeys;
            probeInnerKeys = innerKeys;

            return true;
            }

        /// <summary>
        /// Tries to get the one inequality of the given predicate, one side per source.
        /// </summary>
        private bool TryGetProbeBound(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ParameterList parameters,
            DraritixSQL.ExpressionContext predicate,
            FirehoseResultSet outerResultSet,
            FirehoseResultSet innerResultSet,
            out ProjectionMeta probeOuterBound,
            out ProjectionMeta probeInnerBound,
            out bool probeNeedsMaximum,
            out bool probeBoundIsStrict)
            {
            // All outputs keep these defaults on every false return.
            probeOuterBound = null;
            probeInnerBound = null;
            probeNeedsMaximum = false;
            probeBoundIsStrict = false;

            // A found but null inequality is treated the same as none.
            if (!CorrelatedSubqueryRewrite.TryGetSoleInequality(predicate, out var inequality) ||
                inequality == null)
                { // There is none, or there is more than one of them.
                return false;
                }

            SqlSymbolTable outerScope =
                SymbolTableFactory.Create(outerResultSet, owner, executionOptions);

            SqlSymbolTable innerScope =
                SymbolTableFactory.Create(innerResultSet, owner, executionOptions);

            ExpressionParser outerParser =
                ExpressionParser.CreateExpressionParser(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    outerScope,
                    parameters,
                    ExecutionEnvironment,
                    QueryPlanState);

            ExpressionParser innerParser =
                ExpressionParser.CreateExpressionParser(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    innerScope,
                    parameters,
                    ExecutionEnvironment,
                    QueryPlanState);

            // The same key-pair rules as for equalities apply, including the type check and the
            // ambiguity check.
            DraritixSQL.ExpressionContext[] operands =
                inequality.expression();

            // As a comparison it can be left or right, it is completely symmetric.

            bool boundFirst;

            // boundFirst records which operand turned out to be the inner one: true when it is
            // operands[0].
            if (TryGetProbeKeyPair(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    innerParser,
                    outerParser,
                    operands[0],
                    operands[1],
                    out ProjectionMeta innerWithoutOuter,
                    out ProjectionMeta outerWithoutInner))
                {
                boundFirst = true;
                }
            else if (TryGetProbeKeyPair(
                         owner,
                         executionOptions,
                         sqlExecutionStep,
                         innerParser,
                         outerParser,
                         operands[1],
                         operands[0],
                         out innerWithoutOuter,
                         out outerWithoutInner))
                {
                boundFirst = false;
                }
            else
                {
                return false;
                }

            probeInnerBound = innerWithoutOuter;
            probeOuterBound = outerWithoutInner;

            // The operator alone does not fix the direction. inner.x < outer.y and outer.y >
            // inner.x state the same bound with mirrored operators, so boundFirst passes along
            // which operand is the inner one.
            probeNeedsMaximum =
                CorrelatedSubqueryRewrite.NeedsMaximumOfInnerSide(
                    inequality,
                    boundFirst);

            // A strict bound is `>` or `<`.
            probeBoundIsStrict =
                inequality.gt() != null ||
                inequality.lt() != null;

            return true;
            }

        /// <summary>
        /// Tries to parse a comparison's operands into a key from the inner source
        /// and a key from the outer source.
        /// </summary>
        /// <remarks>
        /// One operand has to be parseable as an expression of the inner scope, and the
        /// other one as an expression of the outer scope. When the outer operand also
        /// parses as an expression of the inner scope, for instance when both operands
        /// are the very same column, the assignment is not unique and no pair is returned.
        /// Both keys must have the same type.
        /// </remarks>
        private bool TryGetProbeKeyPair(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionParser innerParser,
            ExpressionParser outerParser,
            DraritixSQL.ExpressionContext innerSide,
            DraritixSQL.ExpressionContext outerSide,
            [NotNullWhen(true)] out ProjectionMeta innerKey,
            [NotNullWhen(true)] out ProjectionMeta outerKey)
            {
            // Both outputs stay null on every false return, which matches the NotNullWhen(true)
            // contract.
            innerKey = null;
            outerKey = null;

            ProjectionMeta innerWithoutOuter =
                TryParseAgainstScope(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    innerParser,
                    innerSide);

            // The inner side must either use fields or be a constant. An expression that parses
            // but does neither is rejected.
            if (innerWithoutOuter == null || (!innerWithoutOuter.UsesFields &&
                                              !innerWithoutOuter.IsConstant))
                {
                return false;
                }

            ProjectionMeta outerWithoutInner =
                TryParseAgainstScope(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    outerParser,
                    outerSide);

            // The same rule holds for the outer side, so a constant outer side is also allowed.
            if (outerWithoutInner == null || (!outerWithoutInner.UsesFields &&
                                              !outerWithoutInner.IsConstant))
                {
                return false;
                }

            // This needs a third parse. For i.a = i.a, or a column name present in both scopes,
            // the outer operand also parses against the inner scope, and both keys could end up
            // reading the inner row. A constant outer side skips this check.
            if (
                outerWithoutInner.UsesFields &&
                TryParseAgainstScope(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    innerParser,
                    outerSide) != null)
                {
                return false;
                }

            // Unwrapping Nullable lets int? and int compare equal. For an int? inner key and an
            // int outer key, both become int and the pair is accepted.
            Type innerKeyType =
                Nullable.GetUnderlyingType(innerWithoutOuter.ExpressionType) ??
                innerWithoutOuter.ExpressionType;

            Type outerKeyType =
                Nullable.GetUnderlyingType(outerWithoutInner.ExpressionType) ??
                outerWithoutInner.ExpressionType;

            // No conversion is attempted, so int against long or decimal is rejected. So is a pair
            // whose common type is object.
            if (innerKeyType != outerKeyType ||
                innerKeyType == typeof(object))
                { // Not the same type, or nothing to look up on there.
                return false;
                }

            innerKey = innerWithoutOuter;
            outerKey = outerWithoutInner;

            return true;
            }

        /// <summary>
        /// Tries to parse the given side into an expression of the given scope,
        /// otherwise <see langword="null"/>.
        /// </summary>
        /// <remarks>
        /// Parsing is tried against a scope. A side that does not parse against the inner
        /// scope, is the one that belongs with the outer scope.
        /// </remarks>
        private ProjectionMeta TryParseAgainstScope(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionParser parser,
            DraritixSQL.ExpressionContext side)
            {
            // Any exception of any type yields null, and callers read null as "does not belong to
            // this scope".
            try
                {
                return
                    parser.ParseExpression(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        SqlEngine,
                        side );
                }
            catch (Exception)
                {
                return null;
                }
            }

        /// <summary>
        /// Wraps dataToReturn in a PivotIterator. It reads the source column, the pivot column
        /// names and an optional alias, then builds a single ProjectionMetadata for the aggregation
        /// and an AggregationMetadata holding the source column's position and any sort positions.
        /// </summary>
        private FirehoseResultSet AddPivotToResultSet(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IQueryStatePerExecution queryStatePerExecution, PivotClauseContext pivot, SelectExpression selectExpression, ExpressionParser expressionParser, FirehoseResultSet dataToReturn)
        {
            // When the pivot has no aggregation, DeconstructAggregate returns all nulls,
            // isAggregate is false and parsedExpression is null, so the call ends with
            // itgensql703.
            var aggregate =
                pivot.aggregation;

            AliasedColumn sourceColumn =
                TransformToExpression.GetColumn(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pivot.pivotSourceColumn);

            string[] pivotColumns =
                TransformToExpression.GetColumns(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pivot.pivotColumns)
                .ToArray();

            // The alias is optional. When it is absent or empty, nothing is registered below.
            string fieldName =
                TransformToExpression
                    .GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        pivot.aliased()?.alias,
                        true);

            // Registering the alias makes a second use of the same name in this select fail with
            // itgensql704, using the translated message.
            if (!string.IsNullOrEmpty(fieldName))
            {
                if (selectExpression.AllUsedAliases.Contains(fieldName))
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgensql704", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sst015_user_message_par1"), fieldName));
                }

                selectExpression.AllUsedAliases.Add(fieldName);
            }

            bool isAggregate = aggregate != null;

            var (
                se,
                expression,
                part,
                orderBy,
                distinct,
                sq
                ) = DeconstructAggregate(owner, executionOptions, aggregate);

            bool isCountAll =
                isAggregate && aggregate?.countAggregateFunction() != null;

            // Only the list-aggregate and zip branches of DeconstructAggregate fill the expression
            // list.
            bool isList =
                isAggregate && se != null;

            // For an expression list only the first entry becomes the pivoted expression. Count
            // uses its part's expression, and every other aggregate uses its single expression.
            IParseTree parsedExpression =
                 isList
                     ? GetAllExpressions(se).First()
                     : isAggregate
                         ? isCountAll
                             ? part?.expression()
                             : expression
                         : null;

            if (parsedExpression == null)
                throw new DraritixSystemException(owner, executionOptions, "itgensql703", "Can't parse expression tree.");

            // Only the list-aggregate branch fills orderBy, so every other aggregate has no
            // sorting.
            var sorting = orderBy?.sortedColumnList();
            
            var sortedColumns =
                sorting != null
                    ? GetSortedColumns(owner, executionOptions, sqlExecutionStep, sorting)
                    : null;

            // This is a syntactic check only. It is narrowed further once the expression has been
            // parsed.
            bool isField =
                parsedExpression is DraritixSQL.ExpressionContext expr &&
                expr.fieldIdentifier() != null;

            var splitSqlGroupFunction =
                !isAggregate
                    ? (SqlGroupFunction?)null
                    : sq;

            // Distinct can only be set by the sum, product, average, standard deviation,
            // list-aggregate and count branches. The others always pass null.
            bool isDistinct =
                isAggregate && distinct != null;

            var args =
                GetArgumentsForAggregate(aggregate, isList, se, expression, part);

            // Every argument is parsed with the same parser as the main expression. A null
            // argument list gives null castArgs.
            var castArgs = 
                    args?.Select(e =>

                expressionParser.ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, e)).ToArray();

            ProjectionMeta parsedExpressionMetadata =
                expressionParser
                    .ParseExpression(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        SqlEngine,
                        parsedExpression);

            // A field identifier counts as a field only if it parsed to a DatabaseColumn.
            isField = isField && parsedExpressionMetadata.Data is DatabaseColumn;

            // Alias, full name and name all share this one value: the column's name, or
            // "$pivotagg" for a computed expression.
            string name =
                (parsedExpressionMetadata.Data as DatabaseColumn)?.Name ?? "$pivotagg";

            ProjectionMetadata projection = new ()
                {
                Alias = name,
                FullName = name,
                Name = name,
                IsAggregate = isAggregate,
                Aggregate = splitSqlGroupFunction,
                Expr = parsedExpressionMetadata,
                IsConstant = parsedExpressionMetadata.IsConstant,
                IsDistinct = isDistinct,
                IsCountAll = false,
                Arguments = castArgs,
                ExprType = parsedExpressionMetadata.ExpressionType,
                IsField = isField,
                OrderBy = sortedColumns,
                };

            // The source column's index in dataToReturn, found by alias and column name. It goes
            // both into the aggregation metadata and to the iterator.
            var foundClause =
                dataToReturn.IndexOf(owner, executionOptions, sourceColumn.Alias, sourceColumn.Column, true);

            // The fields are qualified with dataToReturn's alias so that sort column names can be
            // looked up by position in OrderByToColumns.
            var atClause =
                new SqlColumnDefinitionCollection(
                    owner,
                    executionOptions,
                    dataToReturn.Fields
                        .Select(f =>
                            f.MakeQualified(owner, executionOptions, dataToReturn.Alias)
                        ));

            // Sort positions are computed only when the projection has an ORDER BY.
            var groupByInformation =
                new AggregationMetadata(
                    projection,
                    foundClause,
                    projection.OrderBy != null
                        ? OrderByToColumns(owner, executionOptions, projection.OrderBy, atClause)
                        : null
                );

            return new PivotIterator(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, Manager, dataToReturn, fieldName, groupByInformation, sourceColumn, foundClause, pivotColumns);
        }

        /// <summary>
        /// Maps an aggregate node to a tuple of expression list, expression, part, order, distinct
        /// and group function. Each kind fills only its own slots and leaves the rest null. The
        /// first matching branch wins. A null aggregate gives all nulls, and an unrecognised kind
        /// raises itgensse005.
        /// </summary>
        private (
            ExpressionListContext?, 
            ExpressionContext?, 
            PartContext?, 
            OrderByContext?, 
            DistinctContext?,
            SqlGroupFunction?
            )
            DeconstructAggregate(
                GlobalState owner, 
                ExecutionOptions executionOptions, 
                AggregateFunctionContext aggregate)
        {
            return aggregate switch
            {
                null => (null, null, null, null, null, null),
                _ when aggregate.sumAggregateFunction() is { } sumAggregate => (null, sumAggregate.expression(), null, null, sumAggregate.distinct(), SqlGroupFunction.SumAggregateName),
                _ when aggregate.productAggregateFunction() is { } productAggregate => (null, productAggregate.expression(), null, null, productAggregate.distinct(), SqlGroupFunction.ProductAggregateName),
                _ when aggregate.minAggregateFunction() is { } minAggregate => (null, minAggregate.expression(), null, null, null, SqlGroupFunction.MinAggregateName),
                _ when aggregate.maxAggregateFunction() is { } maxAggregate => (null, maxAggregate.expression(), null, null, null, SqlGroupFunction.MaxAggregateName),
                _ when aggregate.firstAggregateFunction() is { } firstAggregate => (null, firstAggregate.expression(), null, null, null, SqlGroupFunction.FirstAggregateName),
                _ when aggregate.lastAggregateFunction() is { } lastAggregate => (null, lastAggregate.expression(), null, null, null, SqlGroupFunction.LastAggregateName),
                _ when aggregate.avgAggregateFunction() is { } avgAggregate => (null, avgAggregate.expression(), null, null, avgAggregate.distinct(), SqlGroupFunction.AvgAggregateName),
                _ when aggregate.stdDevAggregateFunction() is { } stdDevAggregate => (null, stdDevAggregate.expression(), null, null, stdDevAggregate.distinct(), SqlGroupFunction.StdDevAggregateName),
                _ when aggregate.listAggAggregateFunction() is { } listAggAggregate => (listAggAggregate.expressionList(), null, null, listAggAggregate.orderBy(), listAggAggregate.distinct(), SqlGroupFunction.ListAggAggregateName),
                _ when aggregate.countAggregateFunction() is { } countAggregate => (null, null, countAggregate.part(), null, countAggregate.distinct(), SqlGroupFunction.CountAggregateName),
                _ when aggregate.zipAggregateFunction() is { } zipAggregate => (zipAggregate.expressionList(), null, null, null, null, SqlGroupFunction.ZipAggregateName),
                _ => throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensse005",
                    "Unknown aggregate.")
            };
        }

        /// <summary>
        /// Converts sorting rules into (position, direction) pairs in the same order by looking up
        /// each rule's name in rawMetadata. Null rules give null. For rules [b DESC, a ASC] the
        /// result is [(position of b, descending), (position of a, ascending)].
        /// </summary>
        private (int Position, SortDirection Direction)[] OrderByToColumns(GlobalState owner, ExecutionOptions executionOptions, SortingRule[] sortingRules, SqlColumnDefinitionCollection rawMetadata)
        {
            if (sortingRules == null)
            {
                return null;
            }

            (int Position, SortDirection Direction)[] result =
                new (int Position, SortDirection Direction)[sortingRules.Length];

            int ix = 0;

            foreach (SortingRule b in sortingRules)
            {
                // Each rule's name is resolved by column name through the Safe lookup with false
                // passed, and the column's Position is paired with the rule's direction.
                result[ix] =
                    (rawMetadata.GetDatabaseColumnDefinitionByColumnNameSafe(
                         owner,
                         executionOptions,
                         b.Name,
                         false).Position,
                     b.SortDirection);

                ix++;
            }

            return result;
        }
        }
    }
