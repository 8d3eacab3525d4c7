using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Enumeration;
using System.Linq;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// The settings and the state of a Swagger file provider that its other parts read: the specification files and their
/// documents, the connection settings of GetProviderAttributes with their defaults, and the per-read state of the file index.
/// </summary>
public abstract partial class SwaggerFileProvider
{
    /// <summary>The pseudo columns every table of the files gets (see AddSourceFields).</summary>
    public const string FILE_PATH_COLUMN_NAME = "file_path";
    public const string FILE_NAME_COLUMN_NAME = "file_name";
    public const string FILE_ROW_NUMBER_COLUMN_NAME = "file_row_number";

    /// <summary>The schema and views that show the file index.</summary>
    public const string FILE_INDEX_SCHEMA_NAME = "FileIndex";
    public const string FILE_INDEX_CALL_SAFE_NAME = "file-index";
    public const string FILE_INDEX_FILES_VIEW_NAME = "Files";
    public const string FILE_INDEX_COLUMNS_VIEW_NAME = "Columns";
    public const string FILE_INDEX_COLUMN_VALUES_VIEW_NAME = "ColumnValues";
    public const string FILE_INDEX_BLOOM_FILTERS_VIEW_NAME = "BloomFilters";

    private SwaggerSources? specificationSources;
    private List<SwaggerSpecification>? specifications;
    private readonly object specificationsLock = new();

    private IgnoreRuleForType[]? jsonPathRules;
    private Dictionary<string, List<IgnoreRuleForType>>? jsonPathLookupCache;
    private readonly object lookupLock = new();
    private readonly JsonSerializer jsonSerializer = JsonSerializer.CreateDefault();
    private bool reportUnmappedJsonValues;
    private int callDepthLimit = 25;
    private int addedFieldCount;

    /// <summary>The directory listings per partition, kept while the directory is unchanged.</summary>
    private readonly ConcurrentDictionary<string, FileListingCacheEntry> PartitionListingCache = new(StringComparer.Ordinal);

    /// <summary>While the index describes files, the files a read is confined to and their sizes, keyed by partition code.</summary>
    private HashSet<string>? ConfinedFilePaths { get; set; }
    private Dictionary<string, long>? FileSizes { get; set; }

    /// <summary>While the index describes files, the lookup the read hands the records of the files to.</summary>
    [ThreadStatic]
    private static FileRecordLookup? threadFileRecords;

    /// <summary>The partition codes the statement selects; null for the default partitions.</summary>
    protected string[]? SelectedPartitionCodes { get; set; }

    protected SwaggerFileProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Which operations of a specification become tables (as part of a select group or on their own) and which become
    /// package functions: files answer reads, so only GET operations are tables by default.
    /// </summary>
    protected virtual bool IncludeHttpGetEndpoints => true;
    protected virtual bool IncludeHttpPostEndpoints => false;
    protected virtual bool IncludeHttpPostEndpointsAsSingleTable => false;
    protected virtual bool IncludeHttpPutEndpoints => false;
    protected virtual bool IncludeHttpPutEndpointsAsSingleTable => false;
    protected virtual bool IncludeHttpPatchEndpoints => false;
    protected virtual bool IncludeHttpPatchEndpointsAsSingleTable => false;
    protected virtual bool IncludeHttpDeleteEndpoints => false;
    protected virtual bool IncludeHttpDeleteEndpointsAsSingleTable => false;
    protected virtual bool IncludeExoticHttpEndpoints => false;
    protected virtual bool IncludeHttpGetEndpointsAsPackageFunction => false;
    protected virtual bool IncludeHttpPostEndpointsAsPackageFunction => false;
    protected virtual bool IncludeHttpPutEndpointsAsPackageFunction => false;
    protected virtual bool IncludeHttpPatchEndpointsAsPackageFunction => false;
    protected virtual bool IncludeHttpDeleteEndpointsAsPackageFunction => false;
    protected virtual bool IncludeExoticHttpEndpointsAsPackageFunction => false;

    protected virtual int PartitionNameMaximumLength => 255;
    protected virtual int SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError => 100;
    protected virtual int SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError => 100;
    protected virtual bool AddPackageFunctionForTableFunctionDmlActions => false;
    protected virtual string ColumnLabelPrefix => "fenladex_";

