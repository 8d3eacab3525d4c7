/*
 * Implements ISwaggerProvider explicitly for a file-based text provider. Nearly every interface
 * member forwards its arguments to a member of this class, some under another name, such as
 * ValidatePredefinedPackages, ExecutePsqlFunction and ThrowPsqlFunctionNotSupported. The exception
 * is AddSourceFields, which builds columns itself: an optional partition column, then three file
 * columns for path, name and row number, all placed at the front of a record's column collection.
 * The file also holds static lookup tables for file extensions, content types, cache timings and
 * path comparison, along with two static helpers and three small nested holder classes.
 */
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;
using NJsonSchema;
using NSwag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Source adapter for swagger based APIs.
/// </summary>
public abstract partial class SwaggerFileProvider
  : TextProviderFromFileBase
  , ISwaggerProvider
{
  /// <summary>
  /// Gives each record a fixed leading layout. If a partition column is configured it takes slot 0,
  /// then file path, file name and file row number follow in that order. For example, with a
  /// partition column and no name clashes the result is partition 0, path 1, name 2, row number 3,
  /// followed by the record's own columns. A file column whose name the record already uses is
  /// skipped, so later file columns move up one slot.
  /// </summary>
  void
    ISwaggerProvider.AddSourceFields(
      GlobalState            owner,
      ExecutionOptions       executionOptions,
      SqlExecutionStep       sqlExecutionStep,
      DatabaseColumnDefinitionCollection objectDefinitionFields,
      string            fullQualifiedTableName
    ) {
    (string ColumnName, string EdmDataType, string FriendlyName, string Documentation)[] fileColumns =
      [(FILE_PATH_COLUMN_NAME, "string", "File Path", "The directory of the file the row was read from."),
       (FILE_NAME_COLUMN_NAME, "string", "File Name", "The name of the file the row was read from, within its directory."),
       (FILE_ROW_NUMBER_COLUMN_NAME,
        "int64",
        "File Row Number",
        "The number of the record the row was read from, counted from one per file: the line of a file with one record per line, the element of a JSON array.")];

    // Holds the next insertion slot. It advances only when a column is actually inserted, so
    // skipped columns leave no gaps between the leading columns.
    var position = 0;

    // A null or empty partition column name means no partition column is added at all.
    if (!string.IsNullOrEmpty(PartitionCodeColumnName)) {
      // Looks up a column of that name among the record's existing columns.
      DatabaseColumn? partitionCodeField =
          objectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

      // An existing column is removed here and reinserted at the front below. It is moved rather
      // than duplicated, and it keeps its own definition instead of getting the one built in the
      // else branch.
      if (partitionCodeField != null) {
        objectDefinitionFields.Remove(partitionCodeField);
      } else {
        var objectDefinitionFieldsToAdd = new DatabaseColumnDefinitionCollection(1);

        // The new partition column is built in its own one-slot collection and inserted explicitly
        // below, so its place in objectDefinitionFields is set here. Its value is taken per row from the additional
        // information under "partition_code".
        partitionCodeField =
            AddField(
              owner, executionOptions, sqlExecutionStep, objectDefinitionFieldsToAdd, fullQualifiedTableName, PartitionCodeColumnName,
              "string", false, null, null, null, null, null, "Partition", null,
              (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinition, value, columnName, additionalInformation, namedArray, fields, field) => SwaggerSchemaImporter.GetAdditionalResultValue(additionalInformation, "partition_code"),
              false, PartitionCodeMaximumLength, "The partition of the row: the first subdirectory under the directory of the connection on the way to the file, or the name of that directory for a file in its root.",
              null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false
            );
      }

      // Insert it always at the start.
      objectDefinitionFields.Insert(position++, partitionCodeField);
    }

    // Add the file information columns at the start of each field definition.
    foreach (var (columnName, edmDataType, friendlyName, documentation) in fileColumns) {
      // The record's own column wins a name clash. The warning is logged once per clashing name,
      // and position is left unchanged.
      if (objectDefinitionFields.HasColumnName(owner, executionOptions, columnName)) {
        DraritixTrace.WriteLine
          ( owner
          , executionOptions
          , $"The record type of '{fullQualifiedTableName}' has a column '{columnName}' of its own, so the source column of that name is left out."
          , "itgensgr318"
          , LoggingLevel.Warning
          );

        // Continuing here skips both AddField and the insert, so the column collection is not
        // touched for this name.
        continue;
      }

      // As with the partition column, the field is built in a separate one-slot collection, so its
      // place in objectDefinitionFields is set only by the explicit insert below.
      var fieldsToAdd = new DatabaseColumnDefinitionCollection(1);

      // The positional arguments put friendlyName in the labelSingular slot and documentation in
      // the description slot. The getter is GetNoPseudoColumnValue, the column is not nullable and
      // cannot be filtered server side, and it has no maximum length.
      var field =
        AddField
          ( owner, executionOptions, sqlExecutionStep, fieldsToAdd, fullQualifiedTableName, columnName, edmDataType, false, null, null, null, null, null, friendlyName, null
          , GetNoPseudoColumnValue, false, null, documentation
          , null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false
          );

      // Inserting at position shifts every existing column one slot to the right, which is why
      // positions are renumbered afterwards.
      objectDefinitionFields.Insert(position++, field);
    }

    // Each insert above moved the existing columns, so any positions stored on the columns no
    // longer match their index until they are renumbered here.
    objectDefinitionFields.RenumberPositions(owner, executionOptions);
  }


  /// <summary>
  /// Explicit interface members like this one can only be reached through an ISwaggerProvider
  /// reference. The body calls the class's own member with the same arguments.
  /// </summary>
  IEnumerable<IGrouping<string, OpenApiOperationDescription>>
    ISwaggerProvider.GroupOperationsPerSchemaForTable(
      GlobalState        owner,
      ExecutionOptions   executionOptions,
      SwaggerSpecificationBase specification
    ) => this.GroupOperationsPerSchemaForTable(owner, executionOptions, specification);

  /// <summary>
  /// Splits the given operations into SwaggerOperationGroup instances by forwarding to the class
  /// member of the same name.
  /// </summary>
  IEnumerable<SwaggerOperationGroup>
    ISwaggerProvider.GroupOperationsPerEntity(
      GlobalState                     owner,
      ExecutionOptions                executionOptions,
      IEnumerable<OpenApiOperationDescription> operations
    ) => GroupOperationsPerEntity(owner, executionOptions, operations);


  /// <summary>
  /// Each tuple links a response and its content type to the qualified table name and JSON schema
  /// it yields. The enumeration itself comes from the class member.
  /// </summary>
  IEnumerable<(string responseContentType,
    OpenApiResponse,
    string fullQualifiedTableName,
    JsonSchema)>
    ISwaggerProvider.GetResponsesToEnumerate(
      GlobalState                    owner,
      ExecutionOptions               executionOptions,
      OpenApiOperationDescription selectOperation
    ) => GetResponsesToEnumerate(owner, executionOptions, selectOperation);

  /// <summary>
  /// Forwards all six arguments, including the nullable response schema, unchanged.
  /// </summary>
  string
    ISwaggerProvider.GetBasePath(
      GlobalState        owner,
      ExecutionOptions   executionOptions,
      SwaggerSpecificationBase specification,
      OpenApiOperationDescription  operation,
      OpenApiResponse           response,
      JsonSchema?         responseSchema
    ) => GetBasePath(owner, executionOptions, specification, operation, response, responseSchema);

  /// <summary>
  /// Forwards the partition check for a select operation to the class member.
  /// </summary>
  bool
    ISwaggerProvider.IsPartitionSpecific(OpenApiOperationDescription selectOperation) =>
      IsPartitionSpecific(selectOperation);


  (string fullQualifiedTableName, string localTableName, bool isReference, string dataTypeName)
    ISwaggerProvider.GetTableName(
      GlobalState        owner,
      ExecutionOptions   executionOptions,
      SwaggerSpecificationBase specification,
      SwaggerOperationGroup    operationGroup,
      string            responseContentType,
      string            defaultSchemaName,
      string            path
    ) => GetTableName(owner, executionOptions, specification, operationGroup, responseContentType, defaultSchemaName, path);

  /// <summary>
  /// Forwards to the class member that returns the field limit for one object definition.
  /// </summary>
  int
    ISwaggerProvider.GetMaxJsonPathLevelFields(
      GlobalState          owner,
      ExecutionOptions     executionOptions,
      SqlExecutionStep     sqlExecutionStep,
      SwaggerObjectDefinition objectDefinition
    ) => GetMaxJsonPathLevelFields(owner, executionOptions, sqlExecutionStep, objectDefinition);


  /// <summary>
  /// Forwards all 35 arguments unchanged and in the same order. A caller that passes arguments by
  /// position, as AddSourceFields does, must keep to this order, or values land in the wrong slots
  /// without any error as long as the types still match.
  /// </summary>
  JsonDatabaseColumnDefinition
    ISwaggerProvider.AddField(
      GlobalState                  owner,
      ExecutionOptions             executionOptions,
      SqlExecutionStep             sqlExecutionStep,
      DatabaseColumnDefinitionCollection        objectDefinitionFields,
      string                  fullQualifiedNameForLogging,
      string                  fieldName,
      string                  edmDataType,
      bool                  nullable,
      string?                 displayControl,
      int?                    minLength,
      TextPadding?    minLengthPadding,
      string?                 sourcePath,
      DataFormat?               format,
      string?                 labelSingular,
      string?                 updatePath,
      JsonGetValueDelegate?      getValueMethod,
      bool                    canFilterServerSide,
      int?                  maximumLength,
      string?                 description,
      string?                      example,
      short?                    precision,
      short?                    scale,
      string?                 labelPlural,
      string?                labelSingularPrefix,
      string?           labelSingularPostfix,
      string?          labelPluralPrefix,
      string?                 labelPluralPostfix,
      bool?                  userChangeable,
      bool?         presenceRequiredOnUpdate,
      bool?                 influencesInsert,
      string?     sourceAdditionalInfo1,
      string?        sourceAdditionalInfo2,
      string?                 sourceAdditionalInfo3,
      string?          filterName,
      bool                    derivedValue
    ) =>
      AddField
        ( owner, executionOptions, sqlExecutionStep, objectDefinitionFields, fullQualifiedNameForLogging, fieldName, edmDataType, nullable, displayControl, minLength, minLengthPadding, sourcePath, format, labelSingular, updatePath, getValueMethod, canFilterServerSide, maximumLength, description, example, precision, scale, labelPlural, labelSingularPrefix, labelSingularPostfix, labelPluralPrefix, labelPluralPostfix, userChangeable, presenceRequiredOnUpdate, influencesInsert, sourceAdditionalInfo1, sourceAdditionalInfo2, sourceAdditionalInfo3, filterName, derivedValue
        );


  /// <summary>
  /// Forwards to the class member, passing isArray so that it can tell an array response from a
  /// single-object response.
  /// </summary>
  string
    ISwaggerProvider.GetPrimaryKeyFieldOfSwaggerOperation(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SwaggerObjectDefinition objectDefinition,
      SwaggerOperationGroup  operationGroup,
      OpenApiResponse  response,
      JsonSchema?        responseSchema,
      bool   isArray
    ) => GetPrimaryKeyFieldOfSwaggerOperation(owner, executionOptions, sqlExecutionStep, objectDefinition, operationGroup, response, responseSchema, isArray);


  /// <summary>
  /// Forwards the specification together with the explicit operation list to the class member.
  /// </summary>
  IEnumerable<IGrouping<string, OpenApiOperationDescription>>
    ISwaggerProvider.GroupOperationsPerSchemaForPackageFunction(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      SwaggerSpecificationBase specification,
      List<OpenApiOperationDescription> operations
    ) => GroupOperationsPerSchemaForPackageFunction(owner, executionOptions, specification, operations);


  (string Localname, bool WillYieldDataTable, string FullQualifiedName)
    ISwaggerProvider.GetPSqlFunctionName(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      OpenApiOperationDescription operation,
      string packageName
    ) => ThrowPsqlFunctionNotSupported(owner, executionOptions, operation, packageName);

  /// <summary>
  /// The interface member is named for setting packages, but its body calls
  /// ValidatePredefinedPackages with the packages.
  /// </summary>
  void
    ISwaggerProvider.SetPackagesForSwaggerActions(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      PredefinedPackages packages
    ) => ValidatePredefinedPackages(owner, executionOptions, packages);


  /// <summary>
  /// Forwards all eleven arguments, including the optional default value, documentation and source,
  /// to the class member through this.
  /// </summary>
  void
    ISwaggerProvider.AddSwaggerTableFunctionParameter(
      GlobalState                 owner,
      ExecutionOptions            executionOptions,
      SqlExecutionStep            sqlExecutionStep,
      OpenApiOperationDescription selectOperation,
      TableFunctionParameterList     parameters,
      string                 parameterName,
      string        edmDataType,
      bool                 isRequired,
      object?                    defaultValue,
      string?                    documentation,
      string?                    source
    ) => this.AddSwaggerTableFunctionParameter(
               owner,
               executionOptions,
               sqlExecutionStep,
               selectOperation,
               parameters,
               parameterName,
               edmDataType,
               isRequired,
               defaultValue,
               documentation,
               source);


  /// <summary>
  /// One of two overloads that return a parameter name for a given prefix. This one takes an
  /// OpenAPI parameter.
  /// </summary>
  string
    ISwaggerProvider.GetSwaggerParameterName(
      GlobalState           owner,
      ExecutionOptions      executionOptions,
      OpenApiParameter parameter,
      string          prefix
    ) => GetSwaggerParameterName(owner, executionOptions, parameter, prefix);

  /// <summary>
  /// The other overload takes a JSON schema property instead of an OpenAPI parameter.
  /// </summary>
  string
    ISwaggerProvider.GetSwaggerParameterName(
      GlobalState           owner,
      ExecutionOptions      executionOptions,
      JsonSchemaProperty property,
      string          prefix
    ) => GetSwaggerParameterName(owner, executionOptions, property, prefix);

  /// <summary>
  /// Forwards the descend check for a field path. The table name may be null.
  /// </summary>
  bool
    ISwaggerProvider.IsJsonPathToBeDescended(
      GlobalState          owner,
      ExecutionOptions     executionOptions,
      string?         fullQualifiedTableName,
      string fieldPath
    ) => IsJsonPathToBeDescended(owner, executionOptions, fullQualifiedTableName, fieldPath);


  /// <summary>
  /// The interface call for a Swagger operation function maps onto ExecutePsqlFunction, which
  /// receives the arguments dictionary, the calling provider and the optional tag.
  /// </summary>
  object?
    ISwaggerProvider.CallSwaggerOperationPSqlFunction(
      GlobalState                owner,
      ExecutionOptions           executionOptions,
      SqlExecutionStep           sqlExecutionStep,
      SparseArrayPool            sparseArrayPool,
      IQueryStatePerExecution    queryState,
      Dictionary<string, object> arguments,
      IDataProvider              callingProvider,
      object?                    tag
    ) => ExecutePsqlFunction(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryState, arguments, callingProvider, tag);


  /// <summary>
  /// Forwards completion of one operation group to the class member.
  /// </summary>
  void
    ISwaggerProvider.CompleteOperations(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SwaggerOperationGroup  operationGroup
    ) => CompleteOperations(owner, executionOptions, sqlExecutionStep, operationGroup);


  /// <summary>
  /// Forwards the provider argument along with the specification. This is a separate parameter and
  /// may differ from this instance.
  /// </summary>
  string
    ISwaggerProvider.GetCatalogNameFromSwaggerSpecification(
      GlobalState                   owner,
      ExecutionOptions              executionOptions,
      ISwaggerProvider provider,
      SwaggerSpecificationBase      specification
    ) => GetCatalogNameFromSwaggerSpecification(owner, executionOptions, provider, specification);

  /// <summary>
  /// Extensions matched with a leading dot: JSON plus both common YAML spellings.
  /// </summary>
  private static readonly string[] SpecificationFileExtensions = [".json", ".yaml", ".yml"];
  /// <summary>
  /// These are the root keywords of Swagger 2 and OpenAPI 3 documents respectively.
  /// </summary>
  private static readonly string[] SpecificationMarkers        = ["swagger", "openapi"];

  /// <summary>
  /// Content types of responses considered, with their priority.
  /// </summary>
  private static readonly Dictionary<string, int> ContentTypePriorities =
    new()
    {
      { "application/pdf", 10 }, { "application/json;charset=utf-8", 30 }, { "application/json", 30 },
      { "text/plain", 40 }
    };

  /// <summary>
  /// On Windows these are the backslash and the forward slash. On Unix both are the forward slash,
  /// so only one character is actually trimmed.
  /// </summary>
  private static readonly char[] PathTrimChars =
    [Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar];

  /// <summary>
  /// Covers JSON, XML, CSV, plain text, PDF, several image types, binary streams and Excel
  /// spreadsheets.
  /// </summary>
  private static readonly string[] SupportedContentTypes =
    ["application/hal+json", "application/json", "application/octet-stream", "application/pdf", "application/xml",
     "text/csv", "text/plain", "text/xml", "image/jpg", "image/jpeg", "image/png",
     "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"];

  /// <summary>
  /// Gzip and Zstandard, the latter under both its short and long extension.
  /// </summary>
  private static readonly string[] CompressedFileExtensions = [".gz", ".zst", ".zstd"];

  /// <summary>
  /// A ten-minute duration.
  /// </summary>
  private static readonly TimeSpan CacheRestingPeriod          = TimeSpan.FromMinutes(10);
  /// <summary>
  /// A sixty-second lifetime for a cached directory listing.
  /// </summary>
  private static readonly TimeSpan ListingCacheLifetime     = TimeSpan.FromSeconds(60);
  /// <summary>
  /// This is chosen once from the platform's separator. With a backslash, as on Windows, "C:\Data"
  /// and "c:\data" compare as equal. Elsewhere the comparison is case-sensitive.
  /// </summary>
  private static readonly StringComparison PathComparison            = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
  /// <summary>UTF-8 byte order mark.</summary>
  private static readonly byte[] Utf8ByteOrderMark = [0xEF, 0xBB, 0xBF];
  /// <summary>
  /// Private alias that returns GetSourceName unchanged.
  /// </summary>
  private        string    GetFileSourceName() => GetSourceName();

  /// <summary>
  /// Maps the media type key of an OpenAPI content entry. "text/json" becomes "application/json",
  /// while "application/json" and every other key, for example "application/xml", come back
  /// unchanged.
  /// </summary>
  internal static string ApplyPredefinedPackages(KeyValuePair<string, OpenApiMediaType> kvp) =>
    kvp.Key switch
    { "application/json" => "application/json"
      , "text/json"      => "application/json"
      , _                => kvp.Key
    };


  /// <summary>
  /// Gets the path of a swagger operation with {$id} removed, in it's last occurrence, from the end of a path.
  /// </summary>
  /// <param name="d">The swagger operation.</param>
  /// <returns>The path shortened.</returns>
  internal static string TrimPathParameterSuffix(OpenApiOperationDescription d)
  {
    // For example, a POST on "/orders/{id}" finds '{' at index 8 and returns Substring(0, 7),
    // which is "/orders". The minus one also drops the character before the brace, normally the
    // separator.
    var path = d.Path;

    // GET paths, and paths not ending in '}', are never shortened.
    if (d.Method != OpenApiOperationMethod.Get && path.EndsWith('}')) {
      var positionOfStartingBracket = path.LastIndexOf('{');

      // A brace at index 0, or no brace at all (-1), fails this check, and the full path is
      // returned.
      if (positionOfStartingBracket > 0) {
        return path.Substring(0, positionOfStartingBracket - 1);
      }
    }

    return d.Path;
  }

  /// <summary>
  /// Hands out numbers 1, 2, 3 and so on. Interlocked.Increment gives each concurrent caller a
  /// distinct value without a lock.
  /// </summary>
  private sealed class FileErrorCounter
  {
    private int counter;

    public int Next() => Interlocked.Increment(ref counter);
  }

  /// <summary>
  /// Pairs a running count with an ExecutionStatistics value. Its properties are plain reads and
  /// writes with no synchronization.
  /// </summary>
  private sealed class ExecutionStatisticsHolder
  {
    private long count;
    private ExecutionStatistics statistics;

    public long Count
    {
      get => count;
      set => count = value;
    }

    public ExecutionStatistics Statistics
    {
      get => statistics;
      set => statistics = value;
    }
  }

  /// <summary>
  /// One cached scan of a directory. It holds the last write time and scan time, whether the scan
  /// was recursive, string pairs collected as tags, and the files keyed by path.
  /// </summary>
  private sealed class FileListingCacheEntry
  {
    public DateTime LastWriteTime;
    public DateTime ScanTime;
    public string directory;
    public bool isRecursive;
    public List<(string, string)> tags = new List<(string, string)>();
    /// <summary>
    /// Keys are compared ordinally, so paths that differ only in letter case are treated as
    /// different entries.
    /// </summary>
    public Dictionary<string, FileInfo> filesByPath = new Dictionary<string, FileInfo>(StringComparer.Ordinal);
  }
}
