/*
 * Sets the server up at start and serves each accepted TDS client socket. ConfigureApplication
 * turns the server mode into a demo flag and passes it to RegisterDependencies, which registers
 * the helper implementations once per process under a lock. In Cloud mode the state helper gets
 * IsSessionInUse, EndSessionAsync and HandleSessionEnd as session callbacks.
 * HandleServerConnection takes one connection through address checks and a mode-specific server
 * helper to TdsServer.Run, and keeps a ServerConnectionStatistics entry in the shared
 * StaticContext.statistics list up to date until a finally block closes the socket.
 * LogConfigurationProviders writes the configuration sources to the console and walks chained
 * roots recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.EnvironmentVariables;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.Configuration.Memory;
using Microsoft.Extensions.FileProviders;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core;

using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;

using AddressBlocking;
using TdsLogon;

namespace Draritix.UniversalSQL.Server;

/// <summary>
///
/// Handles the ASP.NET Core start-up of the server.
///
/// </summary>
public partial class Startup
{
    /// <summary>
    /// Only maps the mode to the demo flag and registers dependencies; an unknown mode throws
    /// itgenpgm141 before anything is registered.
    /// </summary>
    private void ConfigureApplication(
        GlobalState owner
        , ExecutionOptions executionOptionsBase
        , IApplicationBuilder app
        , IWebHostEnvironment env
        , ServerConfig serverConfig)
    {
        // Demo and Local both count as demo mode, which selects SharedStateHelper in
        // RegisterDependencies; only Cloud gets UssStateHelper with the session callbacks.
        var isInDemoMode =
            serverConfig.Mode switch
            {
                ServerModes.Demo => true
                , ServerModes.Local => true
                , ServerModes.Cloud => false
                , _ => throw new DraritixSystemException(owner, executionOptionsBase
                        , "itgenpgm141", $"Unsupported server mode {serverConfig.Mode}.")
            };

        RegisterDependencies(
            owner
            , executionOptionsBase
            , serverConfig
            , isInDemoMode);
    }

    /// <summary>
    ///
    /// Shows the configuration of the server.
    ///
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="configurationRoot">Root of the configuration for which to report the values. When nothing is specified, nothing is reported.</param>
    /// <param name="level">1-based level of nesting.</param>
    private void LogConfigurationProviders(GlobalState owner, ExecutionOptions executionOptions, IConfigurationRoot configurationRoot, int level)
    {
        // Also reached with null from the recursive call below, because a chained provider's
        // Configuration that is not an IConfigurationRoot becomes null through the as-cast.
        if (configurationRoot is null)
        {
            return;
        }

        // Heading line with the nesting level: the first call passes 1 and each chained provider
        // adds 1, so a chain inside a chain prints level 3.
        DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm154");
        DraritixConsole.WriteLine(owner, executionOptions,
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                "fenladex_uss_pgm155_par1")
                .FormatSafe(level), "itgenpgm155");

        foreach (IConfigurationProvider configurationProvider in configurationRoot.Providers)
        {
            // JSON sources are shown by location in three cases: a physical file provider with no
            // path prints only its root, one with a path prints root and path joined, and any
            // other file provider prints the bare path.
            if (configurationProvider is JsonConfigurationProvider jsonConfigurationProvider)
            {
                PhysicalFileProvider physicalFileProvider = jsonConfigurationProvider.Source.FileProvider as PhysicalFileProvider;
                if (physicalFileProvider != null)
                {
                    string root = physicalFileProvider.Root;
                    if (string.IsNullOrEmpty(jsonConfigurationProvider.Source.Path))
                    {
                        DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm139");
                        DraritixConsole.WriteLine(owner, executionOptions,
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                                "fenladex_uss_pgm140_par1")
                                .FormatSafe(root), "itgenpgm140");
                    }
                    else
                    {
                        // For example, root /app and path appsettings.json print
                        // /app/appsettings.json; if the path is already rooted, Path.Combine
                        // returns that path unchanged.
                        DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm114");
                        DraritixConsole.WriteLine(owner, executionOptions,
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                                "fenladex_uss_pgm114_par1")
                                .FormatSafe(Path.Combine(root, jsonConfigurationProvider.Source.Path)), "itgenpgm113");
                    }
                }
                else
                {
                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm132");
                    DraritixConsole.WriteLine(owner, executionOptions,
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                            "fenladex_uss_pgm133_par1")
                            .FormatSafe(jsonConfigurationProvider.Source.Path), "itgenpgm133");
                }
            }
            else if (configurationProvider is ChainedConfigurationProvider chainedConfigurationProvider)
            {
                // Chained providers wrap a whole configuration, so their providers are listed one
                // nesting level deeper.
                LogConfigurationProviders(owner, executionOptions, chainedConfigurationProvider.Configuration as IConfigurationRoot, level + 1);
            }
            else if (configurationProvider is MemoryConfigurationProvider memoryConfigurationProvider)
            {
                // Memory providers are listed key by key with their values.
                foreach (KeyValuePair<string, string> kvp in memoryConfigurationProvider)
                {
                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm156");
                    DraritixConsole.WriteLine(owner, executionOptions,
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                                "fenladex_uss_pgm157_par2")
                            .FormatSafe(kvp.Key, kvp.Value), "itgenpgm157");
                }
            }
            else if (configurationProvider is EnvironmentVariablesConfigurationProvider environmentVariablesConfigurationProvider)
            {
                // With no earlier keys and a null parent path, GetChildKeys returns the top-level
                // keys. Each key's value is printed only when TryGet finds it.
                foreach (string key in environmentVariablesConfigurationProvider.GetChildKeys(Array.Empty<string>(), null))
                {
                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm158");
                    if (environmentVariablesConfigurationProvider.TryGet(key, out string value))
                    {
                        DraritixConsole.WriteLine(owner, executionOptions,
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                                    "fenladex_uss_pgm159_par2")
                                .FormatSafe(key, value), "itgenpgm159");
                    }
                }
            }
            else
            {
                // Any other provider type is shown only by its full type name, without its values.
                DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm118");
                DraritixConsole.WriteLine(owner, executionOptions,
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                        "fenladex_uss_pgm117_par1")
                        .FormatSafe(configurationProvider.GetType().FullName), "itgenpgm117");
            }
        }
    }

    /// <summary>
    /// The Data Core registration runs on every call. The helpers below are registered once per
    /// process.
    /// </summary>
    private static void RegisterDependencies(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, bool isInDemoMode)
    {
        Draritix.Data.Core.DependencyInjection.Helpers.Register(owner, executionOptions);

        // Double-checked flag: the test outside the lock skips locking once registration is done.
        // The test inside the lock stops a thread that was waiting on cacheLock from registering a
        // second time.
        if (helpersRegistered != true)
        {
            lock (cacheLock)
            {
                if (helpersRegistered != true)
                {
                    // Register shared environment helper; setup for shared Basics Core state.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Register state and environment helpers for Draritix UniversalSQL Server.", "itgenpgm077",
                        LoggingLevel.Debug, null, null, null, null, LoggingTags.UniversalSqlServerTags);
                    // Every helper registration below uses this assembly name.
                    var cAssemblyName = "Draritix.UniversalSQL.Server.Helpers";

                    DependencyInjectionTry environmentHelperTry
                        = DependencyInjectionContainer.RegisterType<IEnvironmentHelper, EnvironmentHelper>(owner, executionOptions, cAssemblyName);
                    // The factory lambdas capture owner, executionOptions and, for scripting,
                    // serverConfig.ScriptingFolderPath from the first call only, because later
                    // calls skip this block.
                    DependencyInjectionTry translationsHelperTry
                        = DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>(owner, executionOptions, cAssemblyName
                            , () => new SharedTranslationsHelper(owner, executionOptions));
                    DependencyInjectionTry scriptingHelperTry
                        = DependencyInjectionContainer.RegisterType<IScriptingHelper, UssScriptingHelper>(owner, executionOptions, cAssemblyName,
                            () => new UssScriptingHelper(owner, executionOptions, serverConfig.ScriptingFolderPath));
                    DependencyInjectionContainer.RegisterType<ICloudClient, ApiHelper>(owner, executionOptions, cAssemblyName
                            );
                    DependencyInjectionTry stateHelperTry;

                    // In demo mode the shared state helper is registered without session
                    // callbacks.
                    if (isInDemoMode)
                    {
                        stateHelperTry
                            = DependencyInjectionContainer.RegisterType<IStateHelper, SharedStateHelper>(owner, executionOptions, cAssemblyName);
                    }
                    else
                    {
                        // Cloud mode hands the three session callbacks of this class to
                        // UssStateHelper: end handling, asynchronous connection closing and the
                        // in-use check.
                        stateHelperTry
                            = DependencyInjectionContainer.RegisterType<IStateHelper, UssStateHelper>(owner, executionOptions, cAssemblyName,
                                () => new UssStateHelper(HandleSessionEnd, EndSessionAsync, IsSessionInUse));
                    }

                    // Nondestructive static reference check.
                    var stateOk
                        = environmentHelperTry.IsRegistered == true
                          && stateHelperTry.IsRegistered == true
                          && scriptingHelperTry.IsRegistered == true
                          && translationsHelperTry.IsRegistered == true;
                    // A failed check of the four registrations only logs an error. Execution goes
                    // on and the flag below is still set, so a failed registration is not retried.
                    DraritixTrace.WriteLineIf(owner, executionOptions, !stateOk,
                        "Dependency injection in Web Core for Global State failed.", "itgenpgm078",
                        LoggingLevel.Error, null, null, null, null, LoggingTags.UniversalSqlServerTags);
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "State and environment helpers have been registered for Draritix Web Core with global state.", "itgenpgm079",
                        LoggingLevel.Debug, null, null, null, null, LoggingTags.UniversalSqlServerTags);

                    // Set last and inside the lock, so other threads skip registration only after
                    // every registration above has run.
                    helpersRegistered = true;
                }
            }
        }
    }

    /// <summary>
    ///
    /// Handles the end of a session; nothing needs to be done.
    ///
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options for the implementation.</param>
    /// <param name="sessionId">Id of the session.</param>
    /// <param name="connectionId">Id of the connection.</param>
    /// <param name="sessionVariables">Variables in the session.</param>
    private static void HandleSessionEnd(GlobalState owner, ExecutionOptions executionOptions, string sessionId, Guid connectionId, TdsSessionVariables sessionVariables)
    {
    }

    /// <summary>
    /// Callback for UssStateHelper that returns sessionVariables.InUse. An empty session ID or
    /// missing variables throw instead of returning false.
    /// </summary>
    private static bool IsSessionInUse(GlobalState owner, ExecutionOptions executionOptions, string sessionId, TdsSessionVariables sessionVariables)
    {
        try
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new DraritixSystemException(owner, executionOptions
                    , "itgenpgm142", "Missing session ID.");
            }

            if (sessionVariables is null)
            {
                throw new DraritixSystemException(owner, executionOptions
                    , "itgenpgm143", "Missing session variables for session ID '" + sessionId + "'.");
            }

            if (sessionVariables.InUse)
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            // Null-conditional because the itgenpgm143 path reaches here with null variables. The
            // session ID is added to the exception data, and the bare throw keeps the original
            // stack trace.
            sessionVariables?.AddSessionDetailsToException(owner, executionOptions, ex);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-server-end-session-id", sessionId);

            throw;
        }

        return false;
    }

    /// <summary>
    /// Serves one accepted client socket from start to end. The socket and options.LogOnPlace are
    /// closed or disposed in the finally block, whether the connection succeeds, is refused or
    /// fails.
    /// </summary>
    private async static Task HandleServerConnection(GlobalState owner, ExecutionOptions executionOptionsBase
        , ServerConfig config
        , Socket handler, TcpServerConnectionOptions options, Guid connectionId, string serverHostName
        , IDraritixCentralizedMonitoring monitoring
        , CancellationToken appCloseCancellationToken)
    {
        // All per-connection settings below are written to this result of Clone, not to
        // executionOptionsBase.
        var executionOptionsConnection = executionOptionsBase.Clone(owner, executionOptionsBase, nameof(HandleServerConnection));

        TraceActivityScope? transaction = null;

        ServerConnectionStatistics serverConnectionStatistic = new ServerConnectionStatistics(owner, executionOptionsConnection, connectionId, serverHostName, "INIT");

        // StaticContext.statistics must be set before any connection is handled; this check runs
        // before the try block.
        if (StaticContext.statistics == null)
        {
            throw new DraritixSystemException(owner, executionOptionsBase, "itgenpgm091", "The server connection statistics list has not been initialized.");
        }

        // The entry is keyed by connectionId in the shared list that RunBackgroundAsync later
        // reads for busy and ended connections.
        StaticContext.statistics.AddOrRemove(owner, executionOptionsBase, connectionId, serverConnectionStatistic);

        try
        {
            // Stays true until the finally block clears it.
            serverConnectionStatistic.Active = true;

            IPEndPoint? remoteEndpoint = handler.RemoteEndPoint as IPEndPoint;

            IPAddress? remoteIpAddress;
            string remoteIpEndPointString;
            UInt16? remoteIpPort = null;

            if (remoteEndpoint != null)
            {
                remoteIpAddress = remoteEndpoint.Address.MapToIPv6();
                remoteIpPort = (UInt16)remoteEndpoint.Port;

                remoteIpEndPointString = $"{remoteIpAddress}:{remoteIpPort}";
            }
            else
            {
                remoteIpAddress = null;
                // Without an IP endpoint the address stays null, and the block check below then
                // cannot refuse the connection.
                remoteIpEndPointString = "(unknown)";
            }

            serverConnectionStatistic.RemoteIPv6Address = remoteIpAddress;
            serverConnectionStatistic.RemoteIpPort = remoteIpPort;

            IPAddress? localIpAddress;
            string localIpEndPointString;
            UInt16? localIpPort = null;

            IPEndPoint? localEndpoint = handler.LocalEndPoint as IPEndPoint;

            // Same mapping for the local end point the client connected to.
            if (localEndpoint != null)
            {
                localIpAddress = localEndpoint.Address.MapToIPv6();
                localIpPort = (UInt16)localEndpoint.Port;
                localIpEndPointString = $"{localIpAddress}:{localIpPort}";
            }
            else
            {
                localIpAddress = null;
                localIpEndPointString = "(unknown)";
            }

            serverConnectionStatistic.LocalIPv6Address = localIpAddress;
            serverConnectionStatistic.LocalIpPort = localIpPort;

            IProviderManager? providerManager = null;
            var draretro = Basics.DraretroUtility.GetDraretro(owner, executionOptionsConnection);
            // Looks up an external IPv6 address from the draretro and iuid values, with
            // providerManager null. It is stored on the statistic only after the block check and
            // validation.
            var iuid = IuidUtility.GetIuid(owner, executionOptionsConnection, null, providerManager, draretro);
            var remoteIPv6AddressCustomerService
                = BaseSystemHelper.GetIpV6AddressDeviceExternal(
                owner, executionOptionsConnection, providerManager, draretro, iuid);

            // Null-conditional reads pass null when the load limits or the IP validation section
            // is absent from the configuration.
            IpAddressListClient.EnsureStarted(
                 owner, executionOptionsConnection
                 , config.LoadLimits?.AddressLists
                 , config.IpValidationConfig?.GeoIpDatabase);

            var now = DateTime.UtcNow;

            // Looks for an active block on the peer address at the current UTC time.
            var blockedAddressEntry =
                IpBlockPolicy.GetActiveBlock(
                    owner, executionOptionsConnection, remoteIpAddress, config.LoadLimits, now);

            // A blocked peer is refused before any TDS traffic. The statistic gets itgenusr128 and
            // a message with the block end in UTC, its origin and its reason code. The return
            // still runs the finally block, so the socket is closed and the end time is set.
            if (blockedAddressEntry is not null && remoteIpAddress is not null)
            {
                serverConnectionStatistic.UnhandledErrorCode = "itgenusr128";

                serverConnectionStatistic.UnhandledErrorMessage = $"Blocked until {blockedAddressEntry.UntilUtc:yyyy-MM-dd HH:mm:ss} (UTC) by '{blockedAddressEntry.Origin}' for {blockedAddressEntry.ReasonCode}.";

                IpAddressLists.RegisterRefusedAttempt(owner, executionOptionsConnection, remoteIpAddress, blockedAddressEntry, "TDS");

                return;
            }

            // Combines the IP validation and Spamhaus settings for the address check.
            var filterAttributes = new IpValidationOptions()
            {
                IpValidation = config.IpValidationConfig,
                SpamHaus     = config.SpamHausConfig
            };

            // Awaited before any TDS handling, so an exception from the validation goes to the
            // catch block and is recorded on the statistic.
            await StartIpValidationAsync(owner, executionOptionsConnection, connectionId, filterAttributes,
                remoteIpAddress, remoteIpPort, "itgenpgm168").ConfigureAwait(false);

            serverConnectionStatistic.RemoteIPv6AddressCustomerService = remoteIPv6AddressCustomerService;

            // hostUser is null here, so hostUserValid is the placeholder text. It becomes the pool
            // identity, the customer host alias and the GUI user.
            string? hostUser = null;
            var hostUserValid
                = !String.IsNullOrEmpty(hostUser)
                    ? hostUser
                    : "undef-HandleServerConnection";

            executionOptionsConnection.PoolIdentityId = hostUserValid;
            serverConnectionStatistic.PoolIdentityId = hostUserValid;

            // Work done under these options sees the application-close token.
            executionOptionsConnection.CancellationToken = appCloseCancellationToken;

            TdsServer.SetCustomerHostAlias(owner, executionOptionsConnection, hostUserValid);

            executionOptionsConnection.GuiExternalIpV6Address  = remoteIpAddress;
            executionOptionsConnection.GuiExternalIpV6Port     = remoteIpPort;
            executionOptionsConnection.GuiAction               = nameof(HandleServerConnection);

            executionOptionsConnection.GuiModuleName = Application.GetApplicationName(owner, executionOptionsConnection);
            executionOptionsConnection.GuiModuleVersion = Application.GetApplicationVersion(owner, executionOptionsConnection);

            // The disk and HTTP memory cache settings of the server config are copied onto this
            // connection's options.
            executionOptionsConnection.RetrieveFromDiskCache = config.RetrieveFromDiskCache;
            executionOptionsConnection.RetrieveFromDiskCacheMaxAgeSec = config.RetrieveFromDiskCacheMaxAgeSec;
            executionOptionsConnection.RetrieveFromHttpMemoryCache = config.RetrieveFromHttpMemoryCache;
            executionOptionsConnection.RetrieveFromHttpMemoryCacheMaxAgeSec = config.RetrieveFromHttpMemoryCacheMaxAgeSec;
            executionOptionsConnection.StoreInDiskCache = config.StoreInDiskCache;
            executionOptionsConnection.StoreAnswerInDiskCacheMaxAgeSec = config.StoreAnswerInDiskCacheMaxAgeSec;
            executionOptionsConnection.StoreInHttpMemoryCache = config.StoreInHttpMemoryCache;

            executionOptionsConnection.UserEmailAddress = null;
            executionOptionsConnection.GuiUser = hostUserValid;

            string? customerDatabase = null;
            var objectNameMapperOptions
                = new StandardTdsObjectNameMapperOptions(owner, executionOptionsConnection, "itgenpgm147");
            IObjectNameMapper objectNameMapper
                = new StandardTdsObjectNameMapper(owner, executionOptionsConnection, objectNameMapperOptions);

            // Picks the server helper for the mode. An unknown mode throws itgenpgm134, which the
            // catch block records.
            ITdsServerHelper serverHelper
                = config.Mode switch
                    {
                        ServerModes.Demo  => new DemoTdsServerHelper(owner, executionOptionsConnection, serverHostName, customerDatabase, serverConnectionStatistic, objectNameMapper)
                        , ServerModes.Cloud => new TdsCloudServerHelper(owner, executionOptionsConnection, serverHostName, customerDatabase, serverConnectionStatistic, objectNameMapper)
                        , ServerModes.Local => new LocalTdsServer(owner, executionOptionsConnection, serverHostName, customerDatabase, serverConnectionStatistic, objectNameMapper)
                        , _                 => throw new DraritixSystemException(owner, executionOptionsBase
                                                   , "itgenpgm134", $"Unsupported server mode {config.Mode}.")
                    };

            // Attached before GetRequestId and TdsServer, which both receive these options.
            executionOptionsConnection.SetTdsServerHelper(owner, serverHelper);

            var requestId = serverHelper.GetRequestId(owner, executionOptionsConnection, null, connectionId);

            // May be null. The labels below use ?., and the finally block passes the value as it
            // is.
            transaction
                = executionOptionsConnection.StartActivityTransactionLocked(owner
                    , "TDS Connection", requestId, "request", null);

            transaction?.SetLabel("tdsconnectionid", connectionId.ToString());
            transaction?.SetLabel("tdsserverhostname", serverHostName);
            // customerDatabase is null at this point, so the label gets null.
            transaction?.SetLabel("tdsdatabaseservername", customerDatabase);

            serverConnectionStatistic.RequestId = requestId;

            await DraritixTdsTrace.WriteLine(owner, executionOptionsConnection, MessageDirection.Both, 
                $"Received connection request for a database server on '{serverHostName}' from {remoteIpEndPointString} on {localIpEndPointString}."
                , "itgenpgm072", connectionId).ConfigureAwait(false);

            // The using block disposes the TdsServer when Run returns or throws, before the catch
            // block runs.
            using (TdsServer serverInstance
                   = new TdsServer(
                       owner, executionOptionsConnection
                       , connectionId
                       , serverHostName
                       , options
                       , handler
                       , serverHelper
                       )
                  )
            {
                await serverInstance.Run(owner, executionOptionsConnection, monitoring, appCloseCancellationToken).ConfigureAwait(false);
            }

            // Reached only when Run returns normally. Any error fields set earlier are cleared.
            serverConnectionStatistic.Success = true;
            serverConnectionStatistic.UnhandledErrorCode = null;
            serverConnectionStatistic.UnhandledErrorMessage = null;
        }
        catch (Exception ex)
        {
            serverConnectionStatistic.Success = false;
            // Records the exception's message code and all its messages on the statistic.
            serverConnectionStatistic.UnhandledErrorCode = ex.GetMessageCode(owner, executionOptionsBase, "itgenpgm090");
            serverConnectionStatistic.UnhandledErrorMessage = ex.GetAllMessages(owner, executionOptionsBase);

            // Adds the connection id to the exception data so handlers further up can relate the
            // error to this connection.
            ex.Data.AddOrKeepUntyped(owner, executionOptionsConnection, "draritix-server-connection-id-short", connectionId);

            var elasticLogLevel = ex.GetLoggingLevel(owner, executionOptionsConnection);
            var sendTransactionOnError
                = elasticLogLevel != LoggingLevel.Failure
                  && elasticLogLevel != LoggingLevel.Failure;

            // Registering with APM is wrapped so that its failure only logs a warning and the
            // original exception is still rethrown.
            try
            {
                executionOptionsConnection.RegisterActivityExceptionUnlocked(owner
                    , executionOptionsConnection
                        .GetActivityTransactionUnlocked(owner),
                    ex, sendTransactionOnError);
            }
            catch (Exception cex)
            {
                DraritixTrace.WriteLine(owner, executionOptionsConnection, $"Could not register exception on Elastic APM: {cex}", "itgenpgm073",
                    LoggingLevel.Warning, null, null, null, null, LoggingTags.UniversalSqlServerTags);
            }

            // The error goes to the current data context's handler if one exists. Otherwise the
            // global handler runs and the exception is also traced.
            var currentContext = DataContextBase.GetCurrentNullable(owner, executionOptionsConnection);

            if (currentContext != null)
            {
                currentContext.Error.HandleUnexpectedException(owner, executionOptionsConnection
                    , null, ex
                    , false);
            }
            else
            {
                Draritix.Data.Error.HandleUnexpectedException(owner, executionOptionsConnection, null
                    , null, ex
                    , false);
                DraritixTrace.WriteLine(owner, executionOptionsConnection, $"Unhandled exception: {ex}", "itgenpgm074", LoggingLevel.Error
                    , null, null, null, null, LoggingTags.UniversalSqlServerTags);
            }

            // The bare throw keeps the stack trace for the caller.
            throw;
        }
        finally
        {
            // Sets the end time and clears Active, so RunBackgroundAsync's DropEndedConnections
            // can later remove the entry.
            serverConnectionStatistic.EndUtc = DateTime.UtcNow;
            serverConnectionStatistic.Active = false;

            // The socket is closed and then disposed on every path through the try block.
            handler.Close();
            handler.Dispose();

            // Disposed only when a log-on place was set.
            options.LogOnPlace?.Dispose();

            await DraritixTdsTrace.WriteLine(owner, executionOptionsConnection, MessageDirection.Both, "Disconnected connection."
                , "itgenpgm075", connectionId).ConfigureAwait(false);

            // Ends the activity even when transaction is still null because the connection failed
            // before it started.
            executionOptionsConnection.EndActivityTransactionLocked(owner, transaction
                , null, null);
        }
    }

    /// <summary>
    /// Stores the client address and port on the caller's executionOptions before validating, so
    /// ValidateIpAddress and later work with the same options see them.
    /// </summary>
    internal static Task<ValidateResponse> ValidateClientAddressAsync(GlobalState owner, ExecutionOptions executionOptions
        , Guid connectionId
        , IpValidationOptions ipValidationOptions
        , IPAddress clientIpV6Address
        , UInt16? clientIpV6Port
        , bool enforce
        , string origin)
    {
        executionOptions.GuiExternalIpV6Address = clientIpV6Address;
        executionOptions.GuiExternalIpV6Port = clientIpV6Port;

        return ValidateIpAddress(owner, executionOptions, connectionId, ipValidationOptions, enforce, false, origin);
    }
}
