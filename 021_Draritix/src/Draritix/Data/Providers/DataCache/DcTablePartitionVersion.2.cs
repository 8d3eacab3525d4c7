/*
 * Holds one version of a table partition in the data cache: its lifecycle state and flags, row
 * counts and change statistics against the previous version, seeding parameters and timestamps.
 * The constructor copies the supplied values onto the properties. TablePartition, which links the
 * version to its table, partition and data container, is not set there and must be assigned before
 * CacheFileName is read. Label and SeedingTimeSec derive logging text and a seeding duration from
 * the stored values.
 */
using System;
using System.IO;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Version of a table partition in the Data Cache.
/// </summary>
public partial class DcTablePartitionVersion
{
    public char State { get; set; }

    public char SeedingApproachUsed { get; set; }

    /// <summary>
    /// Label treats only 'Y' as active; any other character, including the default '\0', counts as
    /// inactive.
    /// </summary>
    public char ActiveFlag { get; set; }

    public char StoredInCacheFlag { get; set; }

    public char StoredInDatabaseFlag { get; set; }

    public string RefreshOrigin { get; set; }

    public string DataFileNamePath { get; set; }

    /// <summary>
    /// Filled from an int? constructor argument, so values set through the constructor stay within
    /// the int range even though the property is long?.
    /// </summary>
    public long? NumberOfRows { get; set; }

    public long? EstimatedSizeCharacters { get; set; }

    public long? NumberOfRowsFromPreviousVersion { get; set; }

    public long? ChangeInRowCountFromPreviousVersion { get; set; }

    public long? NumberOfRowsDeletedFromPreviousVersion { get; set; }

    public long? NumberOfRowsInsertedFromPreviousVersion { get; set; }

    public long? NumberOfRowsUpdatedFromPreviousVersion { get; set; }

    /// <summary>
    /// Raw table and partition ids as stored; CacheFileName and Label use the ids reached through
    /// TablePartition instead.
    /// </summary>
    public decimal TbeId { get; set; }

    public decimal PtnId { get; set; }

    public decimal Id { get; set; }

    public char SealedFlag { get; set; }

    public string SeedingParameterUsed1 { get; set; }

    public string SeedingParameterUsed2 { get; set; }

    public string SeedingParameterUsed3 { get; set; }

    public string SeedingParameterUsed4 { get; set; }

    public string SeedingParameterUsed5 { get; set; }

    /// <summary>
    /// Part of the cache file name and shown after 'v' in Label. The constructor receives it as an
    /// int.
    /// </summary>
    public decimal Version { get; set; }

    public char ValidatedFlag { get; set; }

    public DateTime? DateLogicalPartitionViewLastGotCreatedUtc { get; set; }

    public DateTime? DateLogicalViewsLastGotCreatedUtc { get; set; }

    public DateTime? DateLastGotActiveUtc { get; set; }

    public DateTime? DateLastGotSeedingUtc { get; set; }

    public DateTime? DateLastLoadStartUtc { get; set; }

    public DateTime? DateLastGotObsoletedUtc { get; set; }

    public DateTime? DateLastGotDroppedUtc { get; set; }

    public DateTime? DateAtWhichBecomesObsoleteUtc { get; set; }

    public DateTime? DateAtWhichBecomesDroppableUtc { get; set; }

    public string ModifiedAt { get; set; }

    public string ModifiedBy { get; set; }

    public DateTime? DateModifiedUtc { get; set; }

    public string CreatedAt { get; set; }

    public string CreatedBy { get; set; }

    public DateTime? DateCreatedUtc { get; set; }

    public DateTime? DateAtWhichMetadataIsDroppableUtc { get; set; }

    public DateTime? DateLastFreshCheckUtc { get; set; }

    /// <summary>
    /// Navigation link to the owning table partition. Label tolerates null here, but CacheFileName
    /// dereferences it without a check and throws NullReferenceException.
    /// </summary>
    public DcTablePartition TablePartition { get; set; }

