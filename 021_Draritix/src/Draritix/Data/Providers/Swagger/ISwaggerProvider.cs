/*
 * Declares the members a schema importer reads from a Swagger provider. The properties are
 * read-only settings that bound the import: name lengths, counts of entities and operations that
 * may be ignored for specification errors, call depth, and parameter lists. The methods group a
 * specification's operations, name the resulting tables and functions, add their columns and
 * parameters, and run an operation when its package function is called. All members but
 * IsPartitionSpecific take the global state and execution options first.
 */
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// What the schema importer asks of a Swagger provider (file or HTTP) while it turns a specification into tables,
/// table functions and package functions.
/// </summary>
public interface ISwaggerProvider : IDataProvider
{
    string MainCatalog { get; }
    string ShortNameResourceLower { get; }
    bool AddParentFieldsOnNestedTables { get; }
    int PartitionCodeMaximumLength { get; }
    string PartitionNameColumnName { get; }
    int PartitionNameMaximumLength { get; }
    int SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError { get; }
    int SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError { get; }
    bool AddPackageFunctionForTableFunctionDmlActions { get; }
    string[] SwaggerParametersIgnoreRequired { get; }
    string[] SwaggerParametersToIgnore { get; }
    string SwaggerBodyParameterFormat { get; }
    bool IgnoreUnknownPathType { get; }
    int MaximumCallDepth { get; }
    bool ExposeScalarArraysAsJsonText { get; }

    void AddSourceFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumnDefinitionCollection objectDefinitionFields, string fullQualifiedTableName);

    IEnumerable<IGrouping<string, OpenApiOperationDescription>> GroupOperationsPerSchemaForTable(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase specification);

    IEnumerable<SwaggerOperationGroup> GroupOperationsPerEntity(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<OpenApiOperationDescription> operations);

    /// <summary>
    /// Each tuple pairs a response with its content type and with the full qualified table name and
    /// schema it maps to, so one select operation can yield several tables.
    /// </summary>
    IEnumerable<(string responseContentType, OpenApiResponse, string fullQualifiedTableName, JsonSchema)> GetResponsesToEnumerate(GlobalState owner, ExecutionOptions executionOptions, OpenApiOperationDescription selectOperation);

    /// <summary>
    /// The response schema may be null, so an implementation must then derive the base path from
    /// the specification, operation and response alone.
    /// </summary>
    string GetBasePath(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase specification, OpenApiOperationDescription operation, OpenApiResponse response, JsonSchema? responseSchema);

    /// <summary>
    /// Unlike the other methods, it takes no global state or execution options, so its answer rests
    /// on the operation alone.
    /// </summary>
    bool IsPartitionSpecific(OpenApiOperationDescription selectOperation);

    (string fullQualifiedTableName, string localTableName, bool isReference, string dataTypeName) GetTableName(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase specification, SwaggerOperationGroup operationGroup, string responseContentType, string defaultSchemaName, string path);

    /// <summary>
    /// Takes the object definition, so the limit can differ per table.
    /// </summary>
    int GetMaxJsonPathLevelFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition);

    /// <summary>
    /// Only the column collection, logging name, field name, EDM data type and nullability are
    /// required. Every other attribute defaults to null, except canFilterServerSide (true) and
    /// derivedValue (false). The created column is returned for further use.
    /// </summary>
    JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumnDefinitionCollection objectDefinitionFields, string fullQualifiedNameForLogging, string fieldName, string edmDataType, bool nullable, string? displayControl = null, int? minLength = null, TextPadding? minLengthPadding = null, string? sourcePath = null, DataFormat? format = null, string? labelSingular = null, string? updatePath = null, JsonGetValueDelegate? getValueMethod = null, bool canFilterServerSide = true, int? maximumLength = null, string? description = null, string? example = null, short? precision = null, short? scale = null, string? labelPlural = null, string? labelSingularPrefix = null, string? labelSingularPostfix = null, string? labelPluralPrefix = null, string? labelPluralPostfix = null, bool? userChangeable = null, bool? presenceRequiredOnUpdate = null, bool? influencesInsert = null, string? sourceAdditionalInfo1 = null, string? sourceAdditionalInfo2 = null, string? sourceAdditionalInfo3 = null, string? filterName = null, bool derivedValue = false);

    /// <summary>
    /// Returns a non-nullable field name. The response schema may be null, and isArray tells the
    /// implementation whether the response holds an array.
    /// </summary>
    string GetPrimaryKeyFieldOfSwaggerOperation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerOperationGroup operationGroup, OpenApiResponse response, JsonSchema? responseSchema, bool isArray);

    /// <summary>
    /// Unlike GroupOperationsPerSchemaForTable, it takes an explicit list of operations besides the
    /// specification, so the caller chooses which operations are grouped.
    /// </summary>
    IEnumerable<IGrouping<string, OpenApiOperationDescription>> GroupOperationsPerSchemaForPackageFunction(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase specification, List<OpenApiOperationDescription> operations);

    (string Localname, bool WillYieldDataTable, string FullQualifiedName) GetPSqlFunctionName(GlobalState owner, ExecutionOptions executionOptions, OpenApiOperationDescription operation, string packageName);

    void SetPackagesForSwaggerActions(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages);

    void AddSwaggerTableFunctionParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OpenApiOperationDescription selectOperation, TableFunctionParameterList parameters, string parameterName, string edmDataType, bool isRequired, object? defaultValue, string? documentation, string? source);

    /// <summary>
    /// There is one overload for an operation parameter and one for a schema property, each
    /// combined with the given prefix.
    /// </summary>
    string GetSwaggerParameterName(GlobalState owner, ExecutionOptions executionOptions, OpenApiParameter parameter, string prefix);

    string GetSwaggerParameterName(GlobalState owner, ExecutionOptions executionOptions, JsonSchemaProperty property, string prefix);

    bool IsJsonPathToBeDescended(GlobalState owner, ExecutionOptions executionOptions, string? fullQualifiedTableName, string fieldPath);

    /// <summary>
    /// The arguments arrive by name in a dictionary, and the tag is passed along as given. The
    /// result may be null or any object, so callers must check its type.
    /// </summary>
    object? CallSwaggerOperationPSqlFunction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryState, Dictionary<string, object> arguments, IDataProvider callingProvider, object? tag);

    void CompleteOperations(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerOperationGroup operationGroup);

    /// <summary>
    /// Takes a provider apart from the one it is called on, so a catalog name can be derived for
    /// another provider.
    /// </summary>
    string GetCatalogNameFromSwaggerSpecification(GlobalState owner, ExecutionOptions executionOptions, ISwaggerProvider provider, SwaggerSpecificationBase specification);
}
