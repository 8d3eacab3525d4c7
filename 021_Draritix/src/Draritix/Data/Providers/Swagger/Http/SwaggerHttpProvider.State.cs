using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NSwag;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// The state of the HTTP Swagger provider that its other parts read: the settings of GetProviderAttributes with their
/// defaults, the specification sources and their loading, and the hooks a derived provider overrides per API.
/// </summary>
public abstract partial class SwaggerHttpProvider
{
    private int downloadTries = 5;
    private int maxEntitiesIgnoredDueToSpecificationError = 100;
    private int maxOperationsIgnoredDueToSpecificationError = 100;
    private int httpDiskCacheMaxAgeSec = 24 * 3600;
    private bool httpDiskCacheRequireEncryption;
    private bool useFallbackWhenAvailable = true;
    private bool httpDiskCacheCompress = true;

    private SwaggerSources? specificationSources;
    private string? specificationFile;
    private SwaggerSpecification[]? cachedSpecifications;
    private readonly object specificationLock = new();

    private IgnoreRuleForType[]? jsonPathsNotToBeDescendedRules;
    private Dictionary<string, List<IgnoreRuleForType>>? jsonPathsNotToBeDescendedLookup;
    private readonly object jsonPathsLookupLock = new();

    private PredefinedPackages? swaggerActionPackages;
    private PredefinedPackages? psqlPackagesCache;
    private readonly object psqlPackagesLock = new();
    private static readonly ConcurrentDictionary<Type, PredefinedPackages> packagesByDataModelType = new();

    /// <summary>
    /// The specifications kept per source as a fallback for a later failed download, by provider type, source and URL.
    /// </summary>
    private static readonly ConcurrentDictionary<string, SwaggerSpecification> fallbackSpecifications = new(StringComparer.Ordinal);

    protected SwaggerHttpProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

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

    public virtual int PartitionCodeMaximumLength => 255;
    protected virtual int PartitionNameMaximumLength => 255;
    protected virtual bool AddPackageFunctionForTableFunctionDmlActions => false;
    protected virtual int MaximumCallDepth => 25;

    public bool IgnoreValuesUnknownPath { get; set; } = true;
    public bool IgnoreUnknownPathType { get; set; } = true;
    public int MaximumDiscoveredColumnCount { get; private set; } = 250;
    public string? ForcedDuplicateRowHandlingMode { get; private set; }

    /// <summary>
    /// The response content types the provider reads, in order of preference.
    /// </summary>
    protected virtual string[] SupportedMimeTypesImplemented => ["application/json", "text/json", "application/problem+json", "text/plain", "text/csv", "application/xml", "text/xml", "application/octet-stream"];

    /// <summary>
    /// The response content types a read may ask for; the supported ones unless a derived provider narrows them.
    /// </summary>
    protected virtual string[] PermittedMimeTypes => SupportedMimeTypesImplemented;

    private void SetMaximumDiscoveredColumnCount(GlobalState owner, ExecutionOptions executionOptions, int value)
    {
        if (value < 1)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr377", $"The maximum discovered column count must be at least 1, not {value}.");
        }

