using System;
using System.Linq;
using System.Net.Http;
using System.Xml.XPath;
using Draritix.Basics;
using Draritix.Data;


using static Draritix.Basics.DraretroBasicUtility;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Draritix Producer Data Provider for Data Cache.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Purges stale and failed cached versions of the table, then refreshes every partition in
  /// parallel. It returns the same array it was given, with each partition's Data replaced in place
  /// where a refresh produced data. If caching is skipped, the array comes back unchanged.
  /// </summary>
  private PartitionData[] MaintainTablePartitionVersionFacts(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IDataProvider dataSourceProvider, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList? parameters, YieldedResultSet? result, long? maxAgeDataMs, bool forceUse, int maxParallelRequests, string refreshOrigin)
  {
    try
    {
      if (result is null) // is a static cursor like info_schema.tables.
      {
        return [];
      }

      DatabaseColumnDefinitionCollection resultFields = result.Fields;

      PartitionData[] partitions = result.Data;

      if (partitions is null) // no rows.
      {
        // No rows gives a null result, not an empty array, so callers must handle null here.
        return partitions;
      }

      // This check runs only after the no-row exits, so a zero or negative value fails only when
      // there are partitions to process.
      if (maxParallelRequests <= 0)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch269", "Maximum number of parallel requests must be positive.", $"Choose a positive value instead of {maxParallelRequests:N0}.");
      }

      string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // When forceUse is set, this check is skipped even for tables that are not client-side
      // cacheable.
      if (!forceUse && !objectDefinition.ClientSideCacheable && SkipNonClientSideCacheable)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Can not use {ProviderName} for '{fullQualifiedName}'; not client-side cacheable.", "itgendci093", LoggingLevel.Info);
        return partitions;
      }

      // The backing database is opened only when use is enforced or a cache connection string
      // exists. Otherwise the fetched data passes through uncached.
      if (!IsBackingDatabaseOpened)
      {
        if (forceUse)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Open backing database since use of cache is enforced.", "itgendci094", LoggingLevel.Info);
          EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
        }
        else if (HasCacheConnectionString)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Open backing database since cache connection string is set.", "itgendci095", LoggingLevel.Info);
          EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, "There is no backing database configured and use is not enforced. Skip use of cache.", "itgendci468", LoggingLevel.Info);
          return partitions;
        }
      }

      // Rows fetched with non-default parameter values are never cached. They are only counted in
      // skippedParameterizedCount.
      if (parameters is not null && parameters.HasNonDefaultValues())
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Data Cache can not be used since the table '{fullQualifiedName}' has parameter(s) with non-default values.", "itgendci096", LoggingLevel.Info);
        skippedParameterizedCount++;

        return partitions;
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Use Data Cache to maintain table version facts for '{fullQualifiedName}'.", "itgendci097", LoggingLevel.Info);

      if (dataSourceProvider is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendci226", "Missing data source provider.");
      }
      
      string dataContainerId = dataSourceProvider.DataContainerId;
        
      // The 'O' argument selects which versions of this container and table count as purgeable.
      DcTablePartitionVersion[] purgeableVersions = GetTablePartitionVersions(owner, executionOptions, sqlExecutionStep, dataContainerId, fullQualifiedName, 'O');
      
      if (purgeableVersions is { Length: > 0 })
      {
        // The first version's partition serves only as the handle for purging failed versions of
        // all partitions. That purge is capped at 300 seconds.
        DcTablePartition? tablePartition = purgeableVersions.First().PartitionOrNull;

        if (tablePartition is not null)
        {
          long purgedFailedCount = PurgeTablePartition(owner, executionOptions, sqlExecutionStep, tablePartition, null, false, 300);
          DraritixTrace.WriteLine(owner, executionOptions, $"Purged {purgedFailedCount:N0} failed table partition versions of all partitions on data container ID '{dataContainerId}' table '{fullQualifiedName}' (maximum runtime {300:N0} seconds).", "itgendci098", LoggingLevel.Info, recordsAffected: purgedFailedCount);
        }

        // The first version is dropped with no runtime cap, so each maintenance run removes at
        // least one, however slow the database is.
        DcTablePartitionVersion[] firstVersion = [purgeableVersions.First()];
        long purgedCount = DropTablePartitionVersions(owner, executionOptions, sqlExecutionStep, firstVersion, null, "maintain", null);
        DraritixTrace.WriteLine(owner, executionOptions, $"Purged {purgedCount:N0} table partition versions of all partitions on data container ID '{dataContainerId}' table '{fullQualifiedName}', irrespective of runtime.", "itgendci099", LoggingLevel.Info, recordsAffected: purgedCount);

        // The full array is passed here, first version included, and the drop is capped at 300
        // seconds.
        if (purgeableVersions.Length > 1)
        {
          long purgedLimitedCount = DropTablePartitionVersions(owner, executionOptions, sqlExecutionStep, purgeableVersions, null, "maintain2", 300);
          DraritixTrace.WriteLine(owner, executionOptions, $"Purged {purgedLimitedCount:N0} table partition versions of all partitions on data container ID '{dataContainerId}' table '{fullQualifiedName}', limited to a database runtime of {300:N0} seconds.", "itgendci100", LoggingLevel.Info, recordsAffected: purgedLimitedCount);
        }
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"There are no purgeable table partition versions of all partitions on data container ID '{dataContainerId}' table '{fullQualifiedName}'.", "itgendci101", LoggingLevel.Info);
      }

      maintenanceRunCount++;

      // Cloning keeps the caller's query object unchanged. The per-partition refresh then selects
      // exactly the fields the result returned.
      queryObject = queryObject.Clone(owner, executionOptions);
      queryObject.SelectFields = new DatabaseColumnList(resultFields);

      // At most maxParallelRequests partitions are refreshed at once. This call blocks until all
      // of them finish.
      ParallelUtility.ForEachBlocking(owner, executionOptions, partitions, maxParallelRequests, (partitionData, index) => MaintainPartitionData(owner, executionOptions, sqlExecutionStep, objectDefinition, resultFields, partitionData, queryObject, maxAgeDataMs, refreshOrigin), null, true, true, base.ShufflePartitions);

      return partitions;
    }
    catch (Exception exception)
    {
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-data-source-name", dataSourceProvider?.Name);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-full-qualified-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-query-object", ((object?)queryObject)?.ToString());
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-parameters", ((object?)parameters)?.ToString());
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-max-age-ms", maxAgeDataMs);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-force-use", forceUse);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-max-parallel-requests", maxParallelRequests);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-refresh-origin", refreshOrigin);
      // Context is attached to the exception's Data before rethrowing. The bare throw keeps the
      // original stack trace.
      throw;
    }
  }

  /// <summary>
  /// Refreshes all versions of one partition. The partition must have a container ID that has been
  /// set and an originating provider.
  /// </summary>
  private void MaintainPartitionData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection resultFields, PartitionData partitionData, QueryObject queryObject, long? maxAgeDataMs, string refreshOrigin)
  {
    string dataContainerId = partitionData.DataContainerId;

    if (dataContainerId == DataContainerIdBeforeSet)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci244", $"The data container has an invalid value '{dataContainerId}'.");
    }

    if (partitionData.OriginatingProvider is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci422", "Missing originating provider.");
    }

    PartitionData? maintainedData = MaintainTablePartitionVersionFactsOnePartitionAllVersions(owner, executionOptions, sqlExecutionStep, objectDefinition, resultFields, true, dataContainerId, partitionData.PartitionCode, partitionData.OriginatingProvider, queryObject, maxAgeDataMs, refreshOrigin);

    // A null result leaves the partition's fetched data in place.
    if (maintainedData is not null)
    {
      partitionData.Data = maintainedData.Data;
    }
  }
}
