/*
 * Builds the table specifications for two related customer service logging tables. The first holds
 * one row per logged message. The second holds one row per parameter value of such a message. Each
 * builder starts from NewTableSpecification and sets the table documentation. It then adds its
 * columns one AddColumn call at a time, calls AddDefaultCentralLoggingMetrics, adds its indexes
 * and returns the instance it started with. A parameter row points back to its message through
 * both lgg_id and lgg_uid, and carries the message's retention group in its own partition_key.
 * Owner and execution options go to every call; the provider manager goes only to
 * AddDefaultCentralLoggingMetrics.
 */
using System.Collections;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#pragma warning disable CS1591

namespace Draritix.Data;

/// <summary>
/// Utility methods for the Draritix Customer Service local database, providing definitions
/// of customer service tables, their columns, and associated metadata.
/// </summary>
// ReSharper disable once InconsistentNaming
public static partial class CustomerServiceUtility
{
  #region Public methods

  /// <summary>
  /// Returns the specification of the message logging table. Each row holds the message level, code
  /// and text, plus the session, user interface, machine, licence, billing and tracing context
  /// captured around it. Only three indexes are unique: the id, the original system reference and
  /// the row identifier column. Every other index is non-unique, so duplicate values in searched
  /// columns such as message_uid, request_id or trace_id are accepted.
  /// </summary>
  public static TableSpecification GetCsLoggingTableSpecificationV9(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    IProviderManager            manager)
  {
    // The table name and table code come from class-level constants and go unchanged to
    // NewTableSpecification.
    const string tableName = CsLoggingTableName;
    const string tableCode = CsLoggingTableCode;

    // Starts from the common Draritix text table specification. Every column below is added to
    // this instance, and the same instance is returned.
    var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

    result.Documentation = "Messages which Draritix applications and services logged, with the context of the session, user, installation and licence.";

    #region Columns - Sequence

    // seq is non-nullable, so current senders store -1 instead of leaving it empty. Precision 15
    // with scale 0 makes it a whole number of at most fifteen digits, a range that also holds the
    // negative marker.
    AddColumn(owner, executionOptions, result, "seq",                              "decimal",     precision: 15,     scale: 0, nullable: false, documentation: "Sequence number assigned by older releases of the sender; -1 on messages of current releases.", example: null);

    #endregion

    #region Columns - Level

    // A single character holds the level letter. The same letter decides the last character of
    // partition_key: A and L keep their own letter, and any other letter, such as the E shown,
    // becomes I.
    AddColumn(owner, executionOptions, result, "lvl",                              "char",        maxLength: 1,                  nullable: false, documentation: "Severity of the message: A for audit, D for debug, E for error, F for failure, I for information, L for licence, W for warning or U for unknown.", example: "E");

    #endregion

    #region Columns - Code

    // message_code is kept apart from txt, which stores the text with this code removed. The
    // column is nullable, and the non-unique index cs_lgg_n2 serves lookups by code.
    AddColumn(owner, executionOptions, result, "message_code",                     "string",      maxLength: 250,                nullable: true,  documentation: "Message code of the message.", example: "itgensbe002");

    #endregion

    #region Columns - Text

    // txt is capped at 4000 characters, the same cap given to sql_statement, caller_context and
    // sql_parameters.
    AddColumn(owner, executionOptions, result, "txt",                              "string",      maxLength: 4000,               nullable: true,  example: null,                          documentation: "Text of the message without its leading message code.");

    #endregion

    #region Columns - Context

    // last_nk allows up to 1000 characters, a wider cap than the 250 used for most context strings
    // in this table.
    AddColumn(owner, executionOptions, result, "last_nk",                          "string",      maxLength: 1000,               nullable: true,  example: null,                          documentation: "Natural key of the row last processed before the message was logged.");
    // caller_stack passes 0 as its maximum length, as gui_context and the parameter value column
    // do, rather than a bounded length like the 4000 of other long text. How zero is treated is
    // decided inside AddColumn.
    AddColumn(owner, executionOptions, result, "caller_stack",                     "string",      maxLength: 0,                  nullable: true,  example: null,                          documentation: "Stack trace captured when the message was logged.");
    // The statement text and its parameters are stored in two columns, sql_statement here and
    // sql_parameters further down, each capped at 4000 characters.
    AddColumn(owner, executionOptions, result, "sql_statement",                    "string",      maxLength: 4000,               nullable: true,  example: null,                          documentation: "SQL statement being executed when the message was logged.");

    #endregion

    #region Columns - caller

    // caller_user is the only caller column declared non-nullable, so every row needs a value
    // here. It is taken from the database session when one caused the message, and otherwise from
    // the operating system user of the user interface.
    AddColumn(owner, executionOptions, result, "caller_user",                      "string",      maxLength: 60,                 nullable: false, example: null,                          documentation: "User of the database session that caused the message, or else the operating system user of the user interface.");
    AddColumn(owner, executionOptions, result, "caller_appl_user",                 "string",      maxLength: 60,                 nullable: true,  example: null,                          documentation: "User logged on to the application when the message was logged.");
    AddColumn(owner, executionOptions, result, "caller_os_user",                   "string",      maxLength: 60,                 nullable: true,  example: null,                          documentation: "Operating system user of the database session that caused the message, or else that of the user interface.");
    AddColumn(owner, executionOptions, result, "caller_machine",                   "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Machine of the database session that caused the message, or else the machine running the user interface.");
    AddColumn(owner, executionOptions, result, "caller_module",                    "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Module reported by the database session that caused the message, or else the user interface module.");
    AddColumn(owner, executionOptions, result, "caller_action",                    "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Action reported by the database session that caused the message, or else the user interface action.");
    AddColumn(owner, executionOptions, result, "caller_client_info",               "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Client information reported by the database driver of the session that caused the message.");
    // caller_audsid and caller_sid use precision 10 with scale 0, so each holds a whole number of
    // at most ten digits. Scale is passed last as a named argument, so its position among the
    // arguments does not matter.
    AddColumn(owner, executionOptions, result, "caller_audsid",                    "decimal",     precision: 10,               nullable: true,  example: null,                          documentation: "Oracle auditing session identifier (AUDSID) of the database session that caused the message.", scale: 0);
    AddColumn(owner, executionOptions, result, "caller_context",                   "string",      maxLength: 4000,               nullable: true,  example: null,                          documentation: "Client context reported by the database session that caused the message.");
    // Current releases leave activated_roles empty, so readers should expect nulls here on new
    // rows.
    AddColumn(owner, executionOptions, result, "activated_roles",                  "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Database roles active in the session that caused the message; not filled by current releases.");
    // Precision 5 with scale 0 allows whole numbers up to 99999, which covers the full TCP and UDP
    // port range of 0 to 65535.
    AddColumn(owner, executionOptions, result, "caller_port",                      "decimal",     precision: 5,                nullable: true,  example: null,                          documentation: "Port number of the database session that caused the message.", scale: 0);
    AddColumn(owner, executionOptions, result, "caller_sid",                       "decimal",     precision: 10,               nullable: true,  example: null,                          documentation: "Oracle session identifier (SID) of the database session that caused the message.", scale: 0);
    AddColumn(owner, executionOptions, result, "caller_client_charset",            "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Character set reported by the database driver of the session that caused the message.");
    AddColumn(owner, executionOptions, result, "caller_client_driver",             "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Name of the database driver of the session that caused the message.");
    AddColumn(owner, executionOptions, result, "caller_client_identifier",         "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Client identifier reported by the database driver of the session that caused the message.");
    AddColumn(owner, executionOptions, result, "caller_client_version",            "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Version of the database driver of the session that caused the message.");
    AddColumn(owner, executionOptions, result, "caller_database",                  "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Database name of the session that caused the message.");
    AddColumn(owner, executionOptions, result, "caller_event",                     "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Event reported by the database session that caused the message.");
    AddColumn(owner, executionOptions, result, "caller_language",                  "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Language reported by the database session that caused the message.");
    // caller_logon_time is declared with only a type and nullability. Like the other datetime
    // column, it takes no length, precision or scale.
    AddColumn(owner, executionOptions, result, "caller_logon_time",                "datetime",    nullable: true,  example: null,                          documentation: "Moment the database session that caused the message was established.");
    AddColumn(owner, executionOptions, result, "caller_process",                   "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Operating system process of the database session that caused the message.");
    AddColumn(owner, executionOptions, result, "caller_program",                   "string",      maxLength: 200,                nullable: true,  example: null,                          documentation: "Program name reported by the database session that caused the message.");

    #endregion

    #region Columns - gui

    // gui_context stays nullable because newer senders put this context into the parameter value
    // table instead. Code that reads the user interface context has to look in both places.
    AddColumn(owner, executionOptions, result, "gui_context",                      "string",      maxLength: 0,                  nullable: true,  example: null,                          documentation: "Context of the user interface when the message was logged; newer messages store it as a logging parameter value instead.");
    AddColumn(owner, executionOptions, result, "gui_os_user",                      "string",      maxLength: 60,                 nullable: true,  example: null,                          documentation: "Operating system user running the user interface of the application.");
    // An unknown machine is stored as a question mark, not as null, so a filter on null does not
    // find such rows.
    AddColumn(owner, executionOptions, result, "gui_machine",                      "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Name of the machine running the user interface of the application, or a question mark when unknown.");
    AddColumn(owner, executionOptions, result, "gui_module",                       "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Identifier of the user interface module active when the message was logged.");
    AddColumn(owner, executionOptions, result, "gui_module_name",                  "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Name of the user interface module active when the message was logged.");
    // The module version is capped at 30 characters, far tighter than the 250 allowed for the
    // module identifier and name.
    AddColumn(owner, executionOptions, result, "gui_module_version",              "string",      maxLength: 30,                 nullable: true,  example: null,                          documentation: "Version of the user interface module active when the message was logged.");
    AddColumn(owner, executionOptions, result, "gui_action",                       "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "User interface action being performed when the message was logged.");

    #endregion

    #region Columns - Flags

    // forwarded_flag is a non-nullable boolean documented to start as false when a message is
    // received. Its two Flags regions each hold a single flag.
    AddColumn(owner, executionOptions, result, "forwarded_flag",                   "boolean",     nullable: false, example: null,                          documentation: "Whether the message has been forwarded; false on receipt.");

    #endregion

    #region Columns - App  data

    // site is indexed by cs_lgg_n7 for lookups of the messages of one data container.
    AddColumn(owner, executionOptions, result, "site",                             "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Identifier of the data container the message relates to.");

    #endregion

    #region Columns - Table  reference

    // ref_table and ref_key are meant to be filled together, only when a message concerns one row.
    // ref_table holds a table alias of at most 30 characters, and ref_key holds the key value as
    // text of at most 60.
    AddColumn(owner, executionOptions, result, "ref_table",                        "string",      maxLength: 30,                 nullable: true,  example: null,                          documentation: "Alias of the table the message originates from, when the message relates to one row.");
    AddColumn(owner, executionOptions, result, "ref_key",                          "string",      maxLength: 60,                 nullable: true,  example: null,                          documentation: "Primary key value of the row the message originates from, when the message relates to one row.");

    #endregion

    #region Columns - Flags

    // Like forwarded_flag, acknowledged_flag is non-nullable and starts as false. The non-unique
    // index cs_lgg_n1 serves queries for messages not yet studied.
    AddColumn(owner, executionOptions, result, "acknowledged_flag",                "boolean",     nullable: false, example: null,                          documentation: "Whether the message has been studied; false on receipt.");

    #endregion

    #region Columns - SQL

    AddColumn(owner, executionOptions, result, "sql_parameters",                   "string",      maxLength: 4000,               nullable: true,  example: null,                          documentation: "Parameters of the SQL statement being executed when the message was logged.");

    #endregion

    #region Columns - GUI

    AddColumn(owner, executionOptions, result, "gui_ip_address_internal",          "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "IP address of the machine of the user on its local network.");
    // The external address is stored in IPv6 notation, so an IPv4 address appears in its IPv6
    // form. The 250-character cap is well above the 45 characters of the longest IPv6 text form.
    AddColumn(owner, executionOptions, result, "gui_ip_address_external",          "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "IP address of the machine of the user as seen from the internet, in IPv6 notation.");
    // This port is an int32, unlike the precision-5 decimal used for caller_port. Precision is
    // passed explicitly as null.
    AddColumn(owner, executionOptions, result, "gui_ip_port_external",             "int32",       nullable: true,  documentation: "External port number of the machine of the user when the message was logged.", precision: null, example: null);
    // window_title shares the IUID_COLUMN_MAX_LENGTH cap with the partition, licence, billing,
    // machine, executable and user name columns, so changing that constant resizes all of them
    // together.
    AddColumn(owner, executionOptions, result, "window_title",                     "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  example: null,                          documentation: "Title of the active window when the message was logged.");

    #endregion

    // appl_partition_c is indexed by cs_lgg_n17.
    AddColumn(owner, executionOptions, result, "appl_partition_c",                 "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true, example: null,                          documentation: "Code of the partition the message relates to.");

    // shown_to_user_flag is non-nullable, so every message records whether it reached the user or
    // was only logged.
    AddColumn(owner, executionOptions, result, "shown_to_user_flag",               "boolean",     nullable: false, example: null,                          documentation: "Whether the message was shown to the user, rather than only logged.");

    #region Columns - Draritix

    // draretro is indexed by cs_lgg_n3, and iuid by cs_lgg_n6, for lookups per installation or per
    // user.
    AddColumn(owner, executionOptions, result, "draretro",                             "string",      maxLength: 60,                 nullable: true,  example: null,                          documentation: "Draritix installation identifier of the application that logged the message.");
    AddColumn(owner, executionOptions, result, "iuid",                             "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  example: null,                          documentation: "Draritix user identifier of the person using the application that logged the message.");
    AddColumn(owner, executionOptions, result, "provider_name",                    "string",      maxLength: 100,                nullable: true,   example: "ExactOnline", documentation: "Name of the driver active when the message was logged.");
    // license_code is indexed by cs_lgg_n5. billing_id, which can differ from it, has its own
    // index, cs_lgg_n11.
    AddColumn(owner, executionOptions, result, "license_code",                     "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  example: null,                          documentation: "Code of the licence active when the message was logged.");
    AddColumn(owner, executionOptions, result, "license_key_identifier",           "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  example: null,                          documentation: "Identifier of the licence key active when the message was logged.");

    #endregion

    // These two columns describe the last network hop that delivered the message, not the user's
    // machine. The user's machine is described by the gui_ip columns above. The sender address is
    // indexed by cs_lgg_n8.
    AddColumn(owner, executionOptions, result, "ip_address_external_sender",       "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "IP address of the last network hop that sent the message, in IPv6 notation.");
    AddColumn(owner, executionOptions, result, "ip_port_external_sender",          "int32",       nullable: true,  documentation: "Port number of the last network hop that sent the message.", precision: null, example: null);

    AddColumn(owner, executionOptions, result, "session_id",                       "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Identifier of the session the message was logged in.");
    // date_occurred is non-nullable. When the sender gives no moment, the moment of receipt is
    // stored, so every row can be sorted and searched through cs_lgg_n12. Values are in UTC.
    AddColumn(owner, executionOptions, result, "date_occurred",                    "datetime",    nullable: false, example: null, documentation: "Moment the message occurred in UTC, or the moment of receipt when the sender provided none.");
    AddColumn(owner, executionOptions, result, "partition_key",                    "string",      maxLength: 30,                 nullable: false, example: "202610I", documentation: "Retention group of the message: the year and month it occurred, followed by A for audit, L for licence or I for any other level.");

    // billing_id and billing_reference each have a non-unique index, cs_lgg_n11 and cs_lgg_n13.
    AddColumn(owner, executionOptions, result, "billing_id",                       "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  example: null,                          documentation: "Identifier used to bill the message, which can deviate from the licence code.");
    AddColumn(owner, executionOptions, result, "billing_reference",                "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  example: null,                          documentation: "Free-text reference accompanying the billing identifier.");

    AddColumn(owner, executionOptions, result, "pool_identity",                    "string",      maxLength: 60,                 nullable: true,          example: null,                          documentation: "Pool identity the message is attributed to.");

    // party_uid is the only nullable guid column in this table.
    AddColumn(owner, executionOptions, result, "party_uid",                        "guid",        nullable: true,                                          documentation: "Unique identifier of the party the message is attributed to.", example: null);
    // The row identifier column is named by the constant CsUnmappedIuidsTableCode rather than a
    // literal. The unique index cs_lgg_uk_uid and the parameter table's own identifier column use
    // the same constant, so all of them follow it if it changes.
    AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode,           "guid",        nullable: false,                                         example: null,                          documentation: "Unique identifier of the logging row, assigned on receipt.");
    // message_uid is not unique. A message relayed through several servers arrives once per server
    // with the same value, and each copy gets its own row identifier. The index
    // cs_lgg_n15_message_uid lets those copies be grouped.
    AddColumn(owner, executionOptions, result, "message_uid",                      "guid",        nullable: false,                                         example: null,                          documentation: "Identifier the sender assigned to the message, shared by the copies received from several servers in a chain.");
    AddColumn(owner, executionOptions, result, "client_id",                        "string",      maxLength: 250,                nullable: true,  example: null,                          documentation: "Identifier of the OAuth client that logged the message, when applicable.");
    AddColumn(owner, executionOptions, result, "request_id",                       "string",      maxLength: 60,                 nullable: true,  example: null,                          documentation: "Identifier of the request that raised the message.");
    // A W3C trace id is written as 32 hexadecimal characters, which is why the cap is exactly 32.
    // cs_lgg_n18 finds every message of one trace.
    AddColumn(owner, executionOptions, result, "trace_id",                         "string",      maxLength: 32,                 nullable: true,  example: null,                          documentation: "W3C trace id of the work that raised the message; empty for senders before release 28.0.");
    // Thread and task ids fit in int32, while process_id below is declared int64.
    AddColumn(owner, executionOptions, result, "managed_thread_id",                "int32",       nullable: true,  documentation: "Identifier of the thread that logged the message.", example: null);
    AddColumn(owner, executionOptions, result, "task_id",                          "int32",       nullable: true,  documentation: "Identifier of the task that logged the message.", example: null);
    AddColumn(owner, executionOptions, result, "machine_name_full",                "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  documentation: "Fully qualified name of the machine that logged the message.", example: null);
    AddColumn(owner, executionOptions, result, "executable_name",                  "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  documentation: "File name of the executable that logged the message.", example: null);
    AddColumn(owner, executionOptions, result, "user_name",                        "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: true,  documentation: "Operating system user that logged the message.", example: null);
    AddColumn(owner, executionOptions, result, "process_id",                       "int64",       nullable: true,  documentation: "Operating system identifier of the process that logged the message.", precision: null, example: null);

    // Adds the shared central logging columns after all table-specific columns and before the
    // indexes. This table passes false as the first flag, where the parameter table passes true;
    // both pass true as the second.
    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

    // ID_COLUMN, ORIG_SYSTEM_REFERENCE and DATE_CREATED_COLUMN are indexed here and in cs_lgg_n4,
    // although no AddColumn call in this method adds them.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_pk",                true, ID_COLUMN));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_uk_ose",            true, ORIG_SYSTEM_REFERENCE));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_uk_uid",            true, CsUnmappedIuidsTableCode));
    // Non-unique on purpose: copies of one message received through a chain of servers share
    // message_uid.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n15_message_uid",   false, "message_uid"));
    // request_id is non-unique, so all messages raised by one request can be found together.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n16_request_id",    false, "request_id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n17",               false, "appl_partition_c"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n18",               false, "trace_id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n1",                false, "acknowledged_flag"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n2",                false, "message_code"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n3",                false, "draretro"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n4",                false, DATE_CREATED_COLUMN));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n5",                false, "license_code"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n6",                false, "iuid"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n7",                false, "site"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n8",                false, "ip_address_external_sender"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n9",                false, "gui_os_user"));
    // Indexing partition_key lets all rows of one retention group be selected by that key alone.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n10",               false, "partition_key"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n11",               false, "billing_id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n12",               false, "date_occurred"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n13",               false, "billing_reference"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n14",               false, "pool_identity"));
    // The index names cs_lgg_n15 and cs_lgg_n16 differ from cs_lgg_n15_message_uid and
    // cs_lgg_n16_request_id only by their suffix. All four are separate indexes.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n15",               false, "client_id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lgg_n16",               false, "session_id"));

    return result;
  }

  /// <summary>
  /// Returns the specification of the table holding parameter values of logged messages, one row
  /// per parameter code per message. Each row names its message twice, by lgg_id and by lgg_uid,
  /// and repeats the message's partition_key. The unique index cs_lpe_nk allows only one value per
  /// code within one message.
  /// </summary>
  public static TableSpecification GetCsLggParameterValuesTableSpecificationV9(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    IProviderManager            manager)
  {
    // The name and code come from class-level constants, as for the logging table.
    const string tableName = CsLggParameterValuesTableName;
    const string tableCode = CsLggParameterValuesTableCode;

    var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

    result.Documentation = "Parameter values of a logged message, such as exception properties and the trace of the client.";

    #region Columns - Reference to logging

    // lgg_id is a decimal given no precision or scale, unlike the sized decimals of the logging
    // table. It holds the id of the owning cs_logging row and is indexed by cs_lpe_n1.
    AddColumn(owner, executionOptions, result, "lgg_id",                           "decimal",     nullable: false,                                        example: null,                         documentation: "Logging ID in cs_logging the parameter value belongs to.");
    // lgg_uid links to the same owning row through its guid row identifier, indexed by cs_lpe_n5,
    // so a parameter can be matched to its message by either key.
    AddColumn(owner, executionOptions, result, "lgg_uid",                          "guid",        nullable: false,                                        example: null,                         documentation: "Unique identifier of the logging row in cs_logging the parameter value belongs to.");

    #endregion

    #region Columns - Code

    // code is non-nullable because it is half of the unique key cs_lpe_nk. The sample value is the
    // code of one exception property.
    AddColumn(owner, executionOptions, result, "code",                             "string",      maxLength: IUID_COLUMN_MAX_LENGTH, nullable: false,  documentation: "Code of the parameter.", example: "draritix-exception-gui-module");

    #endregion

    #region Columns - Value

    // value passes 0 as its maximum length, the same as caller_stack and gui_context in the
    // logging table.
    AddColumn(owner, executionOptions, result, "value",                            "string",      maxLength: 0,                  nullable: true,   example: null,                         documentation: "Value of the parameter as text.");

    #endregion

    // partition_key repeats the retention group of the owning message. A parameter of a message in
    // group 202610I carries 202610I as well, so both rows fall in the same group.
    AddColumn(owner, executionOptions, result, "partition_key",                    "string",      maxLength: 30,                 nullable: false,  documentation: "Retention group of the logging row the parameter value belongs to.", example: "202610I");
    // The parameter row gets its own guid in the column named by CsUnmappedIuidsTableCode,
    // separate from lgg_uid, which names its message.
    AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode,           "guid",        nullable: false,                                        example: null,                         documentation: "Unique identifier of the parameter value, assigned on receipt.");

    // Here the first flag is true, where the logging table passes false. The second flag is true
    // for both tables.
    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, true, true);

    // As in the logging table, the id, original system reference and row identifier columns get
    // unique indexes.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_pk",               true, ID_COLUMN));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_uk_ose",           true, ORIG_SYSTEM_REFERENCE));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_uk_uid",           true, CsUnmappedIuidsTableCode));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_n1",               false, "lgg_id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_n2",               false, "code"));
    // cs_lpe_n3 and cs_lpe_n4 both lead with partition_key, so searches inside one retention group
    // can narrow further by code or by id.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_n3",               false, "partition_key", "code"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_n4",               false, "partition_key", ID_COLUMN));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_n5",               false, "lgg_uid"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_n6",               false, DATE_CREATED_COLUMN));
    // Because the pair lgg_id and code is unique, a message carries each parameter code at most
    // once. A second draritix-exception-gui-module value for the same lgg_id breaks this index,
    // while the same code under different lgg_id values is allowed.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_lpe_nk",               true,  "lgg_id", "code"));

    return result;
  }

  #endregion
}
