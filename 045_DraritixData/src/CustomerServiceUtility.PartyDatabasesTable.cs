/*
 * Builds the in-memory description of the CS_PARTY_DATABASES table for metadata model V9, where
 * each row is a database that a party defines. A single static method first creates an empty
 * specification from the table name and code, then sets its documentation text. It then appends
 * each column through AddColumn in a fixed order and registers the primary key, unique keys and
 * party index on the same object. Finally it passes the finished specification to
 * AddDefaultCentralLoggingMetrics and returns it. Owner and execution options go to every helper
 * and index constructor, and the provider manager is used only in that last logging step.
 */
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Tables from the 'Draritix Data - Customer Service - Provider' deviating from the model and the metadata.
    ///
    /// Model used: Draritix Metadata Model V9.
    ///
    /// This code is generated. Do not amend.
    /// </summary>
    public static partial class CustomerServiceUtility
    {
        /// <summary>
        /// Retourneert de tabelspecificatie van tabel CS_PARTY_DATABASES uit het metadata model.
        ///
        /// Metadata model version: Draritix Metadata Model V9.
        /// </summary>
        /// <param name="owner">Execution environment.</param>
        /// <param name="executionOptions">Options provided by the caller.</param>
        /// <param name="manager">Connectivity manager.</param>
        /// <returns>Tabelspecificatie inclusief kolommen en relaties.</returns>
        public static TableSpecification GetCsPartyDatabasesTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
        {
            // Both values are compile-time constants of the partial class, copied into locals only
            // to be handed to NewTableSpecification below.
            const string tableName = CsPartyDatabasesTableName;
            const string tableCode = CsPartyDatabasesTableCode;


            // Every later step adds to this one object, and it is the value returned, so
            // AddColumn, the index list and the logging helper all need it to exist first.
            TableSpecification result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

            result.Documentation = "Databases which a party defined in Draritix Cloud.";

            // Each AddColumn call has the same positional layout: owner, options, target
            // specification, column name and type name. Then come three size slots, a boolean
            // flag, four further slots, the description and two trailing nulls. Decimal columns
            // fill the second and third size slots, here 15 and 0, while string columns fill only
            // the first. seq passes true in the flag slot, in line with its description as
            // normally empty, whereas pty_id passes false.
            AddColumn(owner
                , executionOptions
              , result
                , "seq"
              , "decimal"
              , null, 15, 0
              , true
              , null, null, null, null
              , "Sequence number of the database row, which is normally empty."
              , null
              , null
              );

            // pty_id is also named as a literal string in the unique key cs_pde_uk_name and the
            // index cs_pde_pty_fk, so renaming the column means changing those index column lists
            // as well.
            AddColumn(owner
                , executionOptions
              , result
                , "pty_id"
              , "decimal"
              , null, 15, 0
              , false
              , null, null, null, null
              , "Party to which the database is associated."
              , null
              , null
              );

            // The size is the shared IUID_COLUMN_MAX_LENGTH rather than a literal, the same bound
            // used for bridge_url_segment and last_exception_code, so changing that constant
            // resizes all three columns at once.
            AddColumn(owner
                , executionOptions
              , result
                , "name"
              , "string"
              , IUID_COLUMN_MAX_LENGTH, null, null
              , false
              , null, null, null, null
              , "Name of the database, unique within the party."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "description"
              , "string"
              , 4000, null, null
              , true
              , null, null, null, null
              , "Description of the database."
              , null
              , null
              );

            // A size of one character holds exactly one letter, such as the D named in the
            // description; a longer mode code would not fit without raising this size.
            AddColumn(owner
                , executionOptions
              , result
                , "authentication_mode"
              , "string"
              , 1, null, null
              , false
              , null, null, null, null
              , "Code of the authentication mode of the database, such as D for the default mode."
              , null
              , null
              );

            // The size 60 is smaller than the 4000 used for the other free-text columns, so longer
            // icon names need this value raised.
            AddColumn(owner
                , executionOptions
              , result
                , "icon_resource_name"
              , "string"
              , 60, null, null
              , true
              , null, null, null, null
              , "Name of the icon shown with the database."
              , null
              , null
              );

            // The column name comes from the CsUnmappedIuidsTableCode constant, and the unique
            // index cs_pde_uk_uid below uses the same constant. The column and its index therefore
            // stay in step when that value changes.
            AddColumn(owner
                , executionOptions
              , result
                , CsUnmappedIuidsTableCode
              , "guid"
              , null, null, null
              , false
              , null, null, null, null
              , "Unique identifier of the database."
              , null
              , null
              );

            // The whole list lives in one string of up to 4000 characters. Its description defines
            // an empty list as no access for anyone, not as no restriction.
            AddColumn(owner
                , executionOptions
              , result
                , "bridge_client_ip_list"
              , "string"
              , 4000, null, null
              , true
              , null, null, null, null
              , "Comma-separated list of IP addresses or network masks from which the database may be used; nobody has access when the list is empty."
              , null
              , null
              );

            // The three startup SQL columns share the 32000 size and are listed in the order
            // party, managed, staff. Each source of statements has its own column, so one can
            // change without touching the others.
            AddColumn(owner
                , executionOptions
              , result
                , "database_startup_sql"
              , "string"
              , 32000, null, null
              , true
              , null, null, null, null
              , "SQL statements of the party that run when a session on the database starts."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "managed_startup_sql"
              , "string"
              , 32000, null, null
              , true
              , null, null, null, null
              , "SQL statements maintained by Draritix Cloud that run when a session on the database starts."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "staff_startup_sql"
              , "string"
              , 32000, null, null
              , true
              , null, null, null, null
              , "SQL statements set by Draritix staff that run when a session on the database starts."
              , null
              , null
              );

            // A connection string is stored here as plain column text of up to 4000 characters,
            // with the flag slot set to true like the other optional text columns.
            AddColumn(owner
                , executionOptions
              , result
                , "data_cache_connection_string"
              , "string"
              , 4000, null, null
              , true
              , null, null, null, null
              , "Connection string of the storage that Draritix Data Cache uses for the database."
              , null
              , null
              );

            // This flag and the two cache ages that follow all pass false in the flag slot, so the
            // age columns are declared alongside the switch rather than depending on it.
            AddColumn(owner
                , executionOptions
              , result
                , "use_http_disk_cache"
              , "boolean"
              , null, null, null
              , false
              , null, null, null, null
              , "Whether web service responses for the database are kept in a cache on disk."
              , null
              , null
              );

            // Ages are whole seconds in a 32-bit integer; for example, 3600 keeps a response for
            // one hour, and the largest value, 2147483647 seconds, is about 68 years.
            AddColumn(owner
                , executionOptions
              , result
                , "http_disk_cache_max_age_sec"
              , "int32"
              , null, null, null
              , false
              , null, null, null, null
              , "Maximum age in seconds of a response kept in the disk cache."
              , null
              , null
              );

            // This uses the same seconds unit as the disk cache age, but it is a separate setting
            // for the Bridge Online response cache, so the two ages can differ.
            AddColumn(owner
                , executionOptions
              , result
                , "bol_response_cache_max_age_sec"
              , "int32"
              , null, null, null
              , false
              , null, null, null, null
              , "Maximum age in seconds of a response kept in the Draritix Bridge Online response cache."
              , null
              , null
              );

            // The two anonymisation switches are independent booleans: this one covers all text
            // values, and the next covers personal data only.
            AddColumn(owner
                , executionOptions
              , result
                , "anonymize_strings"
              , "boolean"
              , null, null, null
              , false
              , null, null, null, null
              , "Whether text values from the database are anonymised."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "anonymize_personal_data"
              , "boolean"
              , null, null, null
              , false
              , null, null, null, null
              , "Whether personal data from the database is anonymised."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "bridge_url_segment"
              , "string"
              , IUID_COLUMN_MAX_LENGTH, null, null
              , false
              , null, null, null, null
              , "Part of the Draritix Bridge Online URL that identifies the database, unique across all databases."
              , null
              , null
              );

            // Both moments are documented as UTC, and both this column and date_demo_mode_start
            // pass true in the flag slot, consistent with empty meaning no attempt yet or no demo
            // mode.
            AddColumn(owner
                , executionOptions
              , result
                , "date_last_logon_attempt"
              , "datetime"
              , null, null, null
              , true
              , null, null, null, null
              , "Moment in UTC of the last log-on attempt on the database."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "date_demo_mode_start"
              , "datetime"
              , null, null, null
              , true
              , null, null, null, null
              , "Moment in UTC from which the database runs in demo mode; empty when there is no demo mode."
              , null
              , null
              );

            // The code and message describe the same last log-on attempt as
            // date_last_logon_attempt. According to their descriptions, both are empty when that
            // attempt succeeded.
            AddColumn(owner
                , executionOptions
              , result
                , "last_exception_code"
              , "string"
              , IUID_COLUMN_MAX_LENGTH, null, null
              , true
              , null, null, null, null
              , "Message code of the error on the last log-on attempt; empty when that attempt succeeded."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "last_exception_message"
              , "string"
              , 4000, null, null
              , true
              , null, null, null, null
              , "Text of the error on the last log-on attempt; empty when that attempt succeeded."
              , null
              , null
              );

            // This and the next three Bridge Online booleans pass the text "false" in the first
            // slot after the flag, where most columns pass null. The value is given as a string,
            // not as a C# bool.
            AddColumn(owner
                , executionOptions
              , result
                , "bol_response_cache_only"
              , "boolean"
              , null, null, null
              , false
              , "false", null, null, null
              , "Whether Draritix Bridge Online answers only from its response cache, without contacting the data sources."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "bol_require_omit_null_values"
              , "boolean"
              , null, null, null
              , false
              , "false", null, null, null
              , "Whether Draritix Bridge Online requires OData downloads to leave out empty values."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "bol_require_referer_header"
              , "boolean"
              , null, null, null
              , false
              , "false", null, null, null
              , "Whether Draritix Bridge Online requires OData downloads to state the page they come from."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "bol_require_byoa"
              , "boolean"
              , null, null, null
              , false
              , "false", null, null, null
              , "Whether Draritix Bridge Online requires users to bring their own app registration."
              , null
              , null
              );

            // The five allow_use_ columns that follow, each switching one server or online service
            // on for the database, leave that slot null, unlike the four bol_ settings just above.
            AddColumn(owner
                , executionOptions
              , result
                , "allow_use_crd"
              , "boolean"
              , null, null, null
              , false
              , null, null, null, null
              , "Whether the database may be used with Draritix Credentials Server."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "allow_use_mcp"
              , "boolean"
              , null, null, null
              , false
              , null, null, null, null
              , "Whether the database may be used with Draritix MCP Server."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "allow_use_uss"
              , "boolean"
              , null, null, null
              , false
              , null, null, null, null
              , "Whether the database may be used with Draritix UniversalSQL Server."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "allow_use_bol"
              , "boolean"
              , null, null, null
              , false
              , null, null, null, null
              , "Whether the database may be used with Draritix Bridge Online."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "allow_use_aol"
              , "boolean"
              , null, null, null
              , false
              , null, null, null, null
              , "Whether the database may be used with Draritix App Online."
              , null
              , null
              );

            // preemptive_loading is the only column here that passes "true" in that slot;
            // allow_use_ast after it passes "false" again.
            AddColumn(owner
                , executionOptions
              , result
                , "preemptive_loading"
              , "boolean"
              , null, null, null
              , false
              , "true", null, null, null
              , "Whether a session on this database should use pre-emptive loading."
              , null
              , null
              );

            AddColumn(owner
                , executionOptions
              , result
                , "allow_use_ast"
              , "boolean"
              , null, null, null
              , false
              , "false", null, null, null
              , "Whether the database may be used by applications from the app store, as a database bound to an installation or as the app database of an application."
              , null
              , null
              );

            // Indexes are added only after every column, and each one lists its columns by name.
            // cs_pde_pk is unique on ID_COLUMN alone.
            result.Indexes.Add(
                new IndexSpecification(
                  owner
                  , executionOptions
                  , "cs_pde_pk"
                  , /* unique */ true
                  , new string[] { ID_COLUMN }));

            // Uniqueness is on the pair of columns. For example, party 7 may have databases
            // "Sales" and "Stock", and party 8 may also have "Sales", but a second "Sales" under
            // party 7 breaks this key.
            result.Indexes.Add(
                new IndexSpecification(
                  owner
                  , executionOptions
                  , "cs_pde_uk_name"
                  , /* unique */ true
                  , new string[] { "pty_id", "name" }));

            result.Indexes.Add(
                new IndexSpecification(
                  owner
                  , executionOptions
                  , "cs_pde_uk_uid"
                  , /* unique */ true
                  , new string[] { CsUnmappedIuidsTableCode }));

            // Unlike name, bridge_url_segment is unique on its own rather than per party, matching
            // its description as unique across all databases. Two parties therefore cannot use the
            // same segment.
            result.Indexes.Add(
                new IndexSpecification(
                  owner
                  , executionOptions
                  , "cs_pde_uk_bridge_url_segment"
                  , /* unique */ true
                  , new string[] { "bridge_url_segment" }));

            // This index is not unique because one party can own several databases; in the example
            // above, party 7 has two entries here.
            result.Indexes.Add(
                new IndexSpecification(
                  owner
                  , executionOptions
                  , "cs_pde_pty_fk"
                  , /* unique */ false
                  , new string[] { "pty_id" }));

            // The manager is used only here. The call runs after every column and index is on
            // result, with the two booleans passed as given.
            AddDefaultCentralLoggingMetrics(owner
              , executionOptions
              , manager
              , result
              , false
              , true
              );

            // The caller receives the specification with all columns, indexes and the logging step
            // applied.
            return result;
        }
    }
}
