/*
 * Gives the combined provider one statistics object by asking its sub-providers on every call. The
 * constructor stores a delegate that enumerates them, Providers drops null entries and those
 * without statistics, and each getter folds the values that remain. Counters, byte counts and
 * durations are summed, and the fetch start time takes the greatest value. The fetch time minimum
 * and maximum take the least and greatest values reported, and the request identifier takes the
 * last non-null one in enumeration order. Nothing is cached here, so each value reflects the
 * sub-providers as they stand when it is read, and a reset is passed on to each of them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// The HTTP fetch and cache figures of the combined Exact Online provider: those of its enabled sub-providers, summed
/// (the minimum and maximum fetch times as the least and greatest, the last request seen as the latest). Declared by no
/// file; written from its caller (ExactOnlineProvider.SubscriptionsAndRoutines.cs), which hands it the enumeration of its sub-providers.
/// </summary>
internal sealed class CombinedHttpFetchAndCacheStatistics : IHttpFetchAndCacheStatistics
{
  /// <summary>
  /// Called afresh by each getter with that getter's owner and options, so the sequence it returns
  /// at that moment decides which sub-providers count.
  /// </summary>
  private readonly Func<GlobalState, ExecutionOptions, IEnumerable<IConnectionDataProvider>> enumerateProviders;

  /// <summary>
  /// The delegate is only stored here; it runs once per member call, not once at construction.
  /// </summary>
  public CombinedHttpFetchAndCacheStatistics(Func<GlobalState, ExecutionOptions, IEnumerable<IConnectionDataProvider>> enumerateProviders)
  {
    this.enumerateProviders = enumerateProviders;
  }

  /// <summary>
  /// A null provider, or one whose HttpFetchAndCacheStatistics is null, is skipped, so with no
  /// usable sub-provider the sums below are 0. The Where is lazy, so the delegate's sequence is
  /// enumerated only when the calling getter folds it.
  /// </summary>
  private IEnumerable<IConnectionDataProvider> Providers(GlobalState owner, ExecutionOptions executionOptions) => enumerateProviders(owner, executionOptions).Where(p => p?.HttpFetchAndCacheStatistics != null);

  /// <summary>
  /// Example: sub-providers reporting 3 and 5 memory cache hits give 8. Enumerable.Sum adds int and
  /// long values in checked arithmetic, so a total beyond the type's range throws OverflowException
  /// instead of wrapping.
  /// </summary>
  public int GetHttpMemoryCacheHits(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheHits(owner, executionOptions));
  public int GetHttpDiskCacheHits(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheHits(owner, executionOptions));
  public int GetHttpRequestsExecuted(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpRequestsExecuted(owner, executionOptions));
  public int GetHttpMemoryCacheMisses(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMisses(owner, executionOptions));
  public int GetHttpMemoryCacheIncorrectContentHits(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheIncorrectContentHits(owner, executionOptions));
  public int GetHttpDiskCacheIncorrectContentHits(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheIncorrectContentHits(owner, executionOptions));
  public int GetHttpMemoryCacheUnsupportedFormatHits(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheUnsupportedFormatHits(owner, executionOptions));
  public int GetHttpDiskCacheUnsupportedFormatHits(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedFormatHits(owner, executionOptions));
  public int GetHttpDiskCacheUnsupportedEncryptionHits(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedEncryptionHits(owner, executionOptions));
  public int GetHttpDiskCacheMisses(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheMisses(owner, executionOptions));
  /// <summary>
  /// The long counters from here on add the same way as the int ones above, with a wider range.
  /// </summary>
  public long GetHttpDiskCacheReadOperations(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadOperations(owner, executionOptions));
  public long GetHttpDiskCacheReadDecryptOperations(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptOperations(owner, executionOptions));
  /// <summary>
  /// Durations in milliseconds are added across sub-providers, e.g. 12.5 and 7.5 give 20.
  /// </summary>
  public double GetHttpDiskCacheReadDecryptDurationMs(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptDurationMs(owner, executionOptions));
  public double GetHttpDiskCacheWriteEncryptDurationMs(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptDurationMs(owner, executionOptions));
  public long GetHttpDiskCacheReadDecompressOperations(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecompressOperations(owner, executionOptions));
  public long GetHttpDiskCacheReadDecompressedBytes(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecompressedBytes(owner, executionOptions));
  public long GetHttpDiskCacheReadDecryptedBytes(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptedBytes(owner, executionOptions));
  public long GetHttpDiskCacheReadBytes(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadBytes(owner, executionOptions));
  public long GetHttpDiskCacheWriteOperations(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteOperations(owner, executionOptions));
  public long GetHttpDiskCacheWriteEncryptOperations(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptOperations(owner, executionOptions));
  public long GetHttpDiskCacheWriteCompressOperations(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteCompressOperations(owner, executionOptions));
  public long GetHttpDiskCacheWriteCompressedBytes(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteCompressedBytes(owner, executionOptions));
  public long GetHttpDiskCacheWriteEncryptedBytes(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptedBytes(owner, executionOptions));
  public long GetHttpDiskCacheWriteBytes(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteBytes(owner, executionOptions));
  /// <summary>
  /// Max over DateTime? ignores null values and returns null when no sub-provider reports a start;
  /// with two reported starts, the later one is returned.
  /// </summary>
  public DateTime? GetFetchFromWebServiceLastSeenStartUtc(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Max(p => p.HttpFetchAndCacheStatistics.GetFetchFromWebServiceLastSeenStartUtc(owner, executionOptions));
  /// <summary>
  /// Takes the identifier from the last sub-provider, in the order the delegate yields them, that
  /// reports a non-null one, and returns null if none does. That order need not match the start
  /// times compared by the method above.
  /// </summary>
  public string? GetFetchFromWebServiceLastSeenRequestId(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Select(p => p.HttpFetchAndCacheStatistics.GetFetchFromWebServiceLastSeenRequestId(owner, executionOptions)).LastOrDefault(id => id != null);
  /// <summary>
  /// This total can be divided by GetHttpMemoryCacheMisses for an average across all sub-providers,
  /// e.g. 300 ms over 6 misses is 50 ms.
  /// </summary>
  public double GetHttpMemoryCacheMissesFetchTimeMsTotal(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsTotal(owner, executionOptions));
  /// <summary>
  /// DefaultIfEmpty makes the result 0 when no sub-provider is usable; without it, Min would throw
  /// on an empty sequence. Example: minimums of 12 and 40 ms give 12.
  /// </summary>
  public double GetHttpMemoryCacheMissesFetchTimeMsMin(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Select(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsMin(owner, executionOptions)).DefaultIfEmpty().Min();
  /// <summary>
  /// The same pattern for the greatest value: maximums of 90 and 150 ms give 150, and no usable
  /// sub-provider gives 0.
  /// </summary>
  public double GetHttpMemoryCacheMissesFetchTimeMsMax(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Select(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsMax(owner, executionOptions)).DefaultIfEmpty().Max();
  /// <summary>
  /// The entry counts and byte sizes of the separate memory caches are added together.
  /// </summary>
  public int GetHttpMemoryCacheCount(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheCount(owner, executionOptions));
  public long GetHttpMemoryCacheSize(GlobalState owner, ExecutionOptions executionOptions) => Providers(owner, executionOptions).Sum(p => p.HttpFetchAndCacheStatistics.GetHttpMemoryCacheSize(owner, executionOptions));

  public void ResetHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Resets each usable sub-provider in turn; an exception from one stops the loop, and the
    // sub-providers after it are not reset.
    foreach (var provider in Providers(owner, executionOptions))
    {
      provider.HttpFetchAndCacheStatistics.ResetHttpMemoryCache(owner, executionOptions);
    }
  }

  /// <summary>
  /// The memory cache of the first sub-provider that has one.
  /// </summary>
  public ConcurrentDictionary<string, HttpResponseCacheObject> HttpMemoryResponseCache
    => Providers(GlobalState.ForProperty(nameof(HttpMemoryResponseCache)), null).Select(p => p.HttpFetchAndCacheStatistics.HttpMemoryResponseCache).FirstOrDefault(c => c != null);
}
