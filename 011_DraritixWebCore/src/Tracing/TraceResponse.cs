using Draritix.Basics;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Tracing;

/// <summary>
/// Puts the trace parent of the current span onto the response of the request.
/// </summary>
/// <remarks>
/// The value is sent in the response header <c>traceresponse</c>, in the same format as the header
/// <c>traceparent</c>: <c>00-{32hex trace id}-{16hex span id}-{2hex flags}</c>.
/// </remarks>
public static class TraceResponse
{
    /// <summary>
    /// Registers <see cref="HttpContext.TraceIdentifier" /> and the path of the request on the current span, and
    /// sets the header <c>traceresponse</c> of the response to the trace parent of the current span.
    /// </summary>
    public static void Apply(HttpContext context)
    {
        // PathBase is prepended so that an application mounted under a sub-path records the full
        // path as the browser requested it, for example "/app" plus "/orders" gives "/app/orders".
        TraceActivity.SetRequestOfCurrentSpan(context.TraceIdentifier, (context.Request.PathBase + context.Request.Path).Value);

        // The span must be tagged first, so the trace parent read afterwards belongs to the same
        // current span that now carries the request identifier and path.
        var traceResponse = TraceActivity.GetTraceParent();

        if (!string.IsNullOrEmpty(traceResponse))
        {
          // The header is only set when a trace parent exists, so a request outside any span gets
          // no traceresponse header rather than an empty one.
          context.Response.Headers["traceresponse"] = traceResponse;
        }
    }

    /// <summary>
    /// Middleware which sets a trace response.
    /// </summary>
    public static IApplicationBuilder UseDraritixTraceResponse(this IApplicationBuilder app)
    {
        // Because the header is set before the next middleware runs, it is in place before any
        // later component starts the response; headers can no longer change once the body has
        // begun.
        return app.Use(async (context, next) =>
        {
            Apply(context);
            await next.Invoke();
        });
    }
}
