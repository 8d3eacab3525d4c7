/*
 * Wraps a SelectStatementPlan as a FirehoseStepBase step, keeping it in the get-only InnerPlan
 * property. Optimize and Resolve both return this instance, so the inner plan is neither optimized
 * nor resolved through this step.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

namespace App.Firehose;

internal sealed class SubqueryPlanNode
    :
        FirehoseStepBase
{
    public SubqueryPlanNode(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SelectStatementPlan innerPlan
    )
        :
            base(
                owner,
                executionOptions
            )
    {
        // The inner plan is stored by reference as passed, with no null check.
        InnerPlan = innerPlan;
    }

    public SelectStatementPlan InnerPlan { get; }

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
        // Returns this node without touching InnerPlan, so any optimization of the inner plan has
        // to happen elsewhere.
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
