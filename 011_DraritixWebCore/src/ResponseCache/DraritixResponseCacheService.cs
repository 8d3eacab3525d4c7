using System.Collections.Concurrent;
using System.Collections.ObjectModel;

using Draritix.Basics;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Service to make the response cache choose an alternative key variant.
/// </summary>
public class DraritixResponseCacheService : IDraritixResponseCache, DraritixResponseCacheMiddleware.IDraritixResponseCache
{

  /// <summary>
  /// This dictionary holds the properties for one request only, because the service is registered
  /// as scoped.
  /// </summary>
  private readonly Dictionary<string, string> _additionalProperties = new Dictionary<string, string>();

  /// <summary>
  /// Stays null until the middleware calls SetResult, so any reader must expect null before the
  /// response finishes.
  /// </summary>
  private ResponseCacheResult m_result;

  /// <summary>
  /// Returns the key/value pairs to return in the response header of a response stored separately (when chunked).
  /// </summary>
  ReadOnlyDictionary<string, string> IDraritixResponseCache.GetAdditionalProperties(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The wrapper shares this dictionary rather than copying it, so properties added later are
    // visible through an earlier returned instance.
    return new ReadOnlyDictionary<string, string>(_additionalProperties);
  }

  /// <summary>
  /// Adds the key/value pair to return in the response header of a response stored separately (when chunked).
  /// </summary>
  void IDraritixResponseCache.AddAdditionalProperty(GlobalState owner, ExecutionOptions executionOptions, string name, string value)
  {
    _additionalProperties[name] = value;
  }

  /// <summary>
  /// Adds the key/value pairs to return in the response header of a response stored separately (when chunked).
  /// </summary>
  void IDraritixResponseCache.AddAdditionalProperties(GlobalState owner, ExecutionOptions executionOptions, params (string Key, string Value)[] data)
  {
    // Entries are applied in array order, so when the same name appears more than once, the later
    // pair is the one processed last.
    foreach (var (name, value) in data)
    {
      _additionalProperties[name] = value;
    }
  }

  ResponseCacheResult IDraritixResponseCache.Result => m_result;

  ///<inheritdoc/>
  void DraritixResponseCacheMiddleware.IDraritixResponseCache.SetResult(ResponseCacheResult result)
  {
    // Only the middleware can set this, through its nested interface; ordinary callers get read
    // access through Result.
    m_result = result;
  }

}
