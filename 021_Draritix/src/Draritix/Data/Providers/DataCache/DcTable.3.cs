using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using System.Reflection;

// ReSharper disable EntityFramework.ModelValidation.UnlimitedStringLength

namespace Draritix.Data.Providers.DataCache;

/// <summary>
///     The table container for the table partitions.
/// </summary>
public class DcTable
{
    /// <summary>
    /// The list is never replaced; callers add and remove entries through TablePartitions, which
    /// hands out this same instance.
    /// </summary>
    private readonly List<DcTablePartition> _tablePartitions = new List<DcTablePartition>();

    private decimal _dcrId;
    private decimal _id;
    private string _tableCode;
    private string _factsTableName;
    private string _historyTableName;
    private string _fullQualifiedName;
    /// <summary>
    /// Until it is set, this flag holds the default char '\0', unlike the index flags below, which
    /// start at 'Y'.
    /// </summary>
    private char _logicalViewOverallActiveFlag;
    private string _logicalViewOverallViewName;
    private char _logicalViewPartitionActiveFlag;
    private string _logicalViewPartitionViewNamePrefix;
    private string _logicalViewPartitionViewNamePostfix;

    private DcDataContainer _dataContainer;
    private string _tableDefinitionMd5;
    private string _historyTableDefinitionMd5;
    private bool _tableStructureVerifiedInSession;
    /// <summary>
    /// Indexing is allowed by default, so an object whose index flags are never assigned still
    /// permits indexes on both tables.
    /// </summary>
    private char _indexFactsTableFlag = 'Y';
    private char _indexHistoryTableFlag = 'Y';
    private decimal? _secondsBeforeObsolete;
    private decimal? _secondsMetadataIsDroppable;
    private decimal? _secondsBeforeDroppable;
    private DateTime? _dateLogicalViewLastGotCreatedUtc;
    private string _logicalOverallViewMd5;
    private decimal? _checkCountRowsMinimumValue;
    private decimal? _checkCountRowsMaximumValue;

    /// <summary>
    ///     Empty parameterless constructor for reflection.
    /// </summary>
    public DcTable()
    {
    }

    /// <summary>
    ///     Data cache register ID identifying the data cache engine subscription from the agent.
    /// </summary>
    [ObtaRelbaseColumnName("dcr_id")]
    public decimal DcrId
    {
        get => _dcrId;
        set => _dcrId = value;
    }

    /// <summary>
    ///     ID of the table.
    /// </summary>
    [ObtaRelbaseColumnName("id")]
    public decimal Id
    {
        get => _id;
        set => _id = value;
    }

    /// <summary>
    ///     Agent-determined table code.
    /// </summary>
    [ObtaRelbaseColumnName("table_code")]
    public string TableCode
    {
        get => _tableCode;
        set => _tableCode = value;
    }

    /// <summary>
    ///     Name of the table containing the facts.
    /// </summary>
    [ObtaRelbaseColumnName("facts_table_name")]
    public string FactsTableName
    {
        get => _factsTableName;
        set => _factsTableName = value;
    }

    /// <summary>
    ///     Name of the table containing history.
    /// </summary>
    [ObtaRelbaseColumnName("history_table_name")]
    public string HistoryTableName
    {
        get => _historyTableName;
        set => _historyTableName = value;
    }

    /// <summary>
    ///     Name of the table irrespective of the active data container.
    /// </summary>
    [ObtaRelbaseColumnName("call_safe_name")]
    public string FullQualifiedName
    {
        get => _fullQualifiedName;
        set => _fullQualifiedName = value;
    }

    /// <summary>
    ///     Can the overall view be used for this particular table?
    /// </summary>
    [ObtaRelbaseColumnName("lv_overall_active_flag")]
    public char LogicalViewOverallActiveFlag
    {
        get => _logicalViewOverallActiveFlag;
        set => _logicalViewOverallActiveFlag = value;
    }

    /// <summary>
    ///     Name of the overall view.
    /// </summary>
    [ObtaRelbaseColumnName("lv_overall_view_name")]
    public string LogicalViewOverallViewName
    {
        get => _logicalViewOverallViewName;
        set => _logicalViewOverallViewName = value;
    }

