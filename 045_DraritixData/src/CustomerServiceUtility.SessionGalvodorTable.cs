/*
 * Builds the specification of a logging table that holds one row per call a session made to a
 * platform. Each row records who made the call and where, how long it took, how much data it
 * moved, the client environment and cache use, and how the call is attributed for billing. The
 * method creates the specification from the table's name and code constants, adds the columns
 * through AddColumn, then adds the default central logging metrics. It then registers unique and
 * non-unique indexes and returns the result. The owner and execution options are passed unchanged
 * to every helper and constructor, while the provider manager is used only by the metrics step.
 */
using System;
using Draritix.Basics;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Assembles the specification in three phases: columns, default metrics, then indexes. The
    /// method keeps no state of its own, so its result depends only on its arguments and on the
    /// constants and helpers of CustomerServiceUtility. The manager argument is needed only for the
    /// metrics call, but callers must still supply it alongside owner and executionOptions.
    /// </summary>
    public static TableSpecification GetCsSessionGalvodorTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        // Both values are unqualified members of CustomerServiceUtility, because a static class
        // cannot inherit them and no static import is present. Renaming the table therefore means
        // changing those constants, not this method.
        string tableUiName = CsSessionGalvodorTableName;
        string tableCode   = CsSessionGalvodorTableCode;

        // The name and code go into the specification here, before any column is added. Every
        // later AddColumn and IndexSpecification call receives this same object.
        var tableSpecification = NewTableSpecification(owner, executionOptions, tableUiName, tableCode);
        // This text describes the table as a whole. Each column gets its own text through the
        // documentation argument of AddColumn.
        tableSpecification.Documentation = "Calls which sessions made to platforms, with the duration, volume and attribution of each call.";

        // Each AddColumn call passes, after the specification, these arguments in order: the
        // column name, a type name, a length slot filled for string columns, two numeric slots
        // filled for decimal columns, and a boolean. Four nulls follow, then the documentation
        // text, an example value and a final null. The boolean is false here and for the other
        // identifying columns, and true for columns whose text says they can be empty, such as
        // error_message or trace_id.
        AddColumn(owner, executionOptions, tableSpecification, "draretro", "string", 60, null, null, false, null, null, null, null, "Draritix installation identifier of the application that executed the I/O.", null, null);
        // IUID_COLUMN_MAX_LENGTH sets the length of many string columns below, such as url,
        // call_safe_name, billing_id and the gui columns. Changing it resizes all of them
        // together.
        AddColumn(owner, executionOptions, tableSpecification, "iuid", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Draritix user identifier of the person that caused the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "session_id", "string", 250, null, null, false, null, null, null, null, "Identifier of the session the I/O belongs to.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "ip_address_external_sender", "string", 250, null, null, false, null, null, null, null, "IP address of the last network hop that sent the statistic, in IPv6 notation.", null, null);
        // The port takes true in the boolean slot, while the sender address just above takes
        // false. The address is always supplied, but the port need not be.
        AddColumn(owner, executionOptions, tableSpecification, "ip_port_external_sender", "int32", null, null, null, true, null, null, null, null, "Port number of the last network hop that sent the statistic.", null, null);
        // Decimal columns pass 15 and 0 in the numeric slots. This gives whole numbers of up to 15
        // digits, so the largest sorting position or count they can hold is 999,999,999,999,999.
        AddColumn(owner, executionOptions, tableSpecification, "sorting_order", "decimal", null, 15, 0, false, null, null, null, null, "Position of the I/O among all logged I/Os of the same session.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "data_container_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Identifier of the data container the I/O was executed on.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "data_container_alias", "string", 100, null, null, false, null, null, null, null, "Alias of the data container the I/O was executed on.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "action", "string", 30, null, null, false, null, null, null, null, "Action executed by the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "date_execution", "datetime", null, null, null, false, null, null, null, null, "Moment the I/O started execution in UTC.", null, null);
        // The total duration takes false in the boolean slot. The cpu, io and sleep parts that
        // follow take true, so a row can carry a total without its breakdown.
        AddColumn(owner, executionOptions, tableSpecification, "duration_ms", "decimal", null, 15, 0, false, null, null, null, null, "Total duration of the I/O in milliseconds.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "duration_cpu_ms", "decimal", null, 15, 0, true, null, null, null, null, "Time the I/O spent on the processor in milliseconds.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "duration_io_ms", "decimal", null, 15, 0, true, null, null, null, null, "Time the I/O spent waiting on input and output in milliseconds.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "duration_sleep_ms", "decimal", null, 15, 0, true, null, null, null, null, "Time the I/O spent asleep in milliseconds.", null, null);
        // The success flag takes false like the other boolean columns in this table. This leaves
        // error_message and error_message_code as the nullable columns that carry the failure
        // detail.
        AddColumn(owner, executionOptions, tableSpecification, "successful_flag", "boolean", null, null, null, false, null, null, null, null, "Whether the I/O completed successfully.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "url", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Address of the resource accessed by the I/O, shortened to 240 characters.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "error_message", "string", 512, null, null, true, null, null, null, null, "Error message raised by the I/O, shortened to 512 characters; empty when the I/O succeeded.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "error_message_code", "string", 30, null, null, true, null, null, null, null, "Message code of the error raised by the I/O; empty when the I/O succeeded.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "appl_partition_c", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the partition the I/O was executed on.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "bytes_received", "decimal", null, 15, 0, true, null, null, null, null, "Number of bytes received during the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "bytes_sent", "decimal", null, 15, 0, true, null, null, null, null, "Number of bytes sent during the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "roundtrips", "decimal", null, 15, 0, true, null, null, null, null, "Number of network round trips made during the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "row_count", "decimal", null, 15, 0, true, null, null, null, null, "Number of rows handled by the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "call_safe_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Call-safe name of the object the I/O was executed against.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "license_contract_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Contract code of the licence of the user.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "license_key_identifier", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identifier of the licence key of the user.", null, null);
        // provider_name and partition_key are the only columns in this method that pass a value in
        // the slot after the documentation text. Every other column passes null there.
        AddColumn(owner, executionOptions, tableSpecification, "provider_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the driver that executed the I/O.", "ExactOnline", null);
        AddColumn(owner, executionOptions, tableSpecification, "application_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the application that executed the I/O, without its version.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "application_version", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Version of the application that executed the I/O.", null, null);
        // partition_key is a required string of at most 30 characters. Its documentation ties each
        // row to the year and month it ran in.
        AddColumn(owner, executionOptions, tableSpecification, "partition_key", "string", 30, null, null, false, null, null, null, null, "Retention group of the I/O: the year and month it was executed.", "202610", null);
        AddColumn(owner, executionOptions, tableSpecification, "billing_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identifier used to attribute the I/O to a billing entity.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "billing_reference", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Free-text reference accompanying the billing identifier.", null, null);
        // pool_identity is limited to 60 characters, the same length as draretro and request_id,
        // rather than the shared IUID_COLUMN_MAX_LENGTH.
        AddColumn(owner, executionOptions, tableSpecification, "pool_identity", "string", 60, null, null, true, null, null, null, null, "Pool identity the I/O is attributed to, preferring the billing pool identity.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "party_uid", "guid", null, null, null, true, null, null, null, null, "Unique identifier of the party the I/O is attributed to.", null, null);
        // The column name comes from the CsUnmappedIuidsTableCode constant rather than a literal.
        // The same constant names the column of the unique index cs_sio_uk_uid, so both places
        // change if the constant changes.
        AddColumn(owner, executionOptions, tableSpecification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "client_id", "string", 250, null, null, true, null, null, null, null, "Identifier of the OAuth client that caused the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "request_id", "string", 60, null, null, true, null, null, null, null, "Identifier of the request that carried the statistic.", null, null);
        // A length of 32 fits a W3C trace id, which is written as 32 hexadecimal characters.
        AddColumn(owner, executionOptions, tableSpecification, "trace_id", "string", 32, null, null, true, null, null, null, null, "W3C trace id of the work the I/O belongs to; empty for clients before release 28.0.", null, null);
        // Thread, task and recursion identifiers use int32. process_id below uses int64.
        AddColumn(owner, executionOptions, tableSpecification, "managed_thread_id", "int32", null, null, null, true, null, null, null, null, "Identifier of the thread that executed the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "public_query_parameters", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Query parameters of the I/O that are safe to disclose, shortened to 240 characters.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "provider_object_id", "guid", null, null, null, true, null, null, null, null, "Identifier of the driver object the I/O was executed against.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "parameter_list", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Parameters of the I/O as text, shortened to 240 characters.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "gui_module_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the user interface module active when the I/O was executed.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "gui_module_version", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Version of the user interface module active when the I/O was executed.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "gui_action", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "User interface action being performed when the I/O was executed.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "task_id", "int32", null, null, null, true, null, null, null, null, "Identifier of the task that executed the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "machine_name_full", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Fully qualified name of the machine that executed the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "executable_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "File name of the executable that executed the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "user_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Operating system user that executed the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "process_id", "int64", null, null, null, true, null, null, null, null, "Operating system identifier of the process that executed the I/O.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "sql_execution_id", "guid", null, null, null, true, null, null, null, null, "Identifier of the SQL execution the I/O belongs to.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "sql_statement_id", "guid", null, null, null, true, null, null, null, null, "Identifier of the SQL statement the I/O belongs to.", null, null);
        // The three cache flags are required booleans, so every row states for each cache whether
        // it answered the call.
        AddColumn(owner, executionOptions, tableSpecification, "from_application_cache", "boolean", null, null, null, false, null, null, null, null, "Whether the I/O was answered from a cache of the application.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "from_disk_cache", "boolean", null, null, null, false, null, null, null, null, "Whether the I/O was answered from the cache on disk.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "from_memory_cache", "boolean", null, null, null, false, null, null, null, null, "Whether the I/O was answered from the cache in memory.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "sql_execution_step_id", "int64", null, null, null, true, null, null, null, null, "Identifier of the SQL execution step the I/O belongs to.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "remote_correlation_ids", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Correlation identifiers of the remote calls the I/O relates to.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "recursion_level", "int32", null, null, null, true, null, null, null, null, "Recursion depth at which the I/O was executed.", null, null);
        // The two environment flags are required booleans like the cache flags.
        AddColumn(owner, executionOptions, tableSpecification, "is_shared_environment", "boolean", null, null, null, false, null, null, null, null, "Whether the I/O was executed in a shared environment.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "is_internal_only", "boolean", null, null, null, false, null, null, null, null, "Whether the I/O was executed in an environment for Draritix only.", null, null);
        // The length of 16 fits every value listed for both protocol columns. The longest,
        // OperatingSystem, has 15 characters.
        AddColumn(owner, executionOptions, tableSpecification, "protocol_kind", "string", 16, null, null, true, null, null, null, null, "What the I/O went over: Network, Disk, or Local for neither, such as an in-memory table; empty when the client did not state it. Since release 27.1.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "protocol_form", "string", 16, null, null, true, null, null, null, null, "The protocol the I/O used, such as Http, Tcp, Ftp, Sftp, Smtp, Imap, Pop3, File, Memory or OperatingSystem; empty when the client did not state it. Since release 27.1.", null, null);

        // This step runs after all the columns specific to this table and before any index is
        // added. It is the only step that receives manager. The false and true arguments are
        // passed through unchanged.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, tableSpecification, false, true);

        // The indexes follow all the column definitions. ID_COLUMN, ORIG_SYSTEM_REFERENCE and
        // DATE_CREATED_COLUMN are not among the AddColumn calls above, so this index and the ones
        // on those columns rely on the earlier setup steps having provided them. The boolean
        // argument is true for the pk and uk indexes and false for the n indexes.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_pk", true, ID_COLUMN));
        // The second unique index covers ORIG_SYSTEM_REFERENCE. A row is therefore unique both by
        // its id and by this reference.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_uk_ose", true, ORIG_SYSTEM_REFERENCE));
        // The third unique index uses the column named by CsUnmappedIuidsTableCode, which matches
        // that column's documentation as the unique identifier of the call.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_uk_uid", true, CsUnmappedIuidsTableCode));
        // The non-unique indexes n1 to n16 each cover a single column. Queries that filter on
        // several columns at once get no composite index from this list.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n1", false, "iuid"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n2", false, "draretro"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n3", false, "data_container_id"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n4", false, "date_execution"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n5", false, "appl_partition_c"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n6", false, "ip_address_external_sender"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n7", false, "license_contract_code"));
        // DATE_CREATED_COLUMN gets its own index, separate from date_execution in n4. Both the
        // moment of the call and the moment of the row can be searched.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n8", false, DATE_CREATED_COLUMN));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n9", false, "data_container_alias"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n10", false, "call_safe_name"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n11", false, "billing_id"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n12", false, "billing_reference"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n13", false, "pool_identity"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n14", false, "client_id"));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n15", false, "request_id"));
        // session_id is indexed last, as n16. A new index added after it would naturally take the
        // name cs_sio_n17 to keep the numbering unbroken.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_sio_n16", false, "session_id"));

        // The method does no validation of its own on the assembled columns or indexes before
        // returning the specification.
        return tableSpecification;
    }
}
