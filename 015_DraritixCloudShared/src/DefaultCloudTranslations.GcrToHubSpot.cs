/*
 * Exposes static accessors on DefaultCloudTranslations, each returning the localized text for one
 * fixed key. Every accessor takes the caller's GlobalState and ExecutionOptions and forwards them
 * to TranslationsBase.GetTranslationOfKey, together with a key string identical to the accessor's
 * own name, and returns that result unchanged. No state is held or shared here, so each call
 * performs its own lookup, and the same accessor can return different text for different owner or
 * options values. The accessors are independent of one another and may be called in any order.
 */
using System.CodeDom.Compiler;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations 
    : DefaultTranslations
{
/// <summary>
/// Each accessor passes a key literal spelled exactly as its own name. The lookup sees only that
/// string, so renaming the method leaves the key alone, while editing the literal changes which
/// entry is read.
/// </summary>
public static string fenladex_cloud_gcr019_msg(GlobalState owner, ExecutionOptions executionOptions)
{
 // The $ prefix has no interpolation holes, so the argument is a fixed string. Calling
 // fenladex_cloud_gcr019_msg(owner, opts) hands GetTranslationOfKey owner, opts and exactly the
 // text fenladex_cloud_gcr019_msg, and its return value comes back unchanged.
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gcr019_msg");
}
    
/// <summary>
/// The hint and msg keys for gcr020 are separate entries fetched by separate calls. Nothing here
/// pairs them, so a caller that shows both must call both accessors.
/// </summary>
public static string fenladex_cloud_gcr020_hint(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gcr020_hint");
}
    
public static string fenladex_cloud_gcr020_msg(GlobalState owner, ExecutionOptions executionOptions)
{
 // The owner and executionOptions arguments are forwarded untouched, so the text a caller gets
 // depends only on those two values and the key.
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gcr020_msg");
}
    
/// <summary>
/// Like every accessor in this class it is static, so it needs no DefaultCloudTranslations
/// instance. It calls TranslationsBase by name rather than through the DefaultTranslations base.
/// </summary>
public static string fenladex_cloud_gcr021_hint(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gcr021_hint");
}
    
/// <summary>
/// No result is cached here, so two calls with the same arguments each run a full lookup through
/// GetTranslationOfKey.
/// </summary>
public static string fenladex_cloud_gcr021_msg(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gcr021_msg");
}
    
/// <summary>
/// The returned string passes through without trimming, casing or fallback in this method, so an
/// empty or unexpected result from the lookup reaches the caller as is.
/// </summary>
public static string fenladex_cloud_gender(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gender");
}
    
/// <summary>
/// Tip keys sit beside the key they go with, here fenladex_cloud_gender and
/// fenladex_cloud_gender_tip, but each is read independently.
/// </summary>
public static string fenladex_cloud_gender_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gender_tip");
}
    
/// <summary>
/// A new key follows the same shape: a public static string method taking GlobalState and
/// ExecutionOptions, whose key literal equals the method name.
/// </summary>
public static string fenladex_cloud_general(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_general");
}
    
/// <summary>
/// No format arguments are accepted, so anything a caller wants inserted into this text must be
/// supplied after the call returns.
/// </summary>
public static string fenladex_cloud_generated_by_draritix_cloud_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_generated_by_draritix_cloud_par1");
}
    
/// <summary>
/// Nothing in this method catches exceptions, so any exception raised inside GetTranslationOfKey
/// propagates to the caller.
/// </summary>
public static string fenladex_cloud_generic_error_message(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_generic_error_message");
}
    
/// <summary>
/// Returns a string only and loads no image, so the caller receives text for this key.
/// </summary>
public static string fenladex_cloud_generic_user_photo(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_generic_user_photo");
}
    
public static string fenladex_cloud_get_assistance(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_get_assistance");
}
    
public static string fenladex_cloud_get_auth_code(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_get_auth_code");
}
    
/// <summary>
/// This key and the longer one below differ by far more than a suffix. Each literal is passed
/// verbatim, so the long name must stay exact for its lookup to match.
/// </summary>
public static string fenladex_cloud_get_google_play_store(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_get_google_play_store");
}
    
public static string fenladex_cloud_get_google_plitgen_cloud_download_proton_passay_store(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_get_google_plitgen_cloud_download_proton_passay_store");
}
    
