/*
 * Creates the database objects the DataCache provider relies on by pairing table-specification
 * getters with EnsureTableExists. Each EnsureDcInfraExists method covers one schema generation:
 * two tables for V18, eleven for V19 to V24, and twelve for V25 and V26. For each table it fetches
 * a TableSpecification from a getter with the same version suffix and hands it, with the target
 * database name, to EnsureTableExists, one table at a time. UpgradeInfrastructureWithDefaults
 * ensures three upgrade tables and two caller-supplied ones, then passes default column values for
 * those two to UpdateFieldWhereNull. The methods keep no state between calls: each one receives
 * the global state, options, execution step, SQL dialect object and database name, and forwards
 * them unchanged.
 */
using System.Data.Common;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// DataCache ADO.Net driver.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Ensures the two tables of the V18 layout in the database named by ucDatabase: the event
        /// log first, then the data containers. Only these two getters are called here, unlike the
        /// eleven-table sets from V19 onward, so calling this method alone touches no other
        /// DataCache table. The calls run strictly in sequence. If the first EnsureTableExists
        /// throws, the data containers table is never reached in that call.
        /// </summary>
        private void EnsureDcInfraExists(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // Each table gets its own brace block so the local name tableSpecification can be
                // declared again in the next block, because C# forbids two locals with the same
                // name in one scope. The getter receives the dialect object but not ucDatabase, so
                // the database name is applied only at the EnsureTableExists call below.
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV18(globalState, options, step, ansiSqlData);

                // Every EnsureTableExists call in this file passes the same trailing 10. Changing
                // it here alone would make this one table differ from all the others these methods
                // ensure.
                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Data containers come after the event log here, and every later version method
                // keeps these two tables in that order at the end of its list.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV18(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures the eleven-table V19 layout, calling one V19-suffixed getter per table and
        /// passing each specification straight to EnsureTableExists. The order is versions, tables,
        /// table partition versions, table partitions, settings, partitions, my incoming messages,
        /// incoming message statistics, incoming messages, event log, data containers, and V20 to
        /// V24 repeat it exactly. Nothing is caught here, so an exception from any step ends the
        /// method and leaves the later tables unensured. Calling it again starts over from the
        /// versions table.
        /// </summary>
        private void EnsureDcInfraExistsV19(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // On a fresh database, the versions table is the first object this layout touches,
                // since it is ensured before any other table.
                TableSpecification tableSpecification = GetDcVersionsTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Every getter in this method carries the V19 suffix. A new block added here keeps
                // that suffix so the method never mixes specifications from two generations.
                TableSpecification tableSpecification = GetDcTablesTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Partition versions are ensured just before table partitions, and every later
                // version method repeats this order.
                TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // The getter is called fresh on every run of this method, so the specification
                // passed on reflects whatever the getter builds from the current globalState,
                // options, step and dialect.
                TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Settings sit in the middle of the sequence, after the four table and partition
                // objects and before the partitions table.
                TableSpecification tableSpecification = GetDcSettingsTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Partitions come after settings, unlike the table-partition objects ensured
                // earlier in this method.
                TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Incoming message objects are ensured in three steps: my incoming messages, then
                // their statistics, then the incoming messages table itself.
                TableSpecification tableSpecification = GetDcMyIncomingMessagesTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Statistics are ensured before the incoming messages table they sit beside, and
                // V20 to V26 keep the same placement.
                TableSpecification tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // This is the last of the three incoming message tables, so any failure here still
                // leaves the event log and data containers unensured.
                TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // The V19 event log comes from its own V19 getter, not the V18 one, even though
                // both methods name an event log table.
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Data containers close the V19 sequence, so this call runs only after all ten
                // earlier tables have passed through EnsureTableExists.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV19(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures three fixed upgrade tables and two caller-supplied tables, then passes default
        /// values for named columns of the two supplied tables to UpdateFieldWhereNull. The caller
        /// chooses which seeding and view settings specifications receive these defaults, so the
        /// same method can serve different table layouts. Every step runs in sequence with nothing
        /// caught, so an exception stops all the later table and column steps.
        /// </summary>
        private void UpgradeInfrastructureWithDefaults(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase,
            TableSpecification          seedingTableSpecification,
            TableSpecification          viewSettingsTableSpecification
        )
        {
            // Each of the three upgrade specifications is built inline from a fixed getter and
            // used once, with no local variable, because nothing later in this method refers to it
            // again.
            EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, GetFirstUpgradeTableSpecification(globalState, options, step, ansiSqlData), 10);

            // The second upgrade table follows the first. All three upgrade tables are ensured
            // before either caller-supplied table.
            EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, GetSecondUpgradeTableSpecification(globalState, options, step, ansiSqlData), 10);

            // After this call, all fixed upgrade tables have been through EnsureTableExists, and
            // the remaining calls work only with the two parameters.
            EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, GetThirdUpgradeTableSpecification(globalState, options, step, ansiSqlData), 10);

            // Both caller-supplied tables are ensured before any UpdateFieldWhereNull call, so
            // every column update below targets a table this method has already passed to
            // EnsureTableExists.
            EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, seedingTableSpecification, 10);

            // The view settings table is the target of six of the seven column updates that
            // follow, so it is ensured last, right before them.
            EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, viewSettingsTableSpecification, 10);

            // This is the one column update on the seeding table: column seeding_approach_used
            // with the value 'C'. Every UpdateFieldWhereNull call in this method passes step and
            // the tag "string" in the same positions.
            UpdateFieldWhereNull(globalState, options, ansiSqlData, seedingTableSpecification, "seeding_approach_used", 'C', step, "string");

            // The overall view prefix is not a literal. GetOverallViewNamePrefix derives it from
            // ansiSqlData, so the value passed depends on the SQL dialect object in use, while the
            // overall postfix on the next line is always the fixed "_r".
            UpdateFieldWhereNull(globalState, options, ansiSqlData, viewSettingsTableSpecification, "lv_overall_view_name_prefix", GetOverallViewNamePrefix(ansiSqlData), step, "string");
            // The overall postfix is the same "_r" as the partition view postfix two lines below,
            // so both view kinds receive one shared suffix default.
            UpdateFieldWhereNull(globalState, options, ansiSqlData, viewSettingsTableSpecification, "lv_overall_view_name_postfix", "_r", step, "string");
            // The partition view prefix also comes from the dialect object, through
            // GetPartitionViewNamePrefix rather than the overall-view helper, so the two prefixes
            // can differ for one dialect.
            UpdateFieldWhereNull(globalState, options, ansiSqlData, viewSettingsTableSpecification, "lv_ptn_view_name_prefix", GetPartitionViewNamePrefix(ansiSqlData), step, "string");
            // Paired with the partition prefix above: a dialect-derived prefix plus the fixed "_r"
            // postfix, mirroring the overall view pair.
            UpdateFieldWhereNull(globalState, options, ansiSqlData, viewSettingsTableSpecification, "lv_ptn_view_name_postfix", "_r", step, "string");
            // The two activity flags get opposite defaults: "Y" here for the overall view column
            // and "N" on the next line for the partition view column.
            UpdateFieldWhereNull(globalState, options, ansiSqlData, viewSettingsTableSpecification, "lv_overall_active_flag", "Y", step, "string");
            // The partition view flag defaults to "N", the last of the six view settings columns,
            // which are handled in the order overall prefix, overall postfix, partition prefix,
            // partition postfix, overall flag, partition flag.
            UpdateFieldWhereNull(globalState, options, ansiSqlData, viewSettingsTableSpecification, "lv_ptn_active_flag", "N", step, "string");
        }

        /// <summary>
        /// Ensures the eleven-table V20 layout in the same order as V19, replacing each getter with
        /// its V20 counterpart. Each table runs through EnsureTableExists in turn. An exception at
        /// any step ends the method before the later tables are reached.
        /// </summary>
        private void EnsureDcInfraExistsV20(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // The V20 versions table comes first, matching the position the versions table
                // holds in every layout from V19 onward.
                TableSpecification tableSpecification = GetDcVersionsTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Every getter in this method carries the V20 suffix. A mismatched suffix in a new
                // block would hand EnsureTableExists a specification from another generation.
                TableSpecification tableSpecification = GetDcTablesTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Table partition versions precede table partitions, as in V19.
                TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // The settings specification for V20 is ensured fifth, the same slot it holds in
                // V19 and later layouts.
                TableSpecification tableSpecification = GetDcSettingsTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // The incoming message group follows the partitions table, in the order my
                // incoming messages, statistics, incoming messages.
                TableSpecification tableSpecification = GetDcMyIncomingMessagesTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Event log and data containers again close the sequence, after all incoming
                // message tables.
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Data containers are the last of the eleven V20 tables. V20 has no sessions
                // table, which first appears in V25.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV20(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures the eleven-table V21 layout with V21-suffixed getters, in the same order as V19
        /// and V20. Each block repeats the fetch-then-ensure pattern with its own scoped
        /// tableSpecification local.
        /// </summary>
        private void EnsureDcInfraExistsV21(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // Versions first, so on a fresh database this is the first V21 object handed to
                // EnsureTableExists.
                TableSpecification tableSpecification = GetDcVersionsTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablesTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Partition versions before table partitions, in the order shared by every version
                // method from V19 on.
                TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcSettingsTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Incoming message group, fetched from V21 getters and ensured in three
                // consecutive steps.
                TableSpecification tableSpecification = GetDcMyIncomingMessagesTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Data containers end the V21 list. Nothing follows this call in the method.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV21(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures the eleven-table V22 layout with V22-suffixed getters, keeping the shared order
        /// from V19. Any change to the table order here makes V22 differ from all neighbouring
        /// versions.
        /// </summary>
        private void EnsureDcInfraExistsV22(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // The V22 versions table is ensured before the other ten tables of this layout.
                TableSpecification tableSpecification = GetDcVersionsTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablesTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Settings keep the fifth slot, between table partitions and partitions.
                TableSpecification tableSpecification = GetDcSettingsTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcMyIncomingMessagesTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // The incoming messages table is the last of the three incoming message objects,
                // after its statistics table.
                TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // The sequence ends at data containers, eleven tables in all, as in V19 to V21.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV22(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures the eleven-table V23 layout with V23-suffixed getters, in the shared V19 order.
        /// Every step is a getter call followed by EnsureTableExists, with the same trailing
        /// argument as elsewhere in this file.
        /// </summary>
        private void EnsureDcInfraExistsV23(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // V23 versions first, matching every other multi-table layout in this file.
                TableSpecification tableSpecification = GetDcVersionsTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablesTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // V23 settings sit in the fifth slot, as in the other layouts.
                TableSpecification tableSpecification = GetDcSettingsTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // My incoming messages start the three-step incoming message group.
                TableSpecification tableSpecification = GetDcMyIncomingMessagesTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Data containers close V23. Sessions are still absent from this layout.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV23(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures the eleven-table V24 layout with V24-suffixed getters, in the shared order. It
        /// is the last of the eleven-table layouts before the twelve-table V25 and V26 sets.
        /// </summary>
        private void EnsureDcInfraExistsV24(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // The V24 versions table is ensured first.
                TableSpecification tableSpecification = GetDcVersionsTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablesTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Settings in fifth position, as before.
                TableSpecification tableSpecification = GetDcSettingsTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcMyIncomingMessagesTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Incoming message statistics are ensured before the incoming messages table, as
                // in V19 to V23.
                TableSpecification tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Data containers end V24. The next layout appends a sessions table after this
                // position.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV24(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures the V25 layout: the eleven tables of the earlier layouts in the same order, plus
        /// a sessions table appended at the end, twelve in all. All getters carry the V25 suffix.
        /// </summary>
        private void EnsureDcInfraExistsV25(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // V25 versions first, so the existing eleven-table order is kept unchanged ahead
                // of the new sessions table.
                TableSpecification tableSpecification = GetDcVersionsTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablesTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Settings stay in fifth position in V25.
                TableSpecification tableSpecification = GetDcSettingsTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcMyIncomingMessagesTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Incoming messages again follow their statistics table.
                TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Data containers are no longer the final step here, because the sessions table
                // follows.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // The sessions table is new in V25. It is ensured after all eleven tables shared
                // with earlier layouts, so an exception in any earlier step prevents it from being
                // ensured in that call.
                TableSpecification tableSpecification = GetDcSessionsTableSpecificationV25(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures the twelve-table V26 layout with V26-suffixed getters, in the same order as V25,
        /// sessions included as the final step.
        /// </summary>
        private void EnsureDcInfraExistsV26(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // V26 versions first, like every multi-table layout here.
                TableSpecification tableSpecification = GetDcVersionsTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablesTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionVersionsTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcTablePartitionsTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Settings in fifth position for V26.
                TableSpecification tableSpecification = GetDcSettingsTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcPartitionsTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcMyIncomingMessagesTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // The incoming messages table is the third of the V26 incoming message objects.
                TableSpecification tableSpecification = GetDcIncomingMessagesTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetDcEventLogTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Data containers are the eleventh table here, followed only by sessions.
                TableSpecification tableSpecification = GetDcDataContainersTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Sessions end the V26 sequence, as in V25, using the V26 getter.
                TableSpecification tableSpecification = GetDcSessionsTableSpecificationV26(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures four supplemental tables by calling the numbered getters 1 to 4 in ascending
        /// order and passing each specification to EnsureTableExists. The tables are processed
        /// strictly one after another, so a failure on one leaves the higher-numbered tables
        /// unensured in that call.
        /// </summary>
        private void EnsureSupplementalTablesExist(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // Supplemental table 1 is also ensured by EnsureExtendedTablesExist, right after
                // extended table 5, so it goes through EnsureTableExists whichever of the two
                // methods runs.
                TableSpecification tableSpecification = GetSupplementalTableSpecification1(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetSupplementalTableSpecification2(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetSupplementalTableSpecification3(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetSupplementalTableSpecification4(globalState, options, step, ansiSqlData);

                // Supplemental table 4 is the last step, and nothing else in this method depends
                // on it.
                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }

        /// <summary>
        /// Ensures the nine extended tables in numbered order 1 to 9. Supplemental table 1 is
        /// inserted between extended tables 5 and 6. As elsewhere, each step fetches a
        /// specification and ensures it before the next begins, and an exception ends the method
        /// early.
        /// </summary>
        private void EnsureExtendedTablesExist(
            Draritix.Basics.GlobalState        globalState,
            ExecutionOptions            options,
            SqlExecutionStep            step,
            AnsiSqlProviderBase         ansiSqlData,
            string                      ucDatabase
        )
        {
            {
                // Extended tables start at number 1, and the rest follow in ascending order, with
                // supplemental table 1 as the one extra step.
                TableSpecification tableSpecification = GetExtendedTableSpecification1(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetExtendedTableSpecification2(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetExtendedTableSpecification3(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetExtendedTableSpecification4(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Extended table 5 shares its brace block with supplemental table 1. Both run back
                // to back before extended table 6.
                TableSpecification tableSpecification = GetExtendedTableSpecification5(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);

                // Supplemental table 1 gets its own local name, supplementalTableSpecification,
                // because tableSpecification is already declared in this block.
                TableSpecification supplementalTableSpecification = GetSupplementalTableSpecification1(globalState, options, step, ansiSqlData);

                // If both this method and EnsureSupplementalTablesExist run, supplemental table 1
                // is passed to EnsureTableExists once by each.
                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, supplementalTableSpecification, 10);
            }

            {
                // Extended table 6 is ensured only after extended table 5 and supplemental table
                // 1.
                TableSpecification tableSpecification = GetExtendedTableSpecification6(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetExtendedTableSpecification7(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                TableSpecification tableSpecification = GetExtendedTableSpecification8(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }

            {
                // Extended table 9 is the final step of this method.
                TableSpecification tableSpecification = GetExtendedTableSpecification9(globalState, options, step, ansiSqlData);

                EnsureTableExists(globalState, options, step, ansiSqlData, ucDatabase, tableSpecification, 10);
            }
        }
    }
}
