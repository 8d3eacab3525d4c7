using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace BusinessData;

internal interface IObjectDefinitionFactory
{
    /// <summary>
    /// Parameters after requiresPartition are optional. By default the object is visible, insert,
    /// update and delete are unsupported, it has no templates or help text,
    /// and it is not premium. Positional callers depend on this order.
    /// </summary>
    ObjectDefinition CreateObjectDefinition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string catalogName,
        string schemaName,
        string tableName,
        string tableType,
        string label,
        string description,
        string documentation,
        string[] serverSideFields,
        bool isReadOnly,
        bool isHidden,
        Dictionary<string, string> defaultFilters,
        double? estimatedRowCount,
        int? pageSize,
        int? minimumRows,
        int? maximumRows,
        string primaryKeyField,
        TableFunctionParameterList parameters,
        bool requiresPartition,
        bool isVisible = true,
        bool supportsInsert = false,
        bool supportsUpdate = false,
        bool supportsDelete = false,
        string? selectTemplate = null,
        string? insertTemplate = null,
        string? updateTemplate = null,
        string? deleteTemplate = null,
        string? helpText = null,
        bool isPremium = false);
}
