/*
 * Supplies the progress panel's short labels, numbered detail patterns and help sentences as
 * static string members of the partial DefaultCloudTranslations class, which derives from
 * Data.DefaultTranslations. Every member makes one call to the inherited
 * GetTranslationOfKeyOrSourceText with the caller's owner and executionOptions, a key literal that
 * repeats the member's own name, and an English source text. It returns that call's result
 * unchanged. No member reads or writes a field, so the members share no state and may be called in
 * any order. Members whose names end in _parN carry exactly N numbered placeholders, {0} up to
 * {N-1}, in their source text.
 */
namespace Draritix.Cloud.Shared;

/// <summary>
/// Localizable messages for the texts in the pages of the cloud application.
/// </summary>
public partial class DefaultCloudTranslations : Data.DefaultTranslations
{
  /// <summary>
  /// Short label with no placeholders; owner and executionOptions go straight to the inherited
  /// helper, untouched and unchecked here.
  /// </summary>
  public static string fenladex_cloud_prg_elapsed(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_elapsed",
      "Elapsed");

  /// <summary>
  /// Plain heading for the call count; its figures come from the separate
  /// fenladex_cloud_prg_calls_detail_par3 pattern rather than from this text.
  /// </summary>
  public static string fenladex_cloud_prg_calls(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_calls",
      "Calls");

