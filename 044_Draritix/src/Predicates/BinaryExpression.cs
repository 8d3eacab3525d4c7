/*
 * Represents a binary expression with a left and a right FirehoseSettings operand, with the
 * original expression text passed to ExpressionBase. There is no operator field, so the node holds
 * only the two operands. Optimize and Resolve return this same instance, so neither operand is
 * folded or rewritten through it. GetExpressionMeta always throws a DraritixSystemException, so a
 * caller cannot get metadata from this node.
 */
using Draritix.Basics;
using Draritix.Sql.Transform;
using Draritix.Sql.V2;

using A;

using App.Firehose;

namespace Predicates;

internal sealed class BinaryExpression
    :
        ExpressionBase
{
    public BinaryExpression(
        GlobalState owner
        , ExecutionOptions executionOptions
        , string originalExpressionText
        , FirehoseSettings leftOperand,
        FirehoseSettings rightOperand
    )
        :
            base(
                owner,
                executionOptions,
                originalExpressionText
            )
    {
        // The operands are stored in the order given and have the same type, so a call site that
        // swaps them still compiles. No null check is made.
        LeftOperand  = leftOperand;
        RightOperand = rightOperand;
    }

    /// <summary>
    /// The expression at the left.
    /// </summary>
    public FirehoseSettings LeftOperand { get; }

    /// <summary>
    /// The expression at the right.
    /// </summary>
    public FirehoseSettings RightOperand { get; }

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
        // Returns this node unchanged, so constant operands are not folded into a single value and
        // parameter operands are not substituted here, whatever the optimizer flags are.
        return this;
    } /* Optimize */

    /// <inheritdoc />
    public override FirehoseSettings Resolve(
        GlobalState       owner
        , ExecutionOptions executionOptions
    )
    {
        // Resolve also returns the same instance, without visiting either operand.
        return
            this;
    }

    /// <inheritdoc />
    public override ExpressionMeta GetExpressionMeta(
        GlobalState       owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep?       sqlExecutionStep
        , ExpressionContext         executionEnvironment
    )
    {
        // Every call fails with a system exception carrying this type's full name. Any code that
        // asks an expression tree for metadata must not reach this node.
        throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql620",
            $"Not available.",
            null,
            null,
            GetType().FullName
        );
    } /* GetExpressionMeta */

    #endregion
}
