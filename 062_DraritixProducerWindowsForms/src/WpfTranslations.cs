// The typed translations that 062's WPF windows and view models, and its Windows Forms screens that nothing else creates,
// read and that no fragment of 059's Translations holds, are read by their name as 059's fragments read theirs (Translations.WindowsForms.cs): extension properties, so that they
// stand beside 059's class without changing it.
namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The translations of those screens, by their key.
/// </summary>
public static class WpfTranslations
{
    /// <summary>
    /// Opens a C# extension block whose receiver is a Translations instance named translations.
    /// Each member below reads to a caller as a property of that object, so a screen writes
    /// translations.fenladex_build_all as if 059's class declared it. An extension block cannot
    /// hold instance fields, so nothing is kept here: each member is a getter that computes its
    /// value on every read. A caller needs this namespace in scope for the members to resolve. If
    /// Translations itself ever declares a member with one of these names, that member takes
    /// precedence and the extension is no longer reached.
    /// </summary>
    extension(Draritix.Producer.Data.Translations translations)
    {
        // The key passed to GetTranslation is the property name verbatim, lower case and
        // underscores included, and the same holds for each of the 291 members of the block. The
        // compiler does not tie the string literal to the name, so renaming either side alone
        // still compiles and then looks up a different key. Searching the source for a key string
        // finds the property that reads it.
        public string fenladex_acquire_agreement => translations.GetTranslation("fenladex_acquire_agreement");

        // The members run in ordinal order of their keys, compared character by character. That
        // order places a new key by a plain sort. Two members with the same name would not
        // compile, and the order means a repeated key would land right next to its twin.
        public string fenladex_add_supertip => translations.GetTranslation("fenladex_add_supertip");

        // An underscore sorts before any letter, so fenladex_agree_conditions comes ahead of
        // fenladex_agreed_agreement_on_datetime_par2: the two keys first differ where one has '_'
        // and the other has 'd'.
        public string fenladex_agree_conditions => translations.GetTranslation("fenladex_agree_conditions");

        // The trailing _par2 is part of the key and reaches GetTranslation unchanged. This getter
        // returns the string just as GetTranslation gives it and does no formatting of its own, so
        // any further work on the text happens at the caller.
        public string fenladex_agreed_agreement_on_datetime_par2 => translations.GetTranslation("fenladex_agreed_agreement_on_datetime_par2");

        // This key and the one that follows differ in a single segment, app against vsto, and are
        // two separate lookups. Nothing here chooses between them: the caller reads whichever one
        // it needs, and "app" sorts before "vsto".
        public string fenladex_agreement_declined_app_par1 => translations.GetTranslation("fenladex_agreement_declined_app_par1");

        public string fenladex_agreement_declined_vsto_par1 => translations.GetTranslation("fenladex_agreement_declined_vsto_par1");

        // Each read repeats the lookup. A caller that shows the same text many times, for example
        // in a loop over rows, makes one GetTranslation call per read unless it keeps the string
        // itself.
        public string fenladex_agreement_details_copied_clipboard => translations.GetTranslation("fenladex_agreement_details_copied_clipboard");

        public string fenladex_agreement_disconnected => translations.GetTranslation("fenladex_agreement_disconnected");

        public string fenladex_agreement_invalid_provided => translations.GetTranslation("fenladex_agreement_invalid_provided");

        // This key and the _hint key that follows share a stem but are independent. Reading one
        // does not fetch the other, and the _hint key sorts second because the shorter key is a
        // prefix of the longer one.
        public string fenladex_agreement_key_clipboard_empty => translations.GetTranslation("fenladex_agreement_key_clipboard_empty");

        public string fenladex_agreement_key_clipboard_empty_hint => translations.GetTranslation("fenladex_agreement_key_clipboard_empty_hint");

        public string fenladex_agreement_key_has_been_replaced => translations.GetTranslation("fenladex_agreement_key_has_been_replaced");

        public string fenladex_agreement_key_validated_success => translations.GetTranslation("fenladex_agreement_key_validated_success");

        // Only a getter is declared, so no text can be assigned through this property. A different
        // value has to come from whatever GetTranslation reads, not from this block.
        public string fenladex_agreement_only_agree_in_preferred_language_par1 => translations.GetTranslation("fenladex_agreement_only_agree_in_preferred_language_par1");

        public string fenladex_agreement_text_copied => translations.GetTranslation("fenladex_agreement_text_copied");

        // A value returned here is whatever GetTranslation returns at the moment of the read.
        // Nothing in this block captures the string when a screen or view model is built, so two
        // reads at different times each make their own call.
        public string fenladex_apply_patch => translations.GetTranslation("fenladex_apply_patch");

        public string fenladex_auto_complete => translations.GetTranslation("fenladex_auto_complete");

        // fenladex_build_all and fenladex_build_supertip share a stem but are separate keys. "all"
        // sorts before "supertip" because 'a' comes before 's'.
        public string fenladex_build_all => translations.GetTranslation("fenladex_build_all");

        public string fenladex_build_supertip => translations.GetTranslation("fenladex_build_supertip");

        // Names that hold segments such as clr are used as they stand. The order only compares
        // characters, so such a key sits wherever its letters put it among the rest.
        public string fenladex_clr_platform_version => translations.GetTranslation("fenladex_clr_platform_version");

        // The two compare keys differ only after fenladex_compare_, and applications sorts before
        // contents. Each screen that reads one of them gets its own lookup.
        public string fenladex_compare_applications => translations.GetTranslation("fenladex_compare_applications");

        public string fenladex_compare_contents => translations.GetTranslation("fenladex_compare_contents");

        // fenladex_configuration_supertip sorts ahead of fenladex_configure: the keys agree up to
        // "configur", then 'a' comes before 'e'.
        public string fenladex_configuration_supertip => translations.GetTranslation("fenladex_configuration_supertip");

        public string fenladex_configure => translations.GetTranslation("fenladex_configure");

