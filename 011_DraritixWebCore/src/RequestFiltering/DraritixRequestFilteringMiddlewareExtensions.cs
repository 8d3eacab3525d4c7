using Draritix.Basics;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Linq;


namespace Draritix.Web.Core.RequestFiltering;

/// <summary>
/// Extension method for Draritix request filtering.
/// </summary>
public static class DraritixRequestFilteringMiddlewareExtensions
{
    /// <summary>
    /// Adds the Draritix request filtering middleware with default options.<br />
    /// The default options contain an empty list of patterns (no filtering).<br />
    /// This method is typically used to add request filtering without any specific patterns,
    /// which can then be configured later using configuration options or environment variables.
    /// </summary>
    /// <param name="app">The application builder.</param>
    /// <returns>The application builder for chaining.</returns>
    public static IApplicationBuilder UseDraritixRequestFiltering(this IApplicationBuilder app)
    {
        // The execution options are built twice: first without a context, then with whatever the
        // accessor holds, which at startup is normally no context.
        GlobalState owner = GlobalState.ForMethod(nameof(UseDraritixRequestFiltering));
        ExecutionOptions executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, null, nameof(UseDraritixRequestFiltering));

        // GetRequiredService throws when IHttpContextAccessor is not registered, so the service
        // must be added before this call.
        IHttpContextAccessor accessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();
        executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, accessor.HttpContext, nameof(UseDraritixRequestFiltering));

        // This check comes after app has already been dereferenced, so a null app fails earlier
        // with a NullReferenceException rather than this exception.
        if (app == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenrfg001",
                "Missing application builder.");

        // Default options hold an empty pattern array, so this registration lets every request
        // through.
        return app.UseMiddleware<DraritixRequestFilteringMiddleware>(new DraritixRequestFilteringMiddlewareOptions());
    }

    /// <summary>
    /// Adds the Draritix request filtering middleware with the specified configuration.<br />
    /// This method allows you to configure request filtering through a configuration action.
    /// </summary>
    /// <param name="app">The application builder.</param>
    /// <param name="configure">Configuration action for request filtering options.</param>
    /// <returns>The application builder for chaining.</returns>
    public static IApplicationBuilder UseDraritixRequestFiltering(this IApplicationBuilder app, Action<DraritixRequestFilteringMiddlewareOptions> configure)
    {
        GlobalState owner = GlobalState.ForMethod(nameof(UseDraritixRequestFiltering));
        ExecutionOptions executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, null, nameof(UseDraritixRequestFiltering));

        IHttpContextAccessor accessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();
        executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, accessor.HttpContext, nameof(UseDraritixRequestFiltering));

        if (app == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenrfg002",
                "Missing application builder.");

        DraritixRequestFilteringMiddlewareOptions options = new DraritixRequestFilteringMiddlewareOptions();

        // The options are complete after this call and are passed to the middleware once, so every
        // request shares the same pattern instances and counters.
        configure(options);

        return app.UseMiddleware<DraritixRequestFilteringMiddleware>(options);
    }

    /// <summary>
    /// Sets the filter options from the configuration.
    /// </summary>
    /// <param name="options">The request filter options.</param>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="requestFiltering"></param>
    public static void SetFromConfig(this DraritixRequestFilteringMiddlewareOptions options, GlobalState owner, ExecutionOptions executionOptions, RequestFilterConfig requestFiltering)
    {
        // Select is lazy; the validation and throws inside it happen at ToArray, so one bad entry
        // makes the whole configuration fail.
        RequestFilterPattern[]? patterns = requestFiltering.Patterns?.Select(t =>
        {
            RequestFilterPatternMode mode = RequestFilterPatternMode.None;

            if (t.MatchOnPath)
                mode |= RequestFilterPatternMode.UrlPath;

            if (t.MatchOnIpAddress)
                mode |= RequestFilterPatternMode.IpAddress;

            if (t.MatchOnUserAgent)
                mode |= RequestFilterPatternMode.UserAgent;

            // An empty regex would match every request, so it is refused instead.
            if (string.IsNullOrEmpty(t.RegexPattern))
                throw new DraritixSystemException(owner, executionOptions, "itgenrfg017",
                    "Missing request filter pattern.");

            // Compiled trades a slower startup for faster per-request matching; Singleline lets
            // "." also match a newline in the tested value.
            return new RequestFilterPattern(owner, executionOptions, new(t.RegexPattern,
                    System.Text.RegularExpressions.RegexOptions.Compiled | 
                    System.Text.RegularExpressions.RegexOptions.Singleline),
                 t.PatternCode, t.MessageCode, t.MessageText, t.InternalNotes,
                 mode: mode,
                 probability: Math.Max(Math.Min(t.Probability ?? 1, 1),  0),
                 httpStatusCode: t.HttpStatusCode ?? System.Net.HttpStatusCode.Forbidden,
                 dateStartUtc: t.DateStartUtc,
                 dateEndUtc: t.DateEndUtc);
        }).ToArray();

        // When the configuration has no Patterns, the patterns already in the options are kept
        // instead of being cleared.
        if (patterns != null)
            options.Patterns = patterns;
    }
}
