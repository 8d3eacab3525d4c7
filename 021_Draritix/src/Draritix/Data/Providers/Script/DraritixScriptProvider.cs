/*
 * Builds the table catalogue that this Script data provider exposes for querying. The override
 * first lets the generic base class register its own definitions. It then creates four table
 * definitions in MainCatalog: statement executions, runs, operating-system commands and variables.
 * Each one is added to dataContainerMetadata under its fully qualified name and then receives its
 * columns, numbered by its own zero-based counter. RegisterMap is called only after all four
 * tables and their columns are in place. Each column carries two type names, which match except
 * for the string columns and AUDIT_ID.
 */
using Draritix.Data.Providers;
using Draritix.Basics;
using System;

namespace Draritix.Data.Providers.Script;

/// <summary>
/// ADO.NET data/connection provider for interactive query of Script.
/// </summary>
public partial class DraritixScriptProvider: GenericServiceDataProvider
{
  private const string SCRIPT_PROVIDER_NAME = "Script";

  /// <summary>
  /// Each view constant is passed twice to its ObjectDefinition, as the fifth and the eighth
  /// constructor argument. Renaming a constant therefore changes both values and the fully
  /// qualified name under which the table is registered, which can break existing queries that use
  /// the old name.
  /// </summary>
  private const string VIEW_STATEMENT_EXECUTIONS = "StatementExecutions";
  private const string VIEW_RUNS = "Runs";
  private const string VIEW_OS_COMMANDS = "OsCommands";
  private const string VIEW_VARIABLES = "Variables";

