/*
 * Turns the stored incremental-load bookkeeping of one partition into rows that can be queried.
 * For each entry in IncrementalEntityTypeIds, the method looks up the table's object definition in
 * the container metadata. It then reads the logged status for that table, with the table name
 * pattern resolved for the partition. It yields one row per statistic of that status, and each row
 * combines the statistic's own fields with a flattened copy of the parent status fields. As an
 * iterator, it does no work until enumerated and advances one table at a time as the caller pulls
 * rows.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Mime;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



using Draritix.Basics;


using Draritix.Data.Providers.OData;

using Padi.Vies;

namespace Draritix.Data.Providers.ExactOnline
{
  public partial class ExactOnlineRestProvider : ODataV2WithOAuthProviderBase, IDocumentManagement
  {
    /// <summary>
    /// Returns the statistics of the incremental loading status per incrementally loaded table for a partition.
    /// </summary>
    private IEnumerable<NamedArray> EnumerateIncrementalStatus(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      QueryObject queryObject,
      [NotNull] JsonDatabaseColumnDefinitionCollection columnDefinitions,
      [NotNull] string partitionCode,
      [NotNull] ParameterList parameters,
      [NotNull] NamedArrayPool namedArrayPool)
    {
      // Each dictionary key is the table name given to the metadata lookup. The value's
      // tableNamePattern is the name under which the incremental status was logged, and it still
      // contains a {division} placeholder at this point.
      foreach (KeyValuePair<string, 
        (string tableNamePattern, 
          int numberOfDfxFiles)
          > streamsPresumed in 
               IncrementalEntityTypeIds)
      {
        // Take the object definition from metadata.
        // This also checks the table does exists.
        //
        var odx = GetDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep)
          .GetObjectDefinitionByName(
            owner,
            executionOptions,
            sqlExecutionStep,
            streamsPresumed.Key
          );

        // A missing definition throws and ends the whole enumeration. Because this is an iterator,
        // the exception surfaces from the caller's MoveNext, and any rows already yielded for
        // earlier tables stay with the caller.
        if (odx == null)
        {
          // The code "itgeneor635" is passed as it stands, together with the message, to the
          // system exception.
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgeneor635",
            "Missing object definition.");
        }

        // Every occurrence of the literal, case-sensitive "{division}" in the pattern is replaced
        // by the partition code. For example, pattern "Sales_{division}" with partition "123"
        // becomes "Sales_123", and that resolved name selects which logged status is read.
        var statuses =
          GetLoggingForAddedApplicationTableIncrementalUnlocked(
            owner,
            executionOptions,
            sqlExecutionStep,
            odx,
            partitionCode,
            streamsPresumed.Value.tableNamePattern.Replace(@"{division}", partitionCode));

        // The property pattern is false when statuses is null or its Statistics is null, so that
        // table yields no rows and the loop moves to the next table. An empty Statistics
        // collection also yields nothing.
        if (statuses is { Statistics: not null })
        {
          // Rows are produced in the order the Statistics collection enumerates. There is one row
          // per statistic, so a status with three statistics yields three rows that share the same
          // Status* values.
          foreach (ExactOnlineIncrementalStatistic facts in statuses.Statistics)
          {
            // A fresh row is created through the supplied pool for every statistic. It is filled
            // with named values below and then handed to the caller by the yield at the end of the
            // loop.
            NamedArray ndx = NamedArray.CreateWithPooling(
              owner,
              executionOptions,
              namedArrayPool,
              66);

            // ParentUid is the owning status's Uid and links each statistic row back to its
            // status. StatusUid further down carries the same value.
            ndx.AddSafe(
              owner,
              executionOptions,
              "ParentUid",
              statuses.Uid);

            ndx.AddSafe(
              owner,
              executionOptions,
              "Uid",
              facts.Uid);

            // The column name comes from the CreatedUtcFieldName member rather than a literal, so
            // this column follows whatever name that member holds.
            ndx.AddSafe(
              owner,
              executionOptions,
              CreatedUtcFieldName,
              facts.CreatedUtc);

            ndx.AddSafe(
              owner,
              executionOptions,
              "DeletedRowCount",
              facts.DeletedRowCount);

            ndx.AddSafe(
              owner,
              executionOptions,
              "DeletedRowIDs",
              facts.DeletedRowIDs);

            ndx.AddSafe(
              owner,
              executionOptions,
              "DeletedRowsFoundCountTotal",
              facts.DeletedRowsFoundCountTotal);

            // Durations are stored as their Ticks count, in 100-nanosecond units. The ?. operator
            // keeps the column null when the value is absent, instead of writing zero, so a
            // missing duration stays distinguishable from an empty one.
            ndx.AddSafe(
              owner,
              executionOptions,
              "DownloadDurationDeletedRowsLastTicks",
              facts.DownloadDurationDeletedRowsLast?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "DownloadDurationDeletedRowsTotalTicks",
              facts.DownloadDurationDeletedRowsTotal?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "DownloadDurationModifiedRowsLastTicks",
              facts.DownloadDurationModifiedRowsLast?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "DownloadDurationModifiedRowsTotalTicks",
              facts.DownloadDurationModifiedRowsTotal?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "DownloadDurationPreviousRowsLastTicks",
              facts.DownloadDurationPreviousRowsLast?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "DownloadDurationPreviousRowsTotalTicks",
              facts.DownloadDurationPreviousRowsTotal?.Ticks);

            // The current maximum seen timestamp is written twice, once as its long form and once
            // as a DateTime, so both representations are available side by side.
            ndx.AddSafe(
              owner,
              executionOptions,
              "MaxSeenTimestampCurrent",
              facts.MaxSeenTimestampCurrentLong);

            ndx.AddSafe(
              owner,
              executionOptions,
              "MaxSeenTimestampCurrentDateTime",
              facts.MaxSeenTimestampCurrentDateTime);

            ndx.AddSafe(
              owner,
              executionOptions,
              "PartitionCompanyName",
              facts.PartitionCompanyName);

            ndx.AddSafe(
              owner,
              executionOptions,
              "RowCount",
              facts.RowCount);

            ndx.AddSafe(
              owner,
              executionOptions,
              "RowCountPrevious",
              facts.RowCountPrevious);

            ndx.AddSafe(
              owner,
              executionOptions,
              "ServiceUrlRequested",
              facts.ServiceUrlRequested);

            ndx.AddSafe(
              owner,
              executionOptions,
              "TableNameRequested",
              facts.TableNameRequested);

            ndx.AddSafe(
              owner,
              executionOptions,
              "TimestampEnvironment",
              facts.TimestampEnvironment);

            ndx.AddSafe(
              owner,
              executionOptions,
              "Version",
              facts.Version);

            // The four row-change counters of the statistic follow: old rows included unchanged,
            // old rows included modified, old rows deleted, and new rows.
            ndx.AddSafe(
              owner,
              executionOptions,
              "OldRowsIncludedUnchangedCount",
              facts.OldRowsIncludedUnchangedCount);

            ndx.AddSafe(
              owner,
              executionOptions,
              "OldRowsIncludedModifiedCount",
              facts.OldRowsIncludedModifiedCount);

            ndx.AddSafe(
              owner,
              executionOptions,
              "OldRowsDeletedCount",
              facts.OldRowsDeletedCount);
            
            ndx.AddSafe(
              owner,
              executionOptions,
              "NewRowsCount",
              facts.NewRowsCount);

            // From here on the values come from the status rather than the statistic. They repeat
            // unchanged on every row yielded for the same table, and the Status prefix keeps them
            // apart from the statistic columns with similar names.
            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusUid",
              statuses.Uid);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusAlgorithmVersion",
              statuses.AlgorithmVersion);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusCreatedUtc",
              statuses.CreatedUtc);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusDeletedRowsFoundCountLast",
              statuses.DeletedRowsFoundCountLast);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusDeletedRowsFoundCountTotal",
              statuses.DeletedRowsFoundCountTotal);

            // The status-level durations use the same Ticks conversion as the statistic durations
            // above, so a null duration is stored as null rather than zero.
            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusDownloadDurationDeletedRowsLastTicks",
              statuses.DownloadDurationDeletedRowsLast?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusDownloadDurationDeletedRowsTotalTicks",
              statuses.DownloadDurationDeletedRowsTotal?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusDownloadDurationModifiedRowsLastTicks",
              statuses.DownloadDurationModifiedRowsLast?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusDownloadDurationModifiedRowsTotalTicks",
              statuses.DownloadDurationModifiedRowsTotal?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusDownloadDurationPreviousRowsLastTicks",
              statuses.DownloadDurationPreviousRowsLast?.Ticks);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusDownloadDurationPreviousRowsTotalTicks",
              statuses.DownloadDurationPreviousRowsTotal?.Ticks);

            // The status exposes both the previous and the current maximum seen timestamp, each in
            // long and DateTime form. That lets a row show the range covered by the last
            // incremental load.
            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusMaxSeenTimestampPrevious",
              statuses.MaxSeenTimestampPreviousLong);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusMaxSeenTimestampPreviousDateTime",
              statuses.MaxSeenTimestampPreviousDateTime);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusMaxSeenTimestampCurrent",
              statuses.MaxSeenTimestampCurrentLong);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusMaxSeenTimestampCurrentDateTime",
              statuses.MaxSeenTimestampCurrentDateTime);

            // The partition descriptors come from the status as logged, so they can differ from
            // the partitionCode argument used to build the table name.
            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionCode",
              statuses.PartitionCode);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionCompanyCity",
              statuses.PartitionCompanyCity);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusTimestampEnvironment",
              statuses.TimestampEnvironment);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionCompanyCountry",
              statuses.PartitionCompanyCountry);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionCompanyEmailAddress",
              statuses.PartitionCompanyEmailAddress);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionCompanyName",
              statuses.PartitionCompanyName);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionCompanyPhone",
              statuses.PartitionCompanyPhone);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionCreatedUtc",
              statuses.PartitionCreatedUtc);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionName",
              statuses.PartitionName);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusPartitionOwnerCompanyName",
              statuses.PartitionOwnerCompanyName);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusRowCount",
              statuses.RowCount);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusRowCountPrevious",
              statuses.RowCountPrevious);

            // The status's Statistics count always equals the number of rows this loop yields for
            // the current table, because there is exactly one row per statistic.
            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusStatisticsCount",
              statuses.Statistics.Count);

            // This is the number of event log entries held on the status. The entries themselves
            // are not turned into rows here.
            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusEventLogEntriesCount",
              statuses.EventLogEntries.Count);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusServiceUrlRequested",
              statuses.ServiceUrlRequested);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusTableNameRequested",
              statuses.TableNameRequested);

            ndx.AddSafe(
              owner,
              executionOptions,
              "StatusVersion",
              statuses.Version);

            // The billing, GUI and request/session identifiers are copied straight from the status
            // into every row for this table.
            ndx.AddSafe(
              owner,
              executionOptions,
              "BillingId",
              statuses.BillingId);

            ndx.AddSafe(
              owner,
              executionOptions,
              "BillingPoolIdentityId",
              statuses.BillingPoolIdentityId);

            ndx.AddSafe(
              owner,
              executionOptions,
              "GuiAction",
              statuses.GuiAction);

            ndx.AddSafe(
              owner,
              executionOptions,
              "GuiExternalIpV6Address",
              statuses.GuiExternalIpV6Address);

            ndx.AddSafe(
              owner,
              executionOptions,
              "GuiModuleName",
              statuses.GuiModuleName);

            ndx.AddSafe(
              owner,
              executionOptions,
              "GuiModuleVersion",
              statuses.GuiModuleVersion);

            ndx.AddSafe(
              owner,
              executionOptions,
              "RequestId",
              statuses.RequestId);

            ndx.AddSafe(
              owner,
              executionOptions,
              "SessionId",
              statuses.SessionId);

            // NumberOfDataFiles is read from the logged status.
            ndx.AddSafe(
              owner,
              executionOptions,
              "NumberOfDataFiles",
              statuses.NumberOfDataFiles);

            // Execution pauses here until the caller asks for the next row. Metadata and status
            // for the next table are only fetched after every statistic of the current table has
            // been consumed.
            yield return ndx;
          } // Over statistics.
        } // Any statistics.
      } // All incrementally loaded tables.
    }
  } // Class.
} // Namespace.
