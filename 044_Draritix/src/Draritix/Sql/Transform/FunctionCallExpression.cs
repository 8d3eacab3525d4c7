/*
 * Represents a function call in an expression tree, as a function name and an array of argument
 * expressions. Optimize first optimizes each argument. When the optimizer mode includes constant
 * folding and every argument is a ConstantValueExpression, it binds the call through
 * ComparisonBuilder with a freshly built ExpressionContext. If that binding yields a LINQ
 * ConstantExpression, the call is replaced by a ConstantValueExpression holding its value.
 * Otherwise a new FunctionCallExpression with the optimized arguments is returned.
 * GetExpressionMeta binds the node in the caller's context, and Resolve returns the node
 * unchanged.
 */
using System.Linq;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

using A;

using App.Firehose;

namespace Draritix.Sql.Transform;

internal sealed class FunctionCallExpression
    :
        ExpressionBase
{
    public FunctionCallExpression(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string originalExpressionText,
        string function,
        FirehoseSettings[] expressions

    )
        :
        base(
            owner,
            executionOptions,
            originalExpressionText
        )
    {
        FunctionName = function;
        Arguments = expressions;
    }

    /// <summary>
    /// The name of the function.
    /// </summary>
    public string FunctionName { get; }

    /// <summary>
    /// Parameters of the function.
    /// </summary>
    public FirehoseSettings[] Arguments { get; }

    #region Overrides of ExpressionBase

    /// <inheritdoc />
    public override FirehoseSettings Optimize(
        GlobalState       owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep?       sqlExecutionStep
        , OptimizerContext         executionEnvironment
        , OptimizerMode       optimizer
    )
    {
        // Each argument is optimized with the same flags and context before any folding decision,
        // so nested calls fold from the inside out. A null Arguments array stays null instead of
        // becoming empty.
        var optimizedExpressions =
            Arguments != null
                ? Arguments
                    .Select(
                        expression =>
                            expression
                                .Optimize(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    executionEnvironment,
                                    optimizer)
                    ).ToArray()
                : null;

        // Without the ConstantFolding flag, the call is rebuilt around its optimized arguments and
        // is never evaluated.
        if (!optimizer.HasFlag(OptimizerMode.ConstantFolding))
        {
            return
                new FunctionCallExpression(
                    owner,
                    executionOptions,
                    OriginalExpressionText,
                    FunctionName,
                    optimizedExpressions
                );
        }

        // Folding is tried when the argument list is null or when every argument became a
        // constant. All returns true on an empty array, so a call with zero arguments is also
        // evaluated here. A list such as [ConstantValueExpression, ParameterExpression] fails this
        // test and goes to the final return.
        if (optimizedExpressions is not { } ||
            optimizedExpressions.All(expression => expression is ConstantValueExpression))
        {
            // The call is bound in a fresh ExpressionContext that takes only the session from the
            // optimizer context, together with new audit information, an environment in PSQL query
            // mode and operator info for that session. The result's Expression is cast with as, so
            // a non-constant result becomes null instead of throwing.
            var functionExpressionEvaluated =
                ComparisonBuilder.Bind(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , new ExpressionContext(
                        owner,
                        executionOptions,
                        executionEnvironment.Session,
                        new ResultSetAuditInformation(owner, executionOptions),
                        new ExecutionEnvironment(null, QueryMode.PSQL),
                        new SqlOperatorInfo(executionEnvironment.Session),
                        null
                    )
                    , new FunctionCallExpression(
                        owner,
                        executionOptions,
                        OriginalExpressionText,
                        FunctionName,
                        optimizedExpressions
                    )
                ).Expression as ConstantExpression;

            // A constant result replaces the whole call with its value. Any other bound shape
            // keeps the call, now holding the optimized arguments.
            return
                functionExpressionEvaluated is { }
                    ? new ConstantValueExpression(
                        owner,
                        executionOptions,
                        OriginalExpressionText,
                        functionExpressionEvaluated.Value
                    )
                    : new FunctionCallExpression(
                        owner,
                        executionOptions,
                        OriginalExpressionText,
                        FunctionName,
                        optimizedExpressions
                    )
                    ;
        }

        // Reached when folding is enabled but at least one argument is still not a constant. Like
        // every path here except folding, it returns a new node instead of this one.
        return
            // Not constant.
            new FunctionCallExpression(
                owner,
                executionOptions,
                OriginalExpressionText,
                FunctionName,
                optimizedExpressions
            );
    }

    /// <inheritdoc />
    public override FirehoseSettings Resolve(
        GlobalState       owner
        , ExecutionOptions executionOptions
    )
    {
        // Returns this node unchanged, so the function name is not resolved and the arguments are
        // not visited in this pass.
        return this;
    } /* Resolve */

    /// <inheritdoc />
    public override ExpressionMeta GetExpressionMeta(
        GlobalState       owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep?       sqlExecutionStep
        , ExpressionContext         executionEnvironment
    )
    {
        // Binds this node with the caller's context and returns the result directly, with no
        // folding. It is the same binder that Optimize uses for constant arguments.
        return
            ComparisonBuilder.Bind(
                owner
                , executionOptions
                , sqlExecutionStep
                , executionEnvironment
                , this
            );
    }

    #endregion
}
