using Draritix.Basics;
using Microsoft.AspNetCore.Builder;

namespace Draritix.Web.Core.RequestStatistics;

/// <summary>
/// Extension methods to register <see cref="DraritixRequestStatusLoggingMiddleware"/>.
/// </summary>
public static class DraritixRequestStatusLoggingMiddlewareExtensions
{
  /// <summary>
  /// Adds <see cref="DraritixRequestStatusLoggingMiddleware"/> to the application's request pipeline.
  /// </summary>
  /// <param name="app">The <see cref="IApplicationBuilder"/> for adding the middleware.</param>
  /// <returns>The original <see cref="IApplicationBuilder"/> that should be passed to <c>Configure</c> when adding the middleware to the request execution pipeline.
  /// </returns>
  public static IApplicationBuilder UseDraritixRequestStatusLogging(this IApplicationBuilder app)
  {
    // Order in the pipeline matters: only middleware registered after this call is included in the
    // timing and exception capture.
    return app.UseMiddleware<DraritixRequestStatusLoggingMiddleware>();
  }
}
