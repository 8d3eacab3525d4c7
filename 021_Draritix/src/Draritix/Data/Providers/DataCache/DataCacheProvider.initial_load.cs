/*
 * Loads single tables from a data provider into the cache and chooses which cached table partition
 * versions to obsolete or refresh. It also marks expired versions obsolete and closes the backing
 * database. InitialLoadTable checks whether a table qualifies, resolves its fields (falling back
 * to provider metadata), fetches all rows and hands them to MaintainTablePartitionVersionFacts.
 * Load failures are logged and added to the shared exception bag instead of being thrown.
 * ChangeTableOptionStateObsolete opens the backing database before reading table records.
 * GetTablePartitionVersionsToObsolete narrows providers, table names and partition codes, then
 * queries versions in batches of 50 partition codes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{

  /// <summary>
  /// Loads one table. Tables that do not qualify return early with a trace. Failures inside the
  /// load are logged and collected, so the method then returns normally. Failures outside the load
  /// are tagged with the table name and the parallelism, then rethrown.
  /// </summary>
  private void InitialLoadTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDataProvider provider, ObjectDefinition objectDefinition, object loopState, object index, int maximumNumberOfParallelNativeCallRequests, ConcurrentBag<Exception> exceptions)
  {
    // Resolved before the try blocks so both catch handlers can tag exceptions with the name; a
    // failure here is neither tagged nor collected.
    var fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    try
    {
      // Non-cacheable tables are skipped only while DefaultSkipClientSideChacheable is set;
      // otherwise they load like any other table.
      if (!objectDefinition.ClientSideCacheable
          && DefaultSkipClientSideChacheable)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Table '{fullQualifiedName}' on provider '{provider.Name}' is not client-side cacheable. Skipped for initial load.", "itgendch870");

        return;
      }

      // A table function is skipped only when at least one parameter must be present; one whose
      // parameters are all optional proceeds to load.
      if (objectDefinition.TableType == "tablefunction"
        && objectDefinition.TableFunctionParameters.Where(parameter => parameter.IsPresenceRequired).Any())
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Table '{fullQualifiedName}' is a table function. Skipped for initial load.", "itgendch871");

        return;
      }

      if (!objectDefinition.CanSelect)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Table '{fullQualifiedName}' on provider '{provider.Name}' does not allow select. Skipped for initial load.", "itgendch872");

        return;
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Table '{fullQualifiedName}' on provider '{provider.Name}' selected for initial load.", "itgendch873");

      // From here on any exception is logged as an event and added to the bag, so the failure is
      // visible only through the bag and the event log.
      try
      {
        var columns = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // Empty or missing field definitions trigger a fresh metadata request to the provider by
        // full name, and the first returned object's fields are used.
        if (columns is null
            || columns.Count == 0)
        {
          var tup = provider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullQualifiedName, true);

          if (!tup.Item1.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgendch161", "Could not fetch '" + fullQualifiedName + "'. Invalid result status.");
          }

          // When the metadata collection is empty, FirstOrDefault yields a default pair with a
          // null Value, so columns becomes null and the next check throws.
          columns = tup.Item2 .FirstOrDefault() .Value
            ?.GetFields(owner, executionOptions, sqlExecutionStep);
        }

        if (columns is null
            || columns.Count == 0)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch107", "Fields missing of table '" + fullQualifiedName + "'.", null, null, fullQualifiedName);
        }

        // Stores the resolved columns on the definition so later GetFields calls see the same list
        // that drives this fetch.
        objectDefinition.SetFields(owner, executionOptions, columns);

        // An empty query object and parameter list apply no filter, so the fetch reads the whole
        // table.
        var queryObject = new QueryObject();
        var parameterList = new ParameterList();

        var entityFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, fullQualifiedName, columns);

        var dmlResult = provider.FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep, entityFieldCollection, queryObject, parameterList, false, false, 0, false);

        // A non-success status aborts the load; the status and provider name go into the
        // translated message, which is then collected by the catch below.
        if (!dmlResult.Item1.IsSuccessState())
        {
          throw new ValidationException(owner, executionOptions, "itgendch108", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch108_user_message_par2"), provider.Name, dmlResult.Item1), null, null, fullQualifiedName);
        }

        // The fetched result is passed with the same empty query and parameter list, so the stored
        // facts describe an unfiltered load.
        MaintainTablePartitionVersionFacts(owner, executionOptions, sqlExecutionStep, provider, objectDefinition, queryObject, parameterList, dmlResult.Item2, null, true, 1, "L");
      }
      catch (Exception exception)
      {
        // The table name is attached to the exception's Data so it can still be traced once it
        // sits in the shared bag among failures from other tables.
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-initial-load-full-qualified-name", fullQualifiedName, false);

        var eventLog1 = new DcEventLog(owner, executionOptions, "itgendch109", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch109_user_message_par2"), fullQualifiedName, exception));

        RegisterEventLog(owner, executionOptions, sqlExecutionStep, eventLog1, false);

        exceptions.Add(exception);
      }
    }
    catch (Exception exception)
    {
      // Reached by failures outside the inner load block, including the skip checks and any
      // exception thrown while the inner handler logs. Unlike inner failures, these propagate to
      // the caller.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-initial-load-full-qualified-name", fullQualifiedName, false);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-initial-load-parallelism", maximumNumberOfParallelNativeCallRequests, false);

      // Plain rethrow keeps the original stack trace while carrying the added Data entries.
      throw;
    }
  }

  /// <summary>
  /// Updates table partitions to obsolete in the backing store.
  /// </summary>
  /// <param name="owner">Informational context to relate executions to.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Informational context to relate executions to.</param>
  /// <param name="sourceDataContainerId">Natural key of data container, if empty all data containers are assumed.</param>
  /// <param name="dataSourceProvider">Data provider to do the update for.</param>
  /// <param name="objectDefinition">Table to obsolete for the data provider.</param>
  /// <returns>Number of obsoleted table partition versions.</returns>
  public long ChangeTableOptionStateObsolete(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sourceDataContainerId, IDataProvider dataSourceProvider, ObjectDefinition objectDefinition)
  {
    // Both arguments are required; the container id may be empty, meaning all data containers.
    if (objectDefinition is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch281", "Missing table.");
    }

    if (dataSourceProvider is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch282", "Missing data source provider.");
    }

    // The backing database must be open before MaintainTable reads or writes table records.
    EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

    var tableInDb = MaintainTable(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, dataSourceProvider, objectDefinition, false);

    DcTablePartitionVersion[] tableVersionsInDb;

    // Both locks are held, nhf outside nhe, only while the versions are copied into an array.
    // Obsoleting then runs on the snapshot without holding them, and any code taking both locks
    // must keep this nesting order.
    lock (nhf)
    {
      lock (nhe)
      {
        tableVersionsInDb = tableInDb.TablePartitions
          .SelectMany(itemInRs => itemInRs.TablePartitionVersions)
          .ToArray();
      }
    }

    var count = 0L;

    // The backing database uses UTC.
    foreach (var versionInDb in tableVersionsInDb)
    {
      // Only versions with an obsolete date strictly before now are counted. For example, a date
      // of 10:00 UTC checked at 10:05 UTC is obsoleted, while a null or future date is left
      // untouched.
      if (versionInDb.DateAtWhichBecomesObsoleteUtc is not null
          && versionInDb.DateAtWhichBecomesObsoleteUtc < DateTime.UtcNow)
      {
        ObsoleteTablePartitionVersion(owner, executionOptions, sqlExecutionStep, "itgendch218", versionInDb);

        count++;
      }
    }

    return count;
  }

  /// <summary>
  /// Request all the table partitions to refresh.
  /// </summary>
  /// <param name="owner">Informational context to relate executions to.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Informational context to relate executions to.</param>
  /// <param name="manager">Manager of providers.</param>
  /// <param name="obsoleteOnly">True if only tables which have no versions obsolete yet, or their earliest version should become obsolete, should be selected.</param>
  /// <param name="fullQualifiedNameFilter">Null or empty if all tables should be selected, otherwise the target fully qualified name to exclusively select.</param>
  /// <param name="dataContainerAliasFilter">Null or empty if all data containers should be visited, otherwise the target alias to filter.</param>
  /// <param name="partitionFilter">Null or empty if all tables in selected data containers should be selected, otherwise the target partition name to filter.</param>
  /// <param name="readyVersionMinimumAge">Null or the minimum version age in seconds to refresh in a ready version.</param>
  /// <returns>List of TableVersion.</returns>
  private BusinessData.ObsoleteTablePartition[] GetTablePartitionVersionsToObsolete(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, bool obsoleteOnly, string fullQualifiedNameFilter, string dataContainerAliasFilter, string partitionFilter, long? readyVersionMinimumAge)
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"Get filtered list of table partition versions to obsolete; include obsolete only {obsoleteOnly}, full table name filter '{fullQualifiedNameFilter}', data container alias filter '{dataContainerAliasFilter}', partition filter '{partitionFilter}', ready version minimum freshness age {readyVersionMinimumAge:N0} ms.", "itgendch874");

    {
      IDataProvider[] providers;

      // An alias selects exactly one provider. Without an alias, every active provider in
      // preference order is used, keeping only connection providers.
      if (!string.IsNullOrEmpty(dataContainerAliasFilter))
      {
        var provider = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAliasFilter, true);

        providers = new[] { provider };
      }
      else
      {
        providers = manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep).OfType<IConnectionDataProvider>().ToArray();
      }

      // Provider names serve as the data container filter passed to each batch query.
      string[] containerNamesFilter = providers
        .Select(sourceDataContainerFilter => sourceDataContainerFilter.Name)
        .ToArray();

      string[] partitionFullNamesFilter;

      #region Evaluate fully qualified name filter
      // Each provider resolves the requested name itself. Only names that resolve count, and a
      // resolved name absent from the repository is a validation error.
      if (!string.IsNullOrEmpty(fullQualifiedNameFilter))
      {
        var tablesMatching = new List<string>();

        foreach (var provider in providers)
        {
          var tableTup = provider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullQualifiedNameFilter, true);
          var table = tableTup.Item2;

          var fullQualifiedNameFirst = table?.FirstOrDefault().Value?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

          if (!string.IsNullOrEmpty(fullQualifiedNameFirst))
          {
            if (!IsTableNameInRepository(fullQualifiedNameFirst))
            {
              throw new ValidationException(owner, executionOptions, "itgendch636", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch636_user_message_par1"), fullQualifiedNameFirst), Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch636_hint"));
            }

            tablesMatching.Add(fullQualifiedNameFirst);
          }
        }

        if (tablesMatching.Count == 0)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"No match for requested table name on data container alias '{dataContainerAliasFilter}' table '{fullQualifiedNameFilter}'.", "itgendch875");

          // Returns null rather than an empty array when no provider resolves the name, so callers
          // must handle both outcomes.
          return null;
        }

        partitionFullNamesFilter = tablesMatching
          .ToArray();
      }
      else
      {
        partitionFullNamesFilter = null;
      }
      #endregion

      #region Evaluate partition name filter
      var partitionCodesFilter = new HashSet<string>();

      foreach (var provider in providers)
      {
        // Each provider's cached partition codes get "DEFAULT" appended. A provider whose cached
        // result is null contributes nothing.
        var partitionsAvailable = provider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true)
          .Item2
          ?.SelectedPartitionCodes
          .Append("DEFAULT");

        if (partitionsAvailable is not null)
        {
          foreach (var availablePartitionCode in partitionsAvailable)
          {
            // Without a partition filter every code is taken; with one, only the exactly equal
            // code is taken.
            if (string.IsNullOrEmpty(partitionFilter)
              || availablePartitionCode == partitionFilter)
            {
              if (!partitionCodesFilter.Contains(availablePartitionCode))
              {
                // The repository check runs only when a partition filter is given. Because of the
                // Contains test above, it runs once per distinct code even if several providers
                // report it.
                if (!string.IsNullOrEmpty(partitionFilter)
                    && !IsPartitionNameInRepository(availablePartitionCode))
                {
                  throw new ValidationException(owner, executionOptions, "itgendch635", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch635_user_message_par1"), availablePartitionCode), Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch635_hint"));
                }

                partitionCodesFilter.AddOrKeep(owner, executionOptions, availablePartitionCode);
              }
            }
          }
        }
      }

      var partitionCodes = partitionCodesFilter.ToArray();
      #endregion

      #region Determine table partition versions to refresh
      var dcTableToObsolete = new List<BusinessData.ObsoleteTablePartition>(partitionCodes .Count());
      var dcTableToLoad = new List<BusinessData.ObsoleteTablePartition>(partitionCodes .Count());

      DraritixTrace.WriteLine(owner, executionOptions, $"Collect table partition versions to obsolete across {partitionCodes.Length:N0} partitions in batches of {50}.", "itgendch876");

      // Codes are grouped by index divided by 50. For example, 120 codes give groups 0, 1 and 2
      // holding 50, 50 and 20 codes, each sent in one query.
      var chunks = partitionCodes
        .Select((item, iter) => new Tuple<string, int>(item, iter))
        .GroupBy(item => item.Item2 / 50);

      foreach (var chunk in chunks)
      {
        var partitionCodesBatch = chunk .Select(item => item.Item1)
          .ToArray();

        var dcTablesForBatch = GetObsoleteTablePartitionVersions(
          owner,
          executionOptions,
          sqlExecutionStep,
          obsoleteOnly,
          partitionCodesBatch,
          containerNamesFilter,
          partitionFullNamesFilter,
          readyVersionMinimumAge);

        dcTableToObsolete.AddRange(dcTablesForBatch);

        // With obsoleteOnly, a second query without that restriction decides whether anything is
        // refreshable at all, while the obsolete list keeps the restricted result.
        if (!obsoleteOnly)
        {
          dcTableToLoad.AddRange(dcTablesForBatch);
        }
        else
        {
          var dcTablesForBatchNegatedObsolete = GetObsoleteTablePartitionVersions(
            owner,
            executionOptions,
            sqlExecutionStep,
            false,
            partitionCodesBatch,
            containerNamesFilter,
            partitionFullNamesFilter,
            readyVersionMinimumAge);

          dcTableToLoad.AddRange(dcTablesForBatchNegatedObsolete);
        }
      }

      // An empty refresh set is an error only when a filter was given; with no filters it is
      // traced and an empty array is returned.
      if (!dcTableToLoad.Any())
      {
        if (!string.IsNullOrEmpty(fullQualifiedNameFilter)
            || !string.IsNullOrEmpty(partitionFilter)
            || !string.IsNullOrEmpty(dataContainerAliasFilter))
        {
          throw new ValidationException(owner, executionOptions, "itgendch637", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch637_user_message_par3"), fullQualifiedNameFilter, partitionFilter, dataContainerAliasFilter), Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch637_hint"));
        }

        DraritixTrace.WriteLine(owner, executionOptions, "No table partition is available for refresh, but all filters are empty. Skip refresh.", "itgendch877");
      }

      var dcTableToObsolete2 = dcTableToObsolete.ToArray();
      #endregion

      DraritixTrace.WriteLine(owner, executionOptions, $"There are {dcTableToObsolete2.Length:N0} obsolete table partition versions selected; include obsolete only {obsoleteOnly}, full table name filter '{fullQualifiedNameFilter}', data container alias filter '{dataContainerAliasFilter}', partition filter '{partitionFilter}', ready version minimum freshness age {readyVersionMinimumAge:N0} ms.", "itgendch878");

      // Returns the obsolete-only selection when obsoleteOnly is set, not the unrestricted refresh
      // set used for the emptiness check.
      return dcTableToObsolete2;
    }
  }

#region Private methods
  /// <summary>
  /// Clears cached backing database information first, even when the connection is already closed.
  /// </summary>
  private void EnsureBackingDatabaseClosed(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Ensure connection to backing database is closed.", "itgendch867");

    ResetBackingDatabaseInformation(owner, executionOptions, sqlExecutionStep);

    if (!BackingDatabaseProviderOpened)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Backing database already closed. Skip close.", "itgendch868");

      return;
    }

    // The finally block releases the provider reference and fires the closed event even if Close
    // throws; the close statistic is only counted when Close succeeds.
    if (BackingDatabaseProvider is not null)
    {
      try
      {
        BackingDatabaseProvider.Close(owner, executionOptions, sqlExecutionStep);

        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-backing-close", 1);
      }
      finally
      {
        BackingDatabaseProvider = null;

        var eventContext = new EventContext()
        {
          NaturalKey = BackingDatabaseConnectionStringAnonymized
        };

        Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgendch439", EventType.DataCacheClosed, eventContext, null);
      }
    }
  }

  /// <summary>
  /// Clears the anonymized connection string, the schema and data model flags, and the description
  /// and version, so no information about the previous connection survives a close.
  /// </summary>
  private void ResetBackingDatabaseInformation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Reset additional information on backing database.", "itgendch869");

    BackingDatabaseConnectionStringAnonymized = null;

    schemaInitialized = false;
    dataModelLoaded = false;
    backingDatabaseDescription = null;
    backingDatabaseVersion = null;
  }
#endregion
}
