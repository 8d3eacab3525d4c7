using System;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook;

/// <summary>
/// What the Facebook provider needs to be created and its column helpers call, and no file of its family declares, written
/// from their callers (the provider registration, which creates it with the context of the call; the column groups of its
/// fragments), and what no file holds, declared absent. No file registers the Facebook tables (no fragment holds a
/// registration, a service URL, settings or an OAuth end point): the column groups fill no table, and the provider lists
/// only what its base registers and reads the API URL from its settings.
/// </summary>
public partial class FacebookProvider : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Constructor, as the provider registration creates each provider.
    /// </summary>
    public FacebookProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The name under which KnownProviders lists the provider and the registration registers it.
    /// </summary>
    public override string Name => "Facebook";

    /// <summary>
    /// No file places Facebook in a discovery group: it stands in the group of the databases that belong to no other.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_various}";

    public override int DiscoveryGroupSortingOrder => 7000;

    public override string DiscoveryGroupIconResourceName16 => "various_16.png";

    public override string DiscoveryGroupIconResourceName32 => "various_32.png";

    public override int DiscoveryDatabaseSortingOrder => 0;

    /// <summary>
    /// The Graph API speaks JSON, not OData.
    /// </summary>
    public override int? SupportedEdmVersion => null;

    /// <summary>
    /// No file licenses the Facebook objects one by one: every object may be used, as GenericProvider holds by default.
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

    /// <summary>
    /// No file holds the Facebook OAuth end point (client, authorization and token URLs): none, which the OAuth base takes
    /// as no OAuth flow to follow.
    /// </summary>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes) => null;
    /// <summary>
    /// The path of a nested object: the path of its parent, if any, and its name joined by a dot. A column's name is its path
    /// with the dots as underscores, so "cover" under "page" reads page.cover as the columns page_cover_... .
    /// </summary>
    private static string CombinePrefix(string prefix, string name)
        => string.IsNullOrEmpty(prefix) ? name : prefix + "." + name;

    /// <summary>
    /// Adds the column <paramref name="name"/> of the object at <paramref name="prefix"/> to the table: named after its path
    /// (dots as underscores), read from that JSON path, with its description as documentation and the data format given.
    /// Whether the object is nested is for the caller's walk; the base reads a nested path as any other.
    /// </summary>
    private void AddColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName,
        string name, string edmDataType, bool nullable, string prefix, string description, bool isNested, DataFormat? dataFormat = null, string resultMapping = null)
    {
        string path = CombinePrefix(prefix, name);

        AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, path.Replace('.', '_'), edmDataType, nullable, sourcePath: path, format: dataFormat, documentation: description);
    }

    /// <summary>
    /// Adds the identifier of the object at <paramref name="prefix"/> (its id, text that is always there), the form in which
    /// the column groups name no column, type or flag.
    /// </summary>
    private void AddColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName,
        string prefix, string description, bool isNested, DataFormat? dataFormat = null)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, "id", "string", false, prefix, description, isNested, dataFormat);

    // The same column, identifier and path helpers under the names that each column group calls them by.

    private void AddIdColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, string description, bool isNested, DataFormat? dataFormat = null)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, prefix, description, isNested, dataFormat);

    private void ColPlusAdd(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string name, string edmDataType, bool nullable, string prefix, string description, bool isNested)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, name, edmDataType, nullable, prefix, description, isNested);

    private void ColPlusAdd(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, string description, bool isNested)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, prefix, description, isNested);

    private void AutoColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string name, string edmDataType, bool nullable, string prefix, string description, bool isNested)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, name, edmDataType, nullable, prefix, description, isNested);

    private void AutoKeyColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, string description, bool isNested)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, prefix, description, isNested);

    private void AddColumnCollectionValueDefinition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string name, string edmDataType, bool nullable, string prefix, string description, bool isNested, DataFormat? dataFormat = null, string resultMapping = null)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, name, edmDataType, nullable, prefix, description, isNested, dataFormat, resultMapping);

    private void addSimpleMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string name, string edmDataType, bool nullable, string prefix, string description, bool isNested)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, name, edmDataType, nullable, prefix, description, isNested);

    private void addIdMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, string description, bool isNested, DataFormat? dataFormat = null)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, prefix, description, isNested, dataFormat);

    private void AddPropertyMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string name, string edmDataType, bool nullable, string prefix, string description, bool isNested)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, name, edmDataType, nullable, prefix, description, isNested);

    private void AddPropertyMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, string description, bool isNested)
        => AddColumn(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, prefix, description, isNested);

    private static string ColPlus(string prefix, string name) => CombinePrefix(prefix, name);

    private static string GetNestedColumnName(string prefix, string name) => CombinePrefix(prefix, name);

    private static string DetermineParent(string prefix, string name) => CombinePrefix(prefix, name);

    private static string CreateSingular(string prefix, string name) => CombinePrefix(prefix, name);

    private static string concatHierarchy(string prefix, string name) => CombinePrefix(prefix, name);

    private static string MkId(string prefix, string name) => CombinePrefix(prefix, name);

    private static string MakeColumn(string prefix, string name) => CombinePrefix(prefix, name);

    private static string AppendPropertyName(string prefix, string name) => CombinePrefix(prefix, name);

    // The column groups that the groups above nest and no file holds: the columns of a user (AddUserColumns, the user of a
    // reference in AddReferenceColumn and prepareFieldsForSimpleMetadata, SetFromFacebook_User), of an ad account and of a
    // business (AddAdAccountColumns, SetFromFacebook_BusinessAdAccount, AddBusinessColumns, SetFromFacebook_Business) and of
    // a location (AddLocationColumns). Declared absent: each adds no column.

    private void AddUserColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested, bool includeParents)
    {
    }

    private void AddReferenceColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested, bool includeParents)
    {
    }

    private void prepareFieldsForSimpleMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested, bool includeParents)
    {
    }

    private void SetFromFacebook_User(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested, bool includeParents)
    {
    }

    private void AddAdAccountColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested)
    {
    }

    private void SetFromFacebook_BusinessAdAccount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested)
    {
    }

    private void AddBusinessColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested)
    {
    }

    private void SetFromFacebook_Business(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested)
    {
    }

    private void AddLocationColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string prefix, bool isNested, bool includeNested)
    {
    }
}
