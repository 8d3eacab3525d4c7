using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

#nullable enable

namespace Draritix.Data.Providers.Swagger.File;

public abstract partial class SwaggerFileProvider : ISwaggerProvider
{
    #region Methods

    /// <summary>
    ///     Returns the catalog name for a swagger specification based on the UniqueIdentifier.
    ///     If a UniqueIdentifier is set, it is used as a base for the catalog name by extracting the filename
    ///     (excluding extension and common suffixes like "swagger", "openapi", version numbers).
    ///     If the base name would result in duplicates, the UUID is used as fallback.
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="helper">The provider helper for catalog operations.</param>
    /// <param name="swaggerSpecification">The swagger specification.</param>
    /// <returns>The catalog name for this specification.</returns>
    protected virtual string GetCatalogNameFromSwaggerSpecification(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ISwaggerProvider helper,
        SwaggerSpecificationBase swaggerSpecification)
    {
        // Specifications with a null or empty identifier share the main catalog and are skipped
        // when duplicates are counted.
        string? uniqueIdentifier = swaggerSpecification.UniqueIdentifier;

        // If no UniqueIdentifier is set, use the main catalog.
        if (string.IsNullOrEmpty(uniqueIdentifier))
        {
            // Later in this method, duplicates are counted over the already sanitized names, and
            // the specification itself is one of them. A count above 1 means another file maps to
            // the same name, for example "a-b.json" and "a.b.json". When specifications is null
            // the count is 0 and the derived name is kept.
            return helper.MainCatalog;
        }

        // Try to create a meaningful catalog name from the unique identifier.
        string catalogName = GetCatalogNameFromFilePath(owner, executionOptions, uniqueIdentifier);

        // Check whether this catalog name is unique among all specifications.
        var duplicateCount = specifications?.Count(s => 
            !string.IsNullOrEmpty(s.UniqueIdentifier) &&
            string.Equals(GetCatalogNameFromFilePath(owner, executionOptions, s.UniqueIdentifier), 
                         catalogName, StringComparison.OrdinalIgnoreCase)) ?? 0;

        // If the catalog name is empty or not unique, fall back to the UUID-based name.
        return catalogName.Length == 0 || duplicateCount > 1
            ? ToSafeIdentifier(uniqueIdentifier)
            : catalogName;
    }

    /// <summary>
    ///     Creates a meaningful catalog name from a unique identifier (typically a file path).
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="uniqueIdentifier">The unique identifier (e.g., file path).</param>
    /// <returns>A cleaned catalog name based on the filename.</returns>
    [SuppressMessage("ReSharper", "UseRawString")]
    private static string GetCatalogNameFromFilePath(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string uniqueIdentifier)
    {
        // Extract the filename from the path.
        string fileName = uniqueIdentifier;
        
        // Handle both forward and backward slashes (cross-platform paths).
        int lastSeparator = uniqueIdentifier.LastIndexOfAny(new[] { '/', '\\' });
        // Both separators are handled whatever the platform. A path ending in a separator gives an
        // empty file name, which leads to the same fallback.
        if (lastSeparator >= 0)
        {
            fileName = uniqueIdentifier.Substring(lastSeparator + 1);
        }

        // Remove file extension (case-insensitive).
        string? matchingExtension = SpecificationFileExtensions.FirstOrDefault(ext => 
            fileName.EndsWith(ext, StringComparison.OrdinalIgnoreCase));
        // Only the first matching extension in list order is removed, so the order of
        // SpecificationFileExtensions decides between overlapping entries. A name that is only an
        // extension, such as ".json", becomes empty here, and the caller then falls back to the
        // full identifier.
        if (matchingExtension != null)
        {
            fileName = fileName.Substring(0, fileName.Length - matchingExtension.Length);
        }

        // Remove common versioning and identifier patterns at the end of the name.
        // Find matches case-insensitively.
        string? matchingBoundary = SpecificationMarkers.FirstOrDefault(boundary =>
        {
            // Requires at least one character before the separator, so removing a marker never
            // leaves an empty name and the index read below is never negative. With "openapi" as a
            // marker, "petstore-openapi" (16 > 8) becomes "petstore", while "-openapi" (8 <= 8) is
            // left as it is.
            if (fileName.Length <= boundary.Length + 1)
            {
                return false;
            }

            bool endsWith = fileName.EndsWith(boundary, StringComparison.OrdinalIgnoreCase);
            if (!endsWith)
            {
                return false;
            }

            // Check if preceded by separator.
            char preceding = fileName[fileName.Length - boundary.Length - 1];
            // The marker counts only as a separate word. "petstoreopenapi" keeps its full name
            // because no '-', '.' or '_' comes before the marker.
            return preceding == '-' || preceding == '.' || preceding == '_';
        });

        // Remove the matched boundary including its separator.
        if (matchingBoundary != null)
        {
            // The extra 1 also removes the separator that the check above required.
            fileName = fileName.Substring(0, fileName.Length - matchingBoundary.Length - 1); // -1 for preceding separator
        }

        // Apply CamelCase conversion to handle special characters like dots.
        return ToSafeIdentifier(fileName.GetCamelCaseName(owner, executionOptions, new[] { '-', '_', '&', ' ', '.' }));
    }

