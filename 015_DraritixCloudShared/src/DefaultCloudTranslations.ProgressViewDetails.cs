/*
 * Supplies the English texts of a progress panel for running statements, plus a few texts for an
 * app store page and a picture viewer. Each text is a static method that takes the caller's
 * GlobalState and ExecutionOptions and passes them, a key and an English source text to
 * TranslationsBase.GetTranslationOfKeyOrSourceText, returning that call's result unchanged. The
 * key literal in every method equals the method's own name, and no state is kept here, so the
 * methods need no call order and do not depend on one another. Names ending in _parN mark texts
 * with N composite-format slots, {0} up to {N-1}, and names without that suffix have no slots at
 * all.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
  /// <summary>
  /// The prg_h_ texts are fixed sentences with no braces, so the returned string needs no
  /// formatting; the key must stay identical to the method name, as in every method here, or the
  /// name and the key would point at different entries.
  /// </summary>
  public static string fenladex_cloud_prg_h_c8_g1m_1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_h_c8_g1m_1", "One row per partition, with what it moved and how fast.");
  /// <summary>
  /// Short label with no slot; the matching g2m_ texts that follow are separate keys, so changing
  /// one does not change the others.
  /// </summary>
  public static string fenladex_cloud_prg_h_c8_g2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_h_c8_g2", "Stop after so many rows");
  public static string fenladex_cloud_prg_h_c8_g2m_1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_h_c8_g2m_1", "The one instrument which changes what the statement returns.");
  public static string fenladex_cloud_prg_h_c8_g2m_2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_h_c8_g2m_2", "The card and the status line both say the statement was cut short.");
  /// <summary>
  /// The two note texts carry no slots even though the second one speaks of numbers; any digits in
  /// such a text would be plain characters, since only braces mark a slot.
  /// </summary>
  public static string fenladex_cloud_prg_h_note_1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_h_note_1", "The sheet is drawn at twice its size.");
  public static string fenladex_cloud_prg_h_note_2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_h_note_2", "The numbers point at the card and are explained under it; the figures on it are illustrative.");
  /// <summary>
  /// Dialog title with no slot.
  /// </summary>
  public static string fenladex_cloud_prg_h_dialog(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_h_dialog", "Progress panel");
  /// <summary>
  /// First slotted text: {0} is the only slot, so a single argument fills it, for example
  /// formatting with 3 through string.Format gives "3 call".
  /// </summary>
  public static string fenladex_cloud_prg_call_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_call_par1", "{0} call");
  /// <summary>
  /// Rate text with two slots separated by a slash; formatting with 12 and 5 gives "12/5 per s".
  /// The per-minute, per-hour and per-day texts below share the same two-slot shape, and which unit
  /// is used is not chosen in these methods.
  /// </summary>
  public static string fenladex_cloud_prg_d_per_s_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_per_s_par2", "{0}/{1} per s");
  public static string fenladex_cloud_prg_d_per_min_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_per_min_par2", "{0}/{1} per min");
  public static string fenladex_cloud_prg_d_per_h_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_per_h_par2", "{0}/{1} per h");
  public static string fenladex_cloud_prg_d_per_day_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_per_day_par2", "{0}/{1} per day");
  /// <summary>
  /// Same shape as the fixed-unit rates plus a third slot for the number of seconds, so formatting
  /// with 12, 5 and 30 gives "12/5 per 30 s".
  /// </summary>
  public static string fenladex_cloud_prg_d_per_seconds_par3(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_per_seconds_par3", "{0}/{1} per {2} s");
  /// <summary>
  /// Two slots whose indices fix which argument goes where; a translation may move the slots in the
  /// sentence but must keep their indices, so callers keep passing the values in the same order.
  /// </summary>
  public static string fenladex_cloud_prg_d_stmt_waited_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_stmt_waited_par2", "Statement waited {0} of {1}");
  /// <summary>
  /// One slot followed by a fixed word.
  /// </summary>
  public static string fenladex_cloud_prg_d_refused_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_refused_par1", "{0} refused");
  /// <summary>
  /// Three slots with a middle dot and an "x" between them as plain text; formatting with "disk", 3
  /// and "2 s" gives "disk · waited 3x, 2 s".
  /// </summary>
  public static string fenladex_cloud_prg_d_chip_waited_par3(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_chip_waited_par3", "{0} · waited {1}x, {2}");
  /// <summary>
  /// Single words without slots, kept as their own keys so each can be translated on its own.
  /// </summary>
  public static string fenladex_cloud_prg_d_limiting(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_limiting", "limiting");
  public static string fenladex_cloud_prg_d_frozen(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_frozen", "frozen");
  public static string fenladex_cloud_prg_d_stop_after_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_stop_after_par1", "stop after {0}");
  /// <summary>
  /// Fixed phrase with no slot, unlike the stop-after text above it, which takes one value.
  /// </summary>
  public static string fenladex_cloud_prg_d_freeze_at_value(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_freeze_at_value", "freeze at a value");
  /// <summary>
  /// Fixed singular rate text with no slot, beside the one-slot plural form that follows; choosing
  /// between them for a count of one is not done in these methods.
  /// </summary>
  public static string fenladex_cloud_prg_d_one_row_per_s(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_one_row_per_s", "1 row/s");
  public static string fenladex_cloud_prg_d_rows_per_s_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_rows_per_s_par1", "{0} rows/s");
  /// <summary>
  /// One slot followed by a fixed "k/s" unit.
  /// </summary>
  public static string fenladex_cloud_prg_d_k_per_s_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_k_per_s_par1", "{0} k/s");
  /// <summary>
  /// One slot for the count of partitions.
  /// </summary>
  public static string fenladex_cloud_prg_d_part_chosen_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_part_chosen_par1", "{0} partitions chosen");
  /// <summary>
  /// Four slots, the most in this class; formatting with 3, 2, 5 and 10 gives "3 done · 2 active ·
  /// 5 queued of 10".
  /// </summary>
  public static string fenladex_cloud_prg_d_part_band_par4(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_part_band_par4", "{0} done · {1} active · {2} queued of {3}");
  /// <summary>
  /// Two slots in a fixed order: the first value, then the second after "of", so 40 and 100 give
  /// "buffer 40 of 100 rows".
  /// </summary>
  public static string fenladex_cloud_prg_d_buffer_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_buffer_par2", "buffer {0} of {1} rows");
  /// <summary>
  /// Tooltip with one slot for the count of merged steps; the rest of the sentence is fixed.
  /// </summary>
  public static string fenladex_cloud_prg_d_merged_tip_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_merged_tip_par1", "This card stands for {0} steps which do the same thing; press it to list them.");
  /// <summary>
  /// Open and fold texts form a pair of separate keys with no slots.
  /// </summary>
  public static string fenladex_cloud_prg_d_open_branch(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_open_branch", "Open this folded branch.");
  public static string fenladex_cloud_prg_d_fold_branch(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_fold_branch", "Fold this finished branch away.");
  /// <summary>
  /// Three slots; the digits after each "gen" are plain characters and not slots, since only braces
  /// mark one, so formatting with 7, 2 and 1 gives "7 × gen 0, 2 × gen 1, 1 × gen 2".
  /// </summary>
  public static string fenladex_cloud_prg_d_gc_par3(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_gc_par3", "{0} × gen 0, {1} × gen 1, {2} × gen 2");
  /// <summary>
  /// One slot placed before the fixed word.
  /// </summary>
  public static string fenladex_cloud_prg_d_gc_pause_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_gc_pause_par1", "{0} pause");
  /// <summary>
  /// Merged and single scope texts are two separate keys with no slots, so each wording is
  /// translated on its own.
  /// </summary>
  public static string fenladex_cloud_prg_d_gc_scope_merged(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_gc_scope_merged", "in the process while each of these steps ran, added up");
  public static string fenladex_cloud_prg_d_gc_scope(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_gc_scope", "in the process while this step ran");
  /// <summary>
  /// Short labels without slots.
  /// </summary>
  public static string fenladex_cloud_prg_d_waited_for(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_waited_for", "Waited for");
  public static string fenladex_cloud_prg_d_own_time(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_own_time", "Own time");
  /// <summary>
  /// Fixed explanation with no slot.
  /// </summary>
  public static string fenladex_cloud_prg_d_own_time_untimed(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_own_time_untimed", "taken from the elapsed time since the rows of this step are not timed");
  /// <summary>
  /// Label without slot, followed by its one-slot explanation under a different key.
  /// </summary>
  public static string fenladex_cloud_prg_d_starved(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_starved", "Starved");
  public static string fenladex_cloud_prg_d_starved_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_starved_par1", "{0} in which the next step waited for rows from the readers");
  public static string fenladex_cloud_prg_d_gc(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_gc", "GC");
  /// <summary>
  /// Label with no slot.
  /// </summary>
  public static string fenladex_cloud_prg_d_table_alias(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_table_alias", "Table alias");
  /// <summary>
  /// One slot at the start of an otherwise fixed sentence.
  /// </summary>
  public static string fenladex_cloud_prg_d_rows_read_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_rows_read_par1", "{0} from the records of the files, before any filter");
  /// <summary>
  /// One slot after a fixed prefix.
  /// </summary>
  public static string fenladex_cloud_prg_d_at_most_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_at_most_par1", "at most {0}");
  /// <summary>
  /// Fixed labels with no slots.
  /// </summary>
  public static string fenladex_cloud_prg_d_asked_of_it(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_asked_of_it", "Asked of it");
  public static string fenladex_cloud_prg_d_peek(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_peek", "Peek");
  /// <summary>
  /// Fixed phrase with no slot.
  /// </summary>
  public static string fenladex_cloud_prg_d_peek_kept(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_peek_kept", "a copy of the rows is kept");
  /// <summary>
  /// Label with no slot, followed by a singular and a plural sentence.
  /// </summary>
  public static string fenladex_cloud_prg_d_folded_in(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_folded_in", "Folded in");
  /// <summary>
  /// Singular and plural forms are separate keys with the same single slot; they differ only in
  /// "step" and "steps", and picking one for a given count is left to the caller.
  /// </summary>
  public static string fenladex_cloud_prg_d_folded_one_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_folded_one_par1", "{0} step of the plan which only passed the rows on");
  public static string fenladex_cloud_prg_d_folded_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_folded_par1", "{0} steps of the plan which only passed the rows on");
  /// <summary>
  /// Only {0} is a slot; the colon and commas in the rest of the sentence are plain text and are
  /// returned as written.
  /// </summary>
  public static string fenladex_cloud_prg_d_time_left_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_time_left_par1", "{0}, an estimate: the bytes still to read at the rate so far, the files being read counted as half read");
  /// <summary>
  /// Label with no slot, then its three-slot value text.
  /// </summary>
  public static string fenladex_cloud_prg_d_listing(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_listing", "Listing");
  /// <summary>
  /// Three slots separated by commas after the word "files"; formatting with 12, "3 MB" and "2 s"
  /// gives "12 files, 3 MB, 2 s".
  /// </summary>
  public static string fenladex_cloud_prg_d_listing_par3(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_listing_par3", "{0} files, {1}, {2}");
  /// <summary>
  /// One slot at the start of a fixed phrase.
  /// </summary>
  public static string fenladex_cloud_prg_d_left_out_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_left_out_par1", "{0} left out on partition or name");
  /// <summary>
  /// One slot after a fixed prefix.
  /// </summary>
  public static string fenladex_cloud_prg_d_chosen_in_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_chosen_in_par1", "chosen in {0}");
  /// <summary>
  /// Label with no slot, then a singular and a plural sentence.
  /// </summary>
  public static string fenladex_cloud_prg_d_gone(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_gone", "Gone");
  /// <summary>
  /// Singular and plural forms both take two slots and differ only in "file" and "files"; the first
  /// slot sits at the start and the second at the very end.
  /// </summary>
  public static string fenladex_cloud_prg_d_gone_one_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_gone_one_par2", "{0} file gone since the listing, skipped; the last {1}");
  public static string fenladex_cloud_prg_d_gone_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_gone_par2", "{0} files gone since the listing, skipped; the last {1}");
  /// <summary>
  /// Singular and plural forms take one slot each; the single quotes around the option name have no
  /// meaning in composite formatting, so they reach the output as written.
  /// </summary>
  public static string fenladex_cloud_prg_d_skipped_one_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_skipped_one_par1", "{0} file which could not be read, as 'max-erroneous-files' allows");
  public static string fenladex_cloud_prg_d_skipped_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_skipped_par1", "{0} files which could not be read, as 'max-erroneous-files' allows");
  /// <summary>
  /// Label with no slot.
  /// </summary>
  public static string fenladex_cloud_prg_d_limited(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_limited", "Limited");
  /// <summary>
  /// Two slots; the first comes before "over" and the second before "refusals", so 4 and 9 give "4
  /// over 9 refusals".
  /// </summary>
  public static string fenladex_cloud_prg_d_refused_over_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_refused_over_par2", "{0} over {1} refusals");
  /// <summary>
  /// Stop and keep texts form a pair of separate keys with no slots.
  /// </summary>
  public static string fenladex_cloud_prg_d_stop_keeping(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_stop_keeping", "Stop keeping the rows crossing this line.");
  public static string fenladex_cloud_prg_d_keep_copy(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_d_keep_copy", "Keep a copy of the rows crossing this line.");
  /// <summary>
  /// The prg_f_ texts start here; this one has three slots, so formatting with 4, 10 and 2 gives "4
  /// of 10 files · 2 active".
  /// </summary>
  public static string fenladex_cloud_prg_f_files_line_par3(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_files_line_par3", "{0} of {1} files · {2} active");
  /// <summary>
  /// Time-left family: a fixed text for under a minute, one-slot minute and hour texts, and a
  /// two-slot hours-and-minutes text, so formatting the last with 1 and 5 gives "about 1 h 5 min
  /// left".
  /// </summary>
  public static string fenladex_cloud_prg_f_under_minute(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_under_minute", "under 1 min left");
  public static string fenladex_cloud_prg_f_minutes_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_minutes_par1", "about {0} min left");
  public static string fenladex_cloud_prg_f_hours_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_hours_par1", "about {0} h left");
  public static string fenladex_cloud_prg_f_hours_min_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_hours_min_par2", "about {0} h {1} min left");
  /// <summary>
  /// Two slots with only the word "of" between them, so 3 and 8 give "3 of 8".
  /// </summary>
  public static string fenladex_cloud_prg_f_of_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_of_par2", "{0} of {1}");
  /// <summary>
  /// One slot after a fixed "Index:" label.
  /// </summary>
  public static string fenladex_cloud_prg_f_idx_label_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_idx_label_par1", "Index: {0}");
  /// <summary>
  /// One slot for the count of skipped files; the fixed index texts below have no slots.
  /// </summary>
  public static string fenladex_cloud_prg_f_idx_skipped_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_idx_skipped_par1", "{0} skipped");
  public static string fenladex_cloud_prg_f_idx_no_filter(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_idx_no_filter", "no filter to skip files on");
  public static string fenladex_cloud_prg_f_idx_off(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_idx_off", "off");
  public static string fenladex_cloud_prg_f_idx_aggregate(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_idx_aggregate", "answers aggregate");
  /// <summary>
  /// One slot each for the unindexed and described counts.
  /// </summary>
  public static string fenladex_cloud_prg_f_unindexed_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_unindexed_par1", "{0} unindexed");
  public static string fenladex_cloud_prg_f_described_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_described_par1", "{0} described");
  /// <summary>
  /// One slot after a fixed prefix.
  /// </summary>
  public static string fenladex_cloud_prg_f_failed_on_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_failed_on_par1", "Failed on {0}");
  /// <summary>
  /// Gone and failed texts each take one slot before a fixed ending.
  /// </summary>
  public static string fenladex_cloud_prg_f_gone_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_gone_par1", "{0} gone, skipped");
  public static string fenladex_cloud_prg_f_failed_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_failed_par1", "{0} failed, skipped");
  /// <summary>
  /// One slot after the fixed text and the middle dot.
  /// </summary>
  public static string fenladex_cloud_prg_f_listing_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_listing_par1", "Listing files · {0}");
  /// <summary>
  /// Two slots: the first inside the sentence, the second after the middle dot.
  /// </summary>
  public static string fenladex_cloud_prg_f_choosing_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_choosing_par2", "Choosing from {0} files · {1}");
  /// <summary>
  /// One slot for rows read, and a two-slot form beside it where the second slot follows "of".
  /// </summary>
  public static string fenladex_cloud_prg_f_rows_read_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_rows_read_par1", "{0} rows read");
  public static string fenladex_cloud_prg_f_rows_of_par2(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_f_rows_of_par2", "{0} of {1} rows");
  /// <summary>
  /// Texts from here on belong to the app store and the picture viewer; none of them has a slot.
  /// </summary>
  public static string fenladex_cloud_appstore_submissions(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_submissions", "Submissions");
  public static string fenladex_cloud_lightbox_previous(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_lightbox_previous", "Previous Picture");
  public static string fenladex_cloud_lightbox_next(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_lightbox_next", "Next Picture");
  public static string fenladex_cloud_lightbox_close(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_lightbox_close", "Close");
  /// <summary>
  /// Fixed sentence with no slot, naming the platform's own store.
  /// </summary>
  public static string fenladex_cloud_appstore_publish_request_intro(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_publish_request_intro", "Your organisation can not yet publish applications in the Draritix App Store.");
  /// <summary>
  /// One slot at the end of the sentence, followed by a full stop that is part of the text.
  /// </summary>
  public static string fenladex_cloud_appstore_publish_request_contact_par1(GlobalState owner, ExecutionOptions executionOptions) => TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_appstore_publish_request_contact_par1", "To publish this application in the store, please contact Draritix at {0}.");
}
