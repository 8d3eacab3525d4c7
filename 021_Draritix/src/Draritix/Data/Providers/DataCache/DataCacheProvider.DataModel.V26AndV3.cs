/*
 * Runs the V26 step of the data cache schema upgrade, plus a V3 step that adds one table. The V26
 * step is split into three methods. The before and after methods each pick a list of repository
 * actions by provider name and execute them in order. The actual method ensures that twelve tables
 * exist, working in parallel from their V26 specifications. Several V26 specifications here return
 * the V25 specification unchanged. The V3 step ensures that the incoming message statistics table
 * exists, with one extra date column and an index on it.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Newtonsoft.Json;
using Npgsql.PostgresTypes;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Creates or updates the twelve V26 data cache tables concurrently. Each delegate builds
        /// its own table specification and then passes it to EnsureTableExists, so building the
        /// specifications also runs in parallel. No order holds between the tables, so none may
        /// rely on another being ensured first. Parallel.Invoke returns only after every delegate
        /// finishes, and it gathers any exceptions into one AggregateException.
        /// parallelismDataModel caps how many tables run at once: for example, 4 lets at most four
        /// of the twelve run together. It must be positive or -1, because ParallelOptions throws on
        /// zero.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private void ActualUpgradeV26(
            GlobalState owner,
            ExecutionOptions executionOptions,
            AnsiSqlProviderBase backingDatabaseProvider,
            int parallelismDataModel,
            string nonStandardizedPartitionCode,
            SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Run actual upgrade.",
                "itgendci321");

            System.Threading.Tasks.Parallel.Invoke(
                new ParallelOptions { MaxDegreeOfParallelism = parallelismDataModel },
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcDataContainersTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSessionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcEventLogTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessagesTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcMyIncomingMessagesTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablesTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSettingsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcVersionsTableSpecificationV26(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000)
            );
        }

        /// <summary>
        /// Runs the after-upgrade repository actions for the backing database. The action list is
        /// chosen by provider name and executed in list order, so an action's position in its list
        /// is its execution order. Every supported provider gets an empty list here, so the
        /// method's only effect is to reject unsupported providers with DraritixSystemException.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private void AfterUpgradeV26(
            GlobalState owner,
            ExecutionOptions executionOptions,
            AnsiSqlProviderBase backingDatabaseProvider,
            string nonStandardizedPartitionCode,
            SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Run after upgrade. Typically remove data elements superfluous after upgrade.",
                "itgendci322");

            List<RepositoryAction> queryablesInCorrectOrder;

            // The switch matches the provider's Name string case-sensitively. A Name that differs
            // from these literals, even only in case, falls to default and throws.
            switch (backingDatabaseProvider.Name)
            {
                case "PostgreSql":
                    queryablesInCorrectOrder = new List<RepositoryAction>();
                    break;

                case "SqlServer":
                    queryablesInCorrectOrder = new List<RepositoryAction>();
                    break;

                case "Oracle":
                case "OracleManaged":
                    queryablesInCorrectOrder = new List<RepositoryAction>();
                    break;

                case "MySql":
                    queryablesInCorrectOrder = new List<RepositoryAction>();
                    break;

                default:
                    // The message reports the provider's runtime type name, not the Name value
                    // that failed to match.
                    throw new DraritixSystemException(owner, executionOptions, "itgendci205", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.");
            }

            // Each action receives this data cache provider together with the backing database
            // provider and the execution step. An exception from one action ends the loop, so the
            // later actions do not run.
            foreach (RepositoryAction query in queryablesInCorrectOrder)
            {
                query.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
            }
        }

        /// <summary>
        /// Runs the before-upgrade repository actions, chosen and executed the same way as in
        /// AfterUpgradeV26, where list order is execution order. Only the error code of the
        /// unsupported-provider exception differs.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private void BeforeUpgradeV26(
            GlobalState owner,
            ExecutionOptions executionOptions,
            AnsiSqlProviderBase backingDatabaseProvider,
            string nonStandardizedPartitionCode,
            SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.",
                "itgendci323");

            List<RepositoryAction> queryablesInCorrectOrder;

            // New actions belong in the branch of the matching provider name. Oracle and
            // OracleManaged share one branch, so a single list covers both.
            switch (backingDatabaseProvider.Name)
            {
                case "PostgreSql":
                    queryablesInCorrectOrder = new List<RepositoryAction>();
                    break;

                case "SqlServer":
                    queryablesInCorrectOrder = new List<RepositoryAction>();
                    break;

                case "Oracle":
                case "OracleManaged":
                    queryablesInCorrectOrder = new List<RepositoryAction>();
                    break;

                case "MySql":
                    queryablesInCorrectOrder = new List<RepositoryAction>();
                    break;

                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgendci206", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.");
            }

            // The actions run one after another on the calling thread, unlike the parallel table
            // work in ActualUpgradeV26.
            foreach (RepositoryAction query in queryablesInCorrectOrder)
            {
                query.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
            }
        }

        /// <summary>
        /// The V26 data containers specification is the V25 one, so the V26 upgrade re-ensures this
        /// table in the same shape. Any change to the V25 definition also changes what V26 ensures.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcDataContainersTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcDataContainersTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
        }




        /// <summary>
        /// Returns the V25 specification unchanged. EnsureDataModelV3 builds this table
        /// differently, from BuildInboundMessageTable plus an extra column.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcIncomingMessageStatisticsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Returns the V25 specification unchanged, so edits to V25 carry over to this table's V26
        /// upgrade.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcMyIncomingMessagesTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcMyIncomingMessagesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
        }



        /// <summary>
        /// Returns the V25 specification unchanged, so edits to V25 carry over to this table's V26
        /// upgrade.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcTablePartitionVersionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablePartitionVersionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
        }


        /// <summary>
        /// Returns the V25 specification unchanged, so edits to V25 carry over to this table's V26
        /// upgrade.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcSettingsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcSettingsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Returns the V25 specification unchanged, so edits to V25 carry over to this table's V26
        /// upgrade.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcVersionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcVersionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Ensures the V3 data model, which here consists of the incoming message statistics table
        /// only. Unlike ActualUpgradeV26, it handles its single table synchronously. It also passes
        /// 10 rather than 10000 as the last EnsureTableExists argument.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private void EnsureDataModelV3(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Ensure data model V3 is installed.",
                "itgendci324");

            // The specification is built first and then handed to EnsureTableExists together with
            // the partition code and execution step.
            EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV3(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10);
        }

        /// <summary>
        /// Builds the V3 statistics table by starting from the specification that
        /// BuildInboundMessageTable returns and extending it. The column must be added before the
        /// index, because the index names that column.
        /// </summary>
        private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV3(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = BuildInboundMessageTable(owner, executionOptions, sqlExecutionStep, provider);

            // Adds the datetime column date_occurred_server_local to the specification in result.
            // The index below refers to this column by name, so this step must come first.
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, result, "date_occurred_server_local", "datetime", null, null, null, true, null, null, "V003", null, null, null);

            // The index name is GetLocalIndexPrefix() followed by "ime_n9", so the full name
            // depends on the prefix: a prefix of "x_" gives "x_ime_n9". The collection expression
            // passes the new column as the index's single column. The false argument goes to
            // IndexSpecification unchanged.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n9", false, ["date_occurred_server_local"]));

            // Returns the extended specification, which EnsureDataModelV3 passes to
            // EnsureTableExists.
            return result;
        }
    }
}
