/*
 * Supplies the small state-holding classes that the server's startup code passes into callbacks
 * and tasks. They cover logging of web host addresses and run-loop failures, static-file and
 * middleware configuration, process exit, and the TDS listener. A ServerInstance owns the
 * listening socket. Its accept loop admits or refuses each client, tunes TCP keepalive, builds
 * per-connection options, and starts a runner task that stays in a shared dictionary until it
 * finishes. Shutdown closes that socket and ends live sessions, while MonitorStarter and
 * ClientConnection read the listener's ExitContext and token source. CalculateStatisticsAsync
 * caches request metrics in static fields and refreshes them under a semaphore once their expiry
 * has passed.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Loader;
using System.Security.Cryptography.X509Certificates;
using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.UniversalSQL.Server.Admin;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using Draritix.Web.Core.AttackPrevention;
using Draritix.Web.Core.RequestFiltering;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.HostFiltering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Net.Http.Headers;
using ConfigurationManager = Microsoft.Extensions.Configuration.ConfigurationManager;
using System.Threading.RateLimiting;
using Draritix.Web.Core.Translations;
using System.Security.Cryptography;
using Draritix.Web.Core.RequestFiltering;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Draritix.UniversalSQL.Server.IO.Connection;
using Microsoft.Extensions.Configuration.EnvironmentVariables;
using Microsoft.AspNetCore.Http.Timeouts;
using Microsoft.Extensions.Configuration.Json;
using System.Net.Security;
using System.Threading.Channels;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.StaticFiles;

namespace Draritix.UniversalSQL.Server
{
    public partial class Startup
    {
        private sealed partial class HostingContext
        {
            /// <summary>
            /// These context values are passed unchanged into every console, trace and translation
            /// call. env is read only through ConfigureScope when deciding robots headers.
            /// </summary>
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public Microsoft.AspNetCore.Hosting.IWebHostEnvironment env;
            public Microsoft.AspNetCore.Hosting.Server.IServer server;

            /// <summary>
            /// Prints one translated line, prefixed with '- ', for each address the web server
            /// reports as bound. If the server exposes no addresses feature, the null-conditional
            /// yields null and nothing is printed.
            /// </summary>
            internal void LogListeningAddresses()
            {
                ICollection<string> addresses = server.Features.Get<IServerAddressesFeature>()?.Addresses;

                if (addresses != null)
                {
                    foreach (string address in addresses)
                    {
                        DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm160");
                        DraritixConsole.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_pgm161_par1"), address), "itgenpgm161");
                    }
                }
            }

            /// <summary>
            /// Meant as a continuation of the main run loop. Only a faulted task has a non-null
            /// Exception, so a loop that completed or was cancelled logs nothing.
            /// </summary>
            internal void LogRunLoopFailure(Task task)
            {
                if (task.Exception != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Draritix UniversalSQL Server's main run loop ended with an unhandled exception: {task.Exception}", "itgenpgm172", LoggingLevel.Error, null, null, null, null, LoggingTags.UniversalSqlServerTags);
                }
            }
        }

        /// <summary>
        /// Carries the values that middleware option callbacks and the static file handler still
        /// need after startup has returned. LifecycleLogger supplies the owner, execution options
        /// and environment.
        /// </summary>
        private sealed class ConfigureScope
        {
            public ServerConfig config;
            public Admin.UssAdminPages.Context admin;
            public int cacheControlMaxAgeSec;
            public int cacheControlStaleMaxAgeSec;
            public HostingContext LifecycleLogger;

            internal void ConfigureRequestFiltering(DraritixRequestFilteringMiddlewareOptions options)
            {
                DraritixRequestFilteringMiddlewareExtensions.SetFromConfig(options, LifecycleLogger.owner, LifecycleLogger.executionOptions, config.RequestFiltering);
            }

            internal void ConfigureAttackPrevention(AttackPreventionMiddlewareOptions options)
            {
                // Attack prevention is told whether the admin pages are enabled, judged only by
                // whether admin is non-null.
                Startup.ConfigureAttackPrevention(LifecycleLogger.owner, LifecycleLogger.executionOptions, options, config, admin != null);
            }

            /// <summary>
            /// Runs for every static file served. For example, ages of 3600 and 60 give
            /// 'public,max-age=3600,stale-while-revalidate=60'. Responses for hosts that may not
            /// carry indexable content also get 'X-Robots-Tag: none', so crawlers neither index nor
            /// follow them.
            /// </summary>
            internal void ApplyCacheHeaders(StaticFileResponseContext context)
            {
                context.Context.Response.Headers[HeaderNames.CacheControl] = $"public,max-age={cacheControlMaxAgeSec},stale-while-revalidate={cacheControlStaleMaxAgeSec}";

                if (!CachingExtensionMethods.HostCanHaveIndexableContent(context.Context, LifecycleLogger.owner, LifecycleLogger.executionOptions, LifecycleLogger.env))
                {
                    context.Context.Response.Headers["X-Robots-Tag"] = "none";
                }
            }
        }

        /// <summary>
        /// Bundles what process exit needs, and the interactive flag is inverted before being
        /// passed on. ServerInstance also reads owner, options and serverConfig from here for all
        /// of its own work.
        /// </summary>
        private sealed class ExitContext
        {
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public ServerConfig serverConfig;
            public int exitCode;
            public Exception unhandledException;
            public bool isInteractive;
            public ConnectionManager manager;

            internal void Exit()
            {
                BaseSystemHelper.Exit(owner, executionOptions, exitCode, unhandledException, !isInteractive, manager);
            }
        }

        /// <summary>
        /// One TDS listener: the socket, the runners keyed by connection id, and the token source
        /// handed to the accept loop, every connection and the monitor.
        /// </summary>
        private sealed class ServerInstance
        {
            public string serverHostName;
            public Socket socket;
            public ConcurrentDictionary<Guid, Task> runnerTasks;
            public CancellationTokenSource tokenSource;
            public TdsLogOnAdmission logOnAdmission;
            public X509Certificate2 sslCertificate;
            public ushort packetSize;
            public IDraritixCentralizedMonitoring monitoring;
            public ExitContext ExitInfo;

            /// <summary>
            /// Shutdown is requested first, then the socket is closed, which ends a pending accept,
            /// and then sessions are ended. Each of the last two steps is wrapped on its own, so a
            /// failure to close the socket still lets sessions be ended, and neither failure
            /// escapes.
            /// </summary>
            internal void Shutdown()
            {
                BaseSystemHelper.RequestShutdown(ExitInfo.owner, ExitInfo.executionOptions);

                try
                {
                    socket.Close();
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(ExitInfo.owner, ExitInfo.executionOptions, "The listening socket could not be closed on shutdown: " + ex.GetAllMessages(ExitInfo.owner, ExitInfo.executionOptions, false, null, true, true, true, true), "itgenpgm173", LoggingLevel.Info, null, null, null, null, LoggingTags.UniversalSqlServerTags);
                }

                try
                {
                    // Sessions can be ended only once the shared state is resolved and is the
                    // UniversalSQL state helper. The call blocks the caller until they are all
                    // ended and cannot be cancelled.
                    if (Helpers.StateIsResolved && Helpers.State is UssStateHelper stateHelper)
                    {
                        stateHelper.EndAllSessionsAsync(ExitInfo.owner, ExitInfo.executionOptions, CancellationToken.None).GetAwaiter().GetResult();
                    }
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(ExitInfo.owner, ExitInfo.executionOptions, "The live sessions could not all be ended on shutdown: " + ex.GetAllMessages(ExitInfo.owner, ExitInfo.executionOptions, false, null, true, true, true, true), "itgentsr223", LoggingLevel.Warning, null, null, null, null, LoggingTags.UniversalSqlServerTags);
                }
            }

            internal int CountRunners()
            {
                return runnerTasks.Count;
            }

            /// <summary>
            /// The index is not used, so each call starts another accept loop on the same socket.
            /// </summary>
            internal Task StartAcceptLoop(int index)
            {
                return Task.Run(AcceptConnectionsAsync);
            }

            /// <summary>
            /// Runs until the token source is cancelled. Each pass accepts one socket and either
            /// refuses it or hands it to its own runner task, so a slow client never holds up the
            /// loop.
            /// </summary>
            internal async Task AcceptConnectionsAsync()
            {
                try
                {
                    while (!tokenSource.IsCancellationRequested)
                    {
                        ClientConnection connection = new ClientConnection();
                        connection.Listener = this;
                        connection.handler = await socket.AcceptAsync(tokenSource.Token).ConfigureAwait(false);

                        // Stays null when no admission control is configured. Otherwise, a null
                        // place after TryAdmit means the client's lane is full.
                        IDisposable logOnPlace = null;

                        if (logOnAdmission != null)
                        {
                            IPAddress remoteAddress = (connection.handler.RemoteEndPoint as IPEndPoint)?.Address;
                            string lane = logOnAdmission.TryAdmit(ExitInfo.owner, ExitInfo.executionOptions, remoteAddress, ExitInfo.serverConfig.LoadLimits, DateTime.UtcNow, out logOnPlace);

                            if (logOnPlace == null)
                            {
                                // The admission object keeps the running refusal count and decides
                                // which refusals are traced.
                                if (logOnAdmission.ShouldTraceRefusal(out long refusalCount))
                                {
                                    DraritixTrace.WriteLine(ExitInfo.owner, ExitInfo.executionOptions, $"Closed connection from '{remoteAddress}' at once since the log-ons of lane '{lane}' are at their limit; refusal {refusalCount:N0} since the start, traced are the first and every thousandth.", "itgenusr207", LoggingLevel.Warning, null, lane, null, refusalCount, LoggingTags.UniversalSqlServerTags, null, null, null, null, null, lane, null, null, null, null, null, null, null, null, null, null, null, null, remoteAddress);
                                }

                                try
                                {
                                    // A linger time of zero makes Close reset the connection at
                                    // once instead of closing it gracefully. A SocketException
                                    // here is ignored because the connection is being dropped
                                    // anyway.
                                    connection.handler.LingerState = new LingerOption(true, 0);
                                    connection.handler.Close();
                                }
                                catch (SocketException)
                                {
                                }

                                continue;
                            }
                        }

                        try
                        {
                            // Keepalive values are in seconds: probing starts after 30 idle
                            // seconds and repeats every second, so a vanished client is found
                            // after about 30 plus MaxRetryCount seconds. A failure is only traced,
                            // and the connection is still served.
                            connection.handler.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                            connection.handler.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime, 30);
                            connection.handler.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, 1);
                            connection.handler.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveRetryCount, MaxRetryCount);
                        }
                        catch (SocketException ex)
                        {
                            DraritixTrace.WriteLine(ExitInfo.owner, ExitInfo.executionOptions, "The TCP keepalive of a client connection could not be set: " + ex.GetAllMessages(ExitInfo.owner, ExitInfo.executionOptions, false, null, true, true, true, true), "itgenusr205", LoggingLevel.Warning, null, null, null, null, LoggingTags.UniversalSqlServerTags);
                        }

                        // A fresh id per connection keys the runner dictionary and is passed to
                        // the connection handler.
                        connection.currentConnectionId = Guid.NewGuid();
                        // Options are built per connection from the listener's certificate and the
                        // server config. The admission place taken above travels with them to the
                        // connection code rather than being released here.
                        connection.options = new TcpServerConnectionOptions()
                        {
                            SslCertificate = sslCertificate
                        ,   ClientCertificateMode = ExitInfo.serverConfig.ClientCertificateMode
                        ,   UseTds8Mode = ExitInfo.serverConfig.TdsUseTds8Mode
                        ,   LogOnTimeout = TimeSpan.FromSeconds(ExitInfo.serverConfig.LogOnTimeoutSec)
                        ,   LogOnPlace = logOnPlace
                        };
                        connection.options.SetPacketSize(ExitInfo.owner, ExitInfo.executionOptions, packetSize);

                        Task runner = Task.Run(connection.RunConnectionAsync);
                        // The entry is stored before the continuation is attached. If the runner
                        // has already finished, the continuation runs at once and still finds the
                        // entry to remove.
                        runnerTasks[connection.currentConnectionId] = runner;
                        runner.ContinueWith(connection.OnRunnerCompleted, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
                    }
                }
                catch (Exception ex) when ((ex is OperationCanceledException || ex is ObjectDisposedException || ex is SocketException) && tokenSource.IsCancellationRequested)
                {
                    DraritixTrace.WriteLine(ExitInfo.owner, ExitInfo.executionOptions, "The listener for new Draritix UniversalSQL Server connections has ended since a shutdown was requested.", "itgenpgm174", LoggingLevel.Info, null, null, null, null, LoggingTags.UniversalSqlServerTags);
                }
            }
        }

        /// <summary>
        /// Filters databases by full name. MatchesAvailableDatabase rejects null or empty names and
        /// searches the list linearly with case-sensitive string equality, while
        /// IsNotPublicDatabase uses the set's own comparer.
        /// </summary>
        private sealed class DatabaseFilter
        {
            public List<string> databaseFullNamesToMakeAvailable;
            public HashSet<string> availablePublicDatabasesFullNamesSet;

            internal bool MatchesAvailableDatabase(SerializableDatabase database)
            {
                return !string.IsNullOrEmpty(database.FullName) && databaseFullNamesToMakeAvailable.Contains(database.FullName);
            }

            internal bool IsNotPublicDatabase(string fullName)
            {
                return !availablePublicDatabasesFullNamesSet.Contains(fullName);
            }
        }

        private sealed class MonitorStarter
        {
            public IPEndPoint monitorEndPoint;
            public ServerInstance Listener;

            internal async Task StartMonitorAsync()
            {
                // The monitor is handed the listener's token source and the shared statistics, and
                // uses the configured host name.
                await Monitor.Monitor.Start(Listener.ExitInfo.owner, Listener.ExitInfo.executionOptions, monitorEndPoint, Listener.ExitInfo.serverConfig.HostName, StaticContext.statistics, Listener.tokenSource).ConfigureAwait(false);
            }
        }

        private sealed class ClientConnection
        {
            public Socket handler;
            public TcpServerConnectionOptions options;
            public Guid currentConnectionId;
            public ServerInstance Listener;

            internal async Task RunConnectionAsync()
            {
                // Each connection receives the listener's token, so cancelling the listener
                // reaches every running connection.
                await Startup.HandleServerConnection(Listener.ExitInfo.owner, Listener.ExitInfo.executionOptions, Listener.ExitInfo.serverConfig, handler, options, currentConnectionId, Listener.serverHostName, Listener.monitoring, Listener.tokenSource.Token).ConfigureAwait(false);
            }

            internal void OnRunnerCompleted(Task task)
            {
                // Reading Exception marks a faulted runner's exception as observed, so it is not
                // reported as unobserved when the task is collected. The entry is then removed
                // whatever the outcome.
                _ = task.Exception;

                Listener.runnerTasks.TryRemove(currentConnectionId, out _);
            }
        }

        private sealed class Translator
        {
            public GlobalState owner;
            public ExecutionOptions executionOptions;

            internal string TranslateKey(string key)
            {
                // Looks up one translation key with this instance's owner and execution options.
                return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);
            }
        }

        /// <summary>
        /// Returns the cached metrics tuple, fetching it anew at most once per interval.
        /// lastCalculationTime holds the expiry, not the fetch time. With an interval of 60
        /// seconds, a fetch at time t stores t+60, and calls until then return the cached tuple
        /// without taking the semaphore.
        /// </summary>
        private static async Task<(long, long, long, long, DateTime)> CalculateStatisticsAsync(GlobalState owner, ExecutionOptions executionOptions, int? calculationIntervalSec, HttpContext httpContext, UssTestEndpointConfig config)
        {
            DateTime now = DateTime.UtcNow;

            if (!cachedBuildStamp.HasValue || lastCalculationTime < now)
            {
                SemaphoreSlimInstrumented semaphore = GetStatisticsSemaphore(owner, executionOptions);

                await semaphore.WaitAsync(owner, executionOptions, executionOptions.CancellationToken, "itgenpgm163", null).ConfigureAwait(false);

                try
                {
                    // Checked again under the semaphore with the same now, so callers that queued
                    // behind a refresh reuse its result instead of fetching again.
                    if (!cachedBuildStamp.HasValue || lastCalculationTime < now)
                    {
                        cachedBuildStamp = AddressBlocking.CloudServiceFacade.GetRequestMetrics(owner, executionOptions, httpContext);
                        // A null interval falls back to the configured fetch-and-reset interval.
                        lastCalculationTime = now.AddSeconds(calculationIntervalSec.GetValueOrDefault(config.DataGuardStatisticsFetchAndResetIntervalSec));
                    }
                }
                finally
                {
                    semaphore.Release(owner, executionOptions, "itgenpgm164", null);
                }
            }

            return cachedBuildStamp.Value;
        }
    }
}
