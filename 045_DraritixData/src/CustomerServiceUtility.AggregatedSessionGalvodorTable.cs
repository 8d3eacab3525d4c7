/*
 * Builds the table specification for rows that each summarize a group of session I/Os sharing the
 * same attribute values. Each row carries counts, execution windows and min, max, sum and
 * standard-deviation figures for durations, bytes, round trips and rows. The single method creates
 * the specification from the table name and alias code, appends the columns one AddColumn call at
 * a time, adds the default central logging metrics, then the indexes, and returns it. Every helper
 * receives the same owner, executionOptions and result, so all of them add to one shared object;
 * manager is needed only by the metrics call.
 */
using System;
using System.Linq;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data;

/// <summary>
/// Specifications, factories and helper methods for system management in Draritix database solutions.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// The result comes from NewTableSpecification and is then filled in place by each later step.
    /// The manager argument is handed on only to AddDefaultCentralLoggingMetrics, while owner and
    /// executionOptions reach every helper and every IndexSpecification.
    /// </summary>
    public static TableSpecification GetCsAggregatedSessionGalvodorTableSpecificationV9(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        // The index names further down are literal strings that do not derive from aliasCode, so
        // changing these constants leaves the index names as they are.
        string tableName = CsAggregatedSessionGalvodorTableName;
        string aliasCode = CsAggregatedSessionGalvodorTableCode;

        // Every later step adds to this one object through the result argument, so it has to exist
        // before the first AddColumn call.
        TableSpecification result = NewTableSpecification(owner, executionOptions, tableName, aliasCode);
        result.Documentation = "Calls to platforms, aggregated over sessions with equal attributes for invoicing and statistics.";

        #region Columns
        // The attribute columns come first and are passed as string with a maximum length. Several
        // reuse IUID_COLUMN_MAX_LENGTH rather than a literal, so changing that constant widens or
        // narrows all of them at once. Columns without a nullable argument, like this one, take
        // AddColumn's default for that parameter.
        AddColumn(
            owner,
            executionOptions,
            result,
            "draretro",
            "string",
            60,
            documentation: "Draritix installation identifier shared by the aggregated I/Os.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "iuid",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Draritix user identifier shared by the aggregated I/Os.");
        // Unlike its neighbours, session_id is not a value every I/O in the group shares but the
        // lowest identifier among them, so a row still points to one real session.
        AddColumn(
            owner,
            executionOptions,
            result,
            "session_id",
            "string",
            250,
            documentation: "Lowest session identifier among the aggregated I/Os.");
        // 250 characters leave ample room for IPv6 text notation, whose longest form is 45
        // characters when an IPv4 tail is embedded.
        AddColumn(
            owner,
            executionOptions,
            result,
            "ip_address_external_sender",
            "string",
            250,
            documentation: "IP address of the last network hop shared by the aggregated I/Os, in IPv6 notation.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "data_container_id",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Identifier of the data container shared by the aggregated I/Os.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "data_container_alias",
            "string",
            100,
            documentation: "Alias of the data container shared by the aggregated I/Os.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "action",
            "string",
            30,
            documentation: "Action shared by the aggregated I/Os.");
        // successful_flag, and the cache and environment flags further down, pass no nullable
        // argument and so take AddColumn's default, while the optional columns after this one set
        // nullable: true explicitly.
        AddColumn(
            owner,
            executionOptions,
            result,
            "successful_flag",
            "boolean",
            documentation: "Whether the aggregated I/Os completed successfully.");
        // Per its documentation, placeholders replace filters, paging and partitions in url, so
        // calls that differ only in such values fall into one aggregated row instead of one row
        // each.
        AddColumn(
            owner,
            executionOptions,
            result,
            "url",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Address shared by the aggregated I/Os, with values such as filters, paging and partitions replaced by placeholders.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "error_message",
            "string",
            512,
            nullable: true,
            documentation: "Error message shared by the aggregated I/Os, shortened to 240 characters.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "appl_partition_c",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Code of the partition shared by the aggregated I/Os.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "call_safe_name",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Call-safe name of the object shared by the aggregated I/Os, up to its first space.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "license_contract_code",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Contract code of the licence shared by the aggregated I/Os.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "license_key_identifier",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Identifier of the licence key shared by the aggregated I/Os.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "provider_name",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Name of the driver shared by the aggregated I/Os.",
            example: "ExactOnline");
        // aggregation_count follows the pattern of every count, duration and byte column below:
        // decimal with precision 15 and scale 0, so whole numbers of up to 15 digits, at most
        // 999,999,999,999,999. As milliseconds that is 10^15 ms, about 31,700 years, so even
        // summed durations stay well within range. It passes no nullable argument.
        AddColumn(
            owner,
            executionOptions,
            result,
            "aggregation_count",
            "decimal",
            precision: 15,
            scale: 0,
            documentation: "Number of session I/Os aggregated into the row.");
        // Length 32 fits a W3C trace id exactly: 16 bytes written as 32 hexadecimal characters.
        // Keeping only the smallest id leaves one followable trace per row, with trace_count
        // telling how many more there were.
        AddColumn(
            owner,
            executionOptions,
            result,
            "trace_id_min",
            "string",
            32,
            nullable: true,
            documentation: "Smallest W3C trace id of the aggregated I/Os, so the row leads to at least one trace.");
        // trace_count is nullable while aggregation_count is not, so a row can have a known I/O
        // count yet no trace figure. Because it counts distinct ids, it can be lower than
        // aggregation_count, for example 1 when five I/Os all carry the same trace id.
        AddColumn(
            owner,
            executionOptions,
            result,
            "trace_count",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Number of distinct W3C trace ids of the aggregated I/Os.");
        // Name and version sit in separate columns, so figures for all versions of one application
        // can be grouped on application_name alone.
        AddColumn(
            owner,
            executionOptions,
            result,
            "application_name",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Name of the application shared by the aggregated I/Os, without its version.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "application_version",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Version of the application shared by the aggregated I/Os.");
        // A year and month written as four plus two digits take six of the 30 characters. Several
        // composite indexes below pair a lookup column with partition_key so queries can stay
        // within one retention group.
        AddColumn(
            owner,
            executionOptions,
            result,
            "partition_key",
            "string",
            30,
            documentation: "Retention group of the aggregated I/Os: the year and month they were executed.",
            example: "202610");
        AddColumn(
            owner,
            executionOptions,
            result,
            "billing_id",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Identifier used to bill the aggregated I/Os.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "billing_reference",
            "string",
            IUID_COLUMN_MAX_LENGTH,
            nullable: true,
            documentation: "Free-text reference accompanying the billing identifier of the aggregated I/Os.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "pool_identity",
            "string",
            60,
            nullable: true,
            documentation: "Pool identity the aggregated I/Os are attributed to.");
        // party_uid is nullable, so rows with no party attribution are allowed; it is a guid like
        // the row identifier further down.
        AddColumn(
            owner,
            executionOptions,
            result,
            "party_uid",
            "guid",
            nullable: true,
            documentation: "Unique identifier of the party the aggregated I/Os are attributed to.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "from_application_cache",
            "boolean",
            documentation: "Whether the aggregated I/Os were answered from a cache of the application.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "from_disk_cache",
            "boolean",
            documentation: "Whether the aggregated I/Os were answered from the cache on disk.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "from_memory_cache",
            "boolean",
            documentation: "Whether the aggregated I/Os were answered from the cache in memory.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "is_shared_environment",
            "boolean",
            documentation: "Whether the aggregated I/Os were executed in a shared environment.");
        // is_shared_environment and is_internal_only are separate flags, and nothing in this
        // specification makes them mutually exclusive.
        AddColumn(
            owner,
            executionOptions,
            result,
            "is_internal_only",
            "boolean",
            documentation: "Whether the aggregated I/Os were executed in an environment for Draritix only.");
        // Only start moments are kept: min and max give the window in which the group's I/Os
        // began. Only date_execution_min is indexed below, as cs_aso_n4, so range searches on
        // execution time should filter on it.
        AddColumn(
            owner,
            executionOptions,
            result,
            "date_execution_min",
            "datetime",
            documentation: "Earliest moment one of the aggregated I/Os started execution in UTC.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "date_execution_max",
            "datetime",
            documentation: "Latest moment one of the aggregated I/Os started execution in UTC.");
        // The total-duration figures pass no nullable argument, while the processor, waiting and
        // sleep figures below are nullable; a row can therefore lack the breakdown but not the
        // total.
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_ms_min",
            "decimal",
            precision: 15,
            scale: 0,
            documentation: "Lowest total duration of the aggregated I/Os in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_ms_max",
            "decimal",
            precision: 15,
            scale: 0,
            documentation: "Highest total duration of the aggregated I/Os in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_ms_sum",
            "decimal",
            precision: 15,
            scale: 0,
            documentation: "Sum of the total duration of the aggregated I/Os in milliseconds.");
        // With scale 0 a standard deviation keeps only whole milliseconds. For two I/Os of 100 and
        // 200 ms the population deviation is 50 and the sample deviation about 70.7, which has no
        // room for its fraction here. A single I/O giving 0, as documented, is what the population
        // formula yields; with n - 1 in the denominator one I/O would give no value.
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_ms_sd",
            "decimal",
            precision: 15,
            scale: 0,
            documentation: "Standard deviation of the total duration of the aggregated I/Os in milliseconds; 0 for a single I/O.");
        // Processor, waiting and sleep times form three separate groups of min, max, sum and
        // deviation. No column or index in this specification ties their sums to duration_ms_sum,
        // so they need not add up to the total.
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_cpu_ms_min",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Lowest time the aggregated I/Os spent on the processor in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_cpu_ms_max",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Highest time the aggregated I/Os spent on the processor in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_cpu_ms_sum",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Sum of the time the aggregated I/Os spent on the processor in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_cpu_ms_sd",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Standard deviation of the time the aggregated I/Os spent on the processor in milliseconds; 0 for a single I/O.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_io_ms_min",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Lowest time the aggregated I/Os spent waiting on input and output in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_io_ms_max",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Highest time the aggregated I/Os spent waiting on input and output in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_io_ms_sum",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Sum of the time the aggregated I/Os spent waiting on input and output in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_io_ms_sd",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Standard deviation of the time the aggregated I/Os spent waiting on input and output in milliseconds; 0 for a single I/O.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_sleep_ms_min",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Lowest time the aggregated I/Os spent asleep in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_sleep_ms_max",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Highest time the aggregated I/Os spent asleep in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_sleep_ms_sum",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Sum of the time the aggregated I/Os spent asleep in milliseconds.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "duration_sleep_ms_sd",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Standard deviation of the time the aggregated I/Os spent asleep in milliseconds; 0 for a single I/O.");
        // Byte, round-trip and row figures count a missing number as 0. For a group where one I/O
        // reported 1,000 bytes received and another reported nothing, min is 0, max 1,000 and sum
        // 1,000. The columns are still declared nullable.
        AddColumn(
            owner,
            executionOptions,
            result,
            "bytes_received_min",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Lowest number of bytes received by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "bytes_received_max",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Highest number of bytes received by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "bytes_received_sum",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Sum of the number of bytes received by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "bytes_received_sd",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Standard deviation of the number of bytes received by the aggregated I/Os, counting a missing number as 0; 0 for a single I/O.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "bytes_sent_min",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Lowest number of bytes sent by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "bytes_sent_max",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Highest number of bytes sent by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "bytes_sent_sum",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Sum of the number of bytes sent by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "bytes_sent_sd",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Standard deviation of the number of bytes sent by the aggregated I/Os, counting a missing number as 0; 0 for a single I/O.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "roundtrips_min",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Lowest number of network round trips of the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "roundtrips_max",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Highest number of network round trips of the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "roundtrips_sum",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Sum of the number of network round trips of the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "roundtrips_sd",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Standard deviation of the number of network round trips of the aggregated I/Os, counting a missing number as 0; 0 for a single I/O.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "row_count_min",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Lowest number of rows handled by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "row_count_max",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Highest number of rows handled by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "row_count_sum",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Sum of the number of rows handled by the aggregated I/Os, counting a missing number as 0.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "row_count_sd",
            "decimal",
            precision: 15,
            scale: 0,
            nullable: true,
            documentation: "Standard deviation of the number of rows handled by the aggregated I/Os, counting a missing number as 0; 0 for a single I/O.");
        // This column's name is the value of CsUnmappedIuidsTableCode rather than a literal. It
        // holds the row's unique identifier, and cs_aso_uk_uid below refers to it through the same
        // constant, so the column and that index have to keep using that one constant to stay in
        // step.
        AddColumn(
            owner,
            executionOptions,
            result,
            CsUnmappedIuidsTableCode,
            "guid",
            documentation: "Unique identifier of the aggregated row.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "client_id",
            "string",
            250,
            nullable: true,
            documentation: "Identifier of the OAuth client shared by the aggregated I/Os.");
        // Both protocol columns are nullable and are also documented as empty when the client did
        // not state a value, so a filter on them has to reckon with both null and empty.
        AddColumn(
            owner,
            executionOptions,
            result,
            "protocol_kind",
            "string",
            16,
            nullable: true,
            documentation: "What the aggregated I/Os went over: Network, Disk, or Local for neither; empty when the client did not state it.");
        AddColumn(
            owner,
            executionOptions,
            result,
            "protocol_form",
            "string",
            32,
            nullable: true,
            documentation: "The protocol the aggregated I/Os used, such as Http or Tcp; empty when the client did not state it.");
        #endregion Columns

        // This runs after all of the table's own columns and before the indexes. It is the only
        // step that receives manager, and its two boolean arguments are passed positionally as
        // false and true.
        AddDefaultCentralLoggingMetrics(
            owner,
            executionOptions,
            manager,
            result,
            false,
            true);

        // Indexes come last, so every column added above is already on result. The first three
        // pass true as the fourth argument and every cs_aso_n index passes false. The columns
        // named by ID_COLUMN, ORIG_SYSTEM_REFERENCE and DATE_CREATED_COLUMN come from shared
        // constants, not from the AddColumn calls in this method, so these indexes rely on those
        // columns being on result from the earlier setup steps.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_pk", true, new[] { ID_COLUMN }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));
        // The single-column indexes n1 to n6, n8 to n10 and n14 each cover one lookup attribute,
        // such as user, installation, data container, partition code, sender address, creation
        // date, retention group, call-safe name and OAuth client.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n1", false, new[] { "iuid" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n2", false, new[] { "draretro" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n3", false, new[] { "data_container_id" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n4", false, new[] { "date_execution_min" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n5", false, new[] { "appl_partition_c" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n6", false, new[] { "ip_address_external_sender" }));
        // n7 and n11 to n13 list partition_key second, so they serve lookups by contract code,
        // billing identifier, billing reference or pool identity, optionally narrowed to one year
        // and month; a search on partition_key alone is covered by n9.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n7", false, new[] { "license_contract_code", "partition_key" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n8", false, new[] { DATE_CREATED_COLUMN }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n9", false, new[] { "partition_key" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n10", false, new[] { "call_safe_name" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n11", false, new[] { "billing_id", "partition_key" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n12", false, new[] { "billing_reference", "partition_key" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n13", false, new[] { "pool_identity", "partition_key" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_aso_n14", false, new[] { "client_id" }));

        // The caller receives the filled specification; this method keeps no reference to it.
        return result;
    }
}
