/*
 * Holds a function step as a FirehoseStepBase: a function name, two FirehoseSettings expressions
 * and an array of FunctionArgument values, all set once in the constructor. Optimize and Resolve
 * return the same instance. As a result, the name is never looked up and the arguments are never
 * rewritten by either pass.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

namespace App.Firehose;

internal sealed class FunctionPlanNode
    :
        FirehoseStepBase
{
    public FunctionPlanNode(
        GlobalState owner
        , ExecutionOptions executionOptions
        , string functionName
        , FirehoseSettings passingExpression
        , FirehoseSettings literalExpression
        , FunctionArgument[] arguments
    )
        :
            base(
                owner,
                executionOptions
            )
    {
        // The name is stored as given, with no check for null or empty text.
        FunctionName      = functionName;
        PassingExpression = passingExpression;
        LiteralExpression = literalExpression;
        // The arguments array is kept by reference, not copied, and a null array is accepted as
        // is.
        Arguments         = arguments;
    }

    public string FunctionName { get; }

    public FirehoseSettings PassingExpression { get; }

    public FirehoseSettings LiteralExpression { get; }

    public FunctionArgument[] Arguments { get; }

    #region Overrides of FirehoseStepBase

    /// <inheritdoc />
    public override FirehoseStepBase Optimize(
        GlobalState       owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep?       sqlExecutionStep
        , OptimizerContext         optimizerContext
        , OptimizerMode       optimizer
    )
    {
        // Returns this node as it is, so the function's arguments are not optimized through this
        // step.
        return this;
    } /* Optimize */

    /// <inheritdoc />
    public override FirehoseStepBase Resolve(
        GlobalState       owner
        , ExecutionOptions executionOptions
    )
    {
        return this;
    } /* Resolve */

    #endregion
}
