using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Admin;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.Web.Core;
using Draritix.Web.Core.AccessControl;
using Draritix.Web.Core.Configuration;
using Draritix.Web.Core.AttackPrevention;
using Draritix.Web.Core.CentralizedMonitoring;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.RequestFiltering;
using Draritix.Web.Core.SpamHaus;
using Draritix.Web.Core.TestEndpoint;

using Microsoft.Extensions.Configuration;

using ClientCertificateMode = Draritix.UniversalSQL.Server.Models.Configuration.ClientCertificateMode;
using SpamHausConfig = Draritix.Web.Core.SpamHaus.SpamHausConfig;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
///     Configuration of the server.
/// </summary>
[JsonDocumentation(
    "Configuration of Draritix UniversalSQL Server: the TDS listener and its certificate, the mode the server " +
    "runs in (Draritix Cloud, local or demo), caching, tracing, the interactive monitor and the web pages.",
    AvailableSince = "25.0",
    Title = "Draritix UniversalSQL Server Settings")]
public class ServerConfig
{
    /// <summary>
    ///     Defaults standing in for the per-language settings when none are configured: all display
    ///     languages of the product, in the order in which they are defined.
    /// </summary>
    private static readonly List<string> defaultDisplayLanguages = new(KnownLanguages.DisplayLanguages.Keys);

    /// <summary>
    /// Identifier of this configuration, for the operator's own reference.
    /// </summary>
    [JsonDocumentation(
        "Identifier of this configuration, for the operator's own reference.",
        AvailableSince = "25.0")]
    [JsonPropertyName("Id")]
    [ConfigurationKeyName("Id")]
    public string Id { get; set; }

    /// <summary>
    /// Description of this configuration, for the operator's own reference.
    /// </summary>
    [JsonDocumentation(
        "Description of this configuration, for the operator's own reference.",
        AvailableSince = "25.0")]
    [JsonPropertyName("Description")]
    [ConfigurationKeyName("Description")]
    public string Description { get; set; }

    /// <summary>
    /// The name of the node of this instance, shown in the monitor and in the centralised monitoring.
    /// </summary>
    [JsonDocumentation(
        "Name of this node, which identifies this server instance in the request statistics, the central " +
        "logging, the centralised monitoring, the heartbeat and test endpoints and the requests to the " +
        "Draritix Data Guard. Required: the server does not start without it.",
        AvailableSince = "25.0")]
    [JsonPropertyName("NodeName")]
    [ConfigurationKeyName("NodeName")]
    public string NodeName { get; set; }

    /// <summary>
    /// The host name of this server, stated to clients and shown in the monitor.
    /// </summary>
    [JsonDocumentation(
        "Host name of this server, which it states as server name in its messages to clients and in the " +
        "names of the objects in its catalogue, and which the interactive monitor shows. Required: the TDS " +
        "listener does not start without it.",
        AvailableSince = "25.0")]
    [JsonPropertyName("HostName")]
    [ConfigurationKeyName("HostName")]
    public string HostName { get; set; }

    /// <summary>
    /// Two-letter ISO 639-1 display language codes supported by the server: the languages the
    /// web pages can be shown in besides the default language, which a TDS client can select
    /// at log on (error messages in a UniversalSQL session) when its license also states the
    /// language, and the languages it is reported to support. Absent, all display languages
    /// of the product; English is always supported.
    /// </summary>
    [JsonDocumentation(
        "Two-letter ISO 639-1 codes of the languages offered on the web pages and to TDS " +
        "clients; a TDS client is offered only the languages the licence also allows, and " +
        "English in any case. When absent, all display languages of the product are supported.",
        AvailableSince = "26.0")]
    [JsonPropertyName("SupportedLanguageCodes")]
    [ConfigurationKeyName("SupportedLanguageCodes")]
    public List<string> SupportedLanguageCodes { get; set; }

    /// <summary>
    /// Supported two-letter ISO 639-1 display language codes, all display languages of the
    /// product when none are configured.
    /// </summary>
    public List<string> SupportedLanguageCodesDefaulted =>
        SupportedLanguageCodes ?? defaultDisplayLanguages;

    /// <summary>
    /// IP address on which to listen.
    /// </summary>
    [JsonDocumentation(
        "IPv4 address on which the TDS listener accepts connections, or `*` for all IPv4 addresses. " +
        "Required.",
        AvailableSince = "25.0")]
    [JsonPropertyName("TdsListenIpAddress")]
    [ConfigurationKeyName("TdsListenIpAddress")]
    public string TdsListenIpAddress { get; set; }

    /// <summary>
    /// IP port on which to listen.
    /// </summary>
    [JsonDocumentation(
        "TCP port on which the TDS listener accepts connections, such as 1433, the default port of " +
        "Microsoft SQL Server. Required.",
        AvailableSince = "25.0")]
    [JsonPropertyName("TdsListenIpPort")]
    [ConfigurationKeyName("TdsListenIpPort")]
    public int? TdsListenIpPort { get; set; }

    /// <summary>
    /// IP port on which to listen.
    /// </summary>
    [JsonDocumentation(
        "TCP port on which the interactive monitor accepts connections.",
        AvailableSince = "25.0",
        Default = 5933)]
    [JsonPropertyName("MonitorListenIpPort")]
    [ConfigurationKeyName("MonitorListenIpPort")]
    public int? MonitorListenIpPort { get; set; }

    /// <summary>
    /// IP address on which to listen.
    /// </summary>
    [JsonDocumentation(
        "IPv4 address on which the interactive monitor accepts connections, or `*` for all IPv4 addresses.",
        AvailableSince = "25.0",
        Default = "*")]
    [JsonPropertyName("MonitorListenIpAddress")]
    [ConfigurationKeyName("MonitorListenIpAddress")]
    public string MonitorListenIpAddress { get; set; }