    /// <summary>
    ///     Can the partition-specific views be used for this particular table?
    /// </summary>
    [ObtaRelbaseColumnName("lv_ptn_active_flag")]
    public char LogicalViewPartitionActiveFlag
    {
        get => _logicalViewPartitionActiveFlag;
        set => _logicalViewPartitionActiveFlag = value;
    }

    /// <summary>
    ///     Prefix of the partition name.
    /// </summary>
    [ObtaRelbaseColumnName("lv_ptn_view_name_prefix")]
    public string LogicalViewPartitionViewNamePrefix
    {
        get => _logicalViewPartitionViewNamePrefix;
        set => _logicalViewPartitionViewNamePrefix = value;
    }

    /// <summary>
    ///     Postfix of the partition name.
    /// </summary>
    [ObtaRelbaseColumnName("lv_ptn_view_name_postfix")]
    public string LogicalViewPartitionViewNamePostfix
    {
        get => _logicalViewPartitionViewNamePostfix;
        set => _logicalViewPartitionViewNamePostfix = value;
    }

    /// <summary>
    ///     UTC date when the logical views for this table were last created.
    /// </summary>
    [ObtaRelbaseColumnName("date_lv_last_got_created")]
    public DateTime? DateLogicalViewLastGotCreatedUtc
    {
        get => _dateLogicalViewLastGotCreatedUtc;
        set => _dateLogicalViewLastGotCreatedUtc = value;
    }

    /// <summary>
    ///     MD5 hash of the overall view, which might be used to track any changes in a specific serialization of the view.
    /// </summary>
    [ObtaRelbaseColumnName("lv_overall_view_md5")]
    public string LogicalOverallViewMd5
    {
        get => _logicalOverallViewMd5;
        set => _logicalOverallViewMd5 = value;
    }

    /// <summary>
    ///     List of partitions as identified in the source system.
    /// </summary>
    public List<DcTablePartition> TablePartitions => _tablePartitions;

    /// <summary>
    ///     Average row size of the partitions when there are any, otherwise 1000.
    /// </summary>
    public int AverageRowSizeCharsLast
    {
        get
        {
            // Decimal sums keep large row counts and sizes across many partitions clear of int
            // overflow during accumulation.
            decimal sizeSumChars = 0;
            decimal countSum = 0;

            foreach (DcTablePartition partition in TablePartitions)
            {
                // A missing size estimate counts as zero while its row count still counts, which
                // pulls the average down.
                sizeSumChars += (partition.EstimatedSizeCharsLast ?? 0);
                countSum += (partition.CountRowsLast ?? 0);
            }

            // When there are no partitions or every row count is null or zero, the value falls
            // back to 1000 rather than dividing by zero.
            if (countSum == 0)
            {
                return 1000;
            }

            // The cast drops the fraction, so 2500 chars over 3 rows gives 833. A quotient beyond
            // the int range throws OverflowException.
            return (int)(sizeSumChars / countSum);
        }
    }

    /// <summary>
    ///     The data container that contains the table and its data.
    /// </summary>
    public DcDataContainer DataContainer
    {
        get => _dataContainer;
        internal set => _dataContainer = value;
    }

    /// <summary>
    ///     Label of the instance.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    // ReSharper disable once MemberCanBePrivate.Global
    public string Label => $"{Id:N0} - {FullQualifiedName}";

    /// <summary>
    ///     Checksum of the table definition to be able to detect updates to the definition.
    /// </summary>
    [ObtaRelbaseColumnName("table_md5")]
    public string TableDefinitionMd5
    {
        get => _tableDefinitionMd5;
        // The checksums and the retention settings below can be changed only inside this assembly,
        // while the row count limits further down have public setters.
        internal set => _tableDefinitionMd5 = value;
    }

    /// <summary>
    ///     Checksum of the history table definition to be able to detect updates to the definition.
    /// </summary>
    [ObtaRelbaseColumnName("history_table_md5")]
    public string HistoryTableDefinitionMd5
    {
        get => _historyTableDefinitionMd5;
        internal set => _historyTableDefinitionMd5 = value;
    }

    /// <summary>
    ///     Is the structure of the table verified in this session.
    /// </summary>
    public bool IsTableStructureVerifiedInSession
    {
        get => _tableStructureVerifiedInSession;
        // This flag carries no column name, unlike its neighbours, and per its summary it
        // describes the current session only.
        internal set => _tableStructureVerifiedInSession = value;
    }

