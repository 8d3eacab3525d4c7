/*
 * Maps a block of translation keys to static string accessors on the partial class
 * DefaultCloudTranslations. Each method passes the caller's GlobalState and ExecutionOptions
 * unchanged, together with a fixed key literal equal to its own name, to
 * TranslationsBase.GetTranslationOfKey, and returns that result as it is. The methods share no
 * fields, call none of each other, and need no order of calls. Keys with a common prefix are still
 * separate lookups, so related texts such as a plan and its description take one call each.
 */
namespace Draritix.Cloud.Shared
{
public partial class DefaultCloudTranslations : Draritix.Data.DefaultTranslations
{


#region General application code
/// <summary>
/// Returns exactly what GetTranslationOfKey yields for the fixed key. This method adds no fallback,
/// caching, trimming or formatting of its own, so whatever that call does for a key with no
/// translation is what callers receive.
/// </summary>
public static string fenladex_cloud_field_required_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
// The key is a string literal that happens to equal the method name. Renaming the method leaves
// the lookup unchanged. Editing only the literal changes the returned text while callers keep
// using the same name.
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_required_par1");
}

/// <summary>
/// Looked up independently of fenladex_cloud_field_required_par1, and neither method calls the
/// other. The two keys can therefore hold unrelated texts, and changing one leaves the other as it
/// was.
/// </summary>
public static string fenladex_cloud_field_required_request(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
// Only the key and the two pass-through values reach the lookup, so no particular field or request
// shapes the result here. Anything joined to the text is joined by the caller.
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_required_request");
}

/// <summary>
/// Starts a run of accessors that share the fenladex_cloud_files prefix. The prefix is only part of
/// each literal: no method in the run builds its key from another's or combines their results.
/// </summary>
public static string fenladex_cloud_files(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files");
}

/// <summary>
/// Each call goes back through GetTranslationOfKey with the same three arguments. This class keeps
/// no copy of the text, so repeated calls return whatever the lookup returns at that moment.
/// </summary>
public static string fenladex_cloud_files_download(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_download");
}

/// <summary>
/// Separate from fenladex_cloud_files_none further down, and the two keys are fetched
/// independently. A caller that must choose between them calls the matching method itself, since no
/// method here selects one for it.
/// </summary>
public static string fenladex_cloud_files_empty(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_empty");
}

/// <summary>
/// The method takes only owner and executionOptions despite the par1 suffix. It returns the stored
/// text as the lookup yields it, so the caller supplies and combines any value that must go with
/// it.
/// </summary>
public static string fenladex_cloud_files_failed_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_failed_par1");
}

/// <summary>
/// Holds no state and depends on no earlier call. It can run at any point, repeatedly, and in any
/// order relative to its neighbours.
/// </summary>
public static string fenladex_cloud_files_loading(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_loading");
}

/// <summary>
/// The modified, name and size accessors are independent lookups. Their placement in the file
/// implies no order of use.
/// </summary>
public static string fenladex_cloud_files_modified(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_modified");
}

public static string fenladex_cloud_files_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_name");
}

/// <summary>
/// Returns text only and neither reads nor checks any address. The wording stored for the key alone
/// decides what the caller shows.
/// </summary>
public static string fenladex_cloud_files_no_web_address(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_no_web_address");
}

public static string fenladex_cloud_files_none(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_none");
}

/// <summary>
/// fenladex_cloud_files_open and fenladex_cloud_files_open_on_platform are distinct literals. The
/// longer key is not built by extending the shorter one, so each is looked up in its own right.
/// </summary>
public static string fenladex_cloud_files_open(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_open");
}

public static string fenladex_cloud_files_open_on_platform(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_open_on_platform");
}

/// <summary>
/// This key and fenladex_cloud_files are separate lookups. They can carry different texts even though
/// they share a prefix.
/// </summary>
public static string fenladex_cloud_files_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_par1");
}

/// <summary>
/// Another single-key lookup. The preview, size and tip keys that follow take the same two
/// pass-through arguments and no extra input.
/// </summary>
public static string fenladex_cloud_files_preview(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_preview");
}

public static string fenladex_cloud_files_size(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_size");
}

public static string fenladex_cloud_files_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_tip");
}

