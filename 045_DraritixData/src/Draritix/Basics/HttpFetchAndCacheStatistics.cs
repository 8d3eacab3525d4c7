using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Fetch-from-web and cache statistics.
/// </summary>
public class HttpFetchAndCacheStatistics : IHttpFetchAndCacheStatistics
{
  /// <summary>
  /// Response cache per URL.
  /// </summary>
  public ConcurrentDictionary<string, HttpResponseCacheObject> HttpMemoryResponseCache
  {
    // The setter is private because ResetHttpMemoryCache swaps in a new dictionary rather than
    // clearing the old one. A caller that kept a reference to the old instance keeps seeing the
    // old entries after a reset.
    get; private set;
  } = new ConcurrentDictionary<string, HttpResponseCacheObject>();

  #region private data fields

  /// <summary>
  /// The counters are plain fields and are changed with ++ and +=, not with Interlocked. Two
  /// threads recording at the same moment can lose an update, so treat every figure as approximate
  /// under concurrency.
  /// </summary>
  private int _httpMemoryCacheHits;
  private int _httpDiskCacheHits;
  private int _httpRequestsExecuted;

  /// <summary>
  /// A miss is always counted here, even when it was caused by an unsupported format or by wrong
  /// content. Those two counts are subsets of this one, so adding them to it would count the same
  /// misses twice.
  /// </summary>
  private int _httpMemoryCacheMisses;
  private int _httpMemoryCacheIncorrectContentHits;
  private int _httpDiskCacheIncorrectContentHits;

  /// <summary>
  /// One miss can bump both the format count and the content count when both flags are passed. That
  /// means the subsets can add up to more than the total number of misses.
  /// </summary>
  private int _httpMemoryCacheUnsupportedFormatHits;
  private int _httpDiskCacheUnsupportedFormatHits;
  private int _httpDiskCacheUnsupportedEncryptionHits;

  /// <summary>
  /// The disk counters reset by ResetHttpDiskCache are the hit, miss, incorrect-content and
  /// unsupported-format counts. The unsupported-encryption count, the byte and operation totals,
  /// and the durations are never reset, so they run for the life of the instance.
  /// </summary>
  private int _httpDiskCacheMisses;

  /// <summary>
  /// The byte totals are long, while the hit and miss counters are int. An int counter would
  /// overflow to a negative value after about 2.1 billion increments.
  /// </summary>
  private long _httpDiskCacheReadOperations;

  private long _httpDiskCacheReadDecryptOperations;
  /// <summary>
  /// This total grows on successful decrypt reads and also on misses caused by a cryptographic
  /// exception. Dividing it by the decrypt operation count therefore overstates the average,
  /// because failed attempts add time but no operation.
  /// </summary>
  private double _httpDiskCacheReadDecryptDurationMs;

  private double _httpDiskCacheWriteEncryptDurationMs;

  private long _httpDiskCacheReadDecompressOperations;

  private long _httpDiskCacheReadDecompressedBytes;

  private long _httpDiskCacheReadDecryptedBytes;

  private long _httpDiskCacheReadBytes;

  private long _httpDiskCacheWriteOperations;
  private long _httpDiskCacheWriteEncryptOperations;
  private long _httpDiskCacheWriteCompressOperations;

  private long _httpDiskCacheWriteCompressedBytes;

  private long _httpDiskCacheWriteEncryptedBytes;

  private long _httpDiskCacheWriteBytes;

  /// <summary>
  /// This starts as default(DateTime) until SetFetchFromWebServiceLastSeenStartUtc is called. The
  /// getter returns DateTime? but can never return null, so callers need to recognise the default
  /// value as "not yet set".
  /// </summary>
  private DateTime _fetchFromWebServiceLastSeenStartUtc;
  private string? _fetchFromWebServiceLastSeenRequestId;

  /// <summary>
  /// The class only stores the total, min and max; callers supply the values. The min and max are
  /// assigned blindly, so the caller has to compare against the current value before setting either
  /// one.
  /// </summary>
  private double _httpMemoryCacheMissesFetchTimeMsTotal;
  /// <summary>
  /// The minimum starts at 1000000 ms (1000 s) so that the first real fetch time will replace it.
  /// Any fetch slower than that never lowers the minimum.
  /// </summary>
  private double _httpMemoryCacheMissesFetchTimeMsMin = 1000000;
  private double _httpMemoryCacheMissesFetchTimeMsMax;
  #endregion

  #region Statistics

