/*
 * Implements ISwaggerProvider for the HTTP Swagger provider. Nearly every member passes its
 * arguments unchanged to the class's own member of the same name, so the grouping, naming, key
 * detection and field creation rules live in those members. Only two members add logic here:
 * ExposeScalarArraysAsJsonText is fixed at true, and AddSourceFields builds or reuses a partition
 * code column. The partition column goes through the protected AddField directly rather than the
 * interface.
 */
using System.Collections.Generic;
using System.Linq;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Explicit interface members forward to the protected members, so the schema importer can reach them without widening
/// their access (as the file provider does).
/// </summary>
public abstract partial class SwaggerHttpProvider
{
  /// <summary>
  /// Each property from here to MaximumCallDepth returns the protected value as is, so an override
  /// in a subclass is what the interface sees.
  /// </summary>
  string ISwaggerProvider.MainCatalog => MainCatalog;
  bool ISwaggerProvider.AddParentFieldsOnNestedTables => AddParentFieldsOnNestedTables;
  int ISwaggerProvider.PartitionNameMaximumLength => PartitionNameMaximumLength;
  int ISwaggerProvider.SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError => SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError;
  int ISwaggerProvider.SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError => SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError;
  bool ISwaggerProvider.AddPackageFunctionForTableFunctionDmlActions => AddPackageFunctionForTableFunctionDmlActions;
  string[] ISwaggerProvider.SwaggerParametersIgnoreRequired => SwaggerParametersIgnoreRequired;
  string[] ISwaggerProvider.SwaggerParametersToIgnore => SwaggerParametersToIgnore;
  string ISwaggerProvider.SwaggerBodyParameterFormat => SwaggerBodyParameterFormat;
  int ISwaggerProvider.MaximumCallDepth => MaximumCallDepth;
  /// <summary>
  /// A constant rather than a forwarded setting: subclasses cannot turn this off through an
  /// override of a protected member.
  /// </summary>
  bool ISwaggerProvider.ExposeScalarArraysAsJsonText => true;

