/*
 * Writes metadata rows for cache partitions and their versions. UpdateLogicalPartitionView and
 * Inactivate follow the same path: they build a column collection for one table, filter on the row
 * identifier, fill a parameter list with new values, add the update-switch column and audit
 * columns, and run a single Update through the system provider. Each then requires a success
 * status and exactly one affected row before it counts the operation. SetDateFlow runs no update
 * of its own. It computes a version's lifecycle dates, stores them on the in-memory version and
 * appends them to the caller's parameter list. The column helpers add a column only when it is
 * absent, so they can be called on a collection that already holds it.
 */
using System;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Saves the logical partition view name and its hash for a cache partition.
        /// </summary>
        private void UpdateLogicalPartitionView(GlobalState bs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string reason, DcTablePartition tablePartition)
        {
            // Rejects a null partition before any provider or column work starts.
            if (tablePartition == null)
                throw new DraritixSystemException(bs, executionOptions, "itgendch463", "Table partition missing.");

            AnsiSqlProviderBase sp = CreateSystemProvider(bs, executionOptions, sqlExecutionStep);

            // The collection targets the partitions table, so every column added below refers to
            // that table.
            EntityFieldCollection entityFieldCollection = CreateEntityFieldCollection(bs, executionOptions, sqlExecutionStep, CachePartitionsTableName());

            // The identifier column is used only to build the filter; it is not among the values
            // written.
            DatabaseColumn dbcIdentifier = entityFieldCollection.Add(bs, executionOptions, DatabaseColumnIdentifier());
            DatabaseColumn dbcViewName = entityFieldCollection.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "lv_ptn_view_name", "string"));
            DatabaseColumn dbcViewMd5 = entityFieldCollection.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "lv_ptn_view_md5", "string"));

            QueryObject filter = new QueryObject();
            // Limits the update to the single partition row whose identifier equals the in-memory
            // partition's Id.
            filter.AddFilter(bs, executionOptions, dbcIdentifier, CompareOperator.Equals, tablePartition.Id);

            ParameterList primaryValues = new ParameterList();
            // The values come from the in-memory partition as they stand, so the caller must set
            // the view name and its hash before calling.
            primaryValues.Add(bs, executionOptions, dbcViewName.Name, "string", tablePartition.LogicalPartitionViewName);
            primaryValues.Add(bs, executionOptions, dbcViewMd5.Name, "string", tablePartition.LogicalPartitionViewMd5);

            // Adds the update-switch column, flagged as a primary-key column, along with its
            // value, using a switch code specific to this update.
            SetDataModelUpdateSwitches(bs, executionOptions, sqlExecutionStep, sp, entityFieldCollection, primaryValues, "itgendch740");
            // Adds the audit columns to the collection and passes true for useUserPoolsAsKey to
            // the inner overload.
            SetFieldEncryption(bs, executionOptions, sqlExecutionStep, sp, entityFieldCollection, primaryValues, true);

            ResultSet resultSet = null;
            var dmlReturn = sp.Update(bs, executionOptions, sqlExecutionStep, entityFieldCollection, filter, primaryValues, resultSet);

            (ActionResultStatus resultState, long rowsAffected) = dmlReturn;

            // Any non-success status throws, and the performance counter below is not incremented.
            if (!resultState.IsSuccessState())
                throw new DraritixSystemException(bs, executionOptions, "itgendch464", $"Invalid result status '{resultState}'.");

            // Zero rows means no partition row had this Id, and more than one means the Id matched
            // several rows; both cases throw.
            if (rowsAffected != 1)
                throw new DraritixSystemException(bs, executionOptions, "itgendch721", $"Exactly one row should have updated been instead instead of {rowsAffected:N0}.");

            // Increments the counter by one, and only after both checks have passed.
            SetPerformanceCounter(bs, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-update-state", 1);
        }

        /// <summary>
        /// Inactivates one version of a cache partition.
        /// </summary>
        private void Inactivate(GlobalState bs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tablePartitionVersion)
        {
            // Rejects a null version before the partition lookup, which would otherwise
            // dereference it.
            if (tablePartitionVersion == null)
                throw new DraritixSystemException(bs, executionOptions, "itgendch270", "Table partition version missing.");

            AnsiSqlProviderBase sp = CreateSystemProvider(bs, executionOptions, sqlExecutionStep);

            // The owning partition is needed only for the identifiers and label in the event log
            // entry.
            DcTablePartition tablePartition = tablePartitionVersion.GetTablePartition();

            // Traces the version and its state as they are before the flag changes.
            DraritixTrace.WriteLine(bs, executionOptions, $"Inactivate version {tablePartitionVersion.Version} in state '{tablePartitionVersion.State}'.", "itgendci092");

            QueryObject filter = new QueryObject();
            EntityFieldCollection entityFieldCollection = CreateEntityFieldCollection(bs, executionOptions, sqlExecutionStep, CachePartitionVersionsTableName());

            DatabaseColumn dbcIdentifier = entityFieldCollection.Add(bs, executionOptions, DatabaseColumnIdentifier());
            DatabaseColumn dbcActiveFlag = entityFieldCollection.Add(bs, executionOptions, new DatabaseColumn(bs, executionOptions, "active_flag", "char"));

            ParameterList primaryValues = new ParameterList(1);
            primaryValues.Add(bs, executionOptions, dbcActiveFlag.Name, "char", 'N');

            // The in-memory flag is set before the database update runs, so it already reads 'N'
            // if the checks below throw.
            tablePartitionVersion.ActiveFlag = 'N';

            // The switch code here differs from the one used for partition view updates.
            SetDataModelUpdateSwitches(bs, executionOptions, sqlExecutionStep, sp, entityFieldCollection, primaryValues, "itgendch741");
            SetFieldEncryption(bs, executionOptions, sqlExecutionStep, sp, entityFieldCollection, primaryValues, true);

            // Filters on the version's Id, not the partition's, so only this version's row is
            // inactivated.
            filter.AddFilter(bs, executionOptions, dbcIdentifier, CompareOperator.Equals, tablePartitionVersion.Id);

            ResultSet resultSet = null;
            var dmlReturn = sp.Update(bs, executionOptions, sqlExecutionStep, entityFieldCollection, filter, primaryValues, resultSet);

            (ActionResultStatus resultState, long rowsAffected) = dmlReturn;

            // A failed status throws before the counter and event log are written.
            if (!resultState.IsSuccessState())
                throw new DraritixSystemException(bs, executionOptions, "itgendch225", $"Invalid result status '{resultState}'.");

            // The version row must exist exactly once; zero or several matches throw.
            if (rowsAffected != 1)
                throw new DraritixSystemException(bs, executionOptions, "itgendch722", $"Exactly one row should have updated been instead instead of {rowsAffected:N0}.");

            SetPerformanceCounter(bs, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-inactivate", 1);

            // The message is a translated template formatted with the version label and state.
            // That state is also the event type, and this method does not change it.
            DcEventLog eventLog = new DcEventLog(
                bs,
                executionOptions,
                "itgendch273",
                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(bs, executionOptions, "fenladex_sql_dch273_user_message_par2"), tablePartitionVersion.Label, tablePartitionVersion.State),
                tablePartition.Table.DcrId,
                tablePartition.Table.Id,
                tablePartitionVersion.Id,
                tablePartition.Id,
                tablePartition.PtnId,
                DateTime.UtcNow,
                eventType: $"{tablePartitionVersion.State}",
                table: tablePartition.Label);

            // The event is recorded only after the update has succeeded and been counted.
            SetEventLog(bs, executionOptions, sqlExecutionStep, eventLog, false);
        }

        /// <summary>
        /// Sets the dates at which a new version of a cache partition becomes obsolete, droppable and its metadata droppable.
        /// </summary>
        private void SetDateFlow(GlobalState bs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion tablePartitionVersion, long? millisecondsForDateAtWhichBecomesObsolete, DatabaseColumn dbcDateAtWhichBecomesObsoleteUtc, DatabaseColumn dbcDateAtWhichBecomesDroppableUtc, DatabaseColumn dbcDateAtWhichMetadataIsDroppableUtc, ParameterList primaryValues, DateTime dateTimeUtc)
        {
            // The partition and its table supply the fallback durations used below.
            DcTablePartition tablePartition = tablePartitionVersion.GetTablePartition();

            // An explicit millisecond offset takes precedence. Otherwise the seconds come from the
            // partition, then the table, then the setting default. Example: at 12:00:00 with no
            // offset, no partition value and a table value of 3600, the content becomes obsolete
            // at 13:00:00.
            DateTime dateContentBecomesObsolete =
                millisecondsForDateAtWhichBecomesObsolete.HasValue
                ? dateTimeUtc.AddMilliseconds(millisecondsForDateAtWhichBecomesObsolete.Value)
                : dateTimeUtc.AddSeconds((double)(
                    tablePartition.SecondsBeforeObsolete ??
                    tablePartition.Table.SecondsBeforeObsolete ??
                    SettingsSecondsBeforeObsoleteDefaulted));

            // The droppable date is measured from the obsolete date, not from dateTimeUtc, and
            // uses the same partition, table, default chain. Example: 13:00:00 plus 1800 seconds
            // gives 13:30:00.
            DateTime dateContentBecomesDroppable =
                dateContentBecomesObsolete.AddSeconds((double)(
                    tablePartition.SecondsBeforeDroppable ??
                    tablePartition.Table.SecondsBeforeDroppable ??
                    SecondsBeforeDroppableDefaulted));

            // Chained again from the droppable date. Example: 13:30:00 plus 86400 seconds gives
            // 13:30:00 on the next day, so the three dates can only move forward for non-negative
            // durations.
            DateTime dateMetadataBecomesDroppable =
                dateContentBecomesDroppable.AddSeconds((double)(
                    tablePartition.SecondsMetadataIsDroppable ??
                    tablePartition.Table.SecondsMetadataIsDroppable ??
                    SecondsMetadataIsDroppableDefaulted));

            // Update local copy to keep consistency in memory.
            tablePartitionVersion.DateAtWhichBecomesObsoleteUtc = dateContentBecomesObsolete;
            tablePartitionVersion.DateAtWhichBecomesDroppableUtc = dateContentBecomesDroppable;
            tablePartitionVersion.DateAtWhichMetadataIsDroppableUtc = dateMetadataBecomesDroppable;

            // Update remote copy to keep consistency over nodes.
            primaryValues.Add(bs, executionOptions, dbcDateAtWhichBecomesObsoleteUtc.Name, "datetime", dateContentBecomesObsolete);
            // These entries are only appended to the caller's list; they reach the database only
            // when the caller's update runs.
            primaryValues.Add(bs, executionOptions, dbcDateAtWhichBecomesDroppableUtc.Name, "datetime", dateContentBecomesDroppable);
            primaryValues.Add(bs, executionOptions, dbcDateAtWhichMetadataIsDroppableUtc.Name, "datetime", dateMetadataBecomesDroppable);
        }

        /// <summary>
        /// Adds the column before its value. The column is guarded against duplicates, but the
        /// value is appended on every call.
        /// </summary>
        private void SetDataModelUpdateSwitches(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase sp, EntityFieldCollection entityFieldCollection, ParameterList primaryValues, string switchCode)
        {
            AddDataModelUpdateSwitchColumn(globalState, executionOptions, sqlExecutionStep, entityFieldCollection);

            AddDataModelUpdateSwitchValue(globalState, executionOptions, sqlExecutionStep, sp, primaryValues, switchCode);
        }

        /// <summary>
        /// Starting at Count gives a new column the next ordinal after the columns already in the
        /// collection.
        /// </summary>
        private void AddDataModelUpdateSwitchColumn(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFieldCollection)
        {
            int firstInsertedOrdinal = entityFieldCollection.Count;

            // Skipping an existing switch column lets a collection that already holds it be passed
            // through again without duplicating the column.
            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnUpdateSwitchCode()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnUpdateSwitchCode(), "string", isPrimaryKey: true));
        }

        private void AddDataModelUpdateSwitchValue(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase sp, ParameterList primaryValues, string switchCode)
        {
            // The value is keyed by the same column name that AddDataModelUpdateSwitchColumn uses,
            // so the two calls pair up.
            primaryValues.Add(globalState, executionOptions, DatabaseColumnUpdateSwitchCode(), "string", switchCode);
        }

        /// <summary>
        /// This overload adds audit columns, then passes the list to the inner overload without a
        /// DCR identifier.
        /// </summary>
        private void SetFieldEncryption(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase sp, EntityFieldCollection entityFieldCollection, ParameterList primaryValues, bool useUserPoolsAsKey)
        {
            AddAuditColumns(globalState, executionOptions, sqlExecutionStep, entityFieldCollection);

            SetFieldEncryption(globalState, executionOptions, sqlExecutionStep, sp, primaryValues, useUserPoolsAsKey);
        }

        /// <summary>
        /// This overload adds DCR columns instead of audit columns and forwards dcrId to the inner
        /// overload.
        /// </summary>
        private void SetFieldEncryption(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase sp, EntityFieldCollection entityFieldCollection, ParameterList primaryValues, bool useUserPoolsAsKey, decimal? dcrId)
        {
            AddDcrColumns(globalState, executionOptions, sqlExecutionStep, entityFieldCollection);

            SetFieldEncryption(globalState, executionOptions, sqlExecutionStep, sp, primaryValues, useUserPoolsAsKey, dcrId);
        }

        /// <summary>
        /// Ten audit columns cover inserted and updated instant, local time, country, language and
        /// service provider. Each is added only if absent, and the ordinal advances only when a
        /// column is actually added.
        /// </summary>
        private void AddAuditColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFieldCollection)
        {
            // Example: with Count 3 and none of the ten present, the columns receive ordinals 3
            // through 12 in the order below.
            int firstInsertedOrdinal = entityFieldCollection.Count;

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnInsertedInstant()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnInsertedInstant(), "datetime", isPrimaryKey: false));

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnInsertedLocalTime()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnInsertedLocalTime(), "string", isPrimaryKey: false));

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnInsertedCountry()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnInsertedCountry(), "string", isPrimaryKey: false));

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnInsertedLanguage()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnInsertedLanguage(), "string", isPrimaryKey: false));

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnInsertedServiceProvider()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnInsertedServiceProvider(), "string", isPrimaryKey: false));

            // The updated-column group mirrors the inserted group; both are added together whether
            // the statement is an insert or an update.
            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnUpdatedInstant()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnUpdatedInstant(), "datetime", isPrimaryKey: false));

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnUpdatedLocalTime()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnUpdatedLocalTime(), "string", isPrimaryKey: false));

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnUpdatedCountry()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnUpdatedCountry(), "string", isPrimaryKey: false));

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnUpdatedLanguage()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnUpdatedLanguage(), "string", isPrimaryKey: false));

            if (!entityFieldCollection.ContainsField(globalState, executionOptions, DatabaseColumnUpdatedServiceProvider()))
                entityFieldCollection.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, firstInsertedOrdinal++, DatabaseColumnUpdatedServiceProvider(), "string", isPrimaryKey: false));
        }
    }
}
