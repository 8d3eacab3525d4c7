/*
 * Retires table partition versions in the data cache and keeps a per-table cache of column names.
 * GetFieldsInTable reads column metadata from the backing database once per table and stores it in
 * fieldNamesByTable under cacheLock2, and UnregisterTableInCache evicts an entry. The
 * single-version and array SetTablePartitionVersionState overloads decide for each version whether
 * to drop it, based on its droppable date and active flag. They then delete its facts rows and
 * remove it from its partition's in-memory list; the array form deletes in parallel per facts
 * table, with a thread count from SetupHowManyConnectionParallel. The batched overload taking a
 * contextHint writes state 'D', a drop date and active flag 'N' to the repository rows and mirrors
 * those values on the objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
  /// <summary>
  ///   Database provider for the Draritix DataCache.
  /// </summary>
  public partial class DataCacheProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// Returns the set of column names of a backing table. It reads from fieldNamesByTable when
    /// allowFromCache is true, and otherwise from the backing database's object metadata. It
    /// returns null when no fields could be read, and rethrows any exception raised inside as a
    /// DraritixSystemException carrying the original exception text.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private HashSet<string> GetFieldsInTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, bool allowFromCache)
    {
      // A null or empty name is rejected before any lookup, so the cache never holds an empty key.
      if (string.IsNullOrEmpty(tableName))
      {
        throw new DraritixSystemException(owner, executionOptions, EventCodes.itgendch161, $"Table name missing.");
      }

      try
      {
        HashSet<string> result = null;

        // The provider is resolved before the cache check, so it is looked up even on a cache hit.
        AnsiSqlProviderBase dbProvider
          = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

        // Double-checked lookup: the cache is probed first without the lock, and only a miss (or
        // allowFromCache false) takes cacheLock2. The probe then repeats, so a thread that waited
        // on the lock reuses the entry another thread just stored. With allowFromCache false both
        // checks short-circuit, so the metadata is always re-read and overwrites any existing
        // entry.
        if (!allowFromCache
          || !fieldNamesByTable
                .TryGetValue(tableName, out result))
        {
          lock (cacheLock2)
          {
            if (!allowFromCache
              || !fieldNamesByTable
                    .TryGetValue(tableName, out result))
            {
              //------------------------------------------------------------
              // Get column metadata from cache.
              //------------------------------------------------------------
              (
                ActionResultStatus cacheMetadataActionStatus,

                DataContainerColumnMetadata cacheMetadata,

                _, _, _
                )
                =
                dbProvider
                  .GetObjectMetadata
                  (
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    new ObjectSpecification
                    (
                      BackingCatalogName,
                      BackingSchemaName,
                      tableName
                    ),
                    false
                  )
                  ;

              // Counts each real metadata query; cache hits do not reach this line and are not
              // counted.
              IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-backing-table-column-metadata", 1);

              if (cacheMetadataActionStatus
                    .IsSuccessState())
              {
                // Only the first entry of the returned metadata is used. An empty result gives a
                // default pair whose Value is null, and the null-conditional call below then
                // yields null fields.
                var firstTableMetadataPair
                  = cacheMetadata
                      .FirstOrDefault();

                var firstTableColumnMetadata
                  = firstTableMetadataPair.Value;

                var fields
                  = firstTableColumnMetadata
                    ?.GetFields(owner, executionOptions, sqlExecutionStep);

                if (fields != null)
                {
                  // Duplicate column names collapse into one entry, and lookups use the default
                  // case-sensitive string comparison.
                  var fieldNames
                    = new HashSet<string>(fields.Select(x => x.Name));

                  result
                    = fieldNames;

                  // Register in cache.
                  fieldNamesByTable[tableName] = result;
                }
              }
            }
          }
        }

        // result is non-null after a cache hit or after a successful fetch that returned fields. A
        // non-success status or missing fields leave it null, and both cases reach the trace below
        // and then return null.
        if (result != null)
        {
          return result;
        }

        DraritixTrace
          .WriteLine
          (
            owner,
            executionOptions,
            $"No metadata was returned, while the action was successful, when trying to determine the metadata on table '{tableName}'.",

            eventCode: EventCodes.itgendci172
          );
      }
      catch (Exception e)
      {
        // Wraps everything thrown in the try block, including failures of the provider lookup and
        // the metadata call, into one system exception that names the table.
        throw new DraritixSystemException
        (
          owner,
          executionOptions,
          EventCodes.itgendch175,
          $"An exception was thrown when trying to determine the metadata on table '{tableName}': {e}"
        )
        ;
      }

      return null;
    }

    /// <summary>
    /// Evicts a table from the field-name cache so that the next GetFieldsInTable call re-reads its
    /// columns. It takes the same lock that guards writes in GetFieldsInTable.
    /// </summary>
    private void UnregisterTableInCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName)
    {
      if (string.IsNullOrEmpty(tableName))
      {
        throw new DraritixSystemException(owner, executionOptions, EventCodes.itgendch295, $"Table name missing.");
      }

      lock (cacheLock2)
      {
        fieldNamesByTable
          .Remove(tableName);
      }
    }

    /// <summary>
    /// Marks one table partition version obsolete. It passes target state 'O', a null log line and
    /// no droppable-date base to the overload that takes an event code and a log line, and forwards
    /// the caller's eventCode unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void ObsoleteTablePartitionVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string eventCode, DcTablePartitionVersion tablePartitionVersion)
    {
      // Fails fast on a missing version before any state change is attempted.
      if (tablePartitionVersion == null)
      {
        throw
          new DraritixSystemException
          (
            owner,
            executionOptions,
            EventCodes.itgendch164,
            $"Table partition version missing."
          );
      }

      string nullLogLine
        = null;

      SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, eventCode, nullLogLine, tablePartitionVersion,
        'O', null);
    }

    /// <summary>
    /// Drops a single table partition version when its droppable date is before
    /// baseDateToBecomeDroppable, or unconditionally when that base is null. An active version is
    /// only logged as postponed. An inactive one has its facts rows deleted (unless the table
    /// definition MD5 is empty), is set to state 'D' with a message describing the deletion, and is
    /// removed from its partition's version list.
    /// </summary>
    private void SetTablePartitionVersionState(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tablePartitionVersion, DateTime? baseDateToBecomeDroppable)
    {
      if (tablePartitionVersion == null)
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            EventCodes.itgendch165,
            $"Table partition version missing."
          )
          ;
      }

      // The partition and its table are checked up front because every branch below dereferences
      // them for labels, the facts table name and event-log ids.
      var partition
        = tablePartitionVersion
            .GetTablePartition();

      if (partition == null)
      {
        throw
          new DraritixSystemException
          (
            owner,
            executionOptions,
            EventCodes.itgendch172,
            $"Table partition missing."
          );
      }

      var table
        = partition
            .Table;

      if (table == null)
      {
        throw
          new DraritixSystemException
          (
            owner,
            executionOptions,
            EventCodes.itgendch454,
            $"Table missing."
          );
      }

      // Strict comparison: with a base of 12:00, a version droppable at 10:00 qualifies but one
      // droppable at exactly 12:00 does not. With a null base every version qualifies, whatever
      // its date.
      if (!baseDateToBecomeDroppable.HasValue
        || tablePartitionVersion
            .DateAtWhichBecomesDroppableUtc
         < baseDateToBecomeDroppable
      )
      {
        // 'Y' marks a version still in active use. It stays in place and only an event log records
        // the postponement, so a later call can retry it.
        if (tablePartitionVersion
              .ActiveFlag
          == 'Y')
        {
          // The event log carries the ids of the data container, table, partition version, table
          // partition and partition, so the postponement can be traced at each level; dateStarted
          // is left null.
          var skipDropEventLog
            =
            new DcEventLog
            (
              owner,
              executionOptions,
              categoryCode:
              EventCodes.itgendch529,

              txt:
              $"Postpone drop of table partition version '{tablePartitionVersion.Label}' since it is still in active use.",

              dcrId:
              tablePartitionVersion
                .GetTablePartition()
                .Table
                .DataContainer.Id,

              tbeId:
              tablePartitionVersion
                .GetTablePartition()
                .Table
                .Id,

              tpnId:
              tablePartitionVersion.Id,

              tptId:
              tablePartitionVersion
                .GetTablePartition()
                .Id,

              ptnId:
              tablePartitionVersion
                .GetTablePartition()
                .Partition.Id,

              dateStarted:
              null,

              tpnLabel:
              tablePartitionVersion
                .Label
            );

          RegisterEventLog(owner, executionOptions, sqlExecutionStep, skipDropEventLog);
        }
        else
        {
          // Both values are assigned in each branch below and passed to the state update, so the
          // logged text and event code show whether facts rows were actually deleted.
          string messageFacts;
          string stateEventCode;

          // Table may already have been removed in which case facts deletion can be skipped entirely.
          if (!string.IsNullOrEmpty
              (
                table
                  .TableDefinitionMd5
              )
            )
          {
            // Deletes the facts rows of just this version from the table's facts table. The
            // returned row count feeds the message, formatted with thousands separators by N0.
            long countDeleted
              = DeleteFactsTablePartitionVersions
              (
                owner,
                executionOptions,
                sqlExecutionStep,
                table.FactsTableName,
                new HashSet<DcTablePartitionVersion>
                {
                  tablePartitionVersion
                },

                table,
                false,
                false,
                "drop table partition version",
                null
              );

            messageFacts
              = $"Deleted {countDeleted:N0} rows from facts table {table.FactsTableName} ({table.FullQualifiedName}).";

            stateEventCode
              = EventCodes.itgendch221;
          }
          else
          {
            // An empty TableDefinitionMd5 is taken to mean the facts table does not exist, so no
            // delete is issued against it.
            DraritixTrace
              .WriteLine
              (
                owner,
                executionOptions,
                $"Do not try to remove data from facts table '{table.FactsTableName}' since the MD5 hash of the facts table is empty. This indicates that the facts table was never created or already deleted.",
                eventCode: EventCodes.itgendci173
              )
              ;

            messageFacts
              = $"Deleted no rows from facts table {table.FactsTableName} since the MD5 hash is empty ({table.FullQualifiedName}).";

            stateEventCode
              = EventCodes.itgendch726;
          }

          // State 'D' is written only after the facts delete, so a version is recorded as dropped
          // once its rows are gone. The final null passes no droppable-date base.
          SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, stateEventCode, messageFacts, tablePartitionVersion, 'D', null);

          // The version leaves the in-memory list only after the state update, which keeps the
          // partition's list in line with the recorded state.
          partition
            .TablePartitionVersions
              .Remove(tablePartitionVersion);
        }
      }
      else
      {
        // Reached when the droppable date is not strictly before the base, including an equal
        // date; nothing is changed.
        DraritixTrace
          .WriteLine
          (
            owner,
            executionOptions,
            $"A droppable date before '{baseDateToBecomeDroppable}' (UTC) does not raise the need to drop the table partition version '{tablePartitionVersion.Label}'.",
            eventCode: EventCodes.itgendci174
          )
          ;
      }
    }

    /// <summary>
    /// Array form of the drop. It filters versions by droppable date and active flag, then deletes
    /// the facts of the qualifying ones grouped per facts table in parallel. It removes those
    /// versions from their partitions' lists and returns how many it dropped. Unlike the
    /// single-version overload it writes no state itself. Versions whose facts table has an empty
    /// MD5 are only counted and logged, and are neither removed nor included in the return value.
    /// selectivity is passed through to each facts delete.
    /// </summary>
    private int SetTablePartitionVersionState(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion[] tablePartitionVersions, DateTime? baseDateToBecomeDroppable, string contextHint, int? selectivity)
    {
      // A null array is an error, while an empty array below is a logged no-op that returns 0.
      if (tablePartitionVersions == null)
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            EventCodes.itgendch290,
            $"Table partition versions missing."
          );
      }

      if (tablePartitionVersions.Length == 0)
      {
        DraritixTrace
          .WriteLine
          (
            owner,
            executionOptions,
            $"There are no table partition versions to drop (context '{contextHint}').",
            eventCode: EventCodes.itgendci228
          )
          ;

        return 0;
      }

      DateTime tod
        = DateTime
            .UtcNow;

      // Collects only the versions whose facts rows need deleting; its count becomes the return
      // value.
      var resultList
        = new List<DcTablePartitionVersion>();

      if (baseDateToBecomeDroppable == null)
      {
        DraritixTrace
          .WriteLine
          (
            owner,
            executionOptions,
            $"Drop {tablePartitionVersions.Length:N0} table partition versions irrespective of droppable date with context '{contextHint}'.",
            eventCode: EventCodes.itgendci175
          )
          ;
      }
      else
      {
        DraritixTrace
          .WriteLine
          (
            owner,
            executionOptions,
            $"Drop {tablePartitionVersions.Length:N0} table partition versions when droppable date is before {baseDateToBecomeDroppable} (UTC) with context '{contextHint}'.",
            eventCode: EventCodes.itgendci176
          )
          ;
      }

      // Counts qualifying inactive versions skipped because their facts table has an empty MD5.
      // They are reported in one summary event log rather than one per version.
      int countKnownEmptyFactsTables = 0;

      foreach (var tablePartitionVersion
               in tablePartitionVersions)
      {
        // Only the table is checked here. A missing table throws while still filtering, before any
        // facts delete runs, because the deletes happen after this loop.
        var partition = tablePartitionVersion.GetTablePartition();
        var table     = partition.Table;

        if (table == null)
        {
          throw
            new DraritixSystemException
            (
              owner,
              executionOptions,
              EventCodes.itgendch291,
              $"Table missing."
            );
        }

        // Same strict filter as the single-version overload: a null base selects every version,
        // otherwise only those droppable strictly before the base.
        if (baseDateToBecomeDroppable == null
          || tablePartitionVersion
               .DateAtWhichBecomesDroppableUtc < baseDateToBecomeDroppable
        )
        {
          // Active versions are postponed with an event log and are neither deleted nor counted.
          if (tablePartitionVersion.ActiveFlag == 'Y')
          {
            var skipDropEventLog
              =
              new DcEventLog
              (
                owner,
                executionOptions,
                categoryCode: EventCodes.itgendch548,
                txt: $"Postpone drop of table partition version '{tablePartitionVersion.Label}' since it is still in active use within context '{contextHint}'.",
                dcrId: tablePartitionVersion.GetTablePartition().Table.DataContainer.Id,
                tbeId: tablePartitionVersion.GetTablePartition().Table.Id,
                tpnId: tablePartitionVersion.Id,
                tptId: tablePartitionVersion.GetTablePartition().Id,
                ptnId: tablePartitionVersion.GetTablePartition().Partition.Id,
                tpnLabel: tablePartitionVersion.Label
              )
              ;

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, skipDropEventLog);
          }
          else
          {
            if (string.IsNullOrEmpty
                (
                  table
                    .TableDefinitionMd5
                )
              )
            {
              DraritixTrace
                .WriteLine
                (
                  owner,
                  executionOptions,
                  $"Skip remove data from facts table '{table.FactsTableName}' since the MD5 hash is empty, indicating the table was never created or already deleted. Context is '{contextHint}'.",
                  eventCode: EventCodes.itgendci177
                )
                ;

              // These versions stay in their partition lists because they are never added to
              // resultList.
              countKnownEmptyFactsTables++;
            }
            else
            {
              resultList
                .Add
                (
                  tablePartitionVersion
                )
                ;
            }
          }
        }
        else
        {
          DraritixTrace
            .WriteLine
            (
              owner,
              executionOptions,
              $"A droppable date before '{baseDateToBecomeDroppable}' (UTC) does not raise the need to drop the table partition version '{tablePartitionVersion.Label}' in context '{contextHint}'.",
              eventCode: EventCodes.itgendci178
            )
            ;
        }
      }

      // A single summary entry covers all empty-facts skips; for example, three such versions
      // produce one log whose text reads 3.
      if (countKnownEmptyFactsTables
        != 0
      )
      {
        RegisterEventLog
        (
          owner,
          executionOptions,
          sqlExecutionStep,
          new
            DcEventLog
            (
              owner,
              executionOptions,
              categoryCode: EventCodes.itgendch727,
              txt: $"Skipped remove of {countKnownEmptyFactsTables:N0} table partition versions and facts since the facts table does not yet exist according to the MD5 in context '{contextHint}'."
            )
        )
        ;
      }

      if (resultList
            .Count
        > 0
      )
      {
        DraritixTrace
          .WriteLine
          (
            owner,
            executionOptions,
            $"{resultList.Count:N0} table partition versions match the filter for dropping in context '{contextHint}'.",
            eventCode: EventCodes.itgendci179
          )
          ;

        // Parallel calls go to the repository database.
        int parallelCalls
          = SetupHowManyConnectionParallel
            (
              owner,
              executionOptions,
              sqlExecutionStep
            )
            ;

        // Grouping by facts table name lets one delete call cover all versions that share a facts
        // table. For example, five versions spread over two facts tables give two groups and two
        // delete calls, which may run on separate threads.
        var groups
          = resultList
              .GroupBy
              (
                tpv
                  => tpv
                     .GetTablePartition()
                     .Table
                     .FactsTableName
              )
              .ToArray()
          ;

        DraritixTrace
          .WriteLine
          (
            owner,
            executionOptions,
            $"Remove facts in parallel across {parallelCalls:N0} connections for {groups.Length} facts tables in context '{contextHint}'.",
            eventCode: EventCodes.itgendci180
          )
          ;

        // Runs one delete per facts-table group, with at most parallelCalls running at once. The
        // table passed to each delete is taken from the group's first version, since all members
        // share the facts table name.
        ParallelUtility
          .ForEachWithAggregatedExceptions
          (
            owner,
            executionOptions,
            groups,
            new ParallelOptions()
            {
              MaxDegreeOfParallelism = parallelCalls
            },
            delegate (IGrouping<string, DcTablePartitionVersion> group, ParallelLoopState loopState, long index)
            {
              // We need to delete for multiple versions so we can batch.
              DeleteFactsTablePartitionVersions
              (
                owner,
                executionOptions,
                sqlExecutionStep,
                group.Key,

                new HashSet<DcTablePartitionVersion>
                (
                  group
                ),

                group
                    .First()
                    .GetTablePartition()
                    .Table,

                false,
                false,
                "drop table partition version",
                selectivity
              );

              // Increments once per facts-table group, so five versions in two facts tables add 2.
              IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-version-dropped", 1);
            },
            true,
            true,
            true
          );

        // The lists are changed only after the parallel loop has finished, on the calling thread,
        // so the delete delegates never modify partition version lists concurrently.
        foreach (var tablePartitionVersion
                 in
                 resultList
                 )
        {
          tablePartitionVersion
            .GetTablePartition()
            .TablePartitionVersions
              .Remove(tablePartitionVersion);
        }
      }
      else
      {
        DraritixTrace
          .WriteLine
          (
            owner,
            executionOptions,
            $"No table partition versions match the filter for dropping in context '{contextHint}'. All work is done.",
            eventCode: EventCodes.itgendci181
          )
          ;
      }

      // Returns the number of versions whose facts were deleted. Postponed, not-yet-droppable and
      // empty-MD5 versions are excluded, so the result can be 0 even when log entries were
      // written.
      return resultList.Count;
    }

    /// <summary>
    /// Determines how many concurrent execution were able to run during a delete of multiple table partitions.
    /// </summary>
    /// <param name="owner">Unique identification of the owning entity.</param>
    /// <param name="executionOptions">Options referring to parallel operations etc.</param>
    /// <param name="sqlExecutionStep">Metadata on the step for which this runs.</param>
    /// <returns>Number of threads to spawn against the repository database.</returns>
    private int SetupHowManyConnectionParallel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // The thread count starts at MaximumDeleteCountFactsParallel. It is lowered only when the
      // backing provider pools connections and a pooled slot limit is known.
      var dbProvider
        = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

      int parallelCalls
        = MaximumDeleteCountFactsParallel;

      // When using a connection pool, consider this.
      if (dbProvider
          .IsPoolingConnections(owner, executionOptions))
      {
        int?
          maxConnectionForPool
            = GetPooledSlotLimit(owner, executionOptions, sqlExecutionStep);

        if (maxConnectionForPool != null)
        {
          int poolSize
            = maxConnectionForPool
                .Value;

          // Two pooled connections are kept free for other work. Example with a maximum of 8: a
          // pool of 6 gives 4 threads. A pool of 10 gives 8, which is not below 8, so 8 stays. A
          // pool of 2 gives 0, which fails the at-least-one check, so 8 stays.
          int threadsAsPerlSetting
            = poolSize - 2;

          if (parallelCalls > threadsAsPerlSetting
            && threadsAsPerlSetting >= 1
          )
          {
            DraritixTrace
              .WriteLine
              (
                owner,
                executionOptions,
                $"Connection pooling is enabled with {poolSize:N0} database connections and massive delete would run across {parallelCalls:N0} threads. Large scale deletes might consume all pooled connections and leave no space for internal processing. Reserve some connections to avoid starving due to lack of pooled connections. Delete runs across {threadsAsPerlSetting:N0} threads.",
                eventCode: EventCodes.itgendci182
              )
              ;

            parallelCalls
              = threadsAsPerlSetting;
          }
        }
      }

      return parallelCalls;
    }

    /// <summary>
    /// Determines how many concurrent execution were able to run during a delete of multiple table partitions.
    /// </summary>
    /// <param name="owner">Unique identification of the owning entity.</param>
    /// <param name="executionOptions">Options referring to parallel operations etc.</param>
    /// <param name="sqlExecutionStep">Metadata on the step for which this runs.</param>
    /// <returns>Number of threads to spawn against the repository database.</returns>
    private int PollHowManyConnectionParallel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Returns whatever SetupHowManyConnectionParallel computes at the time of the call.
      return SetupHowManyConnectionParallel(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Update the Data Cache repository to mark table partition versions as having the specified state.
    /// </summary>
    /// <param name="owner">Unique identification of the owning entity.</param>
    /// <param name="executionOptions">Options referring to parallel operations etc.</param>
    /// <param name="sqlExecutionStep">Metadata on the step for which this runs.</param>
    /// <param name="contextHint">Hint for debugging, indicating for which objects and why this is performed.</param>
    /// <param name="tablePartitionVersions">Table partition versions to mark.</param>
    private void SetTablePartitionVersionState(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string contextHint, DcTablePartitionVersion[] tablePartitionVersions)
    {
      // A null array is rejected, while an empty array returns without touching the repository.
      if (tablePartitionVersions == null)
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            EventCodes.itgendch294,
            $"Table partition versions missing."
          );
      }

      if (tablePartitionVersions.Length == 0)
      {
        return;
      }

      // Method to split long lists in manageable chunky.
      int elementsInBatch
        = NumberTablePartitionVersionsPerGroupUpdate;

      DraritixTrace
        .WriteLine
        (
          owner,
          executionOptions,
          $"Set table partition version state to dropped in batches of at most {elementsInBatch:N0} table partition versions.",
          eventCode: EventCodes.itgendci183
        )
        ;

      // batch numbers the chunks from zero and appears in each event log text with the element
      // index. The array is split by GroupPer into chunks of at most
      // NumberTablePartitionVersionsPerGroupUpdate, so each IN list stays bounded. For example,
      // 250 versions with 100 per chunk give three updates of 100, 100 and 50 rows.
      int batch = 0;

      // Do a batch as to mitigate IN clauses of more than a certain number encountered in SQL.
      foreach (
        var tablePartitionVersionBatch
        in
        tablePartitionVersions
          .GroupPer
          (
            owner,
            executionOptions,
            elementsInBatch
          )
        )
      {
        // Since only set, will be slightly before actual deletion.
        var timeToUpdate
          = DateTime
              .UtcNow
          ;

        // So prepare for update.
        var metadataTablePartitionTableColumnSet
          = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetTablePartitionVersionsTableName());

        // The column set describes the repository table of table partition versions. The id column
        // is the filter key, and only state, date_last_got_dropped and active_flag receive
        // parameters below.
        var metadataTablePartitionTableColumnDcrId
          = metadataTablePartitionTableColumnSet
              .Add
              (
                owner,
                executionOptions,
                CreateIdColumn(owner, executionOptions)
              )
              ;

        var metadataTablePartitionTableColumnState
          = metadataTablePartitionTableColumnSet
              .Add
              (
                owner,
                executionOptions,
                new
                  DatabaseColumn
                  (
                    owner,
                    executionOptions,
                    "state",
                    "string"
                  )
              )
              ;

        var metadataTablePartitionTableColumnDateLastGotDropped
          = metadataTablePartitionTableColumnSet
              .Add
              (
                owner,
                executionOptions,

                new DatabaseColumn
                (
                  owner,
                  executionOptions,
                  "date_last_got_dropped",
                  "datetime"
                )
              );

        // estimated_size_characters and count_rows are added to the set without a matching
        // parameter in this method.
        metadataTablePartitionTableColumnSet
          .Add
          (
            owner,
            executionOptions,
            new DatabaseColumn
            (
              owner,
              executionOptions,
              "estimated_size_characters",
              "int64"
            )
          );

        metadataTablePartitionTableColumnSet
          .Add
          (
            owner,
            executionOptions,
            new DatabaseColumn
            (
              owner,
              executionOptions,
              "count_rows",
              "int32"
            )
          );

        var metadataTablePartitionTableColumnActiveFlag
          = metadataTablePartitionTableColumnSet
              .Add
              (
                owner,
                executionOptions,
                new DatabaseColumn
                (
                  owner,
                  executionOptions,
                  "active_flag",
                  "char"
                )
              );

        // One key is built per version in the chunk. A version listed twice adds two keys but
        // matches one row, so the affected-row check below would fail.
        decimal[] keys
          = tablePartitionVersionBatch
              .Select(tpv => tpv.Id)
              .ToArray();

        var queryObject
          = new QueryObject();

        // Filtering on id IN keys limits the update to exactly the rows of this chunk.
        queryObject
          .AddFilter
          (
            owner,
            executionOptions,
            metadataTablePartitionTableColumnDcrId,
            CompareOperator.In,
            keys
          );

        var parameters
          = new ParameterList();

        // Writes 'D' as the state, the chunk's UTC timestamp as the drop date and 'N' as the
        // active flag, so the row shows the version dropped and no longer in use.
        parameters
          .Add
          (
            owner,
            executionOptions,
            metadataTablePartitionTableColumnState.Name,
            "string",
            'D' // Dropped
          );

        parameters
          .Add
          (
            owner,
            executionOptions,
            metadataTablePartitionTableColumnDateLastGotDropped.Name,
            "datetime",
            timeToUpdate
          );

        parameters
          .Add
          (
            owner,
            executionOptions,
            metadataTablePartitionTableColumnActiveFlag.Name,
            "char",
            'N'
          );

        ResultSet optionalDataset
          = null;

        EnsureColumnsAndAddBoolParameter
        (
          owner,
          executionOptions,
          sqlExecutionStep,

          BackingDatabaseProvider,

          metadataTablePartitionTableColumnSet,
          parameters,

          true
        );

        // The update runs through BackingDatabaseProvider rather than through
        // LookupBackingDatabaseProvider, which the other methods in this file use.
        var (actionResultStatus, countAffected)
          = BackingDatabaseProvider
              .Update
              (
                owner,
                executionOptions,
                sqlExecutionStep,

                metadataTablePartitionTableColumnSet,
                queryObject,

                parameters,

                optionalDataset
              );

        // A non-success status throws, so later chunks are not processed.
        if (!actionResultStatus
              .IsSuccessState())
        {
          throw new DraritixSystemException(owner, executionOptions, EventCodes.itgendch293, $"Invalid result status '{actionResultStatus}'.");
        }

        // The affected count must equal the key count exactly. For example, 100 keys with 99 rows
        // updated, because one id has no repository row, throws before any in-memory object of the
        // chunk is changed.
        if (countAffected
            != keys.Length
        )
        {
          throw new DraritixSystemException(owner, executionOptions, EventCodes.itgendch724, $"Exactly {keys.Length:N0} rows should have been updated instead of {countAffected:N0}.");
        }

        int element = 0;

        foreach (DcTablePartitionVersion tablePartitionVersion
                 in
                 tablePartitionVersionBatch
                 )
        {
          // Only versions not already in state 'D' are changed in memory and logged. A repeated
          // call therefore rewrites the repository rows but emits no duplicate events.
          if (tablePartitionVersion.State != 'D')
          {
            char stateBefore = tablePartitionVersion.State;
            char stateAfter = 'D';

            tablePartitionVersion.State = stateAfter; // Not yet committed.

            // The in-memory drop date uses the same timeToUpdate written to the repository, so the
            // two stay equal.
            tablePartitionVersion.DateLastGotDroppedUtc
              = timeToUpdate;

            tablePartitionVersion.ActiveFlag = 'N';

            // Records the state change with before and after values in value1 and value2, plus ids
            // and labels at every level. For example, the third version of the second chunk reads
            // "Batch #1 element 2".
            var dropTablePartitionVersionEventLog
              =
              new DcEventLog
              (
                owner,
                executionOptions,
                categoryCode: EventCodes.itgendch546,
                txt: $"Batch #{batch} element {element:N0}; drop one of {tablePartitionVersions.Length:N0} table partition versions.",
                dcrId: tablePartitionVersion.GetTablePartition().Table.DcrId,
                tbeId: tablePartitionVersion.GetTablePartition().Table.Id,
                tpnId: tablePartitionVersion.Id,
                tptId: tablePartitionVersion.GetTablePartition().Id,
                ptnId: tablePartitionVersion.GetTablePartition().Partition.Id,
                dateStarted: DateTime.UtcNow,
                value1: $"{stateBefore}",
                value2: $"{stateAfter}",
                dcrLabel: tablePartitionVersion.GetTablePartition().Table.DataContainer.Label,
                tbeLabel: tablePartitionVersion.GetTablePartition().Table.Label,
                tpnLabel: tablePartitionVersion.Label,
                tptLabel: tablePartitionVersion.GetTablePartition().Label,
                ptnLabel: tablePartitionVersion.GetTablePartition().Partition.Label
              )
              ;

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, dropTablePartitionVersionEventLog);
          }

          // Counts every version in the chunk, including ones skipped as already dropped, so
          // element matches the position within the chunk.
          element++;
        }

        // Grows by one per chunk, not per version.
        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-version-set-state-dropped", 1);

        batch++;
      }
    }
  }
}
