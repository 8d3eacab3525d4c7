/*
 * Maps fixed translation keys to localized texts for app store screens, release and test views,
 * user message settings and several admin lists. Each static accessor passes the caller's
 * GlobalState and ExecutionOptions, unchanged, to GetTranslationOfKey, together with a string
 * literal spelled exactly like the accessor's own name. The accessors share no state and never
 * call one another, so they can be called in any order and as often as needed. Each result is
 * typed string?, so every caller has to be ready for a null text. The class is partial and derives
 * from DefaultTranslations, so accessors of the same shape can live in other parts of the class.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
    
    /// <summary>
    /// Returns whatever GetTranslationOfKey yields for "fenladex_cloud_appstore_support". The key
    /// is written as a literal rather than with nameof, so renaming this method leaves the key as
    /// it was. Editing only the literal changes which text comes back while the method name stays
    /// the same.
    /// </summary>
    public static string? fenladex_cloud_appstore_support(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_support");
    }
    
    public static string? fenladex_cloud_appstore_release(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_release");
    }
    
    /// <summary>
    /// Returns the lookup result exactly as it comes back, with no formatting applied. Any filling
    /// in of the text is left to the caller, and the same holds for every other accessor here whose
    /// name ends in a par suffix.
    /// </summary>
    public static string? fenladex_cloud_appstore_environment_in_use_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_environment_in_use_par1");
    }
    
    public static string? fenladex_cloud_appstore_environment_in_use_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_environment_in_use_hint");
    }
    
    /// <summary>
    /// This accessor and the next one use two distinct keys that differ only in their "_as_json"
    /// ending. Each does its own lookup, so a change to one text never affects the other.
    /// </summary>
    public static string? fenladex_cloud_appstore_copy_as_json(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_copy_as_json");
    }
    
    public static string? fenladex_cloud_appstore_copy(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_copy");
    }
    
    /// <summary>
    /// The subject and body texts come from two separate keys and two separate calls. Nothing here
    /// ties them together, so a caller that needs both must call both accessors. Renaming one key
    /// leaves the other lookup untouched.
    /// </summary>
    public static string? fenladex_cloud_appstore_application_deleted_subject_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_application_deleted_subject_par1");
    }
    
    public static string? fenladex_cloud_appstore_application_deleted_body_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_application_deleted_body_par1");
    }
    
    /// <summary>
    /// The three "recent_use" accessors differ only in their key suffix. For example, a call with
    /// (owner, options) sends "fenladex_cloud_appstore_recent_use_par3" to GetTranslationOfKey only
    /// from the second accessor. The other two ask for their own keys.
    /// </summary>
    public static string? fenladex_cloud_appstore_recent_use(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_recent_use");
    }
    
    public static string? fenladex_cloud_appstore_recent_use_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_recent_use_par3");
    }
    
    public static string? fenladex_cloud_appstore_recent_use_unknown_application(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_recent_use_unknown_application");
    }
    
    /// <summary>
    /// The key ends in "_par2" and is passed through verbatim. The method does not check how many
    /// placeholders the returned text holds, and it does not fill any of them.
    /// </summary>
    public static string? fenladex_cloud_appstore_data_container_alias_requirement_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_data_container_alias_requirement_par2");
    }
    
    /// <summary>
    /// The failure message and its hint are separate lookups. A null from one says nothing about
    /// the other, so callers that show both have to handle null for each result on its own.
    /// </summary>
    public static string? fenladex_cloud_appstore_first_use_failed(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_first_use_failed");
    }
    
    public static string? fenladex_cloud_appstore_first_use_failed_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_first_use_failed_hint");
    }
    
    /// <summary>
    /// Each category has its own accessor with a hard-coded key, and no key is assembled from a
    /// category value. Adding a category therefore means adding a new accessor with its own
    /// literal. Eight category keys are covered here, from finance to compliance.
    /// </summary>
    public static string? fenladex_cloud_appstore_category_finance(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_finance");
    }
    
    public static string? fenladex_cloud_appstore_category_reporting(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_reporting");
    }
    
    public static string? fenladex_cloud_appstore_category_integration(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_integration");
    }
    
    public static string? fenladex_cloud_appstore_category_sales(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_sales");
    }
    
    public static string? fenladex_cloud_appstore_category_purchasing(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_purchasing");
    }
    
    public static string? fenladex_cloud_appstore_category_hr(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_hr");
    }
    
    public static string? fenladex_cloud_appstore_category_productivity(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_productivity");
    }
    
    public static string? fenladex_cloud_appstore_category_compliance(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_compliance");
    }
    
    /// <summary>
    /// Like every accessor in this class, it needs no instance because it is static. The owner and
    /// executionOptions arguments are forwarded untouched, and the method itself neither reads nor
    /// checks them.
    /// </summary>
    public static string? fenladex_cloud_appstore_connect_new_exact_online(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connect_new_exact_online");
    }
    
    /// <summary>
    /// The "open_choice" keys form one group: a title, an intro and four option texts. Each call
    /// performs a fresh lookup through GetTranslationOfKey, because this code keeps no cached copy
    /// of earlier results.
    /// </summary>
    public static string? fenladex_cloud_appstore_open_choice_title_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_open_choice_title_par1");
    }
    
    public static string? fenladex_cloud_appstore_open_choice_intro(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_open_choice_intro");
    }
    
    public static string? fenladex_cloud_appstore_open_choice_unbound(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_open_choice_unbound");
    }
    
    public static string? fenladex_cloud_appstore_open_choice_open(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_open_choice_open");
    }
    
    public static string? fenladex_cloud_appstore_open_choice_change(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_open_choice_change");
    }
    
    public static string? fenladex_cloud_appstore_open_choice_add(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_open_choice_add");
    }
    
    public static string? fenladex_cloud_appstore_database_not_allowed(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_database_not_allowed");
    }
    
    /// <summary>
    /// The release and test accessors start with "fenladex_cloud_" and not with
    /// "fenladex_cloud_appstore_". The literal must keep that exact prefix for the lookup to ask
    /// for the same key.
    /// </summary>
    public static string? fenladex_cloud_release_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_release_par1");
    }
    
    public static string? fenladex_cloud_release_test_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_release_test_par1");
    }
    
    public static string? fenladex_cloud_previous_release(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_previous_release");
    }
    
    public static string? fenladex_cloud_tests_now_failing(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tests_now_failing");
    }
    
    public static string? fenladex_cloud_tests_now_passing(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tests_now_passing");
    }
    
    public static string? fenladex_cloud_test_changes(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_test_changes");
    }
    
    /// <summary>
    /// The accessors for UTC date labels only return the label text. They neither produce nor
    /// format any date or time value.
    /// </summary>
    public static string? fenladex_cloud_date_modified_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_modified_utc");
    }
    
    public static string? fenladex_cloud_stack_trace(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stack_trace");
    }
    
    public static string? fenladex_cloud_end_time_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_end_time_utc");
    }
    
    public static string? fenladex_cloud_concept_invoice_line_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_concept_invoice_line_par1");
    }
    
    /// <summary>
    /// This key keeps the "appstore" prefix even though it sits among the release and install
    /// labels. The order of accessors in this class has no effect on any lookup.
    /// </summary>
    public static string? fenladex_cloud_appstore_category_title_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_title_par1");
    }
    
    /// <summary>
    /// The install and removal accessors come in pairs: a date and a "by" label for each event.
    /// There are four separate keys, and each is looked up on its own.
    /// </summary>
    public static string? fenladex_cloud_appstore_date_installed(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_date_installed");
    }
    
    public static string? fenladex_cloud_appstore_installed_by(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_installed_by");
    }
    
    public static string? fenladex_cloud_appstore_date_removed(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_date_removed");
    }
    
    public static string? fenladex_cloud_appstore_removed_by(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_removed_by");
    }
    
    public static string? fenladex_cloud_appstore_pinned_release(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_pinned_release");
    }
    
    public static string? fenladex_cloud_appstore_pinned_for_bindings(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_pinned_for_bindings");
    }
    
    /// <summary>
    /// The list title, the single-item title and the "new" label for user messages each use their
    /// own key. A screen that shows all three therefore makes three separate lookups.
    /// </summary>
    public static string? fenladex_cloud_user_messages(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_messages");
    }
    
    public static string? fenladex_cloud_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_par1");
    }
    
    public static string? fenladex_cloud_new_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_message");
    }
    
    public static string? fenladex_cloud_user_message_action_text(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_action_text");
    }
    
    public static string? fenladex_cloud_user_message_action_url(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_action_url");
    }
    
    /// <summary>
    /// The result is the text for this key, typed string?, and not a count or a setting. Parsing it
    /// as a number would treat translated text as data.
    /// </summary>
    public static string? fenladex_cloud_user_message_max_number_of_shows(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_max_number_of_shows");
    }
    
    /// <summary>
    /// The key name keeps its "_sec" ending exactly as written. The method returns only text and
    /// does not convert any duration.
    /// </summary>
    public static string? fenladex_cloud_user_message_time_between_shows_sec(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_time_between_shows_sec");
    }
    
    /// <summary>
    /// Four flag labels follow, for trial, free, open data and consultant. Each reads a separate
    /// key with the same argument passthrough.
    /// </summary>
    public static string? fenladex_cloud_user_message_is_trial(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_is_trial");
    }
    
    public static string? fenladex_cloud_user_message_is_free(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_is_free");
    }
    
    public static string? fenladex_cloud_user_message_is_open_data(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_is_open_data");
    }
    
    public static string? fenladex_cloud_user_message_is_consultant(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_is_consultant");
    }
    
    public static string? fenladex_cloud_user_message_brand(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_brand");
    }
    
    public static string? fenladex_cloud_user_message_build_tag(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_build_tag");
    }
    
    public static string? fenladex_cloud_user_message_version_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_version_number");
    }
    
    public static string? fenladex_cloud_user_message_version_label(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_version_label");
    }
    
    /// <summary>
    /// The start and end labels for the build date are two keys. Swapping their literals would swap
    /// the texts that the caller shows without any error being raised.
    /// </summary>
    public static string? fenladex_cloud_user_message_build_date_start(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_build_date_start");
    }
    
    public static string? fenladex_cloud_user_message_build_date_end(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_build_date_end");
    }
    
    public static string? fenladex_cloud_user_message_ip_address_sender(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_ip_address_sender");
    }
    
    public static string? fenladex_cloud_user_message_conditions(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_conditions");
    }
    
    /// <summary>
    /// The three tip texts are independent lookups. Changing the text for one tip key leaves the
    /// others unchanged.
    /// </summary>
    public static string? fenladex_cloud_user_message_level_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_level_tip");
    }
    
    public static string? fenladex_cloud_user_message_pattern_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_pattern_tip");
    }
    
    public static string? fenladex_cloud_user_message_kind_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_kind_tip");
    }
    
    public static string? fenladex_cloud_user_message_required(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_required");
    }
    
    /// <summary>
    /// Returns the lookup result without formatting. Inserting the invalid value into the text is
    /// left to the caller, if the text needs it at all.
    /// </summary>
    public static string? fenladex_cloud_user_message_level_invalid_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_level_invalid_par1");
    }
    
    public static string? fenladex_cloud_user_message_kind_invalid_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_message_kind_invalid_par1");
    }
    
    /// <summary>
    /// The key for menu search synonyms is fetched like any other label. This method does no
    /// splitting or parsing of the text it returns.
    /// </summary>
    public static string? fenladex_cloud_menu_search_synonyms_user_messages(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_user_messages");
    }
    
    /// <summary>
    /// Returns only the message text for this key. This method performs no check on the caller's
    /// rights.
    /// </summary>
    public static string? fenladex_cloud_admin_or_party_superuser_only(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_admin_or_party_superuser_only");
    }
    
    /// <summary>
    /// The warning and error count accessors return label texts and do not compute any count.
    /// </summary>
    public static string? fenladex_cloud_warning_count(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_warning_count");
    }
    
    public static string? fenladex_cloud_error_count(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_count");
    }
    
    public static string? fenladex_cloud_session_end_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_end_utc");
    }
    
    public static string? fenladex_cloud_session_start_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_start_utc");
    }
    
    /// <summary>
    /// The single-session and session-list accessors use different keys. One returns the "_par1"
    /// text and the other returns the plural list label.
    /// </summary>
    public static string? fenladex_cloud_application_session_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_session_par1");
    }
    
    public static string? fenladex_cloud_application_sessions(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_sessions");
    }
    
    public static string? fenladex_cloud_days_seen_count(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_days_seen_count");
    }
    
    public static string? fenladex_cloud_date_last_seen_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_seen_utc");
    }
    
    public static string? fenladex_cloud_date_query_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_query_utc");
    }
    
    public static string? fenladex_cloud_reason_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reason_code");
    }
    
    /// <summary>
    /// The IP validation accessors follow the same single-item and list pattern as the sessions
    /// above. Each is one direct lookup.
    /// </summary>
    public static string? fenladex_cloud_ip_validation_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_validation_par1");
    }
    
    public static string? fenladex_cloud_ip_validations(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_validations");
    }
    
    /// <summary>
    /// The key literal keeps "draritix" in lower case as written. Changing its case would make the
    /// call ask GetTranslationOfKey for a different key string.
    /// </summary>
    public static string? fenladex_cloud_draritix_user_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_user_par1");
    }
    
    /// <summary>
    /// The name ends in "_iuid" and is used exactly as it stands, both in the method name and in
    /// the key literal.
    /// </summary>
    public static string? fenladex_cloud_draritix_users_iuid(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_users_iuid");
    }
    
    public static string? fenladex_cloud_refuse_use(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_refuse_use");
    }
    
    public static string? fenladex_cloud_new_installation(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_installation");
    }
    
    public static string? fenladex_cloud_installation_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_installation_par1");
    }
    
    /// <summary>
    /// The key ends in "_draretro", and this accessor passes it through verbatim like all the
    /// others.
    /// </summary>
    public static string? fenladex_cloud_installations_draretro(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_installations_draretro");
    }
    
    public static string? fenladex_cloud_function(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_function");
    }
    
    public static string? fenladex_cloud_function_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_function_id");
    }
    
    /// <summary>
    /// The three accessors for new functions and roles, this one and the two labelled
    /// "new_party_role", are separate lookups. Each returns its text or null independently of the
    /// others.
    /// </summary>
    public static string? fenladex_cloud_new_party_role_function(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_party_role_function");
    }
    
    public static string? fenladex_cloud_function_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_function_par1");
    }
    
    public static string? fenladex_cloud_functions(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_functions");
    }
    
    public static string? fenladex_cloud_organisation_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_id");
    }
    
    public static string? fenladex_cloud_new_party_role(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_party_role");
    }
    
    public static string? fenladex_cloud_role_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_role_par1");
    }
    
    public static string? fenladex_cloud_roles(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_roles");
    }
    
    /// <summary>
    /// The log-on code accessors follow the same single-item and list key pattern as the roles and
    /// functions.
    /// </summary>
    public static string? fenladex_cloud_log_on_code_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_log_on_code_par1");
    }
    
    public static string? fenladex_cloud_log_on_codes(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_log_on_codes");
    }
    
    /// <summary>
    /// The unit amount accessor returns a label and does no arithmetic on any price or amount.
    /// </summary>
    public static string? fenladex_cloud_unit_amount(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unit_amount");
    }
    
    public static string? fenladex_cloud_new_product_price(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_product_price");
    }
    
    public static string? fenladex_cloud_price_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_price_par1");
    }
    
    /// <summary>
    /// This is the final accessor of this part of the class. It forwards both arguments and the
    /// literal "fenladex_cloud_prices", then returns the result unchanged, null included.
    /// </summary>
    public static string? fenladex_cloud_prices(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prices");
    }
    
}
