/*
 * Brings the data cache repository tables to the V18 and V19 layouts on the backing database.
 * BeforeUpgradeV18 picks a list of RepositoryAction steps by provider name, which drop views or
 * indexes, narrow flag and code columns to char(1) and make forwarded_flag mandatory. It then
 * appends two date backfills that every provider runs, and executes the whole list in order.
 * EnsureDataModelV19 calls a before step, an actual step and an after step, in that order. The
 * actual step runs twelve table or column ensures side by side through Parallel.Invoke, with a
 * width that depends on whether the database is empty. Provider names outside the five handled
 * here raise DraritixSystemException before any statement runs.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    #region Upgrade to V18

    /// <summary>
    /// Runs before upgrade.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void BeforeUpgradeV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep)
    {
        // The trace is written before the provider check, so it also appears when an unsupported
        // provider makes the method throw further down.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.",
            "itgendci290");

        // Each switch branch below assigns this list, and the default branch throws, so the list
        // is always assigned by the time the shared backfill actions are added after the switch.
        List<RepositoryAction> commands;

        // Table names are resolved once here and then spliced directly into the SQL text of the
        // actions. The table a statement changes is the one returned by the getter on the local's
        // line, whatever the local is called.
        string partitionVersion = GetIncomingMessagesTableName();
        string tableVersion = GetMyIncomingMessagesTableName();
        string versionOverview = GetSettingsTableName();
        string segmentOverview = GetTablePartitionVersionsTableName();
        string settingsOverview = GetTablePartitionsTableName();
        string dataContainerInfo = GetVersionsTableName();
        string incomingMessage = GetIncomingMessageStatisticsTableName();

        // Dispatch uses the provider's Name, so the argument must be a GenericProvider; any other
        // type fails this cast with InvalidCastException before the switch is reached.
        switch (((GenericProvider)backingDatabaseProvider).Name)
        {
            // For forwarded_flag on the partitionVersion table the order matters. The column is
            // first narrowed to char(1) with no nullability clause, then every non-'N' value is
            // set to 'N', and only then is the column altered again with not null. Each index
            // dropped here comes before the column alters on the table it is named with. The
            // dropindexprefix and indexnameprefix tokens are in concatenated strings, not
            // interpolated ones, so their double braces reach RepositoryAction unchanged.
            case "SqlServer":
                //
                // Need to convert from 
                //
                // action                 character(1),
                // active_flag            character(1)
                // forwarded_flag         character(1)
                //
                // to
                //
                // action                 char(1),
                // active_flag            char(1)
                // forwarded_flag         char(1)
                //

                commands =
                [
                    // dci_partition_versions
                    new RepositoryAction("sqlstatement", true, $"alter table {partitionVersion} alter column forwarded_flag char(1)", null, null, null, null, partitionVersion),
                    new RepositoryAction("sqlstatement", true, $"update {partitionVersion} set forwarded_flag='N' where forwarded_flag != 'N'", null, null, null, null, partitionVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {partitionVersion} alter column forwarded_flag char(1) not null", null, null, null, null, partitionVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {partitionVersion} alter column action char(1)", null, null, null, null, partitionVersion),
                    // dci_versions
                    new RepositoryAction("sqlstatement", true, $"alter table {tableVersion} alter column forwarded_flag char(1)", null, null, null, null, tableVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {tableVersion} alter column action char(1)", null, null, null, null, tableVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {tableVersion} alter column forwarded_flag char(1) not null", null, null, null, null, tableVersion),
                    // dci_data_containers
                    new RepositoryAction("sqlstatement", true, "{{dropindexprefix}} " + dataContainerInfo + ".{{indexnameprefix}}vsn_uk_1", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {dataContainerInfo} alter column dummy char(1)", null, null, null, null, dataContainerInfo),
                    // dci_incoming_messages
                    new RepositoryAction("sqlstatement", true, "{{dropindexprefix}} " + incomingMessage + ".{{indexnameprefix}}imc_uk_1", null, null, null, null, incomingMessage),
                    new RepositoryAction("sqlstatement", true, $"alter table {incomingMessage} alter column action char(1)", null, null, null, null, incomingMessage),
                    new RepositoryAction("sqlstatement", true, "{{dropindexprefix}} " + versionOverview + ".{{indexnameprefix}}stg_uk_1", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column lv_overall_active_flag char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column lv_ptn_active_flag char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column index_facts_tables_flag char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column index_history_tables_flag char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column dummy char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column allow_auto_upgrade_flag char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column auto_upgrade_once_flag char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {settingsOverview} alter column seeding_approach char(1)", null, null, null, null, settingsOverview),
                    new RepositoryAction("sqlstatement", true, "{{dropindexprefix}} " + segmentOverview + ".{{indexnameprefix}}tpn_n4", null, null, null, null, segmentOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {segmentOverview} alter column state char(1)", null, null, null, null, segmentOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {segmentOverview} alter column seeding_approach_used char(1)", null, null, null, null, segmentOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {segmentOverview} alter column active_flag char(1)", null, null, null, null, segmentOverview),
                ];
                break;

            // PostgreSQL needs the "alter column ... type" form and sets not null in a separate
            // statement, so the type changes come first. The forwarded_flag update and the two set
            // not null statements follow them, and the table partition version columns come last.
            // No index is dropped in this branch; views are dropped through the two actions
            // inserted at the front after the list is built.
            case "PostgreSql":
                //
                // Need to convert from 
                //
                // action                 character(1),
                // active_flag            character(1)
                // forwarded_flag         character(1)
                //
                // to
                //
                // action                 char(1),
                // active_flag            char(1)
                // forwarded_flag         char(1)
                //

                string schemaAnyOrTable;

                // Kept null, so the dropcolumnifexists action gets nothing in its third slot. The
                // table name goes in the fourth, where ?? turns a null name into an empty string.
                schemaAnyOrTable = null;

                // On the partitionVersion table, forwarded_flag is not retyped. It is dropped if
                // present and added again as char(1), so any values it held before are discarded,
                // while tableVersion keeps its values through an in-place type change.
                commands =
                [
                    new RepositoryAction("dropcolumnifexists", false, schemaAnyOrTable, partitionVersion ?? "", "forwarded_flag", null, null, null),
                    new RepositoryAction("sqlstatement", true, $"alter table {partitionVersion} add column forwarded_flag char(1)", null, null, null, null, partitionVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {tableVersion} alter column forwarded_flag type char(1)", null, null, null, null, tableVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {tableVersion} alter column action type char(1)", null, null, null, null, tableVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {partitionVersion} alter column action type char(1)", null, null, null, null, partitionVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {incomingMessage} alter column action type char(1)", null, null, null, null, incomingMessage),
                    new RepositoryAction("sqlstatement", true, $"alter table {dataContainerInfo} alter column dummy type char(1)", null, null, null, null, dataContainerInfo),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column lv_overall_active_flag type char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column lv_ptn_active_flag type char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column index_facts_tables_flag type char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column index_history_tables_flag type char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column dummy type char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column allow_auto_upgrade_flag type char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {versionOverview} alter column auto_upgrade_once_flag type char(1)", null, null, null, null, versionOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {settingsOverview} alter column seeding_approach type char(1)", null, null, null, null, settingsOverview),
                    new RepositoryAction("sqlstatement", true, $"update {partitionVersion} set forwarded_flag='N' where forwarded_flag!='N'", null, null, null, null, partitionVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {partitionVersion} alter column forwarded_flag set not null", null, null, null, null, partitionVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {tableVersion} alter column forwarded_flag set not null", null, null, null, null, tableVersion),
                    new RepositoryAction("sqlstatement", true, $"alter table {segmentOverview} alter column state type char(1)", null, null, null, null, segmentOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {segmentOverview} alter column seeding_approach_used type char(1)", null, null, null, null, segmentOverview),
                    new RepositoryAction("sqlstatement", true, $"alter table {segmentOverview} alter column active_flag type char(1)", null, null, null, null, segmentOverview),
                ];

                // PostgreSQL refuses to drop or change the type of a column that a view depends
                // on, so the view drops are put in front of the PostgreSQL column changes.
                commands.Insert(
                    0,
                    new RepositoryAction(
                        "droprepositoryviews", 
                        true, 
                        null, 
                        null,
                        null, 
                        null, 
                        null,
                        null));

                // Inserting at index 1 after the insert at index 0 gives the order: repository
                // views, then facts views, then the first column action. Swapping the indexes
                // would reverse the two view drops.
                commands.Insert(
                    1,
                    new RepositoryAction(
                        "dropfactsviews", 
                        true, 
                        null, 
                        null,
                        null, 
                        null, 
                        null,
                        null));
                break;

            // Oracle and OracleManaged share one empty list, so for them only the two backfill
            // updates added after the switch are executed.
            case "Oracle":
            case "OracleManaged":
                commands =
                [
                ];
                break;

            // MySql also starts from an empty list; the two backfills appended below are its only
            // actions.
            case "MySql":
                commands =
                [
                ];
                break;

            // Reached for any other provider name. The exception is thrown before any action
            // exists, so the database is left untouched; the message shows the runtime type name,
            // not the Name used by the switch.
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgendch504", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.");
        }

        // Added after the switch, so this update runs after all provider-specific steps and for
        // every supported provider. Only rows whose date_copy_activated is null are touched. For
        // example, a row with date_created 2 and a null date_copy_activated ends with
        // date_copy_activated 2, and rows that already have a value keep it.
        commands.Add(
            new RepositoryAction(
                "sqlstatement", 
                false, 
                $"update {settingsOverview} set date_copy_activated = date_created where date_copy_activated is null",
                null,
                null, 
                "Give date copy activated again a value, since it was dropped and recreated under a different name.", 
                null,
                settingsOverview));

        // Limited to rows with seeding_approach 'T' and a null date_trickle_activated. coalesce
        // takes date_trickle_first_message when it is set, else date_modified. For example, a row
        // with first message null and date_modified 7 gets 7, while a row with first message 5
        // gets 5 whatever date_modified is.
        commands.Add(
            new RepositoryAction(
                "sqlstatement", 
                false, 
                $"update {settingsOverview} set date_trickle_activated = coalesce(date_trickle_first_message, date_modified) where date_trickle_activated is null and seeding_approach='T'",
                null,
                null, 
                "Give date trickle activated again a value, since it was dropped and recreated under a different name.", 
                null,
                settingsOverview));

        // Actions run one by one in list order, which is what lets view and index drops precede
        // column changes and fills precede not null constraints. If Execute throws, the remaining
        // actions are skipped, and this loop does nothing to undo the ones already run.
        foreach (RepositoryAction command in commands)
        {
            // Each action gets this provider instance as well as the backing database provider,
            // together with the same execution step as every other action in the list.
            command.Execute(
                owner,
                executionOptions,
                backingDatabaseProvider,
                this,
                sqlExecutionStep);
        }
    }

    /// <summary>
    /// Table definition for dci_data_containers.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcDataContainersTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return GetLatestAliasTableSpec(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_event_log.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcEventLogTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return GetLatestGuidTableSpec(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_incoming_messages.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcIncomingMessagesTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreateAtTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_incoming_message_statistics.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreateAUTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_my_incoming_messages.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcMyIncomingMessagesTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreateAuTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_partitions.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcPartitionsTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreateAVTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_table_partitions.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablePartitionsTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreatePtnViewTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_table_partition_versions.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablePartitionVersionsTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreateAWTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }


    /// <summary>
    /// Table definition for dci_tables.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablesTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreateAwTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_settings.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcSettingsTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreateAXTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    /// <summary>
    /// Table definition for dci_versions.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcVersionsTableSpecificationV18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        // No change in V18: the layout is the V17 one (the V17 builder of this table, DataCacheProvider.DataModel.V17.cs/.DataModel.V18Upgrade.cs).
        return CreateAxTableSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            provider);
    }

    #endregion

    #region Upgrade to V19
    /// <summary>
    /// Ensure the data model version V19 is implemented in the database.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void EnsureDataModelV19(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        AnsiSqlProviderBase backingDatabaseProvider,
        bool databaseIsEmpty,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep)
    {
        // Runs the V19 upgrade as three ordered phases, all receiving the same owner, options,
        // provider, partition code and execution step.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Ensure data model V19 is installed.",
            "itgendci291");

        // Caps how many table actions the actual upgrade runs at once. With twelve actions, an
        // empty database (width 16) lets all twelve start together, while a database with data
        // (width 4) has at most four running at any time.
        int parallelismDataModel = databaseIsEmpty
            ? 16
            : 4;

        // Runs before the table ensures, so anything it removes or reshapes is done before
        // ActualUpgradeV19 compares tables with their V19 specifications.
        BeforeUpgradeV19(
            owner,
            executionOptions,
            backingDatabaseProvider,
            nonStandardizedPartitionCode,
            sqlExecutionStep);

        // Only this phase uses the parallelism width; the before and after phases run their work
        // on the calling thread.
        ActualUpgradeV19(
            owner,
            executionOptions,
            backingDatabaseProvider,
            parallelismDataModel,
            nonStandardizedPartitionCode,
            sqlExecutionStep);

        // Runs after every parallel ensure in ActualUpgradeV19 has finished, because
        // Parallel.Invoke returns only once all its actions are done.
        AfterUpgradeV19(
            owner,
            executionOptions,
            backingDatabaseProvider,
            nonStandardizedPartitionCode,
            sqlExecutionStep);
    }

    /// <summary>
    /// Runs actual upgrade.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void ActualUpgradeV19(
        GlobalState owner,
        ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        int parallelismDataModel,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep)
    {
        // Traced before any table work starts, so the message precedes the log output of all
        // twelve parallel actions.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Run actual upgrade.",
            "itgendci292");

        // Local function that captures the outer parameters and adds a bytea column to seven
        // tables, each passed as a table name and a column name. It runs as a single
        // Parallel.Invoke action, so these seven calls are made one after another on the same
        // worker.
        bool EnsureDataModelMultipleTablesV19()
        {
            // The && chain stops at the first call that returns false, so later columns in the
            // list are not attempted then. For example, a false for record_blob leaves the five
            // calls after it unmade, and the function returns false.
            return

                EnsureAddColumnByteaTableV19(
                    owner,
                    executionOptions,
                    backingDatabaseProvider,
                    "partition_descr_url_audit",
                    "partitionDescrUrlAudit",
                    sqlExecutionStep) &&

                EnsureAddColumnByteaTableV19(
                    owner,
                    executionOptions,
                    backingDatabaseProvider,
                    "record_blob",
                    "recordBlob",
                    sqlExecutionStep) &&

                EnsureAddColumnByteaTableV19(
                    owner,
                    executionOptions,
                    backingDatabaseProvider,
                    "snapshot_state_import",
                    "snapshotStateImportBlobBody",
                    sqlExecutionStep) &&

                EnsureAddColumnByteaTableV19(
                    owner,
                    executionOptions,
                    backingDatabaseProvider,
                    "transaction_log",
                    "transactionLogBlobBody",
                    sqlExecutionStep) &&

                EnsureAddColumnByteaTableV19(
                    owner,
                    executionOptions,
                    backingDatabaseProvider,
                    "snapshot_state_log",
                    "snapshotStateLogBlobBody",
                    sqlExecutionStep) &&

                EnsureAddColumnByteaTableV19(
                    owner,
                    executionOptions,
                    backingDatabaseProvider,
                    "edw_out_sync_commands",
                    "sendOrderCommandClobBody",
                    sqlExecutionStep) &&

                EnsureAddColumnByteaTableV19(
                    owner,
                    executionOptions,
                    backingDatabaseProvider,
                    "edw_in_sync_commands",
                    "receiveOrderCommandClobBody",
                    sqlExecutionStep);
        }

        // Parallel.Invoke runs the twelve actions with no order among them and blocks until all
        // have ended. No action may depend on another one having finished first. Exceptions from
        // the actions are gathered into one AggregateException that is thrown after the rest
        // complete. Each table specification is built inside its own lambda, so the builders also
        // run on worker threads. The lambda for the multi-table chain drops its bool result, so a
        // false from that chain does not reach this method.
        Parallel.Invoke(
            new ParallelOptions
            {
                MaxDegreeOfParallelism = parallelismDataModel
            },
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcDataContainersTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcEventLogTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcIncomingMessagesTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcIncomingMessageStatisticsTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcMyIncomingMessagesTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcPartitionsTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcTablePartitionsTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcTablePartitionVersionsTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureDataModelMultipleTablesV19(),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcTablesTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcSettingsTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)),
            () => EnsureTableExists(
                owner,
                executionOptions, sqlExecutionStep,
                backingDatabaseProvider, nonStandardizedPartitionCode,
                GetDcVersionsTableSpecificationV19(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider)));
    }

    /// <summary>
    /// Runs after upgrade.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void AfterUpgradeV19(
        GlobalState owner,
        ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep)
    {
        // Traced before the provider check, so it is logged even when an unknown provider makes
        // this phase throw.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Run after upgrade. Typically remove data elements superfluous after upgrade.",
            "itgendci293");

        List<RepositoryAction> commands;

        // Same Name dispatch and cast as the V18 before phase: the provider must be a
        // GenericProvider, or the cast throws first.
        switch (((GenericProvider)backingDatabaseProvider).Name)
        {
            // All four known provider branches produce an empty list, so the loop below runs no
            // statements for any supported provider.
            case "PostgreSql":
                commands =
                [
                ];
                break;

            case "SqlServer":
                commands =
                [
                ];
                break;

            case "Oracle":
            case "OracleManaged":
                commands =
                [
                ];
                break;

            case "MySql":
                commands =
                [
                ];
                break;

            // Unknown provider names still throw here, using code itgendch503, which differs from
            // the code used by BeforeUpgradeV18.
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgendch503", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.");
        }

        string partitionVersion = GetIncomingMessagesTableName();
        string tableVersion = GetMyIncomingMessagesTableName();
        string versionOverview = GetSettingsTableName();
        string segmentOverviewMostRecent = GetTablePartitionVersionsTableName();
        string settingsOverview = GetTablePartitionsTableName();
        string dataContainerInfo = GetVersionsTableName();
        string incomingMessage = GetIncomingMessageStatisticsTableName();

        // Same sequential pattern as the V18 before phase: actions run in list order, and an
        // exception from one stops the rest.
        foreach (RepositoryAction command in commands)
        {
            command.Execute(
                owner,
                executionOptions,
                backingDatabaseProvider,
                this,
                sqlExecutionStep);
        }
    }

    #endregion
}
