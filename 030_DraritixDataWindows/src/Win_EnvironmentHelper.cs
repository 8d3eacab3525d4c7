/*
 * Works out, once per process, where the program keeps its files on Windows: configuration, trace,
 * log, backup, environment, providers, templates, plugins, databases, keychain, RSA container, the
 * cache tree and the execution log file. It also reports the current user's security identifier.
 * Most getters follow one path: a non-empty value from the matching base-class GetForced… method
 * wins, otherwise a fixed name is appended to the configuration folder or to the root cache
 * folder, the result goes through ExpandVariables, is traced, and is stored in a static field. The
 * configuration folder is the root of every default, and the root cache folder is the parent of
 * the five cache folders. Each value is computed lazily under its own lock and is never cleared
 * here, so whatever overrides are seen on the first call hold for the rest of the process.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

using Draritix.Basics;

namespace Draritix.Data.Windows
{
    /// <summary>
    /// The caches are static, so every instance shares the same resolved paths and creating another
    /// helper does not re-read overrides. Most interface members are explicit and can only be
    /// reached through IEnvironmentHelper. The root cache getter and the four other cache getters
    /// below are public and can be called on the class itself.
    /// </summary>
    public sealed class EnvironmentHelper : BaseEnvironmentHelper, IEnvironmentHelper, ISignedHelper
    {
        /// <summary>
        /// Each field starts null, and null is the only marker for "not yet resolved". A field is
        /// written only inside its own lock, after its value has been fully built, expanded and
        /// traced.
        /// </summary>
        private static string _traceLogFolder;
        private static string _environmentFolder;
        private static string _backupFolder;
        private static string _logFolder;
        private static string _nativeCallLogFolder;
        private static string _providersFolder;
        private static string _templatesFolder;
        /// <summary>
        /// Parent of the HTTP, public, permanent, incremental-data and data-cache folders whenever
        /// those fall back to their defaults, so an override here moves all five of them together.
        /// </summary>
        private static string _rootCacheFolder;
        private static string _httpCacheFolder;
        private static string _publicCacheFolder;
        private static string _permanentCacheFolder;
        private static string _incrementalDataFolder;
        private static string _dataCacheFolder;
        private static string _pluginsFolder;
        private static string _databasesFolder;
        /// <summary>
        /// Base of every default path in this class: directly for most getters, and through the
        /// root cache folder for the cache children. It is also the keychain folder itself when the
        /// keychain has no override.
        /// </summary>
        private static string _configurationFolder;
        private static string _keychainFolder;
        private static string _rsaContainerFolder;
        /// <summary>
        /// Holds a file path, not a folder: without an override it names executionlog.ndjson
        /// directly inside the configuration folder.
        /// </summary>
        private static string _executionLogFileNamePath;

        /// <summary>
        /// Returns the security identifier of the current Windows identity, read through
        /// WindowsIdentity.GetCurrent().User. The owner and executionOptions arguments are not
        /// used. Unlike the folder getters the result is not cached, so each call queries the
        /// identity again.
        /// </summary>
        SecurityIdentifier IEnvironmentHelper.GetSID(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The platform check keeps the Windows-only WindowsIdentity API from being touched on
            // other systems.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return WindowsIdentity.GetCurrent().User;
            }

            // On any non-Windows platform the caller gets null and must handle having no
            // identifier.
            return null;
        }

        /// <summary>
        /// Each cached field has its own lock object, so resolving one folder never blocks a caller
        /// who is waiting for an unrelated folder.
        /// </summary>
        private static readonly object _lockGetTraceLogFolder = new object();

        /// <summary>
        /// Trace folder: the override from GetForcedTraceLogFolder, otherwise Trace under the
        /// configuration folder. With a configuration folder of P\Draritix the default becomes
        /// P\Draritix\Trace before variable expansion.
        /// </summary>
        string IEnvironmentHelper.GetTraceLogFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_traceLogFolder == null)
            {
                // Unlike the other getters, this one resolves the configuration folder before
                // taking its lock, and does so even when an override will win. The configuration
                // lock is therefore never held while waiting on the trace lock here, and any call
                // that finds the trace folder unresolved also resolves and traces the
                // configuration folder.
                string configurationFolder = LocalGetConfigurationFolder(owner, executionOptions);

                // Double-checked locking: the unlocked null test above lets later calls return the
                // cached value without locking. The second test under the lock stops two threads
                // that both saw null from resolving and tracing the same folder twice.
                lock (_lockGetTraceLogFolder)
                {
                    // Afterwards because of lock.
                    if (_traceLogFolder == null)
                    {
                        // The override is whatever the base class supplies; an empty string is
                        // treated the same as null and falls through to the default.
                        string logFolder
                            = GetForcedTraceLogFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(logFolder))
                        {
                            // This entry is written only when the default is used, so its presence
                            // in a trace shows that no override was in effect.
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of trace folder for non-web app.",
                                "itgenehr065",
                                null, null, null, null,
                                LoggingLevel.Info);

                            logFolder
                                = System.IO.Path.Combine(
                                    configurationFolder,
                                    "Trace");
                        }

                        // Expansion runs on both branches, so an override may itself contain
                        // variables. The default is built from an already expanded configuration
                        // folder plus a literal name.
                        logFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                logFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Trace folder: " + logFolder,
                            "itgenehr066",
                            null, null, null, null,
                            LoggingLevel.Info);

                        // Only the finished, expanded value is published. Intermediate values stay
                        // in a local, so a thread on the unlocked fast path never sees an
                        // unexpanded path or a default that an override would replace.
                        _traceLogFolder = logFolder;
                    }
                }
            }

            // Every call after the first returns this cached string, even if the override source
            // would now give a different answer.
            return _traceLogFolder;
        }

        private static readonly object _lockGetEnvironmentFolder = new object();

        /// <summary>
        /// Environment folder: resolved the same way as the trace folder, with Environment as the
        /// default sub-folder. Here the configuration folder is read inside this lock, so the
        /// configuration lock nests under this one.
        /// </summary>
        string IEnvironmentHelper.GetEnvironmentFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_environmentFolder == null)
            {
                lock (_lockGetEnvironmentFolder)
                {
                    // Afterwards because of lock.
                    if (_environmentFolder == null)
                    {
                        // A non-empty override is used as given, apart from the expansion step
                        // below.
                        string environmentFolder
                            = GetForcedEnvironmentFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(environmentFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of environment folder for non-web app.",
                                "itgenehr108",
                                null, null, null, null,
                                LoggingLevel.Info);

                            // LocalGetConfigurationFolder is only called when there is no
                            // override, so with an override this getter does not depend on the
                            // configuration folder at all.
                            environmentFolder
                                = System.IO.Path.Combine(
                                  LocalGetConfigurationFolder(owner, executionOptions),
                                  "Environment");
                        }

                        environmentFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                environmentFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Environment folder: " + environmentFolder,
                            "itgenehr107",
                            null, null, null, null,
                            LoggingLevel.Info);

                        // Assigning the field is the final step, so a later unlocked read sees
                        // either null or this complete path.
                        _environmentFolder = environmentFolder;
                    }
                }
            }

            return _environmentFolder;
        }

        private static readonly object _lockGetBackupFolder = new object();

        /// <summary>
        /// Backup folder: the override from GetForcedBackupFolder, otherwise Backup under the
        /// configuration folder. For example, P\Draritix becomes P\Draritix\Backup.
        /// </summary>
        string IEnvironmentHelper.GetBackupFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_backupFolder == null)
            {
                lock (_lockGetBackupFolder)
                {
                    // Afterwards because of lock.
                    if (_backupFolder == null)
                    {
                        string backupFolder
                            = GetForcedBackupFolder(owner, executionOptions);

                        // An empty override string counts as missing, just as for every other
                        // folder here.
                        if (string.IsNullOrEmpty(backupFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of backup folder for non-web app.",
                                "itgenehr067",
                                null, null, null, null,
                                LoggingLevel.Info);

                            backupFolder
                                = System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "Backup");
                        }

                        // The expanded result is what gets cached and traced, not the raw override
                        // text.
                        backupFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                backupFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Backup folder: " + backupFolder,
                            "itgenehr068",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _backupFolder = backupFolder;
                    }
                }
            }

            return _backupFolder;
        }

        private static readonly object _lockGetLogFolder = new object();

        /// <summary>
        /// Log folder: it has its own override, lock and cache separate from the trace folder. Its
        /// default sub-folder is Log rather than Trace, so the two defaults differ.
        /// </summary>
        string IEnvironmentHelper.GetLogFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_logFolder == null)
            {
                lock (_lockGetLogFolder)
                {
                    // Afterwards because of lock.
                    if (_logFolder == null)
                    {
                        string logFolder
                            = GetForcedLogFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(logFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of log folder for non-web app.",
                                "itgenehr069",
                                null, null, null, null,
                                LoggingLevel.Info);

                            // Example: a configuration folder of P\Draritix gives P\Draritix\Log.
                            logFolder
                                = System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "Log");
                        }

                        logFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                logFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Log folder: " + logFolder,
                            "itgenehr070",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _logFolder = logFolder;
                    }
                }
            }

            return _logFolder;
        }

        private static readonly object _lockGetNativeCallLogFolder = new object();

        /// <summary>
        /// Native call log folder: the override is read through GetForcedNativeCallFolder, and the
        /// default is NativeLog under the configuration folder.
        /// </summary>
        string IEnvironmentHelper.GetNativeCallLogFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_nativeCallLogFolder == null)
            {
                lock (_lockGetNativeCallLogFolder)
                {
                    // Afterwards because of lock.
                    if (_nativeCallLogFolder == null)
                    {
                        string nativeCallLogFolder
                            = GetForcedNativeCallFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(nativeCallLogFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of native call log folder for non-web app.",
                                "itgenehr071",
                                null, null, null, null,
                                LoggingLevel.Info);

                            // Example: P\Draritix becomes P\Draritix\NativeLog.
                            nativeCallLogFolder
                                = System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "NativeLog");
                        }

                        nativeCallLogFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                nativeCallLogFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Native call log folder: " + nativeCallLogFolder,
                            "itgenehr072",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _nativeCallLogFolder = nativeCallLogFolder;
                    }
                }
            }

            return _nativeCallLogFolder;
        }

        private static readonly object _lockGetProvidersFolder = new object();

        /// <summary>
        /// Providers folder: the override from GetForcedProvidersFolder, otherwise Providers under
        /// the configuration folder.
        /// </summary>
        string IEnvironmentHelper.GetProvidersFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_providersFolder == null)
            {
                lock (_lockGetProvidersFolder)
                {
                    // Afterwards because of lock.
                    if (_providersFolder == null)
                    {
                        string providersFolder
                            = GetForcedProvidersFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(providersFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of providers folder for non-web app.",
                                "itgenehr073",
                                null, null, null, null,
                                LoggingLevel.Info);

                            providersFolder
                                = System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "Providers");
                        }

                        // Expansion happens after the choice between override and default, so both
                        // are treated alike.
                        providersFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                providersFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Providers folder: " + providersFolder,
                            "itgenehr074",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _providersFolder = providersFolder;
                    }
                }
            }

            return _providersFolder;
        }

        private static readonly object _lockGetTemplatesFolder = new object();

        /// <summary>
        /// Templates folder: the override from GetForcedTemplatesFolder, otherwise Templates under
        /// the configuration folder.
        /// </summary>
        string IEnvironmentHelper.GetTemplatesFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_templatesFolder == null)
            {
                lock (_lockGetTemplatesFolder)
                {
                    // Afterwards because of lock.
                    if (_templatesFolder == null)
                    {
                        string templatesFolder = GetForcedTemplatesFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(templatesFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of templates folder for non-web app.",
                                "itgenehr075",
                                null, null, null, null,
                                LoggingLevel.Info);

                            templatesFolder
                                = System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "Templates");
                        }

                        templatesFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                templatesFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Templates folder: " + templatesFolder,
                            "itgenehr076",
                            null, null, null, null,
                            LoggingLevel.Info);

                        // Once this is set, the override is never consulted again for the rest of
                        // the process.
                        _templatesFolder = templatesFolder;
                    }
                }
            }

            return _templatesFolder;
        }

        private static readonly object _lockGetRootCacheFolder = new object();

        /// <summary>
        /// Root of the cache tree: the override from GetForcedRootCacheFolder, otherwise Cache
        /// under the configuration folder, e.g. P\Draritix\Cache. When a cache child getter calls
        /// this, the child's lock is already held. This lock may then take the configuration lock,
        /// giving the nesting order child, then root cache, then configuration.
        /// </summary>
        public string GetRootCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_rootCacheFolder == null)
            {
                lock (_lockGetRootCacheFolder)
                {
                    // Afterwards because of lock.
                    if (_rootCacheFolder == null)
                    {
                        string rootCacheFolder
                            = GetForcedRootCacheFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(rootCacheFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of root cache folder for non-web app.",
                                "itgenehr077",
                                null, null, null, null,
                                LoggingLevel.Info);

                            // The configuration lock is taken here while the root cache lock is
                            // held, so the configuration getter must not call back into this
                            // method.
                            rootCacheFolder
                                = System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "Cache");
                        }

                        rootCacheFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                rootCacheFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Root cache folder: " + rootCacheFolder,
                            "itgenehr078",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _rootCacheFolder = rootCacheFolder;
                    }
                }
            }

            return _rootCacheFolder;
        }

        private static readonly object _lockGetHttpCacheFolder = new object();

        /// <summary>
        /// HTTP cache folder. Without an override it lies under the root cache folder, in the
        /// sub-folder named by the base class constant SUBFOLDER_DRARITIX_HTTP_CACHE. Overriding
        /// the root cache moves this folder too, but an override of this folder ignores the root
        /// entirely.
        /// </summary>
        public string GetHttpCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_httpCacheFolder == null)
            {
                lock (_lockGetHttpCacheFolder)
                {
                    // Afterwards because of lock.
                    if (_httpCacheFolder == null)
                    {
                        string httpCacheFolder
                            = GetForcedHttpCacheFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(httpCacheFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of HTTP cache folder for non-web app.",
                                "itgenehr079",
                                null, null, null, null,
                                LoggingLevel.Info);

                            // GetRootCacheFolder returns an already expanded path, and the
                            // combined path is passed through ExpandVariables once more below.
                            httpCacheFolder
                                = System.IO.Path.Combine(
                                    GetRootCacheFolder(owner, executionOptions),
                                    Draritix.Basics.BaseEnvironmentHelper.SUBFOLDER_DRARITIX_HTTP_CACHE);
                        }

                        httpCacheFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                httpCacheFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "HTTP cache folder: " + httpCacheFolder,
                            "itgenehr080",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _httpCacheFolder = httpCacheFolder;
                    }
                }
            }

            return _httpCacheFolder;
        }

        private static readonly object _lockGetPublicCacheFolder = new object();

        /// <summary>
        /// Public cache folder: the override from GetForcedPublicCacheFolder, otherwise the
        /// sub-folder named by SUBFOLDER_DRARITIX_PUBLIC_CACHE under the root cache folder.
        /// </summary>
        public string GetPublicCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_publicCacheFolder == null)
            {
                lock (_lockGetPublicCacheFolder)
                {
                    // Afterwards because of lock.
                    if (_publicCacheFolder == null)
                    {
                        string publicCacheFolder
                            = GetForcedPublicCacheFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(publicCacheFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of public cache folder for non-web app.",
                                "itgenehr101",
                                null, null, null, null,
                                LoggingLevel.Info);

                            // Calling the root cache getter here resolves and caches the root as a
                            // side effect, if it was not already resolved.
                            publicCacheFolder
                                = System.IO.Path.Combine(
                                    GetRootCacheFolder(owner, executionOptions),
                                    Draritix.Basics.BaseEnvironmentHelper.SUBFOLDER_DRARITIX_PUBLIC_CACHE);
                        }

                        publicCacheFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                publicCacheFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Public cache folder: " + publicCacheFolder,
                            "itgenehr102",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _publicCacheFolder = publicCacheFolder;
                    }
                }
            }

            return _publicCacheFolder;
        }

        private static readonly object _lockGetPermanentCacheFolder = new object();

        /// <summary>
        /// Permanent cache folder: the override from GetForcedPermanentCacheFolder, otherwise
        /// permanent under the root cache folder. A root of P\Draritix\Cache gives
        /// P\Draritix\Cache\permanent.
        /// </summary>
        public string GetPermanentCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_permanentCacheFolder == null)
            {
                lock (_lockGetPermanentCacheFolder)
                {
                    // Afterwards because of lock.
                    if (_permanentCacheFolder == null)
                    {
                        string permanentCacheFolder
                            = GetForcedPermanentCacheFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(permanentCacheFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of permanent cache folder for non-web app.",
                                "itgenehr081",
                                null, null, null, null,
                                LoggingLevel.Info);

                            permanentCacheFolder
                                = System.IO.Path.Combine(
                                    GetRootCacheFolder(owner, executionOptions),
                                    "permanent");
                        }

                        permanentCacheFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                permanentCacheFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Permanent cache folder: " + permanentCacheFolder,
                            "itgenehr082",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _permanentCacheFolder = permanentCacheFolder;
                    }
                }
            }

            return _permanentCacheFolder;
        }

        private static readonly object _lockGetIncrementalDataFolder = new object();

        /// <summary>
        /// Incremental data folder: the override from GetForcedIncrementalDataFolder, otherwise
        /// incdata under the root cache folder, e.g. P\Draritix\Cache\incdata.
        /// </summary>
        public string GetIncrementalDataFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_incrementalDataFolder == null)
            {
                lock (_lockGetIncrementalDataFolder)
                {
                    // Afterwards because of lock.
                    if (_incrementalDataFolder == null)
                    {
                        string incrementalDataFolder
                            = GetForcedIncrementalDataFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(incrementalDataFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of incremental data folder for non-web app.",
                                "itgenehr083",
                                null, null, null, null,
                                LoggingLevel.Info);

                            incrementalDataFolder
                                = System.IO.Path.Combine(
                                    GetRootCacheFolder(owner, executionOptions),
                                    "incdata");
                        }

                        incrementalDataFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                incrementalDataFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Incremental data folder: " + incrementalDataFolder,
                            "itgenehr084",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _incrementalDataFolder = incrementalDataFolder;
                    }
                }
            }

            return _incrementalDataFolder;
        }

        private static readonly object _lockGetDataCacheFolder = new object();

        /// <summary>
        /// Backed by _dataCacheFolder and _lockGetDataCacheFolder. The override comes from
        /// GetForcedDataCacheCacheFolder, and the default is datacache under the root cache folder,
        /// e.g. P\Draritix\Cache\datacache.
        /// </summary>
        public string GetDataCacheCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_dataCacheFolder == null)
            {
                lock (_lockGetDataCacheFolder)
                {
                    // Afterwards because of lock.
                    if (_dataCacheFolder == null)
                    {
                        string dataCacheFolder
                            = GetForcedDataCacheCacheFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(dataCacheFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of Data Cache cache folder for non-web app.",
                                "itgenehr085",
                                null, null, null, null,
                                LoggingLevel.Info);

                            dataCacheFolder
                                = System.IO.Path.Combine(
                                    GetRootCacheFolder(owner, executionOptions),
                                    "datacache");
                        }

                        dataCacheFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                dataCacheFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Data Cache cache folder: " + dataCacheFolder,
                            "itgenehr086",
                            null, null, null, null,
                            LoggingLevel.Info);

                        // Like the other cache children, this value is fixed after the first call
                        // even if the root cache folder was resolved differently in a later setup.
                        _dataCacheFolder = dataCacheFolder;
                    }
                }
            }

            return _dataCacheFolder;
        }

        private static readonly object _lockGetPluginsFolder = new object();

        /// <summary>
        /// Plugins folder: the override from GetForcedPluginsFolder, otherwise Plugins directly
        /// under the configuration folder rather than under the cache tree.
        /// </summary>
        string IEnvironmentHelper.GetPluginsFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_pluginsFolder == null)
            {
                lock (_lockGetPluginsFolder)
                {
                    // Afterwards because of lock.
                    if (_pluginsFolder == null)
                    {
                        string pluginsFolder
                            = GetForcedPluginsFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(pluginsFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of plugins folder for non-web app.",
                                "itgenehr087",
                                null, null, null, null,
                                LoggingLevel.Info);

                            pluginsFolder
                                = System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "Plugins");
                        }

                        pluginsFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                pluginsFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Plugins folder: " + pluginsFolder,
                            "itgenehr088",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _pluginsFolder = pluginsFolder;
                    }
                }
            }

            return _pluginsFolder;
        }

        private static readonly object _lockGetDatabasesFolder = new object();

        /// <summary>
        /// Databases folder: the override from GetForcedDatabasesFolder, otherwise Databases under
        /// the configuration folder. The same override is also exposed unresolved through the
        /// explicit member at the end of the class.
        /// </summary>
        string IEnvironmentHelper.GetDatabasesFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_databasesFolder == null)
            {
                lock (_lockGetDatabasesFolder)
                {
                    // Afterwards because of lock.
                    if (_databasesFolder == null)
                    {
                        string databasesFolder
                            = GetForcedDatabasesFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(databasesFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of databases folder as the sub-folder of the configuration folder.",
                                "itgenehr090",
                                null, null, null, null,
                                LoggingLevel.Info);

                            databasesFolder
                                = System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "Databases");
                        }

                        databasesFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                databasesFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Databases folder: " + databasesFolder,
                            "itgenehr091",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _databasesFolder = databasesFolder;
                    }
                }
            }

            return _databasesFolder;
        }

        /// <summary>
        /// Interface entry point. The work and the caching live in LocalGetConfigurationFolder,
        /// which the other getters call directly.
        /// </summary>
        string IEnvironmentHelper.GetConfigurationFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            return LocalGetConfigurationFolder(owner, executionOptions);
        }

        private static readonly object _lockGetKeychainFolder = new object();

        /// <summary>
        /// Keychain folder, which departs from the common pattern. Without an override it is the
        /// configuration folder itself, with no sub-folder and no trace entry noting the default.
        /// ExpandVariables runs only on an override, because the configuration folder comes back
        /// already expanded.
        /// </summary>
        string IEnvironmentHelper.GetKeychainFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_keychainFolder == null)
            {
                lock (_lockGetKeychainFolder)
                {
                    // Afterwards because of lock.
                    if (_keychainFolder == null)
                    {
                        string keychainFolder =
                            GetForcedKeychainFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(keychainFolder))
                        {
                            // Use default folder.
                            keychainFolder = LocalGetConfigurationFolder(owner, executionOptions);
                        }
                        else
                        {
                            keychainFolder = ExpandVariables(owner, executionOptions, keychainFolder);
                        }

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Draritix Keychain folder: " +
                            keychainFolder,
                            "itgenber063",
                            null, null, null, null,
                            LoggingLevel.Info);

                        // Published only after the trace entry, like the other fields, so the fast
                        // path returns a complete value.
                        _keychainFolder = keychainFolder;
                    }
                }
            }

            return _keychainFolder;
        }

        /// <summary>
        /// Every other getter may hold its own lock while it waits on this one, so code reached
        /// from LocalGetConfigurationFolder must not call any of those getters.
        /// </summary>
        private static readonly object _lockLocalGetConfigurationFolder = new object();

        /// <summary>
        /// The root of most defaults. The override wins; otherwise the path is "Draritix" under the
        /// user profile directory. This lock takes no other lock, so it can safely be nested inside
        /// the others.
        /// </summary>
        private string LocalGetConfigurationFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_configurationFolder == null)
            {
                lock (_lockLocalGetConfigurationFolder)
                {
                    // Afterwards because of lock.
                    if (_configurationFolder == null)
                    {
                        // An override here moves every default in this class at once, except where
                        // a more specific override exists for a given folder.
                        string configurationFolder = GetForcedConfigurationFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(configurationFolder))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                "Determine location of configuration folder for non-web app.",
                                "itgenehr093",
                                null, null, null, null,
                                LoggingLevel.Info);

                            // Example: a user profile directory P gives P\Draritix. Defaults built
                            // from it include P\Draritix\Log, P\Draritix\Cache and
                            // P\Draritix\executionlog.ndjson.
                            configurationFolder
                                = System.IO.Path.Combine(
                                    Draritix.Basics.FileBasicUtility
                                           .GetUserProfileDirectory(owner, executionOptions),
                                    "Draritix");
                        }

                        // Expanding here means every caller, and every default built from this
                        // value, receives an already expanded base path.
                        configurationFolder
                            = ExpandVariables(
                                owner, executionOptions,
                                configurationFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Configuration folder: " + configurationFolder,
                            "itgenehr094",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _configurationFolder = configurationFolder;
                    }
                }
            }

            // Both the interface getter and all internal callers receive this one cached string.
            return _configurationFolder;
        }

        private static readonly object _lockGetRsaContainerFolder = new object();

        /// <summary>
        /// RSA container folder: the override from GetForcedRsaContainerFolder, otherwise RSA under
        /// the configuration folder. Unlike most getters, no trace entry marks that the default was
        /// chosen; only the final path is traced.
        /// </summary>
        string IEnvironmentHelper.GetRsaContainerFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_rsaContainerFolder == null)
            {
                lock (_lockGetRsaContainerFolder)
                {
                    // Afterwards because of lock.
                    if (_rsaContainerFolder == null)
                    {
                        string rsaContainerFolder =
                            GetForcedRsaContainerFolder(owner, executionOptions);

                        if (string.IsNullOrEmpty(rsaContainerFolder))
                        {
                            rsaContainerFolder =
                                System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "RSA");
                        }

                        // Expansion applies to the override and the default alike, as in most
                        // other getters.
                        rsaContainerFolder = ExpandVariables(owner, executionOptions, rsaContainerFolder);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "RSA container folder: " +
                            rsaContainerFolder,
                            "itgenehr095",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _rsaContainerFolder = rsaContainerFolder;
                    }
                }
            }

            return _rsaContainerFolder;
        }

        private static readonly object _lockLocalGetExecutionLogFileNamePath = new object();

        /// <summary>
        /// Execution log file path: the override from GetForcedExecutionLogFileNamePath, otherwise
        /// executionlog.ndjson in the configuration folder, e.g. P\Draritix\executionlog.ndjson.
        /// Despite its name, the lock used here guards only this value.
        /// </summary>
        string IEnvironmentHelper.GetExecutionLogFileNamePath(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_executionLogFileNamePath == null)
            {
                lock (_lockLocalGetExecutionLogFileNamePath)
                {
                    // Afterwards because of lock.
                    if (_executionLogFileNamePath == null)
                    {
                        string executionLogFileNamePath =
                            GetForcedExecutionLogFileNamePath(owner, executionOptions);

                        if (string.IsNullOrEmpty(executionLogFileNamePath))
                        {
                            executionLogFileNamePath =
                                System.IO.Path.Combine(
                                    LocalGetConfigurationFolder(owner, executionOptions),
                                    "executionlog.ndjson");
                        }

                        // The file name is expanded with the rest of the path, so an override can
                        // place variables in the file name as well as the folder.
                        executionLogFileNamePath = ExpandVariables(owner, executionOptions, executionLogFileNamePath);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Execution log file: " +
                            executionLogFileNamePath,
                            "itgenehr096",
                            null, null, null, null,
                            LoggingLevel.Info);

                        _executionLogFileNamePath = executionLogFileNamePath;
                    }
                }
            }

            // Callers receive only the path string from this getter.
            return _executionLogFileNamePath;
        }

        /// <summary>
        /// Forwards to the base implementation, so code holding IEnvironmentHelper can read the
        /// databases override as the base class computes it. This skips the default fallback, the
        /// expansion and the caching that GetDatabasesFolder applies.
        /// </summary>
        string IEnvironmentHelper.GetForcedDatabasesFolder(GlobalState owner, ExecutionOptions executionOptions)
        {
            return base.GetForcedDatabasesFolder(owner, executionOptions);
        }
    }
}
