using System;
using System.Collections.Concurrent;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Definition of a cached table in the Data Cache.
/// </summary>
public partial class DcTable
{
    /// <summary>
    /// ID of the table, use 'tbe-' as prefix to generate it.
    /// </summary>
    public decimal Id { get; set; }

    /// <summary>
    /// ID of the data container.
    /// </summary>
    public decimal DcrId { get; set; }

    /// <summary>
    /// Mandatory name in the cache for the table.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Optional description of the table.
    /// </summary>
    public string Description { get; set; }

    public string ProviderName { get; set; }

    public string SourceTableName { get; set; }

    /// <summary>
    /// 'A'ctive or 'D'eprecated.
    /// </summary>
    public char StateFlag { get; set; }

    /// <summary>
    /// Optional realm code of the table.
    /// </summary>
    public string RealmCode { get; set; }

    /// <summary>
    /// Mandatory flag to indicate during partition seeding/loading whether the uk/pk/ok constraints don't need enforced verification for create as select or loads. Supports repeated
    /// loading without violation po the primary and unique indexes.
    ///
    /// Users can disable and enable them themselves, IDC will notice and respect that.
    /// </summary>
    public char deviate_from_primkeys_during_load_flag { get; set; }

    /// <summary>
    /// Optional conditional restriction decoding and deduction to be used in batch processing.
    /// </summary>
    public string seeding_filter_column { get; set; }

    public string ModifiedAt { get; set; }

    public DateTime? DateModified { get; set; }

    public string ModifiedBy { get; set; }

    public DcDataContainer DataContainer { get; set; }

    public string CreatedAt { get; set; }

    public string CreatedBy { get; set; }

    public bool Initialized { get; set; }

    public decimal? CountRowsLast { get; set; }

    public decimal? EstimatedSizeCharsLast { get; set; }

    public decimal? CountRowsMax { get; set; }

    public decimal? EstimatedSizeCharsMax { get; set; }

    public decimal? SeedingTimeSecLast { get; set; }

    /// <summary>
    /// The four legacy flag parameters must be null. They are checked in turn, and the first
    /// non-null one throws before any property is assigned. DcrId, DataContainer, the provider and
    /// source names and the statistics are left at their defaults here.
    /// </summary>
    public DcTable(
        GlobalState owner
        , Draritix.Basics.ExecutionOptions executionOptions
        , decimal id
        , string? name
        , string? description
        , char? stateFlag
        , char? partitionAssociationStateFlag
        , char? hasStandardOracleUsernameColumns
        , string? realmCode
        , char? defaultEnableFlag
        , DateTime? dateLastRefreshAttempt
        , string? modifiedAt
        , string? modifiedBy
        , DateTime? dateModified
        , char? deviateFromPrimkeysDuringLoadFlag
        , string? seedingFilterColumn
        , char? onPartitionSeedingStateFlag
    )
    {
        if (partitionAssociationStateFlag != null)
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itltwsyrcdpaorwi48"
                , "PartitionAssociationStateFlag is not allowed anymore, please remove it from payload.");
        }

        if (hasStandardOracleUsernameColumns != null)
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itltwsyrcohsousci110"
                , "HasStandardOracleUsernameCoolumns is not allowed anymore, please remove it from payload.");
        }

        if (defaultEnableFlag != null)
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itltwsyrcdfef49"
                , "DefaultEnableFlag is not allowed anymore, please remove it from payload.");
        }

        if (onPartitionSeedingStateFlag != null)
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itltwsyrcoopss50"
                , "OnPartitionSeedingStateFlag is not allowed anymore, please remove it from payload.");
        }

        Id = id;
        Name = name;
        Description = description;
        // A null state defaults to 'A', active.
        StateFlag = stateFlag == null ? 'A' : stateFlag.Value;
        RealmCode = realmCode;
        ModifiedAt = modifiedAt;
        ModifiedBy = modifiedBy;
        DateModified = dateModified;
        // A null flag defaults to 'N'.
        deviate_from_primkeys_during_load_flag = deviateFromPrimkeysDuringLoadFlag == null ? 'N' : deviateFromPrimkeysDuringLoadFlag.Value;
        seeding_filter_column = seedingFilterColumn;
    }

    /// <summary>
    /// Calculated average of all characters a row of the table has.
    /// </summary>
    public int AverageRowSizeCharsLast
    {
        // Weighted over all partitions, not an average of per-partition averages. For example,
        // 8000 chars over 80 rows plus 2000 chars over 20 rows gives 10000 / 100 = 100. Null
        // statistics count as zero.
        get
        {
            decimal totalChars = decimal.Zero;
            decimal totalRows = decimal.Zero;

            foreach (var partition in TablePartitions)
            {
                totalChars += partition.EstimatedSizeCharsLast ?? decimal.Zero;
                totalRows += partition.CountRowsLast ?? decimal.Zero;
            }

            // With no rows counted, this falls back to 1000, which also avoids dividing by zero.
            // The cast truncates, so 99.9 becomes 99, and it throws OverflowException above
            // int.MaxValue.
            return
                totalRows == decimal.Zero
                    ? 1000
                    : (int)(totalChars / totalRows);
        }
    }

    /// <summary>
    /// Throws at the first inconsistency. The returned queue is always empty.
    /// </summary>
    public ConcurrentQueue<DcEventLog> CheckConsistency(
        GlobalState owner
        , Draritix.Basics.ExecutionOptions executionOptions
    )
    {
        var result = new ConcurrentQueue<DcEventLog>();

        if (DataContainer == null)
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgendch153"
                , "The data container on the table '" + Label + "' is missing.");
        }

        foreach (var tablePartition in TablePartitions)
        {
            // The object cast forces a reference comparison, so an == overload on DcTable cannot
            // let a different instance with equal values pass.
            if ((object)tablePartition.Table != this)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgendch152"
                    , $"The table on table partition '{tablePartition.Label}' is different from the containing table '{Label}'.");
            }
        }

        return result;
    }
}
