using System;
using Draritix.Basics;
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'X' is unsupported on: 'galvodor', 'maccatalyst', 'tvos'

namespace Draritix.Data;

/// <summary>
/// Utilities for customer service.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Returns the table specification for csPartyContractIuidsTable.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options for reflection in meta objects.</param>
    /// <param name="manager">Provider manager to use for storing meta.</param>
    /// <returns>TableSpecification for provided table name.</returns>
    public static TableSpecification GetCsPartyContractIuidsTableSpecificationV9(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        var csPartyContractIuidsTable = CsPartyContractIuidsTableName;
        var csPartyContractIuidsView = CsPartyContractIuidsTableCode;

        // The table name and table code are passed together, and the code also prefixes the index
        // names below, such as cs_pid. Changing one without the other makes the names
        // inconsistent.
        var ts = NewTableSpecification(owner, executionOptions, csPartyContractIuidsTable, csPartyContractIuidsView);
        ts.Documentation = "Users which work under a party contract, with the date of their latest use.";

        // The decimal type with precision 15 and scale 0 holds whole numbers only, up to
        // 999,999,999,999,999. The column is nullable and is normally left empty.
        AddColumn(
            owner, executionOptions, ts,
            "seq", // columnName
            "decimal", // dataType
            null, // limit
            15, // precision
            0, // scale
            true, // nullable
            documentation: "Sequence number of the row, which is normally empty.");

        // This column is non-nullable, so every row belongs to exactly one contract.
        AddColumn(
            owner, executionOptions, ts,
            "pct_id", // columnName
            "decimal", // dataType
            null, // limit
            15, // precision
            0, // scale
            false, // nullable
            documentation: "Identifier of the party contract that the user works under.");

        // The column is non-nullable, and its length follows IUID_COLUMN_MAX_LENGTH so that it
        // matches other IUID columns.
        AddColumn(
            owner, executionOptions, ts,
            "iuid", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "Draritix user identifier of the user of the contract.");

        AddColumn(
            owner, executionOptions, ts,
            "provider_name", // columnName
            "string", // dataType
            100, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Name of the driver in use when the user was first seen on the contract.");

        // An empty value here means the user is not yet activated, not that use is unlimited. An
        // empty date_active_end, by contrast, means there is no end.
        AddColumn(
            owner, executionOptions, ts,
            "date_active_start", // columnName
            "datetime", // dataType
            null, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Moment in UTC from which the user may use the contract; empty when the user is not yet activated.");

        // The column is non-nullable and its default casts now() to a date, so the time part is
        // dropped. A row inserted at 14:30 without a value stores midnight of that day. Writers
        // that set the value themselves should also store a whole date to stay comparable.
        AddColumn(
            owner, executionOptions, ts,
            "date_last_used", // columnName
            "datetime", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            defaultValue: "now()::date",
            documentation: "Last date in UTC on which the user used the contract.");

        AddColumn(
            owner, executionOptions, ts,
            "date_active_end", // columnName
            "datetime", // dataType
            null, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Date in UTC from which the user may no longer use the contract; empty when there is no end.");

        AddColumn(
            owner, executionOptions, ts,
            "uid", // columnName
            "guid", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "Unique identifier of the user of the contract.");

        // The id and orig_system_reference columns are not declared in this method. These unique
        // indexes depend on both columns being present in the specification before the table is
        // prepared.
        ts.Indexes.Add(new(owner, executionOptions, "cs_pid_pk", true, new[] { "id" }));
        ts.Indexes.Add(new(owner, executionOptions, "cs_pid_uk_ose", true, new[] { "orig_system_reference" }));
        // The uid column is non-nullable and unique, so every row needs its own GUID when
        // inserted.
        ts.Indexes.Add(new(owner, executionOptions, "cs_pid_uk_uid", true, new[] { "uid" }));
        // A user can appear on a contract at most once, because this unique key covers the pair of
        // pct_id and iuid. Seeing the same user on the same contract again must update the
        // existing row, for example date_last_used, rather than insert a new one. Both columns are
        // non-nullable, so every row has a complete key.
        ts.Indexes.Add(new(owner, executionOptions, "cs_pid_nk", true, new[] { "pct_id", "iuid" }));
        // This is a separate non-unique index on pct_id alone, used to look up all users of one
        // contract. Removing it leaves only the composite key above to serve such lookups.
        ts.Indexes.Add(new(owner, executionOptions, "cs_pid_pct_fk", false, new[] { "pct_id" }));

        // This call runs only after every column and index has been added, so it receives the
        // complete specification. Columns or indexes added after this call are not part of what it
        // prepares.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, ts, false, true);

        return ts;
    }

    /// <summary>
    /// Returns the table specification for csIpTable.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options for reflection in meta objects.</param>
    /// <param name="manager">Provider manager to use for storing meta.</param>
    /// <returns>TableSpecification for provided table name.</returns>
    public static TableSpecification GetCsIpAddressBlocksTableSpecificationV9(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        var csIpTable = CsIpAddressBlocksTableName;
        var csIpView = CsIpAddressBlocksTableCode;

        var ts = NewTableSpecification(owner, executionOptions, csIpTable, csIpView);
        ts.Documentation = $"Blocks of attack prevention reported by the web applications of Draritix, passed by Draritix Customer Service to every server until their end.";

        AddColumn(owner, executionOptions, ts,
            "uid", // columnName
            "guid", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "Unique identifier of the block.");

        // The limit of 60 characters fits any textual IPv6 form, including mapped IPv4 addresses.
        AddColumn(owner, executionOptions, ts,
            "ipv6_address", // columnName
            "string", // dataType
            60, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "Blocked client IP address in IPv6 notation, such as ::ffff:198.51.100.7.");

        // The column is non-nullable, so every block has a finite end. There is no open-ended
        // block.
        AddColumn(owner, executionOptions, ts,
            "date_until_utc", // columnName
            "datetime", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "End of the block (UTC); a later report of the same address keeps the latest end.");

        AddColumn(owner, executionOptions, ts,
            "reason_code", // columnName
            "string", // dataType
            30, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Message code of the block, such as itgenack007.");

        AddColumn(owner, executionOptions, ts,
            "origin", // columnName
            "string", // dataType
            480, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Server and product that reported the block.");

        ts.Indexes.Add(new(owner, executionOptions, "cs_iab_pk", true, new[] { "id" }));
        // The uid column is non-nullable and unique, so every block needs its own GUID when
        // inserted.
        ts.Indexes.Add(new(owner, executionOptions, "cs_iab_uk_uid", true, new[] { "uid" }));
        ts.Indexes.Add(new(owner, executionOptions, "cs_iab_uk_ose", true, new[] { "orig_system_reference" }));
        // Each address can have only one block row, because ipv6_address is a unique key. A later
        // report for the same address must update the existing row, keeping the later
        // date_until_utc, as the column documentation describes. Storing IPv4 addresses in the
        // mapped IPv6 form keeps one spelling per address, so the uniqueness holds across both
        // notations.
        ts.Indexes.Add(new(owner, executionOptions, "cs_iab_nk", true, new[] { "ipv6_address" }));
        // This index is non-unique because many blocks can end at the same moment. It supports
        // selecting blocks by their end, such as those still running or already over.
        ts.Indexes.Add(new(owner, executionOptions, "cs_iab_n1", false, new[] { "date_until_utc" }));

        // This call runs only after all columns and indexes are in place, so the prepared table
        // matches the full specification.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, ts, false, true);

        return ts;
    }

    /// <summary>
    /// Returns the table specification for csIpTable.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options for reflection in meta objects.</param>
    /// <param name="manager">Provider manager to use for storing meta.</param>
    /// <returns>TableSpecification for provided table name.</returns>
    public static TableSpecification GetCsIpAddressesTableSpecificationV9(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        var csIpTable = CsIpAddressesTableName;
        var csIpView = CsIpAddressesTableCode;

        var ts = NewTableSpecification(owner, executionOptions, csIpTable, csIpView);
        ts.Documentation = "IP addresses with the instruction to refuse the use of Draritix products from them.";

        // The decimal type with precision 15 and scale 0 holds whole numbers up to 15 digits. The
        // column is nullable and normally empty.
        AddColumn(owner, executionOptions, ts,
            "seq", // columnName
            "decimal", // dataType
            null, // limit
            15, // precision
            0, // scale
            true, // nullable
            documentation: "Sequence number of the row; normally empty.");

        // The column is non-nullable, so a row cannot be stored without an address.
        AddColumn(owner, executionOptions, ts,
            "ip_address", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "IP address in IPv6 notation.");

        AddColumn(owner, executionOptions, ts,
            "description", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Free-text description of the IP address; empty when not given.");

        AddColumn(owner, executionOptions, ts,
            "notes", // columnName
            "string", // dataType
            2000, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Free-text notes on the IP address; empty when not given.");

        // The column is non-nullable with a default of false. An address inserted without this
        // value is listed but the application is not closed after logging on.
        AddColumn(owner, executionOptions, ts,
            "close_application_flag", // columnName
            "boolean", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            defaultValue: "false",
            documentation: "Whether the use of Draritix products from this IP address is refused after logging on.");

        AddColumn(owner, executionOptions, ts,
            "uid", // columnName
            "guid", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "Unique identifier.");

        ts.Indexes.Add(new(owner, executionOptions, "cs_ias_pk", true, new[] { "id" }));
        ts.Indexes.Add(new(owner, executionOptions, "cs_ias_uk_ose", true, new[] { "orig_system_reference" }));
        // The uid column is non-nullable and unique, so every row needs its own GUID.
        ts.Indexes.Add(new(owner, executionOptions, "cs_ias_uk_uid", true, new[] { "uid" }));
        // The ip_address column is unique, so an address can be listed once. Updating its
        // description, notes or flag must change that row rather than add another one.
        ts.Indexes.Add(new(owner, executionOptions, "cs_ias_nk", true, new[] { "ip_address" }));

        // This call runs only after all columns and indexes are in place, so the prepared table
        // matches the full specification.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, ts, false, true);

        return ts;
    }

    /// <summary>
    /// Returns the table specification for csEmailAddressPatternsTable.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options for reflection in meta objects.</param>
    /// <param name="manager">Provider manager to use for storing meta.</param>
    /// <returns>TableSpecification for provided table name.</returns>
    public static TableSpecification GetCsEmailAddressPatternsTableSpecificationV9(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        var csEmailAddressPatternsTable = CsEmailAddressPatternsTableName;
        var csEmailAddressPatternsView = CsEmailAddressPatternsTableCode;

        var ts = NewTableSpecification(owner, executionOptions, csEmailAddressPatternsTable, csEmailAddressPatternsView);
        ts.Documentation = "Patterns of e-mail addresses which are accepted or rejected when users register.";

        // The decimal type with precision 15 and scale 0 holds whole numbers up to 15 digits. The
        // column is nullable and normally empty.
        AddColumn(owner, executionOptions, ts,
            "seq", // columnName
            "decimal", // dataType
            null, // limit
            15, // precision
            0, // scale
            true, // nullable
            documentation:  "Sequence number of the row; normally empty.");

        // The column is non-nullable, so every pattern row must carry an expression to compare
        // with.
        AddColumn(owner, executionOptions, ts,
            "regular_expression", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation:  "Regular expression that is compared with email addresses, such as .*@example.com.");

        // Although the column is a string, its values are the codes 1 and 2. Compare them as text,
        // not as numbers.
        AddColumn(owner, executionOptions, ts,
            "action", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation:  "Action for matching email addresses: 1 to accept or 2 to reject.");

        AddColumn(owner, executionOptions, ts,
            "description", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation:  "Description of the pattern, such as the reason to reject.");

        AddColumn(owner, executionOptions, ts,
            "notes", // columnName
            "string", // dataType
            2000, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation:  "Free-text notes on the pattern; empty when not given.");

        AddColumn(owner, executionOptions, ts,
            "uid", // columnName
            "guid", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation:  "Unique identifier.");

        ts.Indexes.Add(new(owner, executionOptions, "cs_epn_pk", true, new[] { "id" }));
        ts.Indexes.Add(new(owner, executionOptions, "cs_epn_uk_ose", true, new[] { "orig_system_reference" }));
        // The uid column is non-nullable and unique, so every row needs its own GUID.
        ts.Indexes.Add(new(owner, executionOptions, "cs_epn_uk_uid", true, new[] { "uid" }));
        // The regular_expression column is unique on its exact text, so the same pattern cannot be
        // stored twice with different actions. Patterns written differently that match the same
        // addresses are still separate rows.
        ts.Indexes.Add(new(owner, executionOptions, "cs_epn_nk", true, new[] { "regular_expression" }));

        // This call runs only after all columns and indexes are in place, so the prepared table
        // matches the full specification.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, ts, false, true);

        return ts;
    }

    /// <summary>
    /// Returns the table specification for csUnmappedIuidsTable.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options for reflection in meta objects.</param>
    /// <param name="manager">Provider manager to use for storing meta.</param>
    /// <returns>TableSpecification for provided table name.</returns>
    public static TableSpecification GetCsUnmappedIuidsTableSpecificationV9(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        var csUnmappedIuidsTable = CsUnmappedIuidsTableName;
        var csUnmappedIuidsView = CsUnmappedIuidsTableCode;

        var ts = NewTableSpecification(owner, executionOptions, csUnmappedIuidsTable, csUnmappedIuidsView);
        ts.Documentation = "Users, identified by their IUID, who were seen in the logging and are not yet associated with a person in Draritix Estate.";

        AddColumn(
            owner, executionOptions, ts,
            "uid", // columnName
            "guid", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "Unique identifier.");

        // The decimal type with precision 15 and scale 0 holds whole numbers up to 15 digits. The
        // column is nullable and normally empty.
        AddColumn(
            owner, executionOptions, ts,
            "seq", // columnName
            "decimal", // dataType
            null, // limit
            15, // precision
            0, // scale
            true, // nullable
            documentation: "Sequence number of the row, which is normally empty.");

        AddColumn(
            owner, executionOptions, ts,
            "iuid", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "IUID.");

        AddColumn(
            owner, executionOptions, ts,
            "notes", // columnName
            "string", // dataType
            2000, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Notes.");

        AddColumn(
            owner, executionOptions, ts,
            "provider_name", // columnName
            "string", // dataType
            100, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Name of associated provider.");

        AddColumn(
            owner, executionOptions, ts,
            "message_code", // columnName
            "string", // dataType
            30, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Message code.");

        AddColumn(
            owner, executionOptions, ts,
            "gui_module_name", // columnName
            "string", // dataType
            250, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Name of the user interface module active when the user was seen.");

        AddColumn(
            owner, executionOptions, ts,
            "gui_module_version", // columnName
            "string", // dataType
            30, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Version of the user interface module active when the user was seen.");

        AddColumn(
            owner, executionOptions, ts,
            "draretro", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Draritix installation identifier on which the user was seen.");

        AddColumn(
            owner, executionOptions, ts,
            "license_contract_code", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Code of the licence contract under which the user was seen.");

        AddColumn(
            owner, executionOptions, ts,
            "license_key_identifier", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Identifier of the licence key under which the user was seen.");

        AddColumn(
            owner, executionOptions, ts,
            "billing_id", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Identifier used to bill the usage of the user.");

        // Both date_occurred and message_uid are non-nullable. Every row must come from a message
        // that carries a moment and a sender-assigned identifier.
        AddColumn(
            owner, executionOptions, ts,
            "date_occurred", // columnName
            "datetime", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "Moment the message about the user occurred, in UTC.");

        AddColumn(
            owner, executionOptions, ts,
            "message_uid", // columnName
            "guid", // dataType
            null, // limit
            null, // precision
            null, // scale
            false, // nullable
            documentation: "Identifier which the sender assigned to the message about the user.");

        AddColumn(
            owner, executionOptions, ts,
            "data_container_id", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Data container ID.");

        AddColumn(
            owner, executionOptions, ts,
            "gui_ip_address_external", // columnName
            "string", // dataType
            250, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "IP address of the machine of the user as seen from the internet.");

        AddColumn(
            owner, executionOptions, ts,
            "gui_machine", // columnName
            "string", // dataType
            250, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Name of the machine running the user interface of the application.");

        AddColumn(
            owner, executionOptions, ts,
            "gui_os_user", // columnName
            "string", // dataType
            60, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Operating system user running the user interface of the application.");

        // The decimal type with precision 15 and scale 0 holds whole numbers only, so an
        // identifier with a fraction or more than 15 digits cannot be stored.
        AddColumn(
            owner, executionOptions, ts,
            "bubs_gbr_id", // columnName
            "decimal", // dataType
            null, // limit
            15, // precision
            0, // scale
            true, // nullable
            documentation: "Unique ID of associated person in bubs.");

        AddColumn(
            owner, executionOptions, ts,
            "support_company_name", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Company name from support registration.");

        AddColumn(
            owner, executionOptions, ts,
            "support_user_gender", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "User gender from support registration.");

        AddColumn(
            owner, executionOptions, ts,
            "support_user_email_address", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "User email address from support registration.");

        AddColumn(
            owner, executionOptions, ts,
            "support_user_phone_work", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "User phone work from support registration.");

        AddColumn(
            owner, executionOptions, ts,
            "support_user_last_name", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "User last name from support registration.");

        AddColumn(
            owner, executionOptions, ts,
            "support_user_first_name", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "User first name from support registration.");

        AddColumn(
            owner, executionOptions, ts,
            "support_user_phone_mobile", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Mobile phone from support registration.");

        AddColumn(
            owner, executionOptions, ts,
            "support_user_language_code", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "Language code from support registration.");

        AddColumn(
            owner, executionOptions, ts,
            "office_user_email_address", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "User email address from Office 365.");

        AddColumn(
            owner, executionOptions, ts,
            "office_user_phone_number", // columnName
            "string", // dataType
            IUID_COLUMN_MAX_LENGTH, // limit
            null, // precision
            null, // scale
            true, // nullable
            documentation: "User phone from Office 365.");

        //
        // The key of the table, which may be a primary key or a surrogate key.
        //

        ts.Indexes.Add(new IndexSpecification(owner, executionOptions,
            $"cs_uid_pk",
            true,
            new[] { ID_COLUMN }));

        ts.Indexes.Add(new IndexSpecification(owner, executionOptions,
            $"cs_uid_uk_ose",
            true,
            new[] { ORIG_SYSTEM_REFERENCE }));

        ts.Indexes.Add(new IndexSpecification(owner, executionOptions,
            $"cs_uid_uk_uid",
            true,
            new[] { CsUnmappedIuidsTableCode }));

        // One row is kept per IUID, so a later sighting of the same IUID must update the existing
        // row rather than insert a new one.
        ts.Indexes.Add(new(owner, executionOptions,
            "cs_uid_nk",
            true,
            new[] { @"iuid" }));

        // This call runs only after all columns and indexes are in place, so the prepared table
        // matches the full specification.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, ts, false, true);

        return ts;
    }
}
