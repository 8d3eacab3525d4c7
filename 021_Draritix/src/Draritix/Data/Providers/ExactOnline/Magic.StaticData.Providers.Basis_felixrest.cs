/*
 * Produces one row of incremental-extraction metadata per incremental entity type for a single
 * partition. For each entity type it looks up the object definition by the entry's key and fills
 * that entity's table path template with the partition code. It then fetches the stored
 * incremental logging for that table and copies its fields into a pooled named row. The method is
 * an iterator, so the license check, the lookups and the exceptions all run only when a caller
 * enumerates the result.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for ExactOnline REST database.
/// </summary>
public partial class ExactOnlineRestProvider
    : ODataV2WithOAuthProviderBase, IDocumentManagement
{
    #region Incremental snapshot extraction support.

    /// <summary>
    /// Yields rows lazily, one per incremental entity type that has stored metadata; entity types
    /// without metadata produce no row, so the sequence can be shorter than the list of types, or
    /// empty.
    /// </summary>
    private IEnumerable<NamedArray> GetIncrementalMetadataRows(
        GlobalState                owner,
        ExecutionOptions           executionOptions,
        SqlExecutionStep           sqlExecutionStep,
        ObjectDefinition           objectDefinition,
        QueryObject                queryObject,
        JsonDatabaseColumnDefinitionCollection allFields,
        string                     partitionCode,
        ParameterList              parameters,
        NamedArrayPool             namedArrayPool)
    {
        // Evaluated once, on the first enumeration step, and reused for every row; it decides
        // whether the MetadataHttpCacheId column is added, so rows gain or lack that column
        // depending on the license.
        var allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        // Each entry's Key names the incremental object definition, and Item1 of its Value holds a
        // table path template containing a {division} placeholder.
        foreach (var incrementalEntityType in IncrementalEntityTypeIds)
        {
            // The data container metadata is requested again on every iteration, and the
            // definition is resolved by the entry's key rather than taken from the
            // objectDefinition argument.
            var incrementalObjectDefinition =
                GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                   .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, incrementalEntityType.Key);

            // The check on the caller's objectDefinition sits inside the loop, so with no
            // incremental entity types a null argument raises nothing; otherwise it fails on the
            // first iteration, before any row is yielded.
            if (null == objectDefinition)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneor634", "Missing object definition.");
            }

            // A key that does not resolve to a definition stops the whole enumeration instead of
            // skipping that entity type; rows already yielded stay with the caller.
            if (null == incrementalObjectDefinition)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneor638", "Missing incremental object definition.");
            }

            // The partition code is inserted into the path template; for example, partition code
            // 123 turns the template {division}/x into 123/x, with every occurrence of the
            // placeholder replaced.
            var metadataIncremental =
                GetLoggingForAddedApplicationTableIncrementalUnlocked(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    incrementalObjectDefinition,
                    partitionCode,
                    incrementalEntityType.Value.Item1.Replace("{division}", partitionCode)
                );

            // A missing logging record is not an error; the loop moves to the next entity type
            // without taking a row from the pool.
            if (null == metadataIncremental)
            {
                continue;
            }

            // The row is taken from the caller's pool only after metadata is known to exist.
            var row = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 46);

            row.AddSafe(owner, executionOptions, "Uid",                                   metadataIncremental.Uid);
            row.AddSafe(owner, executionOptions, "AlgorithmVersion",                      metadataIncremental.AlgorithmVersion);
            // The creation timestamp goes under the shared CreatedUtcFieldName column name, while
            // the other columns use literal names.
            row.AddSafe(owner, executionOptions, CreatedUtcFieldName,                     metadataIncremental.CreatedUtc);

            if (allowAccessToOsProperties)
            {
                // When this is skipped, the row has no entry at all for this column, rather than a
                // null value.
                row.AddSafe(owner, executionOptions, "MetadataHttpCacheId",               metadataIncremental.MetadataHttpCacheId);
            }

            row.AddSafe(owner, executionOptions, "DeletedRowsFoundCountLast",             metadataIncremental.DeletedRowsFoundCountLast);
            row.AddSafe(owner, executionOptions, "DeletedRowsFoundCountTotal",            metadataIncremental.DeletedRowsFoundCountTotal);
            // Each nullable duration is written as its Ticks value, and the null-conditional
            // operator keeps an absent duration as a null column value instead of throwing.
            row.AddSafe(owner, executionOptions, "DownloadDurationDeletedRowsLastTicks",   metadataIncremental.DownloadDurationDeletedRowsLast?.Ticks);
            row.AddSafe(owner, executionOptions, "DownloadDurationDeletedRowsTotalTicks",  metadataIncremental.DownloadDurationDeletedRowsTotal?.Ticks);
            row.AddSafe(owner, executionOptions, "DownloadDurationModifiedRowsLastTicks",  metadataIncremental.DownloadDurationModifiedRowsLast?.Ticks);
            row.AddSafe(owner, executionOptions, "DownloadDurationModifiedRowsTotalTicks", metadataIncremental.DownloadDurationModifiedRowsTotal?.Ticks);
            row.AddSafe(owner, executionOptions, "DownloadDurationPreviousRowsLastTicks",  metadataIncremental.DownloadDurationPreviousRowsLast?.Ticks);
            row.AddSafe(owner, executionOptions, "DownloadDurationPreviousRowsTotalTicks", metadataIncremental.DownloadDurationPreviousRowsTotal?.Ticks);
            // Both the previous and current maximum seen timestamps are written twice, once as a
            // long and once as a DateTime, so the row carries both forms of each bound.
            row.AddSafe(owner, executionOptions, "MaxSeenTimestampPrevious",              metadataIncremental.MaxSeenTimestampPreviousLong);
            row.AddSafe(owner, executionOptions, "MaxSeenTimestampPreviousDateTime",      metadataIncremental.MaxSeenTimestampPreviousDateTime);
            row.AddSafe(owner, executionOptions, "MaxSeenTimestampCurrent",               metadataIncremental.MaxSeenTimestampCurrentLong);
            row.AddSafe(owner, executionOptions, "MaxSeenTimestampCurrentDateTime",       metadataIncremental.MaxSeenTimestampCurrentDateTime);
            // These columns copy the partition and company details stored with the logging record;
            // they do not come from the partitionCode argument.
            row.AddSafe(owner, executionOptions, "PartitionCode",                         metadataIncremental.PartitionCode);
            row.AddSafe(owner, executionOptions, "PartitionCompanyCity",                  metadataIncremental.PartitionCompanyCity);
            row.AddSafe(owner, executionOptions, "TimestampEnvironment",                  metadataIncremental.TimestampEnvironment);
            row.AddSafe(owner, executionOptions, "PartitionCompanyCountry",               metadataIncremental.PartitionCompanyCountry);
            row.AddSafe(owner, executionOptions, "PartitionCompanyEmailAddress",          metadataIncremental.PartitionCompanyEmailAddress);
            row.AddSafe(owner, executionOptions, "PartitionCompanyName",                  metadataIncremental.PartitionCompanyName);
            row.AddSafe(owner, executionOptions, "PartitionCompanyPhone",                 metadataIncremental.PartitionCompanyPhone);
            row.AddSafe(owner, executionOptions, "PartitionCompanyAddressLine1",          metadataIncremental.PartitionCompanyAddressLine1);
            row.AddSafe(owner, executionOptions, "PartitionCompanyAddressLine2",          metadataIncremental.PartitionCompanyAddressLine2);
            row.AddSafe(owner, executionOptions, "PartitionCompanyAddressLine3",          metadataIncremental.PartitionCompanyAddressLine3);
            row.AddSafe(owner, executionOptions, "PartitionCompanyCoCNumber",             metadataIncremental.PartitionCompanyCoCNumber);
            row.AddSafe(owner, executionOptions, "PartitionCompanyVatNumber",             metadataIncremental.PartitionCompanyVatNumber);
            row.AddSafe(owner, executionOptions, "PartitionCompanyWebSite",               metadataIncremental.PartitionCompanyWebSite);
            row.AddSafe(owner, executionOptions, "PartitionCompanyPostalCode",            metadataIncremental.PartitionCompanyPostalCode);
            row.AddSafe(owner, executionOptions, "PartitionCreatedUtc",                   metadataIncremental.PartitionCreatedUtc);
            row.AddSafe(owner, executionOptions, "PartitionName",                         metadataIncremental.PartitionName);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyName",             metadataIncremental.PartitionOwnerCompanyName);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyAddressLine1",     metadataIncremental.PartitionOwnerCompanyAddressLine1);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyCity",             metadataIncremental.PartitionOwnerCompanyCity);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyCocNumber",        metadataIncremental.PartitionOwnerCompanyCocNumber);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyCode",             metadataIncremental.PartitionOwnerCompanyCode);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyCountry",          metadataIncremental.PartitionOwnerCompanyCountry);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyVatNumber",        metadataIncremental.PartitionOwnerCompanyVatNumber);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyCompanyWebSite",   metadataIncremental.PartitionOwnerCompanyCompanyWebSite);
            row.AddSafe(owner, executionOptions, "PartitionOwnerCompanyPostalCode",       metadataIncremental.PartitionOwnerCompanyPostalCode);
            row.AddSafe(owner, executionOptions, "RowCount",                              metadataIncremental.RowCount);
            row.AddSafe(owner, executionOptions, "RowCountPrevious",                      metadataIncremental.RowCountPrevious);
            // Statistics and EventLogEntries are read without a null guard, so the logging record
            // must supply both collections; only their counts are exposed, not their contents.
            row.AddSafe(owner, executionOptions, "StatisticsCount",                       metadataIncremental.Statistics.Count);
            row.AddSafe(owner, executionOptions, "EventLogEntriesCount",                  metadataIncremental.EventLogEntries.Count);
            row.AddSafe(owner, executionOptions, "ServiceUrlRequested",                   metadataIncremental.ServiceUrlRequested);
            row.AddSafe(owner, executionOptions, "TableNameRequested",                    metadataIncremental.TableNameRequested);
            row.AddSafe(owner, executionOptions, "Version",                               metadataIncremental.Version);

            // Yielding suspends the loop here, so the next entity type is looked up only when the
            // caller asks for the next row.
            yield return row;
        }
    }

    #endregion
}
