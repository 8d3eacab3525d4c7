/*
 * Builds table specifications for a set of short factory names and creates the V18 bookkeeping
 * tables. Most factory methods pass their four arguments straight to an existing builder and
 * return its result. The partition view factory instead takes the row count statistics
 * specification and adds two columns to it. ActualUpgradeV18 runs eleven actions in parallel. Each
 * action builds one specification and ensures that table exists in the backing database. All
 * actions receive the same owner, options, SQL step, provider and partition code, and none of them
 * shares a local with another.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Returns the legacy index specification as it is, with nothing added or checked here. Any
    /// change to that builder shows up directly under this factory name.
    /// </summary>
    private TableSpecification CreateAtTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return GetLegacyIndexTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Some factory names differ only by letter case (AU and Au, AW and Aw, AX and Ax), and each
    /// one returns a different layout.
    /// </summary>
    private TableSpecification CreateAUTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        // Passes through to the legacy audit builder. Its lowercase twin,
        // CreateAuTableSpecification, goes to the archive builder instead.
        return GetLegacyAuditTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAuTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        // A lookup that matched these names without regard to case could not tell this method
        // apart from CreateAUTableSpecification.
        return GetLegacyArchiveTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAVTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        // Only the legacy history builder is used. AV has no lowercase counterpart in this file.
        return GetLegacyHistoryTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// AddColumn extends the specification passed to it, and that same object is returned. The
    /// result is the row count statistics layout plus two string columns of length 240 and 60, each
    /// tagged with DataModelVersion.
    /// </summary>
    private TableSpecification CreatePtnViewTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        // Every column already defined by CreateRowCountStatsTable is kept, and the two calls
        // below add to this same object.
        TableSpecification pastSpecification = CreateRowCountStatsTable(owner, executionOptions, sqlExecutionStep, provider);

        // Both columns use the same argument list apart from name and length. A change to the
        // flags or the DataModelVersion tag has to be made on both lines to keep them alike.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, pastSpecification, "lv_ptn_view_name", "string", 240, null, null, true, null, null, DataModelVersion, null, null, null);
        // At 60 characters, this column is a quarter of the width of the 240-character view name
        // column above it.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, pastSpecification, "lv_ptn_view_md5", "string", 60, null, null, true, null, null, DataModelVersion, null, null, null);

        return pastSpecification;
    }

    private TableSpecification CreateAWTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        // Passes through to the row change statistics builder. CreateAwTableSpecification uses the
        // row check builder instead.
        return CreateRowChangeStatsTable(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAwTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return CreateRowCheckTable(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAXTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        // AX maps to the legacy statistics builder, while Ax below maps to the legacy cache
        // builder.
        return GetLegacyStatisticsTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAxTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return GetLegacyCacheTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }


    /// <summary>
    /// Creates the bookkeeping tables concurrently, with at most parallelismDataModel creations
    /// running at the same time.
    /// </summary>
    private void ActualUpgradeV18(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, int parallelismDataModel,
        string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
    {
        // The trace call comes before Parallel.Invoke, so it precedes every table action. The
        // ParallelOptions setter throws if parallelismDataModel is 0 or below -1, before any
        // action starts, and a value of -1 removes the limit.
        DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci288", LoggingLevel.Debug);

        // Parallel.Invoke returns only after every action has finished. The run order is not
        // fixed, so no table creation here may rely on another one. If any action throws, the
        // exceptions are gathered into an AggregateException after the started actions end.
        Parallel.Invoke(
            new ParallelOptions {MaxDegreeOfParallelism = parallelismDataModel},

            // Table for all DataCache versions known.
            () =>
            {
                // The specification is built inside the action, so building also runs in parallel.
                // Any exception thrown while building is collected together with those from
                // EnsureTableExists.
                TableSpecification dcVersionsTableSpecification =
                    GetDcVersionsTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                // Every table gets the same partition code and the same final argument of 10.
                // Changing one call without the others makes that table differ in this setting.
                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcVersionsTableSpecification,
                    10);
            },
            // Table for all DataCache tables known.
            () =>
            {
                // The tables table has the same two steps: build its V18 specification, then
                // ensure it exists.
                TableSpecification dcTablesTableSpecification =
                    GetDcTablesTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcTablesTableSpecification,
                    10);
            },
            // Table for all DataCache partition versions known.
            () =>
            {
                // Each lambda declares its own locals, so names repeated across actions share no
                // state.
                TableSpecification dcVersionsTableSpecification =
                    GetDcTablePartitionVersionsTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                // This action reuses the local name of the first action, but it ensures the
                // partition versions table, not the versions table.
                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcVersionsTableSpecification,
                    10);
            },
            // Table for all DataCache table partitions known.
            () =>
            {
                // dcPartitionsTableSpecification appears in two actions. Here it holds the table
                // partitions specification.
                TableSpecification dcPartitionsTableSpecification =
                    GetDcTablePartitionsTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcPartitionsTableSpecification,
                    10);
            },
            // Table for all DataCache settings known.
            () =>
            {
                // The settings table is built and ensured independently of the versions table.
                TableSpecification dcSettingsTableSpecification =
                    GetDcSettingsTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcSettingsTableSpecification,
                    10);
            },
            // Table for all DataCache partitions known.
            () =>
            {
                // In this action, the same local name holds the partitions specification from
                // GetDcPartitionsTableSpecificationV18.
                TableSpecification dcPartitionsTableSpecification =
                    GetDcPartitionsTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcPartitionsTableSpecification,
                    10);
            },
            () =>
            {
                // The remaining five actions follow the same build-then-ensure pattern for the
                // message, event log and data container tables.
                TableSpecification dcMyIncomingMessagesTableSpecification =
                    GetDcMyIncomingMessagesTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcMyIncomingMessagesTableSpecification,
                    10);
            },
            () =>
            {
                // The incoming message statistics table is ensured separately from the incoming
                // messages table. Either one may be created first.
                TableSpecification dcIncomingMessageStatisticsTableSpecification =
                    GetDcIncomingMessageStatisticsTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcIncomingMessageStatisticsTableSpecification,
                    10);
            },
            () =>
            {
                // The incoming messages specification is built in its own action, so its build can
                // overlap with the statistics action above.
                TableSpecification dcIncomingMessagesTableSpecification =
                    GetDcIncomingMessagesTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcIncomingMessagesTableSpecification,
                    10);
            },
            () =>
            {
                // The event log table is ensured like the others, with partition code
                // nonStandardizedPartitionCode and final argument 10.
                TableSpecification dcEventLogTableSpecification =
                    GetDcEventLogTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcEventLogTableSpecification,
                    10);
            },
            () =>
            {
                // The data containers table is the eleventh and last action. With
                // parallelismDataModel at 4, for example, at most four actions run at once, so the
                // eleven need at least three waves: 4 + 4 + 3.
                TableSpecification dcDataContainersTableSpecification =
                    GetDcDataContainersTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                // The method returns only after this and every other action has finished, whether
                // they succeeded or threw.
                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    dcDataContainersTableSpecification,
                    10);
            }
        );
    }
}
