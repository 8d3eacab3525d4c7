/*
 * Turns parsed PSQL statements into LINQ expression trees: calls to stored procedures or
 * functions, RETURN, RAISE and RAISE_APPLICATION_ERROR, plus helpers that build debugger handlers
 * for exception blocks. A procedure call is looked up in the data dictionary, and its arguments
 * are coerced and written into a freshly allocated sparse-array variable row. That row is then
 * handed to the procedure's projection, either directly or through the debug invoker, all inside
 * one block expression. RAISE resolves a predefined exception name to a fixed code and translated
 * message through GetExceptionInfo, while RAISE_APPLICATION_ERROR passes up to four string values
 * to the same exception factory at run time. GetDebugHandlers, AddHandlerStepPoint and
 * GetExpectedExceptionCodes give each WHEN clause of an exception block a handler object, tied
 * together by one shared block number.
 */
#nullable enable
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1.Debugging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using static Draritix.Sql.DraritixSQL;
namespace Draritix.Sql.V1
{
    internal static partial class PSqlParser
    {

        /// <summary>
        /// Returns an expression that executes the given function or procedure.
        /// </summary>
        internal static Expression ParseFunctionOrProcedure(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, PSqlFunctionOrProcedureStatementNSContext ctx, PSqlScope scope, QueryPlanState queryPlanState)
        {
            var procedureName = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, ctx.name, true);

            // Procedures can only be resolved through the active data dictionary provider, so its
            // absence is reported as a system error rather than as a user validation error.
            var dataDictionaryProvider = scope.Manager.GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions, sqlExecutionStep);
            if (dataDictionaryProvider == null)
            {
                throw new DraritixSystemException(owner, executionOptions,
                    "itgenpse054",
                    $"No data dictionary provider found.");
            }

            // A null result means the name is unknown; control then skips the whole block and
            // reaches the itgenpse030 validation error at the end of the method.
            var procedure = dataDictionaryProvider.GetProcedure(owner, executionOptions, sqlExecutionStep, procedureName);
            if (procedure != null)
            {
                var inputParameters = ((IDmlObjectSpec)procedure).GetInputParameters(owner, executionOptions);
                // Positional and named arguments are matched against the procedure's input
                // parameters and collected into a dictionary keyed by parameter name, so the loop
                // below can look each value up by x.Name regardless of how the call was written.
                var expressions = scope.ExpressionParser.Transform.GetNumberedOrNamedExpressions(owner, executionOptions, sqlExecutionStep, ctx.numberedOrNamedExpressionList(), scope.ExpressionParser, procedureName, inputParameters).ToDictionarySafe(owner, executionOptions, k => k.Key, k => k.Value.Expression);

                // This list holds every statement of the resulting block, not only the argument
                // values: first the variable-row allocation, then one assignment per parameter,
                // then the invocation itself.
                var invokeArguments = new List<Expression>(procedure.InputParameters?.Count ?? 0);

                // Both flags are passed to the sparse array constructor below as constant false.
                var suppressAllForTablesWithoutTag = false;
                var considerAlwaysFileOutputDirectoryRoot = false;

                // Variables to pass to the procedure.
                var variableRowVariable = Expression.Variable(typeof(ISparseArray));

                // The first block statement allocates the row from the pool, with
                // procedure.VariableIndex given as both size arguments. It stores the row in a
                // block-local variable so the argument assignments and the invocation all act on
                // the same instance.
                invokeArguments.Add(
                    Expression.Assign(
                        variableRowVariable,
                        Expression.Call(
                            SparseArrayReflection.sparseArrayConstructorInfo,
                            TransformToExpression.OwnerParameterExpression,
                            TransformToExpression.ExecutionOptionsParameterExpression,
                            Expression.Constant(procedure.VariableIndex),
                            Expression.Constant(procedure.VariableIndex),
                            Expression.Constant(suppressAllForTablesWithoutTag),
                            Expression.Constant(considerAlwaysFileOutputDirectoryRoot),
                            TransformToExpression.SparseArrayPoolParameterExpression,
                            Expression.Constant(null, typeof(IEnumerable<object>)))));

                // When a procedure has no input parameter list, the argument checks are skipped
                // and it receives only the empty variable row.
                if (procedure.InputParameters != null)
                {
                    // The argument count is checked before any lookup. For example, a procedure
                    // with three parameters called with two arguments raises itgenpse029,
                    // reporting 3 expected and 2 given.
                    if (expressions.Count != procedure.InputParameters.Count)
                    {
                        throw new ValidationException(
                            owner, executionOptions,
                            "itgenpse029",
                            StringifyFormat.FormatSafe(
                                Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
                                    owner, executionOptions,
                                    "fenladex_sql_pse029_user_message_par4"),
                                ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx), procedure.Name, procedure.InputParameters.Count, expressions.Count));
                    }

