using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
	public partial class DefaultCloudTranslations: DefaultTranslations
	{


		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic_trade_register'.</summary>
		public static string fenladex_cloud_lic_trade_register(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The key is passed as a literal, not derived from the method name, so renaming this
			// method leaves the looked-up text unchanged, while editing the literal points it at a
			// different entry. Every accessor in this class follows the same pattern.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic_trade_register");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic_vat'.</summary>
		public static string fenladex_cloud_lic_vat(GlobalState owner, ExecutionOptions executionOptions)
		{
			// All lookups go through TranslationsBase.GetTranslationOfKey. The owner and
			// executionOptions are forwarded untouched, so whatever decides the language comes
			// from those two arguments and nothing in this class.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic_vat");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic_web'.</summary>
		public static string fenladex_cloud_lic_web(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The verbatim @ prefix has no effect on these keys, since none contains a backslash
			// or quote. Any new key must still match the stored key character for character.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic_web");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic_windows_products'.</summary>
		public static string fenladex_cloud_lic_windows_products(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This method adds no caching, so each call performs a fresh lookup through
			// TranslationsBase.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic_windows_products");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic567_user_message'.</summary>
		public static string fenladex_cloud_lic567_user_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The number inside the key is part of the identifier, so lic567 and lic572 are
			// separate entries. Do not renumber a key without renaming the stored entry too.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic567_user_message");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic572_user_message'.</summary>
		public static string fenladex_cloud_lic572_user_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This key differs from the one above only by its number, so copy-paste mistakes
			// between neighbouring keys compile cleanly and show the wrong text.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic572_user_message");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic644_user_message'.</summary>
		public static string fenladex_cloud_lic644_user_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic644_user_message");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic655_user_message_par4'.</summary>
		public static string fenladex_cloud_lic655_user_message_par4(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The par4 suffix belongs to the key. The returned string is not formatted here, so
			// any placeholders in it are left for the caller to fill.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic655_user_message_par4");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic656_user_message_par4'.</summary>
		public static string fenladex_cloud_lic656_user_message_par4(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This accessor takes no format arguments, only the key. Substituting values into a
			// par-suffixed text happens after this method returns.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic656_user_message_par4");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic657_user_message_par4'.</summary>
		public static string fenladex_cloud_lic657_user_message_par4(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This has the same shape as the two accessors above, and only the number in the key
			// tells them apart.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic657_user_message_par4");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic658_user_message'.</summary>
		public static string fenladex_cloud_lic658_user_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic658_user_message");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic724_msg_par2'.</summary>
		public static string fenladex_cloud_lic724_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The msg_par2 keys use a different naming scheme from the user_message_par keys. The
			// literal must keep that exact spelling to find its entry.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic724_msg_par2");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic725_msg_par2'.</summary>
		public static string fenladex_cloud_lic725_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic725_msg_par2");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_lic858_user_message_par1'.</summary>
		public static string fenladex_cloud_lic858_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Any placeholders in the par1 text are returned unfilled. Callers format the result
			// themselves.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_lic858_user_message_par1");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_contract_code'.</summary>
		public static string fenladex_cloud_license_contract_code(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_contract_code");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator'.</summary>
		public static string fenladex_cloud_license_coordinator(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator_email'.</summary>
		public static string fenladex_cloud_license_coordinator_email(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator_email");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator_email_tip'.</summary>
		public static string fenladex_cloud_license_coordinator_email_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator_email_tip");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator_mobile'.</summary>
		public static string fenladex_cloud_license_coordinator_mobile(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator_mobile");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator_mobile_tip'.</summary>
		public static string fenladex_cloud_license_coordinator_mobile_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator_mobile_tip");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator_name'.</summary>
		public static string fenladex_cloud_license_coordinator_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator_name");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator_name_tip'.</summary>
		public static string fenladex_cloud_license_coordinator_name_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator_name_tip");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator_phone'.</summary>
		public static string fenladex_cloud_license_coordinator_phone(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator_phone");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_coordinator_phone_tip'.</summary>
		public static string fenladex_cloud_license_coordinator_phone_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_coordinator_phone_tip");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key'.</summary>
		public static string fenladex_cloud_license_key(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_activation'.</summary>
		public static string fenladex_cloud_license_key_activation(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_activation");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_activation_attempt'.</summary>
		public static string fenladex_cloud_license_key_activation_attempt(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_activation_attempt");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_activation_attempt_par1'.</summary>
		public static string fenladex_cloud_license_key_activation_attempt_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This key and fenladex_cloud_license_key_activation_attempt are distinct entries, and
			// the par1 form is returned unformatted.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_activation_attempt_par1");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_activation_attempts'.</summary>
		public static string fenladex_cloud_license_key_activation_attempts(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The plural key is its own entry, separate from the singular attempt key above.
			// Changing one text never changes the other.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_activation_attempts");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_activation_par1'.</summary>
		public static string fenladex_cloud_license_key_activation_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This is the par1 variant of the activation text. As with the other par keys, nothing
			// is substituted here.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_activation_par1");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_activations'.</summary>
		public static string fenladex_cloud_license_key_activations(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The plural activations key is separate from the singular activation key, so each
			// needs its own entry for every language.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_activations");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_activations_tip'.</summary>
		public static string fenladex_cloud_license_key_activations_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The _tip keys are separate entries from their base keys. A field label and its tip
			// are looked up independently and can fall out of step.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_activations_tip");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_count'.</summary>
		public static string fenladex_cloud_license_key_count(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_count");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_identifier'.</summary>
		public static string fenladex_cloud_license_key_identifier(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_identifier");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_key_par1'.</summary>
		public static string fenladex_cloud_license_key_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This par1 key is unrelated to fenladex_cloud_license_keys below, apart from the shared
			// prefix.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_key_par1");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_keys'.</summary>
		public static string fenladex_cloud_license_keys(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_keys");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_license_product_code'.</summary>
		public static string fenladex_cloud_license_product_code(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_license_product_code");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_licensing'.</summary>
		public static string fenladex_cloud_licensing(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_licensing");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_link_existing_organisation'.</summary>
		public static string fenladex_cloud_link_existing_organisation(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_link_existing_organisation");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_link_existing_organisation_user_message'.</summary>
		public static string fenladex_cloud_link_existing_organisation_user_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_link_existing_organisation_user_message");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_link_later'.</summary>
		public static string fenladex_cloud_link_later(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_link_later");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_link_organisation'.</summary>
		public static string fenladex_cloud_link_organisation(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_link_organisation");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_link_organisation_user_message'.</summary>
		public static string fenladex_cloud_link_organisation_user_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_link_organisation_user_message");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_links_oth_sites'.</summary>
		public static string fenladex_cloud_links_oth_sites(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_links_oth_sites");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_links_oth_sites1'.</summary>
		public static string fenladex_cloud_links_oth_sites1(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The trailing digits in links_oth_sites1 and links_oth_sites2 are part of the key.
			// These are three independent entries and are not indexed by the number.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_links_oth_sites1");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_links_oth_sites2'.</summary>
		public static string fenladex_cloud_links_oth_sites2(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This is the last of the numbered links_oth_sites keys. Adding a third numbered text
			// needs both a new entry and a new accessor.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_links_oth_sites2");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_live'.</summary>
		public static string fenladex_cloud_live(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_live");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_load_dwh'.</summary>
		public static string fenladex_cloud_load_dwh(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_load_dwh");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_local_ip_address'.</summary>
		public static string fenladex_cloud_local_ip_address(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_local_ip_address");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_local_ip_port'.</summary>
		public static string fenladex_cloud_local_ip_port(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_local_ip_port");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_location_within'.</summary>
		public static string fenladex_cloud_location_within(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_location_within");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_log_in'.</summary>
		public static string fenladex_cloud_log_in(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_log_in");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_log_in_sign_up'.</summary>
		public static string fenladex_cloud_log_in_sign_up(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_log_in_sign_up");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_log_in_with_your_credentials_kind_request_message'.</summary>
		public static string fenladex_cloud_log_in_with_your_credentials_kind_request_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Long keys like this one must match the stored key exactly. A single changed word
			// makes this a different key.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_log_in_with_your_credentials_kind_request_message");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_log_on'.</summary>
		public static string fenladex_cloud_log_on(GlobalState owner, ExecutionOptions executionOptions)
		{
			// log_on, log_in and log_out are distinct keys. Swapping one for another still
			// compiles and shows the other text.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_log_on");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_log_on_code'.</summary>
		public static string fenladex_cloud_log_on_code(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_log_on_code");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_log_on_now'.</summary>
		public static string fenladex_cloud_log_on_now(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_log_on_now");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_log_out'.</summary>
		public static string fenladex_cloud_log_out(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_log_out");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_logging_check'.</summary>
		public static string fenladex_cloud_logging_check(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_logging_check");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_logging_line'.</summary>
		public static string fenladex_cloud_logging_line(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_logging_line");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_logging_line_par1'.</summary>
		public static string fenladex_cloud_logging_line_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			// As with the other par1 keys, any placeholders in this text are returned unfilled.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_logging_line_par1");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_login_count'.</summary>
		public static string fenladex_cloud_login_count(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_login_count");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_login_count_tip'.</summary>
		public static string fenladex_cloud_login_count_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The _tip entry is looked up independently from fenladex_cloud_login_count.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_login_count_tip");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_login_email_address'.</summary>
		public static string fenladex_cloud_login_email_address(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_login_email_address");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_login_email_address_tip'.</summary>
		public static string fenladex_cloud_login_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_login_email_address_tip");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_login_page_description'.</summary>
		public static string fenladex_cloud_login_page_description(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_login_page_description");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_login_password'.</summary>
		public static string fenladex_cloud_login_password(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_login_password");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_login_password_tip'.</summary>
		public static string fenladex_cloud_login_password_tip(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The password label and its tip are separate entries, so each must exist for every
			// language shown.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_login_password_tip");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_logius_cor'.</summary>
		public static string fenladex_cloud_logius_cor(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_logius_cor");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_loket'.</summary>
		public static string fenladex_cloud_loket(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_loket");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_loketnl'.</summary>
		public static string fenladex_cloud_loketnl(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This key and fenladex_cloud_loket differ only by the suffix, and each resolves to its
			// own entry.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_loketnl");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_machine_translated_lc'.</summary>
		public static string fenladex_cloud_machine_translated_lc(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_machine_translated_lc");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_made_in_eu'.</summary>
		public static string fenladex_cloud_made_in_eu(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_made_in_eu");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_magento'.</summary>
		public static string fenladex_cloud_magento(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_magento");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_main_sales_email_address'.</summary>
		public static string fenladex_cloud_main_sales_email_address(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This key names contact details, but the value still comes from the translation store
			// and can differ per language. It is not a fixed constant in code.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_main_sales_email_address");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_main_sales_phone'.</summary>
		public static string fenladex_cloud_main_sales_phone(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Like the sales email above, this value is read through the same per-language lookup
			// as every other text here.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_main_sales_phone");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_maintained_by_draritix'.</summary>
		public static string fenladex_cloud_maintained_by_draritix(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_maintained_by_draritix");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_maintenance_planned_par1'.</summary>
		public static string fenladex_cloud_maintenance_planned_par1(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This text's par1 value is not filled in here. The caller supplies whatever the
			// placeholder needs.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_maintenance_planned_par1");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_make_sure_to_check_correct_oauth_message'.</summary>
		public static string fenladex_cloud_make_sure_to_check_correct_oauth_message(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The whole sentence is held under one key. Changing its wording means editing the
			// stored entry, not this method.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_make_sure_to_check_correct_oauth_message");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_male'.</summary>
		public static string fenladex_cloud_male(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_male");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_manage_your_draritix_subscriptions'.</summary>
		public static string fenladex_cloud_manage_your_draritix_subscriptions(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_manage_your_draritix_subscriptions");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_managed_thread_id'.</summary>
		public static string fenladex_cloud_managed_thread_id(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_managed_thread_id");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_managing_director'.</summary>
		public static string fenladex_cloud_managing_director(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_managing_director");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_manual'.</summary>
		public static string fenladex_cloud_manual(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_manual");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_approximate_location'.</summary>
		public static string fenladex_cloud_marketingevent_approximate_location(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_approximate_location");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_check_that_company'.</summary>
		public static string fenladex_cloud_marketingevent_check_that_company(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The marketingevent keys are written without an underscore between marketing and
			// event. A new key in this group must follow that spelling.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_check_that_company");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_code'.</summary>
		public static string fenladex_cloud_marketingevent_code(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_code");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_email'.</summary>
		public static string fenladex_cloud_marketingevent_email(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_email");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_first_name'.</summary>
		public static string fenladex_cloud_marketingevent_first_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_first_name");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_gender'.</summary>
		public static string fenladex_cloud_marketingevent_gender(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_gender");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_draritix_cloud_has'.</summary>
		public static string fenladex_cloud_marketingevent_draritix_cloud_has(GlobalState owner, ExecutionOptions executionOptions)
		{
			// draritix_cloud_has and draritix_cloud_marketing_event below share a prefix but are
			// separate entries.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_draritix_cloud_has");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_draritix_cloud_marketing_event'.</summary>
		public static string fenladex_cloud_marketingevent_draritix_cloud_marketing_event(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This key repeats "marketing_event" with an underscore after the "marketingevent"
			// prefix. Both spellings are part of the literal.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_draritix_cloud_marketing_event");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_ip_address'.</summary>
		public static string fenladex_cloud_marketingevent_ip_address(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_ip_address");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_iuid'.</summary>
		public static string fenladex_cloud_marketingevent_iuid(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_iuid");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_job_title'.</summary>
		public static string fenladex_cloud_marketingevent_job_title(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_job_title");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_kilometers_of'.</summary>
		public static string fenladex_cloud_marketingevent_kilometers_of(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The key names a fragment of a sentence. Any number shown with it is not inserted by
			// this method.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_kilometers_of");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_language'.</summary>
		public static string fenladex_cloud_marketingevent_language(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_language");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_last_name'.</summary>
		public static string fenladex_cloud_marketingevent_last_name(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_last_name");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_location'.</summary>
		public static string fenladex_cloud_marketingevent_location(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_location");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_mobile'.</summary>
		public static string fenladex_cloud_marketingevent_mobile(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_mobile");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_party'.</summary>
		public static string fenladex_cloud_marketingevent_party(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_party");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_phone'.</summary>
		public static string fenladex_cloud_marketingevent_phone(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_phone");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_please_process'.</summary>
		public static string fenladex_cloud_marketingevent_please_process(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This key is separate from the other marketingevent keys, so each one needs its own
			// entry.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_please_process");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_time'.</summary>
		public static string fenladex_cloud_marketingevent_time(GlobalState owner, ExecutionOptions executionOptions)
		{
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_time");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_turn_this_ticket'.</summary>
		public static string fenladex_cloud_marketingevent_turn_this_ticket(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This key is a fixed identifier. Its wording has no effect on behaviour beyond
			// choosing the entry.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_turn_this_ticket");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_marketingevent_within'.</summary>
		public static string fenladex_cloud_marketingevent_within(GlobalState owner, ExecutionOptions executionOptions)
		{
			// marketingevent_within and fenladex_cloud_location_within are two separate keys with the
			// same final word.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_marketingevent_within");
		}

		/// <summary>Local string translation for the requested locale with identifier 'fenladex_cloud_matomo'.</summary>
		public static string fenladex_cloud_matomo(GlobalState owner, ExecutionOptions executionOptions)
		{
			// This is the last accessor shown. Each new key needs an entry in the translation
			// store as well as a method here.
			return TranslationsBase.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_matomo");
		}


	}
}
