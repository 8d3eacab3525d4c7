/*
 * Builds query rows that report incremental-load status, one row for each event log entry of each
 * incremental table, for a single administration given by partitionCode. For each entry of the
 * static IncrementalEntityTypeIds table list, it resolves that table's object definition and loads
 * its incremental metadata. The metadata is loaded from a service URL bound to the partition code.
 * Each event log entry in that metadata becomes a pooled NamedArray that carries the entry's own
 * fields followed by Status-prefixed copies of the table-level metadata. Rows are produced lazily
 * with yield, so no metadata is fetched until a caller enumerates the result.
 */
using System.Collections.Concurrent;
using System.Reflection;

using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// OData provider for Exact Online.
/// </summary>
public partial class ExactOnlineRestProvider : Draritix.Data.Providers.OData.ODataV2WithOAuthProviderBase, IDocumentManagement
{
  /// <summary>
  /// Retrieves the event log entries of the incremental loading status of the tables.
  /// </summary>
  /// 
  /// <param name="owner">Owner of the resources used.</param>
  /// <param name="executionOptions">Options specifying the execution behavior of the query, like time-outs on statements.</param>
  /// <param name="sqlExecutionStep">Step within execution to report for.</param>
  /// <param name="objectDefinition">Definition of the object, if available.</param>
  /// <param name="queryObject">The query object containing all data.</param>
  /// <param name="columns">Definition of the columns used.</param>
  /// <param name="partitionCode">Code of the administration.</param>
  /// <param name="parameters">Parameters to use for string constants.</param>
  /// <param name="namedArrayPool">Pooling of named allocations to reduce memory impact.</param>
  /// <returns>Enumeration of rows in NamedArray format.</returns>
  private IEnumerable<NamedArray> GetStatusRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, JsonDatabaseColumnDefinitionCollection columns, string partitionCode, ParameterList parameters, NamedArrayPool namedArrayPool)
  {
    // The license check runs once per enumeration, before any table is visited, so every row
    // produced in this pass is treated alike. Either all rows get the OS-related fields or none
    // do.
    bool isAllowedForOSProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    // Each key is a table name that is looked up in the container metadata. Each value holds a
    // service URL template; only its ServiceUrl part is read in this method.
    foreach (KeyValuePair<string, (string ServiceUrl, int DefaultCacheSeconds)> incrementLogUrlNameKv in Draritix.Data.Providers.ExactOnline.ExactOnlineRestProvider.IncrementalEntityTypeIds)
    {
      // A table listed in IncrementalEntityTypeIds but absent from the container metadata stops
      // the whole enumeration with an exception. Because this is an iterator, the exception
      // surfaces from MoveNext when the loop reaches that table, not when GetStatusRows is called.
      // Rows already yielded for earlier tables stay with the caller.
      ObjectDefinition incrementLogObjectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                                                      .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, incrementLogUrlNameKv.Key)
                                                      ?? throw new DraritixSystemException(owner, executionOptions, "itgeneor636", "Missing object definition.");

      // The {division} placeholder in the URL template is replaced with the partition code, so one
      // template serves every administration. For example, a template containing /{division}/ with
      // partition code 123 requests /123/.
      ExactOnlineIncrementalMetadata incrementalMetadata = GetLoggingForAddedApplicationTableIncrementalUnlocked(owner, executionOptions, sqlExecutionStep, incrementLogObjectDefinition, partitionCode, incrementLogUrlNameKv.Value.ServiceUrl.Replace("{division}", partitionCode));

      // A table with no metadata, or with metadata whose EventLogEntries is null, contributes no
      // rows and is skipped without error. The loop then moves on to the next table.
      if (incrementalMetadata?.EventLogEntries != null)
      {
        foreach (EventLogEntry incrementalMetadataEventLog in incrementalMetadata.EventLogEntries)
        {
          // The 73 passed here equals the number of fields added below when OS properties are
          // allowed. When they are not, a row receives 67 fields. A new row is taken from
          // namedArrayPool for every entry, never reused within this loop.
          NamedArray rowData = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 73);
          {
            // ParentUid and the later StatusUid both carry the metadata Uid. This ties every entry
            // row back to the status record it came from, and rows of the same table share that
            // value.
            rowData.AddSafe(owner, executionOptions, "ParentUid", incrementalMetadata.Uid);
            rowData.AddSafe(owner, executionOptions, "Uid", incrementalMetadataEventLog.Uid);
            // The creation time column uses the shared CreatedUtcFieldName constant rather than a
            // literal, unlike the other columns.
            rowData.AddSafe(owner, executionOptions, CreatedUtcFieldName, incrementalMetadataEventLog.CreatedUtc);
            rowData.AddSafe(owner, executionOptions, "CategoryCode", incrementalMetadataEventLog.CategoryCode);
            rowData.AddSafe(owner, executionOptions, "DataContainerId", incrementalMetadataEventLog.DataContainerId);
            rowData.AddSafe(owner, executionOptions, "IncrementVersion", incrementalMetadataEventLog.IncrementVersion);
            rowData.AddSafe(owner, executionOptions, "PartitionCode", incrementalMetadataEventLog.PartitionCode);
            rowData.AddSafe(owner, executionOptions, "Source", incrementalMetadataEventLog.Source);
            rowData.AddSafe(owner, executionOptions, "DurationMs", incrementalMetadataEventLog.DurationMs);
            rowData.AddSafe(owner, executionOptions, "Quantity", incrementalMetadataEventLog.Quantity);
            rowData.AddSafe(owner, executionOptions, "LastTimestamp", incrementalMetadataEventLog.LastTimestamp);
            rowData.AddSafe(owner, executionOptions, "TableFullQualifiedName", incrementalMetadataEventLog.TableFullQualifiedName);
            rowData.AddSafe(owner, executionOptions, "Text", incrementalMetadataEventLog.Text);
            rowData.AddSafe(owner, executionOptions, "FreeField1", incrementalMetadataEventLog.FreeField1);
            rowData.AddSafe(owner, executionOptions, "FreeField2", incrementalMetadataEventLog.FreeField2);
            rowData.AddSafe(owner, executionOptions, "FreeField3", incrementalMetadataEventLog.FreeField3);
            rowData.AddSafe(owner, executionOptions, "FreeField4", incrementalMetadataEventLog.FreeField4);
            rowData.AddSafe(owner, executionOptions, "FreeField5", incrementalMetadataEventLog.FreeField5);
            rowData.AddSafe(owner, executionOptions, "FreeField6", incrementalMetadataEventLog.FreeField6);
            rowData.AddSafe(owner, executionOptions, "FreeField7", incrementalMetadataEventLog.FreeField7);
            rowData.AddSafe(owner, executionOptions, "FreeField8", incrementalMetadataEventLog.FreeField8);
            rowData.AddSafe(owner, executionOptions, "FreeField9", incrementalMetadataEventLog.FreeField9);
            rowData.AddSafe(owner, executionOptions, "FreeField10", incrementalMetadataEventLog.FreeField10);
            rowData.AddSafe(owner, executionOptions, "ExecutionOptionsId", incrementalMetadataEventLog.ExecutionOptionsId);
            // The null-conditional operator keeps a missing IPv6 address as a null column value.
            // Without it, an entry that has no address would throw here. A present address is
            // stored in its database string form.
            rowData.AddSafe(owner, executionOptions, "GuiExternalIpV6Address", incrementalMetadataEventLog.GuiExternalIpV6Address?.GetDatabaseString());
            rowData.AddSafe(owner, executionOptions, "ManagedThreadId", incrementalMetadataEventLog.ManagedThreadId);
            rowData.AddSafe(owner, executionOptions, "TaskId", incrementalMetadataEventLog.TaskId);
            rowData.AddSafe(owner, executionOptions, "GuiAction", incrementalMetadataEventLog.GuiAction);
            rowData.AddSafe(owner, executionOptions, "GuiLanguage", incrementalMetadataEventLog.GuiLanguage);
            rowData.AddSafe(owner, executionOptions, "GuiModuleName", incrementalMetadataEventLog.GuiModuleName);
            rowData.AddSafe(owner, executionOptions, "GuiModuleVersion", incrementalMetadataEventLog.GuiModuleVersion);
            rowData.AddSafe(owner, executionOptions, "GuiOsUser", incrementalMetadataEventLog.GuiOsUser);
            rowData.AddSafe(owner, executionOptions, "PoolIdentityId", incrementalMetadataEventLog.PoolIdentityId);
            rowData.AddSafe(owner, executionOptions, "RequestId", incrementalMetadataEventLog.RequestId);
            rowData.AddSafe(owner, executionOptions, "SessionId", incrementalMetadataEventLog.SessionId);
            // When OS properties are not allowed, these six fields are not added at all, rather
            // than added as null. Rows from the two cases therefore differ in which names they
            // contain.
            if (isAllowedForOSProperties)
            {
              rowData.AddSafe(owner, executionOptions, "GuiUser", incrementalMetadataEventLog.GuiUser);
              rowData.AddSafe(owner, executionOptions, "MachineNameFull", incrementalMetadataEventLog.MachineNameFull);
              rowData.AddSafe(owner, executionOptions, "UserName", incrementalMetadataEventLog.UserName);
              // ProcessId is cast to a nullable long, so the row value is a 64-bit nullable
              // integer whatever the source type of ProcessId is.
              rowData.AddSafe(owner, executionOptions, "ProcessId", (long?)incrementalMetadataEventLog.ProcessId);
              rowData.AddSafe(owner, executionOptions, "ExecutableName", incrementalMetadataEventLog.ExecutableName);
              rowData.AddSafe(owner, executionOptions, "MetadataHttpCacheId", incrementalMetadataEventLog.MetadataHttpCacheId);
            }
            // From here on every field comes from the table-level metadata, not from the entry.
            // All entry rows of one table repeat the same Status values.
            rowData.AddSafe(owner, executionOptions, "StatusUid", incrementalMetadata.Uid);
            rowData.AddSafe(owner, executionOptions, "StatusAlgorithmVersion", incrementalMetadata.AlgorithmVersion);
            rowData.AddSafe(owner, executionOptions, "StatusCreatedUtc", incrementalMetadata.CreatedUtc);
            rowData.AddSafe(owner, executionOptions, "StatusDeletedRowsFoundCountLast", incrementalMetadata.DeletedRowsFoundCountLast);
            rowData.AddSafe(owner, executionOptions, "StatusDeletedRowsFoundCountTotal", incrementalMetadata.DeletedRowsFoundCountTotal);
            // The null-conditional Ticks keeps an absent duration as null instead of zero. A
            // present duration is stored as a raw tick count. The same holds for the five duration
            // lines that follow.
            rowData.AddSafe(owner, executionOptions, "StatusDownloadDurationDeletedRowsLastTicks", incrementalMetadata.DownloadDurationDeletedRowsLast?.Ticks);
            rowData.AddSafe(owner, executionOptions, "StatusDownloadDurationDeletedRowsTotalTicks", incrementalMetadata.DownloadDurationDeletedRowsTotal?.Ticks);
            rowData.AddSafe(owner, executionOptions, "StatusDownloadDurationModifiedRowsLastTicks", incrementalMetadata.DownloadDurationModifiedRowsLast?.Ticks);
            rowData.AddSafe(owner, executionOptions, "StatusDownloadDurationModifiedRowsTotalTicks", incrementalMetadata.DownloadDurationModifiedRowsTotal?.Ticks);
            rowData.AddSafe(owner, executionOptions, "StatusDownloadDurationPreviousRowsLastTicks", incrementalMetadata.DownloadDurationPreviousRowsLast?.Ticks);
            rowData.AddSafe(owner, executionOptions, "StatusDownloadDurationPreviousRowsTotalTicks", incrementalMetadata.DownloadDurationPreviousRowsTotal?.Ticks);
            // Each max-seen timestamp is emitted twice, as a long and as a DateTime, under
            // separate column names. This pattern repeats for the previous and the current value.
            rowData.AddSafe(owner, executionOptions, "StatusMaxSeenTimestampPrevious", incrementalMetadata.MaxSeenTimestampPreviousLong);
            rowData.AddSafe(owner, executionOptions, "StatusMaxSeenTimestampPreviousDateTime", incrementalMetadata.MaxSeenTimestampPreviousDateTime);
            rowData.AddSafe(owner, executionOptions, "StatusMaxSeenTimestampCurrent", incrementalMetadata.MaxSeenTimestampCurrentLong);
            rowData.AddSafe(owner, executionOptions, "StatusMaxSeenTimestampCurrentDateTime", incrementalMetadata.MaxSeenTimestampCurrentDateTime);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionCode", incrementalMetadata.PartitionCode);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionCompanyCity", incrementalMetadata.PartitionCompanyCity);
            rowData.AddSafe(owner, executionOptions, "StatusTimestampEnvironment", incrementalMetadata.TimestampEnvironment);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionCompanyCountry", incrementalMetadata.PartitionCompanyCountry);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionCompanyEmailAddress", incrementalMetadata.PartitionCompanyEmailAddress);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionCompanyName", incrementalMetadata.PartitionCompanyName);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionCompanyPhone", incrementalMetadata.PartitionCompanyPhone);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionCreatedUtc", incrementalMetadata.PartitionCreatedUtc);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionName", incrementalMetadata.PartitionName);
            rowData.AddSafe(owner, executionOptions, "StatusPartitionOwnerCompanyName", incrementalMetadata.PartitionOwnerCompanyName);
            rowData.AddSafe(owner, executionOptions, "StatusRowCount", incrementalMetadata.RowCount);
            rowData.AddSafe(owner, executionOptions, "StatusRowCountPrevious", incrementalMetadata.RowCountPrevious);
            rowData.AddSafe(owner, executionOptions, "StatusStatisticsCount", incrementalMetadata.Statistics.Count);
            // This count is the same for every row of a table. It equals the number of rows that
            // this table yields.
            rowData.AddSafe(owner, executionOptions, "StatusEventLogEntriesCount", incrementalMetadata.EventLogEntries.Count);
            rowData.AddSafe(owner, executionOptions, "StatusServiceUrlRequested", incrementalMetadata.ServiceUrlRequested);
            rowData.AddSafe(owner, executionOptions, "StatusTableNameRequested", incrementalMetadata.TableNameRequested);
            rowData.AddSafe(owner, executionOptions, "StatusVersion", incrementalMetadata.Version);
          }
          // The row is handed to the caller before the next entry is read. Stopping the
          // enumeration early skips the remaining entries and any tables not yet reached.
          yield return rowData;
        }
      }
    }
  }
}
