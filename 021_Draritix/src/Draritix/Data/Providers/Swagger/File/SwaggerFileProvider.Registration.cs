/*
 * Builds the file-index views and the partition list for a file-backed Swagger provider, and
 * supplies default hooks that turn OpenAPI operations into table metadata. GetFileIndexPartitions
 * resolves the read directory of each Swagger object definition that has a select operation. It
 * loads the index manifest of every directory involved and flattens the stored file, column, value
 * or bloom records into rows of a single partition. GetPartitionsUncached takes its partitions
 * from GetPartitionCandidates, which accepts child directories holding matching files plus the
 * root itself, and falls back to the root alone when none qualify. The remaining virtual members
 * give overridable defaults for parameter names, the response to read, the JSON base path, table
 * names and primary keys, while the PSQL-function hooks reject any use.
 */
using NJsonSchema;
using NSwag;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger.File;
using Draritix.Data.Text;
using Microsoft.Net.Http.Headers;

namespace Draritix.Data.Providers.Swagger.File
{
    public abstract partial class SwaggerFileProvider : TextProviderFromFileBase, ISwaggerProvider, IJsonConsumingProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
    {
        /// <summary>
        /// The requested definition only supplies the view name, and rows are gathered from every
        /// Swagger definition of the container. The files view yields one row per indexed file, the
        /// columns view one row per column, and the column-values view one row per stored value.
        /// Any other view name falls through to the last branch and yields one bloom-filter row per
        /// column that has a filter. All rows are built eagerly into one list before being
        /// returned.
        /// </summary>
        private PartitionData[] GetFileIndexPartitions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition)
        {
            // Every row below is created through this pool with SparseArray.CreateWithPooling.
            var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
            // Shared by all definitions and all manifests, so the returned partition mixes rows of
            // every definition.
            var rows = new List<ISparseArray>() ;

            // Compared case-insensitively against the three view-name constants, so "FILES" and
            // "files" select the same branch.
            var viewName = objectDefinition.TableName;

            var dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            foreach (var dt in dataContainerMetadata.ObjectDefinitions)
            {
                // Only definitions that are Swagger definitions with a select operation have a
                // read directory; all others add no rows.
                if (!(dt is SwaggerObjectDefinition swaggerObjectDefinition) ||
                    swaggerObjectDefinition.SelectOperation == null)
                {
                    continue;
                }

                // This name labels every row of the definition and is also one input of the
                // manifest path.
                var fullQualifiedName = swaggerObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                string directoryPath;
                string fileNamePattern;

                List<(string RelativePath, string FullPath)> files;

                // Building the request or resolving the path can fail per definition, so both
                // calls sit inside the try.
                try
                {
                    // Apply the relative URL parameters so the root of the provides folder.
                    //
                    var swaggerRequest = CreateSwaggerRequest(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        swaggerObjectDefinition.SelectOperation,
                        swaggerObjectDefinition,
                        GetDefaultPartition(owner, executionOptions),
                        null,
                        null
                    );

                    // Besides the directory, this yields the file-name pattern through its out
                    // parameter, and that pattern is the one used to list the files below.
                    directoryPath = ResolveReadPath(
                        owner,
                        executionOptions,
                        swaggerRequest,
                        swaggerObjectDefinition,
                        fullQualifiedName,
                        out fileNamePattern);
                }
                catch (Exception ex)
                {
                    // A definition whose directory cannot be resolved is traced at Debug level and
                    // skipped, so the other definitions are still listed.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"The directory of '{fullQualifiedName}' cannot be determined, so its index is not shown: {ex.Message}",
                        "itgensgr325",
                        LoggingLevel.Debug);
                    continue;
                }

                // No partition filter is passed, and the second result is discarded, so files of
                // every partition under the directory are listed.
                files = ListFilesInConfinedPartitions(
                    owner,
                    executionOptions,
                    directoryPath,
                    fileNamePattern,
                    null,
                    out _
                );

                // Holds each directory that may hold a manifest: the normalised root plus the
                // directory of every listed file. The ordinal sorted set removes duplicates and
                // fixes the order. For example, root "C:\data\" trimmed to "C:\data" and files
                // "C:\data\a.txt" and "C:\data\2025\b.txt" give {"C:\data", "C:\data\2025"}.
                var vDirs = new SortedSet<string>(StringComparer.Ordinal)
                {
                    Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                };

                foreach (var fileEntry in files)
                {
                    var fullPath = fileEntry.FullPath;

                    var directory = Path.GetDirectoryName(fullPath);

                    // Path.GetDirectoryName returns null for a root path, and in that case the
                    // unnormalised directoryPath is added instead.
                    vDirs.Add(directory ?? directoryPath);
                }

                foreach (string baseDir in vDirs)
                {
                    // The manifest location depends on both the root and the base directory, so
                    // each base directory is looked up separately.
                    var manifestPath = FileIndexManifest.GetManifestPath(
                        owner,
                        executionOptions,
                        directoryPath,
                        baseDir,
                        FileIndexDirectory,
                        fullQualifiedName
                    );

                    // A directory without a manifest is not an error; it simply contributes no
                    // rows.
                    if (!System.IO.File.Exists(manifestPath))
                    {
                        continue;
                    }

                    // The files view passes no column filter, while the other views pass "*" to
                    // LoadFileIndex.
                    var indexColumnFilter = string.Equals(viewName, SwaggerFileProvider.FILE_INDEX_FILES_VIEW_NAME, StringComparison.OrdinalIgnoreCase)
                        ? null
                        : new[] { "*" };

                    // Only the values of the returned dictionary are used; each one describes one
                    // file of this base directory.
                    var fileRecords = LoadFileIndex(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        directoryPath,
                        baseDir,
                        manifestPath,
                        swaggerObjectDefinition,
                        indexColumnFilter).Values;

                    // Files are ordered ordinally by name within a manifest, and manifests follow
                    // the order of vDirs, so the row order stays the same from run to run.
                    foreach (var fileRecord in fileRecords.OrderBy(
                                 y => y.File, StringComparer.Ordinal))
                    {
                        // The file is resolved against its own base directory but shown relative
                        // to the root, so files from different subdirectories stay distinct in
                        // every view.
                        string relativePath = GetPathRelativeToRoot(
                            directoryPath,
                            Path.Combine(
                                baseDir,
                                fileRecord.File));

                        if (string.Equals(viewName, SwaggerFileProvider.FILE_INDEX_FILES_VIEW_NAME, StringComparison.OrdinalIgnoreCase))
                        {
                            var fullPath = Path.Combine(baseDir, fileRecord.File);

                            // The FileInfo reads the file as it is now on disk, for comparison
                            // with the indexed values.
                            var fileInfo = new FileInfo(fullPath);

                            // Fresh only when the file exists and both its length and its UTC
                            // last-write time equal the recorded ones; a deleted, grown or touched
                            // file shows false. Exists is tested first because FileInfo.Length
                            // throws for a missing file.
                            var fresh = fileInfo.Exists &&
                                fileInfo.Length == fileRecord.Size &&
                                fileInfo.LastWriteTimeUtc == fileRecord.ModifiedUtc;

                            // The values are positional: fully qualified name, relative path,
                            // partition code, manifest path, sizes, modified time, row count,
                            // column count, sort and dropped lists, index time, versions and
                            // freshness. A missing Columns counts as 0, and null lists stay null
                            // instead of becoming empty strings.
                            rows.Add(
                                SparseArray.CreateWithPooling(
                                    owner,
                                    executionOptions,
                                    sparseArrayPool,
                                    fullQualifiedName,
                                    relativePath,
                                    ResolvePartitionCode(owner, executionOptions, sqlExecutionStep, fullPath),
                                    manifestPath,
                                    fileRecord.Size,
                                    fileRecord.DataSize,
                                    fileRecord.ModifiedUtc,
                                    fileRecord.Rows,
                                    fileRecord.Columns?.Count() ?? 0,
                                    fileRecord.SortedBy == null
                                        ? null
                                        : string.Join(", ", fileRecord.SortedBy),
                                    fileRecord.Dropped == null
                                        ? null
                                        : string.Join(", ", fileRecord.Dropped),
                                    fileRecord.IndexedAtUtc,
                                    fileRecord.SchemaVersion,
                                    fileRecord.CollectorVersion,
                                    fresh));
                        }
                        else if (fileRecord.Columns != null)
                        {
                            // Columns are ordered ordinally by name, so column rows and value rows
                            // come out in a stable order.
                            foreach (var kv in fileRecord.Columns.OrderBy(
                                         z => z.Key, StringComparer.Ordinal))
                            {
                                var statistics = kv.Value;

                                if (string.Equals(viewName, SwaggerFileProvider.FILE_INDEX_COLUMNS_VIEW_NAME, StringComparison.OrdinalIgnoreCase))
                                {
                                    // The non-null count is derived rather than stored: 1,000 rows
                                    // with 40 nulls give 960. The value count is null when no
                                    // values were kept, and the last value only tells whether a
                                    // bloom filter exists.
                                    rows.Add(
                                        SparseArray.CreateWithPooling(
                                            owner,
                                            executionOptions,
                                            sparseArrayPool,
                                            fullQualifiedName,
                                            relativePath,
                                            kv.Key,
                                            FileIndexValue.GetDataTypeText(statistics.Kind),
                                            statistics.Minimum,
                                            statistics.Maximum,
                                            statistics.NullCount,
                                            fileRecord.Rows - statistics.NullCount,
                                            statistics.DistinctCount,
                                            statistics.DistinctCountIsExact,
                                            statistics.Sorted,
                                            statistics.TextTruncated,
                                            statistics.Values?.Count,
                                            statistics.HasCounts,
                                            statistics.Bloom != null));
                                }
                                else if (string.Equals(viewName, SwaggerFileProvider.FILE_INDEX_COLUMN_VALUES_VIEW_NAME, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Only columns whose values were kept exactly produce rows
                                    // here; the others are skipped silently.
                                    if (statistics.HasExactValues)
                                    {
                                        // Numbering restarts at 1 for each column, and the
                                        // pre-increment makes the first value 1.
                                        var itemNumber = 0;

                                        foreach (var val in statistics.GetValuesWithCounts())
                                        {
                                            // A negative stored count becomes a null cell; for
                                            // example a value with count -1 shows a null count.
                                            // The cast to object lets both branches of the
                                            // conditional share one type.
                                            rows.Add(
                                                SparseArray.CreateWithPooling(
                                                    owner,
                                                    executionOptions,
                                                    sparseArrayPool,
                                                    fullQualifiedName,
                                                    relativePath,
                                                    kv.Key,
                                                    ++itemNumber,
                                                    val.Key,
                                                    val.Value < 0 ? (object)null : val.Value));
                                        }
                                    }
                                }
                                else if (statistics.Bloom != null)
                                {
                                    // Reached for any view name other than the three tested above,
                                    // and only for columns that carry a bloom filter.
                                    var bloom = statistics.Bloom;

                                    // Besides the filter parameters, the bits set and the bit text
                                    // are derived from the filter through FileIndexBloom.
                                    rows.Add(
                                        SparseArray.CreateWithPooling(
                                            owner,
                                            executionOptions,
                                            sparseArrayPool,
                                            fullQualifiedName,
                                            relativePath,
                                            kv.Key,
                                            bloom.Hash,
                                            bloom.Seed,
                                            bloom.BitCount,
                                            bloom.HashCount,
                                            FileIndexBloom.GetBitsSet(bloom),
                                            FileIndexBloom.GetBitsText(bloom)));
                                }
                            }
                        }
                    }
                }
            }

            // A single partition named "DEFAULT" wraps all rows, even when none were found, so a
            // query on these views returns no rows rather than failing.
            return
            [
                new PartitionData(
                    owner,
                    executionOptions,
                    DataContainerId, Abbreviation, "DEFAULT",
                    this,
                    rows.ToAsyncEnumerable()
                )
            ];
        }

