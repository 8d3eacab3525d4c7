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
        /// Ensures each of the twelve data cache tables matches its V26 specification, using at
        /// most parallelismDataModel tables at a time.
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
            // Each trace message in this file carries its own code, itgendci321 through
            // itgendci327. A new message takes a fresh code rather than reusing one.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Run actual upgrade.",
                "itgendci321");

            // Parallel.Invoke starts the twelve actions in no fixed order and returns only after
            // every one has finished. If any action throws, the others still run to completion,
            // and all failures arrive together in one AggregateException. Because the order is not
            // fixed, no table in this batch can count on another table in the batch being ensured
            // first. The specification getters are called inside the lambdas, so the
            // specifications are also built concurrently on pool threads. MaxDegreeOfParallelism
            // must be -1 or positive. A parallelismDataModel of 0, or below -1, throws
            // ArgumentOutOfRangeException before any table is touched. With a value of 4, at most
            // four of the twelve tables are worked on at once.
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
        /// Runs the V26 clean-up steps, then the provider-specific queries for the current backing
        /// database, all in sequence.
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

            // These two removals also run in BeforeUpgradeV26, in the opposite order there. Each
            // therefore has to succeed when the earlier phase already left nothing to remove.
            RemoveSessionPartitionsTransferredToPartitionsUnderV6();
            RemoveSessionTablesTransferredToTablesUnderV6();

            List<Queryable_With_Parameter> queryablesInCorrectOrder;

            // The provider check comes after the removals above. With an unsupported provider they
            // have already run by the time the exception is thrown. Names are compared as exact,
            // case-sensitive strings. "Oracle" and "OracleManaged" share one list.
            switch (backingDatabaseProvider.Name)
            {
                case "PostgreSql":
                    queryablesInCorrectOrder = new List<Queryable_With_Parameter>();
                    break;

                case "SqlServer":
                    queryablesInCorrectOrder = new List<Queryable_With_Parameter>();
                    break;

                case "Oracle":
                case "OracleManaged":
                    queryablesInCorrectOrder = new List<Queryable_With_Parameter>();
                    break;

                case "MySql":
                    queryablesInCorrectOrder = new List<Queryable_With_Parameter>();
                    break;

                default:
                    // Code itgendci205 differs from the itgendci206 used in BeforeUpgradeV26, so
                    // logs show which phase rejected the provider.
                    throw new DraritixSystemException(owner, executionOptions, "itgendci205", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.");
            }

            // Queries run one at a time, in list order, on the calling thread. Nothing here
            // catches, so a failing query stops every query after it and its exception leaves the
            // method.
            foreach (Queryable_With_Parameter query in queryablesInCorrectOrder)
            {
                query.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
            }
        }

        /// <summary>
        /// Runs the V26 preparation steps, then the provider-specific queries for the current
        /// backing database, all in sequence.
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

            // These steps run strictly in sequence, each to completion before the next. As the
            // trace text above says, derived views are removed so that the later table changes can
            // go through. As in AfterUpgradeV26, they all run before the provider check.
            DropQueryViewsWithNotNullBehaviorForDeletionFlagV21();

            DropQueryViewsWithStatisticsUnderV12();

            RemoveSessionTablesTransferredToTablesUnderV6();

            DropQueryViewsWithStartsAsAndEndsAtUnderV6();

            RemoveSessionPartitionsTransferredToPartitionsUnderV6();

            DropQueryViewsWithVersioningBehaviorForDeletionFlagV12();

            DropLegacyViewsUnderV6();

            List<Queryable_With_Parameter> queryablesInCorrectOrder;

            switch (backingDatabaseProvider.Name)
            {
                case "PostgreSql":
                    queryablesInCorrectOrder = new List<Queryable_With_Parameter>();
                    break;

                case "SqlServer":
                    queryablesInCorrectOrder = new List<Queryable_With_Parameter>();
                    break;

                case "Oracle":
                case "OracleManaged":
                    queryablesInCorrectOrder = new List<Queryable_With_Parameter>();
                    break;

                case "MySql":
                    queryablesInCorrectOrder = new List<Queryable_With_Parameter>();
                    break;

                default:
                    // Code itgendci206 differs from the itgendci205 used in AfterUpgradeV26, so
                    // logs show which phase rejected the provider.
                    throw new DraritixSystemException(owner, executionOptions, "itgendci206", $"Provider of type '{backingDatabaseProvider.GetType().FullName}' is not supported.");
            }

            foreach (Queryable_With_Parameter query in queryablesInCorrectOrder)
            {
                query.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
            }
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcDataContainersTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // No change to this table in V26; the V25 specification is returned as built.
            return GetDcDataContainersTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcSessionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // V26 extends the V25 sessions table: Add appends eleven columns to the result, then
            // three indexes are added.
            TableSpecification result = GetDcSessionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            // The first six columns pair a default of '-' with false. The quotes are part of the
            // value, so it is passed as a quoted SQL string literal. The last five columns pass
            // true and no default instead. Lengths are 240, except draretro and pool_identity at 60.
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "license_contract_code", "string", 240, null, null, false, null, "'-'", bR, null, "License contract code.", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "license_key_identifier", "string", 240, null, null, false, null, "'-'", bR, null, "License key ID.", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "ip_address_internal", "string", 240, null, null, false, null, "'-'", bR, null, "Internal IP address.", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "ip_address_external", "string", 240, null, null, false, null, "'-'", bR, null, "External IP address.", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "draretro", "string", 60, null, null, false, null, "'-'", bR, null, "Draritix installation ID.", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "iuid", "string", 240, null, null, false, null, "'-'", bR, null, "Draritix user ID.", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "pool_identity", "string", 60, null, null, true, null, null, bR, null, "Pool identity.", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "computer_manufacturer", "string", 240, null, null, true, null, null, bR, null, "Computer manufacturer.", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "computer_model", "string", 240, null, null, true, null, null, bR, null, "Computer model.", null);
            // The two memory columns are the only numeric ones added here: int64 for the byte
            // count and int32 for the load percentage.
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "physical_memory_bytes", "int64", null, null, null, true, null, null, bR, null, "Physical memory size (bytes).", null);
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "physical_memory_load", "int32", null, null, null, true, null, null, bR, null, "Physical memory load (%).", null);

            // process_label, machine_name and date_start are not added in V26. These indexes rely
            // on the V25 specification already holding those columns.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "ssn_n3", false, ["process_label"]));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "ssn_n4", false, ["machine_name"]));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "ssn_n5", false, ["date_start"]));

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcEventLogTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcEventLogTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            // tpt_id and ptn_id are not added here either, so they must already be columns in the
            // V25 event log specification.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "elg_tpt_fk", false, ["tpt_id"]));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "elg_ptn_fk", false, ["ptn_id"]));

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcIncomingMessagesTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcIncomingMessagesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "imc_n4", false, ["data_container_id"]));

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // Unchanged in V26; the V25 specification is returned without additions.
            TableSpecification result = GetDcIncomingMessageStatisticsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcMyIncomingMessagesTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcMyIncomingMessagesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcPartitionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcPartitionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            // dcr_id is expected from the V25 partitions specification; this version adds only the
            // index.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "ptn_dcr_fk", false, ["dcr_id"]));

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcTablePartitionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcTablePartitionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            // Both indexed columns, ptn_id and tbe_id, come from the V25 table partitions
            // specification.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "tpt_ptn_fk", false, ["ptn_id"]));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "tpt_tbe_fk", false, ["tbe_id"]));

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcTablePartitionVersionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcTablePartitionVersionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcTablesTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcTablesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            // dcr_id and call_safe_name come from V25. Only the two indexes are new in V26.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "tbe_dcr_fk", false, ["dcr_id"]));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "tbe_n1", false, ["call_safe_name"]));

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcSettingsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcSettingsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private TableSpecification GetDcVersionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcVersionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private void EnsureDataModelV3(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            // V3 ensures only the incoming message statistics table, directly on the calling
            // thread rather than through Parallel.Invoke.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Ensure data model V3 is installed.",
                "itgendci324");

            // The last argument is 10 here, where every other call in this file passes 10000.
            EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV3(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10);
        }

        private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV3(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // V3 builds directly on V1 for this table.
            TableSpecification result = GetDcIncomingMessageStatisticsTableSpecificationV1(owner, executionOptions, sqlExecutionStep, provider);

            Add(owner, executionOptions, sqlExecutionStep, provider, result, "date_occurred_server_local", "datetime", null, null, null, true, null, null, "V003", null, null, null);

            // ime_n9 indexes the column added just above, so column and index arrive in the same
            // version.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "ime_n9", false, ["date_occurred_server_local"]));

            return result;
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private void EnsureDataModelV4(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Ensure data model V4 is installed.",
                "itgendci325");

            // Worked number: an empty database allows up to 16 tables at once, otherwise 4. This
            // batch has only four actions, so both values let all four run together.
            int parallelism = databaseIsEmpty ? 16 : 4;

            System.Threading.Tasks.Parallel.Invoke(
                new ParallelOptions() { MaxDegreeOfParallelism = parallelism },
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSessionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000));
        }
        private TableSpecification GetDcPartitionsTableSpecificationV4(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcPartitionsTableSpecificationV3(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcSessionsTableSpecificationV4(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification result = GetDcSessionsTableSpecificationV3(owner, executionOptions, sqlExecutionStep, provider);

            // date_metadata_is_droppable is added together with the index on it below, so both
            // appear in V4.
            Add(owner, executionOptions, sqlExecutionStep, provider, result, "date_metadata_is_droppable", "datetime", null, null, null, true, null, null, "V004", null, null, null);

            result.Indexes.Add(new IndexSpecification(owner, executionOptions, GetIndexPrefix() + "tpn_n3", false, ["date_metadata_is_droppable"]));

            return result;
        }

        private TableSpecification GetDcTablePartitionsTableSpecificationV4(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablePartitionsTableSpecificationV3(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcTablePartitionVersionsTableSpecificationV4(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablePartitionVersionsTableSpecificationV3(owner, executionOptions, sqlExecutionStep, provider);
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private void EnsureDataModelV5(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Ensure data model V5 is installed.",
                "itgendci326");

            // With nine actions and a non-empty database, at most four run at a time and the rest
            // wait for a free slot. With an empty database all nine can start together.
            int parallelism = databaseIsEmpty ? 16 : 4;

            System.Threading.Tasks.Parallel.Invoke(
                new ParallelOptions() { MaxDegreeOfParallelism = parallelism },
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcEventLogTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSessionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablesTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSettingsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcVersionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000));
        }

        private TableSpecification GetDcEventLogTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // V5 of the event log builds directly on V1.
            return GetDcEventLogTableSpecificationV1(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // V5 of the statistics table equals V3, including the date_occurred_server_local
            // column and its index.
            return GetDcIncomingMessageStatisticsTableSpecificationV3(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcPartitionsTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcPartitionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcSessionsTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcSessionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcTablePartitionsTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablePartitionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcTablePartitionVersionsTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablePartitionVersionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcTablesTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablesTableSpecificationV4(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcSettingsTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcSettingsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcVersionsTableSpecificationV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcVersionsTableSpecificationV4(owner, executionOptions, sqlExecutionStep, provider);
        }

        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        private void EnsureDataModelV6(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            AnsiSqlProviderBase backingDatabaseProvider,
            bool databaseIsEmpty,
            string nonStandardizedPartitionCode,
            SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Ensure data model V6 is installed.",
                "itgendci327");

            // Same limits as V5, with ten actions: 4 at a time on a non-empty database, all ten at
            // once on an empty one.
            int parallelism = databaseIsEmpty ? 16 : 4;

            // Most actions reuse the V5 getters. The incoming message statistics table goes
            // through its V6 getter, which returns the V5 specification.
            System.Threading.Tasks.Parallel.Invoke(
                new ParallelOptions() { MaxDegreeOfParallelism = parallelism },
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcEventLogTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSessionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcPartitionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablePartitionVersionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcTablesTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcSettingsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcVersionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcNonTransientQueryTableSpecificationV21(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000),
                () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, GetDcIncomingMessageStatisticsTableSpecificationV6(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider), 10000));
        }

        private TableSpecification GetDcEventLogTableSpecificationV6(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcEventLogTableSpecificationV5(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcTablePartitionVersionsTableSpecificationV6(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablePartitionVersionsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, provider);
        }

        private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV6(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcIncomingMessageStatisticsTableSpecificationV5(owner, executionOptions, sqlExecutionStep, provider);
        }
    }
}