    /// <summary>
    /// File name and path location of a certificate file.
    /// </summary>
    [JsonDocumentation(
        "File name and path of the PKCS #12 (.pfx) file with the certificate and private key with which " +
        "the TDS listener encrypts its connections. Required.",
        AvailableSince = "25.0")]
    [JsonPropertyName("SslCertificateFileNamePath")]
    [ConfigurationKeyName("SslCertificateFileNamePath")]
    public string SslCertificateFileNamePath { get; set; }

    /// <summary>
    /// File name and path location for writing the public part of the certificate in PEM notation.
    /// </summary>
    [JsonDocumentation(
        "File name and path to which the public part of the certificate is written in PEM notation at " +
        "start-up, with the intermediate and root certificates of its chain as separate files in the same " +
        "folder. Nothing is written when absent.",
        AvailableSince = "26.0")]
    [JsonPropertyName("SslCertificateDumpPemFileNamePath")]
    [ConfigurationKeyName("SslCertificateDumpPemFileNamePath")]
    public string SslCertificateDumpPemFileNamePath { get; set; }

    /// <summary>
    /// Public part of the certificate in PEM notation.
    /// </summary>
    [JsonDocumentation(
        "Public part of the certificate in PEM notation, as published on the web page `database.pem` and " +
        "written to the dump file. When absent, it is derived from the certificate file.",
        AvailableSince = "26.0")]
    [JsonPropertyName("SslCertificateDumpPemFileContents")]
    [ConfigurationKeyName("SslCertificateDumpPemFileContents")]
    public string SslCertificateDumpPemFileContents { get; set; }

    /// <summary>
    /// Password of the PKCS #12 certificate file.
    /// </summary>
    [JsonDocumentation(
        "Password of the certificate file. Required.",
        AvailableSince = "25.0",
        Format = "password")]
    [JsonPropertyName("SslCertificatePassword")]
    [ConfigurationKeyName("SslCertificatePassword")]
    public string SslCertificatePassword { get; set; }

    /// <summary>
    /// Whether the TDS listener requests and accepts a certificate from a connecting client.
    /// </summary>
    [JsonDocumentation(
        "What the TDS listener does with a certificate of a connecting client: `None` does not ask for one, " +
        "`AcceptAny` asks and accepts whatever is presented, `Optional` asks and refuses an invalid " +
        "certificate but admits a client presenting none, and `Required` admits only a client presenting a " +
        "valid certificate.",
        AvailableSince = "27.0",
        Default = ClientCertificateMode.None)]
    [JsonPropertyName("ClientCertificateMode")]
    [ConfigurationKeyName("ClientCertificateMode")]
    public ClientCertificateMode ClientCertificateMode { get; set; }

    /// <summary>
    /// Whether the TDS listener speaks TDS 8.0, in which the TLS handshake precedes the protocol.
    /// </summary>
    [JsonDocumentation(
        "Whether the TDS listener speaks TDS 8.0, in which the TLS handshake precedes the protocol " +
        "(strict encryption). Such a listener serves only clients which encrypt strictly and trust the " +
        "certificate of the server; a TDS 7 client cannot connect to it, so it needs a port of its own.",
        AvailableSince = "27.0")]
    [JsonPropertyName("TdsUseTds8Mode")]
    [ConfigurationKeyName("TdsUseTds8Mode")]
    public bool TdsUseTds8Mode { get; set; }

    /// <summary>
    /// Connect timeout in seconds.
    /// </summary>
    [JsonDocumentation(
        "Timeout in seconds for establishing a connection over the TDS protocol.",
        AvailableSince = "25.0",
        Default = 1800)]
    [JsonPropertyName("ConnectTimeoutSec")]
    [ConfigurationKeyName("ConnectTimeoutSec")]
    public int? ConnectTimeoutSec { get; set; }

    /// <summary>
    /// Receive timeout in seconds.
    /// </summary>
    [JsonDocumentation(
        "Timeout in seconds for receiving data on the socket of the TDS listener.",
        AvailableSince = "25.0",
        Default = 1800)]
    [JsonPropertyName("ReceiveTimeoutSec")]
    [ConfigurationKeyName("ReceiveTimeoutSec")]
    public int? ReceiveTimeoutSec { get; set; }

    /// <summary>
    /// Send timeout in seconds.
    /// </summary>
    [JsonDocumentation(
        "Timeout in seconds for sending data on the socket of the TDS listener.",
        AvailableSince = "25.0",
        Default = 1800)]
    [JsonPropertyName("SendTimeoutSec")]
    [ConfigurationKeyName("SendTimeoutSec")]
    public int? SendTimeoutSec { get; set; }

    /// <summary>
    /// Size of a Tabular Data Stream packet in bytes.
    /// </summary>
    [JsonDocumentation(
        "Size in bytes of a TDS packet at the start of a connection, until the client states a packet " +
        "size of its own when logging on; the receive buffer of the listener is ten times this size. At " +
        "most 65535.",
        AvailableSince = "25.0",
        Default = 4096)]
    [JsonPropertyName("PacketSize")]
    [ConfigurationKeyName("PacketSize")]
    public int? PacketSize { get; set; }

