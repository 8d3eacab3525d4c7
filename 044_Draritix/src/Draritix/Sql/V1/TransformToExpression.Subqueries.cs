/*
 * Translates select statements, ARRAY[...] expressions and literal constants from the parse tree
 * into LINQ expression trees, each wrapped in an ExpressionAndFilter. A select statement is
 * planned at translation time through QueryTree and QueryPlan. Depending on correlation, whether
 * it reads PSQL state, a low_cost hint and whether it sits inside a loop, it is either run at once
 * and embedded as a constant, or turned into a call to one of the static evaluators, which runs
 * when the generated expression executes. Deferred scalar subqueries that can be memoized get a
 * memo id and go through GetOrAddNonCorrelatedSubqueryMemo. When they are inside a loop, that id
 * is also added to the top loop reset frame. Interval literals become a decimal number of days,
 * computed from the milliseconds that VisitIntervalInMilliseconds returns.
 */
using System.Text;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using System.Threading;
using System.Data;
using System.IO.Compression;
using System.Text.Json;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        #region selectStatement

        /// <summary>
        /// Visitor entry point for a select statement in expression position. It reads owner,
        /// options and execution step from the shared queryState and asks for a scalar, so a
        /// one-column subquery yields a value rather than a result set.
        /// </summary>
        public override ExpressionAndFilter VisitSelectStatement([NotNull] DraritixSQL.SelectStatementContext selectStatement)
        {
            var owner = queryState.Owner;
            var executionOptions = queryState.ExecutionOptions;
            var sqlExecutionStep = queryState.ExecutionEnvironment.SqlExecutionStep;

            return
                ParseSelectStatement(owner, executionOptions, sqlExecutionStep, selectStatement, true);
        }

        /// <summary>
        /// Builds the expression for a subquery. When returnScalarWhenPossible is false, the result
        /// carries a ResultSet of the rows instead of a single value. The result type, the cost
        /// decision and the choice between immediate and deferred evaluation are all made here,
        /// once, at translation time.
        /// </summary>
        private ExpressionAndFilter ParseSelectStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DraritixSQL.SelectStatementContext selectStatement,
            bool returnScalarWhenPossible)
        {
            // The query tree shares the manager, execution environment, plan state and symbol
            // table of the enclosing query, so names in the subquery can resolve against it.
            var queryTree =
                QueryTree.CreateFrom(owner, executionOptions, sqlExecutionStep, queryState.Manager, selectStatement, queryState.ExecutionEnvironment, queryState.QueryPlanState, queryState.SymbolTable);

            // This first plan has no extra filter. Its fields decide the result type, and the
            // immediate paths use it directly. The deferred calls pass a null plan instead.
            var plan =
                new QueryPlan(owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryTree,
                    queryState.Manager,
                    queryState.Parameters,
                    null,
                    null,
                    null);

            // Field list of the planned select. Its count drives both the column check below and
            // the choice of result type.
            var fields = plan.GetFields(owner, executionOptions, sqlExecutionStep);

            // A subquery in expression position may have at most one column. For example, a select
            // with 12 columns reports the count 12, and the hint lists only the first 10 column
            // names.
            if (fields.Count > 1)
            {
                // The construct a in (select x, y from ...)

                var firstColumnNames = StringifyFormat.JoinNull(", ", fields.Take(10).Select(x => x.Name));

                var hint =
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql153_hint_par1"),
                        firstColumnNames);

                throw
                    new ValidationException(owner,
                        executionOptions,
                        "itgenttn153",
                        StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).
                            GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql153_user_message_par1"),
                            fields.Count),
                        hint);
            }

            // After the check above, the count is 0 or 1. A select with no fields falls back to
            // object, so the coercions below still have a target type.
            Type resultType =
                fields.Count == 1
                    ? TypeUtility.GetType(owner, executionOptions, fields[0].DotnetDataTypeChecked, true)
                    : typeof(object);

            // Hints on the select are only accepted when the hints module is licensed. Without a
            // licence, any hint raises itgenttn214 before a single hint is parsed.
            var executionHintsContext = selectStatement.uniqueSelectStatement().executionHints();

            var executionHints = new ExecutionHints();

            if (executionHintsContext != null)
            {
                if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlHints"))
                {
                    throw
                        new DraritixLicenceException(owner,
                            executionOptions,
                            "itgenttn214",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn214_user_message"));
                }

                // Skip the opening and closing tokens of the hints.
                for (int childIndex = 1; childIndex < executionHintsContext.ChildCount - 1; childIndex++)
                {
                    // The first and last children are the hint delimiters. For example, a hint
                    // node with 4 children has its children at indices 1 and 2 parsed as hints.
                    IParseTree hintChild = executionHintsContext.GetChild(childIndex);

                    executionHints.Add(ExpressionUtility.ParseExecutionHint(owner, executionOptions, sqlExecutionStep, queryState.Manager, hintChild));
                }
            }

            // Only the first low_cost hint counts. The nullable result separates "no hint" (null)
            // from an explicit false, and the cost decision below needs that difference.
            bool? lowCostHint = executionHints.OfType<LowCostExecutionHint>().FirstOrDefault()?.Value;

            // Traced only when the hint forces low cost. An explicit false is silent here.
            if (lowCostHint.GetValueOrDefault())
            {
                DraritixTrace.WriteLine(owner, executionOptions, "The = (SELECT...) will be considered low_cost as enforced by the low_cost hint.", "itgenttn342", LoggingLevel.Debug);
            }

            // Correlation is determined once and feeds both the HAVING refusal and the memoization
            // decision.
            bool isCorrelated = IsCorrelatedWithEnclosingQuery(owner, executionOptions, sqlExecutionStep, selectStatement);

            // Gets the correlation result so that a correlated subquery can be refused in that
            // context before any expression is built.
            RefuseCorrelatedSubqueryInHaving(owner, executionOptions, isCorrelated);

            // The scope can be absent, for example outside procedural code. The null checks here
            // treat that case as not inside a loop.
            PSqlScope pSqlScope = queryState.ExecutionEnvironment?.PSqlScope;

            // Inside a loop means the scope holds at least one loop memo reset frame.
            bool insideLoop = pSqlScope != null && pSqlScope.LoopMemoResetFrames.Count > 0;

            // Memoizable means the value does not depend on the enclosing row or on PSQL state, so
            // one computation can serve every evaluation within an execution.
            bool isMemoizable = !isCorrelated && !IsReadingPSqlState(owner, executionOptions, sqlExecutionStep, selectStatement);

            bool isLowCost;

            // Decision order. Non-memoizable is always deferred. An explicit hint wins next, even
            // inside a loop. Without a hint, a subquery inside a loop is deferred, and one outside
            // a loop runs now. For example, a non-correlated select in a loop with low_cost true
            // is evaluated once at translation time, while the same select without the hint is
            // deferred and memoized.
            if (!isMemoizable)
            {
                isLowCost = false;
            }
            else if (lowCostHint.HasValue)
            {
                isLowCost = lowCostHint.Value;
            }
            else if (insideLoop)
            {
                isLowCost = false;
            }
            else
            {
                isLowCost = true;
            }

            ExpressionAndFilter result;

            // The low-cost path executes the subquery now, while translating. The result is a
            // constant, which later optimizations can inspect through the stored value.
            if (isLowCost)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Select has low cost, so retrieve the value list for use in optimizations.", "itgenttn343", LoggingLevel.Debug);

                // For the scalar form, the inner evaluator applies the one-row rule and yields
                // null for zero rows.
                if (returnScalarWhenPossible)
                {
                    // For a single column to return, we have to produce the first item.
                    object value =
                        EvaluateInnerSelectStatementScalar(owner,
                            executionOptions,
                            sqlExecutionStep,
                            queryState,
                            queryTree,
                            plan,
                            fields);

                    // The constant is coerced to the column's type. The raw value is passed
                    // alongside, and the last argument is true when the subquery produced no row
                    // or a null cell.
                    result =
                        new ExpressionAndFilter(owner,
                            executionOptions,
                            Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, Expression.Constant(value), resultType),
                            value,
                            true,
                            true,
                            value == null);
                }
                else
                {
                    // When a filter is extracted for this subquery, the plan is rebuilt with it as
                    // its extra filter, so the rows fetched below are already restricted by it.
                    QueryObject inSubqueryFilter = TakeInSubqueryFilters(owner, executionOptions, selectStatement, fields);

                    if (inSubqueryFilter != null)
                    {
                        plan =
                            new QueryPlan(owner,
                                executionOptions,
                                sqlExecutionStep,
                                queryTree,
                                queryState.Manager,
                                queryState.Parameters,
                                inSubqueryFilter,
                                null,
                                null);
                    }

                    // No enclosing row, PSQL variables or trigger rows are supplied. This is only
                    // reached for memoizable subqueries, which depend on none of them.
                    var rows =
                        EvaluateSelectStatementYieldingRows(owner,
                            executionOptions,
                            sqlExecutionStep,
                            queryState,
                            queryTree,
                            plan,
                            fields,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null);

                    // The materialized rows are wrapped with the planned column definitions, so
                    // the constant carries both its schema and its data.
                    var resultSet =
                        new ResultSet(owner,
                            executionOptions,
                            queryState.Manager,
                            "itgensql722",
                            QueryTreeType.Select,
                            fields.ToDatabaseColumnDefinitionCollection(owner, executionOptions),
                            rows);

                    result =
                        new ExpressionAndFilter(owner,
                            executionOptions,
                            Expression.Constant(resultSet),
                            resultSet,
                            true,
                            true);
                }
            }
            else
            {
                // The deferred path emits a method call that runs when the compiled expression
                // executes, not while translating.
                DraritixTrace.WriteLine(owner, executionOptions, "Select can be costly, so retrieve the value list later.", "itgenttn344", LoggingLevel.Debug);

                if (returnScalarWhenPossible)
                {
                    Expression evaluation;

                    // Non-memoizable subqueries are evaluated on every execution of the
                    // expression. The runtime query state, current row, PSQL variable row and
                    // trigger rows are passed through, so correlated references resolve against
                    // the row being processed.
                    if (!isMemoizable)
                    {
                        evaluation =
                            Expression.Call(evaluateInnerSelectStatementScalarMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                Expression.Constant(queryState),
                                Expression.Constant(queryTree),
                                Expression.Constant(null, typeof(QueryPlan)),
                                Expression.Constant(fields),
                                QueryStateParameterExpression,
                                RowParameterExpression,
                                ExpressionParameters.PSqlVariableRow,
                                ExpressionParameters.OldNewTriggerFields,
                                ExpressionParameters.OldTriggerRow,
                                ExpressionParameters.NewTriggerRow,
                                ExpressionParameters.SourceTriggerFields,
                                ExpressionParameters.SourceTriggerRow);
                    }
                    else
                    {
                        // Each memoizable subquery gets its own id from the query state, so memo
                        // entries of different subqueries in the same statement stay apart.
                        int memoId = queryState.NextNonCorrelatedSubqueryMemoId();

                        // Inside a loop, the id is added to the top reset frame of the scope.
                        if (insideLoop && pSqlScope != null)
                        {
                            pSqlScope.LoopMemoResetFrames.Peek().Add(memoId);
                        }

                        // The computation re-plans from the parse node with the owner, options and
                        // step supplied at call time, instead of reusing the translation-time tree
                        // and plan.
                        Func<GlobalState, ExecutionOptions, SqlExecutionStep, object> compute =
                            (freshOwner, freshExecutionOptions, freshSqlExecutionStep) =>
                            {
                                var freshQueryTree =
                                    QueryTree.CreateFrom(freshOwner, freshExecutionOptions, freshSqlExecutionStep, queryState.Manager, selectStatement, queryState.ExecutionEnvironment, queryState.QueryPlanState, queryState.SymbolTable);

                                var freshPlan =
                                    new QueryPlan(freshOwner,
                                        freshExecutionOptions,
                                        freshSqlExecutionStep,
                                        freshQueryTree,
                                        queryState.Manager,
                                        queryState.Parameters,
                                        null,
                                        null,
                                        null);

                                var freshFields = freshPlan.GetFields(freshOwner, freshExecutionOptions, freshSqlExecutionStep);

                                return
                                    EvaluateInnerSelectStatementScalar(freshOwner,
                                        freshExecutionOptions,
                                        freshSqlExecutionStep,
                                        queryState,
                                        freshQueryTree,
                                        freshPlan,
                                        freshFields);
                            };

                        // The runtime query state parameter is passed, so the memo lives in the
                        // per-execution state. The compute delegate is embedded as a constant.
                        evaluation =
                            Expression.Call(getOrAddNonCorrelatedSubqueryMemoMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                QueryStateParameterExpression,
                                Expression.Constant(memoId),
                                Expression.Constant(compute));
                    }

                    // The deferred value has no constant known at translation time, so the value
                    // argument is null and the call result is coerced to the column type.
                    result =
                        new ExpressionAndFilter(owner,
                            executionOptions,
                            Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, evaluation, resultType),
                            null,
                            true,
                            false);
                }
                else
                {
                    // The deferred result-set form calls the result-set evaluator with the same
                    // runtime row and trigger parameters as the non-memoized scalar call. It is
                    // never memoized, whatever the cost decision.
                    result =
                        new ExpressionAndFilter(owner,
                            executionOptions,
                            Expression.Call(evaluateSelectStatementResultSetMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                Expression.Constant(queryState),
                                Expression.Constant(queryTree),
                                Expression.Constant(null, typeof(QueryPlan)),
                                Expression.Constant(fields),
                                QueryStateParameterExpression,
                                RowParameterExpression,
                                ExpressionParameters.PSqlVariableRow,
                                ExpressionParameters.OldNewTriggerFields,
                                ExpressionParameters.OldTriggerRow,
                                ExpressionParameters.NewTriggerRow,
                                ExpressionParameters.SourceTriggerFields,
                                ExpressionParameters.SourceTriggerRow),
                            null,
                            true,
                            false);
                }
            }

            // Debug information is attached to whichever of the four results was built, before
            // returning.
            AddDebugInfo(owner,
                executionOptions,
                sqlExecutionStep,
                selectStatement,
                result);

            return result;
        }

        /// <summary>
        /// Forces execution of an inner select statement and returns its single value, or a result set when it has multiple columns.
        /// Stand-alone, so it is safe to call from generated expression trees.
        /// </summary>
        public static object EvaluateInnerSelectStatementScalar(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            QueryState queryState,
            QueryTree queryTree,
            QueryPlan plan,
            SqlColumnDefinitionCollection fields,
            IQueryStatePerExecution queryStatePerExecution = null,
            ISparseArray enclosingRow = null,
            ISparseArray pSqlVariableRow = null,
            SqlColumnDefinitionCollection oldNewTriggerFields = null,
            ISparseArray oldTriggerRow = null,
            ISparseArray newTriggerRow = null,
            SqlColumnDefinitionCollection sourceTriggerFields = null,
            ISparseArray sourceTriggerRow = null)
        {
            // All rows are materialized with ToList before counting, so a subquery returning many
            // rows is fully read before the row-count check fails.
            var rows =
                FetchSubquery(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState,
                    queryTree,
                    plan,
                    queryStatePerExecution,
                    enclosingRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow)
                    .ToList();

            // For a single column, 0 rows yield null and 1 row yields its first cell. With 2 or
            // more rows, evaluation fails with itgenttn154. For example, a subquery returning rows
            // (5) and (7) fails; one returning only (5) yields 5.
            if (fields.Count == 1)
            {
                // The construct (select x from ...)

                if (rows.Count > 1)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenttn154",
                        ((ITranslator)Helpers.Translations).
                            GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn154_user_message"),
                        null);
                }

                // The first cell of the only row. With no rows, the scalar is null, like a SQL
                // scalar subquery with no match.
                return
                    rows.Count == 1
                        ? rows[0][0]
                        : null;
            }

            // The construct (select x, y from ...) pretending to be a scalar

            return
                new ResultSet(owner,
                    executionOptions,
                    queryState.Manager,
                    "itgensql723",
                    QueryTreeType.Select,
                    fields.ToDatabaseColumnDefinitionCollection(owner, executionOptions),
                    rows);
        }

        /// <summary>
        /// Same semantics as <see cref="T:Draritix.Data.IQueryStatePerExecution.GetOrAddNonCorrelatedSubqueryMemo"/>.
        /// When <paramref name="queryStatePerExecution"/> is null, runs <paramref name="compute"/> without memoization.
        /// </summary>
        public static object GetOrAddNonCorrelatedSubqueryMemo(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            int memoId,
            Func<GlobalState, ExecutionOptions, SqlExecutionStep, object> compute)
        {
            // Without per-execution state there is nowhere to store a memo, so compute runs on
            // every call.
            if (queryStatePerExecution == null)
            {
                return compute(owner, executionOptions, sqlExecutionStep);
            }

            // The per-execution state decides whether to reuse a stored value for memoId or to
            // call the factory.
            return queryStatePerExecution.GetOrAddNonCorrelatedSubqueryMemo(
                owner,
                executionOptions,
                memoId,
                () =>
                {
                    // The computation runs inside a time scope set to the fixed UTC now of the
                    // execution, so the memoized value is computed under the same time value as
                    // the rest of the execution.
                    using (new QueryExecutionTimeScope(
                        queryStatePerExecution.GetFixedUtcNowDateTime(owner, executionOptions)))
                    {
                        return compute(owner, executionOptions, sqlExecutionStep);
                    }
                });
        }

        /// <summary>
        /// Forwards to <see cref="T:Draritix.Data.IQueryStatePerExecution.InvalidateNonCorrelatedSubqueryMemo"/> when <paramref name="queryStatePerExecution"/> is non-null.
        /// </summary>
        public static void InvalidateNonCorrelatedSubqueryMemo(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            int memoId)
        {
            // With no per-execution state there is no memo to drop, and the call does nothing.
            queryStatePerExecution?.InvalidateNonCorrelatedSubqueryMemo(owner, executionOptions, memoId);
        }

        #endregion // selectStatement

        #region arrayExpression

        /// <summary>
        /// Visits each element expression first. The array's shape then depends on whether every
        /// element turned out to be a constant expression.
        /// </summary>
        public override ExpressionAndFilter VisitArrayExpression([NotNull] DraritixSQL.ArrayExpressionContext context)
        {
            var owner = queryState.Owner;
            var executionOptions = queryState.ExecutionOptions;
            var sqlExecutionStep = queryState.ExecutionEnvironment.SqlExecutionStep;

            // Element visits happen in source order. The resulting array keeps that order for the
            // values and the used-fields list alike.
            ExpressionAndFilter[] exprs =
                context.expression()
                    .Select(ec => VisitExpression(ec))
                    .ToArray();

            ExpressionAndFilter result;

            // An empty ARRAY[] becomes a null object[] constant with the null flag set, not an
            // empty array.
            if (exprs.Length == 0)
            {
                // ARRAY[] → null object[]
                result =
                    new ExpressionAndFilter(
                        owner,
                        executionOptions,
                        Expression.Constant(null, typeof(object[])),
                        null,
                        false,
                        false,
                        true);
            }
            else if (exprs.All(e => e.Expression is ConstantExpression))
            {
                // Fully literal array — produce a single constant.
                object[] values =
                    exprs
                        .Select(e => e.Expression)
                        .Cast<ConstantExpression>()
                        .Select(e => e.Value)
                        .ToArray();

                // When every element is a constant, the values are gathered into one object[]
                // constant, for example ARRAY[1, 'a'] gives object[] {1, "a"}. The fields used by
                // the elements are still merged, so dependency tracking sees them.
                result =
                    new ExpressionAndFilter(
                        owner,
                        executionOptions,
                        Expression.Constant(values, typeof(object[])),
                        values,
                        false,
                        false,
                        false,
                        null,
                        null,
                        ConcatUsedFields(
                            owner,
                            executionOptions,
                            exprs.Select(e => e.FieldsUsed).ToArray()));
            }
            else
            {
                // At least one element is non-constant: generate a NewArrayInit expression.
                Expression[] bookmarkExprs = new Expression[exprs.Length];

                // With at least one non-constant element, each element is converted to object so
                // NewArrayInit can build an object[] at run time. For example, ARRAY[1, col]
                // becomes new object[] { (object)1, (object)col }.
                for (int i = 0; i < exprs.Length; i++)
                {
                    ExpressionAndFilter e = exprs[i];
                    bookmarkExprs[i] =
                        Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, e.Expression);
                }

                NewArrayExpression arrayExpr =
                    Expression.NewArrayInit(typeof(object), bookmarkExprs);

                result =
                    new ExpressionAndFilter(
                        owner,
                        executionOptions,
                        arrayExpr,
                        null,
                        false,
                        false,
                        false,
                        null,
                        null,
                        ConcatUsedFields(
                            owner,
                            executionOptions,
                            exprs.Select(e => e.FieldsUsed).ToArray()));
            }

            // Every branch ends here. Only the two non-empty branches carry merged field usage.
            return
                result;
        }

        #endregion // arrayExpression

        /// <summary>
        /// Dispatches on the runtime type of the first child of the constant node to the matching
        /// literal visitor. The order is string, numeric, null, boolean, interval, datetime. Any
        /// other node type raises itgenttn001 with the CLR type name in the message.
        /// </summary>
        private ExpressionAndFilter
            ParseConstantExpression(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                DraritixSQL.ConstantExpressionContext context)
        {
            IParseTree child0 = context.GetChild(0);

            ExpressionAndFilter result;

            {
                DraritixSQL.StringLiteralContext stringLiteralContext =
                    child0 as DraritixSQL.StringLiteralContext;

                if (stringLiteralContext != null)
                {
                    result = VisitStringLiteral(stringLiteralContext);
                }
                else
                {
                    DraritixSQL.NumericConstantContext numericConstantContext =
                        child0 as DraritixSQL.NumericConstantContext;

                    if (numericConstantContext != null)
                    {
                        result = VisitNumericConstant(numericConstantContext);
                    }
                    else
                    {
                        DraritixSQL.NullContext nullContext =
                            child0 as DraritixSQL.NullContext;

                        if (nullContext != null)
                        {
                            result = VisitNull(nullContext);
                        }
                        else
                        {
                            DraritixSQL.BooleanConstantContext booleanConstantContext =
                                child0 as DraritixSQL.BooleanConstantContext;

                            if (booleanConstantContext != null)
                            {
                                result = VisitBooleanConstant(booleanConstantContext);
                            }
                            else
                            {
                                DraritixSQL.IntervalConstantContext intervalContext =
                                    child0 as DraritixSQL.IntervalConstantContext;

                                if (intervalContext != null)
                                {
                                    result = VisitIntervalConstant(intervalContext);
                                }
                                else
                                {
                                    DraritixSQL.DatetimeLiteralContext datetimeLiteralContext =
                                        child0 as DraritixSQL.DatetimeLiteralContext;

                                    if (datetimeLiteralContext != null)
                                    {
                                        result = VisitDatetimeLiteral(datetimeLiteralContext);
                                    }
                                    else
                                    {
                                        throw
                                            new DraritixSystemException(owner,
                                                executionOptions,
                                                "itgenttn001",
                                                "Unsupported constant type found: '" + child0.GetType().FullName +
                                                "'.");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Debug info is attached to the result of whichever literal visitor was chosen.
            AddDebugInfo(owner,
                executionOptions,
                sqlExecutionStep,
                context,
                result);

            return result;
        }

        #region stringConstant

        /// <summary>
        /// Turns a string constant node into a typed string constant.
        /// </summary>
        public override ExpressionAndFilter VisitStringConstant(DraritixSQL.StringConstantContext context)
        {
            var owner = queryState.Owner;
            var executionOptions = queryState.ExecutionOptions;
            var sqlExecutionStep = queryState.ExecutionEnvironment.SqlExecutionStep;

            // The node itself is converted to its string value.
            var value = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, context);

            // The constant is typed as string, so even a null value keeps the string type. The
            // last argument is true for null and for empty strings alike.
            ExpressionAndFilter result = new ExpressionAndFilter(owner,
                executionOptions,
                Expression.Constant(value, typeof(string)),
                value,
                false,
                true,
                string.IsNullOrEmpty(value));

            AddDebugInfo(owner,
                executionOptions,
                sqlExecutionStep,
                context,
                result);

            return result;
        }

        #endregion // stringConstant

        #region intervalConstant

        /// <summary>
        /// Interval literals become a decimal number of days. The milliseconds are divided by
        /// MILLISECONDS_PER_DAY, with the cast to decimal before the division so fractions survive.
        /// For example, '1 day' gives 1 and '2 days' gives 2.
        /// </summary>
        public override ExpressionAndFilter VisitIntervalConstant([NotNull] DraritixSQL.IntervalConstantContext context)
        {
            var owner = queryState.Owner;
            var executionOptions = queryState.ExecutionOptions;
            var sqlExecutionStep = queryState.ExecutionEnvironment.SqlExecutionStep;

            decimal value =
                (decimal)VisitIntervalInMilliseconds(owner, executionOptions, sqlExecutionStep, queryState.Manager, context) / MILLISECONDS_PER_DAY;

            ExpressionAndFilter result =
                new ExpressionAndFilter(owner,
                    executionOptions,
                    Expression.Constant(value),
                    value,
                    false,
                    true,
                    false);

            AddDebugInfo(owner,
                executionOptions,
                sqlExecutionStep,
                context,
                result);

            return result;
        }

        /// <summary>
        /// Gets the number of milliseconds represented by the specified interval.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="manager"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static long VisitIntervalInMilliseconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, DraritixSQL.IntervalConstantContext context)
        {
            // Text of the interval's value token. The checks below require it to be "<integer>
            // <unit>".
            var s =
                Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, context.value);

            // A missing or empty interval text fails with itgenttn155 before any splitting.
            if (string.IsNullOrEmpty(s))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn155",
                    ((ITranslator)Helpers.Translations).
                        GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn155_user_message"),
                    null);
            }

            // Empty entries are dropped, so repeated separators do not produce extra parts. With a
            // space separator, '5   minutes' splits into "5" and "minutes", while '5' alone or '1
            // hour 30 minutes' fails the count check.
            var parts =
                s.Split(intervalSpaceSeparator, StringSplitOptions.RemoveEmptyEntries);

            if (parts.Length != 2)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn156",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).
                        GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn156_user_message_par1"),
                        s),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn156_hint"),
                    null);
            }

            // The amount must be a whole number in int range. A sign is accepted by int.TryParse,
            // so '-3 days' parses, but '1.5 hours' fails with itgenttn157.
            if (!int.TryParse(parts[0], out var amount))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn157",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).
                        GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn157_user_message_par1"),
                        parts[0]));
            }

            // The unit is lowercased, so 'Hours' and 'HOURS' match the table keys.
            var unit = parts[1]?.ToLower();

            if (string.IsNullOrEmpty(unit))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn158",
                    ((ITranslator)Helpers.Translations).
                        GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn158_user_message"),
                    null);
            }

            // Both singular and plural forms map to the same factor. A week is 7 days and a year a
            // fixed 365 days (31536000000 ms). There is no month unit.
            var unitInMilliseconds =
                new Dictionary<string, long>
                {
                    { "millisecond", 1 },
                    { "milliseconds", 1 },
                    { "second", 1000 },
                    { "seconds", 1000 },
                    { "minute", 60000 },
                    { "minutes", 60000 },
                    { "hour", 3600000 },
                    { "hours", 3600000 },
                    { "day", MILLISECONDS_PER_DAY },
                    { "days", MILLISECONDS_PER_DAY },
                    { "week", 604800000 },
                    { "weeks", 604800000 },
                    { "year", 31536000000L },
                    { "years", 31536000000L }
                };

            // An unknown unit fails with itgenttn159. The message lists every accepted unit name
            // from the table.
            if (!unitInMilliseconds.TryGetValue(unit, out var multiplier))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn159",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).
                        GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn159_user_message_par2"),
                        unit,
                        StringifyFormat.JoinNull(", ", unitInMilliseconds.Keys)));
            }

            // The int amount is widened to long before multiplying. For example, '5 minutes' gives
            // 60000 * 5 = 300000 milliseconds.
            return multiplier * amount;
        }

        #endregion // intervalConstant
    }
}
