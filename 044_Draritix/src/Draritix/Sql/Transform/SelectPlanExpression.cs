/*
 * Wraps a select statement execution plan as a node of the expression type. Optimizing and binding
 * return the same instance and leave the plan as given. The node cannot be compiled on its own,
 * because building an expression always throws, so the plan is reachable only through SelectPlan.
 */
using A;
using App.Firehose;
using Draritix.Basics;
using Draritix.Sql.V2;

namespace Draritix.Sql.Transform;

/// <summary>
/// Definition of an expression holding a select statement execution plan.
/// </summary>
internal sealed class SelectPlanExpression : ArithmeticOperationBase
{
    public SelectPlanExpression(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string originalExpressionText, SelectStatementExecutionPlan selectStatementExecutionPlan)
        : base(owner, executionOptions, originalExpressionText)
    {
        SelectPlan = selectStatementExecutionPlan;
    }

    public SelectStatementExecutionPlan SelectPlan { get; }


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
        // Compiling fails with code itgensql610 and passes the concrete type name to the
        // exception.
        throw new DraritixSystemException(executionBlock, executionOptions, "itgensql610", "Not available.", null, null, GetType().FullName);
    }
}
