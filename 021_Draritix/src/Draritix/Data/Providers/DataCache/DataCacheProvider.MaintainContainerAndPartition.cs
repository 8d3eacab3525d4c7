/*
 * Resolves a data container and one of its partitions by identifier. Each is read first from an
 * in-memory cache and otherwise from metadata tables of a backing SQL provider, with an option to
 * register missing rows under a generated table code. MaintainPartition first resolves the
 * container through MaintainDataContainer, then checks that container's Partitions dictionary
 * before querying by container id and partition name. Containers are cached in dataContainers
 * under cacheLock, with a read lock for the fast path and an upgradeable lock raised to a write
 * lock for loading; partitions are loaded under a single partitionLock. Both methods select,
 * optionally insert, select again, require exactly one mapped record and cache it, and attach
 * their inputs to any exception's Data before rethrowing.
 */
using System.Data.Common;

using Draritix.Basics;

using Microsoft.OData.Edm;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// ADO .NET data provider for generic data cache support.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Returns the requested data container; missing data leads to an exception.
  /// </summary>
  private DcDataContainer
  MaintainDataContainer(
    GlobalState         owner
  , ExecutionOptions    executionOptions
  , SqlExecutionStep    sqlExecutionStep
  , string              sourceDataContainerId
  , bool                autoCreate
    )
  {
    // Everything, including lock and lookup failures, is wrapped so that the container id and
    // autoCreate flag are attached before the exception propagates.
    try
    {
      // dataContainers is both the cache and the source of suggested alternative names in the
      // not-found message, so nothing below can proceed without it.
      if (dataContainers == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch123", "Data containers definition missing.");
      }

      // Rejects the id when it equals DraretroBasicUtility.DataContainerIdBeforeSet; the static
      // Equals tolerates a null id without throwing.
      if (Equals(sourceDataContainerId, DraretroBasicUtility.DataContainerIdBeforeSet))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendci239", $"The data container has an invalid value '{sourceDataContainerId}'.");
      }

      // Note: need a read lock for this if...
      cacheLock.EnterReadLock();

      // Fast path under a read lock: a cached entry is returned directly, while an entry present
      // with a null value is treated as an error rather than as a miss.
      try
      {
        bool foundMetadata = dataContainers.TryGetValue(sourceDataContainerId, out DcDataContainer metadataRecord);
        if ( foundMetadata )
        {
          DcDataContainer result = metadataRecord;

          if (result == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendci471", "Missing data container.");
          }

          return result;
        }
      }
      finally
      {
        // The read lock is released before the upgradeable lock is taken, so another thread may
        // load the same id in between; the second lookup below covers that gap.
        cacheLock.ExitReadLock();
      }

      // Note: need an upgradable read lock to prevent another thread from making the existence test before the insert.
      cacheLock.EnterUpgradeableReadLock();

      try
      {
        // Re-check after taking the upgradeable lock, so a container loaded by another thread in
        // the gap is returned without touching the database.
        bool foundMetadata = dataContainers.TryGetValue(sourceDataContainerId, out DcDataContainer metadataRecord);
        if ( foundMetadata )
        {
          return metadataRecord;
        }

        // The backing provider is resolved before the write lock is entered, so a failure here
        // leaves only the upgradeable lock to release.
        AnsiSqlProviderBase engine = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // The write lock is held across the select, any insert and the re-select, so cache readers
        // wait until the row has been stored in dataContainers.
        cacheLock.EnterWriteLock();

        try
        {
          (ActionResultStatus actionResultStatus, ResultSet resultSet, long recordsAffected) tuple;

          // The column collection lists the primary key, name, table code, description and two
          // view name parts; this same collection drives the select, the insert and the mapping
          // into DcDataContainer.
          EntityFieldCollection results = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetDataContainersTableName());

          results.Add(owner, executionOptions, PrimaryColumn(owner, executionOptions));

          DatabaseColumn fieldName = results.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "name", "string", null, null));
          DatabaseColumn fieldTableCode = results.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "table_code", "string", null, null));
          DatabaseColumn fieldDescription = results.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "description", "string", null, null));
          DatabaseColumn fieldViewPrefix = results.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_view_name_prefix", "string", null, null));
          DatabaseColumn fieldViewPostfix = results.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_view_name_postfix", "string", null, null));

          // Select for key.
          QueryObject metadataFilter = new QueryObject();

          // The container id is matched against the name column, not the primary key.
          metadataFilter.AddFilter(owner, executionOptions, fieldName, CompareOperator.Equals, sourceDataContainerId);

          tuple =
            engine.Fetch(
              owner
            , executionOptions
            , sqlExecutionStep
            , results
            , metadataFilter
            , null
            , true //aIs0rMore
            , false //aIs1OrMore
            , 0
            , false
              );

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-data-containers-select", 1);

          ActionResultStatus actionResultStatus = tuple.actionResultStatus;
          ResultSet          resultSet          = tuple.resultSet;

          // A failed status stops here; zero rows still counts as success and is handled below.
          if (!actionResultStatus.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch003", $"Invalid result status '{actionResultStatus}'.");
          }

          // Only an existing but empty Data list counts as not found; a null resultSet or null
          // Data skips this branch and the later not-found check, and then fails at the mapping
          // null check.
          if (resultSet?.Data
              is {
                Count: 0
              })
          {
            if (autoCreate)
            {
              // Table codes in use are taken only from containers already in dataContainers,
              // skipping null codes; the write lock keeps that set fixed while it is read.
              string[] existingTableCodes =
                dataContainers
                    .Values
                    .Select(dcContainer => dcContainer.TableCode)
                    .WhereNotNull()
                    .ToArray();

              // GenerateUniqueRandomText receives the in-use codes and the value 100; its result
              // is checked for null or empty before the insert.
              string tableCode = GenerateUniqueRandomText(owner, executionOptions, sqlExecutionStep, existingTableCodes, 100);

              DraritixTrace.WriteLine(owner, executionOptions, $"Register data container ID '{sourceDataContainerId}' with table code '{tableCode}'.", "itgendci077", LoggingLevel.Info);

              ParameterList parameters = new ParameterList();

              // Only name and table code carry values; description and both view name parts are
              // inserted as null.
              parameters.Add(owner, executionOptions, fieldName.Name, "string", sourceDataContainerId);
              parameters.Add(owner, executionOptions, fieldTableCode.Name, "string", tableCode);
              parameters.Add(owner, executionOptions, fieldDescription.Name, "string", null);
              parameters.Add(owner, executionOptions, fieldViewPrefix.Name, "string", null);
              parameters.Add(owner, executionOptions, fieldViewPostfix.Name, "string", null);

              // Both Ensure calls run before the insert and receive the same engine, columns and
              // parameter list, so anything they add becomes part of that insert.
              EnsureColumnsAndAddStringParameter(
                owner
              , executionOptions
              , sqlExecutionStep
              , engine
              , results
              , parameters
              , "itgendch771"
                );

              EnsureColumnsAndAddBoolParameter(
                owner
              , executionOptions
              , sqlExecutionStep
              , engine
              , results
              , parameters
              , false
                );

              // These checks come after the parameters are built but before anything is written,
              // so an empty id or table code never reaches the insert.
              if (string.IsNullOrEmpty(sourceDataContainerId))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgendch102", "Data container ID missing.");
              }

              if (string.IsNullOrEmpty(tableCode))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgendch103", "Table code missing.");
              }

              // Only the status of the insert is used; the affected count is discarded.
              ActionResultStatus insertResultStatus =
                engine.InsertReturnAffectedCount(
                  owner
                , executionOptions
                , sqlExecutionStep
                , results
                , parameters
                , null
                , null
                , null
                ).actionResultStatus;

              if (!insertResultStatus.IsSuccessState())
              {
                throw new DraritixSystemException(owner, executionOptions, "itgendch004", $"Invalid result status '{insertResultStatus}'.");
              }

              IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-data-containers-insert", 1);

              // Select for actual data.
              ActionResultStatus retrievedResultStatus;
              (retrievedResultStatus, resultSet, _) =
                engine.Fetch(
                  owner
                , executionOptions
                , sqlExecutionStep
                , results
                , metadataFilter
                , null
                , true //aIs0rMore
                , false //aIs1OrMore
                , 0
                , false
                );

              // The re-select reuses the same filter and columns, so the new row, including its
              // primary key column, is read back the same way an existing one would be.
              IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-data-containers-select", 1);

              if (!retrievedResultStatus.IsSuccessState())
              {
                throw new DraritixSystemException(owner, executionOptions, "itgendch005", $"Invalid result status '{retrievedResultStatus}'.");
              }
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"The data container ID '{sourceDataContainerId}' was not registered; auto create is disabled.", "itgendci221", LoggingLevel.Warning);
            }
          }

          // This second empty check covers both autoCreate being off and a re-select that still
          // returns nothing. Example: id 'orders' is missing and autoCreate is false, so the
          // warning is traced and then this throws with suggestions.
          if (resultSet?.Data is {Count: 0})
          {
            string[] alternatives = dataContainers.Keys.ToArray();

            // Suggestions come only from ids already in the cache, not from the metadata table.
            string similarString = sourceDataContainerId.GetSimilarAlternatives(owner, executionOptions, alternatives);

            string recommendation;

            if (string.IsNullOrEmpty(similarString))
            {
              recommendation = "Register the data container first.";
            }
            else
            {
              recommendation = $"Register the data container first or choose one of the alternatives: {similarString}.";
            }

            throw new DraritixSystemException(owner, executionOptions, "itgendch070", $"Could not find data container with ID '{sourceDataContainerId}'.", recommendation);
          }

          // Mapping uses the same column collection as the fetch; a null resultSet or null mapping
          // result yields null here and hits the next check.
          List<DcDataContainer> dummyList = resultSet?.MapTo<DcDataContainer>(owner, executionOptions, sqlExecutionStep, null, results)?.ToList();

          if (dummyList == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch362", $"Could not determine data container mapping for '{sourceDataContainerId}'.");
          }

          // Exactly one row must map; two rows with the same name make this throw instead of
          // picking one.
          if (dummyList.Count != 1)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch363", $"Could not determine data container mapping for '{sourceDataContainerId}'.");
          }

          metadataRecord = dummyList.Single();

          // The record is stored while the write lock is still held, so readers see either no
          // entry or the complete record.
          dataContainers[sourceDataContainerId] = metadataRecord;
        }
        finally
        {
          // The write lock is exited before the upgradeable lock, the reverse of the order in
          // which they were taken.
          cacheLock.ExitWriteLock();
        }

        return metadataRecord;
      }
      finally
      {
        cacheLock.ExitUpgradeableReadLock();
      }
    }
    catch (Exception ex)
    {
      // The keys record the requested id and flag on the exception; the bare throw keeps the
      // original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-data-container-id", sourceDataContainerId);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-data-container-auto-create", autoCreate);

      throw;
    }
  }

  /// <summary>
  /// Returns the partition of a data container.
  /// </summary>
  private DcPartition
  MaintainPartition(
    GlobalState         owner
  , ExecutionOptions    executionOptions
  , SqlExecutionStep    sqlExecutionStep
  , string              dataContainerId
  , string              partitionName
  , ObjectDefinition    objectDefinition
  , bool                autoCreate
    )
  {
    // Failures get the container id, the partition name as normalized so far and the autoCreate
    // flag attached before rethrowing.
    try
    {
      // Only partition-specific objects keep the supplied name, and a null or empty name becomes
      // DEFAULT. Example: IsPartitionSpecific false with 'EU' gives DEFAULT; true with '' gives
      // DEFAULT; true with 'EU' keeps 'EU'.
      if (objectDefinition.IsPartitionSpecific)
      {
        partitionName = partitionName.IfNullOrEmpty("DEFAULT");
      }
      else
      {
        partitionName = "DEFAULT";
      }

      // Resolving the container may itself insert a container row when autoCreate is set, and it
      // supplies dataContainer.Id, which is used as the partition's dcr_id.
      DcDataContainer dataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerId, autoCreate);

      // The container's own Partitions dictionary is checked without taking partitionLock or
      // cacheLock.
      if (dataContainer.Partitions.TryGetValue(partitionName, out DcPartition dataContainerPartition))
      {
        return dataContainerPartition;
      }

      ResultSet    resultSet;
      AnsiSqlProviderBase localEngine = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

      // Note: don't use a read & write lock here: use global lock; no table-level locking
      // required.
      IList<DcPartition> results;

      // One lock serializes partition loads for all containers; inside it cacheLock is taken only
      // as a read lock, so the nesting order is partitionLock, then cacheLock.
      lock (partitionLock)
      {
        // Columns are dcr_id as decimal plus table code, view code and name; the filter below
        // matches on both dcr_id and name.
        EntityFieldCollection metadataFields = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetPartitionsTableName());

        DatabaseColumn dcrId     = metadataFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "dcr_id"    , "decimal", null, null));
        DatabaseColumn tableCode = metadataFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "table_code", "string" , null, null));
        DatabaseColumn viewCode  = metadataFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "view_code" , "string" , null, null));
        DatabaseColumn name      = metadataFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "name"      , "string" , null, null));

        QueryObject metadataFilter = new QueryObject();

        metadataFilter.AddFilter(owner, executionOptions, dcrId, CompareOperator.Equals, dataContainer.Id);
        metadataFilter.AddFilter(owner, executionOptions, name, CompareOperator.Equals, partitionName);

        ActionResultStatus retrievedResultStatus;
        (retrievedResultStatus, resultSet, _) =
          localEngine.Fetch(
            owner
          , executionOptions
          , sqlExecutionStep
          , metadataFields
          , metadataFilter
          , null
          , true //aIs0rMore
          , false //aIs1OrMore
          , 0
          , false
            );

        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-partitions-select", 1);

        if (!retrievedResultStatus.IsSuccessState())
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch006", $"Invalid result status '{retrievedResultStatus}'.");
        }

        // As with containers, only an empty Data list triggers registration.
        if (resultSet?.Data
            is {
              Count: 0
            })
        {
          if (autoCreate)
          {
            string[] existingTableCodes;

            // In-use table codes are gathered from every cached partition of every cached
            // container, under a read lock because MaintainDataContainer writes dataContainers
            // under cacheLock.
            cacheLock.EnterReadLock();

            try
            {
              existingTableCodes =
                dataContainers
                    .Values
                    .SelectMany(dc => dc.Partitions.Values.Select(dcPartition => dcPartition.TableCode))
                    .WhereNotNull()
                    .ToArray();
            }
            finally
            {
              cacheLock.ExitReadLock();
            }

            string partitionTableCode = GenerateUniqueRandomText(owner, executionOptions, sqlExecutionStep, existingTableCodes, 100);

            DraritixTrace.WriteLine(owner, executionOptions, $"Register partition '{partitionName}' for data container ID '{dataContainerId}' with table code '{partitionTableCode}'.", "itgendci224", LoggingLevel.Info);

            ParameterList parameters = new ParameterList();

            parameters.Add(owner, executionOptions, dcrId.Name, "decimal", dataContainer.Id);
            parameters.Add(owner, executionOptions, name.Name, "string", partitionName);
            parameters.Add(owner, executionOptions, tableCode.Name, "string", partitionTableCode);

            // This check runs after the table code parameter is added but before the insert.
            if (string.IsNullOrEmpty(partitionTableCode))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgendch105", "Table code missing.");
            }

            string initialCode;

            // view_code starts as the partition name when that name has at most 10 characters,
            // otherwise null. Example: 'DEFAULT' has 7 characters and is used as is;
            // 'NORTH_AMERICA' has 13 and gives null.
            if (partitionName.Length <= 10)
            {
              initialCode = partitionName;
            }
            else
            {
              initialCode = null;
            }

            parameters.Add(owner, executionOptions, viewCode.Name, "string", initialCode);

            EnsureColumnsAndAddStringParameter(
              owner
            , executionOptions
            , sqlExecutionStep
            , localEngine
            , metadataFields
            , parameters
            , "itgendch772"
              );

            EnsureColumnsAndAddBoolParameter(
              owner
            , executionOptions
            , sqlExecutionStep
            , localEngine
            , metadataFields
            , parameters
            , false
              );

            // Unlike the container insert, this call passes the partition name as its sixth
            // argument.
            ActionResultStatus insertResultStatus =
              localEngine.InsertReturnAffectedCount(
                                                    owner
                                                  , executionOptions
                                                  , sqlExecutionStep
                                                  , metadataFields
                                                  , parameters
                                                  , partitionName
                                                  , null
                                                  , null
                                                  ).actionResultStatus;

            if (!insertResultStatus.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions, "itgendch007", $"Invalid result status '{insertResultStatus}'.");
            }

            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-partitions-insert", 1);

            // Select for actual data.
            ActionResultStatus retrievalResultStatus;
            (retrievalResultStatus, resultSet, _) =
              localEngine.Fetch(
                                owner
                              , executionOptions
                              , sqlExecutionStep
                              , metadataFields
                              , metadataFilter
                              , null
                              , true //aIs0rMore
                              , false //aIs1OrMore
                              , 0
                              , false
                              );

            if (!retrievalResultStatus.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions, "itgendch008", $"Invalid result status '{retrievalResultStatus}'.");
            }

            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-partitions-select", 1);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Register partition '{partitionName}' for data container ID '{dataContainerId}' was not registered; auto create is disabled.", "itgendci222", LoggingLevel.Warning);
          }
        }

        // Reached with zero rows when autoCreate is off or when the re-select finds nothing; the
        // warning traced above does not prevent this error.
        if (resultSet?.Data is {Count: 0})
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch071", $"Could not find partition for partition '{partitionName}' in data container with ID '{dataContainerId}'.");
        }
      }

      // Mapping and caching happen after partitionLock is released; unlike the container path, no
      // column collection is passed to MapTo.
      results = resultSet?.MapTo<DcPartition>(owner, executionOptions, sqlExecutionStep).ToList();

      if (results == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch364", $"Could not determine partition mapping for partition '{partitionName}' in data container with ID '{dataContainerId}'.");
      }

      // Exactly one row must match both the container id and the name; the actual row count is
      // formatted into the message.
      if (results.Count != 1)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch365", $"Could not determine partition mapping for partition '{partitionName}' in data container with ID '{dataContainerId}'. Retrieved {results.Count:N0} rows.");
      }

      dataContainerPartition                  = results.Single();
      // The back reference to the owning container is set before the partition is stored, so a
      // cached partition carries its container.
      dataContainerPartition.DataContainer    = dataContainer;
      // The partition is stored under the normalized name, which is also the key checked at the
      // cache lookup on the next call.
      dataContainer.Partitions[partitionName] = dataContainerPartition;

      return dataContainerPartition;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-partition-data-containerid", dataContainerId);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-partition-name", partitionName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-partition-auto-create", autoCreate);

      throw;
    }
  }
}
