/*
 * Holds an ordering step as a FirehoseStepBase: an input expression, an optional descending flag,
 * an optional offset, an optional row limit and an array of SortItem entries. The constructor
 * stores each value in a get-only property. Optimize and Resolve both return this instance, so no
 * pass changes the ordering or the limits.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

namespace App.Firehose;

internal sealed class OrderByPlanNode
    :
        FirehoseStepBase
{
    public OrderByPlanNode(
        GlobalState owner
        , ExecutionOptions executionOptions
        , FirehoseSettings passingExpression
        , bool? isDescending
        , int? offset
        , int? rowLimit
        , SortItem[] sortItems
    )
        :
            base(
                owner,
                executionOptions
            )
    {
        PassingExpression = passingExpression;
        // IsDescending, Offset and RowLimit are nullable and are kept as given. A null is not
        // replaced by a default, so code that reads these properties must handle the missing case
        // itself.
        IsDescending      = isDescending;
        Offset            = offset;
        // The range of Offset and RowLimit is not checked here, so zero or negative numbers are
        // stored as they are.
        RowLimit          = rowLimit;
        SortItems         = sortItems;
    }

    public FirehoseSettings PassingExpression { get; }

    public bool? IsDescending { get; }

    public int? Offset { get; }

    public int? RowLimit { get; }

    public SortItem[] SortItems { get; }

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
        // Returns the same step, so the input expression and the sort items are not optimized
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