                    // The slot index follows the parameters' declaration order, not the order of
                    // the call. With parameters (a, b) and a call written as b => 2, a => 1, the
                    // value 1 goes to slot 0 and the value 2 goes to slot 1.
                    int index = 0;
                    foreach (var pair in procedure
                        .InputParameters!
                        .Select(x => new
                        {
                            Parameter = x,
                            Value = expressions[x.Name]
                        }))
                    {
                        var valueExpression = pair.Value;

                        // A null entry under a parameter name is treated as an internal
                        // inconsistency, so it raises a system exception rather than a user
                        // validation error.
                        if (valueExpression == null)
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgenpse559",
                                $"Missing argument expression of parameter '{pair.Parameter.QualifiedName}'.");
                        }

                        var targetExpression = valueExpression;

                        // Conversion is applied only when the argument's static type differs from
                        // the declared parameter type; matching types are stored unchanged.
                        if (targetExpression.Type!=pair.Parameter.Type)
                        {
                            targetExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, scope.Manager, targetExpression, pair.Parameter.Type);
                        }

                        // Each value is converted to object before being stored through the sparse
                        // array's index property at the parameter's slot.
                        invokeArguments.Add(
                            Expression.Assign(
                                Expression.Property(
                                    variableRowVariable,
                                    SparseArrayReflection.sparseArrayIndexPropertyInfo,
                                    Expression.Constant(index)),
                                Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, targetExpression)));

                        index++;
                    }
                }

                // A procedure without projection metadata has nothing that can be invoked, so it
                // is rejected at parse time rather than when it runs.
                if (procedure.ProjectionMeta == null)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenpse098",
                        Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
                            owner, executionOptions,
                            "fenladex_sql_pse098_user_message"));
                }

                // The lambda captures the procedure, so ProjectionMeta.Projection is read each
                // time the compiled call runs. Giving it the Projection delegate type lets
                // Expression.Invoke below supply the twelve arguments as expressions.
                Expression<Projection> procedureExpression =
                    (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryState, _row, _variableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow)
                        => procedure.ProjectionMeta.Projection(
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _sparseArrayPool,
                            _queryState,
                            _row,
                            _variableRow,
                            _oldNewTriggerFields,
                            _oldTriggerRow,
                            _newTriggerRow,
                            _sourceTriggerFields,
                            _sourceTriggerRow);

                {
                    // When a debug unit is attached to the scope, the call is routed through
                    // PSqlDebugInvoker with the procedure and the variable row, instead of
                    // invoking the projection directly.
                    if (scope.DebugUnit != null)
                    {
                        invokeArguments.Add(
                            PSqlDebugInvoker.GetInvokeExpression(
                                PSqlDebugInvoker.invokeProcedureMethodInfo,
                                procedure, variableRowVariable));
                    }
                    else
                    {
                        // The outer row, the trigger field collections and the trigger rows are
                        // all passed as typed nulls, so the procedure sees its arguments only
                        // through the variable row.
                        invokeArguments.Add(
                            Expression.Invoke(
                                procedureExpression,
                                TransformToExpression.OwnerParameterExpression,
                                TransformToExpression.ExecutionOptionsParameterExpression,
                                TransformToExpression.SqlExecutionStepParameterExpression,
                                TransformToExpression.SparseArrayPoolParameterExpression,
                                TransformToExpression.QueryStateParameterExpression,
                                Expression.Constant(null, typeof(ISparseArray)),
                                variableRowVariable,
                                Expression.Constant(null, typeof(SqlColumnDefinitionCollection)),
                                Expression.Constant(null, typeof(ISparseArray)),
                                Expression.Constant(null, typeof(ISparseArray)),
                                Expression.Constant(null, typeof(SqlColumnDefinitionCollection)),
                                Expression.Constant(null, typeof(ISparseArray))));
                    }

                    // The variable row is scoped to this block; the block's value is its last
                    // expression, which is the result of the invocation.
                    return Expression.Block(
                        new[] { variableRowVariable },
                        invokeArguments);
                }
            }

            // Reached only when GetProcedure returned null for the resolved name.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpse030",
                StringifyFormat.FormatSafe(
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_pse030_user_message_par2"),
                    ExpressionUtility.GetPrefixForErrorMessage(owner,executionOptions, ctx), procedureName));
        }

        /// <summary>
        /// Parses the return statement.
        /// </summary>
        internal static Expression ParseReturn(
            Draritix.Basics.GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlReturnStatementContext ctx, PSqlScope scope, QueryPlanState queryPlanState)
        {
            // RETURN is rejected while parsing the body of a parallel worker; the error carries a
            // translated hint passed as kindRequest.
            if (scope.IsInsideParallelWorkerParse)
                throw new ValidationException(owner, executionOptions, "itgenpsp015", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp015_msg_par1"), ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx)), kindRequest: Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp015_hint"));

            Expression result = scope.ExpressionParser.Transform.VisitExpression(ctx.expression()).Expression;

            // Records on the shared scope that the routine body contains at least one RETURN.
            scope.HadReturnStatement = true;

            // The value is converted to object and jumps to the scope's shared return label, so
            // every RETURN in one routine targets the same label.
            return Expression.Return(
                scope.ReturnLabelTarget,
                Coerce.ConvertToObject(owner, executionOptions,  sqlExecutionStep, result));
        }

        /// <summary>
        /// Parses a raise statement.
        /// </summary>
        internal static Expression ParseRaise(
            Draritix.Basics.GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlRaiseStatementContext ctx, PSqlScope scope, QueryPlanState queryPlanState)
        {
            // The predefined exception tokens are tested in a fixed order, and only the first one
            // present decides the exception type.
            if (ctx.RAISE() != null)
            {
                PSqlExceptions exceptionType;

                if (ctx.INVALID_NUMBER() != null)
                {
                    exceptionType= PSqlExceptions.InvalidNumber;
                }
                else if (ctx.NO_DATA_FOUND() != null)
                {
                    exceptionType = PSqlExceptions.NoDataFound;
                }
                else if (ctx.PROGRAM_ERROR() != null)
                {
                    exceptionType = PSqlExceptions.ProgramError;
                }
                else if (ctx.TOO_MANY_ROWS() != null)
                {
                    exceptionType = PSqlExceptions.TooManyRows;
                }
                else if (ctx.VALUE_ERROR() != null)
                {
                    exceptionType = PSqlExceptions.ValueError;
                }
                else if (ctx.ZERO_DIVIDE() != null)
                {
                    exceptionType = PSqlExceptions.ZeroDivide;
                }
                else if (scope.InExceptionBlock)
                {
                    return Expression.Rethrow();
                }
                else
                {
                    throw new DraritixSqlException(owner, executionOptions,
                        "itgenpse025", StringifyFormat.FormatSafe(
                            Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                    "fenladex_sql_pse025_user_message_par2"),
                            ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx), ctx.GetOriginalText()));
                }

                // For predefined exceptions, the code and translated message are resolved once at
                // parse time and embedded as constants; kind request and natural key are passed as
                // null.
                var exceptionInfo = GetExceptionInfo(owner, executionOptions, ctx, exceptionType, scope);

                return Expression.Throw(
                    Expression.Call(
                        createValidationExceptionMethodInfo,
                        TransformToExpression.OwnerParameterExpression,
                        TransformToExpression.ExecutionOptionsParameterExpression,
                        TransformToExpression.SqlExecutionStepParameterExpression,
                        Expression.Constant(exceptionInfo.messageCode, typeof(string)),
                        Expression.Constant(exceptionInfo.message, typeof(string)),
                        Expression.Constant(null, typeof(string)),
                        Expression.Constant(null, typeof(string))));
            }
            else if (ctx.RAISE_APPLICATION_ERROR() != null)
            {
                Dictionary<string, ExpressionAndFilter> expressions;

                // The four parameter definitions are listed in this order, so positional arguments
                // map to message_code, message, kind_request and natural_key in turn. message_code
                // and message have true as the fifth constructor argument, while the other two
                // have false.
                if (ctx.numberedOrNamedExpressionList() != null)
                {
                    var procedureParameters = new List<TableFunctionParameter>
                      {
                          new TableFunctionParameter(owner, executionOptions, "message_code", "string", "varchar2", true, null, null, null, null, null, false),
                          new TableFunctionParameter(owner, executionOptions, "message", "string", "varchar2", true, null, null, null, null, null, false),
                          new TableFunctionParameter(owner, executionOptions, "kind_request", "string", "varchar2", false, null, null, null, null, null, false),
                          new TableFunctionParameter(owner, executionOptions, "natural_key", "string", "varchar2", false, null, null, null, null, null, false)
                      };

                    expressions = scope.ExpressionParser.Transform.GetNumberedOrNamedExpressions(owner, executionOptions, sqlExecutionStep, ctx.numberedOrNamedExpressionList(), scope.ExpressionParser, "raise_application_error", procedureParameters);
                }
                else
                {
                    // Without an argument list the dictionary stays empty, so all four values fall
                    // back to typed null string constants below.
                    expressions = new Dictionary<string, ExpressionAndFilter>(SqlUtility.ColumnNameComparer);
                }

                Expression messageCodeExpression;

                // Each argument that is missing becomes a null string constant, so the exception
                // factory always receives exactly four string expressions.
                if (expressions.TryGetValue("message_code", out var messageCodeExpressionAndFilter))
                {
                    messageCodeExpression = messageCodeExpressionAndFilter.Expression;
                }
                else
                {
                    messageCodeExpression = Expression.Constant(null, typeof(string));
                }

                Expression messageExpression;

                if (expressions.TryGetValue("message", out var messageExpressionAndFilter))
                {
                    messageExpression = messageExpressionAndFilter.Expression;
                }
                else
                {
                    messageExpression = Expression.Constant(null, typeof(string));
                }

                Expression kindRequestExpression;

                if (expressions.TryGetValue("kind_request", out var kindRequestExpressionAndFilter))
                {
                    kindRequestExpression = kindRequestExpressionAndFilter.Expression;
                }
                else
                {
                    kindRequestExpression = Expression.Constant(null, typeof(string));
                }

                Expression naturalKeyExpression;

                if (expressions.TryGetValue("natural_key", out var naturalKeyExpressionAndFilter))
                {
                    naturalKeyExpression = naturalKeyExpressionAndFilter.Expression;
                }
                else
                {
                    naturalKeyExpression = Expression.Constant(null, typeof(string));
                }

                // All four values are converted to string, so an argument such as a numeric code
                // reaches the factory in string form, and the exception is created and thrown only
                // when the statement executes.
                return Expression.Throw(
                    Expression.Call(
                        createValidationExceptionMethodInfo,
                        TransformToExpression.OwnerParameterExpression,
                        TransformToExpression.ExecutionOptionsParameterExpression,
                        TransformToExpression.SqlExecutionStepParameterExpression,
                        Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, messageCodeExpression),
                        Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, messageExpression),
                        Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, kindRequestExpression),
                        Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, naturalKeyExpression)));
            }

            // Reached when neither RAISE nor RAISE_APPLICATION_ERROR is present in the statement.
            throw new DraritixSqlException(owner, executionOptions,
                "itgenpse018", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse018_user_message_par2"),
                    ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx), ctx.GetOriginalText()));
        }

        /// <summary>
        /// Maps an exception kind to its message code and translated message. ParallelError,
        /// LockTimeout and DeadlockDetected are covered here even though ParseRaise never passes
        /// them. Any other value raises itgenpse060, which names the kind; a null ctx leaves the
        /// error prefix empty.
        /// </summary>
        private static (string messageCode, string message) GetExceptionInfo(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, ParserRuleContext ctx, PSqlExceptions exceptionType, PSqlScope scope)
        {
            switch (exceptionType)
            {
                case PSqlExceptions.ParallelError:
                    return ("itgenpsp002", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp002_msg"));
                case PSqlExceptions.LockTimeout:
                    return ("itgenpsp010", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp010_msg"));
                case PSqlExceptions.DeadlockDetected:
                    return ("itgenpsp011", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp011_msg"));
                case PSqlExceptions.InvalidNumber:
                    return ("itgenpse019", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse019_user_message"));
                case PSqlExceptions.NoDataFound:
                    return ("itgenpse020", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse020_user_message"));
                case PSqlExceptions.ProgramError:
                    return ("itgenpse021", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse021_user_message"));
                case PSqlExceptions.TooManyRows:
                    return ("itgenpse022", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse022_user_message"));
                case PSqlExceptions.ValueError:
                    return ("itgenpse023", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse023_user_message"));
                case PSqlExceptions.ZeroDivide:
                    return ("itgenpse024", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse024_user_message"));
            }

            throw new DraritixSqlException(owner, executionOptions,
                "itgenpse060", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_pse060_user_message_par2"),
                    (ctx == null ? string.Empty : ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx))
                    , exceptionType));
        }

        /// <summary>
        /// Every handler built here shares one handler block number from the debug unit, which ties
        /// all WHEN clauses of this exception block together.
        /// </summary>
        private static List<PSqlDebugHandler> GetDebugHandlers(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions,  SqlExecutionStep sqlExecutionStep, PSqlDebugUnit debugUnit, PSqlExceptionBlockContext exceptionBlock, PSqlScope scope)
        {
            // Create specific handlers to push on the stack per exception type.

            var handlers = new List<PSqlDebugHandler>();

            // Create a new block id to tie the handlers to this exception block.

            var handlerBlockNumber = debugUnit.NewHandlerBlockNumber();

            // Named WHEN clauses are processed first and in source order, each adding one handler.
            var namedExceptionWhenClauses = exceptionBlock.pSqlExceptionWhenName();

            if (namedExceptionWhenClauses != null)
            {
                foreach (var exceptionWhenClause in namedExceptionWhenClauses)
                {
                    // Handler names are stored in upper case, and a clause whose name parses to
                    // null gets an empty name.
                    var name = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, exceptionWhenClause.pSqlVariableName())?.ToUpperInvariant()
                        ?? string.Empty;

                    // The expected codes come from GetExpectedExceptionCodes, which throws for
                    // unknown names, so an invalid name fails while the handlers are being built.
                    // The clause's start line is recorded on the handler.
                    handlers.Add(new PSqlDebugHandler(debugUnit, handlerBlockNumber,
                        name, GetExpectedExceptionCodes(owner, executionOptions, sqlExecutionStep, exceptionWhenClause, scope), exceptionWhenClause.Start.Line));
                }
            }

            // A WHEN OTHERS clause becomes a single handler named OTHERS with a null code list,
            // added after all named handlers.
            var defaultExceptionWhenClauses = exceptionBlock.pSqlExceptionWhenOthers();

            if (defaultExceptionWhenClauses != null)
            {
                handlers.Add(new PSqlDebugHandler(debugUnit, handlerBlockNumber,
                        "OTHERS",
                        null,
                        defaultExceptionWhenClauses.Start.Line));
            }

            return handlers;
        }

        /// <summary>
        /// Creates a Handler step point labeled with the lower-cased name, so handler NO_DATA_FOUND
        /// is shown as "when no_data_found", and links the handler and the step point in both
        /// directions.
        /// </summary>
        private static PSqlStepPoint AddHandlerStepPoint(PSqlDebugUnit debugUnit, PSqlDebugHandler handler, ParserRuleContext handlerContext, PSqlScope scope)
        {
            var stepPoint = debugUnit.AddStepPoint(PSqlStepPointKind.Handler, $"when {handler.Name.ToLowerInvariant()}", handlerContext, scope, true);

            stepPoint.Handler = handler;

            handler.StepPoint = stepPoint;

            return stepPoint;
        }


        private static List<string> GetExpectedExceptionCodes(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,PSqlExceptionWhenNameContext exceptionContext, PSqlScope scope)
        {
            // The parsed name is upper-cased before lookup; a null name stays null and is passed
            // on as such.
            var exceptionName = TransformToExpression.ParseVariableName(
                    owner, executionOptions, sqlExecutionStep,
                    exceptionContext.pSqlVariableName())
                ?.ToUpper();

            // A null result means the name does not match any predefined exception, which raises
            // itgenpse061 quoting both the name and the clause text.
            var expectedCodes = GetPredefinedExceptionMessageCodes(owner, executionOptions, exceptionName, exceptionContext);

            if (expectedCodes == null)
            {
                throw new ValidationException(owner, executionOptions,
                    "itgenpse061", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse061_user_message_par3"),
                        ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, exceptionContext),
                        exceptionName,
                        exceptionContext.GetOriginalText()));
            }

            return expectedCodes;
        }


    }

}
