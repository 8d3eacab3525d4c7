using System;
using System.Diagnostics.CodeAnalysis;

using Draritix.Data;
using global::Draritix.Basics;

#pragma warning disable CS1591 // missing XML header.

namespace Draritix.Cloud.Shared {

	/// <summary>
	/// Translations for the current culture.
	/// </summary>
	public partial class DefaultCloudTranslations : DefaultTranslations {

		/// <summary>
		/// Maximum Number Of Rows Per day
		/// </summary>
		public static string fenladex_cloud_max_number_of_rows_per_day(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_max_number_of_rows_per_day"); }
		/// <summary>
		/// Login count
		/// </summary>
		public static string fenladex_cloud_mcp_login_count(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcp_login_count"); }
		/// <summary>
		/// Login count to set-up or remove.
		/// </summary>
		public static string fenladex_cloud_mcp_login_count_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcp_login_count_tip"); }
		/// <summary>
		/// Host name
		/// </summary>
		public static string fenladex_cloud_mcp_server_name(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcp_server_name"); }
		/// <summary>
		/// Name of the host on which the PostgreSQL instance runs.
		/// </summary>
		public static string fenladex_cloud_mcp_server_name_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcp_host_name_tip"); }
		/// <summary>
		/// Make sure the PostgreSQL schema to be dropped will not be accessed.
		/// </summary>
		public static string fenladex_cloud_mcr003_hint(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr003_hint"); }
		/// <summary>
		/// Refused to drop schema '%1'.
		/// </summary>
		public static string fenladex_cloud_mcr003_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr003_user_message"); }
		/// <summary>
		/// PostgreSQL schema name
		/// </summary>
		public static string fenladex_cloud_mcr003_user_message_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr003_user_message_par1"); }
		/// <summary>
		/// Refused to remove PostgreSQL role because it does not exist.
		/// </summary>
		public static string fenladex_cloud_mcr005_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr005_user_message"); }
		/// <summary>
		/// Refused to remove '%1'.
		/// </summary>
		public static string fenladex_cloud_mcr006_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr006_user_message"); }
		/// <summary>
		/// Make sure the PostgreSQL role to be removed will not be used.
		/// </summary>
		public static string fenladex_cloud_mcr007_hint(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr007_hint"); }
		/// <summary>
		/// Refused to remove PostgreSQL role '%1'.
		/// </summary>
		public static string fenladex_cloud_mcr007_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr007_user_message"); }
		/// <summary>
		/// Make sure the PostgreSQL schema to be created will not or no longer be accessed.
		/// </summary>
		public static string fenladex_cloud_mcr009_hint(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr009_hint"); }
		/// <summary>
		/// Refused to create schema '%1'.
		/// </summary>
		public static string fenladex_cloud_mcr009_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr009_user_message"); }
		/// <summary>
		/// Refused to create schema because it already exists.
		/// </summary>
		public static string fenladex_cloud_mcr010_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr010_user_message"); }
		/// <summary>
		/// Refused to create PostgreSQL role because it already exists.
		/// </summary>
		public static string fenladex_cloud_mcr011_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr011_user_message"); }
		/// <summary>
		/// Make sure the PostgreSQL role to be created is not yet used.
		/// </summary>
		public static string fenladex_cloud_mcr014_hint(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr014_hint"); }
		/// <summary>
		/// Refused to add PostgreSQL role '%1'.
		/// </summary>
		public static string fenladex_cloud_mcr014_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr014_user_message"); }
		/// <summary>
		/// Make sure the PostgreSQL user to be created is not yet used.
		/// </summary>
		public static string fenladex_cloud_mcr015_hint(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr015_hint"); }
		/// <summary>
		/// Refused to create PostgreSQL user '%1'.
		/// </summary>
		public static string fenladex_cloud_mcr015_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr015_user_message"); }
		/// <summary>
		/// Refused to create native PostgreSQL user because it already exists.
		/// </summary>
		public static string fenladex_cloud_mcr016_user_message(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mcr016_user_message"); }
		/// <summary>
		/// Message Bus
		/// </summary>
		public static string fenladex_cloud_message_bus(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_message_bus"); }
		/// <summary>
		/// Message Code
		/// </summary>
		public static string fenladex_cloud_message_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_message_code"); }
		/// <summary>
		/// Detailed code of the message, e.g. A123.
		/// </summary>
		public static string fenladex_cloud_message_code_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_message_code_tip"); }
		/// <summary>
		/// Message with ID "%1"
		/// </summary>
		public static string fenladex_cloud_message_id_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_message_id_par1"); }
		/// <summary>
		/// Message Key
		/// </summary>
		public static string fenladex_cloud_message_key(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_message_key"); }
		/// <summary>
		/// Message Text
		/// </summary>
		public static string fenladex_cloud_message_text(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_message_text"); }
		/// <summary>
		/// Detailed message in plain text, e.g. User Name is wrong.
		/// </summary>
		public static string fenladex_cloud_message_text_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_message_text_tip"); }
		/// <summary>
		/// Message Unique ID
		/// </summary>
		public static string fenladex_cloud_message_unique_id(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_message_unique_id"); }
		/// <summary>
		/// Metabase
		/// </summary>
		public static string fenladex_cloud_metabase(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_metabase"); }
		/// <summary>
		/// Multi-factor Authentication
		/// </summary>
		public static string fenladex_cloud_mfa(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa"); }
		/// <summary>
		/// Your account is configured for multi-factor authentication verification by time-based one-time password.
		/// </summary>
		public static string fenladex_cloud_mfa_configured_dot(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_configured_dot"); }
		/// <summary>
		/// Insert verification code
		/// </summary>
		public static string fenladex_cloud_mfa_insert_verification_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_insert_verification_code"); }
		/// <summary>
		/// Your account is not configured for multi-factor authentication verification by time-based one-time password.
		/// </summary>
		public static string fenladex_cloud_mfa_not_configured_dot(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_not_configured_dot"); }
		/// <summary>
		/// OTP Authentication Link
		/// </summary>
		public static string fenladex_cloud_mfa_otp_auth_link(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_otp_auth_link"); }
		/// <summary>
		/// In Proton Authenticator select 'Create a new one-time password'
		/// </summary>
		public static string fenladex_cloud_mfa_proton_authenticator_message_par3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_proton_authenticator_message_par3"); }
		/// <summary>
		/// In Proton Pass select 'Create a new one-time password'
		/// </summary>
		public static string fenladex_cloud_mfa_proton_pass_message_par3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_proton_pass_message_par3"); }
		/// <summary>
		/// Verification code was already used.
		/// </summary>
		public static string fenladex_cloud_mfa_repeated_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_repeated_code"); }
		/// <summary>
		/// Cookie is absent in request.
		/// </summary>
		public static string fenladex_cloud_mfa_repeated_cookie_absent(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_repeated_cookie_absent"); }
		/// <summary>
		/// Cookie exists, but is stored at '%1' instead of '%2'.
		/// </summary>
		public static string fenladex_cloud_mfa_repeated_cookie_other_ip_par2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_repeated_cookie_other_ip_par2"); }
		/// <summary>
		/// Cookie is present in request but rejected.
		/// </summary>
		public static string fenladex_cloud_mfa_repeated_cookie_rejected(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_repeated_cookie_rejected"); }
		/// <summary>
		/// Authentication Code reuse - hint
		/// </summary>
		public static string fenladex_cloud_mfa_repeated_hint(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_repeated_hint"); }
		/// <summary>
		/// Verification code with code information "%1" is still valid.
		/// </summary>
		public static string fenladex_cloud_mfa_repeated_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_repeated_par1"); }
		/// <summary>
		/// '%1' was used in other session '%2'.
		/// </summary>
		public static string fenladex_cloud_mfa_repeated_session(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_repeated_session"); }
		/// <summary>
		/// Your authenticator has been reset during login, so you will receive a new code to set up in your authenticator. This code confirms the link between your account and the code in your authenticator. This ensures that future code validation can match the code in your authenticator with your account.
		/// </summary>
		public static string fenladex_cloud_mfa_reset_in_connect(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_reset_in_connect"); }
		/// <summary>
		/// Retrieve verification code
		/// </summary>
		public static string fenladex_cloud_mfa_retrieve_verification_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_retrieve_verification_code"); }
		/// <summary>
		/// Secret Key
		/// </summary>
		public static string fenladex_cloud_mfa_secret_key(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_secret_key"); }
		/// <summary>
		/// and continue with the login process
		/// </summary>
		public static string fenladex_cloud_mfa_setup_complete_continue(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_setup_complete_continue"); }
		/// <summary>
		/// Multi-factor Authentication Code
		/// </summary>
		public static string fenladex_cloud_mfa_verification_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_verification_code"); }
		/// <summary>
		/// Multi-factor Authentication Code
		/// </summary>
		public static string fenladex_cloud_mfa_verification_code_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_verification_code_tip"); }
		/// <summary>
		/// Your Verification Code
		/// </summary>
		public static string fenladex_cloud_mfa_your_verification_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_your_verification_code"); }
		/// <summary>
		/// Concerning schema '%1' with login count about %2: %3
		/// </summary>
		public static string fenladex_cloud_mfy003_user_message_par3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfy003_user_message_par3"); }
		/// <summary>
		/// Details: %1
		/// </summary>
		public static string fenladex_cloud_mfy003_user_message_par5(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfy003_user_message_par5"); }
		/// <summary>
		/// MicroStrategy
		/// </summary>
		public static string fenladex_cloud_micro_strategy(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_micro_strategy"); }
		/// <summary>
		/// Microsoft
		/// </summary>
		public static string fenladex_cloud_microsoft(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoft"); }
		/// <summary>
		/// Microsoft Azure Data Factory
		/// </summary>
		public static string fenladex_cloud_microsoft_azure_data_factory(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoft_azure_data_factory"); }
		/// <summary>
		/// Microsoft Excel
		/// </summary>
		public static string fenladex_cloud_microsoft_excel(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoft_excel"); }
		/// <summary>
		/// Microsoft Graph API
		/// </summary>
		public static string fenladex_cloud_microsoft_graph(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoft_graph"); }
		/// <summary>
		/// Microsoft OneNote
		/// </summary>
		public static string fenladex_cloud_microsoft_onenote(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoft_onenote"); }
		/// <summary>
		/// Microsoft Online
		/// </summary>
		public static string fenladex_cloud_microsoft_online_description(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoft_online_description"); }
		/// <summary>
		/// Microsoft Word
		/// </summary>
		public static string fenladex_cloud_microsoft_word(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoft_word"); }
		/// <summary>
		/// Microsoft PowerBI
		/// </summary>
		public static string fenladex_cloud_microsoftpowerbi(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoftpowerbi"); }
		/// <summary>
		/// Microsoft Power Query
		/// </summary>
		public static string fenladex_cloud_microsoftpowerquery(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_microsoftpowerquery"); }
		/// <summary>
		/// Minox BI
		/// </summary>
		public static string fenladex_cloud_minox(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_minox"); }
		/// <summary>
		/// Miss
		/// </summary>
		public static string fenladex_cloud_miss(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_miss"); }
		/// <summary>
		/// Ms. %1
		/// </summary>
		public static string fenladex_cloud_miss_lc_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_miss_lc_par1"); }
		/// <summary>
		/// Missing content
		/// </summary>
		public static string fenladex_cloud_missing_content(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_missing_content"); }
		/// <summary>
		/// Mister
		/// </summary>
		public static string fenladex_cloud_mister(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mister"); }
		/// <summary>
		/// Mr. %1
		/// </summary>
		public static string fenladex_cloud_mister_lc_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mister_lc_par1"); }
		/// <summary>
		/// Mobile Number
		/// </summary>
		public static string fenladex_cloud_mobile_number(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mobile_number"); }
		/// <summary>
		/// Prefix of the number, e.g. 31 for The Netherlands.
		/// </summary>
		public static string fenladex_cloud_mobile_number_prefix(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mobile_number_prefix"); }
		/// <summary>
		/// Mobile Phone Number
		/// </summary>
		public static string fenladex_cloud_mobile_phone_number(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mobile_phone_number"); }
		/// <summary>
		/// Mobile Phone Number
		/// </summary>
		public static string fenladex_cloud_mobile_phone_number_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mobile_phone_number_tip"); }
		/// <summary>
		/// Module
		/// </summary>
		public static string fenladex_cloud_module(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module"); }
		/// <summary>
		/// Code
		/// </summary>
		public static string fenladex_cloud_module_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_code"); }
		/// <summary>
		/// This code can be referred to in source code.
		/// </summary>
		public static string fenladex_cloud_module_code_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_code_tip"); }
		/// <summary>
		/// Description
		/// </summary>
		public static string fenladex_cloud_module_description(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_description"); }
		/// <summary>
		/// The description is shown to users in the catalog.
		/// </summary>
		public static string fenladex_cloud_module_description_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_description_tip"); }
		/// <summary>
		/// Documentation
		/// </summary>
		public static string fenladex_cloud_module_documentation(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_documentation"); }
		/// <summary>
		/// Usage documentation that is shown to users in the catalog.
		/// </summary>
		public static string fenladex_cloud_module_documentation_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_documentation_tip"); }
		/// <summary>
		/// Executable
		/// </summary>
		public static string fenladex_cloud_module_executable(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_executable"); }
		/// <summary>
		/// Source and libraries can be exported as zip archive creating this executable.
		/// </summary>
		public static string fenladex_cloud_module_executable_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_executable_tip"); }
		/// <summary>
		/// Language
		/// </summary>
		public static string fenladex_cloud_module_language(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_language"); }
		/// <summary>
		/// This language is taken into account when validating the source code and e.g. providing line comment indicator.
		/// </summary>
		public static string fenladex_cloud_module_language_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_language_tip"); }
		/// <summary>
		/// Module Name
		/// </summary>
		public static string fenladex_cloud_module_name(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_name"); }
		/// <summary>
		/// Name of the module "%1"
		/// </summary>
		public static string fenladex_cloud_module_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_par1"); }
		/// <summary>
		/// Module "%1": ID %2
		/// </summary>
		public static string fenladex_cloud_module_par2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_par2"); }
		/// <summary>
		/// Source Code
		/// </summary>
		public static string fenladex_cloud_module_source_code(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_source_code"); }
		/// <summary>
		/// Source code of the module, including packages in some languages.
		/// </summary>
		public static string fenladex_cloud_module_source_code_tip(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_source_code_tip"); }
		/// <summary>
		/// Version
		/// </summary>
		public static string fenladex_cloud_module_version(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_module_version"); }
		/// <summary>
		/// Modules
		/// </summary>
		public static string fenladex_cloud_modules(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_modules"); }
		/// <summary>
		/// Mollie
		/// </summary>
		public static string fenladex_cloud_mollie(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mollie"); }
		/// <summary>
		/// Monitoring
		/// </summary>
		public static string fenladex_cloud_monitoring(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring"); }
		/// <summary>
		/// History
		/// </summary>
		public static string fenladex_cloud_monitoring_history(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_history"); }
		/// <summary>
		/// History "%1"
		/// </summary>
		public static string fenladex_cloud_monitoring_history_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_history_par1"); }
		/// <summary>
		/// The history per calendar day of phases in query execution as well as actual number of rows read per second is captured, quite comparable to 'top' in UNIX.
		/// </summary>
		public static string fenladex_cloud_monitoring_history_phases(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_history_phases"); }
		/// <summary>
		/// Live
		/// </summary>
		public static string fenladex_cloud_monitoring_live(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_live"); }
		/// <summary>
		/// Enable to allow others to monitor your live sessions. Disable best when done with monitoring to increase security.
		/// </summary>
		public static string fenladex_cloud_monitoring_public_flag(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_public_flag"); }
		/// <summary>
		/// Request
		/// </summary>
		public static string fenladex_cloud_monitoring_request(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_request"); }
		/// <summary>
		/// Session "%1" monitoring
		/// </summary>
		public static string fenladex_cloud_monitoring_session_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_session_par1"); }
		/// <summary>
		/// Sessions
		/// </summary>
		public static string fenladex_cloud_monitoring_sessions(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_sessions"); }
		/// <summary>
		/// Statistics
		/// </summary>
		public static string fenladex_cloud_monitoring_statistics(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_statistics"); }
		/// <summary>
		/// IO '%1' (per calendar month)
		/// </summary>
		public static string fenladex_cloud_monthly_aggregated_session_io_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monthly_aggregated_session_io_par1"); }
		/// <summary>
		/// IO (per calendar month)
		/// </summary>
		public static string fenladex_cloud_monthly_aggregated_session_galvodor(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monthly_aggregated_session_galvodor"); }
		/// <summary>
		/// Monthly Subscription
		/// </summary>
		public static string fenladex_cloud_monthly_subscription(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monthly_subscription"); }
		/// <summary>
		/// Months ago ( %1 )
		/// </summary>
		public static string fenladex_cloud_months_ago_par1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_months_ago_par1"); }
		/// <summary>
		/// More...
		/// </summary>
		public static string fenladex_cloud_more_ellipsis(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions) { return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_more_ellipsis"); }

	}

}
