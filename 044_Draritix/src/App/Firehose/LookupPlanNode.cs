/*
 * Holds a lookup step as a FirehoseStepBase: a source expression, two more FirehoseSettings
 * expressions and an array of MergeWhenItem entries. The constructor fixes all of them through
 * get-only properties. Optimize and Resolve both return this instance, so none of the stored parts
 * is changed by either pass.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

namespace App.Firehose;

internal sealed class LookupPlanNode
    :
        FirehoseStepBase
{
    public LookupPlanNode(
        GlobalState owner
        , ExecutionOptions executionOptions
        , FirehoseSettings sourceExpression
        , FirehoseSettings passingExpression
        , FirehoseSettings literalExpression
        , MergeWhenItem[] items
    )
        :
            base(
                owner,
                executionOptions
            )
    {
        // All three expressions have the type FirehoseSettings and are assigned in declared order.
        // An argument passed in the wrong position compiles and goes unnoticed.
        SourceExpression  = sourceExpression;
        PassingExpression = passingExpression;
        LiteralExpression = literalExpression;
        // The items array is stored by reference, so the caller keeps the ability to change its
        // contents.
        Items             = items;
    }

    public FirehoseSettings SourceExpression { get; }

    public FirehoseSettings PassingExpression { get; }

    public FirehoseSettings LiteralExpression { get; }

    public MergeWhenItem[] Items { get; }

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
        // Returns the same node, so the source expression and the items are not optimized here.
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