    /// <summary>
    ///     Can the facts table have indexes?
    /// </summary>
    [ObtaRelbaseColumnName("index_facts_table_flag")]
    public char IndexFactsTableFlag
    {
        get => _indexFactsTableFlag;
        internal set => _indexFactsTableFlag = value;
    }

    /// <summary>
    ///     Can the history table have indexes?
    /// </summary>
    [ObtaRelbaseColumnName("index_history_table_flag")]
    public char IndexHistoryTableFlag
    {
        get => _indexHistoryTableFlag;
        internal set => _indexHistoryTableFlag = value;
    }

    /// <summary>
    ///     Number of seconds before any fact becomes obsolete unless when there is data in the same period
    ///     in the next layer.
    /// </summary>
    [ObtaRelbaseColumnName("sec_before_obsolete")]
    public decimal? SecondsBeforeObsolete
    {
        get => _secondsBeforeObsolete;
        internal set => _secondsBeforeObsolete = value;
    }

    /// <summary>
    ///     Number of seconds before any fact might get dropped (but not compacted as it's obsolete),
    ///     because all data will have been supplied by other layers.
    /// </summary>
    [ObtaRelbaseColumnName("sec_metadata_is_droppable")]
    public decimal? SecondsMetadataIsDroppable
    {
        get => _secondsMetadataIsDroppable;
        internal set => _secondsMetadataIsDroppable = value;
    }

    /// <summary>
    ///     The partition can be dropped before this amount of seconds after it has become obsolete.
    /// </summary>
    [ObtaRelbaseColumnName("sec_before_droppable")]
    public decimal? SecondsBeforeDroppable
    {
        get => _secondsBeforeDroppable;
        internal set => _secondsBeforeDroppable = value;
    }

    /// <summary>
    ///     When not null, the minimum number of rows the table is expected to have for a successful population.
    /// </summary>
    [ObtaRelbaseColumnName("check_count_rows_min")]
    public decimal? CheckCountRowsMinimumValue
    {
        get => _checkCountRowsMinimumValue;
        set => _checkCountRowsMinimumValue = value;
    }

    /// <summary>
    ///     When not null, the maximum number of rows the table is expected to have for a successful population.
    /// </summary>
    [ObtaRelbaseColumnName("check_count_rows_max")]
    public decimal? CheckCountRowsMaximumValue
    {
        get => _checkCountRowsMaximumValue;
        set => _checkCountRowsMaximumValue = value;
    }

        /// <summary>
        ///     Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "Renaming")]
    // ReSharper disable once UnusedMember.Global
    public override string ToString()
    {
        // Unlike the partition label, this one uses FullQualifiedName, so 42 gives a label such as
        // "42 - " followed by that name.
        return Label;
    }

    /// <summary>
    ///     Performs basic checks to ensure consistency in the object model.
    /// </summary>
    /// <returns></returns>
    public ConcurrentQueue<DcEventLog> CheckConsistency(
        GlobalState owner, ExecutionOptions executionOptions)
    {
        // Every failure throws, so the queue is returned empty whenever the checks pass.
        ConcurrentQueue<DcEventLog> eventLogInserts = new ConcurrentQueue<DcEventLog>();

        // A table without a container fails here before any of its partitions are inspected.
        if (DataContainer == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendch153",
                // ReSharper disable once StringLiteralTypo
                $"The data container on the table '{Label}' is missing.");
        }

        foreach (DcTablePartition tablePartition in TablePartitions)
        {
            // Only the same instance passes; an equal-looking copy of this table, or a partition
            // whose Table is null, makes the check throw.
            if (!ReferenceEquals(tablePartition.Table, this))
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgendch152",
                    $"The table on table partition '{tablePartition.Label}' is different from the containing table '{Label}'.");
            }
        }

        return eventLogInserts;
    }

    internal DcTablePartition GetTablePartitionByName(string partitionName)
    {
        // The first match in list order is returned, or null when none matches. Names compare
        // ordinally and case-sensitively, and an entry with a null Partition throws
        // NullReferenceException.
        return TablePartitions.FirstOrDefault(tablePartition => tablePartition.Partition.Name == partitionName);
    }
}
