using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular
{
    /// <summary>
    /// What the table registration calls and no file declares, written from its callers and the files beside it: the
    /// constructor, the name its catalog and KnownProviders give (Orbit), what the base holds abstract (the discovery
    /// group of the business applications, no licence answer of its objects in any file: none counts as licensed, the
    /// OAuth endpoint of the connection) and the forms of the table and column registration it calls, onto the base's.
    /// Declared absent, being in no file: the service URL, the URLs of its sign-in (a sign-in is refused by the base: no
    /// token URL) and the reading of its list calls (users.list ..., posted with the request bodies of Requests/), so a
    /// select of a table goes through the base's fetch of the call name.
    /// </summary>
    public partial class TeamleaderOrbitRegularProvider
    {
        public TeamleaderOrbitRegularProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <inheritdoc />
        public override string Name => CATALOG;

        /// <inheritdoc />
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        /// <inheritdoc />
        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

        /// <inheritdoc />
        public override int DiscoveryGroupSortingOrder => 3000;

        /// <inheritdoc />
        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        /// <inheritdoc />
        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        /// <summary>
        /// No file gives its place among the business applications: after them.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder => int.MaxValue;

        /// <inheritdoc />
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

        /// <inheritdoc />
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
            => new OAuthAuthEndpoint
            {
                ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes),
                ClientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes),
                RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes),
                Scope = GetScopeOverride(owner, executionOptions, connectionAttributes),
            };

        /// <summary>
        /// Registers a table read through an API call (its service URL), keyed on its primary key column, its rows at the
        /// rowset path of the answer; written or not as supportsUpdate and supportsDelete say. The other settings of this
        /// form have no counterpart in the base's registration.
        /// </summary>
        private ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string tableType, string labelPlural, string serviceUrl,
            string primaryKeyColumns, object defaultSubstitutionVariables, bool orderByForced, ODataFieldSelectionMethod fieldSelectionMethod, string deleteMethod, double? avgLatencyMs, int? avgFullScanRowsPerMinute, int? avgPointQueryRowsPerMinute, int? avgPointWriteRowsPerMinute,
            string rowsetGetPath, string singletonGetPath, object getFilterValueString, bool rewriteColumnUsageToAliasUsage, bool supportsSimpleNameFilter, bool supportsUpdate, bool supportsDelete, string postMethod, string patchMethod, string actionMethod,
            bool isDdlObject, bool isPartOfDefaultCatalog, bool? isPartOfDefaultSchema, object ddlGenerationCallback)
            => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, tableType, labelPlural, serviceUrl, null, null, false, primaryKeyColumns, fieldSelectionMethod, null,
                avgLatencyMs, avgFullScanRowsPerMinute, avgPointQueryRowsPerMinute, avgPointWriteRowsPerMinute, basePath: rowsetGetPath, canUpdate: supportsUpdate, canDelete: supportsDelete);

        /// <summary>
        /// Adds a column to a table, changeable by the user when mutable, read from its source column when one is given.
        /// </summary>
        private void AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool isMutable, string sourceColumnName = null)
            => AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, true, sourcePath: sourceColumnName, userChangeable: isMutable);
    }
}