        // The 20 members from here to fenladex_connection_activity_various share the prefix
        // fenladex_connection_activity_. They sit after fenladex_configure because "conn" follows
        // "conf", and before fenladex_copy_supertip because 'n' comes before 'p'.
        public string fenladex_connection_activity_call_filtered_out => translations.GetTranslation("fenladex_connection_activity_call_filtered_out");

        public string fenladex_connection_activity_copy_cell => translations.GetTranslation("fenladex_connection_activity_copy_cell");

        public string fenladex_connection_activity_details => translations.GetTranslation("fenladex_connection_activity_details");

        public string fenladex_connection_activity_exclude_cached => translations.GetTranslation("fenladex_connection_activity_exclude_cached");

        public string fenladex_connection_activity_export => translations.GetTranslation("fenladex_connection_activity_export");

        // fenladex_connection_activity_fetching_ahead_supertip has no plain counterpart in this
        // block, so a _supertip key does not imply a partner. The pairs that do exist, such as
        // group, period and search with their _supertip keys, are each two independent lookups.
        public string fenladex_connection_activity_fetching_ahead_supertip => translations.GetTranslation("fenladex_connection_activity_fetching_ahead_supertip");

        // goto_progress and goto_usql come before group: the keys first differ at "go" against
        // "gr", and 'o' comes before 'r'.
        public string fenladex_connection_activity_goto_progress => translations.GetTranslation("fenladex_connection_activity_goto_progress");

        public string fenladex_connection_activity_goto_usql => translations.GetTranslation("fenladex_connection_activity_goto_usql");

        public string fenladex_connection_activity_group => translations.GetTranslation("fenladex_connection_activity_group");

        public string fenladex_connection_activity_group_supertip => translations.GetTranslation("fenladex_connection_activity_group_supertip");

        public string fenladex_connection_activity_keep_refreshing => translations.GetTranslation("fenladex_connection_activity_keep_refreshing");

        public string fenladex_connection_activity_only_with_error => translations.GetTranslation("fenladex_connection_activity_only_with_error");

        public string fenladex_connection_activity_period => translations.GetTranslation("fenladex_connection_activity_period");

        public string fenladex_connection_activity_period_supertip => translations.GetTranslation("fenladex_connection_activity_period_supertip");

        public string fenladex_connection_activity_progress_gone => translations.GetTranslation("fenladex_connection_activity_progress_gone");

        public string fenladex_connection_activity_search => translations.GetTranslation("fenladex_connection_activity_search");

        public string fenladex_connection_activity_search_supertip => translations.GetTranslation("fenladex_connection_activity_search_supertip");

        // The _par5 suffix is part of the key. This getter passes it on unchanged and does nothing
        // with the returned text beyond returning it.
        public string fenladex_connection_activity_status_par5 => translations.GetTranslation("fenladex_connection_activity_status_par5");

        public string fenladex_connection_activity_title => translations.GetTranslation("fenladex_connection_activity_title");

        public string fenladex_connection_activity_various => translations.GetTranslation("fenladex_connection_activity_various");

        // fenladex_copy_supertip follows the connection_activity group and ends it, since "cop"
        // sorts after "con". The single keys that follow resume the ordinal run.
        public string fenladex_copy_supertip => translations.GetTranslation("fenladex_copy_supertip");

        public string fenladex_cut_supertip => translations.GetTranslation("fenladex_cut_supertip");

        public string fenladex_datamodel => translations.GetTranslation("fenladex_datamodel");

        // fenladex_datamodel and fenladex_datamodel_supertip are a base key and an extended key.
        // The base comes first because a key sorts before any longer key it is a prefix of.
        public string fenladex_datamodel_supertip => translations.GetTranslation("fenladex_datamodel_supertip");

        public string fenladex_delete_supertip => translations.GetTranslation("fenladex_delete_supertip");

        // disconnect sorts before distribute because the keys first differ at "disc" against
        // "dist", and 'c' comes before 't'.
        public string fenladex_disconnect_supertip => translations.GetTranslation("fenladex_disconnect_supertip");

        public string fenladex_distribute => translations.GetTranslation("fenladex_distribute");

        public string fenladex_edit_agreement => translations.GetTranslation("fenladex_edit_agreement");

        public string fenladex_enable_detailed_logging => translations.GetTranslation("fenladex_enable_detailed_logging");

        // enable sorts before enter: the keys first differ at 'a' against 't' after "en".
        public string fenladex_enter_valid_phone_number => translations.GetTranslation("fenladex_enter_valid_phone_number");

        public string fenladex_erd_supertip => translations.GetTranslation("fenladex_erd_supertip");

        // A key this long is still looked up as one literal string. A single differing character
        // between this literal and the key that GetTranslation holds yields a different lookup,
        // and the compiler cannot notice the mismatch.
        public string fenladex_error_occurred_attempting_save_personal_information_restart_and_try_again => translations.GetTranslation("fenladex_error_occurred_attempting_save_personal_information_restart_and_try_again");

        // fenladex_event_log comes before fenladex_excel_supertip because 'v' comes before 'x'
        // after "e", and both follow error_occurred_… since 'r' comes before 'v'.
        public string fenladex_event_log => translations.GetTranslation("fenladex_event_log");

        public string fenladex_excel_supertip => translations.GetTranslation("fenladex_excel_supertip");

        // Keys with code segments such as lic183 are used as they stand. lic183 sorts before
        // license because '1' comes before 'e'. Within the code, _hint sorts before _user_message
        // because 'h' comes before 'u'.
        public string fenladex_lic183_hint => translations.GetTranslation("fenladex_lic183_hint");

        public string fenladex_lic183_user_message_par1 => translations.GetTranslation("fenladex_lic183_user_message_par1");

        // The three license_key_paste_from_clipboard keys form a chain: the bare key, then
        // _tooltip, then _tooltip_par1. Each extension of a key sorts directly after the key it
        // extends, and each is read with its own call.
        public string fenladex_license_key_paste_from_clipboard => translations.GetTranslation("fenladex_license_key_paste_from_clipboard");

