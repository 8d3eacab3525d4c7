using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Application helper.
/// </summary>
public interface IApplicationHelper : IDatabaseDefinitionHelper
{
    /// <summary>
    /// Show Edit Connection String window
    /// </summary>
    void ShowConnectionStringWindow(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem? connectionItem);

    /// <summary>
    /// Show Database Editor window
    /// </summary>
    void ShowDatabaseEditor(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem? connectionItem);

    /// <summary>
    /// Show Database Wizard window
    /// </summary>
    void ShowDatabaseWizard(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem);

    /// <summary>
    /// Show Test Connection window
    /// </summary>
    void ShowDatabaseTest(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem? connectionItem);

    /// <summary>
    /// Show Duplicate Database window
    /// </summary>
    void ShowDatabaseDuplicate(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem? connectionItem);

    /// <summary>
    /// Show Delete Database window
    /// </summary>
    void ShowDeleteDatabase(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem? connectionItem);

    /// <summary>
    /// Show Settings Files
    /// </summary>
    void ShowSettingsFiles(GlobalState owner, ExecutionOptions executionOptions, string? selectFileNamePath);

    /// <summary>
    /// Show Group Editor window
    /// </summary>
    void ShowGroupEditor(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem);
}
