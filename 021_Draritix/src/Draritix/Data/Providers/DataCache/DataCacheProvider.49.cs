using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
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
        return GetLegacyAuditTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAuTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return GetLegacyArchiveTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAVTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return GetLegacyHistoryTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// AddColumn extends the specification passed to it, and that same object is returned. The
    /// result is the row count statistics layout plus two string columns of length 240 and 60, each
    /// tagged with DataModelVersion.
    /// </summary>
    private TableSpecification CreatePtnViewTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        TableSpecification pastSpecification = CreateRowCountStatsTable(owner, executionOptions, sqlExecutionStep, provider);

        AddColumn(owner, executionOptions, sqlExecutionStep, provider, pastSpecification, "lv_ptn_view_name", "string", 240, null, null, true, null, null, DataModelVersion, null, null, null);
        AddColumn(owner, executionOptions, sqlExecutionStep, provider, pastSpecification, "lv_ptn_view_md5", "string", 60, null, null, true, null, null, DataModelVersion, null, null, null);

        return pastSpecification;
    }

    private TableSpecification CreateAWTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return CreateRowChangeStatsTable(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAwTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return CreateRowCheckTable(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAXTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return GetLegacyStatisticsTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    private TableSpecification CreateAxTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
    {
        return GetLegacyCacheTableSpec(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Brings the metadata store up to model version 18 in three steps: preparation, parallel table
    /// creation, then removal of columns that are no longer used.
    /// </summary>
    private void EnsureDataModelV18(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider,
        bool databaseIsEmpty, string nonStandardizedPartitionCode)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V18 is installed.", "itgendci287", LoggingLevel.Debug);

        // This caps how many of the eleven table creations below run at once. With an empty
        // database all eleven may run together (16 > 11); otherwise at most four run at a time and
        // the rest wait.
        int parallelismDataModel = databaseIsEmpty
            ? 16
            : 4;

        // The order is fixed. The column drops in AfterUpgradeV18 run only once ActualUpgradeV18
        // has returned. An exception from the parallel creations skips them entirely.
        BeforeUpgradeV18(owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);
        ActualUpgradeV18(owner, executionOptions, backingDatabaseProvider, parallelismDataModel, nonStandardizedPartitionCode, sqlExecutionStep);
        AfterUpgradeV18(owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);
    }

    /// <summary>
    /// Creates the bookkeeping tables concurrently, with at most parallelismDataModel creations
    /// running at the same time.
    /// </summary>
    private void ActualUpgradeV18(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, int parallelismDataModel,
        string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci288", LoggingLevel.Debug);

        // Parallel.Invoke returns only after every action has finished. The run order is not
        // fixed, so no table creation here may rely on another one. If any action throws, the
        // exceptions are gathered into an AggregateException after the started actions end.
        Parallel.Invoke(
            new ParallelOptions {MaxDegreeOfParallelism = parallelismDataModel},

            // Table for all DataCache versions known.
            () =>
            {
                TableSpecification dcVersionsTableSpecification =
                    GetDcVersionsTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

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
                TableSpecification dcDataContainersTableSpecification =
                    GetDcDataContainersTableSpecificationV18(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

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
    
    /// <summary>
    /// Drops columns that are no longer used from the bookkeeping tables, for the listed providers
    /// only. Any other provider fails before anything is changed.
    /// </summary>
    private void AfterUpgradeV18(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, 
        string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Run after upgrade. Typically remove data elements superfluous after upgrade.", "itgendci289", LoggingLevel.Debug);
        
        List<RepositoryAction> afterUpgadeSteps;

        // Every supported provider starts from the same empty list. The switch's only effect is to
        // reject any other provider name before a single column is dropped.
        switch (backingDatabaseProvider.Name)
        {
            case "PostgreSql":
                afterUpgadeSteps = new List<RepositoryAction>();
                break;
            case "SqlServer":
                afterUpgadeSteps = new List<RepositoryAction>();
                break;
            case "OracleManaged":
                afterUpgadeSteps = new List<RepositoryAction>();
                break;
            case "IbmDb2Udb":
            case "MySql":
                afterUpgadeSteps = new List<RepositoryAction>();
                break;
            default:
                // The check uses the provider's Name, but the message reports its runtime type
                // name, so the two can differ.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch503",
                    "Provider of type '" +
                    backingDatabaseProvider.GetType().FullName + "' is not supported.");
        }

        string settingsTable = settingsTableName;
        string partitionsTable = partitionsTableName;
        string tablePartitionVersionsTable = tablePartitionVersionsTableName;

        // The settings, table partition versions and partitions tables are among those the
        // parallel step has just ensured. The same column name can appear on several tables, and
        // each table needs its own entry.
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, settingsTable, "days_before_obsolete", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, settingsTable, "seconds_before_obsolete", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, tablePartitionVersionsTable, "seconds_before_obsolete", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, partitionsTable, "seconds_before_obsolete", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, settingsTable, "days_before_droppable", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, settingsTable, "seconds_before_droppable", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, tablePartitionVersionsTable, "seconds_before_droppable", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, partitionsTable, "seconds_before_droppable", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, settingsTable, "seconds_retention_forwarded_ime", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, settingsTable, "seconds_metadata_is_droppable", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, partitionsTable, "seconds_metadata_is_droppable", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, tablePartitionVersionsTable, "seconds_metadata_is_droppable", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, tablePartitionVersionsTable, "date_copy_approach_activated", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, tablePartitionVersionsTable, "date_smart_approach_activated", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, tablePartitionVersionsTable, "date_trickle_approach_activated", null, null, null));
        afterUpgadeSteps.Add(new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, tablePartitionVersionsTable, "date_row_count_last_changed", null, null, null));

        // Steps run one at a time on the calling thread, in the order added. A step that throws
        // stops the loop, and drops already done stay in place.
        foreach (RepositoryAction afterUpgadeStep in
                 afterUpgadeSteps
                )
        {
            afterUpgadeStep.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }
    }
}
