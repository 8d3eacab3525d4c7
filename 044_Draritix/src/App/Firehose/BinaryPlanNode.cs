/*
 * Holds a plan step with two FirehoseSettings inputs, one left and one right, built on
 * FirehoseStepBase. The owner and execution options go to the base constructor, and the two inputs
 * are kept in get-only properties. Both Optimize and Resolve return this same instance, so neither
 * pass changes the step or either of its inputs.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

namespace App.Firehose;

internal sealed class BinaryPlanNode
    :
        FirehoseStepBase
{
    public BinaryPlanNode(
        GlobalState owner
        , ExecutionOptions executionOptions
        , FirehoseSettings leftInput
        , FirehoseSettings rightInput
    )
        :
            base(
                owner,
                executionOptions
            )
    {
        // Both inputs are stored exactly as passed, with no null check. Both have the same type,
        // so a call site that swaps them still compiles.
        LeftInput  = leftInput;
        RightInput = rightInput;
    }

    public FirehoseSettings LeftInput { get; }

    public FirehoseSettings RightInput { get; }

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
        // Gives back this instance instead of building a new step, so the left and right inputs
        // are not optimized through this step.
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
