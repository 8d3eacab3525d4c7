/*
 * Builds LINQ expression trees for procedural SQL statements, resolves package procedure calls and
 * turns GOTO and label statements into jumps. Each wrapped statement gets a try/catch whose
 * handler calls the public AddCallStackFrame at run time, which gathers a readable call stack in
 * the exception's Data. When a step point is given, the debugger step hook runs before the
 * statement and the debugger exception hook runs before the frame is added. Package calls go from
 * ParsePackageProcedure through the validator overload of ParsePackageProcedureNS into
 * ResolvePackageFunction, which picks the function and its data provider before the call
 * expression is built. GOTO and LABEL share scope.LabelTargets keyed by label name, so either one
 * may appear first.
 */
#nullable enable

using JetBrains.Annotations;
using static Draritix.Sql.DraritixSQL;
using Draritix.Basics;
using Draritix.Data;
using SqlParser = Draritix.Sql.DraritixSQL;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using static Draritix.Data.DataUtility;
using Antlr4.Runtime.Tree;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Reflection;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Sql.V1;

internal static partial class PSqlParser
{
    /// <summary>
    /// Wraps one statement's expression so that any exception escaping it gets a call-stack frame
    /// for this statement, and fires the debugger step hook first when stepPoint is given. The
    /// wrapped expression keeps the type of expr, so callers can put it wherever expr stood.
    /// </summary>
    private static Expression AddCallStackFrame(
        SqlParser.PSqlStatementContext statement,
        PSqlScope scope,
        Expression expr,
        PSqlStepPoint? stepPoint)
    {
        // Blocks, null statements and any statement whose subtree holds a label or RAISE get no
        // try/catch, only the optional step hook. LINQ expression trees do not allow a jump into a
        // try body, so a label wrapped here could not be reached by a GOTO from outside.
        if (statement.pSqlBlock() is not
                null ||
            statement.pSqlNullStatement() is not null ||
            ContainsStatementOutsideTryBlock(statement))
        {
            return
                stepPoint == null
                    ? expr
                    : Expression.Block(
                        expr.Type,
                        [
                            GetOnStepExpression(stepPoint),
                            expr
                        ]);
        }

        // Stop can be null for an incomplete parse, so the frame then covers only the first line.
        int firstLine = statement.Start.Line;
        int lastLine = statement.Stop?.Line ?? firstLine;
        string unitName = scope.UnitName ?? "anonymous block";
        // Splitting with a null separator splits on any whitespace, so line breaks and runs of
        // spaces collapse to single spaces; "x :=\n    1;" becomes "x := 1;".
        string normalizedStatementText = string.Join(
            " ",
            statement.GetOriginalText().Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));
        // Over-long text keeps its first limit minus three characters plus "...", so the result is
        // exactly the limit; with a limit of 80, a 120-character statement becomes 77 characters
        // and "...".
        string statementText =
            normalizedStatementText.Length > MaxCallStackFrameStatementLength ? normalizedStatementText[..(MaxCallStackFrameStatementLength - 3)] +
                "..." : normalizedStatementText;
        // Frame text is the unit name and first line, then the statement text on its own line with
        // a deeper indent; these lines are joined into the exception's call-stack entry.
        string frameText = $"  {unitName}, line {firstLine:D}:{Environment.NewLine}      {statementText}";
        // One exception variable is shared by the catch handler and each call inside it.
        ParameterExpression exceptionExpression = Expression.Parameter(typeof(Exception), "psqlFrameEx");

        // The step hook sits inside the try, so an exception from the hook itself also gets this
        // frame. The handler runs the debugger exception hook first, then records the frame, then
        // rethrows. Rethrow takes expr.Type because the body and handler of a TryExpression must
        // have the same type.
        if (stepPoint != null)
        {
            return
                Expression.TryCatch(
                    Expression.Block(
                        expr.Type,
                        [
                            GetOnStepExpression(stepPoint),
                            expr
                        ]),
                    Expression.Catch(
                        exceptionExpression,
                        Expression.Block(
                            expr.Type,
                            [
                                Expression.Call(
                                    PSqlDebugRuntime.onExceptionMethodInfo,
                                    TransformToExpression.OwnerParameterExpression,
                                    TransformToExpression.ExecutionOptionsParameterExpression,
                                    exceptionExpression,
                                    Expression.Constant(stepPoint),
                                    PSqlRuntimeParameters.SparseArrayParameter),
                                Expression.Call(
                                    addCallStackFrameMethodInfo,
                                    exceptionExpression,
                                    Expression.Constant(unitName),
                                    Expression.Constant(firstLine),
                                    Expression.Constant(lastLine),
                                    Expression.Constant(frameText)),
                                Expression.Rethrow(expr.Type)
                            ])
                    ));
        }

