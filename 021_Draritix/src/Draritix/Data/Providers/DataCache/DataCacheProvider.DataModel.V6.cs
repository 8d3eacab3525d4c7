/*
 * Installs data model V6 by building table specifications and ensuring each table against the
 * backing database. Each specification is a column list with types, lengths, nullability and
 * defaults, plus its indexes. EnsureDataModelV6 runs ten independent actions through
 * Parallel.Invoke. Each action builds one specification with a Create… or Build… helper and passes
 * it to EnsureTableExists, and some actions then correct existing data. Five helpers return a V5
 * specification unchanged. The others define their columns here or add columns and indexes to a V5
 * specification. The last action orders its steps: legacy objects are dropped, facts and history
 * names are added as nullable, existing rows are backfilled, and then the names become mandatory
 * and unique.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider: GenericServiceDataProvider
{
    /// <summary>
    /// Ensures tables for data model V6 exists.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">Further execution options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="manager">Connection manager.</param>
    /// <param name="backingDatabaseProvider">Provider hosting the database.</param>
    /// <param name="databaseIsEmpty">When the database is empty, more tables are created in parallel.</param>
    /// <param name="nonStandardizedPartitionCode">Partition code not standardized.</param>
    private void EnsureDataModelV6(
        GlobalState       owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        IProviderManager  manager, AnsiSqlProviderBase backingDatabaseProvider,
        bool              databaseIsEmpty, string nonStandardizedPartitionCode)
    {
        // Traces at Debug level on entry only. Nothing is logged per table, so failures surface
        // through exceptions rather than this trace.
        DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V6 is installed.", "itgendci327", LoggingLevel.Debug);

        // An empty database has no existing data to contend with, so it allows up to 16 concurrent
        // actions. With ten actions, all of them may then run at once. On a populated database at
        // most four run together, and the other six wait for a free slot.
        int   maxDegreeOfParallelism = databaseIsEmpty ?16 :4;

        // Parallel.Invoke returns only after every action has finished. If any action throws, the
        // others still run to completion and all exceptions come back together in one
        // AggregateException. Order between actions is not guaranteed, so an action must not rely
        // on a table that another action creates.
        Parallel.Invoke(new ParallelOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism }, new System.Action[] {

            () =>
                {
                    // Each action builds its own specification and ensures it before returning.
                    // Specifications are never shared across actions.
                    TableSpecification coreTable = CreateCoreTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    // The same partition code and the same value 10 are passed to every
                    // EnsureTableExists call in this method.
                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, coreTable, 10);

                    return;
                },

            () =>
                {
                    // Same pattern as the core table: a V5 specification ensured unchanged under
                    // V6.
                    TableSpecification secondaryTable = CreateSecondaryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, secondaryTable, 10);

                    return;
                },

            () =>
                {
                    // The inbox entry table keeps its V5 layout. Its helper only forwards to
                    // GetV5OccurredDateTableSpecification.
                    TableSpecification webhookInboxEntryTable = CreateWebhookInboxTableEntry(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, webhookInboxEntryTable, 10);

                    return;
                },

            () =>
                {
                    // Unlike the delegating helpers, this specification is defined in full in
                    // CreateWebhookInboxTable below.
                    TableSpecification webhookInboxTable = CreateWebhookInboxTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, webhookInboxTable, 10);

                    return;
                },

            () =>
                {
                    // Forwards to the V5 reference table specification with no V6 additions.
                    TableSpecification partitionEntryTable = CreatePartitionTableEntry(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, partitionEntryTable, 10);

                    return;
                },

            () =>
                {
                    // The receipt table must exist, with its at_rest_iv column, before that column
                    // is written in the steps below.
                    TableSpecification messageReceiptTable = CreateMessageReceiptTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, messageReceiptTable, 10);

                    // The 2000 passed here matches the 2000 length declared for at_rest_iv in
                    // CreateMessageReceiptTable. Change both together. A fresh value is generated
                    // on every run of this method.
                    string ivValue = GenerateRandomText(owner, executionOptions, sqlExecutionStep, 2000);

                    // Unlike UpdateField further down, no filter query is passed. The "string"
                    // type argument matches the column type declared for at_rest_iv.
                    UpdateFieldAnywhere(owner, executionOptions, backingDatabaseProvider, messageReceiptTable, "at_rest_iv", ivValue, "string", sqlExecutionStep);

                    return;
                },

            () =>
                {
                    // Forwards to the V5 link table specification with no V6 additions.
                    TableSpecification partitionTable = CreatePartitionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, partitionTable, 10);

                    return;
                },

            () =>
                {
                    // Ensuring the table first guarantees active_flag exists before the update
                    // below writes to it.
                    TableSpecification partitionVersionTable = CreatePartitionVersionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, partitionVersionTable, 10);

                    // The filter matches rows whose one-character state equals "R", compared as a
                    // char column.
                    QueryObject query = new QueryObject();

                    query.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "state", "char"), CompareOperator.Equals, "R");

                    // Rows in state R get active_flag 'Y'. Other rows are not touched here and
                    // keep their current value; the column's declared default is 'N'. For example,
                    // rows in states R, C and R end with flags Y, unchanged and Y. The second
                    // index on (tbe_id, active_flag) serves lookups on this flag per tbe_id.
                    UpdateField(owner, executionOptions, backingDatabaseProvider, partitionVersionTable, "active_flag", 'Y', query, "char", sqlExecutionStep);

                    return;
                },

            () =>
                {
                    // BuildBaseTable is not defined in this class part. Its result is ensured the
                    // same way as the others.
                    TableSpecification baseTable = BuildBaseTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, baseTable, 10);

                    return;
                },

            () =>
                {
                    // This action alone runs in strict sequence: dialect scripts, then the
                    // nullable facts columns, then the backfill, then the mandatory facts columns.
                    // Reordering it could leave null names when the columns become non-nullable.
                    List<RepositoryAction> scripts;

                    // Dispatch is on the provider's Name string, not its type. A provider whose
                    // Name differs from these five literals falls to the default branch even if it
                    // is SQL based.
                    switch (backingDatabaseProvider.Name)
                    {
                        // PostgreSQL drops four views and the tpn_uk_1 index, then removes
                        // facts_table_name from the partition versions table. "drop column if
                        // exists" is native PostgreSQL syntax, so a repeat run does not fail when
                        // the column is already gone. The doubled-brace placeholders pass through
                        // unexpanded here.
                        case "PostgreSql":
                            scripts =
                            [
                                new RepositoryAction("sqlstatement", false, "{{dropviewprefix}} {{viewnameprefix}}event_log_r"               , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "{{dropviewprefix}} {{viewnameprefix}}warning_statistics_r"      , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "{{dropviewprefix}} {{viewnameprefix}}warnings_r"                , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "{{dropviewprefix}} {{viewnameprefix}}table_partition_versions_r", null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "{{dropindexprefix}} {{indexnameprefix}}tpn_uk_1"               , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "alter table " + GetTablePartitionVersionsTableName() + " drop column if exists facts_table_name", null, null, null, null, null),
                            ];
                            // Each case assigns scripts before breaking, so scripts is definitely
                            // assigned for the loop below.
                            break;

                        // SQL Server has no "drop column if exists" in this form. The column drop
                        // is therefore guarded by a sys.columns lookup on the column name and the
                        // table's object_id, which makes a rerun a no-op. The index drop names its
                        // table explicitly, as T-SQL requires for DROP INDEX.
                        case "SqlServer":
                            scripts =
                            [
                                new RepositoryAction("sqlstatement", false, "{{dropviewprefix}} {{viewnameprefix}}event_log_r"                                                      , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "{{dropviewprefix}} {{viewnameprefix}}warning_statistics_r"                                             , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "{{dropviewprefix}} {{viewnameprefix}}warnings_r"                                                       , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "{{dropviewprefix}} {{viewnameprefix}}table_partition_versions_r"                                       , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, "{{dropindexprefix}} {{indexnameprefix}}tpn_uk_1 on dc_table_partition_versions"                        , null, null, null, null, null),
                                new RepositoryAction("sqlstatement", false, $"if exists(select 1 from sys.columns where name = N'facts_table_name' and object_id = object_id(N'{GetTablePartitionVersionsTableName()}')) alter table {GetTablePartitionVersionsTableName()} drop column facts_table_name", null, null, null, null, null),
                            ];
                            break;

                        // Oracle gets only the column drop, wrapped in an anonymous PL/SQL block.
                        // The exception handler swallows ORA-00904 (invalid identifier, the column
                        // is already gone) and ORA-00942 (the table or view does not exist) and
                        // re-raises every other error. No views or index are dropped for Oracle
                        // here.
                        case "OracleManaged":
                            scripts =
                            [
                                new RepositoryAction("sqlstatement", false, "begin execute immediate 'alter table " + GetTablePartitionVersionsTableName() + " drop column facts_table_name'; exception when others then if sqlcode != -904 and sqlcode != -942 then raise; end if; end;", null, null, null, null, null),
                            ];
                            break;

                        // DB2 uses a dedicated "dropcolumnifexists" action instead of raw SQL. It
                        // receives the partition code, table name and column name as separate
                        // arguments rather than one statement.
                        case "IbmDb2Udb":
                            scripts =
                            [
                                new RepositoryAction("dropcolumnifexists", false, nonStandardizedPartitionCode, GetTablePartitionVersionsTableName(), "facts_table_name", null, null, null),
                            ];
                            break;

                        // MySQL gets a plain column drop with no existence check and no view or
                        // index drops.
                        case "MySql":
                            scripts =
                            [
                                new RepositoryAction("sqlstatement", false, "alter table " + GetTablePartitionVersionsTableName() + " drop column facts_table_name", null, null, null, null, null),
                            ];
                            break;

                        // Any other provider name stops this action with error code itgendch173.
                        // Parallel.Invoke then reports it after the remaining actions finish. The
                        // message shows the provider's CLR type name, not its Name value.
                        default:
                            throw new DraritixSystemException(
                                                               owner, executionOptions, "itgendch173",
                                                               "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
                    }

                    // Statements run one at a time in list order on the backing provider, with
                    // this cache provider passed along. A failing statement throws and skips the
                    // remaining statements and every later step of this action.
                    foreach (RepositoryAction sql in scripts)
                    {
                        sql.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
                    }

                    // Facts and history name columns are first ensured as nullable, so they can be
                    // added to a table whose existing rows have no values yet.
                    TableSpecification nullableFactsTable =
                        CreateNullableFactsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    // This call has to run before the updates below, because those updates write
                    // to the two columns it ensures.
                    EnsureTableExists(owner                    , executionOptions, sqlExecutionStep, backingDatabaseProvider,
                                              nonStandardizedPartitionCode, nullableFactsTable, 10);

                    // Fills facts_table_name only where it is null, so names already set are kept
                    // and a rerun changes nothing. Example: a row with table_code 'Orders'
                    // receives the lowercased facts prefix followed by 'orders'. Lowercasing
                    // covers the whole concatenation, prefix included.
                    backingDatabaseProvider.PassthroughSqlAction(
                                                               owner, executionOptions, sqlExecutionStep,
                                                               $"update {GetTablesTableName()} set facts_table_name = lower(concat('{ApplicationPrefixFacts}', table_code)) where facts_table_name is null",
                                                               null, GetTablesTableName());

                    // Same backfill for history_table_name, using the history prefix. After both
                    // updates, neither column holds nulls in any row that has a table_code.
                    backingDatabaseProvider.PassthroughSqlAction(
                                                               owner, executionOptions, sqlExecutionStep,
                                                               $"update {GetTablesTableName()} set history_table_name = lower(concat('{ApplicationPrefixHistory}', table_code)) where history_table_name is null",
                                                               null, GetTablesTableName());

                    // Rebuilds the same V5 alias specification, now with the name columns
                    // non-nullable and two unique indexes on them.
                    TableSpecification factsTable =
                        CreateFactsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    // Ensured only after the backfill. Uniqueness holds only while table_code
                    // values stay distinct after lowercasing, because the derived names come only
                    // from the prefix and the lowercased code.
                    EnsureTableExists(owner                    , executionOptions, sqlExecutionStep, backingDatabaseProvider,
                                              nonStandardizedPartitionCode, factsTable, 10);

                    return;
                },
        });
    }

    /// <summary>
    /// Core table.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreateCoreTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        // Returns the V5 base specification unchanged, so this table's layout does not change in
        // V6.
        return GetV5BaseTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Secondary table.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreateSecondaryTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        // Returns the V5 shadow specification unchanged.
        return GetV5ShadowTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Webhook inbox entry table.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreateWebhookInboxTableEntry(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        // Returns the V5 occurred-date specification unchanged.
        return GetV5OccurredDateTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Webhook inbox with received messages.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider hosting the database.</param>
    private TableSpecification CreateWebhookInboxTable(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        AnsiSqlProviderBase backingDatabaseProvider)
    {
        // The name comes from GetMyIncomingMessagesTableName, and "mie" is the alias. The same
        // three letters prefix every index name below.
        string tableName = GetMyIncomingMessagesTableName();
        string alias     = "mie";

        // Starts an empty specification that the calls below fill with columns and indexes. The
        // two trailing nulls are passed as they stand.
        TableSpecification table = CreateTableSpecification(owner, executionOptions, sqlExecutionStep, tableName, alias, null, null);

        // The arguments are column name, type, length, precision, scale, a nullability flag, a
        // default expression and the data model version, with description text near the end. The
        // flag is false for mandatory columns and true for optional ones, as the facts table
        // helpers show.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "receiving_url"             , "string"  , 2000      , null, null, false, null, null , DataModelVersion6, null, "URL on which the request was received including query string.", null);
        // The only documented value for type is 'WEBHOOK', and the column allows up to 30
        // characters.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "type"                      , "string"  , 30        , null, null, false, null, null , DataModelVersion6, null, "Currently always 'WEBHOOK'.", null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "verb"                      , "string"  , 30        , null, null, true , null, null , DataModelVersion6, null, "HTTP verb.", null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "ip_address_external_sender", "string"  , 240       , null, null, false, null, null , DataModelVersion6, null, null, null);
        // date_received is mandatory, while date_occurred further down is optional. A received
        // message therefore always has a receipt time but may lack a sender-side occurrence time.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_received"             , "datetime", null      , null, null, false, null, null , DataModelVersion6, null, "Receipt moment at Customer Service (UTC).", null);
        // forwarded_flag is a mandatory single character with no default, so every insert must
        // supply it.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "forwarded_flag"            , "char"    , 1         , null, null, false, null, null , DataModelVersion6, null, "Whether it was processed.", null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "action"                    , "char"    , 1         , null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "object_entity"             , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "object_key"                , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "description"               , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "appl_client_id"            , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "provider_name"             , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "license_contract_code"     , "string"  , 240       , null, null, false, null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "object_url"                , "string"  , 2000      , null, null, true , null, null , DataModelVersion6, null, null, null);
        // draretro and iuid are optional 240-character strings, like the other object and client
        // identifiers around them.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "draretro"                      , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "iuid"                      , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, null, null);
        // session_id, data_container_id, appl_partition_c and license_contract_code are mandatory
        // and have no defaults.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "session_id"                , "string"  , 240       , null, null, false, null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "data_container_id"         , "string"  , 100       , null, null, false, null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "appl_partition_c"          , "string"  , 240       , null, null, false, null, null , DataModelVersion6, null, null, null);
        // date_downloaded is mandatory, so a row can only be stored once a download time is known.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_downloaded"           , "datetime", null      , null, null, false, null, null , DataModelVersion6, null, "Download information (UTC).", null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "message_key"               , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, "A unique ID of the message as presented by the sender.", null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "subobject_entity"          , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, "Sub-object, such as line with header.", null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "subobject_key"             , "string"  , 240       , null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_occurred"             , "datetime", null      , null, null, true , null, null , DataModelVersion6, null, "Occurrence at the originating server (UTC).", null);
        // text_payload is declared with a length of 1000000000 characters. That far exceeds the
        // 2000 used for URLs, so providers must map it to a large text type.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "text_payload"              , "string"  , 1000000000, null, null, true , null, null , DataModelVersion6, null, "JSON payload.", null);
        // cs_ref_key is a decimal with precision 15 and scale 0, which holds whole numbers of up
        // to 15 digits. It is mandatory and indexed as mie_n1.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "cs_ref_key"                , "decimal" , null      , 15  , 0   , false, null, null , DataModelVersion6, null, "Customer Service ID.", null);
        // The default is passed as a quoted SQL literal, '-' with its quotes included. Inserts
        // that omit cs_message_key get a hyphen rather than failing the not-null rule.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "cs_message_key"            , "string"  , 240       , null, null, false, null, "'-'", DataModelVersion6, null, "Customer Service Message Key.", null);
        // Occurrence time is stored twice: in UTC in date_occurred and in server-local time here.
        // Each copy has its own index.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_occurred_server_local", "datetime", null      , null, null, true , null, null , DataModelVersion6, null, "Occurrence at the originating server (server local time).", null);

        // Audit columns are added after all domain columns and are tagged with the same V6
        // version.
        AddAuditColumnsWithSource(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, DataModelVersion6);

        // All nine indexes are non-unique and cover one column each. Duplicate values are allowed
        // in every indexed column, message_key included, which has no index at all.
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n1", false, ["cs_ref_key"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n2", false, ["date_received"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n3", false, ["date_occurred"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n4", false, ["object_entity"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n5", false, ["object_key"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n6", false, ["subobject_entity"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n7", false, ["subobject_key"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n8", false, ["cs_message_key"]));
        // Each index name is built from the local prefix plus the mie alias and a sequence number,
        // so adding an index means taking the next free number.
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "mie_n9", false, ["date_occurred_server_local"]));

        return table;
    }

    /// <summary>
    /// Partition entry table.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreatePartitionTableEntry(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return GetV5ReferenceTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Partition table.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreatePartitionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        return GetV5LinkTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Table partition versions.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreatePartitionVersionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        // Specification for the partition versions table, whose facts_table_name column the last
        // action in EnsureDataModelV6 drops.
        TableSpecification table;
        string tableName = GetTablePartitionVersionsTableName();
        string alias     = "tpn";

        // Alias "tpn" matches the tpn_uk_1 index that the dialect scripts drop and the tpn_*
        // indexes added below.
        table = CreateTableSpecification(owner, executionOptions, sqlExecutionStep, tableName, alias, null, null);

        // ptn_id, tbe_id and version are mandatory whole numbers of up to 15 digits. Together they
        // form the unique key tpn_uk_2.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "ptn_id"                    , "decimal" , null, 15  , 0   , false, null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "tbe_id"                    , "decimal" , null, 15  , 0   , false, null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "version"                   , "decimal" , null, 15  , 0   , false, null, null , DataModelVersion6, null, null, null);
        // state is a mandatory single character. EnsureDataModelV6 compares it with "R" to decide
        // which rows get active_flag 'Y'.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "state"                     , "char"    , 1   , null, null, false, null, null , DataModelVersion6, null, null, null);
        // The lifecycle timestamps from here down are all optional, so a row can exist before any
        // lifecycle step has happened.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_last_got_created"     , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_last_got_seeding"     , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_last_load_start"      , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_last_got_ready"       , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_last_got_obsoleted"   , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_last_got_dropped"     , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_lv_last_got_created"  , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_becomes_obsolete"     , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_becomes_droppable"    , "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        // count_rows and estimated_size_characters are optional 15-digit whole numbers.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "count_rows"                , "decimal" , null, 15  , 0   , true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "estimated_size_characters" , "decimal" , null, 15  , 0   , true , null, null , DataModelVersion6, null, null, null);
        // The only column in this method tagged DataModelVersion7 instead of DataModelVersion6,
        // even though the specification is ensured from the V6 routine.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "lv_ptn_view_md5"           , "string"  , 60  , null, null, true , null, null , DataModelVersion7, null, null, null);
        // Audit columns sit between lv_ptn_view_md5 and the seeding columns in this
        // specification's column order.
        AddAuditColumnsWithSource(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, DataModelVersion6);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "date_metadata_is_droppable", "datetime", null, null, null, true , null, null , DataModelVersion6, null, null, null);
        // Existing and new rows without a value get 'C', passed as a quoted SQL literal.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "seeding_approach_used"     , "char"    , 1   , null, null, false, null, "'C'", DataModelVersion6, null, null, null);
        // Five optional seeding parameter slots of 2000 characters each, numbered 1 to 5.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "seeding_parameter_used_1"  , "string"  , 2000, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "seeding_parameter_used_2"  , "string"  , 2000, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "seeding_parameter_used_3"  , "string"  , 2000, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "seeding_parameter_used_4"  , "string"  , 2000, null, null, true , null, null , DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "seeding_parameter_used_5"  , "string"  , 2000, null, null, true , null, null , DataModelVersion6, null, null, null);
        // Declared mandatory with default 'N', so rows inserted without a flag count as inactive.
        // The state-based update in EnsureDataModelV6 then raises rows in state R to 'Y'.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "active_flag"               , "char"    , 1   , null, null, false, null, "'N'", DataModelVersion6, null, null, null);

        // The only unique index on this table: at most one row per combination of ptn_id, tbe_id
        // and version. For example, (1, 7, 3) may appear once, while (1, 7, 4) is a separate row.
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_uk_2"  , true , ["ptn_id", "tbe_id", "version"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_ptn_fk", false, ["ptn_id"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_tbe_fk", false, ["tbe_id"]));
        // Single-column indexes on the three "becomes obsolete", "becomes droppable" and "metadata
        // is droppable" dates.
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_n1"    , false, ["date_becomes_obsolete"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_n2"    , false, ["date_becomes_droppable"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_n3"    , false, ["date_metadata_is_droppable"]));
        // Composite index with tbe_id first, so it serves filters on tbe_id alone or on tbe_id
        // together with active_flag.
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tpn_n4"    , false, ["tbe_id", "active_flag"]));

        return table;
    }

    /// <summary>
    /// Tables with mandatory and unique facts and history table names.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreateFactsTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        // Starts from the V5 alias specification and adds the facts and history name columns, both
        // mandatory.
        TableSpecification table = GetV5AliasTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // Both columns are non-nullable. Ensuring this specification on a table with null names
        // depends on the backfill in EnsureDataModelV6 having run first.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "facts_table_name"  , "string", 240, null, null, false, null, null, DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "history_table_name", "string", 240, null, null, false, null, null, DataModelVersion6, null, null, null);

        // tbe_uk_3 and tbe_uk_4 make each facts and each history table name unique across all
        // rows, on top of the not-null rule.
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tbe_uk_3", true, ["facts_table_name"]));
        table.Indexes.Add(new IndexSpecification(owner, executionOptions, GetLocalIndexPrefix() + "tbe_uk_4", true, ["history_table_name"]));

        return table;
    }

    /// <summary>
    /// Tables with optional facts and history table names.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreateNullableFactsTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        // Same base specification and same two columns as CreateFactsTable, but nullable and
        // without unique indexes. This is the intermediate step before the backfill.
        TableSpecification table = GetV5AliasTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "facts_table_name"  , "string", 240, null, null, true, null, null, DataModelVersion6, null, null, null);
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "history_table_name", "string", 240, null, null, true, null, null, DataModelVersion6, null, null, null);

        return table;
    }

    /// <summary>
    /// Message receipt table.
    /// </summary>
    /// <param name="owner">State holder.</param>
    /// <param name="executionOptions">SQL statement options.</param>
    /// <param name="sqlExecutionStep">Potential SQL execution step to be attached to errors.</param>
    /// <param name="backingDatabaseProvider">Provider.</param>
    private TableSpecification CreateMessageReceiptTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
    {
        // Adds two columns to the V5 base copy specification and leaves its other columns as they
        // are.
        TableSpecification table = GetV5BaseCopyTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

        // load_my_messages_flag is mandatory with default 'N', so rows that existed before this
        // column was added read as 'N'.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "load_my_messages_flag", "char"  , 1   , null, null, false, null, "'N'", DataModelVersion6, null, null, null);
        // at_rest_iv is optional. Its 2000-character length matches the length of the random text
        // that EnsureDataModelV6 writes into it.
        EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, table, "at_rest_iv"           , "string", 2000, null, null, true , null, null , DataModelVersion6, null, null, null);

        return table;
    }
}
