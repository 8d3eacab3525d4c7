/*
 * Supplies translation keys as read-only string properties on the partial TranslationKeys class,
 * which implements ITranslationKeys. Each getter returns a string literal spelled the same as its
 * property, so a caller reads a key through a compile-checked member instead of typing the
 * literal. The properties hold no state and need no call order. C# interns string literals, so
 * repeated reads of a property yield one shared instance. Only the spelling ties a literal to its
 * property name, so renaming one leaves the other unchanged.
 */
using Draritix.Data;

namespace Draritix.Producer.Data {
  public partial class TranslationKeys: ITranslationKeys {
// generated code
    public string fenladex_viwatr211_documentation {
      // The getter computes nothing and returns the literal directly, so reading it cannot fail or
      // return null.
      get
      {
	      return "fenladex_viwatr211_documentation";
      }
    } // fenladex_viwatr211_documentation
    /// <summary>
    /// Keys come in pairs that share the viwatr211 part and differ by suffix, _documentation above
    /// and _user_message here, and each member of a pair is its own key with its own literal.
    /// </summary>
    public string fenladex_viwatr211_user_message {
      get
      {
	      return "fenladex_viwatr211_user_message";
      }
    } // fenladex_viwatr211_user_message
    public string fenladex_viwatr212_documentation {
      get
      {
	      return "fenladex_viwatr212_documentation";
      }
    } // fenladex_viwatr212_documentation
    public string fenladex_viwatr212_user_message {
      get
      {
	      return "fenladex_viwatr212_user_message";
      }
    } // fenladex_viwatr212_user_message
    public string fenladex_viwatr213_documentation {
      get
      {
	      return "fenladex_viwatr213_documentation";
      }
    } // fenladex_viwatr213_documentation
    public string fenladex_viwatr213_user_message {
      get
      {
	      return "fenladex_viwatr213_user_message";
      }
    } // fenladex_viwatr213_user_message
    /// <summary>
    /// The number in these names exists only inside the literal, so the jump from 213 to 242 has no
    /// effect in code, since no getter counts or orders keys.
    /// </summary>
    public string fenladex_viwatr242_documentation {
      get
      {
	      return "fenladex_viwatr242_documentation";
      }
    } // fenladex_viwatr242_documentation
    public string fenladex_viwatr242_user_message {
      get
      {
	      return "fenladex_viwatr242_user_message";
      }
    } // fenladex_viwatr242_user_message
    public string fenladex_viwatr251_documentation {
      get
      {
	      return "fenladex_viwatr251_documentation";
      }
    } // fenladex_viwatr251_documentation
    public string fenladex_viwatr251_user_message {
      get
      {
	      return "fenladex_viwatr251_user_message";
      }
    } // fenladex_viwatr251_user_message
    /// <summary>
    /// fenladex_viw_id and fenladex_viw_ids below are two distinct keys; the plural is a separate
    /// literal, not built from the singular by adding a suffix at run time.
    /// </summary>
    public string fenladex_viw_id {
      get
      {
	      return "fenladex_viw_id";
      }
    } // fenladex_viw_id
    public string fenladex_viw_ids {
      get
      {
	      return "fenladex_viw_ids";
      }
    } // fenladex_viw_ids
    /// <summary>
    /// From here on, keys stand alone with no _documentation or _user_message partner, each backed
    /// by a single getter.
    /// </summary>
    public string fenladex_volapuk {
      get
      {
	      return "fenladex_volapuk";
      }
    } // fenladex_volapuk
    public string fenladex_walloon {
      get
      {
	      return "fenladex_walloon";
      }
    } // fenladex_walloon
    public string fenladex_wce {
      get
      {
	      return "fenladex_wce";
      }
    } // fenladex_wce
    /// <summary>
    /// This pair follows the same _documentation and _user_message pattern as the viwatr pairs
    /// above, with wceatr219 as the shared part.
    /// </summary>
    public string fenladex_wceatr219_documentation {
      get
      {
	      return "fenladex_wceatr219_documentation";
      }
    } // fenladex_wceatr219_documentation
    public string fenladex_wceatr219_user_message {
      get
      {
	      return "fenladex_wceatr219_user_message";
      }
    } // fenladex_wceatr219_user_message
    public string fenladex_web_cache {
      get
      {
	      return "fenladex_web_cache";
      }
    } // fenladex_web_cache
    public string fenladex_web_caches {
      get
      {
	      return "fenladex_web_caches";
      }
    } // fenladex_web_caches
    /// <summary>
    /// Keys ending in _supertip are spread among the other web keys rather than grouped, and their
    /// position in the file does not change what any getter returns.
    /// </summary>
    public string fenladex_web_edit_profile_supertip {
      get
      {
	      return "fenladex_web_edit_profile_supertip";
      }
    } // fenladex_web_edit_profile_supertip
    public string fenladex_web_favorites_supertip {
      get
      {
	      return "fenladex_web_favorites_supertip";
      }
    } // fenladex_web_favorites_supertip
    public string fenladex_web_function {
      get
      {
	      return "fenladex_web_function";
      }
    } // fenladex_web_function
    /// <summary>
    /// web_function and web_functions, like web_menu_function(s), web_relation(s) and web_ui(s),
    /// come as singular and plural pairs of independent keys, each with its own literal.
    /// </summary>
    public string fenladex_web_functions {
      get
      {
	      return "fenladex_web_functions";
      }
    } // fenladex_web_functions
    public string fenladex_web_draritix_logo_supertip {
      get
      {
	      return "fenladex_web_draritix_logo_supertip";
      }
    } // fenladex_web_draritix_logo_supertip
    public string fenladex_web_log_off_supertip {
      get
      {
	      return "fenladex_web_log_off_supertip";
      }
    } // fenladex_web_log_off_supertip
    public string fenladex_web_menu_function {
      get
      {
	      return "fenladex_web_menu_function";
      }
    } // fenladex_web_menu_function
    public string fenladex_web_menu_functions {
      get
      {
	      return "fenladex_web_menu_functions";
      }
    } // fenladex_web_menu_functions
    public string fenladex_web_preferences_supertip {
      get
      {
	      return "fenladex_web_preferences_supertip";
      }
    } // fenladex_web_preferences_supertip
    public string fenladex_web_relation {
      get
      {
	      return "fenladex_web_relation";
      }
    } // fenladex_web_relation
    public string fenladex_web_relations {
      get
      {
	      return "fenladex_web_relations";
      }
    } // fenladex_web_relations
    public string fenladex_web_search_button_supertip {
      get
      {
	      return "fenladex_web_search_button_supertip";
      }
    } // fenladex_web_search_button_supertip
    public string fenladex_web_server {
      get
      {
	      return "fenladex_web_server";
      }
    } // fenladex_web_server
    /// <summary>
    /// webservice_cache and web_cache differ only in the webservice part; because each returns a
    /// different literal, using one in place of the other silently selects another key instead of
    /// causing an error.
    /// </summary>
    public string fenladex_webservice_cache {
      get
      {
	      return "fenladex_webservice_cache";
      }
    } // fenladex_webservice_cache
    public string fenladex_webservice_caches {
      get
      {
	      return "fenladex_webservice_caches";
      }
    } // fenladex_webservice_caches
    /// <summary>
    /// The three compression keys differ only in their auto, disabled and enabled part, and each
    /// one is a separate key.
    /// </summary>
    public string fenladex_webservice_compression_auto_supertip {
      get
      {
	      return "fenladex_webservice_compression_auto_supertip";
      }
    } // fenladex_webservice_compression_auto_supertip
    public string fenladex_webservice_compression_disabled_supertip {
      get
      {
	      return "fenladex_webservice_compression_disabled_supertip";
      }
    } // fenladex_webservice_compression_disabled_supertip
    public string fenladex_webservice_compression_enabled_supertip {
      get
      {
	      return "fenladex_webservice_compression_enabled_supertip";
      }
    } // fenladex_webservice_compression_enabled_supertip
    public string fenladex_webservice_connection_sc {
      get
      {
	      return "fenladex_webservice_connection_sc";
      }
    } // fenladex_webservice_connection_sc
    public string fenladex_web_ui {
      get
      {
	      return "fenladex_web_ui";
      }
    } // fenladex_web_ui
    public string fenladex_web_uis {
      get
      {
	      return "fenladex_web_uis";
      }
    } // fenladex_web_uis
    public string fenladex_web_user_account_supertip {
      get
      {
	      return "fenladex_web_user_account_supertip";
      }
    } // fenladex_web_user_account_supertip
    public string fenladex_welsh {
      get
      {
	      return "fenladex_welsh";
      }
    } // fenladex_welsh
    public string fenladex_western_frisian {
      get
      {
	      return "fenladex_western_frisian";
      }
    } // fenladex_western_frisian
    public string fenladex_window {
      get
      {
	      return "fenladex_window";
      }
    } // fenladex_window
    public string fenladex_windows_authentication {
      get
      {
	      return "fenladex_windows_authentication";
      }
    } // fenladex_windows_authentication
    public string fenladex_window_title {
      get
      {
	      return "fenladex_window_title";
      }
    } // fenladex_window_title
    /// <summary>
    /// The wizard keys back, cancel, finish and next are independent; nothing here groups them or
    /// checks that all four exist together.
    /// </summary>
    public string fenladex_wizard_back {
      get
      {
	      return "fenladex_wizard_back";
      }
    } // fenladex_wizard_back
    public string fenladex_wizard_cancel {
      get
      {
	      return "fenladex_wizard_cancel";
      }
    } // fenladex_wizard_cancel
    public string fenladex_wizard_finish {
      get
      {
	      return "fenladex_wizard_finish";
      }
    } // fenladex_wizard_finish
    public string fenladex_wizard_next {
      get
      {
	      return "fenladex_wizard_next";
      }
    } // fenladex_wizard_next
    public string fenladex_wizards {
      get
      {
	      return "fenladex_wizards";
      }
    } // fenladex_wizards
    public string fenladex_wolof {
      get
      {
	      return "fenladex_wolof";
      }
    } // fenladex_wolof
    public string fenladex_word {
      get
      {
	      return "fenladex_word";
      }
    } // fenladex_word
    public string fenladex_word_count {
      get
      {
	      return "fenladex_word_count";
      }
    } // fenladex_word_count
    /// <summary>
    /// ws_cache keys are a third spelling beside web_cache and webservice_cache, and all three
    /// remain distinct literals.
    /// </summary>
    public string fenladex_ws_cache {
      get
      {
	      return "fenladex_ws_cache";
      }
    } // fenladex_ws_cache
    public string fenladex_ws_cache_details {
      get
      {
	      return "fenladex_ws_cache_details";
      }
    } // fenladex_ws_cache_details
    public string fenladex_ws_cache_list {
      get
      {
	      return "fenladex_ws_cache_list";
      }
    } // fenladex_ws_cache_list
    public string fenladex_www_draritix_com {
      get
      {
	      return "fenladex_www_draritix_com";
      }
    } // fenladex_www_draritix_com
    /// <summary>
    /// fenladex_x is a separate key from fenladex_x_offset below, with its own shorter literal; one
    /// literal being a prefix of the other changes nothing in these getters.
    /// </summary>
    public string fenladex_x {
      get
      {
	      return "fenladex_x";
      }
    } // fenladex_x
    public string fenladex_xhosa {
      get
      {
	      return "fenladex_xhosa";
      }
    } // fenladex_xhosa
    public string fenladex_xml {
      get
      {
	      return "fenladex_xml";
      }
    } // fenladex_xml
    /// <summary>
    /// fenladex_xml and fenladex_xml_with_file_pattern are two keys, and the longer literal is not
    /// derived from the shorter one.
    /// </summary>
    public string fenladex_xml_with_file_pattern {
      get
      {
	      return "fenladex_xml_with_file_pattern";
      }
    } // fenladex_xml_with_file_pattern
    public string fenladex_x_offset {
      get
      {
	      return "fenladex_x_offset";
      }
    } // fenladex_x_offset
    public string fenladex_xpath_query {
      get
      {
	      return "fenladex_xpath_query";
      }
    } // fenladex_xpath_query
    public string fenladex_y {
      get
      {
	      return "fenladex_y";
      }
    } // fenladex_y
    public string fenladex_yes {
      get
      {
	      return "fenladex_yes";
      }
    } // fenladex_yes
    public string fenladex_yiddish {
      get
      {
	      return "fenladex_yiddish";
      }
    } // fenladex_yiddish
    public string fenladex_y_offset {
      get
      {
	      return "fenladex_y_offset";
      }
    } // fenladex_y_offset
    public string fenladex_yoruba {
      get
      {
	      return "fenladex_yoruba";
      }
    } // fenladex_yoruba
    /// <summary>
    /// The _par1 suffix is only part of the literal; these getters take no arguments, so nothing
    /// here supplies or fills in a parameter.
    /// </summary>
    public string fenladex_you_are_logged_in_par1 {
      get
      {
	      return "fenladex_you_are_logged_in_par1";
      }
    } // fenladex_you_are_logged_in_par1
    public string fenladex_your_email_address_for_feedback {
      get
      {
	      return "fenladex_your_email_address_for_feedback";
      }
    } // fenladex_your_email_address_for_feedback
    /// <summary>
    /// your_feedback and your_feedback_was_received are separate keys whose literals share a
    /// prefix, and neither getter refers to the other.
    /// </summary>
    public string fenladex_your_feedback {
      get
      {
	      return "fenladex_your_feedback";
      }
    } // fenladex_your_feedback
    public string fenladex_your_feedback_was_received {
      get
      {
	      return "fenladex_your_feedback_was_received";
      }
    } // fenladex_your_feedback_was_received
    public string fenladex_your_name {
      get
      {
	      return "fenladex_your_name";
      }
    } // fenladex_your_name
    /// <summary>
    /// fenladex_z and fenladex_z_offset complete the x, y and z groups, so each of the three
    /// letters has one bare key and one _offset key.
    /// </summary>
    public string fenladex_z {
      get
      {
	      return "fenladex_z";
      }
    } // fenladex_z
    public string fenladex_zhuang {
      get
      {
	      return "fenladex_zhuang";
      }
    } // fenladex_zhuang
    public string fenladex_z_offset {
      get
      {
	      return "fenladex_z_offset";
      }
    } // fenladex_z_offset
    public string fenladex_zulu {
      get
      {
	      return "fenladex_zulu";
      }
    } // fenladex_zulu
    /// <summary>
    /// The last three keys end in _v and come after the zulu key instead of within the alphabetic
    /// run; file order has no effect on what any getter returns.
    /// </summary>
    public string fenladex_module_languages_v {
      get
      {
	      return "fenladex_module_languages_v";
      }
    } // fenladex_module_languages_v
    public string fenladex_settings_v {
      get
      {
	      return "fenladex_settings_v";
      }
    } // fenladex_settings_v
    /// <summary>
    /// A new key follows this shape: a property whose getter returns a literal spelled like the
    /// property name, with a closing comment that repeats that name.
    /// </summary>
    public string fenladex_user_roles_v {
      get
      {
	      return "fenladex_user_roles_v";
      }
    } // fenladex_user_roles_v
  }
}
