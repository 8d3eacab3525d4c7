using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Resources;

using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    public partial class DefaultCloudTranslations : DefaultTranslations
    {
        /// <summary>
        /// Each accessor below passes a key string that matches its own method name exactly. If you
        /// rename a method or its key, rename the other too, or the lookup will ask for a key the
        /// translation store does not hold.
        /// </summary>
        public static string fenladex_cloud_prg_bytes(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            // The owner and the execution options go straight to GetTranslationOfKey, unchanged
            // and unchecked. Any handling of null or of the user's language happens there, not in
            // this class.
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_bytes");
            // The text is returned as fetched, with no caching, trimming or fallback here.
            // Whatever GetTranslationOfKey yields for a missing key reaches the caller unchanged.
            return result;
        }
        /// <summary>
        /// The "_par2" ending belongs to the key string itself. Dropping it from the literal would
        /// ask for a different key than the one named by the method.
        /// </summary>
        public static string fenladex_cloud_prg_bytes_detail_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_bytes_detail_par2");
            return result;
        }
        public static string fenladex_cloud_prg_call_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_call_par1");
            return result;
        }
        public static string fenladex_cloud_prg_calls(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_calls");
            return result;
        }
        public static string fenladex_cloud_prg_calls_detail_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_calls_detail_par3");
            return result;
        }
        /// <summary>
        /// This key differs from fenladex_cloud_prg_call_par1 only by the plural "s". They are
        /// separate entries, and the caller decides which one to use.
        /// </summary>
        public static string fenladex_cloud_prg_calls_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_calls_par1");
            return result;
        }
        /// <summary>
        /// Tooltip texts use their own "_tip" keys next to the label keys. A label and its tooltip
        /// are fetched by separate calls, never together.
        /// </summary>
        public static string fenladex_cloud_prg_clear_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_clear_tip");
            return result;
        }
        public static string fenladex_cloud_prg_close(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_close");
            return result;
        }
        public static string fenladex_cloud_prg_close_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_close_tip");
            return result;
        }
        public static string fenladex_cloud_prg_collect(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_collect");
            return result;
        }
        /// <summary>
        /// This is a separate key from fenladex_cloud_prg_collect. The two texts are looked up
        /// independently, so each must exist on its own.
        /// </summary>
        public static string fenladex_cloud_prg_collect_off(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_collect_off");
            return result;
        }
        public static string fenladex_cloud_prg_collect_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_collect_tip");
            return result;
        }
        public static string fenladex_cloud_prg_column_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_column_par1");
            return result;
        }
        /// <summary>
        /// This key and fenladex_cloud_prg_critical_par3 are distinct entries. This class never picks
        /// between them; the caller does.
        /// </summary>
        public static string fenladex_cloud_prg_critical_last_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_critical_last_par3");
            return result;
        }
        public static string fenladex_cloud_prg_critical_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_critical_par3");
            return result;
        }
        public static string fenladex_cloud_prg_d_asked_of_it(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_asked_of_it");
            return result;
        }
        public static string fenladex_cloud_prg_d_at_most_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_at_most_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_buffer_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_buffer_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_chip_waited_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_chip_waited_par3");
            return result;
        }
        public static string fenladex_cloud_prg_d_chosen_in_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_chosen_in_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_fold_branch(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_fold_branch");
            return result;
        }
        public static string fenladex_cloud_prg_d_folded_in(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_folded_in");
            return result;
        }
        /// <summary>
        /// Singular and plural variants, such as "_one_par1" and "_par1", are separate keys. No
        /// count-based choice is made here, so the caller must pass the right one.
        /// </summary>
        public static string fenladex_cloud_prg_d_folded_one_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_folded_one_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_folded_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_folded_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_freeze_at_value(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_freeze_at_value");
            return result;
        }
        public static string fenladex_cloud_prg_d_frozen(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_frozen");
            return result;
        }
        public static string fenladex_cloud_prg_d_gc(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_gc");
            return result;
        }
        /// <summary>
        /// This key shares the "fenladex_cloud_prg_d_gc" stem with several neighbours but is looked up
        /// on its own. A shared prefix does not group or chain the lookups.
        /// </summary>
        public static string fenladex_cloud_prg_d_gc_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_gc_par3");
            return result;
        }
        public static string fenladex_cloud_prg_d_gc_pause_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_gc_pause_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_gc_scope(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_gc_scope");
            return result;
        }
        public static string fenladex_cloud_prg_d_gc_scope_merged(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_gc_scope_merged");
            return result;
        }
        public static string fenladex_cloud_prg_d_gone(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_gone");
            return result;
        }
        /// <summary>
        /// The "_one_" variant sits beside fenladex_cloud_prg_d_gone_par2 as an independent key. Both
        /// must be present for whichever one the caller asks for.
        /// </summary>
        public static string fenladex_cloud_prg_d_gone_one_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_gone_one_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_gone_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_gone_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_k_per_s_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_k_per_s_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_keep_copy(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_keep_copy");
            return result;
        }
        public static string fenladex_cloud_prg_d_left_out_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_left_out_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_limited(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_limited");
            return result;
        }
        public static string fenladex_cloud_prg_d_limiting(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_limiting");
            return result;
        }
        public static string fenladex_cloud_prg_d_listing(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_listing");
            return result;
        }
        public static string fenladex_cloud_prg_d_listing_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_listing_par3");
            return result;
        }
        public static string fenladex_cloud_prg_d_merged_tip_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_merged_tip_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_one_row_per_s(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_one_row_per_s");
            return result;
        }
        public static string fenladex_cloud_prg_d_open_branch(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_open_branch");
            return result;
        }
        public static string fenladex_cloud_prg_d_own_time(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_own_time");
            return result;
        }
        /// <summary>
        /// This "_untimed" key is a separate entry from fenladex_cloud_prg_d_own_time. This method
        /// does not fall back from one to the other.
        /// </summary>
        public static string fenladex_cloud_prg_d_own_time_untimed(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_own_time_untimed");
            return result;
        }
        public static string fenladex_cloud_prg_d_part_band_par4(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_part_band_par4");
            return result;
        }
        public static string fenladex_cloud_prg_d_part_chosen_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_part_chosen_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_peek(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_peek");
            return result;
        }
        public static string fenladex_cloud_prg_d_peek_kept(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_peek_kept");
            return result;
        }
        /// <summary>
        /// The per-day, per-hour, per-minute and per-second keys that follow are four independent
        /// lookups. No unit is chosen or converted in this class.
        /// </summary>
        public static string fenladex_cloud_prg_d_per_day_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_per_day_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_per_h_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_per_h_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_per_min_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_per_min_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_per_s_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_per_s_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_per_seconds_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_per_seconds_par3");
            return result;
        }
        public static string fenladex_cloud_prg_d_refused_over_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_refused_over_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_refused_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_refused_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_rows_per_s_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_rows_per_s_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_rows_read_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_rows_read_par1");
            return result;
        }
        /// <summary>
        /// The singular and plural "skipped" keys are fetched separately. Choosing between them by
        /// count is left to the caller.
        /// </summary>
        public static string fenladex_cloud_prg_d_skipped_one_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_skipped_one_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_skipped_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_skipped_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_starved(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_starved");
            return result;
        }
        public static string fenladex_cloud_prg_d_starved_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_starved_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_stmt_waited_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_stmt_waited_par2");
            return result;
        }
        public static string fenladex_cloud_prg_d_stop_after_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_stop_after_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_stop_keeping(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_stop_keeping");
            return result;
        }
        public static string fenladex_cloud_prg_d_table_alias(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_table_alias");
            return result;
        }
        public static string fenladex_cloud_prg_d_time_left_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_time_left_par1");
            return result;
        }
        public static string fenladex_cloud_prg_d_waited_for(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_d_waited_for");
            return result;
        }
        public static string fenladex_cloud_prg_data_container(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_data_container");
            return result;
        }
        public static string fenladex_cloud_prg_done_in_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_done_in_par1");
            return result;
        }
        public static string fenladex_cloud_prg_elapsed(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_elapsed");
            return result;
        }
        /// <summary>
        /// The "_f_" keys below follow the same pattern, with the key literal equal to the method
        /// name. The same rename rule applies.
        /// </summary>
        public static string fenladex_cloud_prg_f_choosing_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_choosing_par2");
            return result;
        }
        public static string fenladex_cloud_prg_f_described_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_described_par1");
            return result;
        }
        public static string fenladex_cloud_prg_f_failed_on_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_failed_on_par1");
            return result;
        }
        /// <summary>
        /// This key, fenladex_cloud_prg_failed_par1 and fenladex_cloud_prg_failed are three distinct
        /// entries despite the similar names. Each method fetches only its own key.
        /// </summary>
        public static string fenladex_cloud_prg_f_failed_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_failed_par1");
            return result;
        }
        public static string fenladex_cloud_prg_f_files_line_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_files_line_par3");
            return result;
        }
        public static string fenladex_cloud_prg_f_gone_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_gone_par1");
            return result;
        }
        /// <summary>
        /// The hours-with-minutes key is separate from the hours-only and minutes-only keys. No
        /// duration arithmetic happens here.
        /// </summary>
        public static string fenladex_cloud_prg_f_hours_min_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_hours_min_par2");
            return result;
        }
        public static string fenladex_cloud_prg_f_hours_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_hours_par1");
            return result;
        }
        public static string fenladex_cloud_prg_f_idx_aggregate(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_idx_aggregate");
            return result;
        }
        public static string fenladex_cloud_prg_f_idx_label_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_idx_label_par1");
            return result;
        }
        public static string fenladex_cloud_prg_f_idx_no_filter(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_idx_no_filter");
            return result;
        }
        public static string fenladex_cloud_prg_f_idx_off(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_idx_off");
            return result;
        }
        public static string fenladex_cloud_prg_f_idx_skipped_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_idx_skipped_par1");
            return result;
        }
        public static string fenladex_cloud_prg_f_listing_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_listing_par1");
            return result;
        }
        public static string fenladex_cloud_prg_f_minutes_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_minutes_par1");
            return result;
        }
        public static string fenladex_cloud_prg_f_of_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_of_par2");
            return result;
        }
        public static string fenladex_cloud_prg_f_rows_of_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_rows_of_par2");
            return result;
        }
        public static string fenladex_cloud_prg_f_rows_read_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_rows_read_par1");
            return result;
        }
        public static string fenladex_cloud_prg_f_under_minute(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_under_minute");
            return result;
        }
        public static string fenladex_cloud_prg_f_unindexed_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_f_unindexed_par1");
            return result;
        }
        public static string fenladex_cloud_prg_failed(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_failed");
            return result;
        }
        /// <summary>
        /// This key has no "_par" suffix and differs from fenladex_cloud_prg_f_failed_on_par1. Keep
        /// each literal exactly as written.
        /// </summary>
        public static string fenladex_cloud_prg_failed_on(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_failed_on");
            return result;
        }
        public static string fenladex_cloud_prg_failed_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_failed_par1");
            return result;
        }
        public static string fenladex_cloud_prg_files_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_files_par1");
            return result;
        }
        public static string fenladex_cloud_prg_fit(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_fit");
            return result;
        }
        public static string fenladex_cloud_prg_fit_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_fit_tip");
            return result;
        }
        public static string fenladex_cloud_prg_fold_done(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_fold_done");
            return result;
        }
        public static string fenladex_cloud_prg_fold_done_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_fold_done_tip");
            return result;
        }
        /// <summary>
        /// The freeze label and its two tooltip keys are fetched independently. Adding a new
        /// control text means adding a new accessor whose key matches its name.
        /// </summary>
        public static string fenladex_cloud_prg_freeze_all(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_freeze_all");
            return result;
        }
        public static string fenladex_cloud_prg_freeze_all_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_freeze_all_tip");
            return result;
        }
        public static string fenladex_cloud_prg_freeze_step_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            string result = GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_freeze_step_tip");
            return result;
        }
    }
}
