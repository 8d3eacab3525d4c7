/*
 * Upgrades the data cache's own tables on a backing SQL database through schema generations 22, 23
 * and 24. Each generation has a before step, an actual step and an after step. EnsureDataModelV23
 * and EnsureDataModelV24 run those three steps in that order. The actual step passes eleven table
 * specifications to EnsureTableExists in seven parallel actions. The before and after steps choose
 * a list of RepositoryAction items by provider name, run the list in order and throw for unknown
 * providers. Each generation's specification getter starts from the previous generation's result,
 * so a column change made in one generation carries into every later generation.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
///This implements a Data Cache provider.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    #region DataCacheProvider

    /// <summary>
    /// Creates or brings up to date the eleven generation 22 tables by passing each generation 22
    /// specification to EnsureTableExists. The calls are split into seven actions so that at most
    /// parallelismDataModel of them run at the same time. Parallel.Invoke returns only after every
    /// action has finished. If any action throws, the errors come back wrapped in an
    /// AggregateException once the other actions are done.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void ActualUpgradeV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        int parallelismDataModel,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        // The last argument of each trace call is a distinct code, which lets this message be told
        // apart from the other upgrade traces that use the same text.
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci305");
        // Each lambda is one action. Actions may run at the same time, up to parallelismDataModel
        // of them, in no fixed order.
        Parallel.Invoke(
          new ParallelOptions
          { MaxDegreeOfParallelism = parallelismDataModel },
          () =>
          {
              // Within one action the calls run one after the other, so the event log table is
              // handled only after the data containers call returns. Across actions,
              // backingDatabaseProvider and this are used from several threads at once.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcDataContainersTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcEventLogTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              // The partitions table is handled before the table partitions table inside this
              // action.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              // The generation 22 table partition versions specification is the only one in this
              // generation that adds its own column change. It is built here in the same way as
              // the others.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablesTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              // The versions table is handled before the settings table inside this action.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcVersionsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSettingsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              // The three message tables each get their own action, so each can run next to any of
              // the four paired actions.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessagesTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              // Runs on its own action, independent of the incoming messages table above.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              // The last action. Because Parallel.Invoke has no fixed start order, this table may
              // be created before or after any other.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcMyIncomingMessagesTableSpecificationV22(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          });
    }

    /// <summary>
    /// The generation 22 after step. afterSteps is never filled, so the loop runs nothing. The only
    /// effect of this method is the trace and the check that the provider name is one of the five
    /// supported ones.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void AfterUpgradeV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Run after upgrade. Typically remove data elements superfluous after upgrade.", "itgendci306");
        // Starts empty. No case adds to it, so every supported provider ends with zero steps.
        var afterSteps = new List<RepositoryAction>();
        // Matches on the provider's Name string. The match is exact and case-sensitive, so a name
        // differing only in case falls through to the default branch.
        switch (backingDatabaseProvider.Name)
        {
            case "PostgreSql":
                {
                    break;
                }

            case "SqlServer":
                {
                    break;
                }

            // "Oracle" and "OracleManaged" share one branch and so get the same steps.
            case "Oracle":
            case "OracleManaged":
                {
                    break;
                }

            case "MySql":
                {
                    break;
                }

            default:
                {
                    // The message shows the provider's full type name rather than the Name value
                    // that failed to match. A reader of the error has to map the type back to its
                    // Name.
                    throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch503", "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
                }
        }

        // Executes the collected steps in list order with this provider instance as the target. On
        // an empty list nothing runs.
        foreach (var afterStep in afterSteps)
        {
            afterStep.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }
    }

    /// <summary>
    /// The generation 22 before step. It has the same shape as the after step: an empty step list,
    /// a provider-name check and a loop over the list. Running it only traces and throws for an
    /// unsupported provider name.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void BeforeUpgradeV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.", "itgendci307");

        // Never gets entries in any case, so the loop below does nothing.
        var beforeSteps = new List<RepositoryAction>();

        // The same five names are accepted here as in the after step. A new provider has to be
        // added to every such switch, or the upgrade stops at the first one that rejects it.
        switch (backingDatabaseProvider.Name)
        {
            case "PostgreSql":
                {
                    break;
                }

            case "SqlServer":
                {
                    break;
                }

            case "Oracle":
            case "OracleManaged":
                {
                    break;
                }

            case "MySql":
                {
                    break;
                }

            default:
                {
                    // A different message code from the after step's, so a log shows which phase
                    // rejected the provider.
                    throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch504", "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
                }
        }

        foreach (var beforeStep in beforeSteps)
        {
            // Each step receives the provider, this instance and sqlExecutionStep. With the empty
            // list above this line is not reached.
            beforeStep.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }
    }

    /// <summary>
    /// Generation 22 keeps the data containers table as generation 21 defined it, so it returns
    /// that specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcDataContainersTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcDataContainersTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 21 event log specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcEventLogTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcEventLogTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 21 incoming messages specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcIncomingMessagesTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcIncomingMessagesTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 21 incoming message statistics specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcIncomingMessageStatisticsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 21 specification for this table unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcMyIncomingMessagesTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcMyIncomingMessagesTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 21 partitions specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcPartitionsTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcPartitionsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 21 table partitions specification unchanged. Generation 23 builds on
    /// this result when it changes version_last.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablePartitionsTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcTablePartitionsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Builds the generation 22 table partition versions specification. It takes the generation 21
    /// result and applies one column change to it. Generation 23 calls this method, so the change
    /// also holds in later generations.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablePartitionVersionsTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        TableSpecification retval = GetDcTablePartitionVersionsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);

        // Changes the date_last_fresh_check column in retval to "datetime". The call works on
        // retval in place, since the same object is returned afterwards.
        EnsureDcTableDataTypeChange(
            owner, executionOptions, sqlExecutionStep, provider, retval,
            "date_last_fresh_check", "datetime", null, null, null, true, null, null, null, null, null, null);

        // Returns the specification that now carries the changed column type.
        return retval;
    }

    /// <summary>
    /// Returns the generation 21 tables specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablesTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcTablesTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 21 settings specification unchanged. Generation 23 adds
    /// environment_id on top of this result.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcSettingsTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcSettingsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 21 versions specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcVersionsTableSpecificationV22(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcVersionsTableSpecificationV21(owner, executionOptions, sqlExecutionStep, provider);
    }

    #endregion DataCacheProvider

    #region Generation 23

    /// <summary>
    /// Brings the database to generation 23. It runs the before, actual and after steps in
    /// sequence, so no phase overlaps another. The after step's updates rely on the columns that
    /// the actual step has just made sure of.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void EnsureDataModelV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        IProviderManager manager,
        AnsiSqlProviderBase backingDatabaseProvider,
        bool databaseIsEmpty,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V23 is installed.", "itgendci308");

        // An empty database gets up to 16 parallel actions and an existing one up to 4. The actual
        // step has seven actions. With 16 all seven may run at once; with 4 at most four run
        // together and the rest wait.
        var parallelismDataModel = databaseIsEmpty ? 16 : 4;

        // Runs first so that any preparation steps finish before tables are changed. For
        // generation 23 the step list is empty.
        BeforeUpgradeV23(
            owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);

        ActualUpgradeV23(
             owner, executionOptions, backingDatabaseProvider, parallelismDataModel, nonStandardizedPartitionCode, sqlExecutionStep);

        // Runs last because its UPDATE statements write to version_last and environment_id. Those
        // columns are given their generation 23 form by the actual step.
        AfterUpgradeV23(
            owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);
    }

    /// <summary>
    /// Generation 23 version of the parallel table pass, with the same grouping as generation 22
    /// but the generation 23 specification getters. Any failure in an action surfaces as an
    /// AggregateException after all actions have ended, and the after step is then not reached.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void ActualUpgradeV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        int parallelismDataModel,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci309");
        // The degree of parallelism comes from EnsureDataModelV23, so it is 16 or 4.
        Parallel.Invoke(
          new ParallelOptions
          { MaxDegreeOfParallelism = parallelismDataModel },
          () =>
          {
              // The generation 23 data containers and event log specifications pass through to
              // generation 22 and on to generation 21.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcDataContainersTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcEventLogTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              // The generation 23 table partition versions specification carries the
              // date_last_fresh_check change it inherits from generation 22.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablesTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcVersionsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              // The generation 23 settings specification includes the environment_id column that
              // the after step writes to.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSettingsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessagesTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcMyIncomingMessagesTableSpecificationV23(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          });
    }

    /// <summary>
    /// Fills data after the generation 23 tables exist. For every supported provider it runs the
    /// same two UPDATE statements in order. The first sets version_last from ready_version_last.
    /// The second writes a newly generated environment id into the settings table.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void AfterUpgradeV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Run after upgrade. Typically remove data elements superfluous after upgrade.", "itgendci310");

        // Takes the table name from GetTablePartitionsTableName. This is the table whose
        // generation 23 specification changes version_last.
        string tablePartitionVersionsFullName = GetTablePartitionsTableName();

        // Only rows with version_last equal to -1 and a non-null ready_version_last change.
        // Example: a row with version_last -1 and ready_version_last 120 gets version_last 125. A
        // row with version_last -1 and ready_version_last null keeps -1. A second run leaves the
        // changed rows alone because they no longer hold -1.
        string updateStatementReadyVersionLast
            = $"update {tablePartitionVersionsFullName} set version_last = ready_version_last + 5 where version_last = -1 and ready_version_last is not null";

        // The second update targets the settings table returned by GetSettingsTableName, which
        // holds environment_id.
        string tablesFullName = GetSettingsTableName();

        // Hashes the bytes of a new GUID, keeps the first 30 characters and lowercases them. The
        // 30 matches the length given to environment_id in the generation 23 settings
        // specification. Substring throws if the checksum text is shorter than 30 characters. A
        // new value is made on each call, so running this step again replaces the stored id.
        string environmentId = Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, Guid.NewGuid().ToByteArray()).Substring(0, 30).ToLower();

        // Touches only rows whose environment_id is already non-null. The value is placed inside
        // single quotes directly in the SQL text.
        string updateStatementEnvironmentId = $"update {tablesFullName} set environment_id = '{environmentId}' where environment_id is not null";

        // Left unassigned here. Every case below that does not throw assigns a list, which
        // satisfies definite assignment before the loop.
        List<RepositoryAction> afterSteps;
        // Each supported provider gets the same two actions. The switch still decides which names
        // are accepted.
        switch (backingDatabaseProvider.Name)
        {
            case "PostgreSql":
                {
                    // The version_last update is listed first and so runs before the environment
                    // id update. The last argument names the table each statement works on.
                    afterSteps = new List<RepositoryAction>
                                                {
                                                    new RepositoryAction("sqlstatement", true, updateStatementReadyVersionLast, null, null, null, null, tablePartitionVersionsFullName),
                                                    new RepositoryAction("sqlstatement", true, updateStatementEnvironmentId, null, null, null, null, tablesFullName)
                                                };
                    break;
                }

            case "SqlServer":
                {
                    afterSteps = new List<RepositoryAction>
                                                {
                                                    new RepositoryAction("sqlstatement", true, updateStatementReadyVersionLast, null, null, null, null, tablePartitionVersionsFullName),
                                                    new RepositoryAction("sqlstatement", true, updateStatementEnvironmentId, null, null, null, null, tablesFullName)
                                                };
                    break;
                }

            case "Oracle":
            case "OracleManaged":
                {
                    afterSteps = new List<RepositoryAction>
                                                {
                                                    new RepositoryAction("sqlstatement", true, updateStatementReadyVersionLast, null, null, null, null, tablePartitionVersionsFullName),
                                                    new RepositoryAction("sqlstatement", true, updateStatementEnvironmentId, null, null, null, null, tablesFullName)
                                                };
                    break;
                }

            case "MySql":
                {
                    afterSteps = new List<RepositoryAction>
                                                {
                                                    new RepositoryAction("sqlstatement", true, updateStatementReadyVersionLast, null, null, null, null, tablePartitionVersionsFullName),
                                                    new RepositoryAction("sqlstatement", true, updateStatementEnvironmentId, null, null, null, null, tablesFullName)
                                                };
                    break;
                }

            default:
                {
                    // Any provider name other than the five listed stops the upgrade here, before
                    // either update runs.
                    throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch663", "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
                }
        }

        // Runs the two statements one after the other on this thread, not in parallel.
        foreach (RepositoryAction afterStep in afterSteps)
        {
            afterStep.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }
    }

    /// <summary>
    /// The generation 23 before step. Each supported provider gets an empty list, so apart from the
    /// trace the method only checks the provider name.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void BeforeUpgradeV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.", "itgendci311");

        // Assigned in every case that does not throw, so the loop below can read it.
        List<RepositoryAction> beforeSteps;

        switch (backingDatabaseProvider.Name)
        {
            case "PostgreSql":
                {
                    // An empty collection initializer. This provider needs no before steps in this
                    // generation.
                    beforeSteps = new List<RepositoryAction> { };
                    break;
                }

            case "SqlServer":
                {
                    beforeSteps = new List<RepositoryAction> { };
                    break;
                }

            case "Oracle":
            case "OracleManaged":
                {
                    beforeSteps = new List<RepositoryAction> { };
                    break;
                }

            case "MySql":
                {
                    beforeSteps = new List<RepositoryAction> { };
                    break;
                }

            default:
                {
                    // Rejects unknown provider names with a code of its own, before the actual
                    // upgrade begins.
                    throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendch664", "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
                }
        }

        foreach (var beforeStep in beforeSteps)
        {
            beforeStep.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }
    }

    /// <summary>
    /// Returns the generation 22 data containers specification, which is itself the generation 21
    /// one.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcDataContainersTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcDataContainersTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 22 event log specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcEventLogTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcEventLogTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 22 incoming messages specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcIncomingMessagesTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcIncomingMessagesTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 22 incoming message statistics specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcIncomingMessageStatisticsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 22 specification for this table unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcMyIncomingMessagesTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcMyIncomingMessagesTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 22 partitions specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcPartitionsTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcPartitionsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Builds the generation 23 table partitions specification from the generation 22 one and
    /// changes version_last to a "decimal" column. The after step's update writes
    /// ready_version_last + 5 into this column.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablePartitionsTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        TableSpecification retval = GetDcTablePartitionsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);

        // Passes 15 and 0 as the numeric arguments for the "decimal" type and changes retval in
        // place.
        EnsureDcTableDataTypeChange(
            owner, executionOptions, sqlExecutionStep, provider, retval,
            "version_last", "decimal", null, 15, 0, true, null, null, bp, null, null, null);

        return retval;
    }

    /// <summary>
    /// Returns the generation 22 specification, which already holds the date_last_fresh_check
    /// change.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablePartitionVersionsTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcTablePartitionVersionsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Returns the generation 22 tables specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcTablesTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcTablesTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    /// <summary>
    /// Builds the generation 23 settings specification by adding environment_id to the generation
    /// 22 one. It must be in place before AfterUpgradeV23 runs its environment id update.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcSettingsTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        TableSpecification retval = GetDcSettingsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);

        // Defines environment_id as a "string" of length 30, with "'?'" and the description text
        // as further arguments. The length matches the 30-character id the after step generates.
        EnsureDcTableDataTypeChange(
            owner, executionOptions, sqlExecutionStep, provider, retval,
            "environment_id", "string", 30, null, null, false, null, "'?'", bp, null, "Unique Data Cache environment ID.", null);

        return retval;
    }

    /// <summary>
    /// Returns the generation 22 versions specification unchanged.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private TableSpecification GetDcVersionsTableSpecificationV23(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase provider)
    {
        return GetDcVersionsTableSpecificationV22(owner, executionOptions, sqlExecutionStep, provider);
    }

    #endregion Generation 23

    #region Generation 24

    /// <summary>
    /// Brings the database to generation 24 in the same fixed order as generation 23: before,
    /// actual, then after.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void EnsureDataModelV24(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        IProviderManager manager,
        AnsiSqlProviderBase backingDatabaseProvider,
        bool databaseIsEmpty,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V24 is installed.", "itgendci312");

        // The same rule as in generation 23: 16 parallel actions for an empty database, 4
        // otherwise.
        var parallelismDataModel = databaseIsEmpty ? 16 : 4;

        BeforeUpgradeV24(
            owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);

        // Runs only after the before step has returned without throwing.
        ActualUpgradeV24(
             owner, executionOptions, backingDatabaseProvider, parallelismDataModel, nonStandardizedPartitionCode, sqlExecutionStep);

        AfterUpgradeV24(
            owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);
    }

    /// <summary>
    /// Generation 24 version of the parallel table pass. It uses the generation 24 specification
    /// getters with the same seven-action grouping as the earlier generations.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void ActualUpgradeV24(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        AnsiSqlProviderBase backingDatabaseProvider,
        int parallelismDataModel,
        string nonStandardizedPartitionCode,
        SqlExecutionStep sqlExecutionStep
    )
    {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci313");
        // If any action throws, the after step in EnsureDataModelV24 is not run, because the
        // AggregateException leaves this method.
        Parallel.Invoke(
          new ParallelOptions
          { MaxDegreeOfParallelism = parallelismDataModel },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcDataContainersTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcEventLogTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcVersionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSettingsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessagesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          },
          () =>
          {
              // The last of the seven actions. As with the others, it has no fixed place in the
              // start order.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcMyIncomingMessagesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider));
          });
    }
    #endregion Generation 24
}
