/*
 * Builds an OData EDM model for one database segment from the connection's database metadata, and
 * may also persist cache data to disk. DeriveEdmModelCoreAsync loads the metadata and keeps only
 * the containers of allowed providers. It then sends every selectable, included object definition
 * through a parallel loop into a shared EdmModelCache, counting added and skipped tables through
 * ref counters. After tracing those counts, it starts a write to disk only when every container's
 * provider reports a static data model, derives the EDM model and mappings from the cache, and
 * awaits the write before returning. WriteEdmModelToDiskAsync serializes an EdmModelCacheMetadata
 * record to JSON and registers the file action whether the write succeeded or failed.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Sql.V1;
using Draritix.Web.Core;
using Microsoft.OData.Edm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Utility for constructing a OData EDM model.
/// </summary>
public static partial class ODataEdmUtility
{
    /// <summary>
    /// Returns the EDM model together with mappings keyed by string. It throws system exceptions
    /// when metadata or providers are missing, and a validation exception when no container belongs
    /// to an allowed provider.
    /// </summary>
    private static async Task<(EdmModel model, Dictionary<string, EdmModelMappings> mappings)> DeriveEdmModelCoreAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HashSet<string> allowedProviderNames,
        DatabaseConnectionInfo databaseConnectionInfo,
        SqlExecutionStep sqlExecutionStep,
        Func<ObjectDefinition, bool> isObjectIncluded,
        string userName,
        int maxColumnCount,
        bool allowNonStandardEdmTypeNames,
        DataContextBase dataContext,
        string databaseSegment,
        string edmCacheUserDirectory,
        byte[] ivHash,
        string edmCacheKey,
        string sessionDefinitionFingerprint,
        int cacheLifetimeSec
        )
    {
        // Taken before metadata loading, so the traced duration covers metadata retrieval and the
        // parallel entity loop but not the later model derivation or disk write.
        var startTime = DateTime.UtcNow;

        var metadata = dataContext.GetConnectionManager(owner, executionOptions);

        var databaseMetadata
            = metadata.GetDatabaseMetadata(owner, executionOptions, null);

        // Without metadata, the active provider and its partition status are only used to choose a
        // more specific error code; every path in this branch ends in an exception.
        if (databaseMetadata == null)
        {
            var provider = metadata.ActiveConnectionProvider;

            if (provider == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm022", "Could not determine database metadata since there is no active connection.", databaseSegment: databaseSegment);
            }

            var providerName = provider.Name;

            var scsa4StatusAndPartitionInfo
                = provider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true);

            var partitionInfoStatus = scsa4StatusAndPartitionInfo.scsa4;
            var partitionInfoOnSecondTry = scsa4StatusAndPartitionInfo.partitionInfo;

            if (partitionInfoStatus.IsSuccessState())
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm023", $"Could not determine database metadata at first try.", databaseSegment: databaseSegment, databaseProviderName: providerName);
            }

            if (partitionInfoOnSecondTry == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm024", $"Could not determine database metadata at first and second try.", databaseSegment: databaseSegment, databaseProviderName: providerName);
            }

            throw new DraritixSystemException(owner, executionOptions, "itgenedm025", "Missing database metadata.");
        }

        // A '*' entry admits containers of every provider and also bypasses the provider null and
        // name checks in the filter below.
        var includeAllProviders
            = allowedProviderNames.Contains("*");

        var allMetadataForSchema
            = databaseMetadata.Values
                              .Where(c =>
                               {
                                   if (includeAllProviders)
                                   {
                                       return true;
                                   }

                                   // When filtering by name, each container must carry a provider
                                   // with a non-empty name; a missing one throws instead of being
                                   // silently dropped.
                                   if (c.OriginatingProvider == null)
                                   {
                                       throw new DraritixSystemException(owner, executionOptions, "itgenedm026", "Missing originating provider.");
                                   }

                                   if (String.IsNullOrEmpty(c.OriginatingProvider.Name))
                                   {
                                       throw new DraritixSystemException(owner, executionOptions, "itgenedm027", "Missing originating provider name.");
                                   }

                                   return allowedProviderNames.Contains(c.OriginatingProvider.Name);
                               })
                              .ToArray(); //; prevent parallel operation on the enumeration.

        // No matching container means the allowed provider names do not fit this database. The
        // error lists the distinct, non-empty names of the providers that are present, leaving out
        // service data providers, so the user can correct the selection.
        if (!allMetadataForSchema.Any())
        {
            var allProviders
                = databaseMetadata
                 .Values
                 .Where(c => c.OriginatingProvider is not IServiceDataProvider)
                 .Select(c => c.OriginatingProvider?.Name)
                 .WhereNotNullOrEmpty()
                 .Distinct();

            var allProvidersText
                = StringifyFormat.JoinNull(", ", allProviders);

            // With exactly one candidate provider, the message is formatted with the segment and
            // that name. Otherwise a generic message is used and the hint carries the segment and
            // the list; for example, providers A and B are joined with ", " into the hint of
            // itgenedm029.
            if (allProviders.Count() == 1)
            {
                throw new ValidationException(owner, executionOptions, "itgenedm028",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_boe034_user_message_par2").FormatSafe(databaseSegment, allProvidersText),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_boe034_hint_par1").FormatSafe(allProvidersText));
            }
            else
            {
                throw new ValidationException(owner, executionOptions, "itgenedm029",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_boe049_user_message"),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_boe049_hint_par2").FormatSafe(databaseSegment, allProvidersText));
            }
        }

        // Shared sink filled concurrently by the parallel loop; its entities are later summed for
        // the trace and handed to both the model derivation and the disk write.
        var edmModelCache = new EdmModelCache();

        // Passed by ref into IsObjectIncluded and AddEntityFromObjectDefinition, which update them
        // for the trace messages after the loop.
        var tablesAdded = 0;
        var tablesSkippedPartitioned = 0;
        var tablesSkippedNonPartitioned = 0;
        var tablesSkippedFunction = 0;
        var tablesSkippedExcluded = 0;

        // Each container is flattened into one work item per selectable, included object
        // definition, and each item carries its container, connection info and partition info into
        // the loop body.
        ParallelUtility.ForEachBlocking
            (
                owner,
                executionOptions,
                allMetadataForSchema
                    .SelectMany(containerMetadata =>
                     {
                         if (containerMetadata.OriginatingProvider == null)
                         {
                             throw new DraritixSystemException(owner, executionOptions, "itgenedm030", "Missing originating provider.");
                         }

                         // Resolved once per container and shared by all of that container's
                         // objects.
                         var dci
                             = GetDataContainerConnectionInfo(owner, executionOptions, databaseConnectionInfo, containerMetadata.OriginatingProvider.DataContainerAlias);

                         var scsa4StatusAndPartitionInfo
                             = containerMetadata.OriginatingProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true);

                         var partitionInfoStatus = scsa4StatusAndPartitionInfo.scsa4;
                         var partitionInfo = scsa4StatusAndPartitionInfo.partitionInfo;

                         // A failed partition lookup is fatal only for providers that support
                         // partitions; for other providers the container's objects still proceed
                         // with whatever partitionInfo was returned.
                         if (!partitionInfoStatus.IsSuccessState())
                         {
                             if (containerMetadata.OriginatingProvider.SupportsPartitions)
                             {
                                 // The status and the container label are attached to the
                                 // exception data so the failing container can be identified.
                                 var smartException = new DraritixSystemException(owner, executionOptions, "itgenedm031", $"Could not retrieve partition info on data container ID '{containerMetadata.OriginatingProvider.DataContainerId}'.");

                                 smartException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-partition-status", partitionInfoStatus.ToString());
                                 smartException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edm-partition-container-metadata", containerMetadata.Label);

                                 throw smartException;
                             }
                         }

                         // CanSelect is checked first, so IsObjectIncluded, and with it the
                         // excluded counter, only sees selectable objects.
                         return containerMetadata
                                .Values
                                .Where(d => d.CanSelect && IsObjectIncluded(isObjectIncluded, d, ref tablesSkippedExcluded))
                                .Select(f => new
                                 {
                                     ObjectDefinition = f,
                                     DataContainerMetadata = containerMetadata,
                                     DataContainerConnectionInfo = dci,
                                     PartitionInfo = partitionInfo
                                 });
                     }),
                16,

                (l, index) =>
                {
                    // Adds the item's entity to the shared cache; the ref counters record whether
                    // it was added or skipped as a function, a partitioned table or a
                    // non-partitioned table.
                    AddEntityFromObjectDefinition
                        (owner,
                         executionOptions,
                         sqlExecutionStep,
                         metadata,
                         l.DataContainerMetadata,
                         l.PartitionInfo,
                         l.ObjectDefinition,
                         edmModelCache,
                         l.DataContainerConnectionInfo,
                         userName,
                         maxColumnCount,
                         allowNonStandardEdmTypeNames,
                        ref tablesAdded,
                        ref tablesSkippedPartitioned,
                        ref tablesSkippedNonPartitioned,
                        ref tablesSkippedFunction);
                }, 
                null
                , true, true, true
            );

        // Computed once and reused as the duration in both trace messages that follow.
        var tscsSec
            = (DateTime.UtcNow - startTime).TotalMilliseconds;

        DraritixTrace.WriteLine(owner, executionOptions, $"EDM model of database segment '{databaseSegment}': {tablesAdded:N0} tables added, {tablesSkippedFunction:N0} skipped since function, {tablesSkippedPartitioned:N0} skipped since partitioned excluded, {tablesSkippedNonPartitioned:N0} skipped since non-partitioned excluded.", "itgenedm032", LoggingLevel.Debug, datum100ns: tscsSec);

        // Excluded objects are reported at Info level only when there are any.
        if (tablesSkippedExcluded > 0)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"EDM model of database segment '{databaseSegment}': {tablesSkippedExcluded:N0} tables and views left out by the rule of the product.", "itgenedm180", LoggingLevel.Info, count: tablesSkippedExcluded);
        }

        long propertyCount = 0L;
        int maximumPropertiesOnEntity = 0;
        // Example: entities with 3, 10 and 7 properties give a propertyCount of 20 and a maximum
        // of 10.
        foreach (var item in edmModelCache.Entities)
        {
            propertyCount += item.Properties.Count;
            maximumPropertiesOnEntity = Math.Max(maximumPropertiesOnEntity, item.Properties.Count);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"EDM model of database segment '{databaseSegment}' has {edmModelCache.Entities.Count:N0} entities with {propertyCount:N0} properties, at most {maximumPropertiesOnEntity:N0} on one entity.", "itgenedm195", LoggingLevel.Info, count: propertyCount, datum100ns: tscsSec);

        var useJob
            = true;

        // The write is kept only when every container's provider reports IsDataModelStatic as
        // true; a container with a null provider counts as not static and disables the write.
        if (useJob)
        {
            useJob
                = allMetadataForSchema
                  .All(c => c.OriginatingProvider?.IsDataModelStatic == true);
        }

        // The write is started before the model is derived and awaited only after the model is
        // built, so the two can overlap and a write failure still propagates out of this method.
        Task jobTask
            = useJob
                  ? WriteEdmModelToDiskAsync(
                          owner,
                          executionOptions,
                          metadata,
                          edmModelCache,
                          edmCacheUserDirectory,
                          ivHash,
                          userName, edmCacheKey,
                          databaseConnectionInfo,
                          sessionDefinitionFingerprint,
                          cacheLifetimeSec)
                  : null
            ;

        (EdmModel model, Dictionary<string, EdmModelMappings> mappings)
            = DeriveEdmModelFromMetadata(owner, executionOptions, edmModelCache);

        if (jobTask != null)
            await jobTask;

        return (model, mappings);
    }

    /// <summary>
    /// Writes the cache metadata record as JSON to the metadata path returned by GetStoreFilePaths.
    /// The record includes a checksum computed from the storage, the data file path and ivHash. Any
    /// exception gets the user name, cache key and folder attached to its Data and is rethrown.
    /// </summary>
    private static async Task WriteEdmModelToDiskAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string userName,
        string edmCacheUserDirectory,
        string edmCacheKey,
        EdmModelCache storage,
        byte[] ivHash,
        string sessionDefinitionFingerprint,
        DatabaseConnectionInfo databaseConnectionInfo,
        int cacheLifetimeSec)
    {
        try
        {
            var utcNow = DateTime.UtcNow;
            // Example: a cacheLifetimeSec of 3600 sets the expiry one hour after utcNow; both
            // times go into the record and the trace.
            var storeExpirationUtc = utcNow.AddSeconds(cacheLifetimeSec);

            DraritixTrace.WriteLine(owner, executionOptions, $"Write EDM data model of '{userName}' to folder '{edmCacheUserDirectory}' for cache key '{edmCacheKey}' to expire at {storeExpirationUtc}.", "itgenedm056", LoggingLevel.Debug, count: cacheLifetimeSec);

            var entityCount
                = storage.Entities.Count;

            var (metadataFilePath, dataFilePath)
                = GetStoreFilePaths(owner, executionOptions, edmCacheUserDirectory, edmCacheKey);

            var byteXorChecksum
                = CalculateStoreChecksum(owner, executionOptions, storage, dataFilePath, ivHash);

            // MetadataVersion is a fixed value written into every record. The record also stores
            // the session, device, user, network endpoint and database identity it was created
            // for, next to the cache paths and the entity count.
            var edmModelCacheMetadata
                = new EdmModelCacheMetadata
                {
                    MetadataVersion = 6,
                    SqlVersion = SqlEngine.GetVersion(owner, executionOptions),
                    SessionDefinitionFingerprint = sessionDefinitionFingerprint,
                    DateCreatedUtc = utcNow,
                    DateExpiryUtc = storeExpirationUtc,
                    SessionIdCreated = State.GetSessionId(owner, executionOptions),
                    OsUserFullName = DeviceInfoUtility.UserLogonCodeWithDomain,
                    MachineFullName = DeviceInfoUtility.MachineNameFull,
                    ApplicationUserId = userName,
                    ByteXorChecksum = byteXorChecksum,
                    ApplicationUserIpAddressExternal = executionOptions.GuiExternalIpV6Address?.ToString(),
                    ApplicationUserIpPortExternal = executionOptions.GuiExternalIpV6Port,
                    CacheKey = edmCacheKey,
                    CacheFolder = edmCacheUserDirectory,
                    CacheFilePath = dataFilePath,
                    CacheMetadataFilePath = metadataFilePath,
                    EntityCount = entityCount,
                    DatabaseId = databaseConnectionInfo.DatabaseId,
                    DatabaseUid = databaseConnectionInfo.Uid,
                    DatabaseUrlSegment = databaseConnectionInfo.DatabaseUrlSegment,
                    DatabaseDescription = databaseConnectionInfo.Description,
                    DatabaseName = databaseConnectionInfo.Name,
                    DatabasePartyName = databaseConnectionInfo.PartyName,
                };

            // Kept outside the try so the finally block can report the outcome of the write,
            // success or failure, to ManagedFilesUtility.
            Exception fileException = null;
            long? dataFileSize = null;

            try
            {
                try
                {
                    using (var metadataFileStream = File.Create(metadataFilePath))
                    {
                        await
                                JsonSerializer.SerializeAsync(metadataFileStream, edmModelCacheMetadata, AspNetCoreHelper.GetDefaultJsonSerializerOptions(owner, executionOptions));

                        // After serialization, the stream position equals the number of bytes
                        // written to the metadata file.
                        dataFileSize = metadataFileStream.Position;
                    }
                }
                catch (Exception ex)
                {
                    fileException = ex;

                    // Rethrown so the outer handler can add context; the finally block registers
                    // the failed action before that handler runs.
                    throw;
                }
            }
            finally
            {
                // Runs in every case. When creating or serializing the file failed, fileException
                // is set and dataFileSize stays null unless the failure came after the position
                // was read.
                ManagedFilesUtility.RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.FileWrite, ManagedFileTypes.EdmCacheMetadataWrite, "itgenedm209", metadataFilePath, dataFileSize, null, false, fileException);
            }
        }
        catch (Exception exception)
        {
            // Context is added to the original exception object, and the bare throw rethrows it
            // with its stack trace intact.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-write-edm-user-name", userName);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-write-edm-edm-cache-key", edmCacheKey);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-write-edm-edm-cache-folder", edmCacheUserDirectory);

            throw;
        }
    }
}
