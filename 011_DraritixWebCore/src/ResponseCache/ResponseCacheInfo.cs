using Draritix.Basics;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Response cache information.
/// </summary>
public struct ResponseCacheInfo
{
  /// <summary>
  /// default(ResponseCacheInfo) has a null key, zero expiration and AllowFromCache false, so an
  /// unset value is indistinguishable from an explicit "no caching".
  /// </summary>
  private readonly string? _cacheKey;
  private readonly string? _cacheKeyVariant;
  /// <summary>
  /// Expiration is given in seconds; for example, 3600 means the entry expires one hour after
  /// creation.
  /// </summary>
  private readonly long _expirationSec;
  private readonly bool _allowFromCache;
  private readonly object? _tag;

  /// <summary>
  /// Creates the response cache information.
  /// </summary>
  public ResponseCacheInfo(GlobalState owner, ExecutionOptions executionOptions, string? cacheKey, long expirationSec, bool allowFromCache, object? tag, string? cacheKeyVariant = null)
  {
    _cacheKey = cacheKey;
    _expirationSec = expirationSec;
    _allowFromCache = allowFromCache;
    _tag = tag;
    _cacheKeyVariant = cacheKeyVariant;
  }

  /// <summary>
  /// The cache key.
  /// </summary>
  public readonly string? CacheKey => _cacheKey;

  /// <summary>
  /// The cache key variant to use for responses.
  /// </summary>
  public readonly string? CacheKeyVariant => _cacheKeyVariant;

  /// <summary>
  /// The expiration in seconds.
  /// </summary>
  public readonly long ExpirationSec => _expirationSec;

  /// <summary>
  /// Whether to write to and read from cache.
  /// </summary>
  public readonly bool AllowFromCache => _allowFromCache;

  /// <summary>
  /// The tag.
  /// </summary>
  public readonly object? Tag => _tag;
}