  /// <summary>
  /// The three placeholders match the par3 suffix: {0} is the total, {1} those in flight, {2} those
  /// failed. Filled in order with 12, 3 and 1, the pattern reads "12 (3 in flight, 1 failed)". A
  /// translation should keep all three indices, or a figure drops out.
  /// </summary>
  public static string fenladex_cloud_prg_calls_detail_par3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_calls_detail_par3",
      "{0} ({1} in flight, {2} failed)");

  /// <summary>
  /// Heading only; the byte figures themselves are given by fenladex_cloud_prg_bytes_detail_par2
  /// below.
  /// </summary>
  public static string fenladex_cloud_prg_bytes(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_bytes",
      "Bytes");

  /// <summary>
  /// Two placeholders for the par2 suffix, received first and sent second. With "4 MB" and "1 MB"
  /// in that order the result reads "4 MB received, 1 MB sent", so swapping the indices in a
  /// translation swaps the meaning.
  /// </summary>
  public static string fenladex_cloud_prg_bytes_detail_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_bytes_detail_par2",
      "{0} received, {1} sent");

  /// <summary>
  /// Label only; the key literal repeats the member name, so renaming the method does not rename
  /// the key unless the string is edited too.
  /// </summary>
  public static string fenladex_cloud_prg_round_trips(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_round_trips",
      "Round trips");

  /// <summary>
  /// Label without placeholders; the returned string can be shown as is, with no arguments to
  /// supply.
  /// </summary>
  public static string fenladex_cloud_prg_identical_steps(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_identical_steps",
      "Identical steps");

  /// <summary>
  /// Four placeholders for the par4 suffix: done, active, queued and the total, in that order. With
  /// 5, 2, 3 and 10 it reads "5 done, 2 active, 3 queued of 10"; here the three parts add up to the
  /// total.
  /// </summary>
  public static string fenladex_cloud_prg_part_detail_par4(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_part_detail_par4",
      "{0} done, {1} active, {2} queued of {3}");

  /// <summary>
  /// Label with no placeholders, returned exactly as the inherited helper gives it back.
  /// </summary>
  public static string fenladex_cloud_prg_readers(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_readers",
      "Readers");

  /// <summary>
  /// Heading for the buffer figure; fenladex_cloud_prg_buffer_detail_par2 holds the pattern with
  /// the counts.
  /// </summary>
  public static string fenladex_cloud_prg_buffer(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_buffer",
      "Buffer");

  /// <summary>
  /// Two placeholders, filled value first and capacity second: 40 and 100 give "40 of 100 rows".
  /// The word "rows" is part of the text, so the caller passes bare numbers.
  /// </summary>
  public static string fenladex_cloud_prg_buffer_detail_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_buffer_detail_par2",
      "{0} of {1} rows");

  /// <summary>
  /// Heading for the on-disk figure, paired by name with the detail pattern that follows.
  /// </summary>
  public static string fenladex_cloud_prg_on_disk(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_on_disk",
      "On disk");

  /// <summary>
  /// Two placeholders: {0} is the amount read and {1} the amount on disk. "2 GB" and "8 GB" give "2
  /// GB read of 8 GB".
  /// </summary>
  public static string fenladex_cloud_prg_on_disk_detail_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_on_disk_detail_par2",
      "{0} read of {1}");

  /// <summary>
  /// Label only; the wording that marks the value as an estimate lives in
  /// fenladex_cloud_prg_time_left_detail_par1.
  /// </summary>
  public static string fenladex_cloud_prg_time_left(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_time_left",
      "Time left");

  /// <summary>
  /// One placeholder for the par1 suffix, taking an already formatted duration: "3 min" gives "3
  /// min, an estimate".
  /// </summary>
  public static string fenladex_cloud_prg_time_left_detail_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_time_left_detail_par1",
      "{0}, an estimate");

  /// <summary>
  /// Plain label; like the others it returns a string and never formats anything itself.
  /// </summary>
  public static string fenladex_cloud_prg_rows_read(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_rows_read",
      "Rows read");

  /// <summary>
  /// Heading for the listing figure, whose counts come from fenladex_cloud_prg_listed_detail_par2.
  /// </summary>
  public static string fenladex_cloud_prg_listed(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_listed",
      "Listed");

  /// <summary>
  /// Two placeholders: a file count for {0} and, going by the text, a second value for {1} that is
  /// not a count of files. 120 and "3 s" give "120 files, 3 s".
  /// </summary>
  public static string fenladex_cloud_prg_listed_detail_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_listed_detail_par2",
      "{0} files, {1}");

  /// <summary>
  /// Single-word label with no placeholders.
  /// </summary>
  public static string fenladex_cloud_prg_index(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_index",
      "Index");

  /// <summary>
  /// Heading paired with fenladex_cloud_prg_skipped_detail_par2, which splits the skipped files
  /// into two counts.
  /// </summary>
  public static string fenladex_cloud_prg_skipped(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_skipped",
      "Skipped");

  /// <summary>
  /// Two placeholders, gone first and failed second: 4 and 1 give "4 gone, 1 failed".
  /// </summary>
  public static string fenladex_cloud_prg_skipped_detail_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_skipped_detail_par2",
      "{0} gone, {1} failed");

  /// <summary>
  /// Label with no placeholders; the value shown beside it is not part of this text.
  /// </summary>
  public static string fenladex_cloud_prg_failed_on(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_failed_on",
      "Failed on");

  /// <summary>
  /// Label with no placeholders, kept separate from "Failed on" under its own key so each can be
  /// translated on its own.
  /// </summary>
  public static string fenladex_cloud_prg_last_failed(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_last_failed",
      "Last failed");

  /// <summary>
  /// Short phrase used as a label; it contains no placeholders despite being a full phrase.
  /// </summary>
  public static string fenladex_cloud_prg_waited_on_limit(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_waited_on_limit",
      "Waited on a limit");

  /// <summary>
  /// Heading for the refusal figure, whose pattern is fenladex_cloud_prg_refused_detail_par2.
  /// </summary>
  public static string fenladex_cloud_prg_refused(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_refused",
      "Refused");

  /// <summary>
  /// Two placeholders: a count for {0} and, going by the text, another value for {1}. With 7 and
  /// "12 s" it reads "7 times, 12 s".
  /// </summary>
  public static string fenladex_cloud_prg_refused_detail_par2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_refused_detail_par2",
      "{0} times, {1}");

  /// <summary>
  /// A full-sentence tooltip rather than a label; it has no placeholders, so it is shown as
  /// returned.
  /// </summary>
  public static string fenladex_cloud_prg_together_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_together_tip",
      "This button acts on all steps of this card together, also on steps which start later.");

  /// <summary>
  /// Button caption; together with fenladex_cloud_prg_peek_at_rows it forms the two states of one
  /// toggle.
  /// </summary>
  public static string fenladex_cloud_prg_stop_peeking(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_stop_peeking",
      "Stop Peeking");

  /// <summary>
  /// Caption for the other state of the peek toggle; the explanation of what it does sits in
  /// fenladex_cloud_prg_peek_tip.
  /// </summary>
  public static string fenladex_cloud_prg_peek_at_rows(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_peek_at_rows",
      "Peek at the Rows");

  /// <summary>
  /// Tooltip sentence for the peek button, with no placeholders.
  /// </summary>
  public static string fenladex_cloud_prg_peek_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_peek_tip",
      "Keep a copy of the rows this step hands on.");

  /// <summary>
  /// Plural caption; fenladex_cloud_prg_freeze_this_step below is the singular form under a
  /// separate key.
  /// </summary>
  public static string fenladex_cloud_prg_freeze_these_steps(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_freeze_these_steps",
      "Freeze These Steps");

  /// <summary>
  /// Singular caption, kept under its own key because many languages change more than one word
  /// between singular and plural.
  /// </summary>
  public static string fenladex_cloud_prg_freeze_this_step(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_freeze_this_step",
      "Freeze This Step");

  /// <summary>
  /// Tooltip for freezing; fenladex_cloud_prg_unfreeze_step_tip holds the opposite action.
  /// </summary>
  public static string fenladex_cloud_prg_freeze_step_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_freeze_step_tip",
      "Hold this step while the rest of the statement runs.");

  /// <summary>
  /// Tooltip for undoing a freeze, a full sentence with no placeholders.
  /// </summary>
  public static string fenladex_cloud_prg_unfreeze_step_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_unfreeze_step_tip",
      "Let this step go on with the rest of the statement.");

  /// <summary>
  /// Tooltip whose count "ten" is fixed in the text rather than a placeholder, so a different count
  /// would need this text changed as well.
  /// </summary>
  public static string fenladex_cloud_prg_release_step_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_release_step_tip",
      "Let this step hand on ten rows and freeze again.");

  /// <summary>
  /// Short label that repeats a word from fenladex_cloud_prg_calls_detail_par3 but stands under its
  /// own key.
  /// </summary>
  public static string fenladex_cloud_prg_in_flight(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_in_flight",
      "In flight");

  /// <summary>
  /// Single-word label, separate from "Failed on" and "Last failed".
  /// </summary>
  public static string fenladex_cloud_prg_failed(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_failed",
      "Failed");

  /// <summary>
  /// Label matching the first half of fenladex_cloud_prg_bytes_detail_par2 but usable on its own.
  /// </summary>
  public static string fenladex_cloud_prg_received(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_received",
      "Received");

  /// <summary>
  /// Label matching the second half of the bytes pattern, under its own key.
  /// </summary>
  public static string fenladex_cloud_prg_sent(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_sent",
      "Sent");

  /// <summary>
  /// Two-word label with no placeholders.
  /// </summary>
  public static string fenladex_cloud_prg_data_container(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_data_container",
      "Data container");

  /// <summary>
  /// One placeholder for the par1 suffix, taking a column name or number: 3 gives "Column 3".
  /// </summary>
  public static string fenladex_cloud_prg_column_par1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_column_par1",
      "Column {0}");

  /// <summary>
  /// From here the h_ members return help sentences; the number after step and after the underscore
  /// places a sentence among its siblings, as in step1_1 and step1_2.
  /// </summary>
  public static string fenladex_cloud_prg_h_step1_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step1_1",
      "The glyph on its disc: which operator this is.");

  /// <summary>
  /// Second sentence of the first help item; it refers to five colours, a count written into the
  /// text and not supplied by code.
  /// </summary>
  public static string fenladex_cloud_prg_h_step1_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step1_2",
      "The ring around it is how busy the step is, in the five colours of the connection dot.");

  /// <summary>
  /// Help sentence with no placeholders, returned whole.
  /// </summary>
  public static string fenladex_cloud_prg_h_step2_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step2_1",
      "The badge on the disc: how many calls of this step have been sent and not yet answered.");

  /// <summary>
  /// Help sentence for the title of the step card.
  /// </summary>
  public static string fenladex_cloud_prg_h_step3_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step3_1",
      "The title: the operator as a reader of the statement knows it.");

  /// <summary>
  /// Help sentence that lists several cases in one string; a translation keeps it as one sentence
  /// under one key.
  /// </summary>
  public static string fenladex_cloud_prg_h_step4_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step4_1",
      "The subtitle: the object and the data container for a read or a write, the predicate for a filter, the columns for a projection.");

  /// <summary>
  /// Help sentence for the figures on the step card.
  /// </summary>
  public static string fenladex_cloud_prg_h_step5_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step5_1",
      "The figures: rows and duration on the first line, calls and bytes on the second where the step has any.");

  /// <summary>
  /// Help sentence; "red" is written into the text, so a colour change elsewhere does not reach it.
  /// </summary>
  public static string fenladex_cloud_prg_h_step6_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step6_1",
      "The bar along the top edge: what share of the whole statement this step took itself, without what it waited for from the steps beneath it; red on the critical path.");

  /// <summary>
  /// Help sentence naming four border states in one string.
  /// </summary>
  public static string fenladex_cloud_prg_h_step7_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step7_1",
      "The border: the dimmed colour while waiting, the accent colour while running, plain when done, the error colour when failed.");

  /// <summary>
  /// First of two sentences for the eighth help item; step8_2 follows it.
  /// </summary>
  public static string fenladex_cloud_prg_h_step8_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step8_1",
      "The shape at the top right: what the step is doing.");

  /// <summary>
  /// Second sentence of the eighth item, explaining why the border and the shape both carry the
  /// state.
  /// </summary>
  public static string fenladex_cloud_prg_h_step8_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step8_2",
      "The border says the same thing in colour, and colour on its own is not something every reader can use.");

  /// <summary>
  /// Help sentence for the gauge, with no placeholders.
  /// </summary>
  public static string fenladex_cloud_prg_h_step9_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step9_1",
      "The gauge: the pace of the step, dim at full speed.");

  /// <summary>
  /// Help sentence in which the four requests are listed in the text itself, joined by a spaced
  /// dash.
  /// </summary>
  public static string fenladex_cloud_prg_h_step10_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step10_1",
      "The chip beside the gauge: what has been asked of this step - a rate, a freeze, a stop after so many rows, or a value to freeze at.");

  /// <summary>
  /// Help sentence for the container chip.
  /// </summary>
  public static string fenladex_cloud_prg_h_step11_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step11_1",
      "The chip under the disc: which data container this read or write talks to.");

  /// <summary>
  /// Help sentence naming four colours for the partition states; they match the colours in
  /// fenladex_cloud_prg_h_file1_1.
  /// </summary>
  public static string fenladex_cloud_prg_h_step12_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step12_1",
      "The partition band: partitions read to the end in green, being read in blue, queued in grey, failed in red, with the figures under it.");

  /// <summary>
  /// Help sentence for the buffer gauge, the counterpart in words of
  /// fenladex_cloud_prg_buffer_detail_par2.
  /// </summary>
  public static string fenladex_cloud_prg_h_step13_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step13_1",
      "The buffer gauge: how many rows are waiting between what reads and what consumes them, of the most that may wait.");

  /// <summary>
  /// Declaration order here does not follow the numbers in the names: step16 comes before step15
  /// and step14.
  /// </summary>
  public static string fenladex_cloud_prg_h_step16_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step16_1",
      "The badge under the glyph: this card stands for that many steps which do the same thing with the same parameters - the iterations of a loop, the workers of a parallel construct - and pressing it lists them.");

  /// <summary>
  /// Second sentence of item 16; the threshold "nine" is fixed in the text, not a placeholder.
  /// </summary>
  public static string fenladex_cloud_prg_h_step16_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step16_2",
      "It appears from nine of them on; below that they are drawn one card each.");

  /// <summary>
  /// First sentence of item 15; step15_2 adds the strip's variant of the same action.
  /// </summary>
  public static string fenladex_cloud_prg_h_step15_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step15_1",
      "The chevron on the left edge: it folds this card and everything feeding it into one card once they have all finished, and opens them again.");

  /// <summary>
  /// The C# escapes \" put literal double quotes around Fold done, so the returned text contains
  /// them.
  /// </summary>
  public static string fenladex_cloud_prg_h_step15_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step15_2",
      "\"Fold done\" on the strip does the same from the leaves inwards, a layer per press.");

  /// <summary>
  /// Longest help sentence, listing seven kinds of time in one string; the colour word in
  /// parentheses is part of the text.
  /// </summary>
  public static string fenladex_cloud_prg_h_step14_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_step14_1",
      "The strip along the bottom: where the time went - processor, waiting on a data container, the next step waiting for rows from the readers (violet), waiting for room in a buffer, held by a limit of ours, refused by the platform, held back by the reader.");

  /// <summary>
  /// The plat members return help sentences for the platform card, numbered in the same way as the
  /// step ones.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat1_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat1_1",
      "The connector, large, on its disc: which platform this is.");

  /// <summary>
  /// Second sentence of the first platform item.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat1_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat1_2",
      "One card per data container, at the far end of the picture.");

  /// <summary>
  /// Third sentence of the first platform item, the only item here with three sentences.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat1_3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat1_3",
      "The ring is how much of the recent past the statement spent waiting for it.");

  /// <summary>
  /// Short help sentence with no placeholders.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat2_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat2_1",
      "The title: the data container.");

  /// <summary>
  /// Help sentence for the subtitle of the platform card.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat3_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat3_1",
      "The subtitle: the driver behind it.");

  /// <summary>
  /// Help sentence for the platform figures, with no placeholders.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat4_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat4_1",
      "The figures: the calls and the bytes moved, and under them how long the statement waited for the platform.");

  /// <summary>
  /// Help sentence; "in red" is fixed in the text.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat5_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat5_1",
      "The refusals, in red: calls the platform turned away.");

  /// <summary>
  /// First sentence of item 6, describing the chips; plat6_2 adds which chip is marked.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat6_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat6_1",
      "A chip per rule in force: a glyph for what it counts over, what it allows, over which period, and how full it is.");

  /// <summary>
  /// Second sentence of item 6.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat6_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat6_2",
      "The rule which held the reads back longest stands in red.");

  /// <summary>
  /// Help sentence for the mark and rim of the platform card.
  /// </summary>
  public static string fenladex_cloud_prg_h_plat7_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_plat7_1",
      "The mark at the top right and the red rim: this platform is the reason the statement is not going faster at this moment.");

  /// <summary>
  /// The file members return help sentences for the card of a read over files; the four colours are
  /// the same as in step12_1.
  /// </summary>
  public static string fenladex_cloud_prg_h_file1_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_file1_1",
      "The band of a read over files counts files: read to the end in green, being read in blue, queued in grey, failed in red.");

  /// <summary>
  /// Second sentence of the first file item, covering the time before any file is opened.
  /// </summary>
  public static string fenladex_cloud_prg_h_file1_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_file1_2",
      "Before the first file is opened, the card says in its place that the folder is being listed or the index consulted, and for how long.");

  /// <summary>
  /// Help sentence for the byte figures and the rate.
  /// </summary>
  public static string fenladex_cloud_prg_h_file2_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_file2_1",
      "The bytes read of the bytes on disk to read, the time left, and the average rate since the reading began.");

  /// <summary>
  /// Help sentence giving the estimate rule in words: files being read count as half read, so with
  /// 10 files left, 2 of them open, 9 files' worth of bytes remain to read.
  /// </summary>
  public static string fenladex_cloud_prg_h_file2_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_file2_2",
      "The time left is an estimate: the bytes still to read at the rate so far, the files being read counted as half read.");

  /// <summary>
  /// Help sentence naming three counts of the index in one string.
  /// </summary>
  public static string fenladex_cloud_prg_h_file3_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_file3_1",
      "What the index of the files did: how many files it skipped because they cannot hold a matching row, how many it does not describe yet and are read in full, and how many this read described.");

  /// <summary>
  /// Help sentence for the skipped and failed files, matching the
  /// fenladex_cloud_prg_skipped_detail_par2 pattern.
  /// </summary>
  public static string fenladex_cloud_prg_h_file4_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_file4_1",
      "The files which were gone since the folder was listed, the files which could not be read and were skipped, and in the error colour the file the statement failed on.");

  /// <summary>
  /// Help sentence describing two states of the rows figure, during the read and after it ends.
  /// </summary>
  public static string fenladex_cloud_prg_h_file5_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_file5_1",
      "The rows: the rows read while the read runs, and once it has ended the rows it handed on of the rows read.");

  /// <summary>
  /// Section title in title case, like the other captions here.
  /// </summary>
  public static string fenladex_cloud_prg_h_c1_title(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_c1_title",
      "What the Panel Shows");

  /// <summary>
  /// First paragraph of the c1 section; the text_N suffix fixes its place among its siblings.
  /// </summary>
  public static string fenladex_cloud_prg_h_c1_text_1(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_c1_text_1",
      "While a statement runs, the panel draws what the engine is doing: one card per operator - a read of a table, a join, a filter, a sort - and a line for the rows flowing from one into the next.");

  /// <summary>
  /// Second paragraph of the c1 section, with no placeholders.
  /// </summary>
  public static string fenladex_cloud_prg_h_c1_text_2(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_c1_text_2",
      "The statement stands at one end and what feeds it at the other, so the picture is read from the statement outwards and the rows travel the other way.");

  /// <summary>
  /// Third paragraph of the c1 section.
  /// </summary>
  public static string fenladex_cloud_prg_h_c1_text_3(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_c1_text_3",
      "The figures are the figures the request logging would sum for the same statement: the panel reads the very same records.");

  /// <summary>
  /// Heading for the list of step-card help sentences; the members named h_a_ are such headings.
  /// </summary>
  public static string fenladex_cloud_prg_h_a_step(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_a_step",
      "Every mark on the card of a step");

  /// <summary>
  /// Heading for the list of platform-card help sentences.
  /// </summary>
  public static string fenladex_cloud_prg_h_a_platform(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_a_platform",
      "Every mark on the card of a platform");

  /// <summary>
  /// Heading for the list of file-read help sentences.
  /// </summary>
  public static string fenladex_cloud_prg_h_a_fileread(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_a_fileread",
      "Every mark on the card of a read over files");

  /// <summary>
  /// Title of the second help section, in title case like fenladex_cloud_prg_h_c1_title.
  /// </summary>
  public static string fenladex_cloud_prg_h_c2_title(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    => GetTranslationOfKeyOrSourceText
    (
      owner,
      executionOptions,
      "fenladex_cloud_prg_h_c2_title",
      "The Operators");
}