        // Without a step point, the handler only records the frame and rethrows, with no debugger
        // calls.
        return
            Expression.TryCatch(
                expr,
                Expression.Catch(
                    exceptionExpression,
                    Expression.Block(
                        expr.Type,
                        [
                            Expression.Call(
                                addCallStackFrameMethodInfo,
                                exceptionExpression,
                                Expression.Constant(unitName),
                                Expression.Constant(firstLine),
                                Expression.Constant(lastLine),
                                Expression.Constant(frameText)),
                            Expression.Rethrow(expr.Type)
                        ])
                ));
    }

    /// <summary>
    /// Builds the call to the debugger step hook with the owner, options, execution step, the step
    /// point as a constant and the sparse array. The parameter expressions used here must be in
    /// scope in the lambda that is later compiled around this call.
    /// </summary>
    internal static Expression GetOnStepExpression(PSqlStepPoint stepPoint)
    {
        return Expression.Call(
            PSqlDebugRuntime.onStepMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            TransformToExpression.SqlExecutionStepParameterExpression,
            Expression.Constant(stepPoint),
            PSqlRuntimeParameters.SparseArrayParameter);
    }

    /// <summary>
    /// Depth-first search of the whole subtree, nested blocks included, that stops at the first
    /// match. A node with no children and no match returns false.
    /// </summary>
    private static bool ContainsStatementOutsideTryBlock(IParseTree node)
    {
        // A raise context counts only when its RAISE token is present.
        if (node is SqlParser.PSqlLabelStatementContext ||
            node is SqlParser.PSqlRaiseStatementContext raiseStatement && raiseStatement.RAISE() is not null)
        {
            return true;
        }

        for (int i = 0; i < node.ChildCount; i++)
        {
            if (ContainsStatementOutsideTryBlock(node.GetChild(i)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Run-time target of addCallStackFrameMethodInfo, reached only through reflection from the
    /// catch handlers built above, so it has no direct callers. Handlers run from innermost to
    /// outermost as the exception unwinds, so frames are added inner first.
    /// </summary>
    [UsedImplicitly]
    public static void AddCallStackFrame(Exception exception, string unitName, int firstLine,
      int lastLine, string frameText)
    {
        // The key has the form unit|first|last, e.g. "p|5|5", and is what later calls compare
        // against.
        string frameKey = $"{unitName}|{firstLine:D}|{lastLine:D}";
        if (exception.Data["draritix-psql-last-frame"] is string lastFrame)
        {
            string[] parts = lastFrame.Split('|');
            if (parts.Length == 3 &&
                string.Equals(parts[0], unitName, StringComparison.Ordinal) &&
                int.TryParse(parts[1], out int outerFirstLine) &&
                int.TryParse(parts[2], out int outerLastLine) &&
                firstLine <= outerFirstLine &&
                outerLastLine <= lastLine)
            {
                // Returning here leaves the last-frame key unchanged, so further enclosing
                // statements are still compared with the inner frame.
                return;
            }
        }

        // The first frame starts the stack. Later frames are appended on a new line only while the
        // text is shorter than MaxCallStackLength, so the final text can exceed the limit by one
        // frame.
        if (exception.Data["draritix-psql-call-stack"] is not string existingCallStack)
        {
            exception.Data["draritix-psql-call-stack"] = frameText;
        }
        else if (existingCallStack.Length < MaxCallStackLength)
        {
            exception.Data["draritix-psql-call-stack"] =
                existingCallStack + Environment.NewLine + frameText;
        }

        // The key is updated even when the frame text was dropped for length, so containment
        // checks keep following the innermost frame reached.
        exception.Data["draritix-psql-last-frame"] = frameKey;
    }

    /// <summary>
    /// Rejects a function that returns a table when the calling context does not accept a data set,
    /// and does nothing otherwise.
    /// </summary>
    private static void PackageFunctionNoPipelinedTableValidator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        PredefinedPackageFunction packageFunction,
        bool allowReturningDataSet)
    {
        // Validation happens while the expression is built, so the error surfaces before the call
        // can run.
        if (packageFunction.IsReturningTable && !allowReturningDataSet)
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgensql654",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql654_msg"));
        }
    }

    /// <summary>
    /// Unwraps the statement to its NS context and hands the table check over as a closure over
    /// allowReturningDataSet.
    /// </summary>
    internal static (Expression Expr, SqlColumnDefinitionCollection ResultSetTypeColumns)
    ParsePackageProcedure(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SqlParser.PSqlPackageProcedureStatementContext ctx,
        PSqlScope scope,
        QueryPlanState queryPlanState,
        bool allowReturningDataSet)
    {
        var numberedOrNamedExpressionsCtx = ctx.pSqlPackageProcedureStatementNS();

        return
            ParsePackageProcedureNS(
                owner,
                executionOptions,
                sqlExecutionStep,
                numberedOrNamedExpressionsCtx,
                scope,
                queryPlanState,
                pf =>
                    PackageFunctionNoPipelinedTableValidator(owner, executionOptions, pf, allowReturningDataSet));
    }

    /// <summary>
    /// Adapts the boolean flag to the validator delegate that the main overload takes.
    /// </summary>
    internal static (Expression Expr, SqlColumnDefinitionCollection ResultSetTypeColumns)
        ParsePackageProcedureNS(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SqlParser.PSqlPackageProcedureStatementNSContext ctx,
            PSqlScope scope,
            QueryPlanState queryPlanState,
            bool allowReturningDataSet)
    {
        return
            ParsePackageProcedureNS(
                owner,
                executionOptions,
                sqlExecutionStep,
                ctx,
                scope,
                queryPlanState,
                pf =>
                    PackageFunctionNoPipelinedTableValidator(owner, executionOptions, pf, allowReturningDataSet));
    }

    /// <summary>
    /// Main builder for a package procedure call. It returns the call expression and the function's
    /// declared result columns.
    /// </summary>
    internal static (Expression Expr, SqlColumnDefinitionCollection ResultSetTypeColumns)
        ParsePackageProcedureNS(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SqlParser.PSqlPackageProcedureStatementNSContext ctx,
            PSqlScope scope,
            QueryPlanState queryPlanState,
            Action<PredefinedPackageFunction> packageFunctionValidator)
    {
        // Names are lowercased so package and function lookups ignore case; a missing identifier
        // gives null via ?. and is reported below.
        string? packageName =
            TransformToExpression.GetNameFromIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ctx.packageName,
                    true
                )?.
                ToLower();

        string? functionName =
            TransformToExpression.GetNameFromIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ctx.functionName,
                    true
                )?.
                ToLower();

        // Both names are checked here and again inside ResolvePackageFunction, which derives them
        // itself and reports them with other codes.
        if (string.IsNullOrEmpty(packageName))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpse105",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse105_user_message"));
        }

        if (string.IsNullOrEmpty(functionName))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpse095",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse095_user_message"));
        }

        PredefinedPackageFunction? packageFunction;
        IDataProvider? dataProvider;

        (packageFunction, dataProvider) =
            ResolvePackageFunction(
                owner,
                executionOptions,
                sqlExecutionStep,
                ctx,
                scope,
                queryPlanState);

        // A null validator skips the check.
        packageFunctionValidator?.Invoke(packageFunction);

        // Prepends the package name.

        string autoCompletionName = packageName + "." + functionName;

        // Arguments are matched against the function's declared parameters, by position or by
        // name. The combined package and function name is given to the argument parser along with
        // them.
        KeyValuePair<string, ExpressionAndFilter>[] numberedOrNamedExpressions =
            scope.ExpressionParser.Transform.
                GetNumberedOrNamedExpressions(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ctx.numberedOrNamedExpressionList(),
                    scope.ExpressionParser,
                    autoCompletionName,
                    packageFunction.Parameters);

        // Only the expressions are kept, keyed by parameter name, which is the form both the HQT
        // transformer and ConvertToExpression take.
        Dictionary<string, Expression> namedExpressions =
            numberedOrNamedExpressions.
                ToDictionarySafe(
                    owner,
                    executionOptions,
                    k => k.Key,
                    k => k.Value.Expression);

        Expression expr;

        // HQT functions build their own expression from the named arguments instead of calling a
        // projection delegate.
        if (packageFunction is PredefinedPackageFunctionHqt hqtFunction)
        {
            expr = hqtFunction.ExpressionTransformer(
                owner,
                executionOptions,
                sqlExecutionStep,
                namedExpressions,
                scope);
        }
        else
        {
            // The function projection wins over the procedure projection. Casting to Delegate lets
            // ?? join the two delegate types.
            MethodInfo? methodInfo =
                (
                        (System.Delegate)packageFunction.FunctionProjection ??
                        packageFunction.ProcedureProjection
                    )?.
                    Method;

            // A delegate with a target (an instance method or closure) becomes a constant instance
            // for the call, while a static method gives null, which Expression.Call takes as a
            // static call.
            Expression? dataProviderExpression =
                (
                        (System.Delegate)packageFunction.FunctionProjection ??
                        packageFunction.ProcedureProjection
                    )?.
                    Target is not null
                    ? Expression.Constant(
                        (
                                (System.Delegate)packageFunction.FunctionProjection ??
                                packageFunction.ProcedureProjection
                            )!.Target!)
                    : null;

            // Neither projection set means there is nothing to call.
            if (methodInfo is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpse238",
                    "Missing projection.");
            }

            // Turns the named arguments into one expression that produces them at run time for the
            // projection.
            Expression expressionsParameterExpression =
                ExpressionUtility.ConvertToExpression(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    namedExpressions);

            // The projection must accept, in this order: owner, options, step, sparse array pool,
            // query state, the arguments, the data provider and the tag. The provider constant is
            // typed as IDataProvider so that a null provider from a default package still fits.
            expr =
                Expression.Call(
                    dataProviderExpression!,
                    methodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    TransformToExpression.SqlExecutionStepParameterExpression,
                    TransformToExpression.SparseArrayPoolParameterExpression,
                    TransformToExpression.QueryStateParameterExpression,
                    expressionsParameterExpression,
                    Expression.Constant((IDataProvider)dataProvider!, typeof(IDataProvider)),
                    Expression.Constant(packageFunction.Tag, typeof(object)));
        }

        // The function's Fields describe the result set columns the caller may expect.
        return
            (
                expr,
                packageFunction.Fields
            );
    }

    /// <summary>
    /// Finds the package function and the provider that serves it. Default packages are searched
    /// first, and only when no data container alias is given. Otherwise the search runs through the
    /// aliased container, the calling provider from the options, or the active connection provider
    /// followed by the others in order of preference.
    /// </summary>
    internal static (
        PredefinedPackageFunction PackageFunction,
        IDataProvider? DataProvider)
    ResolvePackageFunction(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SqlParser.PSqlPackageProcedureStatementNSContext ctx,
        PSqlScope scope,
        QueryPlanState queryPlanState)
    {
        string? packageName =
            TransformToExpression.GetNameFromIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ctx.packageName,
                    true
                )?.
                ToLower();

        string? functionName =
            TransformToExpression.GetNameFromIdentifier(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ctx.functionName,
                    true
                )?.
                ToLower();

        if (string.IsNullOrEmpty(packageName))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenpse339",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse105_user_message"));
        }

        if (string.IsNullOrEmpty(functionName))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenpse337",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse095_user_message"));
        }

        // The distributed directive is optional; a null context passes through to the alias
        // parser.
        SqlParser.DistributedAliasDirectiveContext distributedDirective = ctx.distributedAliasDirective();
        string? dataContainerAlias = TransformToExpression.ParseDataContainerAlias(
            owner,
            executionOptions,
            sqlExecutionStep,
            distributedDirective?.dataContainerAlias());

        PredefinedPackageFunction? packageFunction = null;
        IDataProvider? dataProvider;

        // Default first.

        if (string.IsNullOrEmpty(dataContainerAlias) && DefaultPSqlPackages.GetDefaultPsqlPackages(owner, executionOptions).
            TryGetValue(packageName, out PredefinedPackage defaultPackage))
        {
            // A default package that exists but lacks the function is an error here, with no
            // fallback to data providers.
            if (!defaultPackage.Functions.TryGetValue(functionName, out packageFunction))
            {
                throw
                    new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpse083",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse083_user_message_par3"),
                            ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                            packageName,
                            functionName));
            }
        }

        // A function found in a default package has no provider, so null is returned for it.
        dataProvider = null;

        // Provider search runs only when no default package supplied the function.
        if (packageFunction is null)
        {
            // Then a specific data container, if any.

            IEnumerable<IDataProvider> orderedProviders;
            // An explicit alias limits the search to that one container.
            if (!string.IsNullOrEmpty(dataContainerAlias))
            {
                var containerProvider = scope.Manager.GetActiveProviderByConnectionAlias(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dataContainerAlias,
                    failWhenNotFound: true);
                // A null lookup result becomes an error naming the alias.
                if (containerProvider is null)
                {
                    throw
                        new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenpse106",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse106_msg_par1"),
                                dataContainerAlias));
                }

                // A one-element sequence lets the loop below treat every branch alike.
                orderedProviders = [containerProvider];
            }
            else if (!string.IsNullOrEmpty(executionOptions.CallingProviderAlias))
            {
                // Without an alias in the statement, a calling provider alias from the execution
                // options names the single provider to search.
                string providerAlias = executionOptions.CallingProviderAlias;
                var directProvider = scope.Manager.GetActiveProviderByConnectionAlias(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    providerAlias,
                    failWhenNotFound: true);
                if (directProvider is null)
                {
                    throw
                        new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenpse262",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse106_msg_par1"),
                                providerAlias));
                }

                orderedProviders = [directProvider];
            }
            else
            {
                // In a distributed database an unqualified call is rejected, and the hint lists
                // the aliases of the active data containers so the user can pick one.
                if (scope.Manager.GetIsDistributedDatabase(owner, executionOptions))
                {
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgendid413",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did413_user_message_par2"),
                                packageName,
                                functionName),
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did413_hint_par1"),
                                StringifyFormat.JoinNull(
                                    ", ",
                                    scope.Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep).
                                        Select(x => x.Key).
                                        WhereNotNullOrEmpty())));
                }

                // The active connection provider comes first when it is not null, followed by the
                // active providers in order of preference.
                orderedProviders =
                    scope.Manager.ActiveConnectionProvider.Yield().WhereNotNull()
                        .Concat<IDataProvider>(
                            scope.Manager.GetActiveDataProvidersSortedByPreference(
                                owner,
                                executionOptions,
                                sqlExecutionStep));
            }

            // The first provider that has the package wins. If that provider lacks the function,
            // the error is raised at once and later providers are not tried.
            foreach (IDataProvider itProvider in orderedProviders)
            {
                PredefinedPackage package;

                // Get the correct data container.

                if (itProvider.GetPsqlPackages(
                        owner,
                        executionOptions,
                        sqlExecutionStep).
                    TryGetValue(
                        packageName,
                        out package))
                {
                    // And the function in the package.

                    if (!package.Functions.
                        TryGetValue(
                            functionName,
                            out packageFunction))
                    {
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgenpse335",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse083_user_message_par3"),
                                    ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                                    packageName,
                                    functionName));
                    }

                    // Records which provider served the package so the call expression can pass it
                    // on.
                    dataProvider  = itProvider;

                    break;
                }
            }
        }

        // Reached when no source had the package; the error names the package only.
        if (packageFunction is null)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenpse039",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse039_user_message_par2"),
                        ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                        packageName));
        }
        // When this point is reached, packageFunction is not null; dataProvider is null only for
        // default packages.
        return (packageFunction, dataProvider);
    }


    /// <summary>
    /// Transforms a GOTO statement into an expression.
    /// </summary>
    ///
    /// <param name="owner">Execution environment.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="ctx">Parse tree context.</param>
    /// <param name="scope">Scope of the parsed context.</param>
    /// <param name="queryPlanState">State of the execution of the query.</param>
    ///
    /// <returns>
    /// Expression which can be compiled and executed for the provided parameter values.
    /// </returns>
    internal static Expression ParseGoto(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SqlParser.PSqlGotoStatementContext ctx,
        PSqlScope scope,
        QueryPlanState queryPlanState)
    {
        // A label name that cannot be parsed gives null, which is reported inside the try so the
        // catch can tag it.
        string? labelName =
            TransformToExpression.ParseVariableName(
                owner,
                executionOptions,
                sqlExecutionStep,
                ctx.labelName);

        try
        {
            if (labelName is null)
            {
                throw
                    new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpse096",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse096_user_message"));
            }

            (LabelTarget labelTarget, bool used) target;

            // A GOTO ahead of its label creates the target with used set to false. The later LABEL
            // statement finds this entry and marks it, so both refer to the same LabelTarget.
            // Example: GOTO done followed by LABEL done gives (T, false), then (T, true).
            if (!scope.LabelTargets.TryGetValue(labelName, out target))
            {
                target =
                    (
                        Expression.Label(GetSqlContext(owner, executionOptions, "Goto", labelName)),
                        false
                    );

                scope.LabelTargets.AddSafe(owner, executionOptions, labelName, target);
            }

            // The goto is untyped, so it can stand as a statement anywhere in the block.
            return
                Expression.Goto(target.labelTarget);
            }
        catch (Exception ex)
        {
            // Every failure, the null-name check included, gets the label name attached to the
            // exception's Data before it is rethrown. An entry already present is kept.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-psql-parse-goto-label",
                labelName,
                logFindingAsError: false);

            throw;
        }
    }


    /// <summary>
    /// Registers label and transforms into an expression.
    /// </summary>
    /// <param name="owner">Execution environment.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="ctx">Parse tree context.</param>
    /// <param name="scope">Scope of the parsed context.</param>
    /// <param name="queryPlanState">State of the execution of the query.</param>
    /// <returns>
    /// Expression which can be compiled and executed for the provided parameter values.
    /// </returns>
    internal static Expression ParseLabel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SqlParser.PSqlLabelStatementContext ctx,
        PSqlScope scope,
        QueryPlanState queryPlanState)
    {
        // A label name that cannot be parsed gives null, which is reported inside the try below.
        string? labelName =
            TransformToExpression.ParseVariableName(
                owner,
                executionOptions,
                sqlExecutionStep,
                ctx.labelName);

        try
        {
            if (labelName is null)
            {
                throw
                    new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpse097",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse097_user_message"));
            }

            (LabelTarget labelTarget, bool used) target;

            // An entry with used false came from an earlier GOTO, so it is marked and reused. An
            // entry with used true means this label is already defined in the scope, so a second
            // LABEL with the same name fails.
            if (scope.LabelTargets.TryGetValue(labelName, out target))
            {
                if (target.used)
                {
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenpse028",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse028_user_message_par2"),
                                ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                                labelName));
                }

                // Writing the tuple back is needed because tuples are values; changing the local
                // copy would leave the scope's entry unmarked.
                scope.LabelTargets[labelName] = (target.labelTarget, used: true);
            }
            else
            {
                // A label seen before any GOTO to it is created already marked, so a repeat LABEL
                // of that name is rejected.
                target =
                (
                    Expression.Label(GetSqlContext(owner, executionOptions, "Label", labelName)),
                    used: true
                );

                scope.LabelTargets.AddSafe(owner, executionOptions, labelName, target);
            }

            // The label expression marks the jump point for every GOTO sharing the target.
            return Expression.Label(target.labelTarget);
        }
        catch (Exception ex)
        {
            // Failures such as a duplicate label get the label name attached to the exception
            // before it is rethrown.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-psql-parse-label-label",
                labelName,
                logFindingAsError: false);

            throw;
        }
    }

    /// <summary>
    /// Unwraps the statement to its NS context and hands it to the overload that builds the call.
    /// </summary>
    internal static Expression ParseFunctionOrProcedure(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SqlParser.PSqlFunctionOrProcedureStatementContext ctx,
        PSqlScope scope,
        QueryPlanState queryPlanState)
    {
        return
            ParseFunctionOrProcedure(
                owner,
                executionOptions,
                sqlExecutionStep,
                ctx.pSqlFunctionOrProcedureStatementNS(),
                scope,
                queryPlanState);
    }
}