  /// <summary>
  /// Registers the object definitions of the provider.
  /// </summary>
  /// <param name="owner">Properties relevant for tracing.</param>
  /// <param name="executionOptions">Options which control the execution of a statement.</param>
  /// <param name="sqlExecutionStep">Progress report in SELECT execution.</param>
  /// <param name="connection">The connection to the data provider.</param>
  /// <param name="dataContainerMetadata">The object definitions to use.</param>
  protected override void RegisterDataContainerMetadata(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection,
    DataContainerMetadata dataContainerMetadata)
  {
    // The base registration runs first, so any definitions supplied by GenericServiceDataProvider
    // are already in dataContainerMetadata before the four Script tables are added after them.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // All four definitions in this method share the same constructor arguments apart from the name
    // constant and the description text. A change to the shared flags or nulls must be made in all
    // four places to keep the tables consistent. The latency and rows-per-minute figures are the
    // static GenericProvider constants, so every table reports identical performance statistics.
    ObjectDefinition rootPlusRelatedObjectsDefinition = new ObjectDefinition(
      owner, executionOptions,
      MainCatalog,
      null,
      VIEW_STATEMENT_EXECUTIONS,
      "table",
      null,
      VIEW_STATEMENT_EXECUTIONS,
      null,
      null,
      null,
      "Statement executions",
      null,
      null,
      null,
      null,
      true,
      false,
      false,
      false,
      null,
      null,
      null,
      false,
      null,
      GenericProvider.STATIC_AVG_LATENCY_MS,
      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
      null,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      null);

    // The key is computed from the definition itself, so it always agrees with the name the object
    // reports. Registration happens before any column is attached. The columns below are added to
    // this same instance afterwards.
    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, rootPlusRelatedObjectsDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), rootPlusRelatedObjectsDefinition);

    // pos is post-incremented on every column, so ID gets position 0, RUN_ID position 1,
    // PARENT_STATEMENT_ID position 2, and so on up to TASK_ID at position 41 for 42 columns in
    // total. Inserting or reordering a line shifts the position of every column below it.
    int pos = 0;

    // The third argument is the first type name and the fourth is the second. For numeric, boolean
    // and datetime columns both are the same, such as int64/int64. String columns pair "string"
    // with "varchar2".
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "ID", "int64", "int64"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "RUN_ID", "int64", "int64"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "PARENT_STATEMENT_ID", "int64", "int64"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "NESTING_LEVEL", "int32", "int32"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "SOURCE_FILE_NAME", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "SEQUENCE_IN_SOURCE", "int32", "int32"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "STATEMENT_TYPE", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "LOCAL_STATEMENT_TYPE", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "SQL_OPERATION", "string", "varchar2"));
    // STATEMENT_TEXT and STATEMENT_TEXT_RAW are two separate string columns. A new column belongs
    // wherever its position should fall, because each line's place in this list alone decides its
    // number.
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "STATEMENT_TEXT", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "STATEMENT_TEXT_RAW", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "STATEMENT_HASH", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "IS_ANONYMIZED", "boolean", "boolean"));
    // The *_UTC columns are declared with the datetime type. The DURATION_MS, CPU_MS, IO_MS,
    // SLEEP_MS and GC_PAUSE_MS columns below use double rather than an integer type.
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "STARTED_UTC", "datetime", "datetime"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "ENDED_UTC", "datetime", "datetime"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "DURATION_MS", "double", "double"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "CPU_MS", "double", "double"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "IO_MS", "double", "double"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "SLEEP_MS", "double", "double"));
    // Byte counts and THREAD_CPU_TIME_NS are int64, whereas the garbage-collection counters a few
    // lines further down are int32.
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "HEAP_BYTES_ALLOCATED", "int64", "int64"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "THREAD_CPU_TIME_NS", "int64", "int64"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "GC_PAUSE_MS", "double", "double"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "GC_COLLECTIONS_GENERATION_0", "int32", "int32"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "GC_COLLECTIONS_GENERATION_1", "int32", "int32"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "GC_COLLECTIONS_GENERATION_2", "int32", "int32"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "ROWS_AFFECTED", "int64", "int64"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "EXECUTION_STEPS", "int32", "int32"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "SESSION_GALVODOR", "int32", "int32"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "ROUND_TRIPS", "int64", "int64"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "BYTES_RECEIVED", "int64", "int64"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "BYTES_SENT", "int64", "int64"));
    // SUCCESSFUL is a boolean column. The error code and message follow it as two separate
    // varchar2 columns.
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "SUCCESSFUL", "boolean", "boolean"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "ERROR_MESSAGE_CODE", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "ERROR_MESSAGE", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "ON_ERROR_MODE", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "DATABASE_FULL_NAME", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "PROVIDER_NAME", "string", "varchar2"));
    // AUDIT_ID is the only column in this method whose two type names differ beyond the
    // string/varchar2 pairing: it is declared as "guid" first and "varchar2" second.
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "AUDIT_ID", "guid", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "FINGERPRINT", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "REQUEST_ID", "string", "varchar2"));
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "MANAGED_THREAD_ID", "int32", "int32"));
    // TASK_ID is the last column of this table, at position 41. A column appended after it would
    // get position 42.
    rootPlusRelatedObjectsDefinition.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, pos++, "TASK_ID", "int32", "int32"));

    // The Runs table repeats the statement-executions constructor call with only VIEW_RUNS and the
    // description changed. No key or relation to the other tables is declared here. Its ID and
    // PARENT_RUN_ID are plain int64 columns like any other.
    ObjectDefinition runsObject = new ObjectDefinition(
      owner, executionOptions,
      MainCatalog,
      null,
      VIEW_RUNS,
      "table",
      null,
      VIEW_RUNS,
      null,
      null,
      null,
      "Runs",
      null,
      null,
      null,
      null,
      true,
      false,
      false,
      false,
      null,
      null,
      null,
      false,
      null,
      GenericProvider.STATIC_AVG_LATENCY_MS,
      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
      null,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      null);

    // Runs is registered under its own fully qualified name before its columns are attached, in
    // the same order as the first table.
    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, runsObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), runsObject);

    // runsPosition is a separate counter, so numbering restarts at 0 for this table and does not
    // continue from the 42 columns above. Here ID is 0 and EXIT_CODE is 10, for 11 columns.
    int runsPosition = 0;

    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "ID", "int64", "int64"));
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "PARENT_RUN_ID", "int64", "int64"));
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "PARENT_STATEMENT_ID", "int64", "int64"));
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "NESTING_LEVEL", "int32", "int32"));
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "SOURCE_FILE_NAME", "string", "varchar2"));
    // SOURCE_KIND and OUTCOME are plain varchar2 columns, and no allowed values are defined for
    // them here.
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "SOURCE_KIND", "string", "varchar2"));
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "STARTED_UTC", "datetime", "datetime"));
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "ENDED_UTC", "datetime", "datetime"));
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "DURATION_MS", "double", "double"));
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "OUTCOME", "string", "varchar2"));
    // EXIT_CODE is int32 here, matching the EXIT_CODE column of OsCommands further down.
    runsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, runsPosition++, "EXIT_CODE", "int32", "int32"));

    // The OsCommands definition uses the same argument pattern as the two tables above. Only
    // VIEW_OS_COMMANDS and the description differ.
    ObjectDefinition osCommandsObject = new ObjectDefinition(
      owner, executionOptions,
      MainCatalog,
      null,
      VIEW_OS_COMMANDS,
      "table",
      null,
      VIEW_OS_COMMANDS,
      null,
      null,
      null,
      "Operating-system commands",
      null,
      null,
      null,
      null,
      true,
      false,
      false,
      false,
      null,
      null,
      null,
      false,
      null,
      GenericProvider.STATIC_AVG_LATENCY_MS,
      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
      null,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      null);

    // Like the other tables, OsCommands is added to the metadata before its columns are created.
    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, osCommandsObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), osCommandsObject);

    // osCommandsPosition starts again at 0. This gives ID position 0 through STDERR_BYTES at
    // position 13, for 14 columns.
    int osCommandsPosition = 0;

    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "ID", "int64", "int64"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "RUN_ID", "int64", "int64"));
    // This table uses STATEMENT_ID, whereas the statement-executions and runs tables name their
    // statement reference PARENT_STATEMENT_ID. Queries that join the tables must use the column
    // name that each table actually has.
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "STATEMENT_ID", "int64", "int64"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "COMMAND", "string", "varchar2"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "ARGUMENTS", "string", "varchar2"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "WORKING_DIRECTORY", "string", "varchar2"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "STARTED_UTC", "datetime", "datetime"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "ENDED_UTC", "datetime", "datetime"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "DURATION_MS", "double", "double"));
    // MAX_DURATION_MS sits beside DURATION_MS as its own double column. TIMED_OUT below is a
    // boolean.
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "MAX_DURATION_MS", "double", "double"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "EXIT_CODE", "int32", "int32"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "TIMED_OUT", "boolean", "boolean"));
    // STDOUT_BYTES and STDERR_BYTES are declared as int64 counts, the same type as BYTES_RECEIVED
    // and BYTES_SENT in the statement-executions table.
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "STDOUT_BYTES", "int64", "int64"));
    osCommandsObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, osCommandsPosition++, "STDERR_BYTES", "int64", "int64"));

    // The Variables definition uses the same constructor arguments once more, with VIEW_VARIABLES
    // and its own description.
    ObjectDefinition variablesObject = new ObjectDefinition(
      owner, executionOptions,
      MainCatalog,
      null,
      VIEW_VARIABLES,
      "table",
      null,
      VIEW_VARIABLES,
      null,
      null,
      null,
      "Scripting variables",
      null,
      null,
      null,
      null,
      true,
      false,
      false,
      false,
      null,
      null,
      null,
      false,
      null,
      GenericProvider.STATIC_AVG_LATENCY_MS,
      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
      null,
      null,
      null,
      true,
      null,
      null,
      null,
      null,
      null);

    // Variables is registered under its fully qualified name before any of its columns are added.
    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, variablesObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), variablesObject);

    // variablesPosition restarts at 0. Unlike the other three tables, this one has no ID column,
    // so NAME takes position 0 and ORIGIN is last at position 7, for 8 columns.
    int variablesPosition = 0;

    // VALUE is declared as varchar2 whatever the variable's own type. That type is held separately
    // in the DATA_TYPE string column, with the IS_ENCRYPTED boolean just before it.
    variablesObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, variablesPosition++, "NAME", "string", "varchar2"));
    variablesObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, variablesPosition++, "VALUE", "string", "varchar2"));
    variablesObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, variablesPosition++, "IS_ENCRYPTED", "boolean", "boolean"));
    variablesObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, variablesPosition++, "DATA_TYPE", "string", "varchar2"));
    variablesObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, variablesPosition++, "DEFINED_UTC", "datetime", "datetime"));
    // DEFINED_BY_STATEMENT_ID and RUN_ID are plain int64 columns, declared the same way as the ID
    // columns of the other tables.
    variablesObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, variablesPosition++, "DEFINED_BY_STATEMENT_ID", "int64", "int64"));
    variablesObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, variablesPosition++, "RUN_ID", "int64", "int64"));
    variablesObject.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, variablesPosition++, "ORIGIN", "string", "varchar2"));

    // RegisterMap runs last, after all four tables and their columns have been added to
    // dataContainerMetadata. Moving it earlier would call it before these definitions exist.
    RegisterMap(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
  }
}
