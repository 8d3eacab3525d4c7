/*
 * Installs or checks the version 1 data model of the data cache in a backing SQL database.
 * EnsureDataModelV1 first builds eight table specifications from the builder methods, each of
 * which declares its columns, audit columns and unique indexes. It then ensures every table exists
 * through parallel EnsureTableExists calls. After that it reads the "stg" and "vsn" tables and,
 * only when one has no rows, inserts a single seed row into it. The specifications must be
 * complete before seeding starts, because the seeding finds the settings and version tables by
 * their codes in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Works in three phases whose order matters: tables and columns first, then the settings row,
    /// then the version row, since each seed insert needs its table to exist. databaseIsEmpty only
    /// changes how many tables are checked at once. nonStandardizedPartitionCode is passed
    /// unchanged to every EnsureTableExists call. A fetch that returns a non-successful status
    /// raises DraritixSystemException. A retriable failure on its last attempt also ends the
    /// method.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private void EnsureDataModelV1(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V1 is installed.", "itgendci276");

        // Create dictionairy.

        List<TableSpecification> draritixTableDefinitions = InitializeTableSpecifications(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // Create / verify tables in parallel.

        // Verify paralllelism needed as the verification is not fully counted in the total parallelism.
        int maxParallelismVerify = databaseIsEmpty ? 16 : 4;

        // On an empty database up to 16 tables are handled at once, otherwise at most 4. With the
        // eight specifications built here, an empty database can run all of them concurrently,
        // while an existing one runs them four at a time. The list order is not the order in which
        // tables get created, so no specification may rely on another table being created first.
        ParallelUtility.ForEachWithAggregatedExceptions(
            owner,
            executionOptions,
            draritixTableDefinitions,
            new ParallelOptions { MaxDegreeOfParallelism = maxParallelismVerify },
            (draritixTableDefinition, loopState, index) =>
            {
                // A RetriableException that is not on its last attempt is traced and swallowed.
                // That table's EnsureTableExists then ends early for this run, while the loop
                // carries on with the other tables and the method goes on to seeding.
                try
                {
                    EnsureTableExists(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        backingDatabaseProvider,
                        nonStandardizedPartitionCode,
                        draritixTableDefinition);
                }
                catch (RetriableException exRetriable)
                {
                    // Only throw in last attempt, otherwise accept.
                    if (exRetriable.LastAttempt)
                    {
                        // The bare throw keeps the original exception and stack trace and lets it
                        // leave the lambda, so the parallel helper receives the failure.
                        throw;
                    }

                    // Only the exception message is traced here, with no trace code, unlike the
                    // other trace calls in this method.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        exRetriable.Message);
                }
            },
            false,
            true,
            true);

        DraritixTrace.WriteLine(owner, executionOptions, "Maintain settings.", "itgendci277");

        // Find settings table.

        ObjectDefinition objectDefinitionSettings =
            draritixTableDefinitions
                .Where(t => t.Code == "stg")
                .FirstOrDefault()
                .GetObjectDefinition(owner, executionOptions, true);

        // The settings specification is the one with code "stg", which InitializeTableLaneV1
        // builds. Its object definition supplies the column definitions that both the fetch and
        // the seed insert below use.
        DatabaseColumnDefinitionCollection databaseColumnDefinitionsStg =
            objectDefinitionSettings.GetFields(owner, executionOptions, sqlExecutionStep);

        // The columns are wrapped in a dynamic field collection named after CallSafeName, which is
        // the form that Fetch and InsertReturnAffectedCount take.
        EntityFieldCollection entityFieldDefinitionsStg =
            new DynamicEntityFieldCollection(
                owner,
                executionOptions,
                objectDefinitionSettings.CallSafeName,
                databaseColumnDefinitionsStg,
                null);

        // Check settings.
        QueryObject queryStg = new QueryObject();

        // A new QueryObject with no conditions is passed, so the whole settings table is read.
        // Afterwards only whether the result has rows is used, never the row values.
        ValueTuple<ActionResultStatus, ResultSet, long> settingsFetch =
            backingDatabaseProvider.Fetch(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFieldDefinitionsStg,
                queryStg,
                null,
                true,
                false,
                0,
                false);

        // Item1 of the returned tuple is the status. Any status that IsSuccessState rejects stops
        // the method before anything is inserted.
        if (!settingsFetch.Item1.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch015",
                $"Result status must be successful, but it was '{settingsFetch.Item1}'.");
        }

        // Initialize settings.

        if (settingsFetch.Item2?.Data != null && settingsFetch.Item2.Data.Count == 0)
        {
            // Seeding runs only when the result set and its Data are both non-null and Data holds
            // zero rows. A null result or null Data skips seeding without an error. An existing
            // settings row is never changed, whatever its flag values.
            ParameterList dataParameterValuesStg = new ParameterList();

            // "dummy" is set to "X". The unique index stg_uk_1 on dummy means a second insert with
            // "X" would be rejected, so the table keeps at most one row per dummy value.
            SetColumnValue(owner, executionOptions, sqlExecutionStep, dataParameterValuesStg, databaseColumnDefinitionsStg, "dummy", "X");
            // The value 'N' matches the "'N'" literal given for this column in
            // InitializeTableLaneV1, so a seeded row starts with automatic upgrade turned off.
            SetColumnValue(owner, executionOptions, sqlExecutionStep, dataParameterValuesStg, databaseColumnDefinitionsStg, "allow_auto_upgrade_flag", 'N');
            SetColumnValue(owner, executionOptions, sqlExecutionStep, dataParameterValuesStg, databaseColumnDefinitionsStg, "auto_upgrade_once_flag", 'N');

            // This runs after every SetColumnValue call, so it sees the complete parameter list,
            // and before the insert that consumes that list.
            EnsureColumnsAndAddBoolParameter(
                owner,
                executionOptions,
                sqlExecutionStep,
                backingDatabaseProvider,
                entityFieldDefinitionsStg,
                dataParameterValuesStg,
                false);

            // The affected-row count this call returns is not used.
            backingDatabaseProvider.InsertReturnAffectedCount(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFieldDefinitionsStg,
                dataParameterValuesStg, null, null, null);

            if (!settingsFetch.Item1.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch044",
                    $"Result status must be successful, but it was '{settingsFetch.Item1}'.");
            }
        }

        // Now switch tables to V1 definitions.

        DraritixTrace.WriteLine(owner, executionOptions, "Maintain versions.", "itgendci278");

        // Find version table.

        ObjectDefinition objectDefinitionVersions =
            draritixTableDefinitions
                .Where(t => t.Code == "vsn")
                .FirstOrDefault()
                .GetObjectDefinition(owner, executionOptions, true);

        // The version table is found by code "vsn", which InitializeTableVersionV1 builds. It is
        // handled the same way as the settings table above, with its own column definitions and
        // field collection.
        DatabaseColumnDefinitionCollection databaseColumnDefinitionsVsn =
            objectDefinitionVersions.GetFields(owner, executionOptions, sqlExecutionStep);

        // The field collection is built from CallSafeName and the version columns in the same way
        // as entityFieldDefinitionsStg.
        EntityFieldCollection entityFieldDefinitionsVsn =
            new DynamicEntityFieldCollection(
                owner,
                executionOptions,
                objectDefinitionVersions.CallSafeName,
                databaseColumnDefinitionsVsn,
                null);

        // Check versions.
        QueryObject queryVsn = new QueryObject();

        // A new QueryObject with no conditions reads every row of the version table. Only whether
        // the table is empty matters here.
        ValueTuple<ActionResultStatus, ResultSet, long> versionFetch =
            backingDatabaseProvider.Fetch(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFieldDefinitionsVsn,
                queryVsn,
                null,
                true,
                false,
                0,
                false);

        // A non-successful status stops the method before any version row is written.
        if (!versionFetch.Item1.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch042",
                $"Result status must be successful, but it was '{versionFetch.Item1}'.");
        }

        // Check version.

        if (versionFetch.Item2?.Data != null && versionFetch.Item2.Data.Count == 0)
        {
            // Version 1 is recorded only when the version table is empty. If a row already exists,
            // it is left as it is, whatever data_model_version it holds, so a later model version
            // is not overwritten with 1.
            ParameterList dataParameterValuesVsn = new ParameterList();

            // The integer 1 goes into data_model_version, which is a decimal column with 15 digits
            // and scale 0.
            SetColumnValue(owner, executionOptions, sqlExecutionStep, dataParameterValuesVsn, databaseColumnDefinitionsVsn, "data_model_version", 1);
            // As with settings, dummy "X" together with the unique index vsn_uk_1 keeps the table
            // to at most one row per dummy value.
            SetColumnValue(owner, executionOptions, sqlExecutionStep, dataParameterValuesVsn, databaseColumnDefinitionsVsn, "dummy", "X");

            // This runs after both column values are set and before the insert, in the same order
            // as the settings seeding.
            EnsureColumnsAndAddBoolParameter(
                owner,
                executionOptions,
                sqlExecutionStep,
                backingDatabaseProvider,
                entityFieldDefinitionsVsn,
                dataParameterValuesVsn,
                false);

            // The affected-row count is discarded here as well.
            backingDatabaseProvider.InsertReturnAffectedCount(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFieldDefinitionsVsn,
                dataParameterValuesVsn, null, null, null);

            if (!versionFetch.Item1.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch043",
                    $"Result status must be successful, but it was '{versionFetch.Item1}'.");
            }
        }
    }

    /// <summary>
    /// Returns the specifications for all eight tables. Each builder only declares columns and
    /// indexes on its specification; the tables themselves are created later by EnsureTableExists
    /// in EnsureDataModelV1.
    /// </summary>
    private List<TableSpecification> InitializeTableSpecifications(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return new List<TableSpecification>
        {
            BuildDataCacheRegistryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
            BuildInboundMessageTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
            InitializeTableDataCacheRequest(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
            InitializeTableLane(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
            InitializeTableLaneV1(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
            InitializeTablePartition(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
            InitializeTablePartitionLaneV1(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider),
            InitializeTableVersionV1(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
        };
    }

    /// <summary>
    /// Builds the specification with code "tpn" for the table named by
    /// GetTablePartitionVersionsTableName. Each row is keyed by ptn_id, tbe_id and version, which
    /// index tpn_uk_2 makes unique. The remaining columns hold state, the facts table name,
    /// lifecycle timestamps, a row count and a size estimate. Every column carries the "V001" tag.
    /// </summary>
    private TableSpecification InitializeTablePartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        TableSpecification tableSpecification;

        String name = GetTablePartitionVersionsTableName();

        tableSpecification =
            CreateTableSpecification(
                owner,
                executionOptions,
                sqlExecutionStep,
                name,
                "tpn");

        // The arguments after the type follow one pattern in all the builders. For char and string
        // they give the length, and for decimal they give precision and scale. Then comes a flag
        // that is true for the columns the comments call NULL-able, two optional values, and
        // finally the model tag.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "ptn_id",
            "decimal",
            null,
            15,                  // ID length.
            0,
            false,
            null,
            null,
            "V001");

        // tbe_id uses the same 15-digit, scale-0 decimal as ptn_id, so both can hold the ids from
        // the "tbe" and "ptn" tables.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "tbe_id",
            "decimal",
            null,
            15,                  // ID length.
            0,
            false,
            null,
            null,
            "V001");

        // version is a required 15-digit whole number. Combined with ptn_id and tbe_id it forms
        // the unique key, so each pair can hold many versions but never the same version twice.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "version",
            "decimal",
            null,
            15,                  // ID length.
            0,
            false,
            null,
            null,
            "V001");

        // state is a required single character. The values it may take are not set here.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "state",
            "char",
            1,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // facts_table_name may be null and holds up to 240 characters, the same length as the
        // other name columns in this model.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "facts_table_name",
            "string",
            240,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Add as NULL-able to backwards-compatible with (not yet upgraded) V0/101 providers.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_last_got_created",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Add as NULL-able to backwards-compatible with (not yet upgraded) V0/101 providers.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_last_got_seeding",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Add as NULL-able and not marked with b.v. REQUIRED as the final check 'BRG100' 
        // relies on the not NULL status to automatically discard writes between upgrade from 101 to 311.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_last_load_start",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Add as NULL-able to backwards-compatible with (not yet upgraded) V0/101 providers.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_last_got_ready",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Add as NULL-able to backwards-compatible with (not yet upgraded) V0/101 providers.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_last_got_obsoleted",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Add as NULL-able to backwards-compatible with (not yet upgraded) V0/101 providers.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_last_got_dropped",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // date_lv_last_got_created is also declared on the "tbe" table in
        // InitializeTablePartitionLaneV1. It is NULL-able in both places.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_lv_last_got_created",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // date_becomes_obsolete is a NULL-able timestamp, like every date column in this table.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_becomes_obsolete",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // date_becomes_droppable is also NULL-able, so rows can be written without a planned drop
        // time.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_becomes_droppable",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // count_rows is an optional whole number of up to 15 digits, with scale 0.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "count_rows",
            "decimal",
            null,
            15,
            0,
            true,
            null,
            null,
            "V001");

        // Extra kolom ten behoeve bytes aanduiding.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "estimated_size_characters",
            "decimal",
            null,
            15,
            0,
            true,
            null,
            null,
            "V001");

        // The audit columns are added after the table's own columns and carry the same "V001" tag
        // as they do.
        AddAuditColumnsWithSource(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "V001");

        // Index names start with GetDraritixPrefix(), so every index of this model shares one
        // prefix.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}tpn_uk_2", true, new[] { "ptn_id", "tbe_id", "version" }));

        return tableSpecification;
    }

    /// <summary>
    /// Builds the specification with code "tbe" for the table named by GetTablesTableName. Each row
    /// describes one table under a dcr_id and holds its CallSafeName-style name, whether its
    /// overall view and its per-partition views are active, and the parts of those view names. Two
    /// unique indexes make both table_code and call_safe_name unique within a dcr_id.
    /// </summary>
    private TableSpecification InitializeTablePartitionLaneV1(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        TableSpecification tableSpecification;

        String name = GetTablesTableName();

        tableSpecification =
            CreateTableSpecification(
                owner,
                executionOptions,
                sqlExecutionStep,
                name,
                "tbe");

        // dcr_id is a required 15-digit id with scale 0, the same shape as the id columns in the
        // other tables.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "dcr_id",
            "decimal",
            null,
            15,                // ID length.
            0,
            false,
            null,
            null,
            "V001");

        // table_code is at most 5 characters and required, the same as table_code in the "ptn"
        // table.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "table_code",
            "string",
            5,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // call_safe_name is required and at most 240 characters. It is the second unique key
        // within a dcr_id.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "call_safe_name",
            "string",
            240,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // Is de lane nu nog gevuld? Regel: slechts een actief per tabel.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "lv_overall_active_flag",
            "char",
            1,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // Naam van de overall-view.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "lv_overall_view_name",
            "string",
            240,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Is de laane-per-partitie nu nog gevuld? Regel: meerdere actief per tabel uiteraard.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "lv_ptn_active_flag",
            "char",
            1,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // Deel van de naam van de partitie-by-partitie view: <prefix>_<hexed_partitie_code>_<postfix>.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "lv_ptn_view_name_prefix",
            "string",
            30,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Deel van de naam van de partitie-by-partitie view: <prefix>_<hexed_partitie_code>_<postfix>.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "lv_ptn_view_name_postfix",
            "string",
            30,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Add as NULL-able to backwards-compatible with (not yet upgraded) V0/101 providers.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_lv_last_got_created",
            "datetime",
            null,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // The audit columns follow the table's own columns and are tagged "V001".
        AddAuditColumnsWithSource(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "V001");

        // For example, two rows with dcr_id 7 and table_code "abc" are rejected by tbe_uk_1 even
        // when their call_safe_name values differ. The same table_code under dcr_id 8 is accepted.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}tbe_uk_1", true, new[] { "dcr_id", "table_code" }));
        // This makes call_safe_name unique per dcr_id independently of table_code, so one name
        // cannot be registered under two codes.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}tbe_uk_2", true, new[] { "dcr_id", "call_safe_name" }));

        return tableSpecification;
    }

    /// <summary>
    /// Builds the specification with code "vsn" for the table named by GetVersionsTableName, the
    /// table that EnsureDataModelV1 seeds with data_model_version 1. A null provider is rejected
    /// here before any column is declared; the "tpn", "tbe", "ptn" and "deg" builders have no such
    /// check.
    /// </summary>
    private TableSpecification InitializeTableVersionV1(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        if (backingDatabaseProvider is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch084", "Missing provider.");
        }

        TableSpecification tableSpecification;

        String name = GetVersionsTableName();

        tableSpecification =
            CreateTableSpecification(
                owner,
                executionOptions,
                sqlExecutionStep,
                name,
                "vsn");

        // dummy is a required single character, and vsn_uk_1 is the only index on this table. The
        // seeding writes "X" into this column.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "dummy",
            "char",
            1,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // data_model_version is a required 15-digit whole number, so the version row can never be
        // stored without a version.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "data_model_version",
            "decimal",
            null,
            15,
            0,
            false,
            null,
            null,
            "V001");

        // The audit columns are added after the two model columns.
        AddAuditColumnsWithSource(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "V001");

        // The unique index covers only dummy. This is what limits the table to one row per dummy
        // value.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}vsn_uk_1", true, new[] { "dummy" }));

        return tableSpecification;
    }

    /// <summary>
    /// Builds the specification with code "stg" for the table named by GetSettingsTableName. It
    /// holds dummy plus two auto-upgrade flags. A null provider is rejected before anything is
    /// declared.
    /// </summary>
    private TableSpecification InitializeTableLaneV1(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        if (backingDatabaseProvider is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch085", "Missing provider.");
        }

        TableSpecification tableSpecification;

        String name = GetSettingsTableName();

        tableSpecification =
            CreateTableSpecification(
                owner,
                executionOptions,
                sqlExecutionStep,
                name,
                "stg");

        // dummy is a required single character. It is the key of stg_uk_1 and is seeded with "X".
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "dummy",
            "char",
            1,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // Automatically upgrade using currently installed Retriever version.
        // Co-development is possible with the latest one.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "allow_auto_upgrade_flag",
            "char",
            1,
            null,
            null,
            false,
            null,
            "'N'",
            "V001");

        // Intented for initial DEV datacache tables in DEV schemas; only equal tables are considered in the upgrade, implicit to have installed successfully.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "auto_upgrade_once_flag",
            "char",
            1,
            null,
            null,
            false,
            null,
            "'N'",
            "V001");

        // The audit columns are added after the flag columns.
        AddAuditColumnsWithSource(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "V001");

        // The unique index on dummy is what limits the settings table to one row per dummy value.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}stg_uk_1", true, new[] { "dummy" }));

        return tableSpecification;
    }

    /// <summary>
    /// Builds the specification with code "ptn" for the table named by GetPartitionsTableName. Each
    /// row describes one partition under a dcr_id, and both its table_code and its name are unique
    /// within that dcr_id.
    /// </summary>
    private TableSpecification InitializeTableLane(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        TableSpecification tableSpecification;

        String name = GetPartitionsTableName();

        tableSpecification =
            CreateTableSpecification(
                owner,
                executionOptions,
                sqlExecutionStep,
                name,
                "ptn");

        // dcr_id is required and has the same 15-digit id shape as in the "tbe" table.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "dcr_id",
            "decimal",
            null,
            15,                // ID length.
            0,
            false,
            null,
            null,
            "V001");

        // table_code is required and at most 5 characters long, and it is part of the key of
        // ptn_uk_1.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "table_code",
            "string",
            5,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // name is required and at most 240 characters. It is unique per dcr_id through ptn_uk_2.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "name",
            "string",
            240,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // description is optional and declared with a length of 5.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "description",
            "string",
            5,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // Naam van de partitie-by-partitie view: <prefix>_<hexed_partitie_code>_<postfix>.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "view_code",
            "string",
            10,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // The audit columns are added after the partition's own columns.
        AddAuditColumnsWithSource(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "V001");

        // For example, with dcr_id 3, table_code "p1" may appear only once, while dcr_id 4 may
        // also have a "p1".
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}ptn_uk_1", true, new[] { "dcr_id", "table_code" }));
        // name is unique within a dcr_id on its own, independently of table_code.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}ptn_uk_2", true, new[] { "dcr_id", "name" }));

        return tableSpecification;
    }

    /// <summary>
    /// Builds the specification with code "deg" for the table named by GetEventLogTableName. Only
    /// txt and date_started are required; the dcr_id, tbe_id and tpn_id references, category_code
    /// and the five free fields may be null, so an entry can be written without pointing at a
    /// registry row, table or partition. Unlike the other builders, no index is added.
    /// </summary>
    private TableSpecification InitializeTableDataCacheRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        TableSpecification tableSpecification;

        String name = GetEventLogTableName();

        tableSpecification =
            CreateTableSpecification(
                owner,
                executionOptions,
                sqlExecutionStep,
                name,
                "deg");

        // txt is the only required text column and holds up to 240 characters.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "txt",
            "string",
            240,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // dcr_id may be null here, unlike in the "tbe" and "ptn" tables, where it is required.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "dcr_id",
            "decimal",
            null,
            15,                // ID length.
            0,
            true,
            null,
            null,
            "V001");

        // tbe_id is optional and has the same 15-digit shape as the id in the "tbe" table.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "tbe_id",
            "decimal",
            null,
            15,                // ID length.
            0,
            true,
            null,
            null,
            "V001");

        // tpn_id is optional and has the same id shape as the other reference columns.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "tpn_id",
            "decimal",
            null,
            15,                // ID length.
            0,
            true,
            null,
            null,
            "V001");

        // category_code is optional and holds up to 30 characters.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "category_code",
            "string",
            30,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // date_started is the only required timestamp in this table, so every entry records when
        // it started.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "date_started",
            "datetime",
            null,
            null,
            null,
            false,
            null,
            null,
            "V001");

        // Vult als je wilt het request-type parameter naam.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "free_field_1",
            "string",
            240,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // free_field_2 to free_field_5 share the shape of free_field_1: optional and up to 240
        // characters.
        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "free_field_2",
            "string",
            240,
            null,
            null,
            true,
            null,
            null,
            "V001");

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "free_field_3",
            "string",
            240,
            null,
            null,
            true,
            null,
            null,
            "V001");

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "free_field_4",
            "string",
            240,
            null,
            null,
            true,
            null,
            null,
            "V001");

        EnsureColumnExists(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "free_field_5",
            "string",
            240,
            null,
            null,
            true,
            null,
            null,
            "V001");

        // The audit columns are added after the free fields, tagged "V001".
        AddAuditColumnsWithSource(
            owner,
            executionOptions,
            sqlExecutionStep,
            backingDatabaseProvider,
            tableSpecification,
            "V001");

        // The specification is returned without any index, so duplicate entries are not rejected
        // at the database level.
        return tableSpecification;
    }
}
