using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.AspNetCore.Http;


namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Options for Draritix Response Cache V2 middleware.
/// </summary>
public class DraritixResponseCacheV2MiddlewareOptions
{
    /// <summary>
    /// Directory to store cached results in.
    /// </summary>
    public string ODataResponseCacheDirectory { get; set; }

    /// <summary>
    /// Called when a request is starting processing, to determine whether a response cache file is available.
    /// </summary>
    public Func<GlobalState, ExecutionOptions, HttpContext, long?, bool, Task<ResponseCacheInfo>> OnBegin { get; set; }

    /// <summary>
    /// Called when Draritix Analysis! completes a request if it was was not already available in a cache.
    /// </summary>
    public Func<GlobalState, ExecutionOptions, HttpContext, ResponseCacheResult, Task> OnCompleted { get; set; }

    /// <summary>
    /// User identifiers in Draritix Analysis! to check cache for.
    /// </summary>
    public string[] AllowedAnalysisUserIds { get; set; }
}
