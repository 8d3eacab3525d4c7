/*
 * Maps PSQL predefined exception names to the message codes that should match them, and builds
 * expressions for the null statement and for loop bodies. GetPredefinedExceptionMessageCodes
 * switches on an upper-case name, adds any fixed extra codes, and then appends the code that
 * GetExceptionInfo returns for the matched exception. ParseLoopBodyWithMemoResets pushes a frame
 * onto scope.LoopMemoResetFrames before it parses the body and pops it afterwards. It then puts
 * calls that invalidate each memo id recorded in that frame in front of the body. When a debug
 * unit is present and the enclosing statement is a loop, it also adds a pass step point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Sql.V1.Debugging;
using static Draritix.Sql.V1.TransformToExpression;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Parser for PSQL scripts.
    /// </summary>
    internal static partial class PSqlParser
    {
        /// <summary>
        /// List predefined exceptions.
        /// </summary>
        /// <param name="owner">Global configuration.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="exceptionNameUpper">Name of the exceptions (must be in upper-case).</param>
        /// <param name="ctx">Parser context to prevent exceptions lacking this detail.</param>
        /// <returns>List with message codes.</returns>
        internal static List<string> GetPredefinedExceptionMessageCodes(GlobalState owner, ExecutionOptions executionOptions, string exceptionNameUpper, ParserRuleContext ctx)
        {
            // A capacity of 3 covers the largest case: ZERO_DIVIDE adds two fixed codes plus the
            // exception's own code.
            List<string> messageCodes = new List<string>(3);

            PSqlExceptions psqlException;

            // The match is exact and case-sensitive, so callers must upper-case the name first.
            switch (exceptionNameUpper)
            {
                case "PARALLEL_ERROR":
                    psqlException = PSqlExceptions.ParallelError;

                    break;

                case "LOCK_TIMEOUT":
                    psqlException = PSqlExceptions.LockTimeout;

                    break;

                case "DEADLOCK_DETECTED":
                    psqlException = PSqlExceptions.DeadlockDetected;

                    break;

                case "INVALID_NUMBER":
                    psqlException = PSqlExceptions.InvalidNumber;

                    break;

                case "NO_DATA_FOUND":
                    psqlException = PSqlExceptions.NoDataFound;
                    messageCodes.Add(NoDataFoundExceptionMessageCode);

                    break;

                case "PROGRAM_ERROR":
                    psqlException = PSqlExceptions.ProgramError;

                    break;

                case "TOO_MANY_ROWS":
                    psqlException = PSqlExceptions.TooManyRows;
                    messageCodes.Add("itgenpse009");

                    break;

                case "VALUE_ERROR":
                    psqlException = PSqlExceptions.ValueError;
                    messageCodes.Add("itgenpse581");

                    break;

                case "ZERO_DIVIDE":
                    psqlException = PSqlExceptions.ZeroDivide;
                    messageCodes.Add("itgenttn082");
                    messageCodes.Add("itgenttn083");

                    break;

                default:
                    // An unknown name returns null rather than an empty list, so callers have to
                    // check for null.
                    return null;
            }
            // The trailing argument is null, and Item1 of the result is taken as the exception's
            // message code. That code always goes last. For ZERO_DIVIDE the list is itgenttn082,
            // itgenttn083, and then the code from GetExceptionInfo.
            var psqlExceptionInfo = GetExceptionInfo(owner, executionOptions, ctx, psqlException, null);
            string messageCodeOfException = psqlExceptionInfo.Item1;
            messageCodes.Add(messageCodeOfException);

            return messageCodes;
        }

        /// <summary>
        /// Parse the no-operation statement.
        /// </summary>
        /// <param name="owner">Global configuration.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The object to send extra information to.</param>
        /// <param name="ctx">Context from the parser.</param>
        /// <param name="scope">Start values for this context.</param>
        /// <param name="queryPlanState">State for plan analyzers.</param>
        /// <returns>Expression with the result (object result - null).</returns>
        internal static Expression ParseNull(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlNullStatementContext ctx, PSqlScope scope, QueryPlanState queryPlanState)
        {
            // A null statement compiles to a constant null expression, and none of the parameters
            // are used.
            var valueTypeExpression = Expression.Constant(null);

            return valueTypeExpression;
        }


        private static Expression ParseLoopBodyWithMemoResets(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlBlockOrStatementsContext bodyContext, PSqlScope scope, QueryPlanState queryPlanState)
        {
            // This frame must be pushed before the body is parsed and popped right after. That way
            // each loop, including nested ones, collects its own memo ids.
            scope.LoopMemoResetFrames.Push(new List<int>());

            PSqlDebugUnit debugUnit = scope.DebugUnit;

            PSqlStepPoint passStepPoint = null;
            if (debugUnit != null)
            {
                PSqlStepPoint currentCompileParent = debugUnit.CurrentCompileParent;
                // A pass step point is added only when the current compile parent is a loop
                // statement. It is linked back to that parent.
                if (currentCompileParent?.StatementKind == "loop")
                {
                    passStepPoint = debugUnit.AddPassStepPoint(currentCompileParent, scope);
                    currentCompileParent.PassStepPoint = passStepPoint;
                }
            }

            Expression bodyExpression = ParsePSqlBlockOrStatements(owner, executionOptions, sqlExecutionStep, bodyContext, scope, queryPlanState);
            if (debugUnit != null && passStepPoint != null)
            {
                debugUnit.EndStatement(passStepPoint);
                // The step callback is placed ahead of the body, so it runs each time the body
                // runs.
                bodyExpression = Expression.Block(GetOnStepExpression(passStepPoint), bodyExpression);
            }

            List<int> loopMemoResetFrame = scope.LoopMemoResetFrames.Pop();

            // If no memo ids were recorded, the body is returned unchanged and no extra block is
            // built.
            if (loopMemoResetFrame.Count == 0)
            {
                return bodyExpression;
            }

            // One invalidate call is made per recorded id, in the recorded order, followed by the
            // body. The block's value is therefore the body's value. For a frame of [4, 7] the
            // block runs the invalidate for 4, then for 7, then the body.
            var resetExpressions = loopMemoResetFrame
                .Select(
                    (memoId) =>
                        (Expression)Expression.Call(
                            invalidateNonCorrelatedSubqueryMemoMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            QueryStateParameterExpression,
                            Expression.Constant(memoId))
                )
                .Append(bodyExpression);

            return Expression.Block(resetExpressions);
        }
    }
}
