/*
 * Represents a subquery inside an expression, holding a SelectStatementPlan and a negation flag,
 * and passes the original expression text to ExpressionBase. Optimize and Resolve both return this
 * node, so the inner select plan is neither optimized nor resolved through it. GetExpressionMeta
 * always throws, so the node cannot be bound to metadata.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

using App.Firehose;

namespace Draritix.Sql.Transform;

internal sealed class SubqueryExpression
    :
        ExpressionBase
{
    public SubqueryExpression(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string originalExpressionText,
        bool                  isNegated
        , SelectStatementPlan selectStatementExecutionPlan
    )
        :
            base(
                owner,
                executionOptions,
                originalExpressionText
            )
    {
        // The negation flag is only stored. Nothing in this class reads it.
        IsNegated = isNegated;

        // The plan is kept by reference with no null check, and the constructor parameter
        // selectStatementExecutionPlan is exposed as SelectPlan.
        SelectPlan = selectStatementExecutionPlan;
    }

    public bool IsNegated { get; }

    public SelectStatementPlan SelectPlan { get; }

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
        // Returns this node without passing the optimizer flags or context to SelectPlan, so the
        // inner plan stays as it was built.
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
        // Any request for metadata fails here with a system exception that carries this type's
        // full name.
        throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql615",
            $"Not available.",
            null,
            null,
            GetType().FullName
        );
    } /* GetExpressionMeta */

    #endregion
}