        public string fenladex_license_key_paste_from_clipboard_tooltip => translations.GetTranslation("fenladex_license_key_paste_from_clipboard_tooltip");

        public string fenladex_license_key_paste_from_clipboard_tooltip_par1 => translations.GetTranslation("fenladex_license_key_paste_from_clipboard_tooltip_par1");

        // fenladex_license_lic819_user_message sorts after the license_key keys because
        // "license_l" follows "license_k". fenladex_lil019_confirmation_par1 then follows it,
        // since "lil" sorts after "lic".
        public string fenladex_license_lic819_user_message => translations.GetTranslation("fenladex_license_lic819_user_message");

        public string fenladex_lil019_confirmation_par1 => translations.GetTranslation("fenladex_lil019_confirmation_par1");

        public string fenladex_merge_applications => translations.GetTranslation("fenladex_merge_applications");

        // The oam codes sort by their digits as characters, which matches numeric order here
        // because each code has three digits: oam006, oam007, oam012, oam029. A code with a
        // different number of digits would sort by its leading characters, not by its value.
        public string fenladex_oam006_user_message => translations.GetTranslation("fenladex_oam006_user_message");

        public string fenladex_oam007_user_message_par1 => translations.GetTranslation("fenladex_oam007_user_message_par1");

        // For each oam code with two keys, the _hint_par1 key precedes the _user_message_par1 key,
        // because 'h' comes before 'u'.
        public string fenladex_oam012_hint_par1 => translations.GetTranslation("fenladex_oam012_hint_par1");

        public string fenladex_oam012_user_message_par1 => translations.GetTranslation("fenladex_oam012_user_message_par1");

        public string fenladex_oam029_hint_par1 => translations.GetTranslation("fenladex_oam029_hint_par1");

        public string fenladex_oam029_user_message_par1 => translations.GetTranslation("fenladex_oam029_user_message_par1");

        // open_in_new_supertip follows the oam keys because "op" sorts after "oa".
        // operation_saving_par1 comes next because "open" and "oper" first differ at 'n' against
        // 'r'.
        public string fenladex_open_in_new_supertip => translations.GetTranslation("fenladex_open_in_new_supertip");

        public string fenladex_operation_saving_par1 => translations.GetTranslation("fenladex_operation_saving_par1");

        public string fenladex_output_supertip => translations.GetTranslation("fenladex_output_supertip");

        // personal_information_required sorts before pil001_user_message because 'e' comes before
        // 'i', and pil001 comes before please because 'i' comes before 'l'.
        public string fenladex_personal_information_required => translations.GetTranslation("fenladex_personal_information_required");

        public string fenladex_pil001_user_message => translations.GetTranslation("fenladex_pil001_user_message");

        public string fenladex_please_enter_person_information => translations.GetTranslation("fenladex_please_enter_person_information");

        // Ten members share the prefix fenladex_privilege_, from granted to
        // set_level_supertip_par1. next_level precedes no_rights, which precedes not_granted: '_'
        // sorts before 't', so "no_" comes ahead of "not".
        public string fenladex_privilege_granted => translations.GetTranslation("fenladex_privilege_granted");

        // hide_empty_columns and hide_empty_rows each have a _supertip key directly after them.
        // Each of the four is its own lookup, and columns precedes rows because 'c' comes before
        // 'r'.
        public string fenladex_privilege_hide_empty_columns => translations.GetTranslation("fenladex_privilege_hide_empty_columns");

        public string fenladex_privilege_hide_empty_columns_supertip => translations.GetTranslation("fenladex_privilege_hide_empty_columns_supertip");

        public string fenladex_privilege_hide_empty_rows => translations.GetTranslation("fenladex_privilege_hide_empty_rows");

        public string fenladex_privilege_hide_empty_rows_supertip => translations.GetTranslation("fenladex_privilege_hide_empty_rows_supertip");

        public string fenladex_privilege_next_level => translations.GetTranslation("fenladex_privilege_next_level");

        public string fenladex_privilege_no_rights => translations.GetTranslation("fenladex_privilege_no_rights");

        public string fenladex_privilege_not_granted => translations.GetTranslation("fenladex_privilege_not_granted");

        // read_and_write and set_level_supertip_par1 close the privilege group. The _par1 key is
        // returned unformatted, like every key in this block.
        public string fenladex_privilege_read_and_write => translations.GetTranslation("fenladex_privilege_read_and_write");

        public string fenladex_privilege_set_level_supertip_par1 => translations.GetTranslation("fenladex_privilege_set_level_supertip_par1");

        // From here to fenladex_querytool_progress_zoom_out_supertip there are 193 members with
        // the prefix fenladex_querytool_progress_. Together with fenladex_querytool_set_hint, that
        // makes 194 with the prefix fenladex_querytool_. calls_bounded_title_par3 precedes
        // calls_title_par1 because 'b' comes before 't'.
        public string fenladex_querytool_progress_calls_bounded_title_par3 => translations.GetTranslation("fenladex_querytool_progress_calls_bounded_title_par3");

        public string fenladex_querytool_progress_calls_title_par1 => translations.GetTranslation("fenladex_querytool_progress_calls_title_par1");

        public string fenladex_querytool_progress_clear_supertip => translations.GetTranslation("fenladex_querytool_progress_clear_supertip");

        public string fenladex_querytool_progress_collect_supertip => translations.GetTranslation("fenladex_querytool_progress_collect_supertip");

        // The five details keys run calls, sql, statement, step, title_par1. statement precedes
        // step because "sta" sorts before "ste".
        public string fenladex_querytool_progress_details_calls => translations.GetTranslation("fenladex_querytool_progress_details_calls");

        public string fenladex_querytool_progress_details_sql => translations.GetTranslation("fenladex_querytool_progress_details_sql");

        public string fenladex_querytool_progress_details_statement => translations.GetTranslation("fenladex_querytool_progress_details_statement");

        public string fenladex_querytool_progress_details_step => translations.GetTranslation("fenladex_querytool_progress_details_step");

        public string fenladex_querytool_progress_details_title_par1 => translations.GetTranslation("fenladex_querytool_progress_details_title_par1");