    /// <summary>
    /// Number of clients which can wait to connected or listen, awaiting being connected.
    /// </summary>
    [JsonDocumentation(
        "Maximum number of incoming connections which wait in the queue of the TDS listener to be accepted; " +
        "the operating system caps it at its own maximum, on Linux net.core.somaxconn. Until 27.0 the default " +
        "was 100, which a flood of connections filled, after which the connection attempts of every client " +
        "were dropped.",
        AvailableSince = "25.0",
        Default = 4096)]
    [JsonPropertyName("SocketQueueSize")]
    [ConfigurationKeyName("SocketQueueSize")]
    public int? SocketQueueSize { get; set; }

    /// <summary>
    /// The anti-forgery protection should use a fixed identifier so that visitors still have a valid form as issued before a restart/update.
    /// </summary>
    [JsonDocumentation(
        "Whether the anti-forgery protection of the web pages uses a fixed cookie name, so that a " +
        "restart of the server does not reject a form a visitor still has open. Required: the server " +
        "does not start without it.",
        AvailableSince = "26.0")]
    [JsonPropertyName("CustomAntiForgery")]
    [ConfigurationKeyName("CustomAntiForgery")]
    public bool? CustomAntiForgery { get; set; }

    /// <summary>
    /// Location where to store the HTTP responses.
    /// </summary>
    [JsonDocumentation(
        "Existing folder holding the disk cache of HTTP answers per user, in a subfolder per user. " +
        "Required: the server does not start when it is absent or does not exist.",
        AvailableSince = "25.0")]
    [JsonPropertyName("UserHttpDiskCacheRootDirectory")]
    [ConfigurationKeyName("UserHttpDiskCacheRootDirectory")]
    public string UserHttpDiskCacheRootDirectory { get; set; }

    /// <summary>
    /// Location where to store the HTTP responses.
    /// </summary>
    [JsonDocumentation(
        "Existing folder holding the disk cache of HTTP answers with publicly available data, shared " +
        "between users. Required: the server does not start when it is absent or does not exist.",
        AvailableSince = "25.0")]
    [JsonPropertyName("PublicHttpDiskCacheRootDirectory")]
    [ConfigurationKeyName("PublicHttpDiskCacheRootDirectory")]
    public string PublicHttpDiskCacheRootDirectory { get; set; }

    /// <summary>
    /// Location of the data cache for incrementally loaded data.
    /// </summary>
    [JsonDocumentation(
        "Existing folder holding the cache of incrementally loaded data, in a subfolder per user. " +
        "Required: the server does not start when it is absent or does not exist.",
        AvailableSince = "25.0")]
    [JsonPropertyName("IncDataCacheRootDirectory")]
    [ConfigurationKeyName("IncDataCacheRootDirectory")]
    public string IncDataCacheRootDirectory { get; set; }

    /// <summary>
    /// Location of the permanent data cache.
    /// </summary>
    [JsonDocumentation(
        "Existing folder holding the permanent data cache, in a subfolder per user. Required: the " +
        "server does not start when it is absent or does not exist.",
        AvailableSince = "25.0")]
    [JsonPropertyName("PermanentDataCacheRootDirectory")]
    [ConfigurationKeyName("PermanentDataCacheRootDirectory")]
    public string PermanentDataCacheRootDirectory { get; set; }

    /// <summary>
    /// Maximum age of data in the disk cache for it to be used for a connection.
    /// </summary>
    [JsonDocumentation(
        "Maximum age in seconds of data in the disk cache for it to be used for a TDS connection; when " +
        "absent, the default of the Draritix SQL engine applies.",
        AvailableSince = "25.0")]
    [JsonPropertyName("RetrieveFromDiskCacheMaxAgeSec")]
    [ConfigurationKeyName("RetrieveFromDiskCacheMaxAgeSec")]
    public int? RetrieveFromDiskCacheMaxAgeSec { get; set; }

    /// <summary>
    /// Maximum age of HTTP answers in the memory cache for it to be used for a connection.
    /// </summary>
    [JsonDocumentation(
        "Maximum age in seconds of an HTTP answer in the memory cache for it to be used for a TDS " +
        "connection; when absent, the default of the Draritix SQL engine applies.",
        AvailableSince = "25.0")]
    [JsonPropertyName("RetrieveFromHttpMemoryCacheMaxAgeSec")]
    [ConfigurationKeyName("RetrieveFromHttpMemoryCacheMaxAgeSec")]
    public int? RetrieveFromHttpMemoryCacheMaxAgeSec { get; set; }

    /// <summary>
    /// Maximum age to put on the ages in the disk cache.
    /// </summary>
    [JsonDocumentation(
        "Maximum age in seconds with which an answer is stored in the disk cache for a TDS connection; " +
        "when absent, the default of the Draritix SQL engine applies.",
        AvailableSince = "25.0")]
    [JsonPropertyName("StoreAnswerInDiskCacheMaxAgeSec")]
    [ConfigurationKeyName("StoreAnswerInDiskCacheMaxAgeSec")]
    public int? StoreAnswerInDiskCacheMaxAgeSec { get; set; }

    /// <summary>
    /// Whether the cache is taken into account.
    /// </summary>
    [JsonDocumentation(
        "Whether a TDS connection may use data from the disk cache instead of retrieving it again " +
        "from the data container.",
        AvailableSince = "25.0")]
    [JsonPropertyName("RetrieveFromDiskCache")]
    [ConfigurationKeyName("RetrieveFromDiskCache")]
    public bool RetrieveFromDiskCache { get; set; }

    /// <summary>
    /// Whether the cache is taken into account.
    /// </summary>
    [JsonDocumentation(
        "Whether a TDS connection may use HTTP answers from the memory cache instead of retrieving " +
        "them again from the data container.",
        AvailableSince = "25.0")]
    [JsonPropertyName("RetrieveFromHttpMemoryCache")]
    [ConfigurationKeyName("RetrieveFromHttpMemoryCache")]
    public bool RetrieveFromHttpMemoryCache { get; set; }

