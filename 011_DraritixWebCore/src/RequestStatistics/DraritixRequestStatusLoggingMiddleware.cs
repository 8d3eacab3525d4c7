using System;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.RequestStatistics;

/// <summary>
/// Middleware to log request URL, IP address, status code,
/// and values for headers Accept-Encoding, Content-Encoding.
/// </summary>
public class DraritixRequestStatusLoggingMiddleware
{
  private readonly RequestDelegate next;

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="next">
  /// The <see cref="RequestDelegate"/> that will be invoked when the middleware finishes processing.
  /// </param>
  public DraritixRequestStatusLoggingMiddleware(RequestDelegate next)
  {
    GlobalState owner = GlobalState.ForMethod("DraritixRequestStatusLoggingMiddleware");

    ExecutionOptions executionOptions =
      AspNetCoreHelper.GetDefaultExecutionOptions(owner, null, ".ctor");

    if (next == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenirg004",
        "Missing next request delegate.");
    }

    this.next = next;
  }

  public async Task Invoke(HttpContext httpContext)
  {
    // Aggregate the required values on request arrival, won't be available anymore on completion.
    long startTimestamp = Stopwatch.GetTimestamp();

    Exception? exceptionRaised = null;

    try
    {
      await next(httpContext);
    }
    catch (Exception ex)
    {
      exceptionRaised = ex;
      // Rethrown after recording so outer handlers still see the original exception and stack.
      throw;
    }
    finally
    {
      (GlobalState owner, ExecutionOptions executionOptions) =
        AspNetCoreHelper.GetRequestContext(httpContext);

      bool hasException = exceptionRaised != null;

      // See: https://stackoverflow.com/questions/44604183/how-to-get-response-status-code-in-requestdelegate/44604349#comment125945734_44608017
      // Supply status code if any, or add 200 if none was added and all is fine (not a 404 or so).
      int? httpStatusCode = AspNetCoreHelper.GetAnsweredStatusCode(owner, executionOptions, httpContext, exceptionRaised);

      // Truncated to whole milliseconds; 12.9 ms logs as 12.
      long elapsedMs = (long)Stopwatch.GetElapsedTime(startTimestamp).TotalMilliseconds;

      string? pathString = httpContext.Request.Path.Value;

      IPAddress? ipV6AddressExternal = executionOptions.GuiExternalIpV6Address;

      (string? acceptEncoding, string? contentEncoding) =
        AspNetCoreHelper.GetEncodingsForLog(owner, executionOptions, httpContext);

      // 500 and up, or an exception with no status, is an error; 400 to 499 a warning; anything
      // else, including no status without an exception, is information.
      LoggingLevel loggingLevel =
        httpStatusCode >= 500 || (hasException && !httpStatusCode.HasValue)
          ? LoggingLevel.Error
          : httpStatusCode >= 400
            ? LoggingLevel.Warning
            : LoggingLevel.Info;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"{(httpStatusCode.HasValue ? $"HTTP {httpStatusCode}" : "No HTTP status")}{(hasException ? " (exception)" : string.Empty)} on {httpContext.Request.Method} '{pathString}{AspNetCoreHelper.GetMaskedQueryString(owner, executionOptions, httpContext.Request)}' for '{ipV6AddressExternal}' in {elapsedMs:N0} ms, Accept-Encoding '{acceptEncoding}', Content-Encoding '{contentEncoding}'.",
        "itgenirg005",
        loggingLevel,
        url: pathString,
        urlDurationMillis: elapsedMs,
        callerIpV6AddressExternal: ipV6AddressExternal,
        httpStatusCode: httpStatusCode,
        httpMethod: httpContext.Request.Method,
        httpAcceptEncoding: acceptEncoding,
        httpContentEncoding: contentEncoding);
    }
  }
}