    /// <summary>
    ///     Sanitizes a catalog name by removing invalid characters and ensuring it starts with a letter.
    /// </summary>
    /// <param name="input">The input catalog name.</param>
    /// <returns>A sanitized catalog name.</returns>
    [SuppressMessage("ReSharper", "UseRawString")]
    private static string ToSafeIdentifier(string input)
    {
        // Replace any characters that aren't letters, digits, or underscores.
        var sb = new StringBuilder(input.Length + 1);
        
        foreach (char c in input)
        {
            bool isValid = (c >= 'A' && c <= 'Z') ||
                           (c >= 'a' && c <= 'z') ||
                           (c >= '0' && c <= '9') ||
                           c == '_';

            // Every other character becomes '_' one for one, so the length is kept and non-ASCII
            // letters are replaced as well.
            sb.Append(isValid ? c : '_');
        }

        // Ensure the name starts with a letter or underscore, not a digit.
        if (sb.Length > 0 && sb[0] >= '0' && sb[0] <= '9')
        {
            // The builder was sized at input.Length + 1 to leave room for this underscore. For
            // example, "3d-api" becomes "3d_api" and then "_3d_api". Empty input stays empty.
            sb.Insert(0, '_');
        }

        return sb.ToString();
    }

    #endregion

    #region Properties

    /// <summary>
    ///     Maximum call depth.
    /// </summary>
    protected virtual int MaximumCallDepth
    {
        get => callDepthLimit;
        // The value is stored without any range check.
        set => callDepthLimit = value;
    }

    /// <summary>
    ///     Use new JsonPath syntax?
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    protected bool UseNewJsonPathSyntax => true;

    #endregion

    #region Implementation of ISwaggerProvider

