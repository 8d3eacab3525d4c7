/*
 * Turns a procedural SQL block into one LINQ expression tree. Declarations become runtime
 * variables, or parameters whose value is computed once at parse time for constants. Each body
 * statement is sent to a per-kind parser through ParsePSqlStatement. An exception section becomes
 * a try/catch whose handler tests the WHEN clauses in order and falls back to WHEN OTHERS or a
 * rethrow. When the scope carries a debug unit, step points are registered as statements are
 * parsed, and their on-step calls are placed ahead of the code they mark.
 */
using System.Linq.Expressions;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Sql.DraritixSQL;

using static Draritix.Data.AntlrExtensionMethods;

using Exception = System.Exception;
using Expression = System.Linq.Expressions.Expression;
using Type       = System.Type;
using ValidationException = Draritix.Basics.ValidationException;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Sql.V1;

internal static partial class PSqlParser
{
    /// <summary>
    /// Builds the expression for one block. It opens a child scope of parentScope and emits
    /// declaration initializers, then body statements, into one Block. Unused labels are rejected.
    /// The result type is fixed from any RETURN. The block is wrapped in a TryCatch when an
    /// exception section exists. Every scope created here is disposed before returning, so
    /// variables and labels declared in the block are visible only while its statements are parsed.
    /// </summary>
    internal static Expression ParsePSqlBlock(
        GlobalState                                                owner,
        ExecutionOptions                                           executionOptions,
        SqlExecutionStep                              sqlExecutionStep,
        PSqlDeclareSectionContext?  declareSection,
        PSqlBodyNoBatchSeparatorContext            body,
       PSqlScope? parentScope,
        QueryPlanState                   queryPlanState)
    {
        // The context string is handed to the block scope below. The exception section takes its
        // own strings so that its scopes can be told apart.
        var sqlContext = DataUtility.GetSqlContext(
            owner,
            executionOptions,
            "PSqlBlock");

        // Holds the emitted expressions in execution order: declaration initializers first, then
        // the body statements. It becomes the Block stored in result.
        var expressions = new List<Expression>();

        // In the declaration section, definitions can refer
        // to variables and columns from this and the parent scope,
        // but need to update this scope.
        using var variableScope =
            new PSqlScope(
                owner,
                executionOptions,
                sqlExecutionStep,
                parentScope,
                null,
                null,
                null,
                sqlContext);

        // Debugging 
        PSqlDebugUnit? debugUnit =
            variableScope.DebugUnit;

        // Stays null unless debugging is on and the body has an exception section. Both later
        // calls to AddHandlerStepPoint depend on it being non-null.
        List<PSqlDebugHandler>? debugHandlers = null;

        // Handler step points are collected before any declaration or statement is parsed.
        // BeginHandlers here and EndHandlers after the body therefore bracket everything that can
        // throw into these handlers.
        if (debugUnit != null
            && body?.pSqlExceptionBlock() != null)
        {
            debugHandlers =
                GetDebugHandlers(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    debugUnit,
                    body.pSqlExceptionBlock(),
                    variableScope);

            debugUnit.BeginHandlers(debugHandlers);
        }

        // The declare section is optional. Without it, the block starts directly with its body
        // statements.
        if (declareSection != null)
        {
            foreach (var declaration in declareSection.pSqlDeclaration())
            {
                // Only item declarations are processed here. Other declaration kinds in the
                // section produce no expression and no scope entry.
                if (declaration.pSqlItemDeclaration() != null)
                {
                    var item = declaration.pSqlItemDeclaration();
                    string psqlDefinedDataType;
                    string dotnetDefinedDataType;

                    // A standard SQL type is normalised through its database type name and mapped
                    // with the database rules. Any other type is lowercased as written and mapped
                    // with the procedural type rules. Both paths end in a .NET type name used for
                    // the variable or constant.
                    if (item.pSqlDataType().sqlDataType() != null)
                    {
                        // Standard-SQL.
                        psqlDefinedDataType =
                            TransformToExpression.GetDatabaseDataTypeName(
                                item
                                    .pSqlDataType()
                                    .sqlDataType())
                                .ToLower();

                        dotnetDefinedDataType =
                            DotnetDataType
                                .DatabaseDataTypeToDotnetDataType(owner, executionOptions, psqlDefinedDataType, null, false);
                    }
                    else
                    {
                        // Oracle-PSQL.
                        psqlDefinedDataType =
                            item
                                .pSqlDataType()
                                .GetText()
                                .ToLower();

                        dotnetDefinedDataType =
                            DotnetDataType
                                .PSqlDataTypeToDotnetDataType(owner, executionOptions, psqlDefinedDataType, null);
                    }

                    // The resolved CLR type is needed only for runtime variables. Constants keep
                    // only the type name.
                    Type type =
                        DotnetDataType
                            .GetType(owner, executionOptions, dotnetDefinedDataType, true);

                    // The name is resolved before any initializer is parsed, so it can appear in
                    // the error raised for a constant without a value.
                    string variableName =
                        TransformToExpression
                            .ParseVariableName(owner, executionOptions, sqlExecutionStep, item.variableName);

                    // eaf survives only for a plain expression initializer. Its FieldsUsed is
                    // passed on when a constant must be evaluated.
                    ExpressionAndFilter? eaf;
                    Expression? initExpression;

                    // There are three initializer forms: an expression parsed in the new block
                    // scope, a package procedure call, or none at all.
                    if (item.expression() != null)
                    {
                        // The expression is parsed in variableScope. It can therefore see earlier
                        // declarations of this block and names from the parent scope.
                        eaf = variableScope.ExpressionParser.Transform.VisitExpression(item.expression());
                        initExpression = eaf.Expression;
                    }
                    else if (item.pSqlPackageProcedureStatement() != null)
                    {
                        (initExpression, _) =
                            ParsePackageProcedure(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                item.pSqlPackageProcedureStatement(),
                                variableScope,
                                queryPlanState,
                                false);

                        // A package call's secondary result is discarded, and it has no field
                        // information, so eaf is cleared.
                        eaf = null;
                    }
                    else
                    {
                        // Declaration without assignment.
                        initExpression = null;
                        eaf = null;
                    }

                    // A constant is settled entirely at parse time. Its value is stored as a scope
                    // parameter, and no runtime variable or assignment is emitted for it.
                    if (item.CONSTANT() != null)
                    {
                        object initValue;

                        // A literal initializer needs no evaluation: its boxed value is taken
                        // directly.
                        if (initExpression is ConstantExpression constantExpression)
                        {
                            initValue = constantExpression.Value;
                        }
                        else
                        {
                            // We can not execute the existing expressions at this point late into meta data phase and we ought not to.
                            // Hence, we convert the expression to an expression which takes no arguments and is thus constant and
                            // execute it.
                            if (initExpression is null)
                            {
                                // A constant with no initializer is a hard error, unlike a
                                // variable, which may stay unassigned.
                                throw new DraritixSystemException(owner, executionOptions, 
                                    "itgenpse557",
                                    $"Missing value expression of constant variable '{variableName}'.");
                            }
                            
                            var nonNullExpression = initExpression!;


                            // The initializer is wrapped in a parameterless projection lambda.
                            // Compiling and invoking it once yields a value that does not depend
                            // on any row.
                            Expression<Projection> factory
                                = TransformToExpression
                                    .ExpressionToLambda(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        variableScope.Manager,
                                        new ExpressionAndFilter(
                                            owner, executionOptions,
                                            nonNullExpression,
                                            null,
                                            true,
                                             false,
                                             null,
                                             null,
                                             null,
                                             eaf?.FieldsUsed),
                                        null,
                                        out _,
                                        out bool imposedStructure3,
                                        out object? structureValue,
                                        out _,
                                        out _,
                                        out bool? structureNullable,
                                        out bool structureFlag);

                            // The compiled delegate and the structure details reported by
                            // ExpressionToLambda are bundled, so the projection can be invoked
                            // directly.
                            var meta = new ProjectionMeta(factory.Compile(), factory, factory.Type, imposedStructure3, structureValue, structureNullable, structureFlag, eaf?.FieldsUsed);

                            // A fresh per-execution state bound to this scope's manager is built
                            // just for this one evaluation.
                            var qspe =
                                new QueryStatePerExecution(
                                    owner,
                                    executionOptions,
                                    variableScope.Manager);

                            SparseArrayPool? sparseArrayPool = null;

                            // The projection is invoked with no pool and no row or context
                            // arguments, matching the parameterless lambda. For example, a
                            // constant initialised with 2 * 3 ends up stored as 6.
                            initValue =
                                meta.Projection(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    sparseArrayPool,
                                    qspe,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null);
                        }

                        // The computed value is registered as a parameter of this scope. Later
                        // references in the block resolve to it.
                        variableScope.Parameters.Add(
                            owner,
                            executionOptions,
                            new Parameter(owner, executionOptions,
                            variableName,
                            dotnetDefinedDataType,
                            initValue,
                            false,
                            null,
                            false));

                        // Constants require no further initialization.
                    }
                    else
                    {
                        // A non-constant declaration always becomes a scope variable, even without
                        // an initializer. That makes it assignable by later statements.
                        var variable =
                            AddVariable(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                declaration,
                                variableScope,
                                null,
                                variableName,
                                dotnetDefinedDataType,
                                psqlDefinedDataType,
                                type);

                        // Only declarations with an initializer add runtime code. A bare
                        // declaration adds nothing to the expression list.
                        if (initExpression is not null)
                        {
                            // The declaration's step point goes in ahead of the assignment, so a
                            // debugger stops before the initial value is set.
                            if (debugUnit != null)
                            {
                                expressions.Add(
                                    GetOnStepExpression(
                                        debugUnit
                                            .AddStepPoint(
                                                PSqlStepPointKind.Declaration,
                                                "declaration",
                                                declaration,
                                                variableScope,
                                                false)));
                            }

                            // The assignment joins the block in declaration order. A later
                            // declaration's initializer can then read a variable set by an earlier
                            // one.
                            expressions.Add(
                                variable.SetExpression(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    initExpression));
                        }
                    }
                }
            }
        }

        // The body is required. This check runs only after all declarations have been processed.
        if (body == null)
        {
            throw new DraritixSystemException(owner, executionOptions, 
                "itgenpse558",
                "Missing block body.");
        }

        // Each body statement is parsed in the block scope and appended after the declaration
        // initializers.
        foreach (var statement in body.pSqlStatement())
        {
            var expression =
                ParsePSqlStatement(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    statement,
                    variableScope,
                    queryPlanState);

            expressions.Add(expression);
        }

        // This closes the handler bracket opened before the declarations. It runs only if that
        // bracket was opened.
        if (debugUnit != null
            && debugHandlers != null)
        {
            debugUnit.EndHandlers();
        }

        // Labels are checked only after every statement has been parsed. A GOTO that appears after
        // its label has then had its chance to mark it as used. Any label declared in this block
        // but never targeted fails validation.
        foreach (var label in variableScope.LabelTargets)
        {
            string labelName = label.Key;
            (_, bool used) = label.Value;

            if (!used)
            {
                throw new ValidationException(owner,executionOptions, 
                    "itgenpse094",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse094_user_message_par2"), ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, body), labelName)
                );
            }
        }

        // The block and every catch body must share one type, because Expression.TryCatch requires
        // the try body and all handlers to agree.
        Type typeOfBlock;

        // The block takes the return variable's type only when a RETURN was seen and a return
        // variable exists. In every other case it is void.
        if (variableScope.HadReturnStatement)
        {
            typeOfBlock =
                variableScope.ReturnVariable == null
                    ? typeof(void)
                    : variableScope.ReturnVariable.Type;
        }
        else
        {
            typeOfBlock = typeof(void);
        }

        // Without an exception section, this Block is the whole result.
        var result =
            Expression.Block(
                typeOfBlock,
                expressions);

        var expressionExceptionBlock =
            body?.pSqlExceptionBlock();

        // With an exception section, the block is wrapped in a try/catch. The handlers see the
        // block's variables through scopes nested under variableScope.
        if (expressionExceptionBlock != null)
        {
            string sqlContext2 =
                DataUtility.GetSqlContext(
                    owner,
                    executionOptions,
                    "PSqlBlock2");

            // In the exception block, definitions can refer
            // to variables from the (main and) declaration section, and
            // entering does not need an update on this scope.
            using (var exceptionScope =
                   new PSqlScope(
                       owner,
                       executionOptions,
                       sqlExecutionStep,
                       variableScope,
                       null,
                       null,
                       null,
                       sqlContext2,
                       false,
                       true))
            {
                // Ends up with at most one catch clause, built in one of two branches below.
                var blocks = new List<CatchBlock>();

                var whenNameContexts = expressionExceptionBlock.pSqlExceptionWhenName();

                // tempVar is typed as ValidationException. It is the catch parameter itself when
                // there is no WHEN OTHERS. Otherwise it is a local that holds the caught exception
                // cast to that type, or null.
                ParameterExpression tempVar =
                    Expression.Variable(typeof(ValidationException));

                // From bottom to top, we must translate a list of expressions into a binary tree, because
                // there is no existing construct for catching multiple exceptions.
                List<(Expression Test, Expression Statements)> conditions =
                    new List<(Expression Test, Expression Statements)>();

                // Each WHEN name clause yields one pair: a test on the exception codes, and a
                // Block of the handler's statements.
                if (whenNameContexts != null)
                {
                    // Every handler test and handler scope refers to tempVar, never to the catch
                    // parameter of the WHEN OTHERS case.
                    var firstParameterExpression = tempVar;

                    for (int handlerIndex = 0; handlerIndex < whenNameContexts.Length; handlerIndex++)
                    {
                        var whenName = whenNameContexts[handlerIndex];
                        var blockStatements = whenName.pSqlStatement();
                        List<Expression> catchExpressions = new List<Expression>();

                        // This relies on debugHandlers listing the WHEN name handlers at the same
                        // positions as whenNameContexts.
                        PSqlStepPoint? handlerStepPoint =
                            debugUnit == null || debugHandlers == null
                                ? null
                                : AddHandlerStepPoint(
                                    debugUnit,
                                    debugHandlers[handlerIndex],
                                    whenName,
                                    exceptionScope);

                        // Each handler statement is parsed in its own short-lived scope under
                        // exceptionScope. Each such scope receives the caught exception
                        // expression.
                        foreach (var blockStatement in blockStatements)
                        {
                            string psqlContext3 =
                                DataUtility.GetSqlContext(
                                    owner,
                                    executionOptions,
                                    "PSqlBlock3");

                            using var handlerScope =
                                new PSqlScope(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    exceptionScope,
                                    null,
                                    null,
                                    null,
                                    psqlContext3,
                                    false,
                                    null,
                                    firstParameterExpression);

                            var catchExpression =
                                ParsePSqlStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    blockStatement,
                                    handlerScope,
                                    queryPlanState);

                            catchExpressions.Add(catchExpression);
                        }

                        // The handler's step point is closed after its statements are parsed. Its
                        // on-step call is then inserted at index 0, so it runs before the
                        // handler's first statement.
                        if (debugUnit != null
                            && handlerStepPoint != null)
                        {
                            debugUnit.EndStatement(handlerStepPoint);

                            catchExpressions.Insert(
                                0,
                                GetOnStepExpression(handlerStepPoint));
                        }

                        // The codes are resolved against variableScope, the block scope, not
                        // against the exception scope.
                        var expectedExceptionCodes =
                            GetExpectedExceptionCodes(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                whenName,
                                variableScope);

                        // The test calls the expected-exception check with the standard owner,
                        // options and step parameters, the caught exception, and the handler's
                        // code list embedded as a constant.
                        conditions.Add(
                            (Expression.Call(
                                PSqlMethodInfos.isExpectedExceptionMethodInfo,
                                TransformToExpression.OwnerParameterExpression,
                                TransformToExpression.ExecutionOptionsParameterExpression,
                                TransformToExpression.SqlExecutionStepParameterExpression,
                                firstParameterExpression,
                                Expression.Constant(expectedExceptionCodes, typeof(List<string>))),
                             Expression.Block(
                                typeOfBlock,
                                catchExpressions)));
                    }
                }

                // WHEN OTHERS is optional. Its presence alone decides whether the catch clause
                // catches every Exception or only ValidationException.
                var exceptionWhenOtherContext =
                    expressionExceptionBlock.pSqlExceptionWhenOthers();

                ParameterExpression? exceptionParameter = null;

                Expression? otherExpression = null;

                if (exceptionWhenOtherContext != null)
                {
                    // This parameter becomes the catch variable whenever WHEN OTHERS exists.
                    var othersParameterExpression =
                        Expression.Parameter(typeof(Exception), "parPsqlEx");

                    exceptionParameter = othersParameterExpression;

                    var onWhenOthersBlock =
                        exceptionWhenOtherContext.pSqlStatement();

                    List<Expression> otherExpressions = new List<Expression>();

                    // The last entry of debugHandlers is taken as the WHEN OTHERS handler.
                    PSqlStepPoint? othersStepPoint =
                        debugUnit == null || debugHandlers == null
                            ? null
                            : AddHandlerStepPoint(
                                debugUnit,
                                debugHandlers[debugHandlers.Count - 1],
                                exceptionWhenOtherContext,
                                exceptionScope);

                    // Unlike the named handlers, the on-step call is added before the statements
                    // are parsed, and the step point is closed after them.
                    if (othersStepPoint != null)
                    {
                        otherExpressions.Add(GetOnStepExpression(othersStepPoint));
                    }

                    // As with the named handlers, each statement gets its own scope. Here that
                    // scope receives the Exception-typed parameter.
                    foreach (var blockStatement in onWhenOthersBlock)
                    {
                        string psqlContext4 =
                            DataUtility.GetSqlContext(
                                owner,
                                executionOptions,
                                "PSqlBlock4");

                        using var othersScope =
                            new PSqlScope(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                exceptionScope,
                                null,
                                null,
                                null,
                                psqlContext4,
                                false,
                                null,
                                othersParameterExpression);

                        var otherStatementExpression =
                            ParsePSqlStatement(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                blockStatement,
                                othersScope,
                                queryPlanState);

                        otherExpressions.Add(otherStatementExpression);
                    }

                    if (debugUnit != null
                        && othersStepPoint != null)
                    {
                        debugUnit.EndStatement(othersStepPoint);
                    }

                    // The WHEN OTHERS body is typed like the protected block, so it can act as the
                    // final branch of the conditional chain.
                    otherExpression =
                        Expression.Block(
                            typeOfBlock,
                            otherExpressions);
                }

                // With at least one WHEN name handler, a single catch clause dispatches through a
                // chain of conditional expressions.
                if (conditions.Count > 0)
                {
                    // The catch variable is the Exception parameter when WHEN OTHERS exists, and
                    // otherwise tempVar. This catch clause therefore catches every exception only
                    // in the first case.
                    var elseStatement =
                        exceptionParameter ?? tempVar;

                    // The pairs are reversed and folded from the innermost branch outward. For
                    // WHEN A, WHEN B and OTHERS O, the fold gives Cond(A, a, Cond(B, b, O)). The
                    // first matching WHEN in source order wins.
                    conditions.Reverse();

                    // Without WHEN OTHERS, an exception that no test matches is rethrown by the
                    // innermost branch.
                    Expression elseExpression =
                        otherExpression ?? Expression.Rethrow(typeOfBlock);

                    foreach ((Expression test, Expression expression) in conditions)
                    {
                        elseExpression =
                            Expression.Condition(test, expression, elseExpression, typeOfBlock);
                    }

                    List<Expression> expressions2 =
                        new List<Expression>();

                    // The caught exception is recorded as the last error before any handler test
                    // runs, so every branch sees it.
                    expressions2.Add(
                        Expression.Call(
                            TransformToExpression.setLastErrorMethodInfo,
                            TransformToExpression.OwnerParameterExpression,
                            TransformToExpression.ExecutionOptionsParameterExpression,
                            TransformToExpression.SqlExecutionStepParameterExpression,
                            TransformToExpression.QueryStateParameterExpression,
                             elseStatement));

                    var localVars = (List<ParameterExpression>) [];

                    // When catching Exception, tempVar is declared as a local of the catch body
                    // and set by TypeAs. For an exception that is not a ValidationException it
                    // holds null, and that null is what each named test receives.
                    if (exceptionParameter != null)
                    {
                        localVars.Add(tempVar);

                        expressions2.Add(
                            Expression.Assign(
                                tempVar,
                                Expression.TypeAs(exceptionParameter, typeof(ValidationException))));
                    }

                    // The final else statement.
                    expressions2.Add(elseExpression);

                    // Capture Expression of Type Exception.
                    var elseCatchBlockExpression =
                        Expression.Catch(
                            elseStatement,
                            Expression.Block(typeOfBlock, localVars, expressions2));

                    blocks.Add(elseCatchBlockExpression);
                }
                else
                {
                    // With only WHEN OTHERS, one catch of Exception records the last error and
                    // then runs the WHEN OTHERS body. No tests are involved.
                    if (exceptionParameter != null && otherExpression != null)
                    {
                        var generalVarCatchBlockExpression =
                            Expression.Catch(
                                exceptionParameter,
                                Expression.Block(
                                    typeOfBlock,
                                    Expression.Call(
                                        TransformToExpression.setLastErrorMethodInfo,
                                        TransformToExpression.OwnerParameterExpression,
                                        TransformToExpression.ExecutionOptionsParameterExpression,
                                        TransformToExpression.SqlExecutionStepParameterExpression,
                                        TransformToExpression.QueryStateParameterExpression,
                                         exceptionParameter),
                                    otherExpression));

                        blocks.Add(generalVarCatchBlockExpression);
                    }
                }

                // No catch clause exists only when the exception section has neither a WHEN name
                // handler nor WHEN OTHERS.
                if (blocks.Count == 0)
                {
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenpsr119",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr119_msg"),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr119_hint"));
                }

                // Returning inside the using block disposes exceptionScope right after the
                // TryCatch is built.
                return
                    Expression.TryCatch(
                        result,
                        blocks.ToArray());
            }
        }

        return
            result;
    }

    /// <summary>
    /// Turns one statement into an expression. It checks the statement's alternatives in a fixed
    /// order and hands the first present one to its parser, all within parentScope. Around that
    /// call it opens and closes a debug step point, and it passes the outcome through
    /// AddCallStackFrame. A nested block recurses into ParsePSqlBlock, which in turn calls back
    /// here for each of its statements.
    /// </summary>
    internal static Expression ParsePSqlStatement(
        GlobalState                                                owner,
        ExecutionOptions                                           executionOptions,
        SqlExecutionStep                              sqlExecutionStep,
        PSqlStatementContext       statement,
        PSqlScope? parentScope,
        QueryPlanState                   queryPlanState)
    {
        // A context label for the statement kind, tested in the same order as the dispatch below.
        // Create-function and create-procedure statements fall through to "pSqlOther".
        string sqlContext =
            statement.pSqlNullStatement() != null
                ? "pSqlNull"
                : statement.pSqlBlock() != null
                    ? "pSqlBlock"
                    : statement.pSqlAssignmentStatement() != null
                        ? "pSqlAssign"
                        : statement.pSqlExecuteImmediateStatement() != null
                            ? "pSqlExecuteImmediate"
                            : statement.pSqlExecuteNativeStatement() != null
                                ? "pSqlExecuteNative"
                                : statement.pSqlIfStatement() != null
                                    ? "pSqlIf"
                                    : statement.sqlStatement() != null
                                        ? "pSqlSql"
                                        : statement.pSqlExitStatement()!=null
                                            ? "pSqlExit"
                                            : statement.pSqlContinueStatement()!=null
                                                ? "pSqlContinue"
                                                :statement.pSqlRaiseStatement()!=null
                                                  ? "pSqlRaise"
                                                  :statement.pSqlLoopStatement()!=null
                                                     ? "pSqlLoop"
                                                     :statement.pSqlParallelStatement()!=null
                                                        ? "pSqlParallel"
                                                        :statement.pSqlReturnStatement()!=null
                                                           ? "pSqlReturn"
                                                           :statement.pSqlFunctionOrProcedureStatement()!=null
                                                             ? "pSqlFunctionOrProcedure"
                                                             :statement.pSqlGotoStatement()!=null
                                                                ? "pSqlGoto"
                                                                :statement.pSqlLabelStatement()!=null
                                                                   ? "pSqlLabel"
                                                                   :statement.pSqlPackageProcedureStatement()!=null
                                                                     ? "pSqlCallProc"
                                                                     : "pSqlOther";

        var dummy =
            DataUtility.GetSqlContext(
                owner,
                executionOptions,
                sqlContext);

        Expression result;
        // The debug unit is read from the enclosing scope. Nested blocks call this method again,
        // so it applies at every nesting depth.
        PSqlDebugUnit? debugUnit = parentScope.DebugUnit;

        // Step points are registered before the statement is parsed. Step points added while
        // parsing a nested construct therefore come after the one for the construct itself.
        PSqlStepPoint? stepPoint =
            debugUnit == null
               || statement.pSqlBlock() != null || statement.pSqlLabelStatement() != null // Should show statement steps not overall blocks which may span to end of program; however, block declarations must be addressed to set variables.
                    ? null
                    : debugUnit
                        .AddStepPoint(
                            GetStepPointKind(statement),
                            GetStatementKindWords(statement),
                            statement,
                            parentScope,
                            true);

        // Every branch parses in the same scope object. Scopes of their own are opened only inside
        // the called parsers, such as ParsePSqlBlock.
        PSqlScope? leftScope = parentScope;

        if (statement.pSqlNullStatement() != null)
        {
            var nullStatement = statement.pSqlNullStatement();

            result =
                ParseNull(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    nullStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlBlock() != null)
        {
            var pSqlBlock = statement.pSqlBlock();

            result =
                ParsePSqlBlock(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pSqlBlock.pSqlDeclareSection(),
                    pSqlBlock.pSqlBody().pSqlBodyNoBatchSeparator(),
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlAssignmentStatement() != null)
        {
            var assignment = statement.pSqlAssignmentStatement();

            result =
                ParseAssignment(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    assignment,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlExecuteImmediateStatement() != null)
        {
            var statementExecuteImmediate = statement.pSqlExecuteImmediateStatement();

            result =
                ParseExecuteImmediate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    statementExecuteImmediate.pSqlExecuteImmediateStatementNS(),
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlExecuteNativeStatement() != null)
        {
            var statementExecuteNative = statement.pSqlExecuteNativeStatement();

            result =
                ParseExecuteNative(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    statementExecuteNative.pSqlExecuteNativeStatementNS(),
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlIfStatement() != null)
        {
            var ifStatement = statement.pSqlIfStatement();

            result =
                ParseIf(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ifStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.sqlStatement() != null)
        {
            var statementSql = statement.sqlStatement();

            result =
                ParseSqlStatement(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    statementSql,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlExitStatement() != null)
        {
            var pSqlExitStatement = statement.pSqlExitStatement();

            result =
                ParseExit(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pSqlExitStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlContinueStatement() != null)
        {
            var pSqlContinueStatement = statement.pSqlContinueStatement();

            result =
                ParseContinue(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pSqlContinueStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlRaiseStatement() != null)
        {
            var pSqlRaiseStatement = statement.pSqlRaiseStatement();

            result =
                ParseRaise(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pSqlRaiseStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlLoopStatement() != null)
        {
            var pSqlLoopStatement = statement.pSqlLoopStatement();

            result =
                ParseLoop(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pSqlLoopStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlParallelStatement() != null)
        {
            var pSqlParallelStatement = statement.pSqlParallelStatement();

            result =
                ParseParallelStatement(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pSqlParallelStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlReturnStatement() != null)
        {
            var pSqlReturnStatement = statement.pSqlReturnStatement();

            result =
                ParseReturn(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pSqlReturnStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlFunctionOrProcedureStatement() != null)
        {
            var statementFunction = statement.pSqlFunctionOrProcedureStatement();

            result =
                ParseFunctionOrProcedure(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    statementFunction,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlGotoStatement() != null)
        {
            var statementGoto = statement.pSqlGotoStatement();

            result =
                ParseGoto(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    statementGoto,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlLabelStatement() != null)
        {
            var labelStatement = statement.pSqlLabelStatement();

            result =
                ParseLabel(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    labelStatement,
                    leftScope,
                    queryPlanState);
        }
        else if (statement.pSqlPackageProcedureStatement() != null)
        {
            var packageProcedureStatement = statement.pSqlPackageProcedureStatement();

            (result, var sparseArrayEnumerable) =
                ParsePackageProcedure(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    packageProcedureStatement,
                    leftScope,
                    queryPlanState,
                    true);

            // A package call used as a statement may yield sparse arrays. The call is wrapped so
            // that its enumerable is consumed, and its result is converted to
            // IEnumerable<ISparseArray> for that call.
            if (sparseArrayEnumerable != null)
            {
                result =
                    Expression.Call(
                        PSqlMethodInfos.consumeSparseArrayEnumerableMethodInfo,
                        TransformToExpression.OwnerParameterExpression,
                        TransformToExpression.ExecutionOptionsParameterExpression,
                        TransformToExpression.SqlExecutionStepParameterExpression,
                        Expression.Convert(
                            result,
                            typeof(IEnumerable<ISparseArray>)));
            }
        }
        else if (statement.pSqlCreateFunction() != null || statement.pSqlCreateProcedure() != null)
        {
            // Create-function and create-procedure share one parser. It is given both contexts,
            // one of which is null.
            result =
                ParseCreateUnit(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    statement.pSqlCreateFunction(),
                    statement.pSqlCreateProcedure(),
                    leftScope,
                    queryPlanState);
        }
        else
        {
            // Unknown state.

            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenpse006",
                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse006_user_message_par2"), ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, statement), statement.GetOriginalText()));
        }

        // The step point is closed only after the statement's own parsing is complete. It
        // therefore spans any step points registered inside it.
        if (debugUnit != null
            && stepPoint != null)
        {
            debugUnit.EndStatement(stepPoint);
        }

        // The call-stack wrapper is applied to every statement kind. stepPoint may be null, for
        // example for blocks, labels or when debugging is off.
        return
            AddCallStackFrame(statement, parentScope, result, stepPoint);
    }

    /// <summary>
    /// Sorts a statement into one of three debugger step kinds. Embedded SQL covers plain SQL,
    /// EXECUTE IMMEDIATE and EXECUTE NATIVE. Call covers function, procedure and package calls.
    /// Everything else is a plain statement.
    /// </summary>
    private static PSqlStepPointKind GetStepPointKind(PSqlStatementContext statement)
    {
        if (statement.sqlStatement() != null
            || statement.pSqlExecuteImmediateStatement() != null
            || statement.pSqlExecuteNativeStatement() != null)
        {
            return PSqlStepPointKind.EmbeddedSql;
        }

        if (statement.pSqlFunctionOrProcedureStatement() != null
            || statement.pSqlPackageProcedureStatement() != null)
        {
            return PSqlStepPointKind.Call;
        }

        return PSqlStepPointKind.Statement;
    }

    /// <summary>
    /// Produces the short word shown for a step point. For embedded SQL it uses the statement's
    /// first token lowercased, so "SELECT a FROM t" gives "select", or "sql" when no token text is
    /// available. Kinds without a case of their own, such as blocks, labels and create statements,
    /// fall back to "statement".
    /// </summary>
    private static string GetStatementKindWords(PSqlStatementContext statement)
    {
        if (statement.pSqlNullStatement() != null)
        {
            return "null";
        }

        if (statement.pSqlAssignmentStatement() != null)
        {
            return "assignment";
        }

        if (statement.pSqlExecuteImmediateStatement() != null)
        {
            return "execute immediate";
        }

        if (statement.pSqlExecuteNativeStatement() != null)
        {
            return "execute native";
        }

        if (statement.pSqlIfStatement() != null)
        {
            return "if";
        }

        if (statement.sqlStatement() != null)
        {
            return statement.sqlStatement().Start?.Text?.ToLowerInvariant() ?? "sql";
        }

        if (statement.pSqlExitStatement() != null)
        {
            return "exit";
        }

        if (statement.pSqlContinueStatement() != null)
        {
            return "continue";
        }

        if (statement.pSqlRaiseStatement() != null)
        {
            return "raise";
        }

        if (statement.pSqlLoopStatement() != null)
        {
            return "loop";
        }

        if (statement.pSqlParallelStatement() != null)
        {
            return "parallel";
        }

        if (statement.pSqlReturnStatement() != null)
        {
            return "return";
        }

        if (statement.pSqlFunctionOrProcedureStatement() != null)
        {
            return "call";
        }

        if (statement.pSqlGotoStatement() != null)
        {
            return "goto";
        }

        if (statement.pSqlPackageProcedureStatement() != null)
        {
            return "package call";
        }

        return "statement";
    }
}
