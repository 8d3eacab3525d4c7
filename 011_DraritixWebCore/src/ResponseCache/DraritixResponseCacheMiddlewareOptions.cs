using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Options for the Draritix response cache middleware.
/// </summary>
public class DraritixResponseCacheMiddlewareOptions
{
  /// <summary>
  /// Directory where the OData response cache data is stored.
  /// </summary>
  public string? ODataResponseCacheDirectory { get; set; }

  /// <summary>
  /// Event function to handle the begin of a response request applying caching.
  /// </summary>
  public Func<GlobalState, ExecutionOptions, Microsoft.AspNetCore.Http.HttpContext, long?, bool, Task<ResponseCacheInfo>>? OnBegin { get; set; }

  /// <summary>
  /// Event function to handle the end of a response request applying caching.
  /// </summary>
  public Func<GlobalState, ExecutionOptions, Microsoft.AspNetCore.Http.HttpContext, ResponseCacheResult, Task>? OnCompleted { get; set; }

  /// <summary>
  /// List of user IDs allowed for analysis.
  /// </summary>
  public string[]? AllowedAnalysisUserIds { get; set; }
}
