/*
 * Builds the ASP.NET Core request pipeline for the UniversalSQL server and supplies the helpers
 * that pipeline relies on. Configure reads the static server configuration and registers
 * middleware in a fixed order: forwarded headers, admin address gate, bot scoring, optional admin
 * counters, load limits, status pages, HTTPS, compression, request filtering, attack prevention,
 * static files, exception logging, path redirects, routing, admin pages and fixed text endpoints.
 * Each stage sees only the requests that earlier stages pass on. One result, whether
 * UssAdminPages.Create yields a context, drives the load-limit reservations, the attack-prevention
 * admin paths and the admin page mapping. Around this sit helpers that turn a logged session into
 * a monitored-request record, merge nested validation errors, lazily build one shared CloudWatch
 * logger and route unhandled exceptions to the main data context.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;

using AWS.Logger;
using AWS.Logger.Core;

using Amazon;
using Amazon.Runtime;

using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Cloud.Shared;

using Draritix.Web.Core;
using Draritix.Web.Core.AttackPrevention;
using Draritix.Web.Core.BotScoring;
using Draritix.Web.Core.TestEndpoint;
using Draritix.Web.Core.RequestFiltering;
using Draritix.Web.Core.Site;
using Draritix.UniversalSQL.Server.Admin;
using Draritix.Web.Core.Tracing;

using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.Net.Http.Headers;

using Microsoft.Extensions.FileProviders;
using Draritix.Web.Core.Authentication.Basic;

using Draritix.UniversalSQL.Server.Models;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;

using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.ResponseCaching;
using Draritix.UniversalSQL.Server.Models.Configuration;
using System.Net.Security;
using System.Threading.RateLimiting;
using System.Text.RegularExpressions;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Defines the web startup module.
/// </summary>
public partial class Startup
{
    /// <summary>
    /// The last observed time statistics (milliseconds) and the clock-time on which they were observed (UTC).
    /// </summary>
    internal static (long CpuMs, long ProcessingMs, long LastBillingThreadMs, long LastDedupeSweepMs, DateTime ClockUtc)? BuildStamp
        => cachedBuildStamp;

    #region of application configuration

    /// <summary>
    /// Configures the ASP.NET Core runtime environment from the given configuration.
    /// </summary>
    /// <param name="owner">The current global execution state.</param>
    /// <param name="executionOptions">The current thread execution options.</param>
    /// <param name="options">The middleware options target.</param>
    /// <param name="config">The server configuration.</param>
    /// <param name="adminPages">Whether to include admin page debug parameters.</param>
    public static void ConfigureAttackPrevention(
        GlobalState owner,
        ExecutionOptions executionOptions,
        AttackPreventionMiddlewareOptions options,
        ServerConfig config,
        bool adminPages
        )
    {
        // The null-coalescing check treats a missing AttackPrevention section the same as Enabled
        // = false, so the options object keeps whatever defaults the middleware gave it.
        if (config.AttackPrevention?.Enabled ?? false)
        {
            // This runs inside the middleware's configure callback, so the trace appears when the
            // attack-prevention middleware builds its options, not when Configure first reaches
            // that stage.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Configure attack prevention.",
                "itgenutp046"
                );

            // Configuration settings at top-level, no named configs.
            if(config.AttackPrevention.BlockDurationSec != null)
            {
                // Only a non-null setting overrides the option. A null BlockDurationSec leaves the
                // middleware default in place instead of writing zero.
                options.BlockDurationSec = config.AttackPrevention.BlockDurationSec.Value;
                DraritixTrace.WriteLine(owner, executionOptions, $"Attack prevention: block duration: {options.BlockDurationSec} seconds.", "itgenutp048");
            }

            // Same rule as the block duration: a null MaxHitsBeforeBlock keeps the existing option
            // value.
            if (config.AttackPrevention.MaxHitsBeforeBlock != null)
            {
                // The value is copied as-is. A zero or negative count is passed through unchecked.
                options.MaxHitsBeforeBlock = config.AttackPrevention.MaxHitsBeforeBlock.Value;
                DraritixTrace.WriteLine(owner, executionOptions, $"Attack prevention: max hits before block: {options.MaxHitsBeforeBlock}.", "itgenutp049");
            }

            // Apply path-based synthetic probe detection settings.
            options.ApplyProbeSettings(config.AttackPrevention);

            // When admin pages are active, their own paths are registered with the options, so
            // admin traffic is handled separately from probe detection.
            if (adminPages) AdminSite.DeclareOwnPaths(options);
                
        }
        else
        {
            // This branch is reached only when ConfigureAttackPrevention is called with the
            // feature disabled. Configure itself checks the same flag before registering the
            // middleware.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Attack prevention not configured.",
                "itgenutp103"
                );
        }
    }

    /// <summary>
    /// Use the server denial-of-service load limits.
    /// </summary>
    public static void UseLoadLimits(
        IApplicationBuilder app,
        ServerConfig config,
        bool adminPages
        )
    {
        // A ReservedPlaces value already in the configuration wins. Admin-derived reservations are
        // filled in only when that value is null and admin pages are active.
        if (adminPages && (config.LoadLimits.ReservedPlaces is null))
        {
            // This writes into the shared ServerConfig object, so later readers of
            // config.LoadLimits see the admin reservations too. The null-forgiving operator relies
            // on Admin being present whenever adminPages is true.
            config.LoadLimits.ReservedPlaces = AdminSite.ReservedPlacesOf(config.Admin!, "DraritixUniversalSqlServerAdmin");
        }

        // config.LoadLimits is dereferenced without a null check both here and above, so the
        // LoadLimits section must exist.
        ServiceLoadLimiter.UseServiceLoadLimits(app, config.LoadLimits);
    }

    /// <summary>
    /// Use the server admin pages' source IPv6 address gate.
    /// </summary>
    /// <param name="app">The application builder to add the gate to.</param>
    /// <param name="config">The server configuration with the admin address ranges.</param>
    public static void UseAdminAddressGate(
        IApplicationBuilder app,
        ServerConfig config)
        => AdminAddressGate.UseAdminAddressGate(
            app,
            () => config.Admin.AdminAllowedAddresses);

    /// <summary>
    /// Configures the ASP.NET Core runtime environment.
    /// </summary>
    /// <param name="app">The application builder target.</param>
    /// <param name="lifetime">The application hosting lifetime management.</param>
    /// <param name="server">The available server implementations.</param>
    /// <param name="env">The hosting environment.</param>
    // ReSharper disable UnusedMember.Global
    public void Configure(IApplicationBuilder app,
        IHostApplicationLifetime lifetime,
        IServer server,
        IWebHostEnvironment env)
    // ReSharper restore UnusedMember.Global
    {
        // The boot-time global state and its default execution options serve the whole pipeline
        // build. They are also captured by the attack-prevention and exception-writer callbacks
        // that run later.
        var owner = GlobalState.FromBootState();
        var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

        // The activity opened here is closed in the finally block, with the exception and result
        // recorded there.
        var activityScope = executionOptions.StartActivityTransactionLocked(owner,nameof(Configure), null, null, null);
        // The catch block sets caughtEx and result only on failure. On success, null is passed to
        // EndActivityTransactionLocked for both.
        Exception? caughtEx = null;
        bool? result = null;
        
        try
        {
            // Force initialization of configuration.
            var config = StaticContext.Config;

            // Application-level setup runs before any middleware is added, so everything
            // registered below is placed after whatever it adds.
            ConfigureApplication(owner, executionOptions, app, env, config);

            #region Forwarded headers - needs to be as early as possible, before IP address based options.

            // Using == true makes a missing ForwardedHeaders section count as disabled.
            if (config.ForwardedHeaders?.UseKestrelHeaderForwarding == true)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Use forwarded headers.", "itgenutp102");
                // This must come before the admin gate and the IP-based limits, because it
                // rewrites the connection's remote address and scheme that those stages read.
                app.UseForwardedHeaders();
            }

            #endregion

            #region Admin address gate: refuse non-allowlisted IPv6 sources for admin pages.

            // The gate's address list is read through a lambda, so it reads
            // config.Admin.AdminAllowedAddresses when the gate calls it rather than copying it
            // once here.
            UseAdminAddressGate(app, config);

            #endregion

            #region Anti-bot scoring: person / windows-bot /llms.txt / go2ai href rewriter.

            // Bot scoring runs for every request that the admin gate lets through, before any
            // admin or load-limit handling.
            app.UseBotScoring();

            #endregion

            #region Server administration counters and pages (enabled when configured).

            // A null result means admin pages are not set up. The node name falls back to the
            // machine name when none is configured.
            var adminContext = UssAdminPages.Create(owner, executionOptions, config, config.NodeName ?? Environment.MachineName);

            // The counters sit early in the pipeline so they observe requests before load limits,
            // redirects and filtering act on them.
            if (adminContext is not null)
            {
                // The same adminContext is later passed to UseUssAdminPages and
                // UssAdminPages.Start.
                app.UseUssAdminCounters(adminContext);
            }

            #endregion

            #region Configure load limits.

            // A non-null admin context is what turns on the admin reserved places inside
            // UseLoadLimits.
            UseLoadLimits(app, config, adminContext is not null);

            #endregion

            // The interpolated string escapes its braces, so the template is /error/{0}. For
            // example, a bodiless 404 is re-executed internally as /error/404, and the client
            // still receives the original status code.
            app.UseStatusCodePagesWithReExecute($"/error/{{0}}");

            // HSTS is sent only when HTTPS redirection is enabled, so plain-HTTP deployments never
            // tell browsers to require HTTPS.
            if (config.RedirectHttps)
            {
                app.UseHsts();
            }

            // This checks the same flag as the HSTS block. Redirection is registered right after
            // HSTS so both follow one setting.
            if (config.RedirectHttps)
            {
                app.UseHttpsRedirection();
            }

            // Compression is registered before the content-producing middleware below, so their
            // responses can be compressed.
            app.UseResponseCompression();

            // Echo back the DraritixTrace ID as X-Draritix-Trace-Id, only on /api/* responses.
            app.UseDraritixTraceResponse();

            #region Draritix and OWASP request filters

            // The configure callback changes nothing, so the filter runs with the options the
            // middleware creates itself.
            app.UseDraritixRequestFiltering(_ =>
            {
                // Set up basic filtering for, e.g., degenerate net probes.
            });

            #endregion

            #region Attack prevention (before exception handling)

            // When disabled, the attack-prevention middleware is not added at all, and no request
            // pays for its checks.
            if (config.AttackPrevention?.Enabled == true)
            {
                // The callback receives the middleware's options object and fills it from config
                // through ConfigureAttackPrevention.
                app.UseDraritixAttackPrevention(_ =>
                {
                    // Passing adminContext is not null makes the admin paths declared to attack
                    // prevention match whether admin pages actually exist.
                    ConfigureAttackPrevention(owner, executionOptions, _, config, adminContext is not null);
                });
            }
            else
            {
                // This message code differs from the one inside ConfigureAttackPrevention, so the
                // two disabled paths can be told apart in traces.
                DraritixTrace.WriteLine(owner, executionOptions, "Attack prevention not configured.", "itgenutp104");
            }

            #endregion

            // This gate runs after attack prevention, so blocked sources are refused before
            // reaching it.
            UseAdminIpValidationGate(app, env);

            // One day is 3600 × 24 = 86400 seconds. It is the fresh lifetime applied to static
            // files and to the fixed text endpoints below.
            var cacheControlMaxAgeSec = 3600 * 24;
            // Two days is 172800 seconds. It is passed alongside the fresh lifetime as the stale
            // allowance.
            var cacheControlStaleMaxAgeSec = 3600 * 24 * 2;

            // Static files are served before the exception logger is added, so a failure while
            // serving a file is not passed through HandleExceptionAsync.
            app.UseStaticFiles(new StaticFileOptions
            {
                OnPrepareResponse = ctx =>
                {
                    // Set nice cache rules for static elements.
                    ctx.Context.AddStaticResourceResponseCacheHeaders(cacheControlMaxAgeSec, cacheControlStaleMaxAgeSec);
                }
            }
            );

            // Only middleware and endpoints added after this point are wrapped by the exception
            // logger.
            app.UseDraritixExceptionLogger(new DraritixExceptionLoggerMiddlewareOptions
            {
                WriteResponse = (owner, executionOptions, httpContext, dataContext, ex) =>
                {
                    // The writer forwards to HandleExceptionAsync with the same arguments, which
                    // lets the logger await the error response.
                    return HandleExceptionAsync(owner, executionOptions, httpContext, dataContext, ex);
                },
                TryUseDataContext = false
            }
                );

            // This is the first heartbeat mapping, made before routing. It reads
            // StaticContext.Config directly rather than the local config variable.
            if (StaticContext.Config.HeartbeatEndpoint?.Enable == true)
            {
                // The heartbeat is labelled with the configured node name as-is, without the
                // machine-name fallback used for the admin context.
                app.MapDraritixHeartbeatEndpoint(
                    StaticContext.Config.NodeName,
                    StaticContext.Config.HeartbeatEndpoint);
            }

            // The test endpoint registered before routing receives LogTestEndpointAsync as its
            // callback.
            if (StaticContext.Config.TestEndpoint?.Enable == true)
            {
                // The third argument is the logging callback that the test endpoint invokes.
                app.MapDraritixTestEndpoint(
                    StaticContext.Config.NodeName,
                    StaticContext.Config.TestEndpoint,
                    LogTestEndpointAsync);
            }

            #region Existing path transitions (rewrite)

            // This inline middleware handles the /apex prefix before routing, so matching requests
            // never reach endpoint selection.
            app.Use(async (context, next) =>
            {
                // StartsWithSegments matches /apex and /apex/... by whole segments, ignoring case,
                // but not /apexfoo. Because the matched prefix always has five characters, cutting
                // by "/apex".Length also works for /APEX.
                if (context.Request.Path.StartsWithSegments(new PathString("/apex")))
                {
                    // Transition.
                    context.Response.Redirect(ToLocalRedirectPath("" + context.Request.Path.Value?.Substring("/apex".Length)));
                }
                else
                {
                    // Every other path continues down the pipeline untouched.
                    await next();
                }
            });
            #endregion

            // Routing is placed after the redirects and exception logging, so endpoint selection
            // runs only for requests that survive them.
            app.UseRouting();

            // Routes for documentation pages whose feature has shipped but not yet been released.
            // Each route redirects to its main page for authenticated users; anonymous users are
            // sent to the login page, followed by the main page.

            app.UseLaterReleaseRoutes(
                owner,
                new LaterReleaseRouteTable(),
                "itgenutp106");

            // This second heartbeat mapping comes after UseRouting, with the same node name and
            // settings as the first.
            if (StaticContext.Config.HeartbeatEndpoint?.Enable == true)
            {
                // The same arguments as the earlier heartbeat call are passed here.
                app.MapDraritixHeartbeatEndpoint(
                    StaticContext.Config.NodeName,
                    StaticContext.Config.HeartbeatEndpoint);
            }

            // The test endpoint is registered again after routing, this time with a null callback,
            // so this registration does not log through LogTestEndpointAsync.
            if (StaticContext.Config.TestEndpoint?.Enable == true)
            {
                // The third argument here is null, unlike the LogTestEndpointAsync callback passed
                // before routing.
                app.MapDraritixTestEndpoint(
                    StaticContext.Config.NodeName,
                    StaticContext.Config.TestEndpoint, null);
            }

            #region Admin pages and background execution

            // Admin pages and their background work exist only when Create returned a context.
            if (adminContext is not null)
            {
                // The pages are mapped after routing, so they can use the route data UseRouting
                // produces.
                app.UseUssAdminPages(adminContext);
                // The ApplicationStopping token links the background work to host shutdown.
                UssAdminPages.Start(owner, executionOptions, adminContext, lifetime.ApplicationStopping);
            }

            #endregion

            // These endpoints are matched by the routing stage above. Anything not mapped here or
            // elsewhere falls through to the status-code pages.
            app.UseEndpoints(endpoints =>
            {
                #region Site steering

                #region Anti-bot surface: robots.txt, humans.txt, llms.txt, security.txt, ads.txt, /api/getOS

                // Each request resolves the web root from the request services, so the file is
                // read from disk at request time.
                endpoints.MapGet("/robots.txt", context =>
                {
                    // SendFileAsync is given a full path built from the web root, so a missing
                    // robots.txt surfaces as an error when the request is served.
                    var robotsPath = Path.Combine(context.RequestServices.GetRequiredService<IWebHostEnvironment>().WebRootPath, "robots.txt");
                    context.AddStaticResourceResponseCacheHeaders(cacheControlMaxAgeSec, cacheControlStaleMaxAgeSec);
                    return context.Response.SendFileAsync(robotsPath);
                });
                // Same pattern as robots.txt: served from the web root with the one-day and
                // two-day cache headers.
                endpoints.MapGet("/humans.txt", context =>
                {
                    var robotsPath = Path.Combine(context.RequestServices.GetRequiredService<IWebHostEnvironment>().WebRootPath, "humans.txt");
                    context.AddStaticResourceResponseCacheHeaders(cacheControlMaxAgeSec, cacheControlStaleMaxAgeSec);
                    return context.Response.SendFileAsync(robotsPath);
                });
                // The same static-file pattern serves llms.txt.
                endpoints.MapGet("/llms.txt", context =>
                {
                    var robotsPath = Path.Combine(context.RequestServices.GetRequiredService<IWebHostEnvironment>().WebRootPath, "llms.txt");
                    context.AddStaticResourceResponseCacheHeaders(cacheControlMaxAgeSec, cacheControlStaleMaxAgeSec);
                    return context.Response.SendFileAsync(robotsPath);
                });
                // The path follows the /.well-known/ location, but the file is read from
                // security.txt directly in the web root.
                endpoints.MapGet("/.well-known/security.txt", context =>
                {
                    var path = Path.Combine(context.RequestServices.GetRequiredService<IWebHostEnvironment>().WebRootPath, "security.txt");
                    context.AddStaticResourceResponseCacheHeaders(cacheControlMaxAgeSec, cacheControlStaleMaxAgeSec);
                    return context.Response.SendFileAsync(path);
                });
                // Unlike the other text files, ads.txt is sent without the cache headers.
                endpoints.MapGet("/ads.txt", context =>
                {
                    var adsFilePath = Path.Combine(context.RequestServices.GetRequiredService<IWebHostEnvironment>().WebRootPath, "ads.txt");
                    return context.Response.SendFileAsync(adsFilePath);
                });

                // A neutral, attractive endpoint that reveals a Windows user-agent so the bot-scoring can flag it as a bot, scraper or, more worrisome, green version of this remote execution service  
                endpoints.MapGet("/api/getOS", async context =>
                {
                    // Each call builds its own global state and request-scoped execution options
                    // instead of reusing those captured from Configure.
                    var owner = GlobalState.FromBootState();
                    var executionOptions = Utility.GetExecutionOptions(owner, context, "getOS endpoint");
                    context.AddStaticResourceResponseCacheHeaders(cacheControlMaxAgeSec, cacheControlStaleMaxAgeSec);
                    // The reply is a JSON object whose operatingSystem field holds the platform
                    // name computed on the server.
                    await context.Response.WriteAsJsonAsync(new { operatingSystem = OsPlatformUtility.GetClientHintOSPlatformName(owner, executionOptions) });
                });

                #endregion

                #endregion
            });

            // Shared base configuration runs after all endpoints are declared, so anything it adds
            // comes after them in the pipeline.
            ConfigureBase(owner, executionOptions, app, env);

            // OnStarted runs once the host reports that it has started.
            lifetime.ApplicationStarted.Register(OnStarted);

            // ReSharper disable once UnusedVariable
            var ignoredTask = RunServerAsync(owner, executionOptions, config, lifetime)
            .ContinueWith(_ =>
                {
                    // The continuation runs however the task ends, but prints only when it
                    // faulted. The exception is not rethrown, so startup failures surface only on
                    // the console.
                    if (_.Exception != null)
                    {
                        Console.WriteLine();
                        Console.WriteLine("************ Exception starting server ************");
                        Console.WriteLine();
                        // Task.Exception is an AggregateException, so ToString prints the wrapper
                        // together with every inner exception.
                        Console.WriteLine(_.Exception.ToString());
                        Console.WriteLine();
                        Console.WriteLine("************ Exception starting server ************");
                        Console.WriteLine();
                        Console.WriteLine("Server exit.");
                        Console.WriteLine();
                        Console.WriteLine("Press enter to close window.");
                    }
                });
        }
        catch (Exception ex)
        {
            // The exception is kept for the activity record before being rethrown unchanged to the
            // host.
            caughtEx=ex;
            // False marks the activity as failed. The success path leaves result null.
            result = false;
            throw;
        }
              finally
        {
            // This runs on both success and failure, so the activity opened at the start is always
            // closed.
            executionOptions.EndActivityTransactionLocked(owner, activityScope, null, caughtEx, result);
        }
    }

    #endregion

    /// <summary>
    /// Keeps a redirect path on this host by collapsing leading slashes, backslashes and tab or line-break characters into a single slash.
    /// </summary>
    private static string ToLocalRedirectPath(string path)
    {
        // Null and empty input are returned unchanged. For a request to exactly /apex, the text
        // after the prefix is empty, so the redirect target is empty too.
        if (string.IsNullOrEmpty(path))
        {
            return path;
        }

        // Every run of leading slashes, backslashes, tabs and CR/LF is removed before one slash is
        // prefixed. For example, /apex//host/x leaves //host/x, which becomes host/x and then
        // /host/x, a path on the same host.
        return "/" + path.TrimStart('/', '\\', '\t', '\r', '\n');
    }

    private void ConfigureBase(GlobalState owner, ExecutionOptions executionOptions, IApplicationBuilder app, IWebHostEnvironment env)
    {
        // Delegates to the shared helper with the same state and options that Configure used.
        AspNetCoreHelper.ConfigureDraritixBase(owner, executionOptions, app, env);
    }

#region Request handling

    /// <summary>
    /// Writes the exception in JSON format.
    /// </summary>
    /// <param name="owner">The current global execution state.</param>
    /// <param name="httpContext">The HTTP context that contains the response.</param>
    /// <param name="dataContext">The data context, if available, associated with the exception.</param>
    /// <param name="executionOptions">The current thread execution options.</param>
    /// <param name="ex">The caught exception.</param>
    /// <returns>A task.</returns>
    // ReSharper disable once UnusedMethodReturnValue.Local
    private static async Task HandleExceptionAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext httpContext,
        DataContextBase? dataContext,
        Exception ex
        )
    {
        // The error response is produced entirely by ConfigureFailedHosting. The data context
        // argument is not forwarded.
        await ConfigureFailedHosting(httpContext, owner, executionOptions, ex);
    }

    /// <summary>
    /// Translate technical exceptions with an underlying <see cref="ValidationException"/> into
    /// a non-technical <see cref="ValidationException"/>.
    /// </summary>
    /// <param name="owner">The current global execution state.</param>
    /// <param name="executionOptions">The current thread execution options.</param>
    /// <param name="e">A <see cref="ValidationException"/>.</param>
    /// <returns>A translated <see cref="ValidationException"/>.</returns>
    private static ValidationException BuildAggregateValidationException(GlobalState owner, ExecutionOptions executionOptions, ValidationException e)
    {
        // The exception tree is flattened, and only ValidationException instances that are not
        // DraritixSystemException are kept.
        var validationExceptions = e.GetExceptionsInTree(owner, executionOptions)
            .OfType<ValidationException>()
            .Where(x => x is not DraritixSystemException)
            .ToArray();

        // The first non-empty KindRequest in tree order wins. The others are ignored.
        var kindRequest = validationExceptions
            .Where(x => !string.IsNullOrEmpty(x.KindRequest))
            .Select(x => x.KindRequest)
            .FirstOrDefault();

        // Messages are joined with newlines in tree order. For example, two inner messages A and B
        // yield A, a line break, then B.
        var errorMessage = StringifyFormat.JoinNull(
            Environment.NewLine,
            validationExceptions
                .Where(x => !string.IsNullOrEmpty(x.ErrorMessage))
                .Select(x => x.ErrorMessage));

        // The outer exception's MessageCode is kept. Only the message and the request kind are
        // taken from the inner exceptions.
        return new ValidationException(owner, executionOptions, e.MessageCode, errorMessage, kindRequest);
    }

    /// <summary>
    /// Wraps the shared lookup with a fixed label, so every call through this helper is tagged the
    /// same way.
    /// </summary>
    private ExecutionOptions ResolveExecutionOptions(GlobalState owner, HttpContext context)
        => Utility.GetExecutionOptions(owner, context, "GetExecutionOptions");

    /// <summary>
    /// Retrieve the logged UniversalSql information for an execution.
    /// </summary>
    /// <param name="owner">The current global execution state.</param>
    /// <param name="executionOptions">The current thread execution options.</param>
    /// <param name="context">The execution context.</param>
    /// <param name="context2">The logged session I/O.</param>
    /// <returns>The monitored request.</returns>
    /// <exception cref="DraritixSystemException">When the logged session I/O is missing.</exception>
    private AwsMonitoredRequest? BuildMonitoredRequest(GlobalState owner, ExecutionOptions executionOptions, HttpContext context, LoggedSessionIO? context2)
    {
        // A missing session log is treated as a system error rather than producing a partial
        // record.
        if (context2 is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutp087", "Missing logged session I/O.");
        }

        // The local address field takes the external IPv6 address from the execution options,
        // while the caller's address comes from the session log.
        var sourceIpAddress = executionOptions.GuiExternalIpV6Address;

        var emailAddress = BasicAuthenticationUtility.GetEmailAddressFromClaims(owner, executionOptions, context);
        var user = context.User.Identity?.Name;

        // The record is filled in one initializer. Fields with no data at this point are set to
        // null or zero explicitly rather than left out.
        var result = new AwsMonitoredRequest
        {
            RequestId = context2.RequestId,

            IpV6Address = context2.GuiIpV6AddressExternal,
            IpV6Port = context2.GuiIpV6PortExternal,
            UserAgent = context2.UserAgent,
            LocalIpV6Address = sourceIpAddress,
            ProtocolVersion = context.Request.Protocol,
            Path = context.Request.Path.Value,
            RouteTemplate = null,
            StatusCode = context.Response.StatusCode,
            UncompressedResponseLengthNetwork = null,
            CompressedResponseLengthNetwork = context2.BytesReceived + context2.BytesSent,
            User = user,
            UserEmailAddress = emailAddress,
            StartUtc = context2.ExecutionDateUtc,
            EndUtc = context2.DurationOnClockMs != null
                ? context2.ExecutionDateUtc.AddMilliseconds(context2.DurationOnClockMs.Value)
                : null,
            ClockDurationMs = context2.DurationOnClockMs,
            CpuDurationMs = context2.DurationOnCpuMs,
            IoDurationMs = context2.DurationOnIoMs,
            SleepDurationMs = context2.DurationOnSleepMs,
            IsCompleted = true,
            Exception = context2.ErrorMessage,
            ExceptionMessageCode = context2.ErrorMessageCode,
            IpAddressOwner = null,
            IdenticalRequestsDelayMs = 0,
            MaxActiveRequestsDelayMs = 0,
            ProcessingTimeDelayMs = 0,
            NumberOfRows = 0,
            CacheMaxAgeSec = null,
            MaxRowsPerDay = null,
            DemoModeStartDateUtc = null,
            SqlStatement = null,
            BillingId = null,
            ProductCode = null,
            FullQualifiedName = context2.CallSafeName,
            AnonymizePersonData = null,
            RequireOmitNullValues = null,
            RequireRefererHeader = null,
            RequireByoa = null,
            AnonymizeStrings = null,
            ParameterValues = context2.ParameterListText,

            CognitoUserId = null,

            FromResponseCache = null,
            DatabaseResponseCacheOnly = null,

            // Client hints
            Referer = context.Request.Headers[HeaderNames.Referer].ToString(),
            PreferOmitNullValues = null,
            PreferAcceptEncoding = null,

            // Phase placeholders; set by request worker.
            PhaseCount = 0,
            PhaseFirstSeq = null,
            PhaseFirstPhase = null,
            PhaseFirstMessageCode = null,
            PhaseFirstDescription = null,
            PhaseFirstStartUtc = null,
            PhaseFirstEndUtc = null,
            PhaseLastSeq = null,
            PhaseLastPhase = null,
            PhaseLastMessageCode = null,
            PhaseLastDescription = null,
            PhaseLastStartUtc = null,
            PhaseLastEndUtc = null,

            PartyUid = executionOptions.PartyUid,
            GuiAction = executionOptions.GuiAction,
            GuiLanguage = executionOptions.GuiLanguage,
            GuiModuleName = executionOptions.GuiModuleName,
            GuiModuleVersion = executionOptions.GuiModuleVersion,
            GuiOsUser = executionOptions.GuiOsUser,
            ExternalRequestId = executionOptions.GetExternalRequestId(owner),

            // Client hints
            DeviceMemoryGb = (int?)(BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions) / (1024 * 1024 * 1024)),
            SecChUaModel = BaseSystemHelper.GetComputerSystemModel(owner, executionOptions),
            SecChUa = "Server",
            SecChUaPlatform = OsPlatformUtility.GetClientHintOSPlatformName(owner, executionOptions),

            PreferCacheControl = null,
            PreferAcceptLanguage = null,

            Method = context.Request.Method
        };

        // The initializer above never yields null, so despite the nullable return type a non-null
        // record is returned whenever no exception is thrown.
        return result;
    }

    #endregion

    /// <summary>
    /// Gets or creates a singleton Amazon CloudWatch Logger instance.
    /// </summary>
    /// <param name="owner">The current global execution state.</param>
    /// <param name="executionOptions">The current thread execution options.</param>
    /// <param name="config">CloudWatch logging configuration.</param>
    /// <returns>CloudWatch logger handle.</returns>
    private AWSLoggerCore GetCloudWatchLogger(GlobalState owner, ExecutionOptions executionOptions, CloudWatchConfig? config)
    {
        // Double-checked locking: the unlocked test skips the lock once the logger exists, and the
        // second test inside the lock stops two threads from both creating one.
        if (LoggerCore == null)
        {
            // cloudWatchLock guards only creation. Later calls read LoggerCore without taking the
            // lock.
            lock (cloudWatchLock)
            {
                if (LoggerCore == null)
                {
                    // Validation runs only on first creation. After that, the config argument is
                    // ignored and the cached logger is returned.
                    if (config == null)
                    {
                        // If any check throws, LoggerCore stays null, so the next call retries
                        // with the config it is given.
                        throw new DraritixSystemException(owner, executionOptions, "itgenutp088", "Missing CloudWatch section in configuration.");
                    }

                    if (string.IsNullOrEmpty(config.Region))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenutp089", "AWS CloudWatch region is not configured in the CloudWatch section.");
                    }

                    if (string.IsNullOrEmpty(config.AccessKey))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenutp090", "AWS CloudWatch access key is not configured in the CloudWatch section.");
                    }

                    if (string.IsNullOrEmpty(config.SecretKey))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenutp091", "AWS CloudWatch secret key is not configured in the CloudWatch section.");
                    }
                    var name = Application.GetApplicationName(owner, executionOptions);
                    var version = Application.GetApplicationVersion(owner, executionOptions);

                    var envName = Draritix.Basics.DeviceInfoUtility.UserLogonCodeWithDomain;
                    var proc = Draritix.Basics.BaseSystemHelper.GetCurrentProcessId(owner, executionOptions);

                    // Every character other than dot, hyphen, underscore, slash, hash, letters and
                    // digits becomes an underscore. For example, My App 1.2 becomes My_App_1.2.
                    string nameAndVersion = Regex.Replace(name + " " + version, @"[^\.\-_/#A-Za-z0-9]", "_");
                    // The same rule is applied to the user logon code and process id joined by a
                    // hyphen. A backslash in a domain-qualified logon, for example, becomes an
                    // underscore.
                    string envAndProc = Regex.Replace($"{envName}-{proc}", @"[^\.\-_/#A-Za-z0-9]", "_");

                    var logGroup = config.LogGroup;
                    // An empty or missing LogGroup falls back to a fixed default group name.
                    if (String.IsNullOrEmpty(logGroup))
                    {
                        logGroup = "draritix/license-service-api/requests";
                    }
                    // Unset numeric settings fall back to 100000 queued messages, a 15-second push
                    // interval and 950000-byte batches.
                    var loggerConfig = new AWSLoggerConfig(logGroup)
                    {
                        Region = config.Region,
                        Credentials = new BasicAWSCredentials(config.AccessKey, config.SecretKey),
                        MaxQueuedMessages = config.MaxQueuedMessages ?? 100000,
                        LogStreamNamePrefix = nameAndVersion,
                        LogStreamNameSuffix = envAndProc,
                        LibraryLogFileNamePath = config.LibraryLogFileNamePath,
                        BatchPushInterval = TimeSpan.FromSeconds(config.BatchPushIntervalSec ?? 15),
                        BatchSizeInBytes = config.BatchSizeInBytes ?? 950000
                    };

                    // The instance is stored in the shared LoggerCore, so every later caller gets
                    // this same logger.
                    LoggerCore = new AWSLoggerCore(owner, executionOptions,loggerConfig, logGroup);
                }
            }
        }

        // By this point LoggerCore is set, either by this call or by an earlier one.
        return LoggerCore;
    }

    #region Create and configure initial data context

    /// <summary>
    /// Uses the static globalState and executionOptions, so it can handle exceptions raised outside
    /// any request.
    /// </summary>
    private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // When the main data context exists, its error handler is preferred. Otherwise the static
        // handler receives the exception with its context arguments left null.
        if(DataContext is not null)
        {
            // Better use this context as it is configured to use the invariant culture
            // and it is our main data context.
            DataContext.Error.HandleUnexpectedException(globalState, executionOptions, null, (Exception)e.ExceptionObject);
        }
        else 
        {
            // A bit clumsy, but too lazy to refactor original dating from the moors of time.
            Draritix.Data.Error.HandleUnexpectedException(globalState, executionOptions, null, null, null, null, (Exception)e.ExceptionObject);
        }
    }

    #endregion

    #region Application startup, synchronisation and warming

    /// <summary>
    /// Executes when we are up and running.
    /// </summary>
    private void OnStarted()
    {
    }

    #endregion
}
