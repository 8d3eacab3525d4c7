/*
 * Turns the provider's incremental entity type table into pooled rows that can be read like a
 * table. EnumerateEntityTypes yields one row per entry of IncrementalEntityTypeIds with its id and
 * URL pattern. EnumerateIncrementalDataFiles walks the same entries, resolves each key to an
 * object definition and loads its incremental metadata for the current partition. It then yields
 * one row per recorded data file, and checks the incremental cache folder on disk to report
 * whether the file is present and how large it is. Both methods are iterators, so this work and
 * any exception happen only while the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineRestProvider : ODataV2WithOAuthProviderBase, IDocumentManagement, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Returns all known incremental entity types.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="queryObject">Query object.</param>
    /// <param name="jsonDatabaseColumnDefinitionCollection">Columns.</param>
    /// <param name="partitionCode">Partition.</param>
    /// <param name="parameters">Parameter.</param>
    /// <param name="namedArrayPool">Pool.</param>
    /// <returns>All named values.</returns>
    private IEnumerable<NamedArray> EnumerateEntityTypes(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        JsonDatabaseColumnDefinitionCollection jsonDatabaseColumnDefinitionCollection,
        string partitionCode,
        ParameterList parameters,
        NamedArrayPool namedArrayPool)
    {
        // Rows come out in the dictionary's enumeration order, one per entry, and the key itself
        // is not emitted.
        foreach (KeyValuePair<string, (string Pattern, int EntityTypeId)> entityType in IncrementalEntityTypeIds)
        {
            // A capacity of 2 matches the two values added below.
            var row = NamedArray.CreateWithPooling(
                globalState,
                executionOptions,
                namedArrayPool,
                2);

            row.AddSafe(
                globalState,
                executionOptions,
                "EntityTypeId",
                entityType.Value.EntityTypeId);

            row.AddSafe(
                globalState,
                executionOptions,
                "ServiceUrlPattern",
                entityType.Value.Pattern);

            // Each row is built only when the caller asks for the next element.
            yield return row;
        }
    }

    /// <summary>
    /// Returns a row for each incremental data file of all incremental entity types.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="queryObject">Query object.</param>
    /// <param name="jsonDatabaseColumnDefinitionCollection">Columns.</param>
    /// <param name="partitionCode">Partition.</param>
    /// <param name="parameters">Parameter.</param>
    /// <param name="namedArrayPool">Pool.</param>
    /// <returns>All named values.</returns>
    private IEnumerable<NamedArray> EnumerateIncrementalDataFiles(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        JsonDatabaseColumnDefinitionCollection jsonDatabaseColumnDefinitionCollection,
        string partitionCode,
        ParameterList parameters,
        NamedArrayPool namedArrayPool)
    {
        // When this check fails, the FilePath column is left out of every row below, so rows then
        // carry one column fewer.
        bool provideApplicationInformation = LicenseUtility.AllowAccessToOsProperties(
            globalState,
            executionOptions);

        // Built once before the loop because all data files resolve their cache folder from these
        // same settings.
        CacheSettings cacheControlIncremental = PredefinedCacheSettings.AllUserIncrementalSettings.ClonePredefinedAndMerge(globalState, executionOptions, CacheType.Permanent, IsPublicDataSource);

        foreach (
            KeyValuePair<string, (string Pattern, int EntityTypeId)> entityType
            in IncrementalEntityTypeIds)
        {
            // The dictionary key is the object name looked up in the data container metadata.
            ObjectDefinition entityTypeMetadata = GetDataContainerMetadata(globalState, executionOptions, sqlExecutionStep)
                .GetObjectDefinitionByName(globalState, executionOptions, sqlExecutionStep, entityType.Key);

            if (entityTypeMetadata == null)
            {
                // An unknown key stops the whole enumeration, including any rows already being
                // read by the caller.
                throw new DraritixSystemException(globalState, executionOptions, "itgeneor800", @"Missing object definition.");
            }

            // The pattern's "{division}" placeholder is filled with the partition code, so a
            // pattern "x/{division}/y" with partition "123" becomes "x/123/y".
            ExactOnlineIncrementalMetadata exactOnlineIncrementalMetadataLogging = GetLoggingForAddedApplicationTableIncrementalUnlocked(
                globalState,
                executionOptions,
                sqlExecutionStep,
                entityTypeMetadata,
                partitionCode,
                entityType.Value.Pattern.Replace("{division}", partitionCode));

            // No metadata, or metadata without a data file list, means this entity type
            // contributes no rows.
            if (exactOnlineIncrementalMetadataLogging?.DataFiles != null)
            {
                foreach (ExactOnlineIncrementalDataFile exactOnlineIncrementalDataFile in
                    exactOnlineIncrementalMetadataLogging.DataFiles)
                {
                    // The folder depends only on the cache settings and step, so every file of
                    // every entity type resolves against the same base path.
                    var path = GetIncrementalCacheFolderPath(
                        globalState,
                        executionOptions,
                        sqlExecutionStep,
                        cacheControlIncremental);

                    bool fileExists;
                    long? fileSizeBytes;

                    // An empty or null relative path is reported as a missing file without
                    // touching the file system.
                    if (!string.IsNullOrEmpty(exactOnlineIncrementalDataFile.FilePath))
                    {
                        // Path.Combine returns FilePath unchanged when it is already rooted, so
                        // absolute paths are checked as they are.
                        var fileInfo = new FileInfo(Path.Combine(path, exactOnlineIncrementalDataFile.FilePath));

                        if (fileInfo.Exists)
                        {
                            fileExists = true;
                            // This is the size on disk now, which may differ from the size
                            // recorded in metadata below.
                            fileSizeBytes = fileInfo.Length;
                        }
                        else
                        {
                            fileExists = false;
                            fileSizeBytes = null;
                        }
                    }
                    else
                    {
                        fileExists = false;
                        fileSizeBytes = null;
                    }

                    // A capacity of 10 is enough for every column, including the optional
                    // FilePath.
                    var row = NamedArray.CreateWithPooling(
                        globalState,
                        executionOptions,
                        namedArrayPool,
                        10);

                    row.AddSafe(
                        globalState,
                        executionOptions,
                        "Uid",
                        exactOnlineIncrementalDataFile.Uid);

                    // Links each file row to the Uid of the metadata record it came from.
                    row.AddSafe(
                        globalState,
                        executionOptions,
                        "ParentUid",
                        exactOnlineIncrementalMetadataLogging.Uid);

                    row.AddSafe(
                        globalState,
                        executionOptions,
                        CreatedUtcFieldName,
                        exactOnlineIncrementalDataFile.CreatedUtc);

                    row.AddSafe(
                        globalState,
                        executionOptions,
                        "LastAccessUtc",
                        exactOnlineIncrementalDataFile.LastAccessUtc);

                    row.AddSafe(
                        globalState,
                        executionOptions,
                        "FileName",
                        exactOnlineIncrementalDataFile.FileName);

                    // The relative path is exposed only when the license check above allowed it.
                    if (provideApplicationInformation)
                    {
                        row.AddSafe(
                            globalState,
                            executionOptions,
                            "FilePath",
                            exactOnlineIncrementalDataFile.FilePath);
                    }

                    row.AddSafe(
                        globalState,
                        executionOptions,
                        "FileExists",
                        fileExists);

                    // This value is null whenever FileExists is false.
                    row.AddSafe(
                        globalState,
                        executionOptions,
                        "FileSizeBytes",
                        fileSizeBytes);

                    // This value is the size recorded in the metadata, not measured on disk, so
                    // comparing it with FileSizeBytes shows files changed or truncated since they
                    // were logged.
                    row.AddSafe(
                        globalState,
                        executionOptions,
                        "DataSizeBytes",
                        exactOnlineIncrementalDataFile.SizeBytes);

                    // One row is produced per data file, in the order the metadata lists them.
                    yield return row;
                }
            }
        }
    }
}
