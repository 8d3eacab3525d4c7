using System;

using Newtonsoft.Json.Linq;

using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.GrippCrm;

public partial class GrippCrmProvider
  : JsonProviderFromHttpBase
{
  /// <summary>
  /// Adds the entity with the specified properties to the dictionary of entities.
  /// </summary>
  /// <param name="owner">          Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Step within SQL execution for push down to the OData provider.</param>
  /// <param name="dataContainerMetadata">Entity cache.</param>
  /// <param name="catalogName">Catalog name</param>
  /// <param name="schemaName">Schema name</param>
  /// <param name="tableName">Name of the table</param>
  /// <param name="tableType">Type of the entity</param>
  /// <param name="labelPlural">label for multiple entity instances.</param>
  /// <param name="serviceUrl">   Url for selecting</param>
  /// <param name="grippClassName">Class name within Gripp</param>
  /// <param name="grippMethodName">Method for get and search</param>
  /// <param name="serverSideFields">Fields that can be queried server side through $filter</param>
  /// <param name="isPartitionSpecific">Should a partiton descriminator like idadministration be in every filter?</param>
  /// <param name="primaryKeyField">The primary key in the json response</param>
  /// <param name="fieldSelectionMethod">How to specify the select fields (OData provider specific)</param>
  /// <param name="defaultFilters">Default filters to include.</param>
  /// <param name="staticAverageAccessLatencyMs">Static average latency in milliseconds in the access to the data.</param>
  /// <param name="staticAverageFullScanRowsPerMinute">Static average number of rows scanned per minute in a full table scan.</param>
  /// <param name="staticAveragePointQueryRowsPerMinute">Static average number of rows processed per minute in a lookup on an indexed value.</param>
  /// <param name="staticAverageWriteRowsPerMinute">Static average number of rows written per minute.</param>
  /// <param name="basePath">Relative URL to add to the host to call for the data, e.g. '/v1.0/customers'.</param>
  /// <param name="tableFunctionParameters">Parameters for a table function.</param>
  /// <param name="webhookTopic">Topic for Webhooks.</param>
  /// <param name="canSelect">Is data selection possible on this table?</param>
  /// <param name="canInsert">Is data insertion possible on this table?</param>
  /// <param name="canUpdate">Is data update possible on this table?</param>
  /// <param name="canDelete">Is data delete possible on this table?</param>
  /// <param name="documentation">URL to online documentation.</param>
  /// <param name="example">Optional link to an example description.</param>
  /// <param name="description">Optional description.</param>
  /// <param name="technicalDocumentation">Optional link to the online technical documentation.</param>
  /// <param name="clientSideCacheable">Can be cached client side locally in-memory?</param>
  /// <param name="supportsBatchInsert">Can the provider/service provide batch inserts of more than one row at once?</param>
  /// <param name="supportsFiltering">Can the provider/service provide filtering on fields?</param>
  public GrippCrmObjectDefinition AddGrippCrmEntity(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata dataContainerMetadata,
    string catalogName,
    string schemaName,
    string tableName,
    string tableType,
    string labelPlural,
    string serviceUrl,
    string grippClassName,
    string grippMethodName,
    ServerSideFilters serverSideFields,
    bool isPartitionSpecific,
    string primaryKeyField,
    Draritix.Data.Providers.OData.ODataFieldSelectionMethod fieldSelectionMethod,
    Dictionary<string, string> defaultFilters,
    double? staticAverageAccessLatencyMs,
    int? staticAverageFullScanRowsPerMinute,
    int? staticAveragePointQueryRowsPerMinute,
    int? staticAverageWriteRowsPerMinute,
    string basePath = null,
    TableFunctionParameterList tableFunctionParameters = null,
    string webhookTopic = null,
    bool canSelect = true,
    bool canInsert = false,
    bool canUpdate = false,
    bool canDelete = false,
    string documentation = null,
    string example = null,
    string description = null,
    string technicalDocumentation = null,
    bool clientSideCacheable = true,
    bool supportsBatchInsert = true,
    bool supportsFiltering = true)
  {
    // Creation and update times, record count, volume, technical name and global id stay null.
    // None of them are known when the entity is defined.
    string globalId = null;

    DateTime? createdOn = null;
    DateTime? updatedOn = null;
    long? recordCount = null;
    long? sourceVolumeInBytes = null;
    string technicalName = null;
    // Every entity registered through this method is marked as a reference table.
    bool? isReferenceTable = true;

    // The catalog table name is always the same as the table name.
    var catalogTableName = tableName;

    var fullQualifiedName = ObjectDefinition.Qualify(
      owner,
      executionOptions,
      sqlExecutionStep,
      catalogName,
      schemaName,
      tableName,
      this,
      true);

    // A null or empty description stays null instead of being looked up for translation.
    var translatedDescription = string.IsNullOrEmpty(description)
      ? null
      : ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, description);

    // The trailing null is passed for the last constructor argument on every entity created here.
    var entity = new GrippCrmObjectDefinition(
      owner,
      executionOptions,
      serviceUrl,
      serverSideFields,
      defaultFilters,
      basePath: basePath,

      catalogName,
      schemaName,
      tableName,
      tableType,

      translatedDescription,

      fullQualifiedName,

      primaryKeyField: primaryKeyField,

      documentation,
      globalId,
      labelPlural,

      createdOn,
      updatedOn,

      recordCount,
      sourceVolumeInBytes,

      canSelect,
      canInsert,
      canUpdate,
      canDelete,

      technicalName,

      example,
      isReferenceTable,

      isPartitionSpecific,

      catalogTableName,

      staticAverageAccessLatencyMs: staticAverageAccessLatencyMs,
      staticAverageFullScanRowsPerMinute: staticAverageFullScanRowsPerMinute,
      staticAveragePointQueryRowsPerMinute: staticAveragePointQueryRowsPerMinute,
      staticAverageWriteRowsPerMinute: staticAverageWriteRowsPerMinute,

      tableFunctionParameters,

      webhookTopic,

      technicalDocumentation,

      clientSideCacheable,
      supportsBatchInsert,
      supportsFiltering,

      grippClassName,
      grippMethodName,
      null
      );

    // The entity is stored under its fully qualified name, which is what CreateArrayEntity's
    // siblings use to look it up later.
    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, entity.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), entity);

    return entity;
  }
}
