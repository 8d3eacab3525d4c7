/*
 * Holds a case expression as an array of when branches plus an else branch, both stored as given
 * with no null checks. Optimizing and binding return the same instance unchanged. The node cannot
 * be compiled, because building an expression always throws, so the branches are only carried as
 * data that can be read through Whens and ElseBranch.
 */
using A;
using App.Firehose;
using Draritix.Basics;
using Draritix.Sql.V2;

namespace Draritix.Sql.Transform;

/// <summary>
/// Definition of a case expression with its when branches and else branch.
/// </summary>
internal sealed class CaseExpression : ArithmeticOperationBase
{
    public CaseExpression(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string originalExpressionText,
        UnsupportedBinaryExpression[] whens,
        FirehoseSettings elseExpression)
        : base(owner, executionOptions, originalExpressionText)
    {
        Whens = whens;
        ElseBranch = elseExpression;
    }

    public UnsupportedBinaryExpression[] Whens { get; }
    public FirehoseSettings ElseBranch { get; }


    public override FirehoseSettings Optimize(
        GlobalState? executionBlock,
        ExecutionOptions executionOptions,
        SqlExecutionStep? statementExecutionPlan,
        OptimizerContext context,
        OptimizerMode mode)
    {
        return this;
    }

    public override FirehoseSettings Bind(
        GlobalState? executionBlock,
        ExecutionOptions executionOptions)
    {
        return this;
    }

    public override ExpressionMeta BuildExpression(GlobalState executionBlock, ExecutionOptions executionOptions,
        SqlExecutionStep? statementExecutionPlan, ExpressionContext expressionContext)
    {
        // Compiling fails with code itgensql612, and the concrete type name is passed as the
        // exception's last argument.
        throw new DraritixSystemException(executionBlock, executionOptions, "itgensql612", "Not available.", null, null, GetType().FullName);
    }
}
