using System;
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Cloud.Shared {
	/// <summary>
	/// <para>DefaultCloudTranslations</para>
	/// </summary>
	public partial class DefaultCloudTranslations: DefaultTranslations {
		/// <summary>
		/// <para>Service revenues</para>
		/// </summary>
		public static String fenladex_cloud_organisation_service_revenues(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_service_revenues");
		}
		
		/// <summary>
		/// <para>Signatory</para>
		/// </summary>
		public static String fenladex_cloud_organisation_signatory(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_signatory");
		}
		
		/// <summary>
		/// <para>Person which is allowed to sign for Draritix Cloud.</para>
		/// </summary>
		public static String fenladex_cloud_organisation_signatory_tip(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_signatory_tip");
		}
		
		/// <summary>
		/// <para>Subscription revenues</para>
		/// </summary>
		public static String fenladex_cloud_organisation_subscription_revenues(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_subscription_revenues");
		}
		
		/// <summary>
		/// <para>Super user</para>
		/// </summary>
		public static String fenladex_cloud_organisation_super_user(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_super_user");
		}
		
		/// <summary>
		/// <para>Identification of the super user identity who can manage identities within the organization itself. If not set, an arbitrary superuser will do.</para>
		/// </summary>
		public static String fenladex_cloud_organisation_super_user_tip(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_super_user_tip");
		}
		
		/// <summary>
		/// <para>Indicates if the organization has been temporarily blocked, e.g. due to nonpayment.</para>
		/// </summary>
		public static String fenladex_cloud_organisation_temporarily_blocked_tip(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_temporarily_blocked_tip");
		}
		
		/// <summary>
		/// <para>Number of transactions</para>
		/// </summary>
		public static String fenladex_cloud_organisation_transaction_count(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_transaction_count");
		}
		
		/// <summary>
		/// <para>Indicates if the identity to create can manage other identities besides reading the data dictionary.</para>
		/// </summary>
		public static String fenladex_cloud_organisation_use_rbac_tip(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_use_rbac_tip");
		}
		
		/// <summary>
		/// <para>VAT number</para>
		/// </summary>
		public static String fenladex_cloud_organisation_vat_number(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_vat_number");
		}
		
		/// <summary>
		/// <para>VAT number is registered in EU countries.</para>
		/// </summary>
		public static String fenladex_cloud_organisation_vat_number_tip(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_vat_number_tip");
		}
		
		/// <summary>
		/// <para>VAT revenues</para>
		/// </summary>
		public static String fenladex_cloud_organisation_vat_revenues(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_vat_revenues");
		}
		
		/// <summary>
		/// <para>Website URL</para>
		/// </summary>
		public static String fenladex_cloud_organisation_website_url(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_website_url");
		}
		
		/// <summary>
		/// <para>URL to the website of the organisation.</para>
		/// </summary>
		public static String fenladex_cloud_organisation_website_url_tip(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_website_url_tip");
		}
		
		/// <summary>
		/// <para>Work phone number</para>
		/// </summary>
		public static String fenladex_cloud_organisation_work_phone(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_work_phone");
		}
		
		/// <summary>
		/// <para>Work telephone number, if different from the mobile number.</para>
		/// </summary>
		public static String fenladex_cloud_organisation_work_phone_tip(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_work_phone_tip");
		}
		
		/// <summary>
		/// <para>Organisations</para>
		/// </summary>
		public static String fenladex_cloud_organisations(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisations");
		}
		
		/// <summary>
		/// <para>Organization</para>
		/// </summary>
		public static String fenladex_cloud_organization(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organization");
		}
		
		/// <summary>
		/// <para>Name of the host of the origin from which this entry was created.</para>
		/// </summary>
		public static String fenladex_cloud_origin_host_name(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_host_name");
		}
		
		/// <summary>
		/// <para>IP address of the source.</para>
		/// </summary>
		public static String fenladex_cloud_origin_ip_address(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_ip_address");
		}
		
		/// <summary>
		/// <para>Method of the request, e.g. POST or GET.</para>
		/// </summary>
		public static String fenladex_cloud_origin_method(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_method");
		}
		
		/// <summary>
		/// <para>Example: '/api/...'.</para>
		/// </summary>
		public static String fenladex_cloud_origin_path(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_path");
		}
		
		/// <summary>
		/// <para>Port number on which the data was received.</para>
		/// </summary>
		public static String fenladex_cloud_origin_port(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_port");
		}
		
		/// <summary>
		/// <para>Protocol used: http or https.</para>
		/// </summary>
		public static String fenladex_cloud_origin_protocol(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_protocol");
		}
		
		/// <summary>
		/// <para>Referer page from which the call came.</para>
		/// </summary>
		public static String fenladex_cloud_origin_referer(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_referer");
		}
		
		/// <summary>
		/// <para>Request identification.</para>
		/// </summary>
		public static String fenladex_cloud_origin_request_id(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_request_id");
		}
		
		/// <summary>
		/// <para>Full URL to the request.</para>
		/// </summary>
		public static String fenladex_cloud_origin_request_url(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_request_url");
		}
		
		/// <summary>
		/// <para>User Agent if any.</para>
		/// </summary>
		public static String fenladex_cloud_origin_user_agent(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_origin_user_agent");
		}
		
		/// <summary>
		/// <para>Other</para>
		/// </summary>
		public static String fenladex_cloud_other(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_other");
		}
		
		/// <summary>
		/// Translations for outbound message.
		/// <para>Category</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_category(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_category");
		}
		
		/// <summary>
		/// <para>Close application</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_close_application_flag(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_close_application_flag");
		}
		
		/// <summary>
		/// <para>Date Completed</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_date_completed(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_date_completed");
		}
		
		/// <summary>
		/// <para>Date Created</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_date_created_utc(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_date_created_utc");
		}
		
		/// <summary>
		/// <para>Date Eligible</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_date_eligible(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_date_eligible");
		}
		
		/// <summary>
		/// <para>Date Expires</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_date_expires(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_date_expires");
		}
		
		/// <summary>
		/// <para>Date first Try</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_date_first_try(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_date_first_try");
		}
		
		/// <summary>
		/// <para>Date last Try</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_date_last_try(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_date_last_try");
		}
		
		/// <summary>
		/// <para>Date Next Try</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_date_next_try(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_date_next_try");
		}
		
		/// <summary>
		/// <para>External template data</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_external_template_data(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_external_template_data");
		}
		
		/// <summary>
		/// <para>External template name</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_external_template_name(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_external_template_name");
		}
		
		/// <summary>
		/// <para>Language code</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_language_code(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_language_code");
		}
		
		/// <summary>
		/// <para>Last result</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_last_result(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_last_result");
		}
		
		/// <summary>
		/// <para>Last result data</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_last_result_data(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_last_result_data");
		}
		
		/// <summary>
		/// <para>Last result stacktrace</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_last_result_stacktrace(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_last_result_stacktrace");
		}
		
		/// <summary>
		/// <para>Subject</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_message_subject(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_message_subject");
		}
		
		/// <summary>
		/// <para>Text</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_message_text(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_message_text");
		}
		
		/// <summary>
		/// <para>Mime type</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_mime_type(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_mime_type");
		}
		
		/// <summary>
		/// <para>Par1</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_par1(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_par1");
		}
		
		/// <summary>
		/// <para>Priority order</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_priority_order(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_priority_order");
		}
		
		/// <summary>
		/// <para>Processed</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_processed(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_processed");
		}
		
		/// <summary>
		/// <para>Processed Flag</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_processed_flag(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_processed_flag");
		}
		
		/// <summary>
		/// <para>Protocol</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_protocol(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_protocol");
		}
		
		/// <summary>
		/// <para>Receiver</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_recipient_address(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_recipient_address");
		}
		
		/// <summary>
		/// <para>Recipient name</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_recipient_name(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_recipient_name");
		}
		
		/// <summary>
		/// <para>Ref key</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_ref_key(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_ref_key");
		}
		
		/// <summary>
		/// <para>Ref table</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_ref_table(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_ref_table");
		}
		
		/// <summary>
		/// <para>Sender</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_sender_address(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_sender_address");
		}
		
		/// <summary>
		/// <para>Sender name</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_sender_name(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_sender_name");
		}
		
		/// <summary>
		/// <para>Sorting Group</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_sorting_group(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_sorting_group");
		}
		
		/// <summary>
		/// <para>Sorting Order</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_sorting_order(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_sorting_order");
		}
		
		/// <summary>
		/// <para>Try Count</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_try_count(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_try_count");
		}
		
		/// <summary>
		/// <para>Unique Id</para>
		/// </summary>
		public static String fenladex_cloud_outbound_message_unique_id(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_message_unique_id");
		}
		
		/// <summary>
		/// <para>Outbound messages</para>
		/// </summary>
		public static String fenladex_cloud_outbound_messages(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_messages");
		}
		
		/// <summary>
		/// <para>Outbound messages to send.</para>
		/// </summary>
		public static String fenladex_cloud_outbound_messages_description(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outbound_messages_description");
		}
		
		/// <summary>
		/// <para>Outcome</para>
		/// </summary>
		public static String fenladex_cloud_outcome(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outcome");
		}
		
		/// <summary>
		/// <para>Output</para>
		/// </summary>
		public static String fenladex_cloud_output(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_output");
		}
		
		/// <summary>
		/// <para>Outstanding amount</para>
		/// </summary>
		public static String fenladex_cloud_outstanding_amount(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_outstanding_amount");
		}
		
		/// <summary>
		/// <para>Please note that support for connections to previous versions of SQL Server, Oracle, MySQL, MariaDB, SAP, or ODBC is no longer available: {par1}</para>
		/// </summary>
		public static String fenladex_cloud_over70sup_dot_par1(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_over70sup_dot_par1");
		}
		
		/// <summary>
		/// <para>Overview of all Azure Data Factory connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_azure_data_factory_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_azure_data_factory_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all BetterReports connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_brd_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_brd_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Anthropic Claude connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_claude_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_claude_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Dynamics connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_dh_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_dh_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Databricks connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_dl_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_dl_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Denodo connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_dr_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_dr_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Google Drive connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_drive_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_drive_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Excel AddIns <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_excel_addins_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_excel_addins_par2");
		}
		
		/// <summary>
		/// <para>Overview of all FTP connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_ftp_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_ftp_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Power Automate connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_pa_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_pa_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Power BI connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_power_bi_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_power_bi_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Power Query connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_power_query_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_power_query_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all PowerShell connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_ps_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_ps_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Qlik connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_qlik_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_qlik_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Qt connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_qt_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_qt_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all REST connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_rt_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_rt_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Draritix Summary connections <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_sum_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_sum_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Tableau connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_tableau_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_tableau_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Visual Studio connectors <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_vs_connectors_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_vs_connectors_par2");
		}
		
		/// <summary>
		/// <para>Overview of all Word AddIns <mark class="badge bg-info">{par2}</mark></para>
		/// </summary>
		public static String fenladex_cloud_overview_of_all_word_addins_par2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_overview_of_all_word_addins_par2");
		}
		
		/// <summary>
		/// <para>Address Line 1</para>
		/// </summary>
		public static String fenladex_cloud_owner_address_line_1(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_address_line_1");
		}
		
		/// <summary>
		/// <para>Address line 2</para>
		/// </summary>
		public static String fenladex_cloud_owner_address_line_2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_address_line_2");
		}
		
		/// <summary>
		/// <para>Address line 3</para>
		/// </summary>
		public static String fenladex_cloud_owner_address_line_3(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_address_line_3");
		}
		
		/// <summary>
		/// <para>BIC</para>
		/// </summary>
		public static String fenladex_cloud_owner_bic(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_bic");
		}
		
		/// <summary>
		/// <para>City</para>
		/// </summary>
		public static String fenladex_cloud_owner_city(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_city");
		}
		
		/// <summary>
		/// <para>Chamber of Commerce number</para>
		/// </summary>
		public static String fenladex_cloud_owner_coc_number(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_coc_number");
		}
		
		/// <summary>
		/// <para>Address Line 1</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_address_line_1(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_address_line_1");
		}
		
		/// <summary>
		/// <para>Address line 2</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_address_line_2(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_address_line_2");
		}
		
		/// <summary>
		/// <para>Address line 3</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_address_line_3(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_address_line_3");
		}
		
		/// <summary>
		/// <para>BIC</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_bic(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_bic");
		}
		
		/// <summary>
		/// <para>City</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_city(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_city");
		}
		
		/// <summary>
		/// <para>Chamber of Commerce number</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_coc_number(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_coc_number");
		}
		
		/// <summary>
		/// <para>Country</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_country(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_country");
		}
		
		/// <summary>
		/// <para>Currency code</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_currency_code(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_currency_code");
		}
		
		/// <summary>
		/// <para>Email address</para>
		/// </summary>
		public static String fenladex_cloud_owner_company_email_address(GlobalState owner, ExecutionOptions executionOptions) {
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_owner_company_email_address");
		}

	}
}
