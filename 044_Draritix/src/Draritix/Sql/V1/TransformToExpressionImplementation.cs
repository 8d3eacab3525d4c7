/*
 * Turns parts of the DraritixSQL parse tree into LINQ expression trees wrapped in
 * ExpressionAndFilter, and supplies the static helpers those expressions call when they run. A
 * source or path argument becomes either file contents read during transformation, when the path
 * is a literal, or a call that reads the file when the compiled expression runs. Adjacent literal
 * operands of a concatenation are folded into single string constants. For a subquery,
 * VisitSelectStatementForExists picks one of three paths: evaluate it once now, memoize it per
 * PSQL loop run, or evaluate it for each enclosing row. The per-row path reaches
 * EvaluateSelectStatementYieldingRows, which goes through FetchSubquery and
 * CreateSubqueryPlanIfMissing and wraps rows in a per-row cancellation check, and Exists reports
 * whether such a sequence has a row.
 */
namespace Draritix.Sql.V1;

#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

#endregion Imports

internal partial class TransformToExpression: DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    public ExpressionAndFilter ParsePassingSourceOrPathExpression(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.PassingSourceOrPathExpressionContext context,
        bool mayReturnFileReference,
        bool asText )
    {
        // The contents are transformed first, whatever syntax was used, and both branches below
        // inspect the resulting expression's type. A null result makes every type check fail, so
        // it ends in one of the two exceptions rather than in a null dereference.
        var expressionAndFilter = VisitExpression(context.contents);
            
        ExpressionAndFilter result;

        // With the FILE keyword the contents are a path, and the result is the file's reference,
        // its text or its bytes, in that order of precedence. mayReturnFileReference wins over
        // asText, and binary is the fallback.
        if (context.FILE() != null)
        {
            // FILE '...path...' syntax.
            //
            var constantExpression = expressionAndFilter?.Expression as ConstantExpression;

            // A literal path is resolved now, during transformation, so the file is read once and
            // its value embedded as a constant. A computed path instead becomes a call that runs
            // each time the compiled expression is evaluated.
            if (constantExpression != null)
            {
                // Literal path -> optimize.
                //
                string pathToFile = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                if (mayReturnFileReference)
                {
                    var fileReference = ReturnPathAsFileReference(owner, executionOptions, sqlExecutionStep, queryState.Manager, pathToFile);

                    // The value slot carries the same object as the constant, the field flag is
                    // false because a literal path depends on no row, and the last flag is set
                    // when no reference was produced.
                    result =
                        new ExpressionAndFilter(
                            owner,
                            executionOptions,
                            Expression.Constant(fileReference),
                            fileReference,
                            false,
                            true,
                            fileReference == null);
                }
                else if (asText)
                {
                    var contents = ReadFileAsText(owner, executionOptions, sqlExecutionStep, queryState.Manager, pathToFile);

                    // Same shape as the file reference case; the last flag is set when reading the
                    // text produced null.
                    result =
                        new ExpressionAndFilter(
                            owner,
                            executionOptions,
                            Expression.Constant(contents),
                            contents,
                            false,
                            true,
                            contents == null);
                }
                else
                {
                    var contents = ReadFileAsBinary(owner, executionOptions, sqlExecutionStep, queryState.Manager, pathToFile);

                    // Same shape again for the bytes; a null read sets the last flag.
                    result =
                        new ExpressionAndFilter(
                            owner,
                            executionOptions,
                            Expression.Constant(contents),
                            contents,
                            false,
                            true,
                            contents == null);
                }
            }
            else
            {
                // A path computed from other values, such as a field, must be typed string, since
                // its value is only known when the compiled expression runs and is passed straight
                // to the file helper.
                if (expressionAndFilter?.Expression?.Type != typeof(string))
                {
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenttn280",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn280_user_message"));
                }

                if (mayReturnFileReference)
                {
                    // Builds a call to the runtime file helper, passing the expression parameters
                    // so that the owner, options and step in effect at run time are used, while
                    // the manager is captured as a constant from this transformation. UsesField
                    // and FieldsUsed of the path expression carry over, so a path taken from a
                    // field still marks the result as field-dependent.
                    result =
                        new ExpressionAndFilter(
                            owner,
                            executionOptions,
                            Expression.Call(
                                returnPathAsFileReferenceMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
	                            Expression.Constant(this.queryState.Manager),
	                            expressionAndFilter.Expression // Path to the file is an expression, this will be resolved at run-time.
                            ),
                            null,
                            expressionAndFilter.UsesField,
                            true,
                            false,
                            fieldsUsed:expressionAndFilter.FieldsUsed);
                }
                else if (asText)
                {
                    // Same call shape as the file reference case, reading the file as text when
                    // the expression runs.
                    result =
                        new ExpressionAndFilter(
                            owner,
                            executionOptions,
                            Expression.Call(
                                readFileAsTextMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
	                            Expression.Constant(this.queryState.Manager),
	                            expressionAndFilter.Expression // Path to the file is an expression, this will be resolved at run-time.
                            ),
                            null,
                            expressionAndFilter.UsesField,
                            true,
                            false,
                            fieldsUsed:expressionAndFilter.FieldsUsed);
                }
                else
                {
                    // Same call shape, reading the file as bytes when the expression runs.
                    result =
                        new ExpressionAndFilter(
                            owner,
                            executionOptions,
                            Expression.Call(
                                readFileAsBinaryMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                Expression.Constant(this.queryState.Manager),
                                expressionAndFilter.Expression // Path to the file is an expression, this will be resolved at run-time.
                            ),
                            null,
                            expressionAndFilter.UsesField,
                            true,
                            false,
                            fieldsUsed:expressionAndFilter.FieldsUsed);
                }
            }
        }
        else
        {
            // Without FILE the contents are the data itself and must already be binary, text or
            // the NULL type. Any other type, for example a number, is refused with a hint, and an
            // accepted expression is returned unchanged.
            if (expressionAndFilter?.Expression?.Type != typeof(byte[]) &&
                expressionAndFilter?.Expression?.Type != typeof(string) &&
                expressionAndFilter?.Expression?.Type != typeof(NullDataType))
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgenttn281",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn281_user_message"),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn281_hint"));
            }

            result = expressionAndFilter;
        }

        // Debug information is attached to the parse context for each of the three outcomes before
        // returning.
        AddDebugInfo( owner, executionOptions, sqlExecutionStep, context, result, "ParsePassingSourceOrPathExpression" );

        return result;
    }

    /// <summary>
    /// Splits a list of operands into a sequence where each run of compile-time literal pieces is
    /// merged into one string constant and every other operand is visited normally, keeping the
    /// original order. For operands 'a', 'b', x, 'c' it yields the constant "ab", then Visit(x),
    /// then the constant "c". Being an iterator, nothing runs and no exception is thrown until the
    /// caller enumerates the result.
    /// </summary>
    private IEnumerable<ExpressionAndFilter> AggregateConcat(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.ExpressionContext[] allArithmeticExpressions)
    {
        // The initial capacity assumes 64 characters per operand; the buffer grows if the literals
        // are longer.
        var sb = new StringBuilder(allArithmeticExpressions.Length * 64);

        foreach (var arithmeticExpression in allArithmeticExpressions)
        {
            // String literal chains are checked before other constants and are converted through
            // Coerce rather than appended as raw token text.
            if (TryGetStringLiteralChain(arithmeticExpression, out var stringLiteralCharChain))
            {
                var asString = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, stringLiteralCharChain);

                sb.Append(asString);
            }
            else if (arithmeticExpression.constantExpression() != null)
            {
                var constantExpression = arithmeticExpression.constantExpression();

                if (constantExpression.numericConstant() != null)
                {
                    // A numeric constant that coerces to null adds nothing to the buffer, so it
                    // disappears from the concatenation instead of breaking the run of literals.
                    decimal? numericConstant = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, constantExpression.numericConstant());

                    if (numericConstant != null)
                    {
                        var asString = DataBasicUtility.ConvertToString(owner, executionOptions, numericConstant);
                        sb.Append(asString);
                    }
                }
                else if (constantExpression.booleanConstant() != null)
                {
                    // The coerced boolean is appended using StringBuilder.Append's own formatting
                    // of that value.
                    var constantExpressionBoolean = Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, constantExpression.booleanConstant());

                    sb.Append(constantExpressionBoolean);
                }
                else if (constantExpression.@null() == null)
                {
                    // Reached only for a constant that is neither numeric, boolean nor NULL. A
                    // NULL constant falls through this chain and, like a null numeric, contributes
                    // nothing to the buffer.
                    throw new DraritixSystemException(owner, executionOptions, "itgenttn354", "Not available.");
                }
            }
            else
            {
                // Before a non-literal operand, pending literal text is flushed as its own
                // constant so the order is kept. Nothing is emitted when the buffer is empty, for
                // example when two non-literal operands are adjacent.
                if (sb.Length > 0)
                {
                    // The text is copied out before clearing, because the same buffer collects the
                    // next run of literals.
                    string copyOfString = sb.ToString();
                    sb.Clear();

                    yield return
                        new ExpressionAndFilter(
                            owner,
                            executionOptions,
                            Expression.Constant(copyOfString, typeof(string)),
                            copyOfString,
                            false,
                            true,
                            string.IsNullOrEmpty(copyOfString));
                }

                // The non-literal operand goes through the normal visitor, so it may depend on
                // fields and is evaluated when the expression runs.
                yield return Visit(arithmeticExpression);
            }
        }

        // Trailing literal text after the last non-literal operand is flushed here; when every
        // operand is a literal, the whole list collapses into this single constant.
        if (sb.Length > 0)
        {
            var stringValue = sb.ToString();
            yield return
                new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    Expression.Constant(stringValue, typeof(string)),
                    stringValue,
                    false,
                    true,
                    string.IsNullOrEmpty(stringValue));
        }
    }

    /// <summary>
    /// Returns whether a result set or the sub query has a row.
    /// </summary>
    /// <param name="owner">Operational context.</param>
    /// <param name="executionOptions">Requested options to execute an operation.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="data">Data to check existence for.</param>
    /// <returns></returns>
    public static bool Exists(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IEnumerable<ISparseArray> data)
    {
        // Any stops after the first row, so at most one row of the subquery is pulled, whatever
        // its size.
        var result = data.Any();

        // The sequence itself is disposed when it supports it, after the check; Any already
        // disposes the enumerator it opened.
        if (data is IDisposable disposable)
        {
            disposable.Dispose();
        }

        return result;
    }

    /// <summary>
    /// Returns the value in a sparse array.
    /// </summary>
    /// <param name="owner">Operational context.</param>
    /// <param name="executionOptions">Requested options to execute an operation.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="manager"></param>
    /// <param name="row">Row to retrieve the value for.</param>
    /// <param name="index">Field index to retrieve the value for.</param>
    /// <returns></returns>
    public static object? GetFieldValueInSparseArrayFromIndex(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ISparseArray row,
        int index)
    {
        // A null row is reported as a query error rather than read as a null value. The index is
        // not checked here, so its valid range is whatever the row's indexer enforces.
        if (row == null)
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenttn282",
                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn282_user_message"));
        }

        var result = row[index];

        return result;
    }

    /// <summary>
    /// Returns the value in the enclosing row.
    ///
    /// Returns null if the enclosing row is empty.
    /// </summary>
    /// <param name="owner">Operational context.</param>
    /// <param name="executionOptions">Requested options to execute an operation.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="queryStatePerExecution"></param>
    /// <param name="manager"></param>
    /// <param name="depth">Suquery depth (&gt;= 1), where the caller shuts know about the enclosing row at that depth.</param>
    /// <param name="index">Field index to retrieve the value for from the enclosing row.</param>
    /// <returns></returns>
    public static object? GetFieldValueInEnclosingRow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        IQueryStatePerExecution? queryStatePerExecution,
        int depth,
        int index)
    {
        // A missing per-execution state and a missing correlation row at this depth both give
        // null, which the caller receives as the field value.
        var enclosingRow = queryStatePerExecution?.GetCorrelationRow(owner, executionOptions, depth);

        if (enclosingRow == null)
        {
            return null;
        }

        return enclosingRow[index];
    }

    /// <summary>
    /// Determines whether an inner select statement is lexically correlated with the enclosing query being transformed.
    /// </summary>
    private bool IsCorrelatedWithEnclosingQuery(
        GlobalState owner,
        ExecutionOptions executionOptions,
	    SqlExecutionStep? sqlExecutionStep,
        DraritixSQL.SelectStatementContext selectStatement)
    {
        // Without a symbol table there are no outer aliases to refer to, so the subquery counts as
        // not correlated.
        var enclosingSymbolTable = this.queryState.SymbolTable;

        if (enclosingSymbolTable == null)
        {
            return false;
        }

        // The aliases visible through the enclosing symbol table's scope chain are handed to the
        // correlation check together with the inner statement.
        var enclosingAliases = enclosingSymbolTable.GetAliasesInScopeChain(owner, executionOptions);

        return CorrelatedSubqueryRewrite.IsCorrelated(owner, executionOptions, sqlExecutionStep, selectStatement, enclosingAliases);
    }

    /// <summary>
    /// True when the tree references PSQL state and must therefore use the scalar/scope path.
    /// </summary>
    private bool IsReadingPSqlState(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IParseTree tree)
    {
        // Outside PSQL mode nothing can read PSQL state, so the tree walk is skipped and the
        // answer is false.
        if (queryState.ExecutionEnvironment?.Mode != QueryMode.PSQL)
        {
            return false;
        }

        // A trigger record variable anywhere in the tree is enough to answer true.
        if (tree is DraritixSQL.TriggerRecordVariableExpressionContext)
        {
            return true;
        }

        // A field identifier is matched by its upper-cased qualifier and name against the PSQL
        // variables. Its children are not walked further, and an empty field name never matches.
        if (tree is DraritixSQL.FieldIdentifierContext field)
        {
            var qualifier = GetNameFromIdentifier(
                owner, executionOptions, sqlExecutionStep, GetQualifierOfFieldIdentifier(field), toUpper: true);

            var fieldName = GetNameFromIdentifier(
                owner, executionOptions, sqlExecutionStep, field.field, toUpper: true);

            return !string.IsNullOrEmpty(fieldName) &&
                this.queryState.IsPSqlVariable(owner, executionOptions, sqlExecutionStep, qualifier, fieldName);
        }

        // Other nodes are searched depth first, stopping at the first child that reads PSQL state.
        for (var i = 0; i < tree.ChildCount; i++)
        {
            if (IsReadingPSqlState(owner, executionOptions, sqlExecutionStep, tree.GetChild(i)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Transform a subquery into a select statement.
    /// </summary>
    /// <param name="owner">Operational context.</param>
    /// <param name="executionOptions">Requested options to execute an operation.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="selectStatement">Select statement to transform.</param>
    private ExpressionAndFilter VisitSelectStatementForExists(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DraritixSQL.SelectStatementContext selectStatement )
    {
        // The tree and plan are built now in every branch. Fields from this plan are used by the
        // eager and per-row paths, while the memo factory builds its own tree, plan and fields.
        var queryTree = QueryTree.CreateFrom(
            owner,
            executionOptions,
            sqlExecutionStep,
            this.queryState.Manager,
            selectStatement,
            this.queryState.ExecutionEnvironment,
            this.queryState.QueryPlanState,
            this.queryState.SymbolTable);

        var plan = new QueryPlan(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryTree,
            this.queryState.Manager,
            this.queryState.Parameters,
            null,
            null,
            null);

        var fields = plan.GetFields(owner, executionOptions, sqlExecutionStep);

        // Hints come from the unique select part of the statement. Using any hint requires the
        // hints module to be licensed, and this is checked before any hint is converted.
        DraritixSQL.ExecutionHintsContext executionHints = selectStatement.uniqueSelectStatement().executionHints();

        var hints = new ExecutionHints();

        if (executionHints != null)
        {
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlHints"))
            {
                throw
                    new DraritixLicenceException(
                        owner,
                        executionOptions,
                        "itgenttn268",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn268_user_message"));
            }

            // The first and last children of the hints node are skipped, and each child between
            // them becomes one hint; with four children, ih takes 1 and 2.
            for (int ih = 1; ih < executionHints.ChildCount - 1; ih++)
            {
                var executionHint = executionHints.GetChild(ih);

                hints.Add(ExpressionUtility.ConvertToExecutionHint(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, executionHint));
            }
        }

        // Among the collected hints, only a low_cost hint changes which path is chosen below.
        var isLowCost =
            hints.Any(
                eh =>
                    eh is LowCostExecutionHint);

        if (isLowCost)
        {
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    "The = (SELECT...) will be considered low_cost as enforced by the low_cost hint.",
                    "itgenttn345");
        }

        // Correlation is decided from the statement text before anything runs, and the HAVING
        // refusal check is applied to that result.
        var isCorrelated = IsCorrelatedWithEnclosingQuery(owner, executionOptions, sqlExecutionStep, selectStatement);

        RefuseCorrelatedSubqueryInHaving(owner, executionOptions, isCorrelated);

        PSqlScope? bodyEvaluationPSqlScope = this.queryState.ExecutionEnvironment?.PSqlScope;
        // The subquery counts as inside a PSQL loop body when the current PSQL scope has at least
        // one loop memo reset frame on its stack.
        var isInPSqlLoopBody =
            bodyEvaluationPSqlScope != null && bodyEvaluationPSqlScope.LoopMemoResetFrames.Count > 0;

        var isNonCataloged = false;
        // A subquery is non-correlated only if it refers to no enclosing alias and reads no PSQL
        // variable or trigger record.
        var isNonCorrelated =
            !isCorrelated &&
            !IsReadingPSqlState(owner, executionOptions, sqlExecutionStep, selectStatement);

        ExpressionAndFilter expressionAndFilter;

        // Non-correlated and either low_cost or outside a loop body: evaluate now. Non-correlated
        // inside a loop body without low_cost: memoize per run. Correlated or reading PSQL state:
        // evaluate at run time for each enclosing row. So a non-correlated subquery in a loop body
        // that carries low_cost is still evaluated here, once.
        if (isNonCorrelated && (isLowCost || !isInPSqlLoopBody))
        {
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    "Select has low cost, so retrieve the value list for use in optimizations.",
                    "itgenttn346");

            // No per-execution state is passed, so FetchSubquery uses the plan built above instead
            // of reopening one. The returned sequence is embedded as a constant, and its rows flow
            // when the consumer enumerates it.
            var result =
                EvaluateSelectStatementYieldingRows(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    this.queryState,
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

            expressionAndFilter =
                new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    Expression.Constant(result),
                    null,
                    usesField: true,
                    true);
        }
        else
        {
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    "Select can be costly, so retrieve the value list later.",
                    "itgenttn347");

            Expression expression;

            if (isNonCorrelated)
            {
                // PSQL loop body, non-low-cost, non-correlated: memoize the first fetch per run.
                //
                int corelationId = this.queryState.NextNonCorrelatedSubqueryMemoId();

                // Each memo gets a fresh id from the query state. Inside a loop body that id is
                // also recorded in the innermost reset frame at the top of the stack.
                if (isInPSqlLoopBody && bodyEvaluationPSqlScope != null)
                {
                    bodyEvaluationPSqlScope.LoopMemoResetFrames.Peek().Add(corelationId);
                }

                // The factory rebuilds the tree and plan with the owner, options and step it
                // receives at run time rather than those of this transformation. It materializes
                // the rows with ToList, so the memoized value can be enumerated more than once.
                Func<GlobalState, ExecutionOptions, SqlExecutionStep, object> memoFactory =
                    (freshOwner, freshExecutionOptions, freshSqlExecutionStep) =>
                    {
                        var freshQueryTree =
                            QueryTree.CreateFrom(
                                freshOwner,
                                freshExecutionOptions,
                                freshSqlExecutionStep,
                                this.queryState.Manager,
                                selectStatement,
                                this.queryState.ExecutionEnvironment,
                                this.queryState.QueryPlanState,
                                this.queryState.SymbolTable);

                        var freshPlan =
                            new QueryPlan(
                                freshOwner,
                                freshExecutionOptions,
                                freshSqlExecutionStep,
                                freshQueryTree,
                                this.queryState.Manager,
                                this.queryState.Parameters,
                                null,
                                null,
                                null);

                        var freshFields = freshPlan.GetFields(freshOwner, freshExecutionOptions, freshSqlExecutionStep);

                        return
                            EvaluateSelectStatementYieldingRows(
                                    freshOwner,
                                    freshExecutionOptions,
                                    freshSqlExecutionStep,
                                    this.queryState,
                                    freshQueryTree,
                                    freshPlan,
                                    freshFields,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null)
                                .ToList();
                    };

                // When the expression runs, the memo helper receives the id and the factory
                // together with the runtime query state parameter.
                expression =
                    Expression.Call(
                        getOrAddNonCorrelatedSubqueryMemoMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        QueryStateParameterExpression,
                        Expression.Constant(corelationId),
                        Expression.Constant(memoFactory)
                    );
            }
            else
            {
                // For correlated or PSQL-reading subqueries the plan is passed as null, because
                // CreateSubqueryPlanIfMissing refuses a caller's plan when per-execution state is
                // present; with null, FetchSubquery can reopen a plan or build one. The current
                // row, the PSQL variable row and the trigger rows and fields are passed as
                // parameters, so each evaluation sees the values of its own enclosing row.
                expression =
                    Expression.Call(
                        evaluateSelectStatementYieldingRowsMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        Expression.Constant(this.queryState),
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
                        ExpressionParameters.SourceTriggerRow
                    );
            }

            // Both deferred calls are converted to IEnumerable<ISparseArray>, the sequence type
            // Exists takes; the memo factory itself is typed as returning object.
            expressionAndFilter =
                new ExpressionAndFilter(
                    owner,
                    executionOptions,
                    Coerce.Convert(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, expression, typeof(IEnumerable<ISparseArray>)),
                    null,
                    true,
                    isNonCataloged);
        }

        AddDebugInfo( owner, executionOptions, sqlExecutionStep, selectStatement, expressionAndFilter, "VisitSelectStatementForExists" );

        return expressionAndFilter;
    }

    /// <summary>
    /// Evaluate a sub query and return the result set.
    /// </summary>
    /// <param name="owner">Operational context.</param>
    /// <param name="executionOptions">Requested options to execute an operation.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="queryState">Global query state.</param>
    /// <param name="queryTree"></param>
    /// <param name="plan">Query plan to use or null if this plan should be created.</param>
    /// <param name="fields">List of fields returned from the subquery execution.</param>
    /// <param name="queryStatePerExecution">Query state for this specific execution.</param>
    /// <param name="enclosingRow">The enclosing row to the subquery at the time of evaluation for obtaining a correlation value.</param>
    /// <param name="pSqlVariableRow"></param>
    /// <param name="oldNewTriggerFields"></param>
    /// <param name="oldTriggerRow"></param>
    /// <param name="newTriggerRow"></param>
    /// <param name="sourceTriggerFields"></param>
    /// <param name="sourceTriggerRow"></param>
    /// <returns></returns>
    public static ResultSet EvaluateSelectStatementResultSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        QueryState queryState,
        QueryTree queryTree,
        QueryPlan? plan,
        SqlColumnDefinitionCollection fields,
        IQueryStatePerExecution? queryStatePerExecution,
        ISparseArray? enclosingRow,
        ISparseArray? pSqlVariableRow,
        SqlColumnDefinitionCollection? oldNewTriggerFields,
        ISparseArray? oldTriggerRow,
        ISparseArray? newTriggerRow,
        SqlColumnDefinitionCollection? sourceTriggerFields,
        ISparseArray? sourceTriggerRow)
    {
        // Tree and fields are required even when a plan is given, since the fields supply the
        // result set's column definitions.
        if (queryTree == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql673", "Query tree missing.");
        }

        if (fields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql674", "Fields missing.");
        }

        var rowsInSubquery =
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
                sourceTriggerRow);

        // Rows stay lazy: the ResultSet receives them through the per-row cancellation wrapper,
        // and the fields are converted to database column definitions.
        var result =
            new ResultSet(
                owner,
                executionOptions,
                queryState.Manager,
                "itgensql724",
                QueryTreeType.Subquery,
                fields.ToDatabaseColumnDefinitionCollection(owner, executionOptions),
                ThrowIfCancelledPerRow(executionOptions, rowsInSubquery),
                null);

        return result;
    }

    /// <summary>
    /// Evaluate a sub query and return the result in a stream.
    /// </summary>
    /// <param name="owner">Operational context.</param>
    /// <param name="executionOptions">Requested options to execute an operation.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="queryState">Global query state.</param>
    /// <param name="queryTree">Query tree for creating a query plan on demand.</param>
    /// <param name="plan">Query plan to use or null if this plan should be created.</param>
    /// <param name="fields">List of fields returned from the subquery execution.</param>
    /// <param name="queryStatePerExecution">Query state for this specific execution.</param>
    /// <param name="enclosingRow">The enclosing row to the subquery at the time of evaluation for obtaining a correlation value.</param>
    /// <param name="pSqlVariableRow"></param>
    /// <param name="oldNewTriggerFields"></param>
    /// <param name="oldTriggerRow"></param>
    /// <param name="newTriggerRow"></param>
    /// <param name="sourceTriggerFields"></param>
    /// <param name="sourceTriggerRow"></param>
    /// <returns></returns>
    public static IEnumerable<ISparseArray> EvaluateSelectStatementYieldingRows(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        QueryState queryState,
        QueryTree queryTree,
        QueryPlan? plan,
        SqlColumnDefinitionCollection fields,
        IQueryStatePerExecution? queryStatePerExecution,
        ISparseArray? enclosingRow,
        ISparseArray? pSqlVariableRow,
        SqlColumnDefinitionCollection? oldNewTriggerFields,
        ISparseArray? oldTriggerRow,
        ISparseArray? newTriggerRow,
        SqlColumnDefinitionCollection? sourceTriggerFields,
        ISparseArray? sourceTriggerRow)
    {
        // The method is not an iterator, so these checks and FetchSubquery, including any plan
        // creation there, run when it is called. Only the row enumeration is deferred, through
        // ThrowIfCancelledPerRow.
        if (queryTree == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql675", "Query tree missing.");
        }

        if (fields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql676", "Fields missing.");
        }

        var rowsInSubquery =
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
                sourceTriggerRow);

        return ThrowIfCancelledPerRow(executionOptions, rowsInSubquery);
    }

    /// <summary>
    /// Yields the rows of a subquery, either from a reopenable plan within an
    /// enclosing query or from the given or newly created plan.
    /// </summary>
    private static IEnumerable<ISparseArray> FetchSubquery(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        QueryState queryState,
        QueryTree queryTree,
        QueryPlan? plan,
        IQueryStatePerExecution? queryStatePerExecution,
        ISparseArray? enclosingRow,
        ISparseArray? pSqlVariableRow,
        SqlColumnDefinitionCollection? oldNewTriggerFields,
        ISparseArray? oldTriggerRow,
        ISparseArray? newTriggerRow,
        SqlColumnDefinitionCollection? sourceTriggerFields,
        ISparseArray? sourceTriggerRow)
    {
        // The reopenable path is used only when the caller brought no plan, a per-execution state
        // exists and reopening is not disabled. It receives the enclosing row and the PSQL and
        // trigger data directly.
        if (plan == null && queryStatePerExecution != null && !PlanReuseControl.DisableReopen)
        {
            return
                ReopenableSubqueryPlan.Fetch(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState,
                    queryTree,
                    queryStatePerExecution,
                    enclosingRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);
        }

        // Otherwise the enclosing row reaches the plan through CreateSubqueryPlanIfMissing, and
        // Fetch receives only the PSQL and trigger data.
        var sqlPlan =
            CreateSubqueryPlanIfMissing(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryState,
                queryTree,
                plan,
                queryStatePerExecution,
                enclosingRow);

        return
            sqlPlan.Fetch(
                owner,
                executionOptions,
                sqlExecutionStep,
                pSqlVariableRow,
                oldNewTriggerFields,
                oldTriggerRow,
                newTriggerRow,
                sourceTriggerFields,
                sourceTriggerRow);
    }

    /// <summary>
    /// Returns the brought query plan or builds a new plan, wrapping the
    /// enclosing row into a new query state for a correlated query.
    /// </summary>
    private static QueryPlan CreateSubqueryPlanIfMissing(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        QueryState queryState,
        QueryTree queryTree,
        QueryPlan? plan,
        IQueryStatePerExecution? queryStatePerExecution,
        ISparseArray? enclosingRow)
    {
        // A caller's plan is used as given, but only when no per-execution state is present; when
        // one is present the call fails.
        if (plan != null)
        {
            if (queryStatePerExecution != null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql816",
                    "A plan brought by the caller cannot be evaluated within a row of an enclosing query.");
            }

            return plan;
        }

        // Outside an enclosing query the new plan gets no per-execution state. Inside one, that
        // state and the enclosing row are combined into a state for the subquery.
        var effectiveQueryStatePerExecution =
            queryStatePerExecution == null
                ? null
                : CorrelatedQueryStatePerExecution.ForSubquery(
                    owner,
                    executionOptions,
                    queryState.Manager,
                    queryStatePerExecution,
                    enclosingRow);

        return new QueryPlan(owner, executionOptions, sqlExecutionStep, queryTree, queryState.Manager, queryState.Parameters, null, null, effectiveQueryStatePerExecution);
    }

    /// <summary>
    /// Yields data rows checking for cancellation of the general execution options for every row.
    /// </summary>
    /// <param name="executionOptions">Execution options with cancellation token and progress callback.</param>
    /// <param name="rows">Data to cancel depending on general execution options.</param>
    /// <returns>Rows lazily flowing from the parameter <paramref name="rows"/>, while checking for cancellation.</returns>
    private static IEnumerable<ISparseArray> ThrowIfCancelledPerRow(
        ExecutionOptions executionOptions,
        IEnumerable<ISparseArray> rows)
    {
        // The wrapper is lazy: the token is checked after the source produces each row and before
        // that row is handed out, so a cancellation stops the enumeration at the next row. An
        // empty input performs no check at all.
        foreach (var row in rows)
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            yield return row;
        }
    }
}
