using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Atlassian
{
    /// <summary>
    /// The base of the Atlassian providers (Jira: JiraProvider and JiraCoreProvider), declared by no file and written
    /// from its two subclasses' calls: their constructor without an execution step, the registration and views they
    /// override in their form without one, and the members of the JSON base that an Atlassian provider answers the same
    /// way.
    /// </summary>
    public abstract partial class AtlassianBaseProvider : JsonProviderFromHttpBase
    {
        protected AtlassianBaseProvider(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions, null)
        {
        }

        protected AtlassianBaseProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// The Atlassian services are no OData services.
        /// </summary>
        public override int? SupportedEdmVersion => null;

        /// <summary>
        /// Registers the metadata in the form that the subclasses override, without an execution step.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            RegisterDataContainerMetadata(owner, executionOptions, connection, dataContainerMetadata);
        }

        /// <summary>
        /// The metadata of the provider, in the form without an execution step; nothing by default.
        /// </summary>
        protected virtual void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
        }

        public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => GetViews(owner, executionOptions);

        /// <summary>
        /// The views of the provider, in the form without an execution step: those of the base, or none.
        /// </summary>
        public virtual PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions) => base.GetViews(owner, executionOptions, null) ?? new PredefinedQueryDefinitions();

        /// <summary>
        /// The separator of the segments of a field's JSON path.
        /// </summary>
        protected const string FieldPathSeparator = ".";

        /// <summary>
        /// The separator that steps into the elements of an array in a JSON path.
        /// </summary>
        protected const string ArraySeparator = "[*].";

        /// <summary>
        /// Joins a child segment onto a field path with FieldPathSeparator, as JiraProvider.cs's AddPath does: an empty
        /// segment gives the path, an empty path the segment.
        /// </summary>
        protected string AddPath(string path, string toAdd)
            => string.IsNullOrEmpty(toAdd) ? path : string.IsNullOrEmpty(path) ? toAdd : path + FieldPathSeparator + toAdd;

        /// <summary>
        /// Joins a name onto a column-name prefix with an underscore, under the same rules as AddPath.
        /// </summary>
        protected string AddColumnPrefix(string prefix, string toAdd)
            => string.IsNullOrEmpty(toAdd) ? prefix : string.IsNullOrEmpty(prefix) ? toAdd : prefix + "_" + toAdd;

        /// <summary>
        /// Adds the column <paramref name="fieldName"/> (after <paramref name="columnPrefix"/>) to a registered table, read
        /// at <paramref name="sourcePath"/> or else at the field's name below <paramref name="jsonPath"/>: the column helper
        /// that the Atlassian providers call under several names.
        /// </summary>
        protected void AddColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string jsonPath, string documentation, string sourcePath, string columnPrefix, DataFormat? format = null)
            => AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, AddColumnPrefix(columnPrefix, fieldName), edmDataType, nullable, sourcePath: sourcePath ?? AddPath(jsonPath, fieldName), format: format, documentation: documentation);

        /// <summary>
        /// Registers a table read from <paramref name="serviceUrl"/>, its rows at <paramref name="objectNameItems"/> of the
        /// answer: the short form in which the Atlassian registrations declare their tables.
        /// </summary>
        protected ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string tableType, string labelPlural, string serviceUrl, string objectNameItems = null, string columnPrimaryKey = null, TableFunctionParameterList tableFunctionParameters = null, string objectDescription = null)
            => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, tableType, labelPlural, serviceUrl, null, null, false, columnPrimaryKey, ODataFieldSelectionMethod.NotRequired, null, null, null, null, null,
                basePath: objectNameItems, tableFunctionParameters: tableFunctionParameters, description: objectDescription);

        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

        public override int DiscoveryGroupSortingOrder => 3000;

        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        /// <summary>
        /// No file gives the licence answer of the Atlassian services' objects: none counts as licensed (the fetch refuses
        /// them with the licence message).
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

        /// <summary>
        /// No file holds a log-on to the Atlassian services: there is none.
        /// </summary>
        protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;
    }
}
