/*
 * Exposes user-interface texts as read-only string properties on the partial Translations class.
 * Each property fetches its text by calling GetTranslation, inherited from TranslationsBase, with
 * a key string identical to the property's own name. This part declares no fields and keeps no
 * state, so every read of a property makes a fresh GetTranslation call. Any caching, language
 * choice or handling of unknown keys is decided by GetTranslation, not here. Callers refer to
 * texts by property name, so a misspelt name fails at compile time, whereas a misspelt key string
 * inside a getter does not.
 */
using Draritix.Data;
using Draritix.Configuration;

namespace Draritix.Producer.Data
{
	public partial class Translations : TranslationsBase
	{
		/// <summary>
		/// The key literal matches the property name character for character. Renaming a property
		/// without changing its literal, or the reverse, changes which key is looked up while
		/// callers keep compiling. New entries should copy this one-line shape with name and key
		/// kept equal.
		/// </summary>
		public string fenladex_web_functions { get { return GetTranslation("fenladex_web_functions"); }}
		public string fenladex_web_draritix_logo_supertip { get { return GetTranslation("fenladex_web_draritix_logo_supertip"); }}
		public string fenladex_web_log_off_supertip { get { return GetTranslation("fenladex_web_log_off_supertip"); }}
		/// <summary>
		/// Singular and plural forms, such as this one and the next, are separate keys that are
		/// looked up independently. No property derives one form from the other.
		/// </summary>
		public string fenladex_web_menu_function { get { return GetTranslation("fenladex_web_menu_function"); }}
		public string fenladex_web_menu_functions { get { return GetTranslation("fenladex_web_menu_functions"); }}
		public string fenladex_web_preferences_supertip { get { return GetTranslation("fenladex_web_preferences_supertip"); }}
		public string fenladex_web_relation { get { return GetTranslation("fenladex_web_relation"); }}
		public string fenladex_web_relations { get { return GetTranslation("fenladex_web_relations"); }}
		public string fenladex_web_search_button_supertip { get { return GetTranslation("fenladex_web_search_button_supertip"); }}
		public string fenladex_web_server { get { return GetTranslation("fenladex_web_server"); }}
		public string fenladex_webservice_cache { get { return GetTranslation("fenladex_webservice_cache"); }}
		public string fenladex_webservice_caches { get { return GetTranslation("fenladex_webservice_caches"); }}
		/// <summary>
		/// These three supertip properties each return one fixed key's text. Choosing between the
		/// auto, disabled and enabled variants is left to the caller.
		/// </summary>
		public string fenladex_webservice_compression_auto_supertip { get { return GetTranslation("fenladex_webservice_compression_auto_supertip"); }}
		public string fenladex_webservice_compression_disabled_supertip { get { return GetTranslation("fenladex_webservice_compression_disabled_supertip"); }}
		public string fenladex_webservice_compression_enabled_supertip { get { return GetTranslation("fenladex_webservice_compression_enabled_supertip"); }}
		public string fenladex_webservice_connection_sc { get { return GetTranslation("fenladex_webservice_connection_sc"); }}
		public string fenladex_web_ui { get { return GetTranslation("fenladex_web_ui"); }}
		public string fenladex_web_uis { get { return GetTranslation("fenladex_web_uis"); }}
		public string fenladex_web_user_account_supertip { get { return GetTranslation("fenladex_web_user_account_supertip"); }}
		/// <summary>
		/// Language names are ordinary keys here, read through the same GetTranslation call as
		/// every other property, with no special handling.
		/// </summary>
		public string fenladex_welsh { get { return GetTranslation("fenladex_welsh"); }}
		public string fenladex_western_frisian { get { return GetTranslation("fenladex_western_frisian"); }}
		public string fenladex_window { get { return GetTranslation("fenladex_window"); }}
		public string fenladex_windows_authentication { get { return GetTranslation("fenladex_windows_authentication"); }}
		public string fenladex_window_title { get { return GetTranslation("fenladex_window_title"); }}
		public string fenladex_wizard_back { get { return GetTranslation("fenladex_wizard_back"); }}
		public string fenladex_wizard_cancel { get { return GetTranslation("fenladex_wizard_cancel"); }}
		public string fenladex_wizard_finish { get { return GetTranslation("fenladex_wizard_finish"); }}
		public string fenladex_wizard_next { get { return GetTranslation("fenladex_wizard_next"); }}
		public string fenladex_wizards { get { return GetTranslation("fenladex_wizards"); }}
		public string fenladex_wolof { get { return GetTranslation("fenladex_wolof"); }}
		public string fenladex_word { get { return GetTranslation("fenladex_word"); }}
		public string fenladex_word_count { get { return GetTranslation("fenladex_word_count"); }}
		/// <summary>
		/// The cache, cache details and cache list texts are three independent keys. Changing one
		/// leaves the other two untouched.
		/// </summary>
		public string fenladex_ws_cache { get { return GetTranslation("fenladex_ws_cache"); }}
		public string fenladex_ws_cache_details { get { return GetTranslation("fenladex_ws_cache_details"); }}
		public string fenladex_ws_cache_list { get { return GetTranslation("fenladex_ws_cache_list"); }}
		/// <summary>
		/// Although the name resembles a web address, the returned value is whatever GetTranslation
		/// yields for this key. Nothing in the getter builds or checks an address.
		/// </summary>
		public string fenladex_www_draritix_com { get { return GetTranslation("fenladex_www_draritix_com"); }}
		public string fenladex_x { get { return GetTranslation("fenladex_x"); }}
		public string fenladex_xhosa { get { return GetTranslation("fenladex_xhosa"); }}
		public string fenladex_xml { get { return GetTranslation("fenladex_xml"); }}
		public string fenladex_xml_with_file_pattern { get { return GetTranslation("fenladex_xml_with_file_pattern"); }}
		/// <summary>
		/// The x, y and z offset properties and the single-letter x, y and z properties are six
		/// distinct keys, each with its own lookup.
		/// </summary>
		public string fenladex_x_offset { get { return GetTranslation("fenladex_x_offset"); }}
		public string fenladex_xpath_query { get { return GetTranslation("fenladex_xpath_query"); }}
		public string fenladex_y { get { return GetTranslation("fenladex_y"); }}
		public string fenladex_yes { get { return GetTranslation("fenladex_yes"); }}
		public string fenladex_yiddish { get { return GetTranslation("fenladex_yiddish"); }}
		public string fenladex_y_offset { get { return GetTranslation("fenladex_y_offset"); }}
		public string fenladex_yoruba { get { return GetTranslation("fenladex_yoruba"); }}
		/// <summary>
		/// The key keeps the suffix exactly as written. Any filling of placeholders in the returned
		/// text would have to be done by the caller, since this getter returns the looked-up string
		/// unchanged.
		/// </summary>
		public string fenladex_you_are_logged_in_par1 { get { return GetTranslation("fenladex_you_are_logged_in_par1"); }}
		public string fenladex_your_email_address_for_feedback { get { return GetTranslation("fenladex_your_email_address_for_feedback"); }}
		public string fenladex_your_feedback { get { return GetTranslation("fenladex_your_feedback"); }}
		public string fenladex_your_feedback_was_received { get { return GetTranslation("fenladex_your_feedback_was_received"); }}
		public string fenladex_your_name { get { return GetTranslation("fenladex_your_name"); }}
		public string fenladex_z { get { return GetTranslation("fenladex_z"); }}
		public string fenladex_zhuang { get { return GetTranslation("fenladex_zhuang"); }}
		public string fenladex_z_offset { get { return GetTranslation("fenladex_z_offset"); }}
		/// <summary>
		/// The final entry follows the same pattern: one GetTranslation call per read, with the
		/// property name as the key.
		/// </summary>
		public string fenladex_zulu { get { return GetTranslation("fenladex_zulu"); }}
	}
}