        // The export keys run export, then html, json, mermaid, supertip, svg and text. supertip
        // comes before svg because 'u' comes before 'v'. Each key is still read on its own, so the
        // order says nothing about how a menu lists them.
        public string fenladex_querytool_progress_export => translations.GetTranslation("fenladex_querytool_progress_export");

        public string fenladex_querytool_progress_export_html => translations.GetTranslation("fenladex_querytool_progress_export_html");

        public string fenladex_querytool_progress_export_json => translations.GetTranslation("fenladex_querytool_progress_export_json");

        public string fenladex_querytool_progress_export_mermaid => translations.GetTranslation("fenladex_querytool_progress_export_mermaid");

        public string fenladex_querytool_progress_export_supertip => translations.GetTranslation("fenladex_querytool_progress_export_supertip");

        public string fenladex_querytool_progress_export_svg => translations.GetTranslation("fenladex_querytool_progress_export_svg");

        public string fenladex_querytool_progress_export_text => translations.GetTranslation("fenladex_querytool_progress_export_text");

        // eye_off precedes eye_on because "of" sorts before "on". Nothing in this block pairs
        // them: a caller reads the one it needs.
        public string fenladex_querytool_progress_eye_off => translations.GetTranslation("fenladex_querytool_progress_eye_off");

        public string fenladex_querytool_progress_eye_on => translations.GetTranslation("fenladex_querytool_progress_eye_on");

        public string fenladex_querytool_progress_fit => translations.GetTranslation("fenladex_querytool_progress_fit");

        public string fenladex_querytool_progress_fit_supertip => translations.GetTranslation("fenladex_querytool_progress_fit_supertip");

        // fold_done and fold_done_tip are a base key and an extension of it, and freeze_all with
        // freeze_all_supertip follow the same pattern. In each pair the base sorts first.
        public string fenladex_querytool_progress_fold_done => translations.GetTranslation("fenladex_querytool_progress_fold_done");

        public string fenladex_querytool_progress_fold_done_tip => translations.GetTranslation("fenladex_querytool_progress_fold_done_tip");

        public string fenladex_querytool_progress_freeze_all => translations.GetTranslation("fenladex_querytool_progress_freeze_all");

        public string fenladex_querytool_progress_freeze_all_supertip => translations.GetTranslation("fenladex_querytool_progress_freeze_all_supertip");

        // The 114 members from here to help_writes_title share the prefix
        // fenladex_querytool_progress_help_. The groups run anatomy, card, debug, files, glyph,
        // layout, legend, pace, partitions, platform, supertip, title, what and writes, in ordinal
        // order.
        public string fenladex_querytool_progress_help_anatomy_note => translations.GetTranslation("fenladex_querytool_progress_help_anatomy_note");

        // The card group has eight keys, bar through title. border follows bar because "bar" and
        // "bor" first differ at 'a' against 'o'.
        public string fenladex_querytool_progress_help_card_bar => translations.GetTranslation("fenladex_querytool_progress_help_card_bar");

        public string fenladex_querytool_progress_help_card_border => translations.GetTranslation("fenladex_querytool_progress_help_card_border");

        public string fenladex_querytool_progress_help_card_figures => translations.GetTranslation("fenladex_querytool_progress_help_card_figures");

        public string fenladex_querytool_progress_help_card_glyph => translations.GetTranslation("fenladex_querytool_progress_help_card_glyph");

        public string fenladex_querytool_progress_help_card_heading => translations.GetTranslation("fenladex_querytool_progress_help_card_heading");

        public string fenladex_querytool_progress_help_card_step => translations.GetTranslation("fenladex_querytool_progress_help_card_step");

        public string fenladex_querytool_progress_help_card_strip => translations.GetTranslation("fenladex_querytool_progress_help_card_strip");

        public string fenladex_querytool_progress_help_card_title => translations.GetTranslation("fenladex_querytool_progress_help_card_title");

        // The debug group has nine keys, breakpoint through title. peek is followed directly by
        // peek_limit, since a key sorts before any longer key it is a prefix of.
        public string fenladex_querytool_progress_help_debug_breakpoint => translations.GetTranslation("fenladex_querytool_progress_help_debug_breakpoint");

        public string fenladex_querytool_progress_help_debug_calls => translations.GetTranslation("fenladex_querytool_progress_help_debug_calls");

        public string fenladex_querytool_progress_help_debug_drawer => translations.GetTranslation("fenladex_querytool_progress_help_debug_drawer");

        public string fenladex_querytool_progress_help_debug_freeze_at => translations.GetTranslation("fenladex_querytool_progress_help_debug_freeze_at");

        public string fenladex_querytool_progress_help_debug_menu => translations.GetTranslation("fenladex_querytool_progress_help_debug_menu");

        public string fenladex_querytool_progress_help_debug_peek => translations.GetTranslation("fenladex_querytool_progress_help_debug_peek");

        public string fenladex_querytool_progress_help_debug_peek_limit => translations.GetTranslation("fenladex_querytool_progress_help_debug_peek_limit");

        public string fenladex_querytool_progress_help_debug_stop_after => translations.GetTranslation("fenladex_querytool_progress_help_debug_stop_after");

        public string fenladex_querytool_progress_help_debug_title => translations.GetTranslation("fenladex_querytool_progress_help_debug_title");

        // The files group has eight keys, band through time_left_when. time_left precedes
        // time_left_when for the same prefix reason.
        public string fenladex_querytool_progress_help_files_band => translations.GetTranslation("fenladex_querytool_progress_help_files_band");

        public string fenladex_querytool_progress_help_files_bytes => translations.GetTranslation("fenladex_querytool_progress_help_files_bytes");

        public string fenladex_querytool_progress_help_files_index => translations.GetTranslation("fenladex_querytool_progress_help_files_index");

        public string fenladex_querytool_progress_help_files_phase => translations.GetTranslation("fenladex_querytool_progress_help_files_phase");

