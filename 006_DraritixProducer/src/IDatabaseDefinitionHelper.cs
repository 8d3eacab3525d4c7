using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Helper for database definitions.
/// </summary>
public interface IDatabaseDefinitionHelper
{
    /// <summary>
    /// Show Test Connection window.
    /// </summary>
    void ShowDatabaseTestForDefinition(GlobalState owner, ExecutionOptions executionOptions, string? groupName, SerializableDatabase database);

    /// <summary>
    /// Show Delete Database window.
    /// </summary>
    void ShowDeleteDatabaseForDefinition(GlobalState owner, ExecutionOptions executionOptions, string? groupName, SerializableDatabase database, string? fileNamePath);

    /// <summary>
    /// Show database editor window.
    /// </summary>
    void ShowDatabaseEditorForDefinition(GlobalState owner, ExecutionOptions executionOptions, string? groupName, SerializableDatabase database, string? fileNamePath);

    /// <summary>
    /// Shows the duplicate database dialog window for the discovery view.
    /// </summary>
    void ShowDatabaseDuplicateForDefinition(GlobalState owner, ExecutionOptions executionOptions, string? groupName, SerializableDatabase database, IReadOnlyList<string> existingNames);
}
