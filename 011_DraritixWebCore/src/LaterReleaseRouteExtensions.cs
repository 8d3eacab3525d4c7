/*
 * Adds an inline middleware that answers with 501 Not Implemented when no endpoint matched and the
 * route table names a required release for the request. The answer is a JSON ApiErrorResponse
 * whose message compares the path, the required release and the running application's release. All
 * other requests pass through to the next middleware unchanged.
 */
using System;
using Draritix.Basics;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;

namespace Draritix.Web.Core;

/// <summary>
/// Rejects HTTP requests whose path was introduced in a release later than the running
/// bridge release.
/// </summary>
public static class LaterReleaseRouteExtensions
{
    /// <summary>
    /// Registers the middleware. Must be added <b>after</b> UseRouting so the matched
    /// Endpoint is already available on the HttpContext.
    /// </summary>
    public static IApplicationBuilder UseLaterReleaseRoutes(
        this IApplicationBuilder app,
        GlobalState owner,
        LaterReleaseRouteTable table,
        string messageCode)
    {
        return app.Use(async (httpContext, next) =>
        {
            // A matched endpoint means the route exists in this release, so only unmatched
            // requests are checked; GetEndpoint returns null unless routing has run before this
            // middleware.
            if (httpContext.GetEndpoint() == null
                && table.TryGetRelease(httpContext.Request, out var requiredRelease))
            {
                var executionOptions = AspNetCoreHelper.GetExecutionOptions(owner, httpContext);

                // When no assembly info is available, "unknown" is shown as the running release.
                var currentRelease =
                    Draritix.Basics.AssemblyInfo.GetApplicationAssemblyInfo(owner, executionOptions)?.VersionThreeDigits
                    ?? "unknown";

                var absolutePath = httpContext.Request.Path.Value ?? string.Empty;

                // The doubled braces in the interpolated string produce literal {0}, {1} and {2}
                // placeholders, which FormatSafe fills with path, required release and current
                // release; {1} appears twice.
                var plainMessage = StringifyFormat.FormatSafe(
                    TranslationsManual.Untranslated(
                        messageCode,
                        $"The API path '{{0}}' is introduced in release {{1}}, while this API server runs release {{2}}. Update this API server to release {{1}} or later."),
                    absolutePath,
                    requiredRelease,
                    currentRelease);

                var errorResponse = new ApiErrorResponse(
                    owner,
                    executionOptions,
                    null,
                    Uuid7Utility.CreateNew(),
                    messageCode,
                    plainMessage,
                    null,
                    absolutePath,
                    null,
                    httpContext.Request.GetDisplayUrl(),
                    false);

                // Traced at Info because this is an expected version mismatch, not a server fault.
                DraritixTrace.WriteLine(owner, executionOptions, $"{plainMessage}", messageCode, LoggingLevel.Info, null, absolutePath);

                var jsonOptions = AspNetCoreHelper.GetDefaultJsonSerializerOptions(owner, executionOptions);

                var responseText = System.Text.Json.JsonSerializer.Serialize(errorResponse, jsonOptions);

                // The serialized JSON and the 501 status are combined into one answer for the
                // writer.
                var answer =
                    ErrorAnswer.FromApiErrorResponse(
                            owner,
                            executionOptions,
                            httpContext,
                            StatusCodes.Status501NotImplemented,
                            errorResponse,
                            responseText);

                await ErrorAnswerWriter.WriteAsync(owner, executionOptions, httpContext, answer);

                // Returning without calling next ends the pipeline for this request.
                return;
            }

            await next();
        });
    }
}
