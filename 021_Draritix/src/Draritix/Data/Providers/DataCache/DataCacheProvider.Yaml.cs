/*
 * Upgrades the cache's backing database to data model V18 by calling a before step, a main upgrade
 * step and an after step, in that order, with the same provider, partition code and SQL execution
 * step. Only the main step gets a parallelism value, and that value depends on whether the
 * database is empty. The after step builds a list of column drop actions for three cache tables
 * and runs them one by one against the backing provider.
 */
using Draritix.Data.Providers.Http;
using NSwag;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
    /// <summary>
    /// The steps run in a fixed order, so the after step's column drops are issued only once the
    /// before and main upgrade calls have returned. An exception from any step ends the method, and
    /// the steps after it are not called.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private void EnsureDataModelV18(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        IProviderManager manager,
        AnsiSqlProviderBase backingDatabaseProvider,
        bool databaseIsEmpty,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Basics.DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V18 is installed.", "itgendci287");

        // Only ActualUpgradeV18 receives this value. For example, when databaseIsEmpty is true it
        // is passed 16, and on a database that already holds data it is passed 4.
        var parallelismDataModel = databaseIsEmpty
            ? 16
            : 4;

        BeforeUpgradeV18(
            owner,
            executionOptions,
            backingDatabaseProvider,
            nonStandardizedPartitionCode,
            sqlExecutionStep
        );

        ActualUpgradeV18(
            owner,
            executionOptions,
            backingDatabaseProvider,
            parallelismDataModel,
            nonStandardizedPartitionCode,
            sqlExecutionStep
            );

        AfterUpgradeV18(
            owner,
            executionOptions,
            backingDatabaseProvider,
            nonStandardizedPartitionCode,
            sqlExecutionStep
        );

    }


    /// <summary>
    /// Collects one "dropcolumnifexists" action per table and column pair, then executes them
    /// against the backing provider within the given SQL execution step.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private void AfterUpgradeV18(
        Basics.GlobalState owner,
            Basics.ExecutionOptions executionOptions,
            AnsiSqlProviderBase backingDatabaseProvider,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep)
    {
        Basics.DraritixTrace.WriteLine(owner, executionOptions, "Run after upgrade. Typically remove data elements superfluous after upgrade.", "itgendci289");

        // Each supported provider name yields its own new, empty list, which the Add calls below
        // then fill. "Oracle" and "OracleManaged" share one arm. Any other name throws
        // DraritixSystemException with code itgendch503 before any action is built or run, so an
        // unsupported provider leaves every column in place.
        List<RepositoryAction> drops =
            backingDatabaseProvider.Name switch
            { 
                "PostgreSql" =>
                    [
                    ],
                "SqlServer" =>
                    [
                    ],
                "Oracle" or "OracleManaged" =>
                    [
                    ],
                "MySql" =>
                    [
                    ],
                _ => throw new Basics.DraritixSystemException(owner, executionOptions, "itgendch503", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.")
            };

        // This variable holds the settings table name, the next holds the tables table name, and
        // the third holds the table partitions table name. The drops below target tables through
        // these variables, so their names do not reflect which getter fills them.
        var tableNameCoordinatorResultSetTimeBased = GetSettingsTableName();
        var tableNameCoordinatorResultSetView = GetTablesTableName();
        var tableNameCoordinatorResultSetWithDetails = GetTablePartitionsTableName();

        // Every action uses the same kind, the same false flag and the same partition code; only
        // the table and column differ. The settings table gets six drops, the table partitions
        // table seven and the tables table three, which makes sixteen in all.
        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetTimeBased,
                "days_before_obsolete"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetTimeBased,
                "seconds_before_obsolete"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetWithDetails,
                "seconds_before_obsolete"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetView,
                "seconds_before_obsolete"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetTimeBased,
                "days_before_droppable"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetTimeBased,
                "seconds_before_droppable"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetWithDetails,
                "seconds_before_droppable"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetView,
                "seconds_before_droppable"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetTimeBased,
                "seconds_retention_forwarded_ime"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetTimeBased,
                "seconds_metadata_is_droppable"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetView,
                "seconds_metadata_is_droppable"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetWithDetails,
                "seconds_metadata_is_droppable"
            ));

        // The last four drops, for the date columns, target only the table partitions table.
        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetWithDetails,
                "date_copy_approach_activated"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetWithDetails,
                "date_smart_approach_activated"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetWithDetails,
                "date_trickle_approach_activated"
            ));

        drops.Add(new RepositoryAction(
                "dropcolumnifexists",
                false,
                nonStandardizedPartitionCode,
                tableNameCoordinatorResultSetWithDetails,
                "date_row_count_last_changed"
            ));

        // Actions run in list order, so any provider-specific entries from the switch would run
        // before the sixteen column drops. An exception from one Execute call ends the loop, and
        // the actions after it are not executed.
        foreach (var drop in drops)
        {
            drop.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }
    }
}