  /// <summary>
  /// Puts the partition column in front of the record type's own columns, when the provider has one; a partition column
  /// the record type already has is moved to the front, not repeated.
  /// </summary>
  void ISwaggerProvider.AddSourceFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumnDefinitionCollection objectDefinitionFields, string fullQualifiedTableName)
  {
    // A null or empty PartitionCodeColumnName leaves the field collection untouched, so providers
    // without partitions get no extra column.
    if (string.IsNullOrEmpty(PartitionCodeColumnName))
    {
      return;
    }

    // Result is null when the record type has no column of that name, which selects the create
    // branch below.
    DatabaseColumn? partitionCodeField = objectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

    if (partitionCodeField != null)
    {
      // Removed first because the Insert further down adds the same object again; without this the
      // column would be listed twice.
      objectDefinitionFields.Remove(partitionCodeField);
    }
    else
    {
      // The column is built in a new single-slot collection instead of objectDefinitionFields, so
      // it does not land at the end; it is placed at the front below. Its value is not read from
      // the JSON row but fetched from the row's additional information under "partition_code". It
      // is a non-nullable string capped at PartitionCodeMaximumLength and is not filterable
      // server-side.
      partitionCodeField =
        AddField(
          owner, executionOptions, sqlExecutionStep, new DatabaseColumnDefinitionCollection(1), fullQualifiedTableName, PartitionCodeColumnName,
          "string", false, null, null, null, null, null, "Partition", null,
          (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinition, value, columnName, additionalInformation, namedArray, fields, field) => SwaggerSchemaImporter.GetAdditionalResultValue(additionalInformation, "partition_code"),
          false, PartitionCodeMaximumLength, "The partition the row was read from.",
          null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false);
    }

    // Runs for both branches, so a reused column and a new one end up in the same place.
    objectDefinitionFields.Insert(0, partitionCodeField);
    // The Insert shifts every existing column back by one; renumbering makes the stored positions
    // follow the new order, e.g. id, name becomes partition, id, name.
    objectDefinitionFields.RenumberPositions(owner, executionOptions);
  }

  /// <summary>
  /// By default groups by each operation's first tag, with untagged operations sharing the null
  /// key.
  /// </summary>
  IEnumerable<IGrouping<string, OpenApiOperationDescription>> ISwaggerProvider.GroupOperationsPerSchemaForTable(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase specification)
    => GroupOperationsPerSchemaForTable(owner, executionOptions, specification);

  /// <summary>
  /// By default keys groups by GetCollectionPath; groups with an empty key are skipped and a group
  /// with an included GET becomes one table.
  /// </summary>
  IEnumerable<SwaggerOperationGroup> ISwaggerProvider.GroupOperationsPerEntity(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<OpenApiOperationDescription> operations)
    => GroupOperationsPerEntity(owner, executionOptions, operations);

  /// <summary>
  /// The Select converts each four-element tuple by position, since tuple element names do not take
  /// part in the conversion.
  /// </summary>
  IEnumerable<(string responseContentType, OpenApiResponse, string fullQualifiedTableName, JsonSchema)> ISwaggerProvider.GetResponsesToEnumerate(GlobalState owner, ExecutionOptions executionOptions, OpenApiOperationDescription selectOperation)
    => GetResponsesToEnumerate(owner, executionOptions, selectOperation).Select(response => ((string, OpenApiResponse, string, JsonSchema))response);

  /// <summary>
  /// By default yields "[*]" for an array response, "name[*]" for an object whose only property is
  /// an array, and null otherwise.
  /// </summary>
  string ISwaggerProvider.GetBasePath(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase specification, OpenApiOperationDescription operation, OpenApiResponse response, JsonSchema? responseSchema)
    => GetBasePath(owner, executionOptions, specification, operation, response, responseSchema);

  /// <summary>
  /// The default implementation answers true for every operation.
  /// </summary>
  bool ISwaggerProvider.IsPartitionSpecific(OpenApiOperationDescription selectOperation) => IsPartitionSpecific(selectOperation);

  (string fullQualifiedTableName, string localTableName, bool isReference, string dataTypeName) ISwaggerProvider.GetTableName(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase specification, SwaggerOperationGroup operationGroup, string responseContentType, string defaultSchemaName, string path)
    => GetTableName(owner, executionOptions, specification, operationGroup, responseContentType, defaultSchemaName, path);

  int ISwaggerProvider.GetMaxJsonPathLevelFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition)
    => GetMaxJsonPathLevelFields(owner, executionOptions, sqlExecutionStep, objectDefinition);

  /// <summary>
  /// All arguments are passed in the same order; callers must supply the full list since the
  /// interface has no optional parameters.
  /// </summary>
  JsonDatabaseColumnDefinition ISwaggerProvider.AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumnDefinitionCollection objectDefinitionFields, string fullQualifiedNameForLogging, string fieldName, string edmDataType, bool nullable, string? displayControl, int? minLength, TextPadding? minLengthPadding, string? sourcePath, DataFormat? format, string? labelSingular, string? updatePath, JsonGetValueDelegate? getValueMethod, bool canFilterServerSide, int? maximumLength, string? description, string? example, short? precision, short? scale, string? labelPlural, string? labelSingularPrefix, string? labelSingularPostfix, string? labelPluralPrefix, string? labelPluralPostfix, bool? userChangeable, bool? presenceRequiredOnUpdate, bool? influencesInsert, string? sourceAdditionalInfo1, string? sourceAdditionalInfo2, string? sourceAdditionalInfo3, string? filterName, bool derivedValue)
    => AddField(owner, executionOptions, sqlExecutionStep, objectDefinitionFields, fullQualifiedNameForLogging, fieldName, edmDataType, nullable, displayControl, minLength, minLengthPadding, sourcePath, format, labelSingular, updatePath, getValueMethod, canFilterServerSide, maximumLength, description, example, precision, scale, labelPlural, labelSingularPrefix, labelSingularPostfix, labelPluralPrefix, labelPluralPostfix, userChangeable, presenceRequiredOnUpdate, influencesInsert, sourceAdditionalInfo1, sourceAdditionalInfo2, sourceAdditionalInfo3, filterName, derivedValue);

  /// <summary>
  /// Yields a key name only when the update and delete operations agree on a single path parameter;
  /// otherwise null.
  /// </summary>
  string ISwaggerProvider.GetPrimaryKeyFieldOfSwaggerOperation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerOperationGroup operationGroup, OpenApiResponse response, JsonSchema? responseSchema, bool isArray)
    => GetPrimaryKeyFieldOfSwaggerOperation(owner, executionOptions, sqlExecutionStep, objectDefinition, operationGroup, response, responseSchema, isArray);

  /// <summary>
  /// Operations already in the list are matched by path and method and left out, so a table
  /// operation is not also emitted as a package function.
  /// </summary>
  IEnumerable<IGrouping<string, OpenApiOperationDescription>> ISwaggerProvider.GroupOperationsPerSchemaForPackageFunction(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase specification, List<OpenApiOperationDescription> operations)
    => GroupOperationsPerSchemaForPackageFunction(owner, executionOptions, specification, operations);

  (string Localname, bool WillYieldDataTable, string FullQualifiedName) ISwaggerProvider.GetPSqlFunctionName(GlobalState owner, ExecutionOptions executionOptions, OpenApiOperationDescription operation, string packageName)
    => GetPSqlFunctionName(owner, executionOptions, operation, packageName);

  /// <summary>
  /// GetPsqlPackages caches its result on first use and never rebuilds it, so this must run before
  /// that first call to have an effect on this instance.
  /// </summary>
  void ISwaggerProvider.SetPackagesForSwaggerActions(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
    => SetPackagesForSwaggerActions(owner, executionOptions, packages);

  /// <summary>
  /// A name already present gets a numeric suffix starting at 2 before it is added.
  /// </summary>
  void ISwaggerProvider.AddSwaggerTableFunctionParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OpenApiOperationDescription selectOperation, TableFunctionParameterList parameters, string parameterName, string edmDataType, bool isRequired, object? defaultValue, string? documentation, string? source)
    => AddSwaggerTableFunctionParameter(owner, executionOptions, sqlExecutionStep, selectOperation, parameters, parameterName, edmDataType, isRequired, defaultValue, documentation, source);

  /// <summary>
  /// Both overloads reduce the parameter to its name; an empty name throws and a non-empty prefix
  /// is prepended.
  /// </summary>
  string ISwaggerProvider.GetSwaggerParameterName(GlobalState owner, ExecutionOptions executionOptions, OpenApiParameter parameter, string prefix)
    => GetSwaggerParameterName(owner, executionOptions, parameter, prefix);

  string ISwaggerProvider.GetSwaggerParameterName(GlobalState owner, ExecutionOptions executionOptions, JsonSchemaProperty property, string prefix)
    => GetSwaggerParameterName(owner, executionOptions, property, prefix);

  /// <summary>
  /// An empty path is always descended; otherwise the table's rules, or the "~" rules when the
  /// table has none, block by path prefix.
  /// </summary>
  bool ISwaggerProvider.IsJsonPathToBeDescended(GlobalState owner, ExecutionOptions executionOptions, string? fullQualifiedTableName, string fieldPath)
    => IsJsonPathToBeDescended(owner, executionOptions, fullQualifiedTableName, fieldPath);

  object? ISwaggerProvider.CallSwaggerOperationPSqlFunction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryState, Dictionary<string, object> arguments, IDataProvider callingProvider, object? tag)
    => CallSwaggerOperationPSqlFunction(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryState, arguments, callingProvider, tag);

  void ISwaggerProvider.CompleteOperations(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerOperationGroup operationGroup)
    => CompleteOperations(owner, executionOptions, sqlExecutionStep, operationGroup);

  string ISwaggerProvider.GetCatalogNameFromSwaggerSpecification(GlobalState owner, ExecutionOptions executionOptions, ISwaggerProvider provider, SwaggerSpecificationBase specification)
    => GetCatalogNameFromSwaggerSpecification(owner, executionOptions, provider, specification);
}
