/*
 * Deletes the fact rows that belong to a group of table partition versions, and separately purges
 * orphaned facts across every registered facts table. The batch delete first checks its inputs. It
 * then works out a per-batch row limit from configuration, the connector and the table's average
 * row size. Versions flagged as cached have their cache files removed, and versions flagged as
 * stored in the database have their rows deleted through DeleteDatabaseFacts with that limit. Each
 * outcome is written as an event log. The provider-wide FactRowsDelete counters are updated, and
 * any exception is tagged with the progress values before it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;


namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        #region DeleteBatchTablePartitionVersionFacts

        /// <summary>
        /// Returns the number of rows the group's versions claim to hold, summed from NumberOfRows.
        /// It does not return the number of rows actually deleted. An empty group passes
        /// validation, logs the "no cached facts" and "no database facts" events, and returns 0.
        /// </summary>
        private long DeleteBatchTablePartitionVersionFacts(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string tableName,
            EntityFieldCollection efc,
            HashSet<DcTablePartitionVersion> tablePartitionVersionGroup,
            DcTable dcTable,
            bool logWhenNoRowsDeleted,
            int? maxRuntimeDatabaseSec)
        {
            // These checks run before the try block. An exception thrown here therefore never
            // reaches the catch below, which is why the catch can read dcTable.Label without a
            // null check.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch538", "Missing target table.");
            }

            if (efc == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch539",
                    "Missing target table columns.");
            }

            if (dcTable == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch540", "Missing source table.");
            }

            // The table is validated before the group null check, so an invalid table is reported
            // even when the group is also missing.
            dcTable.Validate(owner, executionOptions);

            // Only null is rejected here. An empty set is accepted and takes the "not stored"
            // branches further down.
            if (tablePartitionVersionGroup == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch615",
                    "Missing table partition version group.");
            }

            // These accumulators stay at zero unless the database branch runs. The catch block
            // reports whatever they held when the failure occurred.
            var durationDeleteMs = 0.0;
            var durationLockMs = 0.0;

            var numberOfBatches = 0;
            long rowsAffectedTotal = 0;

            // One start time is shared by every event log and by the total duration, so the logs
            // and the duration measure from the same instant.
            var startedAtUtc = DateTime.UtcNow;

            // The value -1 marks "not yet computed". If the catch block reports -1 for one of
            // these values, the failure happened before that step was reached.
            var rowsSizeCharLastAvg = -1;
            long maxRowsBatchRow = -1;
            long maxRowsSize = -1;
            long maxRowsBatch = -1;
            long rowsExpected = -1;

            // Everything from here on is covered by the catch. The catch adds diagnostic values to
            // the exception and rethrows it unchanged.
            try
            {
                // The backing provider is required only for its MaxNumberOfRowsInBatchedDelete
                // value. The delete itself goes through DeleteDatabaseFacts.
                var adapter = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

                // The batch row limit is chosen in priority order. An explicit
                // FactsDeletePageSizeRows setting wins, then the connector's own maximum, then a
                // fixed 2,500.
                if (FactsDeletePageSizeRows != null)
                {
                    maxRowsBatchRow =
                        (long)
                        FactsDeletePageSizeRows;

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Use explicitly configured value of {maxRowsBatchRow:N0} as batch delete size.",
                        "itgendci188",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        maxRowsBatchRow);
                }
                else if (adapter
                    .MaxNumberOfRowsInBatchedDelete !=
                    null)
                {
                    // This branch runs only when no explicit page size is configured and the
                    // connector reports a maximum.
                    maxRowsBatchRow =
                        (long)
                        adapter
                            .MaxNumberOfRowsInBatchedDelete;

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Use connector-specific value of {maxRowsBatchRow:N0} as batch delete size.",
                        "itgendci189",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        maxRowsBatchRow);
                }
                else
                {
                    // This is the fallback when neither the configuration nor the connector
                    // supplies a batch size.
                    maxRowsBatchRow =
                        2500;

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Use default value of {maxRowsBatchRow:N0} as batch delete size.",
                        "itgendci190",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        maxRowsBatchRow);
                }

                // The average row size is read while holding partitionLock2 and then agjs, in that
                // nesting. Any other code that takes both locks needs the same order to avoid a
                // deadlock.
                lock (partitionLock2)
                {
                    lock (agjs)
                    {
                        rowsSizeCharLastAvg =
                            dcTable.AverageRowSizeCharsLast;
                    }
                }

                // Integer division truncates. With 1,000,000 characters allowed per delete and a
                // 300-character average, the cap is 3,333 rows. An average of zero (no size
                // measured yet) sets no cap, so the batch size above applies.
                maxRowsSize =
                    rowsSizeCharLastAvg > 0
                        ? FactsDeletePageSizeCharacters / rowsSizeCharLastAvg
                        : maxRowsBatchRow;

                // The smaller of the two limits is used. For example, a row limit of 2,500 and a
                // size cap of 3,333 keep 2,500. A size cap of 2,000 replaces the row limit and
                // writes the debug trace below.
                if (maxRowsBatchRow <= maxRowsSize)
                {
                    maxRowsBatch = maxRowsBatchRow;

                    /* Within bounds */
                }
                else
                {
                    // This trace explains why the effective batch size is lower than the
                    // configured or connector row limit.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Restrict number of fact rows deleted per iteration from {maxRowsBatchRow:N0} to {maxRowsSize:N0} since each row is on average {rowsSizeCharLastAvg:N0} characters and the total delete volume per page is configured not exceed {FactsDeletePageSizeCharacters:N0} characters.",
                        "itgendci191",
                        LoggingLevel.Debug);

                    maxRowsBatch = maxRowsSize;
                    /* Take the lowest value */
                }

                // A missing NumberOfRows counts as zero. Versions with 100, null and 40 rows give
                // an expected total of 140. The sum covers every version in the group, including
                // versions stored only in cache files.
                rowsExpected =
                    tablePartitionVersionGroup
                        .Sum(
                            bt =>
                                bt.NumberOfRows.GetValueOrDefault());

                DcTablePartitionVersion deleteTablePartitionVersion;

                // A single version is named in the event logs with its partition, table partition
                // and label details. A group of two or more, or an empty group, leaves every
                // per-version field in the logs null.
                if (tablePartitionVersionGroup.Count == 1)
                {
                    deleteTablePartitionVersion
                        = tablePartitionVersionGroup.First();
                }
                else
                {
                    deleteTablePartitionVersion
                        = null;
                }

                // The cache-file delete runs before the database delete. It only receives the
                // versions whose StoredInCacheFlag is 'Y'.
                if (tablePartitionVersionGroup
                    .Any(
                        bt =>
                            bt.StoredInCacheFlag == 'Y'))
                {
                    // The value returned by DeleteFactsCacheFiles is used only as the first
                    // argument of the translated message below.
                    var deleteCachedFacts
                        = DeleteFactsCacheFiles(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            tablePartitionVersionGroup
                                .Where(
                                    bt =>
                                        bt.StoredInCacheFlag == 'Y')
                        );

                    // The translated text takes four arguments in this order: the cached result,
                    // the expected rows, the target table name and the source table's qualified
                    // name. Changing the order changes the message.
                    var itgendch638UserMessage
                        = StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch638_user_message_par4"),
                            deleteCachedFacts,
                            rowsExpected,
                            tableName,
                            dcTable.FullQualifiedName
                        );

                    // The null-conditional chains let this log be built when no single version was
                    // chosen. In that case only the container, the table and the table label are
                    // filled in.
                    var logItem638
                        = new DcEventLog(
                            owner,
                            executionOptions,
                            "itgendch638",
                            itgendch638UserMessage,
                            dcTable.DataContainer.Id,
                            dcTable.Id,
                            deleteTablePartitionVersion
                                ?.
                                Id,
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Id,
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Partition
                                ?.
                                Id,
                            startedAtUtc,
                            dcrLabel:
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Table
                                ?.
                                DataContainer
                                ?.
                                Label,
                            tbeLabel:
                            dcTable
                                .Label,
                            tpnLabel:
                            deleteTablePartitionVersion
                                ?.
                                Label,
                            tptLabel:
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Label,
                            ptnLabel:
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Partition
                                ?.
                                Label
                        );

                    // The event is registered with false as its last argument, as every
                    // RegisterEventLog call in this file does.
                    RegisterEventLog(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        logItem638,
                        false);
                }
                else
                {
                    // This branch records that none of the group's versions were flagged as
                    // cached.
                    var itgendch670UserMessage
                        = StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch670_user_message_par1"),
                            dcTable.FullQualifiedName
                        );

                    var logItem670
                        = new DcEventLog(
                            owner,
                            executionOptions,
                            "itgendch670",
                            itgendch670UserMessage,
                            dcTable.DataContainer.Id,
                            dcTable.Id,
                            deleteTablePartitionVersion
                                ?.
                                Id,
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Id,
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Partition
                                ?.
                                Id,
                            startedAtUtc,
                            dcrLabel:
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Table
                                ?.
                                DataContainer
                                ?.
                                Label,
                            tbeLabel:
                            dcTable
                                .Label,
                            tpnLabel:
                            deleteTablePartitionVersion
                                ?.
                                Label,
                            tptLabel:
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Label,
                            ptnLabel:
                            deleteTablePartitionVersion
                                ?.
                                TablePartition
                                ?.
                                Partition
                                ?.
                                Label
                        );

                    RegisterEventLog(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        logItem670,
                        false);
                }

                // The database delete runs only when at least one version has StoredInDatabaseFlag
                // 'Y'. Otherwise only the "not in database" event is logged and the counters are
                // left unchanged.
                if (tablePartitionVersionGroup
                    .Any(
                        bt =>
                            bt.StoredInDatabaseFlag == 'Y'))
                {
                    // The query object carries both the filter and the page size that
                    // DeleteDatabaseFacts works with.
                    var queryObject = new QueryObject();

                    // The filter selects fact rows whose version column value is in the IDs of the
                    // database-stored versions. The IDs are cast to decimal to match the declared
                    // column type.
                    queryObject
                        .AddFilter(
                            owner,
                            executionOptions,
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                // The facts rows' table partition version column (TablePartitionVersionColumnId).
                                WantedFactDcTpnColumnName(),
                                "decimal",
                                null),
                            CompareOperator.In,
                            tablePartitionVersionGroup
                                .Where(
                                    bt =>
                                        bt.StoredInDatabaseFlag == 'Y')
                                .Select(
                                    bt =>
                                        (decimal)
                                        bt.Id)
                        );

                    // The page size computed above is passed as NumberOfRows. For example, a
                    // 1,000,000-character page and a 500-character average give 2,000 rows per
                    // batch.
                    queryObject.NumberOfRows =
                        maxRowsBatch;

                    // The returned tuple is read as follows: Item2 is the rows deleted, Item3 is
                    // the delete milliseconds, Item4 is the lock milliseconds and Item5 is the
                    // batch count. Item1 is not used here.
                    var deleteReturn =
                        DeleteDatabaseFacts(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            tableName,
                            efc,
                            queryObject,
                            dcTable,
                            maxRuntimeDatabaseSec
                        );

                    // The totals are added with += onto their starting zeros, so after one call
                    // they equal the tuple values.
                    rowsAffectedTotal +=
                        deleteReturn
                            .Item2;
                    durationDeleteMs +=
                        deleteReturn
                            .Item3;
                    durationLockMs +=
                        deleteReturn
                            .Item4;
                    numberOfBatches +=
                        deleteReturn
                            .Item5;

                    // The total time runs from startedAtUtc. It therefore includes the cache-file
                    // delete and the event logging, not just the database delete.
                    var durationTotalMs =
                        (DateTime.UtcNow -
                        startedAtUtc)
                        .TotalMilliseconds;

                    // The IDs of every version in the group are listed, not only the
                    // database-stored ones.
                    var tablePartitionVersionIds =
                        tablePartitionVersionGroup
                            .Select(
                                bt =>
                                    bt.Id)
                            .ToArray();

                    // The IDs are sorted so the logged list is in ascending order no matter how
                    // the HashSet enumerates them.
                    Array.Sort(tablePartitionVersionIds);

                    // Each ID is formatted with N0, which adds group separators, for example 12345
                    // becomes "12,345". The IDs are then joined with ", ".
                    var tablePartitionVersionIdsWithDashes
                        = StringifyFormat
                            .JoinNull(
                                ", ",
                                tablePartitionVersionIds
                                    .Select(
                                        bt =>
                                            bt
                                                .ToString("N0")
                                    )
                            );

                    // This choice only picks between two debug traces. Both report the same
                    // durations.
                    if (rowsAffectedTotal > 0)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Delete of {rowsAffectedTotal:N0} rows in facts table for {tablePartitionVersionGroup.Count:N0} table partition versions with IDs {tablePartitionVersionIdsWithDashes} in {numberOfBatches:N0} batches. Took {durationTotalMs:N0} ms ({durationDeleteMs:N0} ms delete, {durationLockMs:N0} ms name lock).",
                            "itgendci192",
                            LoggingLevel.Debug,
                            null,
                            null,
                            durationTotalMs);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"No rows in facts table needed to be deleted for {tablePartitionVersionGroup.Count:N0} table partition versions with IDs {tablePartitionVersionIdsWithDashes:N0}. Took {durationTotalMs:N0} ms ({durationDeleteMs:N0} ms delete, {durationLockMs:N0} ms name lock).",
                            "itgendci193",
                            LoggingLevel.Debug,
                            null,
                            null,
                            durationTotalMs);
                    }

                    // A mismatch is logged as its own event. For example, one database version
                    // with 100 rows and one cache-only version with 50 rows give 150 expected
                    // against 100 deleted, so this branch is taken.
                    if (rowsAffectedTotal != rowsExpected)
                    {
                        var logItem631
                            = new DcEventLog(
                                owner,
                                executionOptions,
                                "itgendch631",
                                StringifyFormat.FormatSafe(
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_dch631_user_message_par4"),
                                    rowsExpected,
                                    rowsAffectedTotal,
                                    tableName,
                                    tablePartitionVersionIdsWithDashes),
                                dcTable.DataContainer.Id,
                                dcTable.Id,
                                null,
                                null,
                                null,
                                startedAtUtc,
                                tbeLabel: dcTable.Label
                            );

                        RegisterEventLog(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            logItem631,
                            false);
                    }
                    else
                    {
                        // When the counts match and are nonzero, a success event is logged. When
                        // both are zero, an event is logged only if the caller asked for it.
                        if (rowsAffectedTotal !=
                            0)
                        {
                            var logItem632
                                = new DcEventLog(
                                    owner,
                                    executionOptions,
                                    "itgendch632",
                                    StringifyFormat.FormatSafe(
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sql_dch632_user_message_par4"),
                                        rowsAffectedTotal,
                                        tableName,
                                        dcTable
                                            .FullQualifiedName,
                                        tablePartitionVersionIdsWithDashes
                                    ),
                                    dcTable
                                        .DataContainer.Id,
                                    dcTable.Id,
                                    null,
                                    null,
                                    null,
                                    startedAtUtc,
                                    tbeLabel: dcTable.Label
                                );

                            RegisterEventLog(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                logItem632,
                                false);
                        }
                        else if (logWhenNoRowsDeleted)
                        {
                            // This event is logged only when both the expected and deleted counts
                            // are zero and logWhenNoRowsDeleted is true.
                            var logItem633
                                = new DcEventLog(
                                    owner,
                                    executionOptions,
                                    "itgendch633",
                                    StringifyFormat.FormatSafe(
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sql_dch633_user_message_par3"),
                                        tableName,
                                        dcTable.FullQualifiedName,
                                        tablePartitionVersionIdsWithDashes
                                    ),
                                    dcTable.DataContainer.Id,
                                    dcTable.Id,
                                    null,
                                    null,
                                    null,
                                    startedAtUtc,
                                    tbeLabel: dcTable.Label
                                );

                            RegisterEventLog(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                logItem633,
                                false);
                        }
                    }

                    // These instance counters accumulate across calls. deleteReturn.Item2 equals
                    // rowsAffectedTotal here because the total started at zero.
                    FactRowsDeleteRowsCount +=
                        deleteReturn.Item2;
                    FactRowsDeleteBatchesCount +=
                        numberOfBatches;
                    FactRowsDeleteDatabaseDurationMs +=
                        durationDeleteMs;
                    FactRowsDeleteLockDurationMs +=
                        durationLockMs;
                    FactRowsDeleteTotalDurationMs +=
                        durationTotalMs;
                }
                else
                {
                    // This is reached when no version in the group is flagged as stored in the
                    // database, including when the group is empty.
                    var itgendch671UserMessage
                        = StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch671_user_message_par1"),
                            dcTable.FullQualifiedName
                        );

                    var logItem671
                        = new DcEventLog(
                            owner,
                            executionOptions,
                            "itgendch671",
                            itgendch671UserMessage,
                            dcTable.DataContainer.Id,
                            dcTable.Id,
                            null,
                            null,
                            null,
                            startedAtUtc,
                            tbeLabel: dcTable.Label
                        );

                    RegisterEventLog(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        logItem671,
                        false);
                }

                // The claimed row count is returned whether or not the database delete removed
                // that many rows.
                return
                    rowsExpected;
            }
            catch (Exception ex)
            {
                // Each value is added to the exception's Data under a fixed key. Values still at
                // -1 or 0 show how far the method got before it failed.
                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-table-name",
                        tableName
                    );

                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-table-spec",
                        dcTable.Label
                    );

                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-log-when-no",
                        logWhenNoRowsDeleted
                    );

                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-duration-delete-ms",
                        durationDeleteMs
                    );
                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-duration-lock-ms",
                        durationLockMs
                    );
                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-batches",
                        numberOfBatches
                    );
                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-affected-total",
                        rowsAffectedTotal
                    );

                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-rows-size-char-last-avg",
                        rowsSizeCharLastAvg
                    );
                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-max-rows-batch-row",
                        maxRowsBatchRow
                    );
                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-max-rows-size",
                        maxRowsSize
                    );
                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-max-rows-batch",
                        maxRowsBatch
                    );
                ex
                    .Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-delete-batch-facts-rows-expected",
                        rowsExpected
                    );

                // A bare throw rethrows the same exception with its original stack trace, now
                // carrying the added Data entries.
                throw;
            }
        }

        #endregion DeleteBatchTablePartitionVersionFacts

        /// <summary>
        /// Lists every non-null facts table name from the tables table and purges orphaned facts in
        /// each one. The status returned comes from the listing query only.
        /// </summary>
        internal ActionResultStatus
            PurgeOrphanedFactsTables(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                AnsiSqlProviderBase adapter)
        {
            // Item1 of the result is the status and Item2 is the data table. The query passes null
            // as its last argument.
            var resultTable
                = adapter
                    .PassthroughSqlActionTable(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                         $"select facts_table_name from {GetTablesTableName()} where facts_table_name is not null",
                        null
                    );

            var result
                = resultTable.Item1;

            var dataTable
                = resultTable.Item2;

            // If the query returns no data table or no rows, nothing is purged and the query
            // status is returned as is.
            if (dataTable != null &&
                dataTable.Data != null)
            {
                // Each row is handed to the callback, with 8 and the trailing arguments passed
                // unchanged to ForEachBlocking. The callback receives the row and a count, and the
                // count is not used.
                ParallelUtility
                    .ForEachBlocking(
                        owner,
                        executionOptions,
                        dataTable
                            .Data,
                        8,
                        (row, cnt) =>
                        {
                            // Column 0 is the facts_table_name column, which is the only column
                            // the query selects.
                            var factsTableName =
                                DataBasicUtility.ConvertToString(
                                    owner,
                                    executionOptions,
                                    row[0]);

                            // Empty names are skipped, as well as nulls, so
                            // PurgeOrphanedFactsOfTable is only called with a real table name. Its
                            // last argument is always null here.
                            if (!string.IsNullOrEmpty(
                                 factsTableName))
                            {
                                PurgeOrphanedFactsOfTable(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    factsTableName, null);
                            }
                        },
                        null,
                        true,
                        true,
                        true
                    );
            }

            // The outcomes of the individual purges do not change this status. It is the result of
            // the listing query.
            return result;
        }
    }
}
