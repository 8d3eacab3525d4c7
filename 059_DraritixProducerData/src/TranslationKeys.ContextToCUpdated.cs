/*
 * Supplies one part of the partial TranslationKeys class: a run of read-only string properties
 * named fenladex_ whose keys run alphabetically from the context settings to c_updated_by. Each
 * getter passes one literal integer to Accessors.EmbeddedStringReader.ReadString and returns what
 * that call gives back. No getter depends on another having been read first. The compiler merges
 * this part with the other TranslationKeys part into one type that implements ITranslationKeys, so
 * a key name may appear in only one of the two parts.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Translation keys used within the product.
    /// 
    /// A translation key always starts with 'fenladex_' followed by the keys separated by '_'.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Each getter calls ReadString on every access, and nothing here caches the result. The
        /// integer is a fixed position in the embedded store and must stay paired with this exact
        /// key. Moving a value to another property makes that property return another key's text,
        /// and nothing in this class would report the mismatch.
        /// </summary>
        public string fenladex_context_setting_language_tip { get { return Accessors.EmbeddedStringReader.ReadString(61979); } }
        /// <summary>
        /// fenladex_context_settings reads 62060, apart from the language tip at 61979 above. In
        /// the underscore-blind order, "contextsettinglanguagetip" comes before "contextsettings"
        /// because after the shared "contextsetting" the letter l comes before s.
        /// </summary>
        public string fenladex_context_settings { get { return Accessors.EmbeddedStringReader.ReadString(62060); } }
        /// <summary>
        /// The getter takes no argument, so any limit or variable name shown with this message has
        /// to be put into the returned text by the calling code.
        /// </summary>
        public string fenladex_context_variable_too_long { get { return Accessors.EmbeddedStringReader.ReadString(62117); } }
        public string fenladex_continue { get { return Accessors.EmbeddedStringReader.ReadString(62192); } }
        /// <summary>
        /// Gaps between neighbouring positions vary: 62233 - 62192 = 41, while 62348 - 62233 = 115.
        /// A position for a new key cannot be found by adding a fixed step to a neighbour; it has
        /// to be the position the key actually occupies in the store.
        /// </summary>
        public string fenladex_continue_download_with_delete_pending_changes { get { return Accessors.EmbeddedStringReader.ReadString(62233); } }
        public string fenladex_continue_processing { get { return Accessors.EmbeddedStringReader.ReadString(62348); } }
        /// <summary>
        /// The "_old" key is a separate entry from fenladex_continue_processing at 62348 and has its
        /// own position. Changing one does not change the text of the other.
        /// </summary>
        public string fenladex_continue_processing_old { get { return Accessors.EmbeddedStringReader.ReadString(62411); } }
        /// <summary>
        /// A long key name changes nothing in the lookup, because only the integer reaches
        /// ReadString. Renaming the property keeps its text as long as the number stays with it,
        /// but any code that refers to the old name stops compiling.
        /// </summary>
        public string fenladex_continue_service_discovery_window { get { return Accessors.EmbeddedStringReader.ReadString(62482); } }
        public string fenladex_control { get { return Accessors.EmbeddedStringReader.ReadString(62573); } }
        /// <summary>
        /// Supertip entries are independent of the label they go with. control_about_supertip reads
        /// 62612, and control_connect_supertip reads 63290 while control_connect reads 63174.
        /// Editing a label's text leaves its supertip as it was.
        /// </summary>
        public string fenladex_control_about_supertip { get { return Accessors.EmbeddedStringReader.ReadString(62612); } }
        public string fenladex_control_add_row { get { return Accessors.EmbeddedStringReader.ReadString(62681); } }
        public string fenladex_control_archive_model { get { return Accessors.EmbeddedStringReader.ReadString(62736); } }
        public string fenladex_control_block_actions { get { return Accessors.EmbeddedStringReader.ReadString(62803); } }
        public string fenladex_control_block_information { get { return Accessors.EmbeddedStringReader.ReadString(62870); } }
        /// <summary>
        /// control_choose_field_value (62945) comes before control_configuration (63022) because,
        /// without underscores, "controlch" sorts before "controlco" at h versus o.
        /// </summary>
        public string fenladex_control_choose_field_value { get { return Accessors.EmbeddedStringReader.ReadString(62945); } }
        public string fenladex_control_configuration { get { return Accessors.EmbeddedStringReader.ReadString(63022); } }
        public string fenladex_control_configuration_supertip { get { return Accessors.EmbeddedStringReader.ReadString(63089); } }
        public string fenladex_control_connect { get { return Accessors.EmbeddedStringReader.ReadString(63174); } }
        /// <summary>
        /// The keys are sorted as if '_' were ignored, not by ordinal character code. That is why
        /// "fenladex_control_connection" comes before "fenladex_control_connect_supertip", and the store
        /// positions follow the same order (63229 before 63290).
        /// </summary>
        public string fenladex_control_connection { get { return Accessors.EmbeddedStringReader.ReadString(63229); } }
        public string fenladex_control_connect_supertip { get { return Accessors.EmbeddedStringReader.ReadString(63290); } }
        /// <summary>
        /// control_customizations (63363) follows control_connect_supertip (63290) because, after
        /// "controlc", o sorts before u.
        /// </summary>
        public string fenladex_control_customizations { get { return Accessors.EmbeddedStringReader.ReadString(63363); } }
        public string fenladex_control_debug_and_analysis { get { return Accessors.EmbeddedStringReader.ReadString(63432); } }
        public string fenladex_control_design_mode { get { return Accessors.EmbeddedStringReader.ReadString(63509); } }
        public string fenladex_control_design_mode_supertip { get { return Accessors.EmbeddedStringReader.ReadString(63572); } }
        /// <summary>
        /// The disconnect label and its supertip, at 63653 and 63714, follow the same pattern as
        /// the connect pair: two properties, two positions and no shared text.
        /// </summary>
        public string fenladex_control_disconnect { get { return Accessors.EmbeddedStringReader.ReadString(63653); } }
        public string fenladex_control_disconnect_supertip { get { return Accessors.EmbeddedStringReader.ReadString(63714); } }
        public string fenladex_control_document_management { get { return Accessors.EmbeddedStringReader.ReadString(63793); } }
        public string fenladex_control_edit_model { get { return Accessors.EmbeddedStringReader.ReadString(63872); } }
        public string fenladex_control_edit_model_supertip { get { return Accessors.EmbeddedStringReader.ReadString(63933); } }
        public string fenladex_control_edit_parameters { get { return Accessors.EmbeddedStringReader.ReadString(64012); } }
        /// <summary>
        /// control_excel_workbook_extensions (64083) comes before control_exit (64174) because
        /// "excel" and "exit" split at c versus i.
        /// </summary>
        public string fenladex_control_excel_workbook_extensions { get { return Accessors.EmbeddedStringReader.ReadString(64083); } }
        public string fenladex_control_exit { get { return Accessors.EmbeddedStringReader.ReadString(64174); } }
        /// <summary>
        /// Singular and plural forms are separate entries, here 64223 and 64282. The plural is not
        /// built by appending a letter to the singular, so both have to be updated when the wording
        /// changes.
        /// </summary>
        public string fenladex_control_extension { get { return Accessors.EmbeddedStringReader.ReadString(64223); } }
        public string fenladex_control_extensions { get { return Accessors.EmbeddedStringReader.ReadString(64282); } }
        public string fenladex_control_field_actions { get { return Accessors.EmbeddedStringReader.ReadString(64343); } }
        public string fenladex_control_file { get { return Accessors.EmbeddedStringReader.ReadString(64410); } }
        public string fenladex_control_help { get { return Accessors.EmbeddedStringReader.ReadString(64459); } }
        public string fenladex_control_help_supertip { get { return Accessors.EmbeddedStringReader.ReadString(64508); } }
        /// <summary>
        /// The install, remove and upgrade database labels (64575, 66503, 68156) are spread across
        /// the file. The key order is alphabetical by the word after control_, not grouped by
        /// subject.
        /// </summary>
        public string fenladex_control_install_database { get { return Accessors.EmbeddedStringReader.ReadString(64575); } }
        public string fenladex_control_install_model { get { return Accessors.EmbeddedStringReader.ReadString(64648); } }
        public string fenladex_control_install_model_supertip { get { return Accessors.EmbeddedStringReader.ReadString(64715); } }
        public string fenladex_control_ip_workbook_expected { get { return Accessors.EmbeddedStringReader.ReadString(64800); } }
        /// <summary>
        /// mark_row_as_new (64881) and mark_row_as_updated (64952) are told apart only by property
        /// name; their shared prefix plays no part in the lookup.
        /// </summary>
        public string fenladex_control_mark_row_as_new { get { return Accessors.EmbeddedStringReader.ReadString(64881); } }
        public string fenladex_control_mark_row_as_updated { get { return Accessors.EmbeddedStringReader.ReadString(64952); } }
        public string fenladex_control_model { get { return Accessors.EmbeddedStringReader.ReadString(65031); } }
        public string fenladex_control_model_editor_form { get { return Accessors.EmbeddedStringReader.ReadString(65082); } }
        public string fenladex_control_model_information { get { return Accessors.EmbeddedStringReader.ReadString(65157); } }
        public string fenladex_control_open_template { get { return Accessors.EmbeddedStringReader.ReadString(65232); } }
        public string fenladex_control_pending_changes { get { return Accessors.EmbeddedStringReader.ReadString(65299); } }
        public string fenladex_control_preferences { get { return Accessors.EmbeddedStringReader.ReadString(65370); } }
        public string fenladex_control_preferences_supertip { get { return Accessors.EmbeddedStringReader.ReadString(65433); } }
        /// <summary>
        /// The nine control_prr_..._tip keys, up to control_prr_value_tip, read rising positions
        /// from 65514 to 66174. Each tip is a separate lookup, so the nine texts cannot be edited
        /// as a group here.
        /// </summary>
        public string fenladex_control_prr_code_tip { get { return Accessors.EmbeddedStringReader.ReadString(65514); } }
        public string fenladex_control_prr_description_tip { get { return Accessors.EmbeddedStringReader.ReadString(65579); } }
        public string fenladex_control_prr_display_flag_tip { get { return Accessors.EmbeddedStringReader.ReadString(65658); } }
        public string fenladex_control_prr_list_code_field_tip { get { return Accessors.EmbeddedStringReader.ReadString(65739); } }
        public string fenladex_control_prr_list_sort_expression_tip { get { return Accessors.EmbeddedStringReader.ReadString(65826); } }
        public string fenladex_control_prr_list_source_tip { get { return Accessors.EmbeddedStringReader.ReadString(65923); } }
        public string fenladex_control_prr_list_value_field_tip { get { return Accessors.EmbeddedStringReader.ReadString(66002); } }
        public string fenladex_control_prr_sorting_order_tip { get { return Accessors.EmbeddedStringReader.ReadString(66091); } }
        public string fenladex_control_prr_value_tip { get { return Accessors.EmbeddedStringReader.ReadString(66174); } }
        public string fenladex_control_publish { get { return Accessors.EmbeddedStringReader.ReadString(66241); } }
        /// <summary>
        /// control_publishing (66296) comes before control_publish_to_new_model (66357): with
        /// underscores ignored, the names split after "publish" at i versus t, and i sorts first.
        /// </summary>
        public string fenladex_control_publishing { get { return Accessors.EmbeddedStringReader.ReadString(66296); } }
        public string fenladex_control_publish_to_new_model { get { return Accessors.EmbeddedStringReader.ReadString(66357); } }
        public string fenladex_control_remove_block { get { return Accessors.EmbeddedStringReader.ReadString(66438); } }
        public string fenladex_control_remove_database { get { return Accessors.EmbeddedStringReader.ReadString(66503); } }
        /// <summary>
        /// control_remove_downloaded_facts (66574) comes before control_remove_field (66661) at d
        /// versus f. The remove_ labels continue alphabetically through remove_row at 67093.
        /// </summary>
        public string fenladex_control_remove_downloaded_facts { get { return Accessors.EmbeddedStringReader.ReadString(66574); } }
        public string fenladex_control_remove_field { get { return Accessors.EmbeddedStringReader.ReadString(66661); } }
        public string fenladex_control_remove_hook { get { return Accessors.EmbeddedStringReader.ReadString(66726); } }
        public string fenladex_control_remove_model { get { return Accessors.EmbeddedStringReader.ReadString(66789); } }
        public string fenladex_control_remove_model_supertip { get { return Accessors.EmbeddedStringReader.ReadString(66854); } }
        public string fenladex_control_remove_parameter { get { return Accessors.EmbeddedStringReader.ReadString(66937); } }
        public string fenladex_control_remove_pending_change { get { return Accessors.EmbeddedStringReader.ReadString(67010); } }
        public string fenladex_control_remove_row { get { return Accessors.EmbeddedStringReader.ReadString(67093); } }
        public string fenladex_control_repository_worksheet_outdated_upgrade { get { return Accessors.EmbeddedStringReader.ReadString(67154); } }
        public string fenladex_control_ribbon_modeler { get { return Accessors.EmbeddedStringReader.ReadString(67269); } }
        public string fenladex_control_row_information { get { return Accessors.EmbeddedStringReader.ReadString(67338); } }
        public string fenladex_control_saved_repository_changes { get { return Accessors.EmbeddedStringReader.ReadString(67409); } }
        /// <summary>
        /// control_save_wa (67498) follows control_saved_repository_changes (67409): ignoring
        /// underscores, "saved" and "savew" differ at d versus w.
        /// </summary>
        public string fenladex_control_save_wa { get { return Accessors.EmbeddedStringReader.ReadString(67498); } }
        public string fenladex_control_synchronization { get { return Accessors.EmbeddedStringReader.ReadString(67553); } }
        public string fenladex_control_synchronize { get { return Accessors.EmbeddedStringReader.ReadString(67624); } }
        public string fenladex_control_synchronize_download { get { return Accessors.EmbeddedStringReader.ReadString(67687); } }
        public string fenladex_control_synchronize_upload { get { return Accessors.EmbeddedStringReader.ReadString(67768); } }
        public string fenladex_control_template { get { return Accessors.EmbeddedStringReader.ReadString(67845); } }
        public string fenladex_control_templates { get { return Accessors.EmbeddedStringReader.ReadString(67902); } }
        /// <summary>
        /// control_template_sample (67961) comes after control_templates (67902) because, once
        /// underscores are dropped, "templates" is a prefix of "templatesample" and a prefix sorts
        /// first. The plural template_samples follows at 68032.
        /// </summary>
        public string fenladex_control_template_sample { get { return Accessors.EmbeddedStringReader.ReadString(67961); } }
        public string fenladex_control_template_samples { get { return Accessors.EmbeddedStringReader.ReadString(68032); } }
        public string fenladex_control_tools { get { return Accessors.EmbeddedStringReader.ReadString(68105); } }
        public string fenladex_control_upgrade_database { get { return Accessors.EmbeddedStringReader.ReadString(68156); } }
        public string fenladex_control_upgrade_model { get { return Accessors.EmbeddedStringReader.ReadString(68229); } }
        public string fenladex_control_upgrade_model_supertip { get { return Accessors.EmbeddedStringReader.ReadString(68296); } }
        public string fenladex_control_upgrade_to_latest_supertip { get { return Accessors.EmbeddedStringReader.ReadString(68381); } }
        /// <summary>
        /// control_use_excel_add_in and control_excel_workbook_extensions (64083) are unrelated
        /// entries; a word shared by two names does not link their texts.
        /// </summary>
        public string fenladex_control_use_excel_add_in { get { return Accessors.EmbeddedStringReader.ReadString(68474); } }
        public string fenladex_control_validate_model { get { return Accessors.EmbeddedStringReader.ReadString(68547); } }
        public string fenladex_control_validate_model_supertip { get { return Accessors.EmbeddedStringReader.ReadString(68616); } }
        /// <summary>
        /// This is the last of the control_ keys. control_version_to_old_for_model reads 68703, and
        /// the next group starts with conversion at 68792.
        /// </summary>
        public string fenladex_control_version_to_old_for_model { get { return Accessors.EmbeddedStringReader.ReadString(68703); } }
        /// <summary>
        /// conversion and conversions (68792, 68837) begin the keys after the control_ group,
        /// because in "cont" against "conv" the letter t sorts before v.
        /// </summary>
        public string fenladex_conversion { get { return Accessors.EmbeddedStringReader.ReadString(68792); } }
        public string fenladex_conversions { get { return Accessors.EmbeddedStringReader.ReadString(68837); } }
        public string fenladex_copy { get { return Accessors.EmbeddedStringReader.ReadString(68884); } }
        public string fenladex_copy_application { get { return Accessors.EmbeddedStringReader.ReadString(68917); } }
        public string fenladex_copy_applications { get { return Accessors.EmbeddedStringReader.ReadString(68974); } }
        /// <summary>
        /// copy_ellipsis has its own position, 69033, separate from copy at 68884, so its text is
        /// not copy's text with anything appended here.
        /// </summary>
        public string fenladex_copy_ellipsis { get { return Accessors.EmbeddedStringReader.ReadString(69033); } }
        public string fenladex_copy_error_message_to_clipboard { get { return Accessors.EmbeddedStringReader.ReadString(69084); } }
        /// <summary>
        /// The last-known SQL statement entry (69171) and copy_sql_statement_to_clipboard further
        /// down (69790) are distinct keys; a caller picks one by name and gets only that entry's
        /// text.
        /// </summary>
        public string fenladex_copy_last_known_sql_statement_to_clipboard { get { return Accessors.EmbeddedStringReader.ReadString(69171); } }
        public string fenladex_copy_message_incl_details { get { return Accessors.EmbeddedStringReader.ReadString(69280); } }
        public string fenladex_copy_pasting_multiple_rows_columns_not_supported { get { return Accessors.EmbeddedStringReader.ReadString(69355); } }
        public string fenladex_copy_query { get { return Accessors.EmbeddedStringReader.ReadString(69476); } }
        public string fenladex_copy_query_to_clipboard { get { return Accessors.EmbeddedStringReader.ReadString(69521); } }
        public string fenladex_copyright { get { return Accessors.EmbeddedStringReader.ReadString(69592); } }
        /// <summary>
        /// The text for "fenladex_copyright_l" is read from its own position, 69635, and is
        /// independent of fenladex_copyright at 69592.
        /// </summary>
        public string fenladex_copyright_l { get { return Accessors.EmbeddedStringReader.ReadString(69635); } }
        public string fenladex_copyrights { get { return Accessors.EmbeddedStringReader.ReadString(69682); } }
        public string fenladex_copyright_this_file { get { return Accessors.EmbeddedStringReader.ReadString(69727); } }
        public string fenladex_copy_sql_statement_to_clipboard { get { return Accessors.EmbeddedStringReader.ReadString(69790); } }
        public string fenladex_copy_supertip { get { return Accessors.EmbeddedStringReader.ReadString(69877); } }
        /// <summary>
        /// Under the same ordering, which ignores the underscore, "fenladex_c_orig..." sorts between
        /// "fenladex_copy_supertip" and "fenladex_corner". The positions keep rising here as well, from
        /// 69877 to 69928 and then 70062.
        /// </summary>
        public string fenladex_c_orig_system_group { get { return Accessors.EmbeddedStringReader.ReadString(69928); } }
        public string fenladex_c_orig_system_reference { get { return Accessors.EmbeddedStringReader.ReadString(69991); } }
        public string fenladex_corner { get { return Accessors.EmbeddedStringReader.ReadString(70062); } }
        /// <summary>
        /// Language-name keys such as this one sit in the same alphabetical sequence as the control
        /// and message texts. They are not grouped apart, so their positions fall between unrelated
        /// keys.
        /// </summary>
        public string fenladex_cornish { get { return Accessors.EmbeddedStringReader.ReadString(70099); } }
        public string fenladex_corsican { get { return Accessors.EmbeddedStringReader.ReadString(70138); } }
        /// <summary>
        /// The could_not_ messages from here to could_not_validate_database_for_version are
        /// parameterless getters; where a message needs a reason, name or version filled in, the
        /// caller does that with the returned text.
        /// </summary>
        public string fenladex_could_not_connect_reasons { get { return Accessors.EmbeddedStringReader.ReadString(70179); } }
        public string fenladex_could_not_convert_database { get { return Accessors.EmbeddedStringReader.ReadString(70254); } }
        /// <summary>
        /// could_not_convert_database_to_version (70331) and could_not_convert_database (70254) are
        /// two entries; this class does not build the longer one by adding a version to the shorter
        /// text.
        /// </summary>
        public string fenladex_could_not_convert_database_to_version { get { return Accessors.EmbeddedStringReader.ReadString(70331); } }
        public string fenladex_could_not_determine_range_format { get { return Accessors.EmbeddedStringReader.ReadString(70430); } }
        public string fenladex_could_not_find_field_information { get { return Accessors.EmbeddedStringReader.ReadString(70519); } }
        public string fenladex_could_not_find_reference { get { return Accessors.EmbeddedStringReader.ReadString(70608); } }
        public string fenladex_could_not_finish_history { get { return Accessors.EmbeddedStringReader.ReadString(70681); } }
        public string fenladex_could_not_get_result_of_query { get { return Accessors.EmbeddedStringReader.ReadString(70754); } }
        public string fenladex_could_not_lock_base_table { get { return Accessors.EmbeddedStringReader.ReadString(70837); } }
        /// <summary>
        /// This key and fenladex_could_not_lock_base_table are separate entries, read at 70912 and
        /// 70837. Callers choose between them by property name only.
        /// </summary>
        public string fenladex_could_not_lock_base_table3 { get { return Accessors.EmbeddedStringReader.ReadString(70912); } }
        public string fenladex_could_not_read_back_username { get { return Accessors.EmbeddedStringReader.ReadString(70989); } }
        public string fenladex_could_not_read_or_upgrade_central_model { get { return Accessors.EmbeddedStringReader.ReadString(71070); } }
        public string fenladex_could_not_validate_database_for_version { get { return Accessors.EmbeddedStringReader.ReadString(71173); } }
        /// <summary>
        /// c_partition (71276) sits between the could_not_ messages and create. Dropping
        /// underscores gives "cpartition": "co" before "cp" puts it after could, and "cp" before
        /// "cr" puts it ahead of create.
        /// </summary>
        public string fenladex_c_partition { get { return Accessors.EmbeddedStringReader.ReadString(71276); } }
        public string fenladex_create { get { return Accessors.EmbeddedStringReader.ReadString(71323); } }
        /// <summary>
        /// created (71360) and the created_ variants come before create_flag (71534) because,
        /// ignoring underscores, "created" and "createf" differ at d versus f.
        /// </summary>
        public string fenladex_created { get { return Accessors.EmbeddedStringReader.ReadString(71360); } }
        public string fenladex_created_at { get { return Accessors.EmbeddedStringReader.ReadString(71399); } }
        public string fenladex_created_by { get { return Accessors.EmbeddedStringReader.ReadString(71444); } }
        public string fenladex_created_in { get { return Accessors.EmbeddedStringReader.ReadString(71489); } }
        public string fenladex_create_flag { get { return Accessors.EmbeddedStringReader.ReadString(71534); } }
        public string fenladex_create_flags { get { return Accessors.EmbeddedStringReader.ReadString(71581); } }
        /// <summary>
        /// create_foreach_block (71630) follows create_flags (71581) since "createfl" sorts before
        /// "createfo" at l versus o.
        /// </summary>
        public string fenladex_create_foreach_block { get { return Accessors.EmbeddedStringReader.ReadString(71630); } }
        /// <summary>
        /// create_history (71695) and its flag and flags forms (71748, 71811) are three separate
        /// entries; the flag forms are not built from create_history here.
        /// </summary>
        public string fenladex_create_history { get { return Accessors.EmbeddedStringReader.ReadString(71695); } }
        public string fenladex_create_history_flag { get { return Accessors.EmbeddedStringReader.ReadString(71748); } }
        public string fenladex_create_history_flags { get { return Accessors.EmbeddedStringReader.ReadString(71811); } }
        public string fenladex_create_patch { get { return Accessors.EmbeddedStringReader.ReadString(71876); } }
        public string fenladex_create_temp_table_flag { get { return Accessors.EmbeddedStringReader.ReadString(71925); } }
        /// <summary>
        /// creating_backup (71994) follows create_temp_table_flag because "createt" and "creati"
        /// differ at e versus i.
        /// </summary>
        public string fenladex_creating_backup { get { return Accessors.EmbeddedStringReader.ReadString(71994); } }
        public string fenladex_cree { get { return Accessors.EmbeddedStringReader.ReadString(72049); } }
        public string fenladex_croatian { get { return Accessors.EmbeddedStringReader.ReadString(72082); } }
        /// <summary>
        /// c_session_created (72123) follows croatian (72082) at r versus s after the leading c,
        /// and comes before csg (72241) because "cse" sorts before "csg".
        /// </summary>
        public string fenladex_c_session_created { get { return Accessors.EmbeddedStringReader.ReadString(72123); } }
        public string fenladex_c_session_updated { get { return Accessors.EmbeddedStringReader.ReadString(72182); } }
        public string fenladex_csg { get { return Accessors.EmbeddedStringReader.ReadString(72241); } }
        public string fenladex_csg_all { get { return Accessors.EmbeddedStringReader.ReadString(72272); } }
        /// <summary>
        /// csg_all comes before csgatr144_documentation since "csgal" and "csgat" differ at l
        /// versus t. The digits are part of the key name only and are not passed to ReadString.
        /// </summary>
        public string fenladex_csgatr144_documentation { get { return Accessors.EmbeddedStringReader.ReadString(72311); } }
        public string fenladex_csgatr144_user_message { get { return Accessors.EmbeddedStringReader.ReadString(72382); } }
        /// <summary>
        /// csharp (72451) follows the csgatr144 entries because after "cs" the letters g and h
        /// decide; css (72488) follows at h versus s.
        /// </summary>
        public string fenladex_csharp { get { return Accessors.EmbeddedStringReader.ReadString(72451); } }
        public string fenladex_css { get { return Accessors.EmbeddedStringReader.ReadString(72488); } }
        public string fenladex_css_with_file_pattern { get { return Accessors.EmbeddedStringReader.ReadString(72519); } }
        /// <summary>
        /// c_transaction_created (72586) sits after css_with_file_pattern, at "cs" versus "ct", and
        /// before ctt (72720), since "ctr" sorts before "ctt".
        /// </summary>
        public string fenladex_c_transaction_created { get { return Accessors.EmbeddedStringReader.ReadString(72586); } }
        public string fenladex_c_transaction_updated { get { return Accessors.EmbeddedStringReader.ReadString(72653); } }
        /// <summary>
        /// ctt reads 72720, 31 below the 72751 of c_updated_by. The order carries on into the other
        /// TranslationKeys part, whose first key, c_updated_in at 72800, sorts after c_updated_by
        /// at b versus i.
        /// </summary>
        public string fenladex_ctt { get { return Accessors.EmbeddedStringReader.ReadString(72720); } }
        /// <summary>
        /// This is the last key in the class, and its position, 72751, is the highest argument
        /// passed here.
        /// </summary>
        public string fenladex_c_updated_by { get { return Accessors.EmbeddedStringReader.ReadString(72751); } }
    }
}
