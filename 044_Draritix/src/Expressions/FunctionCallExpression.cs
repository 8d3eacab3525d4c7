/*
 * Represents a call by name with an argument array, and tries to fold it into a constant.
 * FoldConstantArguments first runs A on every argument. When ConstantFolding is set and every
 * folded argument is a ConstantValueExpression, it evaluates a temporary call through
 * ExpressionEvaluator.A and turns a ConstantExpression result into a ConstantValueExpression.
 * Otherwise it returns a new call built on the folded arguments. BuildExpressionMeta hands this
 * call to the same evaluator.
 */
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using A;
using Queries;

namespace Expressions;

internal sealed class FunctionCallExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, string name, Expression2[] arguments)
  : ExpressionBase(owner, executionOptions, originalExpressionText)
{
    public string Name => name;
    public Expression2[] Arguments => arguments;

    /// <inheritdoc/>
    public override Expression2 FoldConstantArguments(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
    {
        // A null Arguments array gives a null foldedArguments rather than an empty one.
        Expression2[]? foldedArguments =
            this.Arguments?.Select(argument => argument.A(globalState, executionOptions, sqlExecutionStep, parserState, optimizerMode)).ToArray();

        // The bitwise test lets ConstantFolding be combined with other OptimizerMode flags.
        if ((optimizerMode & OptimizerMode.ConstantFolding) == OptimizerMode.ConstantFolding)
        {
            // The comparison with false is also true when foldedArguments is null. So a call with
            // no argument array is evaluated, as is one with an empty array. Example: f(1, 2) with
            // both arguments folded to constants is evaluated, while f(1, x) is kept as a call.
            if (foldedArguments?.All(argument => argument is ConstantValueExpression) != false)
            {
                // The evaluation context is built from parserState.A, with fresh audit information
                // and scope values and a PSQL execution environment.
                var constantExpression =
                    ExpressionEvaluator.
                      A(globalState,
                        executionOptions,
                        sqlExecutionStep,
                        new EvaluationContext(globalState, executionOptions, parserState.A, new ResultSetAuditInformation(globalState, executionOptions), new ExecutionEnvironment(null, QueryMode.PSQL), new ScopeValues(parserState.A), null), new FunctionCallExpression(globalState, executionOptions, base.A, this.Name, foldedArguments)).Expression as System.Linq.Expressions.ConstantExpression;

                // Only a ConstantExpression result counts as a fold. Any other evaluator result
                // keeps the call, now with its folded arguments.
                if (constantExpression != null)
                {
                    return new ConstantValueExpression(globalState, executionOptions, base.A, constantExpression.Value);
                }

                return
                  new FunctionCallExpression(globalState, executionOptions, base.A, this.Name, foldedArguments);
            }

            return
              new FunctionCallExpression(globalState, executionOptions, base.A, this.Name, foldedArguments);
        }
        else
        {
            return
              new FunctionCallExpression(globalState, executionOptions, base.A, this.Name, foldedArguments);
        }
    }

    /// <inheritdoc/>
    public override Expression2 Simplify(GlobalState globalState, ExecutionOptions executionOptions)
    { return this; }

    /// <inheritdoc/>
    public override ExpressionMeta BuildExpressionMeta(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext evaluationContext)
    { return ExpressionEvaluator.A(globalState, executionOptions, sqlExecutionStep, evaluationContext, this); }
}
