using Draritix.Data.Providers.Http;
using NSwag;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
    /// <summary>
    /// Builds the time-based count table layout: the layout from the Core method plus two nullable
    /// count-bound columns added on top of it.
    /// </summary>
    private TableSpecification CreateTableCoordinatorResultSetTimeBasedCount(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        var ts = CreateTableCoordinatorResultSetTimeBasedCountCore(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // The min and max columns are declared with identical arguments, so both bounds share one
        // type and size.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, ts, "check_count_rows_min", "decimal", (int?)null, 15, 0, true, null, null, bM);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, ts, "check_count_rows_max", "decimal", (int?)null, 15, 0, true, null, null, bM);

        return ts;
    }

    private TableSpecification CreateTableCoordinatorResultSetView(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorResultSetViewCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    private TableSpecification CreateTableCoordinatorResultSetWithDetails(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorResultSetWithDetailsCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }


    private TableSpecification CreateTableCoordinatorRelationship(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorRelationshipCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    private TableSpecification CreateTableCoordinatorResultSetTimeBased(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorResultSetTimeBasedCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    private TableSpecification CreateTableCoordinatorResultSetHistory(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorResultSetHistoryCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    private TableSpecification CreateTableCoordinatorRuleSchemaHistory(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorRuleSchemaHistoryCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    private TableSpecification CreateTableCoordinatorRuleSchemaTable(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorRuleSchemaTableCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    private TableSpecification CreateTableCoordinatorRuleSchemaViewObject(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorRuleSchemaViewObjectCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    private TableSpecification CreateTableCoordinatorResultSetFileBacked(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        // Builds the file-backed table layout: the layout from the Core method plus two nullable
        // string columns added on top of it.
        var ts = CreateTableCoordinatorResultSetFileBackedCore(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, ts, "lv_ptn_view_name", "string", 240, null, null, true, null, null, bm);

        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, ts, "lv_ptn_view_md5", "string", 60, null, null, true, null, null, bm);

        return ts;
    }

    private TableSpecification CreateTableCoordinatorRuleSchemaViewObjectWithDefaultValues(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorRuleSchemaViewObjectWithDefaultValuesCore(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    /// <summary>
    /// Returns exactly the non-extended layout, so this layout also carries the two count-bound
    /// columns added there.
    /// </summary>
    private TableSpecification CreateTableCoordinatorResultSetTimeBasedCountExtended(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorResultSetTimeBasedCount(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    /// <summary>
    /// Returns exactly the non-extended layout.
    /// </summary>
    private TableSpecification CreateTableCoordinatorResultSetViewExtended(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorResultSetView(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    /// <summary>
    /// Returns exactly the non-extended layout.
    /// </summary>
    private TableSpecification CreateTableCoordinatorResultSetWithDetailsExtended(
        Basics.GlobalState owner,
        Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        return
            CreateTableCoordinatorResultSetWithDetails(
                owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
            );
    }

    /// <summary>
    /// Runs the V18 upgrade in three strictly sequential phases. A phase starts only after the
    /// previous one returns, and an exception in any phase stops the later ones.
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

        // Same cap as in V17: 16 on an empty database, 4 otherwise. It is passed on to the
        // parallel phase only.
        var parallelismDataModel = databaseIsEmpty
            ? 16
            : 4;

        // Runs alone, before any of the parallel table work starts.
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

        // Runs only after the parallel phase has returned without an exception, so no column is
        // dropped while a table action may still be running.
        AfterUpgradeV18(
            owner,
            executionOptions,
            backingDatabaseProvider,
            nonStandardizedPartitionCode,
            sqlExecutionStep
        );

    }


    /// <summary>
    /// Removes columns that the V18 layout no longer uses from the time-based, view and
    /// with-details tables. The drops run one at a time, in list order.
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

        // The switch only accepts the provider names listed. Any other name throws here, before
        // any column is touched. Each branch yields a new empty list. An entry placed in a branch
        // runs only on that provider, and before the shared entries added below.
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

        TableNameCoordinatorResultSetTimeBasedCount();
        TableNameCoordinatorResultSetFileBacked();
        var tableNameCoordinatorResultSetTimeBased = TableNameCoordinatorResultSetTimeBased();
        var tableNameCoordinatorResultSetView = TableNameCoordinatorResultSetView();
        var tableNameCoordinatorResultSetWithDetails = TableNameCoordinatorResultSetWithDetails();
        TableNameCoordinatorRelationship();
        TableNameCoordinatorResultSetHistory();

        // Every shared entry uses the same first argument, the same false flag and the same
        // partition code. Entries differ only in table and column.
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

        // The same column is removed from each of the three tables that list it, so the three
        // entries must be kept together when one changes.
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

        // The time-based table loses five more columns than the other two tables: its days_*
        // columns, days_before_obsolete above and days_before_droppable here, plus
        // seconds_retention_forwarded_ime below.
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

        // The four date_* columns exist in this list only for the with-details table.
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

        // The drops run sequentially on the calling thread, in the order they were added. No
        // exception is caught, so a failing drop leaves every later drop in the list unexecuted.
        foreach (var drop in drops)
        {
            // Passes this provider instance along with the backing database provider and the
            // shared execution step.
            drop.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }
    }
}
