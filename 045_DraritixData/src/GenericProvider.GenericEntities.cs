using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Registration of the objects that a provider defines itself, such as its system tables, views and table
/// functions.
/// </summary>
public abstract partial class GenericProvider
{
  /// <summary>
  /// The name of an object as it is handed to the source in calls: catalog, schema and object name together,
  /// each part escaped as this provider requires.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="objectSpecification">Catalog, schema and name of the object.</param>
  /// <param name="assumeLowerCase">Whether the source knows the name in lower case only.</param>
  public virtual string GetCallSafeTableName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool assumeLowerCase = false)
  {
    string name = objectSpecification.Qualify(owner, executionOptions, sqlExecutionStep, this, false);

    return assumeLowerCase ? name.ToLowerInvariant() : name;
  }

  /// <summary>
  /// Defines an object of the provider and registers it in <paramref name="dataContainerMetadata"/> under its
  /// fully qualified name. The columns follow from <paramref name="columnNames"/> or, when there are none, from
  /// the provider when the object is first used.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="dataContainerMetadata">Metadata to register the object in.</param>
  /// <param name="catalogName">Catalog; the main catalog of the provider when null.</param>
  /// <param name="objectSchemaName">Schema.</param>
  /// <param name="name">Name of the object.</param>
  /// <param name="objectType">Type of the object, such as table, view or tablefunction.</param>
  /// <param name="label">Label of the rows of the object, such as a resource reference.</param>
  /// <param name="publicSourceDefinition">Definition of the object at the source, such as the path of its end point.</param>
  /// <param name="labelSingular">Label of one row.</param>
  /// <param name="columnNames">Names of text columns to define right away; null to define the columns later.</param>
  /// <param name="isPartitionSpecific">Whether the contents differ per partition.</param>
  /// <param name="primaryKeyGuaranteed">Whether the source enforces the primary key; otherwise it is only declared.</param>
  /// <param name="labelList">Label of a list of the rows.</param>
  /// <param name="staticAverageAccessLatencyMs">Average latency of an access in milliseconds.</param>
  /// <param name="staticAverageFullScanRowsPerMinute">Rows per minute read by a full scan.</param>
  /// <param name="staticAveragePointQueryRowsPerMinute">Rows per minute read by point queries.</param>
  /// <param name="staticAverageWriteRowsPerMinute">Rows per minute written.</param>
  /// <param name="primaryKeyColumnList">Primary key column, or the columns of a composite key separated by commas.</param>
  /// <param name="tableFunctionParameters">Parameters of a table function.</param>
  /// <param name="clientSideCacheable">Whether clients may cache the contents.</param>
  /// <param name="canSelect">Whether rows can be selected.</param>
  /// <param name="canInsert">Whether rows can be inserted.</param>
  /// <param name="canUpdate">Whether rows can be updated.</param>
  /// <param name="canDelete">Whether rows can be deleted.</param>
  /// <param name="description">Description; needs a label.</param>
  /// <param name="uniqueColumnNameAlias">Short name of the object, unique within the provider.</param>
  /// <param name="documentation">Documentation.</param>
  /// <param name="technicalDocumentation">Technical documentation.</param>
  /// <param name="resultCache">Whether results may be cached; null for the default.</param>
  /// <param name="appliesRowCapAfterExactFilters">Whether the source applies a row cap only after the exact filters.</param>
  /// <param name="estimatedNumberOfRows">Estimated number of rows.</param>
  /// <returns>The registered object.</returns>
  protected ObjectDefinition AddGenericEntity(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata dataContainerMetadata,
    string catalogName = null,
    string objectSchemaName = null,
    string name = null,
    string objectType = "table",
    string label = null,
    string publicSourceDefinition = null,
    string labelSingular = null,
    string[] columnNames = null,
    bool isPartitionSpecific = false,
    bool primaryKeyGuaranteed = false,
    string labelList = null,
    double? staticAverageAccessLatencyMs = null,
    int? staticAverageFullScanRowsPerMinute = null,
    int? staticAveragePointQueryRowsPerMinute = null,
    int? staticAverageWriteRowsPerMinute = null,
    string primaryKeyColumnList = null,
    TableFunctionParameterList tableFunctionParameters = null,
    bool clientSideCacheable = false,
    bool canSelect = true,
    bool canInsert = false,
    bool canUpdate = false,
    bool canDelete = false,
    string description = null,
    string uniqueColumnNameAlias = null,
    string documentation = null,
    string technicalDocumentation = null,
    bool? resultCache = null,
    bool appliesRowCapAfterExactFilters = false,
    long? estimatedNumberOfRows = null)
  {
    catalogName ??= MainCatalog;

    string callSafeName = GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(catalogName, objectSchemaName, name));

    string[] primaryKeyColumns = primaryKeyColumnList?.Split(',').Select(c => c.Trim()).Where(c => c.Length != 0).ToArray();

    var objectDefinition = new ObjectDefinition(
      owner,
      executionOptions,
      catalogName,
      objectSchemaName,
      name,
      objectType,
      description,
      callSafeName,
      primaryKeyColumns?.Length == 1 ? primaryKeyColumns[0] : null,
      documentation,
      labelSingular,
      label,
      null,
      null,
      estimatedNumberOfRows,
      null,
      canSelect,
      canInsert,
      canUpdate,
      canDelete,
      uniqueColumnNameAlias,
      null,
      null,
      isPartitionSpecific,
      labelList,
      staticAverageAccessLatencyMs,
      staticAverageFullScanRowsPerMinute,
      staticAveragePointQueryRowsPerMinute,
      staticAverageWriteRowsPerMinute,
      tableFunctionParameters,
      technicalDocumentation: technicalDocumentation,
      clientSideCacheable: clientSideCacheable,
      resultCache: resultCache,
      publicSourceDefinition: publicSourceDefinition)
    {
      PrimaryKeyGuarantee = primaryKeyGuaranteed ? KeyGuarantee.Enforced : KeyGuarantee.Declared,
      AppliesRowCapAfterExactFilters = appliesRowCapAfterExactFilters
    };

    if (primaryKeyColumns?.Length > 1)
    {
      objectDefinition.CompositePrimaryKeyFields = primaryKeyColumns;
    }

    if (columnNames != null)
    {
      for (int position = 0; position < columnNames.Length; position++)
      {
        objectDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnNames[position], "string", "varchar2", assumeDefaults: true, position: position));
      }
    }

    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);

    return objectDefinition;
  }
}
