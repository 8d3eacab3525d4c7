using Draritix.Basics;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using System.Threading;
using Expression = System.Linq.Expressions.Expression;


namespace Draritix.Data.Providers.DataCache {
    public partial class DataCacheProvider : GenericServiceDataProvider {
        /// <summary>
        /// Grant some time in batching delete facts since besides client you also have server traffic overhead and in order not to overload the database with locks.
        /// Keep in mind this is all a trade off between as fast as possible while keeping or completely wiping out database space.
        /// </summary>
        private long DeleteFactsTablePartitionVersions(
              GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , string tableName
            , IEnumerable<DcTablePartitionVersion> tablePartitionVersions
            , DcTable dcTable
            , bool logWarningWhenAnyFactsDeleted
            , bool logWhenNoRowsDeleted
            , string context
            , int? maxRuntimeDatabaseSec) {
            if (string.IsNullOrEmpty(tableName)) {
                throw new DraritixSystemException(owner, executionOptions, "itgendch536",
                    "Missing target table.");
            }

            if (dcTable == null) {
                throw new DraritixSystemException(owner, executionOptions, "itgendch537",
                    "Missing source table.");
            }

            // The source table is validated before any row is touched, so a validation failure
            // deletes nothing.
            dcTable.Validate(owner, executionOptions);

            var totalDeleted                   = 0L;
            // The runtime limit is measured from here, so the entity field lookup below counts
            // against it.
            var startTimeCollection            = DateTime.UtcNow;
            var maximumDurationReached         = false;
            var tablePartitionVersionsDeleted = 0;

            var entityFieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, tableName);

            // Start with 1 and double if successful.
            var batchSize = 1;
            // Of course, impose maximum; not good to wipe out your database ...
            var batchSizeMax = NumberTablePartitionVersionsPerGroupDelete;

            // Queue collection of data being deleted.
            var queueTablePartitionVersions = new Queue<DcTablePartitionVersion>(tablePartitionVersions);

