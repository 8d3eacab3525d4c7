using System.Security.Principal;

namespace Draritix.Basics;

/// <summary>
/// Helper that knows the folders and files of the environment the program runs in; registered by
/// the program.
/// </summary>
public interface IEnvironmentHelper
{
    /// <summary>
    /// Folder with the configuration.
    /// </summary>
    string GetConfigurationFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder for the trace logs.
    /// </summary>
    string GetTraceLogFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder of the keychain.
    /// </summary>
    string GetKeychainFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Path of the execution log file.
    /// </summary>
    string GetExecutionLogFileNamePath(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Security identifier of the user, or null where the platform has none.
    /// </summary>
    SecurityIdentifier GetSID(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder for the files of the environment.
    /// </summary>
    string GetEnvironmentFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder for backups.
    /// </summary>
    string GetBackupFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder for logs.
    /// </summary>
    string GetLogFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder for the logs of native calls.
    /// </summary>
    string GetNativeCallLogFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder with the providers.
    /// </summary>
    string GetProvidersFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder with the templates.
    /// </summary>
    string GetTemplatesFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder with the plug-ins.
    /// </summary>
    string GetPluginsFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Databases folder forced by the environment; null when not forced.
    /// </summary>
    string GetForcedDatabasesFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder with the database settings.
    /// </summary>
    string GetDatabasesFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder of the RSA key containers.
    /// </summary>
    string GetRsaContainerFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Root folder of the caches.
    /// </summary>
    string GetRootCacheFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder of the cache of web requests.
    /// </summary>
    string GetHttpCacheFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder of the cache of public downloads.
    /// </summary>
    string GetPublicCacheFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder of the permanent cache.
    /// </summary>
    string GetPermanentCacheFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder of the incremental data.
    /// </summary>
    string GetIncrementalDataFolder(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Folder of the data cache.
    /// </summary>
    string GetDataCacheCacheFolder(GlobalState owner, ExecutionOptions executionOptions);
}
