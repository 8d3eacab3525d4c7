using System.Linq;
using Draritix.Basics;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared;

public static class ModuleUrlUtility
{
  public const string RouteValueNamePath = "path";

  public static string GetRequestOrigin(HttpRequest request)
  {
    return request.Scheme + "://" + request.Host.ToUriComponent();
  }

  public static string? GetRequestQueryString(HttpRequest request)
  {
    var queryString = request.QueryString.Value;
    if (string.IsNullOrEmpty(queryString) || queryString == "?")
    {
      return null;
    }

    return queryString;
  }

  public static string GetAbsolutePathToModule(HttpRequest request)
  {
    // Trailing slash removed so segment counting from the end starts at the last real segment.
    var localPath = (request.Path.Value ?? string.Empty).TrimEnd('/');
    var path = request.RouteValues.TryGetValue(RouteValueNamePath, out var pathValue)
      ? pathValue as string
      : null;
    path = path?.Trim('/');
    // Number of segments captured by the path route value, e.g. "a/b/" gives 2.
    var pathsCount = string.IsNullOrEmpty(path) ? 0 : path.Count(a => a == '/') + 1;

    // Remove the path values which are expected to occur after (and thus are _longer_!) the BasePath.
    var basePathEnd = localPath.Length;
    // Strip one trailing segment of the local path per captured segment; stops at 0 if the path
    // has fewer segments.
    for (var i = 0; i < pathsCount && basePathEnd > 0; i++)
    {
      basePathEnd = localPath.LastIndexOf('/', basePathEnd - 1);
      if (basePathEnd < 0)
      {
        basePathEnd = 0;
      }
    }

    // Example: PathBase "/t1", Path "/mod/a/b", path value "a/b" gives "/t1/mod".
    var pathBase = request.PathBase.Add(new PathString(localPath.Substring(0, basePathEnd)));
    return GetRequestOrigin(request) + pathBase.ToUriComponent().TrimEnd('/');
  }

  /// <summary>
  /// Returns the public-facing URL for the current module (multi-tenant instance with non-handler path)
  /// and optional handler and handler-path.
  ///
  /// Where possible, the external prefix of this instance is retrieved from the HttpContext.Request object.
  ///
  /// If this approach fails, a potentially repetitive URL with duplicate module code and/or handlers is returned.
  /// </summary>
  public static string GetPublicModuleUrl(GlobalState owner, ExecutionOptions? executionOptions, HttpContext httpContext)
  {
    // A trusted forwarded prefix replaces the path computed from route values.
    if (ForwardedPrefix.TryGetTrustedPrefix(owner, executionOptions, httpContext, out var prefix))
    {
      return GetRequestOrigin(httpContext.Request) + prefix;
    }

    return GetAbsolutePathToModule(httpContext.Request);
  }
}
