/*
 * Guards against a missing backing database provider, counts a table partition version's readiness
 * in statistics, and advances a table partition's last issued version in the backing database.
 * ChangeVersionLast builds a field collection for the table partitions table, filters on the
 * version's table and partition ids, validates the version and the objects above it, and logs an
 * event. It then rejects a version that does not increase, updates the row and requires exactly
 * one row to change. Every statistic goes through IncreaseStatistic with the caller's
 * sqlExecutionStep.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{

    /// <summary>
    /// Data cache data provider for credentials, data containers, partitions, tables, table partitions, table partition versions and table pages.
    /// </summary>
    public partial class DataCacheProvider
    {
        /// <summary>
        /// Returns the backing provider or throws a system exception when none is set;
        /// sqlExecutionStep is accepted but not used.
        /// </summary>
        private AnsiSqlProviderBase RequireBackingProvider(GlobalState gs, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep)
        {
            // The property is read once into a local, so the null check and the return use the
            // same instance.
            var backingDatabaseProvider = BackingDatabaseProvider;

            if (backingDatabaseProvider is null)
            {
                throw new DraritixSystemException(gs, eo, "itgendch647"
                                                     , "The backing database provider has not been set.");
            }

            return backingDatabaseProvider;
        }

        /// <summary>
        /// Increases exactly one of four counters, chosen by ActiveFlag 'Y' or 'N' and by whether
        /// State is 'R'. For example, ActiveFlag 'N' with State 'P' counts as ready, and 'Y' with
        /// 'R' counts as ready-wrong-done. A null version, or any flag other than 'Y' or 'N',
        /// increases nothing.
        /// </summary>
        private void CountVersionReadiness(GlobalState gs, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion dcTablePartitionVersion)
        {
            if (dcTablePartitionVersion != null)
            {
                if (dcTablePartitionVersion.ActiveFlag == 'N' && dcTablePartitionVersion.State != 'R')
                {
                    IncreaseStatistic(gs, eo, sqlExecutionStep, "count-metadata-table-partition-versions-ready");
                }

                if (dcTablePartitionVersion.ActiveFlag == 'Y' && dcTablePartitionVersion.State != 'R')
                {
                    IncreaseStatistic(gs, eo, sqlExecutionStep, "count-metadata-table-partition-versions-ready-already-active");
                }

                if (dcTablePartitionVersion.ActiveFlag == 'N' && dcTablePartitionVersion.State == 'R')
                {
                    IncreaseStatistic(gs, eo, sqlExecutionStep, "count-metadata-table-partition-versions-ready-already-ready");
                }

                if (dcTablePartitionVersion.ActiveFlag == 'Y' && dcTablePartitionVersion.State == 'R')
                {
                    IncreaseStatistic(gs, eo, sqlExecutionStep, "count-metadata-table-partition-versions-ready-wrong-done");
                }
            }
        }

        /// <summary>
        /// Sets the parent table partition's VersionLastIssued to this version's Version, both in
        /// memory and in the backing table partitions table. Throws on a null version, a
        /// non-increasing version, a failed update status, or any row count other than one.
        /// </summary>
        private void ChangeVersionLast(GlobalState gs, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion dcTablePartitionVersion)
        {
            if (dcTablePartitionVersion == null)
            {
                throw new DraritixSystemException(gs, eo, "itgendch666", "Missing table partition version.");
            }

            var fields = CreateEntityFieldCollection(gs, eo, sqlExecutionStep, GetTablePartitionsTableName());

            var backingDatabaseProvider = RequireBackingProvider(gs, eo, sqlExecutionStep);

            fields.Add(gs, eo, PrimaryColumn(gs, eo));

            var tbe_id = fields.Add(gs, eo, new DatabaseColumn(gs, eo, "tbe_id", "decimal"));
            var ptn_id = fields.Add(gs, eo, new DatabaseColumn(gs, eo, "ptn_id", "decimal"));
            var version_last = fields.Add(gs, eo, new DatabaseColumn(gs, eo, "version_last", "decimal"));

            var query = new QueryObject();
            // The two equality filters pick the single table partition row for the version's table
            // id and partition id.
            query.AddFilter(gs, eo, tbe_id, CompareOperator.Equals, dcTablePartitionVersion.TbeId);
            query.AddFilter(gs, eo, ptn_id, CompareOperator.Equals, dcTablePartitionVersion.PtnId);

            var values = new ParameterList();
            // The new value bound for version_last is the version's own Version.
            values.Add(gs, eo, version_last.Name, "int32", dcTablePartitionVersion.Version);

            EnsureColumnsAndAddStringParameter(gs, eo, sqlExecutionStep, backingDatabaseProvider, fields, values, "itgendch777");

            EnsureColumnsAndAddBoolParameter(gs, eo, sqlExecutionStep, backingDatabaseProvider, fields, values, true);

            // Each object is validated before its ids or labels feed the event log below: the
            // version, its table partition, that partition's table and partition, and the table's
            // data container.
            dcTablePartitionVersion.Validate(gs, eo);

            var dcTablePartition = dcTablePartitionVersion.TablePartition;
            dcTablePartition.Validate(gs, eo);

            var dcTable = dcTablePartition.Table;
            dcTable.Validate(gs, eo);

            var dcPartition = dcTablePartition.Partition;
            dcPartition.Validate(gs, eo);

            var dcDataContainer = dcTable.DataContainer;
            dcDataContainer.Validate(gs, eo);

            ResultSet? resultSet = null;

            string       eventMessage;
            string eventCode;

            // A null VersionLastIssued means no version has been registered yet, so the
            // initial-registration event code and message are used; otherwise the message shows
            // the old and new values.
            if (dcTablePartition.VersionLastIssued == null)
            {
                eventCode = "itgendci229";
                eventMessage = $"The table partition '{dcTablePartition.Label}' registers initial version {dcTablePartitionVersion.Version:N0}.";
            }
            else
            {
                eventCode = "itgendch668";
                eventMessage = $"The table partition '{dcTablePartition.Label}' changes last version from {dcTablePartition.VersionLastIssued:N0} to {dcTablePartitionVersion.Version:N0}.";
            }

            var dcEventLog = new DcEventLog(gs, eo
                                          , eventCode
                                          , eventMessage
                                          , dcTablePartition.Table.DcrId
                                          , dcTablePartition.Table.Id
                                          , dcTablePartitionVersion.Id
                                          , dcTablePartition.Id
                                          , dcTablePartition.PtnId
                                          , DateTime.UtcNow
                                          , $"{dcTablePartition.VersionLastIssued}"
                                          , $"{dcTablePartitionVersion.Version}"
                                          , $"{dcTablePartition.VersionLastIssued}"
                                          , null
                                          , null
                                           , dcDataContainer.Label
                                           , dcTable.Label
                                           , null
                                           , dcTablePartition.Label
                                           , dcPartition.Label);

            // The event and the trace are written before the increment check, so they are recorded
            // even when that check throws.
            RegisterEventLog(gs, eo, sqlExecutionStep, dcEventLog, false);

            DraritixTrace.WriteLine(gs, eo, $"Change version last of '{dcTablePartition.Label}' from {dcTablePartition.VersionLastIssued:N0} to {dcTablePartitionVersion.Version:N0}.", "itgendci091");

            // VersionLastIssued is nullable, so when it is null the lifted comparison yields false
            // and an initial version always passes. With a last version of 5, a new version of 5
            // throws and 6 passes.
            if (dcTablePartitionVersion.Version <= dcTablePartition.VersionLastIssued)
            {
                throw new DraritixSystemException(gs, eo, "itgendch685",
                                       $"The last version of table partition '{dcTablePartition.Label}' can be incremented only."
                                     , $"Please change the value from {dcTablePartition.VersionLastIssued:N0} to a higher value instead to {dcTablePartitionVersion.Version:N0}."
                                     );
            }

            // The in-memory partition takes the new value before the database update runs. If the
            // update then throws, the object still holds the new version.
            dcTablePartition.VersionLastIssued = dcTablePartitionVersion.Version;

            // No result set is requested; cnt is the number of rows the update affected.
            var (status, cnt) = backingDatabaseProvider.Update(gs, eo, sqlExecutionStep, fields, query, values, resultSet);

            if (!status.IsSuccessState())
            {
                throw new DraritixSystemException(gs, eo, "itgendch667",
                                      $"Invalid result status '{status}'.");
            }

            // A count of 0 means no row matched the table and partition ids. A count above 1 means
            // several rows share that pair.
            if (cnt != 1)
            {
                throw new DraritixSystemException(gs, eo, "itgendch686",
                                                       $"The version last of exactly one table partition should have been updated instead of {cnt:N0} table partitions.");
            }

            // The counter is increased only after the update succeeded on exactly one row.
            IncreaseStatistic(gs, eo, sqlExecutionStep, "count-metadata-table-partitions-update-last-version");
        }
    }
}