    /// <summary>
    /// Whether the cache is taken into account.
    /// </summary>
    [JsonDocumentation(
        "Whether a TDS connection stores the data it retrieves in the disk cache.",
        AvailableSince = "25.0")]
    [JsonPropertyName("StoreInDiskCache")]
    [ConfigurationKeyName("StoreInDiskCache")]
    public bool StoreInDiskCache { get; set; }

    /// <summary>
    /// Whether the cache is taken into account.
    /// </summary>
    [JsonDocumentation(
        "Whether a TDS connection stores the HTTP answers it retrieves in the memory cache.",
        AvailableSince = "25.0")]
    [JsonPropertyName("StoreInHttpMemoryCache")]
    [ConfigurationKeyName("StoreInHttpMemoryCache")]
    public bool StoreInHttpMemoryCache { get; set; }

    /// <summary>
    /// Replacement rules to rewrite statements because they otherwise cannot be processed with SQL.
    /// </summary>
    [JsonDocumentation(
        "Rules which rewrite a SQL statement received from a client with regular expressions into one " +
        "Draritix UniversalSQL accepts, before it is executed; the enabled rules are applied in the " +
        "order of their sorting order. No rewriting when absent.",
        AvailableSince = "25.0")]
    [JsonPropertyName("QueryRewriteRules")]
    [ConfigurationKeyName("QueryRewriteRules")]
    public QueryRewriteRules QueryRewriteRules { get; set; }

    /// <summary>
    /// Specify accounts allowed to access the server. For monitor use only.
    /// </summary>
    [JsonDocumentation(
        "Accounts which may log on to the interactive monitor. Required when the monitor is active.",
        AvailableSince = "25.0")]
    [JsonPropertyName("MonitorUsers")]
    [ConfigurationKeyName("MonitorUsers")]
    public Users MonitorUsers { get; set; }

    /// <summary>
    /// Whether to start the monitor.
    /// </summary>
    [JsonDocumentation(
        "Whether the interactive monitor is started: a text console over TCP, protected by log on code " +
        "and password, which shows the connections of this server and their statistics.",
        AvailableSince = "25.0")]
    [JsonPropertyName("IsMonitorActive")]
    [ConfigurationKeyName("IsMonitorActive")]
    public bool IsMonitorActive { get; set; }

    /// <summary>
    /// The variable part of the active configuration in Draritix Cloud.
    /// </summary>
    [JsonDocumentation(
        "In Draritix Cloud mode, the suffix with which the server name a client connects to must " +
        "end; the part before it is taken as the database. A server name without the suffix is " +
        "refused. When absent, the server name is used as it is; ignored outside Draritix Cloud mode.",
        AvailableSince = "25.0",
        Example = ".database.example.com")]
    [JsonPropertyName("HostNameToDatabasePostfix")]
    [ConfigurationKeyName("HostNameToDatabasePostfix")]
    public string HostNameToDatabasePostfix { get; set; }

    /// <summary>
    /// The folder in which scripting may make changes.
    /// </summary>
    [JsonDocumentation(
        "Folder to which the file access of scripts executed by the server is confined, and in which they " +
        "start; a path outside it is refused. When absent, file access by scripts is refused.",
        AvailableSince = "25.0")]
    [JsonPropertyName("ScriptingFolderPath")]
    [ConfigurationKeyName("ScriptingFolderPath")]
    public string ScriptingFolderPath { get; set; }

    /// <summary>
    /// Whether a server shared by multiple companies. For instance, in Draritix Cloud.
    /// </summary>
    [JsonDocumentation(
        "Whether the server runs integrated with Draritix Cloud, shared by multiple companies: users log " +
        "on with their Draritix Cloud account and the databases are those of Draritix Cloud. Requires the " +
        "settings `CloudApi` and `Monitoring`; demo mode takes precedence.",
        AvailableSince = "25.0")]
    [JsonPropertyName("IsCloudMode")]
    [ConfigurationKeyName("IsCloudMode")]
    public bool IsCloudMode { get; set; }

    /// <summary>
    /// Whether the Draritix UniversalSQL Server runs in demo mode with one account and a dummy accessible database. Overrules 'IsCloudMode'.
    /// </summary>
    [JsonDocumentation(
        "Whether the server runs in demo mode, with a single account and a dummy database. Requires the " +
        "setting `Demo` and takes precedence over Draritix Cloud mode; with both false the server runs in " +
        "local mode.",
        AvailableSince = "25.0")]
    [JsonPropertyName("IsDemoMode")]
    [ConfigurationKeyName("IsDemoMode")]
    public bool IsDemoMode { get; set; }

    /// <summary>
    /// Settings to connect to Draritix Cloud.
    /// </summary>
    [JsonDocumentation(
        "Connection to the Draritix Data Guard. Required in Draritix Cloud mode.",
        AvailableSince = "25.0")]
    [JsonPropertyName("CloudApi")]
    [ConfigurationKeyName("CloudApi")]
    public DataGuardConfigModel DataGuard { get; set; }

    /// <summary>
    /// In local mode: the accounts and databases.
    /// </summary>
    [JsonDocumentation(
        "Accounts and databases of local mode, where the server runs on premises without Draritix " +
        "Cloud. Required in local mode.",
        AvailableSince = "25.0")]
    [JsonPropertyName("Local")]
    [ConfigurationKeyName("Local")]
    public LocalConfigModel Local { get; set; }

    /// <summary>
    /// In demo mode: the account.
    /// </summary>
    [JsonDocumentation(
        "Account of demo mode. Required in demo mode.",
        AvailableSince = "25.0")]
    [JsonPropertyName("Demo")]
    [ConfigurationKeyName("Demo")]
    public DemoConfigModel Demo { get; set; }

