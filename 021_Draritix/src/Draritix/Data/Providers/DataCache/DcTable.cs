using Draritix.Basics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// A table which is partitioned.
/// </summary>
public class DcTable
{
    /// <summary>
    /// Data container this ID belongs to.
    /// </summary>
    [ObtaRelbaseColumnName("dcr_id")]
    public decimal DcrId { get; set; }

    /// <summary>
    /// Unique ID (per data container).
    /// </summary>
    [ObtaRelbaseColumnName("id")]
    public decimal Id { get; set; }

    /// <summary>
    /// Store logical table code with flow key.
    /// </summary>
    [ObtaRelbaseColumnName("table_code")]
    public string? TableCode { get; set; }

    /// <summary>
    /// Basis table in which the not-change-frequently and low value data is stored.
    /// </summary>
    [ObtaRelbaseColumnName("facts_table_name")]
    public string FactsTableName { get; set; } = null!;

    /// <summary>
    /// Extra table in which the change-frequently and / or high value part is stored.
    /// </summary>
    [ObtaRelbaseColumnName("history_table_name")]
    public string HistoryTableName { get; set; } = null!;

    /// <summary>
    /// The fully qualified table name as in the source system.
    /// </summary>
    [ObtaRelbaseColumnName("call_safe_name")]
    public string FullQualifiedName { get; set; } = null!;

    /// <summary>
    /// Flag to indicate use of the overall logical tablek.
    /// </summary>
    [ObtaRelbaseColumnName("lv_overall_active_flag")]
    public char LogicalViewOverallActiveFlag { get; set; }

    /// <summary>
    /// The view over all partitions and no further limitation.
    /// </summary>
    [ObtaRelbaseColumnName("lv_overall_view_name")]
    public string LogicalViewOverallViewName { get; set; } = null!;

    /// <summary>
    /// Flag to indicate use of the logical table per table partition.
    /// </summary>
    [ObtaRelbaseColumnName("lv_ptn_active_flag")]
    public char LogicalViewPartitionActiveFlag { get; set; }

    /// <summary>
    /// The prefix part of the name of the view to limit the results on a table partition, for performance.
    /// </summary>
    [ObtaRelbaseColumnName("lv_ptn_view_name_prefix")]
    public string? LogicalViewPartitionViewNamePrefix { get; set; }

    /// <summary>
    /// The postfix part of the name of the view to limit the results on a table partition, for performance.
    /// </summary>
    [ObtaRelbaseColumnName("lv_ptn_view_name_postfix")]
    public string? LogicalViewPartitionViewNamePostfix { get; set; }

    /// <summary>
    /// Date/time in UTC (!) wherein the logical view was last got created for this table.
    /// </summary>
    [ObtaRelbaseColumnName("date_lv_last_got_created")]
    public DateTime? DateLogicalViewLastGotCreatedUtc { get; set; }

    /// <summary>
    /// MD5 hash of the overall logical view.
    /// </summary>
    [ObtaRelbaseColumnName("lv_overall_view_md5")]
    public string? LogicalOverallViewMd5 { get; set; }

    /// <summary>
    /// The partition specifications for this table as they are cached.
    /// </summary>
    private readonly List<DcTablePartition> _partitions = [];

    /// <summary>
    /// Retrieves the partitions included in this table.
    /// </summary>
    public List<DcTablePartition> TablePartitions => _partitions;

    /// <summary>
    /// The versions of all table partitions of the table.
    /// </summary>
    public IEnumerable<DcTablePartitionVersion> TablePartitionVersions => _partitions.SelectMany(tablePartition => tablePartition.TablePartitionVersions);

    /// <summary>
    /// Returns the last known average number characters (not bytes!) per row.
    /// </summary>
    public int AverageRowSizeCharsLast
    {
        // Weighted average over all partitions: total characters divided by total rows, so larger
        // partitions count for more. For example, partitions of 2,000 chars in 2 rows and 500
        // chars in 1 row give 2,500 / 3 = 833, not the mean of 1,000 and 500.
        get
        {
            decimal sizeCharsLastMax = 0;
            decimal rowsMax          = 0;

            foreach (DcTablePartition tablePartition in TablePartitions)
            {
                // A partition with no recorded size or row count adds zero to that total, so it
                // still counts on the other side if that value is set.
                sizeCharsLastMax += tablePartition.EstimatedSizeCharsLast ?? default(decimal);
                rowsMax          += tablePartition.CountRowsLast ?? default(decimal);
            }

            // No partitions, or no recorded rows, would divide by zero and make decimal division
            // throw, so a fixed default of 1000 chars is returned instead.
            if (rowsMax == decimal.Zero)
            {
                return 1000;
            }

            // The cast truncates toward zero and throws OverflowException when the quotient is
            // above int.MaxValue.
            return (int)(sizeCharsLastMax / rowsMax);
        }
    }

    /// <summary>
    /// Container in which this table is stored.
    /// </summary>
    public DcDataContainer? DataContainer { get; internal set; }

    /// <summary>
    /// Label to show the end user.
    /// </summary>
    public string Label => $"{Id:N0} - {FullQualifiedName}";

