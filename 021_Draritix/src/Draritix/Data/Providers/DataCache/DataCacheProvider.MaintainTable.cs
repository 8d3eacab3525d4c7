/*
 * Looks up how a source table is registered in the cache for a data container, registers it on
 * demand, and then maintains the table's facts storage. MaintainTable first checks the container's
 * in-memory Tables dictionary. On a miss it queries the backing metadata table by container ID and
 * full qualified name; with autoCreate it inserts a new row with a random table code, derived
 * table and view names, and settings, then reads that row back. The mapped DcTable is cached in
 * the container, after which the object's columns are mapped and EnsureFactsTableExists runs.
 * GetOverallViewName, CalculatePartitionViewPrePostFixes, CutOutStringWithEllipsis and Expand
 * build the logical view names from configured templates whose tags are filled from an expansion
 * map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Draritix.Basics;

// ReSharper disable ConvertClosureToMethodGroup

#pragma warning disable CA1834 // Consider using 'StringBuilder.Append(char)' when applicable
namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Provides an anonymous provider with caching.
/// </summary>
public partial class DataCacheProvider
{
  [Obfuscation(Feature = "renaming", Exclude = true)]
  private DcTable MaintainTable(
    GlobalState                                        owner
    , ExecutionOptions                                 executionOptions
    , SqlExecutionStep?                                sqlExecutionStep
    , string?                                          sourceDataContainerId
    , IDataProvider                                    dataSourceProvider
    , ObjectDefinition                                 objectDefinition
    , bool                                             autoCreate
    , YieldedResultSet?                                yieldedResultSetSample
    , bool                                             checkTableReadyForLoading
    , out DcDataContainer                              dcDataContainer)
  {
    // Every failure, including the argument checks below, goes through the catch at the end, which
    // attaches the container ID, provider abbreviation and autoCreate flag to the exception before
    // rethrowing it.
    try
    {
      // The three inputs are checked up front because each is used below without further null
      // checks: the ID keys the container lookup, and the definition and provider feed names and
      // columns.
      if (string.IsNullOrEmpty(sourceDataContainerId))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch072", "Missing data container ID.");
      }

      if (objectDefinition is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch073", "Missing object definition.");
      }

      if (dataSourceProvider is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch284", "Missing data source provider.");
      }

      // The container is resolved, and possibly created when autoCreate is set, before any table
      // work, and the out parameter is assigned here so every path that returns has set it.
      dcDataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, autoCreate);

      DcTable? dcTable;

      // This one name serves three roles: the key in the container's Tables dictionary, part of
      // the per-table lock name, and the call_safe_name filter value in the metadata query.
      var tableName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
      // string.Intern returns the same instance for equal strings, so two callers working on the
      // same table name lock the same object, while different tables do not block each other.
      var mutexNameTable = string.Intern($"tbe$table{tableName}");

      // The backing provider is resolved outside the per-table lock, so it is looked up even when
      // the cache already holds the table.
      var backingProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

      // The per-table lock stays held from the cache lookup through the query, any insert and the
      // cache store, so two callers cannot register the same table twice.
      lock (mutexNameTable)
      {
        // nhd guards the container's Tables dictionary and is held only for this short lookup.
        // Other tables' callers can therefore still use the dictionary while this one queries the
        // backing store.
        lock (nhd)
        {
          dcDataContainer.Tables.TryGetValue(tableName, out dcTable);
        }

        if (dcTable is null)
        {
          // On a cache miss, a field collection for the metadata table of tables is built on each
          // call. The variables below keep the added columns so their names can be reused for the
          // filters and the new row.
          var tableFieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetTablesTableName());

          var dcrIdDatabaseColumn                     = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "dcr_id", "decimal"));
          var tableCodeDatabaseColumn                 = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "table_code", "string"));
          var defaultTableNameOrPostfixDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "facts_table_name", "string"));
          var ukTableNameDatabaseColumn               = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "history_table_name", "string"));
          var callSafeNameDatabaseColumn              = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "call_safe_name", "string"));

          var logicalViewOverallViewActiveDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_active_flag", "string"));
          var logicalViewPartitionViewActiveDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_ptn_active_flag", "string"));

          var logicalViewOverallViewNameDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_view_name", "string"));
          var logicalViewPartitionViewNamePrefixDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_ptn_view_name_prefix", "string"));
          var logicalViewPartitionViewNamePostfixDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_ptn_view_name_postfix", "string"));

          var indexFactsTablesFlagDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "index_facts_table_flag", "string"));
          var indexHistoryTablesFlagDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "index_history_table_flag", "string"));

          var secondsBeforeDroppableDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_before_droppable", "decimal"));
          var secondsBeforeObsoleteDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_before_obsolete", "decimal"));
          var secondsMetadataIsDroppableDatabaseColumn = tableFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_metadata_is_droppable", "decimal"));

          var queryObject = new QueryObject();

          // The two equality filters select the registration of this table name inside this data
          // container, so at most one row is expected.
          queryObject.AddFilter
          (
            owner,
            executionOptions,
            dcrIdDatabaseColumn,
            CompareOperator.Equals,
            dcDataContainer.Id
          );

          queryObject.AddFilter
          (
            owner,
            executionOptions,
            callSafeNameDatabaseColumn,
            CompareOperator.Equals,
            tableName
          );

          // The metadata row is fetched even when autoCreate is set, because creation happens only
          // when this query returns no rows.
          var (resultStatus, resultSet, _) = backingProvider.Fetch
                                             (
                                              owner,
                                              executionOptions,
                                              sqlExecutionStep,
                                              tableFieldCollection,
                                              queryObject,
                                              null,
                                              true,
                                              false,
                                              0,
                                              false
                                             );

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-select", 1);

          if (!resultStatus.IsSuccessState())
          {
            throw new DraritixSystemException(owner,
                                               executionOptions,
                                               "itgendch009",
                                               $"Invalid result status '{resultStatus}'.");
          }

          // A non-null but empty Data means the table is not registered yet for this container. A
          // null Data skips both this branch and the empty check further down.
          if (resultSet?.Data is not null && resultSet.Data.Count == 0)
          {
            if (autoCreate)
            {
              // The read lock on cacheLock guards enumeration of dataContainers across all
              // containers, a different scope from nhd, which covers one container's Tables.
              cacheLock.EnterReadLock();

              string[] cacheCodes;
              try
              {
                // Collects the table codes of every table in every cached container so that the
                // new code does not collide with any of them.
                cacheCodes = this.dataContainers.SelectMany(kvp => kvp.Value.Tables.Select(kvpInner => kvpInner.Value.TableCode))
                                .ToArray();
              }
              finally
              {
                cacheLock.ExitReadLock();
              }

              // The code drawn here becomes the suffix of both the facts and history table names
              // and the fallback for the partition view prefix.
              var randomTableCode = GenerateUniqueRandomText(owner, executionOptions, sqlExecutionStep, cacheCodes, 100);

              DraritixTrace.WriteLine
              (
               owner,
               executionOptions,
               $"Register table '{tableName}' for data container ID '{sourceDataContainerId}' with table code '{randomTableCode}'.",
               "itgendci225"
              );

              var newDatabaseRowNew = new ParameterList();

              newDatabaseRowNew.Add(owner, executionOptions, dcrIdDatabaseColumn.Name, "decimal", dcDataContainer.Id);

              newDatabaseRowNew.Add(owner, executionOptions, callSafeNameDatabaseColumn.Name, "string", tableName);

              newDatabaseRowNew.Add(owner, executionOptions, tableCodeDatabaseColumn.Name, "string", randomTableCode);

              // The facts table name is the facts prefix plus the random code, lowercased. The
              // history table name at the next step uses the same code with the history prefix, so
              // both tables of one registration share the code.
              var defaultTableNameOrPostfixCreated = ApplicationPrefixFacts + randomTableCode;
              defaultTableNameOrPostfixCreated = defaultTableNameOrPostfixCreated.ToLower();
              newDatabaseRowNew.Add(owner, executionOptions, defaultTableNameOrPostfixDatabaseColumn.Name, "string",
                                    defaultTableNameOrPostfixCreated);

              var ukTableNameCreated = ApplicationPrefixHistory + randomTableCode;
              ukTableNameCreated = ukTableNameCreated.ToLower();
              newDatabaseRowNew.Add(owner, executionOptions, ukTableNameDatabaseColumn.Name, "string",
                                    ukTableNameCreated);

              if (string.IsNullOrEmpty(tableName))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgendch100",
                                                   "Full qualified name missing.");
              }

              if (string.IsNullOrEmpty(randomTableCode))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgendch101", "Table code missing.");
              }

              // A logical view is marked active only when both the default setting and the license
              // switch allow it. Either one being false stores 'N'.
              var newValueLogicalViewOverallViewActive =
                DefaultLogicalViewOverallViewActiveDefault && SoftLicenseValidation.AllowDraritixSqlDCLogicalView;

              newDatabaseRowNew.Add(owner, executionOptions, logicalViewOverallViewActiveDatabaseColumn.Name,
                                    "char",
                                    newValueLogicalViewOverallViewActive ? 'Y' : 'N');

              var newValueLogicalViewPartitionViewActive = DefaultLogicalViewPartitionViewActiveDefault &&
                                                           SoftLicenseValidation.AllowDraritixSqlDCLogicalView;

              newDatabaseRowNew.Add(owner, executionOptions, logicalViewPartitionViewActiveDatabaseColumn.Name,
                                    "char",
                                    newValueLogicalViewPartitionViewActive ? 'Y' : 'N');

              // The index flags copy the current defaults into the row, so each registration keeps
              // the values it was created with.
              var newValueIndexFactsTablesFlag = DefaultIndexFactsTablesFlag;
              newDatabaseRowNew.Add(owner, executionOptions, indexFactsTablesFlagDatabaseColumn.Name,
                                    "char", newValueIndexFactsTablesFlag ? 'Y' : 'N');

              var newValueIndexHistoryTablesFlag = DefaultIndexHistoryTablesFlag;
              newDatabaseRowNew.Add(owner, executionOptions, indexHistoryTablesFlagDatabaseColumn.Name,
                                    "char",
                                    newValueIndexHistoryTablesFlag ? 'Y' : 'N');

              // The three time settings are stored per table at creation, next to the flags.
              newDatabaseRowNew.Add(owner, executionOptions, secondsBeforeDroppableDatabaseColumn.Name, "decimal",
                                    SettingsSecondsBeforeDroppable);

              newDatabaseRowNew.Add(owner, executionOptions, secondsBeforeObsoleteDatabaseColumn.Name, "decimal",
                                    SettingsSecondsBeforeObsolete);

              newDatabaseRowNew.Add(owner, executionOptions, secondsMetadataIsDroppableDatabaseColumn.Name, "decimal",
                                    SettingsSecondsMetadataIsDroppable);

              // The four tags are replaced in the view name templates by Expand. The environment
              // tag falls back to EnvironmentPrefixAll when no logical-view-specific prefix is
              // set.
              var expansionMap = new Dictionary<string, string>(4);

              expansionMap.AddSafe(owner, executionOptions, "{shortname}", objectDefinition.ShortName);
              expansionMap.AddSafe(owner, executionOptions, "{tablename}", objectDefinition.TableName);
              expansionMap.AddSafe(owner, executionOptions, "{sourceabbreviation}", dataSourceProvider.Abbreviation);
              expansionMap.AddSafe(owner, executionOptions, "{environmentprefix}", EnvironmentPrefixLogicalView ?? EnvironmentPrefixAll);

              // Null makes the first candidate name carry no numeric suffix.
              int? overallViewNameCounter = null;

              HashSet<string> allOverallViewNames;

              // Like the code collection above, this read of the cached tables takes the read lock.
              cacheLock.EnterReadLock();
              try
              {
                // The set holds the overall view names of every table in every cached container,
                // and candidates are compared against it.
                allOverallViewNames = this.dataContainers.SelectMany(kvp => kvp.Value.Tables.Select(kvpInner => kvpInner.Value.LogicalViewOverallViewName)).ToHashSet();
              }
              finally
              {
                cacheLock.ExitReadLock();
              }

              string? newValueLogicalViewOverallViewName;
              // The loop always makes at least one attempt and stops at the first candidate not in
              // the set. For example, if "orders" is taken, the next attempt with counter 2 yields
              // "orders2".
              do
              {
                // The plain TableName of the object definition is used here, not the full
                // qualified name used for the lookup.
                newValueLogicalViewOverallViewName = GetOverallViewName(owner, executionOptions, sqlExecutionStep, expansionMap, dcDataContainer, objectDefinition.TableName, randomTableCode, overallViewNameCounter);

                // The first attempt has no counter; following attempts start at 2.
                if (!overallViewNameCounter.HasValue)
                {
                  overallViewNameCounter = 2;
                }
                else
                {
                  overallViewNameCounter = overallViewNameCounter + 1;
                }
              } while (allOverallViewNames.Contains(newValueLogicalViewOverallViewName));

              // Stores the first free name the loop found.
              newDatabaseRowNew.Add(owner, executionOptions, logicalViewOverallViewNameDatabaseColumn.Name, "string",
                                    newValueLogicalViewOverallViewName);

              // The partition view prefix and postfix are built from the same expansion map, with
              // the new table code as fallback when the prefix template expands to nothing.
              CalculatePartitionViewPrePostFixes(owner, executionOptions, sqlExecutionStep, expansionMap, randomTableCode, out var partitionViewPrefix, out var partitionViewPostfix);

              newDatabaseRowNew.Add(owner, executionOptions,
                                    logicalViewPartitionViewNamePrefixDatabaseColumn.Name, "string",
                                    partitionViewPrefix);
              newDatabaseRowNew.Add(owner, executionOptions,
                                    logicalViewPartitionViewNamePostfixDatabaseColumn.Name, "string",
                                    partitionViewPostfix);

              // Both helpers receive the field collection and row that the insert uses, so they
              // must run before the insert.
              EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingProvider, tableFieldCollection, newDatabaseRowNew, "itgendch773");

              EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingProvider, tableFieldCollection, newDatabaseRowNew, false);
              // A failed insert raises an exception, so the code never goes on to read back a row
              // that was not written.
              var (insertStatus, _) = backingProvider.InsertReturnAffectedCount(owner, executionOptions,
                                                                                sqlExecutionStep, tableFieldCollection,
                                                                                newDatabaseRowNew, null, null, null);

              if (!insertStatus.IsSuccessState())
              {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgendch010",
                                                   $"Invalid result status '{insertStatus}'.");
              }

              // After the insert, the same query is run again so the new registration is mapped
              // through the same path as an existing one.
              IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-insert", 1);

              (resultStatus, resultSet, _) =
                backingProvider.Fetch(owner, executionOptions, sqlExecutionStep, tableFieldCollection, queryObject, null, true, false,
                                    0, false);

              if (!resultStatus.IsSuccessState())
              {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgendch011",
                                                   $"Invalid result status '{resultStatus}'.");
              }

              IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-select", 1);
            }
            else
            {
              // With autoCreate off, a missing registration is only traced here. The empty check
              // below then turns it into an exception.
              DraritixTrace.WriteLine
              (
               owner,
               executionOptions,
               $"The table '{tableName}' for data container ID '{sourceDataContainerId}' was not registered; auto created is disabled.",
               "itgendci223"
              );
            }
          }

          // An empty result here means either autoCreate was off or the row just inserted could
          // not be read back.
          if (resultSet?.Data is not null && resultSet.Data.Count == 0)
          {
            throw new DraritixSystemException(owner,
                                               executionOptions,
                                               "itgendch074",
                                               $"Could not find table for data container ID '{sourceDataContainerId}' with name '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
          }

          // Each returned row is mapped to a DcTable through the metadata field collection.
          var dcTables = resultSet.MapTo<DcTable>(owner, executionOptions, sqlExecutionStep, null, tableFieldCollection).ToList();

          if (dcTables is null)
          {
            throw new DraritixSystemException(owner,
                                               executionOptions,
                                               "itgendch366",
                                               $"Could not determine table mapping for table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' in data container with ID '{sourceDataContainerId}'.");
          }

          // Exactly one row is required. Two registrations with the same container ID and name
          // fail here, with the count in the message, for example "Found 2 rows."
          if (dcTables.Count != 1)
          {
            throw new DraritixSystemException(owner,
                                               executionOptions,
                                               "itgendch367",
                                               $"Could not determine table mapping for table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' in data container with ID '{sourceDataContainerId}'. Found {dcTables.Count:N0} rows.");
          }

          dcTable = dcTables.Single();
          // Links the mapped table back to its container before it is cached, so cached tables
          // carry their container.
          dcTable.DataContainer = dcDataContainer;

          // nhd is taken again only for the write. Assigning through the indexer replaces an entry
          // that may have appeared since the lookup, whereas Add would throw on a duplicate key.
          lock (nhd)
          {
#pragma warning disable CA1854
            if (dcDataContainer.Tables.ContainsKey(tableName))
            {
              dcDataContainer.Tables[tableName] = dcTable;
            }
            else
            {
              dcDataContainer.Tables.Add(tableName, dcTable);
            }
#pragma warning restore CA1854
          }
        }
      }

      // Column maintenance runs after the per-table lock is released, for cached and newly
      // registered tables alike, on every call.
      var columnDefinitionObjects =
        GetObjectColumns(owner, executionOptions, sqlExecutionStep, objectDefinition, dataSourceProvider);

      // The same column name mapping is passed to BuildFactFields (through the cloned columns) and
      // to EnsureFactsTableExists, so both work with the same column names.
      var callbackColumnMetadataMaintained = CreateObfuscatedColumnNames
                                             (
                                              owner,
                                              executionOptions,
                                              sqlExecutionStep,
                                              columnDefinitionObjects,
                                              "columns-maintain-" + objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                              30,
                                              "d"
                                             );

      var tableColumns = BuildFactFields
                         (
                          owner,
                          executionOptions,
                          sqlExecutionStep,
                          dcTable,
                          // Under the facts column names of the mapping above, as the load maps the rows to them (.FactsOnePartition.cs).
                          columnDefinitionObjects.Select(c => ((DatabaseColumn)c).Clone(owner, executionOptions, callbackColumnMetadataMaintained.GetFromUnobfuscated(owner, executionOptions, c.Name)))
                         );

      // The optional result set sample is passed along with the columns and the name mapping.
      EnsureFactsTableExists
      (
       owner,
       executionOptions,
       sqlExecutionStep,
       dcTable,
       tableColumns,
       yieldedResultSetSample,
       callbackColumnMetadataMaintained
      );

      // The readiness check is optional. It requires non-empty definition checksums for both the
      // facts and the history table, and an empty facts checksum is reported first.
      if (checkTableReadyForLoading)
      {
        if (string.IsNullOrEmpty(dcTable.TableDefinitionMd5))
          throw new DraritixSystemException
          (
           owner,
           executionOptions,
           "itgendci249",
           "The facts table is not yet ready for loading data."
          );

        if (string.IsNullOrEmpty(dcTable.HistoryTableDefinitionMd5))
          throw new DraritixSystemException
          (
           owner,
           executionOptions,
           "itgendci248",
           "The history table is not yet ready for loading data."
          );
      }

      return dcTable;
    }
    catch (Exception exception)
    {
      // Context keys are attached to exception.Data, and the null-conditional on the provider
      // covers the case where a missing provider caused the failure. The bare throw below keeps
      // the original stack trace.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-data-container-id", sourceDataContainerId);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-provider-abbreviation", dataSourceProvider?.Abbreviation);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-auto-create", autoCreate);

      throw;
    }
  }

  /// <summary>
  /// Determines the name of the Overall View on the table name and its current settings.
  /// This function requires a valid identification in the dataset.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="sqlExecutionStep">The sql execution step.</param>
  /// <param name="expansionMap">The map to use for tag expansion.</param>
  /// <param name="dcDataContainer">The data container.</param>
  /// <param name="tableName">The object name.</param>
  /// <param name="randomTableCode">The random chosen identification of a backing table.</param>
  /// <param name="counter">A counter to be able to generate multiple possibilities of the name.</param>
  public string? GetOverallViewName
  (
    GlobalState                owner
    , ExecutionOptions         executionOptions
    , SqlExecutionStep?        sqlExecutionStep
    , Dictionary<string,string> expansionMap
    , DcDataContainer?         dcDataContainer
    , string?                  tableName
    , string?                  randomTableCode
    , int?                     counter
  )
  {
    // The backing database is ensured open before templates are expanded.
    // CalculatePartitionViewPrePostFixes does the same.
    EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

    // Global and container-level prefix and postfix templates are expanded with the same map.
    // Container-level parts are null when no container is given.
    var viewNamePrefix  = Expand(owner, executionOptions, sqlExecutionStep, DefaultLogicalViewOverallViewNamePrefix,  expansionMap);
    var viewNamePostfix = Expand(owner, executionOptions, sqlExecutionStep, DefaultLogicalViewOverallViewNamePostfix, expansionMap);

    var viewNameContainerPrefix  = dcDataContainer is null ? null : Expand(owner, executionOptions, sqlExecutionStep, dcDataContainer.LogicalViewOverallViewsNamePrefix,  expansionMap);
    var viewNameContainerPostfix = dcDataContainer is null ? null : Expand(owner, executionOptions, sqlExecutionStep, dcDataContainer.LogicalViewOverallViewsNamePostfix, expansionMap);

    // The candidate is the global prefix, the container prefix, the table name, the container
    // postfix and the global postfix in that order. Null parts add nothing, so with only a prefix
    // "v_" and table "orders" the result is "v_orders".
    var generatedOverallViewNamePossibility = new StringBuilder(64);
    generatedOverallViewNamePossibility.Append(viewNamePrefix);
    generatedOverallViewNamePossibility.Append(viewNameContainerPrefix);
    generatedOverallViewNamePossibility.Append(tableName);
    generatedOverallViewNamePossibility.Append(viewNameContainerPostfix);
    generatedOverallViewNamePossibility.Append(viewNamePostfix);
    // The counter digits are appended directly with no separator, after all postfixes.
    if (counter.HasValue)
    {
      generatedOverallViewNamePossibility.Append(counter);
    }

    var newValueLogicalViewOverallViewName = generatedOverallViewNamePossibility.ToString();
    if (newValueLogicalViewOverallViewName is { } )
    {
      // The candidate is lowercased before DetermineViewRealName receives it, and that method's
      // result is what gets returned.
      newValueLogicalViewOverallViewName = newValueLogicalViewOverallViewName.ToLower();

      newValueLogicalViewOverallViewName = DetermineViewRealName(owner, executionOptions, sqlExecutionStep, newValueLogicalViewOverallViewName);
    }

    return newValueLogicalViewOverallViewName;
  }

  /// <summary>
  /// Determines the pre- and postfix of the Partition View on the table name and its current settings.
  /// This function requires a valid identification in the dataset.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="sqlExecutionStep">The sql execution step.</param>
  /// <param name="expansionMap">The map to use for tag expansion.</param>
  /// <param name="randomTableCode">The random chosen identification of a backing table.</param>
  /// <param name="partitionViewPrefix">The generated prefix.</param>
  /// <param name="partitionViewPostfix">The generated postfix.</param>
  public void CalculatePartitionViewPrePostFixes
  (
    GlobalState                owner
    , ExecutionOptions         executionOptions
    , SqlExecutionStep?        sqlExecutionStep
    , Dictionary<string,string> expansionMap
    , string?                  randomTableCode
    , out string?              partitionViewPrefix
    , out string?              partitionViewPostfix
  )
  {
    EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

    // Both parts come from the default partition view templates after tag expansion. Unlike the
    // overall view name, no container-level template is involved.
    partitionViewPrefix  = Expand(owner, executionOptions, sqlExecutionStep, DefaultLogicalViewPartitionViewNamePrefix,  expansionMap);
    partitionViewPostfix = Expand(owner, executionOptions, sqlExecutionStep, DefaultLogicalViewPartitionViewNamePostfix, expansionMap);

    // A non-empty prefix is lowercased and kept as is up to 16 characters. A prefix of exactly 16
    // characters is not cut.
    if (!string.IsNullOrEmpty(partitionViewPrefix))
    {
      partitionViewPrefix = partitionViewPrefix.ToLower();

      if (partitionViewPrefix.Length > 16)
      {
        // For longer prefixes, the first five characters of the checksum of the lowercased prefix,
        // lowercased, are passed as the marker text for shortening. Equal prefixes therefore get
        // equal markers.
        var cd5 = Encryption.DetermineChecksum(owner, executionOptions, partitionViewPrefix).Substring(0, 5).ToLower();
        partitionViewPrefix = CutOutStringWithEllipsis(owner, executionOptions, sqlExecutionStep, cd5, partitionViewPrefix, 16);
      }
    }
    else
    {
      Encryption.DetermineChecksum(owner, executionOptions, partitionViewPrefix).Substring(0, 5).ToLower();
      // A null or empty prefix is replaced by the random table code, cut to 16 characters and
      // lowercased, through the empty-string branch of CutOutStringWithEllipsis.
      partitionViewPrefix = CutOutStringWithEllipsis(owner, executionOptions, sqlExecutionStep, randomTableCode, partitionViewPrefix, 16);
    }

    // A null postfix stays null. A non-null postfix is lowercased, and one longer than 4
    // characters is dropped entirely rather than shortened; for example, "_pv" is kept and "_view"
    // becomes null.
    if (partitionViewPostfix is { })
    {
      partitionViewPostfix = partitionViewPostfix.ToLower();

      if (partitionViewPostfix.Length    > 4)
      {
        partitionViewPostfix = null;
      }
    }
  }

  /// <summary>
  /// Returns the string unchanged when it is shorter than the limit, cuts it with the code as
  /// marker text when it is as long or longer, and falls back to the code itself when the string is
  /// empty.
  /// </summary>
  private string? CutOutStringWithEllipsis(GlobalState owner,
                                           ExecutionOptions executionOptions,
                                           SqlExecutionStep? sqlExecutionStep,
                                           string? tablePostfixCode,
                                           string? @string,
                                           int maxStringLength)
  {
    // Limits below 10 are rejected with a translated user message that receives 10 as its
    // parameter.
    if (maxStringLength<10)
    {
      throw new DraritixSqlException(owner, executionOptions, "itgendch124",
                                      StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                                                                     "fenladex_sql_dch124_user_message_par1"),
                                                    10));
    }

    // The code is needed by every remaining branch, either as the marker text or as the
    // replacement value, so it must be present.
    if      (string.IsNullOrEmpty(tablePostfixCode))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch125", "The table code is missing.");
    }

    if      (string.IsNullOrEmpty(@string))
    {
      // With no string, the code is cut to the limit with an empty marker and lowercased using the
      // current culture.
      return tablePostfixCode.CutOutWithEllipsis(maxStringLength, "").ToLower(CultureInfo.CurrentCulture);
    }
    else if (@string.Length < maxStringLength)
    {
      // Only strictly shorter strings pass unchanged; a string exactly at the limit goes to the
      // cutting branch.
      return @string;
    }
    else
    {
      return @string.CutOutWithEllipsis(maxStringLength, tablePostfixCode);
    }
  }

  /// <summary>
  /// Replaces each key of the map that occurs in the template with its value, and returns the
  /// template unchanged when either the map or the template is null.
  /// </summary>
  private string? Expand(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string? prefix, Dictionary<string,string>? expansionMap)
  {
    if (expansionMap == null)
    {
      return prefix;
    }

    if (prefix is null)
    {
      return prefix;
    }

    foreach(var kvp in expansionMap)
    {
      // string.Replace matches ordinally and is case-sensitive, so "{ShortName}" in a template
      // would not match the "{shortname}" key.
      prefix = prefix.Replace(kvp.Key, kvp.Value);
    }

    return prefix;
  }
}
