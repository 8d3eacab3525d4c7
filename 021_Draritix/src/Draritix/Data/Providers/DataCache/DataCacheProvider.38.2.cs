/*
 * Removes cached fact rows from facts tables of the data cache, either for a given group of table
 * partition versions or for rows whose id no longer matches any live table partition in the
 * metadata. The group delete sizes its batches from configuration and from the table's average row
 * width. When any version lacks a row count, it also removes cache files. It runs the delete
 * through DeleteDatabaseFacts, writes events comparing expected and deleted row counts, and adds
 * to provider-wide counters. The purge path lists every facts table named in the metadata and
 * handles up to eight at once, deleting in groups of 1000 each table's ids that the metadata does
 * not list. Both paths attach context to any exception's Data before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Deletes the fact rows of the given partition versions from tableName and returns the sum of
    /// their recorded row counts, not the number actually deleted. The arguments are checked before
    /// the try block, so these guard exceptions carry none of the diagnostic Data that the catch
    /// adds.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private long DeleteBatchTablePartitionVersionFacts(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, EntityFieldCollection efc, HashSet<DcTablePartitionVersion> tablePartitionVersionGroup, DcTable dcTable, bool logWhenNoRowsDeleted, int? maxRuntimeDatabaseSec)
    {
        if (string.IsNullOrEmpty(tableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch538", "Missing target table.");
        }

        if (null == efc)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch539", "Missing target table columns.");
        }

        if (dcTable == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch540", "Missing source table.");
        }

        if (tablePartitionVersionGroup == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch615", "Missing table partition version group.");
        }

        // Counters start at zero and sizing values at -1, so the Data attached in the catch shows
        // how far sizing got: a -1 there means that step never ran.
        long databaseDurationMs = 0;
        long lockDurationMs = 0;
        int batchesCount = 0;
        long rowsCountTotal = 0;

        var iterationStart = DateTime.UtcNow;

        int? averageRowSizeCharsLastCopyIndicative = -1;

        long? maxRowsBatch            = -1;
        long  maxNumberOfRowsSize     = -1;
        long? maxNumberOfRowsPerBatch = -1;
        long expectedNumberOfRows     = -1;

        try
        {
            // The batch size is picked in priority order: first the nullable application setting,
            // then nfg.MaxNumberOfRowsInBatchedDelete, then a fixed 2500.
            var maxNumberOfRowsInBatchedDeleteConfigured = AppSettingAsInt32Nullable;

            if (maxNumberOfRowsInBatchedDeleteConfigured != null)
            {
                maxNumberOfRowsInBatchedDeleteConfigured = AppSettingAsInt32Nullable;

                maxRowsBatch = maxNumberOfRowsInBatchedDeleteConfigured.Value;

                DraritixTrace.WriteLine(owner, executionOptions, $"Use explicitly configured value of {maxRowsBatch:N0} as batch delete size.", "itgendci188");
            }
            else if (nfg.MaxNumberOfRowsInBatchedDelete != null)
            {
                maxRowsBatch = nfg.MaxNumberOfRowsInBatchedDelete;

                DraritixTrace.WriteLine(owner, executionOptions, $"Use connector-specific value of {maxRowsBatch:N0} as batch delete size.", "itgendci189");
            }
            else
            {
                maxRowsBatch = 2500;
                DraritixTrace.WriteLine(owner, executionOptions, $"Use default value of {maxRowsBatch:N0} as batch delete size.", "itgendci190");
            }

            // The average row width is read while holding nhf and then nhe, nhf always outside nhe
            // here. Taking both locks in one fixed order is what keeps two such readers from
            // deadlocking each other.
            lock (nhf)
            {
                lock (nhe)
                {
                    averageRowSizeCharsLastCopyIndicative = dcTable.AverageRowSizeCharsLast;
                }
            }

            // This gives the number of rows that fit the character budget. For example, a budget
            // of 1,000,000 characters and an average of 400 characters per row gives 2,500 rows. A
            // null average makes .Value throw, and the catch below then records -1 for this limit.
            maxNumberOfRowsSize = AppSettingAsInt32MaxPageDataCachingRowsCharCount / averageRowSizeCharsLastCopyIndicative.Value;

            // The smaller of the configured size and the width-based limit wins. With 2,500
            // configured and a limit of 1,000, each delete takes at most 1,000 rows, and a trace
            // explains the cut.
            if (maxRowsBatch <= maxNumberOfRowsSize)
            {
                maxNumberOfRowsPerBatch = maxRowsBatch;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Restrict number of fact rows deleted per iteration from {maxRowsBatch:N0} to {maxNumberOfRowsSize:N0} since each row is on average {averageRowSizeCharsLastCopyIndicative:N0} characters and the total delete volume per page is configured not exceed {AppSettingAsInt32MaxPageDataCachingRowsCharCount:N0} characters.", "itgendci191");

                maxNumberOfRowsPerBatch = maxNumberOfRowsSize;
            }

            // Enumerable.Sum over long? skips null counts, so versions with counts 100, null and
            // 50 give 150 expected rows.
            expectedNumberOfRows = tablePartitionVersionGroup
                .Select(l => (long?)l.TablePartitionVersionRowCount)
                .Sum() ?? 0;

            DcTablePartitionVersion dcTablePartitionVersion = null;

            // Only a single-version group fills the version, partition and statistics ids in the
            // events below. For larger groups those fields stay null.
            if (tablePartitionVersionGroup.Count == 1)
            {
                dcTablePartitionVersion = tablePartitionVersionGroup.First();
            }

            // If any version lacks a row count, the cache files of versions in state "R" are
            // removed and event itgendch638 is logged. Otherwise event itgendch670 is logged.
            if (tablePartitionVersionGroup.Where(l => !l.TablePartitionVersionRowCount.HasValue).Any())
            {
                int rowsWithMissingCountFound = 0;

                // The count passed to the event is the number of state "R" versions whose files
                // are removed here. Each of them also adds one to the provider-wide
                // FactsDeleteCacheFilesCount.
                foreach (DcTablePartitionVersion tablePartitionVersion in tablePartitionVersionGroup.Where(l => l.FileStateCurrent == "R"))
                {
                    FileBasicUtility.EnsureFileDeleted(owner, executionOptions, tablePartitionVersion.DataFileNamePath, false, 3, 250, 100);

                    rowsWithMissingCountFound++;

                    FactsDeleteCacheFilesCount++;
                }

                DcEventLog eventLog = new DcEventLog(
                           owner
                           , executionOptions
                           , "itgendch638"
                           , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch638_user_message_par4"), rowsWithMissingCountFound, expectedNumberOfRows, tableName, dcTable.FullQualifiedName)
                           , dcTable.DataContainer.Id
                           , dcTable.Id
                           , dcTablePartitionVersion?.Id
                           , dcTablePartitionVersion?.TablePartition.Id
                           , dcTablePartitionVersion?.TablePartition.Partition.Id
                           , iterationStart
                           , targetDataContainer: dcTablePartitionVersion?.TablePartition.Table.DataContainer.Label
                           , targetTable: dcTable.Label
                           , targetTablePartitionVersion: dcTablePartitionVersion?.Label
                           , targetTablePartition: dcTablePartitionVersion?.TablePartition.Label
                           , targetTableStatistics: dcTablePartitionVersion?.TablePartition.Partition.Label);

                PersistEventUnmanaged(owner, executionOptions, sqlExecutionStep, eventLog);
            }
            else
            {
                DcEventLog eventLog = new DcEventLog(
                           owner
                           , executionOptions
                           , "itgendch670"
                           , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch670_user_message_par1"), dcTable.FullQualifiedName)
                           , dcTable.DataContainer.Id
                           , dcTable.Id
                           , dcTablePartitionVersion?.Id
                           , dcTablePartitionVersion?.TablePartition.Id
                           , dcTablePartitionVersion?.TablePartition.Partition.Id
                           , iterationStart
                           , targetDataContainer: dcTablePartitionVersion?.TablePartition.Table.DataContainer.Label
                           , targetTable: dcTable.Label
                           , targetTablePartitionVersion: dcTablePartitionVersion?.Label
                           , targetTablePartition: dcTablePartitionVersion?.TablePartition.Label
                           , targetTableStatistics: dcTablePartitionVersion?.TablePartition.Partition.Label);

                PersistEventUnmanaged(owner, executionOptions, sqlExecutionStep, eventLog);
            }

            // Database rows are deleted only when some version lacks a count or is in state "P";
            // otherwise event itgendch671 is logged and nothing is deleted. The id filter holds
            // just those versions, while expectedNumberOfRows still sums every version in the
            // group.
            if (tablePartitionVersionGroup.Where(l => !l.TablePartitionVersionRowCount.HasValue || l.FileStateCurrent == "P").Any())
            {
                // Delete a batch of rows.
                QueryObject qoOuter = new QueryObject();

                // Versions that lack a row count or are in state "P" go into the id filter.
                qoOuter.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, CacheFactsIdColumnName, "decimal"), CompareOperator.Contains, tablePartitionVersionGroup.Where(l => !l.TablePartitionVersionRowCount.HasValue || "P" == l.FileStateCurrent).Select(l => l.Id));

                // Caps each delete batch at the size worked out above.
                qoOuter.NumberOfRows = maxNumberOfRowsPerBatch;

                // DeleteDatabaseFacts returns, in Item2 to Item5, the rows deleted, database ms,
                // lock ms and batch count, as the totals below read them.
                var facts = DeleteDatabaseFacts(
                       owner
                       , executionOptions
                       , sqlExecutionStep
                       , tableName
                       , efc
                       , qoOuter
                       , dcTable
                       , maxRuntimeDatabaseSec);

                rowsCountTotal += facts.Item2;
                databaseDurationMs += facts.Item3;
                lockDurationMs += facts.Item4;
                batchesCount += facts.Item5;

                // This is wall-clock time since iterationStart, so it also covers sizing, file
                // removal and event writes, not only the delete itself.
                var executionMsTotal = (long)(DateTime.UtcNow - iterationStart).TotalMilliseconds;

                // The traces and events list the labels of every version in the group, ordered by
                // Id, even when only some of them were in the filter.
                string partitionVersionIds = String.Join(", ", tablePartitionVersionGroup.OrderBy(l => l.Id).Select(l => l.Label));

                if (rowsCountTotal > 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Delete of {rowsCountTotal:N0} rows in facts table for {tablePartitionVersionGroup.Count:N0} table partition versions with IDs {partitionVersionIds} in {batchesCount:N0} batches. Took {executionMsTotal:N0} ms ({databaseDurationMs:N0} ms delete, {lockDurationMs:N0} ms name lock).", "itgendci192");
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No rows in facts table needed to be deleted for {tablePartitionVersionGroup.Count:N0} table partition versions with IDs {partitionVersionIds:N0}. Took {executionMsTotal:N0} ms ({databaseDurationMs:N0} ms delete, {lockDurationMs:N0} ms name lock).", "itgendci193");
                }

                // Actual is compared with expected. With 150 expected and 120 deleted, event
                // itgendch631 carries both numbers. On a match, itgendch632 is written for a
                // non-zero delete, and itgendch633 only when zero rows matched and
                // logWhenNoRowsDeleted is set.
                if (rowsCountTotal != expectedNumberOfRows)
                {
                    DcEventLog eventLog = new DcEventLog(
                               owner
                               , executionOptions
                               , "itgendch631"
                               , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch631_user_message_par4"), expectedNumberOfRows, rowsCountTotal, tableName, partitionVersionIds)
                               , dcTable.DataContainer.Id
                               , dcTable.Id
                               , null
                               , null
                               , null
                               , iterationStart
                               , targetTable: dcTable.Label);

                    PersistEventUnmanaged(owner, executionOptions, sqlExecutionStep, eventLog);
                }
                else
                {
                    if (rowsCountTotal != 0)
                    {
                        DcEventLog eventLog = new DcEventLog(
                            owner
                            , executionOptions
                            , "itgendch632"
                            , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch632_user_message_par4"), rowsCountTotal, tableName, dcTable.FullQualifiedName, partitionVersionIds)
                            , dcTable.DataContainer.Id
                            , dcTable.Id
                            , null
                            , null
                            , null
                            , iterationStart
                            , targetTable: dcTable.Label);

                        PersistEventUnmanaged(owner, executionOptions, sqlExecutionStep, eventLog);

                    }
                    else if (logWhenNoRowsDeleted)
                    {
                        DcEventLog eventLog = new DcEventLog(
                            owner
                            , executionOptions
                            , "itgendch633"
                            , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch633_user_message_par3"), tableName, dcTable.FullQualifiedName, partitionVersionIds)
                            , dcTable.DataContainer.Id
                            , dcTable.Id
                            , null
                            , null
                            , null
                            , iterationStart
                            , targetTable: dcTable.Label);

                        PersistEventUnmanaged(owner, executionOptions, sqlExecutionStep, eventLog);
                    }
                }

                // Adds this call's results to provider-level totals that last across calls. They
                // are updated only when the delete branch ran and finished without an exception.
                FactRowsDeleteRowsCount+=facts.Item2;
                FactRowsDeleteBatchesCount+=batchesCount;
                FactRowsDeleteDatabaseDurationMs+=databaseDurationMs;
                FactRowsDeleteLockDurationMs+=lockDurationMs;
                FactRowsDeleteTotalDurationMs+=executionMsTotal;
            }
            else
            {
                DcEventLog eventLog = new DcEventLog(
                       owner
                       , executionOptions
                       , "itgendch671"
                       , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch671_user_message_par1"), dcTable.FullQualifiedName)
                       , dcTable.DataContainer.Id
                       , dcTable.Id
                       , null
                       , null
                       , null
                       , iterationStart
                       , targetTable: dcTable.Label);

                PersistEventUnmanaged(owner, executionOptions, sqlExecutionStep, eventLog);
            }

            // Returns the expected count from metadata, even when the delete branch was skipped or
            // deleted a different number of rows.
            return expectedNumberOfRows;
        }
        catch (Exception exception)
        {
            // Attaches the inputs and the batch sizing values to the exception, then rethrows with
            // a bare throw, which keeps the original stack trace.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-table-name", tableName);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-table-spec", dcTable.Label);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-log-when-no", logWhenNoRowsDeleted);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-duration-delete-ms", databaseDurationMs);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-duration-lock-ms", lockDurationMs);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-batches", batchesCount);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-affected-total", rowsCountTotal);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-rows-size-char-last-avg", averageRowSizeCharsLastCopyIndicative);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-max-rows-batch-row", maxRowsBatch);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-max-rows-size", maxNumberOfRowsSize);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-max-rows-batch", maxNumberOfRowsPerBatch);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-batch-facts-rows-expected", expectedNumberOfRows);
            throw;
        }
    }

    /// <summary>
    /// Purges orphaned facts from every table named in the metadata's facts_table_name column. It
    /// returns the status of that listing query, not the outcome of the purges.
    /// </summary>
    internal ActionResultStatus PurgeOrphanedFacts(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase ansiSqlProvider)
    {
        var (actionResult, resultSet) = ansiSqlProvider.PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, $"select facts_table_name from {TableFullQualifiedName} where facts_table_name is not null", null);

        // A null result set or null data leaves every table untouched.
        if (resultSet != null && resultSet.Data != null)
        {
            // At most 8 tables are purged at once. Each call gets
            // executionOptions.DataCachePurgeOrphanedMaxRuntimeSec as its runtime limit, and
            // failures from the calls are collected by ForEachWithAggregatedExceptions.
            var parallelOptions = new ParallelOptions()
            {
                MaxDegreeOfParallelism = 8
            };

           ParallelUtility.ForEachWithAggregatedExceptions(
               owner
               , executionOptions
               , resultSet.Data
               , parallelOptions
               , (record, state, itemIndex) =>
                 {
                     PurgeOrphanedFactsOfTable(owner, executionOptions, sqlExecutionStep, record.Get("facts_table_name").String, executionOptions.DataCachePurgeOrphanedMaxRuntimeSec);
                 }
               , true
               , true
               , true);
        }

        return actionResult;
    }

    /// <summary>
    /// Deletes the rows of one facts table whose id matches no table partition that is not in state
    /// 'D' and belongs to a table naming this facts table. If the metadata lists no such partition,
    /// every row of the table is deleted.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    internal void PurgeOrphanedFactsOfTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string factsTableName, int? maxRuntimeSec)
    {
        try
        {
            var factsTableNameName = "f";

            // The facts table name is bound as parameter "f" and referenced with
            // nfg.SqlPrefixParameter, instead of being written into the SQL text.
            ParameterList parameterList = new ParameterList();

            parameterList.Add(owner, executionOptions, factsTableNameName, "string", factsTableName);

            var queryFactsTableCurrentWithSmallerSql = $"select tpn.id{Environment.NewLine}" +
                                        $"from   {TablePartitionFullQualifiedName} tpn{Environment.NewLine}" +
                                        $"join   {TableFullQualifiedName} tbe{Environment.NewLine}" +
                                        $"on     tbe.id = tpn.tbe_id{Environment.NewLine}" +
                                        $"and    tbe.facts_table_name = {nfg.SqlPrefixParameter}{factsTableNameName}{Environment.NewLine}" +
                                        $"and    tpn.state != 'D'";

            var (currentTablePartitionVersionsStatus, currentTablePartitionVersions) = nfg.PassthroughSqlActionTable(
                       owner
                       , executionOptions
                       , sqlExecutionStep
                       , queryFactsTableCurrentWithSmallerSql
                       , parameterList);

            // A failed metadata query stops here, before any delete. Without this check, a null
            // result would fall through to the branch that deletes the whole table.
            if (!currentTablePartitionVersionsStatus.IsSuccessState())
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci386", $"Invalid result status '{currentTablePartitionVersionsStatus}'.");
            }

            // The column list is fetched once up front because both branches pass it to
            // DeleteDatabaseFacts.
            var entityFieldCollection = GetDatabaseTableColumns(owner, executionOptions, sqlExecutionStep, factsTableName);

            if (currentTablePartitionVersions != null && currentTablePartitionVersions.Data != null && currentTablePartitionVersions.Data.Any())
            {
                // These are the ids the metadata still knows. GetDecimal(0).Value throws if an id
                // is null.
                var cachedTablePartitionVersions = new HashSet<decimal>(currentTablePartitionVersions.Data.Select(l => l.GetDecimal(0).Value));

                // The name is escaped here because this statement puts it straight into the FROM
                // clause, unlike the parameterised metadata query.
                var terFormatted = nfg.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, factsTableName);

                var queryFactsTableCurrentWithBiggerSql = $"select distinct t.{CacheFactsIdColumnName} from {terFormatted} t";

                var databaseTablePartitionVersions = new HashSet<decimal>(nfg.PassthroughSqlActionTable(
                          owner
                          , executionOptions
                          , sqlExecutionStep
                          , queryFactsTableCurrentWithBiggerSql).Item2.Data.Select(l => l.GetDecimal(0).Value));

                // This is a set difference. Table ids {1, 2, 5} against metadata ids {1, 2} leave
                // only 5 to delete.
                var tableNameFactsTableVersionIdsToDelete = databaseTablePartitionVersions.Where(l => !cachedTablePartitionVersions.Contains(l)).ToArray();

                if (!tableNameFactsTableVersionIdsToDelete.Any())
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No orphaned facts to delete from '{factsTableName}' ({databaseTablePartitionVersions.Count:N0} total versions found, metadata knows about {cachedTablePartitionVersions.Count:N0} versions).", "itgendci194");
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Delete orphaned facts of {tableNameFactsTableVersionIdsToDelete.Length:N0} table partition versions from '{factsTableName}' ({databaseTablePartitionVersions.Count:N0} total versions found, metadata knows about {cachedTablePartitionVersions.Count:N0} versions).", "itgendci195");

                    // Ids are grouped by index / 1000, which keeps each filter list at no more
                    // than 1000 ids; 2,500 ids become groups of 1000, 1000 and 500. Each group's
                    // delete is still capped per batch by
                    // AppSettingAsInt32MaxNumberOfRowsInBatchedDelete.
                    foreach (var group in tableNameFactsTableVersionIdsToDelete.Select((v, i) => new Tuple<decimal, int>(v, i / 1000)).GroupBy(l => l.Item2))
                    {
                        var ids = group.Select(l => l.Item1).ToArray();

                        QueryObject qoStable = new QueryObject();

                        qoStable.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, CacheFactsIdColumnName, "decimal"), CompareOperator.Contains, ids);
                        qoStable.NumberOfRows = AppSettingAsInt32MaxNumberOfRowsInBatchedDelete;

                        // targetDefinition is null here, whereas the group delete passes its
                        // DcTable.
                        DeleteDatabaseFacts(
                               owner
                               , executionOptions
                               , sqlExecutionStep
                               , factsTableName
                               , entityFieldCollection
                               , qoStable
                               , targetDefinition: null
                               , maxRuntimeSec);
                    }
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Delete orphaned facts from '" + factsTableName + "', which is everything.", "itgendci196");

                // No filter is added, so the delete covers the whole table, still capped per batch
                // by the same setting.
                QueryObject qo = new QueryObject();

                qo.NumberOfRows = AppSettingAsInt32MaxNumberOfRowsInBatchedDelete;

                DeleteDatabaseFacts(
                       owner
                       , executionOptions
                       , sqlExecutionStep
                       , factsTableName
                       , entityFieldCollection
                       , qo
                       , targetDefinition: null
                       , maxRuntimeSec);
            }
        }
        catch (Exception exception)
        {
            // Only the table name is attached, which is enough to tell apart failures from tables
            // purged in parallel.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-purge-orphaned-facts-table-name", factsTableName);

            throw;
        }
    }
}
