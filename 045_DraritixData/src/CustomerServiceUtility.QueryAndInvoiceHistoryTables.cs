/*
 * Builds three version 9 table specifications for customer service data: messages that wait per
 * party contract, queries run on data containers, and invoice history rows kept per reference
 * date. Each method follows the same fixed sequence. NewTableSpecification creates the table from
 * a name constant and a code constant, and Documentation is set. AddColumn then appends the
 * columns in order, and IndexSpecification entries are added to table.Indexes with names built
 * from the table code. AddDefaultCentralLoggingMetrics runs last, with the same flags each time,
 * before the finished table is returned. The manager parameter is used only in that final call.
 */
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

        TableSpecification table = NewTableSpecification(
            owner,
            executionOptions,
            CsPctOutboundMessagesTableName,
            CsPctOutboundMessagesTableCode
            );

        // The table-level text is set on the specification before any column exists; each column's
        // own text is passed separately through the documentation argument of AddColumn.
        table.Documentation = "Messages which wait per party contract until an installation of the Data Replicator downloads them, such as webhook events.";

        #endregion Table

        // Original values.
        #region seq

        AddColumn(
            owner,
            executionOptions,
            table,
            "seq",
            DotnetDataType.Decimal,
            null,
            15, 0,
            true,
            documentation: "Sequence number of the message, which is normally empty."
            );

        #endregion seq

        #region pct_id

        // pct_id has the same 15, 0 decimal shape as seq but passes false where seq passes true,
        // matching a party contract that every message must name; the cs_..._pct_fk index near the
        // end of the method is built on this column.
        AddColumn(
            owner,
            executionOptions,
            table,
            "pct_id",
            DotnetDataType.Decimal,
            null,
            15, 0,
            false,
            documentation: "Identifier of the party contract for which the message waits."
            );

        #endregion pct_id

        #region receiving_url

        // The stored URL includes the query string, so the 2000-character limit applies to path
        // and query together; a received URL longer than that will not fit this column.
        AddColumn(
            owner,
            executionOptions,
            table,
            "receiving_url",
            DotnetDataType.String,
            2000,
            nullable: false,
            documentation: "URL on which the message was received, including the query string."
            );

        #endregion receiving_url

        #region type

        // type is required, while verb below passes no nullable argument, so the two 30-character
        // columns can differ in optionality.
        AddColumn(
            owner,
            executionOptions,
            table,
            "type",
            DotnetDataType.String,
            30,
            nullable: false,
            documentation: "Kind of message, such as WEBHOOK."
            );

        #endregion type

        #region verb

        // No nullable argument is given, so whether verb may be empty is decided by AddColumn's
        // default for that parameter.
        AddColumn(
            owner,
            executionOptions,
            table,
            "verb",
            DotnetDataType.String,
            30,
            documentation: "HTTP method with which the message was received, such as POST."
            );

        #endregion verb

        #region ip_address_external_sender

        // 250 characters is far above the 45 characters that the longest IPv6 text form needs; the
        // column is required and is the only key of index n1, so messages can be looked up by
        // sender address.
        AddColumn(
            owner,
            executionOptions,
            table,
            "ip_address_external_sender",
            DotnetDataType.String,
            250,
            nullable: false,
            documentation: "IP address of the sender of the message in IPv6 notation."
            );

        #endregion ip_address_external_sender

        #region ip_port_external_sender

        // Int32 covers the full port range of 0 to 65535; no nullable argument is passed, unlike
        // the required sender address above.
        AddColumn(
            owner,
            executionOptions,
            table,
            "ip_port_external_sender",
            DotnetDataType.Int32,
            null,
            documentation: "IP port of the sender at the moment of sending."
            );

        #endregion ip_port_external_sender

        #region date_received

        // date_received is required and indexed by n2, whereas date_occurred further down carries
        // no nullable argument and has its own index n8.
        AddColumn(
            owner,
            executionOptions,
            table,
            "date_received",
            DotnetDataType.DateTime,
            null,
            nullable: false,
            documentation: "Moment the message was received in UTC."
            );

        #endregion date_received

        #region action

        // The 30-character width leaves room beyond the single letters I, U and D; an unknown kind
        // of change is stored as empty rather than as a code of its own.
        AddColumn(
            owner,
            executionOptions,
            table,
            "action",
            DotnetDataType.String,
            30,
            documentation: "Kind of change that the message reports: I for insert, U for update, D for delete, or empty when unknown."
            );

        #endregion action

        #region object_entity

        // object_entity and most strings after it are sized by IUID_COLUMN_MAX_LENGTH, so changing
        // that constant resizes all of them at once, across all three tables in this file.
        AddColumn(
            owner,
            executionOptions,
            table,
            "object_entity",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Name of the entity of the object that changed."
            );

        #endregion object_entity

        #region object_key

        // object_key is the only key of index n10, so a changed object can be found by its key
        // without knowing its entity.
        AddColumn(
            owner,
            executionOptions,
            table,
            "object_key",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Key of the object that changed."
            );

        #endregion object_key

        #region description

        // Free text, sized with the same shared constant as the identifier columns rather than a
        // width of its own; it is not indexed.
        AddColumn(
            owner,
            executionOptions,
            table,
            "description",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Description of the message."
            );

        #endregion description

        #region appl_client_id

        // appl_client_id is not indexed, unlike the installation, user, session, container and
        // partition columns that follow.
        AddColumn(
            owner,
            executionOptions,
            table,
            "appl_client_id",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Client identifier of the application for which the platform sent the message."
            );

        #endregion appl_client_id

        #region provider_name

        // provider_name has no index either, so selecting messages by sending driver cannot use an
        // index of this table.
        AddColumn(
            owner,
            executionOptions,
            table,
            "provider_name",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Name of the driver for the platform that sent the message."
            );

        #endregion provider_name

        #region license_contract_code

        // license_contract_code leads both composite indexes n7 and n12, so a filter on it alone
        // can use either of them.
        AddColumn(
            owner,
            executionOptions,
            table,
            "license_contract_code",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Code of the licence contract for which the message was received."
            );

        #endregion license_contract_code

        #region object_url

        // object_url shares the 2000-character limit of receiving_url, so a retrieval URL with a
        // long query string has the same room as the received one.
        AddColumn(
            owner,
            executionOptions,
            table,
            "object_url",
            DotnetDataType.String,
            2000,
            documentation: "URL at which the changed object can be retrieved from the platform."
            );

        #endregion object_url

        #region draretro

        // draretro is the only key of index n3, so the messages received by one installation can
        // be selected through an index.
        AddColumn(
            owner,
            executionOptions,
            table,
            "draretro",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Draritix installation identifier of the server that received the message."
            );

        #endregion draretro

        #region iuid

        // iuid is the only key of index n4, so messages can be selected per user through an index.
        AddColumn(
            owner,
            executionOptions,
            table,
            "iuid",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Draritix user identifier under which the server received the message."
            );

        #endregion iuid

        #region session_id

        // session_id uses a fixed width of 250 instead of the shared constant, so changing
        // IUID_COLUMN_MAX_LENGTH does not resize it; index n13 covers it.
        AddColumn(
            owner,
            executionOptions,
            table,
            "session_id",
            DotnetDataType.String,
            250,
            documentation: "Identifier of the session of the server that received the message."
            );

        #endregion session_id

        #region data_container_id

        // data_container_id is indexed alone by n5 and again as the second key of n12, after
        // license_contract_code.
        AddColumn(
            owner,
            executionOptions,
            table,
            "data_container_id",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Data container ID for which data is received."
            );

        #endregion data_container_id

        #region appl_partition_c

        // appl_partition_c is the only key of index n6, so messages can be selected per partition
        // through an index.
        AddColumn(
            owner,
            executionOptions,
            table,
            "appl_partition_c",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Application partition for which data is received."
            );

        #endregion appl_partition_c

        #region message_key

        // Filled either with the key the sender gave or with a generated key starting with BRIBETRA-;
        // consumers should not assume the prefix never appears.
        AddColumn(
            owner,
            executionOptions,
            table,
            "message_key",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Unique key of the message as given by the sender, or a key starting with BRIBETRA- when the sender gave none."
            );

        #endregion message_key

        #region cs_message_key

        // Neither message_key nor cs_message_key has a unique index in this method, so this
        // specification does not itself reject two rows with the same key.
        AddColumn(
            owner,
            executionOptions,
            table,
            "cs_message_key",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "A unique ID of the message as assigned by Draritix."
            );

        #endregion cs_message_key

        #region subobject_entity

        // Both sub-object columns stay empty for a change to the object itself. A change to a line
        // of an order, for example, would keep the order in object_entity and object_key and the
        // line in subobject_entity and subobject_key.
        AddColumn(
            owner,
            executionOptions,
            table,
            "subobject_entity",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Name of the entity of the sub-object that changed, such as a line of a header; empty when the change concerns the object itself."
            );

        #endregion subobject_entity

        #region subobject_key

        // subobject_key is the only key of index n11, mirroring n10 on object_key.
        AddColumn(
            owner,
            executionOptions,
            table,
            "subobject_key",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            documentation: "Key of the sub-object that changed; empty when the change concerns the object itself."
            );

        #endregion subobject_key

        #region date_occurred

        // The UTC moment is indexed by n8; the local-time twin below is not indexed, so range
        // filters on time should use this column.
        AddColumn(
            owner,
            executionOptions,
            table,
            "date_occurred",
            DotnetDataType.DateTime,
            null,
            documentation: "Moment the change occurred on the server of the platform in UTC."
            );

        #endregion date_occurred

        #region date_occurred_server_local

        // Keeping the server's local time next to the UTC value shows the server's offset. For
        // example, 14:00 local against 12:00 UTC means the server was two hours ahead of UTC.
        AddColumn(
            owner,
            executionOptions,
            table,
            "date_occurred_server_local",
            DotnetDataType.DateTime,
            null,
            documentation: "Moment the change occurred on the server of the platform, in the local time of that server."
            );

        #endregion date_occurred_server_local

        #region text_payload

        // The length of 1000000000 allows one billion characters, so a received payload is in
        // practice never cut to fit.
        AddColumn(
            owner,
            executionOptions,
            table,
            "text_payload",
            DotnetDataType.String,
            1000000000,
            documentation: "Content of the message as received, usually JSON; empty when the content is not forwarded."
            );

        #endregion text_payload

        #region uid

        // Required to set optionality right.
        AddColumn(
            owner,
            executionOptions,
            table,
            CsUnmappedIuidsTableCode,
            DotnetDataType.Guid,
            null,
            nullable: false,
            documentation: "Unique identifier of the message."
            );

        #endregion uid

        #region Indexes

        #region cs_poe_pk

        // The key column ID_COLUMN is not created by any AddColumn call in this method; the index
        // only names it. The interpolated name gives cs_poe_pk when the table code is poe,
        // matching the region label, and true is the flag every pk, uk and nk index in this file
        // passes.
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

        // ORIG_SYSTEM_REFERENCE, like ID_COLUMN, is only named here and not added by an AddColumn
        // call in this method; with true it must be distinct for each row.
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

        // The column name comes from the same CsUnmappedIuidsTableCode constant as the uid column
        // added above, so the column and this unique index stay in step only while both use that
        // constant.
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

        // false is the flag every n and fk index in this file passes, so many messages from one
        // sender address can share an entry here.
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

        // Serves range queries on the moment of receipt, such as all messages received since a
        // given moment.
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

        // Single-column index on draretro, paired with n4 on iuid for lookups by receiver.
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

        // Single-column index on iuid, so messages received under one user can be read without a
        // full scan.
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

        // Indexes data_container_id on its own, for filters that do not also name a licence
        // contract; n12 covers the combination.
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

        // Single-column index on appl_partition_c.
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

        // Composite key: license_contract_code first, then ID_COLUMN. Rows of one licence contract
        // lie next to each other in id order, so a read for one contract with an id above the last
        // one seen stays within one range of this index.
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

        // Index on the UTC occurrence moment; occurrence and receipt each have their own index, n8
        // and n2.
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

        // Lets a change be traced by object key across all entities.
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

        // Same as n10, but for sub-object keys, so changes to lines can be found directly.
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

        // Three keys: licence contract, then data container, then ID_COLUMN. A filter on contract
        // and container together reads ids in order from one range; with a contract but no
        // container, n7 serves the same purpose.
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

        // Single-column index on session_id, so the messages received in one server session can be
        // selected together.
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

        // Despite the fk suffix this is a plain IndexSpecification with false, so many messages
        // can point to one party contract through this index.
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

        // Runs only after all columns and indexes have been added, passing the same false and true
        // flags as the other two methods in this file.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, table, false, true);

        // The caller receives the finished specification; this method keeps no reference to it.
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

        TableSpecification table = NewTableSpecification(
            owner,
            executionOptions,
            CsPartyDatabaseDataContainerQueriesTableName,
            CsPartyDatabaseDataContainerQueriesTableCode
            );

        // This table keeps one row per query with running totals and first and last moments,
        // rather than one row per run.
        table.Documentation = "Queries which users ran on the data containers of the databases of Draritix Cloud.";

        #endregion Table

        // Original values.
        #region seq

        AddColumn(
            owner,
            executionOptions,
            table,
            "seq",
            DotnetDataType.Decimal,
            null,
            15, 0,
            true,
            documentation: "Sequence number of the query within its data container."
            );

        #endregion seq

        #region pcr_id

        // pcr_id passes false where seq passes true, matching a data container that every query
        // row must name; the pcr_fk index below is built on it.
        AddColumn(
            owner,
            executionOptions,
            table,
            "pcr_id",
            DotnetDataType.Decimal,
            null,
            15, 0,
            false,
            documentation: "Identifier of the data container of the database on which the query ran."
            );

        #endregion pcr_id

        #region uid

        // Required to set optionality right.
        AddColumn(
            owner,
            executionOptions,
            table,
            CsUnmappedIuidsTableCode,
            DotnetDataType.Guid,
            null,
            nullable: false,
            documentation: "Unique identifier."
            );

        #endregion uid

        #region path

        // path is required and sized by the shared constant, so it resizes together with the
        // identifier columns.
        AddColumn(
            owner,
            executionOptions,
            table,
            "path",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            nullable: false,
            documentation: "Path of the request in which the query ran."
            );

        #endregion path

        #region query

        // Filter criteria longer than 4000 characters will not fit; the column is required, so a
        // row cannot be written without its query text.
        AddColumn(
            owner,
            executionOptions,
            table,
            "query",
            DotnetDataType.String,
            4000,
            nullable: false,
            documentation: "Filter criteria."
            );

        #endregion query

        #region first_user_email_address

        // Required, so a row can only exist once some user has run the query; after a single run
        // the first and last user columns hold the same address.
        AddColumn(
            owner,
            executionOptions,
            table,
            "first_user_email_address",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            nullable: false,
            documentation: "Email address of the user who first ran the query."
            );

        #endregion first_user_email_address

        #region last_user_email_address

        // Overwritten per run according to its documentation, while first_user_email_address keeps
        // the earliest user; both are required.
        AddColumn(
            owner,
            executionOptions,
            table,
            "last_user_email_address",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            nullable: false,
            documentation: "Email address of the user who last ran the query."
            );

        #endregion last_user_email_address

        #region date_first_success

        // The four date columns carry no nullable argument, unlike the required user columns,
        // matching queries that never succeeded or never failed. A query that failed twice and
        // never succeeded has both fail dates set, both success dates empty, success_count 0 and
        // fail_count 2.
        AddColumn(
            owner,
            executionOptions,
            table,
            "date_first_success",
            DotnetDataType.DateTime,
            null,
            documentation: "Moment the query first ran successfully, in UTC."
            );

        #endregion date_first_success

        #region date_first_fail

        // Set by the first failure of the query; for a query that has never failed it stays empty.
        AddColumn(
            owner,
            executionOptions,
            table,
            "date_first_fail",
            DotnetDataType.DateTime,
            null,
            documentation: "Moment the query first failed, in UTC."
            );

        #endregion date_first_fail

        #region date_last_success

        // Together with date_first_success this brackets the span in which the query worked.
        AddColumn(
            owner,
            executionOptions,
            table,
            "date_last_success",
            DotnetDataType.DateTime,
            null,
            documentation: "Moment the query last ran successfully, in UTC."
            );

        #endregion date_last_success

        #region date_last_fail

        // Pairs with last_fail_text below, which holds the error of this same failure.
        AddColumn(
            owner,
            executionOptions,
            table,
            "date_last_fail",
            DotnetDataType.DateTime,
            null,
            documentation: "Moment the query last failed, in UTC."
            );

        #endregion date_last_fail

        #region last_fail_text

        // Error text is limited to 4000 characters, the same width as the query text.
        AddColumn(
            owner,
            executionOptions,
            table,
            "last_fail_text",
            DotnetDataType.String,
            4000,
            documentation: "Error text of last failed query."
            );

        #endregion last_fail_text

        #region success_count

        // Counts use 10, 0 instead of the 15, 0 of the totals below, allowing up to 9,999,999,999
        // runs; false is passed, as for the other required decimals.
        AddColumn(
            owner,
            executionOptions,
            table,
            "success_count",
            DotnetDataType.Decimal,
            null,
            10, 0,
            false,
            documentation: "Number of times the query ran successfully."
            );

        #endregion success_count

        #region fail_count

        // Same shape as success_count, so the two counters can be added without a size mismatch.
        AddColumn(
            owner,
            executionOptions,
            table,
            "fail_count",
            DotnetDataType.Decimal,
            null,
            10, 0,
            false,
            documentation: "Number of times the query failed."
            );

        #endregion fail_count

        #region row_count

        // Totals across runs use 15 digits, up to 999,999,999,999,999 rows.
        AddColumn(
            owner,
            executionOptions,
            table,
            "row_count",
            DotnetDataType.Decimal,
            null,
            15, 0,
            false,
            documentation: "Total number of rows processed."
            );

        #endregion row_count

        #region network_size_bytes

        // With 15 digits this holds up to 999,999,999,999,999 bytes, just under one petabyte.
        AddColumn(
            owner,
            executionOptions,
            table,
            "network_size_bytes",
            DotnetDataType.Decimal,
            null,
            15, 0,
            false,
            documentation: "Total number of bytes sent over the network (typically compressed)."
            );

        #endregion network_size_bytes

        #region processing_time_ms

        // At 15 digits of milliseconds the total can reach roughly 31,700 years of processing
        // before it no longer fits.
        AddColumn(
            owner,
            executionOptions,
            table,
            "processing_time_ms",
            DotnetDataType.Decimal,
            null,
            15, 0,
            false,
            documentation: "Total processing time in milliseconds."
            );

        #endregion processing_time_ms

        #region cs_pqy_pk

        // Primary key on ID_COLUMN, named cs_pqy_pk when the table code is pqy, as in the region
        // label.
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

        // Unique on ORIG_SYSTEM_REFERENCE, as in the messages table.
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

        // Uses the same CsUnmappedIuidsTableCode constant as the uid column above, so no two query
        // rows share that value.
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

        // The only non-unique index here; path, query text and user addresses are not indexed.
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

        // Same final step and flags as the other two methods, again after all columns and indexes.
        AddDefaultCentralLoggingMetrics(
            owner,
            executionOptions,
            manager,
            table,
            false,
            true
            );

        // Returns the finished queries table specification.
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

        TableSpecification table = NewTableSpecification(
            owner,
            executionOptions,
            CsInvoiceHistoryTableName,
            CsInvoiceHistoryTableCode
        );
        // Each invoice gets one row per reference date, so the table grows with every recorded
        // date rather than updating one row per invoice.
        table.Documentation = "History of the invoices of customers as booked in Exact Online.";

        #endregion Table

        // Original values.
        #region seq

        AddColumn(
            owner,
            executionOptions,
            table,
            "seq",
            DotnetDataType.Decimal,
            null,
            15, 0,
            true,
            documentation: "Sequence number of the row, which is normally empty."
        );

        #endregion seq

        #region eol_division

        // Int64 and required; it is the first key of the unique nk index, because invoice numbers
        // repeat across divisions.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_division",
            DotnetDataType.Int64,
            null,
            nullable: false,
            documentation: "Number of the Exact Online company in which the invoice is booked."
        );

        #endregion eol_division

        #region eol_account_code

        // 32 characters, required, and the only key of index n1.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_account_code",
            DotnetDataType.String,
            32,
            nullable: false,
            documentation: "Code of the customer account of the invoice in Exact Online."
        );

        #endregion eol_account_code

        #region eol_account_name

        // The only string column in this file passed null as its length, so its width is left to
        // AddColumn.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_account_name",
            DotnetDataType.String,
            null,
            documentation: "Name of the customer account of the invoice in Exact Online."
        );

        #endregion eol_account_name

        #region eol_invoice_number

        // Int64 and required; second key of the nk index and alone in n2, which serves lookups by
        // number across divisions.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_number",
            DotnetDataType.Int64,
            null,
            nullable: false,
            documentation: "Number of the invoice in Exact Online."
        );

        #endregion eol_invoice_number

        #region eol_invoice_description

        // Required and sized by the shared constant, like the identifier columns of the other
        // tables.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_description",
            DotnetDataType.String,
            IUID_COLUMN_MAX_LENGTH,
            nullable: false,
            documentation: "Description of the invoice."
        );

        #endregion eol_invoice_description

        #region eol_invoice_date

        // Required and the only key of index n3, for selections by invoice date.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_date",
            DotnetDataType.DateTime,
            null,
            nullable: false,
            documentation: "Date of the invoice."
        );

        #endregion eol_invoice_date

        #region eol_due_date

        // Required and the only key of index n4; together with the outstanding amounts it allows
        // overdue checks for a reference date.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_due_date",
            DotnetDataType.DateTime,
            null,
            nullable: false,
            documentation: "Date on which payment of the invoice is due."
        );

        #endregion eol_due_date

        #region eol_currency_code

        // Three characters fit a code such as EUR exactly; a longer code would not fit.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_currency_code",
            DotnetDataType.String,
            3,
            nullable: false,
            documentation: "Code of the currency of the invoice, such as EUR."
        );

        #endregion eol_currency_code

        #region eol_invoice_amount_fc

        // No size arguments follow the null length, unlike the 15, 0 decimals elsewhere, so
        // precision and scale come from AddColumn's defaults; the same holds for all four amount
        // columns.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_amount_fc",
            DotnetDataType.Decimal,
            null,
            nullable: false,
            documentation: "Total amount of the invoice in the currency of the invoice."
        );

        #endregion eol_invoice_amount_fc

        #region eol_outstanding_amount_fc

        // Varies per reference date, which is why the nk index includes reference_date: the same
        // invoice can show a different open amount on each date.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_outstanding_amount_fc",
            DotnetDataType.Decimal,
            null,
            nullable: false,
            documentation: "Amount of the invoice still open on the reference date, in the currency of the invoice."
        );

        #endregion eol_outstanding_amount_fc

        #region eol_invoice_amount_dc

        // For an invoice in USD this holds the euro total, while eol_invoice_amount_fc holds the
        // USD total; for an EUR invoice the two values coincide.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_invoice_amount_dc",
            DotnetDataType.Decimal,
            null,
            nullable: false,
            documentation: "Total amount of the invoice in euro."
        );

        #endregion eol_invoice_amount_dc

        #region eol_outstanding_amount_dc

        // The euro counterpart of eol_outstanding_amount_fc for the same reference date.
        AddColumn(
            owner,
            executionOptions,
            table,
            "eol_outstanding_amount_dc",
            DotnetDataType.Decimal,
            null,
            nullable: false,
            documentation: "Amount of the invoice still open on the reference date, in euro."
        );

        #endregion eol_outstanding_amount_dc

        #region reference_date

        // Third key of the nk index and the only key of n5; a new reference date produces a new
        // row instead of replacing the earlier one.
        AddColumn(
            owner,
            executionOptions,
            table,
            "reference_date",
            DotnetDataType.DateTime,
            null,
            nullable: false,
            documentation: "Date in UTC for which the open amount of the invoice was recorded."
        );

        #endregion reference_date

        #region uid

        // Required to set optionality right.
        AddColumn(
            owner,
            executionOptions,
            table,
            CsUnmappedIuidsTableCode,
            DotnetDataType.Guid,
            null,
            nullable: false,
            documentation: "Unique identifier of the row."
        );

        #endregion uid

        #region Indexes

        #region cs_ihy_pk

        // Primary key on ID_COLUMN, which is named here but not added by an AddColumn call in this
        // method.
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

        // Unique across division, invoice number and reference date. Invoice 42 of division 1 can
        // have one row for each of two reference dates, but a second row for the same date is
        // rejected, while invoice 42 of division 2 is a separate key.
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

        // Unique on ORIG_SYSTEM_REFERENCE, as in the other two tables.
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

        // Must name the same constant as the uid column added above for the unique index to land
        // on that column.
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

        // Selects all history rows of one customer account.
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

        // Because nk starts with eol_division, it does not serve a lookup by invoice number alone;
        // this index does.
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

        // Index on invoice date, so rows for a span of invoice dates can be read by range.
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

        // Index on due date, so rows due before a given moment can be read by range.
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

        // reference_date is last in nk, so nk cannot serve a filter on the reference date alone;
        // this index does, for example when reading the state of all invoices on one date.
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

        // Same final call and flags as in the other two methods, made only after all columns and
        // indexes are in place.
        AddDefaultCentralLoggingMetrics(
            owner,
            executionOptions,
            manager,
            table,
            false,
            true
        );

        // Returns the finished invoice history specification.
        return table;
    }
}