    /// <summary>
    /// The mode determined from the settings.
    /// </summary>
    public ServerModes Mode
    {
        // Derived on every read from the two flags rather than stored, so it always reflects their
        // current values. The order of the checks is the rule: demo is tested first, so a
        // configuration with both IsDemoMode and IsCloudMode true runs in demo mode, and only with
        // both false is the mode local.
        get
        {
            // Demo takes precedence over cloud mode; moving this check below the cloud check would
            // turn a configuration with both flags set into a cloud server.
            if (IsDemoMode)
                return ServerModes.Demo;

            // Reached only when demo mode is off, so cloud mode holds only when IsCloudMode is
            // true and IsDemoMode is false.
            if (IsCloudMode)
                return ServerModes.Cloud;

            // The fallback when neither flag is set; local mode needs no flag of its own.
            return ServerModes.Local;
        }
    }

    /// <summary>
    /// Whether the server directs users to specific companies.
    /// </summary>
    public bool IsSharedEnvironment =>
        Mode == ServerModes.Cloud;

    /// <summary>
    /// Settings of the integration in centralised monitoring.
    /// </summary>
    [JsonPropertyName("Monitoring")]
    [JsonDocumentation(
        "Connection to the centralised monitoring of Draritix Cloud, to which the sessions and requests " +
        "of this server are reported. Required in Draritix Cloud mode.",
        AvailableSince = "25.0")]
    [ConfigurationKeyName("Monitoring")]
    public MonitoringConfig Monitoring { get; set; }

