using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;


namespace Draritix.Producer;

/// <summary>
/// Provides the entry point for obtaining an instance of the SettingsFileService.
/// </summary>
/// <remarks>
/// <para>
/// Wires the settings file service to the current connection manager and the
/// databases, configuration and backup folders.
/// </para>
/// </remarks>
public static class SettingsFileServiceFactory
{
    /// <summary>
    /// Create a settings file service.
    /// </summary>
    /// <remarks>
    /// Returns an instance of the SettingsFileService.
    /// </remarks>
    /// <param name="owner">For system exception management.</param>
    /// <param name="executionOptions">Options used for the execution.</param>
    /// <returns>An instance of the SettingsFileService.</returns>
    public static SettingsFileService Create(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // When there is no current data context, the connection manager passed on is null instead
        // of an exception being thrown.
        return new SettingsFileService(
            owner,
            executionOptions,
            DataContext.Current?.GetConnectionManager(owner, executionOptions),
            Helpers.Environment.GetDatabasesFolder(owner, executionOptions),
            Helpers.Environment.GetConfigurationFolder(owner, executionOptions),
            Helpers.Environment.GetBackupFolder(owner, executionOptions));
    }
}
