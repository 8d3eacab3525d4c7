/*
 * Keeps the state for one query execution. It holds running counters for ROW_NUMBER, RANK and
 * DENSE_RANK, kept per partition key, along with the last error, the last rows-affected count and
 * a memo cache for non-correlated scalar subqueries. A state built from a parent reuses the
 * parent's manager and SharedResultSetObjects. It also passes rows-affected and current-time calls
 * up the chain, so every level sees the root's values. Ranking counters, memos and the last error
 * belong to each instance alone.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix.Sql.V1
  {
  public class QueryStatePerExecution :
    IQueryStatePerExecution
    {
    /// <summary>
    /// Process-wide counter shared by every instance. Init increments it atomically, so concurrent
    /// constructions still get distinct ids, starting at 1.
    /// </summary>
    private static int _queryStateSequence;

    private int _objectId;

    public int ObjectId
      {
      get => _objectId;
      private set => _objectId = value;
      }

    public ISparseArray GetCorrelationRow(
      GlobalState owner,
      ExecutionOptions executionOptions,
      int depth
    )
      {
      return null;
      }

    #region Variables used to implement ROW_NUMBER, RANK and DENSE_RANK.

    /// <summary>
    /// Last row number handed out for each partition key.
    /// </summary>
    private readonly Dictionary<string, int> _rowNumberValues = new();

    /// <summary>
    /// For each partition key, this holds the previous row's value, the count of rows seen so far
    /// and the rank currently assigned.
    /// </summary>
    private readonly Dictionary<string, Tuple<object, int, int>> _rankValues = new();

    /// <summary>
    /// For each partition key, this holds the previous row's value and the dense rank currently
    /// assigned.
    /// </summary>
    private readonly Dictionary<string, Tuple<object, int>> _denseRankValues = new();

    #endregion

    private readonly SharedResultSetObjects _sharedObjects;

    private readonly string _caller;

    /// <summary>
    /// Null for a top-level state. When it is set, rows-affected and current-time calls are
    /// forwarded to it.
    /// </summary>
    private readonly IQueryStatePerExecution _parentQueryState;

    private readonly IProviderManager _manager;

    /// <summary>
    /// Unlike the rows-affected count, the last error is never forwarded to the parent, so each
    /// level keeps its own.
    /// </summary>
    private Exception _lastError;
    private long? _lastRowsAffected;

    /// <summary>
    /// Caches compute-once results for non-correlated scalar subqueries keyed by memo id.
    /// </summary>
    private readonly ConcurrentDictionary<int, Lazy<object>> _nonCorrelatedSubqueryMemos = new();


    /// <summary>
    /// Builds a top-level state with fresh SharedResultSetObjects configured from the manager's
    /// string, byte-array and sparse-array sharing flags. The compiler fills caller with the
    /// calling member's name, and it is used only by ToString.
    /// </summary>
    public QueryStatePerExecution(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IProviderManager manager,
      [CallerMemberName] string caller = null
    )
      {
      Init();
      _caller = caller;
      _manager = manager;

      _sharedObjects = new SharedResultSetObjects(
        owner,
        executionOptions,
        "Init",
        manager.ShareStrings,
        manager.ShareByteArrays,
        manager.CompressSparseArrays);
      }


    /// <summary>
    /// Initializes the query state based on a query state from a higher level, e.g. top-level, provider or connector.
    /// </summary>
    public QueryStatePerExecution(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IQueryStatePerExecution queryStatePerExecution,
      [CallerMemberName] string caller = null
    )
      {
      Init();
      _caller = caller;
      _manager = queryStatePerExecution.Manager;
      _parentQueryState = queryStatePerExecution;
      // The child takes the parent's shared objects instead of creating new ones, so values shared
      // at one level stay shared across nested levels.
      _sharedObjects = _parentQueryState.SharedObjects;
      }

    private void Init()
      {
      ObjectId = Interlocked.Increment(ref _queryStateSequence);
      }

    public SharedResultSetObjects SharedObjects => _sharedObjects;

    public override string ToString()
      {
      // For example, ObjectId 1234 prints as "#1,234" under a culture that groups digits with
      // commas.
      return $"Query state #{ObjectId:N0} from {_caller}";
      }

    /// <summary>
    /// Each call advances the counter for its partition, so keys "A", "A", "B", "A" return 1, 2, 1,
    /// 3. A null key throws. The lock serializes concurrent callers on the same instance.
    /// </summary>
    public long GetRowNumber(
       GlobalState owner,
       ExecutionOptions executionOptions,
       string partitionKey
     )
      {
      if (partitionKey == null)
        {
        throw new DraritixSystemException(owner, executionOptions, "itgensql134", "Partition key for row number is missing.");
        }

      lock (_rowNumberValues)
        {
        int currentRowNumber;

        if (!_rowNumberValues.TryGetValue(partitionKey, out currentRowNumber))
          {
          currentRowNumber = 1;
          }
        else
          {
          currentRowNumber++;
          }

        _rowNumberValues[partitionKey] = currentRowNumber;

        return currentRowNumber;
        }
      }

    /// <summary>
    /// Each row's value is compared only with the previous row in the same partition, so the ranks
    /// come out right only if the caller feeds rows ordered by the ranking value. For example,
    /// values 10, 10, 20 store (10,1,1), (10,2,1) and (20,3,3), and return 1, 1, 3, leaving a gap
    /// after ties. The comparison uses object.Equals, so two nulls count as equal.
    /// </summary>
    public int GetRank(
      GlobalState owner,
      ExecutionOptions executionOptions,
      object currentValue,
      string partitionKey
    )
      {
      if (partitionKey == null)
        {
        throw new DraritixSystemException(owner, executionOptions, "itgensql135", "Partition key for rank is missing.");
        }

      lock (_rankValues)
        {
        Tuple<object, int, int> rankValue;

        if (!_rankValues.TryGetValue(partitionKey, out rankValue))
          {
          rankValue = new Tuple<object, int, int>(currentValue, 1, 1);
          }
        else
          {
          if (!Equals(currentValue, rankValue.Item1))
            {
            // Sequence change - update rank to the next position.

            rankValue = new Tuple<object, int, int>(currentValue, rankValue.Item2 + 1, rankValue.Item2 + 1);
            }
          else
            {
            // Same sequence as previous row - increase sequence, but not rank.

            rankValue = new Tuple<object, int, int>(currentValue, rankValue.Item2 + 1, rankValue.Item3);
            }
          }

        _rankValues[partitionKey] = rankValue;

        return rankValue.Item3;
        }
      }

    /// <summary>
    /// Like GetRank, but it keeps no row count, so ties leave no gap: values 10, 10, 20 return 1,
    /// 1, 2. It also compares only with the previous row in the partition.
    /// </summary>
    public int GetDenseRank(
      GlobalState owner,
      ExecutionOptions executionOptions,
      object currentValue,
      string partitionKey
    )
      {
      if (partitionKey == null)
        {
        throw new DraritixSystemException(owner, executionOptions, "itgensql136", "Partition key for dense rank is missing.");
        }

      lock (_denseRankValues)
        {
        Tuple<object, int> rankValue;

        if (!_denseRankValues.TryGetValue(partitionKey, out rankValue))
          {
          rankValue = new Tuple<object, int>(currentValue, 1);
          }
        else
        if (!Equals(currentValue, rankValue.Item1))
          {
          // Sequence change - update rank to the next position.

          rankValue = new Tuple<object, int>(currentValue, rankValue.Item2 + 1);
          }
        else
          {
          // Same sequence as previous row - keep rank.

          rankValue = new Tuple<object, int>(currentValue, rankValue.Item2);
          }

        _denseRankValues[partitionKey] = rankValue;

        return rankValue.Item2;
        }
      }

    public IProviderManager Manager => _manager;

    public Exception GetLastError(GlobalState owner, ExecutionOptions executionOptions)
      {
      return _lastError;
      }

    public void SetLastError(GlobalState owner, ExecutionOptions executionOptions, Exception value)
      {
      _lastError = value;
      }

    public string GetLastErrorCode(GlobalState owner, ExecutionOptions executionOptions)
      {
      return GetLastErrorCode(_lastError);
      }

    public string GetLastErrorMessage(GlobalState owner, ExecutionOptions executionOptions)
      {
      return GetLastErrorMessage(owner, executionOptions, _lastError);
      }

    /// <summary>
    /// Only a ValidationException carries a code. A null error or any other exception type yields
    /// null.
    /// </summary>
    internal static string GetLastErrorCode(Exception error)
      {
      if (error == null)
        {
        return null;
        }

      if (error is ValidationException specificError)
        {
        return specificError.MessageCode;
        }

      return null;
      }

    /// <summary>
    /// A null error yields null. Otherwise the text comes from the GetAllMessages extension on the
    /// exception.
    /// </summary>
    internal static string GetLastErrorMessage(GlobalState owner, ExecutionOptions executionOptions, Exception error)
      {
      if (error == null)
        {
        return null;
        }

      var result = error.GetAllMessages(owner, executionOptions);

      return result;
      }

    /// <summary>
    /// The call recurses up to the top-most state, so the root's value is returned and the child's
    /// own field is never read here.
    /// </summary>
    public long? GetLastRowsAffected(GlobalState owner, ExecutionOptions executionOptions)
      {
      if (_parentQueryState != null)
        {
        return _parentQueryState.GetLastRowsAffected(owner, executionOptions);
        }

      return _lastRowsAffected;
      }

    /// <summary>
    /// The value is written at every level on the way up the chain, so each ancestor and this
    /// instance all end up holding it.
    /// </summary>
    public void SetLastRowsAffected(GlobalState owner, ExecutionOptions executionOptions, long value)
      {
      if (_parentQueryState != null)
        {
        _parentQueryState.SetLastRowsAffected(owner, executionOptions, value);
        }

      _lastRowsAffected = value;
      }

    /// <summary>
    /// A child always returns the root's answer. Only the root asks PSqlDebugRuntime, and that call
    /// receives the execution options. The method is virtual, so subclasses can replace the lookup.
    /// </summary>
    public virtual DateTime GetFixedLocalNowDateTime(
      GlobalState owner,
      ExecutionOptions executionOptions
    )
      {
      if (_parentQueryState != null)
        {
        return _parentQueryState.GetFixedLocalNowDateTime(owner, executionOptions);
        }

      return Debugging.PSqlDebugRuntime.GetLocalNow(executionOptions);
      }

    public virtual DateTime GetFixedUtcNowDateTime(
      GlobalState owner,
      ExecutionOptions executionOptions
    )
      {
      if (_parentQueryState != null)
        {
        return _parentQueryState.GetFixedUtcNowDateTime(owner, executionOptions);
        }

      return Debugging.PSqlDebugRuntime.GetUtcNow(executionOptions);
      }

    /// <summary>
    /// Returns the memoized result of a non-correlated scalar subquery for this execution.
    /// The <paramref name="compute"/> function is invoked at most once per <paramref name="memoId"/>
    /// for the lifetime of this query state; all callers receive the same cached result.
    /// </summary>
    public object GetOrAddNonCorrelatedSubqueryMemo(
      GlobalState owner,
      ExecutionOptions executionOptions,
      int memoId,
      Func<object> compute
    )
      {
      // Under a race, GetOrAdd may build more than one Lazy, but only one is stored and returned
      // to every caller. The default Lazy mode then runs compute once, and if compute throws, that
      // exception is cached and rethrown on later calls until the memo is invalidated.
      if (!_nonCorrelatedSubqueryMemos.TryGetValue(memoId, out var memo))
        {
        memo = _nonCorrelatedSubqueryMemos.GetOrAdd(
          memoId,
          _ => new Lazy<object>(compute)
        );
        }

      return memo.Value;
      }

    /// <summary>
    /// Invalidates the memoized result for <paramref name="memoId"/> so that the next call
    /// to <see cref="GetOrAddNonCorrelatedSubqueryMemo"/> re-evaluates the subquery.
    /// </summary>
    public void InvalidateNonCorrelatedSubqueryMemo(
      GlobalState owner,
      ExecutionOptions executionOptions,
      int memoId
    )
      {
      // Removing an id that is absent does nothing. A caller that already holds the removed Lazy
      // still sees the old value, and the next GetOrAddNonCorrelatedSubqueryMemo call stores a new
      // one.
      _nonCorrelatedSubqueryMemos.TryRemove(memoId, out _);
      }
    }
  }
