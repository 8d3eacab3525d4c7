// Members of the data cache provider that its console form (006 DataCacheTextForm) reads and no fragment declares,
// written from that caller: the backing provider's name, the counts of the repository in memory and in the backing
// database, and the most recent entries of the event log.
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
    internal string? BackingDatabaseDataProviderName => BackingProvider;

    internal long GetNumberOfDataContainersInMemory(GlobalState owner, ExecutionOptions executionOptions) => dataContainers.Count;
    internal long NumberOfPartitionsInMemory => dataContainers.Values.Sum(dataContainer => (long)dataContainer.Partitions.Count);
    internal long NumberOfTablesInMemory => dataContainers.Values.Sum(dataContainer => (long)dataContainer.Tables.Count);
    internal long NumberOfTablePartitionsInMemory => dataContainers.Values.Sum(dataContainer => dataContainer.GetTablePartitions().LongCount());
    internal long NumberOfTablePartitionVersionsInMemory => dataContainers.Values.Sum(dataContainer => dataContainer.Tables.Values.Sum(table => table.TablePartitionVersions.LongCount()));

    internal long GetNumberOfDataContainersInDatabase(GlobalState owner, ExecutionOptions executionOptions) => CountRowsInDatabase(owner, executionOptions, GetDataContainersTableName());
    internal long GetNumberOfPartitionsInDatabase(GlobalState owner, ExecutionOptions executionOptions) => CountRowsInDatabase(owner, executionOptions, GetPartitionsTableName());
    internal long GetNumberOfTablesInDatabase(GlobalState owner, ExecutionOptions executionOptions) => CountRowsInDatabase(owner, executionOptions, GetTablesTableName());
    internal long GetNumberOfTablePartitionsInDatabase(GlobalState owner, ExecutionOptions executionOptions) => CountRowsInDatabase(owner, executionOptions, GetTablePartitionsTableName());
    internal long GetNumberOfTablePartitionVersionsInDatabase(GlobalState owner, ExecutionOptions executionOptions) => CountRowsInDatabase(owner, executionOptions, GetTablePartitionVersionsTableName());
    internal long GetNumberOfEventLogsInDatabase(GlobalState owner, ExecutionOptions executionOptions) => CountRowsInDatabase(owner, executionOptions, GetEventLogTableName());

    /// <summary>
    /// The number of rows of a repository table in the backing database.
    /// </summary>
    private long CountRowsInDatabase(GlobalState owner, ExecutionOptions executionOptions, string tableName)
    {
        FetchRowsAndCount(owner, executionOptions, null, tableName, null, null, out ResultSet? resultSet, out long count, 0);

        return count >= 0 ? count : resultSet?.Data.Count ?? 0;
    }

    /// <summary>
    /// The most recent entries of the event log in the backing database, the last first.
    /// </summary>
    internal IEnumerable<DcEventLog> GetLastEventLogs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, int count)
    {
        FetchRowsAndCount(owner, executionOptions, sqlExecutionStep, GetEventLogTableName(), null, null, out ResultSet? resultSet, out _, 0);

        if (resultSet == null)
        {
            return [];
        }

        int categoryCode = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "category_code");
        int txt = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "txt");
        int dateStarted = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "date_started");

        return resultSet.Data
            .Select(row => new DcEventLog(owner, executionOptions, DataUtility.ConvertToString(owner, executionOptions, row[categoryCode]), DataUtility.ConvertToString(owner, executionOptions, row[txt]), dateStarted: DataUtility.ConvertToDateTime(owner, executionOptions, row[dateStarted])))
            .OrderByDescending(eventLog => eventLog.DateStartedUtc)
            .Take(count)
            .ToList();
    }
}
