namespace Draritix.Data.Providers.DataCache
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Draritix.Basics;

    /// <summary>
    /// Table partition in the data cache: the rows of one table for one partition, with its versions and the
    /// statistics over them.
    /// </summary>
    public class DcTablePartition
    {
        /// <summary>
        /// Identification of the table partition.
        /// </summary>
        [ObtaRelbaseColumnName("id")]
        public decimal Id { get; set; }

        /// <summary>
        /// ID of the table.
        /// </summary>
        [ObtaRelbaseColumnName("tbe_id")]
        public decimal TbeId { get; set; }

        /// <summary>
        /// ID of the partition.
        /// </summary>
        [ObtaRelbaseColumnName("ptn_id")]
        public decimal PtnId { get; set; }

        /// <summary>
        /// State of the table partition.
        /// </summary>
        // No version of the data model holds a state column of a table partition (its versions have one): not mapped.
        public char State { get; set; }

        /// <summary>
        /// Seeding approach: 'C' copy, 'T' trickle loading or 'S' smart sampling.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_approach")]
        public char SeedingApproach { get; set; }

        /// <summary>
        /// Seeding parameter 1.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_parameter_1")]
        public string? SeedingParameter1 { get; set; }

        /// <summary>
        /// Seeding parameter 2.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_parameter_2")]
        public string? SeedingParameter2 { get; set; }

        /// <summary>
        /// Seeding parameter 3.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_parameter_3")]
        public string? SeedingParameter3 { get; set; }

        /// <summary>
        /// Seeding parameter 4.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_parameter_4")]
        public string? SeedingParameter4 { get; set; }

        /// <summary>
        /// Seeding parameter 5.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_parameter_5")]
        public string? SeedingParameter5 { get; set; }

        /// <summary>
        /// Last version issued for the table partition.
        /// </summary>
        [ObtaRelbaseColumnName("version_last_issued", "version_last")]
        public decimal? VersionLastIssued { get; set; }

        /// <summary>
        /// Date of the first message handled by trickle loading, in UTC.
        /// </summary>
        [ObtaRelbaseColumnName("date_trickle_first_message")]
        public DateTime? DateTrickleFirstMessageUtc { get; set; }

        /// <summary>
        /// Date trickle loading was last activated, in UTC.
        /// </summary>
        [ObtaRelbaseColumnName("date_trickle_approach_activated_last", "date_trickle_activated")]
        public DateTime? DateTrickleApproachActivatedLastUtc { get; set; }

        /// <summary>
        /// Date copy loading was last activated, in UTC.
        /// </summary>
        [ObtaRelbaseColumnName("date_copy_approach_activated_last", "date_copy_activated")]
        public DateTime? DateCopyApproachActivatedLastUtc { get; set; }

        /// <summary>
        /// Date smart sampling was last activated, in UTC.
        /// </summary>
        [ObtaRelbaseColumnName("date_smart_approach_activated_last", "date_smart_activated")]
        public DateTime? DateSmartApproachActivatedLastUtc { get; set; }

        /// <summary>
        /// Date the row count last changed, in UTC.
        /// </summary>
        [ObtaRelbaseColumnName("date_row_count_last_changed", "date_row_cnt_last_change")]
        public DateTime? DateRowCountLastChangedUtc { get; set; }

        /// <summary>
        /// Name of the logical partition view.
        /// </summary>
        [ObtaRelbaseColumnName("lv_ptn_view_name")]
        public string? LogicalPartitionViewName { get; set; }

        /// <summary>
        /// MD5 hash of the definition of the logical partition view.
        /// </summary>
        [ObtaRelbaseColumnName("lv_ptn_view_md5")]
        public string? LogicalPartitionViewMd5 { get; set; }

        /// <summary>
        /// Seconds before a version becomes obsolete; null for the table setting.
        /// </summary>
        [ObtaRelbaseColumnName("sec_before_obsolete")]
        public decimal? SecondsBeforeObsolete { get; set; }

        /// <summary>
        /// Seconds before the metadata of a version is droppable; null for the table setting.
        /// </summary>
        [ObtaRelbaseColumnName("sec_metadata_is_droppable")]
        public decimal? SecondsMetadataIsDroppable { get; set; }

        /// <summary>
        /// Seconds before a version becomes droppable; null for the table setting.
        /// </summary>
        [ObtaRelbaseColumnName("sec_before_droppable")]
        public decimal? SecondsBeforeDroppable { get; set; }

        /// <summary>
        /// First number of rows over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_first")]
        public decimal? CountRowsFirst { get; set; }

        /// <summary>
        /// Minimum number of rows over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_min")]
        public decimal? CountRowsMin { get; set; }

        /// <summary>
        /// Maximum number of rows over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_max")]
        public decimal? CountRowsMax { get; set; }

        /// <summary>
        /// Total number of rows over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_total")]
        public decimal? CountRowsTotal { get; set; }

        /// <summary>
        /// Last number of rows over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_last")]
        public decimal? CountRowsLast { get; set; }

        /// <summary>
        /// First number of rows of the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_previous_first")]
        public decimal? CountRowsPreviousFirst { get; set; }

        /// <summary>
        /// Minimum number of rows of the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_previous_min")]
        public decimal? CountRowsPreviousMin { get; set; }

        /// <summary>
        /// Maximum number of rows of the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_previous_max")]
        public decimal? CountRowsPreviousMax { get; set; }

        /// <summary>
        /// Total number of rows of the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_previous_total")]
        public decimal? CountRowsPreviousTotal { get; set; }

        /// <summary>
        /// Last number of rows of the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_previous_last")]
        public decimal? CountRowsPreviousLast { get; set; }

        /// <summary>
        /// First change in row count from the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_delta_first")]
        public decimal? ChangeInRowCountFromPreviousVersionFirst { get; set; }

        /// <summary>
        /// Minimum change in row count from the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_delta_min")]
        public decimal? ChangeInRowCountFromPreviousVersionMin { get; set; }

        /// <summary>
        /// Maximum change in row count from the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_delta_max")]
        public decimal? ChangeInRowCountFromPreviousVersionMax { get; set; }

        /// <summary>
        /// Total change in row count from the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_delta_total")]
        public decimal? ChangeInRowCountFromPreviousVersionTotal { get; set; }

        /// <summary>
        /// Last change in row count from the previous version over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_delta_last")]
        public decimal? ChangeInRowCountFromPreviousVersionLast { get; set; }

        /// <summary>
        /// First number of rows deleted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_deleted_first")]
        public decimal? CountRowsDeletedFirst { get; set; }

        /// <summary>
        /// Minimum number of rows deleted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_deleted_min")]
        public decimal? CountRowsDeletedMin { get; set; }

        /// <summary>
        /// Maximum number of rows deleted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_deleted_max")]
        public decimal? CountRowsDeletedMax { get; set; }

        /// <summary>
        /// Total number of rows deleted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_deleted_total")]
        public decimal? CountRowsDeletedTotal { get; set; }

        /// <summary>
        /// Last number of rows deleted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_deleted_last")]
        public decimal? CountRowsDeletedLast { get; set; }

        /// <summary>
        /// First number of rows inserted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_inserted_first")]
        public decimal? CountRowsInsertedFirst { get; set; }

        /// <summary>
        /// Minimum number of rows inserted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_inserted_min")]
        public decimal? CountRowsInsertedMin { get; set; }

        /// <summary>
        /// Maximum number of rows inserted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_inserted_max")]
        public decimal? CountRowsInsertedMax { get; set; }

        /// <summary>
        /// Total number of rows inserted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_inserted_total")]
        public decimal? CountRowsInsertedTotal { get; set; }

        /// <summary>
        /// Last number of rows inserted over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_inserted_last")]
        public decimal? CountRowsInsertedLast { get; set; }

        /// <summary>
        /// First number of rows updated over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_updated_first")]
        public decimal? CountRowsUpdatedFirst { get; set; }

        /// <summary>
        /// Minimum number of rows updated over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_updated_min")]
        public decimal? CountRowsUpdatedMin { get; set; }

        /// <summary>
        /// Maximum number of rows updated over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_updated_max")]
        public decimal? CountRowsUpdatedMax { get; set; }

        /// <summary>
        /// Total number of rows updated over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_updated_total")]
        public decimal? CountRowsUpdatedTotal { get; set; }

        /// <summary>
        /// Last number of rows updated over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("count_rows_updated_last")]
        public decimal? CountRowsUpdatedLast { get; set; }

        /// <summary>
        /// First seeding time in seconds over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_time_sec_first")]
        public decimal? SeedingTimeSecFirst { get; set; }

        /// <summary>
        /// Minimum seeding time in seconds over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_time_sec_min")]
        public decimal? SeedingTimeSecMin { get; set; }

        /// <summary>
        /// Maximum seeding time in seconds over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_time_sec_max")]
        public decimal? SeedingTimeSecMax { get; set; }

        /// <summary>
        /// Total seeding time in seconds over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_time_sec_total")]
        public decimal? SeedingTimeSecTotal { get; set; }

        /// <summary>
        /// Last seeding time in seconds over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("seeding_time_sec_last")]
        public decimal? SeedingTimeSecLast { get; set; }

        /// <summary>
        /// First estimated size in characters over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("estimated_size_chars_first")]
        public decimal? EstimatedSizeCharsFirst { get; set; }

        /// <summary>
        /// Minimum estimated size in characters over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("estimated_size_chars_min")]
        public decimal? EstimatedSizeCharsMin { get; set; }

        /// <summary>
        /// Maximum estimated size in characters over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("estimated_size_chars_max")]
        public decimal? EstimatedSizeCharsMax { get; set; }

        /// <summary>
        /// Total estimated size in characters over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("estimated_size_chars_total")]
        public decimal? EstimatedSizeCharsTotal { get; set; }

        /// <summary>
        /// Last estimated size in characters over the versions.
        /// </summary>
        [ObtaRelbaseColumnName("estimated_size_chars_last")]
        public decimal? EstimatedSizeCharsLast { get; set; }

        /// <summary>
        /// Table of the table partition.
        /// </summary>
        public DcTable? Table { get; set; }

        /// <summary>
        /// Partition of the table partition.
        /// </summary>
        public DcPartition? Partition { get; set; }

        /// <summary>
        /// Versions of the table partition.
        /// </summary>
        public List<DcTablePartitionVersion> TablePartitionVersions { get; } = [];

        /// <summary>
        /// Label used to pretty print the table partition.
        /// </summary>
        public string Label => $"{Id:N0} - {Table?.FullQualifiedName} - {Partition?.Name}";

        /// <summary>
        /// Pretty printer of label.
        /// </summary>
        public override string ToString() => Label;

        /// <summary>
        /// Checks that the versions of the table partition refer back to it.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        public ConcurrentQueue<DcEventLog> CheckConsistency(GlobalState owner, ExecutionOptions executionOptions)
        {
            ConcurrentQueue<DcEventLog> result = [];

            if (Table == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch154", $"The table on the table partition '{Label}' is missing.");
            }

            foreach (DcTablePartitionVersion tablePartitionVersion in TablePartitionVersions)
            {
                if (tablePartitionVersion.TablePartition != this)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch155", $"The table partition on version '{tablePartitionVersion.Label}' is different from the containing table partition '{Label}'.");
                }
            }

            return result;
        }

        /// <summary>
        /// Validates settings after loading the metadata.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        [MemberNotNull(nameof(Table), nameof(Partition))]
        public void Validate(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (Id == 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci600", "ID not set.");
            }

            if (Table == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci601", "Table not set.");
            }

            if (Partition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci394", "Partition not set.");
            }
        }

        /// <summary>
        /// Whether the code is one of the states of a table partition version, the states
        /// DataCacheProvider.SetTablePartitionVersionState moves a version through: initializing, prepared,
        /// seeding, loading, view creation, ready, obsolete, dropped and failed (the failed versions the purges select).
        /// </summary>
        public static bool IsValidState(char state) => "IPSLVRODE".IndexOf(state) >= 0;
    }
}
