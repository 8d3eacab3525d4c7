using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenArch;

/// <summary>
/// The forms in which the registration of the OpenArch tables (OpenArchProvider.Metadata.cs) declares its tables, columns and
/// parameters, written from those callers onto the members of the JSON base that do the work.
/// </summary>
public partial class OpenArchProvider
{
    /// <summary>
    /// Registers a table read from the URL <paramref name="entitySet"/>, its rows at the JSON path
    /// <paramref name="dataRecordArrayPathInResult"/> of the answer, keyed by <paramref name="identifierPropertyName"/>, with
    /// the parameters of the URL. All OpenArch tables are read-only.
    /// </summary>
    private ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string tableType, string labelPlural,
        string entitySet, string identifierPropertyName, string dataRecordArrayPathInResult = null, TableFunctionParameterList parameters = null,
        bool columnAuthorizable = true, bool columnInsertable = false, bool columnUpdatable = false, bool columnDeletable = false)
        => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, tableType, labelPlural,
            entitySet, null, null, false, identifierPropertyName, ODataFieldSelectionMethod.NotRequired, null, null, null, null, null,
            basePath: dataRecordArrayPathInResult, tableFunctionParameters: parameters,
            canInsert: columnInsertable, canUpdate: columnUpdatable, canDelete: columnDeletable);

    /// <summary>
    /// Adds the column <paramref name="fieldName"/> to a registered table, read from the JSON property <paramref name="apiName"/>
    /// of a row.
    /// </summary>
    private void AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName,
        string fieldName, string edmDataType, bool isRequired, string apiName, bool columnReadable)
        => AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, !isRequired, sourcePath: apiName);

    /// <summary>
    /// The step RegisterDataContainerMetadata takes once every table is registered; no file gives it work.
    /// </summary>
    partial void AfterRegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata);

    /// <summary>
    /// An error answer of the service (GetErrorFromResponseContent).
    /// </summary>
    private sealed class RootObject
    {
        public string error_code { get; set; }

        public string error_description { get; set; }
    }
}

/// <summary>
/// The form in which the registration of the OpenArch tables adds the parameters of a table function.
/// </summary>
internal static class OpenArchTableFunctionParameters
{
    /// <summary>
    /// Adds the parameter <paramref name="name"/> of the EDM type <paramref name="type"/>, sent to the service as
    /// <paramref name="field"/> when given.
    /// </summary>
    internal static void Add(this TableFunctionParameterList parameters, GlobalState owner, ExecutionOptions executionOptions, string name, string type, bool isRequired, string field = null)
        => parameters.Add(new TableFunctionParameter(owner, executionOptions, name, type, type, isRequired, source: field));
}