/// <summary>
/// As with fenladex_cloud_files_failed_par1, the suffix adds no parameter and no further value is
/// passed in. Whatever accompanies this text is supplied by the caller.
/// </summary>
public static string fenladex_cloud_files_truncated_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_files_truncated_par1");
}

/// <summary>
/// Returns a plain string. Nothing here binds it to a control or checks its content, so where it
/// appears is settled entirely by the calling code.
/// </summary>
public static string fenladex_cloud_filter_partition_placeholder(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_filter_partition_placeholder");
}

public static string fenladex_cloud_filters(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_filters");
}

/// <summary>
/// The financial_information and find_answers keys below follow the same shape. The whole literal
/// goes to the lookup, and the method gives no meaning to the words inside it.
/// </summary>
public static string fenladex_cloud_financial_information(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_financial_information");
}

public static string fenladex_cloud_find_answers(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_find_answers");
}

public static string fenladex_cloud_finish(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_finish");
}

/// <summary>
/// fenladex_cloud_finish and fenladex_cloud_finish_totp_code_dot share a stem but are fetched
/// separately. The _dot suffix belongs to the literal alone, and the method appends nothing to the
/// result.
/// </summary>
public static string fenladex_cloud_finish_totp_code_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_finish_totp_code_dot");
}

/// <summary>
/// Opens a group of first_ accessors. These methods return translated text by key only and read no
/// application, version, machine or network data themselves.
/// </summary>
public static string fenladex_cloud_first_application(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_application");
}

public static string fenladex_cloud_first_application_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_application_name");
}

public static string fenladex_cloud_first_application_version(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_application_version");
}

/// <summary>
/// Each literal is written out in full, so a typo in it selects a different key while the method
/// name still looks right. When editing, compare the literal with the name.
/// </summary>
public static string fenladex_cloud_first_gui_ip_address_external(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_gui_ip_address_external");
}

public static string fenladex_cloud_first_draretro(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_draretro");
}

public static string fenladex_cloud_first_ip_address(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_ip_address");
}

/// <summary>
/// The key is used as it stands. The method reads nothing beyond owner, executionOptions and this
/// literal.
/// </summary>
public static string fenladex_cloud_first_iuid(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_iuid");
}

/// <summary>
/// First of seven fenladex_cloud_first_license accessors (base, consultant, free, paid,
/// public_data, trial, unpaid). None of them chooses among the others, and this class maps no
/// license value to a key, so the caller picks the matching method.
/// </summary>
public static string fenladex_cloud_first_license(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_license");
}

public static string fenladex_cloud_first_license_consultant(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_license_consultant");
}

public static string fenladex_cloud_first_license_free(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
// One of the seven license variants. Calling it fetches only this key; the base
// fenladex_cloud_first_license text is not included in its result.
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_license_free");
}

public static string fenladex_cloud_first_license_paid(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_license_paid");
}

public static string fenladex_cloud_first_license_public_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_license_public_data");
}

public static string fenladex_cloud_first_license_trial(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_license_trial");
}

public static string fenladex_cloud_first_license_unpaid(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_license_unpaid");
}

/// <summary>
/// fenladex_cloud_first_name and fenladex_cloud_first_name_tip are separate lookups. A caller
/// showing a label and its tip makes two calls.
/// </summary>
public static string fenladex_cloud_first_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_name");
}

public static string fenladex_cloud_first_name_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first_name_tip");
}

/// <summary>
/// The digits inside the key are literal characters. The method computes no count or limit from
/// them and passes the whole string unchanged.
/// </summary>
public static string fenladex_cloud_first500_comb_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_first500_comb_dot");
}

public static string fenladex_cloud_forgot_password(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forgot_password");
}

public static string fenladex_cloud_fortnox(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_fortnox");
}

/// <summary>
/// Starts the forum keys; the four that follow are plain lookups with the same two pass-through
/// arguments. None of them depends on this one having been called first.
/// </summary>
public static string fenladex_cloud_forums(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forums");
}

public static string fenladex_cloud_forums_expl(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forums_expl");
}

/// <summary>
/// The par1 suffix again adds no parameter. The lookup result comes back unchanged, so the caller
/// supplies and combines any value that goes with it.
/// </summary>
public static string fenladex_cloud_forums_fixing_topics_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forums_fixing_topics_par1");
}

