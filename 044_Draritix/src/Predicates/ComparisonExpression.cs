/*
 * Represents a comparison between a left and a right FirehoseSettings operand, with a negation
 * flag and the original expression text passed to ExpressionBase. No comparison operator is stored
 * in the node. Optimize and Resolve return this instance, so the operands are not folded or
 * resolved through it. GetExpressionMeta always throws a DraritixSystemException, so a caller
 * cannot bind this node.
 */
using Draritix.Basics;
using Draritix.Sql.Transform;
using Draritix.Sql.V2;

using A;

using App.Firehose;

namespace Predicates;

internal sealed class ComparisonExpression
    :
        ExpressionBase
{
    public ComparisonExpression(
        GlobalState owner
        , ExecutionOptions executionOptions
        , string                    originalExpressionText
        , bool        isNegated,
        FirehoseSettings leftOperand,
        FirehoseSettings rightOperand
    )
        :
            base(
                owner,
                executionOptions,
                originalExpressionText
            )
    {
        // The flag and the operands are stored in the order given. The operands share one type, so
        // swapping them at a call site compiles without error.
        IsNegated    = isNegated;
        LeftOperand  = leftOperand;
        RightOperand = rightOperand;
    }

    public bool IsNegated { get; }

    public FirehoseSettings LeftOperand { get; }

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
        // Returns the same node, so two constant operands stay a comparison instead of becoming a
        // constant, even when constant folding is enabled.
        return this;
    } /* Optimize */

    /// <inheritdoc />
    public override FirehoseSettings Resolve(
        GlobalState       owner
        , ExecutionOptions executionOptions
    )
    {
        // Resolve leaves both operands and the negation flag as they are.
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
        // A request for metadata always ends in this system exception, which names this type.
        throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql619",
            $"Not available.",
            null,
            null,
            GetType().FullName
        );
    } /* GetExpressionMeta */

    #endregion
}