        public string fenladex_querytool_progress_help_files_problems => translations.GetTranslation("fenladex_querytool_progress_help_files_problems");

        public string fenladex_querytool_progress_help_files_rows => translations.GetTranslation("fenladex_querytool_progress_help_files_rows");

        public string fenladex_querytool_progress_help_files_time_left => translations.GetTranslation("fenladex_querytool_progress_help_files_time_left");

        public string fenladex_querytool_progress_help_files_time_left_when => translations.GetTranslation("fenladex_querytool_progress_help_files_time_left_when");

        // The glyph group holds 27 pairs, 54 members, each a key followed by the same key with
        // _meaning. The _meaning key always follows its base directly here, because the base is a
        // prefix of it and nothing else in the group sorts between them.
        public string fenladex_querytool_progress_help_glyph_bottleneck => translations.GetTranslation("fenladex_querytool_progress_help_glyph_bottleneck");

        public string fenladex_querytool_progress_help_glyph_bottleneck_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_bottleneck_meaning");

        // bulk_insert follows bottleneck_meaning because the keys first differ at 'o' against 'u'
        // after "b". Separate pairs are never interleaved.
        public string fenladex_querytool_progress_help_glyph_bulk_insert => translations.GetTranslation("fenladex_querytool_progress_help_glyph_bulk_insert");

        public string fenladex_querytool_progress_help_glyph_bulk_insert_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_bulk_insert_meaning");

        public string fenladex_querytool_progress_help_glyph_create_table => translations.GetTranslation("fenladex_querytool_progress_help_glyph_create_table");

        public string fenladex_querytool_progress_help_glyph_create_table_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_create_table_meaning");

        public string fenladex_querytool_progress_help_glyph_delete => translations.GetTranslation("fenladex_querytool_progress_help_glyph_delete");

        public string fenladex_querytool_progress_help_glyph_delete_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_delete_meaning");

        public string fenladex_querytool_progress_help_glyph_filter => translations.GetTranslation("fenladex_querytool_progress_help_glyph_filter");

        public string fenladex_querytool_progress_help_glyph_filter_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_filter_meaning");

        public string fenladex_querytool_progress_help_glyph_fit => translations.GetTranslation("fenladex_querytool_progress_help_glyph_fit");

        public string fenladex_querytool_progress_help_glyph_fit_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_fit_meaning");

        public string fenladex_querytool_progress_help_glyph_freeze => translations.GetTranslation("fenladex_querytool_progress_help_glyph_freeze");

        public string fenladex_querytool_progress_help_glyph_freeze_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_freeze_meaning");

        public string fenladex_querytool_progress_help_glyph_group_by => translations.GetTranslation("fenladex_querytool_progress_help_glyph_group_by");

        public string fenladex_querytool_progress_help_glyph_group_by_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_group_by_meaning");

        public string fenladex_querytool_progress_help_glyph_insert => translations.GetTranslation("fenladex_querytool_progress_help_glyph_insert");

        public string fenladex_querytool_progress_help_glyph_insert_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_insert_meaning");

        // join_inner precedes join_left because 'i' comes before 'l'. Each of the four join keys
        // is a separate lookup.
        public string fenladex_querytool_progress_help_glyph_join_inner => translations.GetTranslation("fenladex_querytool_progress_help_glyph_join_inner");

        public string fenladex_querytool_progress_help_glyph_join_inner_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_join_inner_meaning");

        public string fenladex_querytool_progress_help_glyph_join_left => translations.GetTranslation("fenladex_querytool_progress_help_glyph_join_left");

        public string fenladex_querytool_progress_help_glyph_join_left_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_join_left_meaning");

        public string fenladex_querytool_progress_help_glyph_limit => translations.GetTranslation("fenladex_querytool_progress_help_glyph_limit");

        public string fenladex_querytool_progress_help_glyph_limit_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_limit_meaning");

        public string fenladex_querytool_progress_help_glyph_pace => translations.GetTranslation("fenladex_querytool_progress_help_glyph_pace");

        public string fenladex_querytool_progress_help_glyph_pace_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_pace_meaning");

        public string fenladex_querytool_progress_help_glyph_partitions => translations.GetTranslation("fenladex_querytool_progress_help_glyph_partitions");

        public string fenladex_querytool_progress_help_glyph_partitions_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_partitions_meaning");

        public string fenladex_querytool_progress_help_glyph_peek => translations.GetTranslation("fenladex_querytool_progress_help_glyph_peek");

        public string fenladex_querytool_progress_help_glyph_peek_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_peek_meaning");

        // platform precedes projection because the keys first differ at 'l' against 'r' after "p".
        // The glyph platform keys are distinct from the help_platform_ keys further down, even
        // though both contain "platform".
        public string fenladex_querytool_progress_help_glyph_platform => translations.GetTranslation("fenladex_querytool_progress_help_glyph_platform");

        public string fenladex_querytool_progress_help_glyph_platform_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_platform_meaning");

        public string fenladex_querytool_progress_help_glyph_projection => translations.GetTranslation("fenladex_querytool_progress_help_glyph_projection");

        public string fenladex_querytool_progress_help_glyph_projection_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_projection_meaning");

        public string fenladex_querytool_progress_help_glyph_read => translations.GetTranslation("fenladex_querytool_progress_help_glyph_read");

        public string fenladex_querytool_progress_help_glyph_read_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_read_meaning");

        public string fenladex_querytool_progress_help_glyph_sort => translations.GetTranslation("fenladex_querytool_progress_help_glyph_sort");

        public string fenladex_querytool_progress_help_glyph_sort_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_sort_meaning");

        // statement, stop and synchronize come in this order: "sta" sorts before "sto", and "st"
        // sorts before "sy".
        public string fenladex_querytool_progress_help_glyph_statement => translations.GetTranslation("fenladex_querytool_progress_help_glyph_statement");

        public string fenladex_querytool_progress_help_glyph_statement_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_statement_meaning");

        public string fenladex_querytool_progress_help_glyph_stop => translations.GetTranslation("fenladex_querytool_progress_help_glyph_stop");

