/*
 * Gives the partial class DefaultCloudTranslations one static accessor per text key, so callers
 * fetch a text by calling a method instead of writing the key string themselves. Every accessor
 * takes a GlobalState and an ExecutionOptions and passes both unchanged, followed by a string
 * literal equal to its own name, to TranslationsBase.GetTranslationOfKey, then returns that call's
 * result as is. The methods are static and the file declares no fields, so they share no state and
 * need no particular call order. Whatever the result depends on besides the key is decided inside
 * that lookup from the two arguments passed through.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
      /// <summary>
      /// Like every accessor in this file, this one only passes its arguments on. Its one piece of
      /// local detail is the key literal, which matches the method name letter for letter. The
      /// compiler checks the method name at each call site but never the string, so a typo in the
      /// literal compiles cleanly and only shows when the lookup runs.
      /// </summary>
      public static string fenladex_cloud_prg_h_file2_2(GlobalState owner, ExecutionOptions executionOptions)
      {
         // The arguments go to GetTranslationOfKey as owner, executionOptions, then the key. The
         // same order holds in every accessor below, so a new accessor copied from this one keeps
         // the call shape and needs only its name and literal changed, together.
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_file2_2");
      }
   
      /// <summary>
      /// file3, file4 and file5 each have a single _1 accessor here, while file2 appears here only
      /// as _2. The numeric suffix is part of the key string, so a caller wanting another numbered
      /// piece needs an accessor whose literal carries exactly that suffix.
      /// </summary>
      public static string fenladex_cloud_prg_h_file3_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_file3_1");
      }
   
      public static string fenladex_cloud_prg_h_file4_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_file4_1");
      }
   
      public static string fenladex_cloud_prg_h_file5_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_file5_1");
      }
   
      /// <summary>
      /// The two note accessors differ only in the final digit of both name and literal. If a copy
      /// changes the digit in one place but not the other, it returns the other note's text and
      /// nothing fails.
      /// </summary>
      public static string fenladex_cloud_prg_h_note_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_note_1");
      }
   
      public static string fenladex_cloud_prg_h_note_2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_note_2");
      }
   
      /// <summary>
      /// The plat keys run from plat1 to plat7; plat1 has three numbered pieces and plat6 has two,
      /// the rest one each. Each piece is a separate key fetched by its own call, and nothing in
      /// this file joins the pieces, so any assembly into a longer text happens in the caller.
      /// </summary>
      public static string fenladex_cloud_prg_h_plat1_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat1_1");
      }
   
      public static string fenladex_cloud_prg_h_plat1_2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat1_2");
      }
   
      public static string fenladex_cloud_prg_h_plat1_3(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat1_3");
      }
   
      public static string fenladex_cloud_prg_h_plat2_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat2_1");
      }
   
      public static string fenladex_cloud_prg_h_plat3_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat3_1");
      }
   
      public static string fenladex_cloud_prg_h_plat4_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat4_1");
      }
   
      public static string fenladex_cloud_prg_h_plat5_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat5_1");
      }
   
      public static string fenladex_cloud_prg_h_plat6_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat6_1");
      }
   
      public static string fenladex_cloud_prg_h_plat6_2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat6_2");
      }
   
      public static string fenladex_cloud_prg_h_plat7_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_plat7_1");
      }
   
      /// <summary>
      /// The step accessors follow the key text rather than the step number: step10 through step16
      /// sit between step1 and step2. A new step key placed by its number alone would not match the
      /// sequence the rest of the listing keeps.
      /// </summary>
      public static string fenladex_cloud_prg_h_step1_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step1_1");
      }
   
      public static string fenladex_cloud_prg_h_step1_2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step1_2");
      }
   
      /// <summary>
      /// Step numbers here reach 16. Only step1, step8, step15 and step16 have a second piece with
      /// suffix _2; every other step has only _1, so asking for another step's _2 needs an accessor
      /// and key of its own first.
      /// </summary>
      public static string fenladex_cloud_prg_h_step10_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step10_1");
      }
   
      public static string fenladex_cloud_prg_h_step11_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step11_1");
      }
   
      public static string fenladex_cloud_prg_h_step12_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step12_1");
      }
   
      public static string fenladex_cloud_prg_h_step13_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step13_1");
      }
   
      public static string fenladex_cloud_prg_h_step14_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step14_1");
      }
   
      public static string fenladex_cloud_prg_h_step15_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step15_1");
      }
   
      public static string fenladex_cloud_prg_h_step15_2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step15_2");
      }
   
      public static string fenladex_cloud_prg_h_step16_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step16_1");
      }
   
      public static string fenladex_cloud_prg_h_step16_2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step16_2");
      }
   
      public static string fenladex_cloud_prg_h_step2_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step2_1");
      }
   
      public static string fenladex_cloud_prg_h_step3_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step3_1");
      }
   
      public static string fenladex_cloud_prg_h_step4_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step4_1");
      }
   
      public static string fenladex_cloud_prg_h_step5_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step5_1");
      }
   
      public static string fenladex_cloud_prg_h_step6_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step6_1");
      }
   
      public static string fenladex_cloud_prg_h_step7_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step7_1");
      }
   
      public static string fenladex_cloud_prg_h_step8_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step8_1");
      }
   
      public static string fenladex_cloud_prg_h_step8_2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step8_2");
      }
   
      /// <summary>
      /// step9_1 closes the step group because of the text-based order. The accessors after it drop
      /// the h_ segment and use the shorter fenladex_cloud_prg_ prefix directly.
      /// </summary>
      public static string fenladex_cloud_prg_h_step9_1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_h_step9_1");
      }
   
      /// <summary>
      /// Several _tip keys sit beside the key they pair with by name, such as mermaid and
      /// mermaid_tip or zoom_in and zoom_in_tip. Each one is fetched by its own call, so showing a
      /// label together with its tip means two separate lookups.
      /// </summary>
      public static string fenladex_cloud_prg_help_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_help_tip");
      }
   
      public static string fenladex_cloud_prg_identical_steps(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_identical_steps");
      }
   
      /// <summary>
      /// No accessor here accepts anything beyond owner and executionOptions, so keys with a _par
      /// suffix, like in_flight_par1, receive no values from this code. Anything that must be
      /// inserted into their text has to be done by the caller after the string comes back.
      /// </summary>
      public static string fenladex_cloud_prg_in_flight(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_in_flight");
      }
   
      public static string fenladex_cloud_prg_in_flight_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_in_flight_par1");
      }
   
      public static string fenladex_cloud_prg_index(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_index");
      }
   
      public static string fenladex_cloud_prg_last_failed(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_last_failed");
      }
   
      /// <summary>
      /// limiting_par1 has no plain limiting partner among these accessors; it is looked up by its
      /// full literal, suffix included, like any other key.
      /// </summary>
      public static string fenladex_cloud_prg_limiting_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_limiting_par1");
      }
   
      public static string fenladex_cloud_prg_listed(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_listed");
      }
   
      /// <summary>
      /// listed pairs with listed_detail_par2, and on_disk, refused and skipped follow the same
      /// pattern with a plain key next to a _detail_par2 key. The number after par is part of the
      /// literal, so part_detail_par4 and time_left_detail_par1 must be copied exactly as written.
      /// </summary>
      public static string fenladex_cloud_prg_listed_detail_par2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_listed_detail_par2");
      }
   
      public static string fenladex_cloud_prg_mermaid(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_mermaid");
      }
   
      public static string fenladex_cloud_prg_mermaid_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_mermaid_tip");
      }
   
      public static string fenladex_cloud_prg_nodes_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_nodes_par1");
      }
   
      public static string fenladex_cloud_prg_on_disk(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_on_disk");
      }
   
      public static string fenladex_cloud_prg_on_disk_detail_par2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_on_disk_detail_par2");
      }
   
      /// <summary>
      /// The four pace keys are independent lookups. This code holds no notion of which pace
      /// applies, so choosing between the frozen, full speed, rate and tip texts is left wholly to
      /// the caller.
      /// </summary>
      public static string fenladex_cloud_prg_pace_frozen(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_pace_frozen");
      }
   
      public static string fenladex_cloud_prg_pace_full_speed(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_pace_full_speed");
      }
   
      public static string fenladex_cloud_prg_pace_rate_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_pace_rate_par1");
      }
   
      public static string fenladex_cloud_prg_pace_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_pace_tip");
      }
   
      /// <summary>
      /// part_detail_par4 and partitions_par1 share the part text at the start but are unrelated
      /// lookups; the alphabetical-looking neighbourhood does not tie them together in any way the
      /// code enforces.
      /// </summary>
      public static string fenladex_cloud_prg_part_detail_par4(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_part_detail_par4");
      }
   
      public static string fenladex_cloud_prg_partitions_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_partitions_par1");
      }
   
      /// <summary>
      /// peek_at_rows and peek_tip sit together, while stop_peeking appears much further down
      /// because the listing follows the key text. Searching for every peek-related accessor by the
      /// peek prefix alone misses that one.
      /// </summary>
      public static string fenladex_cloud_prg_peek_at_rows(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_peek_at_rows");
      }
   
      public static string fenladex_cloud_prg_peek_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_peek_tip");
      }
   
      public static string fenladex_cloud_prg_picture(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_picture");
      }
   
      public static string fenladex_cloud_prg_picture_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_picture_tip");
      }
   
      /// <summary>
      /// readers, received and received_par1 are three separate keys; received and received_par1
      /// differ only by the suffix, so the caller picks between them by which accessor it calls.
      /// </summary>
      public static string fenladex_cloud_prg_readers(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_readers");
      }
   
      public static string fenladex_cloud_prg_received(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_received");
      }
   
      public static string fenladex_cloud_prg_received_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_received_par1");
      }
   
      public static string fenladex_cloud_prg_refused(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_refused");
      }
   
      public static string fenladex_cloud_prg_refused_detail_par2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_refused_detail_par2");
      }
   
      /// <summary>
      /// The 10 in this name and key is only text. The method takes no count and performs no action
      /// on rows; it returns the string found for that exact key.
      /// </summary>
      public static string fenladex_cloud_prg_release_10_rows(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_release_10_rows");
      }
   
      public static string fenladex_cloud_prg_release_all_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_release_all_tip");
      }
   
      public static string fenladex_cloud_prg_release_step_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_release_step_tip");
      }
   
      /// <summary>
      /// rotate has two tip keys, rotate_tip and rotate_back_tip, while rotate_back itself has no
      /// accessor here. Each of the three is fetched on its own.
      /// </summary>
      public static string fenladex_cloud_prg_rotate(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_rotate");
      }
   
      public static string fenladex_cloud_prg_rotate_back_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_rotate_back_tip");
      }
   
      public static string fenladex_cloud_prg_rotate_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_rotate_tip");
      }
   
      public static string fenladex_cloud_prg_round_trips(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_round_trips");
      }
   
      public static string fenladex_cloud_prg_rows_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_rows_par1");
      }
   
      /// <summary>
      /// rows_read and rows_par1 are unrelated by code even though both start with rows; each
      /// literal is resolved on its own.
      /// </summary>
      public static string fenladex_cloud_prg_rows_read(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_rows_read");
      }
   
      public static string fenladex_cloud_prg_running_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_running_par1");
      }
   
      public static string fenladex_cloud_prg_sent(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_sent");
      }
   
      public static string fenladex_cloud_prg_skipped(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_skipped");
      }
   
      public static string fenladex_cloud_prg_skipped_detail_par2(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_skipped_detail_par2");
      }
   
      /// <summary>
      /// The four stmt_at accessors differ only by the side named in both the method and the
      /// literal. Since the side is not a parameter, a caller choosing a side at run time has to
      /// branch among these four calls itself.
      /// </summary>
      public static string fenladex_cloud_prg_stmt_at_bottom(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_stmt_at_bottom");
      }
   
      public static string fenladex_cloud_prg_stmt_at_left(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_stmt_at_left");
      }
   
      public static string fenladex_cloud_prg_stmt_at_right(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_stmt_at_right");
      }
   
      public static string fenladex_cloud_prg_stmt_at_top(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_stmt_at_top");
      }
   
      /// <summary>
      /// stop_peeking belongs by name with the peek accessors further up but sits here because of
      /// the text-based order.
      /// </summary>
      public static string fenladex_cloud_prg_stop_peeking(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_stop_peeking");
      }
   
      public static string fenladex_cloud_prg_time_left(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_time_left");
      }
   
      /// <summary>
      /// time_left_detail_par1 uses par1, unlike the _detail_par2 keys above; the digit is part of
      /// the key and is not derived from anything in this code.
      /// </summary>
      public static string fenladex_cloud_prg_time_left_detail_par1(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_time_left_detail_par1");
      }
   
      public static string fenladex_cloud_prg_together_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_together_tip");
      }
   
      public static string fenladex_cloud_prg_unfold(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_unfold");
      }
   
      public static string fenladex_cloud_prg_unfold_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_unfold_tip");
      }
   
      /// <summary>
      /// unfreeze_step_tip and the release tips above have similar roles by name, but this code
      /// links none of them; each is fetched by its own exact string.
      /// </summary>
      public static string fenladex_cloud_prg_unfreeze_step_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_unfreeze_step_tip");
      }
   
      /// <summary>
      /// unleash_all and unleash_all_tip follow the same plain-plus-tip pairing as zoom_in and
      /// zoom_out below.
      /// </summary>
      public static string fenladex_cloud_prg_unleash_all(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_unleash_all");
      }
   
      public static string fenladex_cloud_prg_unleash_all_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_unleash_all_tip");
      }
   
      public static string fenladex_cloud_prg_waited_on_limit(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_waited_on_limit");
      }
   
      public static string fenladex_cloud_prg_wrap(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_wrap");
      }
   
      public static string fenladex_cloud_prg_wrap_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_wrap_tip");
      }
   
      /// <summary>
      /// zoom_in and zoom_out each pair with a _tip key. The four are separate lookups with no
      /// shared state, so they can be called in any order and any number of times.
      /// </summary>
      public static string fenladex_cloud_prg_zoom_in(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_zoom_in");
      }
   
      public static string fenladex_cloud_prg_zoom_in_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_zoom_in_tip");
      }
   
      public static string fenladex_cloud_prg_zoom_out(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_zoom_out");
      }
   
      public static string fenladex_cloud_prg_zoom_out_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         // zoom_out_tip is the last accessor with the fenladex_cloud_prg prefix.
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_zoom_out_tip");
      }
   
      /// <summary>
      /// From here on the keys leave the fenladex_cloud_prg prefix. They live in the same partial
      /// class and use the same lookup.
      /// </summary>
      public static string fenladex_cloud_reported_by(GlobalState owner, ExecutionOptions executionOptions)
      {
         // The same owner and executionOptions that reach the prg lookups are passed here too, so
         // these keys are resolved under the same conditions as every other accessor in the file.
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reported_by");
      }
   
      public static string fenladex_cloud_user_email_address_offered(GlobalState owner, ExecutionOptions executionOptions)
      {
         // Only the key's text is fetched. The accessor takes no address or user value, so any
         // address shown next to this text has to come from the caller.
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_email_address_offered");
      }
   
      /// <summary>
      /// The five discretion keys share the prefix fenladex_data_discretion_highest_level and differ
      /// only by suffix. Picking the wrong accessor gives a different text without any error,
      /// because each one is resolved only by its string.
      /// </summary>
      public static string fenladex_data_discretion_highest_level(GlobalState owner, ExecutionOptions executionOptions)
      {
         // The accessor without a suffix returns the text for the bare key itself. It is a
         // separate entry, not a base the suffixed keys are built from; each of the five makes its
         // own lookup.
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_data_discretion_highest_level");
      }
   
      public static string fenladex_data_discretion_highest_level_mcp(GlobalState owner, ExecutionOptions executionOptions)
      {
         // The _mcp and _mcp_tip accessors pair by name apart from the plain, _tip and _user_tip
         // ones.
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_data_discretion_highest_level_mcp");
      }
   
      public static string fenladex_data_discretion_highest_level_mcp_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_data_discretion_highest_level_mcp_tip");
      }
   
      public static string fenladex_data_discretion_highest_level_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         // _tip and _user_tip differ only by the user segment in name and literal, so a caller
         // choosing between them must call the right accessor directly.
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_data_discretion_highest_level_tip");
      }
   
      public static string fenladex_data_discretion_highest_level_user_tip(GlobalState owner, ExecutionOptions executionOptions)
      {
         // Like every other accessor, this returns GetTranslationOfKey's result unchanged, with no
         // check or substitution of its own.
         return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_data_discretion_highest_level_user_tip");
      }
}