    /// <summary>
    /// MD5 hash of the sorted columns in the tables.
    /// </summary>
    [ObtaRelbaseColumnName("table_md5")]
    public string? TableDefinitionMd5 { get; internal set; }

    /// <summary>
    /// MD5 hash of the sorted columns in the tables.
    /// </summary>
    [ObtaRelbaseColumnName("history_table_md5")]
    public string? HistoryTableDefinitionMd5 { get; internal set; }

    /// <summary>
    /// Flag to indicate the tables structure is already verified in this session.
    /// </summary>
    public bool IsTableStructureVerifiedInSession { get; internal set; }

    /// <summary>
    /// Flag set allowing for indexing of the facts table (Y).
    /// </summary>
    [ObtaRelbaseColumnName("index_facts_table_flag")]
    public char IndexFactsTableFlag { get; internal set; } = 'Y';

    /// <summary>
    /// Flag set allowing for indexing of the history table (Y).
    /// </summary>
    [ObtaRelbaseColumnName("index_history_table_flag")]
    public char IndexHistoryTableFlag { get; internal set; } = 'Y';

    /// <summary>
    /// Number of seconds it takes for a table to become obsolete of it no longer is found at the source.
    /// </summary>
    [ObtaRelbaseColumnName("sec_before_obsolete")]
    public decimal? SecondsBeforeObsolete { get; internal set; }

    /// <summary>
    /// Number of seconds it takes for a table to be considered droppable as the table no longer has a status of 'active'
    /// at the source.
    /// </summary>
    [ObtaRelbaseColumnName("sec_metadata_is_droppable")]
    public decimal? SecondsMetadataIsDroppable { get; internal set; }

    /// <summary>
    /// Number of seconds it takes for droppable objects are expected (min and max values) to be the real drop actions
    /// at the source.
    /// </summary>
    [ObtaRelbaseColumnName("sec_before_droppable")]
    public decimal? SecondsBeforeDroppable { get; internal set; }

    /// <summary>
    /// Minimum value for the number of rows in a table (the minimum over all its table partitions), whereby
    /// the number of rows are later checked.
    /// </summary>
    [ObtaRelbaseColumnName("check_count_rows_min")]
    public decimal? CheckCountRowsMinimumValue { get; set; }

    /// <summary>
    /// Maximum value for the number of rows in a table (the maximum over all its table partitions), whereby
    /// the number of rows are later checked.
    /// </summary>
    [ObtaRelbaseColumnName("check_count_rows_max")]
    public decimal? CheckCountRowsMaximumValue { get; set; }

    /// <summary>
    /// Label to show when requested.
    /// </summary>
    public override string ToString()
    {
        return Label;
    }

    /// <summary>
    /// Verifies consistency in this table.
    /// </summary>
    public ConcurrentQueue<DcEventLog> CheckConsistency(GlobalState owner, ExecutionOptions executionOptions)
    {
        ConcurrentQueue<DcEventLog> result = [];

        // The container is checked first, so a table without one fails before any partition is
        // examined.
        if (DataContainer == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch153", $"The data container on the table '{Label}' is missing.");
        }

        foreach (DcTablePartition tablePartition in TablePartitions)
        {
            // DcTable does not overload the operators, so this is reference equality. Each
            // partition must point back to this exact instance, and another DcTable object with
            // the same Id fails. The first mismatch throws, and later partitions are not checked.
            if (tablePartition.Table != this)
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgendch152",
                    $"The table on table partition '{tablePartition.Label}' is different from the containing table '{Label}'.");
            }
        }

        return result;
    }

    /// <summary>
    /// Retrieves the table partition for a case-sensitive partition name.
    /// </summary>
    internal DcTablePartition? GetTablePartitionForCaseSensitiveName(string partitionName)
    {
        // String equality is ordinal and case-sensitive. Partitions without a Partition are
        // skipped, the first match wins when names repeat, and null is returned when none match.
        return TablePartitions.FirstOrDefault(tablePartition => tablePartition.Partition != null && tablePartition.Partition.Name == partitionName);
    }

    /// <summary>
    /// Validates if the record is complete.
    /// </summary>
    [MemberNotNull(nameof(DataContainer), nameof(FactsTableName), nameof(HistoryTableName), nameof(LogicalViewOverallViewName))]
    public void Validate(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Checks run in this order and the first failure throws. Zero counts as an unset ID. When
        // this returns, the MemberNotNull contract lets callers treat the container and the three
        // names as non-null.
        if (Id == decimal.Zero)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendci379", "ID not set.");
        }

        if (DataContainer == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendci380", "Data container not set.");
        }

        // Empty names are rejected as well as null ones, although the properties are declared
        // non-nullable.
        if (string.IsNullOrEmpty(FactsTableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendci393", "Facts table name not set.");
        }

        if (string.IsNullOrEmpty(HistoryTableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendci409", "History table name not set.");
        }

        if (string.IsNullOrEmpty(LogicalViewOverallViewName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendci424", "Logical view overall table name not set.");
        }
    }
}