public static string fenladex_cloud_forums_most_pop_top(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forums_most_pop_top");
}

public static string fenladex_cloud_forums_newest_top(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forums_newest_top");
}

/// <summary>
/// fenladex_cloud_forwarded and fenladex_cloud_forwarded_message_code are independent keys.
/// Fetching one gives no access to the other's text.
/// </summary>
public static string fenladex_cloud_forwarded(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forwarded");
}

public static string fenladex_cloud_forwarded_message_code(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forwarded_message_code");
}

public static string fenladex_cloud_founded(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_founded");
}

/// <summary>
/// Comes back unparsed: the method treats the result as text and does no URI check. A caller that
/// navigates to it must itself handle an empty or malformed value.
/// </summary>
public static string fenladex_cloud_free_basic_plan_url(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_basic_plan_url");
}

/// <summary>
/// The _dot suffix is part of the key only. The method appends nothing, so the returned text is
/// exactly what the lookup holds.
/// </summary>
public static string fenladex_cloud_free_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_dot");
}

/// <summary>
/// Short segments such as the ones in this key are used as they stand. The method gives them no
/// meaning and hands the full literal to the lookup.
/// </summary>
public static string fenladex_cloud_free_eol_ia(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_eol_ia");
}

/// <summary>
/// Another address-like key returned as plain text. Swapping which text it holds changes behaviour
/// only where the caller uses the result, since nothing here reads it.
/// </summary>
public static string fenladex_cloud_free_eol_plan_url(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_eol_plan_url");
}

/// <summary>
/// Plan and plan_description keys sit in separate methods. A caller showing both needs two calls,
/// and neither result stands in for the other.
/// </summary>
public static string fenladex_cloud_free_exact_online_plan(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_exact_online_plan");
}

public static string fenladex_cloud_free_exact_online_plan_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_exact_online_plan_description");
}

public static string fenladex_cloud_free_fd_ia(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_fd_ia");
}

/// <summary>
/// Same unchecked string return as the other url keys. A caller relying on a usable address
/// validates it after the call.
/// </summary>
public static string fenladex_cloud_free_fd_plan_url(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_fd_plan_url");
}

/// <summary>
/// Letters and digits in this key are compared as written by the lookup. Changing any character
/// points the method at a different key.
/// </summary>
public static string fenladex_cloud_free_for_eolb7_plan(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_for_eolb7_plan");
}

public static string fenladex_cloud_free_for_exact_online_plan(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_for_exact_online_plan");
}

public static string fenladex_cloud_free_freshdesk_plan(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_freshdesk_plan");
}

public static string fenladex_cloud_free_freshdesk_plan_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_freshdesk_plan_description");
}

public static string fenladex_cloud_free_freshdesk_plan_url(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_freshdesk_plan_url");
}

/// <summary>
/// As with the other _dot keys, nothing is added to or removed from the returned string.
/// </summary>
public static string fenladex_cloud_free_hour_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_hour_dot");
}

public static string fenladex_cloud_free_jira_cloud_ia(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_jira_cloud_ia");
}

public static string fenladex_cloud_free_jira_cloud_plan(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_jira_cloud_plan");
}

public static string fenladex_cloud_free_jira_cloud_plan_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_jira_cloud_plan_description");
}

public static string fenladex_cloud_free_lc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_lc");
}

/// <summary>
/// The par2 suffix adds no parameters either: like every method here it accepts only owner and
/// executionOptions, and the caller supplies anything else.
/// </summary>
public static string fenladex_cloud_free_mix_part_connector_dot_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_mix_part_connector_dot_par2");
}

/// <summary>
/// connector, connector2, connector2a and connector2b are four distinct literals. Changing one
/// literal to equal another's would make two methods return the same text.
/// </summary>
public static string fenladex_cloud_free_mix_part_connector2_dot_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_mix_part_connector2_dot_par2");
}

public static string fenladex_cloud_free_mix_part_connector2a_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_mix_part_connector2a_dot_par1");
}

public static string fenladex_cloud_free_mix_part_connector2b_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_mix_part_connector2b_dot_par1");
}

public static string fenladex_cloud_free_od_ia(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_od_ia");
}

