/*
 * Holds the parts of a case construct as a FirehoseStepBase step: a condition, a then branch and
 * an else branch, each a FirehoseSettings, plus an array of CaseWhenItem entries. The constructor
 * sets them once through get-only properties. Optimize and Resolve both return the instance
 * itself, so no part is rewritten by either pass.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

namespace App.Firehose;

internal sealed class CasePlanNode
    :
        FirehoseStepBase
{
    public CasePlanNode(
        GlobalState owner
        , ExecutionOptions executionOptions
        , FirehoseSettings conditionExpression
        , FirehoseSettings passingExpression
        , FirehoseSettings literalExpression
        , CaseWhenItem[] whenItems
    )
        :
            base(
                owner,
                executionOptions
            )
    {
        ConditionExpression = conditionExpression;
        // The parameter named passingExpression becomes ThenExpression, and literalExpression
        // becomes ElseExpression. Callers must pass them in this position, because all three
        // expressions share one type and a swap would compile.
        ThenExpression      = passingExpression;
        ElseExpression      = literalExpression;
        // The array reference is stored without being copied, so a later change to the caller's
        // array shows up in WhenItems.
        WhenItems           = whenItems;
    }

    public FirehoseSettings ConditionExpression { get; }

    public FirehoseSettings ThenExpression { get; }

    public FirehoseSettings ElseExpression { get; }

    public CaseWhenItem[] WhenItems { get; }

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
        // Returns this node unchanged, so neither the branches nor the when items are optimized
        // here.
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
