/*
 * Wraps another per-execution query state so that a correlated sub-query or re-openable statement
 * can reach its outer rows, while every other member is passed straight to the wrapped target.
 * Correlation rows are resolved by depth. Depth 1 is this wrapper's own row, and deeper levels ask
 * the enclosing state with the depth reduced by one. The sub-query factories build a fresh
 * fixed-date state seeded with the enclosing state's UTC now, so time functions agree with the
 * outer query. Re-openable instances can be rebound to a new target, enclosing state and row, and
 * BeginBuild/EndBuild bracket a build phase to report whether any correlation row was read during
 * it.
 */
using System;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// An <see cref="IQueryStatePerExecution"/> for a correlated sub-query bound to an enclosing row.
/// This implementation acts as a decorator for other state object.
/// The current implementation supports binding against a base row, next to the enclosing state.
/// </summary>
public sealed class CorrelatedQueryStatePerExecution : IQueryStatePerExecution
{
    /// <summary>
    /// Receives every delegated call (manager, shared objects, ranking, errors, dates, memos).
    /// Rebind can replace it on re-openable instances.
    /// </summary>
    private IQueryStatePerExecution target;

    /// <summary>
    /// Consulted only by GetCorrelationRow for depths greater than 1.
    /// </summary>
    private IQueryStatePerExecution enclosing;

    // Correlation row of this query.
    private ISparseArray row;
    /// <summary>
    /// True only for ForRow wrappers; GetExecutionIdentity looks through these wrappers.
    /// </summary>
    private readonly bool isRowOfQuery;
    /// <summary>
    /// True only for the ForReopenable factories; Rebind throws when this is false.
    /// </summary>
    private readonly bool isReopenable;
    /// <summary>
    /// Set between BeginBuild and EndBuild; while it is set, GetCorrelationRow records that a
    /// correlation row was read.
    /// </summary>
    private volatile bool isBuilding;
    private volatile bool correlationReadWhileBuilding;

    private CorrelatedQueryStatePerExecution(
        IQueryStatePerExecution target,
        IQueryStatePerExecution enclosing,
        ISparseArray row,
        bool isRowOfQuery,
        bool isReopenable)
    {
        this.target = target;
        this.enclosing = enclosing;
        this.row = row;
        this.isRowOfQuery = isRowOfQuery;
        this.isReopenable = isReopenable;
    }

    public static IQueryStatePerExecution ForRow(
        IQueryStatePerExecution queryStatePerExecution,
        ISparseArray row)
    {
        // Target and enclosing are the same state, so depth 1 yields the given row and depth 2
        // asks the wrapped state for its own depth 1 row.
        return new CorrelatedQueryStatePerExecution(queryStatePerExecution, queryStatePerExecution, row, true, false);
    }

    internal static CorrelatedQueryStatePerExecution ForReopenableSubquery(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        IQueryStatePerExecution enclosing,
        ISparseArray row)
    {
        // Same construction as ForSubquery, but marked re-openable so Rebind can later attach it
        // to another outer row.
        return new CorrelatedQueryStatePerExecution(
            new QueryStatePerExecutionFixedDate(
                owner,
                executionOptions,
                manager,
                enclosing.GetFixedUtcNowDateTime(owner, executionOptions),
                "ForReopenableSubquery"),
            enclosing,
            row,
            false,
            true);
    }

    internal static CorrelatedQueryStatePerExecution ForReopenablePSqlStatement(
        IQueryStatePerExecution target)
    {
        // No row is bound, so depth 1 returns null, and deeper depths are resolved through the
        // target, which also acts as the enclosing state.
        return new CorrelatedQueryStatePerExecution(target, target, null, false, true);
    }

    internal void Rebind(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution newTarget,
        IQueryStatePerExecution newEnclosing,
        ISparseArray newRow)
    {
        // Only instances created with isReopenable set may change their target, enclosing state or
        // row.
        if (!isReopenable)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgensql936", "Only the state of a re-opened sub-plan can be bound to another outer row.");
        }

