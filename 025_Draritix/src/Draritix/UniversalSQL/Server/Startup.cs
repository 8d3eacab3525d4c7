/*
 * Runs the UniversalSQL server's startup checks and setup in its constructor. It logs the
 * configured web endpoints and validates the assembly's build status. It loads execution options,
 * prints the application title and traces the configuration, making sure a sample server
 * configuration is written. It then requires a non-empty root configuration, initializes
 * error-to-trace with the node name and hooks the handler for unhandled exceptions. Each step has
 * its own try/catch that adds any exception to a shared list, so a failing step does not stop
 * later ones. Once every step has run, the collected exceptions are thrown together as one
 * simplified exception.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using AWS.Logger.Core;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.EnvironmentVariables;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Draritix.UniversalSQL.Server
{
    /// <summary>
    /// Main entry point for the UniversalSQL server.
    /// </summary>
    public partial class Startup
    {
        /// <summary>
        /// Assigned only when the configuration check passes; if that check fails, the exception is
        /// collected and the constructor throws at the end, so no instance is returned with this
        /// field unset.
        /// </summary>
        private readonly IConfigurationRoot configurationRoot;

        /// <summary>
        /// Data context to support .Net Core dependency injection.
        /// </summary>
        private static DataContext DataContext;

        private static AWSLoggerCore LoggerCore;
        private const string WildcardTag = "*";
        private const int MaxLogLength = 2000;
        private const int ShutdownTimeoutSeconds = 30;
        private const int MinRetryCount = 1;
        private const int MaxRetryCount = 10;

        private static bool helpersRegistered = false;

        private static volatile SemaphoreSlimInstrumented semaphore;

        /// <summary>
        /// Default program entry point.
        /// </summary>
        /// <param name="configuration">Configuration.</param>
        public Startup(
            IConfiguration configuration)
        {
            var gs = GlobalState.FromBootState();
            // Preliminary options so the first trace and the build check can log; they are the
            // base passed to the execution-option defaults loaded further down.
            var o = AspNetCoreHelper.GetDefaultExecutionOptions(gs, null);

            // Collects failures from every step so all of them are reported together rather than
            // only the first.
            var eList = new List<Exception>();

            // Each Kestrel endpoint child is rendered as its key followed by its Url in quotes, so
            // a child named Main with Url U appears as Main = 'U'.
            DraritixTrace.WriteLine(
                gs,
                o,
                $"Web endpoints configured: urls '{configuration["urls"]}', Kestrel endpoints: {string.Join(", ", configuration.GetSection("Kestrel:Endpoints").GetChildren().Select(c => c.Key + " = '" + c["Url"] + "'"))}.",
                "itgenpgm217",
                LoggingLevel.Info,
                null,
                null,
                null,
                null,
                LoggingTags.UniversalSqlServerTags);

            try
            {
                BuildValidator.ValidateAssemblyBuildStatus(
                    gs,
                    o,
                    this.GetType().Assembly
                    );
            }
            catch (Exception e)
            {
                // A build-validation failure is logged at Failure level here and also collected,
                // so it still fails startup at the end.
                DraritixTrace.WriteLine(
                    gs,
                    o,
                    $"Can not determine assembly information: {e}",
                    "itgenpgm195",
                    LoggingLevel.Failure,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.UniversalSqlServerTags);

                eList.Add(e);
            }

            try
            {
                // If loading fails, the preliminary options stay in use for the remaining steps.
                o = ExecutionOptions.GetDefaultExecutionOptions(
                    gs,
                    o, false);
            }
            catch (Exception e)
            {
                eList.Add(e);
            }

            try
            {
                Draritix.Web.Core.ConfigurationUtility.PrintApplicationTitle(
                    gs,
                    o);
            }
            catch (Exception e)
            {
                eList.Add(e);
            }

            try
            {
                Draritix.Basics.ConfigurationUtility.TraceConfiguration(
                    gs,
                    o,
                    configuration
                    );

                // The sample is generated from the ServerConfig type under the Server section
                // name.
                ConfigurationSampleWriter.EnsureWritten(
                    gs,
                    o,
                    configuration,
                    typeof(ServerConfig),
                    "Server",
                    new string[] {
                            "Draritix UniversalSQL Server"
                    });
            }
            catch (Exception e)
            {
                eList.Add(e);
            }

            try
            {
                // Counts only top-level sections, so a file with a single section passes this
                // check.
                var numberOfConfigurationChildren = configuration.GetChildren().Count();

                DraritixTrace.WriteLine(
                    gs,
                    o,
                    $"The configuration has {numberOfConfigurationChildren:N0} children.",
                    "itgenutp001",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    numberOfConfigurationChildren);

                // An empty configuration throws here; the catch below collects it, and the root
                // check is skipped.
                if (numberOfConfigurationChildren == 0)
                {
                    throw new DraritixSystemException(
                        gs,
                        o,
                        "itgenutp002",
                        "The configuration has no settings.",
                        "Please make sure a configuration file is available, such as appsettings.json.");
                }

                // The pattern match both tests the type and binds the root that is stored in the
                // field.
                if (!(configuration is IConfigurationRoot rootConfiguration))
                {
                    throw new DraritixSystemException(
                        gs,
                        o,
                        "itgenutp100",
                        "The configuration is not a root."
                    );
                }

                configurationRoot = rootConfiguration;
            }
            catch (Exception e)
            {
                eList.Add(e);
            }

            try
            {
                // The configuration indexer yields null when Server:NodeName is absent, and that
                // null is passed on.
                Draritix.Data.ErrorToTrace.Initialize(
                    gs, o,
                    configuration["Server:NodeName"]);
            }
            catch (Exception e)
            {
                eList.Add(e);
            }

            try
            {
                // AppDomain.UnhandledException is process-wide, so each Startup instance
                // constructed adds another subscription.
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            }
            catch (Exception e)
            {
                eList.Add(e);
            }

            // Throwing only after all steps have run means one failure does not hide the others.
            if (eList != null && eList.Any())
            {
                throw ErrorConstants.SimplifyAggregateExceptions(gs, o, eList);
            }
        }

        /// <summary>
        /// Private read access to the root configuration captured by the constructor.
        /// </summary>
        private IConfigurationRoot ConfigurationRoot => configurationRoot;
    }
}
