/*
 * Builds the result rows for the data cache inspection views. Four builders each read one local
 * source whose name is GetLocalIndexPrefix() plus a fixed suffix, through FetchRowsAndCount. Each
 * resolves the column positions it needs by name, then copies every fetched row into a pooled
 * sparse array in a fixed column order and adds it to the caller's concurrent bag. BuildEntryRows
 * runs no query and emits one row per TupleEntries item. All builders share the same parameter
 * shape and write only to the bag they are given, so several can fill one bag; the bag does not
 * keep insertion order.
 */
using System.Collections.Concurrent;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Data cache provider inspecting/manipulation function in the GlobalState data cache.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Returns whether the data model is static (can be cached).
        /// </summary>
        /// <returns><c>true</c> if the data model is static; otherwise, <c>false</c>.</returns>
        public override bool IsDataModelStatic
        {
            // Constant true, so every caller sees this provider's data model as static no matter
            // which view or state is involved.
            get { return true; }
        }

        /// <summary>
        /// Data messages.
        /// </summary>
        /// <param name="globalState">Global State to use.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <param name="sqlExecutionStep">The SQL execution step containing post-processors.</param>
        /// <param name="providerManager">Provider Manager to coordinate between.</param>
        /// <param name="sparseArrayPool">The sparse array pool to allocate results from.</param>
        /// <param name="returnedRowsAsSparseArrays">Bag to add results to.</param>
        #region DATA_CACHE_MESSAGES
        private void BuildMessageRows(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager,
            SparseArrayPool sparseArrayPool,
            ConcurrentBag<ISparseArray> returnedRowsAsSparseArrays
            )
        {
            // Both locals exist only to receive the out values of FetchRowsAndCount; they are
            // assigned by that call before any use.
            ResultSet resultSet;
            long messageTimeUsd;

            // Reads the warnings source for this provider's local prefix. The two null arguments
            // and the trailing 0 are passed the same way in all four fetching builders in this
            // file, so a change here should be weighed against the others.
            FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep,
                GetLocalIndexPrefix() + "warnings_r",
                null, null,
                out resultSet, out messageTimeUsd, 0
            );

            // Positions are looked up once, before the loop, so the per-row work is plain
            // indexing. Because columns are found by name, the output layout does not depend on
            // the column order of the fetched source; it is set only by the array literal in the
            // loop.
            var refNkPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ref_nk");
            var refKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ref_key");
            var lvlPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lvl");
            var refTablePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ref_table");
            var messageCodePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "message_code");
            var explanationPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "explanation");
            var kindRequestPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "kind_request");
            var dcrNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "dcr_name");
            var ptnNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ptn_name");
            var tbeFullQualifiedNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tbe_full_qualified_name");
            var labelParameter1Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "label_parameter1");
            var dateParameter1Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_parameter1");
            var labelParameter2Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "label_parameter2");
            var dateParameter2Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_parameter2");

            // One output row per fetched row. An empty result set adds nothing to the bag and is
            // not an error.
            foreach (var fact in resultSet.Data)
            {
                // The length argument 14 equals the number of values in the literal below, and the
                // two must change together. Adding a fifteenth column means appending its fact
                // value to the list and raising 14 to 15. The list order is the output column
                // order: ref_nk first, date_parameter2 last.
                var returnedRowAsSparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    14,
                    sparseArrayPool,
                    [
                        fact[refNkPosition],
                        fact[refKeyPosition],
                        fact[lvlPosition],
                        fact[refTablePosition],
                        fact[messageCodePosition],
                        fact[explanationPosition],
                        fact[kindRequestPosition],
                        fact[dcrNamePosition],
                        fact[ptnNamePosition],
                        fact[tbeFullQualifiedNamePosition],
                        fact[labelParameter1Position],
                        fact[dateParameter1Position],
                        fact[labelParameter2Position],
                        fact[dateParameter2Position]
                    ]
                );

                // The bag is shared with the other builders and with the caller, and ConcurrentBag
                // does not promise any enumeration order, so consumers must not depend on rows
                // coming back in fetch order.
                returnedRowsAsSparseArrays.Add(returnedRowAsSparseArray);
            }
        }
        #endregion

        /// <summary>
        /// Data cache message statistics.
        /// </summary>
        /// <param name="globalState">Global State to use.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <param name="sqlExecutionStep">The SQL execution step containing post-processors.</param>
        /// <param name="providerManager">Provider Manager to coordinate between.</param>
        /// <param name="sparseArrayPool">The sparse array pool to allocate results from.</param>
        /// <param name="returnedRowsAsSparseArrays">Bag to add results to.</param>
        #region DATA_CACHE_MESSAGE_STATISTICS
        private void BuildCountRows(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager,
            SparseArrayPool sparseArrayPool,
            ConcurrentBag<ISparseArray> returnedRowsAsSparseArrays
            )
        {
            // Same out-value holders as in BuildMessageRows, filled by the fetch below.
            ResultSet resultSet;
            long messageTimeUsd;

            // Reads the warning statistics source under the same local prefix, with the same fixed
            // extra arguments as the other fetches.
            FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep,
                GetLocalIndexPrefix() + "warning_statistics_r",
                null, null,
                out resultSet, out messageTimeUsd, 0
            );

            // Three count columns are resolved by name so that their output order is independent
            // of the source layout.
            var cntPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "cnt");
            var cntWarningsPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "cnt_warnings");
            var cntErrorsPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "cnt_errors");

            // Each fetched statistics row becomes one output row. If the source returns several
            // rows, all of them are emitted as they are, without being merged.
            foreach (var fact in resultSet.Data)
            {
                // Three values, in the order cnt, cnt_warnings, cnt_errors, matching the length
                // argument 3.
                var returnedRowAsSparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    3,
                    sparseArrayPool,
                    [
                        fact[cntPosition],
                        fact[cntWarningsPosition],
                        fact[cntErrorsPosition]
                    ]
                );

                // Added to the same kind of shared bag as the message rows, so the same ordering
                // caveat applies.
                returnedRowsAsSparseArrays.Add(returnedRowAsSparseArray);
            }
        }
        #endregion

        /// <summary>
        /// Data cache statistics.
        /// </summary>
        /// <param name="globalState">Global State to use.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <param name="sqlExecutionStep">The SQL execution step containing post-processors.</param>
        /// <param name="providerManager">Provider Manager to coordinate between.</param>
        /// <param name="sparseArrayPool">The sparse array pool to allocate results from.</param>
        /// <param name="returnedRowsAsSparseArrays">Bag to add results to.</param>
        #region DATA_CACHE_STATISTICS
        private void BuildTableSizeRows(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager,
            SparseArrayPool sparseArrayPool,
            ConcurrentBag<ISparseArray> returnedRowsAsSparseArrays
            )
        {
            // Out-value holders for the fetch below, as in the other builders.
            ResultSet resultSet;
            long messageTimeUsd;

            // Reads the fact size statistics source under the local prefix.
            FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep,
                GetLocalIndexPrefix() + "fact_size_statistics_r",
                null, null,
                out resultSet, out messageTimeUsd, 0
            );

            // Resolves three name columns followed by four groups of three measures each (total,
            // active, deleted, obsoleted), each group holding rows_m, characters_m and
            // count_partitions.
            var dcrNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "dcr_name");
            var tbeFullQualifiedNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tbe_full_qualified_name");
            var tbeFactsTableNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tbe_facts_table_name");
            var totalSizeRowsMPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "total_size_rows_m");
            var totalSizeCharactersMPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "total_size_characters_m");
            var totalCountPartitionsPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "total_count_partitions");
            var activeSizeRowsMPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "active_size_rows_m");
            var activeSizeCharactersMPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "active_size_characters_m");
            var activeCountPartitionsPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "active_count_partitions");
            var deletedSizeRowsMPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "deleted_size_rows_m");
            var deletedSizeCharactersMPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "deleted_size_characters_m");
            var deletedCountPartitionsPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "deleted_count_partitions");
            var obsoletedSizeRowsMPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "obsoleted_size_rows_m");
            var obsoletedSizeCharactersMPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "obsoleted_size_characters_m");
            var obsoletedCountPartitionsPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "obsoleted_count_partitions");

            // One output row per fetched row. An empty source yields no rows.
            foreach (var fact in resultSet.Data)
            {
                // The length 15 follows from the layout: 3 name columns plus 4 groups × 3 measures
                // = 15. The values are copied as fetched and are not rescaled or summed here; for
                // example, total_size_rows_m is not checked against the sum of the active, deleted
                // and obsoleted values. Keep the groups in the same total, active, deleted,
                // obsoleted order when editing.
                var returnedRowAsSparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    15,
                    sparseArrayPool,
                    [
                        fact[dcrNamePosition],
                        fact[tbeFullQualifiedNamePosition],
                        fact[tbeFactsTableNamePosition],
                        fact[totalSizeRowsMPosition],
                        fact[totalSizeCharactersMPosition],
                        fact[totalCountPartitionsPosition],
                        fact[activeSizeRowsMPosition],
                        fact[activeSizeCharactersMPosition],
                        fact[activeCountPartitionsPosition],
                        fact[deletedSizeRowsMPosition],
                        fact[deletedSizeCharactersMPosition],
                        fact[deletedCountPartitionsPosition],
                        fact[obsoletedSizeRowsMPosition],
                        fact[obsoletedSizeCharactersMPosition],
                        fact[obsoletedCountPartitionsPosition]
                    ]
                );

                // Rows go into the caller's bag, and the bag's enumeration order carries no
                // meaning.
                returnedRowsAsSparseArrays.Add(returnedRowAsSparseArray);
            }
        }
        #endregion

        /// <summary>
        /// Data cache table and index space usage.
        /// </summary>
        /// <param name="globalState">Global State to use.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <param name="sqlExecutionStep">The SQL execution step containing post-processors.</param>
        /// <param name="providerManager">Provider Manager to coordinate between.</param>
        /// <param name="sparseArrayPool">The sparse array pool to allocate results from.</param>
        /// <param name="returnedRowsAsSparseArrays">Bag to add results to.</param>
        #region DATA_CACHE_REQUEST_COUNTS
        private void BuildTableSpaceRows(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager,
            SparseArrayPool sparseArrayPool,
            ConcurrentBag<ISparseArray> returnedRowsAsSparseArrays
            )
        {
            // Out-value holders for the physical statistics fetch.
            ResultSet resultSet;
            long messageTimeUsd;

            // Reads the physical statistics source under the local prefix, using the same fixed
            // extra arguments as the other fetches.
            FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep,
                GetLocalIndexPrefix() + "physical_statistics_r",
                null, null,
                out resultSet, out messageTimeUsd, 0
            );

            // Four columns: the table name, its row count and two space figures. They are resolved
            // by name before the loop.
            var tableNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "table_name");
            var rowCountPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "row_count");
            var tableSpaceMbPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "table_space_mb");
            var indexSpaceMbPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "index_space_mb");

            // Each fetched row maps to one output row. Rows are not filtered or sorted here.
            foreach (var fact in resultSet.Data)
            {
                // Four values, in the order table_name, row_count, table_space_mb, index_space_mb,
                // matching the length argument 4.
                var returnedRowAsSparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    4,
                    sparseArrayPool,
                    [
                        fact[tableNamePosition],
                        fact[rowCountPosition],
                        fact[tableSpaceMbPosition],
                        fact[indexSpaceMbPosition]
                    ]
                );

                // Added to the shared bag alongside any rows from the other builders that use it.
                returnedRowsAsSparseArrays.Add(returnedRowAsSparseArray);
            }
        }
        #endregion

        /// <summary>
        /// Reads the data cache utilites.
        /// </summary>
        /// <param name="globalState">Global State to use.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <param name="sqlExecutionStep">The SQL execution step containing post-processors.</param>
        /// <param name="providerManager">Provider Manager to coordinate between.</param>
        /// <param name="sparseArrayPool">The sparse array pool to allocate results from.</param>
        /// <param name="returnedRowsAsSparseArrays">Bag to add results to.</param>
        #region DATA_CACHE_UTILITY
        private void BuildEntryRows(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager,
            SparseArrayPool sparseArrayPool,
            ConcurrentBag<ISparseArray> returnedRowsAsSparseArrays
            )
        {
            // Runs no query. Each TupleEntries item is deconstructed into three values, so the
            // number of output rows equals the number of entries, and an empty TupleEntries adds
            // no rows.
            foreach ((var kind, var name, var sql) in TupleEntries)
            {
                // The entry's values go straight into the row in the order kind, name, sql,
                // matching the length argument 3. No column lookup is needed because the tuple
                // position fixes the order.
                var returnedRowAsSparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    3,
                    sparseArrayPool,
                    [
                        kind,
                        name,
                        sql
                    ]
                );

                // Entry rows land in the same kind of bag as the fetched rows, so their order in
                // the output is likewise not guaranteed.
                returnedRowsAsSparseArrays.Add(returnedRowAsSparseArray);
            }
        }
        #endregion
    }
}