        MaximumDiscoveredColumnCount = value;
    }

    private string? GetDuplicateRowMode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep) => ForcedDuplicateRowHandlingMode;

    private void SetDuplicateRowMode(GlobalState owner, ExecutionOptions executionOptions, string? value)
    {
        if (!string.IsNullOrWhiteSpace(value) && (!Enum.TryParse(value.Trim(), true, out DuplicateRowHandlingMode mode) || !Enum.IsDefined(mode)))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr342", $"The duplicate row mode '{value}' is not one of {string.Join(", ", Enum.GetNames<DuplicateRowHandlingMode>())}.");
        }

        ForcedDuplicateRowHandlingMode = string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }

    /// <summary>
    /// How the rows of a table are told apart from duplicates: the forced mode, else every row is kept.
    /// </summary>
    protected virtual DuplicateRowHandlingMode GetDuplicateRowHandlingModeUlt(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition)
        => ForcedDuplicateRowHandlingMode == null ? DuplicateRowHandlingMode.Keep : Enum.Parse<DuplicateRowHandlingMode>(ForcedDuplicateRowHandlingMode, true);

    /// <summary>
    /// The rows of one page as the mode wants them: all of them (Keep), without the rows whose primary key value (or,
    /// without a key, whose values) came before (Skip), or an error on the first such row (Error).
    /// </summary>
    protected IEnumerable<NamedArray> EnforceDuplicateRowHandling(GlobalState owner, ExecutionOptions executionOptions, List<NamedArray> rows, string fullQualifiedTableName, string? primaryKeyField, DuplicateRowHandlingMode mode)
    {
        if (mode == DuplicateRowHandlingMode.Keep)
        {
            return rows;
        }

        var seenKeys = new HashSet<string>(StringComparer.Ordinal);
        var result = new List<NamedArray>(rows.Count);

        for (var rowNumber = 0; rowNumber < rows.Count; rowNumber++)
        {
            var row = rows[rowNumber];
            string key = !string.IsNullOrEmpty(primaryKeyField) && row.TryGetValue(primaryKeyField, out object? keyValue)
                ? Convert.ToString(keyValue, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty
                : string.Join("\u001f", row.OrderBy(pair => pair.Key, StringComparer.Ordinal).Select(pair => pair.Key + "=" + Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture)));

            if (seenKeys.Add(key))
            {
                result.Add(row);
            }
            else if (mode == DuplicateRowHandlingMode.Error)
            {
                throw new DraritixSqlException(owner, executionOptions, "itgensgr344", $"Row {rowNumber + 1:N0} of '{fullQualifiedTableName}' repeats the row with key '{key}'.");
            }
        }

        return result;
    }

    /// <summary>
    /// For the hint on too many columns: the JSON paths under which no column is used, each with the number of unused
    /// columns under it. Consecutive unused columns with the same parent path are joined under that path.
    /// </summary>
    protected static List<KeyValuePair<string, int>> CondenseNonMatches<TColumn>(GlobalState owner, ExecutionOptions executionOptions, List<(TColumn field, bool needed)> fields) where TColumn : DatabaseColumn
    {
        var result = new List<KeyValuePair<string, int>>();

        foreach (var (field, needed) in fields)
        {
            if (needed || string.IsNullOrEmpty(field.SourcePath))
            {
                continue;
            }

            var separator = field.SourcePath.LastIndexOf('.');
            var parentPath = separator > 0 ? field.SourcePath.Substring(0, separator) : field.SourcePath;

            if (result.Count > 0 && result[^1].Key == parentPath)
            {
                result[^1] = new KeyValuePair<string, int>(parentPath, result[^1].Value + 1);
            }
            else
            {
                result.Add(new KeyValuePair<string, int>(parentPath, 1));
            }
        }

        return result.OrderByDescending(pair => pair.Value).ToList();
    }

    /// <summary>
    /// The response content type to ask an operation for: of the types its responses declare, the first the provider
    /// reads; null when it declares none of them.
    /// </summary>
    protected virtual string? GetPreferredMimeType(GlobalState owner, ExecutionOptions executionOptions, OpenApiOperationDescription operation)
    {
        var declared = (operation.Operation.Produces ?? operation.Operation.ActualResponses.Values.Where(response => response.Content != null).SelectMany(response => response.Content.Keys)).ToList();

        return PermittedMimeTypes.FirstOrDefault(mimeType => declared.Contains(mimeType, StringComparer.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Whether a read with very many columns traces which JSON paths could be left undescended; while a debugger is attached.
    /// </summary>
    protected virtual bool GetGiveHintsToReduceFieldCount(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition)
        => System.Diagnostics.Debugger.IsAttached;

    /// <summary>
    /// The number of rows a page is expected to hold.
    /// </summary>
    protected virtual int GetCalculatedPageSize(GlobalState owner, ExecutionOptions executionOptions) => 100;

    /// <summary>
    /// Parameters a derived provider adds to each request, before and after the body; none by default.
    /// </summary>
    protected virtual (ParameterList? beforeBody, ParameterList? afterBody) GetDefaultParameters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition, Partition? partition, OpenApiOperationDescription operationDescription, QueryObject? originalQueryObject, ParameterList? originalParameters)
        => (null, null);

    /// <summary>
    /// Lets a derived provider change a request before it is sent, for instance to ask for a page; nothing by default.
    /// </summary>
    protected virtual void PrepareSwaggerRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, QueryObject? queryObject, ParameterList? parameters, string? partition, int pagesRetrieved, AdditionalResultInformation additionalResultInformation)
    {
    }

    /// <summary>
    /// Whether another page follows and the URL to ask it at; by default an answer is a single page.
    /// </summary>
    protected virtual (bool hasMoreResults, string? forcedNextPageUrl) HasMoreResults(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, string requestUrl, string? partition, int pageNumber, long rowsRetrieved, JsonValueRef resultToken, Dictionary<string, string>? headers, AdditionalResultInformation additionalResultInformation)
        => (false, null);

    /// <summary>
    /// Lets a derived provider reject an answer that is valid JSON but reports an error; nothing by default.
    /// </summary>
    protected virtual void ValidateJsonPlace(GlobalState owner, ExecutionOptions executionOptions, string url, string json, ExecutionStatistics? httpStatistics)
    {
    }

    /// <summary>
    /// Sets the specification URLs, each a source identified by its URL, with the same header values. The
    /// specifications are read again on the next use.
    /// </summary>
    protected void SetSwaggerSpecificationUrls(GlobalState owner, ExecutionOptions executionOptions, string[]? urls, Dictionary<string, object>? headerValues)
    {
        lock (specificationLock)
        {
            specificationSources = new SwaggerSources((urls ?? Array.Empty<string>()).Select(url => url.Trim()).Where(url => url.Length != 0).Select(url => new SwaggerSource(url, url, headerValues, null)).ToArray());
            cachedSpecifications = null;
        }
    }

    /// <summary>
    /// The specification sources; a derived provider with fixed URLs overrides this.
    /// </summary>
    protected virtual SwaggerSources GetSwaggerSpecificationUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ConnectionStringAttributes? connectionAttributes, bool forMetadata)
        => specificationSources ?? new SwaggerSources();

    private string? GetSwaggerSpecificationFile(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep) => specificationFile;

    private void SetSwaggerSpecificationFile(GlobalState owner, ExecutionOptions executionOptions, string? value)
    {
        lock (specificationLock)
        {
            specificationFile = string.IsNullOrWhiteSpace(value) ? null : value;
            cachedSpecifications = null;
        }
    }

    private bool GetSwaggerSpecificationAllowsFallback(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep) => SwaggerUseFallbackWhenAvailable;

    private void SetSwaggerSpecificationAllowsFallback(GlobalState owner, ExecutionOptions executionOptions, bool value) => SwaggerUseFallbackWhenAvailable = value;

    /// <summary>
    /// The specification in the file of the setting swagger-specification-file, which then takes the place of the URLs;
    /// null without it.
    /// </summary>
    protected virtual SwaggerSpecification[]? GetSwaggerSpecificationOverride(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ConnectionStringAttributes? connectionAttributes)
    {
        if (specificationFile == null)
        {
            return null;
        }

        var cleaned = GetCleanedSwaggerSpecification(System.IO.File.ReadAllText(specificationFile));
        var document = SwaggerSchemaImporter.LoadDocumentWithVersion(owner, executionOptions, this, specificationFile, cleaned).Item1;

        return [new SwaggerSpecification(specificationFile, specificationFile, cleaned, document, null)];
    }

    /// <summary>
    /// The specifications of all sources, each read and parsed once.
    /// </summary>
    protected SwaggerSpecification[] GetSwaggerSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes? connectionAttributes)
    {
        lock (specificationLock)
        {
            cachedSpecifications ??=
                GetSwaggerSpecificationOverride(owner, executionOptions, sqlExecutionStep, connectionAttributes)
                ?? GetSwaggerSpecificationUrls(owner, executionOptions, sqlExecutionStep, connectionAttributes, true)
                    .Select(source => GetSwaggerSpecificationSingleCached(owner, executionOptions, sqlExecutionStep, source))
                    .ToArray();

            return cachedSpecifications;
        }
    }

    private static SwaggerSpecification? FallbackGetSwaggerSpecification(GlobalState owner, ExecutionOptions executionOptions, string cacheKey)
        => fallbackSpecifications.TryGetValue(cacheKey, out var specification) ? specification : null;

    /// <summary>
    /// Keeps a specification as the fallback of its source; a null specification is not kept.
    /// </summary>
    private static void StoreSwaggerSpecificationFallback(GlobalState owner, ExecutionOptions executionOptions, string cacheKey, SwaggerSpecification? specification)
    {
        if (specification != null)
        {
            fallbackSpecifications[cacheKey] = specification;
        }
    }
}
