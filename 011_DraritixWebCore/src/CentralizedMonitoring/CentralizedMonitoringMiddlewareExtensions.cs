/*
 * Wires centralized monitoring into an ASP.NET Core app. The UseDraritixCentralizedMonitoring
 * overloads add CentralizedMonitoringMiddleware with an options object carrying the phase, and the
 * UseDraritixCentralizedMonitoringClientWebSocket overloads turn on websocket handling. The Add
 * methods register the monitoring and viewer services as singletons, and the Map overloads route a
 * path to CentralizedMonitoringClientApis.WebSocketRequestDelegate. A working setup needs the
 * monitoring service registered, because the middleware resolves it per request, and websockets
 * enabled ahead of the mapped endpoint. Each Use method also requires an IHttpContextAccessor in
 * the container and builds GlobalState and ExecutionOptions only to label the exceptions it
 * throws.
 */
using Draritix.Basics;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Routing.Patterns;
using Microsoft.Extensions.DependencyInjection;

using System;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Extension methods for the centralized monitoring middleware in Draritix.
    /// </summary>
    public static class CentralizedMonitoringMiddlewareExtensions
    {
        /// <summary>
        /// Adds middleware for measuring requests.
        /// </summary>
        /// <param name="app">Builder to extend.</param>
        /// <param name="phase">Phase measurements are to be measured in?</param>
        /// <returns>Extended <paramref name="app"/>.</returns>
        public static IApplicationBuilder UseDraritixCentralizedMonitoring(
            this IApplicationBuilder app,
            CentralizedMonitoringMiddlewarePhase phase)
        {
            // Shortcut overload: the phase alone becomes a new
            // CentralizedMonitoringMiddlewareOptions.
            var gsExec = GlobalState.ForMethod(
                nameof(UseDraritixCentralizedMonitoring)
            );

            var execTransBase = AspNetCoreHelper.GetDefaultExecutionOptions(
                gsExec
                , null
                , nameof(UseDraritixCentralizedMonitoring)
            );

            // GetRequiredService throws if no IHttpContextAccessor is registered. Outside a
            // request, the accessor's HttpContext is null.
            var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

            // Replaces the options from the previous step with ones built from the accessor's
            // context; the earlier value is discarded.
            execTransBase = AspNetCoreHelper.GetDefaultExecutionOptions(
                owner:gsExec
                , httpContext:httpContextAccessor.HttpContext
                , origin:nameof(UseDraritixCentralizedMonitoring)
                );

            if (null == app)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgencmy017"
                    , errorMessage: "Missing application builder.");
            }

            // UseMiddleware passes this options object as the constructor argument after the
            // RequestDelegate, so one options instance serves every request. Passing Unset makes
            // the middleware constructor throw when the pipeline is built.
            return app.UseMiddleware<CentralizedMonitoringMiddleware>(
                new CentralizedMonitoringMiddlewareOptions
                {
                    Phase = phase
                }
            );
        }

        /// <summary>
        /// Adds middleware for measuring requests, using explicit settings.
        /// </summary>
        /// <param name="app">Builder to extend.</param>
        /// <param name="configure">Configuration action.</param>
        /// <returns>Extended <paramref name="app"/>.</returns>
        public static IApplicationBuilder UseDraritixCentralizedMonitoring(
            this IApplicationBuilder app,
            Action<CentralizedMonitoringMiddlewareOptions> configure
            )
        {
            var gsExec = GlobalState.ForMethod(
                nameof(UseDraritixCentralizedMonitoring)
            );

            // Unlike the other Use methods, the first options come straight from
            // ExecutionOptions.GetDefaultExecutionOptions, but they are replaced two steps later
            // in the same way.
            var execTransBase = ExecutionOptions.GetDefaultExecutionOptions(
                gsExec,
                null
                , null
                , false
                , nameof(UseDraritixCentralizedMonitoring)
                );

            var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

            execTransBase = AspNetCoreHelper.GetDefaultExecutionOptions(
                owner:gsExec
                , httpContext:httpContextAccessor.HttpContext
                , origin:nameof(UseDraritixCentralizedMonitoring)
                );
            
            if (null == app)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgencmy018"
                    , errorMessage: "Missing application builder.");
            }

            // A null configure is rejected here, whereas the Add methods accept null and keep the
            // defaults.
            if (null == configure)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgencmy019"
                    , errorMessage: "Missing configure."
                    );
            }

            // A fresh options object is created on each call, and configure runs immediately.
            // configure must set Phase, for example o => o.Phase =
            // CentralizedMonitoringMiddlewarePhase.SignalStartEnd, because leaving Unset makes the
            // middleware constructor throw.
            CentralizedMonitoringMiddlewareOptions options = new CentralizedMonitoringMiddlewareOptions();

            configure(options);

            return app.UseMiddleware<CentralizedMonitoringMiddleware>(options);
        }

        /// <summary>
        /// Adds websocket support for the centralised monitoring client.
        /// </summary>
        /// <param name="app">Builder to extend.</param>
        /// <returns>Extended <paramref name="app"/>.</returns>
        public static IApplicationBuilder UseDraritixCentralizedMonitoringClientWebSocket(
            this IApplicationBuilder app)
        {
            var gsExec = GlobalState.ForMethod(
                nameof(UseDraritixCentralizedMonitoringClientWebSocket)
            );

            var execTransBase = AspNetCoreHelper.GetDefaultExecutionOptions(
                gsExec
                , null
                , nameof(UseDraritixCentralizedMonitoringClientWebSocket)
            );

            var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

            execTransBase = AspNetCoreHelper.GetDefaultExecutionOptions(
                owner:gsExec
                , httpContext:httpContextAccessor.HttpContext
                , origin:nameof(UseDraritixCentralizedMonitoringClientWebSocket)
                );

            if (null == app)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgencmy030"
                    , errorMessage: "Missing application builder.");
            }

            // Only turns on the websocket middleware; the endpoint itself is added by
            // MapDraritixCentralizedMonitoringClientWebSocket.
            return app.UseWebSockets();
        }

        /// <summary>
        /// Adds websocket support for the centralised monitoring client, using explicit settings.
        /// </summary>
        /// <param name="app">Builder to extend.</param>
        /// <param name="configure">Configuration action.</param>
        /// <returns>Extended <paramref name="app"/>.</returns>
        public static IApplicationBuilder UseDraritixCentralizedMonitoringClientWebSocket(
            this IApplicationBuilder app,
            Action<CentralizedMonitoringClientWebSocketOptions> configure
            )
        {
            var gsExec = GlobalState.ForMethod(
                nameof(UseDraritixCentralizedMonitoringClientWebSocket)
            );

            var execTransBase = AspNetCoreHelper.GetDefaultExecutionOptions(
                gsExec
                , null
                , nameof(UseDraritixCentralizedMonitoringClientWebSocket)
            );

            var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

            execTransBase = AspNetCoreHelper.GetDefaultExecutionOptions(
                owner:gsExec
                , httpContext:httpContextAccessor.HttpContext
                , origin:nameof(UseDraritixCentralizedMonitoringClientWebSocket)
                );

            if (null == app)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgencmy031"
                    , errorMessage: "Missing application builder.");
            }

            if (null == configure)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgencmy032"
                    , errorMessage: "Missing configure."
                    );
            }

            // UseWebSockets takes this object as its WebSocketOptions, so settings such as
            // keep-alive interval or allowed origins set in configure apply to every websocket
            // request, not only the monitoring endpoint.
            CentralizedMonitoringClientWebSocketOptions options = new CentralizedMonitoringClientWebSocketOptions();

            configure(options);

            return app.UseWebSockets(options);
        }

        /// <summary>
        /// Registers the service for centralised monitoring.
        /// </summary>
        /// <param name="services">Services to extend.</param>
        /// <param name="configure">Configuration action.</param>
        /// <returns><inheritdoc cref="ServiceCollectionServiceExtensions.AddSingleton{T}(IServiceCollection, Func{IServiceProvider, T})"/></returns>
        public static IServiceCollection AddDraritixCentralizedMonitoring(
            this IServiceCollection services,
            Action<DraritixCentralizedMonitoringOptions> configure
        )
        {
            // The options are built and configure runs right away at registration, not when the
            // singleton is first resolved. A null configure leaves the defaults.
            DraritixCentralizedMonitoringOptions options = new DraritixCentralizedMonitoringOptions();

            configure?.Invoke(options);

            // The factory runs on first resolution and captures the same options object. It passes
            // the host's ApplicationStopping token, or default(CancellationToken), which never
            // cancels, when no IHostApplicationLifetime is registered.
            services.AddSingleton<IDraritixCentralizedMonitoring>(serviceProvider =>
                new DraritixCentralizedMonitoring(
                    options,
                    serviceProvider.GetService<Microsoft.Extensions.Hosting.IHostApplicationLifetime>()
                        ?.ApplicationStopping
                    ?? default(System.Threading.CancellationToken)
                )
            );

            return services;
        }

        /// <summary>
        /// Registers the service for reading data from monitoring.
        /// </summary>
        /// <param name="services">Services to extend.</param>
        /// <param name="configure">Configuration action.</param> 
        /// <returns><inheritdoc cref="ServiceCollectionServiceExtensions.AddSingleton{T}(IServiceCollection, Func{IServiceProvider, T})"/></returns>
        public static IServiceCollection AddDraritixCentralizedMonitoringViewer(
            this IServiceCollection services,
            Action<DraritixCentralizedMonitoringViewerOptions> configure
        )
        {
            DraritixCentralizedMonitoringViewerOptions options = new DraritixCentralizedMonitoringViewerOptions();

            configure?.Invoke(options);

            // Same pattern for the viewer: one options object built at registration, and one
            // singleton created on first resolution with the stopping token or a never-cancelled
            // default.
            services.AddSingleton<IDraritixCentralizedMonitoringViewer>(serviceProvider =>
                new DraritixCentralizedMonitoringViewer(
                    options,
                    serviceProvider.GetService<Microsoft.Extensions.Hosting.IHostApplicationLifetime>()
                        ?.ApplicationStopping
                    ?? default(System.Threading.CancellationToken)
                )
            );

            return services;
        }

        /// <summary>
        /// Adds a websocket endpoint for the centralised monitoring client.
        /// </summary>
        /// <param name="builder">Builder to extend.</param>
        /// <param name="webSocketPath">Path to map.</param>
        public static IEndpointConventionBuilder MapDraritixCentralizedMonitoringClientWebSocket(
            this Microsoft.AspNetCore.Routing.IEndpointRouteBuilder builder,
            string webSocketPath
        )
        {
            // The cast picks the Map overload taking a RequestDelegate rather than the Delegate
            // overload, so the handler is registered as a plain request delegate for every HTTP
            // method on this path. The websocket middleware must run earlier in the pipeline for
            // upgrade requests to be recognised here.
            return builder.Map(webSocketPath, (RequestDelegate)CentralizedMonitoringClientApis.WebSocketRequestDelegate);
        }

        /// <summary>
        /// Adds a websocket endpoint for the centralised monitoring client.
        /// </summary>
        /// <param name="builder">Builder to extend.</param>
        /// <param name="webSocketPath">Path to map.</param>
        public static IEndpointConventionBuilder MapDraritixCentralizedMonitoringClientWebSocket(
            this Microsoft.AspNetCore.Routing.IEndpointRouteBuilder builder,
            RoutePattern webSocketPath
        )
        {
            // Same mapping for an already parsed route pattern, for example one produced by
            // RoutePatternFactory.Parse.
            return builder.Map(webSocketPath, (RequestDelegate)CentralizedMonitoringClientApis.WebSocketRequestDelegate);
        }
    }
}
