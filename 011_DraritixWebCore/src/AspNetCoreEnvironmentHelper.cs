/*
 * Works out, and keeps for the life of the process, the folder and file paths a web host uses for
 * trace, backup, logs, cache, configuration, plugins, keys and related data. Each getter checks an
 * override from the base class first. If that is empty, it builds a default under the content
 * root's AppData folder, or under the configuration or root cache folder. It then runs the result
 * through ExpandVariables, traces it and stores it in a static field behind its own lock. The
 * constructor starts a background pass that fills most of these caches early; any getter still
 * computes its value on demand if called first.
 */
using System.IO;
using System.Security.Principal;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Environment helper implementation for ASP.NET Core (web) applications.
/// Provides web-specific data folders and paths.
/// </summary>
public sealed class AspNetCoreEnvironmentHelper:
  BaseEnvironmentHelper, IEnvironmentHelper, ISignedHelper
{
    /// <summary>
    /// Name of the subfolder under the content root that holds every default that does not derive
    /// from another folder, for example "&lt;contentRoot&gt;/AppData/Log".
    /// </summary>
    private const string AppDataFolder = "AppData";

    /// <summary>
    /// One lock per cached value, so resolving one folder never waits on an unrelated one. Derived
    /// folders take their own lock and then the configuration or root cache lock, never the
    /// reverse. Those two locks take no other lock, so no cycle exists. Keep that ordering when
    /// adding a new dependency between folders.
    /// </summary>
    private static readonly object LockTraceLogFolder = new object();
    private static readonly object LockEnvironmentFolder = new object();
    private static readonly object LockBackupFolder = new object();
    private static readonly object LockLogFolder = new object();
    private static readonly object LockNativeCallLogFolder = new object();
    private static readonly object LockProvidersFolder = new object();
    private static readonly object LockTemplatesFolder = new object();
    private static readonly object LockRootCacheFolder = new object();
    private static readonly object LockPermanentCacheFolder = new object();
    private static readonly object LockIncrementalDataFolder = new object();
    private static readonly object LockHttpCacheFolder = new object();
    private static readonly object LockPublicCacheFolder = new object();
    private static readonly object LockDataCacheCacheFolder = new object();
    private static readonly object LockPluginsFolder = new object();
    private static readonly object LockDatabasesFolder = new object();
    private static readonly object LockConfigurationFolder = new object();
    private static readonly object LockKeychainFolder = new object();
    private static readonly object LockRsaContainerFolder = new object();
    private static readonly object LockExecutionLogFileNamePath = new object();

    /// <summary>
    /// Process-wide caches, where null means the value is not yet determined. Nothing here resets
    /// them once set. Because they are static, every instance returns the values resolved first,
    /// even if it was built with a different content root.
    /// </summary>
    private static string? _traceLogFolder;
    private static string? _environmentFolder;
    private static string? _backupFolder;
    private static string? _logFolder;
    private static string? _nativeCallLogFolder;
    private static string? _providersFolder;
    private static string? _templatesFolder;
    private static string? _rootCacheFolder;
    private static string? _permanentCacheFolder;
    private static string? _incrementalDataFolder;
    private static string? _httpCacheFolder;
    private static string? _publicCacheFolder;
    private static string? _datacacheCacheFolder;
    private static string? _pluginsFolder;
    private static string? _databasesFolder;
    private static string? _configurationFolder;
    private static string? _keychainFolder;
    private static string? _rsaContainerFolder;
    private static string? _executionLogFileNamePath;

    /// <summary>
    /// Content root handed in by the host; it is read only while building a default for a cache
    /// that is still null.
    /// </summary>
    private readonly string _contentRootPath;
    
    /// <summary>
    /// Creates a new instance of the ASP.NET Core environment helper.
    /// </summary>
    /// <param name="owner">Global state owner for logging</param>
    /// <param name="executionOptions">Execution options</param>
    /// <param name="contentRootPath">Content root path from hosting environment</param>
    public AspNetCoreEnvironmentHelper(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string contentRootPath)
    {
        // Assigned before the background task starts, so Initialize, running on another thread,
        // sees the content root through BasePath.
        _contentRootPath = contentRootPath;

        // Ensure Activity.Current is cleared, e.g. a leaking CorrelationId.
        Task.Run(
            () => {
                // Activity.Current flows through an async-local context. Setting it to null inside
                // the task affects only this task's flow, so trace output during initialization
                // carries no ambient activity from the caller. The caller's own Activity is left
                // as it was.
                System.Diagnostics.Activity.Current = null;

                // Runs on a thread-pool thread and is not awaited, so the constructor returns
                // before the folders are resolved. Callers that ask for a folder meanwhile either
                // wait on that folder's lock or compute it themselves.
                Initialize(owner, executionOptions);

            });
    }

    /// <summary>
    /// Gets the base path for the web application.
    /// </summary>
    private string BasePath => _contentRootPath;

    /// <summary>
    /// Initializes all folders by determining their locations.
    /// </summary>
    internal void Initialize(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The getters are explicit interface implementations, so they can only be called through
        // an IEnvironmentHelper reference, not directly on this.
        IEnvironmentHelper instance = this;

        // Trigger folder determination for all folders
        instance.GetBackupFolder(owner, executionOptions);
        // Twelve folders are prefetched here; environment, native call log, public cache,
        // keychain, permanent cache, incremental data and execution log path are resolved only on
        // first request. The order is not required for correctness, because each derived getter
        // resolves its own parent folder through the internal methods.
        instance.GetRootCacheFolder(owner, executionOptions);
        instance.GetHttpCacheFolder(owner, executionOptions);
        instance.GetDataCacheCacheFolder(owner, executionOptions);
        // Calling configuration before databases and RSA means those two later find the
        // configuration cache already filled and skip its lock.
        instance.GetConfigurationFolder(owner, executionOptions);
        instance.GetDatabasesFolder(owner, executionOptions);
        instance.GetLogFolder(owner, executionOptions);
        instance.GetPluginsFolder(owner, executionOptions);
        instance.GetProvidersFolder(owner, executionOptions);
        instance.GetRsaContainerFolder(owner, executionOptions);
        instance.GetTemplatesFolder(owner, executionOptions);
        instance.GetTraceLogFolder(owner, executionOptions);
    }

    /// <summary>
    /// Gets the security identifier (SID) of the current Windows user.
    /// WebApp returns null - no session/impersonation concept.
    /// </summary>
    /// <param name="owner">Global state owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Null - WebApp has no session/impersonation concept.</returns>
    SecurityIdentifier? IEnvironmentHelper.GetSID(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Always null for this helper, whatever the owner and options are, so callers must handle
        // a missing SID.
        return null;
    }

    /// <summary>
    /// Every cached getter below follows this shape: fast unlocked null check, lock, second check,
    /// override or default, expand, trace, store. This one produces, for content root "/srv/app"
    /// with no override, "/srv/app/AppData/Trace" before expansion.
    /// </summary>
    string IEnvironmentHelper.GetTraceLogFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Once the field is set, later calls return here without taking the lock.
        if (_traceLogFolder == null)
        {
            lock (LockTraceLogFolder)
            {
                // Second check inside the lock: a thread that waited while another resolved the
                // folder must not resolve it again and write a second pair of trace lines.
                if (_traceLogFolder == null)
                {
                    var forcedTraceLogFolder = GetForcedTraceLogFolder(owner, executionOptions);

                    // Null and empty overrides are treated alike, so an override set to "" still
                    // falls back to the AppData default.
                    if (string.IsNullOrEmpty(forcedTraceLogFolder))
                    {
                        var pathNamePart = Path.Combine(AppDataFolder, "Trace");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine location of web-based trace folder '{pathNamePart}'.", "itgenaer002");

                        // Path.Combine uses the platform separator, so the default reads
                        // "AppData\Trace" on Windows and "AppData/Trace" elsewhere.
                        forcedTraceLogFolder = Path.Combine(
                            BasePath, pathNamePart);
                    }

                    // Expansion is applied to the override and to the default alike, so variables
                    // may appear in either one.
                    forcedTraceLogFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedTraceLogFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Trace folder: {forcedTraceLogFolder}", "itgenaer003");

                    // Stored last, after expansion and tracing, so readers on the unlocked path
                    // only ever see the final value.
                    _traceLogFolder = forcedTraceLogFolder;
                }
            }
        }

        return _traceLogFolder;
    }

    /// <summary>
    /// Gets the environment folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetEnvironmentFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Not part of the Initialize pass; it is computed the first time some caller asks for it.
        if (_environmentFolder == null)
        {
            lock (LockEnvironmentFolder)
            {
                if (_environmentFolder == null)
                {
                    // Uses the environment override; when it is empty the default is
                    // "<contentRoot>/AppData/Environment".
                    var forcedEnvironmentFolder = GetForcedEnvironmentFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedEnvironmentFolder))
                    {
                        var pathNamePart = Path.Combine(AppDataFolder, "Environment");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine location of web-based environment folder '{pathNamePart}'.", "itgenaer031");

                        forcedEnvironmentFolder = Path.Combine(
                            BasePath, pathNamePart);
                    }

                    forcedEnvironmentFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedEnvironmentFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Environment folder: {forcedEnvironmentFolder}", "itgenaer032");

                    _environmentFolder = forcedEnvironmentFolder;
                }
            }
        }

        return _environmentFolder;
    }

    /// <summary>
    /// Gets the backup folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetBackupFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_backupFolder == null)
        {
            lock (LockBackupFolder)
            {
                if (_backupFolder == null)
                {
                    // Backup is the first folder Initialize resolves; the default is
                    // "<contentRoot>/AppData/Backup".
                    var forcedBackupFolder = GetForcedBackupFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedBackupFolder))
                    {
                        var pathNamePart = Path.Combine(AppDataFolder, "Backup");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine location of web-based backup folder '{pathNamePart}'.", "itgenaer004");

                        forcedBackupFolder = Path.Combine(
                            BasePath, pathNamePart);
                    }

                    forcedBackupFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedBackupFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Backup folder: {forcedBackupFolder}", "itgenaer005");

                    _backupFolder = forcedBackupFolder;
                }
            }
        }

        return _backupFolder;
    }

    /// <summary>
    /// Gets the log folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetLogFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_logFolder == null)
        {
            lock (LockLogFolder)
            {
                if (_logFolder == null)
                {
                    // Uses the log override; when it is empty the default is
                    // "<contentRoot>/AppData/Log".
                    var forcedLogFolder = GetForcedLogFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedLogFolder))
                    {
                        var pathNamePart = Path.Combine(AppDataFolder, "Log");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine location of web-based log folder '{pathNamePart}'.", "itgenaer006");

                        forcedLogFolder = Path.Combine(
                            BasePath, pathNamePart);
                    }

                    forcedLogFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedLogFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Log folder: {forcedLogFolder}", "itgenaer007");

                    _logFolder = forcedLogFolder;
                }
            }
        }

        return _logFolder;
    }

    /// <summary>
    /// Gets the native call log folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetNativeCallLogFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_nativeCallLogFolder == null)
        {
            lock (LockNativeCallLogFolder)
            {
                if (_nativeCallLogFolder == null)
                {
                    // Override lookup for native call logs; when empty, the folder lives under the
                    // configuration folder rather than under AppData directly.
                    var forcedNativeCallLogFolder = GetForcedNativeCallFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedNativeCallLogFolder))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Determine location of native call log folder for web app.", "itgenaer008");

                        // Takes the configuration lock while still holding the native call log
                        // lock. For the default configuration folder "/srv/app/AppData/Config" the
                        // result is "/srv/app/AppData/Config/NativeLog". The configuration part
                        // has already been expanded once before it is passed through
                        // ExpandVariables again here.
                        forcedNativeCallLogFolder = Path.Combine(
                            GetConfigurationFolderInternal(owner, executionOptions), "NativeLog");
                    }

                    forcedNativeCallLogFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedNativeCallLogFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Native call log folder: {forcedNativeCallLogFolder}", "itgenaer009");

                    _nativeCallLogFolder = forcedNativeCallLogFolder;
                }
            }
        }

        return _nativeCallLogFolder;
    }

    /// <summary>
    /// Gets the providers folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetProvidersFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_providersFolder == null)
        {
            lock (LockProvidersFolder)
            {
                if (_providersFolder == null)
                {
                    // Uses the providers override; when it is empty the default is
                    // "<contentRoot>/AppData/Providers".
                    var forcedProvidersFolder = GetForcedProvidersFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedProvidersFolder))
                    {
                        var pathNamePart = Path.Combine(AppDataFolder, "Providers");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine location of web-based providers folder '{pathNamePart}'.", "itgenaer010");

                        forcedProvidersFolder = Path.Combine(
                            BasePath, pathNamePart);
                    }

                    forcedProvidersFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedProvidersFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Providers folder: {forcedProvidersFolder}", "itgenaer011");

                    _providersFolder = forcedProvidersFolder;
                }
            }
        }

        return _providersFolder;
    }

    /// <summary>
    /// Gets the templates folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetTemplatesFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_templatesFolder == null)
        {
            lock (LockTemplatesFolder)
            {
                if (_templatesFolder == null)
                {
                    // Uses the templates override; when it is empty the default is
                    // "<contentRoot>/AppData/Templates".
                    var forcedTemplatesFolder = GetForcedTemplatesFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedTemplatesFolder))
                    {
                        var pathNamePart = Path.Combine(AppDataFolder, "Templates");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine location of web-based templates folder '{pathNamePart}'.", "itgenaer012");

                        forcedTemplatesFolder = Path.Combine(
                            BasePath, pathNamePart);
                    }

                    forcedTemplatesFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedTemplatesFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Templates folder: {forcedTemplatesFolder}", "itgenaer013");

                    _templatesFolder = forcedTemplatesFolder;
                }
            }
        }

        return _templatesFolder;
    }

    /// <summary>
    /// Gets the root cache folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetRootCacheFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Forwards to the private method so that other getters in this class can reach the same
        // cache without going through the interface.
        return GetRootCacheFolderInternal(owner, executionOptions);
    }

    /// <summary>
    /// Internal method to get the root cache folder.
    /// </summary>
    private string GetRootCacheFolderInternal(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Parent of the permanent, incremental data, HTTP, public and data cache folders. It takes
        // no other lock, so those callers can safely nest its lock inside their own.
        if (_rootCacheFolder == null)
        {
            lock (LockRootCacheFolder)
            {
                if (_rootCacheFolder == null)
                {
                    var forcedRootCacheFolder = GetForcedRootCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedRootCacheFolder))
                    {
                        // Default root, for example "/srv/app/AppData/Cache" before expansion.
                        var pathNamePart = Path.Combine(AppDataFolder, "Cache");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine root location of web-based cache folder '{pathNamePart}'.", "itgenaer014");

                        forcedRootCacheFolder = Path.Combine(
                            BasePath, pathNamePart);
                    }

                    forcedRootCacheFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedRootCacheFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Root cache folder: {forcedRootCacheFolder}", "itgenaer015");

                    _rootCacheFolder = forcedRootCacheFolder;
                }
            }
        }

        return _rootCacheFolder;
    }

    /// <summary>
    /// Gets the permanent cache folder for web application.
    /// </summary>
    public string GetPermanentCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A public instance method rather than an explicit interface member, so it is callable
        // directly on the class.
        if (_permanentCacheFolder == null)
        {
            lock (LockPermanentCacheFolder)
            {
                if (_permanentCacheFolder == null)
                {
                    var forced = GetForcedPermanentCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forced))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Determine location of permanent cache folder for web app.", "itgenaer016");

                        // With the default root cache "/srv/app/AppData/Cache" this gives
                        // "/srv/app/AppData/Cache/permanent". The root cache lock is taken while
                        // the permanent cache lock is held.
                        forced = Path.Combine(GetRootCacheFolderInternal(owner, executionOptions), "permanent");
                    }

                    forced = ExpandVariables(owner, executionOptions, forced);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Permanent cache folder: {forced}", "itgenaer017");

                    _permanentCacheFolder = forced;
                }
            }
        }

        return _permanentCacheFolder;
    }

    /// <summary>
    /// Gets the incremental data folder for web application.
    /// </summary>
    public string GetIncrementalDataFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (_incrementalDataFolder == null)
        {
            lock (LockIncrementalDataFolder)
            {
                if (_incrementalDataFolder == null)
                {
                    // Override lookup; when it is empty the folder is placed under the root cache.
                    var forced = GetForcedIncrementalDataFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forced))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Determine location of incremental data folder for non-web app.", "itgenaer018");

                        // With the default root cache this yields
                        // "/srv/app/AppData/Cache/incdata".
                        forced = Path.Combine(GetRootCacheFolderInternal(owner, executionOptions), "incdata");
                    }

                    forced = ExpandVariables(owner, executionOptions, forced);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Incremental data folder: {forced}", "itgenaer019");

                    _incrementalDataFolder = forced;
                }
            }
        }

        return _incrementalDataFolder;
    }

    /// <summary>
    /// Gets the HTTP cache folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetHttpCacheFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_httpCacheFolder == null)
        {
            lock (LockHttpCacheFolder)
            {
                if (_httpCacheFolder == null)
                {
                    // HTTP cache override; when it is empty, the subfolder name comes from a
                    // constant on the base class, appended to the root cache folder.
                    var forcedHttpCacheFolder = GetForcedHttpCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedHttpCacheFolder))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Determine location of HTTP cache folder for web app.", "itgenaer030");

                        // Resolving the root cache here also fills that cache if Initialize has
                        // not reached it yet.
                        forcedHttpCacheFolder = Path.Combine(
                            GetRootCacheFolderInternal(owner, executionOptions),
                            Draritix.Basics.BaseEnvironmentHelper.SUBFOLDER_DRARITIX_HTTP_CACHE);
                    }

                    forcedHttpCacheFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedHttpCacheFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"HTTP cache folder: {forcedHttpCacheFolder}", "itgenaer033");

                    _httpCacheFolder = forcedHttpCacheFolder;
                }
            }
        }

        return _httpCacheFolder;
    }

    /// <summary>
    /// Gets the public cache folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetPublicCacheFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_publicCacheFolder == null)
        {
            lock (LockPublicCacheFolder)
            {
                if (_publicCacheFolder == null)
                {
                    var forcedPublicCacheFolder = GetForcedPublicCacheFolder(owner, executionOptions);

                    // Unlike the other fallbacks, this one writes no "determine location" trace
                    // line; only the final path is traced.
                    if (string.IsNullOrEmpty(forcedPublicCacheFolder))
                    {
                        forcedPublicCacheFolder = Path.Combine(
                            GetRootCacheFolderInternal(owner, executionOptions),
                            Draritix.Basics.BaseEnvironmentHelper.SUBFOLDER_DRARITIX_PUBLIC_CACHE);
                    }

                    forcedPublicCacheFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedPublicCacheFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Public cache folder: {forcedPublicCacheFolder}", "itgenaer029");

                    _publicCacheFolder = forcedPublicCacheFolder;
                }
            }
        }

        return _publicCacheFolder;
    }

    /// <summary>
    /// Gets the Data Cache cache folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetDataCacheCacheFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_datacacheCacheFolder == null)
        {
            lock (LockDataCacheCacheFolder)
            {
                if (_datacacheCacheFolder == null)
                {
                    var forcedDataCacheCacheFolder = GetForcedDataCacheCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedDataCacheCacheFolder))
                    {
                        // Default is "<root cache>/datacache", e.g.
                        // "/srv/app/AppData/Cache/datacache".
                        forcedDataCacheCacheFolder = Path.Combine(
                            GetRootCacheFolderInternal(owner, executionOptions), "datacache");
                    }

                    forcedDataCacheCacheFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedDataCacheCacheFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Data Cache cache folder: {forcedDataCacheCacheFolder}", "itgenaer020");

                    _datacacheCacheFolder = forcedDataCacheCacheFolder;
                }
            }
        }

        return _datacacheCacheFolder;
    }

    /// <summary>
    /// Gets the plugins folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetPluginsFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_pluginsFolder == null)
        {
            lock (LockPluginsFolder)
            {
                if (_pluginsFolder == null)
                {
                    // Uses the plugins override; when it is empty the default is
                    // "<contentRoot>/AppData/Plugins".
                    var forcedPluginsFolder = GetForcedPluginsFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedPluginsFolder))
                    {
                        var pathNamePart = Path.Combine(AppDataFolder, "Plugins");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine location of web-based plugins folder '{pathNamePart}'.", "itgenaer021");

                        forcedPluginsFolder = Path.Combine(
                            BasePath, pathNamePart);
                    }

                    forcedPluginsFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedPluginsFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Plugins folder: {forcedPluginsFolder}", "itgenaer022");

                    _pluginsFolder = forcedPluginsFolder;
                }
            }
        }

        return _pluginsFolder;
    }

    /// <summary>
    /// Gets the databases folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetDatabasesFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Forwards to the private method, which holds the caching logic.
        return GetDatabasesFolderInternal(owner, executionOptions);
    }

    /// <summary>
    /// Internal method to get the databases folder.
    /// </summary>
    private string GetDatabasesFolderInternal(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_databasesFolder == null)
        {
            lock (LockDatabasesFolder)
            {
                if (_databasesFolder == null)
                {
                    var forcedDatabasesFolder = GetForcedDatabasesFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(forcedDatabasesFolder))
                    {
                        // Nests the configuration lock inside the databases lock. With the default
                        // configuration this gives "/srv/app/AppData/Config/Databases".
                        forcedDatabasesFolder = Path.Combine(
                            GetConfigurationFolderInternal(owner, executionOptions),
                            "Databases");
                    }

                    forcedDatabasesFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        forcedDatabasesFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Databases folder: {forcedDatabasesFolder}", "itgenaer024");

                    _databasesFolder = forcedDatabasesFolder;
                }
            }
        }

        return _databasesFolder;
    }

    /// <summary>
    /// Gets the configuration folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetConfigurationFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Delegates to the shared internal method, which several other getters also use as their
        // parent folder.
        return GetConfigurationFolderInternal(owner, executionOptions);
    }

    /// <summary>
    /// Gets the keychain folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetKeychainFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_keychainFolder == null)
        {
            lock (LockKeychainFolder)
            {
                if (_keychainFolder == null)
                {
                    var forcedKeychainFolder = GetForcedKeychainFolder(owner, executionOptions);
                    // Differs from the other getters: only a non-empty override is expanded here.
                    if (string.IsNullOrEmpty(forcedKeychainFolder))
                    {
                        // With no override the keychain folder is exactly the configuration
                        // folder, which was already expanded when it was cached, so it is not
                        // expanded a second time.
                        forcedKeychainFolder = GetConfigurationFolderInternal(owner, executionOptions);
                    }
                    else
                    {
                        forcedKeychainFolder = ExpandVariables(
                            owner,
                            executionOptions,
                            forcedKeychainFolder);
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, $"Draritix Keychain folder: {forcedKeychainFolder}", "itgenber068");

                    _keychainFolder = forcedKeychainFolder;
                }
            }
        }

        return _keychainFolder;
    }

    /// <summary>
    /// Internal method to get the configuration folder.
    /// </summary>
    private string GetConfigurationFolderInternal(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Parent of the native call log, databases, keychain, RSA container and execution log
        // paths. It takes no other lock, which keeps the nested locking in those getters free of
        // cycles.
        if (_configurationFolder == null)
        {
            lock (LockConfigurationFolder)
            {
                if (_configurationFolder == null)
                {
                    // Check forced value first
                    var forcedConfigFolder = GetForcedConfigurationFolder(owner, executionOptions);

                    string effectiveConfigFolder;
                    // An override replaces the whole path; otherwise the default is
                    // "<contentRoot>/AppData/Config".
                    if (string.IsNullOrEmpty(forcedConfigFolder))
                    {
                        // Web-based: Use BasePath with AppData subfolder
                        var pathNamePart = Path.Combine(AppDataFolder, "Config");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Determine location of web-based configuration folder '{pathNamePart}'.", "itgenaer025");

                        effectiveConfigFolder = Path.Combine(BasePath, pathNamePart);
                    }
                    else
                    {
                        // The override is used as given and is only changed by the expansion step
                        // below.
                        effectiveConfigFolder = forcedConfigFolder;
                    }

                    // Expand variables once at the end
                    effectiveConfigFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        effectiveConfigFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Configuration folder: {effectiveConfigFolder}", "itgenaer026");

                    _configurationFolder = effectiveConfigFolder;
                }
            }
        }

        return _configurationFolder;
    }

    /// <summary>
    /// Gets the RSA container folder for web application.
    /// </summary>
    string IEnvironmentHelper.GetRsaContainerFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_rsaContainerFolder == null)
        {
            lock (LockRsaContainerFolder)
            {
                if (_rsaContainerFolder == null)
                {
                    // Get configured folder or use Configuration folder
                    var configuredFolder = GetForcedRsaContainerFolder(owner, executionOptions);

                    // When no override is set, the RSA folder becomes "<configuration
                    // folder>/RSA", for example "/srv/app/AppData/Config/RSA".
                    if (string.IsNullOrEmpty(configuredFolder))
                    {
                        // Web-based: Use Configuration folder + "RSA"
                        configuredFolder = Path.Combine(
                            GetConfigurationFolderInternal(owner, executionOptions),
                            "RSA");
                    }

                    // Expand variables once at the end
                    configuredFolder = ExpandVariables(
                        owner,
                        executionOptions,
                        configuredFolder);

                    DraritixTrace.WriteLine(owner, executionOptions, $"RSA container folder: {configuredFolder}", "itgenaer027");

                    _rsaContainerFolder = configuredFolder;
                }
            }
        }

        return _rsaContainerFolder;
    }

    /// <summary>
    /// Gets the execution log file path for web application.
    /// </summary>
    string IEnvironmentHelper.GetExecutionLogFileNamePath(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (_executionLogFileNamePath == null)
        {
            lock (LockExecutionLogFileNamePath)
            {
                if (_executionLogFileNamePath == null)
                {
                    // Check forced value first
                    var forcedValue = Draritix.Basics.BaseEnvironmentHelper.GetForcedExecutionLogFileNamePath(owner, executionOptions);

                    string effectivePath;
                    if (string.IsNullOrEmpty(forcedValue))
                    {
                        // Web-based: Use Configuration folder
                        effectivePath = Path.Combine(
                            GetConfigurationFolderInternal(owner, executionOptions),
                            "executionlog.ndjson");
                    }
                    else
                    {
                        // An override gives the full file path, including the file name.
                        effectivePath = forcedValue;
                    }

                    // Expand variables once at the end
                    effectivePath = ExpandVariables(
                        owner,
                        executionOptions,
                        effectivePath);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Execution log file: {effectivePath}", "itgenaer028");

                    _executionLogFileNamePath = effectivePath;
                }
            }
        }

        return _executionLogFileNamePath;
    }

    /// <summary>
    /// Exposes the base class's databases override through the interface by calling the base
    /// implementation directly.
    /// </summary>
    string IEnvironmentHelper.GetForcedDatabasesFolder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return base.GetForcedDatabasesFolder(owner, executionOptions);
    }
}
