namespace Draritix.Cloud.Shared;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Strongly-typed and parameterized string resources.
/// </summary>
#pragma warning disable 1591

#pragma warning disable 0648

#pragma warning disable 0649

#pragma warning disable 0652

public partial class DefaultCloudTranslations : DefaultTranslations {

























   public static string GetLogonStateText(GlobalState owner, ExecutionOptions executionOptions, string logonState)
   {
      switch (logonState)
      {
         case "A":
            return fenladex_cloud_logon_state_authenticated(owner, executionOptions);
         case "R":
            return fenladex_cloud_logon_state_refused(owner, executionOptions);
         case "V":
            return fenladex_cloud_logon_state_known_visitor(owner, executionOptions);
         case "N":
            return fenladex_cloud_logon_state_anonymous(owner, executionOptions);
         default:
            return logonState;
      }
   }

   /// <summary>
   /// This method returns the list of translation keys needed by the JavaScript client.
   /// </summary>
   /// <param name="owner"></param>
   /// <param name="executionOptions">Execution options from user session.</param>
   /// <returns>List of supported translation codes.</returns>
   public static IEnumerable<string> GetDefaultTranslationsForJs(GlobalState owner, ExecutionOptions executionOptions)
   {
      return new[]
         {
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
         };
   }

   /// <summary>
   /// The localized text of a number.
   /// </summary>
   /// <param name="owner"></param>
   /// <param name="executionOptions">Execution options from user session.</param>
   /// <param name="languageCode">The language code, like 'en-US'.</param>
   /// <param name="number">Number to localize.</param>
   /// <returns>The localized string.</returns>
   /// <exception cref="DraritixSystemException">Raised when the language is not supported.</exception>
   public static string GetLocalizedNumberString(GlobalState owner, ExecutionOptions executionOptions, string languageCode, decimal number)
   {
      if (string.IsNullOrEmpty(languageCode))
      {
         throw new DraritixSystemException(owner, executionOptions, "itgenclp102", "Missing language code.", null, null, null, null, false, default(Guid?), false, null, null, null, null, null, null, null, null, null);
      }
      if (KnownLanguages.DisplayLanguages.TryGetValue(languageCode, out KnownLanguage knownLanguage))
      {
         var cultureInfo = knownLanguage.CultureInfo;
         return number.ToString(cultureInfo);
      }

      throw new DraritixSystemException(owner, executionOptions, "itgenclp103", $"Unsupported language code '{languageCode}'.", null, null, null, null, false, default(Guid?), false, null, null, null, null, null, null, null, null, null);
   }
}
