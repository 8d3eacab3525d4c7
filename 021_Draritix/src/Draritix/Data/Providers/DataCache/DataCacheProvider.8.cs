/*
 * Finds or registers the cache-database metadata row for one source table inside a data container,
 * then makes sure the cache table matches the source columns. The table's full qualified name is
 * the key both in the container's in-memory Tables dictionary and in the call_safe_name metadata
 * column. On a cache miss it queries the metadata table, and with autoCreate it inserts a new row
 * first, with a fresh table code and view names that are unique across all cached containers. The
 * first half of MaintainTable runs only when the in-memory cache has no entry; column mapping and
 * MaintainTableForResultSet run on every call.
 */
using Draritix.Basics;

// ReSharper disable StringLiteralTypo
// ReSharper disable InlineOutVariableDeclaration
// ReSharper disable once CheckNamespace

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Provides cache communication for data sourced through providers.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Returns the cached or newly registered DcTable and, through dcDataContainer, the container it
  /// belongs to. With checkTableReadyForLoading set, it also requires both table definition hashes
  /// to be present. Any exception is rethrown with the container ID, provider abbreviation and
  /// autoCreate flag attached to its Data.
  /// </summary>
  private DcTable MaintainTable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, string sourceDataContainerId, IDataProvider dataSourceProvider, ObjectDefinition objectDefinition, bool autoCreate, YieldedResultSet yieldedResultSetSample, bool checkTableReadyForLoading, out DcDataContainer dcDataContainer)
  {
    ObfuscatedNames fieldNameMapping;

    try
    {
      // Validation comes before dcDataContainer is assigned, which is allowed because these paths
      // leave by throwing rather than returning.
      if (string.IsNullOrEmpty(sourceDataContainerId))
      {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch072", "Missing data container ID.");
      }

      if (objectDefinition == null)
      {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch073", "Missing object definition.");
      }

      if (dataSourceProvider == null)
      {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch284", "Missing data source provider.");
      }

      // The container is resolved first because its Id filters the metadata query and its Tables
      // dictionary is the in-memory cache. autoCreate is passed on, so the container itself can be
      // created here too.
      dcDataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, autoCreate);

      DcTable result;

      // This name is the lookup key below. Two object definitions that yield the same name share
      // one DcTable.
      string nameFullTableForDataContainer = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // Avoid multiple tables for same table name generated.
      string _lockId = $"tbe$table{nameFullTableForDataContainer}";
      // The connection is opened before taking the keyed lock, so the locked section holds only
      // the lookup, fetch and insert work.
      AnsiSqlProviderBase dataCacheInformationProvider = OpenConnectionToCacheDatabase(owner, executionOptions, sqlExecutionStep);

      // The keyed lock covers the whole check-fetch-insert sequence for one table name. syncRoot
      // is released between the lookup and the final store, so this outer lock is what keeps two
      // concurrent callers from both registering the same name.
      using (KeyedLock.Enter(_lockId))
      {
        lock (syncRoot)
        {
          dcDataContainer.Tables.TryGetValue(nameFullTableForDataContainer, out result);
        }

        // Is the data container definition in the cache database?
        if (result == null)
        {
          // The metadata schema is extended with the columns read and written here. Each Add
          // returns the column object, whose Name is reused for filters and insert parameters.
          EntityFieldCollection schemaForTableMetadata = GetCacheTablesMetadataSchema(owner, executionOptions, sqlExecutionStep, tablesMetadataTableName);

          DatabaseColumn columnDataContainerId = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 
            "dcr_id", "decimal"));
          DatabaseColumn columnTableCode = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "table_code", "string"));
          DatabaseColumn columnFactsTableName = schemaForTableMetadata.Add(owner, executionOptions, agec);
          DatabaseColumn columnHistoryTableName = schemaForTableMetadata.Add(owner, executionOptions, aged);
          DatabaseColumn columnCallSafeName = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "call_safe_name", "string"));
          DatabaseColumn columnLvOverallActiveFlag = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_active_flag", "string"));
          DatabaseColumn columnLvPtnActiveFlag = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_ptn_active_flag", "string"));
          DatabaseColumn columnLvOverallViewName = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_view_name", "string"));
          DatabaseColumn columnLvPtnViewNamePrefix = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_ptn_view_name_prefix", "string"));
          DatabaseColumn columnLvPtnViewNamePostfix = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_ptn_view_name_postfix", "string"));
          DatabaseColumn columnIndexFactsTableFlag = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "index_facts_table_flag", "string"));
          DatabaseColumn columnIndexHistoryTableFlag = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "index_history_table_flag", "string"));
          DatabaseColumn columnSecBeforeDroppable = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_before_droppable", "decimal"));
          DatabaseColumn columnSecBeforeObsolete = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_before_obsolete", "decimal"));
          DatabaseColumn columnSecMetadataIsDroppable = schemaForTableMetadata.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "sec_metadata_is_droppable", "decimal"));

          QueryObject qdcqForTableMetadata = new QueryObject();

          // Together the two filters identify one registration: this container's ID plus the
          // table's full name. The same query object is reused for the re-read after insert.
          qdcqForTableMetadata.AddFilter(owner, executionOptions, columnDataContainerId, CompareOperator.EqualTo, dcDataContainer.Id);
          qdcqForTableMetadata.AddFilter(owner, executionOptions, columnCallSafeName, CompareOperator.EqualTo, nameFullTableForDataContainer);

          (ActionResultStatus statusTablesMetadata, ResultSet resultSetTablesMetadata, long _) = dataCacheInformationProvider.Fetch(owner, executionOptions, sqlExecutionStep, schemaForTableMetadata, qdcqForTableMetadata, null, true, false, 0, false);

          this.RecordProviderCall(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-select", 1);

          ResultSet resultCacheTablesMetadata = resultSetTablesMetadata;

          if (!statusTablesMetadata.IsSuccessState())
          {
            throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch009", $"Invalid result status '{statusTablesMetadata}'.");
          }

          // Only a non-null, empty row list counts as not registered. The pattern does not match
          // when the result set or its Data is null.
          if (resultCacheTablesMetadata?.Data is { Count: 0 })
          {
            if (autoCreate)
            {
              // The read lock on slim guards the dictionary of all containers. Codes are gathered
              // from every container so the new code does not clash with any table already cached
              // in memory. Null codes are dropped.
              slim.EnterReadLock();

              string[] existingTableCodes;

              try
              {
                existingTableCodes = dictionary.SelectMany(dataContainerEntry => dataContainerEntry.Value.Tables.Values.Select(table => table.TableCode)).WhereNotNull()
                  .ToArray();
              }
              finally
              {
                slim.ExitReadLock();
              }

              // The existing codes are passed in so the new code avoids them. The same code then
              // derives the physical table names below.
              string strTableCodeNew = GetNewTableCode(owner, executionOptions, sqlExecutionStep, existingTableCodes, 100);

              DraritixTrace.WriteLine(owner, executionOptions, 
                $"Register table '{nameFullTableForDataContainer}' for data container ID '{sourceDataContainerId}' with table code '{strTableCodeNew}'.",
                "itgendci225",
                LoggingLevel.Debug);

              ParameterList parTableMetadata = new ParameterList();

              parTableMetadata.Add(owner, executionOptions, columnDataContainerId.Name, "decimal", dcDataContainer.Id);
              parTableMetadata.Add(owner, executionOptions, columnCallSafeName.Name, "string", nameFullTableForDataContainer);
              parTableMetadata.Add(owner, executionOptions, columnTableCode.Name, "string", strTableCodeNew);

              // The facts table name is the prefix followed by the code, with the whole string
              // lowercased. For a code such as "AB1", the result is factsTablePrefix + "AB1" in
              // lower case. The history table name is built the same way.
              string strOldTableFacts = factsTablePrefix + strTableCodeNew;
              strOldTableFacts = strOldTableFacts.ToLower();
              parTableMetadata.Add(owner, executionOptions, columnFactsTableName.Name, "string", strOldTableFacts);

              string strOldTableHistory = historyTablePrefix + strTableCodeNew;
              strOldTableHistory = strOldTableHistory.ToLower();
              parTableMetadata.Add(owner, executionOptions, columnHistoryTableName.Name, "string", strOldTableHistory);

              if (string.IsNullOrEmpty(nameFullTableForDataContainer))
              {
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch100", "Full qualified name missing.");
              }

              if (string.IsNullOrEmpty(strTableCodeNew))
              {
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch101", "Table code missing.");
              }

              // Each logical view flag is stored as 'Y' only when the default setting is on and
              // the logical view module is licensed. Otherwise it is stored as 'N'.
              bool lvOverallViewActive = DefaultLogicalViewOverallViewActiveDefault && LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView");

              parTableMetadata.Add(owner, executionOptions, columnLvOverallActiveFlag.Name, "char", (lvOverallViewActive ? 'Y' : 'N'));

              bool lvPtnViewActive = DefaultLogicalViewPartitionViewActiveDefault && LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView");

              parTableMetadata.Add(owner, executionOptions, columnLvPtnActiveFlag.Name, "char", (lvPtnViewActive ? 'Y' : 'N'));

              // Index flags and the three second-based retention values come straight from the
              // provider defaults and settings when the row is created, so later changes to those
              // settings do not touch rows already registered.
              bool indexFacts = DefaultIndexFactsTablesFlag;
              
              parTableMetadata.Add(owner, executionOptions, columnIndexFactsTableFlag.Name, "char", (indexFacts ? 'Y' : 'N'));

              bool indexHistory = DefaultIndexHistoryTablesFlag;

              parTableMetadata.Add(owner, executionOptions, columnIndexHistoryTableFlag.Name, "char", (indexHistory ? 'Y' : 'N'));

              parTableMetadata.Add(owner, executionOptions, columnSecBeforeDroppable.Name, "decimal", SettingsSecondsBeforeDroppable);

              parTableMetadata.Add(owner, executionOptions, columnSecBeforeObsolete.Name, "decimal", SettingsSecondsBeforeObsolete);

              parTableMetadata.Add(owner, executionOptions, columnSecMetadataIsDroppable.Name, "decimal", SettingsSecondsMetadataIsDroppable);

              // Now the other properties which require the object definition.

              Dictionary<string, string> vmap = new Dictionary<string, string>(4);

              // These placeholder values are handed to the view-name builders below for
              // substitution in their name templates.
              vmap.AddSafe(owner, executionOptions, "{shortname}", objectDefinition.ShortName);
              vmap.AddSafe(owner, executionOptions, "{tablename}", objectDefinition.TableName);

              vmap.AddSafe(owner, executionOptions, "{sourceabbreviation}", dataSourceProvider.Abbreviation);
              vmap.AddSafe(owner, executionOptions, "{environmentprefix}", environmentPrefix);
              
              int? collisionCount = null;
              // Like the code collection above, this read of the dictionary takes a read lock
              // on slim.
              HashSet<string> knownLvViewNames;

              slim.EnterReadLock();

              try
              {
                knownLvViewNames = dictionary.SelectMany(dataContainerEntry => dataContainerEntry.Value.Tables.Values.Select(table => table.LogicalViewOverallViewName)).ToHashSet();
              }
              finally
              {
                slim.ExitReadLock();
              }

              // The overall view name is rebuilt until it is not among the names already held in
              // memory. The first attempt passes null, then 2, 3 and so on. For example, if both
              // the null and 2 variants are taken, the loop stops at the name built with 3.
              string strViewOverallViewName;
              do
              {
                strViewOverallViewName = GetOverallViewName(owner, executionOptions, sqlExecutionStep, vmap, dcDataContainer, objectDefinition.TableName, strTableCodeNew, collisionCount);
                collisionCount = collisionCount switch
                {
                  null => 2,
                  _ => collisionCount + 1
                };
              } while (knownLvViewNames.Contains(strViewOverallViewName));

              parTableMetadata.Add(owner, executionOptions, columnLvOverallViewName.Name, "string", strViewOverallViewName);

              // The partition view prefix and postfix come from the same placeholder map and table
              // code. Unlike the overall view name, they are not checked against existing names.
              CalculatePartitionViewPrePostFixes(owner, executionOptions, sqlExecutionStep, vmap, strTableCodeNew, out string strTableCodePtnViewPrefix, out string strTableCodePtnViewPostfix);

              parTableMetadata.Add(owner, executionOptions, columnLvPtnViewNamePrefix.Name, "string", strTableCodePtnViewPrefix);

              parTableMetadata.Add(owner, executionOptions, columnLvPtnViewNamePostfix.Name, "string", strTableCodePtnViewPostfix);
              
              // Insert metadata; the physical tables are created when actually used.
              
              this.MaintainTableReadyForUse(owner, executionOptions, sqlExecutionStep, dataCacheInformationProvider, schemaForTableMetadata, parTableMetadata, "itgendch773");

              // The false argument is passed on unchanged to MaintainTableIndexes. This call, like
              // MaintainTableReadyForUse, runs before the metadata row is inserted.
              this.MaintainTableIndexes(owner, executionOptions, sqlExecutionStep, dataCacheInformationProvider, schemaForTableMetadata, parTableMetadata, false);

              // Only the status of the insert is used. The affected row count in the tuple is
              // ignored.
              ActionResultStatus resultCacheMetadataInsert = dataCacheInformationProvider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, schemaForTableMetadata, parTableMetadata, null, null, null).Item1;

              if (!resultCacheMetadataInsert.IsSuccessState())
              {
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch010", $"Invalid result status '{resultCacheMetadataInsert}'.");
              }

              this.RecordProviderCall(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-insert", 1);

              // The row is re-read with the same filters, so the code below maps it exactly as
              // stored, through the same path used for a table that was already registered.
              var (resultStatus, resultSetTableFromCacheDB, _) = dataCacheInformationProvider.Fetch(owner, executionOptions, sqlExecutionStep, schemaForTableMetadata, qdcqForTableMetadata, null, true, false, 0, false);

              if (!resultStatus.IsSuccessState())
              {
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch011", $"Invalid result status '{resultStatus}'.");
              }

              this.RecordProviderCall(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-select", 1);

              resultCacheTablesMetadata = resultSetTableFromCacheDB;
            }
            else
            {
              // Without autoCreate, a missing registration is only traced here. The check that
              // follows then throws itgendch074.
              DraritixTrace.WriteLine(owner, executionOptions, 
                $"The table '{nameFullTableForDataContainer}' for data container ID '{sourceDataContainerId}' was not registered; auto created is disabled.",
                "itgendci223");
            }
          }

          if (resultCacheTablesMetadata?.Data is { Count: 0 })
          {
            throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch074", 
              $"Could not find table for data container ID '{sourceDataContainerId}' with name '{nameFullTableForDataContainer}'.");
          }

          List<DcTable> resultCacheTablesMetadataMapped = resultCacheTablesMetadata.MapTo<DcTable>(owner, executionOptions, sqlExecutionStep, null, schemaForTableMetadata).ToList();

          if (resultCacheTablesMetadataMapped == null)
          {
            throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch366",
              $"Could not determine table mapping for table '{nameFullTableForDataContainer}' in data container with ID '{sourceDataContainerId}'.");
          }

          // The filters must match exactly one row. Duplicate registrations for the same container
          // and name are reported with their count rather than resolved.
          if (resultCacheTablesMetadataMapped.Count != 1)
          {
            throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch367",
              $"Could not determine table mapping for table '{nameFullTableForDataContainer}' in data container with ID '{sourceDataContainerId}'. Found {resultCacheTablesMetadataMapped.Count:N0} rows.");
          }

          result = resultCacheTablesMetadataMapped.Single();
          // The mapped table is linked back to its container and cached under the full name, so
          // later calls find it at the first lookup and skip the database round trip.
          result.DataContainer = dcDataContainer;

          lock (syncRoot)
          {
            dcDataContainer.Tables[nameFullTableForDataContainer] = result;
          }
        }
      }
      
      {
        // From here on the code runs for cached and new tables alike, so column changes in the
        // source reach the cache table on every call.
        DatabaseColumnDefinitionCollection columnDefinitions = GetColumnDefinitions(owner, executionOptions, sqlExecutionStep, objectDefinition, dataSourceProvider);

        // Builds the mapping between each source column name and the substitute name used in the
        // cache table. The key includes the table name, so each table has its own mapping.
        fieldNameMapping = 
          GetMappingPhysicalFieldToSubstituteForDataContainer(owner, executionOptions, sqlExecutionStep, columnDefinitions,
            "columns-maintain-" + nameFullTableForDataContainer, 30, "d");

        EntityFieldCollection resultSetTableSchemaCacheDb = 
          GetColumnSchema(owner, executionOptions,
            sqlExecutionStep, result, columnDefinitions.Select(col =>
            {
              // Each source column is cloned under its substitute name. If the clone has no
              // Origin, it gets the source name, so the original column stays traceable.
              DatabaseColumn clone = col.Clone(
                owner, executionOptions, fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, col.Name));

              if (string.IsNullOrEmpty(clone.Origin))
              {
                clone.Origin = col.Name;
              }

              // A string column limited to one character becomes a char column, which matches how
              // the Y/N flags above are written as char.
              if (clone.DotnetDataType == "string")
              {
                if (clone.MaximumLengthCharacters == 1)
                {
                  clone.DotnetDataType = "char";
                }
              }

              return clone;
            }));

        // The yielded sample and the field mapping are passed along, and the schema is applied to
        // the result table.
        MaintainTableForResultSet(owner, executionOptions, sqlExecutionStep, result, resultSetTableSchemaCacheDb, yieldedResultSetSample, fieldNameMapping);

        if (checkTableReadyForLoading)
        {
          // An empty definition hash means that physical table's definition has not been recorded
          // yet. The facts table is checked before the history table, so when both are missing,
          // the facts error is the one reported.
          if (string.IsNullOrEmpty(result.TableDefinitionMd5))
          {
            throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendci249", "The facts table is not yet ready for loading data.");
          }

          if (string.IsNullOrEmpty(result.HistoryTableDefinitionMd5))
          {
            throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendci248", "The history table is not yet ready for loading data.");
          }
        }

        return result;
      }
    }
    catch (Exception e)
    {
      // Context is attached under fixed keys before rethrowing. A bare throw keeps the original
      // stack trace. The provider abbreviation is read with ?. because a null provider is one of
      // the failures that leads here.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-data-container-id", sourceDataContainerId, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-provider-abbreviation", dataSourceProvider?.Abbreviation, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-table-auto-create", autoCreate, false);

      throw;
    }
  }
}
