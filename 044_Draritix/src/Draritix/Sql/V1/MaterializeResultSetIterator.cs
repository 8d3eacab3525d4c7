/*
 * Wraps a source result set so that its rows are read once and then replayed from memory. The
 * first enumeration drains the base iterator into an array held in a field. Later enumerations
 * yield that array without going back to the source, so the arguments passed to them, such as the
 * outer row, no longer change the rows returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// An iterator which can load another iterator into memory.
/// </summary>
internal class MaterializeResultSetIterator
:   FirehoseResultSet
{
    /// <summary>
    /// Null until a first enumeration has drained the source. If that draining is cancelled or
    /// fails, the field stays null and the next enumeration reads the source again.
    /// </summary>
    private ISparseArray[] materializedData;

    public MaterializeResultSetIterator(
        GlobalState          owner
    ,   ExecutionOptions     executionOptions
    ,   IProviderManager     manager
    ,   FirehoseResultSet    sourceFirehoseResultSet
    )
    :   base(
            owner
        ,   executionOptions
        ,   manager
        ,   sourceFirehoseResultSet.Alias
        ,   sourceFirehoseResultSet
        ,   false
        )
    {
    }

    /// <summary>
    /// Returns the enumeration of the iterator.
    /// </summary>
    /// <remarks>
    /// The source is evaluated on first enumeration. Enumeration after that is done from memory.
    /// </remarks>
    protected override async IAsyncEnumerable<ISparseArray> Iterator(
        GlobalState                      owner
    ,   ExecutionOptions                 executionOptions
    ,   IQueryStatePerExecution          queryStatePerExecution
    ,   SparseArrayPool                  sparseArrayPool
    ,   SqlExecutionStep                 parentStep
    ,   ISparseArray                     outerRow
    ,   ISparseArray                     pSqlVariableRow
    ,   SqlColumnDefinitionCollection    oldNewTriggerFields
    ,   ISparseArray                     oldTriggerRow
    ,   ISparseArray                     newTriggerRow
    ,   SqlColumnDefinitionCollection    sourceTriggerFields
    ,   ISparseArray                     sourceTriggerRow
    )
    {
        if (materializedData == null)
        {
            List<ISparseArray> result = new();

            // The whole source is read before the first row is yielded. The cancellation token is
            // handed to the source enumerator.
            await foreach (var row in base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow).WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                result.Add(row);
            }

            materializedData = result.ToArray();
        }

        // Every enumeration after the first returns the same row objects in their original order.
        foreach (var row in materializedData)
        {
            yield return row;
        }
    }
}
