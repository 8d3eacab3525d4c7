/*
 * Registers a status-code-pages handler that turns a bare error status response into an
 * ErrorAnswer built from the status and HttpContext.Items, then writes it through
 * ErrorAnswerWriter.
 */
using Draritix.Basics;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core
{
    public static class ErrorAnswerApplicationBuilderExtensions
    {
        public static IApplicationBuilder UseErrorAnswerStatusCodePages(this IApplicationBuilder app)
        {
            return app.UseStatusCodePages(async (StatusCodeContext context) =>
            {
                HttpContext httpContext = context.HttpContext;

                // Statuses below 400 get no body, and neither does 499, the status GetStatus uses
                // for aborted requests.
                if (httpContext.Response.StatusCode < 400 || httpContext.Response.StatusCode == 499)
                    return;

                GlobalState owner = GlobalState.FromAspNetCore("WriteStatusCodeAnswerAsync");
                ExecutionOptions executionOptions = AspNetCoreHelper.GetExecutionOptions(owner, httpContext);
                ErrorAnswer answer = ErrorAnswer.FromStatus(owner, executionOptions, httpContext, httpContext.Response.StatusCode, null, null, null);

                await ErrorAnswerWriter.WriteAsync(owner, executionOptions, httpContext, answer);
            });
        }
    }
}
