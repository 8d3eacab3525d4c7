/*
 * Registers metadata rows in the data cache's backing database for each pair of cached table and
 * partition, and for each version of that pair, and returns them as in-memory objects.
 * MaintainTablePartitionVersion first calls MaintainTablePartition, which calls MaintainTable and
 * MaintainPartition, so the table, partition and table partition are resolved before a version row
 * is looked up or created. Both methods follow the same path: check the in-memory collections
 * under a lock keyed on the IDs, otherwise fetch the row from the metadata table, insert it when
 * the fetch returns an empty list, fetch it again, demand exactly one mapped row and add it to the
 * in-memory collection. Locks are taken in the order per-key interned string, then nhf, then nhe.
 * On failure both methods attach their inputs to the exception's Data and rethrow it.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Maintains a pair consisting of table and partition if not yet present.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="sqlExecutionStep">Statement for which execution the maintenance is performed.</param>
  /// <param name="sourceDataContainerId">The source data container ID for the optional copy operation.</param>
  /// <param name="dataSourceProvider">The data source provider.</param>
  /// <param name="partitionName">For instance the cd_id in Planon.</param>
  /// <param name="objectDefinition">The meta-data of the table to maintain.</param>
  /// <param name="version">Version for the results of the query. Changes between different results obtained but cannot be combined.</param>
  /// <param name="yieldedResultSetSample">Result that was retrieved from the source table for determining the database type mapping.</param>
  /// <param name="numberOfRows">Number of rows returned.</param>
  /// <param name="estimatedSizeCharacters">The estimated size in characters, calculates in memory only.</param>
  /// <param name="refreshOrigin">The action that caused a refresh of the table partition version.</param>
  /// <param name="checkTableReadyForLoading">Whether or not to perform the check on the table state for loading,.</param>
  /// <param name="dcDataContainer">The maintained data container.</param>
  /// <param name="dcTable">The maintained table.</param>
  /// <param name="dcPartition">The maintained partition.</param>
  /// <param name="dcTablePartition">The maintained table partition.</param>
  /// <returns>The maintained Data Cache Table Partition Version.</returns>
  [SuppressMessage("ReSharper", "UnusedParameter.Local")]
  [Obfuscation(Feature = "renaming", Exclude = true)]
  private DcTablePartitionVersion MaintainTablePartitionVersion(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string sourceDataContainerId,
    IDataProvider dataSourceProvider,
    string partitionName,
    ObjectDefinition objectDefinition,
    decimal version,
    YieldedResultSet yieldedResultSetSample,
    int? numberOfRows,
    int? estimatedSizeCharacters,
    string refreshOrigin,
    bool checkTableReadyForLoading,
    out DcDataContainer dcDataContainer,
    out DcTable dcTable,
    out DcPartition dcPartition,
    out DcTablePartition dcTablePartition
  )
  {
    // Both argument checks come before the try, so dataSourceProvider is non-null whenever the
    // catch below reads its Abbreviation.
    if (dataSourceProvider == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch285", "Missing data source provider.");
    }

    // The DraretroBasicUtility.DataContainerIdBeforeSet value is rejected before any metadata is read
    // or written.
    if (sourceDataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
    {
      // Thrown outside the try, so this exception gets none of the extra Data entries the catch
      // below adds.
      throw new DraritixSystemException(owner, executionOptions, "itgendci246", "The data container has an invalid value '" + sourceDataContainerId + "'.");
    }

    try
    {
      // Resolves or creates the table, partition and table partition; all out parameters are
      // assigned here, and their IDs build the lock key and the filters used below.
      dcTablePartition = MaintainTablePartition(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, dataSourceProvider, partitionName, objectDefinition, yieldedResultSetSample, checkTableReadyForLoading,
        out dcDataContainer, out dcTable, out dcPartition);

      var partitionId = dcPartition.Id;

      DcTablePartitionVersion result;

      // string.Intern returns one shared instance for equal text, so every caller asking for the
      // same table, partition and version locks the same object, and only one of them at a time
      // can fetch and insert the row. For table ID 12, partition ID 7 and version 3 the key is
      // "tvn$table12$partition7$version=3". Different versions of the same pair use different keys
      // and don't block each other.
      lock (string.Intern("tvn$table" + dcTable.Id + "$partition" + partitionId + "$version=" + version))
      {
        lock (nhf)
        {
          lock (nhe)
          {
            // Looks only in memory: the table's table partitions for this partition ID, then their
            // versions with the same version number. Reading under nhf and nhe matches the locks
            // held when these two collections are added to.
            result = dcTable.TablePartitions.Where(ps => ps.PtnId == partitionId).SelectMany(ps => ps.TablePartitionVersions.Where(pv => pv.Version == version)).FirstOrDefault();
          }
        }

        if (result != null)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Table partition version {version:N0} in state '{result.State}' of '{dcTable.FullQualifiedName}' already existed for partition ID {partitionId:N0} ('{dcPartition.Name}').", "itgendci078");

          // Returns the cached object without touching the database; the out parameters still come
          // from MaintainTablePartition.
          return result;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Register and create table partition version {version:N0} of '{dcTable.FullQualifiedName}' for partition ID {partitionId:N0} ('{dcPartition.Name}').", "itgendci079");

        // One field collection describes the columns of the table partition versions metadata
        // table and serves the fetch filter, the insert and the mapping to
        // DcTablePartitionVersion.
        var fields = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetTablePartitionVersionsTableName());
        var tgeIdField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal"));
        var ptnIdField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "ptn_id", "decimal"));
        var stateField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "state", "string"));
        var versionField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "version", "int32"));
        var countRowsField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows", "int32"));
        var estimatedSizeCharactersField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "estimated_size_characters", "int64"));
        var seedingApproachUsedField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_approach_used", "char"));
        var seedingParameterUsed1Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_1", "string"));
        var seedingParameterUsed2Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_2", "string"));
        var seedingParameterUsed3Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_3", "string"));
        var seedingParameterUsed4Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_4", "string"));
        var seedingParameterUsed5Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_used_5", "string"));
        var activeFlagField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "active_flag", "char"));
        var refreshOriginField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "refresh_origin", "char"));

        var query =
          new QueryObject();
        // Table ID, partition ID and version together select the single row this version owns; the
        // same query object is reused for the read-back after the insert.
        query.AddFilter(owner, executionOptions, tgeIdField, CompareOperator.Equals, dcTable.Id);
        query.AddFilter(owner, executionOptions, ptnIdField, CompareOperator.Equals, partitionId);
        query.AddFilter(owner, executionOptions, versionField, CompareOperator.Equals, version);

        // This fetch runs only when memory had no match; any status other than success ends in
        // itgendch012.
        var (actionResult, tableStructuresDefinitionPartitionVersions, _) = BackingDatabaseProvider.Fetch(owner, executionOptions, sqlExecutionStep, fields, query, null, false, false, 0, false);

        // Every fetch against the metadata table is counted, so creating a version adds two
        // selects and one insert to the statistics.
        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-select", 1);

        if (!actionResult.IsSuccessState())
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch012", $"Invalid result status '{actionResult}'.");
        }

        // Inserts only when the fetch returned a data list that is empty; a row already in the
        // database but not yet in memory is reused as it stands.
        if (tableStructuresDefinitionPartitionVersions?.Data != null && tableStructuresDefinitionPartitionVersions.Data.Count == 0)
        {
          var parameterList = new ParameterList();
          parameterList.Add(owner, executionOptions, tgeIdField.Name, "decimal", dcTable.Id);
          parameterList.Add(owner, executionOptions, ptnIdField.Name, "decimal", dcPartition.Id);
          // A new version starts with state 'I' and active flag 'N', and stores the row count and
          // size estimate passed in by the caller.
          parameterList.Add(owner, executionOptions, stateField.Name, "string", 'I');
          parameterList.Add(owner, executionOptions, versionField.Name, "int32", version);
          parameterList.Add(owner, executionOptions, countRowsField.Name, "int32", numberOfRows);
          parameterList.Add(owner, executionOptions, estimatedSizeCharactersField.Name, "int32", estimatedSizeCharacters);

          // The seeding approach and its five parameters are copied from the table partition, so
          // the version keeps the seeding settings in effect when it was created.
          parameterList.Add(owner, executionOptions, seedingApproachUsedField.Name, "char", dcTablePartition.SeedingApproach);
          parameterList.Add(owner, executionOptions, seedingParameterUsed1Field.Name, "string", dcTablePartition.SeedingParameter1);
          parameterList.Add(owner, executionOptions, seedingParameterUsed2Field.Name, "string", dcTablePartition.SeedingParameter2);
          parameterList.Add(owner, executionOptions, seedingParameterUsed3Field.Name, "string", dcTablePartition.SeedingParameter3);
          parameterList.Add(owner, executionOptions, seedingParameterUsed4Field.Name, "string", dcTablePartition.SeedingParameter4);
          parameterList.Add(owner, executionOptions, seedingParameterUsed5Field.Name, "string", dcTablePartition.SeedingParameter5);
          parameterList.Add(owner, executionOptions, activeFlagField.Name, "char", 'N');
          parameterList.Add(owner, executionOptions, refreshOriginField.Name, "char", refreshOrigin);

          // Both helpers receive the same field collection and parameter list the insert below
          // uses, and both run before it.
          EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, fields, parameterList, "itgendch774");

          // ReSharper disable once PossibleMultipleEnumeration
          EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, fields, parameterList, false);

          var (actionResultForInsert, _) = BackingDatabaseProvider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, fields, parameterList, null, null, null);

          // A failed insert throws before anything is added to the in-memory collection.
          if (!actionResultForInsert.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch013", $"Invalid result status '{actionResultForInsert}'.");
          }

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-insert", 1);

          // Retrieve the inserted.
          var (actionResultRetrieve, tableStructuresDefinitionPartitionsAfterInsert, _) = BackingDatabaseProvider.Fetch(owner, executionOptions, sqlExecutionStep, fields, query, null, false, false, 0, false);

          // The row is read back through the same query, so the mapping works from the stored row
          // rather than from the parameter list.
          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-select", 1);

          if (!actionResultRetrieve.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch014", $"Invalid result status '{actionResultRetrieve}'.");
          }

          // From here the code proceeds exactly as if the first fetch had found the row.
          tableStructuresDefinitionPartitionVersions = tableStructuresDefinitionPartitionsAfterInsert;
        }

        // ReSharper disable once PossibleMultipleEnumeration
        var tableStructuresDefinitionTablePartitionVersions = tableStructuresDefinitionPartitionVersions.MapTo<DcTablePartitionVersion>(owner, executionOptions, sqlExecutionStep, null, sourceEntityFieldCollection: fields).ToList();

        // Mapping must yield exactly one version; zero or several rows for the same table,
        // partition and version end in itgendch369 with the row count in the message.
        if (tableStructuresDefinitionTablePartitionVersions == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch368", $"Could not determine table partition version mapping for table ID {dcTable.Id:N0}, partition {partitionId:N0} and version {version}.");
        }

        if (tableStructuresDefinitionTablePartitionVersions.Count != 1)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch369", $"Could not determine table partition version mapping for table ID {dcTable.Id:N0}, partition {partitionId:N0} and version {version}. Retrieved {tableStructuresDefinitionTablePartitionVersions.Count:N0} rows.");
        }

        result = tableStructuresDefinitionTablePartitionVersions.Single();

        // The link to the table partition is set before ChangeVersionLast and ClearCountsCache
        // receive the version.
        result.SetTablePartition(dcTablePartition);

        // A version above the last one issued raises it on the table partition's row, which a
        // refresh numbers its next version from.
        if (!(result.Version <= dcTablePartition.VersionLastIssued))
        {
          // Example: with VersionLastIssued at 4, a version 5 triggers this call, while a version
          // 3 or 4 does not.
          ChangeVersionLast(owner, executionOptions, sqlExecutionStep, result);
        }

        // Runs for every version that reaches this point, whether it was just inserted or found
        // already stored in the database.
        ClearCountsCache(owner, executionOptions, sqlExecutionStep, result);

        lock (nhe)
        {
          // The version becomes visible in memory last, only after the database work and the
          // version bookkeeping succeeded; if any earlier step throws, the next call repeats the
          // database check.
          dcTablePartition.TablePartitionVersions.Add(result);
        }
      }

      return result;
    }
    catch (Exception e)
    {
      // These keys carry a prefix of their own, distinct from the keys MaintainTablePartition
      // adds, so when the nested call fails both sets of context end up on the same exception.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-version-data-container-id", sourceDataContainerId);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-version-provider-abbreviation", dataSourceProvider.Abbreviation);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-version-partition-name", partitionName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-version-version", version);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-version-number-of-rows", numberOfRows);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-version-estimated-size-characters", estimatedSizeCharacters);

      // A bare throw rethrows the same exception object with its original stack trace.
      throw;
    }
  }

  /// <summary>
  /// Maintains a pair consisting of table and partition if not yet present.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="sqlExecutionStep">Statement for which execution the maintenance is performed.</param>
  /// <param name="sourceDataContainerId">The source data container ID for the optional copy operation.</param>
  /// <param name="dataSourceProvider">The data source provider.</param>
  /// <param name="partitionName">For instance the cd_id in Planon.</param>
  /// <param name="objectDefinition">The meta-data of the table to maintain.</param>
  /// <param name="yieldedResultSetSample">Result that was retrieved from the source table for determining the database type mapping.</param>
  /// <param name="checkTableReadyForLoading">Whether or not to perform the check on the table state for loading,.</param>
  /// <param name="dcDataContainer">The data container where the table is stored.</param>
  /// <param name="dcTable">The maintained table.</param>
  /// <param name="dcPartition">The maintained partition.</param>
  /// <returns>The maintained Data Cache Table Partition.</returns>
  [SuppressMessage("ReSharper", "UnusedParameter.Local")]
  private DcTablePartition MaintainTablePartition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string sourceDataContainerId,
    IDataProvider dataSourceProvider,
    string partitionName,
    ObjectDefinition objectDefinition,
    YieldedResultSet yieldedResultSetSample,
    bool checkTableReadyForLoading,
    out DcDataContainer dcDataContainer,
    out DcTable dcTable,
    out DcPartition dcPartition
  )
  {
    // Same preconditions as the version method, plus objectDefinition, which MaintainTable and
    // MaintainPartition both receive.
    if (dataSourceProvider == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch286", "Missing data source provider.");
    }

    if (objectDefinition == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch287", "Missing object definition.");
    }

    // Like the checks above, this one is outside the try and so gets no Data entries from the
    // catch.
    if (sourceDataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci247", "The data container has an invalid value '" + sourceDataContainerId + "'.");
    }

    try
    {
      // The table is maintained before the partition; both must exist because their IDs form the
      // lock key and the row filter. The out dcDataContainer is assigned by MaintainTable.
      dcTable = MaintainTable(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, dataSourceProvider, objectDefinition, true, yieldedResultSetSample, checkTableReadyForLoading, out dcDataContainer);
      dcPartition = MaintainPartition(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, partitionName, objectDefinition, true);

      var partitionId = dcPartition.Id;

      DcTablePartition result;
      // This method resolves the backing database through LookupBackingDatabaseProvider, while the
      // version method uses the BackingDatabaseProvider property.
      var dataCacheProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

      // Per-pair lock: for table ID 12 and partition ID 7 the interned key is
      // "tpn$table12$partition7". Its prefix differs from the version keys, so a table partition
      // and a version never share a lock object.
      lock (string.Intern("tpn$table" + dcTable.Id + "$partition" + partitionId))
      {
        lock (nhf)
        {
          // Only nhf is taken here because only the table's list of table partitions is read.
          result = dcTable.TablePartitions.Where(ps => ps.PtnId == partitionId).FirstOrDefault();
        }

        if (result != null)
        {
          // An existing table partition is returned as is; its seeding and retention values are
          // not touched.
          DraritixTrace.WriteLine(owner, executionOptions, $"Table partition of '{dcTable.FullQualifiedName}' already existed for partition ID {partitionId:N0} ('{dcPartition.Name}').", "itgendci080");
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Register and create table partition of '{dcTable.FullQualifiedName}' for partition ID {partitionId:N0} ('{dcPartition.Name}').", "itgendci081");

          // The column set covers the table partition metadata row: seeding settings, activation
          // dates for the three seeding approaches, retention seconds and row count check limits.
          var fields = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetTablePartitionsTableName());
          var tgeIdField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal"));
          var ptnIdField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "ptn_id", "decimal"));
          var seedingApproachField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_approach", "char"));
          var seedingParameter1Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_1", "string"));
          var seedingParameter2Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_2", "string"));
          var seedingParameter3Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_3", "string"));
          var seedingParameter4Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_4", "string"));
          var seedingParameter5Field = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "seeding_parameter_5", "string"));
          var dateTrickleActivatedField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_trickle_activated", "datetime"));
          var dateCopyActivatedField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_copy_activated", "datetime"));
          var dateSmartActivatedField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_smart_activated", "datetime"));
          var secondsBeforeDroppableField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_before_droppable", "decimal"));
          var secondsBeforeObsoleteField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_before_obsolete", "decimal"));
          var secondsMetadataIsDroppableField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_metadata_is_droppable", "decimal"));
          var checkCountRowsMinimumValueField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "check_count_rows_min", "decimal"));
          var checkCountRowsMaximumValueField = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "check_count_rows_max", "decimal"));

          var query =
            new QueryObject();
          query.AddFilter(owner, executionOptions, tgeIdField, CompareOperator.Equals, dcTable.Id);
          query.AddFilter(owner, executionOptions, ptnIdField, CompareOperator.Equals, partitionId);

          // Runs only on a memory miss; any status other than success ends in itgendch126.
          var (actionResult, tableStructuresDefinitionPartitions, _) = dataCacheProvider.Fetch(owner, executionOptions, sqlExecutionStep, fields, query, null, false, false, 0, false);

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-select", 1);

          if (!actionResult.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch126", $"Invalid result status '{actionResult}'.");
          }

          // As in the version method, only an empty data list leads to an insert.
          if (tableStructuresDefinitionPartitions?.Data != null && tableStructuresDefinitionPartitions.Data.Count == 0)
          {
            var parameterList = new ParameterList();
            parameterList.Add(owner, executionOptions, tgeIdField.Name, "decimal", dcTable.Id);
            parameterList.Add(owner, executionOptions, ptnIdField.Name, "decimal", dcPartition.Id);
            // The new table partition starts with seeding approach 'C', and the switch below
            // stamps the activation date column belonging to that approach with the current UTC
            // time.
            var seedingApproach = 'C';

            parameterList.Add(owner, executionOptions, seedingApproachField.Name, "char", seedingApproach);

            switch (seedingApproach)
            {
              case 'C':
                parameterList.Add(owner, executionOptions, dateCopyActivatedField.Name, "datetime", DateTime.UtcNow);

                break;
              case 'S':
                parameterList.Add(owner, executionOptions, dateSmartActivatedField.Name, "datetime", DateTime.UtcNow);

                break;
              case 'T':
                parameterList.Add(owner, executionOptions, dateTrickleActivatedField.Name, "datetime", DateTime.UtcNow);

                break;
            }

            // All five seeding parameters start empty; each later version copies them from this
            // row into its own seeding-used columns.
            parameterList.Add(owner, executionOptions, seedingParameter2Field.Name, "string", null);
            parameterList.Add(owner, executionOptions, seedingParameter1Field.Name, "string", null);
            parameterList.Add(owner, executionOptions, seedingParameter3Field.Name, "string", null);
            parameterList.Add(owner, executionOptions, seedingParameter4Field.Name, "string", null);
            parameterList.Add(owner, executionOptions, seedingParameter5Field.Name, "string", null);
            // Retention seconds and row count limits are copied from the table, so each new table
            // partition starts with its table's settings.
            parameterList.Add(owner, executionOptions, secondsBeforeDroppableField.Name, "decimal", dcTable.SecondsBeforeDroppable);
            parameterList.Add(owner, executionOptions, secondsBeforeObsoleteField.Name, "decimal", dcTable.SecondsBeforeObsolete);
            parameterList.Add(owner, executionOptions, secondsMetadataIsDroppableField.Name, "decimal", dcTable.SecondsMetadataIsDroppable);
            parameterList.Add(owner, executionOptions, checkCountRowsMinimumValueField.Name, "decimal", dcTable.CheckCountRowsMinimumValue);
            parameterList.Add(owner, executionOptions, checkCountRowsMaximumValueField.Name, "decimal", dcTable.CheckCountRowsMaximumValue);

            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, dataCacheProvider, fields, parameterList, "itgendch775");

            // ReSharper disable once PossibleMultipleEnumeration
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, dataCacheProvider, fields, parameterList, false);

            // Unlike the version insert, this one passes partitionName to
            // InsertReturnAffectedCount.
            var (actionResultForInsert, _) = dataCacheProvider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, fields, parameterList, partitionName, null, null);

            if (!actionResultForInsert.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions, "itgendch127", $"Invalid result status '{actionResultForInsert}'.");
            }

            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-insert", 1);

            // Retrieve the inserted.
            var (actionResultRetrieve, tableStructuresDefinitionPartitionsAfterInsert, _) = dataCacheProvider.Fetch(owner, executionOptions, sqlExecutionStep, fields, query, null, false, false, 0, false);

            // Reads the inserted row back with the same filter, so the mapped object reflects the
            // stored row.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-select", 1);

            if (!actionResultRetrieve.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions, "itgendch128", $"Invalid result status '{actionResultRetrieve}'.");
            }

            tableStructuresDefinitionPartitions = tableStructuresDefinitionPartitionsAfterInsert;
          }

          // ReSharper disable once PossibleMultipleEnumeration
          var tableStructuresDefinitionTablePartitions = tableStructuresDefinitionPartitions.MapTo<DcTablePartition>(owner, executionOptions, sqlExecutionStep, null, sourceEntityFieldCollection: fields).ToList();

          if (tableStructuresDefinitionTablePartitions == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch370", $"Could not determine table partition mapping for table ID {dcTable.Id:N0} and partition {partitionId:N0}.");
          }

          // Exactly one row is required for the pair; any other count fails with itgendch371 and
          // reports how many rows were found.
          if (tableStructuresDefinitionTablePartitions.Count != 1)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch371", $"Could not determine table partition mapping for table ID {dcTable.Id:N0} and partition {partitionId:N0}. Found {tableStructuresDefinitionTablePartitions.Count:N0} rows.");
          }

          result = tableStructuresDefinitionTablePartitions.Single();

          // Table and Partition are set before the object becomes visible in the table's list.
          result.Table = dcTable;
          result.Partition = dcPartition;

          lock (nhf)
          {
            // Added under nhf, the same lock the lookup above reads with, while the pair's key
            // lock is still held, so a second caller for the same pair then finds it in memory.
            dcTable.TablePartitions.Add(result);
          }
        }
      }

      return result;
    }
    catch (Exception e)
    {
      // These keys use their own prefix so that, when this method is called from
      // MaintainTablePartitionVersion, they sit beside that method's keys on the same exception.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-data-container-id", sourceDataContainerId);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-provider-abbreviation", dataSourceProvider.Abbreviation);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-partition-partition-name", partitionName);

      throw;
    }
  }
}
