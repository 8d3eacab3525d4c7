/*
 * Describes the columns of a metadata table and returns them as a
 * DatabaseColumnDefinitionCollection, so the table can be queried like an ordinary one. Five table
 * names are answered from fixed column lists. Any other table in the main catalog's Metadata
 * schema is described by taking a pooled connection, filling a restriction array from
 * adoNetMetadataCollections and adoNetRestrictions, calling ADO.NET GetSchema and mapping each
 * returned DataColumn. All other objects go to the base class. Callers share one ref idCounter,
 * and every column takes the next value from it. Failures collect diagnostic entries in
 * Exception.Data at each level and are rethrown, and the pooled connection is always released.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using System.Data;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// General ADO.NET SQL provider with SQL processing.
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider
{
    /// <summary>
    /// Fills result with the column definitions of a metadata table and returns true. For objects
    /// outside the main catalog's Metadata schema, it returns whatever the base class returns. Each
    /// defined column takes the current idCounter and advances it by one, so ids continue across
    /// calls that share the counter and depend on the order in which columns are added. Failures
    /// are rethrown with the table name and full name attached to the exception's Data.
    /// </summary>
    protected override bool GetObjectDefinitionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, ref int idCounter, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection? result)
    {
        // This check runs before the try block, so this exception carries no table-name data.
        // Inside the try, the catch also dereferences objectDefinition, which is why the check
        // must stay first.
        if (objectDefinition is null)
        {
            // The owner and execution options go into this exception with a code and a fixed
            // message, so a null definition is reported as a provider error instead of surfacing
            // later as a null dereference on TableName.
            throw new DraritixSystemException(
                owner, executionOptions, "itgenase039",
                $"The object definition is missing for the system table metadata retrieval.");
        }

        // Read before the try so the catch at the end can report the table name even when the
        // failure happens early.
        var tableName = objectDefinition.TableName;

        // This try covers every case, including the live-connection path, so an exception from a
        // DatabaseColumn constructor or from result.Add in the fixed lists is also annotated by
        // the catch at the end. Because idCounter is a ref parameter, increments made before a
        // failure stay visible to the caller. For example, a table that throws after three Adds
        // leaves the counter three higher than on entry.
        try
        {
            // Table names are compared exactly and case-sensitively. The five built-in tables are
            // described from fixed lists, without opening a connection.
            switch (tableName)
            {
                // The columns come in groups: usage counters and timings, native connection
                // settings, the SQL run on open and on close with its start and duration, and the
                // current and previous context descriptions. This case makes 36 Adds, so with
                // idCounter at 100 on entry the ids run from 100 to 135 and the counter leaves at
                // 136.
                case "PooledConnections":
                    result = new DatabaseColumnDefinitionCollection(32);

                    // Column ids follow the order of these Add calls, so moving, inserting or
                    // removing one shifts the id of every later column in the table. The number
                    // after the database type appears only on varchar2 and char columns (240, or 1
                    // for IS_FREE). The "{res:...}" argument is the label as a resource reference,
                    // named independently of the column.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "ID", "int32", "number", 
                            null, false, null, null, null,
                            10, 0, "{res:fenladex_id}"
                        )
                    );

                    // UID uses "guid" as both its .NET and its database type, passes no numbers
                    // before the label, and ends its argument list at the label like ID.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "UID", "guid", "guid", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_uid}"
                        )
                    );

                    // IN_USE is a native boolean column, unlike IS_FREE further down, which is
                    // declared with database type char.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IN_USE", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_in_use}"
                        )
                    );

                    // Like ID, this count column pairs .NET int32 with database type "number" and
                    // passes 10 and 0 in the two positions before the label. ID and
                    // COUNT_TIMES_USED are the only columns in these lists that pass those two
                    // values.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "COUNT_TIMES_USED", "int32", "number", 
                            null, false, null, null, null,
                            10, 0, "{res:fenladex_number_times_used}"
                        )
                    );

                    // Millisecond durations are held as double, so fractions of a millisecond are
                    // kept.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "DURATION_USED_MS", "double", "double", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_duration_used_ms}"
                        )
                    );

                    // CREATED_UTC and the other datetime columns use "datetime" on both sides and
                    // pass no length. The _UTC suffix exists only in the column name, and nothing
                    // here converts or checks time zones.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "CREATED_UTC", "datetime", "datetime", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_date_created}"
                        )
                    );

                    // LAST_USE_START_UTC and LAST_USE_END_UTC are two independent datetime
                    // columns. This definition does not require the end to come after the start.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "LAST_USE_START_UTC", "datetime", "datetime", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_last_use_start}"
                        )
                    );

                    // Because it is added directly after the start column, the pair gets
                    // consecutive ids. With ID at 100 they are 106 and 107.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "LAST_USE_END_UTC", "datetime", "datetime", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_last_use_end}"
                        )
                    );

                    // LAST_USE_DURATION_MS is a double like DURATION_USED_MS. The two columns are
                    // declared separately, and nothing here derives either one from the other or
                    // from the start and end times.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "LAST_USE_DURATION_MS", "double", "double", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_last_use_duration_ms}"
                        )
                    );

                    // The .NET value is boolean but the database type is a one-character "char",
                    // so the flag is held as a single character, not a native boolean. This call
                    // and the next use the longer argument list ending in false, while the columns
                    // above stop at the label and leave the rest to the constructor.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_FREE", "boolean", "char", 
                            1, false, null, null, null,
                            null, null, "{res:fenladex_is_free}",
                            null, null, null, null, null, false
                        )
                    );

                    // USAGE_PERCENTAGE uses database type "int32" instead of "number". Like
                    // IS_FREE, it passes false as its final argument, whereas DATABASE and the
                    // columns from CONNECTION_TIMEOUT_SEC to ON_CLOSE_SQL_DURATION_MS pass true.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "USAGE_PERCENTAGE", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_usage_percentage}",
                            null, null, null, null, null, false
                        )
                    );

                    // The two connection-creation counters are int64 on both sides, so they hold a
                    // wider range than the int32 counter COUNT_TIMES_USED.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "FRESH_NATIVE_DB_CONNECTIONS_CREATED", "int64", "int64", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_fresh_native_db_connection_creted}"
                        )
                    );

                    // This column has the same int64 layout as the counter before it. The pair
                    // takes consecutive ids, and the definition does not relate either column to
                    // COUNT_TIMES_USED.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "REPLACEMENT_NATIVE_DB_CONNECTIONS_CREATED", "int64", "int64", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_replacement_native_db_connection_creted}"
                        )
                    );


                    // The hash code is a plain int32 with database type "int32", so negative
                    // values fit as well as positive ones.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "NATIVE_DB_CONNECTION_HASH_CODE", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_native_db_connection_hash_code}"
                        )
                    );

                    // DATABASE is the first text column of this table and uses length 240, as
                    // every varchar2 column with a length does in these lists. It uses the long
                    // argument list ending in true.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "DATABASE", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_database}",
                            null, null, null, null, null, true
                        )
                    );

                    // SERVER_VERSION keeps length 240 but, unlike DATABASE just above, leaves out
                    // the trailing arguments. It is the only column from DATABASE to
                    // ON_CLOSE_SQL_DURATION_MS that does not pass the final true.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "SERVER_VERSION", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_server_version}"
                        )
                    );

                    // CONNECTION_TIMEOUT_SEC and COMMAND_TIMEOUT_SEC are separate int32 columns,
                    // and neither is checked against the other in this definition.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "CONNECTION_TIMEOUT_SEC", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_connection_timeout_sec}",
                            null, null, null, null, null, true
                        )
                    );

                    // STATE passes null as its varchar2 length, as do TIMEZONE, USER_NAME,
                    // WORKSTATION, DRIVER, the two SQL statement columns and
                    // PREVIOUS_CONTEXT_DESCRIPTIONS. Every other varchar2 column in these lists
                    // passes 240.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "STATE", "string", "varchar2",
                            null, false, null, null, null,
                            null, null, "{res:fenladex_state}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "COMMAND_TIMEOUT_SEC", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_command_timeout_sec}",
                            null, null, null, null, null, true
                        )
                    );


                    // The columns from PORT_NUMBER to DRIVER mix int32 numbers with varchar2 text
                    // that has no length, and all of them use the long argument list ending in
                    // true.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PORT_NUMBER", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_port_number}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PROCESS_ID", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_process_id}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "TIMEZONE", "string", "varchar2",
                            null, false, null, null, null,
                            null, null, "{res:fenladex_timezone}",
                            null, null, null, null, null, true
                        )
                    );

                    // USER_NAME is a column of the described row. It is separate from the user
                    // log-on code that the live path below places in the connection context.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "USER_NAME", "string", "varchar2",
                            null, false, null, null, null,
                            null, null, "{res:fenladex_user_name}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "WORKSTATION", "string", "varchar2",
                            null, false, null, null, null,
                            null, null, "{res:fenladex_workstation}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PACKET_SIZE", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_packet_size}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "DRIVER", "string", "varchar2",
                            null, false, null, null, null,
                            null, null, "{res:fenladex_driver}",
                            null, null, null, null, null, true
                        )
                    );

                    // The on-open columns are a triple of statement text, start time and duration
                    // in milliseconds. The on-close columns below repeat the same three types in
                    // the same order, so the two groups line up with an id offset of three.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "ON_OPEN_SQL_STATEMENT", "string", "varchar2",
                            null, false, null, null, null,
                            null, null, "{res:fenladex_sql_on_open_statement}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "ON_OPEN_SQL_START_UTC", "datetime", "datetime", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_sql_on_open_start_utc}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "ON_OPEN_SQL_DURATION_MS", "double", "double", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_sql_on_open_duration_ms}",
                            null, null, null, null, null, true
                        )
                    );


                    // ON_CLOSE_SQL_STATEMENT sits exactly three ids after ON_OPEN_SQL_STATEMENT.
                    // With ID at 100 they are 129 and 126.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "ON_CLOSE_SQL_STATEMENT", "string", "varchar2",
                            null, false, null, null, null,
                            null, null, "{res:fenladex_sql_on_close_statement}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "ON_CLOSE_SQL_START_UTC", "datetime", "datetime", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_sql_on_close_start_utc}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "ON_CLOSE_SQL_DURATION_MS", "double", "double", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_sql_on_close_duration_ms}",
                            null, null, null, null, null, true
                        )
                    );


                    // The three CURRENT_CONTEXT columns go back to length 240 and the short
                    // argument list. They carry no final flag, unlike the connection settings
                    // above them.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "CURRENT_CONTEXT_DESCRIPTION", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_current_context_description}"
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "CURRENT_CONTEXT_NATURAL_KEY", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_current_context_natural_key}"
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "CURRENT_CONTEXT_USER_LOG_ON_CODE", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_current_context_user_log_on_code}"
                        )
                    );

                    // PREVIOUS_CONTEXT_DESCRIPTIONS is the last Add of this case and takes its
                    // highest id. Despite its plural name it is a single varchar2 column with no
                    // length.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PREVIOUS_CONTEXT_DESCRIPTIONS", "string", "varchar2",
                            null, false, null, null, null,
                            null, null, "{res:fenladex_previous_context_descriptions}"
                        )
                    );
                    // Leaves the switch and reaches the shared return true, with idCounter now 36
                    // higher than on entry.
                    break;

                // Collections and Restrictions begin with the same SCHEMA_NAME and COLLECTION_NAME
                // columns, using the same types, length and label keys, but each table takes fresh
                // ids from idCounter for them.
                case "Collections":
                    // Capacity 6 matches the six columns added in this case. Keep it in step when
                    // columns change.
                    result = new DatabaseColumnDefinitionCollection(6);

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "SCHEMA_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_schema_name}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "COLLECTION_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_collection_name}",
                            null, null, null, null, null, true
                        )
                    );

                    // NUMBER_OF_RESTRICTIONS and NUMBER_OF_IDENTIFIER_PARTS pair .NET int32 with
                    // database type "number". Unlike ID and COUNT_TIMES_USED, they pass null
                    // instead of 10 and 0 in the two positions before the label.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "NUMBER_OF_RESTRICTIONS", "int32", "number", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_number_of_restrictions}",
                            null, null, null, null, null, true
                        )
                    );

                    // This column has the same argument pattern as NUMBER_OF_RESTRICTIONS, so the
                    // two differ only in name, label key and id.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "NUMBER_OF_IDENTIFIER_PARTS", "int32", "number", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_number_of_identifier_parts}",
                            null, null, null, null, null, true
                        )
                    );

                    // The two population columns are 240-length varchar2 text and close the table.
                    // POPULATION_STRING takes the sixth and last id of this case.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "POPULATION_MECHANISM", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_population_mechanism}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "POPULATION_STRING", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_population_string}",
                            null, null, null, null, null, true
                        )
                    );
                    // Ends Collections after exactly six Adds. For example, with 20 on entry the
                    // ids are 20 to 25 and the counter leaves at 26.
                    break;


                // Every column of this table uses the long argument list ending in true, and every
                // text column takes length 240.
                case "DataSourceInformation":
                    // Capacity 17 matches the seventeen columns added in this case.
                    result = new DatabaseColumnDefinitionCollection(17);

                    // The spelling COMPOSITE_IDENTIFIER_SEPERATOR_PATTERN is used in both the
                    // column name and the label key, so anything that looks up either one must use
                    // that exact spelling.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "COMPOSITE_IDENTIFIER_SEPERATOR_PATTERN", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_composite_identifier_seperator_pattern}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PRODUCT_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_product_name}",
                            null, null, null, null, null, true
                        )
                    );

                    // PRODUCT_VERSION and PRODUCT_VERSION_NORMALIZED are two separate text
                    // columns. This definition only declares both and does not derive one from the
                    // other.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PRODUCT_VERSION", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_product_version}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PRODUCT_VERSION_NORMALIZED", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_product_version_normalized}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IDENTIFIER_PATTERN", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_identifier_pattern}",
                            null, null, null, null, null, true
                        )
                    );

                    // The numeric codes 0, 1 and 2 of this column are spelled out in the text
                    // argument, which every other column leaves null. Keep this text in step with
                    // the values actually stored.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IDENTIFIER_CASE", "int32", "int32", 
                            null, false,
                            "0: Unknown, the data source has ambiguous rules regarding identifier case and cannot discern this information; " +
                            "1: Insensitive; the data source ignores identifier case when searching the system catalog. The identifiers \"ab\" and \"AB\" will match; " +
                            "2: Sensitive; the data source distinguishes identifier case when searching the system catalog. The identifiers \"ab\" and \"AB\" will not match.", null, null,
                            null, null, "{res:fenladex_identifier_case}",
                            null, null, null, null, null, true
                        )
                    );

                    // GROUP_BY_BEHAVIOR is an int32 like IDENTIFIER_CASE, but it passes null as
                    // its text argument, so its numeric codes are not spelled out here.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "GROUP_BY_BEHAVIOR", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_group_by_behavior}",
                            null, null, null, null, null, true
                        )
                    );

                    // The three parameter marker and name pattern columns are 240-length text. The
                    // only other parameter column, PARAMETER_NAME_MAX_LENGTH, is an int32 and
                    // comes last.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PARAMETER_MARKER_FORMAT", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_parameter_marker_format}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PARAMETER_MARKER_PATTERN", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_parameter_marker_pattern}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PARAMETER_NAME_PATTERN", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_parameter_name_pattern}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "QUOTED_IDENTIFIER_PATTERN", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_quoted_identifier_pattern}",
                            null, null, null, null, null, true
                        )
                    );

                    // QUOTED_IDENTIFIER_CASE is declared as varchar2 text, while IDENTIFIER_CASE
                    // above is an int32 with its codes spelled out, so values of the two columns
                    // are read with different .NET types.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "QUOTED_IDENTIFIER_CASE", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_quoted_identifier_case}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "STATEMENT_SEPARATOR_PATTERN", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_statement_separator_pattern}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "STRING_LITERAL_PATTERN", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_string_literal_pattern}",
                            null, null, null, null, null, true
                        )
                    );

                    // SUPPORTED_JOIN_OPERATORS is an int32 with a null text argument, so whatever
                    // values it carries are not described in this definition.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "SUPPORTED_JOIN_OPERATORS", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_supported_join_operators}",
                            null, null, null, null, null, true
                        )
                    );

                    // ORDER_BY_COLUMNS_IN_SELECT is the only boolean column of this table, and it
                    // uses the native boolean database type.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "ORDER_BY_COLUMNS_IN_SELECT", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_order_by_columns_in_select}",
                            null, null, null, null, null, true
                        )
                    );

                    // PARAMETER_NAME_MAX_LENGTH is the seventeenth and last Add. With idCounter at
                    // 40 on entry it takes id 56, and the counter leaves at 57.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PARAMETER_NAME_MAX_LENGTH", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_parameter_name_max_length}",
                            null, null, null, null, null, true
                        )
                    );
                    // Ends DataSourceInformation, leaving idCounter seventeen higher, and falls
                    // through to the shared return true.
                    break;

                // The columns fall into text names and formats, the numeric PROVIDER_DB_TYPE and
                // COLUMN_SIZE, a run of boolean IS_ columns, two int16 scales and three closing
                // text columns, all using the long argument list ending in true.
                case "DataTypes":
                    // Capacity 24 matches the twenty-four columns added in this case.
                    result = new DatabaseColumnDefinitionCollection(24);
                    // SCHEMA_NAME also appears in Collections and Restrictions. Each occurrence
                    // gets its own id, because idCounter advances per Add, not per name.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "SCHEMA_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_schema_name}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "TYPE_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_type_name}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "CREATE_FORMAT", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_create_format}",
                            null, null, null, null, null, true
                        )
                    );

                    // PROVIDER_DB_TYPE is an int32, while DATA_TYPE below is varchar2 text, so the
                    // two type columns are read with different .NET types.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PROVIDER_DB_TYPE", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_provider_db_type}",
                            null, null, null, null, null, true
                        )
                    );

                    // COLUMN_SIZE is int64, wider than the int32 used for the other counts in
                    // these tables.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "COLUMN_SIZE", "int64", "int64", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_column_size}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "CREATE_PARAMETERS", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_create_parameters}",
                            null, null, null, null, null, true
                        )
                    );

                    // DATA_TYPE is declared as 240-length text, so it holds a string rather than a
                    // number.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "DATA_TYPE", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_data_type}",
                            null, null, null, null, null, true
                        )
                    );

                    // The twelve columns from IS_AUTOINCREMENTABLE to IS_LITERAL_SUPPORTED are all
                    // native booleans with identical arguments apart from name, label key and id,
                    // unlike IS_FREE in PooledConnections.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_AUTOINCREMENTABLE", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_autoincrementable}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_BEST_MATCH", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_best_match}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_CASE_SENSITIVE", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_case_sensitive}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_FIXED_LENGTH", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_fixed_length}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_FIXED_PRECISION_SCALE", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_fixed_precision_scale}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_LONG", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_long}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_NULLABLE", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_nullable}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_SEARCHABLE", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_searchable}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_SEARCHABLE_WITH_LIKE", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_searchable_with_like}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_UNSIGNED", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_unsigned}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_CONCURRENCY_TYPE", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_concurrency_type}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "IS_LITERAL_SUPPORTED", "boolean", "boolean", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_is_literal_supported}",
                            null, null, null, null, null, true
                        )
                    );

                    // MAXIMUM_SCALE and MINIMUM_SCALE are the only int16 columns in these lists.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "MAXIMUM_SCALE", "int16", "int16", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_maximum_scale}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "MINIMUM_SCALE", "int16", "int16", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_minimum_scale}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "LITERAL_PREFIX", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_literal_prefix}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "LITERAL_SUFFIX", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_literal_suffix}",
                            null, null, null, null, null, true
                        )
                    );

                    // NATIVE_DATA_TYPE is the 24th Add, so with idCounter at 50 on entry it gets
                    // id 73 and the counter leaves at 74.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "NATIVE_DATA_TYPE", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_native_data_type}",
                            null, null, null, null, null, true
                        )
                    );
                    // Reaches the shared return true with result holding the 24 DataTypes columns.
                    break;

                // Restrictions repeats the first two columns of Collections and then adds four
                // columns per restriction. Only RESTRICTION_NUMBER among them is numeric.
                case "Restrictions":
                    // Capacity 6 matches the six columns added in this case.
                    result = new DatabaseColumnDefinitionCollection(6);

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "SCHEMA_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_schema_name}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "COLLECTION_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_collection_name}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "RESTRICTION_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_restriction_name}",
                            null, null, null, null, null, true
                        )
                    );

                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "PARAMETER_NAME", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_parameter_name}",
                            null, null, null, null, null, true
                        )
                    );

                    // RESTRICTION_DEFAULT is 240-length text like the name columns, so defaults
                    // are declared as strings whatever the restriction itself refers to.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "RESTRICTION_DEFAULT", "string", "varchar2",
                            240, false, null, null, null,
                            null, null, "{res:fenladex_restriction_default}",
                            null, null, null, null, null, true
                        )
                    );

                    // RESTRICTION_NUMBER is a plain int32 here. The starting-at-1 rule used below
                    // applies to adoNetRestrictions entries when the restriction array is filled,
                    // not to this column definition.
                    result.Add(
                        owner, executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                            idCounter++, "RESTRICTION_NUMBER", "int32", "int32", 
                            null, false, null, null, null,
                            null, null, "{res:fenladex_restriction_number}",
                            null, null, null, null, null, true
                        )
                    );
                    // Ends Restrictions. Like the other fixed cases, it leaves result fully built
                    // and idCounter six higher.
                    break;

                // Any table name that none of the five fixed cases matched lands here, including
                // names that differ from them only in letter case, such as "datatypes".
                default:
                    // Only objects in the main catalog and the "Metadata" schema are described
                    // from the live connection. string.Equals compares ordinally and
                    // case-sensitively, so "metadata" goes to the base class. The built-in cases
                    // above match on the table name alone, whatever catalog or schema the
                    // definition names.
                    if (string.Equals(objectDefinition.CatalogName, MainCatalog) && string.Equals(objectDefinition.SchemaName, "Metadata"))
                    {
                        // Declared outside the try so the catch can report the restriction values
                        // and the finally can release the connection.
                        string[]? restrictionValues = null;
                        // The finally checks this null initial value. Because it is assigned only
                        // after AcquirePooledConnection returns, a failed acquire is never
                        // released.
                        Connection? connection = null;
                        // This try covers acquiring the connection, building the restrictions,
                        // GetSchema and the column mapping, so each of these steps gets the
                        // restriction-values annotation on failure before the outermost catch adds
                        // the table names.
                        try
                        {
                            // The connection comes from the pool under a context carrying the
                            // user's log-on code, the data container alias and a text naming this
                            // method and the object. The last number is handed on as is.
                            connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep,
                                    new ConnectionContext(
                                            GetUserLogOnCode(owner, executionOptions), DataContainerAlias,
                                            $"GetObjectDefinitionFields {objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}",
                                            15412
                                        )
                                );

                            // Collections not listed in adoNetMetadataCollections get an empty
                            // restriction array. Known ones get one slot per restriction.
                            if (adoNetMetadataCollections.TryGetValue(objectDefinition.TableName, out var adoNetMetadataCollection))
                            {
                                // The array has one slot per restriction of the collection, and a
                                // null count gives a length of 0. Slots not set below stay null,
                                // which GetSchema takes as no filter on that restriction. With a
                                // length of 0, any numbered restriction found below falls outside
                                // the array.
                                restrictionValues = new string[adoNetMetadataCollection.NumberOfRestrictions ?? 0];

                                // Only restriction rows whose CollectionName equals this
                                // collection's are used, and == on strings compares ordinally.
                                foreach (var restriction in adoNetRestrictions.Where(
                                             w => w.CollectionName == adoNetMetadataCollection.CollectionName))
                                {
                                    // Rows missing a number or a name are skipped and leave their
                                    // slot null. IsRestrictionFilledForColumnProbe decides which
                                    // of the rest get a value.
                                    if (restriction.RestrictionNumber.HasValue && !string.IsNullOrEmpty(restriction.RestrictionName))
                                    {
                                        // Just a dummy value, only needed for the probes.
                                        if (IsRestrictionFilledForColumnProbe(adoNetMetadataCollection.CollectionName ?? string.Empty,
                                                restriction.RestrictionName))
                                        {
                                            // Restriction numbers count from 1, so the slot is one
                                            // less. For example, restriction number 2 of a
                                            // collection with 4 restrictions goes to index 1. A
                                            // number of 0, or one above NumberOfRestrictions,
                                            // throws here, and the outer catch records the
                                            // restriction values before rethrowing. Only the
                                            // column layout of the returned table is read below,
                                            // never its rows, so the placeholder text does not
                                            // need to match anything that exists.
                                            restrictionValues[restriction.RestrictionNumber.Value - 1] = "some-value";
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Official restrictions: just no values.
                                restrictionValues = new string[] { };
                            }

                            // The pooled wrapper is unwrapped to the provider's native connection,
                            // which supplies the GetSchema call used below.
                            var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

                            // A missing native connection is reported as its own error, not as a
                            // null dereference inside GetSchema.
                            if (nativeConnection == null)
                            {
                                // Thrown inside the inner try, so this error still receives the
                                // restriction values and the table names from the enclosing
                                // catches, and the finally still releases the connection.
                                throw new DraritixSystemException(
                                    owner, executionOptions, "itgenase436",
                                    "Database connection is null."
                                );
                            }

                            // The table name is passed as the ADO.NET metadata collection name, so
                            // tables in the Metadata schema must be named like collections the
                            // provider knows, and the provider throws for other names. The
                            // returned DataTable is disposed when the try block ends, after its
                            // columns have been copied into result.
                            using var schema = nativeConnection.GetSchema(objectDefinition.TableName, restrictionValues);
                            // Counted once before the loop only to size the result collection. The
                            // loop itself walks schema.Columns directly.
                            var columnCount = schema.Columns.Count;

                            // Capacity comes from the native column count. A schema with no
                            // columns yields an empty collection, and the method still returns
                            // true.
                            result = new DatabaseColumnDefinitionCollection(columnCount);
                            // Each DataColumn is mapped and checked inside its own try, so a
                            // failure names the exact column, and the loop stops at the first
                            // column that fails.
                            foreach (DataColumn column in schema.Columns)
                            {
                                // The per-column try records the column name, its type and the
                                // owning table before control leaves the loop. The catch always
                                // rethrows, so no column is skipped and the loop never continues
                                // past a failure.
                                try
                                {
                                    // idCounter is passed by ref so the helper advances it. Ids of
                                    // native columns continue from those already given out and
                                    // follow the order of schema.Columns.
                                    var field = GetDatabaseColumnForAdoNetNativeColumn(owner, executionOptions, objectDefinition, column, ref idCounter);

                                    // A column that maps only to "object" makes the whole call
                                    // fail instead of being skipped. A single unsupported provider
                                    // type therefore leaves the table with no field list at all.
                                    // The error points at table.column.
                                    if (field.DotnetDataType == "object")
                                    {
                                        // The check uses the .NET type name the helper produced,
                                        // so a column that maps to "object" fails here even though
                                        // GetSchema returned it. parameter1 carries table.column
                                        // text; for example, table "Users" and column "Tag" give
                                        // "Users.Tag".
                                        throw new DraritixSystemException(
                                            owner, executionOptions, "itgenase320",
                                            $"The column '{field.Name}' must have a supported data type instead of '{field.DatabaseDataType}' ('{field.DotnetDataType}').",
                                            parameter1: $"{objectDefinition.TableName}.{field.Name}"
                                        );
                                    }

                                    // Fields are added in the order of schema.Columns, so field
                                    // order and ids follow what the provider returns.
                                    result.Add(owner, executionOptions, field);
                                }
                                catch (Exception exp)
                                {
                                    // Column details are added to the same exception before it is
                                    // rethrown, so the outer catches see them, and throw; keeps
                                    // the original stack trace. The table-name key is written
                                    // again by the outermost catch with the object's table name,
                                    // and which value stays depends on AddOrKeepUntyped.
                                    exp.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-column-data-type", column.DataType);
                                    // ColumnName comes from the DataColumn as GetSchema returned
                                    // it, not from the mapped field, so it is recorded even when
                                    // the helper itself threw before a field existed.
                                    exp.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-column-name", column.ColumnName);
                                    // Table?.TableName is the name of the DataTable that GetSchema
                                    // returned. The null-conditional gives null for a column not
                                    // attached to a table, and that null is passed on as the
                                    // value.
                                    exp.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-table-name", column.Table?.TableName);
                                    throw;
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            // restrictionValues is still null if acquiring the connection failed.
                            // It holds the placeholder values if the failure came later.
                            exp.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-restriction-values", StringifyFormat.JoinNull(", ", restrictionValues));
                            // After this single annotation the exception goes on to the outermost
                            // catch, which adds the object's table name and full name.
                            throw;
                        }
                        finally
                        {
                            // connection stays null when AcquirePooledConnection throws, and then
                            // there is nothing to give back. Every acquired connection is returned
                            // here, whether GetSchema succeeds or fails.
                            if (connection != null)
                            {
                                // This runs after the catch has annotated and rethrown, so the
                                // release happens on both success and failure. If
                                // ReleasePooledConnection itself throws, that exception replaces
                                // any exception still pending.
                                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
                            }
                        }
                    }
                    else
                    {
                        // Returns directly, skipping the return true below, so the base class
                        // decides both result and the return value.
                        return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out result);
                    }

                    // Reached only on the Metadata path after every column was added, because the
                    // else branch above has already returned.
                    break;
            }

            // Every path that reaches this line has assigned result, as the NotNullWhen(true)
            // contract on result requires.
            return true;
        }
        catch (Exception exp)
        {
            // Only data is added here. throw; rethrows the same exception object with its stack
            // trace. objectDefinition is not null here, because the check above ran before the
            // try.
            exp.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-table-name", tableName);
            // GetFullQualifiedName is called again inside the catch. If it throws, that exception
            // replaces the one being annotated.
            exp.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-full-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            // After this rethrow the caller cannot use result, but idCounter keeps every increment
            // made before the failure, so a caller that catches and continues sees a gap in the
            // ids.
            throw;
        }
    }
}
