/*
 * Describes and installs the data cache's tables for data models V4 and V5, and builds version 26
 * of several table specifications. Each V26 builder starts from the matching V25 specification and
 * appends columns and single-column indexes, so V25 must produce a complete specification before
 * the additions are applied. EnsureDataModelV4 and EnsureDataModelV5 trace a message and then hand
 * one EnsureTableExists call per specification to Parallel.Invoke. All of these calls share the
 * same owner, options, execution step and provider. The Get... wrappers further down give
 * role-based names to other specification builders, and V5 reuses several of the V4 wrappers.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {


        /// <summary>
        /// Builds the V26 sessions specification by taking the V25 result, adding eleven columns
        /// through EnsureColumnExists and then adding three non-key indexes to the same object.
        /// </summary>
        private TableSpecification GetDcSessionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // The V25 specification is the base that every addition below changes in place, so the
            // order of the V25 and V26 steps fixes what V26 contains.
            TableSpecification tableSpecification = GetDcSessionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
            // The first six columns are strings and pass false with the SQL literal '-' in the two
            // slots where the last five pass true and null. Most use length 240, while draretro
            // uses 60. Each one is tagged with ReleaseVersion instead of a fixed code such as
            // "V003".
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "license_contract_code", "string", 240, (short? )null, (short? )null, false, (string)null, "'-'", ReleaseVersion, (string)null, "License contract code.", (string)null);
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "license_key_identifier", "string", 240, (short? )null, (short? )null, false, (string)null, "'-'", ReleaseVersion, (string)null, "License key ID.", (string)null);
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "ip_address_internal", "string", 240, (short? )null, (short? )null, false, (string)null, "'-'", ReleaseVersion, (string)null, "Internal IP address.", (string)null);
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "ip_address_external", "string", 240, (short? )null, (short? )null, false, (string)null, "'-'", ReleaseVersion, (string)null, "External IP address.", (string)null);
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "draretro", "string", 60, (short? )null, (short? )null, false, (string)null, "'-'", ReleaseVersion, (string)null, "Draritix installation ID.", (string)null);
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "iuid", "string", 240, (short? )null, (short? )null, false, (string)null, "'-'", ReleaseVersion, (string)null, "Draritix user ID.", (string)null);
            // From this line on, every column passes true and a null literal, unlike the six
            // above. pool_identity is the only one of these with length 60.
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "pool_identity", "string", 60, (short? )null, (short? )null, true, (string)null, (string)null, ReleaseVersion, (string)null, "Pool identity.", (string)null);
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "computer_manufacturer", "string", 240, (short? )null, (short? )null, true, (string)null, (string)null, ReleaseVersion, (string)null, "Computer manufacturer.", (string)null);
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "computer_model", "string", 240, (short? )null, (short? )null, true, (string)null, (string)null, ReleaseVersion, (string)null, "Computer model.", (string)null);
            // Numeric columns pass a null length, so only string columns here give a size. One is
            // int64 (bytes) and one is int32 (a percentage).
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "physical_memory_bytes", "int64", (int? )null, (short? )null, (short? )null, true, (string)null, (string)null, ReleaseVersion, (string)null, "Physical memory size (bytes).", (string)null);
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "physical_memory_load", "int32", (int? )null, (short? )null, (short? )null, true, (string)null, (string)null, ReleaseVersion, (string)null, "Physical memory load (%).", (string)null);
            // Each index name is GetLocalIndexPrefix() followed by a short code, so a prefix p
            // gives p + "ssn_n3". Every index is built over a single column. The indexed columns
            // process_label, machine_name and date_start are not added in this method.
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ssn_n3", false, (IEnumerable<string>)new string[1] { "process_label" }));
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ssn_n4", false, (IEnumerable<string>)new string[1] { "machine_name" }));
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ssn_n5", false, (IEnumerable<string>)new string[1] { "date_start" }));
            return tableSpecification;
        }

        /// <summary>
        /// Adds two single-column indexes on tpt_id and ptn_id to the V25 event log specification.
        /// No columns are added here.
        /// </summary>
        private TableSpecification GetDcEventLogTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification tableSpecification = GetDcEventLogTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
            // Indexes are appended after V25 has run, so any index V25 already added stays in the
            // list ahead of these.
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "elg_tpt_fk", false, (IEnumerable<string>)new string[1] { "tpt_id" }));
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "elg_ptn_fk", false, (IEnumerable<string>)new string[1] { "ptn_id" }));
            return tableSpecification;
        }

        /// <summary>
        /// Adds one index on data_container_id to the V25 incoming messages specification.
        /// </summary>
        private TableSpecification GetDcIncomingMessagesTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "imc_n4", false, (IEnumerable<string>)new string[1] { "data_container_id" }));
            return tableSpecification;
        }



        /// <summary>
        /// Adds one index on dcr_id to the V25 partitions specification and keeps every other part
        /// of V25 as it is.
        /// </summary>
        private TableSpecification GetDcPartitionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ptn_dcr_fk", false, (IEnumerable<string>)new string[1] { "dcr_id" }));
            return tableSpecification;
        }

        /// <summary>
        /// Adds indexes on ptn_id and tbe_id to the V25 table partitions specification, one index
        /// per column.
        /// </summary>
        private TableSpecification GetDcTablePartitionsTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpt_ptn_fk", false, (IEnumerable<string>)new string[1] { "ptn_id" }));
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpt_tbe_fk", false, (IEnumerable<string>)new string[1] { "tbe_id" }));
            return tableSpecification;
        }


        /// <summary>
        /// Adds an index on dcr_id and another on call_safe_name to the V25 tables specification.
        /// </summary>
        private TableSpecification GetDcTablesTableSpecificationV26(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification tableSpecification = GetDcTablesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, provider);
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tbe_dcr_fk", false, (IEnumerable<string>)new string[1] { "dcr_id" }));
            // This index uses the n1 style of name, while the one above ends in _fk.
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tbe_n1", false, (IEnumerable<string>)new string[1] { "call_safe_name" }));
            return tableSpecification;
        }




        /// <summary>
        /// Starts from the unversioned incoming messages specification and adds a nullable datetime
        /// column plus an index on it. Both are used by V5 through
        /// GetV5OccurredDateTableSpecification.
        /// </summary>
        private TableSpecification GetOccurredDateTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // This calls the unversioned builder, not GetDcIncomingMessagesTableSpecificationV25
            // or V26, so the imc_n4 index from V26 is not part of this result unless the
            // unversioned builder adds it.
            TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
            // The column is tagged with the literal "V003" rather than ReleaseVersion, and it
            // passes null in every trailing text slot, including the description.
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "date_occurred_server_local", "datetime", (int? )null, (short? )null, (short? )null, true, (string)null, (string)null, "V003", (string)null, (string)null, (string)null);
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "ime_n9", false, (IEnumerable<string>)new string[1] { "date_occurred_server_local" }));
            return tableSpecification;
        }

        /// <summary>
        /// Ensures the four V4 tables exist: settings, table partition versions with the droppable
        /// column, versions, and event log. Each table is created by its own parallel action.
        /// </summary>
        private void EnsureDataModelV4(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V4 is installed.", "itgendci325");
            // An empty database allows 16 concurrent actions, and any other allows 4. V4 has
            // exactly four actions, so the limit never holds any of them back here.
            int maxDegreeOfParallelism = databaseIsEmpty ? 16 : 4;
            // Parallel.Invoke returns only after every action has finished. If any action throws,
            // the exceptions are gathered into an AggregateException once the others complete. No
            // order between tables is guaranteed.
            Parallel.Invoke(new ParallelOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism }, (Action)(() =>
            {
                TableSpecification tableSpecification = GetBaseTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                // Every table is ensured with the same nonStandardizedPartitionCode and the same
                // value 10.
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetMetadataDroppableTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetLegacyTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetDataModelTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }));
        }

        /// <summary>
        /// The V4 base table is the settings table. This method is also called directly by
        /// EnsureDataModelV5 and through GetV5BaseCopyTableSpecification.
        /// </summary>
        private TableSpecification GetBaseTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Takes the table partition versions specification and adds a nullable datetime column
        /// tagged "V004" plus the tpn_n3 index on it. Both V4 and V5 ensure this result.
        /// </summary>
        private TableSpecification GetMetadataDroppableTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
            // The column is added before the index so the index names a column that is already in
            // the specification.
            EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "date_metadata_is_droppable", "datetime", (int? )null, (short? )null, (short? )null, true, (string)null, (string)null, "V004", (string)null, (string)null, (string)null);
            tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_n3", false, (IEnumerable<string>)new string[1] { "date_metadata_is_droppable" }));
            return tableSpecification;
        }

        /// <summary>
        /// The V4 legacy table is the versions table. V5 ensures it again through
        /// GetV5LegacyTableSpecification.
        /// </summary>
        private TableSpecification GetLegacyTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcVersionsTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// The data-model table is the event log specification. GetV5ShadowTableSpecification also
        /// resolves to it, so V5 ensures the same table again.
        /// </summary>
        private TableSpecification GetDataModelTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcEventLogTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Ensures nine groups of tables for V5. Some tables are new: the registry, incoming
        /// messages with the occurred date, partitions, table partitions and tables. Others repeat
        /// V4 tables: event log, versions, settings and the droppable partition versions.
        /// </summary>
        private void EnsureDataModelV5(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V5 is installed.", "itgendci326");
            int maxDegreeOfParallelism = databaseIsEmpty ? 16 : 4;
            // There are nine actions. With an empty database and a limit of 16 all nine can run at
            // once, while otherwise at most 4 run together and the rest wait for a free slot.
            Parallel.Invoke(new ParallelOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism }, (Action)(() =>
            {
                TableSpecification tableSpecification = GetV5BaseTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetV5ShadowTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetV5OccurredDateTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetV5ReferenceTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                // Both EnsureTableExists calls in this action go through
                // GetBaseTableSpecification. They run one after the other inside the action, not
                // in parallel with each other.
                TableSpecification tableSpecification = GetV5BaseCopyTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
                // The second call starts only after the first returns. If the first throws, this
                // call is skipped and the exception ends the action.
                TableSpecification baseTableSpecification = GetBaseTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, baseTableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetV5LinkTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetV5LegacyTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetV5AliasTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }), (Action)(() =>
            {
                TableSpecification tableSpecification = GetV5MetadataDroppableTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }));
        }

        /// <summary>
        /// The V5 base table is built by BuildDataCacheRegistryTable. It is the only specification
        /// in this V5 set that no V4 wrapper produces.
        /// </summary>
        private TableSpecification GetV5BaseTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return BuildDataCacheRegistryTable(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Resolves through GetDataModelTableSpecification to the event log specification, the same
        /// one V4 ensures.
        /// </summary>
        private TableSpecification GetV5ShadowTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDataModelTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Resolves to the incoming messages specification with the "V003" occurred-date column and
        /// the ime_n9 index.
        /// </summary>
        private TableSpecification GetV5OccurredDateTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetOccurredDateTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Resolves to the unversioned partitions specification, not the V26 one with the
        /// ptn_dcr_fk index.
        /// </summary>
        private TableSpecification GetV5ReferenceTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcPartitionsTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Resolves to the unversioned table partitions specification, not the V26 builder defined
        /// above.
        /// </summary>
        private TableSpecification GetV5LinkTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablePartitionsTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Resolves to the same partition versions specification with the droppable column that
        /// EnsureDataModelV4 ensures.
        /// </summary>
        private TableSpecification GetV5MetadataDroppableTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetMetadataDroppableTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Resolves to the unversioned tables specification. The call_safe_name index is added only
        /// by the V26 builder.
        /// </summary>
        private TableSpecification GetV5AliasTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetDcTablesTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Returns GetBaseTableSpecification, the settings specification, which is the same builder
        /// the fifth V5 action calls again right after this one.
        /// </summary>
        private TableSpecification GetV5BaseCopyTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetBaseTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Resolves through GetLegacyTableSpecification to the versions table specification, the
        /// same one V4 ensures.
        /// </summary>
        private TableSpecification GetV5LegacyTableSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return GetLegacyTableSpecification(owner, executionOptions, sqlExecutionStep, provider);
        }
    }
}
