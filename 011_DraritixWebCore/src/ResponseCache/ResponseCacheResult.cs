using System.Collections.ObjectModel;

using Draritix.Basics;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// The best result for a cached response; it was from cache but possibly from older calls or the result was
/// cached in this call.
/// </summary>
public class ResponseCacheResult
{
  /// <summary>
  /// All fields are readonly and set once in the constructor, so a result never changes after it is
  /// created.
  /// </summary>
  private readonly string? _cacheKey;
  private readonly bool _loadedFromCache;
  private readonly bool _writtenToCache;
  private readonly long _bytesWrittenToOutput;
  private readonly DateTime _fetchStartUtcNow;
  /// <summary>
  /// This field may be a read-only view over a mutable dictionary that belongs to someone else, so
  /// its contents can still change after this object is built.
  /// </summary>
  private readonly ReadOnlyDictionary<string, string> _additionalProperties;
  /// <summary>
  /// Null when no cache information was available for the request. Because it is a copy of a
  /// struct, later changes to the original value do not reach it.
  /// </summary>
  private readonly ResponseCacheInfo? _responseCacheInfo;

  /// <summary>
  /// Creates the result after the execution regarding the cache.
  /// </summary>
  public ResponseCacheResult(string? cacheKey, bool loadedFromCache, bool writtenToCache, long bytesWrittenToOutput, DateTime fetchStartUtcNow, ReadOnlyDictionary<string, string> additionalProperties, ResponseCacheInfo? responseCacheInfo)
  {
    // When LoadedFromCache and WrittenToCache are both false, no stable cache key was available.
    _cacheKey = cacheKey;
    _loadedFromCache = loadedFromCache;
    _writtenToCache = writtenToCache;
    _bytesWrittenToOutput = bytesWrittenToOutput;
    _fetchStartUtcNow = fetchStartUtcNow;
    _additionalProperties = additionalProperties;
    _responseCacheInfo = responseCacheInfo;
  }


  /// <summary>
  /// Cache key used for the response.
  /// </summary>
  public string? CacheKey => _cacheKey;

  /// <summary>
  /// Whether the resulting response was from cache.
  /// </summary>
  public bool LoadedFromCache => _loadedFromCache;

  /// <summary>
  /// Whether the resulting response was written to cache (for the first time).
  /// If <see cref="LoadedFromCache"/> and this value are both false, there was no
  /// stable cache key available.
  /// </summary>
  public bool WrittenToCache => _writtenToCache;

  /// <summary>
  /// The number of bytes written to the output during the OData call; this typically also includes the
  /// HTTP response header.
  /// </summary>
  public long BytesWrittenToOutput => _bytesWrittenToOutput;

  /// <summary>
  /// Date and time the HTTP request started (UTC now).
  /// </summary>
  public DateTime FetchStartUtcNow => _fetchStartUtcNow;

  /// <summary>
  /// The response headers attached to the HTTP response of a response stored separately (when chunked).
  /// </summary>
  public ReadOnlyDictionary<string, string> AdditionalProperties => _additionalProperties;

  /// <summary>
  /// The response cache information.
  /// </summary>
  public ResponseCacheInfo? ResponseCacheInfo => _responseCacheInfo;
}
