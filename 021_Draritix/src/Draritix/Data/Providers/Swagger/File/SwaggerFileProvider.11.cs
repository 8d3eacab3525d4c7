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
  /// Puts the optional partition column and then the file path, file name and record number columns
  /// in front of the record type's own columns. A column name the record type already has is kept
  /// and never duplicated.
  /// </summary>
  void
    ISwaggerProvider.AddSourceFields(
      GlobalState            i,
      ExecutionOptions       j,
      SqlExecutionStep       sqlExecutionStep,
      DatabaseColumnDefinitionCollection k,
      string            l
    ) {
    (string ColumnName, string EdmDataType, string FriendlyName, string Documentation)[] fileColumns =
      [(FILE_PATH_COLUMN_NAME, "string", "File Path", "The directory of the file the row was read from."),
       (FILE_NAME_COLUMN_NAME, "string", "File Name", "The name of the file the row was read from, within its directory."),
       (FILE_ROW_NUMBER_COLUMN_NAME,
        "int64",
        "File Row Number",
        "The number of the record the row was read from, counted from one per file: the line of a file with one record per line, the element of a JSON array.")];

    // Next free slot at the front. It only advances for columns actually inserted, so a skipped
    // file column leaves no gap.
    var position = 0;

    if (!string.IsNullOrEmpty(PartitionCodeColumnName)) {
      DatabaseColumn? partitionCodeField =
          k.GetDatabaseColumnDefinitionByColumnNameUnsafe(i, j, PartitionCodeColumnName, true);

      // A partition column the record type already defines is reused. It is taken out here and put
      // back at the front, so it appears once.
      if (partitionCodeField != null) {
        k.Remove(partitionCodeField);
      } else {
        var objectDefinitionFieldsToAdd = new DatabaseColumnDefinitionCollection(1);

        // The new partition column is built in its own one-slot collection and inserted explicitly
        // below, so its place in k is set here. Its value is taken per row from the additional
        // information under "partition_code".
        partitionCodeField =
            AddField(
              i, j, sqlExecutionStep, objectDefinitionFieldsToAdd, l, PartitionCodeColumnName,
              "string", false, null, null, null, null, null, "Partition", null,
              (ownerIn, executionOptionsIn, sqlExecutionStepIn, objectDefinition, value, columnName, additionalInformation, namedArray, fields, field) => SwaggerSchemaImporter.GetAdditionalResultValue(additionalInformation, "partition_code"),
              false, PartitionCodeMaximumLength, "The partition of the row: the first subdirectory under the directory of the connection on the way to the file, or the name of that directory for a file in its root.",
              null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false
            );
      }

      // Insert it always at the start.
      k.Insert(position++, partitionCodeField);
    }

    // Add the file information columns at the start of each field definition.
    foreach (var (columnName, edmDataType, friendlyName, documentation) in fileColumns) {
      // The record type's own column wins. The source column is dropped with a warning rather than
      // producing two columns of one name.
      if (k.HasColumnName(i, j, columnName)) {
        DraritixTrace.WriteLine
          ( i
          , j
          , $"The record type of '{l}' has a column '{columnName}' of its own, so the source column of that name is left out."
          , "itgensgr318"
          , LoggingLevel.Warning
          );

        continue;
      }

      // Built in a separate collection like the partition column, so the insert below decides its
      // place.
      var fieldsToAdd = new DatabaseColumnDefinitionCollection(1);

      var field =
        AddField
          ( i, j, sqlExecutionStep, fieldsToAdd, l, columnName, edmDataType, false, null, null, null, null, null, friendlyName, null
          , GetNoPseudoColumnValue, false, null, documentation
          , null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false
          );

      k.Insert(position++, field);
    }

    // Insert shifts the existing columns, so positions are renumbered once at the end to match the
    // new order.
    k.RenumberPositions(i, j);
  }


  /// <summary>
  /// The interface members below hand their arguments on unchanged to the shared
  /// specification-handling logic.
  /// </summary>
  IEnumerable<IGrouping<string, OpenApiOperationDescription>>
    ISwaggerProvider.GroupOperationsPerSchemaForTable(
      GlobalState        i,
      ExecutionOptions   j,
      SwaggerSpecificationBase k
    ) => this.GroupOperationsPerSchemaForTable(i, j, k);

  IEnumerable<SwaggerOperationGroup>
    ISwaggerProvider.GroupOperationsPerEntity(
      GlobalState                     i,
      ExecutionOptions                j,
      IEnumerable<OpenApiOperationDescription> k
    ) => GroupOperationsPerEntity(i, j, k);


  IEnumerable<(string responseContentType,
    OpenApiResponse,
    string fullQualifiedTableName,
    JsonSchema)>
    ISwaggerProvider.GetResponsesToEnumerate(
      GlobalState                    i,
      ExecutionOptions               j,
      OpenApiOperationDescription selectOperation
    ) => GetResponsesToEnumerate(i, j, selectOperation);

  string
    ISwaggerProvider.GetBasePath(
      GlobalState        i,
      ExecutionOptions   j,
      SwaggerSpecificationBase specification,
      OpenApiOperationDescription  d,
      OpenApiResponse           response,
      JsonSchema?         responseSchema
    ) => GetBasePath(i, j, specification, d, response, responseSchema);

  bool
    ISwaggerProvider.IsPartitionSpecific(OpenApiOperationDescription selectOperation) =>
      IsPartitionSpecific(selectOperation);


  (string fullQualifiedTableName, string localTableName, bool isReference, string dataTypeName)
    ISwaggerProvider.GetTableName(
      GlobalState        i,
      ExecutionOptions   j,
      SwaggerSpecificationBase k,
      SwaggerOperationGroup    l,
      string            responseContentType,
      string            defaultSchemaName,
      string            path
    ) => GetTableName(i, j, k, l, responseContentType, defaultSchemaName, path);

  int
    ISwaggerProvider.GetMaxJsonPathLevelFields(
      GlobalState          i,
      ExecutionOptions     j,
      SqlExecutionStep     sqlExecutionStep,
      SwaggerObjectDefinition objectDefinition
    ) => GetMaxJsonPathLevelFields(i, j, sqlExecutionStep, objectDefinition);


  JsonDatabaseColumnDefinition
    ISwaggerProvider.AddField(
      GlobalState                  owner,
      ExecutionOptions             executionOptions,
      SqlExecutionStep             i,
      DatabaseColumnDefinitionCollection        objectDefinitionFields,
      string                  fullQualifiedNameForLogging,
      string                  fieldName,
      string                  edmDataType,
      bool                  j,
      string?                 k,
      int?                    l,
      TextPadding?    n,
      string?                 o,
      DataFormat?               p,
      string?                 q,
      string?                 r,
      JsonGetValueDelegate?      s,
      bool                    t,
      int?                  u,
      string?                 v,
      string?                      w,
      short?                    x,
      short?                    y,
      string?                 z,
      string?                aa,
      string?           ab,
      string?          ac,
      string?                 ad,
      bool?                  ae,
      bool?         af,
      bool?                 ag,
      string?     ah,
      string?        ai,
      string?                 aj,
      string?          ak,
      bool                    al
    ) =>
      AddField
        ( owner, executionOptions, i, objectDefinitionFields, fullQualifiedNameForLogging, fieldName, edmDataType, j, k, l, n, o, p, q, r, s, t, u, v, w, x, y, z, aa, ab, ac, ad, ae, af, ag, ah, ai, aj, ak, al
        );


  string
    ISwaggerProvider.GetPrimaryKeyFieldOfSwaggerOperation(
      GlobalState      i,
      ExecutionOptions j,
      SqlExecutionStep sqlExecutionStep,
      SwaggerObjectDefinition k,
      SwaggerOperationGroup  l,
      OpenApiResponse  response,
      JsonSchema?        responseSchema,
      bool   n
    ) => GetPrimaryKeyFieldOfSwaggerOperation(i, j, sqlExecutionStep, k, l, response, responseSchema, n);


  IEnumerable<IGrouping<string, OpenApiOperationDescription>>
    ISwaggerProvider.GroupOperationsPerSchemaForPackageFunction(
      GlobalState      i,
      ExecutionOptions j,
      SwaggerSpecificationBase k,
      List<OpenApiOperationDescription> l
    ) => GroupOperationsPerSchemaForPackageFunction(i, j, k, l);


  (string Localname, bool WillYieldDataTable, string FullQualifiedName)
    ISwaggerProvider.GetPSqlFunctionName(
      GlobalState      i,
      ExecutionOptions j,
      OpenApiOperationDescription k,
      string l
    ) => ThrowPsqlFunctionNotSupported(i, j, k, l);

  void
    ISwaggerProvider.SetPackagesForSwaggerActions(
      GlobalState      i,
      ExecutionOptions j,
      PredefinedPackages k
    ) => ValidatePredefinedPackages(i, j, k);


  void
    ISwaggerProvider.AddSwaggerTableFunctionParameter(
      GlobalState                 i,
      ExecutionOptions            j,
      SqlExecutionStep            sqlExecutionStep,
      OpenApiOperationDescription selectOperation,
      TableFunctionParameterList     k,
      string                 l,
      string        n,
      bool                 o,
      object?                    defaultValue,
      string?                    documentation,
      string?                    source
    ) => this.AddSwaggerTableFunctionParameter(
               i,
               j,
               sqlExecutionStep,
               selectOperation,
               k,
               l,
               n,
               o,
               defaultValue,
               documentation,
               source);


  string
    ISwaggerProvider.GetSwaggerParameterName(
      GlobalState           i,
      ExecutionOptions      j,
      OpenApiParameter parameter,
      string          prefix
    ) => GetSwaggerParameterName(i, j, parameter, prefix);

  string
    ISwaggerProvider.GetSwaggerParameterName(
      GlobalState           i,
      ExecutionOptions      j,
      JsonSchemaProperty p,
      string          prefix
    ) => GetSwaggerParameterName(i, j, p, prefix);

  bool
    ISwaggerProvider.IsJsonPathToBeDescended(
      GlobalState          i,
      ExecutionOptions     j,
      string?         k,
      string fieldPath
    ) => IsJsonPathToBeDescended(i, j, k, fieldPath);


  object?
    ISwaggerProvider.CallSwaggerOperationPSqlFunction(
      GlobalState                owner,
      ExecutionOptions           executionOptions,
      SqlExecutionStep           i,
      SparseArrayPool            j,
      IQueryStatePerExecution    k,
      Dictionary<string, object> arguments,
      IDataProvider              callingProvider,
      object?                    l
    ) => ExecutePsqlFunction(owner, executionOptions, i, j, k, arguments, callingProvider, l);


  void
    ISwaggerProvider.CompleteOperations(
      GlobalState      i,
      ExecutionOptions j,
      SqlExecutionStep sqlExecutionStep,
      SwaggerOperationGroup  k
    ) => CompleteOperations(i, j, sqlExecutionStep, k);


  string
    ISwaggerProvider.GetCatalogNameFromSwaggerSpecification(
      GlobalState                   i,
      ExecutionOptions              j,
      ISwaggerProvider k,
      SwaggerSpecificationBase      l
    ) => GetCatalogNameFromSwaggerSpecification(i, j, k, l);

  private static readonly string[] SpecificationFileExtensions = [".json", ".yaml", ".yml"];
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
  /// Both separator forms, so paths written with either can be trimmed.
  /// </summary>
  private static readonly char[] PathTrimChars =
    [Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar];

  private static readonly string[] SupportedContentTypes =
    ["application/hal+json", "application/json", "application/octet-stream", "application/pdf", "application/xml",
     "text/csv", "text/plain", "text/xml", "image/jpg", "image/jpeg", "image/png",
     "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"];

  private static readonly string[] CompressedFileExtensions = [".gz", ".zst", ".zstd"];

  private static readonly TimeSpan CacheRestingPeriod          = TimeSpan.FromMinutes(10);
  private static readonly TimeSpan ListingCacheLifetime     = TimeSpan.FromSeconds(60);
  /// <summary>
  /// File paths compare case-insensitively where the directory separator is a backslash, and
  /// case-sensitively elsewhere.
  /// </summary>
  private static readonly StringComparison PathComparison            = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
  /// <summary>UTF-8 byte order mark.</summary>
  private static readonly byte[] Utf8ByteOrderMark = [0xEF, 0xBB, 0xBF];
  private        string    GetFileSourceName() => GetSourceName();

  /// <summary>
  /// Treats "text/json" as "application/json". Every other content type, including differently
  /// cased ones, is returned as given, since the switch matches strings exactly.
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
    var path = d.Path;

    // Only non-GET operations whose path ends in a parameter are shortened; GET paths always come
    // back unchanged. For example, DELETE "/orders/{id}" has its last '{' at index 8 and becomes
    // "/orders".
    if (d.Method != OpenApiOperationMethod.Get && path.EndsWith('}')) {
      var positionOfStartingBracket = path.LastIndexOf('{');

      // A '{' at index 0, or none at all (-1), leaves the path as it is.
      if (positionOfStartingBracket > 0) {
        // Cuts at the '{' minus one, so the separator before the parameter is dropped along with
        // it.
        return path.Substring(0, positionOfStartingBracket - 1);
      }
    }

    return d.Path;
  }

  private sealed class FileErrorCounter
  {
    private int counter;

    /// <summary>
    /// Interlocked, so callers on several threads each get a distinct number. The first call
    /// returns 1.
    /// </summary>
    public int Next() => Interlocked.Increment(ref counter);
  }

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

  private sealed class FileListingCacheEntry
  {
    public DateTime LastWriteTime;
    public DateTime ScanTime;
    public string directory;
    public bool isRecursive;
    public List<(string, string)> tags = new List<(string, string)>();
    public Dictionary<string, FileInfo> filesByPath = new Dictionary<string, FileInfo>(StringComparer.Ordinal);
  }
}