    /// <summary>
    /// The JSON and configuration key starts with a lower-case letter, unlike most keys of this
    /// class; a settings file must use this spelling.
    /// </summary>
    [JsonPropertyName("webApplicationSetting")]
    [JsonDocumentation(
        "Access control, rate limiting, default response headers and request logging of the web pages.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("webApplicationSetting")]
    public WebApplicationSetting WebApplicationSetting { get; set; }

    /// <summary>
    /// Inspectlet, Crisp Chat, Brevo, Google Tag Manager and Matomo are each switched on by their
    /// own flag, and all of them default to false.
    /// </summary>
    [JsonPropertyName("UseInspectlet")]
    [JsonDocumentation(
        "Whether the web pages tag and identify the visitor's session for Inspectlet session recording.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("UseInspectlet")]
    public bool UseInspectlet { get; set; }

    /// <summary>
    /// Identifies only a signed-in user, so anonymous visitors are not identified to Crisp Chat by
    /// this setting.
    /// </summary>
    [JsonPropertyName("UseCrispChat")]
    [JsonDocumentation(
        "Whether the web pages identify a signed-in user to Crisp Chat and record the opening and " +
        "closing of the chat.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("UseCrispChat")]
    public bool UseCrispChat { get; set; }

    /// <summary>
    /// Like UseCrispChat, it affects only signed-in users.
    /// </summary>
    [JsonPropertyName("UseBrevo")]
    [JsonDocumentation(
        "Whether the web pages identify a signed-in user to Brevo.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("UseBrevo")]
    public bool UseBrevo { get; set; }

    /// <summary>
    /// Read only when UseGoogleTagManager is true, according to the documentation text.
    /// </summary>
    [JsonPropertyName("GoogleTagManagerId")]
    [JsonDocumentation(
        "Identifier of the Google Tag Manager container which the web pages load when Google Tag Manager " +
        "is enabled.",
        Example = "GTM-XXXXXXX",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("GoogleTagManagerId")]
    public string GoogleTagManagerId { get; set; }

    /// <summary>
    /// Without GoogleTagManagerId this flag has no container to load.
    /// </summary>
    [JsonPropertyName("UseGoogleTagManager")]
    [JsonDocumentation(
        "Whether the web pages load Google Tag Manager.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("UseGoogleTagManager")]
    public bool UseGoogleTagManager { get; set; }

    /// <summary>
    /// Paired with MatomoContainerIdWithoutIwid: which of the two containers a page loads depends
    /// on whether the visitor is recognised from the IWID cookie.
    /// </summary>
    [JsonPropertyName("MatomoContainerIdWithIwid")]
    [JsonDocumentation(
        "Identifier of the Matomo Tag Manager container the pages load for a visitor recognised " +
        "from the IWID cookie; that container reports into the customers property.",
        AvailableSince = "27.0")]
    [ConfigurationKeyName("MatomoContainerIdWithIwid")]
    public string MatomoContainerIdWithIwid { get; set; }

    /// <summary>
    /// Used for visitors without a recognised identity in the IWID cookie, which includes
    /// first-time visitors.
    /// </summary>
    [JsonPropertyName("MatomoContainerIdWithoutIwid")]
    [JsonDocumentation(
        "Identifier of the Matomo Tag Manager container the pages load for a visitor without a " +
        "recognised identity in the IWID cookie; that container reports into the non-customers " +
        "property.",
        AvailableSince = "27.0")]
    [ConfigurationKeyName("MatomoContainerIdWithoutIwid")]
    public string MatomoContainerIdWithoutIwid { get; set; }

    /// <summary>
    /// Both container identifiers depend on this base URL; when it is absent or empty, no container
    /// is loaded even when UseMatomoTagManager is true.
    /// </summary>
    [JsonPropertyName("MatomoServerUrl")]
    [JsonDocumentation(
        "Base URL of the Matomo installation which delivers the Matomo Tag Manager containers, such " +
        "as `https://matomo.vendor.example`. Absent or empty means the pages load no container.",
        AvailableSince = "27.0")]
    [ConfigurationKeyName("MatomoServerUrl")]
    public string MatomoServerUrl { get; set; }

    /// <summary>
    /// Requires MatomoServerUrl; without it the pages load no container even when this is true.
    /// </summary>
    [JsonPropertyName("UseMatomoTagManager")]
    [JsonDocumentation(
        "Whether the web pages load Matomo Tag Manager from `MatomoServerUrl`.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("UseMatomoTagManager")]
    public bool UseMatomoTagManager { get; set; }

    /// <summary>
    /// The configuration key is lower-case "geolocation", unlike the property name.
    /// </summary>
    [JsonPropertyName("geolocation")]
    [JsonDocumentation(
        "Settings of the MaxMind geolocation service, which determines the country and other " +
        "properties of an IP address.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("geolocation")]
    public MaxMindConfig Geolocation { get; set; }

    /// <summary>
    /// A null value switches the blocking off rather than applying defaults, as the documentation
    /// text states.
    /// </summary>
    [JsonPropertyName("AttackPrevention")]
    [JsonDocumentation(
        "Temporary blocking of IP addresses which repeatedly send suspicious requests to the web " +
        "pages. Off when absent.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("AttackPrevention")]
    public AttackPreventionConfig AttackPrevention { get; set; }

    /// <summary>
    /// Without these settings the web pages see the address of the load balancer or proxy instead
    /// of the client's address, which affects every check based on the IP address.
    /// </summary>
    [JsonPropertyName("ForwardedHeaders")]
    [JsonDocumentation(
        "Processing of the forwarding headers of a load balancer or reverse proxy, so that the web " +
        "pages see the original client address and scheme. Not processed when absent.",
        AvailableSince = "27.0")]
    [ConfigurationKeyName("ForwardedHeaders")]
    public ForwardedHeadersConfig ForwardedHeaders { get; set; }

    /// <summary>
    /// A null value leaves the heartbeat endpoint off, so a load balancer polling it finds nothing
    /// to poll.
    /// </summary>
    [JsonPropertyName("HeartbeatEndpoint")]
    [JsonDocumentation(
        "Heartbeat endpoint of the web server, which a load balancer can poll to establish that this " +
        "node is alive. Off when absent.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("HeartbeatEndpoint")]
    public HeartbeatEndpointConfig HeartbeatEndpoint { get; set; }

    /// <summary>
    /// Unlike the heartbeat endpoint, this endpoint also reports whether the calls of this node to
    /// the Draritix Data Guard succeed.
    /// </summary>
    [JsonPropertyName("TestEndpoint")]
    [JsonDocumentation(
        "Extended test endpoint of the web server, which reports the health of this node, including " +
        "the success of its calls to the Draritix Data Guard. Off when absent.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("TestEndpoint")]
    public UssTestEndpointConfig TestEndpoint { get; set; }

    /// <summary>
    /// The key "IpValidation" differs from the property name IpValidationConfig; a configuration
    /// file must use the key.
    /// </summary>
    [JsonPropertyName("IpValidation")]
    [JsonDocumentation(
        "Checks of the IP address of a visitor of the web pages against lists of allowed and disallowed " +
        "addresses and ranges.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("IpValidation")]
    public IpValidationConfig IpValidationConfig { get; set; }

    /// <summary>
    /// The key "SpamHaus" differs from the property name SpamHausConfig; a null value leaves the
    /// check off.
    /// </summary>
    [JsonPropertyName("SpamHaus")]
    [JsonDocumentation(
        "Check of the IP address of a visitor of the web pages against the block lists of Spamhaus. " +
        "Off when absent.",
        AvailableSince = "26.0")]
    [ConfigurationKeyName("SpamHaus")]
    public SpamHausConfig SpamHausConfig { get; set; }

    /// <summary>
    /// The display language of the web pages the server starts with: a visitor who chooses
    /// another supported language keeps it while visiting. Must be one of the supported
    /// language codes.
    /// </summary>
    [JsonDocumentation(
        "Two-letter ISO 639-1 code of the language used when the language of a visitor of the " +
        "web pages cannot be determined, or when a TDS client asks for a language which is not " +
        "offered. Must be one of the supported language codes.",
        AvailableSince = "26.0",
        Default = "en")]
    [JsonPropertyName("DefaultLanguageCode")]
    [ConfigurationKeyName("DefaultLanguageCode")]
    public string DefaultLanguageCode { get; set; } = "en";

    /// <summary>
    /// Whether to log the determination of the language of a visitor.
    /// </summary>
    [JsonDocumentation(
        "Whether the steps of determining the language of a visitor of the web pages are written " +
        "to the trace.",
        AvailableSince = "26.0",
        Default = true)]
    [JsonPropertyName("LogLanguageDetection")]
    [ConfigurationKeyName("LogLanguageDetection")]
    public bool LogLanguageDetection { get; set; } = true;

    /// <summary>
    /// Minutes of inactivity after which the data container connections of a user's session are closed.
    /// </summary>
    [JsonDocumentation(
        "Number of minutes the connections of a user's session to the data containers of a database " +
        "may stay unused before they are closed and an open transaction is rolled back; checked on " +
        "the next statement of the same user. Zero or less never closes them.",
        AvailableSince = "27.0",
        Default = 30)]
    [JsonPropertyName("DataContextIdleTimeoutMinutes")]
    [ConfigurationKeyName("DataContextIdleTimeoutMinutes")]
    public int DataContextIdleTimeoutMinutes { get; set; } = 30;

    /// <summary>
    /// Seconds from the start of a connection until the client must have completed its log-on.
    /// </summary>
    [JsonDocumentation(
        "Number of seconds from the start of a TDS connection until the client must have completed " +
        "its log-on, TLS handshake included; a connection that takes longer is closed. Zero or less " +
        "never closes one for it.",
        AvailableSince = "27.0",
        Default = 60)]
    [JsonPropertyName("LogOnTimeoutSec")]
    [ConfigurationKeyName("LogOnTimeoutSec")]
    public int LogOnTimeoutSec { get; set; } = 60;

    /// <summary>
    /// Trace level on the TDS protocol.
    /// </summary>
    [JsonDocumentation(
        "Which parts of the TDS protocol traffic are written to the console and to the Draritix trace. " +
        "When absent, only errors are written.",
        AvailableSince = "25.0")]
    [JsonPropertyName("TdsTrace")]
    [ConfigurationKeyName("TdsTrace")]
    public TdsTraceConfig TdsTrace { get; set; } = new();

    /// <summary>
    /// Whether HTTPS (SSL) must be used: HTTP requests are redirected to HTTPS and browsers are told, with HSTS, to use HTTPS only.
    /// </summary>
    [JsonDocumentation(
        "Whether the web pages redirect HTTP requests to HTTPS and tell browsers to use only HTTPS " +
        "(HSTS) for one year, including subdomains.",
        AvailableSince = "26.0",
        Default = true)]
    [JsonPropertyName("RedirectHttps")]
    [ConfigurationKeyName("RedirectHttps")]
    public bool RedirectHttps { get; set; } = true;

    /// <summary>
    /// The storage method of key material for protecting the cookie.
    /// </summary>
    [JsonDocumentation(
        "Storage of the keys which protect the cookies of the web pages. Either a key storage folder or " +
        "an AWS Systems Manager application name is required; the server does not start without one.",
        AvailableSince = "26.0")]
    [JsonPropertyName("KeyStorage")]
    [ConfigurationKeyName("KeyStorage")]
    public KeyStorageConfig KeyStorage { get; set; } = new();

    /// <summary>
    /// Former Elastic APM settings; accepted and ignored since 27.0.
    /// </summary>
    [JsonDocumentation(
        "Description of the service in its spans. The Elastic APM agent and its real user monitoring " +
        "are no longer used since 27.0; their former settings are accepted and ignored.",
        AvailableSince = "26.0")]
    [JsonPropertyName("ElasticApm")]
    [ConfigurationKeyName("ElasticApm")]
    public ElasticApmConfig ElasticApm { get; set; } = new();

    /// <summary>
    /// Published via /.well-known/security.txt for security reporting.
    /// </summary>
    [JsonDocumentation(
        "E-mail address published as security contact in the `security.txt` of the web pages. The " +
        "Draritix security address when absent; an empty value leaves the contact out.",
        AvailableSince = "26.0",
        Default = "security@vendor.example")]
    [JsonPropertyName("securityEmailAddress")]
    [ConfigurationKeyName("securityEmailAddress")]
    public string SecurityEmailAddress { get; set; } = "security@vendor.example";

    /// <summary>
    /// Published via /.well-known/security.txt for security reporting.
    /// </summary>
    [JsonDocumentation(
        "Phone number published as security contact in the `security.txt` of the web pages, in " +
        "international notation starting with `+` and without spaces.",
        AvailableSince = "26.0",
        Default = "+10000000000")]
    [JsonPropertyName("securityPhoneNumber")]
    [ConfigurationKeyName("securityPhoneNumber")]
    public string SecurityPhoneNumber { get; set; } = "+10000000000";

    /// <summary>
    /// Work this node takes on at once and per second; 27.0. The TDS listener has limits of
    /// its own.
    /// </summary>
    [JsonDocumentation(
        "Work this node takes on at once and per second over all clients, the health checks, web " +
        "sockets and event streams excepted; a request beyond it waits in the queue and is refused " +
        "with HTTP 429 itgenwea006 and a Retry-After of 1 to 10 seconds when that is full. Covers " +
        "the web pages only; the TDS listener has limits of its own.",
        AvailableSince = "27.0")]
    [JsonPropertyName("LoadLimits")]
    [ConfigurationKeyName("LoadLimits")]
    public ServiceLoadLimits LoadLimits { get; set; } =
        new ServiceLoadLimits { MaxConcurrentRequests = 64, MaxQueuedRequests = 256 };

    /// <summary>
    /// Log-ons the TDS listener works on at once, overall and per lane, and a second over
    /// all clients; 27.0.
    /// </summary>
    [JsonDocumentation(
        "Log-ons the TDS listener works on at once and starts a second, over all clients and per " +
        "lane; a connection that finds no place is closed at once, before any TLS. Null switches " +
        "the admission off.",
        AvailableSince = "27.0")]
    [JsonPropertyName("LogOnLimits")]
    [ConfigurationKeyName("LogOnLimits")]
    public LogOnLimitsConfig LogOnLimits { get; set; } = new LogOnLimitsConfig();

    /// <summary>
    /// The read-only pages for the system operators of Draritix, at /admin, with the Cognito
    /// user pool of Draritix Cloud; 27.0. Cloud mode only.
    /// </summary>
    [JsonDocumentation(
        "The read-only admin pages at /admin for the system operators of Draritix, in Cloud mode " +
        "only and only with the Cognito user pool of Draritix Cloud.",
        AvailableSince = "27.0")]
    [JsonPropertyName("Admin")]
    [ConfigurationKeyName("Admin")]
    public UssAdminConfig Admin { get; set; } = new UssAdminConfig();

    /// <summary>
    /// The bounds for the statistics of the connections the monitor shows; 27.0.
    /// </summary>
    [JsonDocumentation(
        "Bounds of the statistics of the connections that the monitor shows, in every mode.",
        AvailableSince = "27.0")]
    [JsonPropertyName("Statistics")]
    [ConfigurationKeyName("Statistics")]
    public StatisticsConfig Statistics { get; set; } = new StatisticsConfig();

    /// <summary>
    /// Patterns on paths or IP addresses for HTTP requests of which a percentage must be blocked.
    /// </summary>
    [JsonDocumentation(
        "Patterns, matched on the path or the IP address, of HTTP requests to the web pages which are " +
        "refused, each with a probability. No filtering when absent.",
        AvailableSince = "26.0")]
    [JsonPropertyName("RequestFiltering")]
    [ConfigurationKeyName("RequestFiltering")]
    public RequestFilterConfig RequestFiltering { get; set; } = new RequestFilterConfig();

    /// <summary>
    /// Settings applied to every connection.
    /// </summary>
    [JsonDocumentation(
        "Settings applied to every database the server opens, such as connection string settings per driver " +
        "applied after logging on.",
        AvailableSince = "26.0")]
    [JsonPropertyName("Databases")]
    [ConfigurationKeyName("Databases")]
    public DatabasesConfig Databases { get; set; } = new DatabasesConfig();
    
    /// <summary>
    /// Meta data to document the configuration format; use the other properties for the actual settings.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, " +
        "Draritix.UniversalSQL.Server.Models.Configuration.ServerConfig, which tells a reader what " +
        "shape the JSON has.",
        AvailableSince = "25.0",
        Example = "Draritix.UniversalSQL.Server.Models.Configuration.ServerConfig")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ServerConfig).FullName;

    /// <summary>
    /// Validates the settings at start-up and throws a DraritixSystemException carrying its own
    /// code on the first violation found, so an operator sees only one problem per start. The cloud
    /// requirements are checked first, then the monitoring settings, then the languages: default
    /// code present, a non-empty supported list, default contained in that list, default known, and
    /// finally every supported code known. Settings not covered here, such as the certificate,
    /// listener and cache folders, are not checked by this method.
    /// </summary>
    internal void PreflightCheck(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Traced before any check, so the trace shows the pre-flight check started even when a
        // later step throws.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Perform pre-flight check on Draritix UniversalSQL Server.",
            "itgenusg029");

        // Uses the derived Mode rather than IsCloudMode, so with demo mode also on these cloud
        // requirements are not enforced.
        if (Mode == ServerModes.Cloud)
        {
            // Only the cloud requirement is enforced here; outside cloud mode an empty node name
            // passes this method. IsNullOrEmpty lets a name of only spaces through.
            if (string.IsNullOrEmpty(NodeName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenusg002", "The node name is not configured.");
            }

            // Centralised monitoring is mandatory only in cloud mode; in demo and local mode it
            // may be left out.
            if (Monitoring == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenusg003", "Monitoring is not configured but required for use with Draritix Cloud.");
            }
        }
        
        // Validates the monitoring settings whenever they are present, in any mode, and skips them
        // when null; in cloud mode the check above has already ruled out null.
        Monitoring?.PreflightCheck(owner, executionOptions);

        // Checked before the list comparison so that a missing default yields its own message,
        // itgenusg024, instead of being reported as absent from the supported codes. The property
        // starts as "en", so only an explicit null or empty value reaches this throw.
        if (string.IsNullOrEmpty(DefaultLanguageCode))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenusg024", "The default language code is not configured.");
        }

        // SupportedLanguageCodesDefaulted falls back to all display languages when
        // SupportedLanguageCodes is null; the extra null fallback only matters if that default
        // list were null, and turns it into the empty-list error below instead of a
        // NullReferenceException.
        var supportedLanguageCodes = SupportedLanguageCodesDefaulted ?? new List<string>();

        // Reached only when the list is configured but empty, for example
        // "SupportedLanguageCodes": [] in JSON; a missing setting takes the default list, unless
        // the product defines no display languages.
        if (supportedLanguageCodes.Count == 0)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenusg025", "No supported language codes are configured.");
        }

        // List.Contains compares with the default string equality, which is ordinal and
        // case-sensitive, so a default of "EN" is not found in a list holding "en" and start-up
        // fails.
        if (!supportedLanguageCodes.Contains(DefaultLanguageCode))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenusg026",
                $"The default language code '{DefaultLanguageCode}' is not included in the supported language codes.");
        }

        // The default is known to be in the list at this point, so a failure here means the list
        // itself holds an unknown code; checking the default on its own first yields the more
        // specific message, itgenusg027, before the collective one below.
        if (!KnownLanguages.IsValidDisplayLanguage(owner, executionOptions, DefaultLanguageCode))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenusg027",
                $"The default language code '{DefaultLanguageCode}' is not a known, valid display language.");
        }

        // ToArray runs the validation once for every code, so all invalid codes are gathered and
        // reported together instead of only the first. A duplicate invalid code is listed once per
        // occurrence.
        var invalidLanguageCodes = supportedLanguageCodes.Where(
                l => !KnownLanguages.IsValidDisplayLanguage(owner, executionOptions, l))
            .ToArray();

        // Reached only when every code passed the earlier steps except possibly this one; with the
        // default already valid, at least one other code in the list is unknown.
        if (invalidLanguageCodes.Length > 0)
        {
            // The invalid codes are joined with ", ", so ["xx", "yy"] gives "xx, yy" in the
            // message.
            var invalidLanguageCodesString = StringifyFormat.JoinNull(", ", invalidLanguageCodes);

            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenusg028",
                $"At least one supported language code is not a known, valid display language: {invalidLanguageCodesString}.");
        }
    }
}
