using System;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Dropbox;

/// <summary>
/// What the Dropbox provider needs to be created and no file of its family holds, written from its callers (the
/// provider registration, which creates it with the context of the call; the column helpers of DropboxProvider.MetadataFields.cs),
/// and what no file holds, declared absent. No file registers the Dropbox tables (the registration that would call
/// AddFileMetadataFields and AddSharedFolderFields) or names its service URL or OAuth end point: the provider lists only
/// what its base registers and reads the API URL from its settings.
/// </summary>
public partial class DropboxProvider
{
    /// <summary>
    /// Constructor, as the provider registration creates each provider.
    /// </summary>
    public DropboxProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The name under which KnownProviders lists the provider and the registration registers it.
    /// </summary>
    public override string Name => ProviderName;

    /// <summary>
    /// No file places Dropbox in a discovery group: it stands in the group of the databases that belong to no other.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_various}";

    public override int DiscoveryGroupSortingOrder => 7000;

    public override string DiscoveryGroupIconResourceName16 => "various_16.png";

    public override string DiscoveryGroupIconResourceName32 => "various_32.png";

    public override int DiscoveryDatabaseSortingOrder => 0;

    /// <summary>
    /// Dropbox speaks JSON, not OData.
    /// </summary>
    public override int? SupportedEdmVersion => null;

    /// <summary>
    /// No file licenses the Dropbox objects one by one: every object may be used, as GenericProvider holds by default.
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

    /// <summary>
    /// No file holds the Dropbox OAuth end point (client, authorization and token URLs): none, which the OAuth base takes
    /// as no OAuth flow to follow.
    /// </summary>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes) => null;

    /// <summary>
    /// Adds a column as the column helpers name it: a key column (each of them is) is not nullable, and the column is read
    /// from the JSON path <paramref name="serverEquivalentExpression"/>, or from its own name when none is given.
    /// </summary>
    private void AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool isKey, string serverEquivalentExpression = null)
        => AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, !isKey, sourcePath: serverEquivalentExpression);
}
