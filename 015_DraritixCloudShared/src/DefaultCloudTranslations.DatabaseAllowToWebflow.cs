// Generated code

#pragma warning disable 162

#region Using
using System;
using Draritix.Data;
#endregion

namespace Draritix.Cloud.Shared
{
	public partial class DefaultCloudTranslations : Draritix.Data.DefaultTranslations
	{
		/// <summary>
		/// Tip for using MCP for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_allow_use_mcp_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allow_use_mcp_tip");
		}
		
		/// <summary>
		/// Use Unified SQL Server (USS) 
		/// </summary>
		public static string fenladex_cloud_database_allow_use_uss(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allow_use_uss");
		}
		
		/// <summary>
		/// Tip for using Unified SQL Service (USS) for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_allow_use_uss_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allow_use_uss_tip");
		}
		
		/// <summary>
		/// Anonymize Personal Data 
		/// </summary>
		public static string fenladex_cloud_database_anonymize_personal_data(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_anonymize_personal_data");
		}
		
		/// <summary>
		/// Tip for anonymizing personal data for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_anonymize_personal_data_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_anonymize_personal_data_tip");
		}
		
		/// <summary>
		/// Anonymize Strings 
		/// </summary>
		public static string fenladex_cloud_database_anonymize_strings(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_anonymize_strings");
		}
		
		/// <summary>
		/// Tip for anonymizing strings for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_anonymize_strings_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_anonymize_strings_tip");
		}
		
		/// <summary>
		/// Access 
		/// </summary>
		public static string fenladex_cloud_database_authentication(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_authentication");
		}
		
		/// <summary>
		/// Brevo API Key 
		/// </summary>
		public static string fenladex_cloud_database_brevo_api_key(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_brevo_api_key");
		}
		
		/// <summary>
		/// Tip for using Brevo API key of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_brevo_api_key_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_brevo_api_key_tip");
		}
		
		/// <summary>
		/// Bridge Response Cache Max Age (s) 
		/// </summary>
		public static string fenladex_cloud_database_bridge_response_cache_max_age_sec(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_bridge_response_cache_max_age_sec");
		}
		
		/// <summary>
		/// Tip for using the bridge response cache of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_bridge_response_cache_max_age_sec_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_bridge_response_cache_max_age_sec_tip");
		}
		
		/// <summary>
		/// Bridge URL 
		/// </summary>
		public static string fenladex_cloud_database_bridge_url_segment(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_bridge_url_segment");
		}
		
		/// <summary>
		/// Tip for using the bridge URL of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_bridge_url_segment_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_bridge_url_segment_tip");
		}
		
		/// <summary>
		/// Data Cache Connection String 
		/// </summary>
		public static string fenladex_cloud_database_data_cache_connection_string(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_data_cache_connection_string");
		}
		
		/// <summary>
		/// Tip for determining the data cache connection string of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_data_cache_connection_string_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_data_cache_connection_string_tip");
		}
		
		/// <summary>
		/// Database 
		/// </summary>
		public static string fenladex_cloud_database_database(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_database");
		}
		
		/// <summary>
		/// Tip for database of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_database_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_database_tip");
		}
		
		/// <summary>
		/// Demo Start Date (UTC) 
		/// </summary>
		public static string fenladex_cloud_database_date_demo_mode_start_utc(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_date_demo_mode_start_utc");
		}
		
		/// <summary>
		/// Tip for demonstration start server storage date/time in UTC time zone for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_date_demo_mode_start_utc_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_date_demo_mode_start_utc_tip");
		}
		
		/// <summary>
		/// Last Log on Attempt (UTC) 
		/// </summary>
		public static string fenladex_cloud_database_date_last_log_on_attempt_utc(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_date_last_log_on_attempt_utc");
		}
		
		/// <summary>
		/// Tip for last time someone tried to log on in UTC time zone for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_date_last_log_on_attempt_utc_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_date_last_log_on_attempt_utc_tip");
		}
		
		/// <summary>
		/// DeepL API Key 
		/// </summary>
		public static string fenladex_cloud_database_deepl_api_key(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_deepl_api_key");
		}
		
		/// <summary>
		/// Tip for using the DeepL API key of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_deepl_api_key_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_deepl_api_key_tip");
		}
		
		/// <summary>
		/// Description 
		/// </summary>
		public static string fenladex_cloud_database_description(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_description");
		}
		
		/// <summary>
		/// Tip for description of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_description_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_description_tip");
		}
		
		/// <summary>
		/// Driven Requests 
		/// </summary>
		public static string fenladex_cloud_database_driven_requests(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_driven_requests");
		}
		
		/// <summary>
		/// External Client IP Address Whitelist 
		/// </summary>
		public static string fenladex_cloud_database_external_client_ip_address_list(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_external_client_ip_address_list");
		}
		
		/// <summary>
		/// Tip for external client IP address whitelist for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_external_client_ip_address_list_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_external_client_ip_address_list_tip");
		}
		
		/// <summary>
		/// Host 
		/// </summary>
		public static string fenladex_cloud_database_host_name(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_host_name");
		}
		
		/// <summary>
		/// Tip to provide a name to use in the bridge %1. 
		/// </summary>
		public static string fenladex_cloud_database_host_name_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_host_name_tip");
		}
		
		/// <summary>
		/// HTTP Disk Cache Max Age (s) 
		/// </summary>
		public static string fenladex_cloud_database_http_disk_cache_max_age_sec(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_http_disk_cache_max_age_sec");
		}
		
		/// <summary>
		/// Tip for using the HTTP disk cache of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_http_disk_cache_max_age_sec_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_http_disk_cache_max_age_sec_tip");
		}
		
		/// <summary>
		/// Identities 
		/// </summary>
		public static string fenladex_cloud_database_identities(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_identities");
		}
		
		/// <summary>
		/// Identity 
		/// </summary>
		public static string fenladex_cloud_database_identity(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_identity");
		}
		
		/// <summary>
		/// Identity: %1 
		/// </summary>
		public static string fenladex_cloud_database_identity_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_identity_par1");
		}
		
		/// <summary>
		/// Tip for Platform Server instance '%1' 
		/// </summary>
		public static string fenladex_cloud_database_ips_instance_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_ips_instance_tip");
		}
		
		/// <summary>
		/// Last Exception Code 
		/// </summary>
		public static string fenladex_cloud_database_last_exception_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_last_exception_code");
		}
		
		/// <summary>
		/// Tip for last exception code that occurred the server of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_last_exception_code_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_last_exception_code_tip");
		}
		
		/// <summary>
		/// Last Exception Message 
		/// </summary>
		public static string fenladex_cloud_database_last_exception_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_last_exception_message");
		}
		
		/// <summary>
		/// Tip for last exception message that occurred the server of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_last_exception_message_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_last_exception_message_tip");
		}
		
		/// <summary>
		/// Magento Password 
		/// </summary>
		public static string fenladex_cloud_database_magento_password(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_magento_password");
		}
		
		/// <summary>
		/// Tip for using the Magento password of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_magento_password_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_magento_password_tip");
		}
		
		/// <summary>
		/// Magento Server 
		/// </summary>
		public static string fenladex_cloud_database_magento_server(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_magento_server");
		}
		
		/// <summary>
		/// Tip for using the Magento server of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_magento_server_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_magento_server_tip");
		}
		
		/// <summary>
		/// Magento Username 
		/// </summary>
		public static string fenladex_cloud_database_magento_user(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_magento_user");
		}
		
		/// <summary>
		/// Tip for using the Magento username of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_magento_user_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_magento_user_tip");
		}
		
		/// <summary>
		/// Managed Startup SQL 
		/// </summary>
		public static string fenladex_cloud_database_managed_startup_sql(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_managed_startup_sql");
		}
		
		/// <summary>
		/// Tip for editing SQL managed by accountants for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_managed_startup_sql_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_managed_startup_sql_tip");
		}
		
		/// <summary>
		/// Matomo Server 
		/// </summary>
		public static string fenladex_cloud_database_matomo_server(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_matomo_server");
		}
		
		/// <summary>
		/// Tip for using the Matomo server of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_matomo_server_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_matomo_server_tip");
		}
		
		/// <summary>
		/// Matomo token_auth 
		/// </summary>
		public static string fenladex_cloud_database_matomo_token(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_matomo_token");
		}
		
		/// <summary>
		/// Tip for using the Matomo token of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_matomo_token_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_matomo_token_tip");
		}
		
		/// <summary>
		/// Connection Name 
		/// </summary>
		public static string fenladex_cloud_database_name(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_name");
		}
		
		/// <summary>
		/// Tip for name of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_name_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_name_tip");
		}
		
		/// <summary>
		/// Nextcloud password 
		/// </summary>
		public static string fenladex_cloud_database_nextcloud_password(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_nextcloud_password");
		}
		
		/// <summary>
		/// Tip for using the Nextcloud credentials of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_nextcloud_password_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_nextcloud_password_tip");
		}
		
		/// <summary>
		/// Nextcloud Server 
		/// </summary>
		public static string fenladex_cloud_database_nextcloud_server(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_nextcloud_server");
		}
		
		/// <summary>
		/// Tip for using the Nextcloud server of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_nextcloud_server_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_nextcloud_server_tip");
		}
		
		/// <summary>
		/// Nextcloud username 
		/// </summary>
		public static string fenladex_cloud_database_nextcloud_username(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_nextcloud_username");
		}
		
		/// <summary>
		/// Tip for using the Nextcloud username of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_nextcloud_username_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_nextcloud_username_tip");
		}
		
		/// <summary>
		/// %1 
		/// </summary>
		public static string fenladex_cloud_database_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_par1");
		}
		
		/// <summary>
		/// Password 
		/// </summary>
		public static string fenladex_cloud_database_password(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_password");
		}
		
		/// <summary>
		/// Password or Global API Key 
		/// </summary>
		public static string fenladex_cloud_database_password_or_global_api_key(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_password_or_global_api_key");
		}
		
		/// <summary>
		/// Tip for password or Global API Key to access information stored at source for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_password_or_global_api_key_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_password_or_global_api_key_tip");
		}
		
		/// <summary>
		/// Tip for password for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_password_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_password_tip");
		}
		
		/// <summary>
		/// Port 
		/// </summary>
		public static string fenladex_cloud_database_port_number(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_port_number");
		}
		
		/// <summary>
		/// Tip for port number of server at which you can access the connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_port_number_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_port_number_tip");
		}
		
		/// <summary>
		/// BYOA Required 
		/// </summary>
		public static string fenladex_cloud_database_require_byoa(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_require_byoa");
		}
		
		/// <summary>
		/// Tip for requiring BYOA for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_require_byoa_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_require_byoa_tip");
		}
		
		/// <summary>
		/// Omit Null Values 
		/// </summary>
		public static string fenladex_cloud_database_require_omit_null_values(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_require_omit_null_values");
		}
		
		/// <summary>
		/// Tip for omitting null values for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_require_omit_null_values_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_require_omit_null_values_tip");
		}
		
		/// <summary>
		/// Referer Header Required 
		/// </summary>
		public static string fenladex_cloud_database_require_referer_header(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_require_referer_header");
		}
		
		/// <summary>
		/// Tip for requiring referer header for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_require_referer_header_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_require_referer_header_tip");
		}
		
		/// <summary>
		/// Sendinblue API Key 
		/// </summary>
		public static string fenladex_cloud_database_sendinblue_api_key(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sendinblue_api_key");
		}
		
		/// <summary>
		/// Tip for using the Sendinblue API key of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_sendinblue_api_key_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_sendinblue_api_key_tip");
		}
		
		/// <summary>
		/// Smartsheet API Token 
		/// </summary>
		public static string fenladex_cloud_database_smartsheet_api_token(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_smartsheet_api_token");
		}
		
		/// <summary>
		/// Tip for using the Smartsheet account token of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_smartsheet_api_token_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_smartsheet_api_token_tip");
		}
		
		/// <summary>
		/// Smartsheet Region 
		/// </summary>
		public static string fenladex_cloud_database_smartsheet_region(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_smartsheet_region");
		}
		
		/// <summary>
		/// Tip for Smartsheet region of account of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_smartsheet_region_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_smartsheet_region_tip");
		}
		
		/// <summary>
		/// Managed Startup SQL 
		/// </summary>
		public static string fenladex_cloud_database_staff_startup_sql(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_staff_startup_sql");
		}
		
		/// <summary>
		/// Tip for editing staff SQL managed by accountants for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_staff_startup_sql_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_staff_startup_sql_tip");
		}
		
		/// <summary>
		/// Startup SQL 
		/// </summary>
		public static string fenladex_cloud_database_startup_sql(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_startup_sql");
		}
		
		/// <summary>
		/// Tip for editing SQL managed by information for connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_startup_sql_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_startup_sql_tip");
		}
		
		/// <summary>
		/// Stripo API Key 
		/// </summary>
		public static string fenladex_cloud_database_stripo_api_key(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_stripo_api_key");
		}
		
		/// <summary>
		/// Tip for using the Stripo API key of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_stripo_api_key_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_stripo_api_key_tip");
		}
		
		/// <summary>
		/// Oracle Connect String 
		/// </summary>
		public static string fenladex_cloud_database_tns_connection_string(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_tns_connection_string");
		}
		
		/// <summary>
		/// Tip for Oracle connect string of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_tns_connection_string_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_tns_connection_string_tip");
		}
		
		/// <summary>
		/// User Id 
		/// </summary>
		public static string fenladex_cloud_database_uid(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_uid");
		}
		
		/// <summary>
		/// User Id: %1 
		/// </summary>
		public static string fenladex_cloud_database_uid_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_uid_par1");
		}
		
		/// <summary>
		/// Customized URL 
		/// </summary>
		public static string fenladex_cloud_database_url_segment(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_url_segment");
		}
		
		/// <summary>
		/// Tip for customized REST URL of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_url_segment_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_url_segment_tip");
		}
		
		/// <summary>
		/// Use Only Bridge Online Response Cache 
		/// </summary>
		public static string fenladex_cloud_database_use_bridge_online_response_cache_only(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_use_bridge_online_response_cache_only");
		}
		
		/// <summary>
		/// Tip for using online bridge server response caching only (for connection '%1') 
		/// </summary>
		public static string fenladex_cloud_database_use_bridge_online_response_cache_only_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_use_bridge_online_response_cache_only_tip");
		}
		
		/// <summary>
		/// Use HTTP Disk Cache 
		/// </summary>
		public static string fenladex_cloud_database_use_http_disk_cache(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_use_http_disk_cache");
		}
		
		/// <summary>
		/// Tip for using HTTP (e.g. OpenAPI, Odata, etc.) disk caching to retrieve data from connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_use_http_disk_cache_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_use_http_disk_cache_tip");
		}
		
		/// <summary>
		/// Username 
		/// </summary>
		public static string fenladex_cloud_database_username(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_username");
		}
		
		/// <summary>
		/// Tip for username of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_username_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_username_tip");
		}
		
		/// <summary>
		/// Webviews 
		/// </summary>
		public static string fenladex_cloud_database_views(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_views");
		}
		
		/// <summary>
		/// VirusTotal API Key 
		/// </summary>
		public static string fenladex_cloud_database_virus_total_api_key(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_virus_total_api_key");
		}
		
		/// <summary>
		/// Tip for VirusTotal API key of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_virus_total_api_key_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_virus_total_api_key_tip");
		}
		
		/// <summary>
		/// Webflow site API Token 
		/// </summary>
		public static string fenladex_cloud_database_webflow_site_token(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_webflow_site_token");
		}
		
		/// <summary>
		/// Tip for using the Webflow API token of connection '%1' 
		/// </summary>
		public static string fenladex_cloud_database_webflow_site_token_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_webflow_site_token_tip");
		}
	}
}
