using Draritix.Basics;
using System;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Service for Customer Service data in provider.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Creates the specification of the cs_pct_outbound_messages table in version 9.
    /// </summary>
    /// <param name="owner">Root of the data set.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Provider manager.</param>
    /// <returns>Specification of the table.</returns>
    public static TableSpecification GetCsPctOutboundMessagesTableSpecificationV9(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
        )
    {
        // Table
        #region Table

        TableSpecification table = CreateTable(
            owner,
            executionOptions,
            CsPctOutboundMessagesTableName,
            CsPctOutboundMessagesTableCode
            );

        // One row is one message; the row stays until the Data Replicator downloads it for the
        // contract in pct_id.
        table.Documentation = "Messages which wait per party contract until an installation of the Data Replicator downloads them, such as webhook events.";

        #endregion Table

        // Original values.
        #region seq

        CreateColumn(
            owner,
            executionOptions,
            table,
            "seq",
            GenericOdbcType.Decimal.TypeName,
            null,
            15, 0,
            true,
            documentation: "Sequence number of the message, which is normally empty."
            );

        #endregion seq

        #region pct_id

        // Precision 15 with scale 0 holds whole identifiers of up to 15 digits, up to
        // 999,999,999,999,999.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "pct_id",
            GenericOdbcType.Decimal.TypeName,
            null,
            15, 0,
            false,
            documentation: "Identifier of the party contract for which the message waits."
            );

        #endregion pct_id

        #region receiving_url

        // A length of 2000 must hold the full URL including the query string; longer URLs do not
        // fit this column.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "receiving_url",
            GenericOdbcType.String.TypeName,
            2000,
            optional: false,
            documentation: "URL on which the message was received, including the query string."
            );

        #endregion receiving_url

        #region type

        CreateColumn(
            owner,
            executionOptions,
            table,
            "type",
            GenericOdbcType.String.TypeName,
            30,
            optional: false,
            documentation: "Kind of message, such as WEBHOOK."
            );

        #endregion type

        #region verb

        CreateColumn(
            owner,
            executionOptions,
            table,
            "verb",
            GenericOdbcType.String.TypeName,
            30,
            documentation: "HTTP method with which the message was received, such as POST."
            );

        #endregion verb

        #region ip_address_external_sender

        // 250 characters leave room for IPv6 notation, including IPv4-mapped forms.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "ip_address_external_sender",
            GenericOdbcType.String.TypeName,
            250,
            optional: false,
            documentation: "IP address of the sender of the message in IPv6 notation."
            );

        #endregion ip_address_external_sender

        #region ip_port_external_sender

        CreateColumn(
            owner,
            executionOptions,
            table,
            "ip_port_external_sender",
            GenericOdbcType.Int32.TypeName,
            null,
            documentation: "IP port of the sender at the moment of sending."
            );

        #endregion ip_port_external_sender

        #region date_received

        // Required and indexed by n2, so it serves as the time axis for selecting waiting
        // messages.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "date_received",
            GenericOdbcType.DateTime.TypeName,
            null,
            optional: false,
            documentation: "Moment the message was received in UTC."
            );

        #endregion date_received

        #region action

        // Only I, U, D or empty are documented; readers should treat any other value as unknown.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "action",
            GenericOdbcType.String.TypeName,
            30,
            documentation: "Kind of change that the message reports: I for insert, U for update, D for delete, or empty when unknown."
            );

        #endregion action

        #region object_entity

        CreateColumn(
            owner,
            executionOptions,
            table,
            "object_entity",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Name of the entity of the object that changed."
            );

        #endregion object_entity

        #region object_key

        CreateColumn(
            owner,
            executionOptions,
            table,
            "object_key",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Key of the object that changed."
            );

        #endregion object_key

        #region description

        CreateColumn(
            owner,
            executionOptions,
            table,
            "description",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Description of the message."
            );

        #endregion description

        #region appl_client_id

        CreateColumn(
            owner,
            executionOptions,
            table,
            "appl_client_id",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Client identifier of the application for which the platform sent the message."
            );

        #endregion appl_client_id

        #region provider_name

        CreateColumn(
            owner,
            executionOptions,
            table,
            "provider_name",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Name of the driver for the platform that sent the message."
            );

        #endregion provider_name

        #region license_contract_code

        CreateColumn(
            owner,
            executionOptions,
            table,
            "license_contract_code",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Code of the licence contract for which the message was received."
            );

        #endregion license_contract_code

        #region object_url

        // Same 2000-character limit as receiving_url.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "object_url",
            GenericOdbcType.String.TypeName,
            2000,
            documentation: "URL at which the changed object can be retrieved from the platform."
            );

        #endregion object_url

        #region draretro

        CreateColumn(
            owner,
            executionOptions,
            table,
            "draretro",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Draritix installation identifier of the server that received the message."
            );

        #endregion draretro

        #region iuid

        CreateColumn(
            owner,
            executionOptions,
            table,
            "iuid",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Draritix user identifier under which the server received the message."
            );

        #endregion iuid

        #region session_id

        CreateColumn(
            owner,
            executionOptions,
            table,
            "session_id",
            GenericOdbcType.String.TypeName,
            250,
            documentation: "Identifier of the session of the server that received the message."
            );

        #endregion session_id

        #region data_container_id

        CreateColumn(
            owner,
            executionOptions,
            table,
            "data_container_id",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Data container ID for which data is received."
            );

        #endregion data_container_id

        #region appl_partition_c

        CreateColumn(
            owner,
            executionOptions,
            table,
            "appl_partition_c",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Application partition for which data is received."
            );

        #endregion appl_partition_c

        #region message_key

        // Filled either with the key the sender gave or with a generated key starting with BRIBETRA-;
        // consumers should not assume the prefix never appears.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "message_key",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Unique key of the message as given by the sender, or a key starting with BRIBETRA- when the sender gave none."
            );

        #endregion message_key

        #region cs_message_key

        CreateColumn(
            owner,
            executionOptions,
            table,
            "cs_message_key",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "A unique ID of the message as assigned by Draritix."
            );

        #endregion cs_message_key

        #region subobject_entity

        // Empty together with subobject_key when the change concerns the object itself; consumers
        // must check this before using the sub-object columns.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "subobject_entity",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Name of the entity of the sub-object that changed, such as a line of a header; empty when the change concerns the object itself."
            );

        #endregion subobject_entity

        #region subobject_key

        CreateColumn(
            owner,
            executionOptions,
            table,
            "subobject_key",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Key of the sub-object that changed; empty when the change concerns the object itself."
            );

        #endregion subobject_key

        #region date_occurred

        CreateColumn(
            owner,
            executionOptions,
            table,
            "date_occurred",
            GenericOdbcType.DateTime.TypeName,
            null,
            documentation: "Moment the change occurred on the server of the platform in UTC."
            );

        #endregion date_occurred

        #region date_occurred_server_local

        // Has no time zone of its own, unlike the UTC columns; do not compare it directly with
        // date_occurred or date_received.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "date_occurred_server_local",
            GenericOdbcType.DateTime.TypeName,
            null,
            documentation: "Moment the change occurred on the server of the platform, in the local time of that server."
            );

        #endregion date_occurred_server_local

        #region text_payload

        // The length of 1,000,000,000 characters allows a whole payload to be stored in one value;
        // payloads that are not forwarded leave this column empty.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "text_payload",
            GenericOdbcType.String.TypeName,
            1000000000,
            documentation: "Content of the message as received, usually JSON; empty when the content is not forwarded."
            );

        #endregion text_payload

        #region uid

        // Required to set optionality right.
        CreateColumn(
            owner,
            executionOptions,
            table,
            CsUnmappedIuidsTableCode,
            GenericOdbcType.Guid.TypeName,
            null,
            optional: false,
            documentation: "Unique identifier of the message."
            );

        #endregion uid

        #region Indexes

        #region cs_poe_pk

        // All index names are built from the table code, so changing
        // CsPctOutboundMessagesTableCode renames every index of this table.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_pk",
                true,
                ID_COLUMN
                )
            );

        #endregion cs_poe_pk

        #region cs_poe_uk_ose

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_uk_ose",
                true,
                ORIG_SYSTEM_REFERENCE
                )
            );

        #endregion cs_poe_uk_ose

        #region cs_poe_uk_uid

        // This unique index names its column through the same constant that created the uid column
        // above, so the column and the index stay tied together; renaming one without the other
        // leaves the index pointing at a column that does not exist.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_uk_uid",
                true,
                CsUnmappedIuidsTableCode
            )
        );

        #endregion cs_poe_uk_uid

        #region cs_poe_n1

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n1",
                false,
                "ip_address_external_sender"
                )
            );

        #endregion cs_poe_n1

        #region cs_poe_n2

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n2",
                false,
                "date_received"
                )
            );

        #endregion cs_poe_n2

        #region cs_poe_n3

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n3",
                false,
                "draretro"
                )
            );

        #endregion cs_poe_n3

        #region cs_poe_n4

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n4",
                false,
                "iuid"
                )
            );

        #endregion cs_poe_n4

        #region cs_poe_n5

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n5",
                false,
                "data_container_id"
                )
            );

        #endregion cs_poe_n5

        #region cs_poe_n6

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n6",
                false,
                "appl_partition_c"
                )
            );

        #endregion cs_poe_n6

        #region cs_poe_n7

        // ID_COLUMN is placed after the contract code, so rows of one licence contract can be read
        // in identifier order from the index alone. Column order matters here: the index serves
        // lookups on the contract code, not on the identifier by itself.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n7",
                false,
                "license_contract_code",
                ID_COLUMN
                )
            );

        #endregion cs_poe_n7

        #region cs_poe_n8

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n8",
                false,
                "date_occurred"
                )
            );

        #endregion cs_poe_n8

        #region cs_poe_n10

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n10",
                false,
                "object_key"
                )
            );

        #endregion cs_poe_n10

        #region cs_poe_n11

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n11",
                false,
                "subobject_key"
                )
            );

        #endregion cs_poe_n11

        #region cs_poe_n12

        // Rows of one licence contract and data container come out in identifier order. Lookups
        // must supply the leading columns in this order to use the index; a filter on
        // data_container_id alone is served by n5 instead.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_n12",
                false,
                "license_contract_code",
                "data_container_id",
                ID_COLUMN
                )
            );

        #endregion cs_poe_n12

        #region cs_poe_n13

        table.Indexes.Add(
             new IndexSpecification(
               owner,
               executionOptions,
               $"cs_{CsPctOutboundMessagesTableCode}_n13",
               false,
               "session_id"
               )
           );

        #endregion cs_poe_n13

        #region cs_poe_pct_fk

        // A non-unique index on the contract reference that supports lookups of the messages
        // waiting for one party contract.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPctOutboundMessagesTableCode}_pct_fk",
                false,
                "pct_id"
                )
            );

        #endregion cs_poe_pct_fk

        #endregion Indexes

        // Runs only after every column and index has been added, so it sees the complete
        // specification. Anything added to the table after this call is not part of the finished
        // specification.
        CustomerServiceUtility.FinishManualTableSpecification(owner, executionOptions, manager, table, false, true);

        return table;
    }

    /// <summary>
    /// Creates the specification of the cs_party_database_data_container_queries table in version 9.
    /// </summary>
    /// <param name="owner">Root of the data set.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Provider manager.</param>
    /// <returns>Specification of the table.</returns>
    public static TableSpecification GetCsPartyDatabaseDataContainerQueriesTableSpecificationV9(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
        )
    {
        // Table
        #region Table

        TableSpecification table = CreateTable(
            owner,
            executionOptions,
            CsPartyDatabaseDataContainerQueriesTableName,
            CsPartyDatabaseDataContainerQueriesTableCode
            );

        // Each row aggregates repeated runs of one query: the counters and the first/last dates
        // are updated instead of adding a new row per run.
        table.Documentation = "Queries which users ran on the data containers of the databases of Draritix Cloud.";

        #endregion Table

        // Original values.
        #region seq

        CreateColumn(
            owner,
            executionOptions,
            table,
            "seq",
            GenericOdbcType.Decimal.TypeName,
            null,
            15, 0,
            true,
            documentation: "Sequence number of the query within its data container."
            );

        #endregion seq

        #region pcr_id

        // Precision 15 with scale 0 holds whole identifiers of up to 15 digits.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "pcr_id",
            GenericOdbcType.Decimal.TypeName,
            null,
            15, 0,
            false,
            documentation: "Identifier of the data container of the database on which the query ran."
            );

        #endregion pcr_id

        #region uid

        // Required to set optionality right.
        CreateColumn(
            owner,
            executionOptions,
            table,
            CsUnmappedIuidsTableCode,
            GenericOdbcType.Guid.TypeName,
            null,
            optional: false,
            documentation: "Unique identifier."
            );

        #endregion uid

        #region path

        CreateColumn(
            owner,
            executionOptions,
            table,
            "path",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            optional: false,
            documentation: "Path of the request in which the query ran."
            );

        #endregion path

        #region query

        // Query text longer than 4000 characters does not fit this column.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "query",
            GenericOdbcType.String.TypeName,
            4000,
            optional: false,
            documentation: "Filter criteria."
            );

        #endregion query

        #region first_user_email_address

        CreateColumn(
            owner,
            executionOptions,
            table,
            "first_user_email_address",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            optional: false,
            documentation: "Email address of the user who first ran the query."
            );

        #endregion first_user_email_address

        #region last_user_email_address

        CreateColumn(
            owner,
            executionOptions,
            table,
            "last_user_email_address",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            optional: false,
            documentation: "Email address of the user who last ran the query."
            );

        #endregion last_user_email_address

        #region date_first_success

        CreateColumn(
            owner,
            executionOptions,
            table,
            "date_first_success",
            GenericOdbcType.DateTime.TypeName,
            null,
            documentation: "Moment the query first ran successfully, in UTC."
            );

        #endregion date_first_success

        #region date_first_fail

        CreateColumn(
            owner,
            executionOptions,
            table,
            "date_first_fail",
            GenericOdbcType.DateTime.TypeName,
            null,
            documentation: "Moment the query first failed, in UTC."
            );

        #endregion date_first_fail

        #region date_last_success

        CreateColumn(
            owner,
            executionOptions,
            table,
            "date_last_success",
            GenericOdbcType.DateTime.TypeName,
            null,
            documentation: "Moment the query last ran successfully, in UTC."
            );

        #endregion date_last_success

        #region date_last_fail

        CreateColumn(
            owner,
            executionOptions,
            table,
            "date_last_fail",
            GenericOdbcType.DateTime.TypeName,
            null,
            documentation: "Moment the query last failed, in UTC."
            );

        #endregion date_last_fail

        #region last_fail_text

        // Error texts are limited to 4000 characters.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "last_fail_text",
            GenericOdbcType.String.TypeName,
            4000,
            documentation: "Error text of last failed query."
            );

        #endregion last_fail_text

        #region success_count

        // Precision 10 with scale 0 caps the counter at 9,999,999,999; increments beyond that
        // cannot be stored.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "success_count",
            GenericOdbcType.Decimal.TypeName,
            null,
            10, 0,
            false,
            documentation: "Number of times the query ran successfully."
            );

        #endregion success_count

        #region fail_count

        // Same cap of 9,999,999,999 as success_count.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "fail_count",
            GenericOdbcType.Decimal.TypeName,
            null,
            10, 0,
            false,
            documentation: "Number of times the query failed."
            );

        #endregion fail_count

        #region row_count

        // A running total with precision 15 and scale 0, so at most 999,999,999,999,999 rows.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "row_count",
            GenericOdbcType.Decimal.TypeName,
            null,
            15, 0,
            false,
            documentation: "Total number of rows processed."
            );

        #endregion row_count

        #region network_size_bytes

        // A running total of whole bytes with 15 digits, about 999 terabytes at most.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "network_size_bytes",
            GenericOdbcType.Decimal.TypeName,
            null,
            15, 0,
            false,
            documentation: "Total number of bytes sent over the network (typically compressed)."
            );

        #endregion network_size_bytes

        #region processing_time_ms

        // A running total of whole milliseconds with 15 digits, at most 999,999,999,999,999 ms,
        // roughly 31,000 years.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "processing_time_ms",
            GenericOdbcType.Decimal.TypeName,
            null,
            15, 0,
            false,
            documentation: "Total processing time in milliseconds."
            );

        #endregion processing_time_ms

        #region cs_pqy_pk

        // All index names are built from the table code, so changing
        // CsPartyDatabaseDataContainerQueriesTableCode renames every index of this table.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPartyDatabaseDataContainerQueriesTableCode}_pk",
                true,
                ID_COLUMN
                )
            );

        #endregion cs_pqy_pk

        #region cs_pqy_uk_ose

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPartyDatabaseDataContainerQueriesTableCode}_uk_ose",
                true,
                ORIG_SYSTEM_REFERENCE
                )
            );

        #endregion cs_pqy_uk_ose

        #region cs_pqy_uk_uid

        // Uses the same constant as the uid column created above; the column name and this unique
        // index must always change together.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPartyDatabaseDataContainerQueriesTableCode}_uk_uid",
                true,
                CsUnmappedIuidsTableCode
                )
            );

        #endregion cs_pqy_uk_uid

        #region cs_pqy_pcr_fk

        // A non-unique index on the container reference that supports listing all queries of one
        // data container.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsPartyDatabaseDataContainerQueriesTableCode}_pcr_fk",
                false,
                "pcr_id"
                )
            );

        #endregion cs_pqy_pcr_fk

        // Runs only after every column and index has been added, so it sees the complete
        // specification.
        CustomerServiceUtility.FinishManualTableSpecification(
            owner,
            executionOptions,
            manager,
            table,
            false,
            true
            );

        return table;
    }

    /// <summary>
    /// Creates the specification of the cs_invoice_history table in version 9.
    /// </summary>
    /// <param name="owner">Root of the data set.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Provider manager.</param>
    /// <returns>Specification of the table.</returns>
    public static TableSpecification GetCsInvoiceHistoryTableSpecificationV9(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Table
        #region Table

        TableSpecification table = CreateTable(
            owner,
            executionOptions,
            CsInvoiceHistoryTableName,
            CsInvoiceHistoryTableCode
        );
        // One row is the state of one invoice on one reference date, so the table keeps a history
        // rather than only the current state.
        table.Documentation = "History of the invoices of customers as booked in Exact Online.";

        #endregion Table

        // Original values.
        #region seq

        CreateColumn(
            owner,
            executionOptions,
            table,
            "seq",
            GenericOdbcType.Decimal.TypeName,
            null,
            15, 0,
            true,
            documentation: "Sequence number of the row, which is normally empty."
        );

        #endregion seq

        #region eol_division

        // Part of the natural key together with eol_invoice_number and reference_date; invoice
        // numbers alone are not unique across companies.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_division",
            GenericOdbcType.Int64.TypeName,
            null,
            optional: false,
            documentation: "Number of the Exact Online company in which the invoice is booked."
        );

        #endregion eol_division

        #region eol_account_code

        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_account_code",
            GenericOdbcType.String.TypeName,
            32,
            optional: false,
            documentation: "Code of the customer account of the invoice in Exact Online."
        );

        #endregion eol_account_code

        #region eol_account_name

        // No length is given, unlike eol_account_code, and the column is optional, so rows without
        // an account name are accepted.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_account_name",
            GenericOdbcType.String.TypeName,
            null,
            documentation: "Name of the customer account of the invoice in Exact Online."
        );

        #endregion eol_account_name

        #region eol_invoice_number

        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_number",
            GenericOdbcType.Int64.TypeName,
            null,
            optional: false,
            documentation: "Number of the invoice in Exact Online."
        );

        #endregion eol_invoice_number

        #region eol_invoice_description

        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_description",
            GenericOdbcType.String.TypeName,
            IUID_COLUMN_MAX_LENGTH,
            optional: false,
            documentation: "Description of the invoice."
        );

        #endregion eol_invoice_description

        #region eol_invoice_date

        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_date",
            GenericOdbcType.DateTime.TypeName,
            null,
            optional: false,
            documentation: "Date of the invoice."
        );

        #endregion eol_invoice_date

        #region eol_due_date

        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_due_date",
            GenericOdbcType.DateTime.TypeName,
            null,
            optional: false,
            documentation: "Date on which payment of the invoice is due."
        );

        #endregion eol_due_date

        #region eol_currency_code

        // Three characters fit an ISO 4217 code such as EUR and nothing longer.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_currency_code",
            GenericOdbcType.String.TypeName,
            3,
            optional: false,
            documentation: "Code of the currency of the invoice, such as EUR."
        );

        #endregion eol_currency_code

        #region eol_invoice_amount_fc

        // No precision or scale is passed, so the column takes the default decimal size of
        // CreateColumn.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_amount_fc",
            GenericOdbcType.Decimal.TypeName,
            null,
            optional: false,
            documentation: "Total amount of the invoice in the currency of the invoice."
        );

        #endregion eol_invoice_amount_fc

        #region eol_outstanding_amount_fc

        // Together with reference_date, this gives the open amount as of that date; the same
        // invoice can show different open amounts on different reference dates.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_outstanding_amount_fc",
            GenericOdbcType.Decimal.TypeName,
            null,
            optional: false,
            documentation: "Amount of the invoice still open on the reference date, in the currency of the invoice."
        );

        #endregion eol_outstanding_amount_fc

        #region eol_invoice_amount_dc

        // The _dc amounts are in euro and the _fc amounts are in the invoice currency; for an EUR
        // invoice both pairs hold the same values.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_amount_dc",
            GenericOdbcType.Decimal.TypeName,
            null,
            optional: false,
            documentation: "Total amount of the invoice in euro."
        );

        #endregion eol_invoice_amount_dc

        #region eol_outstanding_amount_dc

        CreateColumn(
            owner,
            executionOptions,
            table,
            "eol_outstanding_amount_dc",
            GenericOdbcType.Decimal.TypeName,
            null,
            optional: false,
            documentation: "Amount of the invoice still open on the reference date, in euro."
        );

        #endregion eol_outstanding_amount_dc

        #region reference_date

        // This is part of the natural key cs_ihy_nk, so it must be filled for every row.
        CreateColumn(
            owner,
            executionOptions,
            table,
            "reference_date",
            GenericOdbcType.DateTime.TypeName,
            null,
            optional: false,
            documentation: "Date in UTC for which the open amount of the invoice was recorded."
        );

        #endregion reference_date

        #region uid

        // Required to set optionality right.
        CreateColumn(
            owner,
            executionOptions,
            table,
            CsUnmappedIuidsTableCode,
            GenericOdbcType.Guid.TypeName,
            null,
            optional: false,
            documentation: "Unique identifier of the row."
        );

        #endregion uid

        #region Indexes

        #region cs_ihy_pk

        // All index names are built from the table code, so changing CsInvoiceHistoryTableCode
        // renames every index of this table.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_pk",
                true,
                ID_COLUMN
            )
        );

        #endregion cs_ihy_pk

        #region cs_ihy_nk

        // Allows exactly one row per invoice per reference date within a company. Recording a new
        // reference date adds a history row, but storing the same invoice twice for the same date
        // is rejected as a duplicate. For example, division 1, invoice 5 with reference dates on
        // two different days gives two rows.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_nk",
                true,
                "eol_division",
                "eol_invoice_number",
                "reference_date"
            )
        );

        #endregion cs_ihy_nk

        #region cs_ihy_uk_ose

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_uk_ose",
                true,
                ORIG_SYSTEM_REFERENCE
            )
        );

        #endregion cs_ihy_uk_ose

        #region cs_ihy_uk_uid

        // Uses the same constant as the uid column created above; the column name and this unique
        // index must always change together.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_uk_uid",
                true,
                CsUnmappedIuidsTableCode
            )
        );

        #endregion cs_ihy_uk_uid

        #region cs_ihy_n1

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_n1",
                false,
                "eol_account_code"
            )
        );

        #endregion cs_ihy_n1

        #region cs_ihy_n2

        // Non-unique because the same invoice number repeats across reference dates and across
        // companies.
        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_n2",
                false,
                "eol_invoice_number"
            )
        );

        #endregion cs_ihy_n2

        #region cs_ihy_n3

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_n3",
                false,
                "eol_invoice_date"
            )
        );

        #endregion cs_ihy_n3

        #region cs_ihy_n4

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_n4",
                false,
                "eol_due_date"
            )
        );

        #endregion cs_ihy_n4

        #region cs_ihy_n5

        table.Indexes.Add(
            new IndexSpecification(
                owner,
                executionOptions,
                $"cs_{CsInvoiceHistoryTableCode}_n5",
                false,
                "reference_date"
            )
        );

        #endregion cs_ihy_n5

        #endregion Indexes

        // Runs only after every column and index has been added, so it sees the complete
        // specification.
        CustomerServiceUtility.FinishManualTableSpecification(
            owner,
            executionOptions,
            manager,
            table,
            false,
            true
        );

        return table;
    }
}
