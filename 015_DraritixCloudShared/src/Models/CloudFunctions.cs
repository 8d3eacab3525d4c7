/*
 * Holds the string codes for Draritix.Cloud functions, one public const per function, grouped by
 * area in blocks. Most values are the constant's name with underscores turned into hyphens, but
 * several differ and are noted at their lines. Code that compares or stores these codes must use
 * the value, never a name rebuilt from the identifier. Because the members are const, their values
 * are compiled into each assembly that reads them, so a changed value only reaches callers once
 * they are rebuilt. Two members are null rather than a code, and one pair of non-null members
 * shares a value.
 */
namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Currently known Draritix.Cloud functions.
    /// </summary>
    public static class CloudFunctions
    {
        /// <summary>
        /// Every value in this block starts with fenladex-cloud-monitoring-. So do the two
        /// dashboard error-statistics codes and the client-sessions code at the end of the class.
        /// </summary>
        public const string fenladex_cloud_monitoring_index = "fenladex-cloud-monitoring-index";
        public const string fenladex_cloud_monitoring_live = "fenladex-cloud-monitoring-live";
        public const string fenladex_cloud_monitoring_history = "fenladex-cloud-monitoring-history";
        public const string fenladex_cloud_monitoring_history_phases = "fenladex-cloud-monitoring-history-phases";
        /// <summary>
        /// The value omits the word history: it is fenladex-cloud-monitoring-sessions.
        /// </summary>
        public const string fenladex_cloud_monitoring_history_sessions = "fenladex-cloud-monitoring-sessions";
        /// <summary>
        /// The value is fenladex-cloud-monitoring-session, which differs from the line above only
        /// by the final s.
        /// </summary>
        public const string fenladex_cloud_monitoring_history_session = "fenladex-cloud-monitoring-session";
        public const string fenladex_cloud_monitoring_statistics = "fenladex-cloud-monitoring-statistics";
        public const string fenladex_cloud_monitoring_nodes = "fenladex-cloud-monitoring-nodes";
        public const string fenladex_cloud_monitoring_dashboard = "fenladex-cloud-monitoring-dashboard";
        /// <summary>
        /// The value inserts monitoring after fenladex-cloud-, which the name leaves out. This line
        /// has singular node, and the next has plural nodes.
        /// </summary>
        public const string fenladex_cloud_dashboard_node_error_statistics = "fenladex-cloud-monitoring-dashboard-node-error-statistics";
        public const string fenladex_cloud_dashboard_nodes_error_statistics = "fenladex-cloud-monitoring-dashboard-nodes-error-statistics";
        /// <summary>
        /// Three timeline codes, one per scope: node, organisation and session.
        /// </summary>
        public const string fenladex_cloud_monitoring_timeline_for_node = "fenladex-cloud-monitoring-timeline-for-node";
        public const string fenladex_cloud_monitoring_timeline_for_organisation = "fenladex-cloud-monitoring-timeline-for-organisation";
        public const string fenladex_cloud_monitoring_timeline_for_session = "fenladex-cloud-monitoring-timeline-for-session";

        /// <summary>
        /// Uses fenladex-cloud-license-, whereas the licensing block below uses
        /// fenladex-cloud-licensing-, so its usage-statistics code is a different string.
        /// </summary>
        public const string fenladex_cloud_license_usage_statistics = "fenladex-cloud-license-usage-statistics";

        /// <summary>
        /// This block uses the prefix fenladex-bol- instead of fenladex-cloud-, so none of these
        /// values begin with fenladex-cloud-.
        /// </summary>
        public const string fenladex_bol_usage_tips = "fenladex-bol-usage-tips";
        /// <summary>
        /// Paired with the -api code on the next line; the two values differ only by that suffix.
        /// </summary>
        public const string fenladex_bol_setup_databases = "fenladex-bol-setup-databases";
        public const string fenladex_bol_setup_databases_api = "fenladex-bol-setup-databases-api";
        /// <summary>
        /// The value reads credentials-list rather than the credentials-databases of the name, and
        /// the next line adds -api to the same text.
        /// </summary>
        public const string fenladex_bol_credentials_databases = "fenladex-bol-credentials-list";
        public const string fenladex_bol_credentials_databases_api = "fenladex-bol-credentials-list-api";
        /// <summary>
        /// The value holds only credentials-api, with no list or databases part.
        /// </summary>
        public const string fenladex_bol_credentials_api = "fenladex-bol-credentials-api";

        /// <summary>
        /// Null rather than a code string, so an equality test against it matches only null, and it
        /// cannot be used as a Dictionary key.
        /// </summary>
        public const string fenladex_cloud_home_dashboard = null;
        /// <summary>
        /// Also null, so it compares equal to the home-dashboard constant above.
        /// </summary>
        public const string fenladex_cloud_home_contact = null;

        /// <summary>
        /// Setup values start with fenladex-cloud-setup-. The database-related ones continue with
        /// database or databases.
        /// </summary>
        public const string fenladex_cloud_setup_dashboard = "fenladex-cloud-setup-dashboard";
        public const string fenladex_cloud_api_scripting = "fenladex-cloud-api-scripting";
        public const string fenladex_cloud_setup_databases = "fenladex-cloud-setup-databases";
        public const string fenladex_cloud_setup_databases_data_cache_connection_string = "fenladex-cloud-setup-databases-data-cache-connection-string";
        public const string fenladex_cloud_setup_databases_byoa = "fenladex-cloud-setup-databases-byoa";
        /// <summary>
        /// The three startup-SQL variants are unsuffixed, managed and staff. StartupSqlTypes
        /// defines managed and staff as well, plus user, which has no code here.
        /// </summary>
        public const string fenladex_cloud_setup_databases_startup_sql = "fenladex-cloud-setup-databases-startup-sql";
        public const string fenladex_cloud_setup_databases_managed_startup_sql = "fenladex-cloud-setup-databases-managed-startup-sql";
        public const string fenladex_cloud_setup_databases_staff_startup_sql = "fenladex-cloud-setup-databases-staff-startup-sql";

        /// <summary>
        /// The same three startup-SQL variants again, under
        /// fenladex-cloud-development-applications- instead of fenladex-cloud-setup-databases-.
        /// </summary>
        public const string fenladex_cloud_development_applications_startup_sql = "fenladex-cloud-development-applications-startup-sql";
        public const string fenladex_cloud_development_applications_managed_startup_sql = "fenladex-cloud-development-applications-managed-startup-sql";
        public const string fenladex_cloud_development_applications_staff_startup_sql = "fenladex-cloud-development-applications-staff-startup-sql";

        public const string fenladex_cloud_setup_data_containers = "fenladex-cloud-setup-data-containers";
        public const string fenladex_cloud_setup_data_containers_authentication = "fenladex-cloud-setup-data-containers-authentication";
        /// <summary>
        /// The three pre-authenticate values differ only in their last part: on-premise, support
        /// and main.
        /// </summary>
        public const string fenladex_cloud_setup_pre_authenticate_on_premise = "fenladex-cloud-setup-pre-authenticate-on-premise";
        public const string fenladex_cloud_setup_pre_authenticate_support = "fenladex-cloud-setup-pre-authenticate-support";
        public const string fenladex_cloud_setup_pre_authenticate_main = "fenladex-cloud-setup-pre-authenticate-main";
        /// <summary>
        /// This value and the download one below use singular database, unlike the plural databases
        /// earlier in the block.
        /// </summary>
        public const string fenladex_cloud_setup_database_identity_bridge_online_configuration = "fenladex-cloud-setup-database-identity-bridge-online-configuration";
        public const string fenladex_cloud_setup_data_container_refresh_authorization = "fenladex-cloud-setup-data-container-refresh-authorization";
        public const string fenladex_cloud_setup_data_container_configure_recovery = "fenladex-cloud-setup-data-container-configure-recovery";
        public const string fenladex_cloud_setup_database_download_settings_xml = "fenladex-cloud-setup-database-download-settings-xml";

        /// <summary>
        /// Every value in this block starts with fenladex-cloud-licensing-. Four more
        /// licensing-prefixed codes sit among the admin codes near the end.
        /// </summary>
        public const string fenladex_cloud_licensing_dashboard = "fenladex-cloud-licensing-dashboard";
        public const string fenladex_cloud_licensing_agreements = "fenladex-cloud-licensing-agreements";
        public const string fenladex_cloud_licensing_transactions = "fenladex-cloud-licensing-transactions";
        public const string fenladex_cloud_licensing_parties = "fenladex-cloud-licensing-parties";
        /// <summary>
        /// View and edit are two separate values under the same parties-advanced stem.
        /// </summary>
        public const string fenladex_cloud_licensing_parties_advanced_view = "fenladex-cloud-licensing-parties-advanced-view";
        public const string fenladex_cloud_licensing_parties_advanced_edit = "fenladex-cloud-licensing-parties-advanced-edit";
        public const string fenladex_cloud_licensing_party_statuses = "fenladex-cloud-licensing-party-statuses";
        public const string fenladex_cloud_licensing_pool_identity_statuses = "fenladex-cloud-licensing-pool-identity-statuses";
        public const string fenladex_cloud_licensing_products = "fenladex-cloud-licensing-products";
        public const string fenladex_cloud_licensing_product_comparison = "fenladex-cloud-licensing-product-comparison";
        public const string fenladex_cloud_licensing_components = "fenladex-cloud-licensing-components";
        public const string fenladex_cloud_licensing_product_components = "fenladex-cloud-licensing-product-components";
        public const string fenladex_cloud_licensing_usage_statistics = "fenladex-cloud-licensing-usage-statistics";
        public const string fenladex_cloud_licensing_concept_invoice_lines = "fenladex-cloud-licensing-concept-invoice-lines";
        /// <summary>
        /// Users, advanced users and user audit events are three distinct values.
        /// </summary>
        public const string fenladex_cloud_licensing_users = "fenladex-cloud-licensing-users";
        public const string fenladex_cloud_licensing_users_advanced = "fenladex-cloud-licensing-users-advanced";
        public const string fenladex_cloud_licensing_user_audit_events = "fenladex-cloud-licensing-user-audit-events";
        public const string fenladex_cloud_licensing_agreement_blocks = "fenladex-cloud-licensing-agreement-blocks";
        /// <summary>
        /// The keys, their activations, the activation attempts and the lic download each have
        /// their own value.
        /// </summary>
        public const string fenladex_cloud_licensing_license_keys = "fenladex-cloud-licensing-license-keys";
        public const string fenladex_cloud_licensing_license_key_activations = "fenladex-cloud-licensing-license-key-activations";
        public const string fenladex_cloud_licensing_license_key_activation_attempts = "fenladex-cloud-licensing-license-key-activation-attempts";
        public const string fenladex_cloud_licensing_license_keys_download_lic = "fenladex-cloud-licensing-license-keys-download-lic";
        public const string fenladex_cloud_licensing_invoice_lines = "fenladex-cloud-licensing-invoice-lines";
        /// <summary>
        /// The pay-invoice constant below carries this same value. The two therefore cannot both be
        /// case labels in one switch, and any lookup keyed by value sees them as one entry.
        /// </summary>
        public const string fenladex_cloud_licensing_invoices = "fenladex-cloud-licensing-invoices";
        public const string fenladex_cloud_licensing_discounts = "fenladex-cloud-licensing-discounts";
        public const string fenladex_cloud_licensing_delegations = "fenladex-cloud-licensing-delegations";

        /// <summary>
        /// This shares its value with fenladex_cloud_licensing_invoices, so one grant covers both
        /// paying and viewing invoices.
        /// </summary>
        public const string fenladex_cloud_pay_invoice = "fenladex-cloud-licensing-invoices";
        /// <summary>
        /// These three are separate codes even though each value begins with the shared invoices
        /// text.
        /// </summary>
        public const string fenladex_cloud_licensing_invoices_download_pdf = "fenladex-cloud-licensing-invoices-download-pdf";
        public const string fenladex_cloud_licensing_invoices_download_xml = "fenladex-cloud-licensing-invoices-download-xml";
        public const string fenladex_cloud_licensing_invoices_status = "fenladex-cloud-licensing-invoices-status";
        /// <summary>
        /// The value keeps an underscore in new_users while the rest of it uses hyphens, so lookups
        /// must use this exact text.
        /// </summary>
        public const string fenladex_cloud_licensing_new_users_per_day_stats = "fenladex-cloud-licensing-new_users-per-day-stats";
        /// <summary>
        /// Blocked-overdue-invoices, blocked-party-blocked and blocked-pending-review share the
        /// licensing-blocked- stem. Profile-incomplete and party-incomplete do not.
        /// </summary>
        public const string fenladex_cloud_licensing_blocked_overdue_invoices = "fenladex-cloud-licensing-blocked-overdue-invoices";
        public const string fenladex_cloud_licensing_profile_incomplete = "fenladex-cloud-licensing-profile-incomplete";
        public const string fenladex_cloud_licensing_party_incomplete = "fenladex-cloud-licensing-party-incomplete";
        public const string fenladex_cloud_licensing_blocked_party_blocked = "fenladex-cloud-licensing-blocked-party-blocked";
        public const string fenladex_cloud_licensing_blocked_pending_review = "fenladex-cloud-licensing-blocked-pending-review";
        /// <summary>
        /// Remarks codes for parties and for pool identities, matching the party-statuses and
        /// pool-identity-statuses pair higher up.
        /// </summary>
        public const string fenladex_cloud_licensing_party_has_remarks = "fenladex-cloud-licensing-party-has-remarks";
        public const string fenladex_cloud_licensing_pool_identity_has_remarks = "fenladex-cloud-licensing-pool-identity-has-remarks";
        /// <summary>
        /// The unmapped-iuids code here and the plain iuids code in the admin block are different
        /// values.
        /// </summary>
        public const string fenladex_cloud_licensing_unmapped_iuids = "fenladex-cloud-licensing-unmapped-iuids";

        /// <summary>
        /// Diagnostics codes are split across three places: this block, the data-container pair
        /// below, and the two ip codes at the end of the admin block.
        /// </summary>
        public const string fenladex_cloud_diagnostics_dashboard = "fenladex-cloud-diagnostics-dashboard";
        public const string fenladex_cloud_diagnostics_logging = "fenladex-cloud-diagnostics-logging";
        public const string fenladex_cloud_diagnostics_releases = "fenladex-cloud-diagnostics-releases";
        public const string fenladex_cloud_diagnostics_release_tests = "fenladex-cloud-diagnostics-release-tests";

        public const string fenladex_cloud_diagnostics_partition_usage_stats = "fenladex-cloud-diagnostics-partition-usage-stats";

        /// <summary>
        /// Session galvodor appears twice as separate values: per session here, and monthly
        /// aggregated two lines down.
        /// </summary>
        public const string fenladex_cloud_diagnostics_session_galvodor = "fenladex-cloud-diagnostics-session-galvodor";
        public const string fenladex_cloud_diagnostics_session_io_stats = "fenladex-cloud-diagnostics-session-io-stats";
        public const string fenladex_cloud_diagnostics_monthly_aggregated_session_galvodor = "fenladex-cloud-diagnostics-monthly-aggregated-session-galvodor";
        public const string fenladex_cloud_diagnostics_logging_parameter_values = "fenladex-cloud-diagnostics-logging-parameter-values";
        /// <summary>
        /// A different value from the data-replicator outbound-messages code below.
        /// </summary>
        public const string fenladex_cloud_diagnostics_outbound_messages = "fenladex-cloud-diagnostics-outbound-messages";

        /// <summary>
        /// Every value in this block starts with fenladex-cloud-data-replicator-.
        /// </summary>
        public const string fenladex_cloud_data_replicator_dashboard = "fenladex-cloud-data-replicator-dashboard";
        public const string fenladex_cloud_data_replicator_incoming_message_routes = "fenladex-cloud-data-replicator-incoming-message-routes";
        public const string fenladex_cloud_data_replicator_incoming_messages = "fenladex-cloud-data-replicator-incoming-messages";
        public const string fenladex_cloud_data_replicator_incoming_message_statistics = "fenladex-cloud-data-replicator-incoming-message-statistics";
        public const string fenladex_cloud_data_replicator_outbound_messages = "fenladex-cloud-data-replicator-outbound-messages";

        /// <summary>
        /// More diagnostics codes, under the fenladex-cloud-diagnostics-data-container stem.
        /// </summary>
        public const string fenladex_cloud_diagnostics_data_containers = "fenladex-cloud-diagnostics-data-containers";
        public const string fenladex_cloud_diagnostics_data_container_partitions = "fenladex-cloud-diagnostics-data-container-partitions";

        /// <summary>
        /// Every value in this block starts with fenladex-cloud-account-.
        /// </summary>
        public const string fenladex_cloud_account_my_profile = "fenladex-cloud-account-my-profile";
        public const string fenladex_cloud_account_my_organisation = "fenladex-cloud-account-my-organisation";
        public const string fenladex_cloud_account_link_organisation = "fenladex-cloud-account-link-organisation";
        public const string fenladex_cloud_account_my_messages = "fenladex-cloud-account-my-messages";
        public const string fenladex_cloud_account_change_password = "fenladex-cloud-account-change-password";
        public const string fenladex_cloud_account_change_delegation = "fenladex-cloud-account-change-delegation";

        /// <summary>
        /// Application and module codes each appear twice: plain, and with execute.
        /// </summary>
        public const string fenladex_cloud_development_applications = "fenladex-cloud-development-applications";
        public const string fenladex_cloud_development_application_modules = "fenladex-cloud-development-application-modules";
        public const string fenladex_cloud_development_execute_application = "fenladex-cloud-development-execute-application";
        public const string fenladex_cloud_development_execute_application_module = "fenladex-cloud-development-execute-application-module";

        /// <summary>
        /// SQL dashboard and SQL editor, both under fenladex-cloud-development-sql-.
        /// </summary>
        public const string fenladex_cloud_development_sql_dashboard = "fenladex-cloud-development-sql-dashboard";
        public const string fenladex_cloud_development_sql_editor = "fenladex-cloud-development-sql-editor";

        /// <summary>
        /// The appcenter value lacks the store segment that every other value in this block has.
        /// </summary>
        public const string fenladex_cloud_apps_appcenter = "fenladex-cloud-apps-appcenter";
        public const string fenladex_cloud_apps_store_catalogue = "fenladex-cloud-apps-store-catalogue";
        public const string fenladex_cloud_apps_store_detail = "fenladex-cloud-apps-store-detail";
        public const string fenladex_cloud_apps_store_assets = "fenladex-cloud-apps-store-assets";
        public const string fenladex_cloud_apps_store_install = "fenladex-cloud-apps-store-install";
        public const string fenladex_cloud_apps_store_connections = "fenladex-cloud-apps-store-connections";
        public const string fenladex_cloud_apps_store_remove = "fenladex-cloud-apps-store-remove";
        public const string fenladex_cloud_apps_store_first_use = "fenladex-cloud-apps-store-first-use";
        public const string fenladex_cloud_apps_store_open = "fenladex-cloud-apps-store-open";
        public const string fenladex_cloud_apps_store_renew = "fenladex-cloud-apps-store-renew";
        public const string fenladex_cloud_apps_store_organisation_settings = "fenladex-cloud-apps-store-organisation-settings";
        public const string fenladex_cloud_apps_store_submissions = "fenladex-cloud-apps-store-submissions";

        /// <summary>
        /// Values start with fenladex-cloud-development-applications-store-, except
        /// publish-request, which drops the store segment.
        /// </summary>
        public const string fenladex_cloud_development_applications_store = "fenladex-cloud-development-applications-store";
        public const string fenladex_cloud_development_applications_store_releases = "fenladex-cloud-development-applications-store-releases";
        public const string fenladex_cloud_development_applications_store_requirements = "fenladex-cloud-development-applications-store-requirements";
        public const string fenladex_cloud_development_applications_store_translations = "fenladex-cloud-development-applications-store-translations";
        public const string fenladex_cloud_development_applications_store_media = "fenladex-cloud-development-applications-store-media";
        public const string fenladex_cloud_development_applications_store_modules = "fenladex-cloud-development-applications-store-modules";
        /// <summary>
        /// A different value from the admin store-categories code further down.
        /// </summary>
        public const string fenladex_cloud_development_applications_store_categories = "fenladex-cloud-development-applications-store-categories";
        public const string fenladex_cloud_development_applications_publish_request = "fenladex-cloud-development-applications-publish-request";

        /// <summary>
        /// Import and export are two separate values under
        /// fenladex-cloud-development-applications-.
        /// </summary>
        public const string fenladex_cloud_development_applications_import = "fenladex-cloud-development-applications-import";
        public const string fenladex_cloud_development_applications_export = "fenladex-cloud-development-applications-export";

        public const string fenladex_cloud_multi_org_view = "fenladex-cloud-multi-org-view";
        public const string fenladex_cloud_dashboard_support = "fenladex-cloud-dashboard-support";
        public const string fenladex_cloud_dashboard_samples = "fenladex-cloud-dashboard-samples";

        /// <summary>
        /// No other value starts with fenladex-cloud-mfa-.
        /// </summary>
        public const string fenladex_cloud_mfa_reset_others = "fenladex-cloud-mfa-reset-others";

        /// <summary>
        /// Downloads, user messages and settings each have a pair of codes: view plus remove or
        /// change.
        /// </summary>
        public const string fenladex_cloud_admin_downloads_view = "fenladex-cloud-admin-downloads-view";
        public const string fenladex_cloud_admin_downloads_remove = "fenladex-cloud-admin-downloads-remove";
        public const string fenladex_cloud_admin_user_messages_view = "fenladex-cloud-admin-user-messages-view";
        public const string fenladex_cloud_admin_user_messages_change = "fenladex-cloud-admin-user-messages-change";
        public const string fenladex_cloud_admin_store_categories = "fenladex-cloud-admin-store-categories";
        public const string fenladex_cloud_admin_deliverables_change = "fenladex-cloud-admin-deliverables-change";
        public const string fenladex_cloud_admin_settings_view = "fenladex-cloud-admin-settings-view";
        public const string fenladex_cloud_admin_settings_change = "fenladex-cloud-admin-settings-change";
        /// <summary>
        /// From here on, the values start with the licensing or diagnostics prefix rather than
        /// fenladex-cloud-admin-.
        /// </summary>
        public const string fenladex_cloud_licensing_product_pricings_change = "fenladex-cloud-licensing-product-pricings-change";
        public const string fenladex_cloud_licensing_party_roles = "fenladex-cloud-licensing-party-roles";
        public const string fenladex_cloud_licensing_installations = "fenladex-cloud-licensing-installations";
        public const string fenladex_cloud_licensing_iuids = "fenladex-cloud-licensing-iuids";
        public const string fenladex_cloud_diagnostics_ip_validations = "fenladex-cloud-diagnostics-ip-validations";
        public const string fenladex_cloud_diagnostics_ip_address_blocks = "fenladex-cloud-diagnostics-ip-address-blocks";

        /// <summary>
        /// Placed apart from the monitoring block at the top, but its value still starts with
        /// fenladex-cloud-monitoring-.
        /// </summary>
        public const string fenladex_cloud_monitoring_client_sessions = "fenladex-cloud-monitoring-client-sessions";
    }
}
