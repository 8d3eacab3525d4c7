using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Version of a table partition.
/// </summary>
public class DcTablePartitionVersion
  {
  /// <summary>
  /// Empty constructor for serialization.
  /// </summary>
  public DcTablePartitionVersion()
    {
    // Intentionally left empty.
    }

  /// <summary>
  /// The compressed and encrypted flags, CreatedBy, CreatedAt and DateCreatedUtc are not set here.
  /// They keep '\0' or null until assigned. The partition is not set either, and must be assigned
  /// through Partition before CacheFileName or CheckConsistency is used.
  /// </summary>
  public DcTablePartitionVersion(GlobalState owner, ExecutionOptions executionOptions, decimal tbeId, decimal ptnId, decimal id, int version, int? numberOfRows
    , long? estimatedSizeCharacters, char state, DateTime? dateLogicalPartitionViewLastGotCreatedUtc, DateTime? dateLogicalViewsLastGotCreatedUtc, DateTime? dateLastGotActiveUtc,
    DateTime? dateLastGotSeedingUtc, DateTime? dateLastLoadStartUtc, DateTime? dateLastGotObsoletedUtc, DateTime? dateLastGotDroppedUtc, DateTime? dateModifiedUtc, string modifiedAt,
    string modifiedBy, DateTime? dateAtWhichBecomesObsoleteUtc, DateTime? dateAtWhichBecomesDroppableUtc, char seedingApproachUsed, string seedingParameterUsed1, string seedingParameterUsed2, string seedingParameterUsed3,
    string seedingParameterUsed4, string seedingParameterUsed5, DateTime? dateAtWhichMetadataIsDroppableUtc, char activeFlag, long? numberOfRowsFromPreviousVersion, long? changeInRowCountFromPreviousVersion,
    long? numberOfRowsDeletedFromPreviousVersion, long? numberOfRowsInsertedFromPreviousVersion, long? numberOfRowsUpdatedFromPreviousVersion, string refreshOrigin,
    string dataFileNamePath, char storedInCacheFlag, char storedInDatabaseFlag, DateTime? dateLastFreshCheckUtc)
    {
    TbeId = tbeId;
    PtnId = ptnId;
    Id = id;
    // The version arrives as an int and is stored as a decimal to match the version column.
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

    // The row count widens from int to long. Null stays null.
    NumberOfRows = numberOfRows == null ? (long?)null : (long)numberOfRows;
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

  /// <summary>
  /// Indicator that the version is the one in use by queries.
  /// </summary>
  [ObtaRelbaseColumnName("active_flag")]
  public char ActiveFlag { get; set; }

  /// <summary>
  /// Indicator whether the data of the version is stored in the cache.
  /// </summary>
  [ObtaRelbaseColumnName("stored_in_cache_flag")]
  public char StoredInCacheFlag { get; set; }

  /// <summary>
  /// Indicator whether the data cache file version is compressed.
  /// </summary>
  [ObtaRelbaseColumnName("compressed_in_cache_flag")]
  public char CompressedInCacheFlag { get; set; }

  /// <summary>
  /// Indicator whether the data cache file version is encrypted.
  /// </summary>
  [ObtaRelbaseColumnName("encrypted_in_cache_flag")]
  public char EncryptedInCacheFlag { get; set; }

  /// <summary>
  /// Indicator whether the meta data <b>and</b> the data are in the database.
  /// </summary>
  [ObtaRelbaseColumnName("stored_in_database_flag")]
  public char StoredInDatabaseFlag { get; set; }

  /// <summary>
  /// Why the update happened, e.g. scheduler or query.
  /// </summary>
  [ObtaRelbaseColumnName("refresh_origin")]
  public string RefreshOrigin
    {
    get;
    set;
    }

  /// <summary>
  /// Name path of the data file with the contents.
  /// </summary>
  [ObtaRelbaseColumnName("data_file_name_path")]
  public string DataFileNamePath
    {
    get;
    set;
    }

  /// <summary>
  /// Number of rows in the cache.
  /// </summary>
  [ObtaRelbaseColumnName("count_rows")]
  public long? NumberOfRows
    {
    get;
    set;
    }

  /// <summary>
  /// Number of rows in the cache for the previous version.
  /// </summary>
  [ObtaRelbaseColumnName("count_rows_previous")]
  public long? NumberOfRowsFromPreviousVersion
    {
    get;
    set;
    }

  /// <summary>
  /// Difference in the number of rows between the previous version and this version.
  /// </summary>
  [ObtaRelbaseColumnName("count_rows_delta")]
  public long? ChangeInRowCountFromPreviousVersion
    {
    get;
    set;
    }

  /// <summary>
  /// Number of rows deleted from the previous version until this version.
  /// </summary>
  [ObtaRelbaseColumnName("count_rows_deleted")]
  public long? NumberOfRowsDeletedFromPreviousVersion
    {
    get;
    set;
    }

  /// <summary>
  /// Number of rows inserted from the previous version until this version.
  /// </summary>
  [ObtaRelbaseColumnName("count_rows_inserted")]
  public long? NumberOfRowsInsertedFromPreviousVersion
    {
    get;
    set;
    }

  /// <summary>
  /// Number of rows updated from the previous version until this version.
  /// </summary>
  [ObtaRelbaseColumnName("count_rows_updated")]
  public long? NumberOfRowsUpdatedFromPreviousVersion { get; set; }

  /// <summary>
  /// Total estimated size in characters.
  /// </summary>
  [ObtaRelbaseColumnName("estimated_size_characters")]
  public long? EstimatedSizeCharacters
    {
    get;
    set;
    }

  /// <summary>
  /// Logical identifier of the table the version belongs to.
  /// </summary>
  [ObtaRelbaseColumnName("tbe_id")]
  public decimal TbeId { get; set; }

  /// <summary>
  /// Logical identifier of the partition the version belongs to.
  /// </summary>
  [ObtaRelbaseColumnName("ptn_id")]
  public decimal PtnId { get; set; }

  /// <summary>
  /// Logical identifier of the version.
  /// </summary>
  [ObtaRelbaseColumnName("id")]
  public decimal Id { get; set; }

  /// <summary>
  /// Name of the file containing the cached meta data.
  /// </summary>
  public string CacheFileName
    {
    get
      {
      // This reads the partition without null checks, so it throws while Partition, its Partition,
      // its Table or the partition's DataContainer is null. The ids are decimals turned into text
      // with the current culture, so a value with scale keeps its digits, e.g. 3.0 gives "3.0" or
      // "3,0". With container 7, partition 3, table 12, version 2 and id 45 the result is
      // "7/3/dc-12-2-45.cache", using the platform separator. The container comes from the
      // partition, not from the table.
      string partitionId = "" + tablePartition.Partition.Id;
      string tableId = "" + tablePartition.Table.Id;
      string cacheFileName = $"dc-{tableId}-{Version}-{Id}.cache";

      string cacheContainerId = "" + tablePartition.Partition.DataContainer.Id;

      return System.IO.Path.Combine(cacheContainerId,
                                    partitionId,
                                    cacheFileName);
      }
    }

  /// <summary>
  /// State at which the version is.
  /// </summary>
  [ObtaRelbaseColumnName("state")]
  public char State { get; set; }

  /// <summary>
  /// State as descriptive text.
  /// </summary>
  public string StateDescription => DataCacheProvider.ToDescriptionState(State);

  /// <summary>
  /// Date/time at which the views on the logical tables in the domain were last (re)created.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_created")]
  public DateTime? DateLogicalViewsLastGotCreatedUtc { get; set; }

  /// <summary>
  /// Date/time at which the views on the logical table partition were last (re)created.
  /// </summary>
  [ObtaRelbaseColumnName("date_lv_last_got_created")]
  public DateTime? DateLogicalPartitionViewLastGotCreatedUtc { get; set; }

  /// <summary>
  /// Date/time at which the version last got the active state.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_ready")]
  public DateTime? DateLastGotActiveUtc { get; set; }

  /// <summary>
  /// Date/time at which the version last got the load state.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_load_start")]
  public DateTime? DateLastLoadStartUtc { get; set; }

  /// <summary>
  /// Last date/time the version was checked for freshness.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_fresh_check")]
  public DateTime? DateLastFreshCheckUtc { get; set; }

  /// <summary>
  /// Date/time at which the version last got the obsolete state.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_obsoleted")]
  public DateTime? DateLastGotObsoletedUtc { get; set; }

  /// <summary>
  /// Date/time at which the version last got the dropped state.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_dropped")]
  public DateTime? DateLastGotDroppedUtc { get; set; }

  /// <summary>
  /// Date/time at which the version last got the seeding state.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_seeding")]
  public DateTime? DateLastGotSeedingUtc { get; set; }

  /// <summary>
  /// Date at which it was updated.
  /// </summary>
  [ObtaRelbaseColumnName("date_modified")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  /// Location at which it was updated.
  /// </summary>
  [ObtaRelbaseColumnName("modified_at")]
  public string ModifiedAt { get; set; }

  /// <summary>
  /// Owner of the version.
  /// </summary>
  [ObtaRelbaseColumnName("created_by")]
  public string CreatedBy { get; set; }

  /// <summary>
  /// Date at which it was created.
  /// </summary>
  [ObtaRelbaseColumnName("date_created")]
  public DateTime? DateCreatedUtc { get; set; }

  /// <summary>
  /// Location at which it was created.
  /// </summary>
  [ObtaRelbaseColumnName("created_at")]
  public string CreatedAt { get; set; }

  /// <summary>
  /// User by whom it was updated.
  /// </summary>
  [ObtaRelbaseColumnName("modified_by")]
  public string ModifiedBy { get; set; }

  /// <summary>
  /// Date/time at which it becomes obsolete.
  /// </summary>
  [ObtaRelbaseColumnName("date_becomes_obsolete")]
  public DateTime? DateAtWhichBecomesObsoleteUtc { get; set; }

  /// <summary>
  /// Date/time at which it becomes droppable.
  /// </summary>
  [ObtaRelbaseColumnName("date_becomes_droppable")]
  public DateTime? DateAtWhichBecomesDroppableUtc { get; set; }

  /// <summary>
  /// Approach taken to seed all current data for a version.
  /// </summary>
  [ObtaRelbaseColumnName("seeding_approach_used")]
  public char SeedingApproachUsed { get; set; }

  /// <summary>
  /// First seeding parameter used.
  /// </summary>
  [ObtaRelbaseColumnName("seeding_parameter_used_1")]
  public string SeedingParameterUsed1 { get; set; }

  /// <summary>
  /// Second seeding parameter used.
  /// </summary>
  [ObtaRelbaseColumnName("seeding_parameter_used_2")]
  public string SeedingParameterUsed2 { get; set; }

  /// <summary>
  /// Third seeding parameter used.
  /// </summary>
  [ObtaRelbaseColumnName("seeding_parameter_used_3")]
  public string SeedingParameterUsed3 { get; set; }

  /// <summary>
  /// Fourth seeding parameter used.
  /// </summary>
  [ObtaRelbaseColumnName("seeding_parameter_used_4")]
  public string SeedingParameterUsed4 { get; set; }

  /// <summary>
  /// Fifth seeding parameter used.
  /// </summary>
  [ObtaRelbaseColumnName("seeding_parameter_used_5")]
  public string SeedingParameterUsed5 { get; set; }

  /// <summary>
  /// Date/time at which metadata can be dropped.
  /// </summary>
  [ObtaRelbaseColumnName("date_metadata_is_droppable")]
  public DateTime? DateAtWhichMetadataIsDroppableUtc { get; set; }

  /// <summary>
  /// Version of the state.
  /// </summary>
  [ObtaRelbaseColumnName("version")]
  public decimal Version { get; set; }

  /// <summary>
  /// Associated partition.
  /// </summary>
  internal DcTablePartition Partition { get => tablePartition; set => tablePartition = value; }

  /// <summary>
  /// Table partition.
  /// </summary>
  DcTablePartition tablePartition;

  /// <summary>
  /// Label for display in a UI.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true)]
  public string Label
    {
    get
      {
      var result = new System.Text.StringBuilder(128);
      // The interpolated text then serves as the format string. N0 groups thousands in the current
      // culture, e.g. 1234567 gives "1,234,567" in English cultures.
      result.AppendFormat($"{Id:N0}");
      result.Append(" -");
      if (ActiveFlag == 'Y')
        result.Append(" ACTIVE");
      result.Append(" ");
      result.Append(StateDescription);
      result.Append(" v");
      result.Append(Version);
      result.Append(" (table ");
      // The null-conditionals let the label be built without a partition, as CheckConsistency and
      // its catch block require. A missing table or partition leaves an empty name.
      result.Append(tablePartition?.Table?.Label);
      result.Append(", partition ");
      result.Append(tablePartition?.Partition?.Label);
      result.Append(")");

      return result.ToString();
      }
    }

  /// <summary>
  /// Seconds needed to get from seeding to active on table partition version.
  /// </summary>
  public long? SeedingTimeSec
    {
    get
      {
      if (DateLastGotActiveUtc == null)
        return null;

      if (DateLastGotSeedingUtc == null)
        return null;

      // When activation predates the last seeding, the two timestamps belong to different cycles
      // and no duration is given.
      if (DateLastGotActiveUtc < DateLastGotSeedingUtc)
        return null;

      // May be off because of timing.
      return (long)(((DateTime)DateLastGotActiveUtc)
              - ((DateTime)DateLastGotSeedingUtc)).TotalSeconds;
      }
    }

  /// <summary>
  /// This string representation is used for debugging purposes.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, Feature = "Renaming")]
  public override string ToString()
    {
    // ToString goes through Label, so a debugger display works before a partition is attached.
    return Label;
    }

  /// <summary>
  /// Check for consistency issues.
  /// </summary>
  /// <param name="owner">Owner of the resources (connection, sttement).</param>
  /// <param name="executionOptions">Options of the execution.</param>
  public ConcurrentQueue<DcEventLog> CheckConsistency(GlobalState owner, ExecutionOptions executionOptions)
    {
    // The queue carries only warnings about repairs made. Hard inconsistencies are thrown instead,
    // so an empty queue means nothing was repaired.
    var result = new ConcurrentQueue<DcEventLog>();

    try
      {
      // The partition, its partition and its table are checked first because the event logs below
      // read Partition.Table.DataContainer and Partition.Partition.Id. Label is used in these
      // messages and must stay usable while the partition is null.
      if (Partition == null)
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch451", $"The table partition is missing on the table partition version '{Label}'.");
        }

      if (Partition.Partition == null)
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch142", $"The partition is missing on the table partition version '{Label}'.");
        }

      if (Partition.Table == null)
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch143", $"The table is missing on the table partition version '{Label}'.");
        }

      // The version must be listed in its own partition's collection. The comparison is by
      // reference, so an equal copy loaded separately does not count.
      if (!Partition.TablePartitionVersions.Where(tpv => tpv == this).Any())
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch144", $"The table '{Partition.Table}' on the table partition version '{Label}' does not contain the table partition version itself.");
        }

      // Each flag must pass DataUtility.IsBooleanChar. Flags never assigned hold '\0'.
      if (!DataUtility.IsBooleanChar(owner, executionOptions, ActiveFlag))
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch677", $"The active flag '{ActiveFlag}' is an invalid boolean value for '{Label}'.");
        }

      if (!DataUtility.IsBooleanChar(owner, executionOptions, StoredInCacheFlag))
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch678", $"The stored in cache flag '{StoredInCacheFlag}' is an invalid boolean value for '{Label}'.");
        }

      if (!DataUtility.IsBooleanChar(owner, executionOptions, CompressedInCacheFlag))
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch679", $"The compressed in cache flag '{CompressedInCacheFlag}' is an invalid boolean value for '{Label}'.");
        }

      if (!DataUtility.IsBooleanChar(owner, executionOptions, EncryptedInCacheFlag))
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch680", $"The encrypted in cache flag '{EncryptedInCacheFlag}' is an invalid boolean value for '{Label}'.");
        }

      if (!DataUtility.IsBooleanChar(owner, executionOptions, StoredInDatabaseFlag))
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch681", $"The stored in database flag '{StoredInDatabaseFlag}' is an invalid boolean value for '{Label}'.");
        }

      if (!DataCacheVersionState.IsKnownState(State))
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch814", $"The state '{State}' is not valid on '{Label}'.");
        }

      // Zero and negative versions are rejected. Because Version is a decimal, a positive fraction
      // still passes.
      if (Version <= 0)
        {
        throw new DraritixSystemException(owner, executionOptions
          , "itgendch817", $"The version '{Version}' is not valid on '{Label}'.");
        }

      // A missing last-issued version is repaired rather than rejected: the partition takes this
      // version's number, and a warning is queued. This must precede the less-than check, because
      // comparing null with a decimal yields false and the gap would go unnoticed. After the
      // repair both values are equal, so at most one of the two warnings is queued per call.
      if (Partition.VersionLastIssued == null)
        {
        // @formatter:keep_existing_linebreaks true
        Partition.VersionLastIssued = Version;

        var attentionRequiredEventLog = new DcEventLog(owner, executionOptions
          , "itgendch682", $"The version last issued is missing on the table partition, but there is at least a version {Version} for '{Label}'."
          , dataContainerId: Partition.Table.DataContainer.Id, tableId: Partition.Table.Id, tableVersionId: Id, tablePartitionId: Partition.Id, partitionId: Partition.Partition.Id
          , dataContainerName: Partition.Table.DataContainer.Label, tableName: Partition.Table.Label, dataContainerTableVersionName: Label, dataContainerTablePartitionName: Partition.Label);
        // @formatter:keep_existing_linebreaks restore

        result.Enqueue(attentionRequiredEventLog);
        }

      // The partition's VersionLastIssued is raised to this version's number. Running this check
      // over every version of one partition leaves it at the highest number, e.g. versions 2, 5
      // and 3 leave 5. The method therefore changes shared state and is not a pure check.
      if (Partition.VersionLastIssued < Version)
        {
        // @formatter:keep_existing_linebreaks true

        Partition.VersionLastIssued = Version;

        var attentionRequiredEventLog = new DcEventLog(owner, executionOptions
          , "itgendch683", $"The last version {Partition.VersionLastIssued:N0} on table partition is less than the version {Version:N0} of '{Label}'."
          , dataContainerId: Partition.Table.DataContainer.Id, tableId: Partition.Table.Id, tableVersionId: Id, tablePartitionId: Partition.Id, partitionId: Partition.Partition.Id
          , dataContainerName: Partition.Table.DataContainer.Label, tableName: Partition.Table.Label, dataContainerTablePartitionName: Partition.Label, dataContainerTableVersionName: Label);
        // @formatter:keep_existing_linebreaks restore
        result.Enqueue(attentionRequiredEventLog);
        }

      // This check runs after the version-last-issued repair above, so a throw here still leaves
      // the partition's VersionLastIssued raised. The warnings already queued are lost because the
      // queue is never returned. Only 'T', 'C' and 'S' pass. An unset char ('\0') fails.
      if (SeedingApproachUsed != 'T' && SeedingApproachUsed != 'C' && SeedingApproachUsed != 'S')
        { // @formatter:keep_existing_linebreaks true
        throw new DraritixSystemException(owner, executionOptions, "itgendch684"
          , $"Unknown seeding approach '{SeedingApproachUsed}' for '{Label}'.");
        } // @formatter:keep_existing_linebreaks restore
      }
    catch (Exception ex)
      {
      // Context is attached before rethrowing. Label is safe here even when the partition is
      // missing.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-tpn-consistency-label", Label);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-tpn-consistency-state", State);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-tpn-consistency-id", Id);

      // A bare throw keeps the original stack trace.
      throw;
      }

    return result;
    }
  }
