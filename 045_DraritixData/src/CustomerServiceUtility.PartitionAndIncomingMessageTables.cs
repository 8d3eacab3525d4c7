/*
 * Builds the TableSpecification objects for two Customer Service tables: one for the partitions of
 * the data containers of parties, and one for incoming messages such as webhook events. Both
 * methods follow the same path. Each creates a specification from the class's table name and code
 * constants, sets its documentation text, and adds the columns one AddColumn call at a time. It
 * then registers indexes whose names are built from the table code, and calls
 * AddDefaultCentralLoggingMetrics with the provider manager. The partitions method adds its
 * indexes before the logging metrics, while the messages method adds them after. Neither method
 * calls the other.
 */
using System;
using Draritix.Basics;
namespace Draritix.Data;
/// <summary>
/// Integration with the Customer Service providers.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Generates the column specification for a table which has the partitions of the data containers of
    /// parties.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options for which to return the table specification.</param>
    /// <param name="manager">Provider manager.</param>
    /// <returns>Table specification.</returns>
    public static TableSpecification GetCsPartyDatabaseDataContainerPartitionsTableSpecificationV9(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        // Both values are compile-time constants of the class. The code is reused inside every
        // index name below, so changing that constant renames all indexes of this table too.
        const string tableName = CsPartyDatabaseDataContainerPartitionsTableName;
        const string tableCode = CsPartyDatabaseDataContainerPartitionsTableCode;

        // Every later step adds to this specification. The same owner and executionOptions are
        // passed to each AddColumn and IndexSpecification call, so all parts are built for the
        // same execution options.
        var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

        result.Documentation = "Partitions, such as Exact Online divisions, of the data containers of the databases of a party.";

        // The decimal columns in this method use precision 15 and scale 0, so they hold whole
        // numbers of up to 15 digits, at most 999,999,999,999,999. Here seq passes true in the
        // sixth position, just as the copy_ columns below do.
        AddColumn(owner, executionOptions, result,
            "seq", "decimal", null, 15, 0, true,
            null, null, null, null, "Sequence number of the partition within its data container.", null, null);

        // Unlike seq, pcr_id passes false in the sixth position. Together with code it forms the
        // unique natural key declared further down, so a given pair of pcr_id and code can appear
        // only once.
        AddColumn(owner, executionOptions, result,
            "pcr_id", "decimal", null, 15, 0, false,
            null, null, null, null, "ID of the data container to which the partition is associated.", null, null);
        
        // The code is bounded at 30 characters. Because uniqueness is on the pair pcr_id and code,
        // the same code, for example 123456, may appear under two different data containers but
        // only once within one.
        AddColumn(owner, executionOptions, result,
            "code", "string", 30, null, null, false,
            null, null, null, null, "Code of the partition on the platform, such as the division number in Exact Online.", null, null);

        // This guid gets its own unique index, uk_uid, which gives each partition an identifier
        // that does not depend on its container or its code.
        AddColumn(owner, executionOptions, result,
            "uid", "guid", null, null, null, false,
            null, null, null, null, "Unique identifier of the partition.", null, null);

        // All copy_ columns hold values taken over from the platform. All but one are bounded by
        // IUID_COLUMN_MAX_LENGTH, so changing that constant widens or narrows all of them at once.
        AddColumn(owner, executionOptions, result,
            "copy_description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Description of the partition, as copied from the platform.", null, null);
        
        AddColumn(owner, executionOptions, result,
            "copy_business_type_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Code of the type of business of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_business_type_description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Description of the type of business of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_coc_establishment", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Chamber of Commerce establishment number of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_coc_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Chamber of Commerce number of the company in the partition, as copied from the platform.", null, null);
        
        AddColumn(owner, executionOptions, result,
            "copy_city", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "City of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_country", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Country of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_email", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Email address of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_fax", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Fax number of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_legislation", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Legislation that applies to the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_phone", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Phone number of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_postcode", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Postcode of the company in the partition, as copied from the platform.", null, null);
        
        AddColumn(owner, executionOptions, result,
            "copy_sbi_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Code of the Dutch standard business classification (SBI) of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_sbi_description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Description of the Dutch standard business classification (SBI) of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_state", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "State or province of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_tax_office_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Number of the tax office of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_tax_reference_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Tax reference number of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_template_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Code of the template from which the partition was created, as copied from the platform.", null, null);

        // copy_vat_number has a fixed length of 100 instead of IUID_COLUMN_MAX_LENGTH, so it does
        // not follow changes to that constant.
        AddColumn(owner, executionOptions, result,
            "copy_vat_number", "string", 100, null, null, true,
            null, null, null, null, "VAT number of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_website", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Website of the company in the partition, as copied from the platform.", null, null);
            
        // The address is stored as three separate columns with the same bound, so each line is
        // limited on its own rather than the address as a whole.
        AddColumn(owner, executionOptions, result,
            "copy_address_line_1", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "First address line of the company in the partition, as copied from the platform.", null, null);
            
        AddColumn(owner, executionOptions, result,
            "copy_address_line_2", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Second address line of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "copy_address_line_3", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Third address line of the company in the partition, as copied from the platform.", null, null);

        AddColumn(owner, executionOptions, result,
            "date_last_compliance_check", "datetime", null, null, null, true,
            null, null, null, null, "Moment of the last compliance check of the partition, in UTC.", null, null);

        // Only the latest outcome is kept as a boolean. Earlier results survive only through the
        // first and last fail and success moments and the counters that follow.
        AddColumn(owner, executionOptions, result,
            "compliance_check_outcome", "boolean", null, null, null, false,
            null, null, null, null, "Whether the last compliance check of the partition passed.", null, null);

        // Counters use the same precision 15, scale 0 decimal as seq. Nothing in this
        // specification links compliance_check_cnt to compliance_fail_cnt plus
        // compliance_success_cnt, so any relation between them is up to the code that writes the
        // rows.
        AddColumn(owner, executionOptions, result,
            "compliance_check_cnt", "decimal", null, 15, 0, true,
            null, null, null, null, "Number of compliance checks.", null, null);

        // The four moments bracket each outcome. For example, with checks that fail on day 1, pass
        // on day 2 and fail on day 3, first_fail is day 1, last_fail is day 3, and both success
        // moments are day 2.
        AddColumn(owner, executionOptions, result,
            "date_compliance_first_fail", "datetime", null, null, null, true,
            null, null, null, null, "Moment a compliance check of the partition failed for the first time, in UTC.", null, null);

        AddColumn(owner, executionOptions, result,
            "date_compliance_first_success", "datetime", null, null, null, true,
            null, null, null, null, "Moment a compliance check of the partition passed for the first time, in UTC.", null, null);

        AddColumn(owner, executionOptions, result,
            "date_compliance_last_fail", "datetime", null, null, null, true,
            null, null, null, null, "Moment a compliance check of the partition failed for the last time, in UTC.", null, null);

        AddColumn(owner, executionOptions, result,
            "date_compliance_last_success", "datetime", null, null, null, true,
            null, null, null, null, "Moment a compliance check of the partition passed for the last time, in UTC.", null, null);
            
        AddColumn(owner, executionOptions, result,
            "compliance_fail_cnt", "decimal", null, 15, 0, true,
            null, null, null, null, "Number of failed compliance checks.", null, null);

        AddColumn(owner, executionOptions, result,
            "compliance_success_cnt", "decimal", null, 15, 0, true,
            null, null, null, null, "Number of compliance checks of the partition that passed.", null, null);

        // The message is bounded at a fixed 4000 characters, which is independent of
        // IUID_COLUMN_MAX_LENGTH.
        AddColumn(owner, executionOptions, result,
            "compliance_check_msg", "string", 4000, null, null, true,
            null, null, null, null, "Message with the outcome of the last compliance check, such as the number of issues found.", null, null);
        
        // Index names follow the pattern cs_{tableCode}_{suffix}, so a table code of abc would
        // give cs_abc_pk. The boolean after the name is true for the pk, nk and uk indexes and
        // false for the others.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_pk", true, new[] { ID_COLUMN }));

        // This natural key is unique on the pair, so it rejects a second row with the same code
        // under the same pcr_id while allowing that code under other containers.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_nk", true,
            new[] { "pcr_id", "code" }));

        // uid is unique on its own, independent of the natural key, so each partition can also be
        // located by its guid alone.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_uk_uid", true, new[] { "uid" }));
        // This non-unique index on pcr_id alone serves lookups of all partitions of one data
        // container.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_pcr_fk", false, new[] { "pcr_id" }));

        //*** Create in database individual, if not exists ***/
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

        return result;
    }
    /// <summary>
    /// Generates the column specification for a table which has the incoming messages - such as generic webhook events.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options for which to return the table specification.</param>
    /// <param name="manager">Provider manager.</param>
    /// <returns>Table specification.</returns>
    public static TableSpecification GetCsIncomingMessagesTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        // Same pattern as the partitions table: the code constant feeds every index name below,
        // from cs_{tableCode}_pk through cs_{tableCode}_n14.
        const string tableName = CsIncomingMessagesTableName;
        const string tableCode = CsIncomingMessagesTableCode;

        var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

        // The documentation speaks of rows waiting to be forwarded. The columns forwarded_flag,
        // forwarded_message_code and date_forwarded record that step, and indexes n13 and n9
        // support querying it.
        result.Documentation =
            "Messages which platforms sent to Draritix, such as webhook events, waiting to be forwarded.";

        // Here seq is described as normally empty. It passes true in the sixth position, as in the
        // partitions table, but has no index in this table.
        AddColumn(owner, executionOptions, result,
            "seq", "decimal", null, 15, 0, true,
            null, null, null, null, "Sequence number of the row, which is normally empty.", null, null);

        // Original data.
        AddColumn(owner, executionOptions, result,
            "receiving_url", "string", 2000, null, null, false,
            null, null, null, null, "URL on which the request was received including query string.", null, null);
        
        // The type is bounded at 30 characters. Its description says it currently always holds
        // WEBHOOK, but nothing in this specification restricts the values.
        AddColumn(owner, executionOptions, result,
            "type", "string", 30, null, null, false,
            null, null, null, null, "Currently always 'WEBHOOK'.", null, null);
        
        // HTTP verbs such as GET or POST fit well within the 30-character bound.
        AddColumn(owner, executionOptions, result,
            "verb", "string", 30, null, null, true,
            null, null, null, null, "HTTP verb.", null, null);

        // 250 characters is far more than the 45 characters a textual IPv6 address needs,
        // including IPv4-mapped forms. Index n1 allows messages to be grouped or searched by
        // sender.
        AddColumn(owner, executionOptions, result,
            "ip_address_external_sender", "string", 250, null, null, false,
            null, null, null, null, "IP address of the sender of the message in IPv6 notation.", null, null);

        // An int32 covers the full TCP and UDP port range of 0 to 65535.
        AddColumn(owner, executionOptions, result,
            "ip_port_external_sender", "int32", null, null, null, true,
            null, null, null, null, "IP port of the sender at the moment of sending.", null, null);

        // date_received passes false in the sixth position, unlike the date_occurred and
        // date_forwarded columns, and index n2 supports selecting messages by receipt moment.
        AddColumn(owner, executionOptions, result,
            "date_received", "datetime", null, null, null, false,
            null, null, null, null, "Receipt moment (UTC).", null, null);
        
        // According to the description of date_forwarded, that moment is when this flag became
        // true for the last time, so a row's flag can become true more than once.
        AddColumn(owner, executionOptions, result,
            "forwarded_flag", "boolean", null, null, null, false,
            null, null, null, null, "Whether it was processed.", null, null);
             
        AddColumn(owner, executionOptions, result,
            "forwarded_message_code", "string", 30, null, null, true,
            null, null, null, null, "What type of processing was done.", null, null);
        
        // The action is bounded at 30 characters, which is ample for values such as Update or
        // Delete.
        AddColumn(owner, executionOptions, result,
            "action", "string", 30, null, null, true,
            null, null, null, null, "Action which the sender reported for the object, which is Update or Delete for Exact Online.", null, null);

        AddColumn(owner, executionOptions, result,
            "object_entity", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Name of the kind of object in the platform which the message concerns, such as the topic of an Exact Online webhook.", null, null);

        // object_key and subobject_key each have their own non-unique index (n10 and n11), so all
        // messages about one object or line can be found directly.
        AddColumn(owner, executionOptions, result,
            "object_key", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Primary key of the object in the platform which the message concerns.", null, null);

        AddColumn(owner, executionOptions, result,
            "description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Description of the message as reported by the sender, when it reports one.", null, null);

        AddColumn(owner, executionOptions, result,
            "appl_client_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Client identifier of the application on the platform which sent the message.", null, null);

        AddColumn(owner, executionOptions, result,
            "provider_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Name of the driver of the platform which sent the message, such as ExactOnline.", null, null);

        // license_contract_code is indexed as n7, so messages can be selected per licence
        // contract.
        AddColumn(owner, executionOptions, result,
            "license_contract_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Code of the licence contract to which the message is attributed.", null, null);

        AddColumn(owner, executionOptions, result,
            "object_url", "string", 2000, null, null, true,
            null, null, null, null, "URL on the platform of the object which the message concerns.", null, null);

        // Enriched data.
        AddColumn(owner, executionOptions, result,
            "draretro", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Draritix installation identifier which the message is attributed to, when known.", null, null);

        AddColumn(owner, executionOptions, result,
            "iuid", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Draritix user identifier which the message is attributed to, when known.", null, null);

        AddColumn(owner, executionOptions, result,
            "session_id", "string", 250, null, null, true,
            null, null, null, null, "Identifier of the session which received the message, when known.", null, null);

        // Here the data container is held as a string bounded by IUID_COLUMN_MAX_LENGTH, whereas
        // pcr_id in the partitions table is a decimal.
        AddColumn(owner, executionOptions, result,
            "data_container_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Identifier of the data container which the message relates to.", null, null);
         
        AddColumn(owner, executionOptions, result,
            "appl_partition_c", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Code of the partition, such as the division in Exact Online, which the message relates to.", null, null);
         
        // uid passes false in the sixth position and is covered by the unique index uk_uid, so
        // each message has one distinct guid.
        AddColumn(owner, executionOptions, result,
            "uid", "guid", null, null, null, false,
            null, null, null, null, "Unique identifier of the message.", null, null);

        AddColumn(owner, executionOptions, result,
            "message_key", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "A unique ID of the message as presented by the sender.", null, null);

        AddColumn(owner, executionOptions, result,
            "cs_message_key", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "A unique ID of the message as assigned by Draritix.", null, null);
        
        AddColumn(owner, executionOptions, result,
            "subobject_entity", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Sub-object, such as line with header.", null, null);
            
        AddColumn(owner, executionOptions, result,
            "subobject_key", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
            null, null, null, null, "Primary key of the sub-object, such as a line of a header, which the message concerns.", null, null);

        // Two occurrence moments are kept, each with its own index (n8 and n12). Their difference
        // is the originating server's offset at that moment, for example 12:00 UTC against 14:00
        // local for a server two hours ahead.
        AddColumn(owner, executionOptions, result,
            "date_occurred", "datetime", null, null, null, true,
            null, null, null, null, "Occurrence at the originating server (UTC).", null, null);

        AddColumn(owner, executionOptions, result,
            "date_occurred_server_local", "datetime", null, null, null, true,
            null, null, null, null, "Occurrence at the originating server (local server time).", null, null);

        // The bound of 1,000,000,000 characters lets whole JSON bodies be stored. Every other
        // fixed string bound in this method is at most 2000.
        AddColumn(owner, executionOptions, result,
            "text_payload", "string", 1000000000, null, null, true,
            null, null, null, null, "JSON payload.", null, null);

        // Index n9 allows rows to be selected by the moment they were forwarded.
        AddColumn(owner, executionOptions, result,
            "date_forwarded", "datetime", null, null, null, true,
            null, null, null, null, "Date at which the incoming was completely forwarded (when forwarded_flag became true for the last time).", null, null);
            
        //*** Create in database individual, if not exists ***/
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

        // In this table the indexes are registered after AddDefaultCentralLoggingMetrics, the
        // reverse of the order used for the partitions table.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_pk", true, new[] { "id" }));

        // With uk_ose, uk_uid and pk, this table has three unique indexes. Two rows therefore
        // cannot share an orig_system_reference value.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_uk_ose", true,
            new[] { "orig_system_reference" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_uk_uid", true, new[] { "uid" }));

        // All fourteen indexes n1 to n14 are non-unique, and each covers a single column except
        // n13, which covers two.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n1", false,
            new[] { "ip_address_external_sender" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n2", false,
            new[] { "date_received" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n3", false,
            new[] { "draretro" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n4", false,
            new[] { "iuid" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n5", false,
            new[] { "data_container_id" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n6", false,
            new[] { "appl_partition_c" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n7", false,
            new[] { "license_contract_code" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n8", false,
            new[] { "date_occurred" }));
            
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n9", false,
            new[] { "date_forwarded" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n10", false,
            new[] { "object_key" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n11", false,
            new[] { "subobject_key" }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n12", false,
            new[] { "date_occurred_server_local" }));

        // Because forwarded_flag leads this index and the id follows it, a query for rows not yet
        // forwarded can read them in id order from the index alone, without scanning the table.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n13", false,
            new[] { "forwarded_flag", ID_COLUMN }));

        result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{tableCode}_n14", false,
            new[] { "session_id" }));

        return result;
    }
}
