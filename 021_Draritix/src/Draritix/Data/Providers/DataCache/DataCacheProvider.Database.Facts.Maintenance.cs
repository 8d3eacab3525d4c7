using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;


// ReSharper disable ExplicitCallerInfoArgument

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Management of the actual data of the Data Cache databases in table partition versions.
/// </summary>
public partial class DataCacheProvider
{
  /// <summary>
  /// Purges all orphaned facts of the indicated table.
  /// </summary>
  /// <param name="owner">Owner for tracing.</param>
  /// <param name="executionOptions">How to execute whether to do trace.</param>
  /// <param name="sqlExecutionStep">Step in SQL statement we're handling.</param>
  /// <param name="factsTableName">Actual table name in the Data Cache database.</param>
  /// <param name="maxRuntimeSec">Maximum runtime after delete is canceled; does not account for internal ones.</param>
  internal void PurgeOrphanedFactsOfTable(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string factsTableName,
    int? maxRuntimeSec
  )
  {
    try
    {
      var provider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

      ParameterList parameters = new ParameterList();
      parameters.Add(owner, executionOptions, "f", "string", factsTableName);

      // Keep-list: ids of table partition versions that belong to this facts table and are not in
      // state 'D'. A fact is orphaned when its version id is not in this list.
      string sqlVersions =
        $"select tpn.id{Environment.NewLine}" +
        $"from   {GetTablePartitionVersionsTableName()} tpn{Environment.NewLine}" +
        $"join   {GetTablesTableName()} tbe{Environment.NewLine}" +
        $"on     tbe.id = tpn.tbe_id{Environment.NewLine}" +
        $"and    tbe.facts_table_name = {provider.SqlPrefixParameter}f{Environment.NewLine}" +
        $"and    tpn.state != 'D'";


      var tupleQueryObject =
        provider.PassthroughSqlActionTable(
          owner,
          executionOptions,
          sqlExecutionStep,
          sqlVersions,
          parameters
        );

      if (!tupleQueryObject.Item1.IsSuccessState())
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendci386",
          $"Invalid result status '{tupleQueryObject.Item1}'."
        );
      }

      // A null or empty data set means the metadata knows no live versions for this table, so the
      // else branch deletes every fact.
      var versionsToKeep = tupleQueryObject.Item2;

