/*
 * Starts the TDS listener and keeps it running until the host stops it or, in interactive mode,
 * until Enter is pressed. It first checks the required configuration and pushes the trace settings
 * into static state. It then builds the data context and connection manager, checks the licence
 * and prints a startup banner. After that it binds and listens on a TCP socket and runs
 * mode-specific setup (Demo, Cloud or Local). Finally it starts the monitor, the background work
 * and several accept loops on one shared server instance. At shutdown it cancels a linked token,
 * gives open connection tasks up to 2000 ms to finish, prints an end message, and registers the
 * exit handler on ApplicationStopped before asking the host to stop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Data;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using Draritix.Web.Core.CentralizedMonitoring;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Packets;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Startup.
/// </summary>
public partial class Startup
{
    /// <summary>
    /// Runs the server until it is stopped.
    /// </summary>
    /// <param name="owner">Current context.</param>
    /// <param name="executionOptions">How to execute?</param>
    /// <param name="serverConfig">Specific configuration.</param>
    /// <param name="lifetime">Overall lifetime parameters.</param>
    /// <returns>Task to run the server.</returns>
    [SuppressMessage("Minor Code Smell", "S6966:Awaitable method should be used", Justification = "Conditional cancelation token.")]
    [SuppressMessage("Minor Code Smell", "S6966:Awaitable method should be used", Justification = "Keep as is.")]
    private async Task RunServerAsync(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, IHostApplicationLifetime lifetime)
    {
        #pragma warning disable S2930
        // The host's stopping token is the root of all cancellation here: a linked source is built
        // from it further down, and the interactive and non-interactive waits only treat
        // cancellation as a normal stop when this token has fired.
        CancellationToken c = lifetime.ApplicationStopping;
        #pragma warning restore S2930

        // Stays 0 unless the outer catch runs, which sets 6; the value is copied into the exit
        // context after the finally block.
        int exitCode = 0;
        // Interactive only when a user session exists and standard input is not redirected, so a
        // run as a service or with piped input counts as background mode. This flag decides both
        // the wait strategy and the wording of the end message.
        bool isInteractive = Environment.UserInteractive && !Console.IsInputRedirected;
        // Declared outside the try so the exit context still receives whatever manager was
        // created, or null if startup failed before the manager existed.
        ConnectionManager? manager = null;
        // Captured by the catch block and handed to the exit context, so the exit handler can see
        // why startup or the run failed.
        Exception? unhandledException = null;

        try
        {
            try
            {
                string? serverHostName = serverConfig.HostName;

                // The three default timeouts are 30 * 60 = 1800 seconds, that is 30 minutes each,
                // and are used only when the matching setting in the server configuration is null.
                const int receiveTimeoutSec = 30 * 60;
                const int sendTimeoutSec = 30 * 60;
                const int connectTimeoutSec = 30 * 60;

                // Default TDS packet size in bytes, used when PacketSize is not configured; it
                // also scales the socket receive buffer.
                const int defaultPacketSize = 4096;

                // Default listen backlog passed to Socket.Listen when SocketQueueSize is not
                // configured.
                const int socketQueueSize = 4096;

                string? serverListenIpAddressText = serverConfig.TdsListenIpAddress;
                int? serverListenIpPort = serverConfig.TdsListenIpPort;

                // Host name, listen address and listen port are each mandatory. Every check throws
                // a ValidationException with its own code and a hint naming the missing option,
                // before any data context, licence or socket work is done.
                if (string.IsNullOrWhiteSpace(serverHostName))
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenpgm011", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_pgm011_msg"),
                        StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_set_cfg_option_par1"), "HostName")
                        );
                }

                if (string.IsNullOrWhiteSpace(serverListenIpAddressText))
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenpgm012", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_pgm012_msg"),
                        StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_set_cfg_option_par1"), "TdsListenIpAddress")
                        );
                }

                if (!serverListenIpPort.HasValue)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenpgm013", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_pgm013_msg"),
                        StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_set_cfg_option_par1"), "TdsListenIpPort")
                        );
                }

                // The trace settings are written into static members of DraritixTdsTrace, so they
                // apply to the whole process and to every connection opened later. Each of the six
                // category names and each of the eleven packet types gets a console flag and a
                // separate trace flag.
                TdsTraceConfig tdsTraceConfig = serverConfig.TdsTrace;

                // A null maximum trace content length falls back to 20000.
                DraritixTdsTrace.MaxTdsTraceContentsLength = tdsTraceConfig.MaxTdsTraceContentsLength ?? 20000;
                DraritixTdsTrace.TdsTraceAsNdJson = tdsTraceConfig.TdsTraceAsNdJson;

                DraritixTdsTrace.CategoryNameConsoleLogSettings["Text"] = tdsTraceConfig.ConsoleText;
                DraritixTdsTrace.CategoryNameConsoleLogSettings["Error"] = tdsTraceConfig.ConsoleError;
                DraritixTdsTrace.CategoryNameConsoleLogSettings["Protocol"] = tdsTraceConfig.ConsoleProtocol;
                DraritixTdsTrace.CategoryNameConsoleLogSettings["RowData"] = tdsTraceConfig.ConsoleRowData;
                DraritixTdsTrace.CategoryNameConsoleLogSettings["RowMetadata"] = tdsTraceConfig.ConsoleRowMetadata;
                DraritixTdsTrace.CategoryNameConsoleLogSettings["Wire"] = tdsTraceConfig.ConsoleWire;

                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.Unknown] = tdsTraceConfig.ConsolePacketTypeUnknown;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.SQLBatch] = tdsTraceConfig.ConsolePacketTypeSqlBatch;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.RPCRequest] = tdsTraceConfig.ConsolePacketTypeRpcRequest;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.TabularResult] = tdsTraceConfig.ConsolePacketTypeTabularResult;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.Attention] = tdsTraceConfig.ConsolePacketTypeAttention;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.BulkLoad] = tdsTraceConfig.ConsolePacketTypeBulkLoad;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.FedAuthToken] = tdsTraceConfig.ConsolePacketTypeFedAuthToken;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.TransactionManager] = tdsTraceConfig.ConsolePacketTypeTransactionManager;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.Login7] = tdsTraceConfig.ConsolePacketTypeLogin7;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.SSPI] = tdsTraceConfig.ConsolePacketTypeSSPI;
                DraritixTdsTrace.PacketTypeConsoleLogSettings[PacketType.PreLogin] = tdsTraceConfig.ConsolePacketTypePreLogin;

                DraritixTdsTrace.CategoryNameTraceLogSettings["Text"] = tdsTraceConfig.TraceText;
                DraritixTdsTrace.CategoryNameTraceLogSettings["Error"] = tdsTraceConfig.TraceError;
                DraritixTdsTrace.CategoryNameTraceLogSettings["Protocol"] = tdsTraceConfig.TraceProtocol;
                DraritixTdsTrace.CategoryNameTraceLogSettings["RowData"] = tdsTraceConfig.TraceRowData;
                DraritixTdsTrace.CategoryNameTraceLogSettings["RowMetadata"] = tdsTraceConfig.TraceRowMetadata;
                DraritixTdsTrace.CategoryNameTraceLogSettings["Wire"] = tdsTraceConfig.TraceWire;

                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.Unknown] = tdsTraceConfig.TracePacketTypeUnknown;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.SQLBatch] = tdsTraceConfig.TracePacketTypeSqlBatch;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.RPCRequest] = tdsTraceConfig.TracePacketTypeRpcRequest;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.TabularResult] = tdsTraceConfig.TracePacketTypeTabularResult;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.Attention] = tdsTraceConfig.TracePacketTypeAttention;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.BulkLoad] = tdsTraceConfig.TracePacketTypeBulkLoad;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.FedAuthToken] = tdsTraceConfig.TracePacketTypeFedAuthToken;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.TransactionManager] = tdsTraceConfig.TracePacketTypeTransactionManager;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.Login7] = tdsTraceConfig.TracePacketTypeLogin7;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.SSPI] = tdsTraceConfig.TracePacketTypeSSPI;
                DraritixTdsTrace.PacketTypeTraceLogSettings[PacketType.PreLogin] = tdsTraceConfig.TracePacketTypePreLogin;

                // Required for initial connection administration.
                DataContext dc = new DataContext(
                    owner, executionOptions,
                    null);

                // Stored in the outer variable so the exit context can use it even if a later
                // startup step throws.
                manager = dc.GetConnectionManager(
                    owner,
                    executionOptions
                    );

                // Publishes the data context on the Startup instance so other members of the
                // partial class can reach it.
                DataContext = dc;

                (string? licenseKey, string? userFullName, string? settingsFilePath) = FileUtility.GetDefaultLicenseKey(owner, executionOptions);

                // A null or empty licence key stops startup with licence code itgenlic888 before
                // any validation call is made.
                if (String.IsNullOrEmpty(licenseKey))
                {
                    throw new DraritixLicenceException(
                        owner, executionOptions,
                        "itgenlic888", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic888_user_message"));
                }

                // When this check fails it can write a message to the console and then exit.
                LicenseUtility.CheckNewLicense(owner, executionOptions, manager, licenseKey, null, forceValidation: false, userFullName);
                // Read after CheckNewLicense so it reflects the key just checked; it may be null,
                // and the later output uses null-conditional access, which leaves empty values in
                // that case.
                LicenseInfo? license = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                DraritixTrace.WriteLine(owner, executionOptions, $"License contract code: {license?.LicenseContractCode}", "itgentvr052", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);

                string copyright = Application.GetCopyright(owner, executionOptions, false);
                string applicationNameWithVersion = Application.GetApplicationNameWithVersion(owner, executionOptions, false);

                // Having a valid licence is not enough: the UniversalSQL Server module must be
                // licensed too. Otherwise the error is logged first and the licence exception is
                // then thrown to the outer catch, which gives exit code 6.
                if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixUniversalSqlServer"))
                {
                    DraritixLicenceException ex = new DraritixLicenceException(
                        owner, executionOptions,
                        "itgenlic890",
                        StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_not_authorized_use_par1"), applicationNameWithVersion)
                        );

                    DraritixTrace.WriteLine(owner, executionOptions, $"Exit application after failed license check.", "itgenpgm019", LoggingLevel.Error, tags: LoggingTags.UniversalSqlServerTags);

                    throw ex;
                }

                // The text "*" means listen on all IPv4 interfaces; any other text must parse as
                // an IP address, and a parse failure ends up in the outer catch as a startup
                // failure.
                IPAddress listenIpAddress = serverListenIpAddressText == "*" ? IPAddress.Any : IPAddress.Parse(serverListenIpAddressText);

                // Each colour changer is disposed at the end of its using block, which scopes the
                // colour to just the lines written inside it.
                using (new DraritixConsoleColorChanger(ConsoleColor.Blue))
                {
                    DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm020");
                    // The colon in the UTC timestamp format is quoted so it stays a literal colon
                    // whatever the culture's time separator is; a start at 14:05:09 on 3 March
                    // 2025 prints as 03-03-2025 14:05:09.
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_application_title_format_utc").FormatSafe(applicationNameWithVersion, DateTime.UtcNow.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss")), "itgenpgm021");
                    DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm022");
                }

                using (new DraritixConsoleColorChanger(ConsoleColor.DarkGray))
                {
                    DraritixConsole.WriteLine(owner, executionOptions, copyright, "itgenpgm023");
                }

                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm024");

                // The settings block lists environment, configuration providers, process id and
                // uid, licence details, OS user, node name, working directory, mode and the listen
                // address. Licensee and licensor lines are left out when their names are null or
                // empty.
                using (new DraritixConsoleColorChanger(ConsoleColor.DarkGray))
                {
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_settings") + Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"), "itgenpgm025");
                    DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm026");

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm116");
                    DraritixConsole.WriteLine(owner,
                        executionOptions,
                        "Environment: {0}".FormatSafe(
                            ConfigurationUtility.GetEnvironmentName(owner, executionOptions)), messageCode: "itgenpgm115");

                    IConfigurationRoot configurationRoot = ConfigurationRoot;

                    // Writes the providers of the configuration root into the settings list so an
                    // operator can see where settings came from.
                    LogConfigurationProviders(owner, executionOptions, configurationRoot, 0);

                    {
                        using Process currentProcess = Process.GetCurrentProcess();

                        if (currentProcess != null)
                        {
                            DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm096");
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_process_id_par1")
                                .FormatSafe(currentProcess.Id), "itgenpgm095");
                        }
                    }

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm148");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_process_uid_par1")
                        .FormatSafe(GlobalState.ProcessUid), "itgenpgm149");

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm098");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_license_contract_code}{res:fenladex_colon_as_separator} " + license?.LicenseContractCode), "itgenpgm097");

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm100");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_license_key_id}{res:fenladex_colon_as_separator} " + license?.Id), "itgenpgm099");

                    string? licensee = license?.Licensee.Name;

                    if (!String.IsNullOrEmpty(licensee))
                    {
                        DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm101");
                        DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_licensee}{res:fenladex_colon_as_separator} " + licensee), "itgenpgm102");
                    }

                    string? licensor = license?.Licensor.Name;

                    if (!String.IsNullOrEmpty(licensor))
                    {
                        DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm103");
                        DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_licensor}{res:fenladex_colon_as_separator} " + licensor), "itgenpgm104");
                    }

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm105");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_os_log_on_code}{res:fenladex_colon_as_separator} " + Environment.UserName), "itgenpgm106");

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm107");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_draretro}{res:fenladex_colon_as_separator} " + Basics.DraretroUtility.GetDraretro(owner, executionOptions)), "itgenpgm108");

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm123");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_node_name}{res:fenladex_colon_as_separator} " + serverConfig.NodeName), "itgenpgm124");

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm109");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_current_directory}{res:fenladex_colon_as_separator} " + Environment.CurrentDirectory), "itgenpgm110");

                    // This first mode switch only prints the mode line. An unsupported mode
                    // already fails here, before the socket is created or bound.
                    switch (serverConfig.Mode)
                    {
                        case ServerModes.Demo:
                            DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm136");
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_draritix_demo_mode}"), "itgenpgm137");

                            break;
                        case ServerModes.Cloud:
                            DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm130");
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_draritix_cloud_mode}"), "itgenpgm028");

                            break;
                        case ServerModes.Local:
                            DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm027");
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_on_premises_mode}"), "itgenpgm029");

                            break;
                        default:
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgenpgm138",
                                errorMessage: $"Unsupported server mode {serverConfig.Mode}."
                            );
                    }

                    // Tells the operator whether the process will wait for Enter or run until the
                    // host stops it, matching the wait branch chosen later.
                    if (isInteractive)
                    {
                        DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm131");
                        DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_interactive_mode}"), "itgenpgm031");
                    }
                    else
                    {
                        DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm030");
                        DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_background_mode}"), "itgenpgm032");
                    }

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm033");
                    // The host name is shown separately from the listen address because the listen
                    // address can be "*" while the host name is always a concrete non-empty value.
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_listen_host_par1}").FormatSafe(serverHostName), "itgenpgm034");

                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm035");
                    DraritixConsole.WriteLine(
                                owner,
                                executionOptions,
                                Translations.GetTranslation(owner, executionOptions, "{res:fenladex_listen_ip_par2}").FormatSafe(serverListenIpAddressText, serverListenIpPort),
                                "itgenpgm036"
                                );
                }

                // Linked to the host's stopping token, so it fires either when the host stops or
                // when this method cancels it during its own shutdown. The background work and
                // both waits observe this token.
                CancellationTokenSource tokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                    c);

                CancellationToken cancellationToken = tokenSource.Token;

                (X509Certificate2? sslCertificate, string fileNamePath) = Utility.GetUssCertificate(owner, executionOptions, serverConfig);

                // Each configured timeout overrides the 1800-second default. For example,
                // ReceiveTimeoutSec = 60 gives 60 seconds here and a socket ReceiveTimeout of 60 *
                // 1000 = 60000 ms.
                int receiveTimeoutSecValue = serverConfig.ReceiveTimeoutSec ?? receiveTimeoutSec;

                TimeSpan receiveTimeout = TimeSpan.FromSeconds(receiveTimeoutSecValue);
                TimeSpan sendTimeout = TimeSpan.FromSeconds(serverConfig.SendTimeoutSec ?? sendTimeoutSec);
                TimeSpan connectTimeout = TimeSpan.FromSeconds(serverConfig.ConnectTimeoutSec ?? connectTimeoutSec);

                // The configured packet size is narrowed to ushort, the type the server instance
                // stores.
                ushort packetSize = (ushort)(serverConfig.PacketSize ?? defaultPacketSize);

                // The port is known to have a value here because a missing port already threw
                // during validation.
                IPEndPoint endpoint = new IPEndPoint(listenIpAddress, serverListenIpPort.Value);
                int socketQueueSizeValue = serverConfig.SocketQueueSize ?? socketQueueSize;

                // The listener is an IPv4 TCP socket. Its send and receive timeouts are set in
                // milliseconds from the TimeSpans above.
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.SendTimeout = (int)(sendTimeout.TotalSeconds * 1000);
                socket.ReceiveTimeout = (int)(receiveTimeout.TotalSeconds * 1000);

                // The receive buffer is sized as a multiple of the packet size, using the
                // MaxRetryCount factor.
                socket.ReceiveBufferSize = packetSize * MaxRetryCount;
                // Bind failures are turned into validation errors that name the address and port.
                // The two filtered catches come before the general one because the general
                // SocketException catch would otherwise take every case and lose the specific
                // hints.
                try
                {
                    socket.Bind(endpoint);
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.AddressNotAvailable)
                {
                    throw new ValidationException(owner, executionOptions,
                        "itgenpgm088", StringifyFormat.FormatSafe(Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm088_msg_par2}"), listenIpAddress, serverListenIpPort.Value),
                        StringifyFormat.FormatSafe(Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm088_hint_par2}"), listenIpAddress, serverListenIpPort.Value),
                        innerException: ex
                    );
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.AddressAlreadyInUse)
                {
                    throw new ValidationException(owner, executionOptions,
                        "itgenpgm111", StringifyFormat.FormatSafe(Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm111_msg_par2}"), listenIpAddress, serverListenIpPort.Value),
                        StringifyFormat.FormatSafe(Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm111_hint_par2}"), listenIpAddress, serverListenIpPort.Value),
                        innerException: ex
                    );
                }
                catch (SocketException ex)
                {
                    throw new ValidationException(owner, executionOptions,
                        "itgenpgm112", StringifyFormat.FormatSafe(Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm112_msg_par2}"), listenIpAddress, serverListenIpPort.Value),
                        innerException: ex
                    );
                }

                // Listening starts here, before any accept loop runs, so clients that connect
                // during the mode setup below wait in the backlog of up to socketQueueSizeValue
                // connections.
                socket.Listen(socketQueueSizeValue);

                // One ServerInstance is shared by all accept loops. Its ExitInfo holds the
                // context, configuration and interactive flag, and the runner tasks, monitoring
                // and logon admission are filled in just before the loops start.
                ServerInstance server = new() { serverHostName = serverHostName, socket = socket, tokenSource = tokenSource, sslCertificate = sslCertificate, packetSize = packetSize, ExitInfo = new() { owner = owner, executionOptions = executionOptions, serverConfig = serverConfig, isInteractive = isInteractive } };
                // Ties the server's own Shutdown to the host's stopping signal, in addition to the
                // linked token that is cancelled at the end of this method.
                lifetime.ApplicationStopping.Register(server.Shutdown);

                // Keyed by Guid, one entry per running connection task. The same dictionary is
                // later handed to the server instance and snapshotted at shutdown.
                ConcurrentDictionary<Guid, Task> runnerTasks = new();

                // The lambda captures the dictionary itself, so every call returns the current
                // number of entries rather than the count at startup.
                StaticContext.GetConnectedClientCount = () => runnerTasks.Count;

                // Stays null in Demo and Local mode; only Cloud mode creates the centralized
                // monitoring client.
                DraritixCentralizedMonitoring? monitoring = null;

                using (new DraritixConsoleColorChanger(ConsoleColor.DarkGray))
                {
                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm037");
                    // This second mode switch does the actual mode setup. Each branch needs its
                    // own configuration section, runs that section's PreflightCheck and throws a
                    // system exception when the section is missing.
                    switch (serverConfig.Mode)
                    {
                        case ServerModes.Demo:
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_demo_mode}"), "itgenpgm062");

                            DemoConfigModel? demo = serverConfig.Demo;

                            if (demo == null)
                            {
                                throw new DraritixSystemException(owner, executionOptions,
                                    "itgentsr096",
                                    errorMessage: "Demo mode is not configured.");
                            }

                            demo.PreflightCheck(owner, executionOptions);

                            // Demo mode writes the demo user name and password to the console so a
                            // user can log on with them.
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm085_msg_par1}").FormatSafe(demo.DemoUserName), "itgenpgm085");
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm086_msg_par1}").FormatSafe(demo.DemoUserPassword), "itgenpgm086");

                            // Demo and Cloud mode clear the static database list; only Local mode
                            // fills it.
                            StaticContext.definedDatabases = null;

                            monitoring = null;

                            break;
                        case ServerModes.Cloud:
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_production_mode}"), "itgenpgm129");

                            DataGuardConfigModel? dataGuard = serverConfig.DataGuard;

                            if (dataGuard == null)
                            {
                                throw new DraritixSystemException(owner, executionOptions,
                                    "itgentsr071",
                                    errorMessage: "Cloud mode is not configured.");
                            }

                            dataGuard.PreflightCheck(owner, executionOptions);

                            DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm127");
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm128_msg_par1}").FormatSafe(dataGuard.ApiServer), "itgenpgm128");

                            StaticContext.definedDatabases = null;

                            MonitoringConfig? monitoringConfig = serverConfig.Monitoring;

                            // Cloud mode cannot run without a Monitoring section; a missing
                            // section stops startup with code itgentsr188.
                            if (monitoringConfig == null)
                            {
                                throw new DraritixSystemException(owner, executionOptions,
                                    "itgentsr188",
                                    errorMessage: "Monitoring is not configured but required for use with Draritix Cloud.");
                            }

                            monitoringConfig.PreflightCheck(owner, executionOptions);

                            // Monitoring options are copied from the Monitoring section, plus the
                            // node name from the server configuration. Forwarded IP addresses are
                            // always allowed.
                            DraritixCentralizedMonitoringOptions milo = new DraritixCentralizedMonitoringOptions()
                            {
                                CentralizedMonitoringWebSocketUri = monitoringConfig.CentralizedMonitoringWebSocketUri,
                                NodeName = serverConfig.NodeName,
                                AllowForwardedIpAddress = true,
                                SessionRegistrationEnabled = monitoringConfig.SessionRegistrationEnabled,
                                CentralizedMonitoringSendTimeoutMs = monitoringConfig.CentralizedMonitoringSendTimeoutMs,
                                CentralizedMonitoringMaximumUpdatesPerMessage = monitoringConfig.CentralizedMonitoringMaximumUpdatesPerMessage
                            };

                            // The monitoring client gets the host's stopping token directly rather
                            // than the linked token.
                            monitoring = new DraritixCentralizedMonitoring(milo, lifetime.ApplicationStopping);

                            break;

                        case ServerModes.Local:
                            LocalConfigModel? local = serverConfig.Local;

                            if (local == null)
                            {
                                throw new DraritixSystemException(owner, executionOptions,
                                                              "itgentsr097",
                                                              errorMessage: "Local mode is not configured in the application configuration.");
                            }

                            local.PreflightCheck(owner, executionOptions);

                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_production_mode}"), "itgenpgm038");

                            DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm089");
                            // A null user list is shown as 0 users.
                            DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm087_msg_par1}").FormatSafe(local.TdsUsers.List?.Count ?? 0), "itgenpgm087");

                            // The found settings files are listed by folder with a count per
                            // folder, or a notice is printed when no folder was found. The same
                            // result is then passed to the connection manager, which reads the
                            // database definitions from it.
                            SettingsFilesConfiguration settingsFilesConfiguration = SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions);

                            // The pattern matches only a null Folders value, so this branch runs
                            // when Folders is null or empty.
                            if (settingsFilesConfiguration.Folders is not { } or null || !settingsFilesConfiguration.Folders.Any())
                            {
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm199");
                                DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm084_msg}"), "itgenpgm084");
                            }
                            else
                            {
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm200");
                                DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm083_msg}"), "itgenpgm083");
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm201");

                                foreach (KeyValuePair<string, List<SettingsFile>> folderSettings in settingsFilesConfiguration.Folders)
                                {
                                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm198");
                                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm082_msg_par2}").FormatSafe(folderSettings.Key, folderSettings.Value.Count), "itgenpgm082");
                                }
                            }

                            manager
                                .ReadSettingsFromFiles(
                                    owner, executionOptions,
                                    settingsFilesConfiguration,
                                    false, false, true, false
                                    );

                            List<string>? databaseFullNamesToMakeAvailable = local.AvailableDatabaseFullNames;

                            // Local mode requires a non-empty list of database full names; a null
                            // or empty AvailableDatabases list stops startup with code
                            // itgenpgm044.
                            if (databaseFullNamesToMakeAvailable is not { } or null || !databaseFullNamesToMakeAvailable.Any())
                            {
                                throw new ValidationException(owner, executionOptions,
                                                              "itgenpgm044",
                                                              Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite085_msg}"),
                                                              Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite085_hint_par1}").FormatSafe("AvailableDatabases"));
                            }

                            // Flattens the databases of all groups and keeps those whose FullName
                            // appears in the configured list. Only databases found in the settings
                            // files can appear here.
                            List<SerializableDatabase> availableSerializableDatabases = manager
                                                                                         .DefinedDatabases
                                                                                         .DatabaseGroups
                                                                                         .SelectMany(c => c.Databases)
                                                                                         .Where(c => databaseFullNamesToMakeAvailable.Contains(c.FullName))
                                                                                         .ToList();
                            // Orders by SortingOrder ascending. List.Sort is not stable, so
                            // databases with equal SortingOrder may end up in any order among
                            // themselves.
                            availableSerializableDatabases.Sort((c, d) => Comparer<int>.Default.Compare(c.SortingOrder, d.SortingOrder));

                            // Null or empty full names are dropped, so they can never count as
                            // found.
                            HashSet<string> availablePublicDatabasesFullNamesSet = availableSerializableDatabases.Select(c => c.FullName).WhereNotNullOrEmpty().ToHashSet();

                            // Configured names without a matching database only produce a warning
                            // list and do not stop startup. With configured names A.x and B.y and
                            // only A.x found, B.y is printed as unavailable.
                            List<string> unavailableSerializableDatabases = databaseFullNamesToMakeAvailable.Where(c => !availablePublicDatabasesFullNamesSet.Contains(c)).ToList();

                            if (unavailableSerializableDatabases.Any())
                            {
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm045");
                                DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite086_msg}"), "itgenpgm046");
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm047");

                                foreach (string databaseFullName in unavailableSerializableDatabases)
                                {
                                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm048");
                                    DraritixConsole.WriteLine(owner, executionOptions, databaseFullName, "itgenpgm049");
                                }
                            }

                            // Duplicates are checked on the short Name, not on FullName. Two
                            // databases such as Sales in group G1 and Sales in group G2 are both
                            // available, but their shared name stops startup with code
                            // itgenpgm050.
                            List<string> duplicateDatabaseNames = availableSerializableDatabases
                                                                  .GroupBy(c => c.Name)
                                                                  .Where(c => c.Count() > 1)
                                                                  .Select(c => c.Key)
                                                                  .ToList();

                            if (duplicateDatabaseNames.Any())
                            {
                                string databaseNames = StringifyFormat.JoinNull(", ", duplicateDatabaseNames);

                                throw new ValidationException(owner, executionOptions,
                                                              "itgenpgm050",
                                                              Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite046_msg_par1}").FormatSafe(databaseNames));
                            }

                            // Published before the empty check; if the list is empty, startup
                            // still throws a few steps further on.
                            StaticContext.definedDatabases = availableSerializableDatabases;

                            // The empty case prints a notice first, and the settings files are
                            // listed before the validation error is thrown. The operator can then
                            // see which files were searched.
                            if (!availableSerializableDatabases.Any())
                            {
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm051");
                                DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm080_msg}"), "itgenpgm080");
                            }
                            else
                            {
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm051");
                                DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite083_msg_par1}").FormatSafe(availableSerializableDatabases.Count), "itgenpgm052");
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm056");

                                foreach (SerializableDatabase m in availableSerializableDatabases)
                                {
                                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm054");
                                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite069_msg_par2}").FormatSafe(m.Name, m.SourceFileNamePath), "itgenpgm055");
                                }
                            }

                            DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm053");

                            // SettingsFilesCount decides between a "none found" notice and the
                            // list of every settings file path.
                            if (settingsFilesConfiguration.SettingsFilesCount == 0)
                            {
                                DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm081_msg}"), "itgenpgm081");
                            }
                            else
                            {
                                DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite067_msg_par1}").FormatSafe(settingsFilesConfiguration.SettingsFilesCount), "itgenpgm057");
                                DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm058");

                                foreach (SettingsFile settingsFile in settingsFilesConfiguration.SettingsFiles)
                                {
                                    DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm059");
                                    DraritixConsole.WriteLine(owner, executionOptions, settingsFile.FileNamePath, "itgenpgm060");
                                }
                            }

                            // An empty set of available databases is fatal in Local mode, after
                            // all diagnostic output has been written.
                            if (!availableSerializableDatabases.Any())
                            {
                                throw new ValidationException(owner, executionOptions,
                                                              "itgenpgm061",
                                                              Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ite045_msg}"));
                            }

                            monitoring = null;

                            break;
                        default:
                            throw new DraritixSystemException(owner, executionOptions,
                                "itgenpgm135",
                                errorMessage: $"Unsupported server mode {serverConfig.Mode}.");
                    }
                }

                // Fresh connection statistics are created after the mode setup and before any
                // connection can be accepted.
                StaticContext.statistics = new ServerConnectionStatisticsList(owner, executionOptions);

                #region Monitoring

                // The optional monitor listener defaults to port 5933 on all interfaces. Its user
                // list defaults to an empty Users object, which still goes through CheckUsers.
                if (serverConfig.IsMonitorActive)
                {
                    int monitorIpPort = serverConfig.MonitorListenIpPort ?? 5933;
                    string monitorIpAddress = serverConfig.MonitorListenIpAddress ?? "*";
                    IPAddress monitorIp = monitorIpAddress == "*" ? IPAddress.Any : IPAddress.Parse(monitorIpAddress);
                    IPEndPoint monitorEndPoint = new IPEndPoint(monitorIp, monitorIpPort);

                    Models.Configuration.Users users = serverConfig.MonitorUsers ?? new Models.Configuration.Users();
                    users.CheckUsers(owner, executionOptions, "MonitorUsers");

                    DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm094");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm093_msg_par2}").FormatSafe(monitorIpAddress, monitorIpPort, users.List?.Count), "itgenpgm093");

                    // Started on the thread pool and not awaited; the task is discarded, so this
                    // method neither waits for it nor sees its exceptions.
                    _ = Task.Run(new MonitorStarter { monitorEndPoint = monitorEndPoint, Listener = server }.StartMonitorAsync);
                }
                else
                {
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_pgm092_msg}"), "itgenpgm092");
                }

                #endregion Monitoring

                #region Background server

                // Started without awaiting; it receives the linked token and so sees the
                // cancellation issued at shutdown.
                RunBackgroundAsync(owner, executionOptions, cancellationToken);

                // Logon limits are optional; without a LogOnLimits section no admission object
                // exists and the static reference is null.
                TdsLogOnAdmission? logOnAdmission = serverConfig.LogOnLimits == null ? null : new TdsLogOnAdmission(serverConfig.LogOnLimits);

                StaticContext.logOnAdmission = logOnAdmission;

                // The number of accept loops follows the processor count, kept between 2 and 8.
                // One processor gives 2 loops, 4 give 4 and 16 give 8.
                int start = Math.Clamp(Environment.ProcessorCount, 2, 8);
                (server.runnerTasks, server.monitoring, server.logOnAdmission) = (runnerTasks, monitoring, logOnAdmission);
                // Starts one accept loop per index and combines them into one task. Only the
                // non-interactive branch waits on it.
                Task logOnFiller = Task.WhenAll(Enumerable.Range(0, start).Select(server.StartAcceptLoop));

                // Interactive mode waits for Enter on the console; background mode waits on the
                // accept loops. Both waits end early when the linked token is cancelled.
                if (isInteractive)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Wait in interactive mode.", "itgenpgm189", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);

                    DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm063");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_enter_to_end_dot}"), "itgenpgm064");

                    // Read on a thread-pool thread so that a shutdown request can end the wait.
                    Task<string?> consoleRead = Task.Run(() => Console.ReadLine());

                    try
                    {
                        string? consoleInput = await consoleRead.WaitAsync(cancellationToken).ConfigureAwait(false);

                        // ReadLine returns null at end of input, which would otherwise end the
                        // server at once. Instead the method waits without limit until the linked
                        // token is cancelled.
                        if (consoleInput is null)
                        {
                            // End of standard input without a line: wait for a shutdown request instead.
                            DraritixTrace.WriteLine(owner, executionOptions,
                                "Standard input ended without a line: waiting for a shutdown request rather than for Enter.",
                                "itgenpgm194", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);

                            await Task.Delay(Timeout.InfiniteTimeSpan, cancellationToken).ConfigureAwait(false);
                        }
                    }
                    catch (OperationCanceledException) when (lifetime.ApplicationStopping.IsCancellationRequested)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Draritix UniversalSQL Server is stopping in interactive mode: application shutdown was requested rather than Enter pressed.", "itgenpgm193", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Wait in non-interactive mode.", "itgenpgm191", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);

                    DraritixConsole.WriteLine(owner, executionOptions, string.Empty, "itgenpgm065");
                    DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_continue_indef_dot}"), "itgenpgm066");

                    try
                    {
                        // Returns when every accept loop has ended or on cancellation. A faulted
                        // loop rethrows here and is reported through the outer catch.
                        await logOnFiller.WaitAsync(cancellationToken).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException) when (lifetime.ApplicationStopping.IsCancellationRequested)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Draritix UniversalSQL Server is stopping: application shutdown was requested.", "itgenpgm171", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);
                    }
                }

                #pragma warning disable S2930
                // The static stop flag is raised before the token is cancelled, so code reacting
                // to the cancellation already finds the server marked as stopped.
                StaticContext.isStopped = true;
                #pragma warning restore S2930
                tokenSource.Cancel();

                // A snapshot of the connection tasks at this moment; connections registered after
                // this line are not waited for.
                Task[] tasks = runnerTasks.Values.ToArray();
                // Open connections get a fixed 2000 ms in total, not per connection.
                int maximumRuntimeMs = 2000;

                if (tasks.Length > 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Give {tasks.Length:N0} server instances up to {maximumRuntimeMs:N0} ms to end before stopping the service.", "itgenpgm014", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);

                    bool stoppedInTime = true;

                    try
                    {
                        // WaitAsync with a TimeSpan throws TimeoutException when the limit passes,
                        // which marks the shutdown as late. It does not stop the remaining tasks.
                        await Task.WhenAll(tasks).WaitAsync(TimeSpan.FromMilliseconds(maximumRuntimeMs)).ConfigureAwait(false);
                    }
                    catch (TimeoutException)
                    {
                        stoppedInTime = false;
                    }
                    catch (Exception e)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"A server instance ended with an exception while the service was stopping: {e.GetAllMessages(owner, executionOptions)}", "itgenpgm192", LoggingLevel.Warning, tags: LoggingTags.UniversalSqlServerTags);
                    }

                    if (stoppedInTime)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"All Draritix UniversalSQL Server server instances stopped within {maximumRuntimeMs:N0} ms.", "itgenpgm015", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"NOT ALL Draritix UniversalSQL Server SERVICE INSTANCES STOPPED WITHIN {maximumRuntimeMs:N0} ms.", "itgenpgm016", LoggingLevel.Warning, tags: LoggingTags.UniversalSqlServerTags);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No Draritix UniversalSQL Server server instances to stop.", "itgenpgm017", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);
                }

                #endregion Background server

                // Reached only when startup, the wait and the shutdown wait all completed without
                // an exception escaping.
                exitCode = 0;
            }
            catch (Exception ex)
            {
                // Every failure, from configuration checks through binding to the wait itself,
                // ends here. It is printed once and recorded for the exit handler.
                unhandledException = ex;

                DraritixConsole.WriteLine(owner, executionOptions, Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_terminated_exception_dot"), "itgenpgm067");

                string exceptionMessage;
                string exceptionDebugText;

                // Validation errors are printed with their own message builder, which carries the
                // hint text. All other exceptions print their full chain of messages.
                if (ex is ValidationException validationException)
                {
                    exceptionMessage = validationException.GetExceptionMessage(true, true, true, true);
                    exceptionDebugText = "itgenpgm125";
                }
                else
                {
                    exceptionMessage = ex.GetAllMessages(owner, executionOptions);
                    exceptionDebugText = "itgenpgm068";
                }

                DraritixConsole.WriteLine(owner, executionOptions, exceptionMessage, exceptionDebugText);

                // A single failure code is used for every exception type.
                exitCode = 6;
            }
        }
        finally
        {
            string endMessage;
            string endDebugText;

            // The end message runs in the finally block, so it is printed on success and on
            // failure. The success wording differs between interactive and background mode.
            if (exitCode == 0)
            {
                if (isInteractive)
                {
                    endMessage = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ended_success_enter_dot");
                    endDebugText = "itgenpgm126";
                }
                else
                {
                    endMessage = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ended_success_dot");
                    endDebugText = "itgenpgm069";
                }
            }
            else
            {
                endMessage = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ended_failure_dot");
                endDebugText = "itgenpgm070";
            }

            DraritixConsole.WriteLine(owner, executionOptions, endMessage, endDebugText);
        }

        // Registered after the finally block with the values as they are now. exitCode is an int,
        // so its current value is stored in the exit context. The exit callback runs once the host
        // reports that it has stopped.
        lifetime.ApplicationStopped.Register(new ExitContext { owner = owner, executionOptions = executionOptions, serverConfig = serverConfig, exitCode = exitCode, unhandledException = unhandledException, isInteractive = isInteractive, manager = manager }.Exit);
        // Asks the host to stop in every case that reaches this line, whether the wait ended by
        // Enter, by end of input, by the accept loops ending or after a handled startup failure.
        lifetime.StopApplication();
    }
}
