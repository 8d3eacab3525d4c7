/*
 * Supplies English source texts for several store-page and service-database messages, turns
 * single-letter logon state codes into readable text, lists translation keys for JavaScript, and
 * formats decimals for a display language. Each text method passes its owner and execution
 * options, a key string equal to its own name, and a fixed English sentence to
 * GetTranslationOfKeyOrSourceText, so all of these messages share one lookup path.
 * GetLogonStateText reuses other text methods of this partial class for its four known codes. The
 * number formatter relies on KnownLanguages.DisplayLanguages and throws a DraritixSystemException
 * with its own message code when the language code is missing or not listed.
 */
using Draritix.Web.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Translations for the concrete formulations.
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{
    
    public static string fenladex_cloud_appstore_logo_file_tip(
        GlobalState owner, 
        ExecutionOptions executionOptions)
    {
        // Only the literal key below reaches the lookup, so renaming the method changes nothing at
        // run time, while editing the key string changes which entry is looked up.
        return GetTranslationOfKeyOrSourceText(
            owner, 
            executionOptions, 
            "fenladex_cloud_appstore_logo_file_tip", 
            $"Logo of the application on its store page: a PNG, JPEG, WebP, GIF or SVG file of at most 5 MB. A new file replaces the current one."
        );
    }
    public static string fenladex_cloud_appstore_icon_file_tip(
        GlobalState owner, 
        ExecutionOptions executionOptions)
    {
        // The accepted file types and the 5 MB limit repeat those of the logo and banner tips;
        // changing them in only one text would leave the three tips disagreeing.
        return GetTranslationOfKeyOrSourceText(
            owner, 
            executionOptions, 
            "fenladex_cloud_appstore_icon_file_tip", 
            $"Icon on the store tile: a PNG, JPEG, WebP, GIF or SVG file of at most 5 MB. A new file replaces the current one."
        );
    }
    public static string fenladex_cloud_appstore_banner_file_tip(
        GlobalState owner, 
        ExecutionOptions executionOptions)
    {
        // Same lookup as the other tips; only the page position described in the sentence differs.
        return GetTranslationOfKeyOrSourceText(
            owner, 
            executionOptions, 
            "fenladex_cloud_appstore_banner_file_tip", 
            $"Banner at the top of the detail page: a PNG, JPEG, WebP, GIF or SVG file of at most 5 MB. A new file replaces the current one."
        );
    }
    /// <summary>
    /// The source text is an interpolated string in which the doubled braces escape to single ones,
    /// so the returned text holds a literal {0} placeholder rather than a value.
    /// </summary>
    public static string fenladex_cloud_appstore_service_database_other_organisation_par1(
        GlobalState owner, 
        ExecutionOptions executionOptions)
    {
        // For example, formatting the returned text with the application name 'Shop' as argument 0
        // would give "The service database of application 'Shop' belongs to another
        // organisation...".
        return GetTranslationOfKeyOrSourceText(
            owner, 
            executionOptions, 
            "fenladex_cloud_appstore_service_database_other_organisation_par1", 
            $"The service database of application '{{0}}' belongs to another organisation. Ask Draritix support to remove it from the application."
        );
    }
    /// <summary>
    /// Like the text above, the doubled braces leave a {0} placeholder, here for the name of the
    /// service database.
    /// </summary>
    public static string fenladex_cloud_appstore_service_database_closed_par1(
        GlobalState owner, 
        ExecutionOptions executionOptions)
    {
        // Formatting with a database name such as 'Sales' as argument 0 would put 'Sales' between
        // the quotes; no argument is filled in by this method itself.
        return GetTranslationOfKeyOrSourceText(
            owner, 
            executionOptions, 
            "fenladex_cloud_appstore_service_database_closed_par1", 
            $"The service database '{{0}}' does not allow applications from the store. Allow them on the page of the database, or choose another service database."
        );
    }
    /// <summary>
    /// Maps a single-letter logon state to the translated text of the matching state method, using
    /// the same owner and execution options for that lookup.
    /// </summary>
    public static string GetLogonStateText(GlobalState owner, ExecutionOptions executionOptions, string logonState)
    {
        // Codes are matched case-sensitively as exact strings, so "a" is not treated as "A". Any
        // other value, including an empty string, falls to the discard arm and is returned
        // unchanged, so an unknown code is shown raw; a null value also matches the discard arm
        // and comes back as null.
        return logonState switch
        {
            "A" => fenladex_cloud_logon_state_authenticated(owner, executionOptions),
            "R" => fenladex_cloud_logon_state_refused(owner, executionOptions),
            "V" => fenladex_cloud_logon_state_known_visitor(owner, executionOptions),
            "N" => fenladex_cloud_logon_state_anonymous(owner, executionOptions),
            _ => logonState
        };
    }
    
    /// <summary>
    /// Gets the default translations to JavaScript.
    /// </summary>
    public static IEnumerable<string> GetDefaultTranslationsForJs(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Each entry is a translation key, not translated text; turning the keys into texts is
        // left to whoever consumes the returned sequence.
        return
        [
            "fenladex_cloud_error",
            "fenladex_all_systems_operational",
            "fenladex_cloud_completed",
            "fenladex_cloud_confirm_disconnect_database",
            "fenladex_cloud_consecutive_failed_authentication_delay_ms",
            "fenladex_cloud_description",
            "fenladex_cloud_download",
            "fenladex_cloud_dt_all",
            "fenladex_cloud_dt_aria_sort_ascending",
            "fenladex_cloud_dt_aria_sort_descending",
            "fenladex_cloud_dt_download",
            "fenladex_cloud_dt_filtered",
            "fenladex_cloud_dt_first",
            "fenladex_cloud_dt_last",
            "fenladex_cloud_dt_length_menu",
            "fenladex_cloud_dt_next",
            "fenladex_cloud_dt_no_data",
            "fenladex_cloud_dt_no_matching_data",
            "fenladex_cloud_dt_paging_info",
            "fenladex_cloud_dt_paging_no_data",
            "fenladex_cloud_dt_previous",
            "fenladex_cloud_dt_search",
            "fenladex_cloud_duration_clock_ms",
            "fenladex_cloud_duration_ms",
            "fenladex_cloud_end_utc",
            "fenladex_cloud_exception",
            "fenladex_cloud_execution_time",
            "fenladex_cloud_forums_fixing_topics_par1",
            "fenladex_cloud_from_cache",
            "fenladex_cloud_help2_tip",
            "fenladex_cloud_incidents_par1",
            "fenladex_cloud_ip_address",
            "fenladex_cloud_maintenance_planned_par1",
            "fenladex_cloud_message_code",
            "fenladex_cloud_natural_key",
            "fenladex_cloud_network_size",
            "fenladex_cloud_not_compressed",
            "fenladex_cloud_ok",
            "fenladex_cloud_online_assistance",
            "fenladex_cloud_partition",
            "fenladex_cloud_partitions_sel_par1",
            "fenladex_cloud_path",
            "fenladex_cloud_perc_of_original_par1",
            "fenladex_cloud_phase",
            "fenladex_cloud_processing_duration_ms",
            "fenladex_cloud_referer",
            "fenladex_cloud_request_id",
            "fenladex_trace_id",
            "fenladex_cloud_node",
            "fenladex_cloud_rows",
            "fenladex_cloud_sequence",
            "fenladex_cloud_session_expired_redirected",
            "fenladex_cloud_show_all",
            "fenladex_cloud_show_mine",
            "fenladex_cloud_sql_statement",
            "fenladex_cloud_start_utc",
            "fenladex_cloud_start_utc",
            "fenladex_cloud_status",
            "fenladex_cloud_subscription_guaranteed_lowest_price",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_all_other",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_dutch_market",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_eco_system",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_evidence_based",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_future",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_long_lasting",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_performance",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_platforms",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_release",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_service",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_subset",
            "fenladex_cloud_subscription_guaranteed_lowest_price_term_tables",
            "fenladex_cloud_subscription_guaranteed_lowest_price_terms",
            "fenladex_cloud_subscription_guaranteed_lowest_price_text",
            "fenladex_cloud_subscription_guaranteed_text",
            "fenladex_cloud_throttle_identical_requests_wait_ms",
            "fenladex_cloud_throttle_license_max_active_requests_wait_ms",
            "fenladex_cloud_tips",
            "fenladex_cloud_total_duration_ms",
            "fenladex_cloud_undef_error_got_no_error",
            "fenladex_cloud_undef_error_no_response",
            "fenladex_cloud_undef_error_response_http403",
            "fenladex_cloud_undef_error_response_http404",
            "fenladex_cloud_undef_error_response_http405",
            "fenladex_cloud_undef_error_response_http500",
            "fenladex_cloud_undef_error_response_http502",
            "fenladex_cloud_undef_error_response_http503",
            "fenladex_cloud_undef_error_response_http504",
            "fenladex_cloud_unknown_error_dot",
            "fenladex_cloud_user_email_address",
            "fenladex_cloud_you_have_no_privileges_to_see_this_page",
            "fenladex_colon_as_separator",
            "fenladex_one_system_not_operational",
            "fenladex_systems_not_operational_par1",
            "fenladex_cloud_months_ago_par1",
            "fenladex_cloud_years_ago_par1",
            "fenladex_cloud_videos_json_load_failure_dot",
            "fenladex_cloud_hide_filters",
            "fenladex_cloud_show_filters"
        ];
    }

    /// <summary>
    /// Formats a decimal with the culture of a known display language. The language code is checked
    /// first so that neither null nor an empty string reaches the dictionary lookup.
    /// </summary>
    public static string GetLocalizedNumberString(GlobalState owner, ExecutionOptions executionOptions, string languageCode, decimal number)
    {
        if (String.IsNullOrEmpty(languageCode))
        {
            // Null and empty are reported together under one message code, separate from the
            // unsupported-code error below.
            throw new DraritixSystemException(owner, executionOptions, "itgenclp102", "Missing language code.");
        }

        // Only codes present in KnownLanguages.DisplayLanguages are accepted; whether the lookup
        // ignores case depends on how that dictionary was built.
        if (KnownLanguages.DisplayLanguages.TryGetValue(languageCode, out var language))
        {
            var cultureInfo = language.CultureInfo;
            // Decimal.ToString with a culture uses the general format, so the culture's decimal
            // separator appears but no group separators: 1234.5 becomes "1234,5" under a culture
            // whose separator is a comma.
            return number.ToString(cultureInfo);
        }

        // Reached only when the code is non-empty but not listed; the message includes the code as
        // given so the caller can see which value was rejected.
        throw new DraritixSystemException(owner, executionOptions, "itgenclp103", $"Unsupported language code '{languageCode}'.");
    }

}