      var fields = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, factsTableName);

      // When this is the state, we have no table partition versions meta data without deletes in progress and
      // thus all facts for the table should go.

      if (versionsToKeep is { Data: not null } && versionsToKeep.Data.Any())
      {
        // GetValueOrDefault turns a null id into 0, so a null row counts as version 0 in both this
        // set and the facts set below.
        var idsTpnToKeep = new HashSet<decimal>(versionsToKeep.Data.Select(
            row => DataUtility.ConvertToDecimal(owner, executionOptions, row[0]).GetValueOrDefault()
          )
        );

        // Let's limit to ones where we already know their table partition version.

        var columnFpv = WantedFactDcTpnColumnName();

        string fullContextQualifiedName =
          provider.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, factsTableName, true);

        // Every distinct version id actually present in the facts table, whether or not the
        // metadata knows it.
        string sqlFacts =
          $"select distinct t.{columnFpv} from {fullContextQualifiedName} t";

        var tupleQueryObjectFacts =
          provider.PassthroughSqlActionTable(
            owner,
            executionOptions,
            sqlExecutionStep,
            sqlFacts,
            null,
            null,
            null,
            null
          );

        var result = tupleQueryObjectFacts.Item1;

        // A failed status or missing data aborts the purge. This is stricter than the keep-list
        // query, where an empty answer means "delete all".
        if (!result.IsSuccessState() || tupleQueryObjectFacts.Item2 == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgendci386",
            $"Invalid result status '{result}'."
          );
        }

        var tupleQueryObjectOther = tupleQueryObjectFacts.Item2;

        var idsTpnFacts = new HashSet<decimal>(
          tupleQueryObjectOther.Data.Select(
            row => 
              DataUtility.ConvertToDecimal(owner, executionOptions, row[0]).GetValueOrDefault()
          )
        );

        // Set difference, e.g. facts hold {1, 2, 3} and metadata keeps {2, 3, 4}, so only {1} is
        // removed. Version 4 has no facts and is ignored.
        var versionIdsToRemove =
          idsTpnFacts.Where(
              id => !idsTpnToKeep.Contains(id)
            )
            .ToArray();

        if (versionIdsToRemove.Length == 0)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"No orphaned facts to delete from '{factsTableName}' ({idsTpnFacts.Count:N0} total versions found, metadata knows about {idsTpnToKeep.Count:N0} versions).",
            "itgendci194",
            LoggingLevel.Debug
            );
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Delete orphaned facts of {versionIdsToRemove.Length:N0} table partition versions from '{factsTableName}' ({idsTpnFacts.Count:N0} total versions found, metadata knows about {idsTpnToKeep.Count:N0} versions).",
            "itgendci195",
            LoggingLevel.Debug,
            null,
            null,
            null,
            versionIdsToRemove.Length
          );

          // Groups the ids by position / 1000, so no IN list exceeds 1000 values. For example,
          // 2500 ids give groups of 1000, 1000 and 500.
          var multipleVersionIds =
            versionIdsToRemove.Select(
                (tableNameVersion, rowNumber)
                  => new Tuple<decimal, int>(tableNameVersion, rowNumber)
              )
              .GroupBy(
                tuple
                  => tuple.Item2 / 1000
              );

          foreach (var setOfVersionIds in multipleVersionIds)
          {
            var inClause = setOfVersionIds.Select(
                tuple
                  => tuple.Item1
              )
              .ToArray();

            // Prepare new query with grid query object and parameters.

            QueryObject queryObject = new();

            queryObject.AddFilter(
              owner,
              executionOptions,
              new DatabaseColumn(
                owner,
                executionOptions,
                WantedFactDcTpnColumnName(),
                "decimal"
              ),
              CompareOperator.In,
              inClause
            );

            // Caps the rows per delete statement. DeleteDatabaseFacts repeats the delete until one
            // removes zero rows.
            queryObject.NumberOfRows = OrphanedFactsDeletePageSizeRows;

            // Each group gets its own call, so maxRuntimeSec restarts per group and the whole
            // purge can run several times that limit. A group stopped by the limit does not stop
            // the next group.
            DeleteDatabaseFacts(
              owner,
              executionOptions,
              sqlExecutionStep,
              factsTableName,
              fields,
              queryObject,
              null,
              maxRuntimeSec
            );
          }
        }
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Delete orphaned facts from '{factsTableName}', which is everything.",
          "itgendci196",
          LoggingLevel.Debug
        );

        // No filter is added, so each batch deletes any FETCH_ROW_LIMIT rows of the table until
        // none are left.
        QueryObject queryObject = new();

        queryObject.NumberOfRows = OrphanedFactsDeletePageSizeRows;

        DeleteDatabaseFacts(
          owner,
          executionOptions,
          sqlExecutionStep,
          factsTableName,
          fields,
          queryObject,
          null,
          maxRuntimeSec
        );
      }
    }
    catch (Exception ex)
    {
      // Adds the table name to the exception data. The bare throw keeps the original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-purge-orphaned-facts-table-name",
        factsTableName);

      throw;
    }
  }

  /// <summary>
  /// Deletes the indicated facts from the Data Cache database.
  /// </summary>
  /// <param name="owner">Owner for tracing.</param>
  /// <param name="executionOptions">How to execute whether to do trace.</param>
  /// <param name="sqlExecutionStep">Step in SQL statement we're handling.</param>
  /// <param name="tableName">Table name to delete from.</param>
  /// <param name="efc">Matching entity field collection for the table name.</param>
  /// <param name="queryObject">Query object for criteria.</param>
  /// <param name="dcTableNullable">Metadata of atched Data Cache table.</param>
  /// <param name="maxRuntimeSec">Maximum runtime after delete is canceled; does not account for internal ones.</param>
  internal (ActionResultStatus, long, double, double, int, bool) DeleteDatabaseFacts(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string tableName,
    EntityFieldCollection efc,
    QueryObject queryObject,
    DcTable? dcTableNullable,
    int? maxRuntimeSec
  )
  {
    if (efc == null!)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch805", "Missing fields.");
    }

    if (queryObject == null!)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch806",
        "Missing query object.");
    }

    if (string.IsNullOrEmpty(tableName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch807",
        "Missing table name.");
    }

    bool shouldStop  = false;
    // Tuple layout: Item1 is the status of the last delete, Item2 the total rows deleted, Item3
    // the ms spent inside the lock, Item4 the ms spent waiting for the lock, Item5 the batch
    // count, and Item6 completion. Completion is true only when a delete removed zero rows.
    var  resultTuple = (ActionResultStatus.Successful, 0L, 0d, 0d, 0, false);

    // The runtime limit counts from here, so lock waits count toward it as well.
    var cumulativeStart = DateTime.UtcNow;

    try
    {
      // Each pass runs the same query object again. Rows deleted by earlier passes no longer
      // match, so progress depends on the per-statement row cap.
      while (!shouldStop)
      {
        // Allow the cancellation.

        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        // Taken before entering the lock, so Item4 measures only the wait.
        var startLock = DateTime.UtcNow;

        // The lock is per table name and is released after every batch, so other work on the same
        // table can run between batches.
        using (KeyedLock.Enter(BuildDeleteFactsLockKey(tableName)))
        {
          var startDelete = DateTime.UtcNow;

          var provider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

          (ActionResultStatus, long) result;

          // Used as the timestamp of the event log entry if the delete throws.
          var startExecute = DateTime.UtcNow;
          DateTime endDelete;

          try
          {
            result = provider.Delete(owner, executionOptions, sqlExecutionStep, efc, queryObject);
          }
          catch (Exception ex)
          {
            var cause = ex.ToString();
            DcEventLog logException;
            string? internalErrorValue;
            
            // For validation errors, the message code goes into FreeField1. Other errors leave it
            // null. Both store the full exception text in FreeField2.
            if (ex is ValidationException vex)
            {
              logException = new DcEventLog(
                owner,
                executionOptions,
                "itgendch526",
                $"Internal error in deleting old facts of table '{tableName}'.",
                null,
                null,
                null,
                null,
                null,
                startExecute
              );

              internalErrorValue = vex.MessageCode;
            }
            else
            {
              logException = new DcEventLog(
                owner,
                executionOptions,
                "itgendch528",
                $"Unhandled external error in deleting old facts of table '{tableName}'.",
                null,
                null,
                null,
                null,
                null,
                startExecute
              );

              internalErrorValue = null;
            }

            logException.FreeField1 = internalErrorValue;
            logException.FreeField2 = cause;

            // Table and container ids are attached only when table metadata was passed. The
            // metadata is validated before its ids are read.
            if (dcTableNullable != null)
            {
              dcTableNullable.Validate(owner, executionOptions);

              logException.TbeId = dcTableNullable.Id;
              logException.DcrId = dcTableNullable.DataContainer.Id;
            }

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logException, false);

            // The table name in the message is empty when no table metadata was passed.
            throw new DraritixSystemException(owner, executionOptions, "itgendch533",
              $"Could not delete old table partition versions facts on '{dcTableNullable?.FullQualifiedName}' stored in database table '{tableName}'.",
              innerException: ex);
          }

          var rowsAffected = result.Item2;

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-facts-delete-batch", 1L);

          // Read while the lock is still held, so Item3 also includes the provider lookup and the
          // statistic update, not only the delete.
          var endLock = DateTime.UtcNow;

          // Totals are updated before the stop checks, so a failed batch still counts its rows and
          // duration.
          resultTuple.Item5++;
          resultTuple.Item2 += rowsAffected;
          resultTuple.Item1 =  result.Item1;

          endDelete = endLock;

          resultTuple.Item3 += (endDelete - startDelete).TotalMilliseconds;
          resultTuple.Item4 += (startDelete - startLock).TotalMilliseconds;

          var secondsCumulative = (endLock - cumulativeStart).TotalSeconds;

          // Order matters: a failed status wins over zero rows, and zero rows wins over the time
          // limit. A batch that finished the work is reported as completed even when it overran
          // the limit.
          if (!result.Item1.IsSuccessState())
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"The last delete on '{tableName}' was not successful. Stop deleting of facts.",
              "itgendci197",
              LoggingLevel.Warning
            );

            shouldStop = true;

            resultTuple.Item6 = false;
          }
          // Stop condition: we have no more deletes, which is expectected after the blocksize.
          else if (result.Item2 == 0)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"The last delete on '{tableName}' removed no rows. Finish deleting of facts.",
              "itgendci198",
              LoggingLevel.Debug
            );

            shouldStop = true;
            resultTuple.Item6 =  true;
          }
          // Stop condition: we have exceeded the maximum number of seconds.
          else if (maxRuntimeSec.HasValue && secondsCumulative > maxRuntimeSec)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Cumulative delete took {secondsCumulative:N0} seconds, which is longer than the maximum of {maxRuntimeSec:N0} seconds. Cancel further deleting of facts.",
              "itgendci199",
              LoggingLevel.Warning
            );

            shouldStop = true;
            resultTuple.Item6 =  false;
          }
        }
      }
    }
    catch (Exception exFull)
    {
      // Partial progress is attached to any exception, cancellation included, so callers can tell
      // how far the delete got.
      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-status",
        resultTuple.Item1);
      
      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-affected",
        resultTuple.Item2);

      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-duration-delete-ms",
        resultTuple.Item3);

      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-duration-lock-ms",
        resultTuple.Item4);

      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-batches",
        resultTuple.Item5);

      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-completed",
        resultTuple.Item6);

      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-table-name",
        tableName);

      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-table-specification",
        dcTableNullable?.Label);

      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-query-object",
        queryObject.ToString());

      exFull.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-delete-facts-max-runtime-sec",
        maxRuntimeSec);

      throw;
    }

    return resultTuple;
  }

  /// <summary>
  /// Every delete on the same table name shares this key, whichever versions it targets.
  /// </summary>
  string BuildDeleteFactsLockKey(
    string tableName
  )
  {
    return "DataCache-delete-facts-table-partition-version-" + tableName;
  }

  /// <summary>
  /// Replaces simple filters of the <paramref name="filterGroup"/> with unobfuscated names from 
  /// <paramref name="obfuscatedColumnNames"/> when possible.
  /// </summary>
  /// <param name="owner">Owner for tracing.</param>
  /// <param name="executionOptions">How to execute whether to do trace.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="filterGroup">Filter group to enrich.</param>
  /// <param name="obfuscatedColumnNames">Column name mapping.</param>
  void RestoreFilterGroupNames(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    FilterGroup filterGroup,
    ObfuscatedNames obfuscatedColumnNames
  )
  {
    if (filterGroup == null!)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch166",
        "Filter group missing.");
    }

    if (obfuscatedColumnNames == null!)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch167",
        "Column name mapping missing.");
    }

    // Nested groups are handled first, then the simple filters of this group. The objects are
    // changed in place.
    if (filterGroup.FilterGroups != null)
    {
      foreach (FilterGroup subFilterGroup in filterGroup.FilterGroups)
      {
        RestoreFilterGroupNames(owner, executionOptions, sqlExecutionStep, subFilterGroup, obfuscatedColumnNames);
      }
    }

    if (filterGroup.SimpleFilters != null)
    {
      foreach (var filter in filterGroup.SimpleFilters)
      {
        // Names not found in the mapping stay as they are.
        if (filter.Field != null && obfuscatedColumnNames.TryGetFromUnobfuscated(owner, executionOptions, filter.Field.Name, out var updatedFilterName))
        {
          filter.Field.SetName(owner, executionOptions, updatedFilterName, filter.Field.SourceAlias);
        }

        // Value and Value2 are renamed only when they are column references. Literal values are
        // left untouched.
        if (filter.Value is DatabaseColumn databaseColumnValue &&
            obfuscatedColumnNames.TryGetFromUnobfuscated(owner, executionOptions, databaseColumnValue.Name, out var updatedFilterValueName))
        {
          databaseColumnValue.SetName(owner, executionOptions, updatedFilterValueName, databaseColumnValue.SourceAlias);
        }

        if (filter.Value2 is DatabaseColumn databaseColumnValue2 &&
            obfuscatedColumnNames.TryGetFromUnobfuscated(owner, executionOptions, databaseColumnValue2.Name, out var updatedFilterValue2Name))
        {
          databaseColumnValue2.SetName(owner, executionOptions, updatedFilterValue2Name, databaseColumnValue2.SourceAlias);
        }
      }
    }
  }

  ObfuscatedNames CreateObfuscatedColumnNames(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DatabaseColumnDefinitionCollection databaseColumnDefinitions,
    string context,
    int maxLength = 30,
    string prefix = "d"
  )
  {
    // One mapping entry per column definition. maxLength and prefix are passed through unchanged
    // to build each alias.
    ObfuscatedNames result = new ObfuscatedNames(databaseColumnDefinitions.Count, context);

    foreach (var definition in databaseColumnDefinitions)
    {
      result.Add(
        owner,
        executionOptions,
        definition.Name,
        ObfuscateColumnTableName(owner, executionOptions, sqlExecutionStep, definition.Name, maxLength, prefix)
      );
    }

    return result;
  }

  /// <summary>
  /// Handles an ODS data source retrieval or refresh.
  /// </summary>
  /// <param name="owner">Owner for tracing.</param>
  /// <param name="executionOptions">How to execute whether to do trace.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="dataSourceProvider">ODS data source provider.</param>
  /// <param name="objectDefinition">Object definitrion to handle.</param>
  /// <param name="queryObject">Query object for criteria.</param>
  /// <param name="parameters">Parameters of the request.</param>
  /// <param name="result">Yielded data set from the outside source.</param>
  /// <param name="maxAgeDataMs">Maximum age of returned data; different from ODS `max-age` for freshened ODS 
  /// *Requests* — which is passed in the query string.</param>
  /// <param name="forceUseOds">Whether to force the use of the ODS (or an effective value of 0).</param>
  /// <param name="maximumNumberOfParallelRequests">Cap on the number of parallel requests that may be performed in parallel towards the ODS server.</param>
  /// <param name="refreshOrigin">Why is the refresh triggered?</param>
  /// <returns>A partition data array for inclusion in ODS. Please ignore.</returns>
  public PartitionData[] HandleOds(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    IDataProvider dataSourceProvider,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    ParameterList parameters,
    YieldedResultSet? result,
    long? maxAgeDataMs,
    bool forceUseOds,
    int maximumNumberOfParallelRequests,
    string refreshOrigin
  )
  {
    if (dataSourceProvider == null!)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci227",
        "Missing provider.");
    }

    // When the source is a Data Cache provider itself, nothing is stored. The yielded data is
    // returned as is, or an empty array when there is no result.
    if (dataSourceProvider is DataCacheProvider)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Data Cache data dictionary data is never stored as facts, including for '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.",
        "itgendci200",
        LoggingLevel.Debug);

      // We never store Data Cache data dictionary (sys) data in the database as facts.

      return result != null ? result.Data : Array.Empty<PartitionData>();
    }

    // The backing database must be open before facts can be stored.
    EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

    var all = true;

    try
    {
      return MaintainTablePartitionVersionFacts(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataSourceProvider,
        objectDefinition,
        queryObject,
        parameters,
        result,
        maxAgeDataMs,
        forceUseOds,
        maximumNumberOfParallelRequests,
        refreshOrigin
      );
    }
    finally
    {
      // Runs even when HandleOdsInternal throws, so queued events are flushed on both success and
      // failure.
      FlushEvents(owner, executionOptions, sqlExecutionStep, all, true);
    }
  }
}