/// <summary>
/// The par1 suffix is part of the key itself and is passed within the literal; this method adds
/// nothing to the string.
/// </summary>
public static string fenladex_cloud_get_insight_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_get_insight_par1");
}
    
/// <summary>
/// text and text_page_description_par1 are separate keys, and this code gives no fallback from one
/// to the other through their shared prefix.
/// </summary>
public static string fenladex_cloud_get_insight_text(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_get_insight_text");
}
    
public static string fenladex_cloud_get_insight_text_page_description_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_get_insight_text_page_description_par1");
}
    
public static string fenladex_cloud_get_started(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_get_started");
}
    
/// <summary>
/// git_hub, git_lab and gitlab are three distinct literals that differ only by an underscore. This
/// code passes each as written, so each accessor reads its own entry.
/// </summary>
public static string fenladex_cloud_git_hub(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_git_hub");
}
    
public static string fenladex_cloud_git_lab(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_git_lab");
}
    
/// <summary>
/// Changing gitlab to git_lab here would make this accessor read the same entry as
/// fenladex_cloud_git_lab, and callers of both would get one text.
/// </summary>
public static string fenladex_cloud_gitlab(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gitlab");
}
    
public static string fenladex_cloud_gl_account_type(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gl_account_type");
}
    
/// <summary>
/// Returns translated text, not a count. No number is read or computed in this method.
/// </summary>
public static string fenladex_cloud_gmr_login_count(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gmr_login_count");
}
    
public static string fenladex_cloud_gmr_login_count_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gmr_login_count_tip");
}
    
/// <summary>
/// Each go_to accessor returns one string; none of them navigates or builds a link here.
/// </summary>
public static string fenladex_cloud_go_to_ic_start_page_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_go_to_ic_start_page_par1");
}
    
public static string fenladex_cloud_go_to_service_area_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_go_to_service_area_par1");
}
    
/// <summary>
/// The key matches the method name, and a C# identifier cannot contain a period, so any key
/// following this pattern is limited to identifier characters.
/// </summary>
public static string fenladex_cloud_go_to_start_page_dot_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_go_to_start_page_dot_par1");
}
    
public static string fenladex_cloud_go_to_support_page_dot_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_go_to_support_page_dot_par1");
}
    
/// <summary>
/// The two authenticator keys differ only in their last segment. A new variant needs its own method
/// and literal, because nothing here derives the key from an argument.
/// </summary>
public static string fenladex_cloud_google_authenticator_for_android(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_google_authenticator_for_android");
}
    
public static string fenladex_cloud_google_authenticator_for_galvodor(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_google_authenticator_for_galvodor");
}
    
/// <summary>
/// Keys carrying a product name are looked up like any other, and the name inside the literal gets
/// no special handling.
/// </summary>
public static string fenladex_cloud_google_looker(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_google_looker");
}
    
public static string fenladex_cloud_grafana(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_grafana");
}
    
public static string fenladex_cloud_greviews_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_greviews_par1");
}
    
public static string fenladex_cloud_gripp_crm(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gripp_crm");
}
    
/// <summary>
/// The group accessors for code, description and sorting order each return a string. sorting_order
/// returns text and does not affect any ordering.
/// </summary>
public static string fenladex_cloud_group_code(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_group_code");
}
    
public static string fenladex_cloud_group_description(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_group_description");
}
    
public static string fenladex_cloud_group_sorting_order(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_group_sorting_order");
}
    
/// <summary>
/// The gui accessors return text only and do not read the machine, user, module or addresses their
/// keys mention.
/// </summary>
public static string fenladex_cloud_gui_action(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gui_action");
}
    
public static string fenladex_cloud_gui_context(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gui_context");
}
    
/// <summary>
/// The external and internal address keys are distinct literals, so swapping their bodies would
/// silently swap the texts callers show.
/// </summary>
public static string fenladex_cloud_gui_ip_address_external(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gui_ip_address_external");
}
    
public static string fenladex_cloud_gui_ip_address_internal(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gui_ip_address_internal");
}
    
/// <summary>
/// Does not report the current language code. It returns the translation for this key, which still
/// depends on the owner and options passed.
/// </summary>
public static string fenladex_cloud_gui_language_code(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gui_language_code");
}
    
