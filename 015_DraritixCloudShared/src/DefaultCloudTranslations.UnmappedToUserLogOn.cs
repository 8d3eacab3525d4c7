using Draritix.Data;

using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;

namespace Draritix.Cloud.Shared
{
	/// <summary>
	/// DefaultCloudTranslations.
    /// </summary>
	public partial class DefaultCloudTranslations : DefaultTranslations
    {
		/// <summary>
		///　Return translation of "Unmapped iuid license key identifier" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_license_key_identifier(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_license_key_identifier");
		}

		/// <summary>
		///　Return translation of "Message code" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_message_code(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_message_code");
		}

		/// <summary>
		///　Return translation of "Office user email adddress" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_office_user_email_address(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_office_user_email_address");
		}

		/// <summary>
		///　Return translation of "Office user phone number" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_office_user_phone_number(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_office_user_phone_number");
		}

		/// <summary>
		///　Return translation of "Command output" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_par1");
		}

		/// <summary>
		///　Return translation of "Provider name" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_provider_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_provider_name");
		}

		/// <summary>
		///　Return translation of "Support company name" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_support_company_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_support_company_name");
		}

		/// <summary>
		///　Return translation of "Support user email address" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_support_user_email_address(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_support_user_email_address");
		}

		/// <summary>
		///　Return translation of "Support user first name" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_support_user_first_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_support_user_first_name");
		}

		/// <summary>
		///　Return translation of "Support user gender" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_support_user_gender(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_support_user_gender");
		}

		/// <summary>
		///　Return translation of "Support user last name" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_support_user_last_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_support_user_last_name");
		}

		/// <summary>
		///　Return translation of "Support user phone mobile" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_support_user_phone_mobile(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_support_user_phone_mobile");
		}

		/// <summary>
		///　Return translation of "Support user phone work" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_support_user_phone_work(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_support_user_phone_work");
		}

		/// <summary>
		///　Return translation of "UID" from entity "fenladex_cloud_unmapped_iuid".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuid_uid(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuid_uid");
		}

		/// <summary>
		///　Return translation of "unmapped uids" from entity "fenladex_cloud_unmapped_iuids".
		/// </summary>
		public static string fenladex_cloud_unmapped_iuids(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unmapped_iuids");
		}

		/// <summary>
		///　Return translation of "(unspecified)" from entity "fenladex_cloud_unspecified".
		/// </summary>
		public static string fenladex_cloud_unspecified(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unspecified");
		}

		/// <summary>
		///　Return translation of "Use of 'x-requested-with: XmlHttpRequest' might cause it." from entity "fenladex_cloud_unsupported_media_type_hint".
		/// </summary>
		public static string fenladex_cloud_unsupported_media_type_hint(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unsupported_media_type_hint");
		}

		/// <summary>
		///　Return translation of "An unsupported media type was send to the server and therefore denied." from entity "fenladex_cloud_unsupported_media_type_msg".
		/// </summary>
		public static string fenladex_cloud_unsupported_media_type_msg(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unsupported_media_type_msg");
		}

		/// <summary>
		///　Return translation of "Flow '{0}' specified for OAuth is unknown or unsupported." from entity "fenladex_cloud_unsupported_oauth_flow_message_par1".
		/// </summary>
		public static string fenladex_cloud_unsupported_oauth_flow_message_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_unsupported_oauth_flow_message_par1");
		}

		/// <summary>
		///　Return translation of "Update your organisation details such as the billing address." from entity "fenladex_cloud_update_your_organisation_details_message".
		/// </summary>
		public static string fenladex_cloud_update_your_organisation_details_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_update_your_organisation_details_message");
		}

		/// <summary>
		///　Return translation of "Update your profile such as names." from entity "fenladex_cloud_update_your_profile_message".
		/// </summary>
		public static string fenladex_cloud_update_your_profile_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_update_your_profile_message");
		}

		/// <summary>
		///　Return translation of "Upload" from entity "fenladex_cloud_upload".
		/// </summary>
		public static string fenladex_cloud_upload(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_upload");
		}

		/// <summary>
		///　Return translation of "URL" from entity "fenladex_cloud_url".
		/// </summary>
		public static string fenladex_cloud_url(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_url");
		}

		/// <summary>
		///　Return translation of the contact page address without protocol from entity "fenladex_cloud_url_draritix_contact_us_no_proto".
		/// </summary>
		public static string fenladex_cloud_url_draritix_contact_us_no_proto(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_url_draritix_contact_us_no_proto");
		}

		/// <summary>
		///　Return translation of "Usage:" from entity "fenladex_cloud_usage_colon".
		/// </summary>
		public static string fenladex_cloud_usage_colon(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_usage_colon");
		}

		/// <summary>
		///　Return translation of "Usage statistics" from entity "fenladex_cloud_usage_statistics".
		/// </summary>
		public static string fenladex_cloud_usage_statistics(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_usage_statistics");
		}

		/// <summary>
		///　Return translation of "Use the business address for billing purposes." from entity "fenladex_cloud_use_business_address_message".
		/// </summary>
		public static string fenladex_cloud_use_business_address_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_business_address_message");
		}

		/// <summary>
		///　Return translation of "If a debtor, a lessee or a supplier uses the contact of a creditor, a lessor or a customer." from entity "fenladex_cloud_use_business_address_message_hint".
		/// </summary>
		public static string fenladex_cloud_use_business_address_message_hint(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_business_address_message_hint");
		}

		/// <summary>
		///　Return translation of "." from entity "fenladex_cloud_use_eol_dot".
		/// </summary>
		public static string fenladex_cloud_use_eol_dot(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_eol_dot");
		}

		/// <summary>
		///　Return translation of "." from entity "fenladex_cloud_use_eolb7_dot".
		/// </summary>
		public static string fenladex_cloud_use_eolb7_dot(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_eolb7_dot");
		}

		/// <summary>
		///　Return translation of "Use HTTP disk cache." from entity "fenladex_cloud_use_http_disk_cache".
		/// </summary>
		public static string fenladex_cloud_use_http_disk_cache(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_http_disk_cache");
		}

		/// <summary>
		///　Return translation of "Usually disastrous in the latest version of the software." from entity "fenladex_cloud_use_http_disk_cache_tip".
		/// </summary>
		public static string fenladex_cloud_use_http_disk_cache_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_http_disk_cache_tip");
		}

		/// <summary>
		///　Return translation of "Use international phone number format for calling or telephony rates." from entity "fenladex_cloud_use_international_phone_number_format_message".
		/// </summary>
		public static string fenladex_cloud_use_international_phone_number_format_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_international_phone_number_format_message");
		}

		/// <summary>
		///　Return translation of "Use the non-anonymous address within diacritical mark for paper mail shipping." from entity "fenladex_cloud_use_non_anon_address_message".
		/// </summary>
		public static string fenladex_cloud_use_non_anon_address_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_non_anon_address_message");
		}

		/// <summary>
		///　Return translation of "If a label printer uses sent addresses, diacritical marks will fail as invalid character." from entity "fenladex_cloud_use_non_anon_address_message_hint".
		/// </summary>
		public static string fenladex_cloud_use_non_anon_address_message_hint(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_non_anon_address_message_hint");
		}

		/// <summary>
		///　Return translation of "Use the non-temporary address for communication." from entity "fenladex_cloud_use_non_temp_address_message".
		/// </summary>
		public static string fenladex_cloud_use_non_temp_address_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_non_temp_address_message");
		}

		/// <summary>
		///　Return translation of "Avoid sending messages to a temporary address." from entity "fenladex_cloud_use_non_temp_address_message_hint".
		/// </summary>
		public static string fenladex_cloud_use_non_temp_address_message_hint(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_non_temp_address_message_hint");
		}

		/// <summary>
		///　Return translation of "Use Role Based Access Control (RBAC)." from entity "fenladex_cloud_use_rbac".
		/// </summary>
		public static string fenladex_cloud_use_rbac(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_rbac");
		}

		/// <summary>
		///　Return translation of "Use this contact only for stand-alone organisation or user service." from entity "fenladex_cloud_use_service_area_message".
		/// </summary>
		public static string fenladex_cloud_use_service_area_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_service_area_message");
		}

		/// <summary>
		///　Return translation of "Use a service contact for users which are not handled in association with a debtor, supplier, lessee, creditor, customer or lessor." from entity "fenladex_cloud_use_service_area_message_hint".
		/// </summary>
		public static string fenladex_cloud_use_service_area_message_hint(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_service_area_message_hint");
		}

		/// <summary>
		///　Return translation of "Use a service contact for users for '{0}'" from entity "fenladex_cloud_use_service_area_message_par1".
		/// </summary>
		public static string fenladex_cloud_use_service_area_message_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_service_area_message_par1");
		}

		/// <summary>
		///　Return translation of "which are not handled in association with a customer or supplier." from entity "fenladex_cloud_use_service_area_message_par2".
		/// </summary>
		public static string fenladex_cloud_use_service_area_message_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_service_area_message_par2");
		}

		/// <summary>
		///　Return translation of "Use test environment." from entity "fenladex_cloud_use_test_environment".
		/// </summary>
		public static string fenladex_cloud_use_test_environment(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_test_environment");
		}

		/// <summary>
		///　Return translation of "As the name is impliying." from entity "fenladex_cloud_use_test_environment_tip".
		/// </summary>
		public static string fenladex_cloud_use_test_environment_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_test_environment_tip");
		}

		/// <summary>
		///　Return translation of "Use vertical network integration." from entity "fenladex_cloud_use_vni".
		/// </summary>
		public static string fenladex_cloud_use_vni(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_vni");
		}

		/// <summary>
		///　Return translation of "Usually required if connected with new providers." from entity "fenladex_cloud_use_vni_tip".
		/// </summary>
		public static string fenladex_cloud_use_vni_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_vni_tip");
		}

		/// <summary>
		///　Return translation of "Use your Draritix Cloud password." from entity "fenladex_cloud_use_your_draritix_cloud_password".
		/// </summary>
		public static string fenladex_cloud_use_your_draritix_cloud_password(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_use_your_draritix_cloud_password");
		}

		/// <summary>
		///　Return translation of " {3}" from entity "fenladex_cloud_used_as_a_power_bi_connector_for_par3".
		/// </summary>
		public static string fenladex_cloud_used_as_a_power_bi_connector_for_par3(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_used_as_a_power_bi_connector_for_par3");
		}

		/// <summary>
		///　Return translation of "This tool is used as a PowerBI connector, i.e., fetching data for presentation tools from various systems." from entity "fenladex_cloud_used_as_a_power_bi_connector_par2".
		/// </summary>
		public static string fenladex_cloud_used_as_a_power_bi_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_used_as_a_power_bi_connector_par2");
		}

		/// <summary>
		///　Return translation of "This tool is used as a Power Query connector, i.e., fetching data for presentation tools from various systems." from entity "fenladex_cloud_used_as_a_power_query_connector_par2".
		/// </summary>
		public static string fenladex_cloud_used_as_a_power_query_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_used_as_a_power_query_connector_par2");
		}

		/// <summary>
		///　Return translation of " {3}" from entity "fenladex_cloud_used_as_a_power_query_connector_par3".
		/// </summary>
		public static string fenladex_cloud_used_as_a_power_query_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_used_as_a_power_query_connector_par3");
		}

		/// <summary>
		///　Return translation of "This tool is used as a Azure Data Factory REST connector, i.e., data integration orchestrator." from entity "fenladex_cloud_used_as_an_azure_data_factory_connector_par2".
		/// </summary>
		public static string fenladex_cloud_used_as_an_azure_data_factory_connector_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_used_as_an_azure_data_factory_connector_par2");
		}

		/// <summary>
		///　Return translation of " {3}" from entity "fenladex_cloud_used_as_an_azure_data_factory_connector_par3".
		/// </summary>
		public static string fenladex_cloud_used_as_an_azure_data_factory_connector_par3(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_used_as_an_azure_data_factory_connector_par3");
		}

		/// <summary>
		///　Return translation of "This tool is used to exchange data from '{0}' to '{1}'." from entity "fenladex_cloud_used_to_exchange_data_from_to_par2".
		/// </summary>
		public static string fenladex_cloud_used_to_exchange_data_from_to_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_used_to_exchange_data_from_to_par2");
		}

		/// <summary>
		///　Return translation of "User" from entity "fenladex_cloud_user".
		/// </summary>
		public static string fenladex_cloud_user(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user");
		}

		/// <summary>
		///　Return translation of "User agent" from entity "fenladex_cloud_user_agent".
		/// </summary>
		public static string fenladex_cloud_user_agent(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_agent");
		}

		/// <summary>
		///　Return translation of "User with login code already exists." from entity "fenladex_cloud_user_already_exists_hint".
		/// </summary>
		public static string fenladex_cloud_user_already_exists_hint(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_already_exists_hint");
		}

		/// <summary>
		///　Return translation of "The user '{0}' already exists for this organisation. Try again with a different email address." from entity "fenladex_cloud_user_already_exists_message".
		/// </summary>
		public static string fenladex_cloud_user_already_exists_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_already_exists_message");
		}

		/// <summary>
		///　Return translation of "Audit email address" from entity "fenladex_cloud_user_audit_email_address".
		/// </summary>
		public static string fenladex_cloud_user_audit_email_address(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_audit_email_address");
		}

		/// <summary>
		///　Return translation of "Audit email address. Sending e-mail has a minimum delay between consecutive messages." from entity "fenladex_cloud_audit_email_address_tip".
		/// </summary>
		public static string fenladex_cloud_user_audit_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_audit_email_address_tip");
		}

		/// <summary>
		///　Return translation of "Audit event '{0}'" from entity "fenladex_cloud_user_audit_event_par1".
		/// </summary>
		public static string fenladex_cloud_user_audit_event_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_audit_event_par1");
		}

		/// <summary>
		///　Return translation of "Audit events" from entity "fenladex_cloud_user_audit_events".
		/// </summary>
		public static string fenladex_cloud_user_audit_events(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_audit_events");
		}

		/// <summary>
		///　Return translation of "Audit events for organisation '{0}'" from entity "fenladex_cloud_user_audit_events_for_organisation_par1".
		/// </summary>
		public static string fenladex_cloud_user_audit_events_for_organisation_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_audit_events_for_organisation_par1");
		}

		/// <summary>
		///　Return translation of "Audit events for user '{0}'" from entity "fenladex_cloud_user_audit_events_for_user_par1".
		/// </summary>
		public static string fenladex_cloud_user_audit_events_for_user_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_audit_events_for_user_par1");
		}

		/// <summary>
		///　Return translation of "To restore, email us if the user has no possibility to do some actions on the website." from entity "fenladex_cloud_user_blocked_pending_review_tip".
		/// </summary>
		public static string fenladex_cloud_user_blocked_pending_review_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_blocked_pending_review_tip");
		}

		/// <summary>
		///　Return translation of "Explanation of the current status, e.g., because of unpaid invoices." from entity "fenladex_cloud_user_blocked_reason_tip".
		/// </summary>
		public static string fenladex_cloud_user_blocked_reason_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_blocked_reason_tip");
		}

		/// <summary>
		///　Return translation of "Sets the user inactive and blocked and revokes access." from entity "fenladex_cloud_user_blocked_tip".
		/// </summary>
		public static string fenladex_cloud_user_blocked_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_blocked_tip");
		}

		/// <summary>
		///　Return translation of "BUBS/GBR ID" from entity "fenladex_cloud_user_bubs_gbr_id".
		/// </summary>
		public static string fenladex_cloud_user_bubs_gbr_id(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_bubs_gbr_id");
		}

		/// <summary>
		///　Return translation of "Identification for Dutch government communication traject." from entity "fenladex_cloud_user_bubs_gbr_id_tip".
		/// </summary>
		public static string fenladex_cloud_user_bubs_gbr_id_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_bubs_gbr_id_tip");
		}

		/// <summary>
		///　Return translation of "As a super user {0} can request an access token for access to as many history as required. You can view the generated tokens in the user audit tables." from entity "fenladex_cloud_user_created_super_user_message_par2".
		/// </summary>
		public static string fenladex_cloud_user_created_super_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_created_super_user_message_par2");
		}

		/// <summary>
		///　Return translation of "Draritix Cloud user was created" from entity "fenladex_cloud_user_created_super_user_subject".
		/// </summary>
		public static string fenladex_cloud_user_created_super_user_subject(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_created_super_user_subject");
		}

		/// <summary>
		///　Return translation of "{0} gave you access to his/her Draritix Cloud account:" from entity "fenladex_cloud_user_delegated_access_granted_message_par1".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_granted_message_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_granted_message_par1");
		}

		/// <summary>
		///　Return translation of "{0} granted you account delegation" from entity "fenladex_cloud_user_delegated_access_granted_subject_par1".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_granted_subject_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_granted_subject_par1");
		}

		/// <summary>
		///　Return translation of "{0} gave you access to his/her Draritix Cloud account" from entity "fenladex_cloud_user_delegated_access_granted_super_user_message_par1".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_granted_super_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_granted_super_user_message_par1");
		}

		/// <summary>
		///　Return translation of "Account delegation by '{0}' given" from entity "fenladex_cloud_user_delegated_access_granted_super_user_subject_par1".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_granted_super_user_subject_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_granted_super_user_subject_par1");
		}

		/// <summary>
		///　Return translation of "{0} gave you access to his/her Draritix Cloud account." from entity "fenladex_cloud_user_delegated_access_message_par1".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_message_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_message_par1");
		}

		/// <summary>
		///　Return translation of "With these privileges you can test access, work in the name of, create content for the user. Give only access to colleagues you can trust." from entity "fenladex_cloud_user_delegated_access_message_par2".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_message_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_message_par2");
		}

		/// <summary>
		///　Return translation of "{0} returned your account delegation:" from entity "fenladex_cloud_user_delegated_access_returned_message_par1".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_returned_message_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_returned_message_par1");
		}

		/// <summary>
		///　Return translation of "Feel free to give new access by following the instructions. Thus, there is no cost for having multiple accounts." from entity "fenladex_cloud_user_delegated_access_returned_message_par2".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_returned_message_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_returned_message_par2");
		}

		/// <summary>
		///　Return translation of "{0} returned account delegation" from entity "fenladex_cloud_user_delegated_access_returned_subject_par1".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_returned_subject_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_returned_subject_par1");
		}

		/// <summary>
		///　Return translation of "{0} returned account delegation" from entity "fenladex_cloud_user_delegated_access_subject_par1".
		/// </summary>
		public static string fenladex_cloud_user_delegated_access_subject_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_delegated_access_subject_par1");
		}

		/// <summary>
		///　Return translation of "E-mail address" from entity "fenladex_cloud_user_email_address".
		/// </summary>
		public static string fenladex_cloud_user_email_address(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_email_address");
		}

		/// <summary>
		///　Return translation of "E-mail address. Immediately used for identification." from entity "fenladex_cloud_user_email_address_tip".
		/// </summary>
		public static string fenladex_cloud_user_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_email_address_tip");
		}

		/// <summary>
		///　Return translation of "Error message(s) for user '{0}'." from entity "fenladex_cloud_user_error_messages_tooltip_par1".
		/// </summary>
		public static string fenladex_cloud_user_error_messages_tooltip_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_error_messages_tooltip_par1");
		}

		/// <summary>
		///　Return translation of "First name" from entity "fenladex_cloud_user_first_name".
		/// </summary>
		public static string fenladex_cloud_user_first_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_first_name");
		}

		/// <summary>
		///　Return translation of "Individual first name. Used in letters." from entity "fenladex_cloud_user_first_name_tip".
		/// </summary>
		public static string fenladex_cloud_user_first_name_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_first_name_tip");
		}

		/// <summary>
		///　Return translation of "Full name" from entity "fenladex_cloud_user_full_name".
		/// </summary>
		public static string fenladex_cloud_user_full_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_full_name");
		}

		/// <summary>
		///　Return translation of "Formed by first name(s), infix(es) and last name. Preferably a textual name only." from entity "fenladex_cloud_user_full_name_tip".
		/// </summary>
		public static string fenladex_cloud_user_full_name_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_full_name_tip");
		}

		/// <summary>
		///　Return translation of "Gender" from entity "fenladex_cloud_user_gender".
		/// </summary>
		public static string fenladex_cloud_user_gender(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_gender");
		}

		/// <summary>
		///　Return translation of "Biological gender for greeting purposes." from entity "fenladex_cloud_user_gender_tip".
		/// </summary>
		public static string fenladex_cloud_user_gender_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_gender_tip");
		}

		/// <summary>
		///　Return translation of "Available remark(s) for '{0}'." from entity "fenladex_cloud_user_has_remarks_tip".
		/// </summary>
		public static string fenladex_cloud_user_has_remarks_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_has_remarks_tip");
		}

		/// <summary>
		///　Return translation of "Icon url" from entity "fenladex_cloud_user_icon_url".
		/// </summary>
		public static string fenladex_cloud_user_icon_url(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_icon_url");
		}

		/// <summary>
		///　Return translation of "UID" from entity "fenladex_cloud_user_id".
		/// </summary>
		public static string fenladex_cloud_user_id(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_id");
		}

		/// <summary>
		///　Return translation of "Job title" from entity "fenladex_cloud_user_job_title".
		/// </summary>
		public static string fenladex_cloud_user_job_title(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_job_title");
		}

		/// <summary>
		///　Return translation of "Job title for the organisation's representative. Used in letters." from entity "fenladex_cloud_user_job_title_tip".
		/// </summary>
		public static string fenladex_cloud_user_job_title_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_job_title_tip");
		}

		/// <summary>
		///　Return translation of "Preferred language" from entity "fenladex_cloud_user_language".
		/// </summary>
		public static string fenladex_cloud_user_language(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_language");
		}

		/// <summary>
		///　Return translation of "Preference for communication with the user. This might be overruled by the address language." from entity "fenladex_cloud_user_language_tip".
		/// </summary>
		public static string fenladex_cloud_user_language_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_language_tip");
		}

		/// <summary>
		///　Return translation of "Last name" from entity "fenladex_cloud_user_last_name".
		/// </summary>
		public static string fenladex_cloud_user_last_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_last_name");
		}

		/// <summary>
		///　Return translation of "Individual last name. Used in letters." from entity "fenladex_cloud_user_last_name_tip".
		/// </summary>
		public static string fenladex_cloud_user_last_name_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_last_name_tip");
		}

		/// <summary>
		///　Return translation of "Login code" from entity "fenladex_cloud_user_log_on_code".
		/// </summary>
		public static string fenladex_cloud_user_log_on_code(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_log_on_code");
		}

		/// <summary>
		///　Return translation of "Login code for access (optional)." from entity "fenladex_cloud_user_log_on_code_specified".
		/// </summary>
		public static string fenladex_cloud_user_log_on_code_specified(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_log_on_code_specified");
		}

		/// <summary>
		///　Return translation of "Preferably personal name and able to read by the user." from entity "fenladex_cloud_user_log_on_code_tip".
		/// </summary>
		public static string fenladex_cloud_user_log_on_code_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions,
               "fenladex_cloud_user_log_on_code_tip");
		}
	}
}