    protected virtual DateTime? ConvertUnixEpochToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? unixEpochInSeconds)
        => unixEpochInSeconds == null ? null : DateTimeOffset.FromUnixTimeSeconds(unixEpochInSeconds.Value).UtcDateTime;

    protected virtual DateTime? ConvertUnixEpochMilliToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? unixEpochInMilliSeconds)
        => unixEpochInMilliSeconds == null ? null : DateTimeOffset.FromUnixTimeMilliseconds(unixEpochInMilliSeconds.Value).UtcDateTime;

    /// <summary>
    /// Files have no partitions of their own beyond the directories: a request without one reads the configured directory.
    /// </summary>
    protected virtual Partition? GetDefaultPartition(GlobalState owner, ExecutionOptions executionOptions) => null;

    /// <summary>
    /// The path of a request URL below the directory: without query, fragment and leading slash, unescaped, with the
    /// separators of this system, e.g. "/orders/2024?x=1" gives "orders/2024" on Linux.
    /// </summary>
    protected static string ConvertUrlToRelativePath(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
        string path = url.Split('?', '#')[0].TrimStart('/');

        return Uri.UnescapeDataString(path).Replace('/', Path.DirectorySeparatorChar);
    }

    protected static string GetPathFromUrl(GlobalState owner, ExecutionOptions executionOptions, string url) => ConvertUrlToRelativePath(owner, executionOptions, url);

    private static string StringFromUtf8Bytes(ReadOnlyMemory<byte> bytes) => System.Text.Encoding.UTF8.GetString(bytes.Span);

    /// <summary>
    /// The bytes of one line from start up to (not including) end, without a carriage return before the line feed.
    /// </summary>
    private static ReadOnlyMemory<byte> ExtractLine(byte[] buffer, int start, int end)
    {
        int length = end - start;

        if (length > 0 && buffer[start + length - 1] == (byte)'\r')
        {
            length--;
        }

        return new ReadOnlyMemory<byte>(buffer, start, length);
    }

    /// <summary>
    /// Whether a row repeats one seen before in the file: same primary key value, or the same values when the table has
    /// no key. Skip leaves it out; Error stops the read.
    /// </summary>
    private static bool IsDuplicateRow(GlobalState owner, ExecutionOptions executionOptions, NamedArray row, long recordNumber, string fullQualifiedTableName, string? primaryKeyField, DuplicateRowHandlingMode mode, HashSet<string> seenKeys)
    {
        string key = !string.IsNullOrEmpty(primaryKeyField) && row.TryGetValue(primaryKeyField, out object? keyValue)
            ? Convert.ToString(keyValue, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty
            : string.Join("\u001f", row.OrderBy(pair => pair.Key, StringComparer.Ordinal).Select(pair => pair.Key + "=" + Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture)));

        if (seenKeys.Add(key))
        {
            return false;
        }

        if (mode == DuplicateRowHandlingMode.Error)
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensgr344", $"Record {recordNumber:N0} of '{fullQualifiedTableName}' repeats the row with key '{key}'.");
        }

        return mode == DuplicateRowHandlingMode.Skip;
    }

    /// <summary>
    /// The response content type to read an operation's files as: of the types its responses declare, the one with the
    /// lowest number in ContentTypePriorities; null when it declares none of them.
    /// </summary>
    protected virtual string? GetPreferredMimeType(GlobalState owner, ExecutionOptions executionOptions, NSwag.OpenApiOperationDescription operation)
        => (operation.Operation.Produces ?? operation.Operation.ActualResponses.Values.Where(response => response.Content != null).SelectMany(response => response.Content.Keys))
            .Where(ContentTypePriorities.ContainsKey)
            .OrderBy(contentType => ContentTypePriorities[contentType])
            .FirstOrDefault();

    /// <summary>
    /// Whether a read with very many columns traces which JSON paths could be left undescended; while a debugger is attached.
    /// </summary>
    protected virtual bool GetGiveHintsToReduceFieldCount(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition)
        => System.Diagnostics.Debugger.IsAttached;

    /// <summary>
    /// The number of records the reader hands on at a time.
    /// </summary>
    protected virtual int GetCalculatedPageSize(GlobalState owner, ExecutionOptions executionOptions) => 1000;

    /// <summary>
    /// For the hint on too many columns: the JSON paths under which no column is used, with the number of columns under
    /// each, most columns first.
    /// </summary>
    private static Dictionary<string, int> GetJsonPathsNotToBeDescended(GlobalState owner, ExecutionOptions executionOptions, List<(DatabaseColumn column, bool inUse)> columnsInUse)
    {
        static string? GetParentPath(string? path) => string.IsNullOrEmpty(path) || path.LastIndexOf('.') <= 0 ? null : path[..path.LastIndexOf('.')];

        var usedParents = new HashSet<string>(columnsInUse.Where(c => c.inUse).Select(c => GetParentPath(c.column.SourcePath)).OfType<string>(), StringComparer.Ordinal);

        return columnsInUse
            .Where(c => !c.inUse)
            .Select(c => GetParentPath(c.column.SourcePath))
            .OfType<string>()
            .Where(parent => !usedParents.Contains(parent))
            .GroupBy(parent => parent, StringComparer.Ordinal)
            .OrderByDescending(group => group.Count())
            .ToDictionary(group => group.Key, group => group.Count(), StringComparer.Ordinal);
    }

    /// <summary>
    /// The name of the source of the rows: the configured directories.
    /// </summary>
    protected virtual string GetSourceName() => StringifyFormat.JoinNull(",", DirectoryList) ?? string.Empty;

    public bool IgnoreValuesUnknownPath { get; set; } = true;
    public bool IgnoreUnknownPathType { get; set; } = true;
    public bool IgnoreErroneousRecords { get; set; } = true;
    public int MaximumDiscoveredColumnCount { get; set; } = 250;
    public bool ReadColumnsInUseOnly { get; set; } = true;
    public bool FilterWhileReading { get; set; } = true;
    public bool MaintainFileIndex { get; set; } = true;
    public bool UseFileIndex { get; set; } = true;
    public int FileIndexBudgetPercentage { get; private set; } = 10;
    public int FileIndexDescribeParallelMaximum { get; private set; } = 32;
    public string? FileIndexCacheDirectory { get; set; } = GetDefaultFileIndexCacheDirectory();
    public string? FileIndexDirectory { get; set; }
    public string IgnoreVanishedFileExtension { get; set; } = string.Empty;
    public bool RecurseDirectories { get; set; } = true;
    public int FileIndexLockExpiryMinutes { get; set; } = 10;
    public string? ForcedDuplicateRowHandlingMode { get; set; }

    /// <summary>
    /// The columnar cache of the file index goes under the temporary directory unless a setting names another.
    /// </summary>
    private static string GetDefaultFileIndexCacheDirectory() => Path.Combine(Path.GetTempPath(), "draritix", "file-index-cache");

    /// <summary>
    /// Sets the share of the run time the index may take, in percent from 0 to 100.
    /// </summary>
    public void SetFileIndexBudgetPercentage(GlobalState owner, ExecutionOptions executionOptions, int value)
    {
        if (value < 0 || value > 100)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr340", $"The file index budget percentage must be from 0 to 100, not {value}.");
        }

        FileIndexBudgetPercentage = value;
    }

    /// <summary>
    /// Sets how many files the index describes at the same time, at least one.
    /// </summary>
    public void SetFileIndexDescribeParallelMaximum(GlobalState owner, ExecutionOptions executionOptions, int value)
    {
        if (value < 1)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr341", $"The maximum number of files the file index describes at the same time must be at least 1, not {value}.");
        }

        FileIndexDescribeParallelMaximum = value;
    }

    /// <summary>
    /// The duplicate row handling that the setting duplicate-row-mode forces (Keep, Skip or Error), or null when it is empty.
    /// </summary>
    protected DuplicateRowHandlingMode? GetForcedDuplicateRowHandlingMode(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (string.IsNullOrWhiteSpace(ForcedDuplicateRowHandlingMode))
        {
            return null;
        }

        if (!Enum.TryParse(ForcedDuplicateRowHandlingMode.Trim(), true, out DuplicateRowHandlingMode mode) || !Enum.IsDefined(mode))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr342", $"The duplicate row mode '{ForcedDuplicateRowHandlingMode}' is not one of {string.Join(", ", Enum.GetNames<DuplicateRowHandlingMode>())}.");
        }

        return mode;
    }

    /// <summary>
    /// How the rows of a table are told apart from duplicates: the forced mode, else every row is kept.
    /// </summary>
    protected virtual DuplicateRowHandlingMode GetDuplicateRowHandlingModeUlt(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition)
        => GetForcedDuplicateRowHandlingMode(owner, executionOptions) ?? DuplicateRowHandlingMode.Keep;

    /// <summary>
    /// Sets the specification files; each file is a source identified by its path. The documents are read again on the next use.
    /// </summary>
    public void SetSwaggerSpecificationFilePaths(GlobalState owner, ExecutionOptions executionOptions, string[]? specificationFilePaths)
    {
        lock (specificationsLock)
        {
            specificationSources = specificationFilePaths == null
                ? null
                : new SwaggerSources(specificationFilePaths.Select(path => new SwaggerSource(path, path)).ToArray());
            specifications = null;
        }
    }

    /// <summary>
    /// The specifications of the configured files, each read and parsed once.
    /// </summary>
    protected SwaggerSpecificationBase[] GetSwaggerSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes? connectionAttributes)
    {
        lock (specificationsLock)
        {
            if (specifications == null)
            {
                var read = new List<SwaggerSpecification>();

                foreach (SwaggerSource source in specificationSources ?? new SwaggerSources())
                {
                    string text = GetSwaggerSpecificationCached(owner, executionOptions, sqlExecutionStep, source.SpecificationFilePath);

                    read.Add(new SwaggerSpecification(source.UniqueIdentifier, source.SpecificationFilePath, text, SwaggerSchemaImporter.LoadDocument(owner, executionOptions, text)));
                }

                specifications = read;
            }

            return specifications.ToArray<SwaggerSpecificationBase>();
        }
    }

    /// <summary>
    /// The specifications read so far, without reading any; null before the first read.
    /// </summary>
    protected SwaggerSpecification[]? GetSwaggerSpecificationCachedOnly(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes? connectionAttributes)
        => specifications?.ToArray();

    /// <summary>
    /// Fills the pseudo columns of the file a row was read from.
    /// </summary>
    private static void AddTraversedRelativeFilePath(NamedArray row, HashSet<string>? pseudoColumnKeys, string filePath, string fileName, long rowNumber)
        => FillFileColumns(row, pseudoColumnKeys, filePath, fileName, rowNumber);

    /// <summary>
    /// A file that vanished or was locked between listing and reading is skipped when its extension is one of
    /// ignore-vanished-file-extension; every other failure counts as an erroneous file.
    /// </summary>
    private bool IsSkippableFileException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex, string absoluteFilePath, string partitionCode, string fullQualifiedTableName)
    {
        if (ex is not (FileNotFoundException or DirectoryNotFoundException) || string.IsNullOrEmpty(IgnoreVanishedFileExtension))
        {
            return false;
        }

        return IgnoreVanishedFileExtension
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Any(pattern => FileSystemName.MatchesSimpleExpression(pattern, Path.GetFileName(absoluteFilePath)));
    }

    /// <summary>
    /// An erroneous file is logged and left out while ignore-erroneous-records holds; false makes the caller rethrow.
    /// </summary>
    private bool TryIgnoreErroneousFile(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex, string absoluteFilePath, string partitionCode, string fullQualifiedTableName, FileErrorCounter erroneousFileCounter)
    {
        if (!IgnoreErroneousRecords)
        {
            return false;
        }

        int number = erroneousFileCounter.Next();

        DraritixTrace.WriteLine(owner, executionOptions, $"Left out erroneous file #{number:N0} '{absoluteFilePath}' of '{fullQualifiedTableName}' (partition '{partitionCode}'): {ex.Message}", "itgensgr343", LoggingLevel.Warning);

        return true;
    }

    /// <summary>
    /// After the open, the directories read identify the data container, as with the other providers of files.
    /// </summary>
    protected override void OnAfterOpenInternal(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, string? context)
    {
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        SetDataContainerId(owner, executionOptions, Name + "-" + GetSourceName());
    }

    /// <summary>
    /// Reads an object: a view on the file index from the index, else the files below the directory that its select
    /// operation points at, in the selected partitions, each through EnumerateFileRecords; the rows per partition.
    /// </summary>
    protected override PartitionData[] FetchData(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
    {
        if (IsFileIndexView(objectDefinition))
        {
            return GetFileIndexPartitions(owner, executionOptions, sqlExecutionStep, objectDefinition);
        }

        var table = (SwaggerObjectDefinition)objectDefinition;
        string tableName = table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        NSwag.OpenApiOperationDescription operation = table.SelectOperation;
        SwaggerRequest request = CreateSwaggerRequest(owner, executionOptions, sqlExecutionStep, operation, table, GetDefaultPartition(owner, executionOptions), queryObject, parameters);
        string directory = ResolveReadPath(owner, executionOptions, request, table, tableName, out string pathBelowPartitions);
        var files = SelectFilesToRead(owner, executionOptions, sqlExecutionStep, table, queryObject, tableName, ListFilesInConfinedPartitions(owner, executionOptions, directory, pathBelowPartitions, CreatePartitionFilter(owner, executionOptions, sqlExecutionStep, queryObject), out Dictionary<string, FileInfo> fileInfos)) ?? [];
        DatabaseColumnDefinitionCollection columns = table.GetFields(owner, executionOptions, sqlExecutionStep);
        var fields = new JsonDatabaseColumnDefinitionCollection(owner, executionOptions, columns);
        List<JsonWalkInfo> allFieldTypes = global::Discretion.ParameterTreeBuilder.GetJsonWalkInfoList(owner, executionOptions, fields);
        List<string> produces = SwaggerSchemaImporter.GetResponseContentTypes(operation);
        string? mimeType = GetPreferredMimeType(owner, executionOptions, operation);
        bool binary = mimeType is "application/pdf" or "application/octet-stream" or "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
        DirectoryIndex? index = CreateFetchContext(owner, executionOptions, sqlExecutionStep, directory, tableName, table, allFieldTypes);
        var erroneousFiles = new FileErrorCounter();

        // Files are read as they are, never from or into a cache of answers.
        var cacheSettings = new CacheSettings(false, false, null, false, false, null, null, false, null, null, null, false);

        return files
            .GroupBy(file => ResolvePartitionCode(owner, executionOptions, sqlExecutionStep, file.Absolute))
            .Select(partition => new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, partition.Key, this, partition.SelectMany(file =>
            {
                var namedArrayPool = new NamedArrayPool(100000);
                var rowsHandedOn = new ExecutionStatisticsHolder();
                IEnumerable<NamedArray> records = EnumerateFileRecords(owner, executionOptions, sqlExecutionStep, table, queryObject, parameters, partition.Key, partition.Key, cacheSettings, fields, allFieldTypes, allFieldTypes, request, operation, directory, file.Absolute, produces,
                    !binary && (mimeType == null || mimeType.StartsWith("application/json") || mimeType.StartsWith("application/hal+json")), produces.Any(contentType => contentType.Contains("ndjson")), binary,
                    !binary && produces.Contains("text/plain"), !binary && produces.Contains("text/csv"), !binary && (produces.Contains("text/xml") || produces.Contains("application/xml")), !binary && produces.Any(contentType => contentType.StartsWith("image/")),
                    mimeType, namedArrayPool, erroneousFiles, index, fileInfos.GetValueOrDefault(file.Absolute)?.Length ?? 0, rowsHandedOn);
                return CountRows(owner, executionOptions, sqlExecutionStep, ClientSideFilterNamedArrayRows(owner, executionOptions, records, columns, columns, null, namedArrayPool, executionOptions.GetSparseArrayObjectPool()), rowsHandedOn);
            }).ToAsyncEnumerable()))
            .ToArray();
    }
}

/// <summary>
/// The index records of the files a read described, by file path.
/// </summary>
public sealed class FileRecordLookup
{
    private int changedWhileRead;

    public ConcurrentDictionary<string, FileIndexFileRecord> A { get; } = new(StringComparer.Ordinal);

    /// <summary>The number of the files that changed while they were read.</summary>
    public int a => changedWhileRead;

    public void Add(string filePath, FileIndexFileRecord record, bool unchangedWhileRead)
    {
        A[filePath] = record;

        if (!unchangedWhileRead)
        {
            System.Threading.Interlocked.Increment(ref changedWhileRead);
        }
    }
}