        public string fenladex_querytool_progress_help_glyph_stop_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_stop_meaning");

        public string fenladex_querytool_progress_help_glyph_synchronize => translations.GetTranslation("fenladex_querytool_progress_help_glyph_synchronize");

        public string fenladex_querytool_progress_help_glyph_synchronize_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_synchronize_meaning");

        // unleash precedes update because 'n' comes before 'p'. The glyph unleash keys are
        // different keys from fenladex_querytool_progress_unleash_all further down.
        public string fenladex_querytool_progress_help_glyph_unleash => translations.GetTranslation("fenladex_querytool_progress_help_glyph_unleash");

        public string fenladex_querytool_progress_help_glyph_unleash_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_unleash_meaning");

        public string fenladex_querytool_progress_help_glyph_update => translations.GetTranslation("fenladex_querytool_progress_help_glyph_update");

        public string fenladex_querytool_progress_help_glyph_update_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_update_meaning");

        public string fenladex_querytool_progress_help_glyph_wrap => translations.GetTranslation("fenladex_querytool_progress_help_glyph_wrap");

        public string fenladex_querytool_progress_help_glyph_wrap_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_wrap_meaning");

        // zoom_in precedes zoom_out because 'i' comes before 'o'. These two pairs close the glyph
        // group.
        public string fenladex_querytool_progress_help_glyph_zoom_in => translations.GetTranslation("fenladex_querytool_progress_help_glyph_zoom_in");

        public string fenladex_querytool_progress_help_glyph_zoom_in_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_zoom_in_meaning");

        public string fenladex_querytool_progress_help_glyph_zoom_out => translations.GetTranslation("fenladex_querytool_progress_help_glyph_zoom_out");

        public string fenladex_querytool_progress_help_glyph_zoom_out_meaning => translations.GetTranslation("fenladex_querytool_progress_help_glyph_zoom_out_meaning");

        // layout_text precedes layout_title because "tex" sorts before "tit". The legend group
        // follows because "la" sorts before "le".
        public string fenladex_querytool_progress_help_layout_text => translations.GetTranslation("fenladex_querytool_progress_help_layout_text");

        public string fenladex_querytool_progress_help_layout_title => translations.GetTranslation("fenladex_querytool_progress_help_layout_title");

        public string fenladex_querytool_progress_help_legend_card => translations.GetTranslation("fenladex_querytool_progress_help_legend_card");

        public string fenladex_querytool_progress_help_legend_file_read => translations.GetTranslation("fenladex_querytool_progress_help_legend_file_read");

        public string fenladex_querytool_progress_help_legend_platform => translations.GetTranslation("fenladex_querytool_progress_help_legend_platform");

        // The five pace keys run choice, frozen, step, title, waiting. help_pace_frozen is a
        // different key from fenladex_querytool_progress_pace_frozen further down: only the full
        // string is looked up.
        public string fenladex_querytool_progress_help_pace_choice => translations.GetTranslation("fenladex_querytool_progress_help_pace_choice");

        public string fenladex_querytool_progress_help_pace_frozen => translations.GetTranslation("fenladex_querytool_progress_help_pace_frozen");

        public string fenladex_querytool_progress_help_pace_step => translations.GetTranslation("fenladex_querytool_progress_help_pace_step");

        public string fenladex_querytool_progress_help_pace_title => translations.GetTranslation("fenladex_querytool_progress_help_pace_title");

        public string fenladex_querytool_progress_help_pace_waiting => translations.GetTranslation("fenladex_querytool_progress_help_pace_waiting");

        // The partitions help group has five keys, band through title. The platform help group
        // that follows has seven, card through waited.
        public string fenladex_querytool_progress_help_partitions_band => translations.GetTranslation("fenladex_querytool_progress_help_partitions_band");

        public string fenladex_querytool_progress_help_partitions_buffer => translations.GetTranslation("fenladex_querytool_progress_help_partitions_buffer");

        public string fenladex_querytool_progress_help_partitions_card => translations.GetTranslation("fenladex_querytool_progress_help_partitions_card");

        public string fenladex_querytool_progress_help_partitions_menu => translations.GetTranslation("fenladex_querytool_progress_help_partitions_menu");

        public string fenladex_querytool_progress_help_partitions_title => translations.GetTranslation("fenladex_querytool_progress_help_partitions_title");

        public string fenladex_querytool_progress_help_platform_card => translations.GetTranslation("fenladex_querytool_progress_help_platform_card");

        public string fenladex_querytool_progress_help_platform_chips => translations.GetTranslation("fenladex_querytool_progress_help_platform_chips");

        public string fenladex_querytool_progress_help_platform_colour => translations.GetTranslation("fenladex_querytool_progress_help_platform_colour");

        public string fenladex_querytool_progress_help_platform_limiting => translations.GetTranslation("fenladex_querytool_progress_help_platform_limiting");

        // refused precedes title, which precedes waited, by plain character order. No numbering in
        // the keys fixes any order on screen.
        public string fenladex_querytool_progress_help_platform_refused => translations.GetTranslation("fenladex_querytool_progress_help_platform_refused");

        public string fenladex_querytool_progress_help_platform_title => translations.GetTranslation("fenladex_querytool_progress_help_platform_title");

        public string fenladex_querytool_progress_help_platform_waited => translations.GetTranslation("fenladex_querytool_progress_help_platform_waited");

        public string fenladex_querytool_progress_help_supertip => translations.GetTranslation("fenladex_querytool_progress_help_supertip");

        public string fenladex_querytool_progress_help_title => translations.GetTranslation("fenladex_querytool_progress_help_title");

        // The what group has seven keys, cards through when_on. when_off precedes when_on because
        // "of" sorts before "on".
        public string fenladex_querytool_progress_help_what_cards => translations.GetTranslation("fenladex_querytool_progress_help_what_cards");

        public string fenladex_querytool_progress_help_what_default_off => translations.GetTranslation("fenladex_querytool_progress_help_what_default_off");

        public string fenladex_querytool_progress_help_what_direction => translations.GetTranslation("fenladex_querytool_progress_help_what_direction");