    /// <summary>
    /// SealedFlag, ValidatedFlag, CreatedAt, CreatedBy, DateCreatedUtc and TablePartition are not
    /// parameters. They keep their defaults ('\0' for chars, null otherwise) until assigned.
    /// </summary>
    public DcTablePartitionVersion(
        GlobalState owner
        , Draritix.Basics.ExecutionOptions executionOptions
        , decimal tbeId
        , decimal ptnId
        , decimal id
        , int version
        , int? numberOfRows
        , long? estimatedSizeCharacters
        , char state
        , DateTime? dateLogicalPartitionViewLastGotCreatedUtc
        , DateTime? dateLogicalViewsLastGotCreatedUtc
        , DateTime? dateLastGotActiveUtc
        , DateTime? dateLastGotSeedingUtc
        , DateTime? dateLastLoadStartUtc
        , DateTime? dateLastGotObsoletedUtc
        , DateTime? dateLastGotDroppedUtc
        , DateTime? dateModifiedUtc
        , string modifiedAt
        , string modifiedBy
        , DateTime? dateAtWhichBecomesObsoleteUtc
        , DateTime? dateAtWhichBecomesDroppableUtc
        , char seedingApproachUsed
        , string seedingParameterUsed1
        , string seedingParameterUsed2
        , string seedingParameterUsed3
        , string seedingParameterUsed4
        , string seedingParameterUsed5
        , DateTime? dateAtWhichMetadataIsDroppableUtc
        , char activeFlag
        , long? numberOfRowsFromPreviousVersion
        , long? changeInRowCountFromPreviousVersion
        , long? numberOfRowsDeletedFromPreviousVersion
        , long? numberOfRowsInsertedFromPreviousVersion
        , long? numberOfRowsUpdatedFromPreviousVersion
        , string refreshOrigin
        , string dataFileNamePath
        , char storedInCacheFlag
        , char storedInDatabaseFlag
        , DateTime? dateLastFreshCheckUtc
    )
    {
        TbeId = tbeId;
        PtnId = ptnId;
        Id = id;
        Version = version;
        State = state;
        DateLogicalPartitionViewLastGotCreatedUtc = dateLogicalPartitionViewLastGotCreatedUtc;
        DateLogicalViewsLastGotCreatedUtc = dateLogicalViewsLastGotCreatedUtc;
        DateLastGotActiveUtc = dateLastGotActiveUtc;
        DateLastLoadStartUtc = dateLastLoadStartUtc;
        DateLastFreshCheckUtc = dateLastFreshCheckUtc;
        DateLastGotObsoletedUtc = dateLastGotObsoletedUtc;
        DateLastGotDroppedUtc = dateLastGotDroppedUtc;
        DateLastGotSeedingUtc = dateLastGotSeedingUtc;
        DateModifiedUtc = dateModifiedUtc;
        ModifiedAt = modifiedAt;
        ModifiedBy = modifiedBy;
        NumberOfRows = numberOfRows;
        NumberOfRowsFromPreviousVersion = numberOfRowsFromPreviousVersion;
        ChangeInRowCountFromPreviousVersion = changeInRowCountFromPreviousVersion;
        NumberOfRowsDeletedFromPreviousVersion = numberOfRowsDeletedFromPreviousVersion;
        NumberOfRowsInsertedFromPreviousVersion = numberOfRowsInsertedFromPreviousVersion;
        NumberOfRowsUpdatedFromPreviousVersion = numberOfRowsUpdatedFromPreviousVersion;
        EstimatedSizeCharacters = estimatedSizeCharacters;
        DateAtWhichBecomesObsoleteUtc = dateAtWhichBecomesObsoleteUtc;
        DateAtWhichBecomesDroppableUtc = dateAtWhichBecomesDroppableUtc;
        SeedingApproachUsed = seedingApproachUsed;
        SeedingParameterUsed1 = seedingParameterUsed1;
        SeedingParameterUsed2 = seedingParameterUsed2;
        SeedingParameterUsed3 = seedingParameterUsed3;
        SeedingParameterUsed4 = seedingParameterUsed4;
        SeedingParameterUsed5 = seedingParameterUsed5;
        DateAtWhichMetadataIsDroppableUtc = dateAtWhichMetadataIsDroppableUtc;
        ActiveFlag = activeFlag;
        RefreshOrigin = refreshOrigin;
        DataFileNamePath = dataFileNamePath;
        StoredInCacheFlag = storedInCacheFlag;
        StoredInDatabaseFlag = storedInDatabaseFlag;
    }

    public string CacheFileName
    {
        get
        {
            // Ids are rendered with decimal's default ToString, so a decimal that carries scale
            // digits keeps them in the folder and file names.
            var partitionId  = $"{TablePartition.Partition.Id}";
            var tableId      = $"{TablePartition.Table.Id}";

            // Builds a relative path of data container folder, partition folder and file. E.g.
            // container 5, partition 12, table 7, version 3, id 40 give 5/12/dc-7-3-40.cache, with
            // the platform's directory separator.
            return Path.Combine($"{TablePartition.Partition.DataContainer.Id}", partitionId, $"dc-{tableId}-{Version}-{Id}.cache");
        }
    }

    /// <summary>
    /// Label of the table partition version for identification in logging statements.
    /// </summary>
    public string Label
    {
        get
        {
            var label = new StringBuilder(128);

            // N0 inserts culture-specific group separators and drops decimals, e.g. 1234567 shows
            // as 1,234,567 under an English culture.
            label.AppendFormat($"{Id:N0}");
            label.Append(" -");
            // Example result: "1,234 - ACTIVE <state> v3 (table T, partition P)". The ACTIVE
            // marker appears only when ActiveFlag is 'Y'.
            if (ActiveFlag == 'Y')
                label.Append(" ACTIVE");
            label.Append(" ");
            label.Append(StateDescription);
            label.Append(" v");
            label.Append(Version);
            label.Append(" (table ");
            // Null-conditional access lets an unlinked version still produce a label, with empty
            // table and partition text, which keeps it usable in logging.
            label.Append(TablePartition?.Table?.Label);
            label.Append(", partition ");
            label.Append(TablePartition?.Partition?.Label);
            label.Append(")");

            return label.ToString();
        }
    }

    /// <summary>
    /// Number of seconds required for the most recent seeding, when known.
    /// </summary>
    public long? SeedingTimeSec
    {
        get
        {
            // The duration runs from the moment seeding began to the moment the version became
            // active. Both dates must be known, and activation must not come before seeding;
            // otherwise the result is null.
            if (DateLastGotActiveUtc != null)
            {
                if (DateLastGotSeedingUtc != null)
                {
                    var activeTime  = DateLastGotActiveUtc.Value;
                    var seedingTime = DateLastGotSeedingUtc.Value;
                    if (activeTime >= seedingTime)
                    {
                        // Truncates toward zero: seeding at 10:00:00 and activation at 10:02:30.9
                        // give 150 seconds.
                        return (long)(activeTime - seedingTime).TotalSeconds;
                    }
                }
            }

            return null;
        }
    }
}
