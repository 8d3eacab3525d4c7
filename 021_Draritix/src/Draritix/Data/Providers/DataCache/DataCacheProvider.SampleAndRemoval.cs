/*
 * Builds a capped sample result set from streamed result data, removes a table's cached field
 * names, and drops a table partition version that has passed its droppable date. The drop path
 * validates the version, partition, table and data container chain, then branches: an active
 * version only gets an event log entry, otherwise facts rows are deleted when the table has a
 * definition hash. Either way a non-active version is then marked 'D' and detached from its
 * partition's in-memory list. The field-name cache is shared with the rest of the class and is
 * only touched under cacheLock2.
 */
using Draritix.Basics;

using Npgsql;

using NSwag;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Net.Http;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Provides data about Draritix DataCache objects.
/// </summary>
public partial class DataCacheProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// The attribute records the contract of the method: a null sample yields null, and a non-null
  /// sample always yields a ResultSet, even an empty one.
  /// </summary>
  [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("yieldedResultSetSample")]
  private ResultSet CreateSampleResultSet(
    GlobalState  owner
  , ExecutionOptions    executionOptions
  , SqlExecutionStep    sqlExecutionStep
  , YieldedResultSet    yieldedResultSetSample
  )
  {
    if (yieldedResultSetSample != null)
    {
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Retrieve the at most first {10000:N0} rows of data to use as a sample set."
      , messageId:
          "itgendci169"
      , loggingLevel:
          LoggingLevel.Info
      , quantity:
          10000L
      );

      // The two timestamps bracket only the row materialization, so the logged milliseconds
      // exclude tracing and ResultSet construction.
      var sw1 = DateTime.UtcNow;

      // Chunks are flattened into one row stream, and Take stops pulling rows once 10,000 are
      // collected; a 3,000-row source simply gives a 3,000-row array.
      var arrayedRows =
        yieldedResultSetSample
          .Data
          .SelectMany(x => x.Data.ToEnumerable())
          .Take(10000)
          .ToArray();

      var sw2 = DateTime.UtcNow;

      // An empty sample is still wrapped and returned below, so callers get a zero-row ResultSet
      // rather than null.
      if (arrayedRows.Length == 0)
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"The sample result set has NO rows (took {(sw2 - sw1).TotalMilliseconds:N0} ms). Statistics can not be used."
        , messageId:
            "itgendci170"
        , loggingLevel:
            LoggingLevel.Info
        );
      }
      else
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"The sample result set has {arrayedRows.Length:N0} rows to base statistics-based indexes upon (took {(sw2 - sw1).TotalMilliseconds:N0} ms)."
        , messageId:
            "itgendci171"
        , loggingLevel:
            LoggingLevel.Info
        , quantity:
            arrayedRows.Length
        );

      }

      // The synthetic result set reuses the sample's field definitions with the materialized rows.
      return
        new ResultSet(
          owner
        , executionOptions
        , Manager
        , "itgendci363"
        , QueryTreeType.Synthetic
        , yieldedResultSetSample.Fields
        , arrayedRows
        );
    }

    return null;
  }




  private void RemoveTableFromCache(
    GlobalState owner
  , ExecutionOptions    executionOptions
  , SqlExecutionStep    sqlExecutionStep
  , string              tableName
  )
  {
    // Null or empty names fail before the lock is taken.
    if (string.IsNullOrEmpty(tableName))
    {
      throw
        new DraritixSystemException(
          owner
        , executionOptions
        , "itgendch295"
        , "Table name missing."
        );
    }

    // The lock serializes this removal with other users of fieldNamesByTable in the class.
    lock (cacheLock2)
    {
      fieldNamesByTable.Remove(tableName);
    }
  }



  private void DropObsoletePartitionVersion(
    GlobalState          owner
  , ExecutionOptions           executionOptions
  , SqlExecutionStep           sqlExecutionStep
  , DcTablePartitionVersion    tablePartitionVersion
  , DateTime?                  droppableDateUtc
  )
  {
    if (tablePartitionVersion == null)
    {
      throw
        new DraritixSystemException(
          owner
        , executionOptions
        , "itgendch165"
        , "Table partition version missing."
        );
    }

    // Each level of the chain is validated before use because their ids are written into the event
    // log and their names into messages.
    tablePartitionVersion.Validate(owner, executionOptions);

    var partitionVersion =
      tablePartitionVersion.TablePartition;

    partitionVersion.Validate(owner, executionOptions);

    var table =
      partitionVersion.Table;

    table.Validate(owner, executionOptions);

    var dataContainer =
      table.DataContainer;

    dataContainer.Validate(owner, executionOptions);

    // Without a cutoff, every version qualifies; with one, the comparison is strict, so a version
    // becoming droppable exactly at the cutoff is kept.
    if (
      !droppableDateUtc.HasValue
      || tablePartitionVersion.DateAtWhichBecomesDroppableUtc
        < droppableDateUtc.GetValueOrDefault()
    )
    {
      // An active version is only logged; its state and membership in the partition list stay
      // untouched.
      if (tablePartitionVersion.ActiveFlag == 'Y')
      {
        DcEventLog eventLog =
          new DcEventLog(
            owner
          , executionOptions
          , "itgendch529"
          , $"Postpone drop of table partition version '{tablePartitionVersion.Label}' since it is still in active use."
          , dataContainer.Id
          , table.Id
          , tablePartitionVersion.Id
          , partitionVersion.Id
          , partitionVersion.Partition.Id
          , tpnLabel: tablePartitionVersion.Label
        );

        RegisterEventLog(
          owner
        , executionOptions
        , sqlExecutionStep
        , eventLog
        , false
        );

        return;
      }

      long numberOfDroppedRows;
      string outcomeMessage;
      string eventCode;

      // A non-empty definition hash is taken to mean the facts table exists, so only then are this
      // single version's rows deleted.
      if (!string.IsNullOrEmpty(table.TableDefinitionMd5))
      {
        numberOfDroppedRows =
          DeleteFactsTablePartitionVersions(
            owner
          , executionOptions
          , sqlExecutionStep
          , table.FactsTableName
          , new HashSet<DcTablePartitionVersion>() { tablePartitionVersion }
          , table
          , false
          , false
          , @"drop table partition version", null
          );

        outcomeMessage =
          $"Deleted {numberOfDroppedRows:N0} rows from facts table {table.FactsTableName} ({table.FullQualifiedName}).";
        eventCode =
          "itgendch221";
      }
      else
      {
        // Skipping the delete still lets the version be marked dropped below, with a distinct
        // event code and message.
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Do not try to remove data from facts table '{table.FactsTableName}' since the MD5 hash of the facts table is empty. This indicates that the facts table was never created or already deleted."
        , messageId:
            "itgendci173"
        , loggingLevel:
            LoggingLevel.Info
        );

        outcomeMessage =
          $"Deleted no rows from facts table {table.FactsTableName} since the MD5 hash is empty ({table.FullQualifiedName}).";
        eventCode =
          "itgendch726";
      }

      // Both branches converge here, recording state 'D' with the chosen event code and outcome
      // message.
      SetTablePartitionVersionState(
        owner
      , executionOptions
      , sqlExecutionStep
      , eventCode
      , outcomeMessage
      , tablePartitionVersion
      , 'D'
      , null
      );

      // Detaching happens after the state change, so the in-memory list no longer offers the
      // dropped version.
      partitionVersion.TablePartitionVersions.Remove(tablePartitionVersion);

      return;
    }

    // Reached only when a cutoff was given and the version's droppable date is not earlier than
    // it.
    DraritixTrace.WriteLine(
      owner
    , executionOptions
    , $"A droppable date before '{droppableDateUtc}' (UTC) does not raise the need to drop the table partition version '{tablePartitionVersion.Label}'."
    , messageId:
        "itgendci174"
    , loggingLevel:
        LoggingLevel.Info
    );
  }
}
