/*
 * Wraps a source result set and yields its rows one for one, applying FreshTextCleanOf to each row
 * unless that cleaning was handed to the source. The constructor decides on the hand-off. An exact
 * FirehoseResultSet with a non-null Next gets CleanTextAtDestination set, and the recorded flag
 * then steers both the iterator and RealSourceFirehoseResultSet.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Passes on rows from the inner with sparse array.
/// </summary>
internal class CleanSparseArrayIterator : FirehoseResultSet
{
    /// <summary>
    /// True only when the constructor handed cleaning to the source, and readonly, so it stays
    /// fixed after construction.
    /// </summary>
    private readonly bool cleanedBySource;

    /// <summary>
    /// Initializes a new instance of the <see cref="Draritix.Sql.V1.CleanSparseArrayIterator"/> class.
    /// </summary>
    public CleanSparseArrayIterator(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        IProviderManager        manager,
        FirehoseResultSet       sourceFirehoseResultSet
        )
    : base(
        owner,
        executionOptions,
        manager,
        sourceFirehoseResultSet.Alias,
        sourceFirehoseResultSet,
        false
        )
    {
        // The exact-type test excludes subclasses of FirehoseResultSet, so a wrapped iterator
        // never receives the hand-off.
        if (sourceFirehoseResultSet.GetType() == typeof(FirehoseResultSet) && sourceFirehoseResultSet.Next != null)
        {
            sourceFirehoseResultSet.CleanTextAtDestination = true;
            cleanedBySource = true;
        }
    }

    /// <summary>
    /// Returns null when cleaning was not delegated, letting callers tell the two cases apart.
    /// </summary>
    internal FirehoseResultSet RealSourceFirehoseResultSet => cleanedBySource ? sourceResultSet : null;

    protected override bool IsRowCountPreserving => true;

    protected override async IAsyncEnumerable<ISparseArray> Iterator(
        GlobalState                owner,
        ExecutionOptions           executionOptions,
        IQueryStatePerExecution    queryStatePerExecution,
        SparseArrayPool            sparseArrayPool,
        SqlExecutionStep           parentStep,
        ISparseArray               outerRow,
        ISparseArray               pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray               oldTriggerRow,
        ISparseArray               newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray               sourceTriggerRow
        )
    {
        // DisablePassThrough forces cleaning here even when the source was also asked to clean.
        var cleanTypes = !cleanedBySource || LayerSkipControl.DisablePassThrough;

        await foreach (var row in base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow).WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
        {
            if (cleanTypes)
            {
                FreshTextCleanOf(owner, executionOptions, row);
            }

            // Every source row is yielded, matching IsRowCountPreserving.
            yield return row;
        }
    }
}
