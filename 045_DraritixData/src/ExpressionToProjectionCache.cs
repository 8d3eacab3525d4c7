using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Cache of pre-compiled expressions for project-select-from-where-limit.
///
/// Usage of this class is thread safe.
/// </summary>
public class ExpressionToProjectionCache
{
  /// <summary>
  /// Values below 1 fall back to 10,000; also applied by the setter, so the limit is always at
  /// least 1.
  /// </summary>
  private static volatile int _maximumEntries = GetMaximumEntries(RuntimeSettings.Current.Data.ExpressionCache.MaximumEntries);

  private static int GetMaximumEntries(int specifiedValue)
  {
    const int defaultMaximumEntries = 10_000;

    return specifiedValue >= 1
      ? specifiedValue
      : defaultMaximumEntries;
  }

  private ConcurrentDictionary<string, ExpressionToProjectionCacheEntry> _cache;

  private int _requestCounter;

  private long _newId;

  public ExpressionToProjectionCache()
  {
    _cache = new ConcurrentDictionary<string, ExpressionToProjectionCacheEntry>();
  }

  public int Count
  {
    get
    {
      return _cache.Count;
    }
  }

  /// <summary>
  /// Each read returns a new id, unique within this cache instance, starting at 1.
  /// </summary>
  public long NewId
  {
    get
    {
      return Interlocked.Increment(ref _newId);
    }
  }

  public static int MaximumEntries
  {
    get
    {
      return _maximumEntries;
    }
    set
    {
      _maximumEntries = GetMaximumEntries(value);
    }
  }

  /// <summary>
  /// Gets an item from the cache, or creates and registers the passed value.
  ///
  /// If the counter hits the modulus, the cache is maintained.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="key">Cache key to retrieve or use for creation.</param>
  /// <param name="valueFactory">Factory to import the value for the key.</param>
  /// <returns>Cache entry for a key if cached; the passed value otherwise.</returns>
  public ExpressionToProjectionCacheEntry GetOrAdd(
    GlobalState         owner,
    ExecutionOptions    executionOptions,
    string              key,
    Func<string, ExpressionToProjectionCacheEntry> valueFactory)
  {
    // The factory may run more than once for the same key under contention; only one result is
    // stored and returned.
    ExpressionToProjectionCacheEntry result = _cache.GetOrAdd(key, valueFactory);

    // Maintenance runs on every hundredth request across all threads; other requests pay nothing.
    // The counter may wrap past int.MaxValue, where the remainder turns negative, skipping
    // maintenance briefly.
    if (0 == Interlocked.Increment(ref _requestCounter) % 100)
    {
      // Let's do some maintenance.
      int countBefore = _cache.Count;

      const int maximumNotUsedTimeSpanSeconds = 60;
      const double maximumUsesPerMinute = 3.0;

      foreach (ExpressionToProjectionCacheEntry expressionToProjectionCacheEntry in _cache.Values)
      {
        // Entries used within the last 60 seconds are always kept, whatever their rate.
        if (expressionToProjectionCacheEntry.SecondsSinceLastUse <= maximumNotUsedTimeSpanSeconds)
        {
          continue;
        }

        bool requestRemoval;

        if (1 == expressionToProjectionCacheEntry.UsageCounter)
        {
          // Used once and not within the last 60 seconds, it is unlikely it will be needed again and it impacts the cache size, so remove it.
          requestRemoval = true;
        }
        else if (expressionToProjectionCacheEntry.UsesPerMinute >= maximumUsesPerMinute)
        {
          // Seems to be used three times or more each minute; keep it within the cache.
          requestRemoval = false;
        }
        else
        {
          requestRemoval = true;
        }

        if (requestRemoval)
        {
          _cache.TryRemove(expressionToProjectionCacheEntry.CacheKey, out _);
        }
      }

      // Read once, so the shrink target stays consistent if the setting changes meanwhile.
      int maximumEntries = _maximumEntries;

      if (_cache.Count > maximumEntries)
      {
        // Hard limit reached: remove a minimum of 10% entries, the least recently used ones.
        Shrink(maximumEntries);
      }

      int countAfter = _cache.Count;

      // Logs on every maintenance, also when nothing was removed.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        message: $"Pre-compiled expression cache shrunk from {countBefore:N0} to {countAfter:N0} elements on maintenance.",
        msgCode: "itgenepe001",
        loggingLevel: LoggingLevel.Debug,
        parameter1: countAfter
      );
    }

    return result;
  }

  private void Shrink(int maximumEntries)
  {
    // Works on a snapshot; entries added meanwhile are not considered, and removal stops once the
    // count drops below the target.
    ExpressionToProjectionCacheEntry[] sortable = new List<ExpressionToProjectionCacheEntry>(_cache.Values).ToArray();
    long[]  sortKeys = new long[sortable.Length];

    for (int i = 0; i < sortable.Length; ++i)
    {
      sortKeys[i] = sortable[i].LastUsageUtc.Ticks;
    }

    // Sorts oldest last use first, so the least recently used go first.
    Array.Sort(sortKeys, sortable);

    // Shrink to ninety percent of the maximum, so the cache does not shrink on every next call.
    int wantedCount = maximumEntries - (maximumEntries / 10);

    for (int i = 0; i < sortable.Length && _cache.Count > wantedCount; ++i)
    {
      _cache.TryRemove(sortable[i].CacheKey, out _);
    }
  }

  public IEnumerable<ExpressionToProjectionCacheEntry> Values
  {
    get
    {
      return _cache.Values;
    }
  }
}