public static string fenladex_cloud_gui_machine(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gui_machine");
}
    
public static string fenladex_cloud_gui_module(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gui_module");
}
    
public static string fenladex_cloud_gui_os_user(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_gui_os_user");
}
    
/// <summary>
/// guidance_use_dot and guidance_use_dot_par1 share a prefix but are separate entries, each read in
/// full by its own call.
/// </summary>
public static string fenladex_cloud_guidance_use_dot(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_guidance_use_dot");
}
    
public static string fenladex_cloud_guidance_use_dot_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_guidance_use_dot_par1");
}
    
public static string fenladex_cloud_has_remarks(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_has_remarks");
}
    
/// <summary>
/// The required variant below is a separate key, and choosing between it and this plain variant is
/// left to the caller.
/// </summary>
public static string fenladex_cloud_have_read_understand_sec_impl_dot(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_have_read_understand_sec_impl_dot");
}
    
public static string fenladex_cloud_have_read_understand_sec_impl_required_dot(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_have_read_understand_sec_impl_required_dot");
}
    
/// <summary>
/// The hcr043 to hcr046 accessors are identical apart from the number in the key literal. A
/// mistyped number would read another entry's text without any compile-time error.
/// </summary>
public static string fenladex_cloud_hcr043_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hcr043_user_message_par1");
}
    
public static string fenladex_cloud_hcr044_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hcr044_user_message_par1");
}
    
public static string fenladex_cloud_hcr045_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hcr045_user_message_par1");
}
    
public static string fenladex_cloud_hcr046_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hcr046_user_message_par1");
}
    
/// <summary>
/// The header accessors return only the translated text for their key; none sets, reads or sends an
/// HTTP header.
/// </summary>
public static string fenladex_cloud_header_accept_encoding(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_accept_encoding");
}
    
public static string fenladex_cloud_header_accept_language(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_accept_language");
}
    
public static string fenladex_cloud_header_cache_control(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_cache_control");
}
    
public static string fenladex_cloud_header_odata_omit_null_values(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_odata_omit_null_values");
}
    
/// <summary>
/// header_par1 and header_par2 are two keys, not one key with two arguments, and neither method
/// takes values to insert.
/// </summary>
public static string fenladex_cloud_header_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_par1");
}
    
public static string fenladex_cloud_header_par2(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_par2");
}
    
public static string fenladex_cloud_header_referer(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_referer");
}
    
/// <summary>
/// The four sec_ch_ua keys differ only in their final segment, and each is resolved by its own
/// call.
/// </summary>
public static string fenladex_cloud_header_sec_ch_ua(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_sec_ch_ua");
}
    
public static string fenladex_cloud_header_sec_ch_ua_mobile(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_sec_ch_ua_mobile");
}
    
public static string fenladex_cloud_header_sec_ch_ua_model(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_sec_ch_ua_model");
}
    
public static string fenladex_cloud_header_sec_ch_ua_platform(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_header_sec_ch_ua_platform");
}
    
/// <summary>
/// fenladex_cloud_help, help_tip and help2_tip are three separate keys, and help2_tip is not
/// derived from help_tip.
/// </summary>
public static string fenladex_cloud_help(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_help");
}
    
/// <summary>
/// The body1_par1 and body2 keys below are separate from this one, so a caller assembling all three
/// texts needs three lookups.
/// </summary>
public static string fenladex_cloud_help_choose_alternative_runout(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_help_choose_alternative_runout");
}
    
public static string fenladex_cloud_help_choose_alternative_runout_body1_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_help_choose_alternative_runout_body1_par1");
}
    
public static string fenladex_cloud_help_choose_alternative_runout_body2(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_help_choose_alternative_runout_body2");
}
    
public static string fenladex_cloud_help_documentation(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_help_documentation");
}
    
public static string fenladex_cloud_help_documentation_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_help_documentation_tip");
}
    
public static string fenladex_cloud_help_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_help_tip");
}
    
public static string fenladex_cloud_help2_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_help2_tip");
}
    
/// <summary>
/// Returns text only and changes no filter visibility.
/// </summary>
public static string fenladex_cloud_hide_filters(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hide_filters");
}
    
