using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Web;

/// <summary>
/// Caches generated dynamic content for web application.
/// </summary>
public class DynamicContentCache : Dictionary<string, byte[]>
{
  /// <summary>
  /// Creates an empty cache.
  /// </summary>
  private DynamicContentCache()
  {
  }

  /// <summary>
  /// Current cache, may be initialized on the fly.
  /// </summary>
  public static DynamicContentCache Current
  {
    get
    {
      // The instance is stored per session under the key below and created empty on first access.
      GlobalState owner = GlobalState.ForProperty(nameof(Current));
      ExecutionOptions executionOptions = null;

      return DataContext.Current.ConnectionManager.SessionVariables.GetOrSet(
        owner,
        executionOptions,
        executionStep: null,
        ServerSessionVariableCacheKey,
        () => new DynamicContentCache());
    }
  }

  /// <summary>
  /// This key must stay distinct from the "DatabaseCache" key so the two session caches do not
  /// overwrite each other.
  /// </summary>
  private static string ServerSessionVariableCacheKey = "Draritix.Producer.Web.DynamicContentCache";
}
