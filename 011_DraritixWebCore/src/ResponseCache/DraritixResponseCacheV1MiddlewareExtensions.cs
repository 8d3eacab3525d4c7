/*
 * Adds a response-cache middleware to the ASP.NET Core pipeline and registers the cache service
 * for dependency injection. Both pipeline methods resolve IHttpContextAccessor from the root
 * services and build execution options from its current HttpContext. They trace the activation,
 * then add DraritixResponseCacheV1Middleware with an options object. That object is left blank in
 * the parameterless overload and filled by the caller's delegate in the other.
 */
using System;

using Draritix.Basics;
using Draritix.Data.Core;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core.ResponseCache
{
    /// <summary>
    /// Extensions for response caching V1 middleware.
    /// </summary>
    public static class DraritixResponseCacheV1MiddlewareExtensions
    {
        /// <summary>
        /// Active the response cache V1 algorithm.
        /// </summary>
        /// <param name="app">Application builder.</param>
        /// <returns>Application builder.</returns>
        public static IApplicationBuilder UseDraritixResponseCacheV1(this IApplicationBuilder app)
        {
            var gs = GlobalState.ForMethod(nameof(UseDraritixResponseCacheV1));
            ExecutionOptions co = null;

            // Resolved at pipeline build time rather than per request, so the HttpContext read
            // below is usually null because no request is in flight yet.
            var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>(); 
            
            co = AspNetCoreHelper.GetDefaultExecutionOptions(
                gs,
                httpContextAccessor.HttpContext,
                nameof(UseDraritixResponseCacheV1)
                );

            DraritixTrace.WriteLine(
                gs,
                co,
                $"Active response cache V1 algorithm.", "itgenire094");

            /* Sanity check. */
            if (app == null)
            {
                // Each overload raises its own error code for the missing builder, which tells the
                // two call paths apart in logs.
                throw new DraritixSystemException(
                    gs,
                    co,
                    "itgenire001",
                    $"Missing application builder.");
            }

            // UseMiddleware passes the extra argument to the middleware constructor, so this
            // default-constructed options instance, with no callbacks, directory or user list set,
            // serves every request.
            return app.UseMiddleware<DraritixResponseCacheV1Middleware>(new DraritixResponseCacheV1MiddlewareOptions());
        }

        /// <summary>
        /// Active the response cache V1 algorithm.
        /// </summary>
        /// <param name="app">Application builder.</param>
        /// <param name="configure">Configuration to execute, may not be null.</param>
        /// <returns>Application builder.</returns>
        public static IApplicationBuilder UseDraritixResponseCacheV1(this IApplicationBuilder app, Action<DraritixResponseCacheV1MiddlewareOptions> configure)
        {
            var gs = GlobalState.ForMethod(nameof(UseDraritixResponseCacheV1));
            ExecutionOptions co = null;

            var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

            co = AspNetCoreHelper.GetDefaultExecutionOptions(
                gs,
                httpContextAccessor.HttpContext,
                nameof(UseDraritixResponseCacheV1)
            );

            DraritixTrace.WriteLine(
                gs,
                co,
                $"Active response cache V1 algorithm.", "itgenire093");

            /* Sanity check. */
            if (app == null)
            {
                throw new DraritixSystemException(
                    gs,
                    co,
                    "itgenire002",
                    $"Missing application builder.");
            }

            // A missing delegate fails fast with code itgenire003 instead of registering
            // middleware with unconfigured options.
            if (configure == null)
            {
                throw new DraritixSystemException(
                    gs,
                    co,
                    "itgenire003",
                    $"Missing configure.");
            }

            var options = new DraritixResponseCacheV1MiddlewareOptions();

            // The delegate runs once, synchronously, before registration, so any exception it
            // throws escapes from this Use call during startup.
            configure(options);

            // The middleware holds this configured instance for its lifetime.
            return app.UseMiddleware<DraritixResponseCacheV1Middleware>(options);
        }

        /// <summary>
        /// Register the response cache service.
        /// </summary>
        /// <param name="services">Service collection.</param>
        /// <returns>Service collection.</returns>
        public static IServiceCollection AddDraritixResponseCache(this IServiceCollection services)
        {
            // Scoped lifetime yields one DraritixResponseCacheService per request scope, so state
            // is not shared across requests through this registration.
            services.AddScoped<IDraritixResponseCache, DraritixResponseCacheService>();

            return services;
        }
    }
}
