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
}