        public string fenladex_querytool_progress_help_what_figures => translations.GetTranslation("fenladex_querytool_progress_help_what_figures");

        public string fenladex_querytool_progress_help_what_title => translations.GetTranslation("fenladex_querytool_progress_help_what_title");

        public string fenladex_querytool_progress_help_what_when_off => translations.GetTranslation("fenladex_querytool_progress_help_what_when_off");

        public string fenladex_querytool_progress_help_what_when_on => translations.GetTranslation("fenladex_querytool_progress_help_what_when_on");

        // The writes group has three keys and closes the help section. help_writes_title is the
        // last help key because "wr" sorts after "wh".
        public string fenladex_querytool_progress_help_writes_card => translations.GetTranslation("fenladex_querytool_progress_help_writes_card");

        public string fenladex_querytool_progress_help_writes_direction => translations.GetTranslation("fenladex_querytool_progress_help_writes_direction");

        public string fenladex_querytool_progress_help_writes_title => translations.GetTranslation("fenladex_querytool_progress_help_writes_title");

        // limiting follows the help section because "l" sorts after "h". line_figures_par3 and
        // line_par2 then precede lines, since '_' sorts before 's'.
        public string fenladex_querytool_progress_limiting => translations.GetTranslation("fenladex_querytool_progress_limiting");

        public string fenladex_querytool_progress_line_figures_par3 => translations.GetTranslation("fenladex_querytool_progress_line_figures_par3");

        public string fenladex_querytool_progress_line_par2 => translations.GetTranslation("fenladex_querytool_progress_line_par2");

        public string fenladex_querytool_progress_lines => translations.GetTranslation("fenladex_querytool_progress_lines");

        // The 14 menu keys run calls through stop_after. freeze is followed by freeze_at,
        // freeze_merged and freeze_writes, each extending the base key and each read with its own
        // call.
        public string fenladex_querytool_progress_menu_calls => translations.GetTranslation("fenladex_querytool_progress_menu_calls");

        public string fenladex_querytool_progress_menu_details => translations.GetTranslation("fenladex_querytool_progress_menu_details");

        public string fenladex_querytool_progress_menu_freeze => translations.GetTranslation("fenladex_querytool_progress_menu_freeze");

        public string fenladex_querytool_progress_menu_freeze_at => translations.GetTranslation("fenladex_querytool_progress_menu_freeze_at");

        public string fenladex_querytool_progress_menu_freeze_merged => translations.GetTranslation("fenladex_querytool_progress_menu_freeze_merged");

        public string fenladex_querytool_progress_menu_freeze_writes => translations.GetTranslation("fenladex_querytool_progress_menu_freeze_writes");

        // merged precedes merged_together by the prefix rule.
        // fenladex_querytool_progress_merged_title_par1 sits after all menu keys because "mer"
        // sorts after "men".
        public string fenladex_querytool_progress_menu_merged => translations.GetTranslation("fenladex_querytool_progress_menu_merged");

        public string fenladex_querytool_progress_menu_merged_together => translations.GetTranslation("fenladex_querytool_progress_menu_merged_together");

        public string fenladex_querytool_progress_menu_no_watcher => translations.GetTranslation("fenladex_querytool_progress_menu_no_watcher");

        public string fenladex_querytool_progress_menu_pace => translations.GetTranslation("fenladex_querytool_progress_menu_pace");

        public string fenladex_querytool_progress_menu_partitions => translations.GetTranslation("fenladex_querytool_progress_menu_partitions");

        public string fenladex_querytool_progress_menu_peek => translations.GetTranslation("fenladex_querytool_progress_menu_peek");

        public string fenladex_querytool_progress_menu_step => translations.GetTranslation("fenladex_querytool_progress_menu_step");

        public string fenladex_querytool_progress_menu_stop_after => translations.GetTranslation("fenladex_querytool_progress_menu_stop_after");

        public string fenladex_querytool_progress_merged_title_par1 => translations.GetTranslation("fenladex_querytool_progress_merged_title_par1");

        public string fenladex_querytool_progress_no_partitions => translations.GetTranslation("fenladex_querytool_progress_no_partitions");

        // The operator keys repeat the glyph pattern, a key then the same key with _meaning, for
        // result_set and select_partitions. result_set sorts first because 'r' comes before 's'.
        public string fenladex_querytool_progress_operator_result_set => translations.GetTranslation("fenladex_querytool_progress_operator_result_set");

        public string fenladex_querytool_progress_operator_result_set_meaning => translations.GetTranslation("fenladex_querytool_progress_operator_result_set_meaning");

        public string fenladex_querytool_progress_operator_select_partitions => translations.GetTranslation("fenladex_querytool_progress_operator_select_partitions");

        public string fenladex_querytool_progress_operator_select_partitions_meaning => translations.GetTranslation("fenladex_querytool_progress_operator_select_partitions_meaning");

        // The four orientation keys are in character order, bottom_to_top, left_to_right,
        // right_to_left, top_to_bottom. That is not necessarily any order a screen uses: a caller
        // lists them as it needs.
        public string fenladex_querytool_progress_orientation_bottom_to_top => translations.GetTranslation("fenladex_querytool_progress_orientation_bottom_to_top");

        public string fenladex_querytool_progress_orientation_left_to_right => translations.GetTranslation("fenladex_querytool_progress_orientation_left_to_right");

        public string fenladex_querytool_progress_orientation_right_to_left => translations.GetTranslation("fenladex_querytool_progress_orientation_right_to_left");

        public string fenladex_querytool_progress_orientation_top_to_bottom => translations.GetTranslation("fenladex_querytool_progress_orientation_top_to_bottom");

        // The pace group has five keys: frozen, full_speed, one_row, par1, supertip. frozen
        // precedes full_speed because 'r' comes before 'u'.
        public string fenladex_querytool_progress_pace_frozen => translations.GetTranslation("fenladex_querytool_progress_pace_frozen");