  /// <summary>
  /// Returns the number of HTTP memory cache hits.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP memory cache hits.</returns>
  public int GetHttpMemoryCacheHits(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpMemoryCacheHits;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache hits.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache hits.</returns>
  public int GetHttpDiskCacheHits(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheHits;
  }

  /// <summary>
  /// Returns the number of actual HTTP requests executed.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP requests executed.</returns>
  public int GetHttpRequestsExecuted(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpRequestsExecuted;
  }

  /// <summary>
  /// Returns the number of HTTP memory cache misses.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP memory cache misses.</returns>
  public int GetHttpMemoryCacheMisses(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpMemoryCacheMisses;
  }

  /// <summary>
  /// Returns the number of HTTP memory cache misses due to incorrect URL used for caching.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP memory cache incorrect content hits.</returns>
  public int GetHttpMemoryCacheIncorrectContentHits(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpMemoryCacheIncorrectContentHits;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache misses due to incorrect URL used for caching.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache incorrect content hits.</returns>
  public int GetHttpDiskCacheIncorrectContentHits(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheIncorrectContentHits;
  }

  /// <summary>
  /// Returns the number of HTTP memory cache hits that provided unsupported content.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP memory cache unsupported formats hits.</returns>
  public int GetHttpMemoryCacheUnsupportedFormatHits(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpMemoryCacheUnsupportedFormatHits;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache hits that provided unsupported content.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache unsupported formats hits.</returns>
  public int GetHttpDiskCacheUnsupportedFormatHits(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheUnsupportedFormatHits;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache hits that were encrypted using unsupported encryption.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache unsupported encryption hits.</returns>
  public int GetHttpDiskCacheUnsupportedEncryptionHits(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheUnsupportedEncryptionHits;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache misses.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache misses.</returns>
  public int GetHttpDiskCacheMisses(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheMisses;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache reads.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache reads.</returns>
  public long GetHttpDiskCacheReadOperations(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheReadOperations;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache reads that used decryption.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache decryption reads.</returns>
  public long GetHttpDiskCacheReadDecryptOperations(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheReadDecryptOperations;
  }

  /// <summary>
  /// Returns the delay for HTTP disk cache reads that used decryption.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache decryption read delay.</returns>
  public double GetHttpDiskCacheReadDecryptDurationMs(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheReadDecryptDurationMs;
  }

  /// <summary>
  /// Returns the delay for HTTP disk cache writes that used encryption.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache encryption write delay.</returns>
  public double GetHttpDiskCacheWriteEncryptDurationMs(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheWriteEncryptDurationMs;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache reads that used decompression.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache decompression reads.</returns>
  public long GetHttpDiskCacheReadDecompressOperations(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheReadDecompressOperations;
  }

  /// <summary>
  /// Returns the HTTP disk cache decompressed bytes after HTTP disk cache reads that used decompression.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache decompressed bytes.</returns>
  public long GetHttpDiskCacheReadDecompressedBytes(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheReadDecompressedBytes;
  }

  /// <summary>
  /// Returns the HTTP disk cache decrypted bytes after HTTP disk cache reads that used decryption.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache decrypted bytes.</returns>
  public long GetHttpDiskCacheReadDecryptedBytes(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheReadDecryptedBytes;
  }

  /// <summary>
  /// Returns the HTTP disk cache read bytes.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache read bytes.</returns>
  public long GetHttpDiskCacheReadBytes(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheReadBytes;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache writes.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache writes.</returns>
  public long GetHttpDiskCacheWriteOperations(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheWriteOperations;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache writes that used encryption.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache encryption writes.</returns>
  public long GetHttpDiskCacheWriteEncryptOperations(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheWriteEncryptOperations;
  }

  /// <summary>
  /// Returns the number of HTTP disk cache writes that used compression.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache compression writes.</returns>
  public long GetHttpDiskCacheWriteCompressOperations(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheWriteCompressOperations;
  }

  /// <summary>
  /// Returns the HTTP disk cache compressed bytes after HTTP disk cache writes that used compression.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache compressed write bytes.</returns>
  public long GetHttpDiskCacheWriteCompressedBytes(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheWriteCompressedBytes;
  }

  /// <summary>
  /// Returns the HTTP disk cache encrypted bytes after HTTP disk cache writes that used encryption.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache encrypted write bytes.</returns>
  public long GetHttpDiskCacheWriteEncryptedBytes(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheWriteEncryptedBytes;
  }

  /// <summary>
  /// Returns the HTTP disk cache write bytes.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>HTTP disk cache write bytes.</returns>
  public long GetHttpDiskCacheWriteBytes(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpDiskCacheWriteBytes;
  }

  /// <summary>
  /// Returns the the start time of the last seen call fetching a fresh response from a web service.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>Fetch-from-web start time.</returns>
  public DateTime? GetFetchFromWebServiceLastSeenStartUtc(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // This returns the default DateTime rather than null when no fetch has been recorded yet.
    return _fetchFromWebServiceLastSeenStartUtc;
  }

  /// <summary>
  /// Sets the start time of the last seen call fetching a fresh response from a web service.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="value">Fetch-from-web start time.</param>
  public void SetFetchFromWebServiceLastSeenStartUtc(
    GlobalState owner,
    ExecutionOptions executionOptions,
    DateTime value)
  {
    _fetchFromWebServiceLastSeenStartUtc = value;
  }

  /// <summary>
  /// Returns current request identification providing the last fresh response from the web service.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>Fetch-from-web last seen request identification.</returns>
  public string? GetFetchFromWebServiceLastSeenRequestId(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _fetchFromWebServiceLastSeenRequestId;
  }

  /// <summary>
  /// Sets current request identification providing the last fresh response from the web service.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="value">Fetch-from-web last seen request identification.</param>
  /// <returns>Fetch-from-web last seen request identification.</returns>
  public string? SetFetchFromWebServiceLastSeenRequestId(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string value)
  {
    // The value is both stored and returned, so a caller can assign and read it in one expression.
    return _fetchFromWebServiceLastSeenRequestId = value;
  }

  /// <summary>
  /// Returns the milliseconds it took to execute and decrypt a fetch in response to a memory cache miss.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>Fetch time of all HTTP queries fetched in response to a HTTP memory cache miss.</returns>
  public double GetHttpMemoryCacheMissesFetchTimeMsTotal(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpMemoryCacheMissesFetchTimeMsTotal;
  }

  /// <summary>
  /// Adds the milliseconds it took to execute and decrypt a fetch after a fresh response from a web service.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="value">Fetch from web duration.</param>
  public void IncrementHttpMemoryCacheMissesFetchTimeMsTotal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    double value)
  {
    _httpMemoryCacheMissesFetchTimeMsTotal += value;
  }

  /// <summary>
  /// Returns the minimum milliseconds it took to execute and decrypt a fetch in response to a memory cache miss.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>Fetch time of all HTTP queries fetched in response to a HTTP memory cache miss.</returns>
  public double GetHttpMemoryCacheMissesFetchTimeMsMin(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpMemoryCacheMissesFetchTimeMsMin;
  }

  /// <summary>
  /// Sets the minimum milliseconds it took to execute and decrypt a fetch after a fresh response from a web service.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="value">Fetch from web duration.</param>
  public void SetHttpMemoryCacheMissesFetchTimeMsMin(
    GlobalState owner,
    ExecutionOptions executionOptions,
    double value)
  {
    // This overwrites the stored value without comparing it. For example, setting 50 after 20
    // leaves a minimum of 50.
    _httpMemoryCacheMissesFetchTimeMsMin = value;
  }

  /// <summary>
  /// Returns the maximum milliseconds it took to execute and decrypt a fetch in response to a memory cache miss.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>Fetch time of all HTTP queries fetched in response to a HTTP memory cache miss.</returns>
  public double GetHttpMemoryCacheMissesFetchTimeMsMax(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return _httpMemoryCacheMissesFetchTimeMsMax;
  }

  /// <summary>
  /// Sets the maximum milliseconds it took to execute and decrypt a fetch after a fresh response from a web service.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="value">Fetch from web duration.</param>
  public void SetHttpMemoryCacheMissesFetchTimeMsMax(
    GlobalState owner,
    ExecutionOptions executionOptions,
    double value)
  {
    // This overwrites the stored value without comparing it; the caller must keep the maximum
    // rule.
    _httpMemoryCacheMissesFetchTimeMsMax = value;
  }

  /// <summary>
  /// Returns the number of entries in the HTTP memory response cache.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>Memory response cache count.</returns>
  public int GetHttpMemoryCacheCount(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // The count reflects the dictionary instance that is current now, which may have just been
    // replaced by a reset.
    return HttpMemoryResponseCache.Count;
  }

  /// <summary>
  /// Returns the estimated size in bytes of the HTTP memory response cache.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <returns>Memory response cache size in bytes.</returns>
  public long GetHttpMemoryCacheSize(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // The size is an estimate: the compressed body plus the key for each entry. It enumerates a
    // ConcurrentDictionary, which does not lock, so entries added or removed while it runs may or
    // may not be included.
    return
      HttpMemoryResponseCache
        .Sum(
          h => SizeUtility.GetEstimateSizeBytes(
                 owner,
                 executionOptions,
                 h.Value.ResponseTextBodyCompressed) +
               SizeUtility.GetEstimateSizeBytes(
                 owner,
                 executionOptions,
                 h.Key));
  }

  #endregion

  /// <summary>
  /// Resets the memory cache to empty.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  [MemberNotNull(nameof(HttpMemoryResponseCache))]
  public virtual void ResetHttpMemoryCache(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // This resets the memory counters only; the disk counters and the fetch-time totals from web
    // requests are handled separately.
    _httpMemoryCacheHits = 0;
    _httpMemoryCacheMisses = 0;
    _httpMemoryCacheIncorrectContentHits = 0;
    _httpMemoryCacheUnsupportedFormatHits = 0;

    _httpMemoryCacheMissesFetchTimeMsTotal = 0;
    // The minimum goes back to the same 1000000 sentinel used at construction, so the next
    // recorded fetch can set it again.
    _httpMemoryCacheMissesFetchTimeMsMin = 1000000;
    _httpMemoryCacheMissesFetchTimeMsMax = 0;

    // The old dictionary is held before the swap so its size can still be logged afterwards. The
    // null check further down is defensive, since the property is never set to null.
    ConcurrentDictionary<string, HttpResponseCacheObject>? toClear = HttpMemoryResponseCache;
    // Replacing the dictionary, instead of calling Clear on it, lets readers already enumerating
    // the old one finish without seeing a half-cleared cache.
    HttpMemoryResponseCache = new ConcurrentDictionary<string, HttpResponseCacheObject>();

    // Nothing is logged when the cache was already empty.
    if (toClear != null && toClear.Count > 0)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Reset HTTP memory cache. " +
        $"Current size is {toClear.Count:N0} entries.",
        MessageId: "itgengpr166",
        NamedLoggingLevel: LoggingLevel.Info);
    }
  }

  /// <summary>
  /// Resets the disk cache to empty.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  public virtual void ResetHttpDiskCache(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // The unsupported-encryption count is not reset here, unlike the other disk miss reasons.
    _httpDiskCacheHits = 0;
    _httpDiskCacheMisses = 0;
    _httpDiskCacheIncorrectContentHits = 0;
    _httpDiskCacheUnsupportedFormatHits = 0;
  }

  /// <summary>
  /// Records a HTTP memory cache hit.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="sourceProviderName">Source provider to uniquely identify the read - usually HTTP URL.</param>
  public void IncrementHttpMemoryCacheHits(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string sourceProviderName)
  {
    _httpMemoryCacheHits++;

    // Logging happens only on every 100th hit, such as 100, 200 and 300, to keep the trace small.
    // The "> 0" test cannot fail right after an increment, apart from int overflow.
    if (_httpMemoryCacheHits % 100 == 0
        && _httpMemoryCacheHits > 0)
    {
      // DocumentRowNumber carries the running count so the log entries can be ordered.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"HTTP memory cache hits reaches {_httpMemoryCacheHits:N0} on {sourceProviderName}.",
        MessageId: "itgengpr157",
        NamedLoggingLevel: LoggingLevel.Info,
        parameter1: _httpMemoryCacheHits);
    }
  }

  /// <summary>
  /// Records a HTTP disk cache hit.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="sourceProviderName">Source provider to uniquely identify the read - usually HTTP URL.</param>
  public void IncrementHttpDiskCacheHits(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string sourceProviderName)
  {
    _httpDiskCacheHits++;

    // This uses the same every-100th rule as the memory hits.
    if (_httpDiskCacheHits % 100 == 0
        && _httpDiskCacheHits > 0)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"HTTP disk cache hits reaches {_httpDiskCacheHits:N0} on {sourceProviderName}.",
        MessageId: "itgengpr158",
        NamedLoggingLevel: LoggingLevel.Info,
        parameter1: _httpDiskCacheHits);
    }
  }

  /// <summary>
  /// Records a HTTP memory cache miss.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="dueToFormat">Are the http memory cache contents of an unsupported type.</param>
  /// <param name="dueToContents">Does the content not reflect the original request.</param>
  /// <param name="sourceProviderName">Source provider to uniquely identify the read - usually HTTP URL.</param>
  public void IncrementHttpMemoryCacheMisses(
    GlobalState owner,
    ExecutionOptions executionOptions,
    bool dueToFormat,
    bool dueToContents,
    string sourceProviderName)
  {
    _httpMemoryCacheMisses++;

    // The total is logged first, then each cause is counted on its own milestone.
    if (_httpMemoryCacheMisses % 100 == 0
        && _httpMemoryCacheMisses > 0)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"HTTP memory cache misses reaches {_httpMemoryCacheMisses:N0} on {sourceProviderName}.",
        MessageId: "itgengpr159",
        NamedLoggingLevel: LoggingLevel.Info,
        parameter1: _httpMemoryCacheMisses);
    }

    // An unsupported format is logged at Warning rather than Information because it means a cached
    // entry could not be used.
    if (dueToFormat)
    {
      _httpMemoryCacheUnsupportedFormatHits++;

      if (_httpMemoryCacheUnsupportedFormatHits % 100 == 0
          && _httpMemoryCacheUnsupportedFormatHits > 0)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"HTTP memory cache unsupported formats hits reaches {_httpMemoryCacheUnsupportedFormatHits:N0} on {sourceProviderName}.",
          MessageId: "itgengpr162",
          NamedLoggingLevel: LoggingLevel.Warning,
          parameter1: _httpMemoryCacheUnsupportedFormatHits);
      }
    }

