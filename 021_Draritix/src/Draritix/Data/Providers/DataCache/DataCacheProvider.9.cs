/*
 * Makes sure a cached table's partition, and a numbered version of that partition, exist both in
 * the in-memory cache object graph and as rows in the catalog metadata tables.
 * MaintainTablePartitionVersion first calls MaintainTablePartition, which in turn resolves the
 * table and the partition through MaintainTable and MaintainPartition. Each level follows the same
 * steps under a keyed lock: look in the parent's in-memory collection, fetch the catalog row by
 * key, insert it when absent, and read it back. It then maps exactly one row to an object, links
 * it to its parents and appends it to the parent's collection. Failures get context entries in the
 * exception's Data dictionary and are rethrown.
 */
namespace Draritix.Data.Providers.DataCache;

using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Data;
using Draritix.Basics;

using Microsoft.Extensions.ObjectPool;

using Oracle.ManagedDataAccess.Client;

public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Returns the in-memory version object for a table, partition and version, registering it in the
  /// catalog first when needed. The four out parameters hand back the container, table, partition
  /// and table partition resolved along the way, so callers need not look them up again.
  /// </summary>
  private DcTablePartitionVersion MaintainTablePartitionVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    string sourceDataContainerId, IDataProvider dataSourceProvider, string partitionName,
    ObjectDefinition objectDefinition, decimal version, YieldedResultSet yieldedResultSetSample, int? numberOfRows, int? estimatedSizeCharacters, string refreshOrigin,
    bool checkTableReadyForLoading,
    out DcDataContainer dcDataContainer, out DcTable dcTable, out DcPartition dcPartition, out DcTablePartition dcTablePartition)
  {
    // These checks run before the try block, so the catch handler below can safely read
    // dataSourceProvider.Abbreviation.
    if (dataSourceProvider is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch285", "Missing data source provider.");
    }

    // Rejects a container id that still holds the placeholder value for an id that was never
    // assigned.
    if (sourceDataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci246", "The data container has an invalid value '" + sourceDataContainerId + "'.");
    }

    try
    {
      // The table partition row, and with it the table and partition, must exist before a version
      // can point at them. The partition's seeding settings are also copied from it into the
      // version row further down.
      dcTablePartition = MaintainTablePartition(owner, executionOptions, sqlExecutionStep, sourceDataContainerId,
        dataSourceProvider, partitionName,
        objectDefinition, yieldedResultSetSample, checkTableReadyForLoading, out dcDataContainer, out dcTable, out dcPartition);

      // Uses the partition's catalog id rather than partitionName, because in-memory table
      // partitions are matched on PtnId.
      decimal partitionId = dcPartition.Id;

      // One mutex key per table, partition and version. For example, table 12, partition 3 and
      // version 5 give "tvn$table12$partition3$version=5", so callers asking for other versions
      // are not blocked.
      string keyMutex = $"tvn$table{dcTable.Id}$partition{partitionId}$version={version}";

      // Check table partition version existence within a lock.
      DcTablePartitionVersion result;

      // The keyed lock is held through the lookup, the catalog insert and the in-memory append. A
      // second caller with the same key waits here, then finds the finished object in memory
      // instead of inserting a duplicate row.
      using (KeyedLock.Enter(keyMutex))
      {
        // The table lock is taken before the table-partition lock. Any code that nests these two
        // locks should keep the same order, otherwise two threads could deadlock.
        lock (LockPrimitiveDcTableAndDescendants)
        {
          lock (LockPrimitiveDcTablePartitionAndDescendants)
          {
            // Walks the table's partitions that have this partition id and takes the first version
            // whose number matches, or null when none has been loaded yet.
            result =
              dcTable.TablePartitions.Where(tp => tp.PtnId == partitionId)
                .SelectMany(tp => tp.TablePartitionVersions)
                .Where(tpv => tpv.Version == version)
                .FirstOrDefault(); // Never test for length > 1; could have multiple versions at the same time.
          }
        }

        // A version already in memory is returned as it is, whatever its state, without touching
        // the catalog.
        if (result is not null)
        {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Table partition version {version:N0} in state '{result.State}' of '{dcTable.FullQualifiedName}' already existed for partition ID {partitionId:N0} ('{dcPartition.Name}').",
            "itgendci078", LoggingLevel.Debug);

          return result;
        }

        DraritixTrace.WriteLine(owner, executionOptions,
          $"Register and create table partition version {version:N0} of '{dcTable.FullQualifiedName}' for partition ID {partitionId:N0} ('{dcPartition.Name}').",
          "itgendci079", LoggingLevel.Debug);

        // The catalog provider runs the metadata select and insert for the version entity built
        // below.
        AnsiSqlProviderBase dataCatalogProvider = GetProviderForTableCreationSelectAndDml(owner, executionOptions, sqlExecutionStep);

        // The column list declared on this entity drives both the filter columns and the column
        // names used in the insert parameters, so any column added here must also exist in the
        // catalog table.
        EntityFieldCollection entity = CreateEntity(owner, executionOptions, sqlExecutionStep, TablePartitionVersionEntityName);

        // tbe_id, ptn_id and version together form the lookup key used in queryKey below.
        DatabaseColumn idPk = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal"));
        DatabaseColumn ptnIdPk = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "ptn_id", "decimal"));
        DatabaseColumn stateField = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "state", "string"));
        DatabaseColumn versionField = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "version", "int32"));
        DatabaseColumn numberOfRowsField = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows", "int32"));
        DatabaseColumn estimatedSizeCharactersField = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "estimated_size_characters", "int64"));
        DatabaseColumn seedingApproachField = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_approach_used", "char"));
        DatabaseColumn seedingParameter1Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_1", "string"));
        DatabaseColumn seedingParameter2Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_2", "string"));
        DatabaseColumn seedingParameter3Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_3", "string"));
        DatabaseColumn seedingParameter4Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_4", "string"));
        DatabaseColumn seedingParameter5Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_5", "string"));
        // active_flag and refresh_origin are written on insert. They are not used as filters.
        DatabaseColumn isActive = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "active_flag", "char"));

        DatabaseColumn refreshOriginField = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "refresh_origin", "char"));

        // Filters on table id, partition id and version, so the select should return either no row
        // or the single row for this key.
        QueryObject queryKey = new QueryObject();
        queryKey.AddFilter(
          owner, executionOptions,
          idPk,
          CompareOperator.IsEquals, dcTable.Id);
        queryKey.AddFilter(
          owner, executionOptions,
          ptnIdPk,
          CompareOperator.IsEquals, dcPartition.Id);
        queryKey.AddFilter(
          owner, executionOptions,
          versionField,
          CompareOperator.IsEquals, version);

        (ActionResultStatus resultCode, ResultSet? resultSet, _) = dataCatalogProvider.Fetch(
          owner, executionOptions, sqlExecutionStep,
          entity, queryKey, null,
          true);

        // The select counter is bumped once per fetch, so a first-time registration counts two
        // selects and one insert.
        IncreaseProperty(owner, executionOptions, sqlExecutionStep, $"count-metadata-table-partition-versions-select", 1);

        // A failed fetch aborts before any insert, so a catalog read error never leads to a second
        // row being written.
        if (!resultCode.IsSuccessState())
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch012",
            $"Invalid result status '{resultCode}'.");
        }

        // An empty result means the catalog has no row for this key yet. When another process has
        // already written the row, the insert is skipped and that row is mapped instead.
        if (resultSet?.Data is not null && resultSet.Data.Count is 0)
        {
          // Each parameter is named after its entity column, which lets SetCommandText build the
          // insert from the same entity definition.
          ParameterList partitionMetadataParameters = new ParameterList();

          partitionMetadataParameters.Add(owner, executionOptions, idPk.Name, "decimal", dcTable.Id);
          partitionMetadataParameters.Add(owner, executionOptions, ptnIdPk.Name, "decimal", dcPartition.Id);
          // A newly registered version starts in state 'I' with active flag 'N'; this method never
          // changes either value afterwards.
          partitionMetadataParameters.Add(owner, executionOptions, stateField.Name, "string", 'I');
          partitionMetadataParameters.Add(owner, executionOptions, versionField.Name, "int32", version);
          // The row count and estimated size are passed through as given and may be null.
          partitionMetadataParameters.Add(owner, executionOptions, numberOfRowsField.Name, "int32", numberOfRows);
          partitionMetadataParameters.Add(owner, executionOptions, estimatedSizeCharactersField.Name, "int32", estimatedSizeCharacters);
          // The five seeding parameters and the seeding approach are copied from the table
          // partition, so each version records the seeding settings that were in force when it was
          // created.
          partitionMetadataParameters.Add(owner, executionOptions, seedingApproachField.Name, "char", dcTablePartition.SeedingApproach);
          partitionMetadataParameters.Add(owner, executionOptions, seedingParameter1Field.Name, "string", dcTablePartition.SeedingParameter1);
          partitionMetadataParameters.Add(owner, executionOptions, seedingParameter2Field.Name, "string", dcTablePartition.SeedingParameter2);
          partitionMetadataParameters.Add(owner, executionOptions, seedingParameter3Field.Name, "string", dcTablePartition.SeedingParameter3);
          partitionMetadataParameters.Add(owner, executionOptions, seedingParameter4Field.Name, "string", dcTablePartition.SeedingParameter4);
          partitionMetadataParameters.Add(owner, executionOptions, seedingParameter5Field.Name, "string", dcTablePartition.SeedingParameter5);
          partitionMetadataParameters.Add(owner, executionOptions, isActive.Name, "char", 'N');

          // refreshOrigin is stored as given, and it is only written when the row is first
          // created.
          partitionMetadataParameters.Add(owner, executionOptions, refreshOriginField.Name, "char", refreshOrigin);

          // The command text has to be set before the timeout and the insert, which run against
          // the same provider and entity.
          SetCommandText(owner, executionOptions, sqlExecutionStep, dataCatalogProvider, entity,
            partitionMetadataParameters, "itgendch774");

          SetCommandTimeout(owner, executionOptions, sqlExecutionStep, dataCatalogProvider, entity, partitionMetadataParameters, false);

          (ActionResultStatus resultCode2, long affected) = dataCatalogProvider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entity, partitionMetadataParameters);

          // Only the status is checked; the affected-row count is not examined.
          if (!resultCode2.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch013",
              $"Invalid result status '{resultCode2}'.");
          }

          IncreaseProperty(owner, executionOptions, sqlExecutionStep, $"count-metadata-table-partition-versions-insert", 1);

          (ActionResultStatus resultCode3, ResultSet? resultSet2, _) = dataCatalogProvider.Fetch(
            owner, executionOptions, sqlExecutionStep,
            entity, queryKey, null,
            true);

          IncreaseProperty(owner, executionOptions, sqlExecutionStep, $"count-metadata-table-partition-versions-select", 1);

          if (!resultCode3.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch014",
              $"Invalid result status '{resultCode3}'.");
          }

          // From here on the mapping uses the freshly read row rather than the original empty
          // result.
          resultSet = resultSet2; // Refresh.
        }

        // Maps the rows into version objects, using the entity to match columns to properties.
        List<DcTablePartitionVersion>? mappedList = resultSet.MapTo<DcTablePartitionVersion>(owner, executionOptions, sqlExecutionStep, entity: entity).ToList() ??
                                                      throw new DraritixSystemException(owner, executionOptions, "itgendch368",
                                                        $"Could not determine table partition version mapping for table ID {dcTable.Id:N0}, partition {partitionId:N0} and version {version}.");

        // Exactly one row must match the key. Zero rows, for example when the insert did not
        // persist, or two or more rows both raise an error that reports the count.
        if (mappedList.Count != 1)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch369",
            $"Could not determine table partition version mapping for table ID {dcTable.Id:N0}, partition {partitionId:N0} and version {version}. Retrieved {mappedList.Count:N0} rows.");
        }

        result = mappedList.Single();
        // The back-reference to the table partition is set here, because mapping fills only the
        // columns from the catalog.
        result.TablePartition = dcTablePartition;

        // The version is expanded before it is added to the collection below, so a later lookup at
        // the top of this method never returns a version that has not been expanded.
        expandFromSource(owner, executionOptions, sqlExecutionStep, result);

        // Attach to all collections.
        lock (LockPrimitiveDcTablePartitionAndDescendants)
        {
          // Only the table-partition lock is needed to append. Adding while still inside the keyed
          // lock means the next caller with the same key finds this object.
          dcTablePartition.TablePartitionVersions.Add(result);
        }
      }

      return
        result;
    }
    catch (Exception exc)
    {
      // Context about the request is added to the exception's Data before rethrowing. Each key is
      // prefixed with this method's name so that entries from nested calls can be told apart.
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-version-data-container-id",
        sourceDataContainerId);
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-version-provider-abbreviation",
        dataSourceProvider.Abbreviation);
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-version-partition-name",
        partitionName);
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-version-version",
        version);
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-version-number-of-rows",
        numberOfRows);
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-version-estimated-size-characters",
        estimatedSizeCharacters);

      // A bare throw keeps the original stack trace and exception type.
      throw;
    }
  }

  /// <summary>
  /// Maintain table partition.
  /// </summary>
  /// <param name="owner">Client-side state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step for optional logging.</param>
  /// <param name="sourceDataContainerId">Optional identifier of data container managed by source provider to be cached.</param>
  /// <param name="dataSourceProvider">Source data provider.</param>
  /// <param name="partitionName">Optional name of the partition.</param>
  /// <param name="objectDefinition">Definition of the database object caching from.</param>
  /// <param name="yieldedResultSetSample">Sample of data to be loaded, able to refine schema with lengths.</param>
  /// <param name="checkTableReadyForLoading">Are all provider tables loaded, created and ready-for-load?</param>
  /// <param name="dcDataContainer">Data container managed by cache provider.</param>
  /// <param name="dcTable">Table managed by cache provider.</param>
  /// <param name="dcPartition">Partition managed by cache provider.</param>
  /// <returns>Table partition in cache.</returns>
  private DcTablePartition MaintainTablePartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    string sourceDataContainerId, IDataProvider dataSourceProvider, string partitionName,
    ObjectDefinition objectDefinition,
    YieldedResultSet yieldedResultSetSample, bool checkTableReadyForLoading,
    out DcDataContainer dcDataContainer, out DcTable dcTable, out DcPartition dcPartition)
  {
    // Validation happens before the try block, so the catch handler can rely on dataSourceProvider
    // being non-null.
    if (dataSourceProvider is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch286", "Missing data source provider.");
    }

    if (objectDefinition is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch287", "Missing object definition.");
    }

    if (sourceDataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci247", "The data container has an invalid value '" + sourceDataContainerId + "'.");
    }

    try
    {
      // The table is resolved first, since the table partition row refers to its id. The sample
      // result set and the ready-for-loading check are passed through to the table step.
      dcTable = MaintainTable(owner, executionOptions, sqlExecutionStep,
        sourceDataContainerId, dataSourceProvider, objectDefinition, true, yieldedResultSetSample, checkTableReadyForLoading, out dcDataContainer);
      // The partition is resolved independently of the table and supplies the id used as ptn_id.
      dcPartition = MaintainPartition(owner, executionOptions, sqlExecutionStep,
        sourceDataContainerId, partitionName, objectDefinition, true);

      decimal partitionId = dcPartition.Id;

      // The key covers only table and partition. For example, table 12 and partition 3 give
      // "tpn$table12$partition3", which is separate from the version keys used above.
      string keyMutex = $"tpn$table{dcTable.Id}$partition{partitionId}";

      // Check table partition existence within a lock.
      DcTablePartition result;

      AnsiSqlProviderBase dataCatalogProvider = GetProviderForTableCreationSelectAndDml(owner, executionOptions, sqlExecutionStep);

      // As with versions, the keyed lock covers the lookup, the insert and the append, so
      // concurrent callers for the same pair create at most one row.
      using (KeyedLock.Enter(keyMutex))
      {
        lock (LockPrimitiveDcTableAndDescendants)
        {
          // Only the table lock is taken here, because the search runs over the table's partition
          // list.
          result =
            dcTable.TablePartitions.FirstOrDefault(tp => tp.PtnId == partitionId);
        }

        // An existing in-memory table partition is returned as it is; its seeding settings are not
        // refreshed.
        if (result is not null)
        {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Table partition of '{dcTable.FullQualifiedName}' already existed for partition ID {partitionId:N0} ('{dcPartition.Name}').",
            "itgendci080", LoggingLevel.Debug);

          return result;
        }

        DraritixTrace.WriteLine(owner, executionOptions,
          $"Register and create table partition of '{dcTable.FullQualifiedName}' for partition ID {partitionId:N0} ('{dcPartition.Name}').",
          "itgendci081", LoggingLevel.Debug);

        // This entity describes the table partition metadata row, whose key is tbe_id plus ptn_id.
        EntityFieldCollection entity = CreateEntity(owner, executionOptions, sqlExecutionStep, TablePartitionEntityName);

        DatabaseColumn tableIdPk = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal"));
        DatabaseColumn ptnIdPk = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "ptn_id", "decimal"));

        DatabaseColumn seedingApproachField = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_approach", "char"));
        DatabaseColumn seedingParameter1Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_1", "string"));
        DatabaseColumn seedingParameter2Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_2", "string"));
        DatabaseColumn seedingParameter3Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_3", "string"));
        DatabaseColumn seedingParameter4Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_4", "string"));
        DatabaseColumn seedingParameter5Field = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_5", "string"));
        // Three activation dates exist, one for each seeding approach; the insert fills at most
        // one of them.
        DatabaseColumn dateTrickleActivated = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_trickle_activated", "datetime"));
        DatabaseColumn dateCopyActivated = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_copy_activated", "datetime"));
        DatabaseColumn dateSmartActivated = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_smart_activated", "datetime"));
        // The retention columns and the row-count check columns are filled from the table's own
        // settings when the row is created.
        DatabaseColumn secBeforeDroppable = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_before_droppable", "decimal"));
        DatabaseColumn secBeforeObsolete = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_before_obsolete", "decimal"));
        DatabaseColumn metadataIsDroppable = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_metadata_is_droppable", "decimal"));
        DatabaseColumn checkCountRowsMin = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "check_count_rows_min", "decimal"));
        DatabaseColumn checkCountRowsMax = entity.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "check_count_rows_max", "decimal"));

        // Filters on table id and partition id only, which form the full key of a table partition
        // row.
        QueryObject queryKey = new QueryObject();
        queryKey.AddFilter(
          owner, executionOptions,
          tableIdPk,
          CompareOperator.IsEquals, dcTable.Id);
        queryKey.AddFilter(
          owner, executionOptions,
          ptnIdPk,
          CompareOperator.IsEquals, dcPartition.Id);

        (ActionResultStatus resultCode, ResultSet? resultSet, _) = dataCatalogProvider.Fetch(
          owner, executionOptions, sqlExecutionStep,
          entity, queryKey, null,
          true);

        IncreaseProperty(owner, executionOptions, sqlExecutionStep, $"count-metadata-table-partitions-select", 1);

        if (!resultCode.IsSuccessState())
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch126",
            $"Invalid result status '{resultCode}'.");
        }

        // The row is inserted only when the catalog returns no rows. If a row already exists, it
        // is mapped as found.
        if (resultSet?.Data is not null && resultSet.Data.Count is 0)
        {
          ParameterList tableMetadataParameters = new ParameterList();

          tableMetadataParameters.Add(owner, executionOptions, tableIdPk.Name, "decimal", dcTable.Id);
          tableMetadataParameters.Add(owner, executionOptions, ptnIdPk.Name, "decimal", dcPartition.Id);
          // The seeding approach is set to 'C', so the switch below stamps only
          // date_copy_activated with the current UTC time.
          char seedingApproach = 'C';

          tableMetadataParameters.Add(owner, executionOptions, seedingApproachField.Name, "char", seedingApproach);

          // Each seeding approach stamps its own activation date column. A character with no
          // matching case would leave all three dates unset.
          switch (seedingApproach)
          {
            case 'C':
              tableMetadataParameters.Add(owner, executionOptions, dateCopyActivated.Name, "datetime", DateTime.UtcNow);

              break;

            case 'S':
              tableMetadataParameters.Add(owner, executionOptions, dateSmartActivated.Name, "datetime", DateTime.UtcNow);

              break;

            case 'T':
              tableMetadataParameters.Add(owner, executionOptions, dateTrickleActivated.Name, "datetime", DateTime.UtcNow);

              break;
          }

          // All five seeding parameters start out null for a new table partition.
          tableMetadataParameters.Add(owner, executionOptions, seedingParameter2Field.Name, "string", null);
          tableMetadataParameters.Add(owner, executionOptions, seedingParameter1Field.Name, "string", null);
          tableMetadataParameters.Add(owner, executionOptions, seedingParameter3Field.Name, "string", null);
          tableMetadataParameters.Add(owner, executionOptions, seedingParameter4Field.Name, "string", null);
          tableMetadataParameters.Add(owner, executionOptions, seedingParameter5Field.Name, "string", null);
          // The retention and row-count limits are copied from dcTable at creation time, so later
          // changes to the table do not reach rows that already exist.
          tableMetadataParameters.Add(owner, executionOptions, secBeforeDroppable.Name, "decimal", dcTable.SecondsBeforeDroppable);
          tableMetadataParameters.Add(owner, executionOptions, secBeforeObsolete.Name, "decimal", dcTable.SecondsBeforeObsolete);
          tableMetadataParameters.Add(owner, executionOptions, metadataIsDroppable.Name, "decimal", dcTable.SecondsMetadataIsDroppable);
          tableMetadataParameters.Add(owner, executionOptions, checkCountRowsMin.Name, "decimal", dcTable.CheckCountRowsMinimumValue);
          tableMetadataParameters.Add(owner, executionOptions, checkCountRowsMax.Name, "decimal", dcTable.CheckCountRowsMaximumValue);

          // Command text and timeout are set on the provider before the insert, in the same order
          // as for versions.
          SetCommandText(owner, executionOptions, sqlExecutionStep, dataCatalogProvider, entity,
            tableMetadataParameters, "itgendch775");

          SetCommandTimeout(owner, executionOptions, sqlExecutionStep, dataCatalogProvider, entity, tableMetadataParameters, false);

          (ActionResultStatus resultCode2, _) = dataCatalogProvider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entity, tableMetadataParameters, partitionName);

          // The insert also receives partitionName, unlike the version insert above.
          if (!resultCode2.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch127",
              $"Invalid result status '{resultCode2}'.");
          }

          IncreaseProperty(owner, executionOptions, sqlExecutionStep, $"count-metadata-table-partitions-insert", 1);

          (ActionResultStatus resultCode3, ResultSet? resultSet2, _) = dataCatalogProvider.Fetch(
            owner, executionOptions, sqlExecutionStep,
            entity, queryKey, null,
            true);

          // The row is read back after the insert so that it maps from the stored values,
          // including any the catalog fills in itself.
          IncreaseProperty(owner, executionOptions, sqlExecutionStep, $"count-metadata-table-partitions-select", 1);

          if (!resultCode3.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch128",
              $"Invalid result status '{resultCode3}'.");
          }

          // Replaces the empty result so that the mapping below sees the new row.
          resultSet = resultSet2; // Refresh.
        }

        List<DcTablePartition>? mappedList = resultSet.MapTo<DcTablePartition>(owner, executionOptions, sqlExecutionStep, entity: entity).ToList() ??
                                               throw new DraritixSystemException(owner, executionOptions, "itgendch370",
                                                 $"Could not determine table partition mapping for table ID {dcTable.Id:N0} and partition {partitionId:N0}.");

        // Table id plus partition id must identify exactly one row; any other count is raised as
        // an error with the number of rows found.
        if (mappedList.Count != 1)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch371",
            $"Could not determine table partition mapping for table ID {dcTable.Id:N0} and partition {partitionId:N0}. Found {mappedList.Count:N0} rows.");
        }

        result = mappedList.Single();
        // The table and partition references are set after mapping, because they are objects
        // rather than catalog columns.
        result.Table = dcTable;
        result.Partition = dcPartition;

        // Attach to all collections.
        lock (LockPrimitiveDcTableAndDescendants)
        {
          // The new table partition is added under the table lock. Version lookups in the other
          // method read this list under the same lock.
          dcTable.TablePartitions.Add(result);
        }
      }

      return
        result;
    }
    catch (Exception exc)
    {
      // Adds the container id, provider abbreviation and partition name under keys specific to
      // this method, then rethrows.
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-data-container-id",
        sourceDataContainerId);
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-provider-abbreviation",
        dataSourceProvider.Abbreviation);
      exc.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-data-cache-maintain-table-partition-partition-name",
        partitionName);

      throw;
    }
  }
}