        target = newTarget;
        enclosing = newEnclosing;
        row = newRow;
    }

    internal void BeginBuild()
    {
        // The flag is cleared before isBuilding is set. Doing it the other way round could erase a
        // read that happens between the two writes.
        correlationReadWhileBuilding = false;
        isBuilding = true;
    }

    internal bool EndBuild()
    {
        isBuilding = false;
        // Returns true if GetCorrelationRow was called with a depth of at least 1 since the last
        // BeginBuild.
        return correlationReadWhileBuilding;
    }

    internal static object GetExecutionIdentity(IQueryStatePerExecution queryStatePerExecution)
    {
        var result = queryStatePerExecution;

        // Unwraps only ForRow layers. For example, ForRow(ForRow(s, r1), r2) yields s, while a
        // sub-query wrapper ends the loop and is itself returned as the identity.
        while (result is CorrelatedQueryStatePerExecution { isRowOfQuery: true } correlated)
        {
            result = correlated.target;
        }

        return result;
    }

    public static IQueryStatePerExecution ForSubquery(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        IQueryStatePerExecution enclosing,
        ISparseArray row)
    {
        return new CorrelatedQueryStatePerExecution(
            new QueryStatePerExecutionFixedDate(
                owner,
                executionOptions,
                manager,
                enclosing.GetFixedUtcNowDateTime(owner, executionOptions),
                "ForSubquery"),
            enclosing,
            row,
            false,
            false);
    }

    public ISparseArray GetCorrelationRow(GlobalState owner, ExecutionOptions executionOptions, int depth)
    {
        // Depths below 1 return null before the build flag is touched, so such calls are never
        // recorded as correlation reads.
        if (depth < 1) return null;

        if (isBuilding)
        {
            correlationReadWhileBuilding = true;
        }

        // For example, depth 3 asks the enclosing state for depth 2, which asks its own enclosing
        // state for depth 1 and returns that state's row. A null enclosing state yields null.
        return depth == 1
            ? row
            : enclosing?.GetCorrelationRow(owner, executionOptions, depth - 1);
    }

    public IProviderManager Manager
    {
        get { return target.Manager; }
    }

    public SharedResultSetObjects SharedObjects
    {
        get { return target.SharedObjects; }
    }

    public long GetRowNumber(GlobalState owner, ExecutionOptions executionOptions, string partitionKey)
    {
        return target.GetRowNumber(owner, executionOptions, partitionKey);
    }

    public int GetRank(
        GlobalState owner,
        ExecutionOptions executionOptions,
        object currentValue,
        string partitionKey)
    {
        return target.GetRank(owner, executionOptions, currentValue, partitionKey);
    }

    public int GetDenseRank(
        GlobalState owner,
        ExecutionOptions executionOptions,
        object currentValue,
        string partitionKey)
    {
        return target.GetDenseRank(owner, executionOptions, currentValue, partitionKey);
    }

    public Exception GetLastError(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return target.GetLastError(owner, executionOptions);
    }

    public void SetLastError(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception value)
    {
        target.SetLastError(owner, executionOptions, value);
    }

    public string GetLastErrorCode(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return target.GetLastErrorCode(owner, executionOptions);
    }

    public string GetLastErrorMessage(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return target.GetLastErrorMessage(owner, executionOptions);
    }

    public long? GetLastRowsAffected(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return target.GetLastRowsAffected(owner, executionOptions);
    }

    public void SetLastRowsAffected(
        GlobalState owner,
        ExecutionOptions executionOptions,
        long value)
    {
        target.SetLastRowsAffected(owner, executionOptions, value);
    }

    public DateTime GetFixedLocalNowDateTime(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return target.GetFixedLocalNowDateTime(
            owner,
            executionOptions);
    }

    public DateTime GetFixedUtcNowDateTime(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return target.GetFixedUtcNowDateTime(
            owner,
            executionOptions);
    }

    /// <summary>
    /// The memo lives in the target. For ForSubquery wrappers this is the fresh fixed-date state,
    /// not the enclosing query's state.
    /// </summary>
    public object GetOrAddNonCorrelatedSubqueryMemo(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int memoId,
        Func<object> compute)
    {
        return target.GetOrAddNonCorrelatedSubqueryMemo(
            owner,
            executionOptions,
            memoId,
            compute);
    }

    public void InvalidateNonCorrelatedSubqueryMemo(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int memoId)
    {
        target.InvalidateNonCorrelatedSubqueryMemo(
            owner,
            executionOptions,
            memoId);
    }

    /// <summary>
    /// Only the target is named, so nested wrappers show up as a chain of "over" prefixes.
    /// </summary>
    public override string ToString()
    {
        return $"Correlated query state over {target}";
    }
}