    // This flag is independent of dueToFormat; both can be true for one miss.
    if (dueToContents)
    {
      _httpMemoryCacheIncorrectContentHits++;

      if (_httpMemoryCacheIncorrectContentHits % 100 == 0
          && _httpMemoryCacheIncorrectContentHits > 0)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"HTTP memory cache incorrect content hits reaches {_httpMemoryCacheIncorrectContentHits:N0} on {sourceProviderName}.",
          MessageId: "itgengpr160",
          NamedLoggingLevel: LoggingLevel.Warning,
          parameter1: _httpMemoryCacheIncorrectContentHits);
      }
    }
  }

  /// <summary>
  /// Records a HTTP disk cache miss.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="dueToFormat">Are the http disk cache contents of an unsupported type.</param>
  /// <param name="dueToContents">Does the content not reflect the original request.</param>
  /// <param name="dueToCryptographicException">Are the http disk cache contents using an unsupported cryptographic provider.</param>
  /// <param name="readDecryptMs">Decrypt time in milliseconds in this attempt.</param>
  /// <param name="sourceProviderName">Source provider to uniquely identify the read - usually HTTP URL.</param>
  public void IncrementHttpDiskCacheMisses(
    GlobalState owner,
    ExecutionOptions executionOptions,
    bool dueToFormat,
    bool dueToContents,
    bool dueToCryptographicException,
    double? readDecryptMs,
    string sourceProviderName)
  {
    _httpDiskCacheMisses++;

    if (_httpDiskCacheMisses % 100 == 0
        && _httpDiskCacheMisses > 0)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"HTTP disk cache misses reaches {_httpDiskCacheMisses:N0} on {sourceProviderName}.",
        MessageId: "itgengpr165",
        NamedLoggingLevel: LoggingLevel.Info,
        parameter1: _httpDiskCacheMisses);
    }

    // The disk misses follow the same pattern as the memory misses, with an extra cryptographic
    // cause.
    if (dueToFormat)
    {
      _httpDiskCacheUnsupportedFormatHits++;

      if (_httpDiskCacheUnsupportedFormatHits % 100 == 0
          && _httpDiskCacheUnsupportedFormatHits > 0)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"HTTP disk cache unsupported formats hits reaches {_httpDiskCacheUnsupportedFormatHits:N0} on {sourceProviderName}.",
          MessageId: "itgengpr163",
          NamedLoggingLevel: LoggingLevel.Warning,
          parameter1: _httpDiskCacheUnsupportedFormatHits);
      }
    }

    if (dueToContents)
    {
      _httpDiskCacheIncorrectContentHits++;

      if (_httpDiskCacheIncorrectContentHits % 100 == 0
          && _httpDiskCacheIncorrectContentHits > 0)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"HTTP disk cache incorrect content hits reaches {_httpDiskCacheIncorrectContentHits:N0} on {sourceProviderName}.",
          MessageId: "itgengpr161",
          NamedLoggingLevel: LoggingLevel.Warning,
          parameter1: _httpDiskCacheIncorrectContentHits);
      }
    }

    // A cryptographic failure is counted separately from the format and content causes.
    if (dueToCryptographicException)
    {
      _httpDiskCacheUnsupportedEncryptionHits++;

      if (_httpDiskCacheUnsupportedEncryptionHits % 100 == 0
          && _httpDiskCacheUnsupportedEncryptionHits > 0)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"HTTP disk cache unsupported encryption hits reaches {_httpDiskCacheUnsupportedEncryptionHits:N0} on {sourceProviderName}.",
          MessageId: "itgengpr164",
          NamedLoggingLevel: LoggingLevel.Warning,
          parameter1: _httpDiskCacheUnsupportedEncryptionHits);
      }

      // Decrypt time is added only on this cryptographic path. On other misses readDecryptMs is
      // ignored even when it is supplied.
      if (readDecryptMs != null)
      {
        // This adds to the same duration total as successful decrypts but does not raise the
        // decrypt operation count.
        _httpDiskCacheReadDecryptDurationMs += readDecryptMs.Value;
      }
    }
  }

  /// <summary>
  /// Records a HTTP disk cache read.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="encryptedCompressedBytesLength">Amount of bytes on disk read.</param>
  public void IncrementHttpDiskCacheRead(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    long?            encryptedCompressedBytesLength)
  {
    // A null length still counts as a read operation; it just adds no bytes.
    if (encryptedCompressedBytesLength != null)
    {
      _httpDiskCacheReadBytes += encryptedCompressedBytesLength.Value;
    }

    _httpDiskCacheReadOperations++;
  }

  /// <summary>
  /// Records a HTTP disk cache decryption read.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="compressedBytesLength">Amount of bytes.</param>
  /// <param name="durationMs">Number of milliseconds used.</param>
  public void IncrementHttpDiskCacheReadDecrypt(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    int              compressedBytesLength,
    double           durationMs)
  {
    // The parameter is named compressedBytesLength, but the value is added to the decrypted byte
    // total: the decrypted output is the still-compressed data.
    _httpDiskCacheReadDecryptedBytes += compressedBytesLength;
    _httpDiskCacheReadDecryptOperations++;
    _httpDiskCacheReadDecryptDurationMs += durationMs;
  }

  /// <summary>
  /// Records a HTTP disk cache decompression read.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="decompressedBytesLength">Amount of bytes.</param>
  public void IncrementHttpDiskCacheReadDecompress(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    long?            decompressedBytesLength)
  {
    // A null length still counts the decompression operation.
    if (decompressedBytesLength != null)
    {
      _httpDiskCacheReadDecompressedBytes += decompressedBytesLength.Value;
    }

    _httpDiskCacheReadDecompressOperations++;
  }

  /// <summary>
  /// Records a HTTP disk cache write.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="payloadLength">Amount of bytes written to disk.</param>
  public void IncrementHttpDiskCacheWrite(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    long?            payloadLength)
  {
    // A null length still counts the write operation.
    if (payloadLength != null)
    {
      _httpDiskCacheWriteBytes += payloadLength.Value;
    }

    _httpDiskCacheWriteOperations++;
  }

  /// <summary>
  /// Records a HTTP disk cache compression write.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="compressedBytesLength">Amount of bytes.</param>
  public void IncrementHttpDiskCacheWriteCompress(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    long?            compressedBytesLength)
  {
    // A null length still counts the compression operation.
    if (compressedBytesLength != null)
    {
      _httpDiskCacheWriteCompressedBytes += compressedBytesLength.Value;
    }

    _httpDiskCacheWriteCompressOperations++;
  }

  /// <summary>
  /// Records a HTTP disk cache encryption write.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  /// <param name="encryptedCompressedBytesLength">Amount of bytes.</param>
  /// <param name="durationMs">Number of milliseconds used.</param>
  public void IncrementHttpDiskCacheWriteEncrypt(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    long?            encryptedCompressedBytesLength,
    double           durationMs)
  {
    // The duration is always added, even when the byte length is null.
    if (encryptedCompressedBytesLength != null)
    {
      _httpDiskCacheWriteEncryptedBytes += encryptedCompressedBytesLength.Value;
    }

    _httpDiskCacheWriteEncryptOperations++;
    _httpDiskCacheWriteEncryptDurationMs += durationMs;
  }

  /// <summary>
  /// Records HTTP request execution.
  /// </summary>
  /// <param name="owner">Governing object.</param>
  /// <param name="executionOptions">Execution contextual options.</param>
  public void IncrementHttpRequestsExecuted(
    GlobalState      owner,
    ExecutionOptions executionOptions)
  {
    _httpRequestsExecuted++;
  }
}