        /// <summary>
        /// Default of 7, which derived providers can override per definition.
        /// </summary>
        protected virtual int GetMaxJsonPathLevelFields(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition objectDefinition)
        {
            return 7;
        }

        /// <summary>
        /// Fetches the specification using the container's connection attributes, or null when
        /// there is no container, and lets SwaggerSchemaImporter fill dataContainerMetadata with
        /// the definitions.
        /// </summary>
        private void RegisterDataContainerMetadataSwagger(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata)
        {
            var swaggerSpecification = GetSwaggerSpecification(
                owner,
                executionOptions,
                sqlExecutionStep,
                DataContainer?.GetConnectionAttributes(owner, executionOptions, true, out _));

            SwaggerSchemaImporter
                .RegisterDataContainerMetadataSwagger(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                swaggerSpecification,
                dataContainerMetadata);
        }

        /// <summary>
        /// Always throws with code itgensgr283; the tuple it declares is never returned.
        /// </summary>
        private (
            string,
            bool,
            string) ThrowPsqlFunctionNotSupported(
            GlobalState owner,
            ExecutionOptions executionOptions,
            OpenApiOperationDescription operation,
            string functionName)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensgr283",
                "PSQL functions not supported in this context.");
        }

        /// <summary>
        /// An empty package collection passes, and any package at all raises itgensgr284.
        /// </summary>
        private void ValidatePredefinedPackages(
            GlobalState owner,
            ExecutionOptions executionOptions,
            PredefinedPackages predefinedPackages)
        {
            if (predefinedPackages.Count > 0)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensgr284",
                    "PSQL functions not supported in this context.");
            }
        }

        /// <summary>
        /// Always throws with code itgensgr285, whatever arguments are given.
        /// </summary>
        private static object ExecutePsqlFunction(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryState,
            Dictionary<string, object> arguments,
            IDataProvider dataProvider,
            object context)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensgr285",
                "PSQL functions not supported in this context.");
        }

        /// <summary>
        /// Makes the name unique within the list before adding it, by appending a number from 2
        /// upward to the original name. With "id" and "id2" already present, "id" becomes "id3".
        /// Equality follows SqlUtility.ColumnNameComparer.
        /// </summary>
        protected virtual void AddSwaggerTableFunctionParameter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            OpenApiOperationDescription selectOperation,
            TableFunctionParameterList tableFunctionParameters,
            string name,
            string dotnetDataType,
            bool isRequired,
            object defaultValue,
            string documentation,
            string source)
        {
            try
            {
                var suffixNumber = 2;

                var baseName = name;

                while (tableFunctionParameters.Any(i => SqlUtility.ColumnNameComparer.Equals(i.Name, name)))
                {
                    // The suffix goes on baseName rather than on the previous attempt, so the
                    // candidates are id2 and id3, never id23.
                    name = $"{baseName}{suffixNumber}";

                    suffixNumber++;
                }

                // The two null arguments are passed as given for every Swagger parameter.
                tableFunctionParameters.Add(
                    owner,
                    executionOptions,
                    name,
                    dotnetDataType,
                    isRequired,
                    defaultValue,
                    documentation,
                    null,
                    null,
                    source
                );
            }
            catch (Exception ex)
            {
                // Attaches the final, possibly suffixed name, the type and the documentation to
                // the exception under fixed keys, so the failing parameter can be identified.
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-swagger-add-tpr-name",
                    name);
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-swagger-add-tpr-type",
                    dotnetDataType);
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-swagger-add-tpr-documentation",
                    documentation);

                // A bare throw rethrows the same exception with its original stack trace and the
                // data added above.
                throw;
            }
        }

        /// <summary>
        /// Delegates to the string overload, so null or empty names and prefixes are handled in one
        /// place.
        /// </summary>
        protected virtual string GetSwaggerParameterName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            OpenApiParameter swaggerParameter,
            string prefix)
        {
            return GetSwaggerParameterName(
                owner,
                executionOptions,
                swaggerParameter.Name,
                prefix);
        }

        /// <summary>
        /// Same delegation as for OpenApiParameter, for schema properties used as parameters.
        /// </summary>
        protected virtual string GetSwaggerParameterName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JsonSchemaProperty swaggerParameter,
            string prefix)
        {
            return GetSwaggerParameterName(
                owner,
                executionOptions,
                swaggerParameter.Name,
                prefix);
        }

        /// <summary>
        /// Throws itgensgr264 on a null or empty name. A non-empty prefix is joined with no
        /// separator, so prefix "body_" and name "id" give "body_id".
        /// </summary>
        protected virtual string GetSwaggerParameterName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string swaggerParameterName,
            string prefix)
        {
            if (string.IsNullOrEmpty(swaggerParameterName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensgr264",
                    "Missing parameter name.");
            }

            if (!string.IsNullOrEmpty(prefix))
            {
                return prefix + swaggerParameterName;
            }

            return swaggerParameterName;
        }

        /// <summary>
        /// Infers the key only at top level, from the path parameters of the update and delete
        /// operations. When both operations exist, each must have exactly one path parameter with
        /// the same name, compared case-sensitively. For example, PATCH /items/{id} with DELETE
        /// /items/{id} gives "id", while {id} with {itemId} gives null.
        /// </summary>
        protected virtual string GetPrimaryKeyFieldOfSwaggerOperation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition objectDefinition,
            SwaggerOperationGroup operationGroup,
            OpenApiResponse response,
            JsonSchema responseSchema,
            bool topLevel)
        {
            if (topLevel)
            {
                var patchPrimaryKeyParameters =
                    operationGroup.UpdateOperation?.Operation
                        .ActualParameters
                        .Where(i => i.Kind == OpenApiParameterKind.Path)
                        .ToArray();

                var deletePrimaryKeyParameters =
                    operationGroup.DeleteOperation?.Operation
                        .ActualParameters
                        .Where(i => i.Kind == OpenApiParameterKind.Path)
                        .ToArray();

                // When both operations exist, any mismatch returns null at once and never falls
                // back to either operation alone.
                if (patchPrimaryKeyParameters != null && deletePrimaryKeyParameters != null)
                {
                    if (patchPrimaryKeyParameters.Length == 1 && deletePrimaryKeyParameters.Length == 1)
                    {
                        var patchPrimaryKeyParameter =
                            patchPrimaryKeyParameters[0];
                        var deletePrimaryKeyParameter =
                            deletePrimaryKeyParameters[0];

                        if (patchPrimaryKeyParameter.Name == deletePrimaryKeyParameter.Name)
                        {
                            return patchPrimaryKeyParameter.Name;
                        }

                        return null;
                    }

                    return null;
                }
                
                // Reached only when at most one of the two operations exists; that one must have
                // exactly one path parameter.
                if (patchPrimaryKeyParameters != null)
                {
                    if (patchPrimaryKeyParameters.Length == 1)
                    {
                        return patchPrimaryKeyParameters[0].Name;
                    }
                }

                if (deletePrimaryKeyParameters != null)
                {
                    if (deletePrimaryKeyParameters.Length == 1)
                    {
                        return deletePrimaryKeyParameters[0].Name;
                    }
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Runs lazily as an iterator and yields nothing when no response key starts with "2".
        /// </summary>
        protected virtual IEnumerable<(
            String,
            OpenApiResponse,
            string, // responseContentType
            JsonSchema // responseSchema
            )> GetResponsesToEnumerate(
            GlobalState owner,
            ExecutionOptions executionOptions,
            OpenApiOperationDescription operation)
        {
            // Keys are ordered numerically, and a key that does not parse, such as "2XX", sorts
            // last. Keys "201", "200" and "2XX" select "200". With no match, FirstOrDefault
            // returns a default pair whose null key fails the check below.
            var firstResponse =
                operation.Operation.Responses
                    .Where(i => i.Key.StartsWith("2"))
                    .OrderBy(i => int.TryParse(i.Key, out var code) ? code : int.MaxValue)
                    .FirstOrDefault();

            if (!string.IsNullOrEmpty(firstResponse.Key) && firstResponse.Value != null)
            {
                // Looks for a header parameter whose name equals HeaderNames.ContentType exactly,
                // falling back to Parameters when ActualParameters is null.
                var inputHasProvidedContentTypeParameter = (operation.Operation.ActualParameters.AsEnumerable() ?? operation.Operation.Parameters)?.Any(i => i.Name == HeaderNames.ContentType && i.Kind == OpenApiParameterKind.Header) == true;

                string statusCode = firstResponse.Key;
                OpenApiResponse response = firstResponse.Value;

                // A request that sets its own Content-Type yields a single entry with the
                // preferred MIME type, even when the response lists several content types.
                if (inputHasProvidedContentTypeParameter)
                {
                    var responseContentType = GetPreferredMimeType(
                        owner,
                        executionOptions,
                        operation);

                    var responseSchema = response
                        .ActualResponse
                        ?.Schema;

                    yield return
                        (
                        statusCode,
                        response,
                        responseContentType,
                        responseSchema
                        );
                }
                else if (response.Content != null && response.Content.Count > 0)
                {
                    // Yields one entry per distinct content type, each with the schema of its
                    // first media entry.
                    foreach (var g in response.Content.GroupBy(i => i.Key, i => i.Value))
                    {
                        string responseContentType = g.Key;
                        JsonSchema responseSchema = g.First().Schema;

                        yield return
                            (
                            statusCode,
                            response,
                            responseContentType,
                            responseSchema
                            );
                    }
                }
                else
                {
                    // Without a content map, the preferred MIME type and the resolved response
                    // schema are used, as in the first branch.
                    var responseContentType = GetPreferredMimeType(
                        owner,
                        executionOptions,
                        operation);

                    var responseSchema = response
                        .ActualResponse
                        ?.Schema;

                    yield return
                        (
                        statusCode,
                        response,
                        responseContentType,
                        responseSchema
                        );
                }
            }
        }

        /// <summary>
        /// Returns "[*]" for an array response, and "name[*]" when the object has exactly one
        /// property that is an array, so {"items": [...]} gives "items[*]". Every other shape, and
        /// a null schema, gives null.
        /// </summary>
        protected virtual string GetBasePath(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SwaggerSpecificationBase swaggerSpecification,
            OpenApiOperationDescription selectOperation,
            OpenApiResponse successResponse,
            JsonSchema responseSchema)
        {
            // A null schema skips everything and returns null.
            if (responseSchema != null)
            {
                if (responseSchema.ActualSchema != null)
                {
                    // The referenced schema is used in place of a reference, so $ref responses are
                    // judged by their target.
                    responseSchema = responseSchema.ActualSchema;
                }

                if (responseSchema.IsArray)
                {
                    return
                        $"[*]";
                }

                var properties = responseSchema.GetActualPropertiesSafe();

                if (properties != null && properties.Count == 1)
                {
                    var firstProperty = properties.FirstOrDefault().Value;

                    if (firstProperty.IsArray)
                    {
                        return $"{firstProperty.Name}[*]";
                    }

                    // A single property that is not an array returns null at once; objects with
                    // more than one property also end up null.
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the text unchanged by default; derived providers can override this to rework the
        /// specification.
        /// </summary>
        protected virtual string GetCleanedSwaggerSpecification(string uncleanedSwaggerSpecification)
        {
            return uncleanedSwaggerSpecification;
        }

        protected virtual (
            string,  // schemaName
            string,  // tableName
            bool, // displayNameIsTableName
            string  // Caption
            )
            GetTableName(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SwaggerSpecificationBase swaggerSpecification,
                SwaggerOperationGroup entity,
                string responseContentType,
                string defaultSchemaName,
                string path)
        {
            var defaultSchemaName2 = defaultSchemaName;
            // The operation name built from the select operation and the path serves as both the
            // table name and the caption, and the default schema name is passed through unchanged.
            var allCollector = SwaggerSchemaImporter.BuildOperationName(
                owner,
                executionOptions,
                entity.SelectOperation,
                path,
                true,
                null);

            // The third element is always true here.
            return (defaultSchemaName2, allCollector, true, allCollector);
        }

        protected virtual bool IsPartitionSpecific(
            OpenApiOperationDescription operation)
        {
            // By default every operation is treated as partition specific.
            return true;
        }

        /// <summary>
        /// Partition codes appear in a column named "partition", and the next property caps their
        /// length at 255.
        /// </summary>
        public override string PartitionCodeColumnName => "partition";

        public virtual int PartitionCodeMaximumLength => 255;

        public override bool SupportsPartitions => true;

        public override bool SupportsMultipleSelectedPartitions => true;

        /// <summary>
        /// Each candidate directory becomes a realized, actual partition named by its leaf name and
        /// displayed with its full path. When no candidate is found, the root alone is returned as
        /// a partition without rows, and the result is Successful in both cases.
        /// </summary>
        public override (
            ActionResultStatus,
            PartitionInfo)
            GetPartitionsUncached(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            bool failWhenPartitionListNotAvailable)
        {
            var allPartitions = new PartitionCollection();

            var realizedPartitions = new List<string>();

            // Because this level people tend to put files of different tables, we look for table-specific directories.
            // 
            // Hence not in the root, but one tree lower.
            // 
            //  Typically files data at 'F:\Temp\FileIndex\'
            //       is    files data at 'F:\Temp\FileIndex\1'
            //       is     file data at 'F:\Temp\FileIndex\1\1.txt' 
            //       is     file data at 'F:\Temp\FileIndex\1\2.txt' 
            //       is     file data at 'F:\Temp\FileIndex\1\3.txt' 
            //
            //              files data at 'F:\Temp\FileIndex\XTFMS_SMVP'
            //       is     file data at 'F:\Temp\FileIndex\XTFMS_SMVP\bx2113200.txt' 
            //       is     file data at 'F:\Temp\FileIndex\XTFMS_SMVP\bx2113300.txt' 
            //       is     file data at 'F:\Temp\FileIndex\XTFMS_SMVP\bx2113400.txt' 
            //
            //
            //  Typically files data at 'F:\Temp\FileIndex2'
            //       is   files data  at 'F:\Temp\FileIndex2\2024' 
            //       is   files data  at 'F:\Temp\FileIndex2\2025'
            //       is    file data  at 'F:\Temp\FileIndex2\2025\BD100_2025_07.txt'
            //
            //       is   files data  at 'F:\Temp\FileIndex2\XTFMS_SMVP' 
            //       is    file data  at 'F:\Temp\FileIndex2\XTFMS_SMVP\BD100_2025_07.txt'
            //
            // We list:
            //       1, XTFMS_SMVP and the root itself as a partition (schema level directories).
            //       2024, 2025 as a partition (schema level directories).

            foreach (var k in GetPartitionCandidates(owner, executionOptions))
            {
                var tableName = k.PartitionName;
                var tableFolder = k.FullPath;

                allPartitions.Add(
                    owner,
                    executionOptions,
                    new Partition(
                        owner,
                        executionOptions,
                        tableName,

                        // groupName
                        null,

                        // Partition
                        tableName,

                        // displayName
                        tableFolder,

                        // removed
                        false,

                        // realized
                        true,

                        // actual
                        true
                    ));

                realizedPartitions.Add(tableName);
            }

            // The fallback also covers a missing or unconfigured root directory, because the
            // candidate list is then empty.
            if (realizedPartitions.Count == 0)
            {
                // No per-table directories, so the root itself is the one and only partition.

                var fileRootPath = GetRootDirectoryPath();

                // Without a configured root the partition is named "DEFAULT"; otherwise it takes
                // the root's leaf name from GetLeafName.
                var partitionName = fileRootPath == null
                    ? "DEFAULT"
                    : GetLeafName(fileRootPath);

                allPartitions.Add(
                    owner,
                    executionOptions,
                    new Partition(
                        owner,
                        executionOptions,
                        partitionName,

                        // groupName
                        null,

                        // Partition
                        partitionName,

                        // displayName
                        fileRootPath,

                        // removed
                        false,

                        // realized
                        true,

                        // actual
                        true
                    ));

                realizedPartitions.Add(partitionName);

                // Traced as a warning because queries against this partition will find no matching
                // files.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The directory '{fileRootPath}' holds no file matching '{FileNameSearchPattern}', so it is its own and only partition '{partitionName}', without rows.",
                    "itgensgr370",
                    LoggingLevel.Warning);
            }

            // The count is formatted with N0, followed by every realized partition name.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The directory holds {realizedPartitions.Count:N0} partitions: {string.Join(", ", realizedPartitions)}.",
                "itgensgr321",
                LoggingLevel.Debug);

            // The realized names are copied into an array with a collection spread.
            return (
                ActionResultStatus.Successful,
                new PartitionInfo(
                    owner,
                    executionOptions,
                    Manager,
                    this,
                    allPartitions,
                    [.. realizedPartitions]
                )
            );
        }

        // The partition root: the base directory itself, if the file names of the search pattern match there, 
        // or every child directory, in turn holding at least one file matching the search pattern (so also in a directory with only subdirectories).
        // 
        // The file names processed are only those matching the search pattern.
        // 
        private List<(
            string PartitionName,
            string FullPath)> GetPartitionCandidates(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Entries are added in ordinal order of the child directories, and the root comes
            // last.
            var locations = new List<(
                string PartitionName,
                string FullPath)>();

            // Case-insensitive, so among directories whose names differ only in case, the first in
            // ordinal order wins and the others are dropped.
            var partitionNames = new HashSet<string>(
                StringComparer.OrdinalIgnoreCase);

            var fileRootPath = GetRootDirectoryPath();

            // A missing root gives an empty list, which makes the caller fall back to a single
            // partition.
            if (fileRootPath == null ||
                !Directory.Exists(fileRootPath))
            {
                return locations;
            }

            // The index directories are excluded as candidates, and files inside them do not count
            // as matches.
            var excludedPrefixes = GetIndexDirectories(
                owner,
                executionOptions,
                fileRootPath);

            foreach (var subDirectory in Directory.EnumerateDirectories(fileRootPath).OrderBy(r => r, StringComparer.Ordinal))
            {
                // Each subdirectory is compared with a trailing separator against the excluded
                // prefixes, and any match is skipped.
                if (StartsWithAnyPrefix(EnsureTrailingSeparator(subDirectory), excludedPrefixes)) 
                {
                    continue;
                }

                // The search is recursive, so a child that holds matching files only in nested
                // folders, such as 2025\07\a.txt, still counts.
                var hasMatchRecursively = HasPartitionFiles(
                    owner,
                    executionOptions,
                    subDirectory,
                    SearchOption.AllDirectories,
                    excludedPrefixes);

                // The name is reserved only after a match is found, so an empty directory does not
                // block a later directory with the same name.
                if (!hasMatchRecursively ||
                    !partitionNames.Add(
                        Path.GetFileName(subDirectory)))
                {
                    // Either it does not hold matching files in it and below, or its name is not unique.
                    continue;
                }

                locations.Add(
                    (Path.GetFileName(subDirectory),
                    subDirectory));
            }

            // Only the root's own files are checked here, because files in its subdirectories
            // already belong to the child partitions.
            var hasMatch = HasPartitionFiles(
                owner,
                executionOptions,
                fileRootPath,
                SearchOption.TopDirectoryOnly,
                excludedPrefixes);

            if (hasMatch &&
                partitionNames.Add(
                    GetLeafName(fileRootPath)))
            {
                // The root itself is a partition unless one of its child-dirs has the same name.
                locations.Add(
                (
                    GetLeafName(fileRootPath),
                    fileRootPath
                ));
            }

            return locations;
        }

        /// <summary>
        /// Any stops at the first matching file that is not ignored. Access and I/O errors,
        /// including those raised while enumerating, are traced and answered with false. Other
        /// exception types still propagate.
        /// </summary>
        private bool HasPartitionFiles(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string tableFolder,
            SearchOption searchOption,
            string[] excludedPrefixes)
        {
            try
            {
                return GetFilesMatchingSearchPattern(
                        owner,
                        executionOptions,
                        tableFolder,
                        searchOption)
                    .Any(
                        fileName => !IsIgnoredFile(
                            fileName,
                            excludedPrefixes));
            }
            catch (Exception exception) when (exception is System.UnauthorizedAccessException or System.IO.IOException)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The directory '{tableFolder}' cannot be listed and is no partition: {exception.Message}",
                    "itgensgr324",
                    LoggingLevel.Debug);

                return false;
            }
        }
    }
}
