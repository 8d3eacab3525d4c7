namespace Draritix.Basics;

/// <summary>
/// Counters of the fetches from the web and of the memory and disk caches in front of them (see
/// <see cref="HttpFetchAndCacheStatistics"/>).
/// </summary>
public interface IHttpFetchAndCacheStatistics
{
    /// <summary>Returns the number of HTTP memory cache hits.</summary>
    int GetHttpMemoryCacheHits(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache hits.</summary>
    int GetHttpDiskCacheHits(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of actual HTTP requests executed.</summary>
    int GetHttpRequestsExecuted(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP memory cache misses.</summary>
    int GetHttpMemoryCacheMisses(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP memory cache misses due to incorrect URL used for caching.</summary>
    int GetHttpMemoryCacheIncorrectContentHits(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache misses due to incorrect URL used for caching.</summary>
    int GetHttpDiskCacheIncorrectContentHits(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP memory cache hits that provided unsupported content.</summary>
    int GetHttpMemoryCacheUnsupportedFormatHits(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache hits that provided unsupported content.</summary>
    int GetHttpDiskCacheUnsupportedFormatHits(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache hits that were encrypted using unsupported encryption.</summary>
    int GetHttpDiskCacheUnsupportedEncryptionHits(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache misses.</summary>
    int GetHttpDiskCacheMisses(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache reads.</summary>
    long GetHttpDiskCacheReadOperations(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache reads that used decryption.</summary>
    long GetHttpDiskCacheReadDecryptOperations(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the delay for HTTP disk cache reads that used decryption.</summary>
    double GetHttpDiskCacheReadDecryptDurationMs(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the delay for HTTP disk cache writes that used encryption.</summary>
    double GetHttpDiskCacheWriteEncryptDurationMs(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache reads that used decompression.</summary>
    long GetHttpDiskCacheReadDecompressOperations(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the HTTP disk cache decompressed bytes after HTTP disk cache reads that used decompression.</summary>
    long GetHttpDiskCacheReadDecompressedBytes(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the HTTP disk cache decrypted bytes after HTTP disk cache reads that used decryption.</summary>
    long GetHttpDiskCacheReadDecryptedBytes(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the HTTP disk cache read bytes.</summary>
    long GetHttpDiskCacheReadBytes(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache writes.</summary>
    long GetHttpDiskCacheWriteOperations(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache writes that used encryption.</summary>
    long GetHttpDiskCacheWriteEncryptOperations(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of HTTP disk cache writes that used compression.</summary>
    long GetHttpDiskCacheWriteCompressOperations(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the HTTP disk cache compressed bytes after HTTP disk cache writes that used compression.</summary>
    long GetHttpDiskCacheWriteCompressedBytes(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the HTTP disk cache encrypted bytes after HTTP disk cache writes that used encryption.</summary>
    long GetHttpDiskCacheWriteEncryptedBytes(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the HTTP disk cache write bytes.</summary>
    long GetHttpDiskCacheWriteBytes(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the the start time of the last seen call fetching a fresh response from a web service.</summary>
    DateTime? GetFetchFromWebServiceLastSeenStartUtc(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns current request identification providing the last fresh response from the web service.</summary>
    string? GetFetchFromWebServiceLastSeenRequestId(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the milliseconds it took to execute and decrypt a fetch in response to a memory cache miss.</summary>
    double GetHttpMemoryCacheMissesFetchTimeMsTotal(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the minimum milliseconds it took to execute and decrypt a fetch in response to a memory cache miss.</summary>
    double GetHttpMemoryCacheMissesFetchTimeMsMin(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the maximum milliseconds it took to execute and decrypt a fetch in response to a memory cache miss.</summary>
    double GetHttpMemoryCacheMissesFetchTimeMsMax(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the number of entries in the HTTP memory response cache.</summary>
    int GetHttpMemoryCacheCount(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Returns the estimated size in bytes of the HTTP memory response cache.</summary>
    long GetHttpMemoryCacheSize(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Empties the HTTP memory response cache, so the next request fetches again.</summary>
    void ResetHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Response cache per URL.</summary>
    System.Collections.Concurrent.ConcurrentDictionary<string, HttpResponseCacheObject> HttpMemoryResponseCache { get; }
}