            // An empty input falls to the else branch and logs a count of 0. The loop then never
            // runs and 0 is returned with no event log.
            if (queueTablePartitionVersions.Count == 1) {
                var tablePartitionVersion = queueTablePartitionVersions.First();

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Delete facts for the table partition version '{tablePartitionVersion.Label}'. Context: {context}.",
                    "itgendci184",
                    LoggingLevel.Debug);
            } else {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Delete facts for {queueTablePartitionVersions.Count:N0} table partition versions in batches of initially {batchSize:N0} and at most {batchSizeMax:N0} table partition versions. Context: {context}.",
                    "itgendci469",
                    LoggingLevel.Debug,
                    quantity: queueTablePartitionVersions.Count);
            }

            while (queueTablePartitionVersions.Any() && !maximumDurationReached) {
                // Cancellation is honoured only between batches, never during a running delete.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Input entries that are equal under the type's equality are deleted once per
                // batch, yet each dequeue still counts toward tablePartitionVersionsDeleted.
                var batch = new HashSet<DcTablePartitionVersion>();

                for (var i = 0; i < batchSize && queueTablePartitionVersions.Any(); i++) {
                    batch.Add(queueTablePartitionVersions.Dequeue());

                    // This counts versions when they are taken from the queue, before their delete
                    // runs, so the count includes the batch in progress.
                    tablePartitionVersionsDeleted++;
                }

                // Only the delete call is timed, so batch assembly does not affect the size
                // adjustment.
                var timeBatchStart = DateTime.UtcNow;

                totalDeleted += DeleteBatchTablePartitionVersionFacts(
                            owner
                        , executionOptions
                        , sqlExecutionStep
                        , tableName
                        , entityFieldCollection
                        , batch
                        , dcTable
                        , false
                        , null
                    );

                var timeBatchStop = DateTime.UtcNow;

                var durationSec   = (timeBatchStop - timeBatchStart).TotalSeconds;

                // Goal: spend between half a minute and two and a half minutes in each delete batch of the to be deleted table partition versions.
                // Based on batch delete duration double or halve batch size to stay between 1 and the maximum batch size.
                var newBatchSize = AdjustBatchSize(batchSize, batchSizeMax, durationSec);

                // Seeks for the best batch size for the server.
                if (newBatchSize > batchSize) {
                    // The new size applies from the next batch on.
                    batchSize = newBatchSize;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Increased batch size to {batchSize:N0} table partition versions. Context: {context}.", $"itgendci185", LoggingLevel.Debug, quantity: batchSize);
                } else if (newBatchSize < batchSize) {
                    batchSize = newBatchSize;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Reduced batch size to {batchSize:N0} table partition versions. Context: {context}.", $"itgendci186", LoggingLevel.Debug, quantity: batchSize);
                }

                // Ok, now the maximum duration checks. Keep in mind the maxRuntimeDatabaseSec as well.
                var database2CollectionDurationSec = (int)(DateTime.UtcNow - startTimeCollection).TotalSeconds;

                // This is checked only after a batch finishes, so at least one batch always runs
                // and the limit can be overshot by one whole batch. Null means no limit. The
                // elapsed time is truncated to whole seconds, so 10.9 seconds counts as 10 and
                // does not exceed a limit of 10.
                if (maxRuntimeDatabaseSec != null && database2CollectionDurationSec > maxRuntimeDatabaseSec) {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Maximum runtime of {maxRuntimeDatabaseSec:N0} seconds for delete exceeded. Deleted {totalDeleted:N0} rows in {tablePartitionVersionsDeleted:N0} table partition versions. Skip deletion of {queueTablePartitionVersions.Count} remaining table partition versions. Context: {context}.", $"itgendci187", LoggingLevel.Warning);

                    maximumDurationReached = true;
                }
            }


            // An event log is written only when rows were actually deleted, once per call with the
            // total over all batches.
            if (totalDeleted != 0L) {
                DcEventLog eventLog;

                // The flag selects only the message code and wording. All other event log fields
                // are the same.
                if (logWarningWhenAnyFactsDeleted) {
                    eventLog = new(
                          owner
                        , executionOptions
                        , $"itgendch618"
                        , $"Warning, deleted {totalDeleted:N0} fact rows from facts table '{tableName}' in context '{context}'."
                        , dcTable.DataContainer.Id
                        , dcTable.Id
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , dcTable.Label
                        , null
                        , null
                        , null
                    );
                } else {
                    eventLog = new(
                          owner
                        , executionOptions
                        , $"itgendch619"
                        , $"Deleted {totalDeleted:N0} fact rows from facts table '{tableName}' in context '{context}'."
                        , dcTable.DataContainer.Id
                        , dcTable.Id
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , dcTable.Label
                        , null
                        , null
                        , null
                    );
                }

                RegisterEventLog(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , eventLog
                    , false
                );
            }

            return totalDeleted;
        }

        /// <summary>
        /// Find appropriate batch size such that it fits between the minimum and maximum and try to reach a duration between half a minute and two and a half minutes.
        /// </summary>
        internal static int AdjustBatchSize(
            int previousBatchSize,
            int maximumBatchSize,
            double durationSec) {

            if (durationSec < 30d) {
                // Doubling is done in long so a previous size near int.MaxValue cannot overflow
                // before the cap applies. For example, 40 with a maximum of 64 gives 64, not 80.
                return (int)Math.Min(previousBatchSize * 2L, (long)maximumBatchSize);
            }

            if (durationSec > 150d) {
                // Integer halving rounds down, and the floor of 1 keeps the loop progressing. For
                // example, 1 gives 0, which becomes 1, and 5 gives 2.
                return Math.Max(previousBatchSize / 2, 1);
            }

            // A duration from 30 to 150 seconds inclusive keeps the current size.
            return previousBatchSize;
        }
    }
}
