/*
 * Removes cached data from the metadata cache database, either a whole data container or a single
 * table of one, and keeps the in-memory cache in step with the repository. Both methods open the
 * backing database and resolve the container through MaintainDataContainer. Under cacheLock,
 * containerLock and partitionLock2 they drop the physical facts tables in the Metacache scheme and
 * the history tables in the ETL Metacache scheme through the backing AnsiSqlProviderBase. They
 * then delete repository rows from child to parent, check that exactly one parent row was removed,
 * and remove the entry from the in-memory dictionary. Success and failure each register a
 * DcEventLog, and FlushEvents runs in a finally block whatever the outcome.
 */
using System;
using System.Linq;
using Draritix.Basics;
using StringifyFormat=Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.DataCache

{
    #nullable disable

    public partial class DataCacheProvider : GenericServiceDataProvider
    {

        /// <summary>
        /// Drops every facts and history table recorded for the container and deletes its
        /// partition, table and container rows from the repository. When MaintainDataContainer
        /// returns null, nothing is dropped and 0 is returned without error. A repository mismatch
        /// on the container row throws itgendch466 after the physical tables and child rows have
        /// already been deleted.
        /// </summary>
        public long DropDataContainer(GlobalState             owner,
                                      ExecutionOptions        executionOptions,
                                      SqlExecutionStep        sqlExecutionStep,
                                      IProviderManager        manager,
                                      string                  dataContainerId)
        {
           // The backing database is opened before the ID is checked, so a null or rejected ID
           // still opens it before the exception is thrown.
           EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

           if (dataContainerId == null)
           {
               throw new DraritixSystemException(owner, executionOptions, "itgendci477", "Missing data container ID.");
           }
           // Rejects the DraretroBasicUtility.DataContainerIdBeforeSet value as well as null; both
           // checks sit outside the try block below, so these exceptions are neither logged under
           // itgendch317 nor followed by FlushEvents.
           if(dataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
           {
             throw new DraritixSystemException(owner,executionOptions,"itgendci240","The data container has an invalid value '" + dataContainerId + "'.");
           }

           // reset is never reassigned, so FlushEvents always receives true.
           bool reset = true;

           // countTables and countTableVersions count the facts and history tables physically
           // dropped; the metadata counters hold the RecordsAffected of each repository delete and
           // feed the event log message.
           long countTables = 0;
           long countTableVersions = 0;
           long countTablePartitions = 0;
           long countTablePartitionVersions = 0;
           long countMetadataTables = 0;
           long countPartitions = 0;
           long countDataContainers = 0;

           // Resolved before the try block, so a failure here is not logged through itgendch317
           // and FlushEvents does not run for it.
           AnsiSqlProviderBase sqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

           try
           {
              DraritixTrace.WriteLine(owner,executionOptions,"Drop data container ID '" + dataContainerId + "'.",
                                       "itgendch994",
                                       LoggingLevel.Debug);

              // The false argument is passed straight to MaintainDataContainer; a null result
              // skips the whole drop block and leaves every counter at 0.
              DcDataContainer container = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerId, false);

              if (container != null)
              {
                 // The read lock is held across the physical drops and all repository deletes, and
                 // is released in the finally below before the success event is registered.
                 cacheLock.EnterReadLock();
                 try
                 {
                     // Lock order is cacheLock, then containerLock, then partitionLock2, the same
                     // as in DropTable; new code that takes these locks should keep that order so
                     // the two paths cannot deadlock against each other.
                     lock (containerLock)
                     {
                        foreach(DcTable table in container.Tables.Values)
                        {
                          // partitionLock2 is taken and released once per table, so it is held
                          // only while that table's two drops run, while containerLock covers the
                          // whole loop.
                          lock (partitionLock2)
                          {
                            // Tables with an empty facts table name are skipped here, whereas
                            // DropTable decides on TableDefinitionMd5 instead; a container with
                            // three cached tables, two of them with a facts name, adds 2 to
                            // countTables.
                            if(!string.IsNullOrEmpty(table.FactsTableName))
                            {
                                string factsTableName = table.FactsTableName;

                                DraritixTrace.WriteLine(owner,executionOptions,$"Dropping facts table '{factsTableName}' of data container '{dataContainerId}'.",
                                                         "itgendch995",
                                                         LoggingLevel.Debug);

                                // Facts tables live in Constants.MetacacheScheme and history
                                // tables below in Constants.EtlMetacacheScheme, so the scheme
                                // passed must match the kind of table being dropped.
                                sqlProvider.DropTable(owner, executionOptions, sqlExecutionStep, Constants.TablespaceName, Constants.MetacacheScheme, null, null,
                                             factsTableName);

                                countTables++;

                                // The counter is observed with 1 for each table dropped, not with
                                // a running total.
                                ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                  "count-facts-drop-data-container",
                                                  1);
                            }

                            if(!string.IsNullOrEmpty(table.HistoryTableName))
                            {
                                string historyTableName = table.HistoryTableName;

                                 DraritixTrace.WriteLine(owner,executionOptions,$"Dropping history table '{historyTableName}' of data container '{dataContainerId}'.",
                                                         "itgendch996",
                                                         LoggingLevel.Debug);

                                sqlProvider.DropTable(owner, executionOptions, sqlExecutionStep, Constants.TablespaceName, Constants.EtlMetacacheScheme, null, null,
                                             historyTableName);

                                countTableVersions++;

                                ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                  "count-history-drop-data-container",
                                                  1);
                            }
                          }
                        }
                     }

                        // Ids are collected from the cached tables before any repository row is
                        // removed, because the two partition deletes that follow filter by tbe_id
                        // with IN over this array rather than by dcr_id.
                        decimal[] tableIds = container.Tables.Values.Select(c => c.Id).ToArray();
                        {
                      // Deletes table partition versions first, then table partitions, then table
                      // rows and container partitions by dcr_id, and finally the container row, so
                      // rows keyed by a table or container id go before the row they point to.
                      DatabaseColumn tbeIdColumn = new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal");

                          {
                              // Each block follows the same pattern: a field collection for the
                              // target metadata table with the filter column added, a QueryObject
                              // carrying one filter on that column, then Delete, whose
                              // RecordsAffected is kept for the event log.
                              EntityFieldCollection entityFields = EntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                                                         Constants.MetadataTableTablePartitionVersions);
                              entityFields.Add(owner, executionOptions, tbeIdColumn);

                          {
                              QueryObject queryObject = new QueryObject();

                              queryObject.AddFilter(owner, executionOptions, tbeIdColumn, CompareOperator.In, tableIds);

                              // Zero affected rows is accepted here and in the next three deletes;
                              // only the delete of the container row itself is checked.
                              countTablePartitionVersions = sqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                                   entityFields,
                                                                   queryObject
                                                                  )
                                                                  .RecordsAffected;

                              // The metadata counters are observed with 1 per delete statement,
                              // whatever number of rows it removed.
                              ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                "count-metadata-table-partition-versions-drop-data-container",
                                                1);
                          }
                      } }

                      {
                      DatabaseColumn tbeIdColumn = new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal");

                          {
                              EntityFieldCollection entityFields = EntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                                                         Constants.MetadataTableTablePartitions);
                              entityFields.Add(owner, executionOptions, tbeIdColumn);

                          {
                              QueryObject queryObject = new QueryObject();

                              queryObject.AddFilter(owner, executionOptions, tbeIdColumn, CompareOperator.In, tableIds);

                              countTablePartitions = sqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                                   entityFields,
                                                                   queryObject
                                                                  )
                                                                  .RecordsAffected;

                              ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                "count-metadata-table-partitions-drop-data-container",
                                                1);
                          }
                      } }

                      {
                      // Table rows are removed by dcr_id equal to container.Id, so this also
                      // covers tables that had neither a facts nor a history name and were skipped
                      // in the drop loop.
                      DatabaseColumn dbeIdColumn = new DatabaseColumn(owner, executionOptions, "dcr_id", "decimal");

                          {
                              EntityFieldCollection entityFields = EntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                                                         Constants.MetadataTableTables);
                              entityFields.Add(owner, executionOptions, dbeIdColumn);

                          {
                              QueryObject queryObject = new QueryObject();

                              queryObject.AddFilter(owner, executionOptions, dbeIdColumn, CompareOperator.EqualTo, container.Id);

                              countMetadataTables = sqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                                   entityFields,
                                                                   queryObject
                                                                  )
                                                                  .RecordsAffected;

                              ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                "count-metadata-tables-drop-data-container",
                                                1);
                          }
                      } }

                      {
                      DatabaseColumn dbeIdColumn = new DatabaseColumn(owner, executionOptions, "dcr_id", "decimal");

                          {
                              EntityFieldCollection entityFields = EntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                                                         Constants.MetadataTablePartitions);
                              entityFields.Add(owner, executionOptions, dbeIdColumn);

                          {
                              QueryObject queryObject = new QueryObject();

                              queryObject.AddFilter(owner, executionOptions, dbeIdColumn, CompareOperator.EqualTo, container.Id);

                              countPartitions = sqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                                   entityFields,
                                                                   queryObject
                                                                  )
                                                                  .RecordsAffected;

                              ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                "count-metadata-partitions-drop-data-container",
                                                1);
                          }
                      } }

                      {
                      // The container row is matched on its own id column, not on the
                      // dataContainerId string.
                      DatabaseColumn idColumn = new DatabaseColumn(owner, executionOptions, "id", "decimal");

                          {
                              EntityFieldCollection entityFields = EntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                                                         Constants.MetadataTableDataContainers);
                              entityFields.Add(owner, executionOptions, idColumn);

                          {
                              QueryObject queryObject = new QueryObject();

                              queryObject.AddFilter(owner, executionOptions, idColumn, CompareOperator.EqualTo, container.Id);

                              countDataContainers = sqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                                   entityFields,
                                                                   queryObject
                                                                  )
                                                                  .RecordsAffected;

                              // Exactly one row must be removed; 0 or 2 rows both throw, after the
                              // physical tables and child rows are already gone and before the
                              // in-memory entry is removed.
                              if(countDataContainers != 1)
                              {
                                throw new DraritixSystemException(owner, executionOptions, "itgendch466","Deletion of the data container with name '"+container.Label+"' must remove exactly one record from the repository in the database, but "+countDataContainers.ToString("N0")+" rows were deleted","Please check consistency of the repository.");
                              }

                              ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                "count-metadata-data-containers-drop-data-container",
                                                1);

                              // The cache entry is removed only after the repository row count has
                              // been confirmed, keyed by the ID string passed in rather than
                              // container.Id.
                              dataContainers.Remove(dataContainerId);

                              countDataContainers++;
                          }
                      } }
                 }
                 finally
                 {
                     cacheLock.ExitReadLock();
                 }

                 // The translated text takes seven arguments in this order: ID, container
                 // partitions, metadata tables, table partitions, partition versions, facts tables
                 // and history tables; the order must match the placeholders of that translation
                 // key.
                 DcEventLog eventLog = new DcEventLog(owner, executionOptions, "itgendch316", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch316_user_message_par7"), dataContainerId, countPartitions, countMetadataTables, countTablePartitions, countTablePartitionVersions, countTables, countTableVersions)
                 );

                 // Registered after the read lock is released, and only when a container was
                 // found.
                 RegisterEventLog(owner, executionOptions, sqlExecutionStep,
                                    eventLog, false);
              }
           }
           catch (Exception exception)
           {
               // Exceptions from inside the try are logged under itgendch317 with their full text,
               // including the stack trace, and then rethrown with throw; so the original stack
               // trace is kept.
               DcEventLog eventLog = new DcEventLog(owner, executionOptions, "itgendch317",exception.ToString());

               RegisterEventLog(owner, executionOptions, sqlExecutionStep,
                                  eventLog, false);

               throw;
           }
           finally
           {
               // Runs on success and on failure, after the catch has registered its event, so
               // whichever event was registered gets flushed.
               FlushEvents(owner, executionOptions, sqlExecutionStep,
                                         reset, true);
           }

           // Stays 0 when no container was found.
           return countDataContainers;
        }

        /// <summary>
        /// GLOBAL DROP TABLE
        /// </summary>
        public long DropTable(GlobalState             owner,
                              ExecutionOptions        executionOptions,
                              SqlExecutionStep        sqlExecutionStep,
                              IProviderManager        manager,
                              string                  fullTableName,
                              string                  dataContainerAlias
                              )
        {
           // Opens the backing database before the table is resolved, as DropDataContainer does.
           EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

           // Never reassigned, so FlushEvents always receives true.
           bool reset = true;

           // result holds the count of deleted table rows used for the return value and the
           // success message; the two partition counters feed only the message.
           long result = 0;
           long countTablePartitions = 0;
           long countTablePartitionVersions = 0;

           try
           {
              DraritixTrace.WriteLine(owner,executionOptions,$"Drop table '{fullTableName}' for data container alias '{dataContainerAlias}'.",
                                       "itgendch997",
                                       LoggingLevel.Debug);

              string dataContainerId;
              ObjectDefinition objectFound;
              IDataProvider idataProviderWithAlias;

              // With an alias, only that connection's provider is searched; if the name does not
              // resolve there, itgendch318 is thrown and no other provider is tried.
              if (!string.IsNullOrEmpty(dataContainerAlias))
              {
                  idataProviderWithAlias = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep,
                                                             dataContainerAlias, true);

                  if(idataProviderWithAlias == null)
                  {
                      throw new DraritixSystemException(owner, executionOptions, "itgendci412", "Missing data source provider.");
                  }

                  dataContainerId = idataProviderWithAlias.DataContainerId;

                  if(!string.IsNullOrEmpty(fullTableName))
                  {
                    // Item2 of the returned tuple is the column metadata; when it is null the ?.
                    // leaves objectFound null.
                    DataContainerColumnMetadata metadata = idataProviderWithAlias.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullTableName, false).Item2;

                    objectFound = metadata?.FirstOrDefault().Value;
                  }
                  else
                  {
                    objectFound = null;
                  }
              }
              else
              {
                  dataContainerId = null;
                  objectFound = null;
                  idataProviderWithAlias = null;

                  // Without an alias, each active provider that is an IConnectionDataProvider is
                  // tried in preference order, and the first one whose metadata yields an object
                  // supplies both the provider and its container ID.
                  IConnectionDataProvider[] idataProviders = manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep)
                                                                    .OfType<IConnectionDataProvider>()
                                                                    .ToArray();

                  // An empty table name searches nothing and leads to itgendch318 below, with or
                  // without an alias.
                  if(!string.IsNullOrEmpty(fullTableName))
                  {
                    foreach (IConnectionDataProvider idataProvider in idataProviders)
                    {
                      DataContainerColumnMetadata metadata = idataProvider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullTableName, false).Item2;

                      objectFound = metadata?.FirstOrDefault().Value;

                      if (objectFound != null)
                      {
                          idataProviderWithAlias = idataProvider;
                          dataContainerId = idataProvider.DataContainerId;
                          break;
                      }
                    }
                  }
                  else
                  {
                    objectFound = null;
                  }
              }

              // Checked before the container ID, so an unresolved name is reported as no match
              // even though the ID is then also missing.
              if (objectFound == null)
              {
                  throw new DraritixSystemException(owner, executionOptions, "itgendch318",
                                                     $"No match for requested table name on data container alias '{dataContainerAlias}' table '{fullTableName}'.");
              }

              // With an object found, this is reached only when the resolving provider reports an
              // empty DataContainerId.
              if (string.IsNullOrEmpty(dataContainerId))
              {
                  throw new DraritixSystemException(owner, executionOptions, "itgendci413", "Missing data container ID.");
              }

              // A null container skips all drops and deletes, yet the success event below is still
              // registered with zero counts.
              DcDataContainer container = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerId, false);

              cacheLock.EnterReadLock();
              try
              {
                  DraritixTrace.WriteLine(owner,executionOptions,$"Drop table '{fullTableName}' for data container ID '{dataContainerId}' based upon alias '{dataContainerAlias}'.",
                                           "itgendch998",
                                           LoggingLevel.Debug);

                  if (container != null)
                  {
                      lock (containerLock)
                      {
                          lock (partitionLock2)
                          {

                             // The cache key is the fully qualified name taken from the object
                             // definition, not fullTableName as passed; a key missing from
                             // container.Tables leaves result at 0 and still logs success.
                             string dcTableKey = objectFound.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                              if(container.Tables.TryGetValue(dcTableKey, out DcTable table))
                              {
                                // Validate runs before anything is dropped, so an exception from
                                // it leaves the physical tables and repository rows untouched.
                                table.Validate(owner, executionOptions);

                                // Here the backing provider is resolved only once a cached table
                                // has been found, unlike DropDataContainer, which resolves it
                                // before its try block.
                                AnsiSqlProviderBase sqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

                                // The facts drop is decided by the stored definition hash, not by
                                // the table name as in DropDataContainer.
                                if(!string.IsNullOrEmpty(table.TableDefinitionMd5))
                                {
                                  String tableName = table.FactsTableName;

                                  DraritixTrace.WriteLine(owner,executionOptions,"Dropping table "+tableName+".",
                                                           "itgendch999",
                                                           LoggingLevel.Debug);

                                  sqlProvider.DropTable(owner, executionOptions, sqlExecutionStep, Constants.TablespaceName, Constants.MetacacheScheme, null, null,
                                               tableName);

                                  ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                    "count-facts-drop-table",
                                                    1);
                                }

                                if(!string.IsNullOrEmpty(table.HistoryTableDefinitionMd5))
                                {
                                  string historyTableName = table.HistoryTableName;

                                  DraritixTrace.WriteLine(owner,executionOptions,"Dropping table "+historyTableName+".",
                                                           "itgendci001",
                                                           LoggingLevel.Debug);

                                  // History tables are dropped from the ETL scheme, matching where
                                  // DropDataContainer drops them.
                                  sqlProvider.DropTable(owner, executionOptions, sqlExecutionStep, Constants.TablespaceName, Constants.EtlMetacacheScheme, null, null,
                                                        historyTableName);
                                  ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                    "count-history-drop-table",
                                                    1);
                                }
                                {
                                    // Partition versions, then partitions, then the table row
                                    // itself, each filtered by table.Id; only the final delete is
                                    // checked for its count.
                                    DatabaseColumn tbeIdColumn = new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal");

                                    EntityFieldCollection entityFields = EntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                                                               Constants.MetadataTableTablePartitionVersions);
                                    entityFields.Add(owner, executionOptions, tbeIdColumn);

                                    QueryObject queryObject = new QueryObject();

                                    queryObject.AddFilter(owner, executionOptions, tbeIdColumn, CompareOperator.EqualTo, table.Id);

                                    countTablePartitionVersions = sqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                                         entityFields,
                                                                         queryObject
                                                                        )
                                                                        .RecordsAffected;

                                    ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                      "count-metadata-table-partition-versions-drop-table",
                                                      1);
                                }

                                {
                                    DatabaseColumn tbeIdColumn = new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal");

                                    EntityFieldCollection entityFields = EntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                                                               Constants.MetadataTableTablePartitions);
                                    entityFields.Add(owner, executionOptions, tbeIdColumn);

                                    QueryObject queryObject = new QueryObject();

                                    queryObject.AddFilter(owner, executionOptions, tbeIdColumn, CompareOperator.EqualTo, table.Id);

                                    countTablePartitions = sqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                                         entityFields,
                                                                         queryObject
                                                                        )
                                                                        .RecordsAffected;

                                    ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                      "count-metadata-table-partitions-drop-table",
                                                      1);
                                }

                                {
                                    DatabaseColumn idColumn = new DatabaseColumn(owner, executionOptions, "id", "decimal");

                                    EntityFieldCollection entityFields = EntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                                                               Constants.MetadataTableTables);
                                    entityFields.Add(owner, executionOptions, idColumn);

                                    QueryObject queryObject = new QueryObject();

                                    queryObject.AddFilter(owner, executionOptions, idColumn, CompareOperator.EqualTo, table.Id);

                                    result = sqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                                entityFields,
                                                                queryObject
                                                            )
                                                            .RecordsAffected;

                                    // Exactly one table row must be removed; otherwise itgendch469
                                    // is thrown after the physical tables and partition rows are
                                    // gone and before the cache entry is removed.
                                    if(result != 1)
                                    {
                                      throw new DraritixSystemException(owner, executionOptions, "itgendch469","Deletion of the table '"+table.Label+"' must remove exactly one record from the repository in the database, but "+result.ToString("N0")+" rows were deleted","Please check consistency of the repository.");
                                    }

                                    ObserveCounter(owner, executionOptions, sqlExecutionStep,
                                                      "count-metadata-tables-drop-table",
                                                      1);

                                    // Removed from the cached dictionary only after the repository
                                    // row count has been confirmed.
                                    container.Tables.Remove(dcTableKey);

                                    result++;
                                }
                              }
                          }
                      }
                  }

                  // Built for every path that reaches here, including a missing container or cache
                  // key, using whatever counts were reached.
                  string message = $"Successfully dropped table '{fullTableName}' in data container '{dataContainerAlias}' with {result:N0} tables, {countTablePartitions:N0} table partitions and {countTablePartitionVersions:N0} table partition versions.";
                  string key     = "itgendch307";

                  DcEventLog eventLog = new DcEventLog(owner, executionOptions, key, message);

                  RegisterEventLog(owner, executionOptions, sqlExecutionStep,
                                     eventLog, false);

              }
              finally
              {
                  // Released here, before FlushEvents runs in the outer finally.
                  cacheLock.ExitReadLock();
              }
           }
           catch (Exception exception)
           {
               // Covers failures in resolution, validation, drops and deletes alike; the full
               // exception text is recorded before it is rethrown unchanged.
               DcEventLog eventLog = new DcEventLog(owner, executionOptions, "itgendch312",exception.ToString());

               RegisterEventLog(owner, executionOptions, sqlExecutionStep,
                                  eventLog, false);

               throw;
           }
           finally
           {
               // Runs on every outcome after the catch, so either the success or the failure event
               // is flushed.
               FlushEvents(owner, executionOptions, sqlExecutionStep,
                                         reset, true);
           }

           return result;
        }
    }
}
