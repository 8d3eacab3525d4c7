/*
 * Produces a lazily enumerated sequence of flat rows that describe the incremental loading status
 * of each table in TablesByNoun, with one row per event log entry. For each table it looks up the
 * object definition in the data container metadata, fetches the incremental loading metadata for
 * the given division, and copies the entry's fields and the table-level status fields into a
 * NamedArray. The status fields are therefore repeated on every row of the same table. The
 * OS-related columns are added only when the license check allows them. Because the method uses
 * yield return, no work happens until the caller enumerates, and a missing definition throws at
 * that point rather than at the call.
 */
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.OData;
using Draritix.Logging.Client;
using Draritix.Logging.Client.Conversion;
using Draritix.Logging.Client.Enumerations;
using Draritix.Logging.Client.Models;
using Draritix.Logging.Database.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data.Providers.Rest.ExactOnline;

namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary>
  /// Accessor to Exact Online REST service.
  /// </summary>
  public partial class ExactOnlineRestProvider
    : ODataWithOAuthProvider, IDocumentManagement
  {
    /// <summary>
    /// Retrieves the event log entries of the incremental loading status per table.
    /// </summary>
    /// <returns>The event log entries with their incremental loading status.</returns>
    private IEnumerable<NamedArray> GetMetadataOsrdTaskInformation(
      GlobalState      gs,
      ExecutionOptions eo,
      SqlExecutionStep sourceExecutionStep,
      string           divisionCode)
    {
      // The license check runs once, on the first MoveNext of the iterator, and its result applies
      // to every table and row that follows.
      var supportsOsProperties = DraritixLicenseManager.AllowAccessToOsProperties(gs, eo);

      // Each Key is the table name used for the metadata lookup, and Value.Item1 is a name
      // template that may contain the "{division}" placeholder.
      foreach (
        var nounTableNumberAndName
        in TablesByNoun
        )
      {
        // The container metadata is requested again on every iteration, so the lookup cost is paid
        // once per table.
        var tableDefinition =
          GetDataContainerMetadata(
              gs, eo, sourceExecutionStep
             )
           .GetObjectDefinitionByName(
              gs, eo, sourceExecutionStep
            , nounTableNumberAndName.Key
            );

        // A table in TablesByNoun without a definition stops the whole enumeration; rows already
        // yielded for earlier tables stay with the caller.
        if (tableDefinition is null)
        {
          throw new
            DraritixSystemException(
              gs
            , eo
            , "itgeneor636"
            , "Missing object definition."
            );
        }

        // The placeholder is replaced with the division code before the call, so the template
        // "{division}/crm/Accounts" with division "123" is passed on as "123/crm/Accounts".
        var incrementalMetadata =
          GetLoggingForAddedApplicationTableIncrementalUnlocked(
            gs
          , eo
          , sourceExecutionStep
          , tableDefinition
          , divisionCode
          , nounTableNumberAndName.Value.Item1
              .Replace("{division}", divisionCode)
          );

        // A table with null metadata, a null entry list or an empty entry list yields no rows, so
        // its status values never appear in the output.
        if (incrementalMetadata?.EventLogEntries != null)
        {
          foreach (var eventLogEntry in incrementalMetadata.EventLogEntries)
          {
            // A new NamedArray is created for each entry, so yielded rows share no state and the
            // caller may keep them after enumeration continues.
            var namedArray =
              new NamedArray(73);

            // ParentUid and StatusUid both carry the status object's Uid, which lets consumers
            // group entry rows back to their table status.
            namedArray.AddSafe(gs, eo, "ParentUid", incrementalMetadata.Uid);

            namedArray.AddSafe(gs, eo, "Uid", eventLogEntry.Uid);
            namedArray.AddSafe(gs, eo, "CreatedUtc", eventLogEntry.CreatedUtc);
            namedArray.AddSafe(gs, eo, "CategoryCode", eventLogEntry.CategoryCode);
            namedArray.AddSafe(gs, eo, "DataContainerId", eventLogEntry.DataContainerId);
            namedArray.AddSafe(gs, eo, "IncrementVersion", eventLogEntry.IncrementVersion);
            namedArray.AddSafe(gs, eo, "PartitionCode", eventLogEntry.PartitionCode);
            namedArray.AddSafe(gs, eo, "Source", eventLogEntry.Source);
            namedArray.AddSafe(gs, eo, "DurationMs", eventLogEntry.DurationMs);
            namedArray.AddSafe(gs, eo, "Quantity", eventLogEntry.Quantity);
            namedArray.AddSafe(gs, eo, "LastTimestamp", eventLogEntry.LastTimestamp);
            namedArray.AddSafe(gs, eo, "TableFullQualifiedName", eventLogEntry.TableFullQualifiedName);
            namedArray.AddSafe(gs, eo, "Text", eventLogEntry.Text);

            namedArray.AddSafe(gs, eo, "FreeField1", eventLogEntry.FreeField1);
            namedArray.AddSafe(gs, eo, "FreeField2", eventLogEntry.FreeField2);
            namedArray.AddSafe(gs, eo, "FreeField3", eventLogEntry.FreeField3);
            namedArray.AddSafe(gs, eo, "FreeField4", eventLogEntry.FreeField4);
            namedArray.AddSafe(gs, eo, "FreeField5", eventLogEntry.FreeField5);
            namedArray.AddSafe(gs, eo, "FreeField6", eventLogEntry.FreeField6);
            namedArray.AddSafe(gs, eo, "FreeField7", eventLogEntry.FreeField7);
            namedArray.AddSafe(gs, eo, "FreeField8", eventLogEntry.FreeField8);
            namedArray.AddSafe(gs, eo, "FreeField9", eventLogEntry.FreeField9);
            namedArray.AddSafe(gs, eo, "FreeField10", eventLogEntry.FreeField10);

            namedArray.AddSafe(gs, eo, "ExecutionOptionsId", eventLogEntry.ExecutionOptionsId);

            // The ?. operator keeps a missing IPv6 address as null instead of calling
            // GetDatabaseString on it.
            namedArray.AddSafe(gs, eo, "GuiExternalIpV6Address", eventLogEntry.GuiExternalIpV6Address?.GetDatabaseString());
            namedArray.AddSafe(gs, eo, "ManagedThreadId", eventLogEntry.ManagedThreadId);
            namedArray.AddSafe(gs, eo, "TaskId", eventLogEntry.TaskId);
            namedArray.AddSafe(gs, eo, "GuiAction", eventLogEntry.GuiAction);
            namedArray.AddSafe(gs, eo, "GuiLanguage", eventLogEntry.GuiLanguage);
            namedArray.AddSafe(gs, eo, "GuiModuleName", eventLogEntry.GuiModuleName);
            namedArray.AddSafe(gs, eo, "GuiModuleVersion", eventLogEntry.GuiModuleVersion);
            namedArray.AddSafe(gs, eo, "GuiOsUser", eventLogEntry.GuiOsUser);
            namedArray.AddSafe(gs, eo, "PoolIdentityId", eventLogEntry.PoolIdentityId);
            namedArray.AddSafe(gs, eo, "RequestId", eventLogEntry.RequestId);
            namedArray.AddSafe(gs, eo, "SessionId", eventLogEntry.SessionId);

            // When access is not allowed, these six columns are left out entirely rather than set
            // to null, so the set of columns in a row depends on the license.
            if (supportsOsProperties)
            {
              namedArray.AddSafe(gs, eo, "GuiUser", eventLogEntry.GuiUser);
              namedArray.AddSafe(gs, eo, "MachineNameFull", eventLogEntry.MachineNameFull);
              namedArray.AddSafe(gs, eo, "UserName", eventLogEntry.UserName);
              // ProcessId is cast to a nullable long, so a null value stays null under the wider
              // type.
              namedArray.AddSafe(gs, eo, "ProcessId", (long?)eventLogEntry.ProcessId);
              namedArray.AddSafe(gs, eo, "ExecutableName", eventLogEntry.ExecutableName);
              namedArray.AddSafe(gs, eo, "MetadataHttpCacheId", eventLogEntry.MetadataHttpCacheId);
            }

            namedArray.AddSafe(gs, eo, "StatusUid", incrementalMetadata.Uid);
            namedArray.AddSafe(gs, eo, "StatusAlgorithmVersion", incrementalMetadata.AlgorithmVersion);
            namedArray.AddSafe(gs, eo, "StatusCreatedUtc", incrementalMetadata.CreatedUtc);
            namedArray.AddSafe(gs, eo, "StatusDeletedRowsFoundCountLast", incrementalMetadata.DeletedRowsFoundCountLast);
            namedArray.AddSafe(gs, eo, "StatusDeletedRowsFoundCountTotal", incrementalMetadata.DeletedRowsFoundCountTotal);
            
            // Durations are stored as TimeSpan ticks of 100 nanoseconds, or null when the duration
            // is absent; for example, 1.5 seconds is written as 15,000,000.
            namedArray.AddSafe(gs, eo, "StatusDownloadDurationDeletedRowsLastTicks", incrementalMetadata.DownloadDurationDeletedRowsLast?.Ticks);
            namedArray.AddSafe(gs, eo, "StatusDownloadDurationDeletedRowsTotalTicks", incrementalMetadata.DownloadDurationDeletedRowsTotal?.Ticks);
            namedArray.AddSafe(gs, eo, "StatusDownloadDurationModifiedRowsLastTicks", incrementalMetadata.DownloadDurationModifiedRowsLast?.Ticks);
            namedArray.AddSafe(gs, eo, "StatusDownloadDurationModifiedRowsTotalTicks", incrementalMetadata.DownloadDurationModifiedRowsTotal?.Ticks);

            namedArray.AddSafe(gs, eo, "StatusDownloadDurationPreviousRowsLastTicks", incrementalMetadata.DownloadDurationPreviousRowsLast?.Ticks);
            namedArray.AddSafe(gs, eo, "StatusDownloadDurationPreviousRowsTotalTicks", incrementalMetadata.DownloadDurationPreviousRowsTotal?.Ticks);

            // Each max-seen timestamp is written twice, once as the long form and once as the
            // DateTime form, so consumers can pick either representation.
            namedArray.AddSafe(gs, eo, "StatusMaxSeenTimestampPrevious", incrementalMetadata.MaxSeenTimestampPreviousLong);
            namedArray.AddSafe(gs, eo, "StatusMaxSeenTimestampPreviousDateTime", incrementalMetadata.MaxSeenTimestampPreviousDateTime);
            namedArray.AddSafe(gs, eo, "StatusMaxSeenTimestampCurrent", incrementalMetadata.MaxSeenTimestampCurrentLong);
            namedArray.AddSafe(gs, eo, "StatusMaxSeenTimestampCurrentDateTime", incrementalMetadata.MaxSeenTimestampCurrentDateTime);

            // The partition and company values describe the status object rather than the single
            // entry, so they are identical across all rows of one table.
            namedArray.AddSafe(gs, eo, "StatusPartitionCode", incrementalMetadata.PartitionCode);
            namedArray.AddSafe(gs, eo, "StatusPartitionCompanyCity", incrementalMetadata.PartitionCompanyCity);
            namedArray.AddSafe(gs, eo, "StatusTimestampEnvironment", incrementalMetadata.TimestampEnvironment);
            namedArray.AddSafe(gs, eo, "StatusPartitionCompanyCountry", incrementalMetadata.PartitionCompanyCountry);
            namedArray.AddSafe(gs, eo, "StatusPartitionCompanyEmailAddress", incrementalMetadata.PartitionCompanyEmailAddress);
            namedArray.AddSafe(gs, eo, "StatusPartitionCompanyName", incrementalMetadata.PartitionCompanyName);
            namedArray.AddSafe(gs, eo, "StatusPartitionCompanyPhone", incrementalMetadata.PartitionCompanyPhone);
            namedArray.AddSafe(gs, eo, "StatusPartitionCreatedUtc", incrementalMetadata.PartitionCreatedUtc);
            namedArray.AddSafe(gs, eo, "StatusPartitionName", incrementalMetadata.PartitionName);
            namedArray.AddSafe(gs, eo, "StatusPartitionOwnerCompanyName", incrementalMetadata.PartitionOwnerCompanyName);

            namedArray.AddSafe(gs, eo, "StatusRowCount", incrementalMetadata.RowCount);
            namedArray.AddSafe(gs, eo, "StatusRowCountPrevious", incrementalMetadata.RowCountPrevious);
            // These counts describe the whole status object; StatusEventLogEntriesCount matches
            // the number of rows yielded for this table.
            namedArray.AddSafe(gs, eo, "StatusStatisticsCount", incrementalMetadata.Statistics.Count);
            namedArray.AddSafe(gs, eo, "StatusEventLogEntriesCount", incrementalMetadata.EventLogEntries.Count);

            namedArray.AddSafe(gs, eo, "StatusServiceUrlRequested", incrementalMetadata.ServiceUrlRequested);
            namedArray.AddSafe(gs, eo, "StatusTableNameRequested", incrementalMetadata.TableNameRequested);
            namedArray.AddSafe(gs, eo, "StatusVersion", incrementalMetadata.Version);

            // The row is handed to the caller before the next entry is read, so a caller that
            // stops early skips the remaining entries and tables.
            yield return namedArray;
          }
        }
      }
    }
  }
}
