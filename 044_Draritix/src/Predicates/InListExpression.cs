/*
 * Represents an IN-list test as an ExpressionBase. It holds one left expression, an array of
 * right-hand expressions and a negation flag, and passes the original expression text to the base
 * class. Optimize and Resolve return this same node, so neither the left expression nor any list
 * entry is folded, substituted or resolved through it. GetExpressionMeta always throws a
 * DraritixSystemException.
 */
using Draritix.Basics;
using Draritix.Sql.Transform;
using Draritix.Sql.V2;

using A;

using App.Firehose;

namespace Predicates;

internal sealed class InListExpression
    :
        ExpressionBase
{
    public InListExpression(
        GlobalState owner
        , ExecutionOptions                                                             executionOptions
        , string         originalExpressionText
        , bool                  isNegated,
        FirehoseSettings leftExpression,
        FirehoseSettings[] rightExpressions
    )
        :
            base(
                owner,
                executionOptions,
                originalExpressionText
            )
    {
        // The negation flag is only stored, and this class never reads it.
        IsNegated        = isNegated;
        LeftExpression   = leftExpression;
        // The right-hand array is kept by reference without a copy. An empty or null array is
        // accepted without a check, and duplicate entries are kept.
        RightExpressions = rightExpressions;
    }

    public bool IsNegated { get; }

    /// <summary>
    /// The expression at the left.
    /// </summary>
    public FirehoseSettings LeftExpression { get; }

    /// <summary>
    /// The expressions at the right.
    /// </summary>
    public FirehoseSettings[] RightExpressions { get; }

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
        // Returns this node unchanged. The list entries are not optimized one by one, so a
        // parameter in the list stays a parameter here.
        return this;
    } /* Optimize */

    /// <inheritdoc />
    public override FirehoseSettings Resolve(
        GlobalState       owner
        , ExecutionOptions executionOptions
    )
    {
        // Resolve returns the same instance and leaves the left expression and the list as they
        // are.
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
        // Any request for metadata fails with a system exception carrying this type's full name.
        throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql617",
            $"Not available.",
            null,
            null,
            GetType().FullName
        );
    } /* GetExpressionMeta */

    #endregion
}