public static string fenladex_cloud_history(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_history");
}
    
public static string fenladex_cloud_home(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_home");
}
    
public static string fenladex_cloud_horeko(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_horeko");
}
    
/// <summary>
/// The horeko accessors return the translated text for their keys and read no stored credential or
/// setting; only the key literal is used.
/// </summary>
public static string fenladex_cloud_horeko_api_user_name(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_horeko_api_user_name");
}
    
public static string fenladex_cloud_horeko_password(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_horeko_password");
}
    
public static string fenladex_cloud_horeko_password_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_horeko_password_tip");
}
    
public static string fenladex_cloud_horeko_user_name(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_horeko_user_name");
}
    
public static string fenladex_cloud_horeko_user_name_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_horeko_user_name_tip");
}
    
public static string fenladex_cloud_host_name(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_host_name");
}
    
/// <summary>
/// The par2 and par3 variants of how_connect_with are distinct keys. The suffix is part of the
/// literal and is not counted or parsed here.
/// </summary>
public static string fenladex_cloud_how_connect_with_par2(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_how_connect_with_par2");
}
    
public static string fenladex_cloud_how_connect_with_par3(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_how_connect_with_par3");
}
    
public static string fenladex_cloud_how_desc_connect_with_par2(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_how_desc_connect_with_par2");
}
    
/// <summary>
/// The http accessors map fixed keys to text and none inspects a response, so a caller picking one
/// for a given status makes that choice itself.
/// </summary>
public static string fenladex_cloud_http_bad_request(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_bad_request");
}
    
/// <summary>
/// Returns translated text rather than a number of seconds, and nothing here parses or validates a
/// duration.
/// </summary>
public static string fenladex_cloud_http_disk_cache_max_age_sec(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_disk_cache_max_age_sec");
}
    
public static string fenladex_cloud_http_disk_cache_max_age_sec_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_disk_cache_max_age_sec_tip");
}
    
public static string fenladex_cloud_http_forbidden(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_forbidden");
}
    
public static string fenladex_cloud_http_internal_server_error(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_internal_server_error");
}
    
/// <summary>
/// Returns text for the key, not an HTTP verb value to use in a request.
/// </summary>
public static string fenladex_cloud_http_method(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_method");
}
    
public static string fenladex_cloud_http_method_not_allowed(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_method_not_allowed");
}
    
public static string fenladex_cloud_http_method_not_allowed_hint(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_method_not_allowed_hint");
}
    
public static string fenladex_cloud_http_request_timeout(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_request_timeout");
}
    
/// <summary>
/// This method takes no status code; only the fixed key is sent to the lookup.
/// </summary>
public static string fenladex_cloud_http_status_code_par1(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_status_code_par1");
}
    
/// <summary>
/// As with the cache age key, a string comes back, and this method reads or applies no timeout
/// value.
/// </summary>
public static string fenladex_cloud_http_timeout_ms(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_timeout_ms");
}
    
public static string fenladex_cloud_http_too_many_requests(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_too_many_requests");
}
    
public static string fenladex_cloud_http_unavailable_for_legal_reasons(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_http_unavailable_for_legal_reasons");
}
    
/// <summary>
/// The hub_spot accessors differ only in key suffix. The token and app accessors return translated
/// text for their keys and read no token value.
/// </summary>
public static string fenladex_cloud_hub_spot(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hub_spot");
}
    
public static string fenladex_cloud_hub_spot_api_token(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hub_spot_api_token");
}
    
public static string fenladex_cloud_hub_spot_api_token_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hub_spot_api_token_tip");
}
    
public static string fenladex_cloud_hub_spot_using_private_app_token(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hub_spot_using_private_app_token");
}
    
public static string fenladex_cloud_hub_spot_using_private_app_token_tip(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hub_spot_using_private_app_token_tip");
}
    
/// <summary>
/// private_app_token and public_app_oauth are separate keys, and nothing here selects between them,
/// so that choice rests with the caller.
/// </summary>
public static string fenladex_cloud_hub_spot_using_public_app_oauth(GlobalState owner, ExecutionOptions executionOptions)
{
 return TranslationsBase.GetTranslationOfKey(owner, executionOptions, $"fenladex_cloud_hub_spot_using_public_app_oauth");
}
}
