using Draritix.Basics;
using System.Text;
using System.Threading.Tasks;

namespace Draritix.Data.Providers.DataCache;

#nullable disable

public partial class DataCacheProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Maintain visible table partition versions of a table.
  /// </summary>
  /// <param name="bs">Current state of execution.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Current execution step in SQL statement.</param>
  /// <param name="providerSource">Provider with the table source providing the data.</param>
  /// <param name="odNew">Object definition or column definition collection of the object requested.</param>
  /// <param name="query">Query to translate.</param>
  /// <param name="parameters">Parameters, if any.</param>
  /// <param name="yieldedResultSet">Result set to maintain.</param>
  /// <param name="maxAgeMs">Maximum age of table partition in milliseconds.</param>
  /// <param name="force">Should cache be used, despite different definition of fields and filters between cache and request?</param>
  /// <param name="maxParallelRequests">Maximum number of parallel requests.</param>
  /// <param name="refreshOrigin">Who triggered the data refresh.</param>
  /// <returns>Actual data; may differ from originally retrieved data due to different field sets.</returns>
  private PartitionData[] MaintainTablePartitionVersionFacts(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IDataProvider providerSource,
    ObjectDefinition odNew,
    QueryObject query,
    ParameterList parameters,
    YieldedResultSet yieldedResultSet,
    long? maxAgeMs,
    bool force,
    int maxParallelRequests,
    string refreshOrigin
  )
  {
    // Any exception from the steps below gets context entries added to its Data and is rethrown
    // with `throw;`, which keeps its original stack trace.
    try
    {
      // A missing result set yields an empty array, but a result set whose Data is null returns
      // that null unchanged a few lines below.
      if (yieldedResultSet == null)
      {
        return Array.Empty<PartitionData>();
      }

      DatabaseColumnDefinitionCollection columns = yieldedResultSet.Fields;

      PartitionData[] yieldedPartitions = yieldedResultSet.Data;

      if (yieldedPartitions == null)
        return yieldedPartitions;

      // This check comes after the null checks, so a null result set with a non-positive limit
      // returns without throwing.
      if (maxParallelRequests <= 0)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendch269",
          "Maximum number of parallel requests must be positive.",
          $"Choose a positive value instead of {maxParallelRequests:N0}."
        );
      }

      // The nested ifs return early only when use is not forced, the object is not client-side
      // cacheable and DefaultSkipClientSideChacheable is set; in every other combination execution
      // continues.
      if (!force && !odNew.ClientSideCacheable)
        if (DefaultSkipClientSideChacheable)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Can not use {ProviderName} for '{odNew.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'; not client-side cacheable.",
            "itgendci093"
          );

          return yieldedPartitions;
        }

      // When the backing database is closed, it is opened if use is forced or a connection string
      // is configured; otherwise the yielded data is returned as is and no cache work happens.
      if (!BackingDatabaseProviderOpened)
      {
        if (force)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Open backing database since use of cache is enforced.",
            "itgendci094"
          );

          EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
        }
        else
        if (!string.IsNullOrEmpty(BackingConnectionString))
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Open backing database since cache connection string is set.",
            "itgendci095"
          );

          EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "There is no backing database configured and use is not enforced. Skip use of cache.",
            "itgendci095"
          );

          return yieldedPartitions;
        }
      }

      // A null parameter list, or one where every parameter has its default value, passes; a
      // single non-default value makes the method trace, increment nhh and return the yielded data
      // unchanged.
      if (parameters != null && parameters.Any(parameter => !parameter.IsDefaultValue))
      {
        DraritixTrace.WriteLine
        (
          owner,
          executionOptions,
          "Data Cache can not be used since the table '"
            + odNew.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) + "' has parameter(s) with non-default values.",
          "itgendci096"
        );

        nhh++;

        return yieldedPartitions;
      }

      DraritixTrace.WriteLine
      (
        owner,
        executionOptions,
        "Use Data Cache to maintain table version facts for '"
          + odNew.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) + "'.",
        "itgendci097"
      );

      // The source provider is checked only here, so the early returns above accept a null
      // provider; the catch block reads its name with ?. for the same reason.
      if (providerSource == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendci226", "Missing data source provider.");
      }

      {
        string dataContainerId = providerSource.DataContainerId;

        // Versions are looked up by the source's data container ID and the table's fully qualified
        // name, passing 'O' as the last argument.
        DcTablePartitionVersion[] tablePartitionVersions =
          GetTablePartitionVersions(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerId,
            fullQualifiedName: odNew.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
            'O'
          );

        // With no versions found, only a trace line is written and the method still goes on to the
        // parallel maintenance below.
        if (tablePartitionVersions == null
            || !tablePartitionVersions.Any())
        {
          // Does not exist yet.

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"There are no purgeable table partition versions of all partitions on data container ID '{dataContainerId}' table '{odNew.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.",
            "itgendci101"
          );
        }
        else
        {
          // The purge below uses the partition of the first returned version only.
          DcTablePartitionVersion singlePartitionVersion = tablePartitionVersions.First();

          DcTablePartition partition = singlePartitionVersion.GetTablePartition();

          // 5 * 60 gives a limit of 300 seconds, passed to PurgeTablePartitions as its last
          // argument.
          const int timeoutMaterializationOldSeconds = 5 * 60;

          long droppedFailedRetrieval = PurgeTablePartitions(
            owner,
            executionOptions,
            sqlExecutionStep,
            partition,
            null,
            false,
            timeoutMaterializationOldSeconds 
          );

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Purged {droppedFailedRetrieval:N0} failed table partition versions of all partitions on data container ID '{dataContainerId}' table '{odNew.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' (maximum runtime {timeoutMaterializationOldSeconds:N0} seconds).",
            "itgendci098"
          );

          // The array holds only the first version, so this first drop call receives one version,
          // the label "maintain" and no time limit.
          DcTablePartitionVersion[] partitionVersionToKeep = new[]   { tablePartitionVersions[0] };

          long droppedRetrieval = DropTablePartitionVersions(
            owner,
            executionOptions,
            sqlExecutionStep,
            partitionVersionToKeep,
            null,
            "maintain",
            null
          );
          
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Purged {droppedRetrieval:N0} table partition versions of all partitions on data container ID '{dataContainerId}' table '{odNew.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}', irrespective of runtime.",
            "itgendci099"
          );

          // The second drop call receives all versions with a 300-second limit; for example, with
          // 3 versions the first call got 1 and this call gets 3.
          if (tablePartitionVersions.Length > 1)
          {
            // Drop old table partition versions, limited in runtime.
            
            const int timeoutMaterializationOldSeconds2 = 5 * 60;

            long droppedOld = DropTablePartitionVersions(
              owner,
              executionOptions,
              sqlExecutionStep,
              tablePartitionVersions,
              null,
              "maintain2",
              timeoutMaterializationOldSeconds2
            );

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Purged {droppedOld:N0} table partition versions of all partitions on data container ID '{dataContainerId}' table '{odNew.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}', limited to a database runtime of {timeoutMaterializationOldSeconds:N0} seconds.",
              "itgendci100"
            );

          }
        }
      }

      // nhi is incremented only on the path that reaches the per-partition maintenance.
      nhi++;

      // The query variable now refers to the result of Clone, so the catch block reports this
      // object, and the same instance is passed to every parallel partition call.
      query =
        query.Clone(owner, executionOptions);

      // The select list is set to the yielded result set's columns, so every partition is read
      // with the same field set.
      query.SelectFields =
        new DatabaseColumnList(columns);

      // At most maxParallelRequests partitions run at once; failures from the workers are
      // aggregated and reach the catch block below.
      ParallelUtility.ForEachWithAggregatedExceptions<PartitionData>(
        owner,
        executionOptions,
        yieldedPartitions,
        new ParallelOptions { MaxDegreeOfParallelism = maxParallelRequests },
        (partitionData, state, index) =>
          MaintainTablePartitionVersionFactsOnePartition(owner, executionOptions, sqlExecutionStep, odNew, columns, partitionData, query, maxAgeMs, refreshOrigin),
        YieldedResultSet.Shuffle,
        true,
        true
      );

      // The same array is returned; its elements may have had their Data replaced by the
      // per-partition calls.
      return yieldedPartitions;
    }
    catch (Exception e)
    {
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-data-source-name", providerSource?.Name);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-full-qualified-name", odNew?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-query-object", query?.ToString());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-parameters", parameters?.ToString());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-max-age-ms", maxAgeMs);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-force-use", force);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-max-parallel-requests", maxParallelRequests);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpnf-refresh-origin", refreshOrigin);

      throw;
    }
  }

  /// <summary>
  /// Maintains table partition version facts for one yielded partition
  /// and replaces its data by the data read.
  /// </summary>
  /// <param name="bs">Current state of execution.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Current execution step in SQL statement.</param>
  /// <param name="odNew">Object definition or column definition collection of the object requested.</param>
  /// <param name="columns">Column definitions which are requested.</param>
  /// <param name="yieldedPartitionData">Partition to maintain.</param>
  /// <param name="query">Query to translate.</param>
  /// <param name="maxAgeMs">Maximum age of table partition in milliseconds.</param>
  /// <param name="refreshOrigin">Who triggered the data refresh.</param>
  private void MaintainTablePartitionVersionFactsOnePartition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition odNew,
    DatabaseColumnDefinitionCollection columns, 
    PartitionData yieldedPartitionData,
    QueryObject query,
    long? maxAgeMs,
    string refreshOrigin)
  {
    // The partition carries its own container ID, which may differ from the source provider's ID
    // used for purging above.
    string dataContainerId = yieldedPartitionData.DataContainerId;

    // DataContainerIdBeforeSet marks an ID that was never assigned, and maintenance is refused for
    // it.
    if (dataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci244", $"The data container has an invalid value '" + dataContainerId + "'.");
    }

    // The call covers every version of this partition and passes true, the container ID, the
    // partition code and the originating provider together with the shared query.
    PartitionData result = MaintainTablePartitionVersionFactsOnePartitionAllVersions(owner, executionOptions, sqlExecutionStep, odNew, columns, true, dataContainerId, yieldedPartitionData.PartitionCode, yieldedPartitionData.OriginatingProvider, query, maxAgeMs, refreshOrigin);

    // A null result keeps the yielded data untouched; otherwise only the Data is swapped and the
    // PartitionData object itself stays in the array.
    if (result != null)
    {
      yieldedPartitionData.Data = result.Data;
    }

    // Call garbage collector to keep the process memory footprint as low as possible.

    CollectGarbage(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// The parameter value is used as a cap on how many versions per table are processed, not as a
  /// time limit.
  /// </summary>
  private void PurgeOldTablePartitionVersions(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    long? timeoutMaterializationOldSeconds
  )
  {
    // Truncating to a day turns, for example, 14:30 UTC into 00:00 of the same day, so repeated
    // calls on one day do nothing once lastPurgeDateUtc holds that midnight.
    DateTime flooredUtcNow = DateTime.UtcNow.Truncate(TimeSpan.FromDays(1));
    
    if (flooredUtcNow > lastPurgeDateUtc)
    {
      DraritixTrace.Write(
        owner,
        executionOptions,
        $"Purge table partition versions that became obsolete between {lastPurgeDateUtc} and {flooredUtcNow}.",
        "itgendci271");

      int dropped = 0;
      int tablesAffected = 0;

      // The read lock guards only the copy of the container dictionary; the long-running drops
      // below run without holding it.
      cacheLock.EnterReadLock();
      DcDataContainer[] dataContainers;
      try
      {
        dataContainers = this.dataContainers.Values.ToArray();
      }
      finally
      {
        cacheLock.ExitReadLock();
      }
      foreach (DcDataContainer dataContainer in dataContainers)
      {
        DcTable[] tables;

        // Tables are copied under nhd so that the loop below does not enumerate a dictionary that
        // other threads may change.
        lock (nhd)
        {
          tables = dataContainer.Tables.Values.ToArray();
        }

        foreach (DcTable table in tables)
        {
          DcTablePartitionVersion[] tablePartitionVersionsObsolete;

          // nhf is taken before nhe; taking the same two locks in the reverse order anywhere else
          // could deadlock.
          lock (nhf)
          {
            lock (nhe)
            {
              // Every version of every partition of the table is gathered here, without filtering.
              tablePartitionVersionsObsolete 
                = table.TablePartitions
                  .SelectMany(p => p.TablePartitionVersions)
                  .ToArray();
            }
          }

          if (timeoutMaterializationOldSeconds.HasValue)
          {
            long additionalTablesToMaintain = timeoutMaterializationOldSeconds.Value;

            // Example: 1,000 versions with a value of 300 are cut to the first 300. The cast
            // cannot overflow, because this branch needs the value to be below the array length,
            // which fits in an int.
            if (tablePartitionVersionsObsolete.Length > additionalTablesToMaintain)
            {
              // The clamped copy is used only for the trace message.
              int additionalTablesToMaintainLoggedInt32 = additionalTablesToMaintain > int.MaxValue ? int.MaxValue : (int)additionalTablesToMaintain;

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Reduced number of table partition versions to drop from {tablePartitionVersionsObsolete.Length:N0} to {additionalTablesToMaintainLoggedInt32:N0}.",
                "itgendci102");

              tablePartitionVersionsObsolete =
                tablePartitionVersionsObsolete.Take((int)additionalTablesToMaintain)
                  .ToArray();
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No need to reduce number {tablePartitionVersionsObsolete.Length:N0} of table partition versions to {timeoutMaterializationOldSeconds.Value:N0}.",
                "itgendci103");
            }
          }

          if (tablePartitionVersionsObsolete.Length > 0)
          {
            // The set is created per table, so a facts table that failed once is skipped for the
            // rest of this table's versions but tried again for the next table.
            HashSet<string> failedToDropTables = new HashSet<string>();

            tablesAffected++;
            
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Delete facts from {tablePartitionVersionsObsolete.Length:N0} obsoleted and purgeable table partition versions for facts table '{table.FactsTableName}' of '{table.FullQualifiedName}'.",
              "itgendci104"
            );

            foreach (DcTablePartitionVersion tablePartitionVersion in tablePartitionVersionsObsolete)
            {
              DcTablePartition tablePartition = tablePartitionVersion.GetTablePartition();

              string factsTableName = tablePartition.Table.FactsTableName;

              DraritixTrace.WriteLine
              (
                owner,
                executionOptions,
                $"Delete facts of '{tablePartitionVersion.Label}' of table '{table.Label}'. Facts table name '{factsTableName}'.",
                "itgendci105"
              );

              try
              {
                if (!failedToDropTables.Contains(factsTableName))
                {
                  
                  DropObsoletePartitionVersion(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tablePartitionVersion,
                    flooredUtcNow
                  );
                  
                  // Only drops that did not throw are counted; skipped and failed versions are
                  // not.
                  dropped++;
                }
                else
                {
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Not retrying to delete table '" + factsTableName + "', since it failed last time.",
                    "itgendci106"
                  );
                }
              }
              catch (Exception e1)
              {
                // After a failure the table's two MD5 definition fields are cleared and the error
                // is wrapped, traced and reported to the manager at Failure level; the loop then
                // carries on with the next version instead of aborting the purge.
                failedToDropTables.Add(factsTableName);
                  
                tablePartition.Table.HistoryTableDefinitionMd5 = null;
                tablePartition.Table.TableDefinitionMd5 = null;

                string msg =
                    $"Deletion of obsolete facts failed from '{tablePartitionVersion.Label}' of table '{table.Label}': {e1}.";

                DraritixSystemException ise = new DraritixSystemException( owner, executionOptions, "itgendch271", msg, tableName: table.Label, innerException: e1);

                Guid uid = ise.GetUid();

                DraritixTrace.WriteLine(owner, executionOptions, msg, "itgendci107");
                ((IBasicProviderManager)Manager).HandleUnexpectedException(owner, executionOptions, uid, ise, false, null, false, null, LoggingLevel.Failure, null, null, null, this);
              }
            }
          }
        }
      }

      DraritixTrace.Write(
        owner,
        executionOptions,
        $"Purging table partition versions that became obsolete between {lastPurgeDateUtc} and {flooredUtcNow} dropped {dropped:N0} table partition versions on {tablesAffected:N0} tables.",
        "itgendci270");

      // The purge day advances even when some drops failed, so those versions wait until the next
      // UTC day.
      lastPurgeDateUtc = flooredUtcNow;
    }
  }

  private bool UseCacheAfterMetadataExamination(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    QueryObject query,
    ObjectDefinition odNew)
  {
    // A null query always allows the cache.
    if (query is null)
      return true; // Force use of query on cache.

    // Only the number of fields is compared: selecting 3 of an object's 5 fields rejects the
    // cache, while a null select list passes this check.
    if ( query.SelectFields != null
         && query.SelectFields.Count != odNew.GetFields(owner, executionOptions, sqlExecutionStep).Count)
    {
      return false;
    }

    // With equal field counts, any filter on the query rejects the cache; an unfiltered query
    // accepts it.
    if (!query.HasAnyFilter)
      return true;

    return false;
  }

  private void CollectGarbage(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    try
    {
      // The lock serializes the parallel partition workers, which all share the counters and the
      // timestamp below.
      lock (nhn) // Synchronize internally.
      {
        // nhm increases on every call, including calls where the time gate below stays closed.
        nhm++;

        int physicalMemoryLoadPercentage = BaseSystemHelper.PhysicalMemoryLoad;

        // A collection is considered only if none has run yet (nhl is null) or more than the
        // minimum interval in seconds has passed since the last one.
        if (nhl is null
            || (DateTime.UtcNow - nhl.Value).TotalSeconds > GarbageCollectorMinimumIntervalSec())
        {
          // High memory load takes precedence over the counter rule and resets both the counter
          // and the timestamp.
          if (physicalMemoryLoadPercentage > GarbageCollectMemoryLoadTriggerPercentage())
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Physical memory load is {physicalMemoryLoadPercentage}%, is above threshold of {GarbageCollectMemoryLoadTriggerPercentage()}%; run forced garbage collection.",
              "itgendci108");

            DataUtility.RunGarbageCollection(owner, executionOptions, true);

            nhm = 0;
            nhl = DateTime.UtcNow;
          }
          else
          if (nhm % GarbageCollectIntervalPartitions() == 0)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"{GarbageCollectIntervalPartitions()} replications have passed since last garbage collection; run forced garbage collection.",
              "itgendci109");

            DataUtility.RunGarbageCollection(owner, executionOptions, true);

            nhm = 0;
            nhl = DateTime.UtcNow;
          }
        }

        // nhk increases on every call, whether a collection ran or not.
        nhk++;
      }
    }
    catch (Exception e)
    {
      // Every failure, including one in the trace or load reading, surfaces as a single
      // DraritixSystemException with the original as inner exception.
      throw
        new DraritixSystemException
        (owner, executionOptions, "itgendch296", "Garbage collection failed.", innerException: e);
    }
  }


  private string DetermineViewRealName( 
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string viewName)
  {
    try
    {
      // The backing provider is looked up before the name is checked, so a lookup failure is
      // raised ahead of the missing-name error.
      AnsiSqlProviderBase provider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

      if (string.IsNullOrEmpty(viewName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch404", "Logical view name missing.");
      }

      string viewNameWithCasing = viewName;

      // The provider's identifier limit applies, reduced further by MaximumLengthIdentifiers when
      // that is set.
      int maximumNameLength = provider.GetSqlIdentifierMaximumLength ( owner, executionOptions ) ;

      // When a maximum length has been set, the stronger restriction is taken.

      if (MaximumLengthIdentifiers.HasValue)
      {
        maximumNameLength = Math.Min(maximumNameLength, MaximumLengthIdentifiers.Value);
      }

      if (!string.IsNullOrEmpty(ForcedCasingLogicalViewName))
      {
        // ForcedCasingLogicalViewName is explicitly converted to DatabaseIdentifierNameCasing, and
        // the length check below applies to the name after casing.
        viewNameWithCasing = ((DatabaseIdentifierNameCasing)ForcedCasingLogicalViewName).GetIdentifierWithCasing(owner, executionOptions, viewNameWithCasing);
      }

      // An overlong name is shortened with a lowercase checksum tail to keep cut names distinct;
      // for example, a 40-character name with a 30-character limit is cut to 30 with a 5-character
      // tail.
      if (viewNameWithCasing.Length > maximumNameLength)
      {
        int md5tailLength = 5;

        // Limits below 11 ("ali__r" is 6 characters plus the 5-character tail) shrink the tail to
        // 3 characters.
        if (maximumNameLength < ("ali__r".Length + md5tailLength))
          md5tailLength = 3;

        string tail = Encryption.DetermineChecksum(owner, executionOptions, viewNameWithCasing).Substring(0, md5tailLength).ToLower();

        viewNameWithCasing = viewNameWithCasing.CutOutWithEllipsis(maximumNameLength, tail);
      }

      return viewNameWithCasing;
    }
    catch ( Exception e )
    {
      // The requested view name is attached to the exception before it is rethrown unchanged.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-map-view-name", viewName);

      throw;
    }
  }
}
