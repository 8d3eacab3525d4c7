/*
 * Supports the data cache provider's use of its backing database: resolving the configured backing
 * provider, counting metadata statistics for a table partition version, and persisting a
 * partition's last issued version. PersistTablePartitionVersionLast does most of the work. It
 * builds a column collection for the partitions table, filters on tbe_id and ptn_id, and binds the
 * new version_last value. It then writes an event log entry and a trace, rejects a version that is
 * not higher, and updates the in-memory partition. Finally it runs the update through the backing
 * provider and requires exactly one affected row.
 */
using System;
using System.Data.Common;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data.Providers;

using System.Diagnostics;
using Trace = Draritix.Basics.DraritixTrace;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// A provider for the Draritix Data Cache (in the Draritix Platform).
/// </summary>
public partial class DataCacheProvider :
        GenericServiceDataProvider
{

    /// <summary>
    /// Name for this provider.
    /// </summary>
    public override string Name => "dc";

    /// <summary>
    /// Returns the configured backing provider, or throws itgendch647 when none is set, so callers
    /// can use the result without a null check.
    /// </summary>
    private AnsiSqlProviderBase LookupBackingDatabaseProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        if (BackingDatabaseProvider == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendch647",
                $"The backing database provider has not been set."
            );
        }

        return BackingDatabaseProvider;
    }

    private void IncrementProviderBackingDatabaseMetadataStatistic(
               GlobalState                  owner
           ,   ExecutionOptions             executionOptions
           ,   SqlExecutionStep             sqlExecutionStep
           ,   DcTablePartitionVersion      tpv
           )
    {
        // A null version counts nothing. Otherwise exactly one statistic is raised for each
        // combination of ActiveFlag 'Y'/'N' and State 'R'/not 'R'. For example, ActiveFlag 'Y'
        // with State 'P' counts as ready-already-active. A flag other than 'Y' or 'N' matches no
        // branch.
        if (tpv != null)
        {
            if (   tpv.ActiveFlag == 'N'
                && tpv.State != 'R')
            {
                IncreaseStatistic(
                        owner
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   "count-metadata-table-partition-versions-ready"
                    ,   1
                    );
            }
            else
            if (   tpv.ActiveFlag == 'Y'
                && tpv.State != 'R')
            {
                IncreaseStatistic(
                        owner
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   "count-metadata-table-partition-versions-ready-already-active"
                    ,   1
                    );
            }
            else
            if (   tpv.ActiveFlag == 'N'
                && tpv.State == 'R')
            {
                IncreaseStatistic(
                        owner
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   "count-metadata-table-partition-versions-ready-already-ready"
                    ,   1
                    );
            }
            else
            if (   tpv.ActiveFlag == 'Y'
                && tpv.State == 'R')
            {
                IncreaseStatistic(
                        owner
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   "count-metadata-table-partition-versions-ready-wrong-done"
                    ,   1
                    );

            }
        }
    }

    /// <summary>
    /// Writes tpv.Version as the version_last of the partition row matching tpv's TbeId and PtnId,
    /// and mirrors it on the in-memory table partition.
    /// </summary>
    private void PersistTablePartitionVersionLast(
                GlobalState               owner
            ,   ExecutionOptions          executionOptions
            ,   SqlExecutionStep          sqlExecutionStep
            ,   DcTablePartitionVersion         tpv
            )
    {
        if (tpv == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendch666",
                $"Missing table partition version."
            );
        }

        // The collection names the partitions table. Each column added to it below becomes part of
        // the update sent to the backing provider.
        var entityFieldCollection
            = CreateEntityFieldCollection(
               owner,
               executionOptions,
               sqlExecutionStep,
               GetTablePartitionsTableName()
               );

        var bbdp = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

        entityFieldCollection.Add(owner, executionOptions, PrimaryColumn(owner, executionOptions));

        var tbe_id = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(
              owner, executionOptions
            , "tbe_id"
            , "decimal"
            ));

        var ptn_id = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(
              owner, executionOptions
            , "ptn_id"
            , "decimal"
            ));

        var version_last = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(
              owner, executionOptions
            , "version_last"
            , "decimal"
            ));

        // Together, tbe_id and ptn_id select a single partition row. The recordsAffected check
        // further down enforces that exactly one row matched.
        var queryObject = new QueryObject();
        queryObject.AddFilter(owner, executionOptions
            , tbe_id, CompareOperator.Equals
            , tpv.TbeId
            );
        queryObject.AddFilter(owner, executionOptions
            , ptn_id, CompareOperator.Equals
            , tpv.PtnId
            );

        var parameterList = new ParameterList();
        // The parameter takes its name from the version_last column so that it binds to the column
        // being set.
        parameterList.Add(owner, executionOptions, version_last.Name, "int32", tpv.Version);

        EnsureColumnsAndAddStringParameter(
               owner
           ,   executionOptions
           ,   sqlExecutionStep
           ,   bbdp
           ,   entityFieldCollection
           ,   parameterList
           ,   "itgendch777"
           );

        EnsureColumnsAndAddBoolParameter(
               owner
           ,   executionOptions
           ,   sqlExecutionStep
           ,   bbdp
           ,   entityFieldCollection
           ,   parameterList
           ,   true);

        var tp = tpv.GetTablePartition();
        string truthLabel, truthMessage;
        // A null VersionLastIssued marks the partition's first registered version. It gets its own
        // event label and message instead of a from/to change message.
        if (tp.VersionLastIssued == null)
        {
            truthLabel = "itgendci229";
            truthMessage = $"The table partition '{tp.Label}' registers initial version {tpv.Version:N0}.";
        }
        else
        {
            truthLabel = "itgendch668";
            truthMessage = $"The table partition '{tp.Label}' changes last version from {tp.VersionLastIssued:N0} to {tpv.Version:N0}.";
        }

        // The old and new versions are passed as interpolated strings. A null VersionLastIssued
        // interpolates to an empty string.
        var dcEventLog = new DcEventLog(
               owner
           ,   executionOptions
           ,   truthLabel
           ,   truthMessage
           ,   tp.Table.DcrId
           ,   tp.Table.Id
           ,   tpv.Id
           ,   tp.Id
           ,   tp.PtnId

           ,   DateTime.UtcNow

           ,   $"{tp.VersionLastIssued}"
           ,   $"{tpv.Version}"
           ,   $"{tp.VersionLastIssued}"
           ,   null
           ,   null

           ,   tp.Table.DataContainer.Label
           ,   tp.Table.Label
           ,   null
           ,   tp.Label
           ,   tp.Partition.Label
           );

        RegisterEventLog(
               owner
           ,   executionOptions
           ,   sqlExecutionStep
           ,   dcEventLog
           ,   false);

        // Increment version last
        Trace.WriteLine(
               owner
           ,   executionOptions
           ,  $"Change version last of '{tp.Label}' from {tp.VersionLastIssued:N0} to {tpv.Version:N0}."
           ,   "itgendci091"
           );

        // The comparison lifts over a nullable VersionLastIssued, and null compares false, so a
        // first version always passes. With a last version of 5, a new version of 5 throws and 6
        // passes.
        if (tpv.Version <= tp.VersionLastIssued)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendch685",
                $"The last version of table partition '{tp.Label}' can be incremented only.",
                $"Please change the value from {tp.VersionLastIssued:N0} to a higher value instead to {tpv.Version:N0}."
            );
        }

        // The in-memory partition takes the new version before the database update runs.
        tp.VersionLastIssued = tpv.Version;

        // No result set is supplied. Only the returned status and affected-row count are used.
        var resultSet = (ResultSet) null!;
        var (resultStatus, recordsAffected) = bbdp.Update(
                         owner
                     ,   executionOptions
                     ,   sqlExecutionStep
                     ,   entityFieldCollection
                     ,   queryObject  // To persist this specific version.
                     ,   parameterList
                     ,   resultSet
                     );
        // A non-success status from the backing provider aborts with itgendch667 before the row
        // count is checked.
        if (!resultStatus.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendch667",
                $"Invalid result status '{resultStatus}'."
            );
        }

        // Zero rows means no partition matched tbe_id/ptn_id. More than one means the filter was
        // not unique. Either case throws itgendch686.
        if (recordsAffected != 1)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendch686",
                $"The version last of exactly one table partition should have been updated instead of {recordsAffected:N0} table partitions."
            );
        }

        // The statistic is counted only after the update has succeeded on exactly one row.
        IncreaseStatistic(
               owner
           ,   executionOptions
           ,   sqlExecutionStep
           ,   "count-metadata-table-partitions-update-last-version"
           ,   1
           );
    }
}
