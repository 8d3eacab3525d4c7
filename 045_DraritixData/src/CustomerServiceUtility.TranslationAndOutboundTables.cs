/*
 * Builds specifications for three tables: translated texts, security audit events and a queue of
 * outgoing messages. Each method follows the same sequence. It creates a specification from a
 * table name and code constant and sets its documentation text. It adds columns one AddColumn call
 * at a time, then adds named indexes that refer to those columns by name string. Last it calls
 * AddDefaultCentralLoggingMetrics. Every method passes owner and executionOptions into each call
 * but uses manager only in that final call, and returns the specification it filled in.
 */
using Draritix.Basics;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
    //  ----------------------------------------------------------------------------

    public static TableSpecification GetCsTranslationsTableSpecificationV9(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Name and code come from class constants, but the index names below are written out by
        // hand with the cs_tln prefix, so changing the code constant does not rename those
        // indexes.
        string aTable = CsTranslationsTableName;
        string aTableCode = CsTranslationsTableCode;
        // Every later step changes this one specification object in place, and the same object is
        // returned at the end.
        TableSpecification csTlnResult = NewTableSpecification(owner, executionOptions, aTable, aTableCode);

        csTlnResult.Documentation =
            "Translated texts per application and language."
            ;

        // Every AddColumn call in this file has the same argument layout: owner and options, the
        // specification, column name, type name, a length slot, two numeric slots, a boolean, four
        // more slots, the documentation text and two trailing slots. Decimal columns leave the
        // length slot null and pass 15 and 0 in the numeric pair; string columns fill the length
        // slot and leave the pair null.
        AddColumn(
            owner, executionOptions,
            csTlnResult, "seq", "decimal", null, 15, 0,
            true, null, null, null, null,
            "Sequence number of the row, which is normally empty.",
            null, null
        );

        // Every column of this table passes true in the boolean slot, unlike the other two tables,
        // which mix true and false.
        AddColumn(
            owner, executionOptions,
            csTlnResult, "apn_code", "string", 60, null, null,
            true, null, null, null, null,
            "Application code.",
            null, null
        );

        // tln_id is declared here but none of the three indexes of this table includes it.
        AddColumn(
            owner, executionOptions,
            csTlnResult, "tln_id", "decimal", null, 15, 0,
            true, null, null, null, null,
            "ID of translation.",
            null, null
        );
            
        // The resource code takes its length from the shared IUID_COLUMN_MAX_LENGTH constant,
        // while the application and language codes use fixed lengths of 60 and 30.
        AddColumn(
            owner, executionOptions,
            csTlnResult, "tln_resource_code", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Unique resource of the resource.",
            null, null
        );

        AddColumn(
            owner, executionOptions,
            csTlnResult, "lge_code", "string", 30, null, null,
            true, null, null, null, null,
            "Language code.",
            null, null
        );
            
        // With a declared length of 4000, a translated text longer than 4000 characters does not
        // fit this column.
        AddColumn(
            owner, executionOptions,
            csTlnResult, "tln_text", "string", 4000, null, null,
            true, null, null, null, null,
            "Translation.",
            null, null
        );
            
        // Index column lists are plain strings. Renaming a column in an AddColumn call therefore
        // means changing the matching string in every index that lists it, or that index will name
        // a column the specification does not declare.
        csTlnResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_tln_pk", true,
                new string[] { ID_COLUMN }
            )
        );

        // The boolean is true for every index in this file whose name carries pk, uk or nk, and
        // false for every fk and n index.
        csTlnResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_tln_uk_ose", true,
                new string[] { ORIG_SYSTEM_REFERENCE }
            )
        );

        // The columns are listed as apn_code, lge_code, tln_resource_code, which is not the order
        // in which they are declared above. The index column order is set here, not taken from the
        // declarations.
        csTlnResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_tln_nk", true,
                new string[] { "apn_code", "lge_code", "tln_resource_code" }
            )
        );

        // Runs only after all columns and indexes are in place. The same discretionToo false and
        // origTooo true are passed by all three methods, so the three tables get identical
        // treatment from this call.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, csTlnResult, discretionToo: false, origTooo : true);

        return csTlnResult;
    }

    //  ----------------------------------------------------------------------------

    public static TableSpecification GetCsPoolIdentityAuditEventsTableSpecificationV9(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Follows the same sequence as the translations method, with its hand-written index prefix
        // cs_pat.
        string aTable = CsPoolIdentityAuditEventsTableName;
        string aTableCode = CsPoolIdentityAuditEventsTableCode;
        // csPatResult is the single object that every following call extends and that the method
        // returns.
        TableSpecification csPatResult = NewTableSpecification(owner, executionOptions, aTable, aTableCode);

        csPatResult.Documentation =
            "Security audit events of the users of Draritix Cloud, such as sign-ins and failed attempts.";

        AddColumn(
            owner, executionOptions,
            csPatResult, "seq", "decimal", null, 15, 0,
            true, null, null, null, null,
            "Sequence number of the row; normally empty.",
            null, null
        );

        // Message code, message text, moment, IP address and the three flags are declared with
        // false in the fifth argument. The identity ID, empty when only user_email_address is
        // known, and all columns documented as optional use true in that position instead.
        AddColumn(
            owner, executionOptions,
            csPatResult, "piy_id", "decimal", null, 15, 0,
            true, null, null, null, null,
            "ID of the pool identity to which the event is associated.",
            null, null
        );
            
        // Per the texts of the ten parameter columns below, the meaning of those columns depends
        // on this code. The code also has its own index, cs_pat_n3, so events can be found by
        // code.
        AddColumn(
            owner, executionOptions,
            csPatResult, "message_code", "string", 60, null, null,
            false, null, null, null, null,
            "Message code of the event.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "message_text", "string", 1024, null, null,
            false, null, null, null, null,
            "Message text of the event.",
            null, null
        );
            
        // datetime columns leave all three size slots null. The UTC rule stated in the text is
        // carried only by the documentation, not by any argument.
        AddColumn(
            owner, executionOptions,
            csPatResult, "date_occurred", "datetime", null, null, null,
            false, null, null, null, null,
            "Moment the event occurred, in UTC.",
            null, null
        );
            
        // Sixty characters leave room for any textual IPv6 address, whose longest form is 45
        // characters (with an embedded IPv4 part), as well as any IPv4 address of at most 15.
        AddColumn(
            owner, executionOptions,
            csPatResult, "ip_address", "string", 60, null, null,
            false, null, null, null, null,
            "IP address of user at that moment.",
            null, null
        );
            
        // Valid ports run from 0 to 65535, which int32 holds. This column passes true in the
        // boolean slot, while ip_address passes false.
        AddColumn(
            owner, executionOptions,
            csPatResult, "ip_port", "int32", null, null, null,
            true, null, null, null, null,
            "IP port of user at that moment.",
            null, null
        );
            
        // All three flag columns are boolean with false in the boolean slot, like the message
        // code, text, moment and IP address before them.
        AddColumn(
            owner, executionOptions,
            csPatResult, "successful_flag", "boolean", null, null, null,
            false, null, null, null, null,
            "Whether the event indicates success, rather than possibly malicious behaviour.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "send_mail_flag", "boolean", null, null, null,
            false, null, null, null, null,
            "Whether sending an email was requested.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "require_approval_flag", "boolean", null, null, null,
            false, null, null, null, null,
            "Whether the user must approve the event.",
            null, null
        );
            
        // The column name is the value of the constant CsUnmappedIuidsTableCode, not a literal,
        // typed guid. The same constant is the only column of the unique index cs_pat_uk_uid
        // below, so the two must stay in step.
        AddColumn(
            owner, executionOptions,
            csPatResult, CsUnmappedIuidsTableCode, "guid", null, null, null,
            false, null, null, null, null,
            "Additional unique ID.",
            null, null
        );
            
        // Sized with IUID_COLUMN_MAX_LENGTH like the parameter columns, and passes true in the
        // boolean slot, alongside piy_id above.
        AddColumn(
            owner, executionOptions,
            csPatResult, "user_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Email address of user (when pool identity could not be established from a user session).",
            null, null
        );
            
        // Sixty characters wide and indexed alone by cs_pat_n4.
        AddColumn(
            owner, executionOptions,
            csPatResult, "request_id", "string", 60, null, null,
            true, null, null, null, null,
            "Identifier of the request during which the event was raised.",
            null, null
        );
            
        // A W3C Trace Context trace-id is 16 bytes written as 32 lowercase hex characters, which
        // is exactly the declared length. trace_id has no index in this table, unlike in the
        // outbound messages table.
        AddColumn(
            owner, executionOptions,
            csPatResult, "trace_id", "string", 32, null, null,
            true, null, null, null, null,
            "W3C trace id of the request during which the event was raised.",
            null, null
        );
            
        // The ten parameter columns share type, length and boolean value and differ only in name
        // and text. Because they are fixed columns, an event carries at most ten such values in
        // this table.
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_1", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "First free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_2", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Second free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_3", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Third free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_4", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Fourth free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_5", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Fifth free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_6", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Sixth free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_7", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Seventh free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_8", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Eighth free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_9", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Ninth free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csPatResult, "parameter_10", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Tenth free parameter of the event, whose meaning depends on the message code.",
            null, null
        );
            
        // Eight indexes follow. Three pass true: the ID, ORIG_SYSTEM_REFERENCE and the
        // CsUnmappedIuidsTableCode column. Five pass false and each covers one column: piy_id,
        // ip_address, date_occurred, message_code and request_id.
        csPatResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_pat_pk", true,
                new string[] { ID_COLUMN }
            )
        );

        csPatResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_pat_uk_ose", true,
                new string[] { ORIG_SYSTEM_REFERENCE }
            )
        );

        csPatResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_pat_uk_uid", true,
                new string[] { CsUnmappedIuidsTableCode }
            )
        );

        // Only the column piy_id is given here; the call names no other table.
        csPatResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_pat_piy_fk", false,
                new string[] { "piy_id" }
            )
        );

        csPatResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_pat_n1", false,
                new string[] { "ip_address" }
            )
        );

        csPatResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_pat_n2", false,
                new string[] { "date_occurred" }
            )
        );

        csPatResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_pat_n3", false,
                new string[] { "message_code" }
            )
        );

        csPatResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_pat_n4", false,
                new string[] { "request_id" }
            )
        );

        // Same final call and arguments as in the other two methods.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, csPatResult, discretionToo: false, origTooo : true);

        return csPatResult;
    }

    //  ----------------------------------------------------------------------------

    public static TableSpecification GetCsOutboundMessagesTableSpecificationV9(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // Follows the same sequence again, with the hand-written index prefix cs_ome.
        string aTable = CsOutboundMessagesTableName;
        string aTableCode = CsOutboundMessagesTableCode;
        TableSpecification csOmeResult = NewTableSpecification(owner, executionOptions, aTable, aTableCode);

        csOmeResult.Documentation =
            "Queue of e-mail and platform messages which the Daemon delivers, with the outcome of each attempt.";

        // Same decimal size pair, 15 and 0, as the seq columns of the other two tables.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "seq", "decimal", null, 15, 0,
            true, null, null, null, null,
            "Sequence number of the message; not filled by current releases.",
            null, null
        );

        // category passes false in the boolean slot and is the only column of index cs_ome_n1.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "category", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            false, null, null, null, null,
            "Code of the kind of message, such as a message code; for a message to another platform it decides the platform and the action.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "sender_address", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            false, null, null, null, null,
            "Address of the sender, such as an e-mail address.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "sender_name", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Full name of the sender.",
            null, null
        );
            
        // recipient_address passes false in the boolean slot although its text says it is not used
        // for a message to another platform. It is indexed alone by cs_ome_n2.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "recipient_address", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            false, null, null, null, null,
            "Address of the recipient, such as an e-mail address; not used for a message to another platform.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "recipient_name", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Full name of the recipient.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "message_subject", "string", 4000, null, null,
            true, null, null, null, null,
            "Subject of the message.",
            null, null
        );
            
        // The length slot is null here, unlike message_subject with 4000 and last_result_data with
        // 65536. The size of this column is therefore whatever AddColumn makes of a string type
        // without a length.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "message_text", "string", null, null, null,
            true, null, null, null, null,
            "Body text of the message, or the data in JSON format for a message to another platform.",
            null, null
        );
            
        // Thirty characters bound the template name. The template's JSON data goes in the separate
        // 4000-character template_data column below.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "template_name", "string", 30, null, null,
            true, null, null, null, null,
            "Name of the e-mail template at the external mail service; empty when the body text is sent instead.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "template_data", "string", 4000, null, null,
            true, null, null, null, null,
            "Data in JSON format for the template.",
            null, null
        );
            
        // Ten digits with zero in the second slot hold whole numbers. For example, 0 marks normal,
        // 5 urgent and -5 bulk. Per the text, this does not reorder sending; order is described by
        // sorting_group and sorting_order instead.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "priority_order", "decimal", null, 10, 0,
            true, null, null, null, null,
            "Priority of the e-mail: 0 for normal, above 0 for urgent and below 0 for bulk; it does not change the order of sending.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "sorting_group", "string", 60, null, null,
            true, null, null, null, null,
            "Group of messages whose order of sending is kept, such as all messages about one e-mail address.",
            null, null
        );
            
        // sorting_order is a string, so values ordered as text compare character by character. For
        // example, "10" comes before "9" unless padded to "09", and a moment written year first
        // keeps text order and time order the same.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "sorting_order", "string", 60, null, null,
            true, null, null, null, null,
            "Text that sets the order of sending, such as the moment of the event; messages with the same value are sent in order of creation.",
            null, null
        );
            
        // ref_table and ref_key are both optional and described as empty together when the message
        // is not about one row. ref_table is 30 long and ref_key uses IUID_COLUMN_MAX_LENGTH.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "ref_table", "string", 30, null, null,
            true, null, null, null, null,
            "Code of the table of the row the message is about; empty when it is not about one row.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "ref_key", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Key of the row the message is about; empty when it is not about one row.",
            null, null
        );
            
        // protocol passes false in the boolean slot. Its text lists the three ways of sending the
        // queue distinguishes.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "protocol", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            false, null, null, null, null,
            "Way of sending: SMTP for e-mail, AWSSES for e-mail from a template or JSONENVELOPE for data to another platform, such as a CRM.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "mime_type", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            false, null, null, null, null,
            "Format of the body text, such as 'text/plain' or 'text/html'.",
            null, null
        );
            
        // Two characters fit codes such as 'en' or 'nl'. A longer tag such as 'en-GB', at five
        // characters, does not fit the declared length.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "language_code", "string", 2, null, null,
            false, null, null, null, null,
            "Language of the message, such as 'en' or 'nl'.",
            null, null
        );
            
        // The result of the last try is spread over three columns: a 4000-character message, 65536
        // characters of details and a 4000-character stack trace.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "last_result", "string", 4000, null, null,
            true, null, null, null, null,
            "Error message of the last try to send the message; empty when it succeeded.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "last_result_data", "string", 65536, null, null,
            true, null, null, null, null,
            "Details of the error of the last try to send the message; empty when it succeeded.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "last_result_stacktrace", "string", 4000, null, null,
            true, null, null, null, null,
            "Stack trace of the error of the last try to send the message; empty when it succeeded.",
            null, null
        );
            
        // processed_flag passes false in the boolean slot and is indexed alone by cs_ome_n3.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "processed_flag", "boolean", null, null, null,
            false, null, null, null, null,
            "Whether the message has been handled successfully, so that it is not sent again.",
            null, null
        );
            
        // All six datetime columns here pass true in the boolean slot. Their texts describe the
        // try cycle: eligible, first try, last try, next try, completion and expiry.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "date_completed", "datetime", null, null, null,
            true, null, null, null, null,
            "Moment the last try to send the message ended in UTC, whether it succeeded or not.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "date_eligible", "datetime", null, null, null,
            true, null, null, null, null,
            "Moment of becoming eligible for sending (UTC).",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "date_first_try", "datetime", null, null, null,
            true, null, null, null, null,
            "Moment of first try (UTC).",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "date_last_try", "datetime", null, null, null,
            true, null, null, null, null,
            "Moment of last try (UTC).",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "date_next_try", "datetime", null, null, null,
            true, null, null, null, null,
            "Moment of next try (UTC).",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "date_expires", "datetime", null, null, null,
            true, null, null, null, null,
            "Time at which the message expires when not delivered before.",
            null, null
        );
            
        // Same whole-number size pair, 10 and 0, as priority_order. Per the text, a message that
        // has not failed leaves this empty rather than 0.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "try_count", "decimal", null, 10, 0,
            true, null, null, null, null,
            "Number of failed tries to send the message; empty when none failed.",
            null, null
        );
            
        // The CsUnmappedIuidsTableCode constant again supplies both the name of this guid column
        // and the single column of the unique index cs_ome_uk_uid below.
        AddColumn(
            owner, executionOptions,
            csOmeResult, CsUnmappedIuidsTableCode, "guid", null, null, null,
            false, null, null, null, null,
            "Unique identifier of the message.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "request_id", "string", 60, null, null,
            true, null, null, null, null,
            "Identifier of the request that created the message.",
            null, null
        );
            
        AddColumn(
            owner, executionOptions,
            csOmeResult, "trace_id", "string", 32, null, null,
            true, null, null, null, null,
            "W3C trace id of the request that created the message.",
            null, null
        );
            
        // This is the only column in the file that fills the slot after the boolean, with the text
        // "false" rather than null.
        AddColumn(
            owner, executionOptions,
            csOmeResult, "close_application_flag", "boolean", null, null, null,
            false, "false", null, null, null,
            "Whether the application must close because of the message; not used when the message is sent.",
            null, null
        );
            
        // Eight indexes follow. Three pass true: the ID, ORIG_SYSTEM_REFERENCE and the
        // CsUnmappedIuidsTableCode column. Five pass false and each covers one column: category,
        // recipient_address, processed_flag, request_id and trace_id.
        csOmeResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_ome_pk", true,
                new string[] { ID_COLUMN }
            )
        );

        csOmeResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_ome_uk_ose", true,
                new string[] { ORIG_SYSTEM_REFERENCE }
            )
        );

        csOmeResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_ome_uk_uid", true,
                new string[] { CsUnmappedIuidsTableCode }
            )
        );

        csOmeResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_ome_n1", false,
                new string[] { "category" }
            )
        );

        csOmeResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_ome_n2", false,
                new string[] { "recipient_address" }
            )
        );

        csOmeResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_ome_n3", false,
                new string[] { "processed_flag" }
            )
        );

        // request_id and trace_id each get their own index here, whereas the audit events table
        // indexes only request_id.
        csOmeResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_ome_n6", false,
                new string[] { "request_id" }
            )
        );

        csOmeResult.Indexes.Add(
            new IndexSpecification(
                owner, executionOptions,
                "cs_ome_n7", false,
                new string[] { "trace_id" }
            )
        );

        // Runs after all 33 columns and 8 indexes are in place, with the same arguments as the
        // other two methods.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, csOmeResult, discretionToo: false, origTooo : true);

        return csOmeResult;
    }
}
