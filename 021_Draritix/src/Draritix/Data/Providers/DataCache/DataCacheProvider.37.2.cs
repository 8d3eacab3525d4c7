/*
 * Deletes the facts of a set of table partition versions from a facts table in adaptive batches,
 * then writes one event log entry with the total. The partition versions are queued and drained in
 * batches that start at one. Each batch goes to DeleteBatchTablePartitionVersionFacts with field
 * metadata that GetTableFields fetches once. Batch size doubles after fast batches and halves
 * after slow ones, and GetBatchSizeTablePartitionVersionsMaximum caps it. An optional runtime
 * limit stops the loop between batches, leaving the rest of the queue undeleted while the rows
 * already removed are still logged.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data.Queue;
using Draritix.Elements.Database;
using Draritix.Data.Providers.DataCache.CSharp.dataaccess;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider
        : GenericServiceDataProvider
    {
        /// <summary>
        /// Deletes from the facts table the facts of the supplied table partition versions.
        /// 
        /// throws Draritix.Basics.DraritixSystemException
        ///   International error number gendch536: Missing target table.
        ///   International error number gendch537: Missing source table.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private long DeleteFactsTablePartitionVersions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string tableName,
            IEnumerable<DcTablePartitionVersion> tablePartitionVersions,
            DcTable dcTable,
            bool logWarningWhenAnyFactsDeleted,
            bool logWhenNoRowsDeleted,
            string context,
            int? maxRuntimeDatabaseSec)
        {
            // Both inputs are checked before any metadata lookup or delete, so a missing table
            // name or source table fails before the database is touched.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch536", "Missing target table.");
            }

            if (dcTable == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch537", "Missing source table.");
            }

            long rowsDeleted = 0;
            // Marks the start of the whole delete and is used only for the runtime limit; each
            // batch is timed separately from startTimeBatch.
            DateTime startTimeDeleteSec = DateTime.UtcNow;
            bool maxRuntimeReached = false;
            // Counts partition versions taken off the queue, including the batch just run, so the
            // runtime-limit trace reports versions handed to the batch delete rather than versions
            // that actually had rows.
            int tablePartitionVersionsDeleted = 0;

            // Fetched once before the loop and reused for every batch.
            var tableMetadata = GetTableFields(owner, executionOptions, sqlExecutionStep, tableName);

            // The first batch holds one version so that growth is based on a measured runtime.
            int batchSizeTablePartitionVersions = 1;
            int batchSizeTablePartitionVersionsMaximum = GetBatchSizeTablePartitionVersionsMaximum();

            // Copying into a queue enumerates the input once; with zero versions the else trace
            // reports 0, the loop never runs, 0 is returned and no event is logged.
            var tablePartitionVersionQueue = new Queue<DcTablePartitionVersion>(tablePartitionVersions);

            if (tablePartitionVersionQueue.Count == 1)
            {
                var dcTablePartitionVersion = tablePartitionVersionQueue.First();

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Delete facts for the table partition version '{dcTablePartitionVersion.Label}'. Context: {context}.",
                    "itgendci184");
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Delete facts for {tablePartitionVersionQueue.Count:N0} table partition versions in batches of initially {batchSizeTablePartitionVersions:N0} and at most {batchSizeTablePartitionVersionsMaximum:N0} table partition versions. Context: {context}.",
                    "itgendci184");
            }

            while (tablePartitionVersionQueue.Any() && !maxRuntimeReached)
            {
                // A HashSet passes versions that compare equal only once per batch, though each
                // still raises both counters.
                var batchTablePartitionVersions = new HashSet<DcTablePartitionVersion>();

                int countTablePartitionVersions = 0;

                // Fills up to the current batch size, or fewer when the queue runs short on the
                // last batch.
                while (countTablePartitionVersions < batchSizeTablePartitionVersions &&
                       tablePartitionVersionQueue.Any())
                {
                    batchTablePartitionVersions.Add(tablePartitionVersionQueue.Dequeue());

                    countTablePartitionVersions++;
                    tablePartitionVersionsDeleted++;
                }

                DateTime startTimeBatch = DateTime.UtcNow;

                rowsDeleted += DeleteBatchTablePartitionVersionFacts(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tableName,
                    tableMetadata,
                    batchTablePartitionVersions,
                    dcTable,
                    false,
                    null);

                double batchRuntimeSec = (DateTime.UtcNow - startTimeBatch).TotalSeconds;

                // Batches under 30 seconds grow the size, e.g. with a maximum of 10 it goes 1, 2,
                // 4, 8, 10, 10; the increase trace is written even when the size is already at the
                // maximum. Batches of 30 to 150 seconds leave it unchanged.
                if (batchRuntimeSec < 30d)
                {
                    // can double
                    batchSizeTablePartitionVersions = Math.Min(batchSizeTablePartitionVersions * 2, batchSizeTablePartitionVersionsMaximum);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Increased batch size to {batchSizeTablePartitionVersions:N0} table partition versions. Context: {context}.",
                        "itgendci185");
                }
                else if (batchRuntimeSec > 150d)
                {
                    // should halve
                    batchSizeTablePartitionVersions = Math.Max(batchSizeTablePartitionVersions / 2, 1);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Reduced batch size to {batchSizeTablePartitionVersions:N0} table partition versions. Context: {context}.",
                        "itgendci186");
                }

                // Truncated to whole seconds and compared with strict greater-than, so with a
                // limit of 600 a total of 600.9 seconds carries on. The check runs only after a
                // batch completes, so the total can overrun the limit by up to one batch runtime.
                int timeSpanBatchSec = (int)(DateTime.UtcNow - startTimeDeleteSec).TotalSeconds;

                if (maxRuntimeDatabaseSec != null && timeSpanBatchSec > maxRuntimeDatabaseSec)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Maximum runtime of {maxRuntimeDatabaseSec:N0} seconds for delete exceeded. Deleted {rowsDeleted:N0} rows in {tablePartitionVersionsDeleted:N0} table partition versions. Skip deletion of {tablePartitionVersionQueue.Count()} remaining table partition versions. Context: {context}.",
                        "itgendci187");

                    // Ends the outer loop; the versions still queued are skipped and their facts
                    // are left in place.
                    maxRuntimeReached = true;
                }
            }

            // An event is logged only when some rows went, whichever flags were passed.
            if (rowsDeleted != 0)
            {
                DcEventLog dcEventLog;

                // The two entries differ only in code and message; both carry the data container
                // id, table id and table label.
                if (logWarningWhenAnyFactsDeleted)
                {
                    dcEventLog = new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch618",
                        $"Warning, deleted {rowsDeleted:N0} fact rows from facts table '{tableName}' in context '{context}'.",
                        dcTable.DataContainer.Id,
                        dcTable.Id,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        dcTable.Label);
                }
                else
                {
                    dcEventLog = new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch619",
                        $"Deleted {rowsDeleted:N0} fact rows from facts table '{tableName}' in context '{context}'.",
                        dcTable.DataContainer.Id,
                        dcTable.Id,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        dcTable.Label);
                }

                DcEventLogsWriteLogEvent(owner, executionOptions, sqlExecutionStep, dcEventLog, false);
            }

            // The sum of the counts returned by each batch call, including a run cut short by the
            // runtime limit.
            return rowsDeleted;
        }
    }
}
