/*
 * Exposes localised UI strings as static methods, one per translation key, on a partial class that
 * extends DefaultTranslations. Each method passes its GlobalState and ExecutionOptions arguments
 * unchanged to the inherited GetTranslationOfKey, together with a string literal equal to its own
 * name, and returns whatever that lookup yields. The methods hold no state and share none, so they
 * can be called in any order and from any caller. Callers get compiler-checked method names in
 * place of raw key strings. The literal inside each method is not checked, so it must be kept in
 * step with the method name and the summary list.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

/// <summary>
/// These strings support localisation. This means that there may be multiple translations
/// corresponding to the same key depending on the calling user.
/// 
/// Supported parameters:
///  - @(fenladex_cloud_appstore_publisher_flag_tip)
///  - @(fenladex_cloud_appstore_block_stops_tip)
///  - @(fenladex_cloud_organisation_maintained_by_draritix_tip)
///  - @(fenladex_cloud_organisation_dealer_tip)
///  - @(fenladex_cloud_appstore_delete_app_database_par1)
///  - @(fenladex_cloud_appstore_no_data_par1)
///  - @(fenladex_cloud_appstore_delete_app_database_container_par1)
///  - @(fenladex_cloud_dealer)
///  - @(fenladex_cloud_appstore_publisher_verified)
///  - @(fenladex_cloud_appstore_publisher_flag)
///  - @(fenladex_cloud_appstore_block_stops)
///  - @(fenladex_cloud_appstore_releases)
///  - @(fenladex_cloud_appstore_make_release)
///  - @(fenladex_cloud_appstore_release_code)
///  - @(fenladex_cloud_appstore_release_notes)
///  - @(fenladex_cloud_appstore_make_current)
///  - @(fenladex_cloud_appstore_current)
///  - @(fenladex_cloud_appstore_alias_clash_par1)
///  - @(fenladex_cloud_appstore_delete_title_par1)
///  - @(fenladex_cloud_appstore_stops_working)
///  - @(fenladex_cloud_appstore_stops_working_par3)
///  - @(fenladex_cloud_appstore_nothing_stops)
///  - @(fenladex_cloud_appstore_allowed_use)
///  - @(fenladex_cloud_appstore_allowed_use_intro)
///  - @(fenladex_cloud_appstore_delete_and_remove_par1)
///  - @(fenladex_cloud_appstore_installations_stop)
///  - @(fenladex_cloud_appstore_app_database_not_allowed)
///  - @(fenladex_cloud_appstore_renew_title)
///  - @(fenladex_cloud_appstore_renew_par2)
///  - @(fenladex_cloud_appstore_renew_consequence)
///  - @(fenladex_cloud_appstore_renew)
///  - @(fenladex_cloud_appstore_first_use_receives)
///  - @(fenladex_cloud_appstore_first_use_receives_text)
///  - @(fenladex_cloud_appstore_first_use_data_usage)
///  - @(fenladex_cloud_appstore_first_use_terms)
///  - @(fenladex_cloud_appstore_first_use_dpa)
///  - @(fenladex_cloud_appstore_first_use_privacy)
///  - @(fenladex_cloud_appstore_requirement_alias_invalid)
///  - @(fenladex_cloud_appstore_requirement_alias_duplicate_par1)
///  - @(fenladex_cloud_appstore_requirement_provider_missing_par1)
///  - @(fenladex_cloud_appstore_requirement_alias_app_database_par1)
///  - @(fenladex_cloud_appstore_translation_language_invalid)
///  - @(fenladex_cloud_appstore_translation_language_duplicate_par1)
///  - @(fenladex_cloud_appstore_translation_name_missing_par1)
///  - @(fenladex_cloud_appstore_medium_kind_invalid_par1)
///  - @(fenladex_cloud_appstore_medium_url_invalid_par1)
///  - @(fenladex_cloud_appstore_text_too_long_par2)
///  - @(fenladex_cloud_appstore_category_not_found)
///  - @(fenladex_cloud_appstore_tab_general)
///  - @(fenladex_cloud_appstore_tab_store)
///  - @(fenladex_cloud_appstore_requirements)
///  - @(fenladex_cloud_appstore_requirements_tip)
///  - @(fenladex_cloud_appstore_alias)
///  - @(fenladex_cloud_appstore_provider)
///  - @(fenladex_cloud_appstore_mandatory)
///  - @(fenladex_cloud_appstore_description)
///  - @(fenladex_cloud_appstore_sorting_order)
///  - @(fenladex_cloud_appstore_delete_row)
///  - @(fenladex_cloud_appstore_translations)
///  - @(fenladex_cloud_appstore_translations_tip)
///  - @(fenladex_cloud_appstore_language)
///  - @(fenladex_cloud_appstore_name)
///  - @(fenladex_cloud_appstore_media)
///  - @(fenladex_cloud_appstore_kind)
///  - @(fenladex_cloud_appstore_kind_screenshot)
///  - @(fenladex_cloud_appstore_kind_video)
///  - @(fenladex_cloud_appstore_url)
///  - @(fenladex_cloud_appstore_caption)
///  - @(fenladex_cloud_appstore_all_languages)
///  - @(fenladex_cloud_appstore_categories)
///  - @(fenladex_cloud_appstore_categories_tip)
///  - @(fenladex_cloud_appstore_no_categories)
///  - @(fenladex_cloud_appstore_all_categories)
///  - @(fenladex_cloud_appstore_category)
///  - @(fenladex_cloud_appstore_filter)
///  - @(fenladex_cloud_appstore_lifecycle_modules)
///  - @(fenladex_cloud_appstore_lifecycle_modules_tip)
///  - @(fenladex_cloud_appstore_module_on_install)
///  - @(fenladex_cloud_appstore_module_on_startup)
///  - @(fenladex_cloud_appstore_module_on_removal)
///  - @(fenladex_cloud_appstore_no_module)
///  - @(fenladex_cloud_appstore_storefront_title)
///  - @(fenladex_cloud_appstore_storefront_description)
///  - @(fenladex_cloud_appstore_open_par1)
///  - @(fenladex_cloud_appstore_installation_count_par1)
///  - @(fenladex_cloud_appstore_price_between)
///  - @(fenladex_cloud_localazy)
///  - @(fenladex_cloud_copy_data_owner_bubs_lvr_id_tip)
///  - @(fenladex_cloud_copy_data_owner_name_tip)
///  - @(fenladex_cloud_copy_data_owner_city_tip)
///  - @(fenladex_cloud_copy_data_owner_country_tip)
///  - @(fenladex_cloud_copy_data_owner_email_address_tip)
///  - @(fenladex_cloud_compliance_check_outcome)
///  - @(fenladex_cloud_date_last_compliance_check_utc)
///  - @(fenladex_cloud_appstore_reviews_menu)
///  - @(fenladex_cloud_appstore_review_unconfirmed_tabs)
///  - @(fenladex_cloud_database_preemptive_loading)
///  - @(fenladex_cloud_database_preemptive_loading_tip)
///  - @(fenladex_cloud_appstore_import_other_organisation)
///  - @(fenladex_cloud_appstore_storefront_open_hint_par1)
///  - @(fenladex_cloud_appstore_storefront_open_account_hint)
///  - @(fenladex_cloud_appstore_website)
///  - @(fenladex_cloud_appstore_manual)
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{
    /// <summary>
    /// The key literal below must match this method name exactly. A mismatch still compiles but
    /// silently looks up a different key.
    /// </summary>
    public static string fenladex_cloud_appstore_publisher_flag_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Both arguments are passed through untouched because the choice of translation depends on
        // them, not on anything this class holds.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_flag_tip");
    }

    /// <summary>
    /// No field is read or written, so calls made for different users at the same time cannot
    /// interfere with each other here.
    /// </summary>
    public static string fenladex_cloud_appstore_block_stops_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        // No fallback or formatting is added; the returned text is exactly what
        // GetTranslationOfKey gives back.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_block_stops_tip");
    }

    /// <summary>
    /// Another part of this partial class cannot declare a method with this same name and parameter
    /// list, because the compiler would reject the duplicate.
    /// </summary>
    public static string fenladex_cloud_organisation_maintained_by_draritix_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_maintained_by_draritix_tip");
    }

    /// <summary>
    /// Like every method here, it is static, so callers use
    /// DefaultCloudTranslations.fenladex_cloud_organisation_dealer_tip(owner, executionOptions)
    /// without creating an instance.
    /// </summary>
    public static string fenladex_cloud_organisation_dealer_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_dealer_tip");
    }

    /// <summary>
    /// The _par1 suffix is part of the key itself. This method takes no value to fill in, so any
    /// substitution into the returned text has to happen in the caller.
    /// </summary>
    public static string fenladex_cloud_appstore_delete_app_database_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The lookup uses the full key, suffix included, so dropping _par1 here would point at a
        // different key.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_delete_app_database_par1");
    }

    /// <summary>
    /// This is another _par1 key, so callers receive the translated text as stored, not a sentence
    /// with values already inserted.
    /// </summary>
    public static string fenladex_cloud_appstore_no_data_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_data_par1");
    }

    /// <summary>
    /// The key is the longest of the _par1 family in this file. It is still one literal, and it has
    /// to match the method name character for character.
    /// </summary>
    public static string fenladex_cloud_appstore_delete_app_database_container_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_delete_app_database_container_par1");
    }

    /// <summary>
    /// Because the result varies with the calling user, a string returned for one owner should not
    /// be cached and reused for another.
    /// </summary>
    public static string fenladex_cloud_dealer(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key has no appstore segment, but it goes through the same inherited lookup as the
        // rest.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dealer");
    }

    /// <summary>
    /// Renaming this method means renaming the literal and the summary entry as well, because the
    /// three are linked only by matching text.
    /// </summary>
    public static string fenladex_cloud_appstore_publisher_verified(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_verified");
    }

    /// <summary>
    /// A separate key from fenladex_cloud_appstore_publisher_flag_tip. Each is looked up on its
    /// own, with no link between the two calls.
    /// </summary>
    public static string fenladex_cloud_appstore_publisher_flag(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_flag");
    }

    /// <summary>
    /// This one and fenladex_cloud_appstore_block_stops_tip are independent lookups that share
    /// nothing beyond the caller's arguments.
    /// </summary>
    public static string fenladex_cloud_appstore_block_stops(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_block_stops");
    }

    /// <summary>
    /// Any caller that needs this label must pass the GlobalState and ExecutionOptions of the
    /// current request, since nothing here supplies defaults.
    /// </summary>
    public static string fenladex_cloud_appstore_releases(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_releases");
    }

    /// <summary>
    /// Returns the string for the current caller only; there is no overload that takes a language
    /// explicitly.
    /// </summary>
    public static string fenladex_cloud_appstore_make_release(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_make_release");
    }

    /// <summary>
    /// A wrapper with a single statement. Adding logic here would make it behave differently from
    /// every sibling method.
    /// </summary>
    public static string fenladex_cloud_appstore_release_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_release_code");
    }

    /// <summary>
    /// The key name carries no _parN suffix, so callers get plain text with no placeholders implied
    /// by the name.
    /// </summary>
    public static string fenladex_cloud_appstore_release_notes(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_release_notes");
    }

    /// <summary>
    /// The result is computed fresh on every call; nothing is memoised in this class.
    /// </summary>
    public static string fenladex_cloud_appstore_make_current(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_make_current");
    }

    /// <summary>
    /// A short key like this one still needs its own method. Callers reach translations only
    /// through these named wrappers or GetTranslationOfKey directly.
    /// </summary>
    public static string fenladex_cloud_appstore_current(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_current");
    }

    /// <summary>
    /// Keys ending in _parN are passed along the same way as any other key. The number in the
    /// suffix is not used anywhere in this code.
    /// </summary>
    public static string fenladex_cloud_appstore_alias_clash_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The literal has to stay identical to the method name so that searching for the key finds
        // both the method and its translations.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_alias_clash_par1");
    }

    /// <summary>
    /// This is a _par1 key, so what comes back may still need a value inserted by the caller before
    /// it is shown.
    /// </summary>
    public static string fenladex_cloud_appstore_delete_title_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_delete_title_par1");
    }

    /// <summary>
    /// This key differs from fenladex_cloud_appstore_stops_working_par3 only by the suffix, so the
    /// two must not be swapped when editing.
    /// </summary>
    public static string fenladex_cloud_appstore_stops_working(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_stops_working");
    }

    /// <summary>
    /// Despite the _par3 suffix, the lookup is the same one-key call, and no values are passed into
    /// it.
    /// </summary>
    public static string fenladex_cloud_appstore_stops_working_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_stops_working_par3");
    }

    /// <summary>
    /// The return value is whatever string the lookup produces. This method does not check it for
    /// null or empty text.
    /// </summary>
    public static string fenladex_cloud_appstore_nothing_stops(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_nothing_stops");
    }

    /// <summary>
    /// This method and fenladex_cloud_appstore_allowed_use_intro are two separate keys. Each
    /// returns its own translation.
    /// </summary>
    public static string fenladex_cloud_appstore_allowed_use(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_allowed_use");
    }

    /// <summary>
    /// Independent of the key above it; calling one does not load or prepare the other.
    /// </summary>
    public static string fenladex_cloud_appstore_allowed_use_intro(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_allowed_use_intro");
    }

    /// <summary>
    /// This is a _par1 key; the method body is identical to the non-template ones apart from the
    /// literal.
    /// </summary>
    public static string fenladex_cloud_appstore_delete_and_remove_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_delete_and_remove_par1");
    }

    /// <summary>
    /// Callers can invoke this in any order relative to the other methods because none of them
    /// depends on the others.
    /// </summary>
    public static string fenladex_cloud_appstore_installations_stop(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_installations_stop");
    }

    /// <summary>
    /// The key string is duplicated in the summary list above, which has to be updated by hand
    /// alongside this method.
    /// </summary>
    public static string fenladex_cloud_appstore_app_database_not_allowed(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_app_database_not_allowed");
    }

    /// <summary>
    /// This is the first of four keys sharing the renew prefix. Each of them is a separate lookup
    /// with its own literal.
    /// </summary>
    public static string fenladex_cloud_appstore_renew_title(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_renew_title");
    }

    /// <summary>
    /// The _par2 suffix has no effect here; only the literal text is handed to GetTranslationOfKey.
    /// </summary>
    public static string fenladex_cloud_appstore_renew_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_renew_par2");
    }

    /// <summary>
    /// Like its siblings, it forwards the caller's GlobalState, so the language chosen follows that
    /// state.
    /// </summary>
    public static string fenladex_cloud_appstore_renew_consequence(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_renew_consequence");
    }

    /// <summary>
    /// This is the shortest key in the renew group, and it still has to match the method name
    /// exactly.
    /// </summary>
    public static string fenladex_cloud_appstore_renew(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_renew");
    }

    /// <summary>
    /// This is the first of the first_use keys. Each one below is fetched separately, so a screen
    /// showing all of them makes one lookup per key.
    /// </summary>
    public static string fenladex_cloud_appstore_first_use_receives(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_first_use_receives");
    }

    /// <summary>
    /// This key extends fenladex_cloud_appstore_first_use_receives with a _text suffix and is
    /// looked up independently of it.
    /// </summary>
    public static string fenladex_cloud_appstore_first_use_receives_text(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_first_use_receives_text");
    }

    /// <summary>
    /// Same pattern: both arguments are passed through, and the key literal is the method name.
    /// </summary>
    public static string fenladex_cloud_appstore_first_use_data_usage(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_first_use_data_usage");
    }

    /// <summary>
    /// Returns the translation for the current user, and nothing is combined with the other
    /// first_use strings.
    /// </summary>
    public static string fenladex_cloud_appstore_first_use_terms(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_first_use_terms");
    }

    /// <summary>
    /// The key segment dpa is used as it stands. The method does nothing beyond the lookup.
    /// </summary>
    public static string fenladex_cloud_appstore_first_use_dpa(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_first_use_dpa");
    }

    /// <summary>
    /// This is the last of the first_use group, and its literal ends in _privacy just as the method
    /// name does.
    /// </summary>
    public static string fenladex_cloud_appstore_first_use_privacy(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_first_use_privacy");
    }

    /// <summary>
    /// This key has no suffix, unlike the three requirement keys that follow, each of which ends in
    /// _par1.
    /// </summary>
    public static string fenladex_cloud_appstore_requirement_alias_invalid(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirement_alias_invalid");
    }

    /// <summary>
    /// This is a _par1 key, so the caller supplies whatever must be inserted into the returned
    /// text.
    /// </summary>
    public static string fenladex_cloud_appstore_requirement_alias_duplicate_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirement_alias_duplicate_par1");
    }

    /// <summary>
    /// Changing the literal alone would leave callers compiling fine while they receive a different
    /// string.
    /// </summary>
    public static string fenladex_cloud_appstore_requirement_provider_missing_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirement_provider_missing_par1");
    }

    /// <summary>
    /// This is the last requirement key with _par1, and it is handled the same as the others.
    /// </summary>
    public static string fenladex_cloud_appstore_requirement_alias_app_database_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirement_alias_app_database_par1");
    }

    /// <summary>
    /// This key has no suffix, and the two translation keys after it end in _par1.
    /// </summary>
    public static string fenladex_cloud_appstore_translation_language_invalid(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translation_language_invalid");
    }

    /// <summary>
    /// The method has a single return statement and no branching, so empty or odd arguments reach
    /// GetTranslationOfKey unchanged.
    /// </summary>
    public static string fenladex_cloud_appstore_translation_language_duplicate_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translation_language_duplicate_par1");
    }

    /// <summary>
    /// This is another _par1 key, and any insertion into it happens outside this class.
    /// </summary>
    public static string fenladex_cloud_appstore_translation_name_missing_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translation_name_missing_par1");
    }

    /// <summary>
    /// This key and fenladex_cloud_appstore_medium_url_invalid_par1 are separate lookups despite
    /// the shared medium prefix.
    /// </summary>
    public static string fenladex_cloud_appstore_medium_kind_invalid_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_medium_kind_invalid_par1");
    }

    /// <summary>
    /// Same shape as its neighbour, with only the literal changed.
    /// </summary>
    public static string fenladex_cloud_appstore_medium_url_invalid_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_medium_url_invalid_par1");
    }

    /// <summary>
    /// The _par2 suffix is part of the key; no count of values is checked or passed here.
    /// </summary>
    public static string fenladex_cloud_appstore_text_too_long_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_text_too_long_par2");
    }

    /// <summary>
    /// This key has no suffix, so callers get the translated text directly.
    /// </summary>
    public static string fenladex_cloud_appstore_category_not_found(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category_not_found");
    }

    /// <summary>
    /// This is one of two tab labels. The two are fetched by separate calls and do not share a
    /// result.
    /// </summary>
    public static string fenladex_cloud_appstore_tab_general(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_tab_general");
    }

    /// <summary>
    /// This returns a different key from fenladex_cloud_appstore_tab_general, so the two literals
    /// must stay distinct.
    /// </summary>
    public static string fenladex_cloud_appstore_tab_store(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_tab_store");
    }

    /// <summary>
    /// This key is looked up on its own; the _tip variant below is not fetched by this call.
    /// </summary>
    public static string fenladex_cloud_appstore_requirements(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirements");
    }

    /// <summary>
    /// This is a tip key with its own translation, requested independently of
    /// fenladex_cloud_appstore_requirements.
    /// </summary>
    public static string fenladex_cloud_appstore_requirements_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirements_tip");
    }

    /// <summary>
    /// This is a short label key, and the wrapper still takes the full pair of arguments.
    /// </summary>
    public static string fenladex_cloud_appstore_alias(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_alias");
    }

    public static string fenladex_cloud_appstore_provider(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_provider");
    }

    /// <summary>
    /// The result is per user, so the same label may come back in a different language for another
    /// caller.
    /// </summary>
    public static string fenladex_cloud_appstore_mandatory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_mandatory");
    }

    public static string fenladex_cloud_appstore_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_description");
    }

    /// <summary>
    /// This is a single forwarded lookup; no sorting happens here despite the key name.
    /// </summary>
    public static string fenladex_cloud_appstore_sorting_order(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_sorting_order");
    }

    /// <summary>
    /// This key only supplies text. The method does not remove anything.
    /// </summary>
    public static string fenladex_cloud_appstore_delete_row(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_delete_row");
    }

    /// <summary>
    /// This is the group label for translations, and fenladex_cloud_appstore_translations_tip is
    /// fetched separately.
    /// </summary>
    public static string fenladex_cloud_appstore_translations(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translations");
    }

    public static string fenladex_cloud_appstore_translations_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translations_tip");
    }

    /// <summary>
    /// It returns a label for the current caller; the language used comes from the arguments, not
    /// from this key.
    /// </summary>
    public static string fenladex_cloud_appstore_language(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_language");
    }

    public static string fenladex_cloud_appstore_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_name");
    }

    /// <summary>
    /// This is one of several media keys. Each is a separate wrapper, and no list of them is built
    /// here.
    /// </summary>
    public static string fenladex_cloud_appstore_media(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_media");
    }

    public static string fenladex_cloud_appstore_kind(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_kind");
    }

    /// <summary>
    /// This key and fenladex_cloud_appstore_kind_video are separate strings. Nothing here maps them
    /// to any stored value.
    /// </summary>
    public static string fenladex_cloud_appstore_kind_screenshot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_kind_screenshot");
    }

    public static string fenladex_cloud_appstore_kind_video(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_kind_video");
    }

    /// <summary>
    /// It returns only the translated label, and no URL is read or checked.
    /// </summary>
    public static string fenladex_cloud_appstore_url(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_url");
    }

    public static string fenladex_cloud_appstore_caption(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_caption");
    }

    /// <summary>
    /// This key is looked up like any other, and no list of languages is produced by this method.
    /// </summary>
    public static string fenladex_cloud_appstore_all_languages(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_all_languages");
    }

    /// <summary>
    /// This is one of five category keys, and each is fetched independently of the others.
    /// </summary>
    public static string fenladex_cloud_appstore_categories(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_categories");
    }

    public static string fenladex_cloud_appstore_categories_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_categories_tip");
    }

    /// <summary>
    /// It returns text only; the method does not check whether any categories exist.
    /// </summary>
    public static string fenladex_cloud_appstore_no_categories(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_categories");
    }

    public static string fenladex_cloud_appstore_all_categories(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_all_categories");
    }

    public static string fenladex_cloud_appstore_category(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_category");
    }

    /// <summary>
    /// This is a plain label lookup with the same two forwarded arguments.
    /// </summary>
    public static string fenladex_cloud_appstore_filter(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_filter");
    }

    /// <summary>
    /// The base key for lifecycle modules, paired by name with the _tip key that follows it.
    /// </summary>
    public static string fenladex_cloud_appstore_lifecycle_modules(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_lifecycle_modules");
    }

    public static string fenladex_cloud_appstore_lifecycle_modules_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_lifecycle_modules_tip");
    }

    /// <summary>
    /// This key and the two below it use the module_on_ prefix. Each one is a separate literal.
    /// </summary>
    public static string fenladex_cloud_appstore_module_on_install(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_module_on_install");
    }

    public static string fenladex_cloud_appstore_module_on_startup(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_module_on_startup");
    }

    public static string fenladex_cloud_appstore_module_on_removal(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_module_on_removal");
    }

    /// <summary>
    /// It returns the translated text for this key; no module is inspected.
    /// </summary>
    public static string fenladex_cloud_appstore_no_module(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_module");
    }

    /// <summary>
    /// This is the first of the storefront keys. The later storefront hint keys are looked up
    /// separately.
    /// </summary>
    public static string fenladex_cloud_appstore_storefront_title(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_storefront_title");
    }

    public static string fenladex_cloud_appstore_storefront_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_storefront_description");
    }

    /// <summary>
    /// This is a _par1 key, and the caller fills in whatever the text refers to.
    /// </summary>
    public static string fenladex_cloud_appstore_open_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_open_par1");
    }

    /// <summary>
    /// This is a _par1 key; the method receives no count, so any number shown has to be inserted by
    /// the caller.
    /// </summary>
    public static string fenladex_cloud_appstore_installation_count_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_installation_count_par1");
    }

    /// <summary>
    /// This key has no _parN suffix, so nothing in the name marks it as a template.
    /// </summary>
    public static string fenladex_cloud_appstore_price_between(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_price_between");
    }

    /// <summary>
    /// This key is fetched the same way as the rest; the method adds nothing specific to it.
    /// </summary>
    public static string fenladex_cloud_localazy(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_localazy");
    }

    /// <summary>
    /// This is the first of five copy_data_owner tip keys, and the segment bubs_lvr_id is used as
    /// it stands.
    /// </summary>
    public static string fenladex_cloud_copy_data_owner_bubs_lvr_id_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_bubs_lvr_id_tip");
    }

    public static string fenladex_cloud_copy_data_owner_name_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_name_tip");
    }

    /// <summary>
    /// Another tip in the copy_data_owner group, fetched separately from the others.
    /// </summary>
    public static string fenladex_cloud_copy_data_owner_city_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_city_tip");
    }

    public static string fenladex_cloud_copy_data_owner_country_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_country_tip");
    }

    /// <summary>
    /// This is the last copy_data_owner tip. Its literal ends in _email_address_tip, matching the
    /// method name.
    /// </summary>
    public static string fenladex_cloud_copy_data_owner_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_email_address_tip");
    }

    /// <summary>
    /// This key has no appstore segment and shares the same inherited lookup.
    /// </summary>
    public static string fenladex_cloud_compliance_check_outcome(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_compliance_check_outcome");
    }

    /// <summary>
    /// It returns a label only; no date is read or formatted here.
    /// </summary>
    public static string fenladex_cloud_date_last_compliance_check_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_compliance_check_utc");
    }

    /// <summary>
    /// This is one of two review keys, and fenladex_cloud_appstore_review_unconfirmed_tabs is
    /// fetched separately.
    /// </summary>
    public static string fenladex_cloud_appstore_reviews_menu(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_reviews_menu");
    }

    public static string fenladex_cloud_appstore_review_unconfirmed_tabs(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_review_unconfirmed_tabs");
    }

    /// <summary>
    /// This is a database label key, paired by name with the _tip key below it.
    /// </summary>
    public static string fenladex_cloud_database_preemptive_loading(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_preemptive_loading");
    }

    public static string fenladex_cloud_database_preemptive_loading_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_preemptive_loading_tip");
    }

    /// <summary>
    /// It is a single lookup, and no import is carried out by this method.
    /// </summary>
    public static string fenladex_cloud_appstore_import_other_organisation(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_import_other_organisation");
    }

    /// <summary>
    /// This is a _par1 hint key, and any value it refers to is inserted outside this class.
    /// </summary>
    public static string fenladex_cloud_appstore_storefront_open_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_storefront_open_hint_par1");
    }

    /// <summary>
    /// This is a separate hint key without a suffix. It is not combined with the _par1 hint above.
    /// </summary>
    public static string fenladex_cloud_appstore_storefront_open_account_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_storefront_open_account_hint");
    }

    /// <summary>
    /// It returns a label for the current caller; no address is stored or built here.
    /// </summary>
    public static string fenladex_cloud_appstore_website(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_website");
    }

    /// <summary>
    /// This is the last wrapper in this part of the class, and it follows the same pattern as every
    /// method above.
    /// </summary>
    public static string fenladex_cloud_appstore_manual(GlobalState owner, ExecutionOptions executionOptions)
    {
        // As in every method here, the literal equals the method name, and the result comes
        // straight from GetTranslationOfKey.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_manual");
    }
}
