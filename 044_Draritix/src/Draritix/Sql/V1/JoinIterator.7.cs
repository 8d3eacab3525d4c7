using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using static Draritix.Sql.V1.FirehoseResultSet;

namespace Draritix.Sql.V1;

/// <summary>
/// Implements a join iterator.
/// </summary>
internal partial class JoinIterator : FirehoseResultSet
{
    /// <summary>
    ///   Implements the combined iterator on a left (outer) and right (inner) result set.
    /// </summary>
    /// <param name="owner">Global State.</param>
    /// <param name="executionOptions">Options for the execution (output, parameters, cancellation token, etc.).</param>
    /// <param name="queryStatePerExecution">Query state during the execution (texts).</param>
    /// <param name="sparseArrayPool">Pool of arrays for data rows.</param>
    /// <param name="parentStep">Information per step of the execution state about the SQL.</param>
    /// <param name="pSqlVariableRow">RAW Result.</param>
    /// <param name="oldNewTriggerFields">For the old and new triggers, the columns.</param>
    /// <param name="oldTriggerRow">Values for the old trigger result set, if applicable.</param>
    /// <param name="newTriggerRow">Values for the new trigger result set, if applicable.</param>
    /// <param name="sourceTriggerFields">For the source trigger, the columns.</param>
    /// <param name="sourceTriggerRow">Values for the source trigger result set, if applicable.</param>
    /// <returns>Iterator result for the joined data.</returns>
    private async IAsyncEnumerable<ISparseArray> JoinInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            SqlExecutionStep parentStep,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow)
    {
        SpanInformation? span = executionOptions.StartActivityLocked(owner, "Join", "universalsql", null, null, "itgensql685");
        Int64 fetchedRows         = 0;

        try
        {
            // Calls the overload with parentStep and sparseArrayPool swapped in order; rows pass
            // through unchanged, this method only adds tracing and counting.
            await foreach (ISparseArray _ in JoinInternal(owner, executionOptions, queryStatePerExecution, parentStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow).WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                // WithCancellation only reaches the inner enumerator; this check also stops
                // between rows when the inner iterator yields without observing the token.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Counted before the yield, so a row handed to the consumer is included even if
                // the consumer stops enumerating right after it.
                fetchedRows++;

                yield return _;
            }
        }
        finally
        {
            // Runs on normal completion, on an exception, on cancellation and when the consumer
            // disposes early, so the span always gets the number of rows yielded up to that point.
            // When no span was started, nothing is recorded.
            span?.SetLabel("quantity",
                           fetchedRows);

            // Called even when span is null; the span is closed after its label is set.
            executionOptions.EndActivitySpanLocked(owner, span);
        }
    }
}
