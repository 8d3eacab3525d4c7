/*
 * Holds one version of a data cache table partition as a row-shaped object whose properties map to
 * relational columns through ObtaRelbaseColumnName, plus a back link to its owning
 * DcTablePartition that is set after loading. The link drives the derived members.
 * GetCacheFileName builds a relative cache file path from the linked partition, table and data
 * container ids. Label and ToString render a readable description even without a link.
 * CheckConsistency throws on hard errors in the link, flags, state, version and seeding approach,
 * and repairs the owner's last issued version, returning one DcEventLog per repair.
 */
using Draritix.Basics;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.DataCache;

public class DcTablePartitionVersion
{
  /// <summary>
  /// Leaves every property at its default so a mapper can fill the columns one by one; Id stays 0
  /// and TablePartition stays null until set, and Validate rejects both.
  /// </summary>
  public DcTablePartitionVersion()
  {
  }

  /// <summary>
  /// Copies each column value into its property. CompressedInCacheFlag, EncryptedInCacheFlag,
  /// CreatedBy, CreatedAt and DateCreatedUtc are not parameters and keep their defaults, and
  /// TablePartition stays unlinked until SetTablePartition. The int version and int? numberOfRows
  /// widen implicitly to the decimal and long? properties.
  /// </summary>
  public DcTablePartitionVersion(
    GlobalState owner,
    ExecutionOptions executionOptions,
    decimal tbeId,
    decimal ptnId,
    decimal id,
    int version,
    int? numberOfRows,
    long? estimatedSizeCharacters,
    char state,
    DateTime? dateLogicalPartitionViewLastGotCreatedUtc,
    DateTime? dateLogicalViewsLastGotCreatedUtc,
    DateTime? dateLastGotActiveUtc,
    DateTime? dateLastGotSeedingUtc,
    DateTime? dateLastLoadStartUtc,
    DateTime? dateLastGotObsoletedUtc,
    DateTime? dateLastGotDroppedUtc,
    DateTime? dateModifiedUtc,
    string? modifiedAt,
    string? modifiedBy,
    DateTime? dateAtWhichBecomesObsoleteUtc,
    DateTime? dateAtWhichBecomesDroppableUtc,
    char seedingApproachUsed,
    string? seedingParameterUsed1,
    string? seedingParameterUsed2,
    string? seedingParameterUsed3,
    string? seedingParameterUsed4,
    string? seedingParameterUsed5,
    DateTime? dateAtWhichMetadataIsDroppableUtc,
    char activeFlag,
    long? numberOfRowsFromPreviousVersion,
    long? changeInRowCountFromPreviousVersion,
    long? numberOfRowsDeletedFromPreviousVersion,
    long? numberOfRowsInsertedFromPreviousVersion,
    long? numberOfRowsUpdatedFromPreviousVersion,
    string? refreshOrigin,
    string? dataFileNamePath,
    char storedInCacheFlag,
    char storedInDatabaseFlag,
    DateTime? dateLastFreshCheckUtc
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

  /// <summary>
  /// Only 'Y' adds ACTIVE to Label; CheckConsistency requires a value DataUtility.IsBooleanChar
  /// accepts, as it does for the four other flags below.
  /// </summary>
  [ObtaRelbaseColumnName("active_flag")]
  public char ActiveFlag { get; set; }

  [ObtaRelbaseColumnName("stored_in_cache_flag")]
  public char StoredInCacheFlag { get; set; }
  /// <summary>
  /// Not filled by the full constructor, yet CheckConsistency checks it like the other flags, so
  /// its value has to come from the column mapping or a later assignment.
  /// </summary>
  [ObtaRelbaseColumnName("compressed_in_cache_flag")]
  public char CompressedInCacheFlag { get; set; }
  [ObtaRelbaseColumnName("encrypted_in_cache_flag")]
  public char EncryptedInCacheFlag { get; set; }

  [ObtaRelbaseColumnName("stored_in_database_flag")]
  public char StoredInDatabaseFlag { get; set; }

  [ObtaRelbaseColumnName("refresh_origin")]
  public string? RefreshOrigin { get; set; }

  [ObtaRelbaseColumnName("data_file_name_path")]
  public string? DataFileNamePath { get; set; }

  [ObtaRelbaseColumnName("count_rows")]
  public long? NumberOfRows { get; set; }

  [ObtaRelbaseColumnName("count_rows_previous")]
  public long? NumberOfRowsFromPreviousVersion { get; set; }

  [ObtaRelbaseColumnName("count_rows_delta")]
  public long? ChangeInRowCountFromPreviousVersion { get; set; }

  [ObtaRelbaseColumnName("count_rows_deleted")]
  public long? NumberOfRowsDeletedFromPreviousVersion { get; set; }

  [ObtaRelbaseColumnName("count_rows_inserted")]
  public long? NumberOfRowsInsertedFromPreviousVersion { get; set; }

  [ObtaRelbaseColumnName("count_rows_updated")]
  public long? NumberOfRowsUpdatedFromPreviousVersion { get; set; }

  [ObtaRelbaseColumnName("estimated_size_characters")]
  public long? EstimatedSizeCharacters { get; set; }


  /// <summary>
  /// Stored column only: GetCacheFileName and the event logs take table and partition ids from the
  /// linked TablePartition, not from TbeId and PtnId.
  /// </summary>
  [ObtaRelbaseColumnName("tbe_id")]
  public decimal TbeId { get; set; }

  [ObtaRelbaseColumnName("ptn_id")]
  public decimal PtnId { get; set; }

  /// <summary>
  /// Identity of the version: 0 means unset and fails Validate. It ends the cache file name and
  /// starts Label.
  /// </summary>
  [ObtaRelbaseColumnName("id")]
  public decimal Id { get; set; }

  public string GetCacheFileName(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    // Validate ensures Id is set, and its MemberNotNull attribute tells the compiler
    // TablePartition is non-null, so the next line needs no null check.
    Validate(owner, executionOptions);

    var tablePartition = TablePartition;

    // The table partition and its partition are validated before their ids are read into the path.
    tablePartition.Validate(owner, executionOptions);
    tablePartition.Partition.Validate(owner, executionOptions);

    var partitionId = $"{tablePartition.Partition.Id}";
    var tableId = $"{tablePartition.Table.Id}";

    // Builds container, partition and file segments with the platform separator. Example:
    // container 3, partition 7, table 12, Version 2, Id 45 give "3/7/dc-12-2-45.cache" on Linux.
    return Path.Combine($"{tablePartition.Partition.DataContainer.Id}", partitionId, $"dc-{tableId}-{Version}-{Id}.cache");
  }


  /// <summary>
  /// CheckConsistency accepts only 'T', 'C' or 'S' here.
  /// </summary>
  [ObtaRelbaseColumnName("seeding_approach_used")]
  public char SeedingApproachUsed { get; set; }

  [ObtaRelbaseColumnName("seeding_parameter_used_1")]
  public string? SeedingParameterUsed1 { get; set; }

  [ObtaRelbaseColumnName("seeding_parameter_used_2")]
  public string? SeedingParameterUsed2 { get; set; }

  [ObtaRelbaseColumnName("seeding_parameter_used_3")]
  public string? SeedingParameterUsed3 { get; set; }

  [ObtaRelbaseColumnName("seeding_parameter_used_4")]
  public string? SeedingParameterUsed4 { get; set; }

  [ObtaRelbaseColumnName("seeding_parameter_used_5")]
  public string? SeedingParameterUsed5 { get; set; }

  /// <summary>
  /// Decimal in storage but built from an int by the constructor. CheckConsistency rejects 0 and
  /// below, and the value can raise the table partition's VersionLastIssued.
  /// </summary>
  [ObtaRelbaseColumnName("version")]
  public decimal Version { get; set; }

  /// <summary>
  /// One-character state code. CheckConsistency accepts only codes DcTablePartition.IsValidState
  /// allows, and StateDescription turns it into text.
  /// </summary>
  [ObtaRelbaseColumnName("state")]
  public char State { get; set; }

  public string StateDescription
  {
    // Recomputed from State on every read, so it follows any change to State.
    get => DataCacheProvider.GetStateLabel(State);
  }

  /// <summary>
  /// Is set when the logical partition view is created for the (schema-less) table associated with this partition.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_created")]
  public DateTime? DateLogicalViewsLastGotCreatedUtc { get; set; }

  /// <summary>
  /// Is set when the logical partition view is created for the table partition with this table partition (new).
  /// </summary>
  [ObtaRelbaseColumnName("date_lv_last_got_created")]
  public DateTime? DateLogicalPartitionViewLastGotCreatedUtc { get; set; }

  /// <summary>
  /// Is set if this data cache partition version was activated.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_ready")]
  public DateTime? DateLastGotActiveUtc { get; set; }

  /// <summary>
  /// Is set when the load of this partition version is started. 
  /// </summary>
  [ObtaRelbaseColumnName("date_last_load_start")]
  public DateTime? DateLastLoadStartUtc { get; set; }

  /// <summary>
  /// Is set when the fresh check was done for the partition version.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_fresh_check")]
  public DateTime? DateLastFreshCheckUtc { get; set; }

  /// <summary>
  /// Is set if this data cache partition version was obsoleted.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_obsoleted")]
  public DateTime? DateLastGotObsoletedUtc { get; set; }

  /// <summary>
  /// Is set when a data cache partition version gets dropped.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_dropped")]
  public DateTime? DateLastGotDroppedUtc { get; set; }

  /// <summary>
  /// Is set when the data cache partition version gets seeded.
  /// </summary>
  [ObtaRelbaseColumnName("date_last_got_seeding")]
  public DateTime? DateLastGotSeedingUtc { get; set; }

  /// <summary>
  /// Also read by RefreshFinishDatetime as the end of the last refresh.
  /// </summary>
  [ObtaRelbaseColumnName("date_modified")]
  public DateTime? DateModifiedUtc { get; set; }

  [ObtaRelbaseColumnName("modified_at")]
  public string? ModifiedAt { get; set; }

  [ObtaRelbaseColumnName("created_by")]
  public string? CreatedBy { get; set; }

  [ObtaRelbaseColumnName("date_created")]
  public DateTime? DateCreatedUtc { get; set; }

  [ObtaRelbaseColumnName("created_at")]
  public string? CreatedAt { get; set; }

  [ObtaRelbaseColumnName("modified_by")]
  public string? ModifiedBy { get; set; }

  /// <summary>
  /// Clock time at which this data cache partition version becomes eligible for obsoletion.
  /// </summary>
  [ObtaRelbaseColumnName("date_becomes_obsolete")]
  public DateTime? DateAtWhichBecomesObsoleteUtc { get; set; }

  /// <summary>
  /// Clock time at which this data cache partition version becomes eligible for dropping.
  /// </summary>
  [ObtaRelbaseColumnName("date_becomes_droppable")]
  public DateTime? DateAtWhichBecomesDroppableUtc { get; set; }

  /// <summary>
  /// Clock time at which the metadata is dropped.
  /// </summary>
  [ObtaRelbaseColumnName("date_metadata_is_droppable")]
  public DateTime? DateAtWhichMetadataIsDroppableUtc { get; set; }

  /// <summary>
  /// Back link to the owning table partition, with no column mapping. It is null until
  /// SetTablePartition runs, and Validate and CheckConsistency reject a null link.
  /// </summary>
  internal DcTablePartition? TablePartition { get; set; }

  /// <summary>
  /// The table partition the version belongs to, once linked.
  /// </summary>
  internal DcTablePartition GetTablePartition() => TablePartition!;

  /// <summary>
  /// Links the version to the table partition it belongs to.
  /// </summary>
  internal void SetTablePartition(DcTablePartition tablePartition) => TablePartition = tablePartition;


  public string Label
  {
    get
    {
      // Produces "<Id> - [ACTIVE] <state label> v<Version> (table <label>, partition <label>)".
      // Example: Id 12345, ActiveFlag 'Y', Version 3 gives "12,345 - ACTIVE <state label> v3
      // (table …, partition …)" under a culture that groups with commas.
      var sb = new System.Text.StringBuilder(128);

      sb.AppendFormat($"{Id:N0}");

      sb.Append(" -");
      // Only an uppercase 'Y' shows ACTIVE; any other value, including 'y', adds nothing.
      if (ActiveFlag == 'Y')
      {
        sb.Append($" ACTIVE");
      }
      sb.Append($" {StateDescription}");
      sb.Append($" v{Version}");
      sb.Append($" (");
      // Null-conditional access lets Label work on an unlinked version, which the CheckConsistency
      // messages rely on. A missing table or partition leaves an empty name.
      sb.Append($"table {TablePartition?.Table?.Label}");
      sb.Append($", partition {TablePartition?.Partition?.Label}");
      sb.Append(')');

      return sb.ToString();
    }
  }

  /// <summary>
  /// The moment (UTC) the last refresh of the version finished: the last change of its row, the
  /// minimum date when that is not known.
  /// </summary>
  public DateTime RefreshFinishDatetime => DateModifiedUtc ?? DateTime.MinValue;

  /// <summary>
  /// Seconds from entering seeding to becoming active. The result is null when either date is
  /// missing or activation precedes seeding.
  /// </summary>
  public long? SeedingTimeSec
  {
    get
    {
      if (DateLastGotActiveUtc.HasValue && DateLastGotSeedingUtc.HasValue
         && DateLastGotActiveUtc.Value >= DateLastGotSeedingUtc.Value)
      {
        // The cast truncates toward zero. Example: seeding 10:00:00 and active 10:01:30.7 give 90.
        return (long)(DateLastGotActiveUtc.Value - DateLastGotSeedingUtc.Value).TotalSeconds;
      }

      return null;
    }
  }

  /// <summary>
  /// Lets logs and debuggers show the same text as Label.
  /// </summary>
  public override string ToString()
  {
    return Label;
  }

  /// <summary>
  /// Checks this version against its links and its own values, throwing DraritixSystemException
  /// with a distinct code for each hard error. A missing or lower VersionLastIssued on the table
  /// partition is fixed in place and reported as an event instead. Any exception gets this
  /// version's details attached before it propagates.
  /// </summary>
  public ConcurrentQueue<DcEventLog> CheckConsistency(
    GlobalState owner,
    ExecutionOptions executionOptions
    )
  {
    var result = new ConcurrentQueue<DcEventLog>();

    try
    {
      // Link checks come first with their own codes, so a missing table partition, partition or
      // table is reported specifically before Validate and the later checks dereference them.
      if (TablePartition == null)
      {
        throw new DraritixSystemException(
           owner
         , executionOptions
         , "itgendch451"
         , $"The table partition is missing on the table partition version '{Label}'."
        );
      }

      if (TablePartition.Partition == null)
      {
        throw new DraritixSystemException(
           owner
         , executionOptions
         , "itgendch142"
         , $"The partition is missing on the table partition version '{Label}'."
        );
      }

      if (TablePartition.Table == null)
      {
        throw new DraritixSystemException(
           owner
         , executionOptions
         , "itgendch143"
         , $"The table is missing on the table partition version '{Label}'."
        );
      }

      Validate(owner, executionOptions);
      TablePartition.Validate(owner, executionOptions);
      TablePartition.Table.Validate(owner, executionOptions);
      TablePartition.Partition.Validate(owner, executionOptions);

      // Uses reference comparison: the owner's version list must hold this very object, not just
      // an equal one.
      if (!TablePartition.TablePartitionVersions.Any(g => g == this))
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendch144"
         , $"The table '{TablePartition.Table}' on the table partition version '{Label}' does not contain the table partition version itself."
        );
      }

      // Each flag is turned into a one-character string for DataUtility.IsBooleanChar; the first
      // flag that fails ends the check.
      if (!DataUtility.IsBooleanChar(owner, executionOptions, ActiveFlag.ToString()))
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendch677"
         , $"The active flag '{ActiveFlag}' is an invalid boolean value for '{Label}'."
        );
      }

      if (!DataUtility.IsBooleanChar(owner, executionOptions, StoredInCacheFlag.ToString()))
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendch678"
         , $"The stored in cache flag '{StoredInCacheFlag}' is an invalid boolean value for '{Label}'."
        );
      }

      if (!DataUtility.IsBooleanChar(owner, executionOptions, CompressedInCacheFlag.ToString()))
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendch679"
         , $"The compressed in cache flag '{CompressedInCacheFlag}' is an invalid boolean value for '{Label}'."
        );
      }

      if (!DataUtility.IsBooleanChar(owner, executionOptions, EncryptedInCacheFlag.ToString()))
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendch680"
         , $"The encrypted in cache flag '{EncryptedInCacheFlag}' is an invalid boolean value for '{Label}'."
        );
      }

      if (!DataUtility.IsBooleanChar(owner, executionOptions, StoredInDatabaseFlag.ToString()))
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendch681"
         , $"The stored in database flag '{StoredInDatabaseFlag}' is an invalid boolean value for '{Label}'."
        );
      }

      if (!DcTablePartition.IsValidState(State))
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendch814"
         , $"The state '{State}' is not valid on '{Label}'."
        );
      }

      // Versions start at 1, so 0, the default of an unfilled row, fails here.
      if (Version <= 0)
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendci465"
         , $"The version '{Version}' is not valid on '{Label}'."
        );
      }

      // A missing last issued version is set to this version and an event is queued. Example: null
      // with Version 4 becomes 4; the next check then finds 4 < 4 false, so only one event
      // results.
      if (TablePartition.VersionLastIssued == null)
      {
        TablePartition.VersionLastIssued = Version;

        result.Enqueue(
          new DcEventLog(owner, executionOptions, "itgendch682", $"The version last issued is missing on the table partition, but there is at least a version {Version} for '{Label}'.", TablePartition.Table.DataContainer.Id, TablePartition.Table.Id, Id, TablePartition.Id, TablePartition.Partition.Id, null, null, null, null, null, null, TablePartition.Table.DataContainer.Label, TablePartition.Table.Label, Label, null, TablePartition.Label)
        );
      }

      // Raises the owner's counter when this version is newer and keeps the old value for the
      // message. Example: last issued 3 and Version 5 becomes 5, with an event naming both. A
      // counter at or above Version is left alone.
      if (TablePartition.VersionLastIssued < Version)
      {
        var versionLastIssued = TablePartition.VersionLastIssued;

        TablePartition.VersionLastIssued = Version;

        result.Enqueue(
          new DcEventLog(owner, executionOptions, "itgendch683", $"The last version {versionLastIssued:N0} on table partition is less than the version {Version:N0} of '{Label}'.", TablePartition.Table.DataContainer.Id, TablePartition.Table.Id, Id, TablePartition.Id, TablePartition.Partition.Id, null, null, null, null, null, null, TablePartition.Table.DataContainer.Label, TablePartition.Table.Label, Label, null, TablePartition.Label)
        );
      }

      // This check runs after the repairs, so a bad seeding approach still leaves
      // VersionLastIssued updated on the table partition.
      if (SeedingApproachUsed != 'T' && SeedingApproachUsed != 'C' && SeedingApproachUsed != 'S')
      {
        throw new DraritixSystemException(
            owner
         , executionOptions
         , "itgendch684"
         , $"Unknown seeding approach '{SeedingApproachUsed}' for '{Label}'."
        );
      }
    }
    catch (Exception ex)
    {
      // Adds label, state and id to the exception's Data under fixed keys so whoever logs the
      // failure can tell which version failed; throw; then keeps the original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-tpn-consistency-label", Label, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-tpn-consistency-state", State, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-tpn-consistency-id", Id, false);

      throw;
    }

    // Holds only repair events; each hard error leaves by exception instead.
    return result;
  }

  /// <summary>
  /// Minimal precondition check run before the link is used: Id must be non-zero and TablePartition
  /// set. MemberNotNull lets callers use TablePartition without a null check once it returns. It
  /// does not look at the partition, the table or any flag.
  /// </summary>
  [MemberNotNull(nameof(TablePartition))]
  public void Validate(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    if (Id == 0)
    {
      throw new DraritixSystemException(
          owner
       , executionOptions
       , "itgendci387"
       , $"ID not set."
      );
    }

    if (TablePartition == null)
    {
      throw new DraritixSystemException(
          owner
       , executionOptions
       , "itgendci389"
       , $"Table partition not set."
      );
    }
  }
}
