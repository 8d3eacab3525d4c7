using System;
using Microsoft.AspNetCore.Builder;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// ASP.NET Core ApplicationBuilder extensions.
/// </summary>
public static class MarkdownTwinMiddlewareExtensions
{
    /// <summary>
    /// Adds the middleware offering machine-readable representations of HTML pages.
    /// </summary>
    public static IApplicationBuilder UseDraritixMarkdownTwins(
        this IApplicationBuilder app,
        Action<MarkdownTwinOptions> configure)
    {
        var options = new MarkdownTwinOptions();

        configure(options);

        // The options instance is shared by all requests, so it should not be changed after
        // configuration.
        return app.UseMiddleware<MarkdownTwinMiddleware>(options);
    }
}