        public string fenladex_querytool_progress_pace_full_speed => translations.GetTranslation("fenladex_querytool_progress_pace_full_speed");

        public string fenladex_querytool_progress_pace_one_row => translations.GetTranslation("fenladex_querytool_progress_pace_one_row");

        public string fenladex_querytool_progress_pace_par1 => translations.GetTranslation("fenladex_querytool_progress_pace_par1");

        public string fenladex_querytool_progress_pace_supertip => translations.GetTranslation("fenladex_querytool_progress_pace_supertip");

        public string fenladex_querytool_progress_partitions_title_par1 => translations.GetTranslation("fenladex_querytool_progress_partitions_title_par1");

        public string fenladex_querytool_progress_peek_title_par1 => translations.GetTranslation("fenladex_querytool_progress_peek_title_par1");

        // relayout and relayout_supertip are a base and its extension. result_set_passes follows
        // because "rel" sorts before "res".
        public string fenladex_querytool_progress_relayout => translations.GetTranslation("fenladex_querytool_progress_relayout");

        public string fenladex_querytool_progress_relayout_supertip => translations.GetTranslation("fenladex_querytool_progress_relayout_supertip");

        public string fenladex_querytool_progress_result_set_passes => translations.GetTranslation("fenladex_querytool_progress_result_set_passes");

        // The rotate group has five keys: the bare key, then cycle, now_par1, supertip, use. The
        // bare key comes first by the prefix rule.
        public string fenladex_querytool_progress_rotate => translations.GetTranslation("fenladex_querytool_progress_rotate");

        public string fenladex_querytool_progress_rotate_cycle => translations.GetTranslation("fenladex_querytool_progress_rotate_cycle");

        public string fenladex_querytool_progress_rotate_now_par1 => translations.GetTranslation("fenladex_querytool_progress_rotate_now_par1");

        public string fenladex_querytool_progress_rotate_supertip => translations.GetTranslation("fenladex_querytool_progress_rotate_supertip");

        public string fenladex_querytool_progress_rotate_use => translations.GetTranslation("fenladex_querytool_progress_rotate_use");

        public string fenladex_querytool_progress_select_partitions_card => translations.GetTranslation("fenladex_querytool_progress_select_partitions_card");

        // statements and statements_supertip precede step and step_supertip because "stat" sorts
        // before "step".
        public string fenladex_querytool_progress_statements => translations.GetTranslation("fenladex_querytool_progress_statements");

        public string fenladex_querytool_progress_statements_supertip => translations.GetTranslation("fenladex_querytool_progress_statements_supertip");

        public string fenladex_querytool_progress_step => translations.GetTranslation("fenladex_querytool_progress_step");

        public string fenladex_querytool_progress_step_supertip => translations.GetTranslation("fenladex_querytool_progress_step_supertip");

        // unfold and unfold_tip precede unleash_all because "unf" sorts before "unl".
        public string fenladex_querytool_progress_unfold => translations.GetTranslation("fenladex_querytool_progress_unfold");

        public string fenladex_querytool_progress_unfold_tip => translations.GetTranslation("fenladex_querytool_progress_unfold_tip");

        public string fenladex_querytool_progress_unleash_all => translations.GetTranslation("fenladex_querytool_progress_unleash_all");

        // wrap and wrap_supertip are different keys from the glyph wrap pair above, and each of
        // the four is a separate lookup.
        public string fenladex_querytool_progress_wrap => translations.GetTranslation("fenladex_querytool_progress_wrap");

        public string fenladex_querytool_progress_wrap_supertip => translations.GetTranslation("fenladex_querytool_progress_wrap_supertip");

        // zoom_in_supertip and zoom_out_supertip have no plain zoom_in or zoom_out partner under
        // fenladex_querytool_progress_. The glyph zoom keys carry the help_glyph_ segment, so they
        // are different strings.
        public string fenladex_querytool_progress_zoom_in_supertip => translations.GetTranslation("fenladex_querytool_progress_zoom_in_supertip");

        public string fenladex_querytool_progress_zoom_out_supertip => translations.GetTranslation("fenladex_querytool_progress_zoom_out_supertip");

        // fenladex_querytool_set_hint is the only fenladex_querytool_ key outside the progress
        // group. It follows the group because "querytool_s" sorts after "querytool_p".
        public string fenladex_querytool_set_hint => translations.GetTranslation("fenladex_querytool_set_hint");

        // save_file_to sorts after every querytool key because 's' comes after 'q', and
        // sqlloader_supertip comes next because "sa" sorts before "sq".
        public string fenladex_save_file_to => translations.GetTranslation("fenladex_save_file_to");

        public string fenladex_sqlloader_supertip => translations.GetTranslation("fenladex_sqlloader_supertip");

        // fenladex_unknown_error_text_oauth_logon_window precedes the use_ keys because "un" sorts
        // before "us".
        public string fenladex_unknown_error_text_oauth_logon_window => translations.GetTranslation("fenladex_unknown_error_text_oauth_logon_window");

        // The three use_…_license_tooltip keys run free, public, trial in character order.
        // fenladex_user_messages_exit_product_par1 follows them because '_' sorts before 'r',
        // which puts "use_" ahead of "user".
        public string fenladex_use_free_license_tooltip => translations.GetTranslation("fenladex_use_free_license_tooltip");

        public string fenladex_use_public_data_license_tooltip => translations.GetTranslation("fenladex_use_public_data_license_tooltip");

        public string fenladex_use_trial_license_tooltip => translations.GetTranslation("fenladex_use_trial_license_tooltip");

        public string fenladex_user_messages_exit_product_par1 => translations.GetTranslation("fenladex_user_messages_exit_product_par1");

        public string fenladex_wizards_supertip => translations.GetTranslation("fenladex_wizards_supertip");

        // fenladex_xml_supertip is the last member, since 'x' comes after the 'w' of
        // fenladex_wizards_supertip. A new key that sorts after it goes below this line, inside
        // the closing brace of the extension block.
        public string fenladex_xml_supertip => translations.GetTranslation("fenladex_xml_supertip");
    }
}
