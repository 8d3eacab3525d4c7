using Draritix.Basics;

namespace Draritix.Data.Providers.Atlassian;

/// <summary>
/// The members of the Jira Core provider that its files call and no file declares, written from those callers. Its
/// column sets are called under several names, one a fragment (AddColumn in .2, NewColumn in .cs and A in .3.2 for the
/// column helper; CombinePropertyPath, AddPath and A for a path; CombineColumnPrefix, AddColumnPrefix and a for a
/// prefix; HydrateAuditObjectItem, z, AddGroupColumns and AddIssueTypeReferenceColumns for the audit object item, the
/// time tracking settings, the group and the issue type columns): they point at the one written. No file holds the
/// columns of a user, a project, an issue, a status, a worklog, the permissions and the field default values, nor the
/// custom fields and the tables they are added to: those column sets add no columns.
/// </summary>
public partial class JiraCoreProvider
{
    /// <summary>
    /// The parameter of the issue search (IssuesByJql), which a filter's column also names.
    /// </summary>
    private const string KEYWORD_JQL = "jql";

    // The names of the tables that the registration reads from constants.
    private const string ApplicationPropertiesKey = "ApplicationProperties";
    private const string JqlVisibleFieldNamesKey = "JqlVisibleFieldNames";
    private const string JqlVisibleFunctionNamesKey = "JqlVisibleFunctionNames";
    private const string JqlReservedWordsKey = "JqlReservedWords";

    /// <summary>
    /// The tables that the custom fields are added to: in no file (none).
    /// </summary>
    private static readonly string[] TablesToAddCustomFieldsTo = [];

    public JiraCoreProvider(GlobalState owner, ExecutionOptions executionOptions)
        : base(owner, executionOptions)
    {
    }

    public JiraCoreProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    protected override string MainCatalog => "JIRA";

    public override int DiscoveryDatabaseSortingOrder => 3141;

    private void NewColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string jsonPath, string documentation, string sourcePath, string columnPrefix)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, jsonPath, documentation, sourcePath, columnPrefix);

    private void A(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string jsonPath, string documentation, string sourcePath, string columnPrefix)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, jsonPath, documentation, sourcePath, columnPrefix);

    private string A(string path, string toAdd) => AddPath(path, toAdd);

    private string a(string prefix, string toAdd) => AddColumnPrefix(prefix, toAdd);

    private string CombinePropertyPath(string path, string toAdd) => AddPath(path, toAdd);

    private string CombineColumnPrefix(string prefix, string toAdd) => AddColumnPrefix(prefix, toAdd);

    private void HydrateAuditObjectItem(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix)
        => AddObjectItemColumns(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, jsonPath, columnPrefix);

    private void z(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix)
        => AddTimeTrackingSettingsColumns(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, jsonPath, columnPrefix);

    private void AddGroupColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix)
        => AddFoundGroupColumns(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, jsonPath, columnPrefix);

    private void AddIssueTypeReferenceColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix)
        => AddIssueTypeColumns(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, jsonPath, columnPrefix);

    /// <summary>
    /// Adds one column by its name, type, key flag, description and source path (the registration's named form).
    /// </summary>
    private void RegisterColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string columnName, string dataType, bool isIdentifier, string referencesDataContainerName, string description, string sourcePath)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, columnName, dataType, !isIdentifier, null, description, sourcePath, null);

    // The column sets that no file holds (absent): they add no columns.
    private void HydrateUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string columnPrefix = null) { }

    private void AddUserColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string columnPrefix = null) { }

    private void RegisterUserFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    private void c(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

    private void d(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

    private void RegisterProjectFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    private void RegisterIssueFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    private void AddStatusColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string columnPrefix = null) { }

    private void RegisterWorkflowStatusFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    private void RegisterIssueWorklogFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    private void RegisterPermissionsFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    private void RegisterPermissionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    private void RegisterPermissionSchemeFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    private void RegisterProjectIssueTypeFieldDefaultValueFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath = null, string field = null) { }

    /// <summary>
    /// Adds the custom fields (read from <paramref name="apiPathForCustomFields"/>) to the given tables: in no file
    /// (absent), so none is added.
    /// </summary>
    private void RegisterCustomFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string apiPathForCustomFields, string[] tableNames, string catalogName, string schemaName) { }
}

/// <summary>
/// The form in which the Atlassian registrations add a table function parameter, onto TableFunctionParameter.
/// </summary>
internal static class AtlassianTableFunctionParameters
{
    /// <summary>
    /// Adds the parameter <paramref name="name"/> of the type <paramref name="type"/>.
    /// </summary>
    internal static void Add(this TableFunctionParameterList parameters, GlobalState owner, ExecutionOptions executionOptions, string name, string type, bool isRequired, object dflt, string description, DataFormat? dataFormat, string referencesDataContainerName = null, string referencesParameterName = null)
        => parameters.Add(new TableFunctionParameter(owner, executionOptions, name, type, type, isRequired, dflt, description, dataFormat));
}
