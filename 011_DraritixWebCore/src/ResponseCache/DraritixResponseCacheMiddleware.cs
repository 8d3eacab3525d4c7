using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// The response cache middleware under its unversioned name: the V2 algorithm, taking the unversioned options.
/// </summary>
public class DraritixResponseCacheMiddleware : DraritixResponseCacheV2Middleware
{
  /// <summary>
  /// The response cache service that receives the result summary of each request from the middleware.
  /// </summary>
  public interface IDraritixResponseCache
  {
    /// <summary>
    /// Stores the result summary of the request.
    /// </summary>
    void SetResult(ResponseCacheResult result);
  }

  public DraritixResponseCacheMiddleware(RequestDelegate next, DraritixResponseCacheMiddlewareOptions options)
    : base(next, new DraritixResponseCacheV2MiddlewareOptions
    {
      ODataResponseCacheDirectory = options.ODataResponseCacheDirectory,
      OnBegin = options.OnBegin,
      OnCompleted = options.OnCompleted,
      AllowedAnalysisUserIds = options.AllowedAnalysisUserIds,
    })
  {
  }
}
