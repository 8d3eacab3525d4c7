/*
 * Builds table specifications for each data-model version of the cache's backing database and
 * makes sure each table exists there. A version's slot builder either forwards to the same slot of
 * the previous version, or takes that result and adds columns tagged with the new version's model
 * code. A table's specification for a later version therefore holds every earlier column plus the
 * new ones. EnsureDataModelV12 and EnsureDataModelV13 run one builder per table slot in parallel
 * and hand each result to EnsureTableExists together with the partition code.
 */
using Draritix.Basics;

using System.Threading.Tasks;


namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Model part.
/// </summary>
public partial class DataCacheProvider
{
    #region Data model
    #region V012
    /// <summary>
    /// Returns only after every table action has finished, because Parallel.Invoke waits for all
    /// its delegates; exceptions thrown inside them surface here wrapped in an AggregateException.
    /// The actions run on pool threads in no fixed order, so the builders and EnsureTableExists are
    /// called concurrently against the same provider and execution step, and any change to them has
    /// to keep working under that concurrency.
    /// </summary>
    private void EnsureDataModelV12(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        
        AnsiSqlProviderBase backingDatabaseProvider,
        bool databaseIsEmpty,
        string nonStandardizedPartitionCode)
    {
        // Written before any parallel work starts, so the trace records which model version was
        // being installed even if a table step then fails.
        DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V12 is installed.", "itgendci281");

        // Caps how many table actions run at once. For an empty database up to 16 may run
        // together, which covers all eleven table steps in one go. For an existing database at
        // most 4 run at a time, so at least 7 of the 11 steps wait for an earlier one to finish.
        var degree = databaseIsEmpty ? 16 : 4;

        // ParallelOptions sets only the concurrency bound here; no cancellation token is supplied.
        Parallel.Invoke(
            new ParallelOptions {MaxDegreeOfParallelism = degree},
            () =>
            {
                // Slot 1 is the task table from BuildTaskTable, unchanged for this version.
                var table = BuildVersion12Table01(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                // Only EnsureTableExists receives the partition code; the builder works without
                // it, so the same specification is checked against whichever partition the caller
                // names.
                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 2 is BuildViewFactsTable; V13 widens this slot through BuildRetentionTable.
                var table = BuildVersion12Table02(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 3 is the queue table from BuildQueueTable2, reused as is by V13 and V14.
                var table = BuildVersion12Table03(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 4 is the archive table plus the four V12 date columns. Later versions build
                // on this same method, so changing it also changes their specification for this
                // slot.
                var table = BuildDateTrickleTable(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 5 is BuildTablesFactsTable, which BuildForwardImeRetentionTable extends in
                // V13.
                var table = BuildVersion12Table05(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 6 is the audit table from BuildAuditTable2, passed through unchanged in V13
                // and V14.
                var table = BuildVersion12Table06(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 7 is the statistics table from BuildStatisticsTable2, passed through
                // unchanged in later versions.
                var table = BuildVersion12Table07(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 8 comes from BuildMessageCategoryUniqueTable and is passed through
                // unchanged in later versions.
                var table = BuildVersion12Table08(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
            },
            () =>
            {
                // Slot 10 comes from BuildForwardedMessageCopyTable and is passed through
                // unchanged in later versions.
                var table = BuildVersion12Table10(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 11 comes from BuildSchedulingCopyTable and is passed through unchanged in
                // later versions.
                var table = BuildVersion12Table11(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 12 comes from BuildConfigurationCopyTable; BuildOverallViewNameTable
                // extends it in V14.
                var table = BuildVersion12Table12(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            }
        );
    }

    /// <summary>
    /// The numbered V12 slot builders just forward to a named base builder. V13 and V14 reach a
    /// slot through these numbered methods, so changing one here changes that slot for the later
    /// versions too.
    /// </summary>
    TableSpecification BuildVersion12Table12(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildConfigurationCopyTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion12Table11(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildSchedulingCopyTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion12Table10(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildForwardedMessageCopyTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion12Table08(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildMessageCategoryUniqueTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion12Table07(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildStatisticsTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion12Table06(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildAuditTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Starts from BuildArchiveTable and adds four datetime columns. Each passes the flag true, no
    /// size arguments and no default text, and each carries DataModelCodeV12 to mark it as
    /// belonging to this model version. BuildSecondsRetentionTable uses this method as its base, so
    /// the V13 form of this slot carries these four columns plus its own three.
    /// </summary>
    TableSpecification BuildDateTrickleTable(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        var result = BuildArchiveTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // The three nulls after the type leave all size arguments empty. Compare the decimal
        // columns in V13, which fill the second and third with 15 and 0, and the string columns in
        // V14, which fill the first with 30.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "date_trickle_activated",
            "datetime",
            null,
            null,
            null,
            true,
            null, null,
            DataModelCodeV12,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "date_copy_activated",
            "datetime",
            null,
            null,
            null,
            true,
            null, null,
            DataModelCodeV12,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "date_smart_activated",
            "datetime",
            null,
            null,
            null,
            true,
            null, null,
            DataModelCodeV12,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "date_trickle_first_message",
            "datetime",
            null,
            null,
            null,
            true,
            null, null,
            DataModelCodeV12,
            null, null, null);

        // Returns the specification object the base builder produced, after the column calls above
        // have been made against it.
        return result;
    }

    TableSpecification BuildVersion12Table03(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildQueueTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion12Table02(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildViewFactsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion12Table05(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildTablesFactsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion12Table01(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildTaskTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }
     #endregion
    #region V013
    /// <summary>
    /// Same shape and concurrency cap as EnsureDataModelV12. Slots 2, 4 and 5 are replaced by
    /// builders that extend their V12 counterparts with retention columns, and the remaining slots
    /// forward to the V12 builders of the same number. Slot 4 rebuilds the archive table through
    /// BuildDateTrickleTable, so running V13 alone still passes the V12 date columns to
    /// EnsureTableExists along with the V13 ones.
    /// </summary>
    private void EnsureDataModelV13(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,

        AnsiSqlProviderBase backingDatabaseProvider,
        bool databaseIsEmpty,
        string nonStandardizedPartitionCode)
    {
        // Uses its own trace text and code, distinct from the V12 routine's, so the two installs
        // can be told apart in the trace.
        DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V13 is installed.", "itgendci282");

        // Same bound as V12: up to 16 concurrent actions for an empty database, 4 otherwise.
        var degree = databaseIsEmpty ? 16 : 4;

        Parallel.Invoke(
            new ParallelOptions {MaxDegreeOfParallelism = degree},
            () =>
            {
                // Slot 1 is still the V12 task table.
                var table = BuildVersion13Table01(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 2 becomes the V12 view-facts table plus the three retention columns.
                var table = BuildRetentionTable(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 3 is unchanged from V12.
                var table = BuildVersion13Table03(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 4 carries the archive columns, the four V12 date columns and the three V13
                // retention columns.
                var table = BuildSecondsRetentionTable(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slot 5 extends the V12 slot-5 table, which is BuildTablesFactsTable, with four
                // retention columns.
                var table = BuildForwardImeRetentionTable(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                // Slots 6, 7, 8, 10, 11 and 12 forward to the V12 builders of the same number.
                var table = BuildVersion13Table06(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                var table = BuildVersion13Table07(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                var table = BuildVersion13Table08(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
            },
            () =>
            {
                var table = BuildVersion13Table10(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                var table = BuildVersion13Table11(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            },
            () =>
            {
                var table = BuildVersion13Table12(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider);

                EnsureTableExists(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingDatabaseProvider,
                    nonStandardizedPartitionCode,
                    table);
            }
        );
    }

    /// <summary>
    /// The numbered V13 slot builders that have no new columns just call the V12 builder of the
    /// same number.
    /// </summary>
    TableSpecification BuildVersion13Table12(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion12Table12(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion13Table11(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion12Table11(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion13Table10(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion12Table10(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion13Table08(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion12Table08(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion13Table07(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion12Table07(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion13Table06(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion12Table06(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Adds three decimal columns to the date-trickle table, each with default text, flag true and
    /// the V13 model code. The same three names, types, sizes and defaults appear in
    /// BuildRetentionTable and, with the flag false, in BuildForwardImeRetentionTable. A change to
    /// one of these definitions has to be repeated in the other builders to keep the tables
    /// matching.
    /// </summary>
    TableSpecification BuildSecondsRetentionTable(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        var result = BuildDateTrickleTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // Defaults are passed as text rather than numbers: "72000" here, "28800" and "1296000"
        // below.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_before_obsolete",
            "decimal",
            null,
            15,
            0,
            true,
            null,
            "72000",
            DataModelCodeV13,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_before_droppable",
            "decimal",
            null,
            15,
            0,
            true,
            null,
            "28800",
            DataModelCodeV13,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_metadata_is_droppable",
            "decimal",
            null,
            15,
            0,
            true,
            null,
            "1296000",
            DataModelCodeV13,
            null, null, null);

        return result;
    }

    TableSpecification BuildVersion13Table03(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion12Table03(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Applies the same three retention columns as BuildSecondsRetentionTable, but to the V12
    /// slot-2 table, which is BuildViewFactsTable. V14 slot 2 reuses this method unchanged.
    /// </summary>
    TableSpecification BuildRetentionTable(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        var result = BuildVersion12Table02(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // Same name, type, sizes, flag and default as the matching column in
        // BuildSecondsRetentionTable.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_before_obsolete",
            "decimal",
            null,
            15,
            0,
            true,
            null,
            "72000",
            DataModelCodeV13,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_before_droppable",
            "decimal",
            null,
            15,
            0,
            true,
            null,
            "28800",
            DataModelCodeV13,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_metadata_is_droppable",
            "decimal",
            null,
            15,
            0,
            true,
            null,
            "1296000",
            DataModelCodeV13,
            null, null, null);

        return result;
    }

    /// <summary>
    /// Extends the V12 slot-5 table with the same three retention columns plus a fourth,
    /// sec_retention_fwd_ime. Every column here passes false for the flag that
    /// BuildSecondsRetentionTable and BuildRetentionTable set to true; keep that difference when
    /// copying definitions between these builders.
    /// </summary>
    TableSpecification BuildForwardImeRetentionTable(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        var result = BuildVersion12Table05(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // Flag false here, unlike the column of the same name in the other two retention builders.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_before_obsolete",
            "decimal",
            null,
            15,
            0,
            false,
            null,
            "72000",
            DataModelCodeV13,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_before_droppable",
            "decimal",
            null,
            15,
            0,
            false,
            null,
            "28800",
            DataModelCodeV13,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_metadata_is_droppable",
            "decimal",
            null,
            15,
            0,
            false,
            null,
            "1296000",
            DataModelCodeV13,
            null, null, null);

        // Only this table gets the fourth retention column. It uses the same decimal sizes 15 and
        // 0 and the V13 model code as the others, with default text "691200".
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "sec_retention_fwd_ime",
            "decimal",
            null,
            15,
            0,
            false,
            null,
            "691200",
            DataModelCodeV13,
            null, null, null);

        return result;
    }

    /// <summary>
    /// Slot 1 for V13 forwards to the V12 task table.
    /// </summary>
    TableSpecification BuildVersion13Table01(GlobalState owner, ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion12Table01(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }
    #endregion

    #region V014


    /// <summary>
    /// V14 form of slot 12. Takes the configuration-copy table, reached through
    /// BuildVersion13Table12 and BuildVersion12Table12, and adds two string columns, a prefix and a
    /// postfix. Each has size 30, flag true, no default text and the V14 model code.
    /// </summary>
    TableSpecification BuildOverallViewNameTable(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        var result = BuildVersion13Table12(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // For string columns the first size argument carries the value 30, and the two arguments
        // that the decimal columns use stay null.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "lv_overall_view_name_prefix",
            "string",
            30,
            null,
            null,
            true,
            null,
            null,
            DataModelCodeV14,
            null, null, null);

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            result,
            "lv_overall_view_name_postfix",
            "string",
            30,
            null,
            null,
            true,
            null,
            null,
            DataModelCodeV14,
            null, null, null);

        return result;
    }

    /// <summary>
    /// V14 slots 11, 10, 08, 07, 06, 03 and 01 pass straight through to V13, and from there to V12.
    /// </summary>
    TableSpecification BuildVersion14Table11(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion13Table11(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion14Table10(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion13Table10(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion14Table08(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion13Table08(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion14Table07(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion13Table07(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion14Table06(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion13Table06(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// V14 slot 4 names BuildSecondsRetentionTable directly, so its specification includes the
    /// archive columns, the V12 date columns and the V13 retention columns.
    /// </summary>
    TableSpecification BuildVersion14Table04(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildSecondsRetentionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    TableSpecification BuildVersion14Table03(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion13Table03(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// V14 slot 2 is the V13 retention form of the view-facts table.
    /// </summary>
    TableSpecification BuildVersion14Table02(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildRetentionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// V14 slot 5 is the V13 four-column retention form of the tables-facts table.
    /// </summary>
    TableSpecification BuildVersion14Table05(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildForwardImeRetentionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Slot 1 forwards through V13 and V12 to BuildTaskTable.
    /// </summary>
    TableSpecification BuildVersion14Table01(GlobalState owner, ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return BuildVersion13Table01(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }
    #endregion
    #endregion
}
