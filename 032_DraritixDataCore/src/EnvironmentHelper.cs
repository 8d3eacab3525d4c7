/*
 * Resolves and caches the folder and file locations a non-web app uses, each with the same steps:
 * check a static field, take that field's own lock, check again, ask the base class for a forced
 * value, fall back to a default path, expand variables, trace the result and store it. The
 * configuration folder is the root of most defaults. The root cache folder is built on it, and the
 * cache subfolders are built on the root cache folder, so their locks nest one way only within
 * this class. Every cached value is static, so it is shared by all instances, and nothing in this
 * class resets it once set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;

using Draritix.Basics;

using Microsoft.Win32;

namespace Draritix.Data.Core;

/// <summary>
/// Locations of folders and files used by a non-web app.
/// </summary>
public sealed class EnvironmentHelper : BaseEnvironmentHelper, IEnvironmentHelper, ISignedHelper
{
    /// <inheritdoc />
    System.Security.Principal.SecurityIdentifier IEnvironmentHelper.GetSID(
        GlobalState globalState,
        ExecutionOptions executionOptions)
    {
        // Only Windows gets a security identifier; every other platform gets null without calling
        // into FileBasicUtility.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            // The null-conditional operator makes the result null when no Windows identity comes
            // back, rather than throwing.
            return FileBasicUtility.GetUserWindowsIdentity(globalState, executionOptions)?.User;
        }

        // Callers must handle null here, because non-Windows platforms always reach this line.
        return null;
    }


    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object TraceLogFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mTraceLogFolder;

    /// <summary>
    /// Unlike the other getters, this one resolves the configuration folder before taking its own
    /// lock. The configuration folder's lock is then never held inside TraceLogFolderLock, but that
    /// lookup still runs on every call until the trace folder is cached.
    /// </summary>
    string IEnvironmentHelper.GetTraceLogFolder(GlobalState globalState, ExecutionOptions executionOptions)
    {
        // The unlocked check lets calls skip the lock once the value is cached. The second check
        // inside the lock stops two threads that both saw null from resolving and tracing the
        // folder twice.
        if (mTraceLogFolder == null)
        {
            string configurationFolder = ((IEnvironmentHelper)this).GetConfigurationFolder(globalState, executionOptions);

            lock (TraceLogFolderLock)
            {
                if (mTraceLogFolder == null)
                {
                    // A null or empty forced value from the base class means no override is set,
                    // so the default below is used instead.
                    string value = GetForcedTraceLogFolder(globalState, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(
                            globalState, executionOptions,
                            "Determine location of trace folder for non-web app.", "itgenehr032");

                        // Default is a subfolder of the configuration folder. For example, a
                        // configuration folder of /home/u/Draritix gives /home/u/Draritix/Trace.
                        value = Path.Combine(configurationFolder, "Trace");
                    }

                    // Expansion runs on both paths, so a forced value and the built default are
                    // treated alike before caching.
                    value = ExpandVariables(globalState, executionOptions, value);

                    DraritixTrace.WriteLine(globalState, executionOptions, "Trace folder: " + value, "itgenehr001");

                    // The field is written only after expansion and tracing, so a thread passing
                    // the unlocked check sees either null or the finished value, never a
                    // half-built path.
                    mTraceLogFolder = value;
                }
            }
        }

        return mTraceLogFolder;
    }


    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object EnvironmentFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mEnvironmentFolder;

    /// <summary>
    /// Same double-checked pattern as the trace folder, but the configuration folder is fetched
    /// inside EnvironmentFolderLock. That nests ConfigurationFolderLock within it.
    /// </summary>
    string IEnvironmentHelper.GetEnvironmentFolder(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (mEnvironmentFolder == null)
        {
            lock (EnvironmentFolderLock)
            {
                if (mEnvironmentFolder == null)
                {
                    // An override from the base class wins. Only a null or empty result falls
                    // through to the default.
                    string value = GetForcedEnvironmentFolder(globalState, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(
                            globalState, executionOptions,
                            "Determine location of environment folder for non-web app.", "itgenehr103");

                        // The default is the Environment subfolder of the configuration folder,
                        // for example /home/u/Draritix/Environment.
                        value   = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(globalState, executionOptions),
                            "Environment");
                    }

                    // The configuration folder part has already been expanded once; the combined
                    // path goes through ExpandVariables again.
                    value = ExpandVariables(globalState, executionOptions, value);

                    DraritixTrace.WriteLine(globalState, executionOptions,
                        "Environment folder: " + value, "itgenehr104");

                    // The field is assigned last, so the unlocked check at the top never returns
                    // an unexpanded value.
                    mEnvironmentFolder = value;
                }
            }
        }

        return mEnvironmentFolder;
    }

  
    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object BackupFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mBackupFolder;

    /// <summary>
    /// Resolves the backup folder once per process, with the same lock-check-resolve-store steps as
    /// the other folders.
    /// </summary>
    string IEnvironmentHelper.GetBackupFolder(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (mBackupFolder == null)
        {
            lock (BackupFolderLock)
            {
                if (mBackupFolder == null)
                {
                    // A forced backup folder from the base class replaces the default completely;
                    // it is not combined with the configuration folder.
                    string value = GetForcedBackupFolder(globalState, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(globalState, executionOptions,
                            "Determine location of backup folder for non-web app.", "itgenehr002");

                        // The default is the Backup subfolder of the configuration folder, for
                        // example /home/u/Draritix/Backup.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(globalState, executionOptions),
                            "Backup");
                    }

                    value = ExpandVariables(globalState, executionOptions, value);

                    DraritixTrace.WriteLine(globalState, executionOptions,
                        "Backup folder: " + value, "itgenehr003");

                    // The cached value is static, so later calls from any instance return this
                    // same path.
                    mBackupFolder = value;
                }
            }
        }

        return mBackupFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object LogFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mLogFolder;

    /// <summary>
    /// Resolves the log folder, which is separate from the trace folder and from the execution log
    /// file path.
    /// </summary>
    string IEnvironmentHelper.GetLogFolder(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (mLogFolder == null)
        {
            lock (LogFolderLock)
            {
                if (mLogFolder == null)
                {
                    // A null or empty forced log folder selects the default.
                    string value = GetForcedLogFolder(globalState, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(globalState, executionOptions,
                            "Determine location of log folder for non-web app.", "itgenehr004");

                        // The default is the Log subfolder of the configuration folder, for
                        // example /home/u/Draritix/Log.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(globalState, executionOptions),
                            "Log");
                    }

                    value = ExpandVariables(globalState, executionOptions, value);

                    DraritixTrace.WriteLine(globalState, executionOptions,
                        "Log folder: " + value, "itgenehr005");

                    // The field is stored only after the trace line, so the trace shows the exact
                    // value that is cached.
                    mLogFolder = value;
                }
            }
        }

        return mLogFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object NativeCallLogFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mNativeCallLogFolder;

    /// <summary>
    /// Resolves the folder for native call logs, using the override from GetForcedNativeCallFolder.
    /// </summary>
    string IEnvironmentHelper.GetNativeCallLogFolder(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (mNativeCallLogFolder == null)
        {
            lock (NativeCallLogFolderLock)
            {
                if (mNativeCallLogFolder == null)
                {
                    string value = GetForcedNativeCallFolder(globalState, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(globalState, executionOptions,
                            "Determine location of native call log folder for non-web app.", "itgenehr006");

                        // The default is the NativeLog subfolder of the configuration folder, for
                        // example /home/u/Draritix/NativeLog.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(globalState, executionOptions),
                            "NativeLog");
                    }

                    value = ExpandVariables(globalState, executionOptions, value);

                    DraritixTrace.WriteLine(globalState, executionOptions,
                        "Native call log folder: " + value, "itgenehr007");

                    // The field is assigned last, after expansion, keeping the double-checked read
                    // consistent.
                    mNativeCallLogFolder = value;
                }
            }
        }

        return mNativeCallLogFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object ProvidersFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mProvidersFolder;

    /// <summary>
    /// Resolves the providers folder once and caches it for all later calls.
    /// </summary>
    string IEnvironmentHelper.GetProvidersFolder(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (mProvidersFolder == null)
        {
            lock (ProvidersFolderLock)
            {
                if (mProvidersFolder == null)
                {
                    string value = GetForcedProvidersFolder(globalState, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(globalState, executionOptions,
                            "Determine location of providers folder for non-web app.", "itgenehr008");

                        // The default is the Providers subfolder of the configuration folder, for
                        // example /home/u/Draritix/Providers.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(globalState, executionOptions),
                            "Providers");
                    }

                    value = ExpandVariables(globalState, executionOptions, value);

                    DraritixTrace.WriteLine(globalState, executionOptions,
                        "Providers folder: " + value, "itgenehr009");

                    mProvidersFolder = value;
                }
            }
        }

        return mProvidersFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object TemplatesFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mTemplatesFolder;

    /// <summary>
    /// Resolves the templates folder with the same override-then-default steps.
    /// </summary>
    string IEnvironmentHelper.GetTemplatesFolder(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (mTemplatesFolder == null)
        {
            lock (TemplatesFolderLock)
            {
                if (mTemplatesFolder == null)
                {
                    string value = GetForcedTemplatesFolder(globalState, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(globalState, executionOptions,
                            "Determine location of templates folder for non-web app.", "itgenehr010");

                        // The default is the Templates subfolder of the configuration folder, for
                        // example /home/u/Draritix/Templates.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(globalState, executionOptions),
                            "Templates");
                    }

                    value = ExpandVariables(globalState, executionOptions, value);

                    DraritixTrace.WriteLine(globalState, executionOptions,
                        "Templates folder: " + value, "itgenehr011");

                    mTemplatesFolder = value;
                }
            }
        }

        return mTemplatesFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object CacheRootFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mCacheRootFolder;

    /// <summary>
    /// Public rather than an explicit interface member, so the cache subfolder getters below can
    /// call it directly. Its lock is taken inside theirs, and ConfigurationFolderLock is taken
    /// inside this one.
    /// </summary>
    public string GetRootCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (mCacheRootFolder == null)
        {
            lock (CacheRootFolderLock)
            {
                if (mCacheRootFolder == null)
                {
                    // An override here also moves every cache subfolder whose own override is
                    // empty, because they are built on this folder.
                    string value = GetForcedRootCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of root cache folder for non-web app.", "itgenehr012");

                        // The default is the Cache subfolder of the configuration folder, for
                        // example /home/u/Draritix/Cache.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(owner, executionOptions),
                            "Cache");
                    }

                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions, "Root cache folder: " + value, "itgenehr013");

                    // Once stored, later changes to the forced root cache folder have no effect on
                    // this or on already cached subfolders.
                    mCacheRootFolder = value;
                }
            }
        }

        return mCacheRootFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object CacheHttpFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mCacheHttpFolder;

    /// <summary>
    /// Resolves the HTTP cache folder under the root cache folder. CacheHttpFolderLock is held
    /// while GetRootCacheFolder takes its own lock, and that one in turn the configuration lock.
    /// </summary>
    public string GetHttpCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (mCacheHttpFolder == null)
        {
            lock (CacheHttpFolderLock)
            {
                if (mCacheHttpFolder == null)
                {
                    // A forced HTTP cache folder is used as is and does not have to lie under the
                    // root cache folder.
                    string value = GetForcedHttpCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of HTTP cache folder for non-web app.", "itgenehr014");

                        // The subfolder name comes from a constant of the base class. The root
                        // cache folder is resolved, and cached, first if needed.
                        value = Path.Combine(GetRootCacheFolder(owner, executionOptions),
                            BaseEnvironmentHelper.SUBFOLDER_DRARITIX_HTTP_CACHE);
                    }

                    // The root cache part was already expanded when it was cached; the combined
                    // path is expanded again here.
                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions, "HTTP cache folder: " + value, "itgenehr015");

                    // The field is set only after the full path is built, so concurrent callers
                    // never see a partial value.
                    mCacheHttpFolder = value;
                }
            }
        }

        return mCacheHttpFolder;
    }
    
    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object CachePublicFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mCachePublicFolder;
    
    /// <summary>
    /// ✅ Public folder for temporary public download artefacts.
    /// </summary>
    /// <param name="owner">Instance owning the object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <returns>Public folder.</returns>
    public string GetPublicCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same double-checked pattern as the HTTP cache folder, with CachePublicFolderLock outside
        // the root cache lock.
        if (mCachePublicFolder == null)
        {
            lock (CachePublicFolderLock)
            {
                if (mCachePublicFolder == null)
                {
                    // A non-empty forced public cache folder bypasses the root cache folder
                    // entirely.
                    string value = GetForcedPublicCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of public cache folder for non-web app.", "itgenehr099");

                        // The default subfolder name is a base class constant, combined with the
                        // resolved root cache folder.
                        value = Path.Combine(GetRootCacheFolder(owner, executionOptions),
                            BaseEnvironmentHelper.SUBFOLDER_DRARITIX_PUBLIC_CACHE);
                    }

                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions, "Public cache folder: " + value, "itgenehr100");

                    // The value is cached for the life of the process, so all callers share one
                    // public folder.
                    mCachePublicFolder = value;
                }
            }
        }

        return mCachePublicFolder;
    }

    
    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object CachePermanentFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mCachePermanentFolder;
    
    /// <summary>
    /// ✅ Permanent folder for storing persistent files.
    /// </summary>
    /// <param name="owner">Instance owning the object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <returns>Permanent folder.</returns>
    public string GetPermanentCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Default is the lowercase "permanent" subfolder of the root cache folder. For example,
        // /home/u/Draritix/Cache/permanent.
        if (mCachePermanentFolder == null)
        {
            // CachePermanentFolderLock is taken first, and the root cache lock is taken inside it
            // if the default is needed.
            lock (CachePermanentFolderLock)
            {
                if (mCachePermanentFolder == null)
                {
                    // A forced permanent folder takes precedence and need not sit under the cache
                    // root.
                    string value = GetForcedPermanentCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of permanent cache folder for non-web app.", "itgenehr016");

                        value = Path.Combine(GetRootCacheFolder(owner, executionOptions), "permanent");
                    }

                    // The combined default is expanded once more, like the other cache subfolders.
                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions, "Permanent cache folder: " + value, "itgenehr017");

                    mCachePermanentFolder = value;
                }
            }
        }

        return mCachePermanentFolder;
    }


    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object CacheIncrementalDataFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mCacheIncrementalDataFolder;

    /// <summary>
    /// Folder for incremental data.
    /// </summary>
    /// <param name="owner">Instance owning the object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <returns>Folder for incremental data.</returns>
    public string GetIncrementalDataFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Resolves the folder for incremental data with the same steps as the other cache
        // subfolders.
        if (mCacheIncrementalDataFolder == null)
        {
            lock (CacheIncrementalDataFolderLock)
            {
                if (mCacheIncrementalDataFolder == null)
                {
                    // A null or empty forced value selects the default under the root cache
                    // folder.
                    string value = GetForcedIncrementalDataFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of incremental data folder for non-web app.", "itgenehr018");

                        // The default is the lowercase incdata subfolder of the root cache folder,
                        // for example /home/u/Draritix/Cache/incdata.
                        value = Path.Combine(GetRootCacheFolder(owner, executionOptions), "incdata");
                    }

                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions, "Incremental data folder: " + value, "itgenehr019");

                    // The field is assigned last, after tracing, so the unlocked check sees only
                    // the finished path.
                    mCacheIncrementalDataFolder = value;
                }
            }
        }

        return mCacheIncrementalDataFolder;
    }
    
    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object CacheDataCacheFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mCacheDataCacheFolder;

    /// <summary>
    /// Folder for the local Data Cache.
    /// </summary>
    /// <param name="owner">Instance owning the object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <returns>Folder for the local Data Cache.</returns>
    public string GetDataCacheCacheFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Resolves the local Data Cache folder; the method name repeats "Cache" because this is
        // the Data Cache's folder inside the cache root.
        if (mCacheDataCacheFolder == null)
        {
            lock (CacheDataCacheFolderLock)
            {
                if (mCacheDataCacheFolder == null)
                {
                    // An override from the base class wins; only null or empty falls through.
                    string value = GetForcedDataCacheCacheFolder(owner, executionOptions);

                    if (string.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of Data Cache cache folder for non-web app.", "itgenehr020");

                        // The default is the lowercase datacache subfolder of the root cache
                        // folder, for example /home/u/Draritix/Cache/datacache.
                        value = Path.Combine(GetRootCacheFolder(owner, executionOptions), "datacache");
                    }

                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions, "Data Cache cache folder: " + value, "itgenehr021");

                    // The value is cached statically, so every instance returns this same folder
                    // from now on.
                    mCacheDataCacheFolder = value;
                }
            }
        }

        return mCacheDataCacheFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object PluginsFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mPluginsFolder;

    /// <summary>
    /// Resolves the plugins folder under the configuration folder, taking ConfigurationFolderLock
    /// inside PluginsFolderLock if the default is needed.
    /// </summary>
    string IEnvironmentHelper.GetPluginsFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (mPluginsFolder == null)
        {
            lock (PluginsFolderLock)
            {
                if (mPluginsFolder == null)
                {
                    string value = GetForcedPluginsFolder(owner, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of plugins folder for non-web app.", "itgenehr022");

                        // The default is the Plugins subfolder of the configuration folder, for
                        // example /home/u/Draritix/Plugins.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(owner, executionOptions),
                            "Plugins");
                    }

                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Plugins folder: " + value, "itgenehr023");

                    mPluginsFolder = value;
                }
            }
        }

        return mPluginsFolder;
    }

    /// <summary>
    /// Makes the base class's forced databases folder reachable through the interface without any
    /// caching or expansion. Callers get the raw override, possibly null or empty.
    /// </summary>
    string IEnvironmentHelper.GetForcedDatabasesFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The base qualifier picks the inherited method instead of this explicit interface member.
        return base.GetForcedDatabasesFolder(owner, executionOptions);
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object DatabasesFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mDatabasesFolder;

    /// <summary>
    /// The interface member only forwards, and the caching work lives in the private method below.
    /// </summary>
    string IEnvironmentHelper.GetDatabasesFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return PrivateGetDatabasesFolder(owner, executionOptions);
    }

    /// <summary>
    /// Same double-checked steps as the other folders; the trace text names the configuration
    /// folder as the parent of the default.
    /// </summary>
    private string PrivateGetDatabasesFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (mDatabasesFolder == null)
        {
            lock (DatabasesFolderLock)
            {
                if (mDatabasesFolder == null)
                {
                    // Because the interface version is explicit, this unqualified call reaches the
                    // inherited base method, the same one the interface member above forwards to.
                    string value = GetForcedDatabasesFolder(owner, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of databases folder as the sub-folder of the configuration folder.", "itgenehr025");

                        // The default is the Databases subfolder of the configuration folder, for
                        // example /home/u/Draritix/Databases.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(owner, executionOptions),
                            "Databases");
                    }

                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Databases folder: " + value, "itgenehr026");

                    // The field is stored only after expansion and tracing, matching the other
                    // getters.
                    mDatabasesFolder = value;
                }
            }
        }

        return mDatabasesFolder;
    }

    /// <summary>
    /// Every ((IEnvironmentHelper)this).GetConfigurationFolder call in this class lands here and
    /// then in the private method, so all defaults share one cached configuration folder.
    /// </summary>
    string IEnvironmentHelper.GetConfigurationFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        return PrivateGetConfigurationFolder(owner, executionOptions);
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object KeychainFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mKeychainFolder;

    /// <summary>
    /// Resolves the keychain folder. Unlike the other folders, its default is the configuration
    /// folder itself rather than a subfolder.
    /// </summary>
    string IEnvironmentHelper.GetKeychainFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (mKeychainFolder == null)
        {
            lock (KeychainFolderLock)
            {
                if (mKeychainFolder == null)
                {
                    // Only a non-empty forced value is taken as given and expanded in the else
                    // branch below.
                    string value = GetForcedKeychainFolder(owner, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        // With no override, the keychain folder equals the configuration folder,
                        // for example /home/u/Draritix. That value was already expanded when it
                        // was cached, so it is not expanded again and no "Determine location"
                        // trace is written.
                        value = PrivateGetConfigurationFolder(owner, executionOptions);
                    }
                    else
                    {
                        // A forced keychain folder may contain variables, so only this branch
                        // needs its own expansion.
                        value = ExpandVariables(owner, executionOptions, value);
                    }

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Draritix Keychain folder: {value}", "itgenber063");

                    // Both branches store the value here, so the keychain folder is also resolved
                    // just once per process.
                    mKeychainFolder = value;
                }
            }
        }

        return mKeychainFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object ConfigurationFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mConfigurationFolder;

    /// <summary>
    /// Root of all defaults. It does not depend on any other folder in this class, which keeps the
    /// chain of nested locks from looping back. The default is the Draritix subfolder of the user's
    /// profile directory, for example /home/u/Draritix.
    /// </summary>
    private string PrivateGetConfigurationFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (mConfigurationFolder == null)
        {
            lock (ConfigurationFolderLock)
            {
                if (mConfigurationFolder == null)
                {
                    // The forced configuration folder comes from the base class. An override here
                    // moves every default in this class that derives from the configuration
                    // folder.
                    string value = GetForcedConfigurationFolder(owner, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Determine location of configuration folder for non-web app.", "itgenehr028");

                        // FileBasicUtility supplies the user profile directory, which is the only
                        // input to the default that does not come from this class.
                        value = Path.Combine(
                            FileBasicUtility.GetUserProfileDirectory(owner, executionOptions), "Draritix");
                    }

                    // Expansion runs on both the forced value and the default, so stored paths
                    // from this method are already expanded.
                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Configuration folder: " + value, "itgenehr029");

                    // Stored last, so the unlocked first check in this method, and the dependent
                    // getters, see only the finished root path.
                    mConfigurationFolder = value;
                }
            }
        }

        return mConfigurationFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object RsaContainerFolderLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mRsaContainerFolder;

    /// <summary>
    /// Resolves the RSA container folder. Its default path does not write the "Determine location"
    /// trace line that most other getters write.
    /// </summary>
    string IEnvironmentHelper.GetRsaContainerFolder(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (mRsaContainerFolder == null)
        {
            lock (RsaContainerFolderLock)
            {
                if (mRsaContainerFolder == null)
                {
                    // A null or empty forced value selects the default below.
                    string value = GetForcedRsaContainerFolder(owner, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        // The default is the RSA subfolder of the configuration folder, for
                        // example /home/u/Draritix/RSA.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(owner, executionOptions),
                            "RSA");
                    }

                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        "RSA container folder: " + value, "itgenehr030");

                    // The field is assigned after expansion and tracing, like the other cached
                    // folders.
                    mRsaContainerFolder = value;
                }
            }
        }

        return mRsaContainerFolder;
    }

    /// <summary>
    /// Synchronization object for cached variable.
    /// </summary>
    private static readonly object ExecutionLogFileNamePathLock = new object();

    /// <summary>
    /// Cached variable.
    /// </summary>
    private static string mExecutionLogFileNamePath;

    /// <summary>
    /// Returns a file path, not a folder. The default is executionlog.ndjson directly in the
    /// configuration folder, for example /home/u/Draritix/executionlog.ndjson.
    /// </summary>
    string IEnvironmentHelper.GetExecutionLogFileNamePath(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The same double-checked caching as the folders, but the cached value names a single
        // file.
        if (mExecutionLogFileNamePath == null)
        {
            lock (ExecutionLogFileNamePathLock)
            {
                if (mExecutionLogFileNamePath == null)
                {
                    // A forced value should be a full file path, since it is used as is and not
                    // combined with any file name.
                    string value = GetForcedExecutionLogFileNamePath(owner, executionOptions);
                    if (String.IsNullOrEmpty(value))
                    {
                        // The default file sits directly in the configuration folder, not in a
                        // subfolder.
                        value = Path.Combine(((IEnvironmentHelper)this).GetConfigurationFolder(owner, executionOptions),
                            "executionlog.ndjson");
                    }

                    // Expansion also applies to the file path, so variables in a forced file path
                    // are expanded before caching.
                    value = ExpandVariables(owner, executionOptions, value);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Execution log file: " + value, "itgenehr031");

                    // Cached statically, so every call after the first returns this same path
                    // until the process ends.
                    mExecutionLogFileNamePath = value;
                }
            }
        }

        return mExecutionLogFileNamePath;
    }
}
