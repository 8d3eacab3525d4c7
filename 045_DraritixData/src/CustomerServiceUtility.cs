/*
 * Catalogue of the database names used by the customer service data layer: table names, most
 * paired with a short table code, shared audit column names, email rule and outbound protocol
 * literals, and a SQL filter for website page views. Static TableSpecification fields and two
 * metadata lists hold schema objects shared process-wide by every part of this partial class. As
 * static reference fields they begin as null, so anything that reads them has to run after they
 * are filled. GetDataSchema keeps that order for the full schema: it runs
 * SetCustomerServiceDataContainerMetadataLatest and only then returns
 * customerServiceDataContainerMetadataLatest. AddDefaultCentralLoggingMetrics stands apart and
 * adds the local time zone and the OS user's preferred language to a caller's metrics dictionary.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data
{
    public static partial class CustomerServiceUtility
    {
        private const int TRUE = 0;

        /// <summary>
        /// Two static lists of TableSpecification, both suffixed _v1. They are shared by every
        /// caller in the process and stay null until assigned, so code that enumerates them must
        /// not run before they are built.
        /// </summary>
        private static List<TableSpecification> customerMetadataBasics_v1;
        private static List<TableSpecification> customerMetadataBasicsLogging_v1;

        /// <summary>
        /// Public, so other code can size or check iuid columns against the same limit of 240. Any
        /// schema or check built from this constant changes along with it.
        /// </summary>
        public const int IUID_COLUMN_MAX_LENGTH = 240;
        /// <summary>
        /// Private, so only this partial class can refer to this database type label. Its exact
        /// spelling and casing are part of the value.
        /// </summary>
        private const string DATABASE_TYPE__POSTGRESQL = "PostgreSql";

        /// <summary>
        /// Table names are lower-case snake_case with a cs_ prefix, and most are paired with a
        /// TableCode constant. No constant whose value contains _api_ has a TableCode of its own.
        /// </summary>
        public const string CsApiReleasesTableName = "cs_api_releases";
        public const string CsApiReleaseTestsTableName = "cs_api_release_tests";

        /// <summary>
        /// This value ends in _v, unlike the other _api_ names, so it cannot be rebuilt from the
        /// constant name; use the constant itself.
        /// </summary>
        public const string CsApiUserMessagesTableName = "cs_api_user_messages_v";

        public const string CsApiLoggingTableName = "cs_api_logging";
        public const string CsLoggingTableName = "cs_logging";
        /// <summary>
        /// Most codes are three lower-case letters, and several differ from others only by one
        /// letter or by letter order (lgg here, lpe and lsc further down). Copy codes from these
        /// constants rather than retyping them.
        /// </summary>
        public const string CsLoggingTableCode = "lgg";

        public const string CsVersionsTableName = "cs_versions";
        public const string CsVersionsTableCode = "vsn";

        public const string CsTopicsSentTableName = "cs_topics_sent";
        public const string CsTopicsSentTableCode = "tst";

        /// <summary>
        /// Monthly reporting (mao), reporting (ast) and aggregated (aso) session tables are
        /// separate tables with their own codes, alongside the non-aggregated table coded sio.
        /// </summary>
        public const string CsMonthlyAggrSessionGalvodorRptTableName = "cs_monthly_aggr_session_galvodor_rpt";
        public const string CsMonthlyAggrSessionGalvodorRptTableCode = "mao";

        public const string CsConceptInvoiceLinesTableName = "cs_concept_invoice_lines";
        public const string CsConceptInvoiceLinesTableCode = "cie";

        public const string CsDcrPartitionsTableName = "cs_dcr_partitions";
        public const string CsDcrPartitionsTableCode = "dpn";

        public const string CsEtlRelationshipsTableName = "cs_etl_relationships";
        public const string CsEtlRelationshipsTableCode = "erp";

        public const string CsDataContainersTableName = "cs_data_containers";
        public const string CsDataContainersTableCode = "dcr";

        /// <summary>
        /// Several table values embed another table's code in place of a spelled-out name.
        /// cs_pty_dcr joins the party code pty with the data container code dcr, and cs_pct_keys,
        /// cs_pky_activations, cs_pdt_components and cs_dle_releases follow the same scheme.
        /// Because of this, the value cannot be derived from the constant name.
        /// </summary>
        public const string CsPartyDataContainersTableName = "cs_pty_dcr";
        public const string CsPartyDataContainersTableCode = "pdr";

        public const string CsApiPartyUsersTableName = "cs_api_party_users";

        public const string CsPartyUsersTableName = "cs_party_users";
        public const string CsPartyUsersTableCode = "pur";

        public const string CsPartyContractsTableName = "cs_party_contracts";
        public const string CsPartyContractsTableCode = "pct";

        public const string CsPartyTransactionsTableName = "cs_party_transactions";
        public const string CsPartyTransactionsTableCode = "ptn";

        public const string CsProductsTableName = "cs_products";
        public const string CsProductsTableCode = "pdt";

        public const string CsPdtComponentsTableName = "cs_pdt_components";
        public const string CsPdtComponentsTableCode = "pot";

        public const string CsComponentsTableName = "cs_components";
        public const string CsComponentsTableCode = "cpt";

        public const string CsSessionsTableName = "cs_sessions";
        public const string CsSessionsTableCode = "ssn";

        public const string CsPartyContractKeysTableName = "cs_pct_keys";
        public const string CsPartyContractKeysTableCode = "pky";

        public const string CsPartyContractKeyActivationsTableName = "cs_pky_activations";
        public const string CsPartyContractKeyActivationsTableCode = "pan";

        public const string CsPartyContractKeyActivationAttemptsTableName = "cs_pky_activation_attempts";
        public const string CsPartyContractKeyActivationAttemptsTableCode = "ptt";

        /// <summary>
        /// The base name and the _api_ name share the single code pty declared after them; the
        /// invoice pair below uses the same layout.
        /// </summary>
        public const string CsPartiesTableName = "cs_parties";
        public const string CsApiPartiesTableName = "cs_api_parties";
        public const string CsPartiesTableCode = "pty";

        public const string CsApiInvoicesTableName = "cs_api_invoices";
        public const string CsInvoicesTableName = "cs_invoices";
        /// <summary>
        /// This code is eight letters long, unlike the three-letter codes around it, so code that
        /// assumes a fixed code length would mishandle it.
        /// </summary>
        public const string CsInvoicesTableCode = "bribetra";

        public const string CsApiDiscountsTableName = "cs_api_discounts";

        public const string CsPartyUserIdentitiesTableName = "cs_pur_identities";
        public const string CsPartyUserIdentitiesTableCode = "puy";

        public const string CsSettingsTableName = "cs_settings";
        public const string CsSettingsTableCode = "stg";

        public const string CsLggParameterValuesTableName = "cs_lgg_parameter_values";
        public const string CsLggParameterValuesTableCode = "lpe";

        public const string CsSessionGalvodorTableName = "cs_session_galvodor";
        public const string CsSessionGalvodorTableCode = "sio";

        public const string CsApiSessionGalvodorTableName = "cs_api_session_galvodor";

        public const string CsAggregatedSessionGalvodorTableName = "cs_aggr_session_galvodor";
        public const string CsAggregatedSessionGalvodorTableCode = "aso";

        public const string CsAggregatedSessionGalvodorRptTableName = "cs_aggr_session_galvodor_rpt";
        public const string CsAggregatedSessionGalvodorRptTableCode = "ast";

        public const string CsImeRoutesTableName = "cs_ime_routes";
        public const string CsImeRoutesTableCode = "ire";

        public const string CsImeEventLogsTableName = "cs_ime_event_logs";
        public const string CsImeEventLogsTableCode = "ieg";

        public const string CsUserMessagesTableName = "cs_user_messages";
        public const string CsUserMessagesTableCode = "ume";

        public const string CsProductPricingsTableName = "cs_product_pricings";
        public const string CsProductPricingsTableCode = "ppg";

        public const string CsApiApplicationsTableName = "cs_api_applications";

        public const string CsApplicationsTableName = "cs_applications";
        public const string CsApplicationsTableCode = "app";

        /// <summary>
        /// The base name and the _api_ name sit side by side and share the one code declared after
        /// them (ame). Module languages and incoming message statistics below use the same layout.
        /// </summary>
        public const string CsApplicationModulesTableName    = "cs_application_modules";
        public const string CsApiApplicationModulesTableName = "cs_api_application_modules";

        public const string CsApplicationModulesTableCode = "ame";

        public const string CsApplicationInstallationsTableName = "cs_application_installations";
        public const string CsApplicationInstallationsTableCode = "ain";

        public const string CsApplicationRequirementsTableName = "cs_application_requirements";
        public const string CsApplicationRequirementsTableCode = "amr";

        public const string CsApplicationInstallationBindingsTableName = "cs_application_installation_bindings";
        public const string CsApplicationInstallationBindingsTableCode = "aib";

        public const string CsApplicationInstallationBindingSetsTableName = "cs_application_installation_binding_sets";
        public const string CsApplicationInstallationBindingSetsTableCode = "abs";

        public const string CsApplicationFilesTableName = "cs_application_files";
        public const string CsApplicationFilesTableCode = "afl";

        public const string CsApplicationTextTranslationsTableName = "cs_application_text_translations";
        public const string CsApplicationTextTranslationsTableCode = "att";

        public const string CsStoreCategoriesTableName = "cs_store_categories";
        public const string CsStoreCategoriesTableCode = "scy";

        public const string CsApplicationCategoriesTableName = "cs_application_categories";
        public const string CsApplicationCategoriesTableCode = "acy";

        public const string CsApplicationReleasesTableName = "cs_application_releases";
        public const string CsApplicationReleasesTableCode = "ars";

        public const string CsApplicationReleaseModulesTableName = "cs_application_release_modules";
        public const string CsApplicationReleaseModulesTableCode = "arm";

        public const string CsApplicationReleaseRequirementsTableName = "cs_application_release_requirements";
        public const string CsApplicationReleaseRequirementsTableCode = "arq";

        public const string CsModuleLanguagesTableName    = "cs_module_languages";
        public const string CsApiModuleLanguagesTableName = "cs_api_module_languages";
        public const string CsModuleLanguagesTableCode    = "mle";

        public const string CsIncomingMessagesTableName = "cs_incoming_messages";

        /// <summary>
        /// Incoming messages have a base name and an _api_ name. The single code ime also appears
        /// as a prefix in the routes, event logs and statistics table values.
        /// </summary>
        public const string CsApiIncomingMessagesTableName = "cs_api_incoming_messages";
        public const string CsIncomingMessagesTableCode = "ime";

        public const string CsMonitorEventsTableName = "cs_monitor_events";
        public const string CsMonitorEventsTableCode = "met";

        public const string CsPctOutboundMessagesTableName = "cs_pct_outbound_messages";
        public const string CsPctOutboundMessagesTableCode = "poe";

        public const string CsInvoiceHistoryTableName = "cs_invoice_history";
        public const string CsInvoiceHistoryTableCode = "ihy";

        public const string CsIncomingMessageStatisticsTableName = "cs_ime_statistics";
        public const string CsApiIncomingMessageStatisticsTableName = "cs_api_ime_statistics";

        public const string CsIncomingMessageStatisticsTableCode = "isc";

        public const string CsImeStatisticsLoadTableName = "cs_ime_statistics_load";
        public const string CsImeStatisticsLoadTableCode = "isd";

        public const string CsPctInvoiceLinesTableName = "cs_pct_invoice_lines";
        public const string CsPctInvoiceLinesTableCode = "pie";

        public const string CsLggStatisticsTableName = "cs_lgg_statistics";
        public const string CsLggStatisticsTableCode = "lsc";

        public const string CsIpAddressesTableName = "cs_ip_addresses";
        /// <summary>
        /// This _api_ value is built on ip_address_usage with an _r suffix, not on the base value
        /// cs_ip_addresses. It does not follow the cs_api_ plus base name pattern.
        /// </summary>
        public const string CsApiIpAddressUsageTableName = "cs_api_ip_address_usage_r";
        public const string CsIpAddressesTableCode = "ias";

        public const string CsIpAddressBlocksTableName = "cs_ip_address_blocks";
        public const string CsIpAddressBlocksTableCode = "iab";

        /// <summary>
        /// DRARETRO and IUID tables follow. Their codes are iid and iud, and the unmapped table uses
        /// uid, so take care not to swap them.
        /// </summary>
        public const string CsIiidsTableName = "cs_iiids";
        public const string CsIiidsTableCode = "iid";
 
        /// <summary>
        /// The value cs_pct_identities contains no iuid, although the constant name does. Its code
        /// is pid, one letter away from iid and uid, which appear nearby.
        /// </summary>
        public const string CsPartyContractIuidsTableName = "cs_pct_identities";
        public const string CsPartyContractIuidsTableCode = "pid";

        public const string CsIuidApplicationUsersTableName = "cs_iuid_appl_users";
        public const string CsIuidApplicationUsersTableCode = "iar";

        public const string CsIuidsTableName = "cs_iuids";
        public const string CsIuidsTableCode = "iud";

        public const string CsUnmappedIuidsTableName = "cs_unmapped_iuids";
        public const string CsUnmappedIuidsTableCode = "uid";

        public const string CsFunctionsTableName = "cs_functions";
        public const string CsFunctionsTableCode = "ftn";

        public const string CsPartyRoleFunctionsTableName = "cs_party_role_functions";
        public const string CsPartyRoleFunctionsTableCode = "prn";

        public const string CsPartyRoleAssignmentsTableName = "cs_party_role_assignments";
        public const string CsPartyRoleAssignmentsTableCode = "prt";

        public const string CsPartyRolesTableName = "cs_party_roles";
        public const string CsPartyRolesTableCode = "pre";

        public const string CsDeliverablesTableName = "cs_deliverables";
        public const string CsDeliverablesTableCode = "dle";

        public const string CsDeliverableReleasesTableName = "cs_dle_releases";
        public const string CsDeliverableReleasesTableCode = "dre";

        public const string CsDeliverableContainerImagesTableName = "cs_dle_container_images";
        public const string CsDeliverableContainerImagesTableCode = "dci";

        public const string CsDeliverableDownloadAliasesTableName = "cs_dle_download_aliases";
        public const string CsDeliverableDownloadAliasesTableCode = "dda";

        public const string CsDownloadRemovalsTableName = "cs_download_removals";
        public const string CsDownloadRemovalsTableCode = "drl";

        public const string CsDeliverableDownloadsTableName = "cs_dle_downloads";
        public const string CsDeliverableDownloadsTableCode = "dld";

        public const string CsReleasesTableName = "cs_releases";
        public const string CsReleasesTableCode = "rle";

        public const string CsDiscountsTableName = "cs_discounts";
        public const string CsDiscountsTableCode = "dct";

        public const string CsReleaseTestsTableName = "cs_release_tests";
        public const string CsReleaseTestsTableCode = "rtt";

        /// <summary>
        /// A column name, not a table name, declared beside the pool identities table constants. It
        /// is the only column constant inside this block of table names.
        /// </summary>
        public const string CsPoolIdentitiesEmailVerifiedFlagColumnName = "email_verified_flag";

        public const string CsPoolIdentitiesTableName = "cs_pool_identities";
        public const string CsApiPoolIdentitiesTableName = "cs_api_pool_identities";
        public const string CsPoolIdentitiesTableCode = "piy";

        public const string CsTranslationsTableName = "cs_translations";
        public const string CsApiTranslationsTableName = "cs_api_translations";
        public const string CsTranslationsTableCode = "tln";

        /// <summary>
        /// Here the code comes before the name. The table value abbreviates pool identity to that
        /// table's code piy.
        /// </summary>
        public const string CsPoolIdentityAuditEventsTableCode = "pat";
        public const string CsPoolIdentityAuditEventsTableName = "cs_piy_audit_events";

        public const string CsOutboundMessagesTableName = "cs_outbound_messages";

        public const string CsOutboundMessagesTableCode = "ome";

        public const string CsApiPartyDatabasesTableName = "cs_api_party_databases";
        public const string CsPartyDatabasesTableName = "cs_party_databases";
        public const string CsPartyDatabasesTableCode = "pde";

        public const string CsPartyDatabaseDataContainersTableName = "cs_pde_data_containers";
        public const string CsPartyDatabaseDataContainersTableCode = "pcr";

        public const string CsApiPartyDatabaseDataContainersTableName = "cs_api_pde_data_containers";

        /// <summary>
        /// Party database data container partitions have a base name, an _api_ name and a separate
        /// _api_ insert name. These are three distinct names, so the insert name must not be
        /// swapped for the plain _api_ one.
        /// </summary>
        public const string CsPartyDatabaseDataContainerPartitionsTableName    = "cs_pcr_partitions";
        public const string CsPartyDatabaseDataContainerPartitionsTableCode    = "pdn";
        public const string CsApiPartyDatabaseDataContainerPartitionsTableName = "cs_api_pcr_partitions";
        public const string CsApiPartyDatabaseDataContainerPartitionsInsertTableName = "cs_api_pcr_partitions_insert";

        public const string CsPartyDatabaseDataContainerQueriesTableName = "cs_pcr_queries";
        public const string CsPartyDatabaseDataContainerQueriesTableCode = "pqy";

        public const string CsMailTemplatesTableName = "cs_mail_templates";

        public const string CsMailTemplatesTableCode = "mte";

        public const string CsEmailAddressPatternsTableName = "cs_email_address_patterns";
        public const string CsEmailAddressPatternsTableCode = "epn";

        public const string CsIpValidationsTableName = "cs_ip_validations";
        public const string CsIpValidationsTableCode = "ivn";

        public const string CsPhoneValidationsTableName = "cs_phone_validations";
        public const string CsPhoneValidationsTableCode = "pvn";

        public const string CsApiIncomingMessageRoutesTableName = "cs_api_ime_routes";

        /// <summary>
        /// From here on, constants are grouped per table as code, name, then _api_ name, which
        /// reverses the name-before-code order used above. Each group still declares one code per
        /// base table.
        /// </summary>
        public const string CsDelegationsTableCode = "dln";
        public const string CsDelegationsTableName = "cs_delegations";
        public const string CsApiDelegationsTableName = "cs_api_delegations";
        public const string CsRequestsTableCode = "rqt";
        public const string CsRequestsTableName = "cs_requests";
        public const string CsApiRequestsTableName = "cs_api_requests";
        public const string CsRequestPhasesTableCode = "rpe";
        public const string CsRequestPhasesTableName = "cs_request_phases";
        public const string CsApiRequestPhasesTableName = "cs_api_request_phases";
        public const string CsRequestSessionsTableCode = "rsn";
        public const string CsRequestSessionsTableName = "cs_request_sessions";
        public const string CsApiRequestSessionsTableName = "cs_api_request_sessions";
        /// <summary>
        /// Request sessions also have an _insert variant. Request statistics exist only as an _api_
        /// name, with no base name or code constant.
        /// </summary>
        public const string CsApiRequestSessionsInsertTableName = "cs_api_request_sessions_insert";
        public const string CsApiRequestStatisticsTableName = "cs_api_request_statistics";
        public const string CsNodesTableCode = "nde";
        public const string CsNodesTableName = "cs_nodes";
        public const string CsApiNodesTableName = "cs_api_nodes";
        public const string CsWebPagesTableCode = "wpg";
        public const string CsWebPagesTableName = "cs_web_pages";
        public const string CsApiWebPagesTableName = "cs_api_web_pages";
        public const string CsNodeProcessesTableCode = "npr";
        public const string CsNodeProcessesTableName = "cs_node_processes";
        public const string CsNodeMinutesTableCode = "ndm";
        public const string CsNodeMinutesTableName = "cs_node_minutes";
        public const string CsNodeStatesTableCode = "nds";
        public const string CsNodeStatesTableName = "cs_node_states";

        /// <summary>
        /// The endpoint, country and distribution tables carry only a code and a name, with no
        /// _api_ counterpart, and so do node processes, minutes and states above.
        /// </summary>
        public const string CsEndpointMinutesTableCode = "epm";
        public const string CsEndpointMinutesTableName = "cs_endpoint_minutes";
        public const string CsCountryHoursTableCode = "cth";
        public const string CsCountryHoursTableName = "cs_country_hours";
        public const string CsDistributionMinutesTableCode = "dsm";
        public const string CsDistributionMinutesTableName = "cs_distribution_minutes";
        public const string CsEventsTableCode = "evt";
        public const string CsEventsTableName = "cs_events";

        /// <summary>
        /// Invoice PDF and XML files are declared only as _api_ names, and neither has a code
        /// constant.
        /// </summary>
        public const string CsApiInvoicePdfFilesTableName = "cs_api_invoice_pdf_files";
        public const string CsApiInvoiceXmlFilesTableName = "cs_api_invoice_xml_files";

        /// <summary>
        /// Email address rule actions are strings 1 and 2, not integers, so compare stored values
        /// against these string constants.
        /// </summary>
        public const string EMAIL_ADDRESS_ACTION_EXPLICITLY_ALLOWED = "1";
        public const string EMAIL_ADDRESS_ACTION_EXPLICITLY_FORBIDDEN = "2";

        /// <summary>
        /// Outbound protocol identifiers are upper-case strings without separators, such as AWSSES
        /// and JSONENVELOPE. Any exact-match comparison depends on this spelling.
        /// </summary>
        public const string OUTBOUND_PROTOCOL_SMTP = "SMTP";
        public const string OUTBOUND_PROTOCOL_AWS_SES = "AWSSES";
        public const string OUTBOUND_PROTOCOL_MAIL_TEMPLATE = "TEMPLATE";
        public const string OUTBOUND_PROTOCOL_JSON_ENVELOPE = "JSONENVELOPE";

        /// <summary>
        /// Cached TableSpecification objects. Their names do not map one-for-one onto the table
        /// constants above; session_io_table and platform_table, for example, follow a different
        /// naming. As static reference fields they begin as null and are shared process-wide.
        /// </summary>
        private static TableSpecification version_table;
        private static TableSpecification session_table;
        private static TableSpecification setting_table;
        private static TableSpecification log_parameter_value_table;
        private static TableSpecification session_io_table;
        private static TableSpecification session_io_aggregate_table;
        private static TableSpecification session_io_reporting_aggregate_table;
        private static TableSpecification session_io_monthly_reporting_aggregate_table;
        private static TableSpecification party_user_table;
        private static TableSpecification party_user_identity_table;
        private static TableSpecification party_role_table;
        private static TableSpecification translation_table;
        private static TableSpecification iuappluser_table;
        private static TableSpecification party_contract_table;
        private static TableSpecification party_contract_iuid_table;
        private static TableSpecification party_contract_key_table;
        private static TableSpecification party_transaction_table;
        private static TableSpecification party_contract_key_activation_table;
        private static TableSpecification party_contract_key_activation_attempt_table;
        private static TableSpecification product_table;
        private static TableSpecification product_pricing_table;
        private static TableSpecification platform_table;
        private static TableSpecification program_table;
        private static TableSpecification component_table;
        private static TableSpecification pdt_component_table;
        private static TableSpecification pdr_table;
        private static TableSpecification dru_table;
        private static TableSpecification discount_table;
        /// <summary>
        /// Referenced by the exact identifier metric_presendation_table; the spelling is part of
        /// the field name.
        /// </summary>
        private static TableSpecification metric_presendation_table;
        private static TableSpecification deliverable_download_table;
        private static TableSpecification deliverable_removal_table;
        private static TableSpecification deliverable_table;
        private static TableSpecification release_download_table;
        private static TableSpecification parameter_value_table;
        private static TableSpecification release_assembly_table;
        private static TableSpecification release_table;
        private static TableSpecification release_test_table;
        private static TableSpecification etl_relationship_table;
        private static TableSpecification invoice_table;
        private static TableSpecification invoice_line_table;
        private static TableSpecification invoice_history_table;
        private static TableSpecification concept_invoice_line_table;
        private static TableSpecification party_table;
        private static TableSpecification data_container_table;
        private static TableSpecification data_container_partition_table;
        private static TableSpecification data_container_table_table;
        private static TableSpecification pool_identity_table;
        private static TableSpecification identity_audit_table;
        private static TableSpecification application_table;

        /// <summary>
        /// Application module, installation, requirement, binding, binding set, file and text
        /// translation specifications are grouped here, next to the application table constants of
        /// the same names.
        /// </summary>
        private static TableSpecification application_module_table;
        private static TableSpecification application_installation_table;
        private static TableSpecification application_requirement_table;
        private static TableSpecification application_installation_binding_table;
        private static TableSpecification application_installation_binding_set_table;
        private static TableSpecification application_file_table;
        private static TableSpecification application_text_translation_table;

        private static TableSpecification application_release_table;
        private static TableSpecification application_release_module_table;
        private static TableSpecification application_release_requirement_table;

        private static TableSpecification inbound_message_table;
        private static TableSpecification inbound_route_table;
        private static TableSpecification module_language_table;
        private static TableSpecification function_table;
        private static TableSpecification party_role_function_table;
        private static TableSpecification party_role_assignment_table;
        private static TableSpecification sent_topic_table;
        private static TableSpecification inbound_message_event_log_table;
        private static TableSpecification log_table;

        /// <summary>
        /// Only these field names carry the ipv4_ prefix; the table constants for IP addresses and
        /// address blocks do not.
        /// </summary>
        private static TableSpecification ipv4_address_table;
        private static TableSpecification ipv4_address_block_table;

        private static TableSpecification user_message_table;

        private static TableSpecification outbound_message_table;
        private static TableSpecification outbound_message_psn_table;
        private static TableSpecification web_page_table;
        private static TableSpecification delegation_table;
        private static TableSpecification request_table;
        private static TableSpecification request_phase_table;
        private static TableSpecification request_session_table;
        private static TableSpecification node_table;
        private static TableSpecification node_route_table;
        private static TableSpecification node_incoming_route_table;
        private static TableSpecification node_outgoing_route_table;
        private static TableSpecification node_processor_table;
        private static TableSpecification node_minute_table;
        private static TableSpecification node_state_table;
        private static TableSpecification node_endpoint_minute_table;
        private static TableSpecification node_country_hour_table;
        private static TableSpecification node_distribution_minute_table;
        private static TableSpecification event_table;

        /// <summary>
        /// Shared audit column names. Each creation column (date_created, created_by, created_at,
        /// session_created) has a modification counterpart following the same pattern, and id is
        /// the key column name.
        /// </summary>
        public const string ID_COLUMN              = "id";
        public const string DATE_CREATED_COLUMN    = "date_created";
        public const string CREATED_BY_COLUMN      = "created_by";
        public const string CREATED_AT_COLUMN      = "created_at";
        public const string SESSION_CREATED_COLUMN = "session_created";
        public const string DATE_MODIFIED_COLUMN   = "date_modified";
        public const string MODIFIED_BY_COLUMN     = "modified_by";
        public const string MODIFIED_AT_COLUMN     = "modified_at";
        public const string SESSION_MODIFIED_COLUMN = "session_modified";

        /// <summary>
        /// Public column names for the orig_system pair, declared once so every query spells them
        /// the same way.
        /// </summary>
        public const string ORIG_SYSTEM_GROUP     = "orig_system_group";
        public const string ORIG_SYSTEM_REFERENCE = "orig_system_reference";

        /// <summary>
        /// SQL boolean fragment for counting website page views. A row must have status_code 200
        /// and match at least one of eight host and path pairs. The outer parentheses matter: AND
        /// binds tighter than OR, so without them the status check would apply only to the first
        /// pair. LIKE treats % as any run of characters, so a path of /app/account/settings on a
        /// host matching the cloud pattern matches /app% but is dropped by the not like
        /// '/app/account/%' test. A path like /x/odata4/y matches '/%/odata4/%', but /odata4/y does
        /// not, because a segment is needed before odata4.
        /// </summary>
        const string criteriaWebsitePageViews = "status_code = 200 and ( "
            + "( host_name like 'valuta-tools-app.draritix.%' and ( relative_path = '/menu.html' or relative_path like '/Preset%')) or "
            + "( host_name like 'gmrapp%.draritix.%' and ( relative_path = '/menu.html' or relative_path like '/Preset%')) or "
            + "( host_name like 'credentials.draritix.%' and relative_path like '/credentials%') or "
            + "( host_name like 'cloud.draritix.%' and relative_path like '/app%' and relative_path not like '/app/account/%' and relative_path not like '/app/mfa/%') or "
            + "( host_name like 'mcp.draritix.%' and relative_path like '/mcp/%') or "
            + "( host_name like 'bridge-online.draritix.%' and relative_path like '/%/odata4/%') or "
            + "( host_name like 'app-online.draritix.%' and relative_path like '/%/odata4/%') or "
            + "( host_name like 'app-online.draritix.%' and relative_path like '/apps/%') "
            + ")";

        /// <summary>
        /// Returns the full customer service schema. The call before the return fills
        /// customerServiceDataContainerMetadataLatest using the given owner, options, SQL step and
        /// provider manager, and the method returns that shared static object rather than a copy
        /// made here.
        /// </summary>
        public static DataContainerMetadata GetDataSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager)
        {
            // Must come before the return. The returned field is static and stays null until this
            // call, or an earlier one, has set it.
            SetCustomerServiceDataContainerMetadataLatest(owner, executionOptions, sqlExecutionStep, manager);
            return customerServiceDataContainerMetadataLatest;
        }

        /// <summary>
        /// Adds two standard entries to a metrics dictionary that the caller owns and passes in.
        /// The dictionary is changed in place, and nothing is returned.
        /// </summary>
        public static void AddDefaultCentralLoggingMetrics(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> metrics)
        {
            // StandardName gives the standard-time name of the local zone even while daylight
            // saving time is in effect, so the value does not change with the season.
            metrics.AddOrKeepUntyped(owner, executionOptions, "timezone", TimeZoneInfo.Local.StandardName);
            // The language code comes from BaseSystemHelper for the current OS user and is stored
            // under the key oslang, through the same add-or-keep call used for timezone.
            metrics.AddOrKeepUntyped(owner, executionOptions, "oslang",   BaseSystemHelper.GetOSUserPreferredLanguageCode(owner, executionOptions));
        }
    }
}
