using System;

using Draritix.Basics;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;


namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Extensions for Draritix Response Cache V2 middleware.
/// </summary>
public static class DraritixResponseCacheV2MiddlewareExtensions
{
    /// <summary>
    /// Registers Draritix Response Cache V2 middleware with default options.
    /// </summary>
    /// <param name="app">The app to register the middleware with.</param>
    /// <returns>Leading application builder.</returns>
    public static IApplicationBuilder UseDraritixResponseCacheV2(
        this IApplicationBuilder app)
    {
        var gs = GlobalState.ForMethod();

        ExecutionOptions eo = null;
        {
            // GetRequiredService throws if no IHttpContextAccessor is registered, so one must be
            // added to the services before this call. During startup there is normally no current
            // request, so HttpContext may be null here.
            var hca = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

            eo = AspNetCoreHelper.GetDefaultExecutionOptions(gs, hca.HttpContext);
        }

        // Each overload logs its own trace code, so the log shows which registration path ran.
        DraritixTrace.WriteLine(
            gs,
            eo, 
            "Active response cache V2 algorithm.",
            "itgenire095");

        if (app == null)
        {
            throw new DraritixSystemException(
                gs,
                eo,
                "itgenire087",
                "Missing application builder.");
        }

        // All options properties stay unset here; the middleware receives this fresh instance as a
        // constructor argument.
        return app.UseMiddleware<DraritixResponseCacheV2Middleware>(
            new DraritixResponseCacheV2MiddlewareOptions());
    }

    /// <summary>
    /// Registers Draritix Response Cache V2 middleware with custom configuration.
    /// </summary>
    /// <param name="app">The app to register the middleware with.</param>
    /// <param name="configure">Configuration.</param>
    /// <returns>Leading application builder.</returns>
    public static IApplicationBuilder UseDraritixResponseCacheV2(
        this IApplicationBuilder app,
        Action<DraritixResponseCacheV2MiddlewareOptions> configure)
    {
        var gs = GlobalState.ForMethod();

        ExecutionOptions eo = null;
        {
            var hca = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

            eo = AspNetCoreHelper.GetDefaultExecutionOptions(gs, hca.HttpContext);
        }

        DraritixTrace.WriteLine(
            gs,
            eo,
            "Active response cache V2 algorithm.",
            "itgenire092");

        if (app == null)
        {
            throw new DraritixSystemException(
                gs,
                eo,
                "itgenire088",
                "Missing application builder.");
        }

        if (configure == null)
        {
            throw new DraritixSystemException(
                gs,
                eo,
                "itgenire089",
                "Missing configure.");
        }

        // Each call builds its own options instance, so several registrations never share
        // settings.
        var options = new DraritixResponseCacheV2MiddlewareOptions();

        // The callback runs once, before registration; the middleware gets the instance as the
        // callback left it.
        configure(options);

        // The configured instance is handed to the middleware constructor.
        return app.UseMiddleware<DraritixResponseCacheV2Middleware>(
            options);
    }
}
