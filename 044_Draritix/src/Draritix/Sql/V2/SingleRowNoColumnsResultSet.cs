using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

/// <summary>
/// Special result set for FROM-less expression, such as SELECT * WHERE 1=1
/// </summary>
public class SingleRowNoColumnsResultSet : FirehoseResultSet
{
    /// <summary>
    /// Creates a result set that returns one row from no data provider.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="manager">The provider manager.</param>
    /// <param name="auditInformation">The audit information.</param>
    public SingleRowNoColumnsResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, ResultSetAuditInformation auditInformation)
        : base(owner, executionOptions, manager, null, Field(), false, auditInformation)
    {
    }

    /// <summary>
    /// Returns an empty column definition collection.
    /// </summary>
    /// <returns>A collection without columns.</returns>
    private static SqlColumnDefinitionCollection Field()
    {
        // No columns, so the single row produced has no values.
        return new SqlColumnDefinitionCollection();
    }

    /// <summary>
    /// Creates an iterator which yields a single empty row.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="queryStatePerExecution">The state of the query per execution.</param>
    /// <param name="sparseArrayPool">The object pool.</param>
    /// <param name="parentStep">The SQL execution step.</param>
    /// <param name="outerRow">The outer row; not used.</param>
    /// <param name="pSqlVariableRow">The SQL variable row.</param>
    /// <param name="oldNewTriggerFields">The old/new trigger fields.</param>
    /// <param name="oldTriggerRow">The old trigger row.</param>
    /// <param name="newTriggerRow">The new trigger row.</param>
    /// <param name="sourceTriggerFields">The source trigger fields.</param>
    /// <param name="sourceTriggerRow">The source trigger row.</param>
    /// <returns>An enumeration of sparse arrays.</returns>
    protected override IEnumerable<ISparseArray> Iterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        SqlExecutionStep parentStep,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        string executionStepInformation = "Single row no column result set";

        // Each enumeration opens its own execution step under parentStep, timed from the moment
        // iteration starts.
        SqlExecutionStep sqlExecutionStep =
            new SqlExecutionStep(
                owner,
                executionOptions,
                parentStep,
                executionStepInformation,
                null,
                Alias,
                null,
                null,
                DateTime.UtcNow);

        // Only rowsOut changes; there is no input and no columns, so the other counters stay zero.
        long rowsIn = 0;
        long rowsOut = 0;
        long bytesIn = 0;
        long bytesOut = 0;
        int columnsIn = 0;
        int columnsOut = 0;

        try
        {
            // A single shared empty row stands in for the missing source, so filters and
            // projections run exactly once.
            yield return SparseArray.Empty;

            // Runs only if the consumer asks for a second row; when enumeration stops after the
            // first row, rowsOut stays 0.
            rowsOut++;
        }
        finally
        {
            // The finally closes the step even when the consumer disposes the enumerator early or
            // an exception occurs.
            sqlExecutionStep.End(
                owner,
                executionOptions,
                rowsIn,
                rowsOut,
                columnsIn,
                columnsOut,
                bytesIn,
                bytesOut);
        }
    }
}
