namespace Draritix.Data;


/// <summary>
/// State kept for one execution of a query: correlation rows, window-function counters, last error
/// and row count, and memoised subqueries.
/// </summary>
public interface
  IQueryStatePerExecution
{
  IProviderManager
    Manager
  {
    get;
  }

  SharedResultSetObjects
    SharedObjects { get; }

  /// <summary>
  /// depth picks which enclosing query's current row is returned for a correlated reference.
  /// </summary>
  ISparseArray
    GetCorrelationRow(GlobalState              owner,
                      ExecutionOptions         executionOptions,
                      int                      depth);

  /// <summary>
  /// Counters are kept apart per partitionKey, so each partition numbers its rows from its own
  /// start.
  /// </summary>
  long
    GetRowNumber(GlobalState              owner,
                 ExecutionOptions         executionOptions,
                 string                   partitionKey);

  int
    GetRank(GlobalState              owner,
            ExecutionOptions         executionOptions,
            object                   currentValue,
            string                   partitionKey);

  /// <summary>
  /// Unlike GetRank, rows tied on currentValue do not leave gaps in the numbers that follow.
  /// </summary>
  int
    GetDenseRank(GlobalState              owner,
                 ExecutionOptions         executionOptions,
                 object                   currentValue,
                 string                   partitionKey);

  Exception?
    GetLastError(GlobalState              owner,
                 ExecutionOptions         executionOptions);

  void
    SetLastError(GlobalState              owner,
                 ExecutionOptions         executionOptions,
                 Exception?               value);

  string?
    GetLastErrorCode(GlobalState              owner,
                     ExecutionOptions         executionOptions);

  string?
    GetLastErrorMessage(GlobalState              owner,
                        ExecutionOptions         executionOptions);

  /// <summary>
  /// Null when nothing has been recorded yet in this execution.
  /// </summary>
  long?
    GetLastRowsAffected(GlobalState              owner,
                        ExecutionOptions         executionOptions);

  void
    SetLastRowsAffected(GlobalState              owner,
                        ExecutionOptions         executionOptions,
                        long                     value);

  /// <summary>
  /// Fixed per execution, so every row of one execution sees the same time.
  /// </summary>
  DateTime GetFixedLocalNowDateTime(GlobalState              owner,
                                    ExecutionOptions         executionOptions);

  DateTime GetFixedUtcNowDateTime(GlobalState              owner,
                                  ExecutionOptions         executionOptions);

  /// <summary>
  /// Returns the memoised result of a non-correlated scalar subquery, keyed by its plan-tree position.
  /// Computes <paramref name="compute"/> on the first call within this execution, then returns the
  /// cached value on every subsequent call (per row) without re-executing the inner query.
  /// The memo is query-state-local and lives only for the duration of this execution.
  /// </summary>
  object? GetOrAddNonCorrelatedSubqueryMemo
    ( GlobalState              owner
    , ExecutionOptions         executionOptions
    , int                      memoId
    , Func<object?>            compute
    );

  /// <summary>
  /// Removes the memoised value for the given position so the next
  /// <see cref="GetOrAddNonCorrelatedSubqueryMemo"/> call recomputes it.
  /// Called after DDL or DML mutations within the same query.
  /// </summary>
  void InvalidateNonCorrelatedSubqueryMemo
    ( GlobalState              owner
    , ExecutionOptions         executionOptions
    , int                      memoId
    );
}
