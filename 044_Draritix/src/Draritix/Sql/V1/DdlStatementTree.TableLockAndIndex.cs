using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

using SparseArray= Draritix.Data.SparseArray;

namespace Draritix.Sql.V1;

/// <summary>
/// Tree handling for a SQL DDL statement.
/// </summary>
#nullable enable
partial class DdlStatementTree
{
    /// <summary>
    /// Execute a command while holding the lock on the table and return the number of rows affected.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> ExecuteCommandWithTableLockAsync(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        SqlExecutionStep   sqlExecutionStep,
        SparseArrayPool    sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, long> executeCommand)
    {
        long labrc;

        // The lock is released when this block ends, so the command runs entirely under it. The
        // count is recorded and yielded only after release, so a consumer that is slow to pull the
        // row never keeps the table locked.
        using (await TableLocks.AcquireAsync(owner, executionOptions, Manager, DataContainerAlias, FullTableName).ConfigureAwait(false))
        {
            labrc = executeCommand(owner, executionOptions, sqlExecutionStep);
        }

        // Recorded before the row is yielded, so the query state already holds the count when the
        // caller sees the result.
        queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, labrc);

        yield return SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, labrc);
    }

    /// <summary>
    /// Execute the index statement and return the number of rows affected.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> ExecuteIndexStatementAsync(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        SqlExecutionStep   sqlExecutionStep,
        SparseArrayPool    sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution)
    {
        // Unlike the locked path, this runs without taking a table lock.
        long labrc = ExecuteIndexStatement(owner, executionOptions, sqlExecutionStep);

        queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, labrc);

        // One-value row holding the affected-row count.
        yield return SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, labrc);
    }
}
