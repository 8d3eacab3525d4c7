using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core;

/// <summary>
/// Applies hardening response headers.
/// </summary>
public static class SecurityHeaders
{
    /// <summary>
    /// Adds the X-Content-Type-Options, X-Frame-Options, Content-Security-Policy frame-ancestors
    /// and Referrer-Policy headers to a response of a web site, and Cache-Control when the response starts.
    /// Cache-Control is added only to pages (text/html) and JSON results, and only when the response
    /// does not already carry a Cache-Control. Static files keep the framework default caching.
    /// </summary>
    /// <param name="response">Response.</param>
    public static void Apply(HttpResponse response)
    {
        // Set straight away, so they apply even to responses that later fail; each replaces any
        // value already present.
        response.Headers["X-Content-Type-Options"] = "nosniff";
        response.Headers["X-Frame-Options"] = "DENY";
        response.Headers["Content-Security-Policy"] = "frame-ancestors 'none'";
        response.Headers["Referrer-Policy"] = "same-origin";

        // Content type and any controller-set Cache-Control are known only once the response
        // starts, so the page rule is deferred until then.
        response.OnStarting(() =>
        {
            SecurityHeaders.ApplyToPage(response);

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Hardens API responses: applies the security headers X-Content-Type-Options and Referrer-Policy
    /// and sets Cache-Control: no-store on API paths so tokenised values are not cached by browsers
    /// or intermediaries.
    /// </summary>
    /// <param name="context">HTTP context.</param>
    /// <param name="apiPathPrefix">Origin-relative path prefix of the API, typically "/api".</param>
    public static void ApplyForApi(HttpContext context, string apiPathPrefix = "/api")
    {
        context.Response.OnStarting(() =>
        {
            SecurityHeaders.ApplyToApiResponse(context, apiPathPrefix);

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sets the API hardening headers on a single response: X-Content-Type-Options and
    /// Referrer-Policy always, and Cache-Control: no-store on paths below apiPathPrefix when
    /// the response does not already carry a Cache-Control. Payload and status code are not touched.
    /// </summary>
    /// <param name="context">HTTP context.</param>
    /// <param name="apiPathPrefix">Origin-relative path prefix of the API, typically "/api".</param>
    public static void ApplyToApiResponse(HttpContext context, string apiPathPrefix = "/api")
    {
        IHeaderDictionary headers = context.Response.Headers;

        // Content-sniffing and referrer-leakage hardening for any API response.
        headers["X-Content-Type-Options"] = "nosniff";
        // Web pages use same-origin, while API responses send no referrer at all.
        headers["Referrer-Policy"] = "no-referrer";

        // API paths must not be cached by browsers or cooperating intermediaries. Applied to API
        // responses only, and only when the response does not already carry a Cache-Control.
        if (context.Request.Path.StartsWithSegments(apiPathPrefix) &&
            !headers.ContainsKey("Cache-Control"))
        {
            headers["Cache-Control"] = "no-store";
        }
    }

    /// <summary>
    /// Adds Cache-Control to pages (HTML) and to JSON results of requests other than GET and HEAD,
    /// but only when the response does not already carry one. Static files keep the framework default caching.
    /// </summary>
    /// <param name="response">Response.</param>
    public static void ApplyToPage(HttpResponse response)
    {
        // A response without a content type, or one whose caching is already decided, is left
        // alone.
        if (response.ContentType == null || response.Headers.ContainsKey("Cache-Control"))
        {
            return;
        }

        bool isHtml = response.ContentType.StartsWith("text/html", StringComparison.OrdinalIgnoreCase);
        bool isJsonResult =
            response.ContentType.StartsWith("application/json", StringComparison.OrdinalIgnoreCase) &&
            !HttpMethods.IsGet(response.HttpContext.Request.Method) &&
            !HttpMethods.IsHead(response.HttpContext.Request.Method);

        if (isHtml || isJsonResult)
        {
            response.Headers["Cache-Control"] = "no-store";
        }
    }
}
