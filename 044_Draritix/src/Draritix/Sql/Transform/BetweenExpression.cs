/*
 * Represents a BETWEEN-style test as an ExpressionBase. It holds a test expression, a lower bound,
 * an upper bound and a negation flag, and passes the original expression text to the base class.
 * Optimize and Resolve return this same node, so the operands are never folded, substituted or
 * rewritten through it. GetExpressionMeta always throws a DraritixSystemException, so a caller
 * cannot bind this node to metadata.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

using App.Firehose;

namespace Draritix.Sql.Transform;

internal sealed class BetweenExpression
    :
        ExpressionBase
{
    public BetweenExpression(
        GlobalState owner
        , ExecutionOptions                                                            executionOptions
        , string originalExpressionText
        , bool                  isNegated
        , FirehoseSettings testExpression
        , FirehoseSettings lowerBound
        , FirehoseSettings upperBound
    )
        :
            base(
                owner,
                executionOptions,
                originalExpressionText
            )
    {
        // IsNegated is only stored here. Nothing in this class reads it or applies the negation.
        IsNegated      = isNegated;
        TestExpression = testExpression;
        LowerBound     = lowerBound;
        // The bounds are stored in the order given, and the lower bound is not compared with the
        // upper one. A range with its bounds reversed is kept as is.
        UpperBound     = upperBound;
    }

    public bool IsNegated { get; }

    public FirehoseSettings TestExpression { get; }

    public FirehoseSettings LowerBound { get; }

    public FirehoseSettings UpperBound { get; }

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
        // Returns this node, not a rebuilt one, so any parameters or constants inside the test
        // expression or the bounds stay unoptimized even when the optimizer flags ask for it.
        return this;
    }

    /// <inheritdoc />
    public override FirehoseSettings Resolve(
        GlobalState       owner
        , ExecutionOptions executionOptions
    )
    {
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
        // Any request for metadata fails here, and the exception carries this type's full name.
        // Code that walks an expression tree must not reach this method with a BETWEEN node.
        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensql616",
            $"Not available.",
            null,
            null,
            GetType().FullName
        );
    } /* GetExpressionMeta */

    #endregion
}
