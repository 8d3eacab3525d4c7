/*
 * Builds the schema description of a table of warning-level-and-above trace events and returns it
 * to the caller. NewTableSpecification creates the base specification. Eleven columns, a primary
 * key, five further indexes and three check constraints are then added to it, and
 * AddDefaultCentralLoggingMetrics runs last. The same owner and execution options go into every
 * helper and constructor call, so every part of the specification shares them. The partial class
 * also holds static shared state: two nullable metadata fields with a lock each, a party contract
 * data dictionary, ninety lock objects and a case-insensitive map from field names to the
 * discretion their contents need.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Builds the specification anew on every call, because nothing here caches the result. The
    /// manager argument is used in only two places: the provider-specific default for the unique
    /// identifier column and the metrics step at the end. Everything else depends only on owner and
    /// executionOptions.
    /// </summary>
    public static TableSpecification GetCsEventsTableSpecificationV9(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        IProviderManager manager
    )
    {
        // The table name and code come from the constants CsEventsTableName and CsEventsTableCode.
        // Every index and check constraint added below has its own literal name starting with
        // cs_evt_, so renaming the table leaves those names as they are.
        var local = NewTableSpecification(owner, executionOptions, CsEventsTableName, CsEventsTableCode);
        // The text only describes the table. Nothing in this method enforces the per-minute limit
        // or the retention period it mentions, so those are up to whatever writes and cleans up
        // rows.
        local.Documentation = "Every trace line of level warning or above of every process of Draritix Customer Service and Draritix Data Guard, masked, for the events page of their admin pages; at most 60 per message code, process and minute by default, the rest counted in suppressed. Rows are removed after 30 days by default.";

        // The column name is taken from the constant CsUnmappedIuidsTableCode. The unique index
        // cs_evt_uk_uid below uses the same constant, so the two always refer to the same column.
        // Its default comes from GetUidDefaultExpression with the manager, so the expression can
        // differ per provider. The false argument marks it as required like the other fixed
        // columns.
        AddColumn(owner, executionOptions, local, CsUnmappedIuidsTableCode, "guid",     null,                   null, null, false, GetUidDefaultExpression(owner, executionOptions, manager), null, null, null, "Unique identifier of the event.", null, null);
        // No length and no default expression, so every insert has to supply the moment itself.
        // The two time-based indexes below depend on this column being filled.
        AddColumn(owner, executionOptions, local, "occurred_at",     "datetime",         null,                   null, null, false, null, null, null, null, "Moment of the trace line in UTC.", null, null);
        // The length of 30 leaves ample room for the three values allowed by cs_evt_ck_level; the
        // longest, "critical", has 8 characters. A new level must be added both to the check
        // constraint and, if longer than 30, to this length.
        AddColumn(owner, executionOptions, local, "level",           "string",           30,                     null, null, false, null, null, null, null, "Level of the trace line: warning, error or critical.", "warning", null);
        // message_code is the leading column of index cs_evt_n2. Queries by code alone, or by code
        // and time range, can use that index.
        AddColumn(owner, executionOptions, local, "message_code",    "string",           30,                     null, null, false, null, null, null, null, "Message code of the trace line.", null, null);
        // At 4000 characters this is the widest column here. Callers that write longer text must
        // shorten it themselves, because nothing in this method trims values.
        AddColumn(owner, executionOptions, local, "message",         "string",           4000,                   null, null, false, null, null, null, null, "Text of the trace line with personal data masked.", null, null);
        // Like level, this column is limited by a check constraint (cs_evt_ck_origin) to three
        // values. All three are well under 30 characters.
        AddColumn(owner, executionOptions, local, "origin",          "string",           30,                     null, null, false, null, null, null, null, "What wrote the line: request, start or other.", "request", null);
        // The width follows the shared constant IUID_COLUMN_MAX_LENGTH rather than a literal.
        // Changing that constant therefore also changes this column.
        AddColumn(owner, executionOptions, local, "path",            "string",           IUID_COLUMN_MAX_LENGTH, null, null, true,  null, null, null, null, "Path of the request without its query, when written during a request.", null, null);
        // Identifiers here and in the next two columns are limited to 60 characters. request_id
        // and trace_id each get their own single-column index below.
        AddColumn(owner, executionOptions, local, "request_id",      "string",           60,                     null, null, true,  null, null, null, null, "Identifier of the request, when written during a request.", null, null);
        // A W3C trace id is 32 hexadecimal characters, well within the 60 allowed here.
        AddColumn(owner, executionOptions, local, "trace_id",        "string",           60,                     null, null, true,  null, null, null, null, "W3C trace id of the request, when written during a request.", null, null);
        AddColumn(owner, executionOptions, local, "exception_id",    "string",           60,                     null, null, true,  null, null, null, null, "Identifier of the exception, when the line reports one.", null, null);
        // The default is given as the expression text "0", so rows inserted without a count start
        // at zero. cs_evt_ck_suppressed below rejects negative values. For example, 75 lines of
        // one code in one minute under a limit of 60 would give one row with 15 here, which the
        // constraint accepts.
        AddColumn(owner, executionOptions, local, "suppressed",      "int32",            null,                   null, null, false, "0",  null, null, null, "Lines of the same message code, process and minute not written beyond the limit.", null, null);

        // Unique primary key on the id column added by NewTableSpecification.
        local.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_evt_pk"      , true , new string[] { ID_COLUMN }));
        // Unique, so two events can never share an identifier. An insert that repeats one fails at
        // the database.
        local.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_evt_uk_uid"  , true , new string[] { CsUnmappedIuidsTableCode }));
        // Serves lookups filtered or ordered by occurred_at alone. cs_evt_n2 cannot do that,
        // because its leading column is message_code.
        local.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_evt_n1"      , false, new string[] { "occurred_at" }));
        // Column order matters: message_code comes first, so this index helps filters on the code,
        // with or without a time range, but not on time alone.
        local.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_evt_n2"      , false, new string[] { "message_code", "occurred_at" }));
        // Non-unique, because one request can write several warning lines, each with the same
        // request_id.
        local.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_evt_n3"      , false, new string[] { "request_id" }));
        // Non-unique for the same reason as request_id: several lines of one request share one
        // trace id.
        local.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_evt_n4"      , false, new string[] { "trace_id" }));

        // The SQL text is passed as is, so the quoted values must match exactly what writers
        // store, including lower case.
        local.CheckConstraints.Add(new CheckConstraintSpecification(owner, executionOptions, "cs_evt_ck_level",      "level in ('warning', 'error', 'critical')"));
        // Together with the column default of "request", every row's origin falls within these
        // three values.
        local.CheckConstraints.Add(new CheckConstraintSpecification(owner, executionOptions, "cs_evt_ck_origin",     "origin in ('request', 'start', 'other')"));
        // Keeps the count of suppressed lines at zero or above, matching the column default of
        // "0".
        local.CheckConstraints.Add(new CheckConstraintSpecification(owner, executionOptions, "cs_evt_ck_suppressed", "suppressed >= 0"));

        // Called only after all columns, indexes and check constraints are in place, so it
        // receives the specification in its complete form. The two true flags are passed
        // positionally and are the same for both parameters.
        AddDefaultCentralLoggingMetrics(
            owner          ,
            executionOptions        ,
            manager               ,
            local          ,
            true          ,
            true
        );

        // Returns the same object that NewTableSpecification created, now filled with everything
        // added above.
        return local;
    }

    /// <summary>
    /// Each of the two nullable metadata fields below is paired by name with its own lock object.
    /// Work under one lock does not block work under the other.
    /// </summary>
    private static readonly object PrimaryContainerMetadataLock = new object();
    /// <summary>
    /// Starts as null and is declared nullable, so any reader has to handle the case where it was
    /// never set.
    /// </summary>
    private static DataContainerMetadata? PrimaryContainerMetadata = null;
    /// <summary>
    /// A separate instance from PrimaryContainerMetadataLock, so the secondary metadata can be
    /// guarded independently of the primary.
    /// </summary>
    private static readonly object SecondaryContainerMetadataLock = new object();
    /// <summary>
    /// Like the primary field, it starts as null until something assigns it.
    /// </summary>
    private static DataContainerMetadata? SecondaryContainerMetadata = null;
    /// <summary>
    /// A plain Dictionary, which is not safe for concurrent writes, so shared use has to be
    /// serialized by the caller. The 512 is only the initial capacity; the dictionary grows past it
    /// as entries are added. The field is not readonly, so the whole dictionary can be replaced by
    /// assignment.
    /// </summary>
    private static Dictionary<string, CsPartyContractData> PartyContractDataCache = new Dictionary<string, CsPartyContractData>(512);
    /// <summary>
    /// First of ninety lock objects, CacheLock01 through CacheLock90. Each one is a distinct new
    /// object, so a lock statement on one never blocks code holding another.
    /// </summary>
    private static readonly object CacheLock01 = new object();
    private static readonly object CacheLock02 = new object();
    private static readonly object CacheLock03 = new object();
    private static readonly object CacheLock04 = new object();
    private static readonly object CacheLock05 = new object();
    private static readonly object CacheLock06 = new object();
    private static readonly object CacheLock07 = new object();
    private static readonly object CacheLock08 = new object();
    private static readonly object CacheLock09 = new object();
    private static readonly object CacheLock10 = new object();
    private static readonly object CacheLock11 = new object();
    private static readonly object CacheLock12 = new object();
    private static readonly object CacheLock13 = new object();
    private static readonly object CacheLock14 = new object();
    private static readonly object CacheLock15 = new object();
    private static readonly object CacheLock16 = new object();
    private static readonly object CacheLock17 = new object();
    private static readonly object CacheLock18 = new object();
    private static readonly object CacheLock19 = new object();
    private static readonly object CacheLock20 = new object();
    private static readonly object CacheLock21 = new object();
    private static readonly object CacheLock22 = new object();
    private static readonly object CacheLock23 = new object();
    private static readonly object CacheLock24 = new object();
    private static readonly object CacheLock25 = new object();
    private static readonly object CacheLock26 = new object();
    private static readonly object CacheLock27 = new object();
    private static readonly object CacheLock28 = new object();
    private static readonly object CacheLock29 = new object();
    private static readonly object CacheLock30 = new object();
    private static readonly object CacheLock31 = new object();
    private static readonly object CacheLock32 = new object();
    private static readonly object CacheLock33 = new object();
    private static readonly object CacheLock34 = new object();
    private static readonly object CacheLock35 = new object();
    private static readonly object CacheLock36 = new object();
    private static readonly object CacheLock37 = new object();
    private static readonly object CacheLock38 = new object();
    private static readonly object CacheLock39 = new object();
    private static readonly object CacheLock40 = new object();
    private static readonly object CacheLock41 = new object();
    private static readonly object CacheLock42 = new object();
    private static readonly object CacheLock43 = new object();
    private static readonly object CacheLock44 = new object();
    private static readonly object CacheLock45 = new object();
    /// <summary>
    /// The numbering runs without gaps from 01 to 90. The number in each name is the only thing
    /// that tells these locks apart.
    /// </summary>
    private static readonly object CacheLock46 = new object();
    private static readonly object CacheLock47 = new object();
    private static readonly object CacheLock48 = new object();
    private static readonly object CacheLock49 = new object();
    private static readonly object CacheLock50 = new object();
    private static readonly object CacheLock51 = new object();
    private static readonly object CacheLock52 = new object();
    private static readonly object CacheLock53 = new object();
    private static readonly object CacheLock54 = new object();
    private static readonly object CacheLock55 = new object();
    private static readonly object CacheLock56 = new object();
    private static readonly object CacheLock57 = new object();
    private static readonly object CacheLock58 = new object();
    private static readonly object CacheLock59 = new object();
    private static readonly object CacheLock60 = new object();
    private static readonly object CacheLock61 = new object();
    private static readonly object CacheLock62 = new object();
    private static readonly object CacheLock63 = new object();
    private static readonly object CacheLock64 = new object();
    private static readonly object CacheLock65 = new object();
    private static readonly object CacheLock66 = new object();
    private static readonly object CacheLock67 = new object();
    private static readonly object CacheLock68 = new object();
    private static readonly object CacheLock69 = new object();
    private static readonly object CacheLock70 = new object();
    private static readonly object CacheLock71 = new object();
    private static readonly object CacheLock72 = new object();
    private static readonly object CacheLock73 = new object();
    private static readonly object CacheLock74 = new object();
    private static readonly object CacheLock75 = new object();
    private static readonly object CacheLock76 = new object();
    private static readonly object CacheLock77 = new object();
    private static readonly object CacheLock78 = new object();
    private static readonly object CacheLock79 = new object();
    private static readonly object CacheLock80 = new object();
    private static readonly object CacheLock81 = new object();
    private static readonly object CacheLock82 = new object();
    private static readonly object CacheLock83 = new object();
    private static readonly object CacheLock84 = new object();
    private static readonly object CacheLock85 = new object();
    private static readonly object CacheLock86 = new object();
    private static readonly object CacheLock87 = new object();
    private static readonly object CacheLock88 = new object();
    private static readonly object CacheLock89 = new object();
    /// <summary>
    /// Last of the ninety. An extra lock needs its own new object, because reusing an existing
    /// instance would make two unrelated lock users block each other.
    /// </summary>
    private static readonly object CacheLock90 = new object();

    /// <summary>
    ///     Maps the name of a field to the kind of discretion its contents call for.
    /// </summary>
    internal static readonly Dictionary<string, DiscretionType> FieldsWithPersonalDataOfOrganization = new(StringComparer.OrdinalIgnoreCase)
    {
        { "amount", DiscretionType.CompanyFinancial },
        { "amount_balance", DiscretionType.CompanyFinancial },
        { "amount_excl_vat", DiscretionType.CompanyFinancial },
        { "amount_fc", DiscretionType.CompanyFinancial },
        { "amount_fc_excl_vat", DiscretionType.CompanyFinancial },
        { "amount_total", DiscretionType.CompanyFinancial },
        { "amount_unit", DiscretionType.CompanyFinancial },
        { "amount_vat", DiscretionType.CompanyFinancial },
        { "amount_vat_fc", DiscretionType.CompanyFinancial },
        { "api_json", DiscretionType.FreeText },
        { "bic_number", DiscretionType.CompanyFinancial },
        { "bridge_client_ip_list", DiscretionType.PersonOnlineIdentifier },
        { "caller_host", DiscretionType.PersonOnlineIdentifier },
        { "caller_machine", DiscretionType.PersonOnlineIdentifier },
        { "coc_number", DiscretionType.CompanyNumber },
        { "coc_number_suggestion", DiscretionType.CompanyNumber },
        { "cognito_id", DiscretionType.PersonOnlineIdentifier },
        { "commercial_value_amount", DiscretionType.CompanyFinancial },
        { "company_bic", DiscretionType.CompanyFinancial },
        { "company_coc_number", DiscretionType.CompanyNumber },
        { "company_gln_number", DiscretionType.CompanyNumber },
        { "company_iban_number", DiscretionType.CompanyFinancial },
        { "company_rsin_number", DiscretionType.PartyTaxNumber },
        { "company_siret_number", DiscretionType.CompanyNumber },
        { "content", DiscretionType.FreeText },
        { "copy_coc_establishment", DiscretionType.CompanyNumber },
        { "copy_coc_number", DiscretionType.CompanyNumber },
        { "copy_company_bic", DiscretionType.CompanyFinancial },
        { "copy_company_coc_number", DiscretionType.CompanyNumber },
        { "copy_company_gln_number", DiscretionType.CompanyNumber },
        { "copy_company_rsin_number", DiscretionType.PartyTaxNumber },
        { "copy_company_siret_number", DiscretionType.CompanyNumber },
        { "copy_user_cognito_id", DiscretionType.PersonOnlineIdentifier },
        { "copy_user_linkedin", DiscretionType.PersonOnlineIdentifier },
        { "copy_user_skype", DiscretionType.PersonOnlineIdentifier },
        { "copy_user_title", DiscretionType.PersonAttribute },
        { "copy_user_twitter", DiscretionType.PersonOnlineIdentifier },
        { "database_startup_sql", DiscretionType.BusinessSecret },
        { "dimension10_value", DiscretionType.Business },
        { "dimension1_value", DiscretionType.Business },
        { "dimension2_value", DiscretionType.Business },
        { "dimension3_value", DiscretionType.Business },
        { "dimension4_value", DiscretionType.Business },
        { "dimension5_value", DiscretionType.Business },
        { "dimension6_value", DiscretionType.Business },
        { "dimension7_value", DiscretionType.Business },
        { "dimension8_value", DiscretionType.Business },
        { "dimension9_value", DiscretionType.Business },
        { "discount_percentage", DiscretionType.BusinessSecret },
        { "eol_amount_dc", DiscretionType.CompanyFinancial },
        { "eol_amount_fc", DiscretionType.CompanyFinancial },
        { "eol_file_pdf", DiscretionType.CompanyFinancial },
        { "eol_file_xml", DiscretionType.CompanyFinancial },
        { "eol_invoice_amount_dc", DiscretionType.CompanyFinancial },
        { "eol_invoice_amount_fc", DiscretionType.CompanyFinancial },
        { "eol_outstanding_amount_dc", DiscretionType.CompanyFinancial },
        { "eol_outstanding_amount_fc", DiscretionType.CompanyFinancial },
        { "error_message", DiscretionType.Business },
        { "exception_message_text", DiscretionType.Business },
        { "first_gui_ip_address_ext", DiscretionType.PersonOnlineIdentifier },
        { "first_gui_machine", DiscretionType.PersonOnlineIdentifier },
        { "first_draretro", DiscretionType.PersonOnlineIdentifier },
        { "first_iuid", DiscretionType.PersonOnlineIdentifier },
        { "first_pool_identity", DiscretionType.PersonOnlineIdentifier },
        { "first_support_user_phone_work", DiscretionType.PersonContact },
        { "gui_ip_address_external", DiscretionType.PersonOnlineIdentifier },
        { "gui_ip_address_internal", DiscretionType.PersonOnlineIdentifier },
        { "gui_machine", DiscretionType.PersonOnlineIdentifier },
        { "header_1_value", DiscretionType.Business },
        { "header_2_value", DiscretionType.Business },
        { "header_3_value", DiscretionType.Business },
        { "header_4_value", DiscretionType.Business },
        { "header_5_value", DiscretionType.Business },
        { "iban_number", DiscretionType.CompanyFinancial },
        { "draretro", DiscretionType.PersonOnlineIdentifier },
        { "ip_address_external_sender", DiscretionType.PersonOnlineIdentifier },
        { "ip_address_first", DiscretionType.PersonOnlineIdentifier },
        { "ip_address_last", DiscretionType.PersonOnlineIdentifier },
        { "iuid", DiscretionType.PersonOnlineIdentifier },
        { "iuid_first", DiscretionType.PersonOnlineIdentifier },
        { "iuid_last", DiscretionType.PersonOnlineIdentifier },
        { "iwid", DiscretionType.PersonOnlineIdentifier },
        { "job_title", DiscretionType.PersonAttribute },
        { "last_exception_message", DiscretionType.FreeText },
        { "last_open_failed_exception_message", DiscretionType.FreeText },
        { "last_result", DiscretionType.FreeText },
        { "last_result_data", DiscretionType.FreeText },
        { "license_coordinator", DiscretionType.PersonName },
        { "license_coordinator_title", DiscretionType.PersonAttribute },
        { "location", DiscretionType.PersonAddress },
        { "location_latitude", DiscretionType.PersonAddress },
        { "location_longitude", DiscretionType.PersonAddress },
        { "machine_name", DiscretionType.PersonOnlineIdentifier },
        { "machine_name_full", DiscretionType.PersonOnlineIdentifier },
        { "managed_startup_sql", DiscretionType.BusinessSecret },
        { "message", DiscretionType.Business },
        { "message_subject", DiscretionType.Business },
        { "message_text", DiscretionType.Business },
        { "origin_user_agent", DiscretionType.PersonOnlineIdentifier },
        { "owner_coc_number", DiscretionType.CompanyNumber },
        { "owner_company_bic", DiscretionType.CompanyFinancial },
        { "owner_company_coc_number", DiscretionType.CompanyNumber },
        { "owner_company_gln_number", DiscretionType.CompanyNumber },
        { "owner_company_rsin_number", DiscretionType.PartyTaxNumber },
        { "owner_company_siret_number", DiscretionType.CompanyNumber },
        { "parameter_1", DiscretionType.Business },
        { "parameter_10", DiscretionType.Business },
        { "parameter_10_value", DiscretionType.Business },
        { "parameter_11_value", DiscretionType.Business },
        { "parameter_12_value", DiscretionType.Business },
        { "parameter_13_value", DiscretionType.Business },
        { "parameter_14_value", DiscretionType.Business },
        { "parameter_15_value", DiscretionType.Business },
        { "parameter_1_value", DiscretionType.Business },
        { "parameter_2", DiscretionType.Business },
        { "parameter_2_value", DiscretionType.Business },
        { "parameter_3", DiscretionType.Business },
        { "parameter_3_value", DiscretionType.Business },
        { "parameter_4", DiscretionType.Business },
        { "parameter_4_value", DiscretionType.Business },
        { "parameter_5", DiscretionType.Business },
        { "parameter_5_value", DiscretionType.Business },
        { "parameter_6", DiscretionType.Business },
        { "parameter_6_value", DiscretionType.Business },
        { "parameter_7", DiscretionType.Business },
        { "parameter_7_value", DiscretionType.Business },
        { "parameter_8", DiscretionType.Business },
        { "parameter_8_value", DiscretionType.Business },
        { "parameter_9", DiscretionType.Business },
        { "parameter_9_value", DiscretionType.Business },
        { "parameter_list", DiscretionType.FreeText },
        { "pat_caller_machine", DiscretionType.PersonOnlineIdentifier },
        { "pat_gui_ip_address_ext", DiscretionType.PersonOnlineIdentifier },
        { "pat_gui_ip_address_int", DiscretionType.PersonOnlineIdentifier },
        { "pat_gui_machine", DiscretionType.PersonOnlineIdentifier },
        { "pat_draretro", DiscretionType.PersonOnlineIdentifier },
        { "pat_ip_address_ext_sender", DiscretionType.PersonOnlineIdentifier },
        { "pat_pool_identity", DiscretionType.PersonOnlineIdentifier },
        { "payload", DiscretionType.FreeText },
        { "payment_late_days", DiscretionType.CompanyFinancial },
        { "payment_score", DiscretionType.CompanyFinancial },
        { "period_discount_amount", DiscretionType.BusinessSecret },
        { "pool_identity", DiscretionType.PersonOnlineIdentifier },
        { "pool_identity_offered", DiscretionType.PersonOnlineIdentifier },
        { "pool_sub", DiscretionType.PersonOnlineIdentifier },
        { "public_query_parameters", DiscretionType.FreeText },
        { "push_payload", DiscretionType.FreeText },
        { "query", DiscretionType.Business },
        { "reg_user_phone_work", DiscretionType.PersonContact },
        { "remarks_review", DiscretionType.FreeText },
        { "resource_parameter_1", DiscretionType.Business },
        { "resource_parameter_10", DiscretionType.Business },
        { "resource_parameter_2", DiscretionType.Business },
        { "resource_parameter_3", DiscretionType.Business },
        { "resource_parameter_4", DiscretionType.Business },
        { "resource_parameter_5", DiscretionType.Business },
        { "resource_parameter_6", DiscretionType.Business },
        { "resource_parameter_7", DiscretionType.Business },
        { "resource_parameter_8", DiscretionType.Business },
        { "resource_parameter_9", DiscretionType.Business },
        { "result", DiscretionType.FreeText },
        { "result_exception", DiscretionType.FreeText },
        { "result_message_text", DiscretionType.FreeText },
        { "services_amount_excl_vat", DiscretionType.CompanyFinancial },
        { "session_id", DiscretionType.Business },
        { "session_uid", DiscretionType.Business },
        { "signatory", DiscretionType.PersonName },
        { "signatory_title", DiscretionType.PersonAttribute },
        { "single_authentication_identifier", DiscretionType.PersonOnlineIdentifier },
        { "sql_parameters", DiscretionType.FreeText },
        { "sql_statement", DiscretionType.Business },
        { "staff_startup_sql", DiscretionType.BusinessSecret },
        { "startup_sql", DiscretionType.BusinessSecret },
        { "state_json", DiscretionType.FreeText },
        { "subscriptions_amount_excl_vat", DiscretionType.CompanyFinancial },
        { "support_user_phone_skype", DiscretionType.PersonContact },
        { "support_user_phone_work", DiscretionType.PersonContact },
        { "text", DiscretionType.FreeText },
        { "text_payload", DiscretionType.FreeText },
        { "txt", DiscretionType.FreeText },
        { "unit_amount", DiscretionType.CompanyFinancial },
        { "user_agent", DiscretionType.PersonOnlineIdentifier },
        { "user_email_address_offered", DiscretionType.PersonContact },
        { "user_icon", DiscretionType.PersonImage },
        { "user_icon_url", DiscretionType.PersonImage },
        { "user_linkedin", DiscretionType.PersonOnlineIdentifier },
        { "user_skype", DiscretionType.PersonOnlineIdentifier },
        { "user_title", DiscretionType.PersonAttribute },
        { "user_twitter", DiscretionType.PersonOnlineIdentifier },
        { "value", DiscretionType.FreeText },
        { "value_text", DiscretionType.FreeText },
        { "vat_amount", DiscretionType.CompanyFinancial },
        { "company_address_line_1", DiscretionType.PartyAddress },
        { "company_address_line_2", DiscretionType.PartyAddress },
        { "company_address_line_3", DiscretionType.PartyAddress },
        { "company_city", DiscretionType.PartyAddress },
        { "company_iban", DiscretionType.PartyBankAccount },
        { "company_name", DiscretionType.PartyName },
        { "company_tradenames", DiscretionType.PartyName },
        { "company_vat_number", DiscretionType.PartyTaxNumber },
        { "company_wage_tax_number", DiscretionType.CompanyNumber },
        { "copy_city", DiscretionType.PartyAddress },
        { "copy_company_address_line_1", DiscretionType.PartyAddress },
        { "copy_company_address_line_2", DiscretionType.PartyAddress },
        { "copy_company_address_line_3", DiscretionType.PartyAddress },
        { "copy_company_city", DiscretionType.PartyAddress },
        { "copy_company_iban", DiscretionType.PartyBankAccount },
        { "copy_company_name", DiscretionType.PartyName },
        { "copy_company_vat_number", DiscretionType.PartyTaxNumber },
        { "copy_company_wage_tax_number", DiscretionType.CompanyNumber },
        { "copy_data_owner_city", DiscretionType.PartyAddress },
        { "copy_data_owner_name", DiscretionType.PartyName },
        { "copy_tax_reference_number", DiscretionType.PartyTaxNumber },
        { "copy_vat_number", DiscretionType.PartyTaxNumber },
        { "customer_name", DiscretionType.PartyName },
        { "eol_account_name", DiscretionType.PartyName },
        { "eol_invoice_to_name", DiscretionType.PartyName },
        { "first_support_company_name", DiscretionType.PartyName },
        { "owner_city", DiscretionType.PartyAddress },
        { "owner_company_address_line_1", DiscretionType.PartyAddress },
        { "owner_company_address_line_2", DiscretionType.PartyAddress },
        { "owner_company_address_line_3", DiscretionType.PartyAddress },
        { "owner_company_city", DiscretionType.PartyAddress },
        { "owner_company_iban", DiscretionType.PartyBankAccount },
        { "owner_company_name", DiscretionType.PartyName },
        { "owner_company_vat_number", DiscretionType.PartyTaxNumber },
        { "owner_company_wage_tax_number", DiscretionType.CompanyNumber },
        { "owner_name", DiscretionType.PartyName },
        { "owner_vat_number", DiscretionType.PartyTaxNumber },
        { "reg_company_city", DiscretionType.PartyAddress },
        { "reg_company_name", DiscretionType.PartyName },
        { "support_company_name", DiscretionType.PartyName },
        { "vat_number", DiscretionType.PartyTaxNumber },

    };
}
