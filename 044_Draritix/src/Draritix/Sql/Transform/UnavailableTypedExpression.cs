/*
 * Pairs an operand expression with a data type descriptor and cannot be evaluated. Optimize and
 * Bind both return the same instance, so the operand is never optimized or bound through this
 * node. Building an expression always throws.
 */
using A;
using App.Firehose;
using Draritix.Basics;
using Draritix.Sql.V2;

namespace Draritix.Sql.Transform;

/// <summary>
/// Definition of an expression with a type descriptor that can not be evaluated.
/// </summary>
internal sealed class UnavailableTypedExpression : ArithmeticOperationBase
{
    public UnavailableTypedExpression(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string originalExpressionText,
        FirehoseSettings operand,
        DataTypeDescriptor descriptor)
        : base(owner, executionOptions, originalExpressionText)
    {
        Operand = operand;
        Descriptor = descriptor;
    }

    public FirehoseSettings Operand { get; }
    public DataTypeDescriptor Descriptor { get; }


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
        // Compilation fails with code itgensql613 and the concrete type name, without looking at
        // the operand or the descriptor.
        throw new DraritixSystemException(executionBlock, executionOptions, "itgensql613", "Not available.", null, null, GetType().FullName);
    }
}
