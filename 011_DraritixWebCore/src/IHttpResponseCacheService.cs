using Draritix.Web.Core.ResponseCache;

namespace Draritix.Web.Core;

/// <summary>
/// Service for HTTP response cache.
/// </summary>
internal interface IHttpResponseCacheService
  {
  /// <summary>
  /// Add a response definition.
  /// </summary>
  /// <param name="item">Entry to add.</param>
  void Add(ResponseCacheResult item);
  }
