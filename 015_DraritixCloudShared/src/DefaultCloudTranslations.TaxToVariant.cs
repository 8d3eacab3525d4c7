using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// .NET translations for default culture.
    /// </summary>
    // ReSharper disable once PartialTypeWithSinglePart
    public partial class DefaultCloudTranslations : Draritix.Data.DefaultTranslations
	{
		/// <summary>
		/// EN: Tax reference number
		///
		/// NL: Btw-nummer
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_tax_reference_number(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tax_reference_number");
        }
		/// <summary>
		/// EN: Teamleader
		///
		/// NL: Teamleader
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_teamleader(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_teamleader");
        }
		/// <summary>
		/// EN: Teamleader Focus
		///
		/// NL: Teamleader Focus
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_teamleader_focus(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_teamleader_focus");
        }
		/// <summary>
		/// EN: Teamleader Orbit
		///
		/// NL: Teamleader Orbit
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_teamleader_orbit(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_teamleader_orbit");
        }
		/// <summary>
		/// EN: Teamleader Orbit Reporting
		///
		/// NL: Teamleader Orbit Rapportage
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_teamleader_orbit_reporting(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_teamleader_orbit_reporting");
        }
		/// <summary>
		/// EN: Telephone
		///
		/// NL: Telefoon
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_telephone(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_telephone");
        }
		/// <summary>
		/// EN: template_code
		///
		/// NL: sjabloon_code
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_template_code(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_template_code");
        }
		/// <summary>
		/// EN: Temporarily blocked
		///
		/// NL: Tijdelijk geblokkeerd
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_temporarily_blocked(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_temporarily_blocked");
        }
		/// <summary>
		/// EN: Temporary password
		///
		/// NL: Tijdelijk wachtwoord
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_temporary_password(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_temporary_password");
        }
		/// <summary>
		/// EN: Teradata
		///
		/// NL: Teradata
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_teradata(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_teradata");
        }
		/// <summary>
		/// EN: Terminable at any time
		///
		/// NL: Op elk moment eindigbaar
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_terminable_at_any_time(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_terminable_at_any_time");
        }
		/// <summary>
		/// EN: Terminate all sessions
		///
		/// NL: Sluit alle sessies
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_terminate_all_sessions(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_terminate_all_sessions");
        }
		/// <summary>
		/// EN: Test
		///
		/// NL: Test
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_test(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_test");
        }
		/// <summary>
		/// EN: Tests: {0}
		///
		/// NL: Testen: {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_tests_count(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tests_count");
        }
		/// <summary>
		/// EN: Failed: {0}
		///
		/// NL: Mislukt: {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_tests_failed_count(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tests_failed_count");
        }
		/// <summary>
		/// EN: Passed: {0}
		///
		/// NL: Geslaagd: {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_tests_passed_count(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tests_passed_count");
        }
		/// <summary>
		/// EN: Text
		///
		/// NL: Tekst
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_text(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_text");
        }
		/// <summary>
		/// EN: Text payload
		///
		/// NL: Tekstuele lading
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_text_payload(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_text_payload");
        }
		/// <summary>
		/// EN: The IC Dashboard will be shown {0}{1}
		///
		/// NL: Het IC dashboard wordt getoond {0}{1}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_the_ic_dashboard_will_be_shown_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_the_ic_dashboard_will_be_shown_par1");
        }
		/// <summary>
		/// EN: The multi factor authentication configuration is not available
		///
		/// NL: De configuratie van tweestapsverificatie is niet beschikbaar
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_the_mfa_configuration_is_not_available(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_the_mfa_configuration_is_not_available");
        }
		/// <summary>
		/// EN: There are no usage statistics yet.
		///
		/// NL: Er zijn nog geen gebruiksstatistieken.
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_there_are_no_usage_statistics_yet_message(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_there_are_no_usage_statistics_yet_message");
        }
		/// <summary>
		/// EN: There are overdue invoices
		///
		/// NL: Er zijn achterstallige facturen
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_there_are_overdue_invoices(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_there_are_overdue_invoices");
        }
		/// <summary>
		/// EN: This is a service account
		///
		/// NL: Dit is een serviceaccount
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_this_is_a_service_account(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_this_is_a_service_account");
        }
		/// <summary>
		/// EN: This is a service account. You can login, but not use the user interface
		///
		/// NL: Dit is een serviceaccount. Je kan wel inloggen, maar niet de gebruikersinterface gebruiken
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_this_is_a_service_account_message(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_this_is_a_service_account_message");
        }
		/// <summary>
		/// EN: Milliseconds to wait after a request destined for the same gateway was buffered
		///
		/// NL: Millisecondes te wachten na een verzoek voor dezelfde gateway werd gebufferd
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_throttle_identical_requests_wait_ms(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_throttle_identical_requests_wait_ms");
        }
		/// <summary>
		/// EN: Seconds to wait after a request destined for the same gateway was buffered
		///
		/// NL: Seconden te wachten na een verzoek voor dezelfde gateway werd gebufferd
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_throttle_identical_requests_wait_sec(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_throttle_identical_requests_wait_sec");
        }
		/// <summary>
		/// EN: Milliseconds to wait when reaching the maximum number of active requests for the license
		///
		/// NL: Millisecondes te wachten bij het bereiken van het maximum aantal actieve verzoeken voor de licentie
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_throttle_license_max_active_requests_wait_ms(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_throttle_license_max_active_requests_wait_ms");
        }
		/// <summary>
		/// EN: Milliseconds to wait when reaching the maximum number of active requests for the node
		///
		/// NL: Millisecondes te wachten bij het bereiken van het maximum aantal actieve verzoeken voor de node
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_throttle_server_max_active_requests_wait_ms(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_throttle_server_max_active_requests_wait_ms");
        }
		/// <summary>
		/// EN: Thumbnail for {0}
		///
		/// NL: Miniatuur voor {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_thumbnail_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_thumbnail_par1");
        }
		/// <summary>
		/// EN: Time (UTC)
		///
		/// NL: Tijd (UTC)
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_time_utc(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_time_utc");
        }
		/// <summary>
		/// EN: Timeline
		///
		/// NL: Tijdlijn
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_timeline(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_timeline");
        }
		/// <summary>
		/// EN: Timeline for node {0}
		///
		/// NL: Tijdlijn voor node {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_timeline_for_node_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_timeline_for_node_par1");
        }
		/// <summary>
		/// EN: Timeline for organisation {0}
		///
		/// NL: Tijdlijn voor organisatie {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_timeline_for_organisation_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_timeline_for_organisation_par1");
        }
		/// <summary>
		/// EN: Timeline for session {0}
		///
		/// NL: Tijdlijn voor sessie {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_timeline_for_session_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_timeline_for_session_par1");
        }
		/// <summary>
		/// EN: Timezone
		///
		/// NL: Tijdzone
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_timezone(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_timezone");
        }
		/// <summary>
		/// EN: Tips
		///
		/// NL: Tips
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_tips(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tips");
        }
		/// <summary>
		/// EN: BridgeDev
		///
		/// NL: BridgeDev
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_bridgedev_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_bridgedev_par1");
        }
		/// <summary>
		/// EN: Bus Server
		///
		/// NL: Bus Server
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_bus_server_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_bus_server_par1");
        }
		/// <summary>
		/// EN: Claude Connector
		///
		/// NL: Claude Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_claude_connector_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_claude_connector_par1");
        }
		/// <summary>
		/// EN: Data Hub
		///
		/// NL: Data Hub
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_data_hub_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_data_hub_par1");
        }
		/// <summary>
		/// EN: Data Loader
		///
		/// NL: Data Loader
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_data_loader_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_data_loader_par1");
        }
		/// <summary>
		/// EN: Data Replicator
		///
		/// NL: Data Replicator
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_data_replicator_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_data_replicator_par1");
        }
		/// <summary>
		/// EN: Drive
		///
		/// NL: Drive
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_drive_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_drive_par1");
        }
		/// <summary>
		/// EN: Excel
		///
		/// NL: Excel
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_excel_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_excel_par1");
        }
		/// <summary>
		/// EN: Power Automate Connector
		///
		/// NL: Power Automate Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_powerautomate_connector_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_powerautomate_connector_par1");
        }
		/// <summary>
		/// EN: PowerShell Connector
		///
		/// NL: PowerShell Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_powershell_connector_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_powershell_connector_par1");
        }
		/// <summary>
		/// EN: Qlik Connector
		///
		/// NL: Qlik Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_qlik_connector_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_qlik_connector_par1");
        }
		/// <summary>
		/// EN: Query Tool
		///
		/// NL: Query Tool
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_query_tool_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_query_tool_par1");
        }
		/// <summary>
		/// EN: Runtime
		///
		/// NL: Runtime
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_runtime_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_runtime_par1");
        }
		/// <summary>
		/// EN: Sumatra Connector
		///
		/// NL: Sumatra Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_sumatra_connector_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_sumatra_connector_par1");
        }
		/// <summary>
		/// EN: Tableau Connector
		///
		/// NL: Tableau Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_tableau_connector_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_tableau_connector_par1");
        }
		/// <summary>
		/// EN: Visual Studio Connector
		///
		/// NL: Visual Studio Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_visualstudio_connector_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_visualstudio_connector_par1");
        }
		/// <summary>
		/// EN: Word
		///
		/// NL: Word
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_connector_word_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_connector_word_par1");
        }
		/// <summary>
		/// EN: BridgeDev
		///
		/// NL: BridgeDev
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_bridgedev(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_bridgedev");
        }
		/// <summary>
		/// EN: Bus Server
		///
		/// NL: Bus Server
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_bus_server(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_bus_server");
        }
		/// <summary>
		/// EN: Claude Connector
		///
		/// NL: Claude Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_claude_connector(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_claude_connector");
        }
		/// <summary>
		/// EN: Data Hub
		///
		/// NL: Data Hub
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_data_hub(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_data_hub");
        }
		/// <summary>
		/// EN: Data Loader
		///
		/// NL: Data Loader
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_data_loader(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_data_loader");
        }
		/// <summary>
		/// EN: Data Replicator
		///
		/// NL: Data Replicator
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_data_replicator(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_data_replicator");
        }
		/// <summary>
		/// EN: Drive
		///
		/// NL: Drive
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_drive(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_drive");
        }
		/// <summary>
		/// EN: Excel
		///
		/// NL: Excel
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_excel(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_excel");
        }
		/// <summary>
		/// EN: Power Automate Connector
		///
		/// NL: Power Automate Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_powerautomate_connector(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_powerautomate_connector");
        }
		/// <summary>
		/// EN: PowerShell Connector
		///
		/// NL: PowerShell Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_powershell_connector(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_powershell_connector");
        }
		/// <summary>
		/// EN: Qlik Connector
		///
		/// NL: Qlik Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_qlik_connector(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_qlik_connector");
        }
		/// <summary>
		/// EN: Query Tool
		///
		/// NL: Query Tool
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_query_tool(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_query_tool");
        }
		/// <summary>
		/// EN: Runtime
		///
		/// NL: Runtime
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_runtime(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_runtime");
        }
		/// <summary>
		/// EN: Sumatra Connector
		///
		/// NL: Sumatra Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_sumatra_connector(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_sumatra_connector");
        }
		/// <summary>
		/// EN: Tableau Connector
		///
		/// NL: Tableau Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_tableau_connector(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_tableau_connector");
        }
		/// <summary>
		/// EN: Visual Studio Connector
		///
		/// NL: Visual Studio Connector
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_visualstudio_connector(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_visualstudio_connector");
        }
		/// <summary>
		/// EN: Word
		///
		/// NL: Word
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_gen_word(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_gen_word");
        }
		/// <summary>
		/// EN: All BridgeDev-connectors
		///
		/// NL: Alle BridgeDev-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_brd_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_brd_connectors");
        }
		/// <summary>
		/// EN: All Claude-connectors
		///
		/// NL: Alle Claude-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_claude_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_claude_connectors");
        }
		/// <summary>
		/// EN: All Data Hub-connectors
		///
		/// NL: Alle Data Hub-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_dh_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_dh_connectors");
        }
		/// <summary>
		/// EN: All Data Loader-connectors
		///
		/// NL: Alle Data Loader-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_dl_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_dl_connectors");
        }
		/// <summary>
		/// EN: All Data Replicator-connectors
		///
		/// NL: Alle Data Replicator-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_dr_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_dr_connectors");
        }
		/// <summary>
		/// EN: All Drive-connectors
		///
		/// NL: Alle Drive-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_drive_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_drive_connectors");
        }
		/// <summary>
		/// EN: All PowerAutomate-connectors
		///
		/// NL: Alle PowerAutomate-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_pa_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_pa_connectors");
        }
		/// <summary>
		/// EN: All PowerShell-connectors
		///
		/// NL: Alle PowerShell-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_ps_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_ps_connectors");
        }
		/// <summary>
		/// EN: All Qlik Sense-connectors
		///
		/// NL: Alle Qlik Sense-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_qlik_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_qlik_connectors");
        }
		/// <summary>
		/// EN: All Query Tool-connectors
		///
		/// NL: Alle Query Tool-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_qt_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_qt_connectors");
        }
		/// <summary>
		/// EN: All Runtime-connectors
		///
		/// NL: Alle Runtime-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_rt_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_rt_connectors");
        }
		/// <summary>
		/// EN: All Sumatra-connectors
		///
		/// NL: Alle Sumatra-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_sum_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_sum_connectors");
        }
		/// <summary>
		/// EN: All Tableau-connectors
		///
		/// NL: Alle Tableau-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_tableau_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_tableau_connectors");
        }
		/// <summary>
		/// EN: All SDK Visual Studio-connectors
		///
		/// NL: Alle SDK-Visual Studio-connectors
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_of_all_vs_connectors(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_of_all_vs_connectors");
        }
		/// <summary>
		/// EN: (Free as in beer) {0}
		///
		/// NL: (Gratis) {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_prefix_free_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_prefix_free_par1");
        }
		/// <summary>
		/// EN: {0}
		/// EN: Interface to {1}.
		///
		/// NL: {0}
		/// NL: Interface naar {1}.
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_prefix_interface_par2(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_prefix_interface_par2");
        }
		/// <summary>
		/// EN: {0}
		/// EN: Interface to {1} v2.
		///
		/// NL: {0}
		/// NL: Interface naar {1}.
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_prefix_interface2_par2(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_prefix_interface2_par2");
        }
		/// <summary>
		/// EN: (Free as in speech) {0}
		/// EN: Interface to {1}.
		///
		/// NL: (Vrije software) {0}
		/// NL: Interface naar {1}.
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_prefix_interfacef_par2(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_prefix_interfacef_par2");
        }
		/// <summary>
		/// EN: {0}
		/// EN: This is free software under the DRARITIX-GNU General Public License.
		///
		/// NL: {0}
		/// NL: Dit is vrije software onder de DRARITIX-GNU General Public License.
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_prefix_par2(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_prefix_par2");
        }
		/// <summary>
		/// EN: (Free as in beer) {0}
		///
		/// NL: (Gratis as in bier) {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_title_prefix_regular_free_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_title_prefix_regular_free_par1");
        }
		/// <summary>
		/// EN: Tixly
		///
		/// NL: Tixly
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_tixly(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tixly");
        }
		/// <summary>
		/// EN: Tixly API-token
		///
		/// NL: Tixly API-token
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_tixly_api_token(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tixly_api_token");
        }
		/// <summary>
		/// EN: {0} can imply telephone conversation
		///
		/// NL: {0} kan een telefoongesprek inhouden
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_tixly_api_token_tip(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tixly_api_token_tip");
        }
		/// <summary>
		/// EN: To
		///
		/// NL: Aan
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to");
        }
		/// <summary>
		/// EN: To {0}, 
		///
		/// NL: Aan {0}, 
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_comma_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_comma_par1");
        }
		/// <summary>
		/// EN: to {0}
		///
		/// NL: aan {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_variant1_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant1_par1");
        }
		/// <summary>
		/// EN: {0} to {1}
		///
		/// NL: {0} aan {1}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_variant1_par2(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant1_par2");
        }
		/// <summary>
		/// EN: To {0}
		///
		/// NL: Aan {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_variant2_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant2_par1");
        }
		/// <summary>
		/// EN: {0} to {1}
		///
		/// NL: {0} aan {1}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_variant2_par2(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant2_par2");
        }
		/// <summary>
		/// EN: To {0}
		///
		/// NL: Naar {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_variant21_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant21_par1");
        }
		/// <summary>
		/// EN: {0} to {1}
		///
		/// NL: {0} naar {1}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_variant21_par2(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant21_par2");
        }
		/// <summary>
		/// EN: to {0}
		///
		/// NL: naar {0}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_variant22_par1(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant22_par1");
        }
		/// <summary>
		/// EN: {0} to {1}
		///
		/// NL: {0} naar {1}
		/// </summary>
		/// <returns>String containing a localized translation.</returns>
		public static String fenladex_cloud_to_variant22_par2(GlobalState owner, ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant22_par2");
        }
    }
}
