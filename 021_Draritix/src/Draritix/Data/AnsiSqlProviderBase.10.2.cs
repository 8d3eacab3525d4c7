/*
 * Builds the column definitions for metadata tables that an ANSI SQL provider exposes. Five table
 * names (PooledConnections, Collections, DataSourceInformation, DataTypes, Restrictions) get
 * fixed, hard-coded column lists. Any other table in the MainCatalog catalog's "Metadata" schema
 * is described live: a pooled connection is borrowed, restriction values are built from the cached
 * ADO.NET collection and restriction lists, and the columns of the DataTable returned by ADO.NET
 * GetSchema are converted one by one. Everything else is passed to the base provider. One ref
 * counter numbers every column created, and failures pick up context in nested catch blocks before
 * being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

public abstract partial class AnsiSqlProviderBase
  : GenericConnectionDataProvider
{
  /// <summary>
  /// Fills result with the column definitions for objectDefinition and advances idCounter by one
  /// for each column created here. Every path through this override returns true, except the
  /// delegation to the base class, whose return value is passed through unchanged.
  /// NotNullWhen(true) tells callers that result is non-null whenever true comes back. Every
  /// exception is rethrown with extra entries in Exception.Data. None is swallowed, so a caller
  /// never gets false because a lookup here failed.
  /// </summary>
  protected override bool GetObjectDefinitionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, ref int idCounter, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection result)
  {
    // This check sits outside the try on purpose. The outer catch calls
    // objectDefinition.GetFullQualifiedName, which would throw a second exception if a null
    // definition reached it. So a missing definition fails here with its own error code, without
    // the annotations below.
    if (objectDefinition == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenase039", "The object definition is missing for the system table metadata retrieval.");
    }
    // The table name is read once. It drives the switch below and is also recorded by the outer
    // catch, so the annotation always shows the exact value that was matched.
    string tableName = objectDefinition.TableName;

    // The try covers all three routes: the hard-coded lists, the live GetSchema query, and the
    // delegation to the base class. Exceptions from each of them get the table and full-name
    // annotations in the outer catch.
    try
    {
      // A C# switch on a string compares ordinally and case-sensitively, so "pooledconnections"
      // would fall to default. The fixed lists are chosen by table name alone, before any catalog
      // or schema check. A table with one of these five names in any catalog or schema gets the
      // same hard-coded columns.
      switch (tableName)
      {
        // Columns that describe the state of pooled connections: usage counts and durations, UTC
        // timestamps, the native connection's settings, the statements run on open and close, and
        // the current and previous context.
        case "PooledConnections":
          // Each call builds a new collection. Nothing is cached, so repeated calls for the same
          // table produce fresh column objects with new IDs.
          result = new DatabaseColumnDefinitionCollection(32);
          // idCounter++ is a post-increment, so this column receives the counter's current value
          // and the counter then moves on. If idCounter enters as 100, ID gets 100, UID gets 101,
          // and so on in the order of the Add calls. Reordering these lines changes the IDs each
          // column receives.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ID", "int32", "number", null, false, null, null, null, (short)10, (short)0, "{res:fenladex_id}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // Guid, datetime and boolean columns pass null in the two short arguments that the
          // numeric columns such as ID fill with (short)10 and (short)0.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "UID", "guid", "guid", null, false, null, null, null, null, null, "{res:fenladex_uid}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IN_USE", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_in_use}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // This column and DURATION_USED_MS share the "number" database type and the (short)10,
          // (short)0 pair with ID. DURATION_USED_MS differs only in carrying an int64 .NET type
          // rather than int32.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "COUNT_TIMES_USED", "int32", "number", null, false, null, null, null, (short)10, (short)0, "{res:fenladex_number_times_used}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DURATION_USED_MS", "int64", "number", null, false, null, null, null, (short)10, (short)0, "{res:fenladex_duration_used_ms}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CREATED_UTC", "datetime", "datetime", null, false, null, null, null, null, null, "{res:fenladex_date_created}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "LAST_USE_START_UTC", "datetime", "datetime", null, false, null, null, null, null, null, "{res:fenladex_last_use_start}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "LAST_USE_END_UTC", "datetime", "datetime", null, false, null, null, null, null, null, "{res:fenladex_last_use_end}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "LAST_USE_DURATION_MS", "int64", "number", null, false, null, null, null, (short)10, (short)0, "{res:fenladex_last_use_duration_ms}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // IS_FREE keeps a boolean .NET type but declares the database type "char" with length 1.
          // Its later boolean argument is false rather than null, like USAGE_PERCENTAGE and
          // CONNECTION_TIMEOUT_SEC below.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_FREE", "boolean", "char", 1, false, null, null, null, null, null, "{res:fenladex_is_free}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "USAGE_PERCENTAGE", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_usage_percentage}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // From here on, several integer columns use the same name for the .NET and database type
          // (int64/int64, int32/int32) rather than "number". They pass null in the two short
          // arguments.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "FRESH_NATIVE_DB_CONNECTIONS_CREATED", "int64", "int64", null, false, null, null, null, null, null, "{res:fenladex_fresh_native_db_connection_creted}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "REPLACEMENT_NATIVE_DB_CONNECTIONS_CREATED", "int64", "int64", null, false, null, null, null, null, null, "{res:fenladex_replacement_native_db_connection_creted}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "NATIVE_DB_CONNECTION_HASH_CODE", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_native_db_connection_hash_code}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // DATABASE is a string column with an explicit length of 240 and true in the later
          // boolean position. Most of the remaining string columns pass true there as well.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DATABASE", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_database}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SERVER_VERSION", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_server_version}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CONNECTION_TIMEOUT_SEC", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_connection_timeout_sec}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // STATE passes null as its length, unlike DATABASE and SERVER_VERSION, which pass 240.
          // The string columns from here to ON_CLOSE_SQL_DURATION_MS mostly carry no length.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "STATE", "string", "varchar2", null, false, null, null, null, null, null, "{res:fenladex_state}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "COMMAND_TIMEOUT_SEC", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_command_timeout_sec}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PORT_NUMBER", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_port_number}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PROCESS_ID", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_process_id}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TIMEZONE", "string", "varchar2", null, false, null, null, null, null, null, "{res:fenladex_timezone}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "USER_NAME", "string", "varchar2", null, false, null, null, null, null, null, "{res:fenladex_user_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "WORKSTATION", "string", "varchar2", null, false, null, null, null, null, null, "{res:fenladex_workstation}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PACKET_SIZE", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_packet_size}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DRIVER", "string", "varchar2", null, false, null, null, null, null, null, "{res:fenladex_driver}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // The ON_OPEN_SQL and ON_CLOSE_SQL groups each describe one statement with three
          // columns: its text, its UTC start time, and its duration in milliseconds.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ON_OPEN_SQL_STATEMENT", "string", "varchar2", null, false, null, null, null, null, null, "{res:fenladex_sql_on_open_statement}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ON_OPEN_SQL_START_UTC", "datetime", "datetime", null, false, null, null, null, null, null, "{res:fenladex_sql_on_open_start_utc}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ON_OPEN_SQL_DURATION_MS", "int64", "int64", null, false, null, null, null, null, null, "{res:fenladex_sql_on_open_duration_ms}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ON_CLOSE_SQL_STATEMENT", "string", "varchar2", null, false, null, null, null, null, null, "{res:fenladex_sql_on_open_statement}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ON_CLOSE_SQL_START_UTC", "datetime", "datetime", null, false, null, null, null, null, null, "{res:fenladex_sql_on_close_start_utc}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ON_CLOSE_SQL_DURATION_MS", "int64", "int64", null, false, null, null, null, null, null, "{res:fenladex_sql_on_close_duration_ms}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // The three CURRENT_CONTEXT columns are bounded at 240 characters.
          // PREVIOUS_CONTEXT_DESCRIPTIONS at the end passes null as its length.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CURRENT_CONTEXT_DESCRIPTION", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_current_context_description}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CURRENT_CONTEXT_NATURAL_KEY", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_current_context_natural_key}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CURRENT_CONTEXT_USER_LOG_ON_CODE", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_current_context_user_log_on_code}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PREVIOUS_CONTEXT_DESCRIPTIONS", "string", "varchar2", null, false, null, null, null, null, null, "{res:fenladex_previous_context_descriptions}", null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // Leaving the switch reaches the final return true inside the try.
          break;

        // Six string and int32 columns. SCHEMA_NAME and COLLECTION_NAME open both this list and
        // the Restrictions list, with identical definitions apart from their IDs.
        case "Collections":
          // The number passed to the constructor is 6, the same as the number of columns added in
          // this case.
          result = new DatabaseColumnDefinitionCollection(6);
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SCHEMA_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_schema_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "COLLECTION_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_collection_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // Both counts use the .NET type int32 with database type "number". They pass null in the
          // two short arguments, unlike the "number" columns in the PooledConnections list.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "NUMBER_OF_RESTRICTIONS", "int32", "number", null, false, null, null, null, null, null, "{res:fenladex_number_of_restrictions}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "NUMBER_OF_IDENTIFIER_PARTS", "int32", "number", null, false, null, null, null, null, null, "{res:fenladex_number_of_identifier_parts}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "POPULATION_MECHANISM", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_population_mechanism}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "POPULATION_STRING", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_population_string}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          break;

        // Seventeen columns that describe a data source: product name and version strings,
        // identifier, parameter, quoting and statement patterns, and a few integer and boolean
        // flags.
        case "DataSourceInformation":
          result = new DatabaseColumnDefinitionCollection(17);
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "COMPOSITE_IDENTIFIER_SEPERATOR_PATTERN", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_composite_identifier_seperator_pattern}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PRODUCT_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_product_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PRODUCT_VERSION", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_product_version}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PRODUCT_VERSION_NORMALIZED", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_product_version_normalized}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IDENTIFIER_PATTERN", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_identifier_pattern}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // This is the only column in the method that passes a descriptive text, listing the
          // codes 0, 1 and 2, in the argument that follows the first false. Every other column
          // passes null there.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IDENTIFIER_CASE", "int32", "int32", null, false, "0: Unknown, the data source has ambiguous rules regarding identifier case and cannot discern this information; 1: Insensitive; the data source ignores identifier case when searching the system catalog. The identifiers \"ab\" and \"AB\" will match; 2: Sensitive; the data source distinguishes identifier case when searching the system catalog. The identifiers \"ab\" and \"AB\" will not match.", null, null, null, null, "{res:fenladex_identifier_case}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "GROUP_BY_BEHAVIOR", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_group_by_behavior}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PARAMETER_MARKER_FORMAT", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_parameter_marker_format}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PARAMETER_MARKER_PATTERN", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_parameter_marker_pattern}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PARAMETER_NAME_PATTERN", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_parameter_name_pattern}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "QUOTED_IDENTIFIER_PATTERN", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_quoted_identifier_pattern}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "QUOTED_IDENTIFIER_CASE", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_quoted_identifier_case}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "STATEMENT_SEPARATOR_PATTERN", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_statement_separator_pattern}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "STRING_LITERAL_PATTERN", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_string_literal_pattern}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SUPPORTED_JOIN_OPERATORS", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_supported_join_operators}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // The only boolean column in the DataSourceInformation list. Its boolean .NET type maps
          // to the database type "boolean".
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ORDER_BY_COLUMNS_IN_SELECT", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_order_by_columns_in_select}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PARAMETER_NAME_MAX_LENGTH", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_parameter_name_max_length}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          break;

        // Twenty-four columns describe one data type each. They cover names and create formats,
        // the provider type code, the column size, a run of boolean capability flags, scale
        // limits, and literal prefix and suffix strings.
        case "DataTypes":
          result = new DatabaseColumnDefinitionCollection(24);
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SCHEMA_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_schema_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "TYPE_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_type_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CREATE_FORMAT", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_create_format}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PROVIDER_DB_TYPE", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_provider_db_type}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // COLUMN_SIZE is the only int64 column in this list.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "COLUMN_SIZE", "int64", "int64", null, false, null, null, null, null, null, "{res:fenladex_column_size}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CREATE_PARAMETERS", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_create_parameters}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DATA_TYPE", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_data_type}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // Thirteen consecutive boolean columns follow, each using "boolean" for both the .NET
          // and the database type.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_AUTOINCREMENTABLE", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_autoincrementable}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_BEST_MATCH", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_best_match}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_CASE_SENSITIVE", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_case_sensitive}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_FIXED_LENGTH", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_fixed_length}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_FIXED_PRECISION_SCALE", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_fixed_precision_scale}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_LONG", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_long}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_NULLABLE", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_nullable}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_SEARCHABLE", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_searchable}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_SEARCHABLE_WITH_LIKE", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_searchable_with_like}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_UNSIGNED", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_unsigned}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_CONCURRENCY_TYPE", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_concurrency_type}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IS_LITERAL_SUPPORTED", "boolean", "boolean", null, false, null, null, null, null, null, "{res:fenladex_is_literal_supported}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          // MAXIMUM_SCALE and MINIMUM_SCALE are the only int16 columns in the method.
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MAXIMUM_SCALE", "int16", "int16", null, false, null, null, null, null, null, "{res:fenladex_maximum_scale}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MINIMUM_SCALE", "int16", "int16", null, false, null, null, null, null, null, "{res:fenladex_minimum_scale}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "LITERAL_PREFIX", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_literal_prefix}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "LITERAL_SUFFIX", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_literal_suffix}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "NATIVE_DATA_TYPE", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_native_data_type}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          break;

        // Six columns. RESTRICTION_NUMBER is the only non-string column, and the live branch below
        // also reads a restriction number from adoNetRestrictions, as a one-based position.
        case "Restrictions":
          result = new DatabaseColumnDefinitionCollection(6);
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "SCHEMA_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_schema_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "COLLECTION_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_collection_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RESTRICTION_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_restriction_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "PARAMETER_NAME", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_parameter_name}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RESTRICTION_DEFAULT", "string", "varchar2", 240, false, null, null, null, null, null, "{res:fenladex_restriction_default}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RESTRICTION_NUMBER", "int32", "int32", null, false, null, null, null, null, null, "{res:fenladex_restriction_number}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null));
          break;

        // Reached for every table name not listed above. It either queries the database's own
        // schema or delegates to the base class.
        default:
        {
          // The static string.Equals(string, string) compares ordinally and returns false, not an
          // exception, when either side is null. So a definition with no catalog or schema goes to
          // the base class.
          if (string.Equals(objectDefinition.CatalogName, MainCatalog)
              && string.Equals(objectDefinition.SchemaName, "Metadata"))
          {
            // Both variables are declared before the try so the catch and finally blocks can see
            // them. A null connection means none was acquired, so finally must not release one. A
            // null restrictionValues means the failure came before the array was built.
            string[] restrictionValues = null;
            Connection connection = null;

            try
            {
              // Borrows a connection from the pool under a context made of the user log-on code,
              // the data container alias and a description naming the object. The finally block
              // below returns the connection whether the schema read succeeds or throws.
              connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), DataContainerAlias, $"GetObjectDefinitionFields {objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}", 10241));

              // adoNetMetadataCollections is looked up by the exact table name. If the name is
              // absent, the query runs with an empty restriction array.
              if (adoNetMetadataCollections.TryGetValue(objectDefinition.TableName, out var adoNetMetadataCollection))
              {
                // The array length is NumberOfRestrictions, or 0 when that value is null. All
                // entries start as null, and GetSchema treats a null restriction value as no
                // filter for that position.
                restrictionValues = new string[adoNetMetadataCollection.NumberOfRestrictions.GetValueOrDefault()];

                // Only restriction entries whose CollectionName equals this table take part.
                // Entries with a null CollectionName are excluded before the comparison.
                foreach (var restriction in adoNetRestrictions.Where(restriction => restriction.CollectionName is not null && restriction.CollectionName == objectDefinition.TableName))
                {
                  // A restriction is filled only when it has a number and its RestrictionName
                  // appears in usedParameterNames. Every other position stays null and so stays
                  // unfiltered.
                  if (restriction.RestrictionNumber is not null
                      && usedParameterNames.Contains(restriction.RestrictionName))
                  {
                    // RestrictionNumber is one-based. For a collection with NumberOfRestrictions 4
                    // and a used restriction numbered 3, the array becomes [null, null,
                    // "some-value", null]. A number of 0, or one greater than the array length,
                    // throws IndexOutOfRangeException, which the catch below annotates.
                    restrictionValues[restriction.RestrictionNumber.Value - 1] = "some-value";
                  }
                }
              }
              else
              {
                // An empty array passes no restriction values, so GetSchema returns the collection
                // without filtering.
                restrictionValues = new string[0];
              }

              // Unwraps the ADO.NET connection from the pooled Connection. It can be null, so the
              // next check turns that case into a system exception, which is annotated and
              // rethrown by the catch below like any other failure.
              var connectionDb = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

              if (connectionDb is null)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenase436", "Database connection is null.");
              }

              // DbConnection.GetSchema returns a DataTable, and the using block disposes it once
              // its columns have been read. Only the table's column structure is used, never its
              // rows, so the result describes the shape of the schema collection rather than its
              // contents.
              using (var schemaInformation = connectionDb.GetSchema(objectDefinition.TableName, restrictionValues))
              {
                // The column count of the returned table is passed to the constructor of the
                // result collection.
                int schemaInformationColumnCount = schemaInformation.Columns.Count;

                // result is assigned here, inside the using block. If GetSchema or the conversion
                // below throws, the method never returns normally, so the out parameter's state on
                // failure does not matter to callers.
                result = new DatabaseColumnDefinitionCollection(schemaInformationColumnCount);

                // Columns are converted in the DataTable's order, so IDs follow that order.
                foreach (DataColumn columnSchema in schemaInformation.Columns)
                {
                  try
                  {
                    // Converts the ADO.NET DataColumn into this library's column type and uses the
                    // same ref counter. IDs therefore continue without gaps from any hard-coded
                    // columns created earlier with the same counter.
                    var databaseColumn = GetDatabaseColumnForAdoNetNativeColumn(owner, executionOptions, objectDefinition, columnSchema, ref idCounter);

                    // A column whose .NET type comes back as "object" is rejected rather than
                    // added. Its name, database type and "table.column" path go into the
                    // exception.
                    if (databaseColumn.DotnetDataType == "object")
                    {
                      throw new DraritixSystemException(owner, executionOptions, "itgenase320", $"The column '{databaseColumn.Name}' must have a supported data type instead of '{databaseColumn.DatabaseDataType}' ('{databaseColumn.DotnetDataType}').", null, null, $"{objectDefinition.TableName}.{databaseColumn.Name}");
                    }

                    // Reached only for columns that converted with a supported type. The first
                    // failing column ends the whole method, so partial results are never returned.
                    result.Add(owner, executionOptions, databaseColumn);
                  }
                  catch (Exception ex)
                  {
                    // The inner catch records the failing column's .NET type, its name, and the
                    // name of the table it belongs to. The null-conditional operator guards the
                    // table name, since a DataColumn may have no owning table.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-column-data-type", columnSchema.DataType);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-column-name", columnSchema.ColumnName);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-table-name", columnSchema.Table?.TableName);

                    // A bare throw rethrows the same exception with its original stack trace. The
                    // outer catch then adds the restriction values on top of these column entries.
                    throw;
                  }
                }
              }
            }
            catch (Exception ex)
            {
              // Adds the restriction values used for the query, joined with ", ".
              // restrictionValues is still null when the failure happened before the array was
              // built, for example in AcquirePooledConnection.
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-restriction-values", Draritix.Basics.StringifyFormat.JoinNull(", ", restrictionValues));
              
              throw;
            }
            finally
            {
              // The connection is null when acquisition itself threw, and then there is nothing to
              // release. Otherwise it goes back to the pool on success and on failure alike.
              if (connection is not null)
              {
                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
              }
            }
          }
          else
          {
            // Objects outside the main catalog's Metadata schema are described by the base
            // provider. Its result and return value are passed through unchanged, and its
            // exceptions still reach the outer catch below.
            return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out result);
          }

          // Reached only after the live schema branch has filled result. Control then falls to
          // return true.
          break;
        }
      }

      // Reached by the five hard-coded cases and the live schema branch. Only the base-class route
      // returns from elsewhere.
      return true;
    }
    catch (Exception ex)
    {
      // The outermost catch stamps every failure from any route with the switched table name. The
      // inner column catch writes under the same table-name key first, with the DataColumn's table
      // name.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-table-name", tableName);
      // objectDefinition cannot be null here, because the check before the try throws first.
      // Computing the full name can still throw if the failure came from that same call inside the
      // live schema branch.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-fields-full-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

      // Rethrows the original exception object, so callers see the first error with all
      // annotations from the inner levels attached.
      throw;
    }
  }
}