public static string fenladex_cloud_free_open_data_plan(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_open_data_plan");
}

public static string fenladex_cloud_free_open_data_plan_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_open_data_plan_description");
}

/// <summary>
/// fenladex_cloud_free_plan, its _description and its _text are three separate keys. Each caller
/// fetches only the one it names.
/// </summary>
public static string fenladex_cloud_free_plan(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_plan");
}

public static string fenladex_cloud_free_plan_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_plan_description");
}

public static string fenladex_cloud_free_plan_text(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_plan_text");
}

/// <summary>
/// fenladex_cloud_free_sql_query_tool and its _title key are fetched independently. The title is
/// not derived from the base text.
/// </summary>
public static string fenladex_cloud_free_sql_query_tool(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_sql_query_tool");
}

public static string fenladex_cloud_free_sql_query_tool_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_sql_query_tool_title");
}

public static string fenladex_cloud_free_use(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_use");
}

/// <summary>
/// Another url key passed back without parsing. The method performs no check for an empty or
/// malformed result.
/// </summary>
public static string fenladex_cloud_free_ve_plan_url(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_ve_plan_url");
}

public static string fenladex_cloud_free_vea_ia(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_vea_ia");
}

public static string fenladex_cloud_free_visma_eaccounting_plan(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_visma_eaccounting_plan");
}

public static string fenladex_cloud_free_visma_eaccounting_plan_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_free_visma_eaccounting_plan_description");
}

public static string fenladex_cloud_freshdesk(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_freshdesk");
}

/// <summary>
/// The words in this key are not evaluated, and no duration is computed from them. The result is
/// only what the lookup holds for the key.
/// </summary>
public static string fenladex_cloud_freshdesk_four_years_free(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_freshdesk_four_years_free");
}

public static string fenladex_cloud_freshdesk_use_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_freshdesk_use_dot");
}

public static string fenladex_cloud_freshservice(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_freshservice");
}

/// <summary>
/// First of five accessors that name cache sources (application, plain, disk, memory, response).
/// Each is a separate lookup, and choosing the one that matches a case is left to the caller.
/// </summary>
public static string fenladex_cloud_from_application_cache(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_from_application_cache");
}

public static string fenladex_cloud_from_cache(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_from_cache");
}

public static string fenladex_cloud_from_disk_cache(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_from_disk_cache");
}

public static string fenladex_cloud_from_memory_cache(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_from_memory_cache");
}

public static string fenladex_cloud_from_response_cache(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_from_response_cache");
}

/// <summary>
/// Text lookup only; no server is contacted and no connection setting is read.
/// </summary>
public static string fenladex_cloud_ftp_server(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ftp_server");
}

/// <summary>
/// fenladex_cloud_full_machine_name and fenladex_cloud_full_name share part of their spelling but
/// are separate keys. Neither result is built from the other.
/// </summary>
public static string fenladex_cloud_full_machine_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_full_machine_name");
}

public static string fenladex_cloud_full_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_full_name");
}

/// <summary>
/// Where a gcr code has both a hint and a user message accessor, the two use separate keys.
/// Fetching one does not fetch the other, so showing both takes two calls.
/// </summary>
public static string fenladex_cloud_gcr008_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr008_hint");
}

public static string fenladex_cloud_gcr008_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr008_user_message");
}

public static string fenladex_cloud_gcr009_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr009_hint");
}

public static string fenladex_cloud_gcr009_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr009_user_message");
}

/// <summary>
/// The code is part of the literal. The method derives nothing from the digits and looks up the
/// whole key as written.
/// </summary>
public static string fenladex_cloud_gcr012_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr012_user_message");
}

public static string fenladex_cloud_gcr017_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr017_hint");
}

public static string fenladex_cloud_gcr017_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr017_user_message");
}

public static string fenladex_cloud_gcr018_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr018_hint");
}

public static string fenladex_cloud_gcr018_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr018_user_message");
}

/// <summary>
/// Last accessor in this region. Like the rest it is static and keeps no state, so a new key added
/// after it takes another method of the same shape with its own literal.
/// </summary>
public static string fenladex_cloud_gcr019_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
{
return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_gcr019_hint");
}



#endregion General application code

}
}
