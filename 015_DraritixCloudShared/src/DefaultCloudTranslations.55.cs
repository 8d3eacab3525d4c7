using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Draritix.Basics;
using Draritix.Data;





namespace Draritix.Cloud.Shared
{
/// <summary>
///   Provides access to translatable instructions.
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{
	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_blocked_until_utc’.<br/>
	///   Default: “Blocked until (UTC): {0}<br/>
///”
	/// </summary>
	public static string fenladex_cloud_blocked_until_utc(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The default holds a {0} placeholder that this method leaves unfilled; callers format the
		// returned text with the time themselves.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_blocked_until_utc");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_admin_container_images_description’.<br/>
	///   Default: “Container Images are Docker container images usable as compute pools.”
	/// </summary>
	public static string fenladex_cloud_dashboard_admin_container_images_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Every plain accessor in this class only forwards its key; the key string must match the
		// stored translation key exactly, or the lookup cannot find it.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_admin_container_images_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_admin_deliverables_description’.<br/>
	///   Default: “Deliverables list all individual files and/or nuget packages which together form a full release.”
	/// </summary>
	public static string fenladex_cloud_dashboard_admin_deliverables_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_admin_deliverables_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_admin_download_log_description’.<br/>
	///   Default: “Download Log reflects all downloads which occured based upon download requests.”
	/// </summary>
	public static string fenladex_cloud_dashboard_admin_download_log_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_admin_download_log_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_admin_downloads_description’.<br/>
	///   Default: “Downloads describe the downloadable bundles based upon individual deliverables as part of a release.”
	/// </summary>
	public static string fenladex_cloud_dashboard_admin_downloads_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_admin_downloads_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_admin_removals_description’.<br/>
	///   Default: “Removals list all files and/or nuget packages which where removed from previous releases and should be uninstalled for a proper upgrade.”
	/// </summary>
	public static string fenladex_cloud_dashboard_admin_removals_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_admin_removals_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_admin_settings_description’.<br/>
	///   Default: “Settings contain (hopefully) seldom changed parameters.”
	/// </summary>
	public static string fenladex_cloud_dashboard_admin_settings_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_admin_settings_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_admin_short_links_description’.<br/>
	///   Default: “Short Links show all short links aka the Short URL Service.”
	/// </summary>
	public static string fenladex_cloud_dashboard_admin_short_links_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_admin_short_links_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_admin_user_messages_description’.<br/>
	///   Default: “User Messages contain (hopefully) seldom changed messages for individual users.”
	/// </summary>
	public static string fenladex_cloud_dashboard_admin_user_messages_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_admin_user_messages_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_application_sessions_description’.<br/>
	///   Default: “Application Sessions show a history of succesfully authenticated user sessions.”
	/// </summary>
	public static string fenladex_cloud_dashboard_application_sessions_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_application_sessions_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_installations_description’.<br/>
	///   Default: “Installations reflect all installations.”
	/// </summary>
	public static string fenladex_cloud_dashboard_installations_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_installations_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_draritix_users_description’.<br/>
	///   Default: “Draritix Users are users active in-house for Draritix.”
	/// </summary>
	public static string fenladex_cloud_dashboard_draritix_users_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_draritix_users_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_ip_address_blocks_description’.<br/>
	///   Default: “IP Address Blocks contain (hopefully) seldom changed security settings for blocking automated access towards endpoints.”
	/// </summary>
	public static string fenladex_cloud_dashboard_ip_address_blocks_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_ip_address_blocks_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_ip_validations_description’.<br/>
	///   Default: “IP Validations show individual validations and the count of validations per IP address.”
	/// </summary>
	public static string fenladex_cloud_dashboard_ip_validations_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_ip_validations_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dashboard_mail_templates_description’.<br/>
	///   Default: “Mail Templates enable customization of outgoing mail.”
	/// </summary>
	public static string fenladex_cloud_dashboard_mail_templates_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_mail_templates_description");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_database_role’.<br/>
	///   Default: “Database Role”
	/// </summary>
	public static string fenladex_cloud_database_role(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_database_role");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_database_role_tip’.<br/>
	///   Default: “A database role to which login will be granted upon each new session”
	/// </summary>
	public static string fenladex_cloud_database_role_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_database_role_tip");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dla_select_all_too_many’.<br/>
	///   Default: “The SELECT ALL option accepts 1000 devices at most.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dla_select_all_too_many(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The limit of 1000 appears only in this text; changing the limit elsewhere does not
		// change this wording.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dla_select_all_too_many");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dla_short_link_route_par2’.<br/>
	///   Default: “You will be redirected for further routing in {0} seconds.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dla_short_link_route_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Returned with {0} unfilled; the caller supplies the number of seconds before the
		// redirect.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dla_short_link_route_par2");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dvr152_user_message’.<br/>
	///   Default: “There is no user with the given email address or user log on code.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dvr152_user_message(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dvr152_user_message");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dvr155_user_message_par1’.<br/>
	///   Default: “Table does not exist: {0}<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dvr155_user_message_par1(GlobalState owner, ExecutionOptions executionOptions, Object tab)
	{
	    // The translated text is looked up first and only then filled in, so each language's own
	    // wording and placeholder order is kept; "tab" replaces {0}, e.g. the default becomes
	    // "Table does not exist: Orders" for tab "Orders".
	    return
	        StringifyFormat.FormatSafe(
			TranslationsBase.GetTranslationOfKey(owner, executionOptions, 
			"fenladex_cloud_dvr155_user_message_par1"),
				tab);
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dvr158_user_message_par1’.<br/>
	///   Default: “Table does not exist because the alias ‘{0}’ is not configured<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dvr158_user_message_par1(GlobalState owner, ExecutionOptions executionOptions, Object alias)
	{
	    // The alias is filled in after lookup, so a translation may move the quoted {0} anywhere
	    // in its sentence without changing callers.
	    return
	        StringifyFormat.FormatSafe(
			TranslationsBase.GetTranslationOfKey(owner, executionOptions, 
			"fenladex_cloud_dvr158_user_message_par1"),
				alias);
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dvr163_user_message_par2’.<br/>
	///   Default: “Table does not exist with kind {0}: {1}<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dvr163_user_message_par2(GlobalState owner, ExecutionOptions executionOptions, Object kind, Object tab)
	{
	    // The arguments are handed over in the order kind, tab, which fixes kind as {0} and tab as
	    // {1}; a translation that swaps the two placeholders still gets the right values, but
	    // swapping the arguments here would swap them in every language.
	    return
	        StringifyFormat.FormatSafe(
			TranslationsBase.GetTranslationOfKey(owner, executionOptions, 
			"fenladex_cloud_dvr163_user_message_par2"),
				kind, tab);
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dvr164_user_message_par1’.<br/>
	///   Default: “Destination with remote name ‘{0}’ is not configured.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dvr164_user_message_par1(GlobalState owner, ExecutionOptions executionOptions, Object name)
	{
	    // The name is filled in after lookup, the same way as the other single-value messages in
	    // this class.
	    return
	        StringifyFormat.FormatSafe(
			TranslationsBase.GetTranslationOfKey(owner, executionOptions, 
			"fenladex_cloud_dvr164_user_message_par1"),
				name);
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_firebird’.<br/>
	///   Default: “Firebird”
	/// </summary>
	public static string fenladex_cloud_firebird(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_firebird");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_firebird_database_tip’.<br/>
	///   Default: “database path and file name with a .fdb extention”
	/// </summary>
	public static string fenladex_cloud_firebird_database_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_firebird_database_tip");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_firebird_host_name_missing’.<br/>
	///   Default: “Host name is missing”
	/// </summary>
	public static string fenladex_cloud_firebird_host_name_missing(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_firebird_host_name_missing");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_firebird_port_number_invalid_par1’.<br/>
	///   Default: “Port number valid only between 1024 and 49151: {0}<br/>
///”
	/// </summary>
	public static string fenladex_cloud_firebird_port_number_invalid_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Despite the "_par1" suffix, this method takes no value and returns the text with {0}
		// still in it; a caller must fill in the rejected port number itself.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_firebird_port_number_invalid_par1");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_firebird_semicolon_not_allowed_par1’.<br/>
	///   Default: “Semicolon not allowed: {0}<br/>
///”
	/// </summary>
	public static string fenladex_cloud_firebird_semicolon_not_allowed_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Returned with {0} unfilled; the caller supplies the rejected text when formatting it.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_firebird_semicolon_not_allowed_par1");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_ip_address_block_par1’.<br/>
	///   Default: “Block #{0}”
	/// </summary>
	public static string fenladex_cloud_ip_address_block_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Returned with {0} unfilled; the caller fills in the block number, so "Block #{0}"
		// becomes "Block #3" for block 3.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_ip_address_block_par1");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_ip_address_blocks’.<br/>
	///   Default: “IP Address Blocks”
	/// </summary>
	public static string fenladex_cloud_ip_address_blocks(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_ip_address_blocks");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_ip_address_blocks_hint’.<br/>
	///   Default: “leave empty on first use to protect screens against email enumeration; choose a name next time you manage blocks<br/>
///”
	/// </summary>
	public static string fenladex_cloud_ip_address_blocks_hint(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_ip_address_blocks_hint");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_iwid_from_cookie’.<br/>
	///   Default: “Internal warehouse id (usually taken from cookie)”
	/// </summary>
	public static string fenladex_cloud_iwid_from_cookie(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_iwid_from_cookie");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_lcr827_user_message’.<br/>
	///   Default: “A log on code is required.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_lcr827_user_message(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_lcr827_user_message");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_lcr828_user_message’.<br/>
	///   Default: “A log on code has already been sent with an expiration date yet to come.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_lcr828_user_message(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_lcr828_user_message");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_lightbox_close’.<br/>
	///   Default: “Close (Esc)<br/>
///”
	/// </summary>
	public static string fenladex_cloud_lightbox_close(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_lightbox_close");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_lightbox_next’.<br/>
	///   Default: “Next ▶<br/>
///”
	/// </summary>
	public static string fenladex_cloud_lightbox_next(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_lightbox_next");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_lightbox_previous’.<br/>
	///   Default: “◀ Previous<br/>
///”
	/// </summary>
	public static string fenladex_cloud_lightbox_previous(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_lightbox_previous");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_columns’.<br/>
	///   Default: “Columns”
	/// </summary>
	public static string fenladex_cloud_list_columns(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_columns");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_columns_automatic’.<br/>
	///   Default: “Displayed columns are automatically saved and restored upon future list use”
	/// </summary>
	public static string fenladex_cloud_list_columns_automatic(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_columns_automatic");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_columns_hidden_for_room’.<br/>
	///   Default: “Some columns are automatically hidden to make optimal use of the available screen width.”
	/// </summary>
	public static string fenladex_cloud_list_columns_hidden_for_room(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_columns_hidden_for_room");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_columns_tip’.<br/>
	///   Default: “check the checkbox to display, press shift key to enlarge selection<br/>
///”
	/// </summary>
	public static string fenladex_cloud_list_columns_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_columns_tip");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_filter’.<br/>
	///   Default: “Filter”
	/// </summary>
	public static string fenladex_cloud_list_filter(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_filter");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_filter_add’.<br/>
	///   Default: “Add selected filter”
	/// </summary>
	public static string fenladex_cloud_list_filter_add(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_filter_add");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_filter_column’.<br/>
	///   Default: “Column”
	/// </summary>
	public static string fenladex_cloud_list_filter_column(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_filter_column");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_filter_condition’.<br/>
	///   Default: “Condition”
	/// </summary>
	public static string fenladex_cloud_list_filter_condition(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_filter_condition");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_filter_remove’.<br/>
	///   Default: “Remove/clear selected filter”
	/// </summary>
	public static string fenladex_cloud_list_filter_remove(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_filter_remove");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_filter_value’.<br/>
	///   Default: “Value”
	/// </summary>
	public static string fenladex_cloud_list_filter_value(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_filter_value");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_filters_clear’.<br/>
	///   Default: “Clear all filters”
	/// </summary>
	public static string fenladex_cloud_list_filters_clear(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_filters_clear");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_last_4_days’.<br/>
	///   Default: “«last 4 days»”
	/// </summary>
	public static string fenladex_cloud_list_last_4_days(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_last_4_days");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_before’.<br/>
	///   Default: “before”
	/// </summary>
	public static string fenladex_cloud_list_op_before(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_before");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_ct’.<br/>
	///   Default: “contains”
	/// </summary>
	public static string fenladex_cloud_list_op_ct(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_ct");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_eq’.<br/>
	///   Default: “exactly equal to textual value”
	/// </summary>
	public static string fenladex_cloud_list_op_eq(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_eq");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_from’.<br/>
	///   Default: “from and including”
	/// </summary>
	public static string fenladex_cloud_list_op_from(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_from");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_ge’.<br/>
	///   Default: “greater than or equal”
	/// </summary>
	public static string fenladex_cloud_list_op_ge(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_ge");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_gt’.<br/>
	///   Default: “greater than”
	/// </summary>
	public static string fenladex_cloud_list_op_gt(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_gt");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_le’.<br/>
	///   Default: “less than or equal”
	/// </summary>
	public static string fenladex_cloud_list_op_le(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_le");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_lt’.<br/>
	///   Default: “less than”
	/// </summary>
	public static string fenladex_cloud_list_op_lt(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_lt");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_nct’.<br/>
	///   Default: “does not contain”
	/// </summary>
	public static string fenladex_cloud_list_op_nct(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_nct");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_neq’.<br/>
	///   Default: “not equal to numerical (whole or decimal) value”
	/// </summary>
	public static string fenladex_cloud_list_op_neq(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_neq");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_on’.<br/>
	///   Default: “on or after”
	/// </summary>
	public static string fenladex_cloud_list_op_on(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_on");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_op_sw’.<br/>
	///   Default: “starts with”
	/// </summary>
	public static string fenladex_cloud_list_op_sw(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_op_sw");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_search_tip’.<br/>
	///   Default: “words separated by space to search for; plus, minus and no sign are allowed; wildcard character % allowed; term surrounded by " allowed; value clears search results and filter”
	/// </summary>
	public static string fenladex_cloud_list_search_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_search_tip");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_searching’.<br/>
	///   Default: “Searching”
	/// </summary>
	public static string fenladex_cloud_list_searching(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_searching");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_sort’.<br/>
	///   Default: “Sort”
	/// </summary>
	public static string fenladex_cloud_list_sort(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_sort");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_sort_ascending’.<br/>
	///   Default: “Ascending”
	/// </summary>
	public static string fenladex_cloud_list_sort_ascending(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_sort_ascending");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_list_sort_descending’.<br/>
	///   Default: “Descending”
	/// </summary>
	public static string fenladex_cloud_list_sort_descending(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_list_sort_descending");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_log_on_code_label’.<br/>
	///   Default: “log on code”
	/// </summary>
	public static string fenladex_cloud_log_on_code_label(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_log_on_code_label");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_logon_state’.<br/>
	///   Default: “Log On State”
	/// </summary>
	public static string fenladex_cloud_logon_state(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_logon_state");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_logon_state_anonymous’.<br/>
	///   Default: “anonymous”
	/// </summary>
	public static string fenladex_cloud_logon_state_anonymous(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_logon_state_anonymous");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_logon_state_authenticated’.<br/>
	///   Default: “authenticated”
	/// </summary>
	public static string fenladex_cloud_logon_state_authenticated(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_logon_state_authenticated");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_logon_state_known_visitor’.<br/>
	///   Default: “known visitor”
	/// </summary>
	public static string fenladex_cloud_logon_state_known_visitor(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_logon_state_known_visitor");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_logon_state_refused’.<br/>
	///   Default: “refused”
	/// </summary>
	public static string fenladex_cloud_logon_state_refused(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_logon_state_refused");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_menu_search_synonyms_ip_address_blocks’.<br/>
	///   Default: “block”
	/// </summary>
	public static string fenladex_cloud_menu_search_synonyms_ip_address_blocks(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_menu_search_synonyms_ip_address_blocks");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_api_token’.<br/>
	///   Default: “MoneyBird API Token”
	/// </summary>
	public static string fenladex_cloud_moneybird_api_token(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_api_token");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_api_token_missing’.<br/>
	///   Default: “API token for MoneyBird is missing”
	/// </summary>
	public static string fenladex_cloud_moneybird_api_token_missing(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_api_token_missing");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_draritix_app_unavailable’.<br/>
	///   Default: “The Draritix MoneyBird app is not valid/available and/or not installed for this administration/company.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_moneybird_draritix_app_unavailable(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_draritix_app_unavailable");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_log_on_api_token’.<br/>
	///   Default: “API Token”
	/// </summary>
	public static string fenladex_cloud_moneybird_log_on_api_token(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_log_on_api_token");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_log_on_api_token_tip’.<br/>
	///   Default: “since you only use your own MoneyBird app, generate your static API token”
	/// </summary>
	public static string fenladex_cloud_moneybird_log_on_api_token_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_log_on_api_token_tip");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_log_on_draritix_app’.<br/>
	///   Default: “This administration/company already has a MoneyBird app from Draritix installed.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_moneybird_log_on_draritix_app(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_log_on_draritix_app");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_log_on_draritix_app_tip’.<br/>
	///   Default: “each administration/company has only one MoneyBird app, so just log on so you can detect a decision error before registration<br/>
///”
	/// </summary>
	public static string fenladex_cloud_moneybird_log_on_draritix_app_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_log_on_draritix_app_tip");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_log_on_method’.<br/>
	///   Default: “MoneyBird Log On Method”
	/// </summary>
	public static string fenladex_cloud_moneybird_log_on_method(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_log_on_method");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_log_on_own_app’.<br/>
	///   Default: “You installed also installed your own private MoneyBird app which delegates OAuth to Draritix for security reasons:<br/>
///https://github.com/MoneyBird/integraties/tree/master/custom_app_templates”
	/// </summary>
	public static string fenladex_cloud_moneybird_log_on_own_app(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_log_on_own_app");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_log_on_own_app_tip_par1’.<br/>
	///   Default: “you must enter a client id &amp;amp; secret from your MoneyBird app with {0}<br/>
///”
	/// </summary>
	public static string fenladex_cloud_moneybird_log_on_own_app_tip_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Returned with {0} unfilled; the caller must format it before showing it.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_log_on_own_app_tip_par1");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_moneybird_own_app_incomplete’.<br/>
	///   Default: “The MoneyBird app is incomplete.<br/>
///There is a client id but no secret or the other way around.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_moneybird_own_app_incomplete(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_moneybird_own_app_incomplete");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_new_data_container_firebird’.<br/>
	/// </summary>
	public static string fenladex_cloud_new_data_container_firebird(GlobalState owner, ExecutionOptions executionOptions)
	{
		// This key has no default text shown, so what the user sees depends entirely on the stored
		// translations.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_new_data_container_firebird");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_new_database_firebird’.<br/>
	///   Default: “New database on ‘{0}’”
	/// </summary>
	public static string fenladex_cloud_new_database_firebird(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The default contains {0} but this method takes no value, so the caller must fill it in.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_new_database_firebird");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_draritix_app_unavailable’.<br/>
	///   Default: “The Draritix Nmbrs REST app is not valid/available and/or not installed for this account platform.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_draritix_app_unavailable(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_draritix_app_unavailable");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_log_on_draritix_app’.<br/>
	///   Default: “Draritix Nmbrs REST App”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_log_on_draritix_app(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_log_on_draritix_app");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_log_on_draritix_app_tip’.<br/>
	///   Default: “each account platform has only one Nmbrs REST app, so just log on so you can detect a decision error before registration<br/>
///”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_log_on_draritix_app_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_log_on_draritix_app_tip");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_log_on_method’.<br/>
	///   Default: “Nmbrs REST Log On Method”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_log_on_method(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_log_on_method");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_log_on_own_app’.<br/>
	///   Default: “You installed your own private Nmbrs REST app which requires using your own subscription key:<br/>
///https://formsapp.nmbrs.nl/RESTexplorer/”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_log_on_own_app(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_log_on_own_app");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_log_on_own_app_tip_par1’.<br/>
	///   Default: “you must enter a subscription key from your Nmbrs REST app with {0}<br/>
///”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_log_on_own_app_tip_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Returned with {0} unfilled; the caller must format it before showing it.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_log_on_own_app_tip_par1");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_own_app_incomplete’.<br/>
	///   Default: “The Nmbrs REST app is incomplete.<br/>
///There is no subscription key.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_own_app_incomplete(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_own_app_incomplete");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_subscription_key’.<br/>
	///   Default: “Subscription Key”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_subscription_key(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_subscription_key");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_subscription_key_invalid’.<br/>
	///   Default: “this is not a valid subscription key; it must contain a valid SSO credential and a web service user”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_subscription_key_invalid(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_subscription_key_invalid");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_nmbrs_rest_subscription_key_tip’.<br/>
	///   Default: “Nmbrs requires that you create your own REST App to use the API:<br/>
///https://formsapp.nmbrs.nl/RESTexplorer/<br/>
///<br/>
///After creation, you will be able to fetch the subscription key.<br/>
///<br/>
///”
	/// </summary>
	public static string fenladex_cloud_nmbrs_rest_subscription_key_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_nmbrs_rest_subscription_key_tip");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_notubiz’.<br/>
	///   Default: “Notubiz”
	/// </summary>
	public static string fenladex_cloud_notubiz(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_notubiz");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_outbound_mail’.<br/>
	///   Default: “Outbound Mail”
	/// </summary>
	public static string fenladex_cloud_outbound_mail(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_outbound_mail");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_pool_identity_offered’.<br/>
	///   Default: “You offered a recognition for further analysis:<br/>
///{0}<br/>
///<br/>
///”
	/// </summary>
	public static string fenladex_cloud_pool_identity_offered(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The default contains {0} but nothing is filled in here; the caller supplies the offered
		// value.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_pool_identity_offered");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_prg_buffer’.<br/>
	///   Default: “Buffer”
	/// </summary>
	public static string fenladex_cloud_prg_buffer(GlobalState owner, ExecutionOptions executionOptions)
	{
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_prg_buffer");
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_prg_buffer_detail_par2’.<br/>
	///   Default: “Character count: {0}<br/>
///Estimated token count: {1}<br/>
///<br/>
///”
	/// </summary>
	public static string fenladex_cloud_prg_buffer_detail_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The "_par2" text holds {0} and {1}, in that order character count then estimated token
		// count, and both are left for the caller to fill in.
		return TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_prg_buffer_detail_par2");
	}

}
}