    /// <summary>
    ///     Gets the maximum parallel fill of pseudo columns.
    /// </summary>
    /// <param name="owner">The owner of this request.</param>
    /// <param name="executionOptions">Options regarding the execution.</param>
    /// <returns>Value larger than zero.</returns>
    public virtual int GetMaxParallelFillPseudoColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Pseudo columns are filled one at a time unless a subclass overrides this. Overrides must
        // still return a value above zero.
        return 1;
    }

    /// <summary>
    ///     Gets the JSON checking rules.
    /// </summary>
    /// <param name="owner">The owner of this request.</param>
    /// <param name="executionOptions">Options regarding the execution.</param>
    /// <returns>Rules regarding missing elements or typing mismatches.</returns>
    public virtual JsonCheckRules GetJsonCheckRules(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A new default rule set is returned on every call.
        return new JsonCheckRules();
    }

    /// <summary>
    ///     Add parent fields like $ParentIndex to nested tables (arrays).
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    protected virtual bool AddParentFieldsOnNestedTables => true;

    /// <summary>
    ///     Registers the data container metadata.
    /// </summary>
    /// <param name="owner">The owner of this request.</param>
    /// <param name="executionOptions">Options regarding the execution.</param>
    /// <param name="sqlExecutionStep">The execution step in which this method is used.</param>
    /// <param name="connection">The connection providing access to statistics.</param>
    /// <param name="dataContainerMetadata">The router data container metadata in which information can be registered.</param>
    protected override void RegisterDataContainerMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata)
    {
        // The base metadata is registered first. The swagger entities and then the file index
        // views are added to the same dataContainerMetadata after it.
        base.RegisterDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata);

        RegisterDataContainerMetadataSwagger(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata);

        RegisterFileIndexViews(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    /// <summary>
    ///     Registers the catalog contents of the views through which the file index can be looked at.
    /// </summary>
    /// <param name="owner">The owner of this request.</param>
    /// <param name="executionOptions">Options regarding the execution.</param>
    /// <param name="sqlExecutionStep">The execution step in which this method is used.</param>
    /// <param name="dataContainerMetadata">The router data container metadata in which information can be registered.</param>
    private void RegisterFileIndexViews(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata)
    {
        (string tableName, string objectName, string description)[] fileIndexViews =
        [
            (
                FILE_INDEX_FILES_VIEW_NAME,
                "File Index Files",
                "The data files described in the index of each table: size, moment, record count and whether the " +
                "description still fits the file."
            ),
            (
                FILE_INDEX_COLUMNS_VIEW_NAME,
                "File Index Columns",
                "The statistics per column of each data file in the index: kind, minimum, maximum, empty and " +
                "distinct counts, order, and whether exact values or a Bloom filter are held."
            ),
            (
                FILE_INDEX_COLUMN_VALUES_VIEW_NAME,
                "File Index Column Values",
                "The exact values the index holds for a column of a data file, where there were few enough to " +
                "hold."
            ),
            (
                FILE_INDEX_BLOOM_FILTERS_VIEW_NAME,
                "File Index Bloom Filters",
                "The Bloom filters the index holds for a column of a data file, where there were too many values " +
                "to hold exactly."
            )
        ];

        // One view is registered per array entry, in array order.
        foreach ((string tableName, string objectName, string description) in fileIndexViews)
        {
            // Every view goes into the main catalog under the file index schema, whatever catalogs
            // the specifications themselves receive. The description is passed in two argument
            // positions.
            AddGenericEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                MainCatalog,
                FILE_INDEX_SCHEMA_NAME,
                tableName,
                KnownObjectType.View,
                objectName,
                null,
                null,
                null,
                false,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                false,
                true,
                false,
                false,
                false,
                description,
                null,
                description,
                null,
                null,
                false,
                null);
        }
    }

    /// <summary>
    ///     Returns whether the restriction denotes one of the views on the file index.
    /// </summary>
    /// <param name="restriction">The restriction to test.</param>
    /// <returns>Truth value.</returns>
    private static bool IsFileIndexView(
        ObjectDefinition restriction)
    {
        // The names here must match the names registered in RegisterFileIndexViews. A view added
        // there must also be added here, or it is not recognised. Case is ignored.
        return string.Equals(restriction.SchemaName, FILE_INDEX_SCHEMA_NAME, StringComparison.OrdinalIgnoreCase)
               && (string.Equals(restriction.TableName, FILE_INDEX_FILES_VIEW_NAME, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(restriction.TableName, FILE_INDEX_COLUMNS_VIEW_NAME, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(restriction.TableName, FILE_INDEX_COLUMN_VALUES_VIEW_NAME, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(restriction.TableName, FILE_INDEX_BLOOM_FILTERS_VIEW_NAME, StringComparison.OrdinalIgnoreCase));
    }
    #endregion
}
