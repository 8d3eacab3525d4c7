/*
 * Holds a merge step as a FirehoseStepBase. It stores five FirehoseSettings expressions (target,
 * source, condition, matched and unmatched) and an array of ColumnSpecification entries. Each
 * value is set once in the constructor and exposed through get-only properties. Optimize and
 * Resolve return this instance, so none of these parts is rewritten by either pass.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

namespace App.Firehose;

internal sealed class MergePlanNode
    :
        FirehoseStepBase
{
    public MergePlanNode(
        GlobalState owner
        , ExecutionOptions executionOptions
        , FirehoseSettings targetExpression
        , FirehoseSettings sourceExpression
        , FirehoseSettings conditionExpression
        , FirehoseSettings matchedExpression
        , FirehoseSettings unmatchedExpression
        , ColumnSpecification[] columns
    )
        :
            base(
                owner,
                executionOptions
            )
    {
        // The five expression parameters share one type and are assigned strictly in their
        // declared order. A call site that swaps, for example, the target and the source still
        // compiles and silently stores them in the wrong properties.
        TargetExpression    = targetExpression;
        SourceExpression    = sourceExpression;
        ConditionExpression = conditionExpression;
        MatchedExpression   = matchedExpression;
        UnmatchedExpression = unmatchedExpression;
        // The columns array is kept by reference without a copy, and a null array is accepted.
        Columns             = columns;
    }

    public FirehoseSettings TargetExpression { get; }

    public FirehoseSettings SourceExpression { get; }

    public FirehoseSettings ConditionExpression { get; }

    public FirehoseSettings MatchedExpression { get; }

    public FirehoseSettings UnmatchedExpression { get; }

    public ColumnSpecification[] Columns { get; }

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
        // Returns this node unchanged, so the target, source, condition and branch expressions are
        // not optimized through the merge step.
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
