/*
 * Represents a null test on a single FirehoseSettings operand, with a negation flag and the
 * original expression text passed to ExpressionBase. Optimize and Resolve both return this
 * instance, so a constant operand is not folded into a result here. GetExpressionMeta always
 * throws a DraritixSystemException, so a caller cannot bind this node to metadata.
 */
using Draritix.Basics;
using Draritix.Sql.Transform;
using Draritix.Sql.V2;

using A;

using App.Firehose;

namespace Predicates;

internal sealed class NullTestExpression
    :
        ExpressionBase
{
    public NullTestExpression(
        GlobalState owner
        , ExecutionOptions executionOptions
        , string originalExpressionText
        , bool isNegated,
        FirehoseSettings expression
    )
        :
            base(
                owner,
                executionOptions,
                originalExpressionText
            )
    {
        IsNegated = isNegated;
        // The constructor parameter named expression is exposed as Operand and stored without a
        // null check.
        Operand   = expression;
    }

    public bool IsNegated { get; }

    public FirehoseSettings Operand { get; }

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
        // Returns this node unchanged, so the operand is not optimized and a test on a constant is
        // not evaluated, whatever the flags are.
        return this;
    } /* Optimize */

    /// <inheritdoc />
    public override FirehoseSettings Resolve(
        GlobalState       owner
        , ExecutionOptions executionOptions
    )
    {
        // Resolve also returns the same instance without visiting the operand.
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
        // Every request for metadata fails with this system exception, which names this type.
        throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql618",
            $"Not available.",
            null,
            null,
            GetType().FullName
        );
    } /* GetExpressionMeta */

    #endregion
}
