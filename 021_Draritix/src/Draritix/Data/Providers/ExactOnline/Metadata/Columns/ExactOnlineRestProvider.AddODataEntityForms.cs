namespace Draritix.Data.Providers.ExactOnline;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

/// <summary>
/// How an OData service pages its answers, as the positional table registrations of Metadata/Columns pass it (always
/// as default: no call names a kind). Declared by no file; written from its callers.
/// </summary>
public enum ODataPagingSupport
{
}

// The forms in which the generated table registrations of Metadata/Columns call AddODataEntity, each file with its
// own parameter names or order, declared by no file: each form hands the table on to the provider's AddODataEntity
// with the values whose meaning its names or places give (schema, table, type, label, service and metadata URLs,
// partition specific, key, field selection, insert, update and delete, documentation); its paging, cache and rate
// values, which no AddODataEntity of the build takes, the provider's own defaults replace.
public partial class ExactOnlineRestProvider
{
  /// <summary>AddODataEntity as ExactOnline.Rest.MetadataColumns.cs calls it.</summary>
  internal ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName,
    string tableName, string tableType, string labelPlural, string serviceUrl, string metadataUrl, ServerSideFilters serverSideFields, bool isPartitionSpecific, string primaryKeyField,
    ODataFieldSelectionMethod fieldSelectionMethod, int quotas_maxOutgoingRequestsPerExecution)
    => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, tableType, labelPlural, serviceUrl, metadataUrl, serverSideFields, isPartitionSpecific,
                      primaryKeyField, fieldSelectionMethod, null, null, null, null, null);

  /// <summary>AddODataEntity as ExactOnlineRestMetadataColumns-GeneratedOfficeApp.cs calls it.</summary>
  internal ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName,
    string tableName, string type, string defaultLabel, string getRelativeUrl, string getMetadataRelativeUrl, string postRelativeUrl, bool supportsPaginationOverride, string defaultSort,
    ODataFieldSelectionMethod fieldSelectionMethod, int defaultpageSize, int defaultCacheTimeout, int defaultCacheGetWaitTimeout, int defaultConcurrentRequestLimit)
    => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, type, defaultLabel, getRelativeUrl, getMetadataRelativeUrl, null, supportsPaginationOverride,
                      defaultSort, fieldSelectionMethod, null, null, null, null, null, serviceUrlForInsert: postRelativeUrl, canInsert: postRelativeUrl != null);

  /// <summary>AddODataEntity as ExactOnlineRestMetadataColumns.Documents.cs calls it.</summary>
  internal ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName,
    string schemaName, string objectName, string objectKind, string objectDescription, string oDataRelativeName, string metadataRelativeName, ServerSideFilters responseToken, bool elementaryTypingSignalled,
    string keyLeadingColumnName, ODataFieldSelectionMethod oDataFieldSelectionMethod, object filterColumnNames, long apiRateLimit, int predicateCacheTimeoutSeconds, int predicateCacheRefreshIntervalSeconds,
    int columnNamesCacheTimeoutSeconds, object sortColumnNames, object ignoreSortColumnNames, object equiSemiJoinColumnNames, object preferServerNavigation, object optimizableConstantColumns, bool ignoreServerSearch,
    bool ignoreServerSelect, bool supportsInheritedLabels, bool supportsInsertSelect, object defaultInheritedLabelsKeyColumnName, object defaultEquiSemiJoinColumnNames, object defaultEquiSemiJoinToKeys,
    object companyScoped, bool includeExpand)
    => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, objectKind, objectDescription, oDataRelativeName, metadataRelativeName, responseToken,
                      elementaryTypingSignalled, keyLeadingColumnName, oDataFieldSelectionMethod, null, null, null, null, null, canInsert: supportsInsertSelect);

  /// <summary>AddODataEntity as ExactOnlineRestMetadataColumns.Webhooks.cs calls it.</summary>
  internal ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName,
    string tableName, string typeName, string label, string url, string metadataUrl, ServerSideFilters @namespace, bool hasDefaultInserts, string primaryKeyColumns, ODataFieldSelectionMethod fieldSelectionMethod,
    object hasDescribeColumns, long maxPageSize, int cacheExpiration, int batchSize, int delay, object hasFieldsByCrossJoin, object shouldWait, object deltaIdentifierMethod, object hasRefreshMerge,
    bool hasApiConstraints, bool constraintMarksListAsValid, bool defaultForWhereIsNull, object constraintMapping, object requiresLimitAtTableLevel, object constraintThatMakesLimitValid, object maxPageSizeForCount,
    bool isCountEnabled, bool isCountEnabledDefault, bool isCountEnabledDefaultQuery, object postProcessor)
    => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, typeName, label, url, metadataUrl, @namespace, hasDefaultInserts, primaryKeyColumns,
                      fieldSelectionMethod, null, null, null, null, null);

  /// <summary>AddODataEntity as ExactOnlineRestMetadataColumns.cs calls it.</summary>
  internal ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName,
    string tableName, string tableType, string labelPlural, string serviceUrl, string metadataUrl, bool suppressFieldSelectionForOData, string overrideKeyColumn, ODataFieldSelectionMethod selectionMethod,
    double? staticAvgLatencyMs, int? staticAvgFullScanRowsPerMinute, int? staticAvgPointQueryRowsPerMinute, int? staticAvgPointWriteRowsPerMinute)
    => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, tableType, labelPlural, serviceUrl, metadataUrl, null,
                      serviceUrl.Contains("{division}"), overrideKeyColumn, suppressFieldSelectionForOData ? ODataFieldSelectionMethod.NotAllowed : selectionMethod, null,
                      staticAvgLatencyMs, staticAvgFullScanRowsPerMinute, staticAvgPointQueryRowsPerMinute, staticAvgPointWriteRowsPerMinute);

  /// <summary>AddODataEntity in the positional order of ExactOnlineRestMetadataColumns.Licence.cs, .OpeningBalance.cs, .BankGateway.cs and .Rules.cs.</summary>
  internal ODataObjectDefinition AddODataEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName,
    string tableName, string tableType, string labelPlural, string serviceUrl, string metadataUrl, string responseToken, bool isPartitionSpecific, string primaryKeyField, ODataFieldSelectionMethod fieldSelectionMethod,
    string defaultFilter, long apiRateLimit, int cacheTimeoutSeconds, int cacheRefreshIntervalSeconds, int columnNamesCacheTimeoutSeconds, int? pageSize, double? staticAverageAccessLatencyMs,
    double? staticAverageFullScanRowsPerMinute, double? staticAveragePointQueryRowsPerMinute, ODataPagingSupport? pagingSupport, bool supportsInsert, bool supportsUpdate, bool supportsDelete, bool clientSideCacheable,
    object documentation, string example, string webhookTopic, string description, bool triggerOutputParameter, bool useBodyParameterForAllIns, bool supportsPageSize, string technicalDocumentation)
    => AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, tableType, labelPlural, serviceUrl, metadataUrl, null, isPartitionSpecific,
                      primaryKeyField, fieldSelectionMethod, null, staticAverageAccessLatencyMs, (int?)staticAverageFullScanRowsPerMinute, (int?)staticAveragePointQueryRowsPerMinute, null,
                      canInsert: supportsInsert, canUpdate: supportsUpdate, canDelete: supportsDelete, documentation: documentation as string, example: example, webhookTopic: webhookTopic,
                      description: description, technicalDocumentation: technicalDocumentation, clientSideCacheable: clientSideCacheable);
}
